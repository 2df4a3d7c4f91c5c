/*
 * Byte-backed enum whose members are numbered 0 to 3 in declaration order, each with a Description
 * attribute holding its text.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum ALServiceType : byte
    {
        [Description("Offers")]
        Offers,
        [Description("Promotions")]
        Promotions,
        [Description("Forgetpin")]
        Forgetpin,
        [Description("SignUP")]
        SignUP,
    }
}
