/*
 * Ties the shared post and list helpers to Operator entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class OperatorService: GenericService<Operator>
    {
        public OperatorService()
        {

        }
    }
}
