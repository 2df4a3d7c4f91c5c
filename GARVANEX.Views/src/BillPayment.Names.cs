// The named elements that the code-built InitializeComponent (BillPayment.Layout.cs) creates;
// with no XAML for this page nothing else declares them.
namespace GARVANEX.Views
{
    public partial class BillPayment
    {
        /// <summary>
        /// Each of these fields stays null until InitializeComponent assigns it, so any code that
        /// touches one before that call throws a NullReferenceException.
        /// </summary>
        private Xamarin.Forms.ScrollView ScrllPostpaid;
        private Xamarin.Forms.Switch SwtchLandlineCashCredit;
        private Xfx.XfxEntry TxtMobileNo;
        private Xfx.XfxEntry TxtCustomerName;
        private Xfx.XfxEntry TxtOperatorName;
        private Xamarin.Forms.Picker PckrCircle;
        private Xfx.XfxEntry TxtCircle;
        private Xfx.XfxEntry TxtBcoaNumber;
        private Xfx.XfxEntry TxtAmount;
        /// <summary>
        /// The fields are declared in two groups: the ones above, through TxtAmount, follow
        /// ScrllPostpaid, and the ones from here down to TxtLanlineAmount follow this second scroll
        /// view.
        /// </summary>
        private Xamarin.Forms.ScrollView ScrllLandLine;
        private Xamarin.Forms.StackLayout StackSwitch;
        private Xamarin.Forms.Switch SwtchPostpaidCashCredit;
        private Xfx.XfxEntry TxtStdCode;
        private Xfx.XfxEntry TxtLandlineNo;
        private Xfx.XfxEntry TxtLandlineCustomerName;
        private Xfx.XfxEntry TxtLandlineOperatorName;
        private Xfx.XfxEntry TxtLanlineAmount;
    }
}
