/*
 * Carries a booking result as plain values: status, message, transaction id, blocking code and a
 * list of cancellation policy strings. No logic runs here; each property reads and writes through
 * the base class's Get/Set.
 */
using System.Collections.Generic;
using Zendabex.Entity;
using jalleLio.Domain.CustomEntities;

namespace jalleLio.Domain.Entities
{
    public class BusTentBooking : BaseEfEntity
    {
        public string Status
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Message
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TransactionId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string BlockingCode
        {
            get => Get<string>();
            set => Set(value);
        }

        public List<string> CancelPolicy
        {
            get => Get<List<string>>();
            set => Set(value);
        }
    }
}
