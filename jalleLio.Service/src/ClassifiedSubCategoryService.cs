/*
 * Ties the static post and list helpers to ClassifiedSubCategory results.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ClassifiedSubCategoryService : GenericService<ClassifiedSubCategory>
    {
        public ClassifiedSubCategoryService()
        {
        }
    }
}
