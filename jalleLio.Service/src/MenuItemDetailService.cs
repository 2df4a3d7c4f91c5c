/*
 * Ties the static API calls to MenuItemDetail replies; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class MenuItemDetailService:GenericService<MenuItemDetail>
    {
        public MenuItemDetailService()
        {
        }
    }
}
