// Namespaces that files of the views import and take nothing from; declared so their usings resolve.
namespace jalleLio.PageFilter { }
