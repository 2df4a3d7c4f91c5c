/*
 * Binds the generic API calls to User replies; adds no members.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class UserService : GenericService<User>
    {
        public UserService()
        {
        }
    }
}
