// Stand-in for the Plugin.InputKit package (not served here): CheckBox, a box with a text that a
// tap toggles, raising CheckChanged. Only the members the app uses.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : StackLayout
    {
        /// <summary>How the tick is drawn.</summary>
        public enum CheckType
        {
            Box,
            Check
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), string.Empty);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CheckBox)b).CheckChanged?.Invoke(b, EventArgs.Empty));

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (IsEnabled)
                        IsChecked = !IsChecked;
                })
            });
        }

        /// <summary>Raised when IsChecked changes.</summary>
        public event EventHandler CheckChanged;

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

        public CheckType Type { get; set; }
    }
}
