/*
 * Carries one service row for a menu list: order number, name, description, status and image, all
 * held as text through the base class's Get and Set accessors.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class MenuItemDetail : BaseEfEntity
    {
        public string OrderNo { get => Get<string>(); set => Set(value); }
        public string ServiceName { get => Get<string>(); set => Set(value); }
        public string Desc { get => Get<string>(); set => Set(value); }
        public string ServiceStatus { get => Get<string>(); set => Set(value); }
        public string Img { get => Get<string>(); set => Set(value); }
    }
}
