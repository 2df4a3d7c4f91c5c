/*
 * Ties the static post and list helpers to Plan entity replies.
 */
using jalleLio.Domain.Entities;
using Zendabex.MessageHandler;

namespace jalleLio.Service
{
    public class PlansService: GenericService<Plan>
    {
        public PlansService()
        {

        }
    }
}
