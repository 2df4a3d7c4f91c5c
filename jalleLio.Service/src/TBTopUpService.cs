/*
 * Binds the static post and list calls to UpiTransaction replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class TBTopUpService:GenericService<UpiTransaction>
    {
        public TBTopUpService()
        {
        }
    }
}
