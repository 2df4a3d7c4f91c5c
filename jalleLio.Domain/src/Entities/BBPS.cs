/*
 * Holds the customer, biller and transaction values of one payment record as properties stored
 * through the inherited Get and Set, keyed by each property's name. DataAnnotations attributes on
 * the customer and biller fields carry the input rules, with messages taken from the ErrorMessage
 * resources, so a caller that validates the object gets those rules and messages. The other fields
 * have no attributes and accept any value their type allows.
 */
namespace jalleLio.Domain.Entities
{
    using Resources.ErrorMessageResources;
    using System;
    using System.ComponentModel.DataAnnotations;
    using Validation;
    using Zendabex.Entity;

    /// <summary>
    /// BBPS
    /// </summary>
    public class BBPS : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// The mobile number must be exactly 10 characters, all ASCII digits. The pattern alone
        /// also accepts an empty string, so Required is what rejects empty input.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(ErrorMessage.MobileNoRequired), ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
            get
            {
                // Get and Set both use nameof(CustomerMobileNo), so the stored key follows the
                // property name and stays the same for reads and writes, even after a rename.
                return Get<string>(nameof(CustomerMobileNo));
            }

            set
            {
                // StringLength and RegularExpression both treat null as valid, so only Required
                // catches a missing number; "12345abcde" has 10 characters and passes the length
                // rule but fails the digit pattern.
                Set(value, nameof(CustomerMobileNo));
            }
        }
        /// <summary>
        /// Customer Name
        /// </summary>
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerName
        {
            get
            {
                // CustomerName needs 3 to 50 characters, all ASCII letters or spaces, so "ab"
                // fails on length and "abc-d" fails on the hyphen; a value of only spaces passes
                // both of those rules but is rejected by Required, which by default refuses
                // whitespace-only strings.
                return Get<string>(nameof(CustomerName));
            }

            set
            {
                Set(value, nameof(CustomerName));
            }
        }
        /// <summary>
        /// Biller Id
        /// </summary>
        [Required]
        public string BillerId
        {
            get
            {
                // Plain Required with no resource name, so a missing BillerId reports the
                // framework's default message rather than one from ErrorMessage.
                return Get<string>(nameof(BillerId));
            }

            set
            {
                Set(value, nameof(BillerId));
            }
        }
        /// <summary>
        /// Biller Name
        /// </summary>
        [Required(ErrorMessageResourceName = "BillerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string BillerName
        {
            get
            {
                // BillerName is checked only for presence, and any length or character set is
                // accepted.
                return Get<string>(nameof(BillerName));
            }

            set
            {
                Set(value, nameof(BillerName));
            }
        }
        /// <summary>
        /// Transaction Amount
        /// </summary>
        public double? TransactionAmount
        {
            get
            {
                // No Range attribute applies, so null, zero and negative amounts all pass
                // validation.
                return Get<double?>(nameof(TransactionAmount));
            }

            set
            {
                Set(value, nameof(TransactionAmount));
            }
        }
        /// <summary>
        /// Customer ID
        /// </summary>
        public long CustomerId
        {
            get
            {
                return Get<long>(nameof(CustomerId));
            }

            set
            {
                Set(value, nameof(CustomerId));
            }
        }
        /// <summary>
        /// Transaction Type
        /// </summary>
        public long TransactionType
        {
            get
            {
                return Get<long>(nameof(TransactionType));
            }

            set
            {
                Set(value, nameof(TransactionType));
            }
        }
        /// <summary>
        /// ParamValue and ParamValue1 are the entered values for a biller's ParamName and
        /// ParamName1.
        /// </summary>
        public string ParamValue
        {
            get
            {
                // Neither ParamValue nor ParamValue1 carries a rule, so an empty value is accepted
                // for either.
                return Get<string>(nameof(ParamValue));
            }

            set
            {
                Set(value, nameof(ParamValue));
            }
        }
        public string ParamValue1
        {
            get
            {
                return Get<string>(nameof(ParamValue1));
            }

            set
            {
                Set(value, nameof(ParamValue1));
            }
        }
        /// <summary>
        /// Service Type
        /// </summary>
        public long ServiceType
        {
            get
            {
                // The service, subtype and payment type codes are plain longs with no range check.
                return Get<long>(nameof(ServiceType));
            }

            set
            {
                Set(value, nameof(ServiceType));
            }
        }
        /// <summary>
        /// Service SubType
        /// </summary>
        public long ServiceSubType
        {
            get
            {
                return Get<long>(nameof(ServiceSubType));
            }

            set
            {
                Set(value, nameof(ServiceSubType));
            }
        }
        /// <summary>
        /// Payment Type
        /// </summary>
        public long PaymentType
        {
            get
            {
                return Get<long>(nameof(PaymentType));
            }

            set
            {
                Set(value, nameof(PaymentType));
            }
        }
        /// <summary>
        /// Consumer Name
        /// </summary>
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
        /// DueDate
        /// </summary>
        public string DueDate
        {
            get
            {
                // DueDate is kept as text, so no date parsing or format check happens here.
                return Get<string>(nameof(DueDate));
            }

            set
            {
                Set(value, nameof(DueDate));
            }
        }
        /// <summary>
        /// Transaction Id
        /// </summary>
        public string TransactionId
        {
            get
            {
                // TransactionId and TransactionRefId are free strings with no validation
                // attributes.
                return Get<string>(nameof(TransactionId));
            }

            set
            {
                Set(value, nameof(TransactionId));
            }
        }
        /// <summary>
        /// Transaction Ref Id
        /// </summary>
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
        #endregion
    }
}
