// Namespaces that AstrologyViewModel.cs imports and takes nothing from; declared so its usings resolve.
namespace GARVANEX.ViewModel.Constants { }
namespace GARVANEX.ViewModel.Interface { }
