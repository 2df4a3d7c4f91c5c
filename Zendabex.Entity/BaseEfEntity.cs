using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Zendabex.Entity
{
    /// <summary>
    /// Base of the domain entities: keeps each property's value by name (Get/Set), tells bindings
    /// of every change and checks the entity against its DataAnnotations attributes.
    /// </summary>
    public abstract class BaseEfEntity : BaseEntity, IBaseEntity, INotifyPropertyChanged
    {
        #region Fields

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Record key; entities that want change notification for it override it with Get/Set.
        /// </summary>
        public virtual long Id { get; set; }

        /// <summary>
        /// User that created the record on the server; sent back with payments and copied onto
        /// the history row.
        /// </summary>
        public string CreationUserId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Messages of the last ValidateProperties run, by property name; bound as Errors[Name].
        /// </summary>
        [JsonIgnore]
        public ValidationErrors Errors { get; } = new ValidationErrors();

        #endregion

        #region Methods

        /// <summary>
        /// Value stored for the property, or the type's default when it was never set.
        /// </summary>
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            object value;
            if (propertyName != null && this.values.TryGetValue(propertyName, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the stored one.
        /// </summary>
        protected void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (propertyName == null)
            {
                return;
            }
            object old;
            if (this.values.TryGetValue(propertyName, out old) && old is T && EqualityComparer<T>.Default.Equals((T)old, value))
            {
                return;
            }
            this.values[propertyName] = value;
            this.RaisePropertyChanged(propertyName);
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Runs the validation attributes of every property (their messages come from the
        /// attributes' resource names), fills Errors and returns true when none failed.
        /// </summary>
        public bool ValidateProperties()
        {
            var found = new Dictionary<string, List<string>>();
            foreach (PropertyInfo property in this.GetType().GetRuntimeProperties())
            {
                if (property.GetIndexParameters().Length > 0 || property.GetMethod == null || property.GetMethod.IsStatic)
                {
                    continue;
                }
                if (!property.GetCustomAttributes<ValidationAttribute>(true).Any())
                {
                    continue;
                }
                var results = new List<ValidationResult>();
                var context = new ValidationContext(this) { MemberName = property.Name };
                if (!System.ComponentModel.DataAnnotations.Validator.TryValidateProperty(property.GetValue(this), context, results))
                {
                    found[property.Name] = results.Select(r => r.ErrorMessage).ToList();
                }
            }
            this.Errors.Replace(found);
            return found.Count == 0;
        }

        #endregion
    }
}
