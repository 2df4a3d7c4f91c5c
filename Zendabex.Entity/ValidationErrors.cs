using System.Collections.Generic;
using System.ComponentModel;

namespace Zendabex.Entity
{
    /// <summary>
    /// Validation messages by property name. Reading a name with no messages gives an empty list,
    /// so bindings such as Errors[CustomerName] never fail; each change tells the bindings.
    /// </summary>
    public class ValidationErrors : INotifyPropertyChanged
    {
        #region Fields

        private Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public List<string> this[string propertyName]
        {
            get
            {
                List<string> messages;
                return propertyName != null && this.errors.TryGetValue(propertyName, out messages) ? messages : new List<string>();
            }
        }

        internal void Replace(Dictionary<string, List<string>> newErrors)
        {
            this.errors = newErrors;
            // An empty name tells the bindings that every indexed value may have changed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
