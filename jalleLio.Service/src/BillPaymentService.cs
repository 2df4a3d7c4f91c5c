/*
 * Specializes the shared posting helpers for BillPayment entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class BillPaymentService : GenericService<BillPayment>
    {
        public BillPaymentService()
        {
        }
    }
}
