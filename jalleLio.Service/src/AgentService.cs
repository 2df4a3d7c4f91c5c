/*
 * Ties the inherited static API calls to Agent entity results only.
 */
using jalleLio.Domain.Entities;
using jalleLio.Common;

namespace jalleLio.Service
{
    public class AgentService : GenericService<Agent>
    {
        public AgentService() { }
    }
}
