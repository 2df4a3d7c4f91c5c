/*
 * Pairs a ticket type name with its integer id, both stored by name through the base class's Get
 * and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
   public class SolrivikSupportTicketType : BaseEfEntity
    {
        public string TicketType
        {
            get { return Get<string>(nameof(TicketType)); }
            set { Set(value, nameof(TicketType)); }
        }
        public int TicketId
        {
            get { return Get<int>(nameof(TicketId)); }
            set { Set(value, nameof(TicketId)); }
        }
    }
}
