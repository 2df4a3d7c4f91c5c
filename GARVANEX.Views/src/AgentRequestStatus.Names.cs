// The named elements that the code-built InitializeComponent (AgentRequestStatus.Layout.cs) creates;
// with no XAML for this page nothing else declares them.
namespace GARVANEX.Views
{
    public partial class AgentRequestStatus
    {
        private Xamarin.Forms.ListView additionalInfoLists;
        private Plugin.InputKit.Shared.Controls.RadioButton ChkBxUpiPayment;
        private Plugin.InputKit.Shared.Controls.RadioButton ChkBxCreditPayment;
        private Xfx.XfxEntry Amount;
    }
}
