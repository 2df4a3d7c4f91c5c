/*
 * Pairs a circle id with its display name; both are text values held through the base class's
 * Get/Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Circle : BaseEfEntity
    {
        public string CircleId
        {
            get => Get<string>();
            set => Set(value);
        }

        public string CircleName
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
