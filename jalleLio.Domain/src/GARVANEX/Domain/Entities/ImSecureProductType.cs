/*
 * Entity for one product choice: an integer id, a name and a price kept as text, all through the
 * base Get and Set.
 */
using Zendabex.Entity;

namespace GARVANEX.Domain.Entities
{
    public class ImSecureProductType : BaseEfEntity
    {
        public int ProdId { get { return Get<int>(); } set { Set(value); } }
        public string ProdName { get { return Get<string>(); } set { Set(value); } }
        public string CustomerPrice { get { return Get<string>(); } set { Set(value); } }
    }
}
