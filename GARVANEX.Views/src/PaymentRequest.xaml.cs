/*
 * Shows one agent transaction on a Xamarin.Forms page, wrapping the history in an
 * AgentRequestStatusViewModel that serves as the binding context. The history constructor first
 * sets control defaults, then fills the labels, then picks which checkbox and buttons appear from
 * the transaction info text.
 */
using jalleLio.Domain.Entities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentRequest : ContentPage
    {
        /// <summary>
        /// The same instance as BindingContext when built from a history, and null after the
        /// parameterless constructor.
        /// </summary>
        public AgentRequestStatusViewModel SelectedEntity;

        public PaymentRequest()
        {
            InitializeComponent();            
        }

        public PaymentRequest(jalleLio.Domain.Entities.AgentHistory history)
        {
            InitializeComponent();

            // These defaults apply before the null check, so a null history leaves send and
            // check-status hidden and credit shown.
            ChkUPI.IsChecked = false;            
            BtnSend.IsVisible = false;
            BtnCheckStatus.IsVisible = false;
            ChkCredit.IsVisible = true;

            AgentRequestStatusViewModel model = new AgentRequestStatusViewModel(history);
            BindingContext =  model;

            SelectedEntity = model;

            if (history!=null)
            {
                Title = history.TransactionId;
                Name.Text = history.CustomerName + " - " + history.CustomerMobileNo;
                ServiceName.Text = history.ServiceName;
                Status.Text = history.TransactionStatus;

                // The early return skips the send-button check below, so a pending payment never
                // shows send.
                if (history.TransactionInfo == "Payment Pending")
                {
                    ChkUPI.IsChecked = true;
                    BtnCheckStatus.IsVisible = true;
                    ChkCredit.IsVisible = false;
                    return;
                }

                // Matching is exact and case-sensitive; any other text keeps send hidden.
                if (history.TransactionInfo == "Payment Failed" || history.TransactionInfo== "Payment Declined" || history.TransactionInfo == "Request Accepted") {
                    BtnSend.IsVisible = true;
                }
            }      
        }

        private void CmdOnUPIClicked(object sender, EventArgs args)
        {

        }

        private void OnCreditClicked(object sender, EventArgs args)
        {

        }
    }
}
