/*
 * A user id paired with a balance. The balance is text, so it must be parsed before any
 * arithmetic.
 */
namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    public class TradeBalance : BaseEfEntity
    {
        public string UserId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string Balance
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
