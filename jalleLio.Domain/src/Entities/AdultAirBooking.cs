/*
 * Entity holding one adult's id and age, both kept as strings, through the base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AdultAirBooking :BaseEfEntity
    {
        public string AdultId { get { return Get<string>(); } set { Set(value); } }
        public string AdultAge { get { return Get<string>(); } set { Set(value); } }
    }
}
