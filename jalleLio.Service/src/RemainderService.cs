/*
 * Binds the generic post and list helpers to Reminder entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class RemainderService : GenericService<Reminder>
    {

        public RemainderService()
        {

        }


    }
}
