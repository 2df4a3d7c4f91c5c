using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using Xfx;

namespace GARVANEX.Views
{
    /// <summary>
    /// class: BillPayment
    /// inherits: TabbedPage
    /// purpose: this class is used to display of BillPayment and PostPaidTab,LandLineTab and History 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillPayment : TabbedPage
	{
        BillPaymentsViewModel billPaymentsViewModel;
        public object Control { get; private set; }
        public static int flag;
        string StrClassName = string.Empty;

        /// <summary>
        /// constructor : BillPayment
        /// purpose: sets up the view model and the event handlers of the tabs
        /// </summary>
        public BillPayment()
        {
            try
            {
                InitializeComponent();
                // Pages pushed on top of this one show "Back" as their back button text.
                NavigationPage.SetBackButtonTitle(this, "Back");//For displaying text on back button
                StrClassName = GetType().Name;
                flag = 0;
                billPaymentsViewModel = new BillPaymentsViewModel();//set view model 
                BindingContext = billPaymentsViewModel;
                // Toolbar items are kept only when the agent locator setting is on.
                if (!Constant.IsAgentLocator)
                {
                    ToolbarItems.Clear();
                }

            // The busy state set here is what lets the first back press leave the page.
            IsBusy = true;//set Busy if view loading
                TxtMobileNo.IsEnabled = true;
                //Text changed handle for postpaid
                TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;
                //Current Page changed
                CurrentPageChanged += (sender, e) =>
                {
                    //Store value of current page to avoid latency in updating tabbedpage view
                    Constant.IndexOfBillPayTab = Children.IndexOf(CurrentPage);
                    // The history tab gets a fresh HistoryViewModel on every visit and returns
                    // early, so none of the bill form reset below runs for it.
                    if (CurrentPage.GetType() == typeof(History))
                    {
                        //Generate history viewModel for displying history entries
                        CurrentPage.BindingContext = new HistoryViewModel(jalleLio.Domain.Enum.ServiceType.BillPayment);
                        return;
                    }
                    try
                    {
                        // The form is reset through the page's BindingContext, which the
                        // constructor set to the same BillPaymentsViewModel instance.
                        var billViewModel = BindingContext as BillPaymentsViewModel;
                        //Assign new object to billpayment entity
                        billViewModel.SelectedEntity = new jalleLio.Domain.Entities.BillPayment();
                        billViewModel.SelectedCircle = null;
                        billViewModel.CircleErrorMessage = string.Empty;
                        billViewModel.IsCreditPayment = false;
                        //Reset Circle and display Circle for Bill payment details
                        billViewModel.OperatorName = billViewModel.operatorTitle;
                        billViewModel.CircleName = billViewModel.circleTitle;
                        billViewModel.OperatorLabel = string.Empty;
                        billViewModel.LandlineError = string.Empty;
                        billViewModel.SelectedOperator = null;
                        billViewModel.PostpaidNumber = string.Empty;
                        billViewModel.OperatorErrorMessage = string.Empty;
                        billViewModel.MobileNo= string.Empty;
                        billViewModel.SelectedEntity.CustomerMobileNo = string.Empty;
                        billViewModel.SelectedEntity.IsEnabledCustomerNameEntry = true;
                        //Clear Error Message
                        billViewModel.MobileNumberError = string.Empty;
                        if (billViewModel != null)
                        {
                            // Tab index 0 is postpaid and index 1 is landline; each loads its own
                            // operator list and sets the matching service subtype for later
                            // requests.
                            if (Constant.IndexOfBillPayTab == 0)
                            {
                                billViewModel.GetPostpaidOperatorsList();
                                //Set service flag for service type
                                billViewModel.serviceSubType = (int)jalleLio.Domain.Enum.ServiceSubType.PostPaid;
                                //set focus on postpaid cash or credit status
                                SwtchPostpaidCashCredit.Focus();
                            }
                            if (Constant.IndexOfBillPayTab == 1)
                            {
                                // The landline customer name may have been disabled by an earlier
                                // lookup, so it is enabled again before the landline form is used.
                                TxtLandlineCustomerName.IsEnabled = true;
                                billViewModel.GetLandlineOperatorsList();
                                //Set service flag for service type
                                billViewModel.serviceSubType = (int)jalleLio.Domain.Enum.ServiceSubType.Landline;
                                //set focus on landline cash or credit status
                                SwtchLandlineCashCredit.Focus();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BillPayment()");
                        ZendabexMessage.ShowException(ex);
                    }
                };
                //Customer id completed handle
                TxtMobileNo.Completed += TxtMobileNo_Completed;
                //TxtCustomerName Completed event invoke
                TxtCustomerName.Completed += TxtCustomerName_Completed;
                //Text Changed event called when operator name Changed
                TxtOperatorName.TextChanged += TxtOperatorName_TextChanged;
                //Text Changed event called when Circle is Changed
                TxtCircle.TextChanged += TxtCircle_TextChanged;
                //Bcoa Number Completed event occurred invoke
                TxtBcoaNumber.Completed += TxtBcoaNumber_Completed;
                //StdCode Completed event invoke
                TxtStdCode.Completed += TxtStdCode_Completed;
                //Landline Number Completed event invoke
                TxtLandlineNo.Completed += TxtLandlineNo_Completed;
                //TxtLandlineCustomerName Completed event invoke
                TxtLandlineCustomerName.Completed += TxtLandlineCustomerName_Completed;
                //Text Changed event called when operator name Changed
                TxtLandlineOperatorName.TextChanged += TxtLandlineOperatorName_TextChanged;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BillPayment()");
                ZendabexMessage.ShowException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            // Unregistering here pairs with the registration in OnAppearing, so each visible
            // period has one handler for bill payment focus messages.
            Messenger.Default.Unregister<string>(this);
            //Clear messanger status
        }

        //Display OnAppearing event for toolbaritem
        protected override void OnAppearing()
        {
            // A flag of 1 set elsewhere moves focus to the landline amount when the page
            // reappears; it is reset to 0 so this happens once.
            if (flag == 1)
            {
                Task.Delay(500);
                TxtLanlineAmount.Focus();
                flag = 0;
            }

            base.OnAppearing();
            //register messenger to receive focus messages
            Messenger.Default.Register<string>(this, jalleLio.Resources.LabelResources.Label.Bill_Payments, ReceivedMessage);
        }

        //receive message to reset the customer name
        private void ReceivedMessage(string focusMsg)
        {
            // Only the customer-name message is handled; it clears the name and hands focus back
            // so the agent can type it.
            if (focusMsg == jalleLio.Resources.LabelResources.Label.Customer_Name)
            {
                TxtCustomerName.Text = string.Empty;
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
            }
        }
        /// <summary>
        /// Any edit to the mobile number clears and unlocks the customer name, so a name fetched
        /// for an earlier number is not kept.
        /// </summary>
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerName.IsEnabled = true;
            TxtCustomerName.Text = string.Empty;
        }
        private void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtMobileNo.Text))
            {
                return;
            }
            // A number that is not exactly ten characters skips the name lookup and lets the agent
            // type the name, for example a nine-digit entry.
            if (TxtMobileNo.Text.Length != 10)
            {
                TxtCustomerName.Text = string.Empty;
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
                return;
            }
            // The name field is locked while the view model looks up the customer's name for a
            // ten-digit number.
            TxtCustomerName.IsEnabled = false;
            if (billPaymentsViewModel != null)
                billPaymentsViewModel.GetCustomerName();
        }
        private void TxtCustomerName_Completed(object sender, EventArgs e)
        {
            // The operator popup opens only once a customer name is present; the view model is
            // sent with it so the popup can write the chosen operator back.
            if (!string.IsNullOrEmpty(TxtCustomerName.Text) && billPaymentsViewModel != null)
            {
                // The first element names the navigation target and the second carries the view
                // model; the receiver of NavigationWithObject reads this layout.
                object[] data = { "Operator pop up", billPaymentsViewModel };
                Messenger.Default.Send(data, Constant.NavigationWithObject);//send notification for Operator popup navigation
            }
        }
        private void TxtOperatorName_Tapped(object sender, EventArgs e)
        {
            if (billPaymentsViewModel != null)
            {
                object[] data = { "Operator pop up", billPaymentsViewModel };
                Messenger.Default.Send(data, Constant.NavigationWithObject);//send notification for Operator popup navigation
            }
        }
        private void TxtOperatorName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Clearing the operator text on a tab reset yields an empty value, which is
                // skipped so focus does not jump to the circle picker.
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    // The loading dialog is shown only on the postpaid tab, but it is hidden in
                    // either case once the delay ends.
                    if (CurrentPage.Title == jalleLio.Resources.LabelResources.Label.PostPaid)
                        UserDialogs.Instance.ShowLoading();
                    // Focus moves to the circle picker half a second later on the main thread,
                    // giving the operator selection time to settle first.
                    Task.Factory.StartNew(async () =>
                    {
                        await Task.Delay(500);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                            PckrCircle.Focus();
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                //write log with exception details if any exception occurs
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtOperatorName_TextChanged()");
                //show application error with exception message if any exception occurs
                ZendabexMessage.ShowException(ex);
            }
        }

        
        private void TxtCircle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty circle, as after a tab reset, leaves focus where it is.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {

                // The BCOA number is asked for only when its field is visible; otherwise the
                // amount comes next.
                if (TxtBcoaNumber.IsVisible)
                {
                    TxtBcoaNumber.Focus();
                }
                else
                {
                    TxtAmount.Focus();
                }
            }
        }

        private void TxtCircle_Tapped(object sender, EventArgs e)
        {
            PckrCircle.Focus();
        }

        private void TxtBcoaNumber_Completed(object sender, EventArgs e)
        {
            Task.Delay(500);
            TxtAmount.Focus();
        }
        private void PckrCircle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means no circle is selected, such as after the list is cleared, so
            // focus is left alone.
            if (PckrCircle.SelectedIndex < 0)
            {
                return;
            }
            if (TxtBcoaNumber.IsVisible)
            {
                TxtBcoaNumber.Focus();
            }
            else
            {
                TxtAmount.Focus();
            }
        }

        private void TxtStdCode_Completed(object sender, EventArgs e)
        {
            TxtLandlineNo.Focus();
        }

        private void TxtLandlineNo_Completed(object sender, EventArgs e)
        {
            TxtLandlineCustomerName.Focus();
        }
        /// <summary>
        /// Completing the landline customer name always opens the operator popup, unlike postpaid,
        /// which first needs a non-empty name.
        /// </summary>
        private void TxtLandlineCustomerName_Completed(object sender, EventArgs e)
        {
            if (billPaymentsViewModel != null)
            {
                object[] data = { "Operator pop up", billPaymentsViewModel };
                Messenger.Default.Send(data, Constant.NavigationWithObject);    //send notification for Operator popup navigation
            }
        }
        private void TxtLandlineOperatorName_Tapped(object sender, EventArgs e)
        {
            if (billPaymentsViewModel != null)
            {
                object[] data = { "Operator pop up", billPaymentsViewModel };
                Messenger.Default.Send(data, Constant.NavigationWithObject); //send notification for Operator popup navigation
            }
        }
        private void TxtLandlineOperatorName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The loading dialog and focus move run only on the landline tab and only for a
                // real, non-null change of operator text.
                if (CurrentPage.Title == jalleLio.Resources.LabelResources.Label.LandLine && e.OldTextValue != e.NewTextValue && e.NewTextValue != null)
                {
                    UserDialogs.Instance.ShowLoading();
                    // After half a second focus moves to the landline amount on the main thread,
                    // following operator selection.
                    Task.Factory.StartNew(async () =>
                    {
                        await Task.Delay(500);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                            TxtLanlineAmount.Focus();
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                //write log with exception details if any exception occurs
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtLandlineOperatorName_TextChanged()");
                //show application error with exception message if any exception occurs
                ZendabexMessage.ShowException(ex);
            }
        }
        /// <summary>
		///method is used to navigate back on page event
		///</summary>
		protected override bool OnBackButtonPressed()
        {
            // Back navigation goes through only while the page is busy, and clears the busy state
            // as it does; otherwise the press is consumed and the page stays.
            if (IsBusy)
            {
                IsBusy = false;
                return base.OnBackButtonPressed();
            }
            else
                return true;
        }
    }
}
