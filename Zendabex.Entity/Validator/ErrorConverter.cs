using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Zendabex.Entity.Validator
{
    /// <summary>
    /// Turns the messages bound as Errors[Name] into the text shown under the field: the first
    /// message, or nothing when the field passed.
    /// </summary>
    public class ErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var messages = value as IEnumerable<string>;
            if (messages != null)
            {
                return messages.FirstOrDefault(m => !string.IsNullOrEmpty(m));
            }
            return value as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
