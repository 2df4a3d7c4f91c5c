/*
 * Holds a single transaction reference number as a string through the base Get/Set store.
 */
using jalleLio.Domain.Entities;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class TransactionNumber : BaseEfEntity
    {
        public string TransactionRefNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
