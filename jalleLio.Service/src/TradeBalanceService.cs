/*
 * Binds the shared API helpers to TradeBalance results; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class TradeBalanceService: GenericService<TradeBalance>
    {
        public TradeBalanceService()
        {
        }
    }
}
