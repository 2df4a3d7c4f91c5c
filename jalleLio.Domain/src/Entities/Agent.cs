/*
 * Entity describing one agent: display initials and their color, a type and id, name, shop and
 * contact details, position with a distance, a customer's name and image, and display flags. Each
 * property reads and writes through the base class's Get and Set, with no logic of its own.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Agent :BaseEfEntity
    {
        public string NameShortCutColor { get { return Get<string>(); } set { Set(value); } }
        public string NameShortCut { get { return Get<string>(); } set { Set(value); } }

        public int EboType { get { return Get<int>(); } set { Set(value); } }
        public string EboId { get { return Get<string>(); } set { Set(value); } }

        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string ShopName { get { return Get<string>(); } set { Set(value); } }
        public string MobileNo { get { return Get<string>(); } set { Set(value); } }

        public string Locality { get { return Get<string>(); } set { Set(value); } }
        public string Address { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Coordinates and distance are doubles here, unlike AgentDetails, which keeps its Lat,
        /// Long and Distance as strings.
        /// </summary>
        public double Lat { get { return Get<double>(); } set { Set(value); } }
        public double Long { get { return Get<double>(); } set { Set(value); } }
        public double Distance { get { return Get<double>(); } set { Set(value); } }

        public string CustomerName { get { return Get<string>(); } set { Set(value); } }
        public string CustomerImageURL { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// The combined name and number is stored as its own value; nothing in this class builds it
        /// from Name and MobileNo, so callers must set it.
        /// </summary>
        public string NameAndMobileNo { get { return Get<string>(); } set { Set(value); } }

        public int Height { get { return Get<int>(); } set { Set(value); } }
        public bool IsRequest { get { return Get<bool>(); } set { Set(value); } }
        public bool IsPreferredAgent { get { return Get<bool>(); } set { Set(value); } }
        public string BGColor { get { return Get<string>(); } set { Set(value); } }
    }
}
