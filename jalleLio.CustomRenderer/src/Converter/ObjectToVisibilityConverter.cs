using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// IsVisible from a value: visible when there is a value (not null).
    /// </summary>
    public class ObjectToVisibilityConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
