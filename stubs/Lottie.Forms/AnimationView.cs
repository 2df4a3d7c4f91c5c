// Stand-in for the Lottie.Forms package (not served here): AnimationView, a view that plays the
// named animation file; a text screen only keeps the name. Only the members the app uses.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);

        /// <summary>The animation file's name.</summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }
    }
}
