/*
 * Binds the generic posting helpers to EmailVerify replies; adds no members.
 */
using jalleLio.Common;
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class EmailVerifyService : GenericService<EmailVerify>
    {
        public EmailVerifyService()
        { }
    }
}
