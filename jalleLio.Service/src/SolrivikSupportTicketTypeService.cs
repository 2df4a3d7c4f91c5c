using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    /// <summary>
    /// Binds the generic post and list helpers to SolrivikSupportTicketType; adds no members.
    /// </summary>
    public class SolrivikSupportTicketTypeService: GenericService<SolrivikSupportTicketType>
    {
        public SolrivikSupportTicketTypeService()
        {
        }
    }
}
