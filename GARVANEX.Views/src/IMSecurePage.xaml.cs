/*
 * Code-behind for a tabbed form page that keeps one view model as its binding context and moves
 * focus between the entry fields as each one is completed. On each tab change it resets the view
 * model's state. When the mobile number is completed, it decides whether the customer name is
 * looked up or typed by hand. While the page is visible, it takes string messages from the
 * MvvmLight messenger and uses them to choose which field to focus. The registration made in
 * OnAppearing is removed in OnDisappearing.
 */
using System;
using GARVANEX.Domain.Entities;
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Domain.Enum;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Caching;
using XLabs.Ioc;
using Label = jalleLio.Resources.LabelResources.Label;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IMSecurePage : TabbedPage
    {
        /// <summary>
        /// Set to the runtime type name in the constructor, so that logged exceptions name the
        /// class.
        /// </summary>
        string StrClassName = string.Empty;
        /// <summary>
        /// Created once in the constructor and also used as the binding context, so the handlers
        /// change the same object the bindings show.
        /// </summary>
        IMSecurePageViewModel iMSecurePageViewModel;

        public IMSecurePage()
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            iMSecurePageViewModel = new IMSecurePageViewModel();
            this.BindingContext = iMSecurePageViewModel;

            // Unless the static flag is set, any toolbar items declared in XAML are removed.
            if (!jalleLio.Common.Constant.IsAgentLocator)
            {
                ToolbarItems.Clear();
            }

            IsBusy = true;
            TxtCustomerName.IsEnabled = true;
            TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;

            // On every tab switch the credit flag is cleared. The History tab gets a new
            // HistoryViewModel for ServiceType.ImSecure. Any other tab gets an empty IMSecure
            // entity and no product type, which discards earlier input.
            CurrentPageChanged += delegate
            {
                iMSecurePageViewModel.IsCreditPayment = false;

                if (CurrentPage.GetType() == typeof(History))
                {
                    CurrentPage.BindingContext = new HistoryViewModel(ServiceType.ImSecure);
                }
                else
                {
                    try
                    {
                        iMSecurePageViewModel.SelectedEntity = new IMSecure();
                        iMSecurePageViewModel.SelectedProductType = null;
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - IMSecurePage()");
                        ZendabexMessage.ShowException(ex, string.Empty);
                    }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Listens only for string messages sent with the Label.IMSecure token.
            Messenger.Default.Register<string>(this, Label.IMSecure, ReceivedMessage);
        }

        protected override void OnDisappearing()
        {
            // Removes all of this page's string registrations, so messages are not handled while
            // the page is hidden and the next OnAppearing does not add a second handler.
            Messenger.Default.Unregister<string>(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // The constructor sets IsBusy to true, so the first press clears it and goes back. Any
            // press while IsBusy is false returns true, which marks the press as handled and stays
            // on the page.
            if (IsBusy)
            {
                // If current view is busy, set is busy to false and traverse back
                IsBusy = false;
                return base.OnBackButtonPressed();
            }

            return true;
        }

        void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit makes an earlier name lookup stale, so the name field is cleared and opened
            // for typing again.
            TxtCustomerName.IsEnabled = true;
            TxtCustomerName.Text = string.Empty;
        }

        private void PckrProductType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, so focus moves on only after a real
            // selection.
            if (PckrProductType.SelectedIndex >= 0)
            {
                TxtCustomerEmail.Focus();
            }
        }

        void TxtProductType_Tapped(object sender, EventArgs e)
        {
            PckrProductType.Focus();
        }

        void TxtPrdctAmount_Completed(object sender, EventArgs e)
        {
            TxtCustomerEmail.Focus();
        }

        void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(TxtMobileNo.Text))
                {
                    // For example, "12345" has 5 characters, so the name is cleared and the user
                    // types it. A 10-character entry locks the name field and calls
                    // GetCustomerName instead.
                    if (TxtMobileNo.Text.Length != 10)
                    {
                        TxtCustomerName.Text = string.Empty;
                        TxtCustomerName.IsEnabled = true;
                        TxtCustomerName.Focus();
                    }
                    else
                    {
                        TxtCustomerName.IsEnabled = false;
                        if (iMSecurePageViewModel != null)
                        {
                            iMSecurePageViewModel.GetCustomerName();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtMobileNo_Completed()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        private void TxtCustomerName_Completed(object sender, EventArgs e)
        {
            PckrProductType.Focus();
        }


        void ReceivedMessage(string focusMsg)
        {
            // Messages matching neither label are ignored. The name field is enabled before it
            // takes focus because a 10-digit number may have disabled it.
            if (focusMsg == Label.Customer_Name)
            {
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
            }
            else if (focusMsg == Label.ProductType)
            {
                PckrProductType.Focus();
            }
        }
    }
}
