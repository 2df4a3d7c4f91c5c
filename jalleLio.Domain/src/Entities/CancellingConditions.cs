/*
 * Wraps a single cancellation-conditions text, stored through the base class's Get/Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class CancellingConditions : BaseEfEntity
    {
        public string Conditions
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
