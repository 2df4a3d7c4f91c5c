/*
 * Drives sign-in. It checks connectivity, compares the installed version with the store version
 * and may route to an update prompt, then posts credentials and device details. It stores the
 * returned session in Constant and navigates through Messenger. ExecuteLoginCommand is the entry
 * point, and LoginDetails must run before menuServiceEndpoint because the service-list call sends
 * the Constant.Credentials that LoginDetails writes. The update prompt receives this instance, so
 * its CmdNotNow and CmdUpdateNow come back here.
 */
namespace jalleLio.ViewModel
{
    using System;
    using jalleLio.Domain.Entities;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;
    using GalaSoft.MvvmLight.Messaging;
    using Xamarin.Forms;
    using GalaSoft.MvvmLight.Command;
    using System.Threading.Tasks;
    using jalleLio.Common;
    using Zendabex.Logger;
    using jalleLio.Resources;
    using jalleLio.Helpers;
    using Xamarin.Forms.PlatformConfiguration;
    using Plugin.DeviceInfo;
    using Acr.UserDialogs;
    using Plugin.Connectivity;
    using jalleLio.Service;
    using System.Globalization;
    using Zendabex.Entity;
    using LabelResources = jalleLio.Resources.LabelResources;
    using MessageResources = jalleLio.Resources.MessageResources;
    using ErrorMessageResources = jalleLio.Resources.ErrorMessageResources;

    public class LoginViewModel : BaseViewModel<User>
    {
        private readonly string StrClassName = string.Empty;
        /// <summary>
        /// The store version is read once in the constructor as a double and compared numerically
        /// with the installed version in ExecuteLoginCommand.
        /// </summary>
        private readonly double appStoreVersionName;
        /// <summary>
        /// versionResult is the stored update flag, read once in the constructor. The other three
        /// fields are refilled on each login attempt and read later by LoginDetails, including when
        /// it runs from CmdNotNow.
        /// </summary>
        string deviceToken, versionResult, deviceType,versionName;
        public static string userID { get; set; }
        public static string sessionID { get; set; }
        /// <summary>
        /// Works as a gate: true means a login attempt may start.
        /// </summary>
        private bool _isBusy = true;
        private bool _isPasswordFocused, _isCriticalUpdate, _isMinorUpdate;
        private string _strUpdateMessage;

        public LoginViewModel()
        {
            StrClassName = GetType().Name;
            SelectedEntity = new User();
            // This is the user id saved by LoginDetails after a successful login, and it prefills
            // the user id field when it is not empty.
            string userName = DependencyService.Get<FileHelpers>().UNameGetSharedPref();
            versionResult = DependencyService.Get<FileHelpers>().GetVersionChecked();
            appStoreVersionName = DependencyService.Get<FileHelpers>().GetAppStoreVersionCodeName();
            var TxnValue =   DependencyService.Get<FileHelpers>().GetPineLabValue();
            if (TxnValue != null || TxnValue != "")
            {
                // Called without await, so the constructor goes on to wire the commands while the
                // pending-transaction dialog is still open.
                ExecutePineLabInvalidTransaction();
            }
            if (userName != string.Empty)
            {
                SelectedEntity.UserId = userName;
            }
            CmdNotNow = new Command(ExecuteCmdNotNow);
            CmdUpdateNow = new Command(ExecuteCmdUpdateNow);
            CmdLogin = new Command(ExecuteLoginCommand);
            CmdForgotPassword = new Command(ExecuteForgotPasswordCommand);
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        public bool IsPasswordFocused
        {
            get
            {
                return _isPasswordFocused;
            }
            set
            {
                _isPasswordFocused = value;
                RaisePropertyChanged("IsPasswordFocused");
            }
        }

        public bool IsCriticalUpdate
        {
            get { return _isCriticalUpdate; }
            set { _isCriticalUpdate = value; RaisePropertyChanged("IsCriticalUpdate"); }
        }

        public bool IsMinorUpdate
        {
            get { return _isMinorUpdate; }
            set { _isMinorUpdate = value; RaisePropertyChanged("IsMinorUpdate"); }
        }

        public string StrUpdateMessage
        {
            get { return _strUpdateMessage; }
            set { _strUpdateMessage = value; RaisePropertyChanged("StrUpdateMessage"); }
        }

        public Command CmdNotNow
        {
            get;
            set;
        }

        public Command CmdUpdateNow
        {
            get;
            set;
        }
        public Command CmdLogin
        {
            get;
            set;
        }

        public Command CmdRegister
        {
            get;
            set;
        }

        public Command CmdForgotPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Offers to resume a payment whose reference number and amount were stored on the device.
        /// Nothing is asked when the stored amount is null or empty. On "Yes" the transaction is
        /// posted for validation and the response is not read.
        /// </summary>
        public async void ExecutePineLabInvalidTransaction()
        {
            var txnRefNum = DependencyService.Get<FileHelpers>().GetTransactionRefNum();
            var amount = DependencyService.Get<FileHelpers>().GetTransacrionAmount();
            if (amount != null && amount != "")
            {
                bool task = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                {
                    Title = "Pending Transactions?",
                    Message = "You have a Pending Transaction,do you need to continue this transactions to add amount to your wallet?",
                    OkText = "Yes",
                    CancelText = "No",
                });
                if (task)
                {
                    // Amount is a string, so "00" is appended as text: a stored "150" is sent as
                    // "15000".
                    var newTransaction = new { TxnRef = txnRefNum, Amount = amount + "00", PaymentMode = "2300", TxnType = "SALE",StoreId = "<STORE_ID>"};                
                    await GenericService<PineLabTxn>.PostPinelabData(url: "https://www.plutuscloudserviceuat.in:8201/api/CloudBasedIntegration/V1/PerformTxnValidation", obj: newTransaction);
                }
            }
        }

        /// <summary>
        /// Bound to CmdLogin. The real work is queued with BeginInvokeOnMainThread, so this method
        /// reaches the delay without waiting for the login request. The outer catch only sees
        /// failures from showing the loader or from queuing.
        /// </summary>
        public async void ExecuteLoginCommand()
        {
            // The first tap closes the gate, and a second tap within the following second skips
            // the body entirely.
            if (IsBusy)
            {
                IsBusy = false;
                try
                {


                    UserDialogs.Instance.ShowLoading();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            try
                            {
                                var device = CrossDevice.Device;

                                deviceToken = DependencyService.Get<FileHelpers>().GetMobileDeviceToken();
                                deviceType = DependencyService.Get<FileHelpers>().GetDeviceType();
                                versionName = DependencyService.Get<FileHelpers>().GetAppVersionCodeName();

                                // Check if the deviceType is null or empty. If so, use the runtime platform (Android or iOS)
                                if (string.IsNullOrEmpty(deviceType))
                                {
                                    deviceType = Device.RuntimePlatform == Device.Android ? "Android" : "iOS";
                                }

                                // Invariant culture keeps "1.5" parsing as 1.5 on devices whose
                                // locale uses a decimal comma. A version name that is not a number
                                // throws FormatException, which the catch below reports after
                                // hiding the loader.
                                double deviceAppversionName = double.Parse(versionName, CultureInfo.InvariantCulture);

                                // For example, store 1.6 against installed 1.5 takes the update
                                // branch, while equal versions log in directly.
                                if (appStoreVersionName > deviceAppversionName)
                                {
                                    // An empty flag means the user has not yet gone to the store
                                    // from the update prompt. The update screen is shown with the
                                    // platform-specific message, and the loader is hidden before
                                    // navigating.
                                    if (string.IsNullOrEmpty(versionResult))
                                    {
                                        IsCriticalUpdate = true;
                                        IsMinorUpdate = false;
                                        if (deviceType == "Android")
                                        {
                                            StrUpdateMessage = LabelResources.Label.AndroidNewVersionAvailable;
                                        }
                                        else if (deviceType == "iOS")
                                        {
                                            StrUpdateMessage = LabelResources.Label.iOSNewVersionAvailable;
                                        }
                                        UserDialogs.Instance.HideLoading();
                                        // The payload carries this instance so the update screen
                                        // can use CmdUpdateNow, CmdNotNow and StrUpdateMessage.
                                        Messenger.Default.Send(new object[] { "UpdateNewVersion", this }, Constant.NavigationWithObject);
                                    }
                                    else if (versionResult.Equals("Checked"))
                                    {
                                        // The flag is only read in the constructor, so "Checked"
                                        // written by CmdUpdateNow takes effect for a newly built
                                        // LoginViewModel, not for this one.
                                        LoginDetails();
                                    }
                                }
                                else
                                {
                                    LoginDetails();
                                }

                            }
                            catch (Exception ex)
                            {
                                UserDialogs.Instance.HideLoading();
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - ExecuteLoginCommand()");
                                ZendabexMessage.ShowException(ex, "");
                            }
                        }
                        else
                        {
                            // No request is made while offline; the loader is hidden and the user
                            // is asked to check the connection.
                            UserDialogs.Instance.HideLoading();
                            ZendabexMessage.ShowInformation(ErrorMessageResources.ErrorMessage.PleaseCheckInternet, "");
                        }
                    });
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteLoginCommand()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
            // This runs on every call, including gated-out ones, so IsBusy becomes true again one
            // second after the most recent call, whether or not login has finished.
            await Task.Delay(1000);
            IsBusy = true;
        }

        public object App { get; private set; }

        private void ExecuteForgotPasswordCommand(object obj)
        {
            Messenger.Default.Send("ForgotPassword", Constant.NavigationModel);
        }

        /// <summary>
        /// Opens the platform store page, records "Checked" and hides the loader; it does not log
        /// in by itself.
        /// </summary>
        private void ExecuteCmdUpdateNow(object obj)
        {
            var currentOS = Device.RuntimePlatform == Device.Android ? "Android" : "iOS";
            if (currentOS == "Android")
            {
                Device.OpenUri(new System.Uri("https://play.google.com/store/apps/details?id=com.example.app&hl=en"));
                DependencyService.Get<FileHelpers>().PutVersionChecked("Checked");
                UserDialogs.Instance.HideLoading();
            }
            else if (currentOS == "iOS")
            {
                // Open the IOS App Store
                Device.OpenUri(new System.Uri("https://itunes.apple.com/us/app/example-app/id0000000000?ls=1&mt=8"));
                DependencyService.Get<FileHelpers>().PutVersionChecked("Checked");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Skips the update for now by going straight to LoginDetails with the fields captured by
        /// the earlier ExecuteLoginCommand run.
        /// </summary>
        private void ExecuteCmdNotNow(object obj)
        {
            LoginDetails();
        }


        /// <summary>
        /// Sends the credentials stored by LoginDetails and fetches the service list. When a result
        /// arrives, the list is kept in Constant.MenuServiceList and the app navigates. A null
        /// result leaves the user where they are with no message.
        /// </summary>
        public async Task menuServiceEndpoint()
        {
            var credentials = new { RequestCredentials = Constant.Credentials };
            try
            {
                var employeeResult = await GenericService<ServiceList>.GetEntityList("app_server/GetServiceList", credentials);
                if (employeeResult != null && employeeResult.Result != null)
                {
                    Constant.MenuServiceList = employeeResult.Result;

                    Constant.IsLogin = true;
                    var app = Application.Current;
                    // IsLogin was just set to true, so the choice rests only on Constant.IsOpen:
                    // true goes to "Payment Status" and false goes to "Master".
                    if (Constant.IsOpen)
                    {
                        Messenger.Default.Send("Payment Status", Constant.NavigationModel);
                    }
                    else if (Constant.IsLogin && !Constant.IsOpen)
                    {
                        Messenger.Default.Send("Master", Constant.NavigationModel);
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - menuServiceEndpoint()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Validates the entered user, then posts user id, password and device details to the login
        /// endpoint. On a result it fills the shared Constant values before loading the service
        /// list. Being async void, it cannot be awaited, and exceptions after its first await do
        /// not reach a caller's catch.
        /// </summary>
        public async void LoginDetails()
        {
            var device = CrossDevice.Device;
            if (SelectedEntity.ValidateProperties())
            {
                DeviceDetails deviceDetails = new DeviceDetails()
                {
                    AppVersion = versionName,
                    ImeiNo = device.DeviceId,
                    DeviceManufacturer = device.Manufacturer,
                    DeviceOSVersion = device.OperatingSystemVersion,
                    DeviceModel = device.Model,
                    DeviceType = Device.RuntimePlatform == Device.Android ? "Android" : "iOS",
                    DeviceToken = deviceToken
                };
                // The credentials are nested under User, next to DeviceDetails.
                var user = new { User = new { UserId = SelectedEntity.UserId, Password = SelectedEntity.Password }, DeviceDetails = deviceDetails };
                
                ZendabexObjectResult<User> zendabexObjectResult = await GenericService<User>.Post(url: "app_server/Login", obj: user);
                if (zendabexObjectResult != null && zendabexObjectResult.Result != null)
                {
                    // The same user id and session id, with the language fixed to "EN", go into
                    // four separate Constant members.
                    Constant.Credentials = new { UserId = zendabexObjectResult.Result.UserId, SessionId = zendabexObjectResult.Result.SessionID, Language = "EN" };

                    Constant.RequestCredentials = new { UserId = zendabexObjectResult.Result.UserId, SessionId = zendabexObjectResult.Result.SessionID, Language = "EN" };

                    Constant.CredentialsNew = new { UserId = zendabexObjectResult.Result.UserId, SessionId = zendabexObjectResult.Result.SessionID, Language = "EN" };

                    Constant.Credential = new { UserId = zendabexObjectResult.Result.UserId, SessionId = zendabexObjectResult.Result.SessionID, Language = "EN" };

                    Constant.UserName = zendabexObjectResult.Result.Name;
                    Constant.UserDetails = zendabexObjectResult.Result;
                    Constant.CustomerId = zendabexObjectResult.Result.SolrivikId;
                    // The constructor reads this saved user id back to prefill the field.
                    DependencyService.Get<FileHelpers>().UNamePutSharedPref(SelectedEntity.UserId);
                    // Awaited so the loader stays up until the service list has loaded and
                    // navigation has been sent.
                    await menuServiceEndpoint();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    if (zendabexObjectResult != null && !string.IsNullOrEmpty(zendabexObjectResult.Message))
                    {
                        ZendabexMessage.ShowInformation(zendabexObjectResult.Message, "");
                    }
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                // Failed validation sends nothing to the server.
                UserDialogs.Instance.Toast(MessageResources.Message.EnterValidCredentials, TimeSpan.MinValue);
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
