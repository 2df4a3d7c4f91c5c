/*
 * Page built from compiled XAML, with its bindings resolved against a
 * RechargeTradeBalanceViewModel created for it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentSelection : ContentPage
    {
        public PaymentSelection()
        {
            InitializeComponent();
            // Each new page instance gets its own view model.
            BindingContext = new RechargeTradeBalanceViewModel();
            
        }
    }


}
