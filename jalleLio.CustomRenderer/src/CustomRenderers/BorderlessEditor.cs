using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// A multi-line editor drawn without a border of its own (the platform renderers drop it; the
    /// page draws the frame around it).
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
