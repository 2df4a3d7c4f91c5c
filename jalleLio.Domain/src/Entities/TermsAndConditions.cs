/*
 * One clause: an integer SNO and its condition text, both kept through the base Get/Set store.
 */
namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    public class TermsAndConditions : BaseEfEntity
    {
        public int SNO
        {
            get { return this.Get<int>(); }
            set { this.Set(value); }
        }

        public string Conditions
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
