/*
 * Binds the generic API calls to EBRegion replies; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class RegionService : GenericService<EBRegion>
    {
        public RegionService()
        {
        }
    }
}
