/*
 * Holds a transaction identifier, an amount, a merchant identifier, a transaction type string and
 * a security token, all as text through the base Get and Set accessors.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class PineLabTxn : BaseEfEntity
    {
        public string TxnId { get => Get<string>(); set => Set(value); }
        public string TxnAmtPaise { get => Get<string>(); set => Set(value); }
        public string MerchantID { get => Get<string>(); set => Set(value); }
        public string TxnTypeIdentifierString { get => Get<string>(); set => Set(value); }
        public string SecurityToken { get => Get<string>(); set => Set(value); }
    }
}
