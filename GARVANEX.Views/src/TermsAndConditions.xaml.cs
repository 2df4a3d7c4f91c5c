using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    /// <summary>
    /// The electricity bill terms: the conditions of the EbBillPaymentViewModel it is opened with,
    /// closed through that view model's CmdCancelPopUp.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditions : PopupPage
    {
        string StrClassName = string.Empty;
        public TermsAndConditions(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // obj must expose LstTermsAndConditions, LstCancellingConditions and CmdCancelPopUp.
            this.BindingContext = obj;
        }
    }
}
