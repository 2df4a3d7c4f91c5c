/*
 * Carries one biller record together with the customer and transaction details of a payment made
 * to it. Every property except AdditionalInfo is read and written through the base entity's Get
 * and Set, keyed by its own name. Id overrides the base member so that it is stored the same way.
 * BillerName is the only member here with a validation rule.
 */
namespace jalleLio.Domain.Entities
{
    using Resources.ErrorMessageResources;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.DataAnnotations;
    using Zendabex.Entity;

    public class BBPSBiller : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Overriding the base Id sends the identifier through the same Get and Set store as the
        /// other fields, under the key "Id".
        /// </summary>
        public override long Id
        {
            get
            {
                return Get<long>(nameof(Id));
            }

            set
            {
                Set(value, nameof(Id));
            }
        }
        public string BillerId
        {
            get
            {
                return Get<string>(nameof(BillerId));
            }

            set
            {
                Set(value, nameof(BillerId));
            }
        }
        /// <summary>
        /// BillerName
        /// </summary>
        [Required(ErrorMessageResourceName = "BillerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string BillerName
        {
            // The Required attribute on BillerName fails validation for null, empty or
            // whitespace-only text, because AllowEmptyStrings keeps its default of false. The
            // message shown comes from the ErrorMessage resource entry named BillerNameRequired.
            get
            {
                return Get<string>(nameof(BillerName));
            }

            set
            {
                Set(value, nameof(BillerName));
            }
        }
        /// <summary>
        /// Biller Category
        /// </summary>
        public string BillerCategory
        {
            get
            {
                return Get<string>(nameof(BillerCategory));
            }

            set
            {
                Set(value, nameof(BillerCategory));
            }
        }
        /// <summary>
        /// Accepts Adhoc
        /// </summary>
        public string AcceptsAdhoc
        {
            // Held as a string rather than a bool, so callers test its value by comparing text.
            get
            {
                return Get<string>(nameof(AcceptsAdhoc));
            }

            set
            {
                Set(value, nameof(AcceptsAdhoc));
            }
        }
        public string ParamName
        {
            // ParamName, ParamName1, DataType and DataType1 are four separate strings, each under
            // its own key; nothing in this class links one to another or checks them.
            get
            {
                return Get<string>(nameof(ParamName));
            }

            set
            {
                Set(value, nameof(ParamName));
            }
        }
        public string ParamName1
        {
            get
            {
                return Get<string>(nameof(ParamName1));
            }

            set
            {
                Set(value, nameof(ParamName1));
            }
        }
        public string DataType
        {
            get
            {
                return Get<string>(nameof(DataType));
            }

            set
            {
                Set(value, nameof(DataType));
            }
        }
        public string DataType1
        {
            get
            {
                return Get<string>(nameof(DataType1));
            }

            set
            {
                Set(value, nameof(DataType1));
            }
        }
        public string PaymentType
        {
            // PaymentType is stored as text here, while ServiceType and ServiceSubType are ints.
            get
            {
                return Get<string>(nameof(PaymentType));
            }

            set
            {
                Set(value, nameof(PaymentType));
            }
        }
        /// <summary>
        /// Customer Mobile No
        /// </summary>
        public string CustomerMobileNo
        {
            // None of the customer fields in this class carries a validation attribute, so any
            // text, including null, is accepted.
            get
            {
                return Get<string>(nameof(CustomerMobileNo));
            }

            set
            {
                Set(value, nameof(CustomerMobileNo));
            }
        }
        /// <summary>
        /// Customer Name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return Get<string>(nameof(CustomerName));
            }

            set
            {
                Set(value, nameof(CustomerName));
            }
        }
        /// <summary>
        /// Customer Ref Id
        /// </summary>
        public string CustomerRefId
        {
            get
            {
                return Get<string>(nameof(CustomerRefId));
            }

            set
            {
                Set(value, nameof(CustomerRefId));
            }
        }
        /// <summary>
        /// Transaction Id
        /// </summary>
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
        /// <summary>
        /// Operator Name
        /// </summary>
        public string OperatorName
        {
            get
            {
                return Get<string>(nameof(OperatorName));
            }

            set
            {
                Set(value, nameof(OperatorName));
            }
        }
        /// <summary>
        /// Transaction Status
        /// </summary>
        public string TransactionStatus
        {
            get
            {
                return Get<string>(nameof(TransactionStatus));
            }

            set
            {
                Set(value, nameof(TransactionStatus));
            }
        }
        /// <summary>
        /// Transaction Info
        /// </summary>
        public string TransactionInfo
        {
            get
            {
                return Get<string>(nameof(TransactionInfo));
            }

            set
            {
                Set(value, nameof(TransactionInfo));
            }
        }
        /// <summary>
        /// Transaction Timestamp
        /// </summary>
        public DateTime TransactionTs
        {
            get
            {
                return Get<DateTime>(nameof(TransactionTs));
            }

            set
            {
                Set(value, nameof(TransactionTs));
            }
        }
        /// <summary>
        /// Transaction Amount
        /// </summary>
        public double TransactionAmount
        {
            get
            {
                return Get<double>(nameof(TransactionAmount));
            }

            set
            {
                Set(value, nameof(TransactionAmount));
            }
        }
        /// <summary>
        /// Service Type
        /// </summary>
        public int ServiceType
        {
            get
            {
                return Get<int>(nameof(ServiceType));
            }

            set
            {
                Set(value, nameof(ServiceType));
            }
        }
        /// <summary>
        /// Service Sub Type
        /// </summary>
        public int ServiceSubType
        {
            get
            {
                return Get<int>(nameof(ServiceSubType));
            }

            set
            {
                Set(value, nameof(ServiceSubType));
            }
        }
        /// <summary>
        /// This is a plain auto-property outside the Get and Set store and has no initializer, so
        /// it stays null until a collection is assigned.
        /// </summary>
        public ObservableCollection<AdditionalInfo> AdditionalInfo { get; set; }
        #endregion
    }
}
