/*
 * Shows the status of one customer request as a Xamarin.Forms page. The history constructor hides
 * the input controls, fills the header labels from the record, then re-shows controls by
 * transaction status. A pending payment asks for a UPI address, a new request allows a description
 * and cancellation, and any other status shows no inputs.
 */
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestStatus : ContentPage
    {
        string StrClassName = string.Empty;
        public jalleLio.Domain.Entities.CustomerHistory SelectedEntity = new jalleLio.Domain.Entities.CustomerHistory();
        public RequestStatus()
        {
            InitializeComponent();
            StrClassName = this.GetType().Name;
            this.BindingContext = new RequestStatusViewModel();
        }

        public RequestStatus(jalleLio.Domain.Entities.CustomerHistory history)
        {
            this.StrClassName = this.GetType().Name;
            InitializeComponent();
            // Hiding all four controls first means a null history leaves them all hidden, and each
            // branch below only has to turn on what it uses.
            this.Description.IsVisible = false;
            this.BtnCancel.IsVisible = false;
            this.UPILblStack.IsVisible = false;
            this.ShowYesNoBtn.IsVisible = false;
            this.BindingContext = new RequestStatusViewModel(history);
            if (history != null)
            {
                this.Title = history.TransactionId;
                 Name.Text = history.AgentShopName;
                MobileNo.Text = history.AgentMobileNo;
                ServiceName.Text = history.ServiceName;
                Status.Text = history.TransactionStatus;
                // Both strings must match exactly and case-sensitively; a Pending record with any
                // other TransactionInfo falls through to the final else and shows no inputs.
                if(history.TransactionStatus == "Pending" && history.TransactionInfo == "Payment Initiated")
                {
                this.UPILblStack.IsVisible = true;
                // With a TransactionAmount of 250, the label reads "Requested you to Pay Rs.250
                // via UPI, please share your UPI address."
                this.UPILbl.Text = "Requested you to Pay Rs."+history.TransactionAmount +" via UPI, please share your UPI address.";
                   this.ShowYesNoBtn.IsVisible = true;
                        this.Description.IsVisible = true;
                        // The same Description entry collects the UPI address here, so its
                        // placeholder is set in each branch that shows it.
                        this.Description.Placeholder = "UPI Address";
                }
                else if(history.TransactionStatus == "New")
                {
                        this.ShowYesNoBtn.IsVisible = false;
                        this.UPILblStack.IsVisible = false;
                        this.Description.Placeholder = "Description";
                        this.Description.IsVisible = true;
                        this.BtnCancel.IsVisible = true;
                }
                else
                {
                   this.ShowYesNoBtn.IsVisible = false;
                   this.UPILblStack.IsVisible = false;
                this.Description.IsVisible = false;
                        this.BtnCancel.IsVisible = false;
                }
            }
        }
    }
}
