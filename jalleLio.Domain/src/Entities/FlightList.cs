/*
 * Holds one flight's display fields (names, image name, times, duration, fare, stop text and id)
 * as plain auto-properties, all strings except the IsReturnable flag. Only CanShowFullDetails goes
 * through the base class's name-keyed Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class FlightList : BaseEfEntity
    {
        public string FlightImageName { get; set; }
        public string FlightName { get; set; }
        public string FlightModelName { get; set; }
        public string DepartureTime { get; set; }
        public string ArrivalStartTime { get; set; }
        public string ArrivalEndTime { get; set; }
        public string Duration { get; set; }
        public string Fare { get; set; }
        public bool IsReturnable { get; set; }
        public string NonStop { get; set; }
        public string FlightId { get; set; }



        public bool CanShowFullDetails
        {
            get { return Get<bool>(nameof(CanShowFullDetails)); }
            set { Set(value, nameof(CanShowFullDetails)); }
        }


    }
}
