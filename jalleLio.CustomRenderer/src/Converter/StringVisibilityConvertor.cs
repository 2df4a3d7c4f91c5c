using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// IsVisible from a value shown as text: visible when its text is not empty or blank.
    /// </summary>
    public class StringVisibilityConvertor : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
