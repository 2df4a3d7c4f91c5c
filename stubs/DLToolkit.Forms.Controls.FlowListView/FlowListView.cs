// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): FlowListView,
// a ListView that lays FlowItemsSource out in rows of FlowColumnCount columns, each column made
// from FlowColumnTemplate with the item as its BindingContext. Only the members the app uses.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// Lays FlowItemsSource out as a ListView whose items are row lists: any change to the items
    /// (including CollectionChanged on an observable list), the column count or the template
    /// rebuilds every row, and each FlowRowCell turns its row into a grid of equal star columns,
    /// asking CreateColumnView for each item's view with the item as BindingContext. A column count
    /// below 1 counts as 1, so 5 items at 2 columns give rows of 2, 2 and 1.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged(o as IList, n as IList));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        /// <summary>The items, laid out left to right, top to bottom.</summary>
        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>The view of one item (a DataTemplateSelector picks per item).</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        private void OnFlowItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnFlowItemsChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnFlowItemsChanged;
            BuildRows();
        }

        private void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        /// <summary>Cuts the items into rows; each row is the ListView item of one FlowRowCell.</summary>
        private void BuildRows()
        {
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }
            var columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            var rows = new List<List<object>>();
            for (var i = 0; i < items.Count; i += columns)
            {
                var row = new List<object>();
                for (var j = i; j < i + columns && j < items.Count; j++)
                    row.Add(items[j]);
                rows.Add(row);
            }
            ItemsSource = rows;
        }

        internal View CreateColumnView(object item)
        {
            var template = FlowColumnTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template?.CreateContent();
            if (content is ViewCell cell)
                content = cell.View;
            var view = content as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }

        /// <summary>One row: a grid of FlowColumnCount equal columns holding the row's item views.</summary>
        private class FlowRowCell : ViewCell
        {
            private readonly FlowListView owner;
            private readonly Grid grid = new Grid { ColumnSpacing = 0 };

            public FlowRowCell(FlowListView owner)
            {
                this.owner = owner;
                View = grid;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                grid.Children.Clear();
                grid.ColumnDefinitions.Clear();
                if (!(BindingContext is List<object> row))
                    return;
                var columns = owner.FlowColumnCount < 1 ? 1 : owner.FlowColumnCount;
                for (var i = 0; i < columns; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                for (var i = 0; i < row.Count; i++)
                {
                    var view = owner.CreateColumnView(row[i]);
                    grid.Children.Add(view, i, 0);
                }
            }
        }
    }
}
