/*
 * Binds the generic API calls to Pay replies; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class PayService : GenericService<Pay>
    {
        public PayService()
        {
        }
    }
}
