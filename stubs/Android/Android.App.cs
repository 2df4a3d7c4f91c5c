// Stand-in for the Android.App namespace of Mono.Android (not served here): the application context and the
// Activity base class that 004's ShareClass derives from.
using Android.Content;

namespace Android.App
{
    /// <summary>The running application; its Context is the one device context of this process.</summary>
    public class Application : Context
    {
        private static readonly Application current = new Application();

        public static Context Context => current;
    }

    /// <summary>A screen of the app. Its context work goes to the application's.</summary>
    public class Activity : Context
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
    }
}
