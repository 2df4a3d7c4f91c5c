/*
 * Holds the outcome of a bus ticket cancellation: status, identifiers, route, total fare and date,
 * all kept as strings, plus a passenger list and a per-seat charge list. BusCancellation's
 * properties go through the base entity's Get and Set, keyed by name. CancelDetails is declared in
 * a second namespace block of the same file and is a plain class with auto-properties that does
 * not derive from BaseEfEntity. BusCancellation.CancelDetails holds a List of these records.
 */
namespace jalleLio.Domain.Entities
{
    using System.Collections.Generic;
    using Zendabex.Entity;

    /// <summary>
    /// Bus Cancellation
    /// </summary>
    public class BusCancellation : BaseEfEntity
    {
        #region Public Properties
        public string TransactionStatus
        {
            get
            {
                return Get<string>(nameof(TransactionStatus));
            }

            set
            {
                Set(value, nameof(TransactionStatus));
            }
        }
        public string TransactionInfo
        {
            get
            {
                return Get<string>(nameof(TransactionInfo));
            }

            set
            {
                Set(value, nameof(TransactionInfo));
            }
        }
        public string TransactionId
        {
            get
            {
                return Get<string>(nameof(TransactionId));
            }

            set
            {
                Set(value, nameof(TransactionId));
            }
        }
        public string PnrNo
        {
            get
            {
                return Get<string>(nameof(PnrNo));
            }

            set
            {
                Set(value, nameof(PnrNo));
            }
        }
        public string TicketNo
        {
            get
            {
                return Get<string>(nameof(TicketNo));
            }

            set
            {
                Set(value, nameof(TicketNo));
            }
        }
        public string OperatorName
        {
            get
            {
                return Get<string>(nameof(OperatorName));
            }

            set
            {
                Set(value, nameof(OperatorName));
            }
        }
        public string Source
        {
            get
            {
                return Get<string>(nameof(Source));
            }

            set
            {
                Set(value, nameof(Source));
            }
        }
        public string Destination
        {
            get
            {
                return Get<string>(nameof(Destination));
            }

            set
            {
                Set(value, nameof(Destination));
            }
        }
        /// <summary>
        /// TotalFare is a string, while each CancelDetails entry keeps SeatFare and
        /// CancellationCharge as doubles, so comparing or summing them means parsing TotalFare
        /// first.
        /// </summary>
        public string TotalFare
        {
            get
            {
                return Get<string>(nameof(TotalFare));
            }

            set
            {
                Set(value, nameof(TotalFare));
            }
        }
        /// <summary>
        /// TravelDate is text here, unlike BusBooking.TravelDate, which is a DateTime.
        /// </summary>
        public string TravelDate
        {
            get
            {
                return Get<string>(nameof(TravelDate));
            }

            set
            {
                Set(value, nameof(TravelDate));
            }
        }
        /// <summary>
        /// These are plain Lists, not ObservableCollections, so adding or removing items raises no
        /// collection-change event.
        /// </summary>
        public List<PassengerDetails> PassengerDetails
        {
            get
            {
                return Get<List<PassengerDetails>>(nameof(PassengerDetails));
            }

            set
            {
                Set(value, nameof(PassengerDetails));
            }
        }
        public List<CancelDetails> CancelDetails
        {
            get
            {
                return Get<List<CancelDetails>>(nameof(CancelDetails));
            }

            set
            {
                Set(value, nameof(CancelDetails));
            }
        }
        #endregion
    }
}
namespace jalleLio.Domain.Entities
{
    /// <summary>
    /// Holds one seat's record: the seat number with its fare and cancellation charge as doubles.
    /// It does not derive from BaseEfEntity and has only auto-properties, so it raises no
    /// property-change notification of its own.
    /// </summary>
    public class CancelDetails
    {
        #region Public Properties
        public double CancellationCharge { get; set; }
        public double SeatFare { get; set; }
        public string SeatNo { get; set; }
        #endregion
    }
}
