/*
 * Specializes the shared API helpers for BusSeat entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BusSeatService : GenericService<BusSeat>
    {
        public BusSeatService()
        {
        }
    }
}
