/*
 * Holds an AllImages string, an integer SNo and a SNoOfCount string on the BaseEfEntity base.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.CustomEntities
{
    public class AdditionalClassifiedImages : BaseEfEntity
    {
        public string AllImages { get; set; }

        public int SNo { get; set; }

        public string SNoOfCount { get; set; }
    }
}
