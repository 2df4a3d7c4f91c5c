/*
 * Three rating scores for a bus, each held as a string.
 */
namespace jalleLio.Domain.CustomEntities
{
    public class BusRatings
    {
        public string busQuality { get; set; }

        public string punctuality { get; set; }

        public string staffBehavior { get; set; }
    }
}
