/*
 * Binds the static post and list helpers to BBPSBiller replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BBPSBillerService : GenericService<BBPSBiller>
    {
        public BBPSBillerService()
        {
        }
    }
}
