/*
 * Holds a customer's contact details and a collection of passenger entries. The scalar fields go
 * through the base entity's Get and Set, keyed by name. PassengerDetails is kept in its own field
 * and raises RaisePropertyChanged when the whole collection is replaced.
 */
namespace jalleLio.Domain.Entities
{
    using CustomEntities;
    using System.Collections.ObjectModel;
    using Zendabex.Entity;

    /// <summary>
    /// Passenger
    /// </summary>
    public class Passenger : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Starts as an empty collection, so PassengerDetails is not null unless a caller assigns
        /// null. Adding or removing items raises the collection's own CollectionChanged event, not
        /// RaisePropertyChanged.
        /// </summary>
        private ObservableCollection<BusPassengerDetails> passengerDetails = new ObservableCollection<BusPassengerDetails>();
        public string CustomerEmailId
        {
            get
            {
                return Get<string>(nameof(CustomerEmailId));
            }
            set
            {
                Set(value, nameof(CustomerEmailId));
            }
        }
        public string City
        {
            get
            {
                return Get<string>(nameof(City));
            }
            set
            {
                Set(value, nameof(City));
            }
        }
        /// <summary>
        /// CustomerId is a non-nullable long here, whereas BillPayment declares its CustomerId as
        /// long?.
        /// </summary>
        public long CustomerId
        {
            get
            {
                return Get<long>(nameof(CustomerId));
            }
            set
            {
                Set(value, nameof(CustomerId));
            }
        }
        public string Address
        {
            get
            {
                return Get<string>(nameof(Address));
            }
            set
            {
                Set(value, nameof(Address));
            }
        }
        public string Pincode
        {
            get
            {
                return Get<string>(nameof(Pincode));
            }
            set
            {
                Set(value, nameof(Pincode));
            }
        }
        public ObservableCollection<BusPassengerDetails> PassengerDetails
        {
            get
            {
                return passengerDetails;
            }

            set
            {
                passengerDetails = value;
                RaisePropertyChanged(nameof(PassengerDetails));
            }
        }
        #endregion
    }
}
