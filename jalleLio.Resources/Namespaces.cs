// Namespaces that files of the app import without using a member of them; C# needs each to hold a type.

namespace jalleLio.Resources.CommonResources
{
    internal static class NamespaceMarker { }
}

namespace jalleLio.Resources.ImageResources
{
    internal static class NamespaceMarker { }
}

namespace jalleLio.Resources.Resx
{
    internal static class NamespaceMarker { }
}

namespace Zendabex.Resources.CommonResourcesEntities
{
    internal static class NamespaceMarker { }
}
