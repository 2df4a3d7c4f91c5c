// Stand-in for Mono.Android namespaces that 004 imports with `using` but takes no type from (Android.Graphics,
// Android.Runtime, Android.Locations, Android.Net.Wifi): a namespace exists only where a type is declared in it,
// so each holds one internal marker type.
namespace Android.Graphics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Runtime
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Locations
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Net.Wifi
{
    internal static class NamespaceMarker
    {
    }
}
