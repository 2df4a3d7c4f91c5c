using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    /// <summary>
    /// Binds the generic helpers to ServiceList, the same entity GARVANEXServiceList uses.
    /// </summary>
    public class GetServicesList : GenericService<ServiceList>
    {

        public GetServicesList()
        {

        }
    }
}
