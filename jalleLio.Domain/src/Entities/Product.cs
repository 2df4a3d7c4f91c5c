/*
 * Identifies a product by a numeric id and a name, with a nullable price in which null stays
 * distinct from a price of zero.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Product : BaseEfEntity
    {
        public long ProdId { get => Get<long>(); set => Set(value); }
        public string ProdName { get => Get<string>(); set => Set(value); }
        public double? CustomerPrice { get => Get<double?>(); set => Set(value); }
    }
}
