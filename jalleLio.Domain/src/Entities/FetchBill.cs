/*
 * Holds a bill's consumer name and due date together with two transaction identifiers and an
 * amount, each read and written by name through the base class's Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class FetchBill : BaseEfEntity
    {
        public string ConsumerName
        {
            get
            {
                return Get<string>(nameof(ConsumerName));
            }
            set
            {
                Set(value, nameof(ConsumerName));
            }
        }

        /// <summary>
        /// Kept as plain text, and no date format is enforced here, unlike History, which parses
        /// its travel date with Constant.DateFormat.
        /// </summary>
        public string DueDate
        {
            get
            {
                return Get<string>(nameof(DueDate));
            }
            set
            {
                Set(value, nameof(DueDate));
            }
        }

        public string TransactionId
        {
            get
            {

                return Get<string>(nameof(TransactionId));
            }
            set
            {
                Set(value, nameof(TransactionId));
            }
        }

        public string TransactionRefId
        {
            get
            {
                return Get<string>(nameof(TransactionRefId));
            }
            set
            {
                Set(value, nameof(TransactionRefId));
            }
        }


        /// <summary>
        /// Nullable, so an absent amount can be held as null and kept distinct from an amount of 0.
        /// </summary>
        public double? TransactionAmount
        {
            get
            {
                return Get<double?>(nameof(TransactionAmount));
            }
            set
            {
                Set(value, nameof(TransactionAmount));
            }
        }


    }
}
