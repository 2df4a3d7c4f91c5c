/*
 * Holds a customer's login and profile values: ids, session id, PIN, result message, names, mobile
 * number and email. Length rules apply to the PIN and the mobile number.
 */
using jalleLio.Resources.ErrorMessageResources;
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;
using jalleLio.Common;

namespace jalleLio.Domain.Entities
{
    public class Customer : BaseEfEntity
    {
        public string CustomerId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string SessionID
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Exactly four characters are required when a value is present. StringLength treats null
        /// as valid and checks length only, so letters would also pass here.
        /// </summary>
        [StringLength(4, MinimumLength = 4, ErrorMessageResourceName = "PinRequiresFourDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string Pin
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ResultMsg
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Name
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Same rule as Pin, with exactly ten characters; no pattern restricts the value to digits.
        /// </summary>
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string MobileNo
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Overrides the base Id so it is stored through the same Get/Set as the other properties.
        /// </summary>
        public override long Id
        {
            get => Get<long>();
            set => Set(value);
        }

        public string CustomerName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string EmailId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CustomerRefId
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
