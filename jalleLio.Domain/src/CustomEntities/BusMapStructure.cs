/*
 * Seat map for a bus: BusMapStructure holds lower and upper seat collections, both of BusLower.
 * Each BusLower is one seat with its row, column and layer position, status and type, and its fare
 * parts as separate numbers.
 */
using System.Collections.ObjectModel;

namespace jalleLio.Domain.CustomEntities
{
    public class BusLower
    {
        public double baseFare { get; set; }

        public int column { get; set; }

        public int layer { get; set; }

        public double operatorServiceCharge { get; set; }

        public double operatorServiceTax { get; set; }

        public int row { get; set; }

        public double seatFare { get; set; }

        public string seatIndex { get; set; }

        public string seatNumber { get; set; }

        public string seatStatus { get; set; }

        public string seatType { get; set; }
    }

    public class BusMapStructure
    {
        public ObservableCollection<BusLower> lower { get; set; }

        public ObservableCollection<BusLower> upper { get; set; }
    }
}
