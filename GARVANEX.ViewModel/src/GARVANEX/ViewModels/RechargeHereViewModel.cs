/*
 * Runs a payment form: it loads operator and circle lists from the server, lets the user pick an
 * operator in a popup, then a circle, a plan and cash or credit payment, and finally validates the
 * entity and posts a payment request. Screens open through MvvmLight messages sent with
 * Constant.NavigationWithObject as the token, each carrying a page key and either this view model
 * or the payment result; popups and pages close directly through
 * Application.Current.MainPage.Navigation. Choosing an operator enables the circle picker, and
 * plans are fetched only once both an operator and a circle are set. The static
 * Constant.IndexOfRechargeTab, reset to 0 by the constructor, decides whether a customer id is
 * required, and ISBusy gates the recharge command. Each server call catches its own exceptions and
 * reports them through ZendabexLogger and ZendabexMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Service;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Entity.Validator;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using jalleLio.Resources.ErrorMessageResources;
using Rg.Plugins.Popup.Extensions;
using System.Collections.ObjectModel;

namespace GARVANEX.ViewModels
{
    public class RechargeHereViewModel : BaseViewModel<jalleLio.Domain.Entities.Recharge>
    {
        /// <summary>
        /// Set once in the constructor to the runtime type name and used only to label logged
        /// exceptions.
        /// </summary>
        private readonly string StrClassName = string.Empty;
        /// <summary>
        /// Sent as ServiceSubType with the operator, plan and payment requests, so changing it
        /// changes what the server is asked for in all three.
        /// </summary>
        public int serviceSubType = 1;
        public string lableplans = jalleLio.Resources.LabelResources.Label.Plans;
        /// <summary>
        /// circleTitle and operatorTitle are the placeholder texts that a successful payment writes
        /// back into CircleName and OperatorName.
        /// </summary>
        public string circleTitle = jalleLio.Resources.LabelResources.Label.SelectCircle;
        public string operatorTitle = jalleLio.Resources.LabelResources.Label.SelectOperator;
        private bool isCallBtnVisible;

        #region Variables

        private string operatorErrorMessage;
        private string circleErrorMessage;
        private string _rCusIdErrorMessage;

        /// <summary>
        /// Static, so every instance of this view model sees and changes the same flag; it is set
        /// when the operator popup opens and cleared by an operator tap or by cancel.
        /// </summary>
        public static bool IsOpenedPopup { get; set; }
        private Command cashTapped;
        private Command cmdCashOrCredit;
        private Command _cmdRecharge;
        private Command cmdCancelPopUp;
        private Command cmdPopUpOperatorList;
        private Command _cmdCancel;
        private Command _itemTappedCommand;
        private Command cmdMakeACall;
        private Command _cmdViewPlans;
        private Command _cmdShareHistory;
        private bool isDthCustomerIdVisible;
        private string operatorLabel;
        private string circleLabel;
        private bool isMobileFocused;
        private bool isCirclePickerEnabled;
        private bool isOperatorEnabled;
        private bool _isCreditPayment;
        private string labelCashColor;
        private string labelCreditColor;
        private string titleplans;
        /// <summary>
        /// Starts true so the first recharge tap passes the gate in ExecuteRechargeMethod.
        /// </summary>
        private bool _isBusy = true;
        public string circleName = jalleLio.Resources.LabelResources.Label.SelectCircle;
        public string operatorName = string.Empty;
        private string animationSuccessOrFail;
        #endregion

        #region Properties

        public bool IsCallBtnVisible
        {
            get { return isCallBtnVisible; }
            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged(nameof(IsCallBtnVisible));
            }
        }
        public string PayType { get; set; }
        /// <summary>
        /// Key looked up in Constant.MenuServiceList to find the endpoint that plans and payments
        /// are sent to.
        /// </summary>
        private static string ServiceName = jalleLio.Common.Constant.RechargeServiceName;
        /// <summary>
        /// Static and only written when a matching service is found, so an instance that finds no
        /// match keeps the endpoint an earlier instance stored.
        /// </summary>
        private static string ServiceEndPoint = string.Empty;
        public string OperatorErrorMessage
        {
            get { return operatorErrorMessage; }
            set
            {
                operatorErrorMessage = value;
                RaisePropertyChanged(nameof(OperatorErrorMessage));
            }
        }
        public bool ISBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(ISBusy));
            }
        }
        public string CircleErrorMessage
        {
            get { return circleErrorMessage; }
            set
            {
                circleErrorMessage = value;
                RaisePropertyChanged(nameof(CircleErrorMessage));
            }
        }
        public string RCusIdErrorMessage
        {
            get { return _rCusIdErrorMessage; }
            set
            {
                _rCusIdErrorMessage = value;
                RaisePropertyChanged(nameof(RCusIdErrorMessage));
            }
        }
        public string CircleName
        {
            get
            {
                return circleName;
            }
            set
            {
                circleName = value;
                RaisePropertyChanged(nameof(CircleName));
            }
        }
        public string OperatorName
        {
            get
            {
                return operatorName;
            }
            set
            {
                operatorName = value;
                RaisePropertyChanged(nameof(OperatorName));
            }
        }
        public Command CashTapped
        {
            get => cashTapped;
            set => cashTapped = value;
        }

        public Command CmdCashOrCredit
        {
            get
            {
                return cmdCashOrCredit;
            }
            set
            {
                cmdCashOrCredit = value;
                RaisePropertyChanged(nameof(CmdCashOrCredit));
            }
        }
        public Command CmdRecharge
        {
            get => _cmdRecharge;
            set => _cmdRecharge = value;
        }
        public Command CmdCancelPopUp
        {
            get => cmdCancelPopUp;
            set => cmdCancelPopUp = value;
        }
        public Command CmdPopUpOperatorList
        {
            get
            {
                return cmdPopUpOperatorList;
            }
            set
            {
                cmdPopUpOperatorList = value;
                RaisePropertyChanged(nameof(CmdPopUpOperatorList));
            }
        }
        public Command CmdCancel
        {
            get => _cmdCancel;
            set => _cmdCancel = value;
        }
        public Command ItemTappedCommand
        {
            get => _itemTappedCommand;
            set => _itemTappedCommand = value;
        }
        public Command CmdMakeACall
        {
            get
            {
                return cmdMakeACall;
            }
            set
            {
                cmdMakeACall = value;
                RaisePropertyChanged(nameof(CmdMakeACall));
            }
        }
        public Command CmdViewPlans
        {
            get => _cmdViewPlans;
            set => _cmdViewPlans = value;
        }
        public Command CmdShareHistory
        {
            get => _cmdShareHistory;
            set => _cmdShareHistory = value;
        }
        public bool IsDthCustomerIdVisible
        {
            get
            {
                return isDthCustomerIdVisible;
            }
            set
            {
                isDthCustomerIdVisible = value;
                RaisePropertyChanged(nameof(IsDthCustomerIdVisible));
            }
        }
        public string OperatorLabel
        {
            get
            {
                return operatorLabel;
            }
            set
            {
                operatorLabel = value;
                RaisePropertyChanged(nameof(OperatorLabel));
            }
        }
        public string CircleLabel
        {
            get
            {
                return circleLabel;
            }
            set
            {
                circleLabel = value;
                RaisePropertyChanged(nameof(CircleLabel));
            }
        }
        public bool IsMobileFocused
        {
            get
            {
                return isMobileFocused;
            }
            set
            {
                isMobileFocused = value;
                RaisePropertyChanged(nameof(IsMobileFocused));
            }
        }
        public bool IsCirclePickerEnabled
        {
            get
            {
                return isCirclePickerEnabled;
            }
            set
            {
                isCirclePickerEnabled = value;
                RaisePropertyChanged(nameof(IsCirclePickerEnabled));
            }
        }

        public bool IsOperatorEnabled
        {
            get { return isOperatorEnabled; }
            set
            {
                isOperatorEnabled = value;
                RaisePropertyChanged(nameof(IsOperatorEnabled));
            }
        }

        public bool IsCreditPayment
        {
            get => _isCreditPayment;
            set
            {
                _isCreditPayment = value;
                // Both colours are set before IsCreditPayment raises its own change, so the two
                // labels always hold opposite values: credit true gives the credit label the first
                // colour and the cash label the second.
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged(nameof(IsCreditPayment));
            }
        }

        public string LabelCashColor
        {
            get
            {
                return labelCashColor;
            }
            set
            {
                labelCashColor = value;
                RaisePropertyChanged("LabelCashColor");
            }
        }

        public string LabelCreditColor
        {
            get
            {
                return labelCreditColor;
            }
            set
            {
                labelCreditColor = value;
                RaisePropertyChanged("LabelCreditColor");
            }
        }

        public string TitlePlans
        {
            get
            {
                return titleplans;
            }
            set
            {
                titleplans = value;
                RaisePropertyChanged(nameof(TitlePlans));
            }
        }            

        public string AnimationSuccessOrFail
        {
            get
            {
                return animationSuccessOrFail;
            }
            set
            {
                animationSuccessOrFail = value;
                RaisePropertyChanged(nameof(AnimationSuccessOrFail));
            }
        }

        private ObservableCollection<Operator> _lstOperator = new ObservableCollection<Operator>();
        public ObservableCollection<Operator> LstOperator
        {
            get
            {
                return _lstOperator;
            }
            set
            {
                _lstOperator = value;
                RaisePropertyChanged("LstOperator");
            }
        }

        private ObservableCollection<Circle> _lstCircle = new ObservableCollection<Circle>();
        public ObservableCollection<Circle> LstCircle
        {
            get
            {
                return _lstCircle;
            }
            set
            {
                _lstCircle = value;
                RaisePropertyChanged("LstCircle");
            }
        }

        private Operator _selectedOperator;
        public Operator SelectedOperator
        {
            get
            {
                return _selectedOperator;
            }
            set
            {
                _selectedOperator = value;
                // Side effects run only for a real operator; assigning null, as the reset after
                // payment does, just stores and notifies.
                if (SelectedOperator != null)
                {
                    OperatorName = SelectedOperator.OperatorName;
                    // The animated popup close is not awaited, so the setter returns before the
                    // popup is gone; the circle picker, disabled in the constructor, becomes
                    // usable from here on.
                    Application.Current.MainPage.Navigation.PopPopupAsync(true);
                    IsCirclePickerEnabled = true;
                }
                RaisePropertyChanged(nameof(SelectedOperator));
            }
        }

        Circle selectedCircle;
        public Circle SelectedCircle
        {
            get
            {
                return selectedCircle;
            }
            set
            {
                selectedCircle = value;
                // A null circle leaves CircleLabel as it is, which is why the reset after payment
                // clears CircleLabel itself before nulling the circle.
                if (SelectedCircle != null)
                {
                    CircleLabel = jalleLio.Resources.LabelResources.Label.Circle;

                }
                RaisePropertyChanged(nameof(SelectedCircle));
            }
        }

        private ObservableCollection<Plan> _lstAllPlans = new ObservableCollection<Plan>();
        public ObservableCollection<Plan> LstAllPlans
        {
            get
            {
                return _lstAllPlans;
            }
            set
            {
                _lstAllPlans = value;
                RaisePropertyChanged("LstAllPlans");
            }
        }

        private ObservableCollection<Operator> lstHardCodedOpreator = new ObservableCollection<Operator>();

        public ObservableCollection<Operator> LstHardCodedOpreator
        {
            get
            {
                return lstHardCodedOpreator;
            }
            set
            {
                lstHardCodedOpreator = value;
                RaisePropertyChanged("LstHardCodedOpreator");
            }
        }

        private ObservableCollection<Plan> _lstPlans = new ObservableCollection<Plan>();
        public ObservableCollection<Plan> LstPlans
        {
            get
            {
                return _lstPlans;
            }
            set
            {
                _lstPlans = value;
                RaisePropertyChanged("LstPlans");
            }
        }

        Plan selectedPlan;
        public Plan SelectedPlan
        {
            get
            {
                return selectedPlan;
            }
            set
            {
                selectedPlan = value;
                // Picking a plan leaves the plans page with PopAsync, a page pop rather than a
                // popup pop.
                if (SelectedPlan != null)
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                    // Needs SelectedEntity to be non-null, which the constructor guarantees; an
                    // amount of 199 is stored as the text "199".
                    SelectedEntity.TransactionAmount = selectedPlan.Amount.ToString();
                }
                RaisePropertyChanged(nameof(SelectedPlan));

            }
        }
        /// <summary>
        /// Public fields rather than properties, so replacing them in ExecutePlansMethod raises no
        /// change notification; readers pick them up from the view model passed in the "Plans"
        /// message.
        /// </summary>
        public List<string> PlanTypeList = new List<string>();
        public List<ObservableCollection<jalleLio.Domain.Entities.Plan>> ListOfPlansList = new List<ObservableCollection<jalleLio.Domain.Entities.Plan>>();
        #endregion

        #region Constructor

        public RechargeHereViewModel()
        {
            StrClassName = GetType().Name;
            try
            {
                // The call button's visibility is read once, at construction, from
                // Constant.IsAgentLocator.
                IsCallBtnVisible = Constant.IsAgentLocator;
                LabelCashColor = "#00A0E3";
                LabelCreditColor = "#cdd7db";
                // The as-cast yields null when MenuServiceList is not an ObservableCollection of
                // ServiceList, and then the endpoint lookup is skipped.
                var ListServiceList = Constant.MenuServiceList as System.Collections.ObjectModel.ObservableCollection<ServiceList>;
                if (ListServiceList != null)
                {
                    // The Any check guards FirstOrDefault, whose result is dereferenced; with
                    // duplicate service names the first match wins.
                    if (ListServiceList.Any(i => i.ServiceName == ServiceName))
                        ServiceEndPoint = ListServiceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
                // A fresh entity per instance; the SelectedPlan setter and ExecuteRechargeMethod
                // both write to it without null checks.
                SelectedEntity = new jalleLio.Domain.Entities.Recharge();
                SelectedEntity.IsEnabledCustomerNameEntry = true;
                // GetOperatorsList and GetCircleList are async void and are not awaited, so both
                // requests run while the constructor carries on, and the lists fill in whenever
                // their responses arrive.
                GetOperatorsList();
                CircleLabel = string.Empty;
                OperatorLabel = string.Empty;
                CircleName = jalleLio.Resources.LabelResources.Label.SelectCircle;
                GetCircleList();

                CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
                CmdViewPlans = new Command(ExecutePlansMethod);
                CmdRecharge = new Command(ExecuteRechargeMethod);
                CmdPopUpOperatorList = new Command(ExecutePopUpListMethod);
                CmdCancelPopUp = new Command(ExecuteCancelPopUpMethod);
                ItemTappedCommand = new Command(ExecuteItemTappedCommand);
                CmdCancel = new Command(ExecuteCancelMethod);
                CmdCashOrCredit = new Command<object>(ExecuteCashOrCreditCommand);
                IsDthCustomerIdVisible = false;
                IsCirclePickerEnabled = false;
                // Resets the shared tab index so a new form starts in the mode where an empty
                // customer id is replaced by "0" rather than rejected.
                Constant.IndexOfRechargeTab = 0;
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows an information message built from Message.AgentRequest with the Recharge label
        /// inserted; the finally block hides any loading dialog even if showing the message throws.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, jalleLio.Resources.LabelResources.Label.Recharge), Message.StrMessage, "Ok", null);

            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// The command parameter is stored as given in PayType; only the exact text "Credit"
        /// selects credit, and any other text selects cash and swaps the label colours back.
        /// </summary>
        void ExecuteCashOrCreditCommand(object obj)
        {
            PayType = obj.ToString();
            IsCreditPayment = obj.ToString() == "Credit" ? true : false;
        }
        /// <summary>
        /// Validates the form, posts the payment, and on success clears the form and navigates to
        /// the status page with the server's result.
        /// </summary>
        public async void ExecuteRechargeMethod()
        {
            // Runs before the gate and the validation, so on tab 0 an empty customer id is always
            // sent as "0"; tab 1 instead requires a real id below.
            if (string.IsNullOrEmpty(SelectedEntity.RCusId) && Constant.IndexOfRechargeTab == 0)
            {
                SelectedEntity.RCusId = "0";
            }
            try
            {

                // Gate against repeated taps: a tap that finds the gate closed does no work, but
                // still waits one second and reopens it at the end.
                if (ISBusy)
                {
                    // Clearing the three messages first means only errors found by this tap are
                    // shown.
                    ISBusy = false;
                    OperatorErrorMessage = string.Empty;
                    CircleErrorMessage = string.Empty;
                    RCusIdErrorMessage = string.Empty;

                    // The entity's own validation decides the branch; the operator, circle and tab
                    // 1 id checks are repeated in both branches so their messages appear whether
                    // or not the entity passed.
                    if (SelectedEntity.ValidateProperties())
                    {
                        if (SelectedOperator == null)
                            OperatorErrorMessage = ErrorMessage.OperatorNameRequired;
                        if (SelectedCircle == null)
                            CircleErrorMessage = ErrorMessage.CircleRequired;

                        // On tab 1 the id must have at least seven characters: "123456" gets the
                        // length message, "1234567" passes.
                        if (Constant.IndexOfRechargeTab == 1)
                        {
                            if (string.IsNullOrEmpty(SelectedEntity.RCusId))
                                RCusIdErrorMessage = ErrorMessage.CustomerIdRequired;
                            else if (SelectedEntity.RCusId.Length <= 6)
                                RCusIdErrorMessage = ErrorMessage.CustomerIDSevenToFifteenCharacters;
                        }
                        // Proceeds only when no operator or circle error was set and, on tab 1,
                        // the id is present and longer than six characters; this rechecks the id
                        // rule directly instead of reading RCusIdErrorMessage.
                        if (string.IsNullOrEmpty(OperatorErrorMessage) && string.IsNullOrEmpty(CircleErrorMessage) && !(Constant.IndexOfRechargeTab == 1 && (string.IsNullOrEmpty(SelectedEntity.RCusId) || SelectedEntity.RCusId.Length <= 6)))
                        {
                            UserDialogs.Instance.ShowLoading();
                            try
                            {
                                // Only a null amount becomes "0"; an empty string is sent as it
                                // is.
                                SelectedEntity.TransactionAmount = SelectedEntity.TransactionAmount == null ? "0" : SelectedEntity.TransactionAmount;
                                // ServiceType is always sent as DTH, and PaymentMode follows
                                // IsCreditPayment: false sends Cash, true sends Credit.
                                var postData = new { SelectedEntity.CustomerMobileNo, SelectedEntity.CustomerName, SelectedEntity.CustomerId, SelectedEntity.RCusId, SelectedOperator.OperatorCode, SelectedEntity.TransactionAmount, ServiceType = (int)ServiceType.DTH, ServiceSubType = serviceSubType, PaymentMode = IsCreditPayment == false ? (int)PaymentMode.Cash : (int)PaymentMode.Credit };
                                var entity = new { Credentials = Constant.Credentials, Request = postData };
                                // The response is read as a History result, and its Result is what
                                // gets handed to the status page.
                                var result = await GenericService<History>.Post(ServiceEndPoint + $"/Pay", entity);

                                var fileHelpers = DependencyService.Get<FileHelpers>();
                                // Called after every post, before the result is checked, so it
                                // runs whether the payment succeeded, failed or returned null.
                                fileHelpers.SendMsg();


                                // Success needs both a response and a Result; a response with only
                                // a Message shows that message and leaves the form filled in for
                                // another try.
                                if (result != null && result.Result != null)
                                {

                                    SelectedEntity.CustomerMobileNo = string.Empty;
                                    SelectedEntity.CustomerName = string.Empty;
                                    SelectedEntity.RCusId = string.Empty;
                                    OperatorName = operatorTitle;
                                    OperatorLabel = string.Empty;
                                    CircleLabel = string.Empty;
                                    CircleName = circleTitle;
                                    // Nulling the selections after the names and labels have been
                                    // reset is safe because both setters skip their side effects
                                    // on null.
                                    SelectedCircle = null;
                                    SelectedOperator = null;
                                    SelectedEntity.TransactionAmount = string.Empty;
                                    IsCreditPayment = false;
                                    // The navigation message is posted to the main thread,
                                    // carrying the page key and the payment result for the status
                                    // page.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        var param = new object[]
                                        {
                                     "Payment Status",
                                     result.Result,
                                         };
                                        Messenger.Default.Send(param, Constant.NavigationWithObject);
                                    });
                                }
                                else if (result != null && !string.IsNullOrEmpty(result.Message))
                                    ZendabexMessage.ShowInformation(result.Message, string.Empty);
                            }
                            catch (Exception ex)
                            {
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteRechargeMethod()");
                                ZendabexMessage.ShowException(ex, string.Empty);
                            }
                            // Runs after the inner try/catch, so the loading dialog is hidden
                            // whether the post succeeded, failed or threw.
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    else
                    {
                        // Same field checks as the valid branch, so all missing fields are marked
                        // together with the general fill-all-fields notice.
                        if (SelectedOperator == null)
                            OperatorErrorMessage = ErrorMessage.OperatorNameRequired;
                        if (SelectedCircle == null)
                            CircleErrorMessage = ErrorMessage.CircleRequired;

                        if (Constant.IndexOfRechargeTab == 1)
                        {
                            if (string.IsNullOrEmpty(SelectedEntity.RCusId))
                                RCusIdErrorMessage = ErrorMessage.CustomerIdRequired;
                            else if (SelectedEntity.RCusId.Length <= 6)
                                RCusIdErrorMessage = ErrorMessage.CustomerIDSevenToFifteenCharacters;
                        }

                        ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields, string.Empty);
                    }
                }
                // The gate reopens only after this delay, so a second tap within about a second of
                // the first finishing does nothing.
                await Task.Delay(1000);
                ISBusy = true;

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteRechargeMethod()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }
        /// <summary>
        /// Opens the operator popup by sending its page key together with this view model, so the
        /// popup can bind to LstOperator and ItemTappedCommand here.
        /// </summary>
        public void ExecutePopUpListMethod()
        {
            IsOpenedPopup = true;

            var param = new object[]
            {
                        "network pop up",
                        this
            };
            // Send message to network pop up
            Messenger.Default.Send(param, Constant.NavigationWithObject);
        }


        /// <summary>
        /// The parameter is the tapped operator's name, matched against LstOperator by exact,
        /// case-sensitive OperatorName.
        /// </summary>
        public void ExecuteItemTappedCommand(object selectedOperator)
        {
            // When a match is found, the SelectedOperator setter already sets OperatorName, pops
            // the popup and enables the circle picker; when none is found SelectedOperator becomes
            // null while the branch below still runs for the non-null parameter.
            SelectedOperator = LstOperator.FirstOrDefault(o => o.OperatorName.Equals(selectedOperator.ToString()));
            // Sets the label, writes the tapped text into OperatorName, pops a popup and clears
            // the shared popup flag.
            if (selectedOperator != null)
            {
                OperatorLabel = jalleLio.Resources.LabelResources.Label.OperatorName;
                OperatorName = selectedOperator.ToString();
                Application.Current.MainPage.Navigation.PopPopupAsync();
                IsOpenedPopup = false;

            }
            else
                OperatorLabel = string.Empty;
        }

        /// <summary>
        /// Leaves the current page with PopAsync, not a popup pop, and clears the shared popup
        /// flag.
        /// </summary>
        public void ExecuteCancelMethod()
        {
            (Application.Current.MainPage).Navigation.PopAsync();
            IsOpenedPopup = false;
        }

        public void ExecuteCancelPopUpMethod()
        {
            Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Fetches the operators from a fixed server path, not from ServiceEndPoint; on a null
        /// response LstOperator keeps its current collection.
        /// </summary>
        public async void GetOperatorsList()
        {
            try
            {

                var postData = new { ServiceType = jalleLio.Domain.Enum.ServiceType.DTH, ServiceSubType = serviceSubType };
                var entity = new { Credentials = Constant.Credentials, Request = postData };
                var operatorResult = await GenericService<jalleLio.Domain.Entities.Operator>.GetEntityList("app_server/Operators", entity);
                if (operatorResult != null && operatorResult.Result != null)
                {
                    // Replacing the whole collection raises LstOperator's change, so views must
                    // bind to the property rather than keep the old collection.
                    LstOperator = new ObservableCollection<Operator>(operatorResult.Result);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetOperatorsList()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }
        /// <summary>
        /// Fetches plans for the selected operator and circle, groups them by recharge type and
        /// opens the plans page.
        /// </summary>
        public void ExecutePlansMethod()
        {
            try
            {
                // The message appears only when both are missing; with exactly one missing,
                // neither block runs and nothing is shown.
                if (SelectedOperator == null && SelectedCircle == null)
                {
                    ZendabexMessage.ShowInformation(ErrorMessage.OperatorCircleRequired, string.Empty);
                    return;
                }

                if (SelectedCircle != null && SelectedOperator != null)
                {
                    UserDialogs.Instance.ShowLoading();
                    // The request and the page message run inside a main-thread callback, so this
                    // method returns before the plans arrive; exceptions inside the callback are
                    // caught by its own try/catch, not the outer one.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var postData = new { SelectedOperator.OperatorName, SelectedCircle.CircleName, ServiceType = jalleLio.Domain.Enum.ServiceType.DTH, ServiceSubType = serviceSubType };
                            var entity = new { Credentials = Constant.Credentials, Request = postData };
                            var planresult = await GenericService<jalleLio.Domain.Entities.Plan>.GetEntityList(ServiceEndPoint + "/GetPlan", entity);

                            if (planresult != null && planresult.Result != null)
                            {

                                // Both lists are rebuilt on each fetch, so groups from an earlier
                                // operator and circle never remain.
                                ListOfPlansList = new List<ObservableCollection<jalleLio.Domain.Entities.Plan>>();

                                ObservableCollection<jalleLio.Domain.Entities.Plan> pairs;
                                LstAllPlans = planresult.Result;

                                PlanTypeList = new List<string>();

                                // The list takes one entry per type, so a type appears once
                                // however many plans it has. For example, types A, A, B give two
                                // groups: A and B.
                                PlanTypeList = LstAllPlans.Select(i => i.RechargeType).Distinct().ToList();

                                // Groups are added in the same order as PlanTypeList, so index t
                                // in both lists names the same type: plans of types A, B, A give
                                // PlanTypeList [A, B], group 0 holding the two A plans and group 1
                                // the B plan.
                                for (int t = 0; t < PlanTypeList.Count; t++)
                                {
                                    pairs = new ObservableCollection<jalleLio.Domain.Entities.Plan>(LstAllPlans.Where(a => a.RechargeType == PlanTypeList[t]));
                                    ListOfPlansList.Add(pairs);
                                }
                                var param = new object[]
                                {
                        "Plans",
                        this,
                                };

                                // The plans page receives this view model and reads PlanTypeList,
                                // ListOfPlansList and the plan lists from it.
                                Messenger.Default.Send(param, Constant.NavigationWithObject);

                                // LstPlans is assigned after the message is sent and filters on
                                // PlanType, a different property from the RechargeType used for
                                // grouping; assigning it raises its own change notification.
                                LstPlans = new ObservableCollection<Plan>(LstAllPlans.Where(t => t.PlanType == "Talktime"));
                            }
                            else
                                UserDialogs.Instance.HideLoading();
                        }
                        catch (Exception ex)
                        {
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecutePlansMethod()");
                            ZendabexMessage.ShowException(ex, string.Empty);
                        }

                    });
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecutePlansMethod()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }
        /// <summary>
        /// Fetches the circles for DTH with an empty circle name from a fixed server path; on a
        /// null response LstCircle keeps its current collection.
        /// </summary>
        public async void GetCircleList()
        {
            try
            {
                var postData = new { ServiceType = jalleLio.Domain.Enum.ServiceType.DTH, CircleName = string.Empty };
                var entity = new { Credentials = Constant.Credentials, Request = postData };
                // The loading dialog is shown before the request and hidden on both the normal and
                // the exception path.
                UserDialogs.Instance.ShowLoading();
                var circleResult = await GenericService<jalleLio.Domain.Entities.Circle>.GetEntityList("app_server/GetCircle", entity);
                if (circleResult != null && circleResult.Result != null)
                {
                    LstCircle = new ObservableCollection<Circle>(circleResult.Result);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCircleList()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        /// <summary>
        /// Looks up a customer by SelectedEntity.CustomerMobileNo and fills in the entity's
        /// customer id and name from the response.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                var postData = new { MobileNo = SelectedEntity.CustomerMobileNo };
                var entity = new { Credentials = Constant.Credentials, Request = postData };
                UserDialogs.Instance.ShowLoading();
                // The id and name are copied whenever a Result comes back, even when the name is
                // empty.
                var customerResult = await GenericService<jalleLio.Domain.Entities.Customer>.Post("app_server/GetCustomer", entity);
                if (customerResult != null && customerResult.Result != null)
                {
                    SelectedEntity.CustomerId = customerResult.Result.CustomerId;
                    SelectedEntity.CustomerName = customerResult.Result.CustomerName;
                    // A returned name locks the name entry and sends the same "network pop up"
                    // message as ExecutePopUpListMethod, but leaves IsOpenedPopup unchanged; an
                    // empty name leaves the entry as it was.
                    if (!string.IsNullOrEmpty(customerResult.Result.CustomerName))
                    {
                        if (SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }

                        var param = new object[]
                        {
                        "network pop up",
                        this
                        };
                        // Send message to network pop up
                        Messenger.Default.Send(param, Constant.NavigationWithObject);
                    }
                }
                else
                {
                    // With no customer found, a label message is sent with the Recharge label as
                    // its token, and the name entry is unlocked so the user can type a name.
                    Messenger.Default.Send(jalleLio.Resources.LabelResources.Label.Customer_Name, jalleLio.Resources.LabelResources.Label.Recharge);
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        #endregion
    }
}
