/*
 * Ties the shared static API calls to Customer entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class CustomerService : GenericService<Customer>
    {
        public CustomerService()
        {

        }
    }
}
