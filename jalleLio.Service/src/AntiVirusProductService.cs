/*
 * Binds the generic API helpers to Product, not a separate type.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AntiVirusProductService : GenericService<Product>
    {
        public AntiVirusProductService()
        {
        }
    }
}
