/*
 * Describes one extra field of a classified ad: its name, type, length and raw value. FieldValue
 * is typed as object because it may hold a single string or a Newtonsoft JArray.
 * LstFieldValueString flattens either shape into a list of strings.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class ClassifiedsFields : BaseEfEntity
    {
        public string FieldName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string FieldType
        {
            get => Get<string>();
            set => Set(value);
        }

        public string FieldLength
        {
            get => Get<string>();
            set => Set(value);
        }

        public object FieldValue
        {
            get => Get<object>();
            set => Set(value);
        }

        private ObservableCollection<string> lstFieldValueString = new ObservableCollection<string>();
        public ObservableCollection<string> LstFieldValueString
        {
            // Builds a fresh list on every read. A string value gives one item, a JArray is
            // converted to List<string> and copied item by item, and null or any other type gives
            // an empty list. For example, a JArray holding "Red" and "Blue" yields two items.
            // Edits to the returned list do not change FieldValue.
            get
            {
                ObservableCollection<string> lstValues = new ObservableCollection<string>();
                if (FieldValue != null)
                {
                    if (FieldValue is string)
                    {
                        lstValues.Add(FieldValue.ToString());
                    }
                    else if (FieldValue is JArray)
                    {
                        List<string> lstStrValue = ((JArray)FieldValue).ToObject<List<string>>();
                        foreach (var value in lstStrValue)
                        {
                            lstValues.Add(value);
                        }
                    }
                }
                return new ObservableCollection<string>(lstValues.AsEnumerable());
            }
            set
            {
                lstFieldValueString = value;
                RaisePropertyChanged(nameof(LstFieldValueString));
            }
        }
    }
}
