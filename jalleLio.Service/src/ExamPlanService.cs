/*
 * Binds the generic API helpers to ExamPlan entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ExamPlanService : GenericService<ExamPlan>
    {
        public ExamPlanService() { }
    }
}
