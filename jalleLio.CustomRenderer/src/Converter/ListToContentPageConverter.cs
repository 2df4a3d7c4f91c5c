using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Converter
{
    /// <summary>
    /// Turns a list into pages for a tabbed page: one ContentPage per item, titled with the item's
    /// text, whose binding context is the item.
    /// </summary>
    public class ListToContentPageConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var pages = new List<ContentPage>();
            if (value is IEnumerable items)
            {
                foreach (var item in items)
                {
                    pages.Add(new ContentPage
                    {
                        Title = item?.ToString(),
                        BindingContext = item,
                        Content = new Label { Text = item?.ToString() }
                    });
                }
            }
            return pages;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
