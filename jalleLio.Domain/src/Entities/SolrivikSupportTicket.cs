/*
 * Collects a support ticket's type, service name, problem description and customer mobile number,
 * with DataAnnotations rules whose messages are looked up by key in the ErrorMessage resources.
 * The rules apply only when a validator runs over the object, and CustomerMobileNo carries none of
 * them.
 */
using jalleLio.Resources.ErrorMessageResources;
using System.ComponentModel.DataAnnotations;
using Zendabex.Entity;
using jalleLio.Domain.Validation;

namespace jalleLio.Domain.Entities
{
   public class SolrivikSupportTicket: BaseEfEntity
    {

        /// <summary>
        /// Required only, so any non-empty text passes.
        /// </summary>
        [Required(ErrorMessageResourceName = "TicketTypeRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string TicketType
        {
            get { return Get<string>(nameof(TicketType)); }
            set { Set(value, nameof(TicketType)); }
        }

       

        [Required(ErrorMessageResourceName = "IssueClassificationRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string ServiceName
        {
            get { return Get<string>(nameof(ServiceName)); }
            set { Set(value, nameof(ServiceName)); }
        }

        /// <summary>
        /// The description must be 3 to 1000 characters. The length rule lets null through, so
        /// Required is what reports a missing description, while two characters fail with the
        /// min/max message.
        /// </summary>
        [StringLength(1000, MinimumLength = 3, ErrorMessageResourceName = "DescriptionOfProblemRequiredMinMaxCharacter", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "DescriptionOfProblemRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string Description
        {
            get { return Get<string>(nameof(Description)); }
            set { Set(value, nameof(Description)); }
        }

        public string CustomerMobileNo
        {
            get { return Get<string>(nameof(CustomerMobileNo)); }
            set { Set(value, nameof(CustomerMobileNo)); }
        }

        
    }
}
