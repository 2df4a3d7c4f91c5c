/*
 * Defines two sign-up models. Register requires only a Name and leaves its mobile number, referral
 * code and email unchecked. Registration validates name, mobile number, PIN, email and one-time
 * password with messages from the ErrorMessage resource type, and also carries a customer id, a
 * referral code and other text fields.
 */
using Zendabex.Entity;
using System.ComponentModel.DataAnnotations;
using jalleLio.Domain.Validation;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;

namespace jalleLio.Domain.Entities
{
    public class Register : BaseEfEntity
    {
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "NameRequired")]
        public string Name { get => Get<string>(); set => Set(value); }
        public string MobileNumber { get => Get<string>(); set => Set(value); }
        public string ReferralCode { get => Get<string>(); set => Set(value); }
        public string Email { get => Get<string>(); set => Set(value); }
    }

    public class Registration : BaseEfEntity
    {
        /// <summary>
        /// Name must be three to thirty characters once Required passes. "Jo" fails, and any
        /// characters are accepted because no pattern applies.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "NameRequired")]
        [StringLength(30, MinimumLength = 3, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "NameLengthValidate")]
        public string Name { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Exactly ten characters are required, but unlike Recharge.CustomerMobileNo no digits-only
        /// pattern applies here.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileNoRequired")]
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileRequiresTenDigits")]
        public string MobileNo { get => Get<string>(); set => Set(value); }

        public string CustomerId { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Id is overridden so that it reads and writes through the same Get and Set accessors as
        /// the other properties.
        /// </summary>
        public override long Id { get => Get<long>(); set => Set(value); }

        /// <summary>
        /// The PIN must be exactly four characters, so "123" and "12345" both fail the length
        /// check.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "PinRequired")]
        [StringLength(4, MinimumLength = 4, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "PinRequiresFourDigits")]
        public string Pin { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Email is optional because it has no Required; when filled it must match the
        /// pattern, in either case.
        /// </summary>
        [RegularExpression(@"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "ValidEmailRequired")]
        public string Email { get => Get<string>(); set => Set(value); }


        /// <summary>
        /// This follows the same exactly-four-character rule as Pin, written with a named
        /// maximumLength argument, and Required rejects a blank entry.
        /// </summary>
        [StringLength(maximumLength: 4, MinimumLength = 4, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "OTPRequiresFourDigits")]
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "OTPRequired")]
        public string StrOTPNo { get => Get<string>(); set => Set(value); }

        public string ReferralCode { get => Get<string>(); set => Set(value); }

        public string TrueCaller { get => Get<string>(); set => Set(value); }
        public bool IsEnabledCustomerNameEntry { get => Get<bool>(); set => Set(value); }
    }
}
