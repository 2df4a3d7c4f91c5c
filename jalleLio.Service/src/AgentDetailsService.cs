/*
 * Fixes the generic API helpers' entity type to AgentDetails; adds nothing.
 */
using jalleLio.Common;
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AgentDetailsService : GenericService<AgentDetails>
    {
        public AgentDetailsService()
        {
        }
    }
}
