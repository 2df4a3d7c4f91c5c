// Namespaces that files of the app import without using a type from them. A referenced
// assembly shows a namespace only through a type in it, hence one empty internal marker each.
namespace jalleLio.Common.Common { internal static class NamespaceMarker { } }
namespace jalleLio.Common.Constants { internal static class NamespaceMarker { } }
namespace jalleLio.Common.Helpers { internal static class NamespaceMarker { } }
namespace jalleLio.Common.Util { internal static class NamespaceMarker { } }
