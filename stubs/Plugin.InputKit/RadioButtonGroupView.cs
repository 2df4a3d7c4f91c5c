// Stand-in for the Plugin.InputKit package (not served here): RadioButtonGroupView, a StackLayout
// whose RadioButton children allow one checked at a time; SelectedItem is the checked button.
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).OnSelectedItemChanged(n));

        /// <summary>The checked RadioButton; setting one of the children checks it.</summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        internal void OnButtonChecked(RadioButton checkedButton)
        {
            foreach (var child in Children)
                if (child != checkedButton && child is RadioButton other)
                    other.IsChecked = false;
            SelectedItem = checkedButton;
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            // A button that comes in checked (IsChecked="True" in XAML) becomes the selection.
            if (child is RadioButton button && button.IsChecked)
                OnButtonChecked(button);
        }

        private void OnSelectedItemChanged(object item)
        {
            if (item is RadioButton button && Children.Contains(button))
                button.IsChecked = true;
        }
    }
}
