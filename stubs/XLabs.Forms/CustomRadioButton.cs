// Stand-in for the XLabs.Forms package (not served here): CustomRadioButton, a radio button that
// a tap checks; only the members the app uses.
using System;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class CustomRadioButton : View
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CustomRadioButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CustomRadioButton)b).CheckedChanged?.Invoke(b, new EventArgs<bool>((bool)n)));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomRadioButton), string.Empty);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomRadioButton), Color.Default);

        public CustomRadioButton()
        {
            // A tap selects the button; a radio button is unchecked only by choosing another.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Checked = true) });
        }

        /// <summary>Raised when Checked changes, with the new value.</summary>
        public event EventHandler<EventArgs<bool>> CheckedChanged;

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }
}
