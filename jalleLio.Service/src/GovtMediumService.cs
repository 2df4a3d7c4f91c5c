/*
 * Ties the static post and list helpers to Medium entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class GovtMediumService: GenericService<Medium>
    {
        public GovtMediumService()
        {
        }
    }
}
