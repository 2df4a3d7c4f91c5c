/*
 * Static checks meant for CustomValidation attributes. Each returns ValidationResult.Success or a
 * result carrying a localized message from ErrorMessage. The string checks treat null, empty and
 * the exact text "0" as missing. IMSecure.TransactionAmount uses ValidateAmount.
 */
using jalleLio.Resources.ErrorMessageResources;
using System.ComponentModel.DataAnnotations;

namespace jalleLio.Domain.Validation
{
    public class CustomValidation
    {
        public static ValidationResult ValidateAmount(string input)
        {
            if (string.IsNullOrEmpty(input) || input.Equals("0"))
            {
                return new ValidationResult(ErrorMessage.AmountRequired);
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Unlike the string checks, this one compares a number: null, zero and negatives fail. For
        /// example, 5 passes, while -1 returns CustomerIdRequired.
        /// </summary>
        public static ValidationResult ValidateCustomerId(long? input)
        {
            if (input == null || input <= 0)
            {
                return new ValidationResult(ErrorMessage.CustomerIdRequired);
            }
            return ValidationResult.Success;
        }

        public static ValidationResult ValidateProductQuantity(string input)
        {
            // Only the exact text "0" counts as zero here, so "0.0" or " 0" pass this check.
            if (string.IsNullOrEmpty(input) || input.Equals("0"))
            {
                return new ValidationResult(ErrorMessage.ProductQuantityRequired);
            }
            return ValidationResult.Success;
        }

        public static ValidationResult ValidateSource(string input)
        {
            if (string.IsNullOrEmpty(input) || input.Equals("0"))
            {
                return new ValidationResult(ErrorMessage.SelectFromPlace);
            }
            return ValidationResult.Success;
        }

        public static ValidationResult ValidateDestination(string input)
        {
            if (string.IsNullOrEmpty(input) || input.Equals("0"))
            {
                return new ValidationResult(ErrorMessage.SelectToPlace);
            }
            return ValidationResult.Success;
        }
    }
}
