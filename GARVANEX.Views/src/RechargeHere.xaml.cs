using System;
using GARVANEX.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    /// <summary>
    /// The Mobile and DTH tabs of Recharge (and the "recharge here" page): the recharge form on a
    /// RechargeHereViewModel of its own.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargeHere : ContentPage
    {
        RechargeHereViewModel rechargeHereViewModel;
        string StrClassName = string.Empty;

        public RechargeHere()
        {
            StrClassName = GetType().Name;
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                rechargeHereViewModel = new RechargeHereViewModel();
                BindingContext = rechargeHereViewModel;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - RechargeHere()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Called by Recharge on every tab switch: the name looked up for an earlier number no
        /// longer locks the field.
        /// </summary>
        public void EnableCustomerName()
        {
            TxtCustomerName.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetCustomerName tells the page on the Recharge label token when no name was found.
            Messenger.Default.Register<string>(this, jalleLio.Resources.LabelResources.Label.Recharge, ReceivedMessage);
        }

        protected override void OnDisappearing()
        {
            Messenger.Default.Unregister<string>(this);
            base.OnDisappearing();
        }

        void ReceivedMessage(string focusMsg)
        {
            if (focusMsg == jalleLio.Resources.LabelResources.Label.Customer_Name)
            {
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
            }
        }

        /// <summary>
        /// A ten-digit number looks the customer up (which opens the operator popup when a name is
        /// found); any other length hands the name field to the agent.
        /// </summary>
        void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtMobileNo.Text))
            {
                return;
            }
            if (TxtMobileNo.Text.Length != 10)
            {
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
                return;
            }
            TxtCustomerName.IsEnabled = false;
            if (rechargeHereViewModel != null)
            {
                rechargeHereViewModel.GetCustomerName();
            }
        }

        void TxtCustomerName_Completed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(TxtCustomerName.Text) && rechargeHereViewModel != null)
            {
                rechargeHereViewModel.ExecutePopUpListMethod();
            }
        }

        void TxtCircle_Tapped(object sender, EventArgs e)
        {
            PckrCircle.Focus();
        }
    }
}
