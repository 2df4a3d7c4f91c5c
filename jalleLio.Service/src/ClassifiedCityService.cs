/*
 * Binds the shared posting helpers to ClassifiedCity entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ClassifiedCityService : GenericService<ClassifiedCity>
    {
        public ClassifiedCityService()
        {
        }
    }
}
