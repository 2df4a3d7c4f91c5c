/*
 * Pairs a text medium identifier with its display name, both stored through the base Get and Set
 * accessors.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Medium : BaseEfEntity
    {        
        public string MediumId { get => Get<string>(); set => Set(value); }
        public string MediumName { get => Get<string>(); set => Set(value); }
    }
}
