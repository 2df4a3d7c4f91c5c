/*
 * Specializes the generic API helpers for Classifieds replies; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ClassifiedService : GenericService<Classifieds>
    {
        public ClassifiedService()
        {
        }
    }
}
