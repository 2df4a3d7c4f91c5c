/*
 * Binds the shared API helpers to History entity results; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class HistoryService : GenericService<History>
    {
        public HistoryService() { }
    }
}
