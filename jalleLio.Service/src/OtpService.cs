/*
 * Binds the generic API helpers to Otp entity results; adds nothing.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class OtpService: GenericService<Otp>
    {
        public OtpService()
        {

        }
    }
}
