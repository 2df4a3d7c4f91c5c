/*
 * Pairs an integer city id with the city's name, both kept through the base class's Get/Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class ClassifiedCity : BaseEfEntity
    {
        public int CityId
        {
            get => Get<int>();
            set => Set(value);
        }

        public string CityName
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
