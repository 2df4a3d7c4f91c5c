/*
 * Menu entry with a title, an icon name and a System.Type as its target.
 */
using System;

namespace jalleLio.Domain.CustomEntities
{
    /// <summary>
    /// Master item.
    /// </summary>
    public class MasterItem
    {
        public string Title { get; set; }

        public string Icon { get; set; }

        public Type TargetType { get; set; }
    }
}
