/*
 * Holds the three inputs of a bus journey query: source and destination as long ids and a travel
 * date as a DateTime. Each is stored through the base entity's Get and Set under its property
 * name.
 */
namespace jalleLio.Domain.Entities
{
    using System;
    using Zendabex.Entity;

    /// <summary>
    /// Bus Booking
    /// </summary>
    public class BusBooking : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Source and Destination are numeric here, whereas BusCancellation keeps its Source and
        /// Destination as strings.
        /// </summary>
        public long Source
        {
            get
            {
                return Get<long>(nameof(Source));
            }

            set
            {
                Set(value, nameof(Source));
            }
        }
        public long Destination
        {
            get
            {
                return Get<long>(nameof(Destination));
            }

            set
            {
                Set(value, nameof(Destination));
            }
        }
        public DateTime TravelDate
        {
            get
            {
                return Get<DateTime>(nameof(TravelDate));
            }

            set
            {
                Set(value, nameof(TravelDate));
            }
        }
        #endregion
    }
}
