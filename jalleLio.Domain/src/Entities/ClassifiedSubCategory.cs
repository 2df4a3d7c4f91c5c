/*
 * Names one subcategory and links it to its parent through CategoryId. Both ids are integers here,
 * while Classifieds keeps its CategoryId and SubCategoryId as strings.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class ClassifiedSubCategory : BaseEfEntity
    {
        public int CategoryId
        {
            get => Get<int>();
            set => Set(value);
        }

        public int SubCategoryId
        {
            get => Get<int>();
            set => Set(value);
        }

        public string SubCategoryName
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
