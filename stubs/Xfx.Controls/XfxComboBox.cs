// Stand-in for the Xfx.Controls package (not served here): XfxComboBox, an XfxEntry that suggests
// items of ItemsSource matching the typed text; picking one sets the text, then SelectedItem (as the
// drop-down replaces the text before it reports the pick), and raises ItemSelected. Only the members
// the app uses, plus Suggestions for the screen to show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Xfx
{
    public class XfxComboBox : XfxEntry
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(XfxComboBox), null,
                propertyChanged: (b, o, n) => ((XfxComboBox)b).UpdateSuggestions());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(XfxComboBox), null, BindingMode.TwoWay,
                propertyChanging: (b, o, n) => ((XfxComboBox)b).OnSelectedItemChanging(n),
                propertyChanged: (b, o, n) => ((XfxComboBox)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SortingAlgorithmProperty =
            BindableProperty.Create(nameof(SortingAlgorithm), typeof(Func<string, ICollection<string>, ICollection<string>>), typeof(XfxComboBox), null,
                propertyChanged: (b, o, n) => ((XfxComboBox)b).UpdateSuggestions());

        public static readonly BindableProperty ThresholdProperty =
            BindableProperty.Create(nameof(Threshold), typeof(int), typeof(XfxComboBox), 2,
                propertyChanged: (b, o, n) => ((XfxComboBox)b).UpdateSuggestions());

        private IReadOnlyList<string> suggestions = new List<string>();

        public XfxComboBox()
        {
            TextChanged += (s, e) => UpdateSuggestions();
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>Filters and orders the item texts for the typed text; by default those starting with it.</summary>
        public Func<string, ICollection<string>, ICollection<string>> SortingAlgorithm
        {
            get => (Func<string, ICollection<string>, ICollection<string>>)GetValue(SortingAlgorithmProperty);
            set => SetValue(SortingAlgorithmProperty, value);
        }

        /// <summary>How many characters must be typed before suggestions show.</summary>
        public int Threshold
        {
            get => (int)GetValue(ThresholdProperty);
            set => SetValue(ThresholdProperty, value);
        }

        /// <summary>The item texts offered for the current text (what the drop-down would list).</summary>
        public IReadOnlyList<string> Suggestions => suggestions;

        private void UpdateSuggestions()
        {
            var text = Text ?? string.Empty;
            var items = ItemTexts();
            if (items.Count == 0 || text.Length < Threshold)
            {
                suggestions = new List<string>();
            }
            else
            {
                var sort = SortingAlgorithm
                    ?? ((t, values) => values.Where(v => v.StartsWith(t, StringComparison.CurrentCultureIgnoreCase)).ToList());
                suggestions = (sort(text, items) ?? new List<string>()).ToList();
            }
            OnPropertyChanged(nameof(Suggestions));
        }

        private List<string> ItemTexts()
        {
            var items = new List<string>();
            if (ItemsSource != null)
                foreach (var item in ItemsSource)
                    if (item != null)
                        items.Add(item.ToString());
            return items;
        }

        private void OnSelectedItemChanging(object item)
        {
            if (item != null)
                Text = item.ToString();
        }

        private void OnSelectedItemChanged(object item)
        {
            if (item == null)
                return;
            var index = ItemTexts().IndexOf(item.ToString());
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }
    }
}
