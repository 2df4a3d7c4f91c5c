/*
 * Code-behind for a Xamarin.Forms page that binds an AgentRequestStatusViewModel as its context.
 * The history constructor sets the page title and the two payment checkboxes from the history
 * record. Click handlers then keep the view model's UPI and credit flags mutually exclusive, and a
 * checkbox handler copies its state into the view model.
 */
using GARVANEX.ViewModel;
using jalleLio.Domain.Entities;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentRequestStatus : ContentPage
    {
        /// <summary>
        /// Assigned only by the history constructor, to the same instance used as BindingContext.
        /// </summary>
        public AgentRequestStatusViewModel SelectedEntity;

        public AgentRequestStatus()
        {
            InitializeComponent();
            this.BindingContext = new AgentRequestStatusViewModel();
        }

        public AgentRequestStatus(jalleLio.Domain.Entities.AgentHistory history)
        {
            InitializeComponent();
            var context = new AgentRequestStatusViewModel(history);
            this.BindingContext = context;
            SelectedEntity = context;
            if (history != null)
            {
                Title = history.TransactionId;
                if (history.PaymentType.HasValue)
                {
                    // PaymentType 0 checks the UPI box and 1 checks the credit box; any other
                    // value leaves both unchecked.
                    ChkBxUpiPayment.IsChecked = history.PaymentType.GetValueOrDefault() == 0;
                    ChkBxCreditPayment.IsChecked = history.PaymentType.GetValueOrDefault() == 1;
                }
            }
        }

        private void MarkUsChecked(object sender, EventArgs args)
        {
            var item = (Plugin.InputKit.Shared.Controls.CheckBox)sender;
            if (item != null)
            {
                SelectedEntity.IsChecked = item.IsChecked;
            }
        }

        private void ChkBxUpiPayment_Clicked(object sender, EventArgs e)
        {
            // The "as" cast yields null when the context is another type, so the handler then does
            // nothing.
            var context = this.BindingContext as AgentRequestStatusViewModel;
            if (context != null)
            {
                // Setting both flags means only one payment method is marked at a time.
                context.IsUpiPayment = true;
                context.IsCreditPayment = false;
            }
        }

        private void ChkBxCreditPayment_Clicked(object sender, EventArgs e)
        {
            var context = this.BindingContext as AgentRequestStatusViewModel;
            if (context != null)
            {
                context.IsUpiPayment = false;
                context.IsCreditPayment = true;
            }
        }
    }
}
