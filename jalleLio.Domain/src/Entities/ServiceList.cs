/*
 * One row of a service list: order number, status, service name and endpoint, all strings kept
 * through the base class Get and Set methods.
 */
namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    public class ServiceList : BaseEfEntity
    {
        public string OrderNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string ServiceStatus
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string ServiceName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string EndPoint
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
