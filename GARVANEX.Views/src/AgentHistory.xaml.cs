/*
 * Code-behind for a page that lists agent history entries. It is bound to an
 * AgentHistoryViewModel, which it creates in the constructor and reloads each time the page
 * appears. Tapping a row does one of three things: it does nothing, it toggles the row's detail in
 * place, or it sends a navigation message carrying the row. A search area stays hidden until the
 * search icon is clicked, and its text rebuilds the view model's displayed list from
 * PrimaryEntityList. A back press asks for confirmation first, and a yes answer sends a message
 * naming the login label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Linq;
using GARVANEX.ViewModel;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentHistory : ContentPage
    {
        #region Variables
        /// <summary>
        /// Set to the runtime type name in the constructor so that exception logs can name the
        /// class.
        /// </summary>
        readonly string StrClassName = string.Empty;
        #endregion

        #region Constructor
        public AgentHistory()
        {
            InitializeComponent();
            // The search area starts hidden, and SearchClicked toggles it.
            searchLayout.IsVisible = false;
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, true);
            StrClassName = this.GetType().Name;
            BindingContext = new AgentHistoryViewModel();
            historyList.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
                // SelectedItem is cleared first so the same row can be tapped again. Clearing it
                // raises this event again with a null item, which this check ignores.
                if (e.SelectedItem != null)
                {
                    jalleLio.Domain.Entities.AgentHistory History = (jalleLio.Domain.Entities.AgentHistory)e.SelectedItem;
                    if (History != null)
                    {
                        // A tap does nothing for rows with any of these TransactionInfoId values.
                        if (History.TransactionInfoId == 4 ||
                        History.TransactionInfoId == 5 ||
                        History.TransactionInfoId == 6 ||
                        History.TransactionInfoId == 11 ||
                        History.TransactionInfoId == 12 ||
                        History.TransactionInfoId == 13 ||
                        History.TransactionInfoId == 14 ||
                        History.TransactionInfoId == 7)
                        {
                            return;
                        }
                        // Only rows that succeeded and completed expand in place. Every other row
                        // is sent as an array of the key "AgentRequestStatus" and the row, on the
                        // NavigationWithObject channel.
                        if (History.TransactionStatus == "Success" &&
                            History.TransactionInfo == "Transaction Completed")
                        {
                            // A PaymentType of 1 shows as "Credit", and any other value, including
                            // 0, shows as "UPI". Each tap flips IsFullDetail, so the first tap
                            // shows the detail and the second hides it.
                            History.PaymentName = (History.PaymentType == 1) ? "Credit" : "UPI";
                            History.IsFullDetail = !History.IsFullDetail;
                        }
                        else
                        {
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<object[]>(new object[] { "AgentRequestStatus", e.SelectedItem }, jalleLio.Common.Constant.NavigationWithObject);
                        }
                    }
                }
            };
        }
        #endregion

        #region Overridden Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is AgentHistoryViewModel viewModel)
            {
                // Each appearance hides the search area and fetches the list again.
                searchLayout.IsVisible = false;
                viewModel.GetAgentHistoryList();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The dialog is awaited inside a main-thread callback because this override must
            // return its bool at once.
            Device.BeginInvokeOnMainThread(async () =>
            {

                bool result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(string.Empty, Zendabex.Resources.MessageResource.LogoutMessage, jalleLio.Resources.LabelResources.Label.Yes, jalleLio.Resources.LabelResources.Label.No);
                if (result)
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>(jalleLio.Resources.LabelResources.Label.Login, jalleLio.Common.Constant.NavigationModel);
                }
            });
            // Returning true consumes the back press, so the page stays unless a yes answer sends
            // the login message.
            return true;
        }
        #endregion  

        #region Events

        /// <summary>
        /// Called when Text is updated in Search box
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventarg</param>
        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                AgentHistoryViewModel viewModel = BindingContext as AgentHistoryViewModel;
                // Filtering happens only when the view model holds a non-empty source list.
                // Otherwise the else branch shows an empty list.
                if (viewModel != null && viewModel.PrimaryEntityList != null && viewModel.PrimaryEntityList.Count > 0)
                {
                    // Blank or whitespace text restores a full copy of PrimaryEntityList.
                    // Filtering always builds a new collection, so PrimaryEntityList itself is
                    // never changed. For example, typing "AB" keeps a row whose CustomerName is
                    // "Abel", because both sides are lowercased, and null or empty fields are
                    // skipped.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                        viewModel.AgentHistoryList = new ObservableCollection<jalleLio.Domain.Entities.AgentHistory>(viewModel.PrimaryEntityList);
                    else
                        viewModel.AgentHistoryList = new ObservableCollection<jalleLio.Domain.Entities.AgentHistory>(
                            viewModel.PrimaryEntityList.Where(i => (!string.IsNullOrEmpty(i.CustomerName) && i.CustomerName.ToLower().Contains(e.NewTextValue.ToLower())) ||
                                                (!string.IsNullOrEmpty(i.ServiceName) && i.ServiceName.ToLower().Contains(e.NewTextValue.ToLower())) ||
                                                (!string.IsNullOrEmpty(i.TransactionId) && i.TransactionId.ToLower().Contains(e.NewTextValue.ToLower())) ||
                                                (!string.IsNullOrEmpty(i.TransactionInfo) && i.TransactionInfo.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                                !string.IsNullOrEmpty(i.CustomerMobileNo) && i.CustomerMobileNo.ToLower().Contains(e.NewTextValue.ToLower()))));
                }
                else
                {
                    viewModel.AgentHistoryList = new ObservableCollection<jalleLio.Domain.Entities.AgentHistory>();
                }
                // The no-record indicator is shown exactly when the resulting list is empty.
                viewModel.IsNoRecordFoundVisible = viewModel == null || viewModel.AgentHistoryList == null || viewModel.AgentHistoryList.Count == 0;
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged with the class and method name, then shown to the user.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SearchBar_TextChanged()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Called when Search icon is clicked in search bar
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventarg</param>
        private void SearchClicked(object sender, EventArgs e)
        {
            try
            {
                HistorySearchBar.Unfocus();
                if (!searchLayout.IsVisible)
                {
                    searchLayout.IsVisible = true;
                }
                else
                {
                    searchLayout.IsVisible = false;
                    // Clearing the text raises TextChanged with empty text when the text was not
                    // already empty, which restores the full list when the search area hides.
                    HistorySearchBar.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SearchClicked()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion
    }
}
