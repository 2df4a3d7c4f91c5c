using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// Shows image bytes (a photo taken or picked) in an Image: byte[] to ImageSource; no bytes
    /// give no image.
    /// </summary>
    public class ByteArrayToImageConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is byte[] bytes) || bytes.Length == 0)
            {
                return null;
            }
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
