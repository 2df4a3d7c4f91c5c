/*
 * Specializes the static posting helpers for Passenger entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class PassengerService : GenericService<Passenger>
    {
        public PassengerService()
        {
        }
    }
}
