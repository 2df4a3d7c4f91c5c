/*
 * Binds the static post and list calls to Circle entity results.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class CircleService : GenericService<Circle>
    {
        public CircleService()
        {

        }
    }
}
