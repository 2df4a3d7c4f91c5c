/*
 * Entity for a purchase form that checks the customer mobile number, name, product name, amount
 * and email with data annotations, looking up each error message by name in the ErrorMessage
 * resources. The amount check is handed to CustomValidation.ValidateAmount. CustomerId, ProdId and
 * the name-entry flag carry no rules. The shared fields follow the same rules as in AntiVirus, and
 * this entity also requires a product and an amount.
 */
using Zendabex.Entity;

namespace GARVANEX.Domain.Entities
{
    public class IMSecure : BaseEfEntity
    {
        /// <summary>
        /// The mobile number is required, digits only, and exactly 10 characters. "12345" passes
        /// the pattern but fails the length rule, so it reports MobileRequiresTenDigits.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceName = "MobileNoRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerMobileNo { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// The name is required, letters and spaces only, and 3 to 50 characters long. "Jo" fails
        /// only on length.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerName { get { return Get<string>(); } set { Set(value); } }

        public string CustomerId { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Required rejects a null, empty or whitespace-only product name, so a product must be
        /// chosen before the form is valid.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceName = "ProductTypeRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string ProdName { get { return Get<string>(); } set { Set(value); } }

        public int ProdId { get { return Get<int>(); } set { Set(value); } }

        /// <summary>
        /// Required rejects null, empty and blank text. ValidateAmount then also rejects the exact
        /// string "0", and it does no number parsing, so any other text passes that check.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceName = "AmountRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.CustomValidation(typeof(jalleLio.Domain.Validation.CustomValidation), "ValidateAmount")]
        public string TransactionAmount { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// The pattern matches an address in either case.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessageResourceName = "EmailRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", ErrorMessageResourceName = "InvalidEmail", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerEmail { get { return Get<string>(); } set { Set(value); } }

        public bool IsEnabledCustomerNameEntry { get { return Get<bool>(); } set { Set(value); } }
    }
}
