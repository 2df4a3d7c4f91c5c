/*
 * Binds the generic API calls to BusCancellation replies; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BusCancellationService : GenericService<BusCancellation>
    {
        public BusCancellationService()
        {
        }
    }
}
