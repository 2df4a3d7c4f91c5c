/*
 * Entity with an agent's customer id, name, shop, contact and address details, and two sets of
 * coordinates, kept through the base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AgentDetails :BaseEfEntity
    {

        public int CustomerId { get { return Get<int>(); } set { Set(value);} }
        /// <summary>
        /// Lat, Long and Distance are strings here, so callers must convert them before any
        /// arithmetic.
        /// </summary>
        public string Lat { get { return Get<string>(); }set { Set(value); } }
        public string Long { get { return Get<string>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string ShopName { get { return Get<string>(); } set { Set(value); } }
        public string MobileNo { get { return Get<string>(); } set { Set(value); } }
        public string Address { get { return Get<string>(); } set { Set(value); } }
        public string Distance { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// These two doubles are private, so only code inside this class can read or write them;
        /// the public pair below holds the current location.
        /// </summary>
        private double AgentLocationLattitude { get { return Get<double>(); }  set { Set(value); } }
         private double AgentLocationLongitude { get { return Get<double>(); } set { Set(value); } }

        public double CurrentLocationLattitude { get { return Get<double>(); } set { Set(value); } }
        public double CurrentLocationLongitude { get { return Get<double>(); } set { Set(value); } }
    }
}
