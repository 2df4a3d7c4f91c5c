/*
 * Holds a mobile number for one-time-password validation, alongside customer identifiers and a
 * result message.
 */
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;


namespace jalleLio.Domain.Entities
{
    public class OTPValidationEntity : BaseEfEntity
    {

        /// <summary>
        /// Required rejects null, empty or whitespace-only text, and StringLength then demands
        /// exactly ten characters. No digits-only pattern applies here, unlike Recharge.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileNoRequired")]
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MobileRequiresTenDigits")]
        public string MobileNumber { get => Get<string>(); set => Set(value); }
        public int CustomerId { get => Get<int>(); set => Set(value); }
        public string CustomerCode { get => Get<string>(); set => Set(value); }
        public string ResultMsg { get => Get<string>(); set => Set(value); }
    }
}
