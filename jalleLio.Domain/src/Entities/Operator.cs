/*
 * Describes a service operator by text identifier, name, code and image URL, each stored through
 * the base class's Get and Set accessors.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Operator : BaseEfEntity
    {
        public string OperatorId { get => Get<string>(); set => Set(value); }
        public string OperatorName { get => Get<string>(); set => Set(value); }
        public string OperatorCode { get => Get<string>(); set => Set(value); }
        public string ImgUrl { get => Get<string>(); set => Set(value); }
    }
}
