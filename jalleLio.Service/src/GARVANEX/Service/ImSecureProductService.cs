/*
 * Binds the jalleLio generic API helpers to GARVANEX ImSecureProductType entity replies.
 */
using GARVANEX.Domain.Entities;
using jalleLio.Service;

namespace GARVANEX.Service
{
    public class ImSecureProductService : GenericService<ImSecureProductType>
    {
        public ImSecureProductService()
        {
        }
    }
}
