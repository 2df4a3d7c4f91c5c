/*
 * A Xamarin.Forms tabbed page for paying one bill category, picked by the string passed to the
 * constructor, which sets the page icon and title and binds a BBPSViewModel for that category.
 * Switching tabs stores the tab index in Constant.IndexOfRechargeTab, and when the History tab is
 * selected it gets a HistoryViewModel for the same category. While the page is shown, MvvmLight
 * Messenger messages switch the keyboards of the two parameter entries and enable or disable the
 * customer-name entry. OnAppearing registers these handlers and OnDisappearing removes them.
 * Typing a mobile number clears the customer name and asks the view model for a new one, and for
 * postpaid it also copies the number into the parameter entry whose placeholder asks for a mobile
 * number.
 */
using System;
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Domain.Enum;
using jalleLio.Common;
using jalleLio.Resources.LabelResources;
using Label = jalleLio.Resources.LabelResources.Label;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BBPSView : TabbedPage
    {
        /// <summary>
        /// StrClassName only labels log messages; SelectedServiceType keeps the constructor
        /// argument so TxtMobileNo_TextChanged can check for postpaid later.
        /// </summary>
        String StrClassName = string.Empty, SelectedServiceType = string.Empty;
        BBPSViewModel bBPSViewModel;

        #region PaymentView Constructor
        public BBPSView(string serviceType)
        {
            InitializeComponent();
            StrClassName = this.GetType().Name;
            SelectedServiceType = serviceType;
            IsBusy = true;

            TxtCustomerName.IsEnabled = true;
            // This handler runs on every keystroke in the mobile number entry, not only when
            // editing finishes.
            TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;

            // EBBill is the fallback: a string that matches none of the five cases, such as "Gas",
            // still gives an EBBill view model, but the icon and title are left unset.
            ServiceType selectedType = ServiceType.EBBill;
            switch (serviceType)
            {
                // Each case compares the argument with an enum member's name, so "Postpaid"
                // matches ServiceType.Postpaid.ToString(). The first tab gets the same icon and
                // title as the page.
                case var tag when tag == ServiceType.EBBill.ToString():
                    Icon = tab1.Icon = Constant.EBInstantPayImage;
                    Title = tab1.Title = Label.EBInstantPay;
                    selectedType = ServiceType.EBBill;
                    break;
                case var tag when tag == ServiceType.Postpaid.ToString():
                    Icon = tab1.Icon = Constant.PostpaidImage;
                    Title = tab1.Title = Label.PostPaid;
                    selectedType = ServiceType.Postpaid;
                    break;

                case var tag when tag == ServiceType.Landline.ToString():
                    Icon = tab1.Icon = Constant.LandlineImage;
                    Title = tab1.Title = Label.LandLine;
                    selectedType = ServiceType.Landline;
                    break;

                case var tag when tag == ServiceType.Broadband.ToString():
                    Icon = tab1.Icon = Constant.BroadBandImage;
                    Title = tab1.Title = Label.Broadband;
                    selectedType = ServiceType.Broadband;
                    break;   
                case var tag when tag == ServiceType.WaterTax.ToString():
                    Icon = tab1.Icon = Constant.WaterTaxImage;
                    Title = tab1.Title = Label.WaterTax;
                    selectedType = ServiceType.WaterTax;
                    break;
            }
            // The view model is set as the page's BindingContext, so child tabs inherit it unless
            // they are given their own context.
            bBPSViewModel = new BBPSViewModel(selectedType) { };
            this.BindingContext = bBPSViewModel;

            //enable history bcz history not bind correctly
            CurrentPageChanged += (sender, e) =>
            {
                //Index of TabbedPage selected
                Constant.IndexOfRechargeTab = this.Children.IndexOf(this.CurrentPage);

                try
                {
                    // The type check is exact, so a subclass of History would not match. Each time
                    // the History tab is selected it gets a new HistoryViewModel, which replaces
                    // the inherited context. If serviceType matches none of the names, the tab
                    // keeps whatever context it had before.
                    if (CurrentPage.GetType() == typeof(History))
                    {
                        if (serviceType == ServiceType.EBBill.ToString())
                        {
                            CurrentPage.BindingContext = new HistoryViewModel(ServiceType.EBBill);
                        }
                        else if (serviceType == ServiceType.Postpaid.ToString())
                        {
                            CurrentPage.BindingContext = new HistoryViewModel(ServiceType.Postpaid);
                        }
                        else if (serviceType == ServiceType.Landline.ToString())
                        {
                            CurrentPage.BindingContext = new HistoryViewModel(ServiceType.Landline);
                        }
                        else if (serviceType == ServiceType.Broadband.ToString())
                        {
                            CurrentPage.BindingContext = new HistoryViewModel(ServiceType.Broadband);
                        }
                        else if (serviceType == ServiceType.WaterTax.ToString())
                        {
                            CurrentPage.BindingContext = new HistoryViewModel(ServiceType.WaterTax);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Recharge()");
                    ZendabexMessage.ShowException(ex, "");
                }
            };
        }
        #endregion

        #region RECEIVED METHODS
        /// <summary>
        /// The handler expects [0] to be a parameter key and [1] to be "NUMERIC" or "ALPHANUMERIC";
        /// any other pair leaves both keyboards as they are. OnAppearing registers it only under
        /// the token Constant.BBPSParam1, so messages for the second parameter must also be sent
        /// with that token.
        /// </summary>
        void ReceivedMessage(Object[] SearchText)
        {
            if (SearchText != null && SearchText.Length != 0)
            {
                if (SearchText[0].Equals(Constant.BBPSParam1) && SearchText[1].Equals("NUMERIC"))
                    TxtParam1.Keyboard = Keyboard.Numeric;

                if (SearchText[0].Equals(Constant.BBPSParam1) && SearchText[1].Equals("ALPHANUMERIC"))
                    TxtParam1.Keyboard = Keyboard.Text;

                if (SearchText[0].Equals(Constant.BBPSParam2) && SearchText[1].Equals("NUMERIC"))
                    TxtParam2.Keyboard = Keyboard.Numeric;

                if (SearchText[0].Equals(Constant.BBPSParam2) && SearchText[1].Equals("ALPHANUMERIC"))
                    TxtParam2.Keyboard = Keyboard.Text;
            }
        }
        #endregion

        #region RECEIVED METHODS
        /// <summary>
        /// This handler receives bool messages sent with the "IsEnabled" token and makes the
        /// customer name entry editable or read-only.
        /// </summary>
        void ReceivedMessageCustInfo(bool ReceivedMessageCustInfo)
        {
            if (ReceivedMessageCustInfo)
            {
                TxtCustomerName.IsEnabled = true;
            }
            else
            {
                TxtCustomerName.IsEnabled = false;
            }
        }
        #endregion

        public void EnableCustomerName()
        {
            TxtCustomerName.IsEnabled = true;
        }

        #region PROPERTIES METHODS
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The name is cleared on every edit. Once the text reaches 10 characters, each further
            // keystroke calls GetCustomerName again: an 11th digit triggers a second lookup.
            EnableCustomerName();
            TxtCustomerName.Text = string.Empty;
            if (TxtMobileNo.Text.Length >= 10)
            {
                //Get customer name

                if (bBPSViewModel != null)
                    bBPSViewModel.GetCustomerName();

                if (SelectedServiceType == ServiceType.Postpaid.ToString())
                {
                    if (!string.IsNullOrEmpty(TxtParam1.Placeholder))
                    {
                        // The first parameter is checked first. If its placeholder matches, the
                        // return skips the second parameter, so only one entry gets the number.
                        if (TxtParam1.Placeholder == "Mobile Number" || TxtParam1.Placeholder == "Customer Mobile Number")
                        {
                            TxtParam1.Text = TxtMobileNo.Text;
                            return;
                        }
                    }

                    if (!string.IsNullOrEmpty(TxtParam2.Placeholder))
                    {
                        if (TxtParam2.Placeholder == "Mobile Number" || TxtParam2.Placeholder == "Customer Mobile Number")
                            TxtParam2.Text = TxtMobileNo.Text;
                    }
                }
            }
        }

        private void TxtCustomerId_Completed(object sender, EventArgs e)
        {
            TxtAmount.Focus();
        }

        private void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            //Get customer name

            if (!string.IsNullOrEmpty(TxtMobileNo.Text))
            {
                // Completing the entry needs exactly 10 characters. With 9 digits, the name is
                // cleared and the entry is enabled and focused for manual typing. With exactly 10,
                // it is made read-only and filled by the view model's lookup.
                if (TxtMobileNo.Text.Length != 10)
                {
                    TxtCustomerName.Text = string.Empty;
                    TxtCustomerName.IsEnabled = true;
                    TxtCustomerName.Focus();
                    return;
                }

                TxtCustomerName.IsEnabled = false;
                if (bBPSViewModel != null)
                    bBPSViewModel.GetCustomerName();
            }
        }

        private void TxtCustomerName_Completed(object sender, EventArgs e)
        {
        }
        #endregion

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        private void TxtBiller_Tapped(object sender, EventArgs e)
        {
            PckrBiller.Focus();
        }

        private void PckrBiller_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        #region Overrides
        protected override void OnDisappearing()
        {
            // These calls remove every object[] and bool subscription this page made in
            // OnAppearing, so the handlers do not touch the controls while the page is hidden.
            // Each OnAppearing registers them again.
            Messenger.Default.Unregister<object[]>(this);
            Messenger.Default.Unregister<bool>(this);
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            // The last argument is MvvmLight's keepTargetAlive set to false, so the messenger
            // holds the handler only weakly and does not keep the page alive.
            Messenger.Default.Register<Object[]>(this, Constant.BBPSParam1, ReceivedMessage, false);
            Messenger.Default.Register<bool>(this, "IsEnabled", ReceivedMessageCustInfo, false);
            base.OnAppearing();
        }
        #endregion
    }
}
