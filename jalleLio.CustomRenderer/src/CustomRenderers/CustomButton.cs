using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// The app's button; its look comes from the platform renderers (none on this host).
    /// </summary>
    public class CustomButton : Button
    {
    }
}
