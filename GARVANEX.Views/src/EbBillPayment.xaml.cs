/*
 * Lets the user enter a bill payment on a tabbed page, with a view model as binding context and
 * focus moving from field to field as each entry is completed. Switching tabs records the tab's
 * position. It gives a History tab a fresh history view model, and on any other tab it resets the
 * view model's entity, region, errors and due date. While the page is visible, string messages
 * sent with this page's label token move focus to the customer name or service number entry.
 * Editing the mobile number clears the customer name, and a completed number locks that field and
 * asks the view model for the name.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

using Zendabex.MessageHandler;
using Zendabex.Logger;

using GARVANEX.ViewModel;

using GalaSoft.MvvmLight.Messaging;
using jalleLio.Resources;
using jalleLio.Domain.Enum;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EbBillPayment : TabbedPage
    {
        
        /// <summary>
        /// Set only inside the constructor's try block, so it stays null if InitializeComponent
        /// throws; the handlers below check for that.
        /// </summary>
        EbBillPaymentViewModel ebBillPaymentViewModel;

        string StrClassName = string.Empty;
        public EbBillPayment()
        {
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();

                NavigationPage.SetBackButtonTitle(this, "Back");

                TxtDate.Text = string.Empty;
                ebBillPaymentViewModel = new EbBillPaymentViewModel();
                this.BindingContext = ebBillPaymentViewModel;
                // Toolbar items declared in XAML are kept only when the shared agent-locator flag
                // is set.
                if(!jalleLio.Common.Constant.IsAgentLocator)
                {
                    this.ToolbarItems.Clear();
                }

                this.CurrentPageChanged += (object sender, EventArgs e) =>
                {
                    // Stores the selected tab's position in a static value shared outside this
                    // page.
                    jalleLio.Common.Constant.IndexOfRechargeTab = this.Children.IndexOf(this.CurrentPage);

                    if (this.CurrentPage.GetType() == typeof(History))
                    {
                        this.CurrentPage.BindingContext = new HistoryViewModel(ServiceType.EbBillPayment);
                    }
                    else
                    {
                        try
                        {
                            // If the binding context is not this view model type, the cast gives
                            // null and the next line throws into the catch below.
                            EbBillPaymentViewModel ebBillPaymentVM = this.BindingContext as EbBillPaymentViewModel;
                            ebBillPaymentVM.SelectedEntity = new jalleLio.Domain.Entities.EbBillPayment();
                            // The due date defaults to tomorrow, formatted with the shared date
                            // format.
                            ebBillPaymentVM.SelectedEntity.DueDate = DateTime.Today.AddDays(1).ToString(jalleLio.Common.Constant.DateFormat);
                            ebBillPaymentVM.SelectedRegion = null;
                            ebBillPaymentVM.SelectedEntity.IsEnabledCustomerNameEntry = true;
                            ebBillPaymentVM.IsCreditPayment = false;
                            ebBillPaymentVM.RegionError = string.Empty;
                            ebBillPaymentVM.DueDateError = string.Empty;
                        }
                        catch (Exception ex)
                        {
                            ZendabexMessage.ShowException(ex);
                        }
                    }
                };

                // The back button handler reads this flag.
                this.IsBusy = true;
                this.TxtCustomerName.IsEnabled = true;
                this.TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - EbBillPayment()");
                ZendabexMessage.ShowException(ex);
            }
        }

        void TxtMobileNo_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Any edit to the mobile number discards a name that was filled or looked up earlier.
            this.TxtCustomerName.IsEnabled = true;
            this.TxtCustomerName.Text = string.Empty;
        }

        /// <summary>
        /// Empty text does nothing. Text of any length other than ten clears the name and leaves it
        /// editable for manual entry. Exactly ten characters disable the name and start the lookup.
        /// </summary>
        void TxtMobileNo_Completed(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(TxtMobileNo.Text))
            {
                if (TxtMobileNo.Text.Length != 10)
                {
                    this.TxtCustomerName.Text = string.Empty;
                    this.TxtCustomerName.IsEnabled = true;
                    this.TxtCustomerName.Focus();
                    return;
                }
                this.TxtCustomerName.IsEnabled = false;
                if (ebBillPaymentViewModel != null)
                {
                    ebBillPaymentViewModel.GetCustomerName();
                }

            }
        }

        void DateTapped_Tapped(object sender, EventArgs e)
        {
            this.DtPicker.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only messages registered with this page's label token reach the handler.
            Messenger.Default.Register<string>(this, jalleLio.Resources.LabelResources.Label.EbBillPayment, (focusMsg) => ReceivedMessage(focusMsg));
        }

        protected override void OnDisappearing()
        {
            
            // Removes all string registrations for this page, so hidden pages do not steal focus.
            Messenger.Default.Unregister<string>(this);
        }


        void ReceivedMessage(string focusMsg)
        {
            if (focusMsg == jalleLio.Resources.LabelResources.Label.Customer_Name)
            {
                TxtCustomerName.IsEnabled = true;
                this.TxtCustomerName.Focus();
            }
            if (focusMsg == jalleLio.Resources.LabelResources.Label.EBServiceNo)
            {
                TxtServiceNumber.Focus();
            }
        }

        void TxtServiceNo_Completed(object sender, System.EventArgs e)
        {
            this.PickerRegion.Focus();
        }

        void TxtCircle_Tapped(object sender, System.EventArgs e)
        {
            this.PickerRegion.Focus();
        }

        void TxtCustomerName_Completed(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(TxtCustomerName.Text))
            {
                this.TxtServiceNumber.Focus();
            }
        }

        /// <summary>
        /// Unlike the focus-event overload, this one starts the lookup without checking length or
        /// emptiness.
        /// </summary>
        void TxtMobileNo_Completed(object sender, System.EventArgs e)
        {
            TxtCustomerName.IsEnabled = false;

            if (ebBillPaymentViewModel != null)
            {
                ebBillPaymentViewModel.GetCustomerName();
            }
        }

        void TxtAmount_Completed(object sender, System.EventArgs e)
        {
            this.DtPicker.Focus();
        }

        void PckrRegion_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            // SelectedIndex is -1 when nothing is chosen, so clearing the picker does not move
            // focus.
            if (PickerRegion.SelectedIndex >= 0)
            {
                this.TxtAmount.Focus();
            }
        }

        void TxDueDateChanged(object sender, System.EventArgs e)
        {
            // Keeps the terms checkbox in view after the date changes; the scroll is not awaited.
            EbScrollView.ScrollToAsync(ChkBxTerms, ScrollToPosition.MakeVisible, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // While busy, a back press clears the flag and navigates normally. Otherwise returning
            // true swallows the press.
            if (this.IsBusy)
            {
                this.IsBusy = false;
                return base.OnBackButtonPressed();
            }
            return true;
        
        }

        
    }
}
