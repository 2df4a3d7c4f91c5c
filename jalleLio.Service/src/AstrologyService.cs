/*
 * Binds the generic API helpers to Astrologer entities; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AstrologyService : GenericService<Astrologer>
    {
        public AstrologyService() { }
    }
}
