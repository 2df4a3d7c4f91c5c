/*
 * Pairs a region identifier with its display name, both strings stored by name through the base
 * class's Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class EBRegion : BaseEfEntity
    {
        /// <summary>
        /// The identifier is text rather than a number, as is RegionID on EbBillPayment.
        /// </summary>
        public string RegionId
        {
            get
            {
                return Get<string>(nameof(RegionId));
            }
            set
            {
                Set(value, nameof(RegionId));
            }
        }

        public string RegionName
        {
            get
            {

                return Get<string>(nameof(RegionName));
            }
            set
            {
                Set(value, nameof(RegionName));
            }
        }
    }
}
