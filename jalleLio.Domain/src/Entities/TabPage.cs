/*
 * A tab's name and icon as strings, stored through the base Get/Set methods.
 */
using jalleLio.Domain.Entities;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class TabPage : BaseEfEntity
    {
        public string TabName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string TabIcon
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
