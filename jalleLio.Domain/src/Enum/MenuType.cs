/*
 * Byte-backed menu kinds numbered explicitly from 1 to 5, so the default value 0 matches no
 * member.
 */
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum MenuType : byte
    {
        [Description("Dashboard")]
        Dashboard = 1,

        [Description("MyProfile")]
        MyProfile = 2,

        [Description("Settings")]
        Settings = 3,

        [Description("Help")]
        Help = 4,

        [Description("Logout")]
        Logout = 5,
    }
}
