/*
 * Antivirus tabbed page that binds to one AntiVirusViewModel and moves keyboard focus through the
 * product picker, mobile number, customer name and email fields. Switching tabs either gives the
 * History tab a new HistoryViewModel or resets the view model's selection, payment flag and
 * product error. A completed ten-digit mobile number locks the name entry and asks the view model
 * for the customer name, while any other length reopens the name entry for typing. While the page
 * is shown, string messages sent under the antivirus service token move focus to the name or email
 * entry.
 */
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Label = jalleLio.Resources.LabelResources.Label;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AntiVirus : TabbedPage
    {
        /// <summary>
        /// Kept as a field as well as the BindingContext, so TxtMobileNo_Completed can call
        /// GetCustomerName without a cast.
        /// </summary>
        AntiVirusViewModel antiVirusViewModel;

        string StrClassName = string.Empty;
        public AntiVirus()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Back");

            StrClassName = this.GetType().Name;

            antiVirusViewModel = new AntiVirusViewModel();

            this.BindingContext = antiVirusViewModel;

            // Toolbar items stay only when IsAgentLocator is set.
            if (!jalleLio.Common.Constant.IsAgentLocator)
            {
                ToolbarItems.Clear();
            }

            // IsBusy starts true, so the first back press after construction leaves the page (see
            // OnBackButtonPressed).
            this.IsBusy = true;

            TxtCustomerName.IsEnabled = true;
            // Any edit to the mobile number clears and re-enables the name, so a name fetched for
            // an earlier number is not kept.
            TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;

            CurrentPageChanged += (sender, e) =>
            {
                jalleLio.Common.Constant.IndexOfAntivirusTab = this.Children.IndexOf(this.CurrentPage);
                if (this.CurrentPage.GetType() == typeof(History))
                {
                    ((History)this.CurrentPage).BindingContext = new HistoryViewModel(jalleLio.Domain.Enum.ServiceType.Antivirus);
                }
                else
                {
                    try
                    {
                        // If the BindingContext is not an AntiVirusViewModel, the cast gives null
                        // and the next line throws, so the catch logs and shows the error.
                        AntiVirusViewModel dialogDataContext = this.BindingContext as AntiVirusViewModel;
                        dialogDataContext.SelectedEntity = new jalleLio.Domain.Entities.AntiVirus();
                        dialogDataContext.SelectedAntivirus = null;
                        dialogDataContext.IsCreditPayment = false;
                        TxtCustomerEmail.Unfocus();
                        // Set after SelectedEntity is replaced, so it applies to the new entity.
                        dialogDataContext.SelectedEntity.IsEnabledCustomerNameEntry = true;
                        dialogDataContext.ProductErrorMessage = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - AntiVirus()");
                        Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
                    }
                }
            };
        }

        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerName.IsEnabled = true;
            TxtCustomerName.Text = "";
        }

        /// <summary>
        /// Occurs when [appearing].
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The token limits delivery to messages sent under AntivirusServiceName, and the
            // matching Unregister in OnDisappearing stops delivery while the page is hidden.
            Messenger.Default.Register<string>(this, jalleLio.Common.Constant.AntivirusServiceName, ReceivedMessage);
        }

        protected override void OnDisappearing()
        {
            Messenger.Default.Unregister<string>(this);
        }

        /// <summary>
        /// Receiveds the message.
        /// </summary>
        private void ReceivedMessage(string focusMsg)
        {
            // Compares against the label resource texts, so senders must send exactly those
            // strings.
            if (focusMsg == Label.Customer_Name)
            {
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
            }

            if (focusMsg == Label.CustomerEmail)
            {
                TxtCustomerEmail.Focus();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // When busy, it clears IsBusy and lets the default back navigation run. When not busy,
            // returning true consumes the press and the page stays.
            if (IsBusy)
            {
                IsBusy = false;
                return base.OnBackButtonPressed();
            }
            else
            {
                return true;
            }
        }

        private void PckrProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is picked, so focus moves only after a real choice.
            if (PckrProduct.SelectedIndex >= 0)
                TxtMobileNo.Focus();
        }

        private void TxtProduct_Tapped(object sender, EventArgs e)
        {
            PckrProduct.Focus();
        }

        private void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(TxtMobileNo.Text))
            {
                // A five-digit entry such as 98765 clears, enables and focuses the name and
                // returns before any lookup.
                if (TxtMobileNo.Text.Length != 10)
                {
                    TxtCustomerName.Text = "";
                    TxtCustomerName.IsEnabled = true;
                    TxtCustomerName.Focus();
                    return;
                }

                // Manual name entry is locked before the view model is asked for the name.
                TxtCustomerName.IsEnabled = false;

                if (antiVirusViewModel != null)
                    antiVirusViewModel.GetCustomerName();
            }
        }

        private void TxtCustomerName_Completed(object sender, EventArgs e)
        {
            // Completes the focus chain from picker to mobile number to name to email.
            TxtCustomerEmail.Focus();
        }
    }
}
