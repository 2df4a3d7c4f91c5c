/*
 * Ties the generic API helpers to ClassifiedCategory replies; no added members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ClassifiedCategoryService : GenericService<ClassifiedCategory>
    {
        public ClassifiedCategoryService()
        {
        }
    }
}
