/*
 * Holds one cancellation reason as text on the BaseEfEntity base.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.CustomEntities
{
    public class CancelReason : BaseEfEntity
    {
        public string Reason { get; set; }
    }
}
