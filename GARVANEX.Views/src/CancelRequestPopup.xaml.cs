/*
 * Popup page whose XAML bindings read from the agent request status view model it is given;
 * tapping the cancel-reason text opens the reason picker.
 */
using GARVANEX.ViewModel;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelRequestPopup : PopupPage
    {
        public CancelRequestPopup(AgentRequestStatusViewModel agentRequestStatusViewModel)
        {
            InitializeComponent();
            BindingContext = agentRequestStatusViewModel;
        }

        private void PckrCancelReason_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void TxtCancelReason_Tapped(object sender, EventArgs e)
        {
            // Focusing a Xamarin.Forms Picker opens its selection list, so the text acts as the
            // trigger for choosing a reason.
            PckrCancelReason.Focus();
        }
    }
}
