namespace jalleLio.Domain.Entities
{
    using Resources.ErrorMessageResources;
    using System;
    using System.ComponentModel.DataAnnotations;
    using Validation;
    using Zendabex.Entity;

    /// <summary>
    /// BillPayment
    /// </summary>
    public class BillPayment : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public string userID
        {
            get
            {
                return Get<string>(nameof(userID));
            }

            set
            {
                Set(value, nameof(userID));
            }
        }
        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        public string sessionID
        {
            get
            {
                return Get<string>(nameof(sessionID));
            }

            set
            {
                Set(value, nameof(sessionID));
            }
        }
        /// <summary>
        /// Gets or sets the lang code.
        /// </summary>
        /// <value>
        /// The lang code.
        /// </value>
        public string LangCode
        {
            get
            {
                return Get<string>(nameof(LangCode));
            }

            set
            {
                Set(value, nameof(LangCode));
            }
        }
        /// <summary>
        /// Gets or sets the customer mobile no.
        /// </summary>
        /// <value>
        /// The customer mobile no.
        /// </value>
        [StringLength(10, MinimumLength = 8, ErrorMessageResourceName = "NumberRequiredEightToTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "LandlineNoRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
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
        /// Gets or sets the name of the customer.
        /// </summary>
        /// <value>
        /// The name of the customer.
        /// </value>
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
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
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>
        /// The customer identifier.
        /// </value>
        public long? CustomerId
        {
            get
            {
                return Get<long?>(nameof(CustomerId));
            }

            set
            {
                Set(value, nameof(CustomerId));
            }
        }
        /// <summary>
        /// Gets or sets the operator code.
        /// </summary>
        /// <value>
        /// The operator code.
        /// </value>
        public string OperatorCode
        {
            get
            {
                return Get<string>(nameof(OperatorCode));
            }

            set
            {
                Set(value, nameof(OperatorCode));
            }
        }
        /// <summary>
        /// Gets or sets the bcoa no.
        /// </summary>
        /// <value>
        /// The bcoa no.
        /// </value>
        public string BcoaNo
        {
            get
            {
                return Get<string>(nameof(BcoaNo));
            }

            set
            {
                Set(value, nameof(BcoaNo));
            }
        }
        /// <summary>
        /// Gets or sets the STD code.
        /// </summary>
        /// <value>
        /// The STD code.
        /// </value>
        [StringLength(5, MinimumLength = 3, ErrorMessageResourceName = "StdCode", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "STD", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string StdCode
        {
            get
            {
                return Get<string>(nameof(StdCode));
            }

            set
            {
                Set(value, nameof(StdCode));
            }
        }
        /// <summary>
        /// Gets or sets the transaction amount.
        /// </summary>
        /// <value>
        /// The transaction amount.
        /// </value>
        [Required(ErrorMessageResourceName = "AmountRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [CustomValidation(typeof(CustomValidation), nameof(CustomValidation.ValidateAmount))]
        public string TransactionAmount
        {
            get
            {
                return Get<string>(nameof(TransactionAmount));
            }

            set
            {
                Set(value, nameof(TransactionAmount));
            }
        }
        /// <summary>
        /// Gets or sets the type of the service.
        /// </summary>
        /// <value>
        /// The type of the service.
        /// </value>
        public long ServiceType
        {
            get
            {
                return Get<long>(nameof(ServiceType));
            }

            set
            {
                Set(value, nameof(ServiceType));
            }
        }
        /// <summary>
        /// Gets or sets the type of the service sub.
        /// </summary>
        /// <value>
        /// The type of the service sub.
        /// </value>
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
        /// Gets or sets the type of the payment.
        /// </summary>
        /// <value>
        /// The type of the payment.
        /// </value>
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
        /// Gets or sets the transaction identifier.
        /// </summary>
        /// <value>
        /// The transaction identifier.
        /// </value>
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
        /// Gets or sets the name of the operator.
        /// </summary>
        /// <value>
        /// The name of the operator.
        /// </value>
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
        /// Gets or sets the transaction status.
        /// </summary>
        /// <value>
        /// The transaction status.
        /// </value>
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
        /// Gets or sets the transaction information.
        /// </summary>
        /// <value>
        /// The transaction information.
        /// </value>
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
        /// Gets or sets the transaction ts.
        /// </summary>
        /// <value>
        /// The transaction ts.
        /// </value>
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
        /// Gets or sets a value indicating whether this instance is enabled customer name entry.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled customer name entry; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabledCustomerNameEntry
        {
            // Lets a view turn name entry on or off. It defaults to false.
            get
            {
                return Get<bool>(nameof(IsEnabledCustomerNameEntry));
            }

            set
            {
                Set(value, nameof(IsEnabledCustomerNameEntry));
            }
        }
        #endregion
    }
}
