// Stand-in for the Xfx.Controls package (not served here): XfxEntry, an Entry with a floating
// hint and an error text under it; only the members the app uses.
using Xamarin.Forms;

namespace Xfx
{
    public class XfxEntry : Entry
    {
        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(XfxEntry), string.Empty);

        public static readonly BindableProperty ActivePlaceholderColorProperty =
            BindableProperty.Create(nameof(ActivePlaceholderColor), typeof(Color), typeof(XfxEntry), Color.Accent);

        /// <summary>The message shown under the field; empty when the field is valid.</summary>
        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        /// <summary>The colour of the hint while the field has focus.</summary>
        public Color ActivePlaceholderColor
        {
            get => (Color)GetValue(ActivePlaceholderColorProperty);
            set => SetValue(ActivePlaceholderColorProperty, value);
        }
    }
}
