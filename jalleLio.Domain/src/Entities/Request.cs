/*
 * Declares an entity that adds nothing to BaseEfEntity.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Request : BaseEfEntity
    {
    }
}
