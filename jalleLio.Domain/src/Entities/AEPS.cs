/*
 * Entity holding one URL string, kept through the base class's Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AEPS : BaseEfEntity
    {
        public string URL { get { return Get<string>(); } set { Set(value); } }
    }
}
