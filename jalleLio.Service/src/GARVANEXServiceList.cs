/*
 * Ties the generic API helpers to ServiceList, shared with GetServicesList.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class GARVANEXServiceList : GenericService<ServiceList>
    {
        public GARVANEXServiceList() { }
    }
}
