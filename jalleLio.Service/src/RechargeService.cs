/*
 * Binds the generic API helpers to Recharge entity results; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class RechargeService : GenericService<Recharge>
    {
        public RechargeService()
        {
        }
    }
}
