using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// IsVisible from a text: visible when the text is not empty or blank.
    /// </summary>
    public class StringToVisibilityConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
