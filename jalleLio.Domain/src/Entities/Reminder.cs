/*
 * Describes one reminder entry: service identifier and name, description, image, and a flag for
 * whether full details are shown, all through the base Get and Set accessors.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Reminder : BaseEfEntity
    {
        public string ServiceId { get => Get<string>(); set => Set(value); }
        public string ServiceName { get => Get<string>(); set => Set(value); }
        public string Desc { get => Get<string>(); set => Set(value); }
        public bool CanShowFullDetails { get => Get<bool>(); set => Set(value); }
        public string Image { get => Get<string>(); set => Set(value); }
    }
}
