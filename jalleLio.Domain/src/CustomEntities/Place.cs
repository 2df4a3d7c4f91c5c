/*
 * Holds a map Position, as a public field rather than a property, plus Name and Vicinity text.
 */
using Xamarin.Forms.Maps;

namespace jalleLio.Domain.CustomEntities
{
    public class Place
    {
        public Position position;
        public string Name { get; set; }
        public string Vicinity { get; set; }
    }
}
