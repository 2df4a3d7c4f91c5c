/*
 * Collects the inputs for one bill payment (customer mobile number, name, service number and
 * amount) alongside ids, service type values and a flag. It declares DataAnnotations rules whose
 * messages are looked up by key in the ErrorMessage resources. Values are stored by name through
 * the base class's Get and Set, and the attributes take effect only when a validator runs over the
 * object.
 */
using jalleLio.Domain.Validation;
using jalleLio.Resources.ErrorMessageResources;
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class EbBillPayment : BaseEfEntity
    {
        /// <summary>
        /// Together these rules require exactly ten characters, all digits 0-9. A 10-digit number
        /// passes, a 9-digit one fails the length rule, and one containing '+' or a space fails the
        /// pattern. Required is what rejects null or empty, because the pattern alone accepts an
        /// empty string.
        /// </summary>
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "MobileNoRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
            get { return Get<string>(nameof(CustomerMobileNo)); }
            set { Set(value, nameof(CustomerMobileNo)); }
        }



        /// <summary>
        /// Letters and spaces only, 3 to 50 characters: a two-letter name fails the length rule,
        /// and a name containing a digit or a dot fails the pattern.
        /// </summary>
        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression(@"^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerName
        {
            get { return Get<string>(nameof(CustomerName)); }
            set { Set(value, nameof(CustomerName)); }
        }

        /// <summary>
        /// Only the length is checked here, 9 to 13 characters of any kind, so no pattern restricts
        /// it to digits.
        /// </summary>
        [Required(ErrorMessageResourceName = "ServiceNumberRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(13, MinimumLength = 9, ErrorMessageResourceName = "ServiceNumberNotValid", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string EbServiceNo
        {
            get { return Get<string>(nameof(EbServiceNo)); }
            set { Set(value, nameof(EbServiceNo)); }
        }

        public long CustomerId
        {
            get { return Get<long>(nameof(CustomerId)); }
            set { Set(value, nameof(CustomerId)); }
        }

        public string RegionID
        {
            get { return Get<string>(nameof(RegionID)); }
            set { Set(value, nameof(RegionID)); }
        }

        /// <summary>
        /// Held as text; whether it is an acceptable amount is decided entirely by
        /// CustomValidation.ValidateAmount, while Required rejects a missing value.
        /// </summary>
        [CustomValidation(typeof(CustomValidation), "ValidateAmount")]
        [Required(ErrorMessageResourceName = "AmountRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string Amount
        {
            get { return Get<string>(nameof(Amount)); }
            set { Set(value, nameof(Amount)); }
        }

        /// <summary>
        /// Plain text with no rule attached, unlike the customer fields above.
        /// </summary>
        public string DueDate
        {
           get { return Get<string>(nameof(DueDate)); }
           set { Set(value, nameof(DueDate)); }
        }

        /// <summary>
        /// ServiceType and ServiceSubType are longs here, whereas History holds the same-named
        /// values as ints.
        /// </summary>
        public long ServiceType
        {
            get { return Get<long>(nameof(ServiceType)); }
            set { Set(value, nameof(ServiceType)); }
        }

        public long ServiceSubType
        {
            get { return Get<long>(nameof(ServiceSubType)); }
            set { Set(value, nameof(ServiceSubType)); }
        }

        public bool IsEnabledCustomerNameEntry
        {
            get { return Get<bool>(nameof(IsEnabledCustomerNameEntry)); }
            set { Set(value, nameof(IsEnabledCustomerNameEntry)); }
        }




    }
}
