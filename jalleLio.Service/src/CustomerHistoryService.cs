/*
 * Binds the generic API helpers to the CustomerHistory entity; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class CustomerHistoryService : GenericService<Domain.Entities.CustomerHistory>
    {
        public CustomerHistoryService()
        {
        }
    }
}
