/*
 * Pairs an integer category id with its name, both stored by name through the base class's Get and
 * Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
   public class ExamCategory : BaseEfEntity
    {
        public int CategoryId
        {
            get { return Get<int>(nameof(CategoryId)); }
            set { Set(value, nameof(CategoryId)); }
        }
        public string CategoryName
        {
            get { return Get<string>(nameof(CategoryName)); }
            set { Set(value, nameof(CategoryName)); }
        }
    }
}
