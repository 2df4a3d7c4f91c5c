// Stand-in for the XLabs.Forms package (not served here): BindableRadioGroup, a StackLayout that
// holds one CustomRadioButton per item of ItemsSource, in order, and keeps exactly one checked.
using System;
using System.Collections;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class BindableRadioGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableRadioGroup), null,
                propertyChanged: (b, o, n) => ((BindableRadioGroup)b).BuildButtons());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BindableRadioGroup), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((BindableRadioGroup)b).OnSelectedIndexChanged((int)n));

        private bool updating;

        /// <summary>
        /// Raised when a button becomes checked: the sender is that button, the value its index.
        /// </summary>
        public event EventHandler<int> CheckedChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The index of the checked button, -1 for none.</summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        private void BuildButtons()
        {
            foreach (var child in Children)
                if (child is CustomRadioButton old)
                    old.CheckedChanged -= OnButtonCheckedChanged;
            Children.Clear();
            if (ItemsSource == null)
                return;
            foreach (var item in ItemsSource)
            {
                var button = new CustomRadioButton { Text = item?.ToString() ?? string.Empty };
                Children.Add(button);
                button.CheckedChanged += OnButtonCheckedChanged;
            }
            CheckButtonAt(SelectedIndex);
        }

        private void OnSelectedIndexChanged(int index)
        {
            if (updating)
                return;
            if (index >= 0)
            {
                CheckButtonAt(index);
                return;
            }
            updating = true;
            try
            {
                foreach (var child in Children)
                    if (child is CustomRadioButton button)
                        button.Checked = false;
            }
            finally
            {
                updating = false;
            }
        }

        private void CheckButtonAt(int index)
        {
            if (index >= 0 && index < Children.Count && Children[index] is CustomRadioButton button)
                button.Checked = true;
        }

        private void OnButtonCheckedChanged(object sender, EventArgs<bool> e)
        {
            if (updating)
                return;
            var index = Children.IndexOf((View)sender);
            updating = true;
            try
            {
                if (!e.Value)
                {
                    // Unchecking the checked button by code leaves the group with none.
                    if (index == SelectedIndex)
                        SelectedIndex = -1;
                    return;
                }
                foreach (var child in Children)
                    if (child != sender && child is CustomRadioButton other)
                        other.Checked = false;
                SelectedIndex = index;
            }
            finally
            {
                updating = false;
            }
            CheckedChanged?.Invoke(sender, index);
        }
    }
}
