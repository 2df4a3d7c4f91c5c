/*
 * Binds the generic helpers to Registration, the type SignUpService also uses.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class OTPValidationService: GenericService<Registration>
    {
        public OTPValidationService()
        {

        }
    }
}
