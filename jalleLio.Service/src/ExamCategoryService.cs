/*
 * Specializes the static post and list helpers for ExamCategory results.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ExamCategoryService : GenericService<ExamCategory>
    {
        public ExamCategoryService() { }
    }
}
