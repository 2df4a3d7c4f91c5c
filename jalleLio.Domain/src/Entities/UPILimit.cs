/*
 * Holds a transaction amount as text in its own field, raising a property change on every set
 * instead of using the base Get/Set store.
 */
namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    public class UPILimit : BaseEfEntity
    {
        private string _transactionAmount;

        public string TransactionAmount
        {
            get
            {
                return this._transactionAmount;
            }

            set
            {
                this._transactionAmount = value;
                this.RaisePropertyChanged(nameof(this.TransactionAmount));
            }
        }
    }
}
