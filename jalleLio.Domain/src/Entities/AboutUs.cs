/*
 * Entity holding one application version string through the base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AboutUs :BaseEfEntity
    {
        public string AppVersion { get { return Get<string>(); } set { Set(value); } }
    }
}
