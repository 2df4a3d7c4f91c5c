// Namespaces that files of the views import and take nothing from; declared so their usings resolve.
namespace GARVANEX.Assets { }
namespace GARVANEX.Helpers { }
namespace GARVANEX.Templates { }
namespace GARVANEX.Global { }
namespace GARVANEX.Components { }
namespace GARVANEX.ViewModel.Chat { }
namespace GARVANEX.ViewModel.Horoscope { }
namespace GARVANEX.ViewModel.Common { }
