/*
 * Holds one record of job or exam-plan data: display labels, customer contact details, plan,
 * category, exam, subject and medium identifiers, and a transaction amount and result. Each
 * property reads and writes through the base class's Get and Set accessors rather than fields of
 * its own. Data annotations mark the values that validation demands, with messages drawn from the
 * ErrorMessage resource type, except for the email pattern, whose message is a literal string.
 */
using Newtonsoft.Json;
using Zendabex.Entity;
using System.ComponentModel.DataAnnotations;
using jalleLio.Domain.Validation;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;

namespace jalleLio.Domain.Entities
{
    public class Jobs : BaseEfEntity
    {
        public string JobImages { get => Get<string>(); set => Set(value); }
        public string JobHeadingLabel { get => Get<string>(); set => Set(value); }
        public string ExamDescriptionLabel { get => Get<string>(); set => Set(value); }
        public string LanguageLabel { get => Get<string>(); set => Set(value); }
        public string PlansLabel { get => Get<string>(); set => Set(value); }

        [RegularExpression(@"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", ErrorMessage = "This field contains invalid characters.")]
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "EmailRequired")]
        public string CustomerEmail { get => Get<string>(); set => Set(value); }
        public int ResultStatus { get => Get<int>(); set => Set(value); }
        public string CustomerMobileNo { get => Get<string>(); set => Set(value); }
        public long CustomerId { get => Get<long>(); set => Set(value); }
        public string ResultMsg { get => Get<string>(); set => Set(value); }

        public string CustomerName { get => Get<string>(); set => Set(value); }
        public string StudentPassword { get => Get<string>(); set => Set(value); }

        public long PlanId { get => Get<long>(); set => Set(value); }

        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "PlanNameRequired")]
        public string PlanName { get => Get<string>(); set => Set(value); }
        public long CategoryId { get => Get<long>(); set => Set(value); }

        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "CategoryNameRequired")]
        public string CategoryName { get => Get<string>(); set => Set(value); }

        public long ExamId { get => Get<long>(); set => Set(value); }

        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "ExamNameRequired")]
        public string ExamName { get => Get<string>(); set => Set(value); }

        public long SubjectId { get => Get<long>(); set => Set(value); }
        public string SubjectName { get => Get<string>(); set => Set(value); }
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "MediumNameRequired")]
        public string MediumId { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The amount is kept as text, and here only its presence is checked.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ErrorMessage), ErrorMessageResourceName = "AmountRequired")]
        public string TransactionAmount { get => Get<string>(); set => Set(value); }
        public bool IsEnabledCustomerNameEntry { get => Get<bool>(); set => Set(value); }
    }
}
