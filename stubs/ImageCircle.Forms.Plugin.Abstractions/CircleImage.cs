// Stand-in for the Xam.Plugins.Forms.ImageCircle package (not served here): CircleImage, an Image
// drawn clipped to a circle; the app sets only Image's own properties on it.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
