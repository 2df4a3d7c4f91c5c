/*
 * Pairs a service name with its integer id, both stored by name through the base class's Get and
 * Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class SolrivikSupportClassification : BaseEfEntity
    {
        public string ServiceName
        {
            get { return Get<string>(nameof(ServiceName)); }
            set { Set(value, nameof(ServiceName)); }
        }

        public int ServiceId
        {
            get { return Get<int>(nameof(ServiceId)); }
            set { Set(value, nameof(ServiceId)); }
        }
    }
}
