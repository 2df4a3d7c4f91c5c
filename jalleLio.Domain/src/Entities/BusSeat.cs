/*
 * Describes seat layout data for one trip: source and destination ids, the travel date as a
 * DateTime (BusDetails keeps it as text), and a BusSeatStructure value, all kept through the base
 * class's Get/Set.
 */
using jalleLio.Domain.CustomEntities;
using System;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class BusSeat : BaseEfEntity
    {
        public long Source
        {
            get => Get<long>();
            set => Set(value);
        }

        public long Destination
        {
            get => Get<long>();
            set => Set(value);
        }

        public DateTime TravelDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        public BusSeatStructure SeatStructure
        {
            get => Get<BusSeatStructure>();
            set => Set(value);
        }
    }
}
