/*
 * Ties the shared API helpers to Payment entity results only, nothing more.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class PaymentService:GenericService<Payment>
    {
        public PaymentService()
        {
        }
    }
}
