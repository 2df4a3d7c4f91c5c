/*
 * Entity for an anti-virus purchase form: user and session ids, language, service type and
 * subtype, product label, customer details, price and id. The customer's mobile number, name and
 * email carry data annotation rules whose messages are looked up by name in the ErrorMessage
 * resources. Properties without attributes, such as CustomerPrice and CustomerId, get no checks
 * from this class.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AntiVirus :BaseEfEntity
    {
        public string userID { get { return Get<string>(); } set { Set(value); } }
        public string sessionID { get { return Get<string>(); } set { Set(value); } }
        public string LangCode { get { return Get<string>(); } set { Set(value); } }
        public Int64 ServiceType { get { return Get<Int64>(); } set { Set(value); } }
        public Int64 ServiceSubType { get { return Get<Int64>(); } set { Set(value); } }
        public string LabelProduct { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// The mobile number must be present, exactly 10 characters long, and made only of digits.
        /// "0123456789" passes, "01234" fails on length, and "01234abcde" fails on the pattern.
        /// </summary>
        [Required(ErrorMessageResourceName = "MobileNoRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerMobileNo { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// The name must be present, 3 to 50 characters long, and made only of ASCII letters and
        /// spaces. "Al" fails on length, and names with digits, dots or accented letters fail the
        /// pattern.
        /// </summary>
        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerName { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// As in IMSecure, the pattern matches an address in either case.
        /// </summary>
        [Required(ErrorMessageResourceName = "EmailRequired", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        [RegularExpression(@"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", ErrorMessageResourceName = "InvalidEmail", ErrorMessageResourceType = typeof(jalleLio.Resources.ErrorMessageResources.ErrorMessage))]
        public string CustomerEmail { get { return Get<string>(); } set { Set(value); } }


        /// <summary>
        /// The price is kept as text and carries no validation attribute.
        /// </summary>
        public string CustomerPrice { get { return Get<string>(); } set { Set(value); } }

        public Int64? CustomerId { get { return Get<Int64?>(); } set { Set(value); } }

        public bool IsEnabledCustomerNameEntry { get { return Get<bool>(); } set { Set(value); } }
    }
}
