/*
 * Drives a bill payment screen for postpaid services: the constructor starts loading operators and
 * circles from the server, and the view binds to the properties and commands declared here. An
 * operator tap fills the operator fields and decides whether the circle and BCOA inputs are shown.
 * The recharge command checks the inputs, posts the payment, clears the form and asks for
 * navigation through the messenger. The tap and recharge handlers share the ISBusy flag, which
 * blocks re-entry until one second after the work ends. Constant.IndexOfBillPayTab decides whether
 * the postpaid-mobile rules (default STD code, ten-digit number, required circle) apply.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Service;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Binds the base view model's SelectedEntity as the BillPayment being filled in; every
    /// outgoing request also carries Constant.Credentials.
    /// </summary>
    public class BillPaymentsViewModel : BaseViewModel<BillPayment>
    {
        /// <summary>
        /// Key used to find this screen's entry in Constant.MenuServiceList; the matching entry's
        /// EndPoint becomes ServiceEndPoint.
        /// </summary>
        private static string ServiceName = Constant.BillPaymentServiceName;
        /// <summary>
        /// Static, so an endpoint resolved by one instance stays in place for later instances. If
        /// no menu entry matches, it keeps its earlier value, which at first is empty, and the
        /// payment then posts to "/Pay" alone.
        /// </summary>
        private static string ServiceEndPoint = string.Empty;

        /// <summary>
        /// Filled with the runtime type name in the constructor and used only in the text of logged
        /// exceptions.
        /// </summary>
        string StrClassName = string.Empty;
        /// <summary>
        /// Placeholder texts that are written back into OperatorName and CircleName when a
        /// successful payment resets the form.
        /// </summary>
        public string operatorTitle = Label.SelectOperator;
        public string circleTitle = Label.SelectCircle;

        /// <summary>
        /// Sent as SubService in the payment request; it stays 1 unless a caller changes it.
        /// </summary>
        public int serviceSubType = 1;
        /// <summary>
        /// Order matters: the two list loads are queued before SelectedEntity exists, so their
        /// requests build their parameters only when the queued work runs. The commands are wired
        /// last, after all state is set up.
        /// </summary>
        public BillPaymentsViewModel()
        {
            StrClassName = this.GetType().Name;
            IsCallBtnVisible = Constant.IsAgentLocator;
            // Matches the default IsCreditPayment of false, so Cash shows as the highlighted
            // choice until the user picks Credit.
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            // Both calls show the loading dialog and queue their requests on the main thread, so
            // they return before any data arrives.
            GetPostpaidOperatorsList();
            GetCircleList();
            DueDatePicker = DateTime.Today;
            OperatorLabel = string.Empty;
            // Starts the form with the customer name entry enabled; GetCustomerName later disables
            // it once the server supplies a name.
            SelectedEntity = new BillPayment
            {
                IsEnabledCustomerNameEntry = true
            };
            // The pattern match skips the lookup when MenuServiceList is null or not this
            // collection type. Any is checked before FirstOrDefault, so the EndPoint read never
            // runs on a null entry. If several entries share the name, the first one wins.
            if (Constant.MenuServiceList is ObservableCollection<ServiceList> serviceList)
            {
                if (serviceList.Any(i => i.ServiceName == ServiceName))
                {
                    ServiceEndPoint = serviceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            CmdCancelPopUp = new Command(ExecuteCancelPopUpMethod);
            CmdCashOrCredit = new Command(ExecuteCashOrCreditCommand);
            ItemTappedCommand = new Command(ExecuteItemTappedCommand);
            CmdRecharge = new Command(ExecuteRechargeMethod);
            CmdPopUpOperatorList = new Command(ExecutePopUpListMethod);
            OperatorName = Label.OperatorName;
            // Selects the postpaid-mobile tab. Every check in ExecuteRechargeMethod and
            // GetCustomerName that compares IndexOfBillPayTab with 0 depends on this value.
            Constant.IndexOfBillPayTab = 0;
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
        }

        #region Public Properties

        private bool isCallBtnVisible;
        /// <summary>
        /// Set from Constant.IsAgentLocator in the constructor; the view can use it to show or hide
        /// the call button.
        /// </summary>
        public bool IsCallBtnVisible
        {
            get { return isCallBtnVisible; }
            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged(nameof(IsCallBtnVisible));
            }
        }
        /// <summary>
        /// Holds the raw parameter of the last cash/credit command, such as "Credit". The request
        /// itself uses IsCreditPayment, not this string.
        /// </summary>
        public string PayType { get; set; }

        private DateTime dueDatePicker;
        /// <summary>
        /// The setter raises no change notification, so a view bound to this property reads its
        /// value only when it first binds.
        /// </summary>
        public DateTime DueDatePicker
        {
            get => dueDatePicker;
            set
            {
                dueDatePicker = value;
            }
        }

        private bool isCreditPayment;
        /// <summary>
        /// Any write updates both label colours, so the two labels always show opposite highlight
        /// states.
        /// </summary>
        public bool IsCreditPayment
        {
            get => isCreditPayment;
            set
            {
                isCreditPayment = value;
                // Example: setting true makes Credit "#00A0E3" and Cash "#cdd7db"; setting false
                // swaps them back.
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged(nameof(IsCreditPayment));
            }
        }

        private string bCOAError;
        /// <summary>
        /// The validation message for the BCOA number. ExecuteRechargeMethod sets it only when
        /// BCOAVisibile is true and BcoaNo is empty.
        /// </summary>
        public string BCOAError
        {
            get => bCOAError;
            set
            {
                bCOAError = value;
                RaisePropertyChanged(nameof(BCOAError));
            }
        }


        private string labelCashColor;
        public string LabelCashColor
        {
            get => labelCashColor;
            set
            {
                labelCashColor = value;
                RaisePropertyChanged(nameof(LabelCashColor));
            }
        }

        private string labelCreditColor;
        public string LabelCreditColor
        {
            get => labelCreditColor;
            set
            {
                labelCreditColor = value;
                RaisePropertyChanged(nameof(LabelCreditColor));
            }
        }

        private string operatorLabel;
        public string OperatorLabel
        {
            get => operatorLabel;
            set
            {
                operatorLabel = value;
                RaisePropertyChanged(nameof(OperatorLabel));
            }
        }

        List<string> _lstCashCredit = new List<string>();
        /// <summary>
        /// The setter raises no change notification, so a newly assigned list is not pushed to
        /// bindings.
        /// </summary>
        public List<string> LstCashCredit
        {
            get => _lstCashCredit;
            set
            {
                _lstCashCredit = value;
            }
        }

        /// <summary>
        /// The lst operator
        /// </summary>
        ObservableCollection<Operator> _lstOperator = new ObservableCollection<Operator>();

        /// <summary>
        /// Gets or sets the lst operator.
        /// </summary>
        /// <value>
        /// The lst operator.
        /// </value>
        public ObservableCollection<Operator> LstOperator
        {
            get { return _lstOperator; }
            set
            {
                _lstOperator = value;
                RaisePropertyChanged(nameof(LstOperator));
            }
        }

        /// <summary>
        /// The lst circle
        /// </summary>
        ObservableCollection<Circle> _lstCircle = new ObservableCollection<Circle>();

        /// <summary>
        /// Gets or sets the lst circle.
        /// </summary>
        /// <value>
        /// The lst circle.
        /// </value>
        public ObservableCollection<Circle> LstCircle
        {
            get { return _lstCircle; }
            set
            {
                _lstCircle = value;
                RaisePropertyChanged(nameof(LstCircle));
            }
        }

        private bool _isBCOAVisibile;
        /// <summary>
        /// Turned on only when the tapped operator matches the special name string checked in
        /// ExecuteItemTappedCommand. While it is true, a BCOA number is required to submit.
        /// </summary>
        public bool BCOAVisibile
        {
            get { return _isBCOAVisibile; }
            set
            {
                _isBCOAVisibile = value;
                RaisePropertyChanged(nameof(BCOAVisibile));
            }
        }

        private bool _circleVisible;
        public bool CircleVisible
        {
            get { return _circleVisible; }
            set
            {
                _circleVisible = value;
                RaisePropertyChanged(nameof(CircleVisible));
            }
        }

        private string mobileNo;
        public string MobileNo
        {
            get => mobileNo;
            set
            {
                mobileNo = value;
                RaisePropertyChanged(nameof(MobileNo));
            }
        }
        private string postpaidNumber;
        /// <summary>
        /// Raw text for the postpaid number; on tab 0 it is copied into
        /// SelectedEntity.CustomerMobileNo before a lookup or a payment.
        /// </summary>
        public string PostpaidNumber
        {
            get => postpaidNumber;
            set
            {
                postpaidNumber = value;
                RaisePropertyChanged(nameof(PostpaidNumber));
            }
        }

        private bool isCirclePickerEnabled;
        /// <summary>
        /// Becomes true once any operator is selected through the SelectedOperator setter. Clearing
        /// the operator does not set it back to false.
        /// </summary>
        public bool IsCirclePickerEnabled
        {
            get => isCirclePickerEnabled;
            set
            {
                isCirclePickerEnabled = value;
                RaisePropertyChanged(nameof(IsCirclePickerEnabled));
            }
        }

        private bool _isBusy = true;
        /// <summary>
        /// Despite the name, true means idle and ready: the handlers run only while it is true, set
        /// it false for the duration of their work, and set it true again after a one-second pause.
        /// It starts as true so the first tap is accepted.
        /// </summary>
        public bool ISBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(ISBusy));
            }
        }
        #endregion

        #region " Commands "

        Command _itemTappedCommand;
        /// <summary>
        /// Receives the tapped operator's name as its parameter, not an Operator object.
        /// </summary>
        public Command ItemTappedCommand
        {
            get => _itemTappedCommand;
            set
            {
                _itemTappedCommand = value;
            }
        }

        private Command cmdMakeACall;
        public Command CmdMakeACall
        {
            get => cmdMakeACall;
            set
            {

                cmdMakeACall = value;
                RaisePropertyChanged(nameof(CmdMakeACall));
            }
        }

        Command _cmdRecharge;
        /// <summary>
        /// Gets or sets the command recharge.
        /// </summary>
        /// <value>
        /// The command recharge.
        /// </value>
        public Command CmdRecharge { get => _cmdRecharge; set => _cmdRecharge = value; }


        private Command cmdCancelPopUp;
        public Command CmdCancelPopUp
        {
            get => cmdCancelPopUp;
            set
            {
                cmdCancelPopUp = value;
            }
        }
        private Command cmdCashOrCredit;
        public Command CmdCashOrCredit
        {
            get => cmdCashOrCredit;
            set
            {
                cmdCashOrCredit = value;
            }
        }


        private Command cmdPopUpOperatorList;
        public Command CmdPopUpOperatorList
        {
            get => cmdPopUpOperatorList;
            set
            {
                cmdPopUpOperatorList = value;
                RaisePropertyChanged(nameof(CmdPopUpOperatorList));
            }
        }

        #endregion

        #region Public Properties

        private Operator _selectedOperator;
        /// <summary>
        /// The setter has side effects beyond storing the value, so assigning null (as the payment
        /// reset does) skips them and only raises the change notification.
        /// </summary>
        public Operator SelectedOperator
        {
            get
            {
                return _selectedOperator;
            }
            set
            {
                _selectedOperator = value;
                if (SelectedOperator != null)
                {
                    OperatorName = SelectedOperator.OperatorName;
                    // Closes the top popup, which is the operator list when the selection comes
                    // from a tap. The returned task is not awaited, so the setter finishes before
                    // the popup is gone.
                    Application.Current.MainPage.Navigation.PopPopupAsync();
                    IsCirclePickerEnabled = true;
                }
                RaisePropertyChanged(nameof(SelectedOperator));
            }
        }

        private string operatorErrorMessage;
        public string OperatorErrorMessage
        {
            get
            {
                return operatorErrorMessage;
            }
            set
            {
                operatorErrorMessage = value;
                RaisePropertyChanged(nameof(OperatorErrorMessage));
            }
        }

        private string _operatorName;
        public string OperatorName
        {
            get { return _operatorName; }
            set
            {
                _operatorName = value;
                RaisePropertyChanged(nameof(OperatorName));
            }
        }
        private string _icon;
        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                RaisePropertyChanged(nameof(Icon));
            }
        }
        private string circleErrorMessage;
        public string CircleErrorMessage
        {
            get
            {
                return circleErrorMessage;
            }
            set
            {
                circleErrorMessage = value;
                RaisePropertyChanged(nameof(CircleErrorMessage));
            }
        }
        /// <summary>
        /// Public field backing CircleName, starting at the "select circle" placeholder that
        /// circleTitle also holds.
        /// </summary>
        public string circleName = Label.SelectCircle;
        public string CircleName
        {
            get => circleName;
            set
            {
                circleName = value;
                RaisePropertyChanged(nameof(CircleName));
            }
        }
        private string landlineError;
        public string LandlineError
        {
            get => landlineError;
            set
            {
                landlineError = value;
                RaisePropertyChanged(nameof(LandlineError));
            }
        }

        private string circleLabel;
        public string CircleLabel
        {
            get => circleLabel;
            set
            {
                circleLabel = value;
                RaisePropertyChanged(nameof(CircleLabel));
            }
        }
        private string mobileNumberError;
        public string MobileNumberError
        {
            get => mobileNumberError;
            set
            {
                mobileNumberError = value;
                RaisePropertyChanged(nameof(MobileNumberError));
            }
        }



        private Circle selectedCircle;
        /// <summary>
        /// A non-null circle switches CircleLabel to the circle caption. Setting null leaves
        /// CircleLabel alone, so the payment reset clears it separately.
        /// </summary>
        public Circle SelectedCircle
        {
            get
            {
                return selectedCircle;
            }
            set
            {
                selectedCircle = value;
                if (SelectedCircle != null)
                {
                    CircleLabel = Label.Circle;
                }
                RaisePropertyChanged(nameof(SelectedCircle));
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Shows only an informational message built from Message.AgentRequest; no call is placed
        /// here. The finally block hides any loading dialog whether or not the message succeeds.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, Label.Bill_Payments), Message.StrMessage, "Ok", null);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(ex);
            }
            finally
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Shares the ISBusy gate with ExecuteRechargeMethod, so a tap during a payment, or within
        /// a second after one, is ignored.
        /// </summary>
        public async void ExecuteItemTappedCommand(object selectedOperator)
        {
            if (ISBusy)
            {
                ISBusy = false;
                try
                {
                    // Looks up the operator by display name; if two operators share a name, the
                    // first in LstOperator is used. Assigning SelectedOperator here triggers its
                    // setter, which closes the popup and enables the circle picker.
                    SelectedOperator = LstOperator.FirstOrDefault(o => o.OperatorName == selectedOperator.ToString());
                    if (selectedOperator != null)
                    {
                        OperatorLabel = Label.OperatorName;
                        OperatorName = selectedOperator.ToString();
                        // Copies the code into the entity, so entity validation sees an operator
                        // even though the request takes OperatorCode from SelectedOperator.
                        SelectedEntity.OperatorCode = SelectedOperator.OperatorCode;

                        // The comparison is exact and case-sensitive; only this operator name
                        // reveals the BCOA and circle inputs and reloads the circle list for the
                        // current mobile number.
                        if (OperatorName.Equals("BSNL POSTPAID"))
                        {
                            BCOAVisibile = true;
                            CircleVisible = true;
                            GetCircleList();
                        }
                        else
                        {
                            // Hiding BCOA also removes it from the payment checks, because the
                            // BCOA rule only applies while BCOAVisibile is true.
                            BCOAVisibile = false;
                            CircleVisible = false;
                        }
                        // The operator popup is closed by the SelectedOperator setter above.
                    }
                    else
                    {
                        OperatorLabel = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteItemTappedCommand()");
                    ZendabexMessage.ShowException(ex);
                }
                // Keeps the gate closed for one more second after the work ends, so a quick second
                // tap on the same item is dropped.
                await Task.Delay(1000);
                ISBusy = true;
            }
        }
        void ExecuteCashOrCreditCommand(object obj)
        {
            PayType = obj.ToString();
            // Any parameter other than the exact string "Credit" counts as cash; for example,
            // "credit" in lower case selects cash.
            IsCreditPayment = obj.ToString() == "Credit" ? true : false;
        }
        /// <summary>
        /// Closes whatever popup is on top without changing the selection.
        /// </summary>
        public void ExecuteCancelPopUpMethod()
        {
            Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// The method checks the inputs and sets each error property, then submits only when all
        /// gates pass. A successful submit clears the form and hands the returned History to
        /// navigation.
        /// </summary>
        public async void ExecuteRechargeMethod()
        {
            if (ISBusy)
            {
                ISBusy = false;
                try
                {
                    OperatorErrorMessage = string.Empty;
                    CircleErrorMessage = string.Empty;
                    BCOAError = string.Empty;
                    // On tab 0 an empty STD code is replaced with "0000" before validation, so the
                    // entity's STD rules pass for mobile numbers.
                    if (string.IsNullOrEmpty(SelectedEntity.StdCode) && Constant.IndexOfBillPayTab == 0)
                    {
                        SelectedEntity.StdCode = "0000";
                    }
                    // On tab 0 a typed postpaid number always replaces whatever mobile number the
                    // entity already holds.
                    if (!string.IsNullOrEmpty(PostpaidNumber) && Constant.IndexOfBillPayTab == 0)
                    {
                        SelectedEntity.CustomerMobileNo = PostpaidNumber;
                    }
                    // Example on tab 0: "98765" has 5 characters and gets the ten-digit error,
                    // while "9876543210" clears it. On other tabs only the empty case is reported.
                    if (string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo))
                    {
                        MobileNumberError = ErrorMessage.MobileNoRequired;
                    }
                    else if (SelectedEntity.CustomerMobileNo.Length != 10 && Constant.IndexOfBillPayTab == 0)
                    {
                        MobileNumberError = ErrorMessage.MobileRequiresTenDigits;
                    }
                    else if (SelectedEntity.CustomerMobileNo.Length == 10 && Constant.IndexOfBillPayTab == 0)
                    {
                        MobileNumberError = string.Empty;
                    }
                    // A circle is required on tab 0 whether or not the circle picker is visible.
                    if (Constant.IndexOfBillPayTab == 0 && SelectedCircle == null)
                    {
                        CircleErrorMessage = ErrorMessage.CircleRequired;
                    }

                    if (BCOAVisibile && string.IsNullOrEmpty(SelectedEntity.BcoaNo))
                    {
                        BCOAError = ErrorMessage.BCOARequired;
                    }

                    // Reset at the top of the method and set again here, so a message left over
                    // from an earlier attempt never blocks this one.
                    OperatorErrorMessage = SelectedOperator == null ? ErrorMessage.OperatorNameRequired : string.Empty;

                    // Submission needs the entity's own property validation plus empty operator,
                    // circle and BCOA messages; if any of these fails, the user only sees the
                    // generic fill-all-fields message.
                    if (SelectedEntity.ValidateProperties() && string.IsNullOrEmpty(OperatorErrorMessage) && string.IsNullOrEmpty(CircleErrorMessage) && string.IsNullOrEmpty(BCOAError))
                    {
                        MobileNumberError = string.Empty;

                        UserDialogs.Instance.ShowLoading();
                        if (SelectedOperator != null)
                        {
                            // A missing customer id is sent as 0.
                            if (!SelectedEntity.CustomerId.HasValue)
                            {
                                SelectedEntity.CustomerId = 0;
                            }
                            // The request body sends the circle's name in CircleCode and maps
                            // payment type to 1 for credit and 0 for cash; ServiceType is fixed at
                            // 1.
                            var postModel = new
                            {
                                CustomerNumber = SelectedEntity.CustomerMobileNo,
                                CustomerName = SelectedEntity.CustomerName,
                                CustomerId = SelectedEntity.CustomerId,
                                OperatorCode = SelectedOperator.OperatorCode,
                                BillerId = SelectedEntity.BcoaNo,
                                CircleCode = SelectedCircle != null ? SelectedCircle.CircleName : string.Empty,
                                StdCode = SelectedEntity.StdCode,
                                RechargeAmount = SelectedEntity.TransactionAmount,
                                ServiceType = 1,
                                SubService = serviceSubType,
                                PaymentType = IsCreditPayment ? 1 : 0
                            };
                            // Every request in this class wraps its parameters this way, with the
                            // shared credentials next to the search values.
                            var postField = new
                            {
                                CredentialValues = Constant.Credentials,
                                SearchValues = postModel

                            };
                            // Posts to the resolved endpoint followed by "/Pay"; for example, an
                            // endpoint "svc/bill" gives "svc/bill/Pay".
                            ZendabexObjectResult<History> result = await GenericService<History>.Post(ServiceEndPoint + "/Pay", postField);
                            // A non-null Result counts as success; a null Result with a message
                            // shows that message, and a null result with no message shows nothing.
                            if (result != null && result.Result != null)
                            {
                                // Clears every input and restores the placeholder titles so the
                                // next payment starts from an empty form.
                                SelectedEntity.CustomerMobileNo = string.Empty;
                                PostpaidNumber = string.Empty;
                                MobileNo = string.Empty;
                                SelectedEntity.CustomerName = string.Empty;
                                SelectedEntity.BcoaNo = string.Empty;
                                SelectedEntity.StdCode = string.Empty;
                                OperatorName = operatorTitle;
                                OperatorLabel = string.Empty;
                                CircleLabel = string.Empty;
                                CircleName = circleTitle;
                                SelectedCircle = null;
                                SelectedOperator = null;
                                this.SelectedEntity.TransactionAmount = string.Empty;
                                if (result != null && result.Result != null)
                                {
                                    object[] paramsArraies = new object[] { "Payment Status", result.Result };
                                    // Asks a recipient registered for the NavigationWithObject
                                    // token to open the payment status view with the returned
                                    // History.
                                    Messenger.Default.Send(paramsArraies, Constant.NavigationWithObject);
                                }


                            }
                            else if (result != null && !string.IsNullOrEmpty(result.Message))
                            {
                                ZendabexMessage.ShowInformation(result.Message);
                            }
                        }
                        else
                        {
                            // Reached only if the operator is cleared between the checks above and
                            // this point.
                            OperatorErrorMessage = ErrorMessage.OperatorNameRequired;
                        }

                        // If an exception is thrown before this line, the loading dialog is not
                        // hidden here; the catch block hides it instead.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // Shown for any failed check, alongside the field-specific messages
                        // already set.
                        ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields);
                    }
                }
                catch (Exception ex)
                {
                    // Hides the loading dialog that may have been shown before the exception,
                    // since the normal hide call above is skipped.
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteRechargeMethod()");
                    ZendabexMessage.ShowException(ex);
                }
                // The delay and reset sit inside the ISBusy check, so a tap that was ignored
                // leaves the gate closed while the first payment is still running.
                await Task.Delay(1000);
                ISBusy = true;
            }
        }
        /// <summary>
        /// Loads circles for the current mobile number. The request runs later on the main thread,
        /// so the method returns at once; callers cannot await the new list.
        /// </summary>
        public void GetCircleList()
        {
            UserDialogs.Instance.ShowLoading();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Reads SelectedEntity when the queued work runs, not when the method is
                    // called, so a mobile number set in the meantime is sent.
                    var serviceparam = new
                    {
                        TypeOfService = ServiceType.BillPayments,
                        MobileNumber = SelectedEntity.CustomerMobileNo
                    };
                    var postField = new
                    {
                        CredentialValues = Constant.Credentials,
                        SearchValues = serviceparam
                    };
                    ZendabexObjectResult<ObservableCollection<Circle>> result = await GenericService<Circle>.GetEntityList("app_server/GetCircle", postField);
                    if (result != null && result.Result != null)
                    {
                        // Replaces the collection instead of filling it, so the property change
                        // notifies bindings. A null result leaves the old list in place.
                        LstCircle = new ObservableCollection<Circle>(result.Result);
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCircleList()");
                    ZendabexMessage.ShowException(ex);
                }
                // Runs after both the success and the failure paths, so the loading dialog shown
                // at the start is closed.
                UserDialogs.Instance.HideLoading();
            });
        }

        /// <summary>
        /// Looks up the customer by mobile number. A found name fills the form, locks the name
        /// entry and opens the operator popup, so the next step follows on its own.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                if (!string.IsNullOrEmpty(PostpaidNumber) && Constant.IndexOfBillPayTab == 0)
                {
                    SelectedEntity.CustomerMobileNo = PostpaidNumber;
                }

                var serviceparam = new
                {
                    MobileNumber = SelectedEntity.CustomerMobileNo
                };
                var postField = new
                {
                    CredentialValues = Constant.Credentials,
                    SearchValues = serviceparam
                };
                // The loading dialog opens only after the parameters are built, just before the
                // request.
                UserDialogs.Instance.ShowLoading();
                ZendabexObjectResult<Customer> result = await GenericService<Customer>.Post("app_server/GetCustomer", postField);

                if (result != null && result.Result != null)
                {
                    SelectedEntity.CustomerName = result.Result.CustomerName;
                    // A result with an empty name leaves the name entry as it was and clears the
                    // name. It does not open the operator popup.
                    if (!string.IsNullOrEmpty(result.Result.CustomerName))
                    {
                        if (SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }
                        // Sends this view model as the payload, so the popup can bind to the same
                        // LstOperator and commands.
                        object[] paramsArraies = new object[] { "Operator pop up", this };
                        Messenger.Default.Send(paramsArraies, Constant.NavigationWithObject);
                    }
                    else
                    {
                        SelectedEntity.CustomerName = string.Empty;
                    }
                }
                else
                {
                    // When no customer is found, this sends the name label under the Bill_Payments
                    // token and re-enables manual name entry.
                    Messenger.Default.Send(Label.Customer_Name, Label.Bill_Payments);
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                    SelectedEntity.CustomerName = string.Empty;
                }

                // Runs on both found and not-found paths; the catch block hides the dialog for the
                // failure path.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex);
            }
        }
        /// <summary>
        /// Asks the navigation recipient to open the operator popup, bound to this same view model.
        /// </summary>
        public void ExecutePopUpListMethod()
        {
            object[] paramsArraies = new object[] { "Operator pop up", this };
            Messenger.Default.Send(paramsArraies, Constant.NavigationWithObject);
        }
        /// <summary>
        /// Loads postpaid mobile operators into LstOperator. The connectivity check runs first, so
        /// when offline no loading dialog is shown and only a message appears.
        /// </summary>
        public void GetPostpaidOperatorsList()
        {
            try
            {
                var serviceparam = new
                {
                    TypeOfService = (int)ServiceType.MobilePostpaid,
                    SubService = (int)SubTypeOfService.PostpaidMobile
                };
                if (CrossConnectivity.Current.IsConnected)
                {
                    UserDialogs.Instance.ShowLoading();
                    // Queues the request on the main thread, so this method returns before
                    // LstOperator changes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var postField = new
                            {
                                CredentialValues = Constant.Credentials,
                                SearchValues = serviceparam
                            };
                            ZendabexObjectResult<ObservableCollection<Operator>> result = await GenericService<Operator>.GetEntityList("app_server/Operators", postField);
                            if (result != null && result.Result != null)
                            {
                                LstOperator = new ObservableCollection<Operator>(result.Result);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure path hides the dialog here and again after the catch, so
                            // the dialog is closed in both paths.
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetPostpaidOperatorsList()");
                            ZendabexMessage.ShowException(ex);
                        }
                        UserDialogs.Instance.HideLoading();
                    });
                }
                else
                {
                    ZendabexMessage.ShowInformation(ErrorMessage.PleaseCheckInternet);
                }
            }
            catch (Exception ex)
            {
                // Catches failures that occur before the request is queued, such as in the
                // connectivity check; errors in the queued work are handled by the inner catch.
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetPostpaidOperatorsList()");
                ZendabexMessage.ShowException(ex);
            }
        }


        /// <summary>
        /// Loads landline operators in the same way, using the same service type as postpaid mobile
        /// with the landline sub-service. There is no connectivity check, and the result replaces
        /// LstOperator in the same way.
        /// </summary>
        public void GetLandlineOperatorsList()
        {

            int TypeOfService = (int)ServiceType.MobilePostpaid;
            int TypeofSubService = (int)SubTypeOfService.PostpaidLandline;

            UserDialogs.Instance.ShowLoading();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var serviceparam = new
                    {
                        TypeOfService = TypeOfService,
                        SubService = TypeofSubService
                    };
                    var postField = new
                    {
                        CredentialValues = Constant.Credentials,
                        SearchValues = serviceparam
                    };
                    ZendabexObjectResult<ObservableCollection<Operator>> result = await GenericService<Operator>.GetEntityList("app_server/Operators", postField);
                    if (result != null && result.Result != null)
                    {
                        // Replaces any operator list loaded before, so the popup shows only
                        // landline operators after this call completes.
                        LstOperator = new ObservableCollection<Operator>(result.Result);
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetLandlineOperatorsList()");
                    ZendabexMessage.ShowException(ex);
                }
                UserDialogs.Instance.HideLoading();
            });
        }
        #endregion
    }
}
