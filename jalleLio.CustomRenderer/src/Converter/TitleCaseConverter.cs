/*
 * Shows a bound text in title case, using the binding's culture or the current culture if none is
 * given. Values that are not strings pass through unchanged, and converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// Shows a text in title case, e.g. "NEW DELHI" as "New Delhi".
    /// </summary>
    public class TitleCaseConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string text))
            {
                return value;
            }
            TextInfo textInfo = (culture ?? CultureInfo.CurrentCulture).TextInfo;
            // Lowercasing first matters because ToTitleCase leaves all-capital words as they are,
            // so "NEW DELHI" would stay unchanged.
            return textInfo.ToTitleCase(textInfo.ToLower(text));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
