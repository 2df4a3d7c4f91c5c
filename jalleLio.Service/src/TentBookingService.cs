/*
 * Ties the generic API helpers to BusConfirmBooking entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class TentBookingService : GenericService<BusConfirmBooking>
    {
        public TentBookingService()
        {
        }
    }
}
