// Stand-in for the DevsDNA.XFParallax package (not served here): ParallaxView, a header over a
// scrolling body; as the body scrolls, the header moves up HeaderScrollSpeed times slower.
// Only the members the app uses.
using Xamarin.Forms;

namespace DevsDNA.XFParallax
{
    public class ParallaxView : ContentView
    {
        public static readonly BindableProperty HeaderContentProperty =
            BindableProperty.Create(nameof(HeaderContent), typeof(View), typeof(ParallaxView), null,
                propertyChanged: (b, o, n) => ((ParallaxView)b).header.Content = (View)n);

        public static readonly BindableProperty BodyContentProperty =
            BindableProperty.Create(nameof(BodyContent), typeof(View), typeof(ParallaxView), null,
                propertyChanged: (b, o, n) => ((ParallaxView)b).body.Content = (View)n);

        public static readonly BindableProperty HeaderScrollSpeedProperty =
            BindableProperty.Create(nameof(HeaderScrollSpeed), typeof(int), typeof(ParallaxView), 2);

        private readonly ContentView header = new ContentView();
        private readonly ContentView body = new ContentView();

        public ParallaxView()
        {
            var scroll = new ScrollView
            {
                Content = new StackLayout { Spacing = 0, Children = { header, body } }
            };
            scroll.Scrolled += (s, e) =>
            {
                var speed = HeaderScrollSpeed < 1 ? 1 : HeaderScrollSpeed;
                header.TranslationY = e.ScrollY - e.ScrollY / speed;
            };
            Content = scroll;
        }

        public View HeaderContent
        {
            get => (View)GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        public View BodyContent
        {
            get => (View)GetValue(BodyContentProperty);
            set => SetValue(BodyContentProperty, value);
        }

        /// <summary>How many times slower than the body the header scrolls away.</summary>
        public int HeaderScrollSpeed
        {
            get => (int)GetValue(HeaderScrollSpeedProperty);
            set => SetValue(HeaderScrollSpeedProperty, value);
        }
    }
}
