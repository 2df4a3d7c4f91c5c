using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// A TabbedPage whose tab strip scrolls when the tabs don't fit (the platform renderers draw it).
    /// </summary>
    public class ScrollableTabbedPage : TabbedPage
    {
    }
}
