/*
 * Binds the generic API helpers to Banners, the same as BannerService.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class GetOffersService : GenericService<Banners>
    {

        public GetOffersService()
        {
        }
    }
}
