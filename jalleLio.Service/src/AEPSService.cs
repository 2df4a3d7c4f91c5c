/*
 * Binds the shared static posting helpers to AEPS entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AEPSService : GenericService<AEPS>
    {
        public AEPSService()
        {
        }
    }
}
