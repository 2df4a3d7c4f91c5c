/*
 * Backs the card and UPI top-up screen. The constructor hides each top-up option whose menu
 * service entry has a status other than "1", and sets the description hint. The Pine Labs command
 * validates the entry, fetches a transaction reference number from tb_request/GetRefNo, and passes
 * it with the entered amount to the platform FileHelpers implementation. It does this on the UI
 * thread with a loading dialog shown throughout.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources;
using jalleLio.Service;
using System;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Entity.Validator;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using LabelResources = jalleLio.Resources.LabelResources;

namespace GARVANEX.ViewModel
{
    public class CardPaymentViewModel : BaseViewModel<CardPayment>
    {
        #region Private Variables
        /// <summary>
        /// Both options default to visible, so a service missing from the menu list leaves its
        /// option shown.
        /// </summary>
        private bool _isVisibleTBTopup = true;
        private bool _isVisibleCardPayment = true;
        private string descriptionHint;
        private string descriptionError;
        private string StrClassName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Expects Constant.MenuServiceList to be an ObservableCollection&lt;ServiceList&gt;; any
        /// other value makes the as cast yield null and the foreach throw.
        /// </summary>
        public CardPaymentViewModel()
        {
            StrClassName = this.GetType().Name;

            SelectedEntity = new CardPayment();

            CmdRedirectPineLabApi = new Command(ExecutePineLabApiCommand);

            foreach (var serviceList in Constant.MenuServiceList as System.Collections.ObjectModel.ObservableCollection<ServiceList>)
            {
                // Matching is exact on the service name, and any status other than the string "1"
                // hides the option.
                if (serviceList.ServiceName.Equals("UPI TB Topup") && serviceList.ServiceStatus != "1")
                {
                    IsVisibleTBTopUp = false;
                }
                if (serviceList.ServiceName.Equals("Card Swiping TB Topup") && serviceList.ServiceStatus != "1")
                {
                    IsVisibleCardPayment = false;
                }
            }

            DescriptionHint = LabelResources.Label.ShortDescription;

        }
        #endregion

        #region Command
        public Command CmdRedirectPineLabApi { get; set; }
        public Command CmdClearCustomerName { get; set; }
        #endregion

        #region Public Properties

        public string DescriptionHint { get { return descriptionHint; } set { descriptionHint = value; RaisePropertyChanged("DescriptionHint"); } }
        public bool IsVisibleTBTopUp { get { return _isVisibleTBTopup; } set { _isVisibleTBTopup = value; RaisePropertyChanged("IsVisibleTBTopUp"); } }
        public bool IsVisibleCardPayment { get { return _isVisibleCardPayment; } set { _isVisibleCardPayment = value; RaisePropertyChanged("IsVisibleCardPayment"); } }
        public string DescriptionError { get { return descriptionError; } set { descriptionError = value; RaisePropertyChanged("DescriptionError"); } }
        #endregion


        #region Public Methods

        /// <summary>
        /// Proceeds only when the entity validates and the amount string is not exactly "0";
        /// otherwise it returns with only DescriptionError cleared.
        /// </summary>
        public async void ExecutePineLabApiCommand()
        {
            DescriptionError = string.Empty;
            if (SelectedEntity.ValidateProperties() && !SelectedEntity.TransactionAmount.Equals("0"))
            {
                try
                {
                    UserDialogs.Instance.ShowLoading();

                    // The network work runs inside dispatched UI-thread lambdas, so its failures
                    // are caught by the inner handler, not the outer one below.
                    Device.BeginInvokeOnMainThread(async () => {
                        Device.BeginInvokeOnMainThread(async () => {
                            try
                            {
                                // The request body is the literal string "TransactionRefNo"
                                // alongside the shared credentials.
                                var payload = new { credentials = Constant.Credentials, request = "TransactionRefNo" };
                                // Posted to a relative path with no service endpoint prefix,
                                // unlike the bus requests.
                                var arrayResult = await GenericService<TransactionNumber>.Post("tb_request/GetRefNo", payload);
                                if (arrayResult != null && arrayResult.Result != null)
                                {
                                    string transactionNumber = arrayResult.Result.TransactionRefNo;
                                    string transactionAmount = SelectedEntity.TransactionAmount;
                                    // The platform-specific helper receives the new reference
                                    // number and the amount exactly as typed.
                                    DependencyService.Get<FileHelpers>().PinlabIntegration(transactionNumber, transactionAmount);
                                }
                                // Hides the loading dialog even when no reference number came
                                // back, so that case ends with no message.
                                UserDialogs.Instance.HideLoading();
                            }
                            catch (Exception ex)
                            {
                                UserDialogs.Instance.HideLoading();
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecutePineLabApiCommand()");
                                ZendabexMessage.ShowException(ex, "");
                            }
                        });
                    });
                }
                catch (Exception ex)
                {
                    // Reached only if showing the loader or dispatching throws, since the awaited
                    // work runs later on the UI thread.
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteUpiStatusCommand()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
        }
        #endregion
    }
}
