/*
 * Ties the generic API helpers to Registration, shared with OTPValidationService.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class SignUpService: GenericService<Registration>
    {
        public SignUpService()
        {
        }
    }
}
