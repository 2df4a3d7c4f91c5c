/*
 * Pairs an integer exam id with its name, both stored by name through the base class's Get and
 * Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Exam : BaseEfEntity
    {
        public int ExamId
        {
            get { return Get<int>(nameof(ExamId)); }
            set { Set(value, nameof(ExamId)); }
        }

        public string ExamName
        {
            get { return Get<string>(nameof(ExamName)); }
            set { Set(value, nameof(ExamName)); }
        }
    }
}
