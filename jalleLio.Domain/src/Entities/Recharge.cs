/*
 * Holds the input for one recharge request: customer mobile number, name and identifiers, operator
 * code, amount, numeric service, payment and recharge type codes, commission and status. Data
 * annotations validate the user-entered values with messages from the ErrorMessage resource type,
 * and the amount is also passed to CustomValidation.ValidateAmount.
 */
using Zendabex.Entity;
using System.ComponentModel.DataAnnotations;
using jalleLio.Domain.Validation;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;

namespace jalleLio.Domain.Entities
{
    public class Recharge : BaseEfEntity
    {
        /// <summary>
        /// The three checks combine to require exactly ten digits. The pattern allows digits only,
        /// and an empty string matches it but fails Required; StringLength then fixes the length.
        /// "98765 4321" fails on the space even though it is ten characters long.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileNoRequired")]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "InvalidCharactersFound")]
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileRequiresTenDigits")]
        public string CustomerMobileNo { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Only letters and spaces are allowed, between three and fifty characters. "Al" fails on
        /// length and "Anne-Marie" fails on the hyphen. Three spaces pass the pattern and the
        /// length check but fail Required, which rejects whitespace-only text.
        /// </summary>
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "InvalidCharactersFound")]
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters")]
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "CustomerNameRequired")]       
        public string CustomerName { get => Get<string>(); set => Set(value); }
        public string CustomerId { get => Get<string>(); set => Set(value); }

        [RegularExpression("^[0-9]*$", ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "InvalidCharactersFound")]
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "CustomerIdRequired")]
        public string RCusId { get => Get<string>(); set => Set(value); }

        public string OperatorCode { get => Get<string>(); set => Set(value); }

        [CustomValidation(typeof(CustomValidation), nameof(CustomValidation.ValidateAmount)), Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "AmountRequired")]
        public string TransactionAmount { get => Get<string>(); set => Set(value); }
        public long ServiceType { get => Get<long>(); set => Set(value); }
        public long ServiceSubType { get => Get<long>(); set => Set(value); }
        public long PaymentType { get => Get<long>(); set => Set(value); }
        public long RechargeType { get => Get<long>(); set => Set(value); }
        public long Commission { get => Get<long>(); set => Set(value); }
        public string TransactionStatus { get => Get<string>(); set => Set(value); }
        public bool IsEnabledCustomerNameEntry { get => Get<bool>(); set => Set(value); }
    }
}
