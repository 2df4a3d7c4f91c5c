/*
 * Ties the generic API helpers to Banners, as GetOffersService does.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BannerService : GenericService<Banners>
    {

        public BannerService()
        {
        }
    }
}
