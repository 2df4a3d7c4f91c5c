/*
 * Ties the shared static API helpers to Register entity replies; adds nothing.
 */
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Resources;

namespace jalleLio.Service
{
    public class RegisterService : GenericService<Register>
    {
        public RegisterService()
        {
        }
    }
}
