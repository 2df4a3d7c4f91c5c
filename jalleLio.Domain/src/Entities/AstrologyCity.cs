/*
 * Entity holding one place name through the base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AstrologyCity : BaseEfEntity
    {
        public string PlaceName { get { return Get<string>(); } set { Set(value); } }
    }
}
