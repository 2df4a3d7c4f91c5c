/*
 * Specializes the static post and list helpers for AstrologyCity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AstrologyCityService : GenericService<AstrologyCity>
    {
        public AstrologyCityService() { }
    }
}
