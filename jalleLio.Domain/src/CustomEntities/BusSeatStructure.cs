/*
 * Seat layout response for a bus: a code and message, a BusMapStructure of seats, and loosely
 * typed rows, columns and boarding points. LstBoardingPoints turns the untyped boardingPoints
 * value into a typed collection when it is read.
 */
namespace jalleLio.Domain.CustomEntities
{
    using System.Collections.ObjectModel;
    using Newtonsoft.Json.Linq;
    using Zendabex.Entity;

    public class BusSeatStructure : BaseEfEntity
    {
        private ObservableCollection<BusBoardingPoints> lstBoardingPoints = new ObservableCollection<BusBoardingPoints>();

        public string code { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Typed as object because it may hold one boarding point or a list of them;
        /// LstBoardingPoints handles both.
        /// </summary>
        public object boardingPoints { get; set; }

        public BusMapStructure busMapStructure { get; set; }

        public object columnsList { get; set; }

        public string layerCount { get; set; }

        public object rowsList { get; set; }

        public ObservableCollection<BusBoardingPoints> LstBoardingPoints
        {
            get
            {
                // A fresh collection is built on every read, so edits to a returned collection are
                // not kept. Null, or any other shape such as a plain string, yields an empty
                // collection.
                ObservableCollection<BusBoardingPoints> lstBoardingPoints = new ObservableCollection<BusBoardingPoints>();
                if (this.boardingPoints != null)
                {
                    // A JObject, not a BusBoardingPoints, is what Newtonsoft gives for an
                    // object-typed field, so both forms are handled.
                    if (this.boardingPoints is BusBoardingPoints)
                    {
                        lstBoardingPoints.Add(this.boardingPoints as BusBoardingPoints);
                    }
                    else if (this.boardingPoints is JObject single)
                    {
                        lstBoardingPoints.Add(single.ToObject<BusBoardingPoints>());
                    }
                    else if (this.boardingPoints is JArray array)
                    {
                        // Each array element is converted to a BusBoardingPoints, so an array of
                        // three JSON objects gives three entries.
                        foreach (BusBoardingPoints point in array.ToObject<ObservableCollection<BusBoardingPoints>>())
                        {
                            lstBoardingPoints.Add(point);
                        }
                    }
                }

                return new ObservableCollection<BusBoardingPoints>(lstBoardingPoints);
            }

            set
            {
                this.lstBoardingPoints = value;
            }
        }
    }
}
