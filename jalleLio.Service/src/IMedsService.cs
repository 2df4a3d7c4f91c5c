/*
 * Specializes the generic posting helpers for IMeds entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class IMedsService: GenericService<IMeds>
    {
        public IMedsService()
        {
        }
    }
}
