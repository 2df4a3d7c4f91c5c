/*
 * Carries a customer's birth details and service choices for a horoscope request, with validation
 * attributes on the contact, name and birth fields. Most values go through the base class Get and
 * Set store. The setters of Dob, Tob and SelectedGenderIndex also write a partner property, so
 * StrDob, StrTob and Gender follow automatically. The Required checks sit on StrDob and StrTob
 * rather than on Dob and Tob. A date or time therefore counts as given once its setter has run, or
 * once the string itself has been set.
 */
namespace jalleLio.Domain.CustomEntities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using jalleLio.Common;
    using jalleLio.Resources.ErrorMessageResources;
    using Zendabex.Entity;

    public class AstrologyHoroscope : BaseEfEntity
    {
        /// <summary>
        /// Not Required, so a null number passes; a number that is set must be exactly ten
        /// characters, all digits.
        /// </summary>
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Must be 3 to 50 characters of letters and spaces only; a digit or any punctuation fails
        /// the pattern.
        /// </summary>
        [StringLength(50, MinimumLength = 3, ErrorMessageResourceName = "CustomerNameRequiresThreeToFiftyCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "CustomerNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public long CustomerId
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }

        public string CustomerEmail
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string Gender
        {
            get { return this.Get<string>(); }
            set
            {
                this.Set(value);
                this.RaisePropertyChanged(nameof(this.Gender));
            }
        }

        /// <summary>
        /// Name and IsVisible are plain auto-properties, outside the Get/Set store the other
        /// members use.
        /// </summary>
        public string Name { get; set; }

        public bool IsVisible { get; set; }

        public DateTime Dob
        {
            get { return this.Get<DateTime>(); }
            set
            {
                this.Set(value);
                // Keeps the text form that the Required check reads in step with the date,
                // formatted by Constant.DateFormat.
                this.StrDob = this.Dob.ToString(Constant.DateFormat);
            }
        }

        public TimeSpan Tob
        {
            get { return this.Get<TimeSpan>(); }
            set
            {
                this.Set(value);
                // The span is added to DateTime's zero value to get a formattable time of day, so
                // 14:30 becomes 0001-01-01 14:30. Tob must not be negative, since that would fall
                // below DateTime.MinValue and throw.
                DateTime timeOfBirth = default(DateTime).Add(this.Tob);
                this.StrTob = timeOfBirth.ToString(Constant.TimeFormat);
            }
        }

        public string Pob
        {
            get { return this.Get<string>(); }
            set
            {
                this.Set(value);
                this.RaisePropertyChanged(nameof(this.Pob));
            }
        }

        public string ChartId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string LangId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public bool IsEnabledCustomerNameEntry
        {
            get { return this.Get<bool>(); }
            set { this.Set(value); }
        }

        public string ServiceType
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string ServiceSubType
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public int SelectedGenderIndex
        {
            get { return this.Get<int>(); }
            set
            {
                this.Set(value);
                // Index 0 gives "Male"; every other index, negative ones included, gives "Female".
                this.Gender = this.SelectedGenderIndex == 0 ? "Male" : "Female";
            }
        }

        public string PaymentType
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        [Required(ErrorMessageResourceName = "DobRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string StrDob
        {
            get { return this.Get<string>(); }
            set
            {
                this.Set(value);
                this.RaisePropertyChanged(nameof(this.StrDob));
            }
        }

        [Required(ErrorMessageResourceName = "TobRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string StrTob
        {
            get { return this.Get<string>(); }
            set
            {
                this.Set(value);
                this.RaisePropertyChanged(nameof(this.StrTob));
            }
        }
    }
}
