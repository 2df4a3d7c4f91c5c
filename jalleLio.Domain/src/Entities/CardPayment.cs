/*
 * Holds a card payment amount and description.
 */
using jalleLio.Common;
using jalleLio.Resources.ErrorMessageResources;
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class CardPayment : BaseEfEntity
    {
        /// <summary>
        /// The amount is kept as text, so Required only rejects null or blank input and does not
        /// check that it is a number.
        /// </summary>
        [Required(ErrorMessageResourceName = "AmountRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string TransactionAmount
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
