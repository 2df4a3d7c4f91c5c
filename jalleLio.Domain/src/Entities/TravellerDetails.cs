/*
 * Bus booking request and response data: route, date, schedule and operator codes, customer
 * contact and address details with validation, the passenger list and the booking outcome. Status,
 * Message, TransactionId and BlockingCode are plain auto-properties, while most other members go
 * through the base Get/Set store. CustomerDetails keeps its own field and raises a change
 * notification when it is replaced.
 */
namespace jalleLio.Domain.Entities
{
    using System.Collections.ObjectModel;
    using System.ComponentModel.DataAnnotations;
    using jalleLio.Domain.CustomEntities;
    using jalleLio.Resources.ErrorMessageResources;
    using Zendabex.Entity;

    public class TravellerDetails : BaseEfEntity
    {
        public string Status
        {
            get; set;
        }

        public string Message
        {
            get; set;
        }

        public string TransactionId
        {
            get; set;
        }

        public string BlockingCode
        {
            get; set;
        }

        /// <summary>
        /// Held as object, so its shape is whatever the deserializer or the caller puts there.
        /// </summary>
        public object CancelPolicy
        {
            get { return this.Get<object>(); }
            set { this.Set(value); }
        }

        public long Source
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }

        public long Destination
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }

        public string TravelDate
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public long ScheduleCode
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Required, exactly ten characters and digits only. The digit pattern alone would allow an
        /// empty string, but the Required and length rules reject it.
        /// </summary>
        [StringLength(10, MinimumLength = 10, ErrorMessageResourceName = "MobileRequiresTenDigits", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "MobileNoRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerMobileNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public long CustomerId
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// The pattern has only lowercase letters and matches in either case.
        /// </summary>
        [RegularExpression(@"(?i)\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", ErrorMessageResourceName = "InvalidEmail", ErrorMessageResourceType = typeof(ErrorMessage))]
        [Required(ErrorMessageResourceName = "EmailRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerEmail
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Starts as an empty collection, so reading CustomerDetails on a new instance never gives
        /// null.
        /// </summary>
        private ObservableCollection<BusPassengerDetails> customerDetails = new ObservableCollection<BusPassengerDetails>();

        public ObservableCollection<BusPassengerDetails> CustomerDetails
        {
            get { return this.customerDetails; }
            set
            {
                // Only replacing the whole collection raises a change for CustomerDetails; adding
                // to or removing from the existing collection relies on the collection's own
                // notifications.
                this.customerDetails = value;
                this.RaisePropertyChanged(nameof(this.CustomerDetails));
            }
        }

        /// <summary>
        /// Required and 3 to 200 characters, with no restriction on which characters.
        /// </summary>
        [Required(ErrorMessageResourceName = "AddressRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(200, MinimumLength = 3, ErrorMessageResourceName = "AddressRequiredThreeToTwoHundredCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerAddress
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Letters and spaces only, so "St. Paul" fails on the dot.
        /// </summary>
        [Required(ErrorMessageResourceName = "CityNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[a-zA-Z ]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(25, MinimumLength = 3, ErrorMessageResourceName = "CityNameRequiredThreeToTwentyFiveCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerCity
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Exactly six digits: "56001" fails on length, and "56001A" fails on the pattern.
        /// </summary>
        [Required(ErrorMessageResourceName = "PinCodeRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        [StringLength(6, MinimumLength = 6, ErrorMessageResourceName = "PinCodeRequiresSixCharacters", ErrorMessageResourceType = typeof(ErrorMessage))]
        [RegularExpression("^[0-9]*$", ErrorMessageResourceName = "InvalidCharactersFound", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string CustomerPincode
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public int SeatCount
        {
            get { return this.Get<int>(); }
            set { this.Set(value); }
        }

        public int SeatNo
        {
            get { return this.Get<int>(); }
            set { this.Set(value); }
        }

        public int OperatorCode
        {
            get { return this.Get<int>(); }
            set { this.Set(value); }
        }

        public string OperatorName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// BoardingPointCode carries no validation, while BoardingPointName is Required. A code
        /// without a name fails validation, but a name without a code passes.
        /// </summary>
        public string BoardingPointCode
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        [Required(ErrorMessageResourceName = "BoardingPointRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string BoardingPointName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// The fare is a whole number in a long, with no fractional part.
        /// </summary>
        public long TotalFare
        {
            get { return this.Get<long>(); }
            set { this.Set(value); }
        }
    }
}
