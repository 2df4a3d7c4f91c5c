/*
 * Holds a single URL string, stored by name through the base class's Get and Set with no format
 * check.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class IMeds : BaseEfEntity
    {
        public string URL
        {
            get
            {

                return Get<string>(nameof(URL));
            }
            set
            {
                Set(value, nameof(URL));
            }
        }

        
    }
}
