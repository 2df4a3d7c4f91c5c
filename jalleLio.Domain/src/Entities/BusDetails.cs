/*
 * Holds a bus search and its results: numeric source and destination ids with their place names,
 * the travel date as text, the list of available buses, and three nullable sort values.
 */
using System.Collections.ObjectModel;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class BusDetails : BaseEfEntity
    {
        public long Source
        {
            get => Get<long>();
            set => Set(value);
        }

        public string StrFromPlace
        {
            get => Get<string>();
            set => Set(value);
        }

        public long Destination
        {
            get => Get<long>();
            set => Set(value);
        }

        public string StrToPlace
        {
            get => Get<string>();
            set => Set(value);
        }

        public string TravelDate
        {
            get => Get<string>();
            set => Set(value);
        }

        private ObservableCollection<AvailBus> _availBus = new ObservableCollection<AvailBus>();

        public ObservableCollection<AvailBus> AvailBus
        {
            get => _availBus;
            // This property lives in a field, not in the base class's Get/Set store, so the setter
            // calls OnPropertyChanged itself. Adding or removing buses inside the collection is
            // reported by ObservableCollection itself.
            set
            {
                _availBus = value;
                OnPropertyChanged(nameof(AvailBus));
            }
        }

        public int? SortedFareValue
        {
            get => Get<int?>();
            set => Set(value);
        }

        public int? SortedArrivalValue
        {
            get => Get<int?>();
            set => Set(value);
        }

        public int? SortedDepartureValue
        {
            get => Get<int?>();
            set => Set(value);
        }
    }
}
