// Namespaces that view models import and take nothing from (AstrologyViewModel: Constants, Interface;
// AEPSViewModel: jalleLio.Service.CustomServices; CustomerHistoryViewModel, EbBillPaymentViewModel:
// jalleLio.Controls); declared so their usings resolve.
namespace GARVANEX.ViewModel.Constants { }
namespace GARVANEX.ViewModel.Interface { }
namespace jalleLio.Service.CustomServices { }
namespace jalleLio.Controls { }
