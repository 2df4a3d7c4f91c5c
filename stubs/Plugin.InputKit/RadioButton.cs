// Stand-in for the Plugin.InputKit package (not served here): RadioButton, a StackLayout (so it can
// hold content such as an image) that a tap checks; inside a RadioButtonGroupView the others are
// then unchecked. Only the members the app uses.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), string.Empty);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadioButton)b).OnIsCheckedChanged((bool)n));

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        /// <summary>Raised on every tap, after the button is checked.</summary>
        public event EventHandler Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private void OnTapped()
        {
            if (!IsEnabled)
                return;
            IsChecked = true;
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnIsCheckedChanged(bool isChecked)
        {
            if (isChecked && Parent is RadioButtonGroupView group)
                group.OnButtonChecked(this);
        }
    }
}
