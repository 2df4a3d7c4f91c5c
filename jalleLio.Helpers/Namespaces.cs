// Namespaces that files of the app import without using a type from them. A referenced
// assembly shows a namespace only through a type in it, hence one empty internal marker each.
namespace jalleLio.Helpers.Helpers { internal static class NamespaceMarker { } }
namespace jalleLio.Helpers.Constants { internal static class NamespaceMarker { } }
