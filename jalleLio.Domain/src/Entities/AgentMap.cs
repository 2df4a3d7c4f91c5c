/*
 * Entity placing one agent on a map: name, shop, latitude and longitude as doubles, a label,
 * address, pin and mobile number, all through the base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AgentMap :BaseEfEntity
    {
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string ShopName { get { return Get<string>(); } set { Set(value); } }
        public double Latitude { get { return Get<double>(); } set { Set(value); } }
        public double Longitude { get { return Get<double>(); } set { Set(value); } }
        public string Label { get { return Get<string>(); } set { Set(value); } }
        public string Address { get { return Get<string>(); } set { Set(value); } }
        public string Pin { get { return Get<string>(); } set { Set(value); } }
        public string MobileNo { get { return Get<string>(); } set { Set(value); } }
    }
}
