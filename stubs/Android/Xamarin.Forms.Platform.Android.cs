// Stand-in for the Xamarin.Forms.Platform.Android assembly (not served here): Forms.Context, the Android context
// that Forms was started with, and the image loader handler type 004 creates.
namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context => global::Android.App.Application.Context;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public sealed class ImageLoaderSourceHandler
    {
    }
}
