/*
 * Specializes the shared posting helpers for TransactionNumber entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class ReferenceNumService: GenericService<TransactionNumber>
    {
        public ReferenceNumService()
        {
        }
    }
}
