// Stand-in for the XLabs packages (not served here): IMSecurePage.xaml.cs imports XLabs.Ioc and
// XLabs.Caching but uses no type from them, so each namespace holds only an internal marker.
namespace XLabs.Ioc
{
    internal static class NamespaceMarker
    {
    }
}

namespace XLabs.Caching
{
    internal static class NamespaceMarker
    {
    }
}
