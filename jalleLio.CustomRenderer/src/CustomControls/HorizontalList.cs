/*
 * Shows a bound list as a horizontally scrolling row. The scroll view's only content is a
 * horizontal StackLayout, and both bindable properties pass each new value straight on to
 * BindableLayout on that layout, which builds and updates the children.
 */
using System.Collections;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomControls
{
    /// <summary>
    /// A horizontally scrolling row with one view per item of ItemsSource, made from ItemTemplate
    /// with the item as its binding context; the row follows changes of an observable collection.
    /// </summary>
    public class HorizontalList : ScrollView
    {
        #region Fields

        /// <summary>
        /// Created in the constructor, so it exists before any property can be set, and the change
        /// callbacks can use it without a null check.
        /// </summary>
        private readonly StackLayout _itemsLayout;

        #endregion

        #region Properties

        /// <summary>
        /// The property only stores the value; the rows follow it because the callback hands each
        /// new source to the inner layout.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalList), null,
                propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(((HorizontalList)bindable)._itemsLayout, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HorizontalList), null,
                propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemTemplate(((HorizontalList)bindable)._itemsLayout, (DataTemplate)newValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        #endregion

        #region Constructor

        public HorizontalList()
        {
            Orientation = ScrollOrientation.Horizontal;
            _itemsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Content = _itemsLayout;
        }

        #endregion
    }
}
