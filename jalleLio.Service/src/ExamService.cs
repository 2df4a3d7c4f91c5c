/*
 * Ties the shared API helpers to Exam entity results; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ExamService : GenericService<Exam>
    {
        public ExamService() { }
    }
}
