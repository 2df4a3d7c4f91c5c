/*
 * Holds a booking confirmation reply. The four string members are plain auto-properties, and only
 * CancelPolicy goes through the base entity's Get and Set. CancelPolicy is typed object, so it can
 * hold any shape the reply carries.
 */
namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    /// <summary>
    /// BusConfirmBooking
    /// </summary>
    public class BusConfirmBooking : BaseEfEntity
    {
        #region Public Properties
        public string Status { get; set; }
        public string Message { get; set; }
        public string TransactionId { get; set; }
        public string BlockingCode { get; set; }
        public object CancelPolicy
        {
            get
            {
                return Get<object>(nameof(CancelPolicy));
            }

            set
            {
                Set(value, nameof(CancelPolicy));
            }
        }
        #endregion
    }
}
