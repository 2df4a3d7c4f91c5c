/*
 * Drives the trade-balance top-up screen. It reads the stored user's UPI id and name into a fresh
 * UpiTransaction, asks the server for the per-transaction limit, and hides the UPI and card top-up
 * options whose menu service status is not "1". The pay command validates the entity and posts it
 * with the shared credentials under the tb_request endpoint; when a result comes back it clears
 * the form and navigates to the payment status page through the messenger. Other commands refresh
 * a transaction's status, clear input fields, or switch screens by message. The one-argument
 * constructor instead wires the card-terminal flow, which fetches a reference number and hands it
 * with the amount to the platform FileHelpers service.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Service;
using System;
using Zendabex.Mvvm.ViewModels;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Messaging;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using System.Collections.ObjectModel;
using Zendabex.Entity;
using System.Threading.Tasks;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    public class RechargeTradeBalanceViewModel : BaseViewModel<UpiTransaction>
    {
        #region Private Variables
        /// <summary>
        /// Set to the runtime type name in each constructor and used as the class part of every
        /// logged exception location.
        /// </summary>
        private string StrClassName = string.Empty;
        private static string ServiceName = Constant.TBTopUpServiceName;
        /// <summary>
        /// Base path for this class's requests, with the endpoint appended: "tb_request" + "/Pay"
        /// gives "tb_request/Pay", and likewise "/CheckStatus" and "/CheckLimit".
        /// </summary>
        private static string ServiceEndPoint = "tb_request";
        /// <summary>
        /// Captured from Constant.UserDetails whenever an instance is created, whichever
        /// constructor runs; the as-cast gives null when the stored object is not a User.
        /// </summary>
        User userdetails = Constant.UserDetails as User;

        private string descriptionError;
        /// <summary>
        /// Upper amount taken from the first entry of the server's limit list; it stays 0 until
        /// that call completes.
        /// </summary>
        private double amountLimit;
        private bool _IsVisible = true;
        /// <summary>
        /// Starts true so the first pay tap is accepted.
        /// </summary>
        private bool _isBusy = true;
        private string descriptionHint;
        private string _strUpiAmount;
        /// <summary>
        /// Both top-up options start visible and are only ever turned off, by the menu status check
        /// in the full constructor.
        /// </summary>
        private bool _isVisibleTBTopup = true;
        private bool _isVisibleCardPayment = true;

        #endregion
        #region Constructor
        /// <summary>
        /// Builds the full screen: it wires every command except the card-terminal one, fills the
        /// customer id and name, starts the limit query and applies the menu flags.
        /// </summary>
        public RechargeTradeBalanceViewModel()
        {
            StrClassName = this.GetType().Name;
            // Each constructor starts from an empty entity; a successful payment later swaps in
            // another empty one, and a status refresh swaps in the server's copy.
            SelectedEntity = new UpiTransaction();
            //--------------Command (Action) ---------------
            CmdUpiStatus = new Command(ExecuteUpiStatusCommand);
            CmdOpenUPI = new Command(ExecuteUPICommand);
            CmdCardPayment = new Command(ExecuteCardPaymentCommand);
            CmdRefreshTransactionStatus = new Command(ExecuteRefreshTransactionStatus);
            CmdClearUpiId = new Command(ExecuteClearUpiIdMethod);
            CmdClearCustomerName = new Command(ExecuteClearCustomerNameMethod);

            SelectedEntity.CustomerId = userdetails.UpiId;
            // Async void call: it runs up to its first await and returns, so the constructor
            // finishes before the limit and the amount note arrive.
            ExecuteTbCheckLimit();
            // The name is copied only when a UPI id exists, so a user without one starts with both
            // fields empty.
            if (!string.IsNullOrEmpty(SelectedEntity.CustomerId))
            {
                SelectedEntity.CustomerName = userdetails.Name;
            }
            // Only a status of exactly "1" keeps an option; any other value hides it. Example: an
            // entry "UPI TB Topup" with status "0" sets IsVisibleTBTopUp to false, while the card
            // option keeps its state. Entries with other names are ignored.
            foreach (var services in Constant.MenuServiceList as ObservableCollection<ServiceList>)
            {
                if (services.ServiceName.Equals("UPI TB Topup"))
                {
                    if (services.ServiceStatus != "1")
                    {
                        IsVisibleTBTopUp = false;
                    }
                }
                if (services.ServiceName.Equals("Card Swiping TB Topup"))
                {
                    if (services.ServiceStatus != "1")
                    {
                        IsVisibleCardPayment = false;
                    }
                }
            }
            // Default hint; either clear command later swaps it for the optional-description
            // label.
            DescriptionHint = Label.ShortDescription;
        }
        /// <summary>
        /// Lighter setup for the card-terminal flow: only CmdRedirectPineLabApi and
        /// CmdClearCustomerName are created, the other command properties stay null, and no limit
        /// query or menu check runs.
        /// </summary>
        public RechargeTradeBalanceViewModel(bool IsVisible)
        {
            StrClassName = this.GetType().Name;
            SelectedEntity = new UpiTransaction();
            //--------------Command (Action) ---------------
            CmdRedirectPineLabApi = new Command(ExecutePineLabApiCommand);
            CmdClearCustomerName = new Command(ExecuteClearCustomerNameMethod);
        }
        #endregion
        #region Command Properties
        public Command CmdUpiStatus { get; set; }
        public Command CmdRefreshTransactionStatus { get; set; }
        public Command CmdClearCustomerName { get; set; }
        public Command CmdClearUpiId { get; set; }
        public Command CmdOpenUPI { get; set; }
        public Command CmdCardPayment { get; set; }
        /// <summary>
        /// Created only by the one-argument constructor.
        /// </summary>
        public Command CmdRedirectPineLabApi { get; set; }

        #endregion
        #region Bind able properties
        public string DescriptionError
        {
            get
            {
                return descriptionError;
            }
            set
            {
                descriptionError = value;
                RaisePropertyChanged(() => this.DescriptionError);
            }
        }
        public double AmountLimit
        {
            get
            {
                return amountLimit;
            }
            set
            {
                amountLimit = value;
                RaisePropertyChanged(() => this.AmountLimit);
            }
        }
        public string DescriptionHint
        {
            get
            {
                return descriptionHint;
            }
            set
            {
                descriptionHint = value;
                RaisePropertyChanged(() => this.DescriptionHint);
            }
        }
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = value;
                RaisePropertyChanged(() => this.IsVisible);
            }
        }
        /// <summary>
        /// Re-entry gate for the pay command: true means a tap is accepted.
        /// </summary>
        public bool ISBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => this.ISBusy);
            }
        }

        public bool IsVisibleTBTopUp
        {
            get
            {
                return _isVisibleTBTopup;
            }
            set
            {
                _isVisibleTBTopup = value;
                RaisePropertyChanged(() => this.IsVisibleTBTopUp);
            }
        }

        public bool IsVisibleCardPayment
        {
            get
            {
                return _isVisibleCardPayment;
            }
            set
            {
                _isVisibleCardPayment = value;
                RaisePropertyChanged(() => this.IsVisibleCardPayment);
            }
        }
        #endregion
        #region Command Methods
        /// <summary>
        /// ISBusy acts as a re-entry gate: it is cleared on entry and set again one second after
        /// the payment post returns, so taps until then are ignored.
        /// </summary>
        private async void ExecuteUpiStatusCommand()
        {
            if (ISBusy)
            {
                ISBusy = false;
                DescriptionError = string.Empty;
                try
                {
                    // When validation fails nothing is posted, and the gate still reopens after
                    // the delay below.
                    if (SelectedEntity.ValidateProperties())
                    {
                        try
                        {
                            UserDialogs.Instance.ShowLoading();
                            // The post runs inside a main-thread callback, which the method awaits,
                            // so the gate stays closed until the payment completes; the outer catch
                            // cannot see failures inside the callback, which has its own catch.
                            await Device.InvokeOnMainThreadAsync(async () =>
                            {
                                try
                                {
                                // Only these four fields of the entity are sent, wrapped with the
                                // shared credentials as Pay.
                                var pay = new
                                {
                                    CustomerName = SelectedEntity.CustomerName,
                                    CustomerId = SelectedEntity.CustomerId,
                                    TransactionAmount = SelectedEntity.TransactionAmount,
                                    Description = SelectedEntity.Description
                                };
                                var TopUp = new
                                {
                                    Credentials = Constant.Credentials,
                                    Pay = pay
                                };
                                // Posts to "tb_request/Pay" and reads the reply as History.
                                var result = await GenericService<History>.Post(ServiceEndPoint + "/Pay", TopUp);
                                if (result != null)
                                {
                                    if (result.Result != null)
                                    {
                                        // A fresh entity empties the form before the status page
                                        // opens; the message carries the page key and the returned
                                        // History for that page.
                                        SelectedEntity = new UpiTransaction();
                                        object[] objArray = { "Payment Status", result.Result };
                                        Messenger.Default.Send<object[]>(objArray, Constant.NavigationWithObject);
                                    }
                                }
                                // Also reached when the reply or its Result is null, so the loader
                                // closes with no navigation and no message.
                                UserDialogs.Instance.HideLoading();
                                }
                                catch (Exception ex)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteUpiStatusCommand()");
                                    ZendabexMessage.ShowException(ex, string.Empty);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteUpiStatusCommand()");
                            ZendabexMessage.ShowException(ex, string.Empty);
                        }
                    }
                    else
                    {
                        StrClassName = this.GetType().Name;    // Binding Class Name in need of Logger
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteUpiStatusCommand()");
                    ZendabexMessage.ShowException(ex, string.Empty);
                }
                // Only the tap that closed the gate opens it again, one second after its attempt.
                await Task.Delay(1000);
                ISBusy = true;
            }
        }
        /// <summary>
        /// Card-terminal flow: it asks the server for a transaction reference number and passes
        /// that number with the amount to the platform FileHelpers service. With no amount nothing
        /// happens, not even the loader.
        /// </summary>
        public async void ExecutePineLabApiCommand()
        {
            DescriptionError = string.Empty;
            if (SelectedEntity.TransactionAmount != null)
            {
                try
                {
                    UserDialogs.Instance.ShowLoading();
                    // Two nested main-thread dispatches; the work starts only after both are
                    // queued. The catch below cannot see exceptions from the inner callback,
                    // which has its own catch.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        var TransactionRef = new
                        {
                            Credentials = Constant.Credentials,

                            CommandName = "TransactionRefNo"
                        };
                        // The endpoint is written out here rather than built from ServiceEndPoint,
                        // though it has the same "tb_request" prefix.
                        var TransactioNnumber = await GenericService<TransactionNumber>.Post("tb_request/GetRefNo", TransactionRef);
                        if (TransactioNnumber != null)
                        {
                            if (TransactioNnumber.Result != null)
                            {
                                string TransactionRef_No = TransactioNnumber.Result.TransactionRefNo;
                                string TransactionAmount = SelectedEntity.TransactionAmount.ToString();
                                // The reference number goes as the server returned it, and the
                                // amount as its ToString text.
                                DependencyService.Get<FileHelpers>().PinlabIntegration(TransactionRef_No, TransactionAmount);
                            }
                        }
                        // A null reply or Result hides the loader without calling the terminal.
                        UserDialogs.Instance.HideLoading();
                        }
                        catch (Exception ex)
                        {
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecutePineLabApiCommand()");
                            ZendabexMessage.ShowException(ex, string.Empty);
                        }
                    });
                    });
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteUpiStatusCommand()");
                    ZendabexMessage.ShowException(ex, string.Empty);
                }
            }
        }
        /// <summary>
        /// Clearing either field switches the hint to the optional-description label, replacing the
        /// short-description hint set by the constructor.
        /// </summary>
        public void ExecuteClearUpiIdMethod()
        {
            SelectedEntity.CustomerId = string.Empty;
            DescriptionHint = Label.DescriptionOptional;
        }
        /// <summary>
        /// Same hint change as clearing the UPI id.
        /// </summary>
        public void ExecuteClearCustomerNameMethod()
        {
            SelectedEntity.CustomerName = string.Empty;
            DescriptionHint = Label.DescriptionOptional;
        }
        /// <summary>
        /// Screen switches go through the messenger: the page key string is sent with the
        /// NavigationModel token to whatever handles navigation.
        /// </summary>
        private void ExecuteUPICommand()
        {
            Messenger.Default.Send("Recharge TradeBalance", Constant.NavigationModel);
        }
        private void ExecuteCardPaymentCommand()
        {
            Messenger.Default.Send("CardPayment", Constant.NavigationModel);
        }

        /// <summary>
        /// Asks the server for the current state of the entity's TransactionId. The using block
        /// hides the loader when it exits, including after an exception.
        /// </summary>
        public async void ExecuteRefreshTransactionStatus()
        {
            using (UserDialogs.Instance.Loading("Refreshing Payment Status"))
            {
                try
                {
                    var TopUp = new
                    {
                        Credentials = Constant.Credentials,
                        TransactionId = SelectedEntity.TransactionId
                    };
                    var result = await GenericService<UpiTransaction>.Post(ServiceEndPoint + "/CheckStatus", TopUp);
                    if (result != null)
                    {
                        if (result.Result != null)
                        {
                            // The server's entity replaces the bound one as a whole, so every
                            // field on the screen shows the returned transaction.
                            SelectedEntity = result.Result;
                            
                        }
                        else
                        {
                            // With no Result, only a non-empty server message is shown; otherwise
                            // the call ends silently.
                            if (result != null && !string.IsNullOrEmpty(result.Message))
                            {
                                ZendabexMessage.ShowInformation(result.Message, string.Empty);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteRefreshTransactionStatus()");
                    ZendabexMessage.ShowException(ex, string.Empty);
                }
            }
        }

        /// <summary>
        /// Fetches the limit list and uses only its first entry. Example: a first TransactionAmount
        /// of 5000 sets StrUpiAmount to the AmountNote label plus " 5000" and AmountLimit to
        /// 5000.0, and broadcasts 5000.0 under the "RechargeTradeBalance" token.
        /// </summary>
        public async void ExecuteTbCheckLimit()
        {
            using (UserDialogs.Instance.Loading())
            {
                try
                {
                    var TopUp = new
                    {
                        Credentials = Constant.Credentials,
                        CommandName = "UPITransactionLimit"
                    };
                    // GetEntityList returns a reply whose Result is a collection of limits.
                    var result = await GenericService<UPILimit>.GetEntityList(ServiceEndPoint + "/CheckLimit", TopUp);
                    if (result != null)
                    {
                        if (result.Result != null)
                        {
                            ObservableCollection<UPILimit> TbLimit = result.Result;
                            // An empty list makes this index throw, and the catch below logs and
                            // shows the exception.
                            StrUpiAmount = Label.AmountNote + " " + TbLimit[0].TransactionAmount.ToString();
                            AmountLimit = Convert.ToDouble(TbLimit[0].TransactionAmount.ToString());
                            // Only recipients registered for double messages with this token
                            // receive the limit.
                            Messenger.Default.Send<double>(AmountLimit, "RechargeTradeBalance");

                        }
                        else
                        {
                            if (result != null && !string.IsNullOrEmpty(result.Message))
                            {
                                ZendabexMessage.ShowInformation(result.Message, string.Empty);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - " + "ExecuteRefreshTransactionStatus()");
                    ZendabexMessage.ShowException(ex, string.Empty);
                }
            }
        }

        /// <summary>
        /// Text shown beside the amount field; only the limit query sets it.
        /// </summary>
        public string StrUpiAmount
        {
            get
            {
                return _strUpiAmount;
            }
            set
            {
                _strUpiAmount = value;
                RaisePropertyChanged(() => this.StrUpiAmount);
            }
        }

        #endregion

    }
}
