/*
 * Binds the static post and list calls to ExamSubject replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ExamSubjectService : GenericService<ExamSubject>
    {
        public ExamSubjectService() { }
    }
}
