/*
 * Ties the static post and list helpers to BusCity entities.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BusCityService : GenericService<BusCity>
    {
        public BusCityService()
        {
        }
    }
}
