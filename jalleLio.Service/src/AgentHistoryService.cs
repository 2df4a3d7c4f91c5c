/*
 * Ties the static post and list calls to AgentHistory results.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AgentHistoryService : GenericService<AgentHistory>
    {
        public AgentHistoryService()
        {
        }
    }
}
