/*
 * Binds the generic API helpers to BusDetails replies; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BusDetailService : GenericService<BusDetails>
    {
        public BusDetailService()
        {
        }
    }
}
