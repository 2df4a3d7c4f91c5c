/*
 * Holds one row of a customer's transaction history: operator, service and agent details, the
 * transaction id, status and info, amount, time and payment type. It also carries display values
 * such as a name shortcut, colours and an image URL. Every property passes straight through to the
 * base class's Get/Set, so nothing is computed or checked here. For example, NameAndMobileNo is
 * stored as given rather than built from other properties.
 */
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class CustomerHistory : BaseEfEntity
    {
        public string OperatorName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CustomerId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string NameShortCut
        {
            get => Get<string>();
            set => Set(value);
        }

        public string NameShortCutColor
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AgentMobileNo
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Color
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AgentShopName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string NameAndMobileNo
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AgentId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ServiceName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionStatus
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionInfo
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionInfoId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ImageUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The timestamp is kept as text, unlike Classifieds.TransactionDate, which is a DateTime
        /// with computed relative-age text.
        /// </summary>
        public string TransactionTs
        {
            get => Get<string>();
            set => Set(value);
        }

        public double TransactionAmount
        {
            get => Get<double>();
            set => Set(value);
        }

        /// <summary>
        /// A bare integer; this class does not define which numbers stand for which payment kinds.
        /// </summary>
        public int PaymentType
        {
            get => Get<int>();
            set => Set(value);
        }
    }
}
