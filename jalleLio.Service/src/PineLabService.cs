/*
 * Binds the generic helpers, including PostPinelabData, to PineLabTxn replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class PineLabService : GenericService<PineLabTxn>
    {
        public PineLabService()
        { }
    }
}
