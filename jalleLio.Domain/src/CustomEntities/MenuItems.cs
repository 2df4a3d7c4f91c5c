/*
 * Holds one menu entry: its MenuType kind, a display title and an icon source string.
 */
using jalleLio.Domain.Enum;

namespace jalleLio.Domain.CustomEntities
{
    public class MenuItems
    {
        public MenuType MenuType { get; set; }
        public string Title { get; set; }
        public string IconSource { get; set; }
    }
}
