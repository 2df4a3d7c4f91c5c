/*
 * Pairs an integer subject id with its name, both stored by name through the base class's Get and
 * Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public  class ExamSubject: BaseEfEntity
    {
        public int SubjectId
        {
            get { return Get<int>(nameof(SubjectId)); }
            set { Set(value, nameof(SubjectId)); }
        }
        public string SubjectName
        {
            get { return Get<string>(nameof(SubjectName)); }
            set { Set(value, nameof(SubjectName)); }
        }
    }
}
