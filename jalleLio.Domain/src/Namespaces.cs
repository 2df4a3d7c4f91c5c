// Namespaces that files of the app import without using a type from them. A referenced
// assembly shows a namespace only through a type in it, hence one empty internal marker each.
namespace jalleLio.Domain.Model { internal static class NamespaceMarker { } }
namespace jalleLio.Domain.Notifications { internal static class NamespaceMarker { } }
namespace jalleLio.Domain.Entity { internal static class NamespaceMarker { } }
namespace jalleLio.Domain.BusinessEntities { internal static class NamespaceMarker { } }
