/*
 * Describes one classifieds category: its numeric id and name, the fields an ad in it carries, and
 * label and unit texts.
 */
using System.Collections.ObjectModel;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class ClassifiedCategory : BaseEfEntity
    {
        public int CategoryId
        {
            get => Get<int>();
            set => Set(value);
        }

        public string CategoryName
        {
            get => Get<string>();
            set => Set(value);
        }

        private ObservableCollection<ClassifiedsFields> _fields = new ObservableCollection<ClassifiedsFields>();

        public ObservableCollection<ClassifiedsFields> Fields
        {
            get => _fields;
            // The collection lives in a field rather than base storage, so the setter raises
            // OnPropertyChanged itself. The field starts as an empty collection, so reading Fields
            // before any assignment gives an empty list, not null.
            set
            {
                _fields = value;
                OnPropertyChanged(nameof(Fields));
            }
        }

        public string Label
        {
            get => Get<string>();
            set => Set(value);
        }

        public string UnitofMeasure
        {
            get => Get<string>();
            set => Set(value);
        }
    }
}
