/*
 * Runs the electricity bill payment form: the constructor fills two fixed condition lists, sets
 * tomorrow as the default due date, looks up this service's endpoint in the menu list, wires the
 * commands and starts loading regions. Submitting checks the entity fields, region, due date and
 * terms in turn, then posts the payment to the endpoint plus "/Pay", resets the form and sends a
 * navigation message with the server result. The customer name is looked up by mobile number, and
 * the service number can be split into dash-separated groups. SelectedEntity is the shared state
 * that the form, lookup and payment all read and write, and it must exist before the DueDate
 * setter runs. The ISBusy flag gates submits, and the static ServiceEndPoint is shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;

using jalleLio.Domain.Entities;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Common;
using jalleLio.Service;
using Zendabex.Mvvm.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common.Util;
using Plugin.Connectivity;
using Zendabex.Entity;
using jalleLio.Domain.CustomEntities;
using Zendabex.MessageHandler;
using Zendabex.Logger;
using jalleLio.Domain.Enum;
using jalleLio.Controls;
using Rg.Plugins.Popup.Extensions;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// View model for the electricity bill payment form. It covers customer lookup, region choice,
    /// due date, cash or credit, and the terms check before paying.
    /// </summary>
    public class EbBillPaymentViewModel : BaseViewModel<EbBillPayment>
    {
        #region Variables

        /// <summary>
        /// Static and fixed from the constant. The constructor compares it with each menu entry's
        /// ServiceName to choose ServiceEndPoint.
        /// </summary>
        private static string ServiceName = Constant.ElectricityBillPaymentServiceName;
        /// <summary>
        /// Static, so it is shared by all instances; it stays empty unless the menu lists this
        /// service, and then region and pay calls go to relative paths.
        /// </summary>
        private static string ServiceEndPoint = string.Empty;
        /// <summary>
        /// Filled with the runtime type name in the constructor. Every log call in this class uses
        /// it to say where an exception came from.
        /// </summary>
        private readonly string StrClassName = string.Empty;
        private Command cmdMakeACall;
        private bool isCallBtnVisible;
        /// <summary>
        /// True means a submit may start. ExecuteSubmitCommand clears it to block double taps.
        /// </summary>
        private bool _isBusy = true;
        /// <summary>
        /// Public backing field of RegionLabel, starting at Label.Region. Writes made straight to
        /// this field raise no change notification; only the property setter does.
        /// </summary>
        public string regionLabel = Label.Region;
        #endregion

        #region Constructor

        public EbBillPaymentViewModel()
        {
            StrClassName = GetType().Name;
            IsCallBtnVisible = Constant.IsAgentLocator;
            // Both fixed lists are filled once per instance before anything else. Their
            // collections are created by field initialisers, which run before this constructor
            // body.
            TermsAndConditionsMethod();
            CancellingConditionsMethod();
            // The earliest selectable due date is tomorrow, and the default due date below matches
            // it.
            MinimumDate = DateTime.Today.AddDays(1);
            SelectedEntity = new EbBillPayment();
            // Only the entity's string date is set here. The dueDate field behind the DueDate
            // property keeps default(DateTime) until something assigns the property.
            SelectedEntity.DueDate = DateTime.Today.AddDays(1).ToString(Constant.DateFormat);
            // The name entry starts editable. GetCustomerName locks it when the lookup returns a
            // non-empty name and unlocks it when the lookup returns nothing.
            SelectedEntity.IsEnabledCustomerNameEntry = true;
            // Finds the endpoint of the menu entry whose name matches this service. If several
            // match, the first one wins.
            if (Constant.MenuServiceList is ObservableCollection<ServiceList> collection)
            {
                // When no menu entry matches, ServiceEndPoint keeps whatever value it already had.
                // Because the field is static, that value can come from an earlier instance.
                if (collection.Any(i => i.ServiceName == ServiceName))
                {
                    // FirstOrDefault cannot return null here, because Any above has just confirmed
                    // that at least one entry matches.
                    ServiceEndPoint = collection.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            // These starting colours are the same as the cash state that the IsCreditPayment
            // setter would produce for false: cash is highlighted and credit is grey.
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            EBRegionL = string.Empty;

            // None of these commands has a CanExecute delegate, so their buttons stay enabled.
            // ExecuteSubmitCommand guards against repeat taps through ISBusy instead.
            CmdSubmit = new Command(ExecuteSubmitCommand);
            CmdCancel = new Command(ExecuteCancelCommand);
            // This parameterised method binds to the Action<object> overload, so the view's
            // CommandParameter reaches ExecuteCashOrCreditCommand.
            CmdCashOrCredit = new Command(ExecuteCashOrCreditCommand);
            CmdTermsConditions = new Command(ExecuteTermsConditions);
            CmdCancelPopUp = new Command(ExecuteCancelPopUpMethod);
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
            Title = Label.EbBillPayment;

            // Async void and not awaited, so regions arrive after construction. It runs after
            // ServiceEndPoint is resolved above because the request URL depends on it.
            GetRegionInPicker();
            // Goes through the property rather than the field, so a change notification is raised
            // for the label text.
            RegionLabel = Label.Region;
        }
        #endregion

        #region Command

        /// <summary>
        /// Plain auto-properties like this raise no change notification. They are only assigned
        /// once, in the constructor.
        /// </summary>
        public Command CmdSubmit { get; set; }

        public Command CmdCancel { get; set; }

        public Command CmdCashOrCredit { get; set; }

        /// <summary>
        /// Unlike the other command properties, this one notifies on set, so a later reassignment
        /// reaches the binding.
        /// </summary>
        public Command CmdMakeACall
        {
            get { return cmdMakeACall; }
            set
            {
                cmdMakeACall = value;
                RaisePropertyChanged(nameof(CmdMakeACall));
            }
        }
        #endregion
        #region Properties

        public bool IsCallBtnVisible
        {
            get
            {
                return isCallBtnVisible;
            }
            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged(nameof(IsCallBtnVisible));
            }
        }
        /// <summary>
        /// Raises a change on every write. Bindings therefore see it fall to false when a submit
        /// starts and return to true about a second after the attempt ends.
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
                RaisePropertyChanged(nameof(ISBusy));
            }
        }
        public string PayType { get; set; }

        private string labelCashColor;
        public string LabelCashColor
        {
            get
            {
                return labelCashColor;
            }
            set
            {
                labelCashColor = value;
                RaisePropertyChanged(nameof(LabelCashColor));
            }
        }
        /// <summary>
        /// Cleared together with SelectedEntity.CustomerMobileNo after a successful payment.
        /// </summary>
        private string mobileNo;
        public string MobileNo
        {
            get
            {
                return mobileNo;
            }
            set
            {
                mobileNo = value;
                RaisePropertyChanged(nameof(MobileNo));
            }
        }
        /// <summary>
        /// Holds default(DateTime) until the DueDate setter runs. The request sends the entity's
        /// string date, not this field.
        /// </summary>
        private DateTime dueDate;
        public DateTime DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
                // Keeps the entity's string date in step with the picker. SelectedEntity must be
                // set before this setter runs.
                SelectedEntity.DueDate = DueDate.ToString(Constant.DateFormat);
                RaisePropertyChanged(nameof(DueDate));
            }
        }
        /// <summary>
        /// Set to the region label text once a non-null region is chosen. It is reset to empty
        /// after a payment succeeds.
        /// </summary>
        private string ebregionl;
        public string EBRegionL
        {
            get
            {
                return ebregionl;
            }
            set
            {
                ebregionl = value;
                RaisePropertyChanged(nameof(EBRegionL));
            }
        }

        /// <summary>
        /// Cleared at the start of every accepted submit and set again whenever the region check
        /// fails.
        /// </summary>
        private string regionError;

        public string RegionError
        {
            get
            {
                return regionError;
            }
            set
            {
                regionError = value;
                RaisePropertyChanged(nameof(RegionError));
            }
        }
        /// <summary>
        /// Bound as the lower limit of the date picker. The constructor sets it to tomorrow.
        /// </summary>
        private DateTime minimumDate;

        public DateTime MinimumDate
        {
            get
            {
                return minimumDate;
            }
            set
            {
                minimumDate = value;
                RaisePropertyChanged(nameof(MinimumDate));
            }
        }

        private DateTime maximumDate;

        public DateTime MaximumDate
        {
            get
            {
                return maximumDate;
            }
            set
            {
                maximumDate = value;
                RaisePropertyChanged(nameof(MaximumDate));
            }
        }

        /// <summary>
        /// Cleared only when a submit gets past the due date check. An earlier error therefore
        /// stays visible if a later attempt fails on the fields or the region first.
        /// </summary>
        private string dueDateError;

        public string DueDateError
        {
            get
            {
                return dueDateError;
            }
            set
            {
                dueDateError = value;
                RaisePropertyChanged(nameof(DueDateError));
            }
        }

        private string due_date;
        public string Due_Date
        {
            get
            {
                return due_date;
            }
            set
            {
                due_date = value;
                RaisePropertyChanged(nameof(Due_Date));
            }
        }

        /// <summary>
        /// Checked last in the submit chain and reset to false after a successful payment, so every
        /// new payment needs it ticked again.
        /// </summary>
        private bool termsCheck;

        public bool TermsCheck
        {
            get
            {
                return termsCheck;
            }
            set
            {
                termsCheck = value;
                RaisePropertyChanged(nameof(TermsCheck));
            }
        }

        /// <summary>
        /// After a successful payment this switches to Label.RegionL. The constructor uses
        /// Label.Region.
        /// </summary>
        public string RegionLabel
        {
            get
            {
                return regionLabel;
            }
            set
            {
                regionLabel = value;
                RaisePropertyChanged(nameof(RegionLabel));
            }
        }
        private string ldue_date;
        public string LDue_Date
        {
            get
            {
                return ldue_date;
            }
            set
            {
                ldue_date = value;
                RaisePropertyChanged(nameof(LDue_Date));
            }
        }
        private string labelCreditColor;
        public string LabelCreditColor
        {
            get
            {
                return labelCreditColor;
            }
            set
            {
                labelCreditColor = value;
                RaisePropertyChanged(nameof(LabelCreditColor));
            }
        }

        public List<string> LstRegion1 { get; set; }

        /// <summary>
        /// GetRegionInPicker replaces this whole collection instead of adding to it, so the picker
        /// sees a single property change.
        /// </summary>
        private ObservableCollection<EBRegion> _lstRegion = new ObservableCollection<EBRegion>();

        public ObservableCollection<EBRegion> LstRegion
        {
            get
            {
                return _lstRegion;
            }
            set
            {
                _lstRegion = value;
                RaisePropertyChanged(nameof(LstRegion));
            }
        }

        /// <summary>
        /// Created at declaration so the constructor can append to it without first checking for
        /// null.
        /// </summary>
        private ObservableCollection<TermsAndConditions> _lstTermsAndConditions = new ObservableCollection<TermsAndConditions>();
        public ObservableCollection<TermsAndConditions> LstTermsAndConditions
        {
            get { return _lstTermsAndConditions; }
            set
            {
                _lstTermsAndConditions = value;
                RaisePropertyChanged(nameof(LstTermsAndConditions));
            }
        }


        /// <summary>
        /// Created at declaration for the same reason as the terms list: CancellingConditionsMethod
        /// appends to it from the constructor.
        /// </summary>
        private ObservableCollection<CancellingConditions> _lstCancellingConditions = new ObservableCollection<CancellingConditions>();
        public ObservableCollection<CancellingConditions> LstCancellingConditions
        {
            get { return _lstCancellingConditions; }
            set
            {
                _lstCancellingConditions = value;
                RaisePropertyChanged(nameof(LstCancellingConditions));
            }
        }
        private Command cmdCancelPopUp;
        /// <summary>
        /// Unlike CmdMakeACall, this setter raises no change notification.
        /// </summary>
        public Command CmdCancelPopUp
        {
            get { return cmdCancelPopUp; }
            set { cmdCancelPopUp = value; }
        }

        private string _labelRegion;
        public string LabelRegion
        {
            get { return _labelRegion; }
            set
            {
                _labelRegion = value;
                RaisePropertyChanged(nameof(LabelRegion));
            }
        }

        private string _endpointvalue;
        public string EndPointValue
        {
            get { return _endpointvalue; }
            set
            {
                _endpointvalue = value;
                RaisePropertyChanged(nameof(EndPointValue));
            }

        }

        private EBRegion _selectedRegion;
        /// <summary>
        /// After assigning, the setter reads the value back through the getter, so the null check
        /// sees the new selection.
        /// </summary>
        public EBRegion SelectedRegion
        {
            get { return _selectedRegion; }
            set
            {
                _selectedRegion = value;

                // EBRegionL is set only on a non-null choice; clearing is done explicitly after a
                // successful payment.
                if (SelectedRegion != null)
                {
                    EBRegionL = Label.Region;
                }
                RaisePropertyChanged(nameof(SelectedRegion));
            }
        }

        private Command cashTapped;

        public Command CashTapped
        {
            get { return cashTapped; }
            set { cashTapped = value; }
        }

        private Command creditTapped;

        public Command CreditTapped
        {
            get
            { return creditTapped; }
            set
            {
                creditTapped = value;
            }
        }
        private Command _cmdTermsConditions;
        public Command CmdTermsConditions
        {
            get { return _cmdTermsConditions; }
            set
            {
                _cmdTermsConditions = value;
                RaisePropertyChanged(nameof(CmdTermsConditions));
            }
        }
        /// <summary>
        /// Sent in the payment request as 1 for credit and 0 for cash.
        /// </summary>
        private bool isCreditPayment;
        public bool IsCreditPayment
        {
            get
            {
                return isCreditPayment;
            }
            set
            {
                // Assigning true highlights the credit label and greys the cash label. Assigning
                // false does the reverse.
                isCreditPayment = value;
                // The selected option gets the highlight colour and the other gets grey, so the
                // two labels are always opposite.
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged(nameof(IsCreditPayment));
            }
        }
        private string title;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        /// <summary>
        /// Sent as ServiceSubType in the region request and as SubType in the payment request.
        /// </summary>
        public int serviceSubType;

        public ObservableCollection<ServiceList> tempServiceList = new ObservableCollection<ServiceList>();
        public ObservableCollection<ServiceList> TempServiceList
        {
            get
            {
                try
                {
                    return tempServiceList;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            set
            {
                // An exception raised while assigning or notifying is shown and logged here
                // instead of reaching the code that set the property.
                try
                {
                    tempServiceList = value;
                    RaisePropertyChanged(nameof(TempServiceList));
                }
                catch (Exception ex)
                {
                    ZendabexMessage.ShowException(ex, "");
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Property - TempServiceList()");
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The command parameter must be non-null. Only the exact string "Credit" selects credit;
        /// any other value counts as cash.
        /// </summary>
        private void ExecuteCashOrCreditCommand(object obj)
        {
            PayType = obj.ToString();
            // Assigning through the property also swaps the two label colours. For example, "Cash"
            // gives false, which highlights cash.
            IsCreditPayment = obj.ToString() == "Credit";
        }

        /// <summary>
        /// Shows a message built from the Message.AgentRequest template with the bill payment
        /// label. The finally block hides the loading dialog whether the message completes or
        /// throws.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            {
                try
                {
                    await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, Label.EbBillPayment), Message.StrMessage, "Ok", null);
                }
                catch (Exception ex)
                {
                    ZendabexMessage.ShowException(ex, "");
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        public void ExecuteCancelCommand()
        {
            // PopAsync is not awaited, so this method returns before the page has left the
            // navigation stack.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private void ExecuteTermsConditions()
        {
            // The page name and this view model travel together as an object array on the
            // NavigationWithObject token. Recipients registered for that token and an object[]
            // message receive it.
            var pageName = "Terms And Conditions";
            Messenger.Default.Send(new object[] { pageName, this }, Constant.NavigationWithObject);
        }


        public void ExecuteCancelPopUpMethod()
        {
            // Closes the top popup through the Rg.Plugins.Popup extension. The returned task is
            // not awaited.
            Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        public async void GetRegionInPicker()
        {
            // The region list is asked for by the BillPayment service type together with the
            // current serviceSubType.
            var request = new
            {
                userCredential = Constant.Credentials,
                EBRegion = new { ServiceType = ServiceType.BillPayment, ServiceSubType = serviceSubType }
            };

            // A null result shows nothing. A null list with a message shows the message and leaves
            // the old regions in place.
            var result = await GenericService<EBRegion>.GetEntityList(ServiceEndPoint + "/GetRegion", request);

            if (result != null && result.Result != null)
            {
                // Copies the returned items into a new collection, so a later change to the server
                // list does not alter what the picker holds.
                LstRegion = new ObservableCollection<EBRegion>(result.Result);
            }
            else if (result != null && !string.IsNullOrEmpty(result.Message))
            {
                ZendabexMessage.ShowInformation(result.Message, "");
            }
        }

        /// <summary>
        /// Checks run in this order: entity fields, region, due date, then terms. Only the first
        /// failing check reports its error, except that a failed field check also flags a missing
        /// region.
        /// </summary>
        public async void ExecuteSubmitCommand()
        {
            try
            {
                // If a submit is already in progress, the tap is ignored. The flag is reset only
                // one second after the attempt ends, so rapid taps within that second are dropped
                // too.
                if (ISBusy)
                {
                    ISBusy = false;
                    // Clearing this first means a region error from an earlier attempt disappears
                    // once the region check passes.
                    RegionError = string.Empty;
                    try
                    {
                        if (SelectedEntity.ValidateProperties())
                        {
                            if (SelectedRegion != null)
                            {
                                // Only null fails this check; an empty date string passes and is
                                // sent as it is.
                                if (SelectedEntity.DueDate != null)
                                {
                                    UserDialogs.Instance.ShowLoading();
                                    try
                                    {
                                        DueDateError = string.Empty;
                                        if (TermsCheck)
                                        {
                                            // The request carries both the region id and the
                                            // entity fields, with the payment type as 1 or 0. For
                                            // example, choosing credit sends IsCreditPayment = 1
                                            // and SubType = serviceSubType.
                                            var request = new
                                            {
                                                UserCredential = Constant.Credentials,
                                                EbBillPayment = new { CustomerMobileNo = SelectedEntity.CustomerMobileNo, CustomerName = SelectedEntity.CustomerName, CustomerId = SelectedEntity.CustomerId, EbServiceNo = SelectedEntity.EbServiceNo, RegionId = SelectedRegion.RegionId, DueDate = SelectedEntity.DueDate, Amount = SelectedEntity.Amount, ServiceType = (int)ServiceType.BillPayment, SubType = serviceSubType, IsCreditPayment = IsCreditPayment ? 1 : 0 }
                                            };
                                            // Uses the same endpoint prefix as the region request,
                                            // followed by "/Pay".
                                            var result = await GenericService<History>.Post(ServiceEndPoint + "/Pay", request);

                                            // On success the form is reset to its defaults,
                                            // tomorrow's due date and cash, before navigating.
                                            // This means returning to the screen shows an empty
                                            // form.
                                            if (result != null && result.Result != null)
                                            {
                                                // Replacing the entity drops every value entered,
                                                // including the customer name found by
                                                // GetCustomerName.
                                                SelectedEntity = new EbBillPayment();
                                                SelectedEntity.DueDate = DateTime.Today.AddDays(1).ToString(Constant.DateFormat);
                                                SelectedEntity.CustomerMobileNo = string.Empty;
                                                MobileNo = string.Empty;
                                                EBRegionL = string.Empty;
                                                SelectedRegion = null;
                                                RegionLabel = Label.RegionL;
                                                // Assigning through the setter also puts the cash
                                                // and credit label colours back to the cash state.
                                                IsCreditPayment = false;
                                                TermsCheck = false;
                                                // Navigation is posted to the main thread because it
                                                // follows an await.
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // The receiver on NavigationWithObject gets the
                                                    // target page name together with the server's
                                                    // payment result.
                                                    var data = new object[] { "Payment Status", result.Result };
                                                    Messenger.Default.Send(data, Constant.NavigationWithObject);
                                                });
                                            }
                                            else if (result != null && !string.IsNullOrEmpty(result.Message))
                                            {
                                                ZendabexMessage.ShowInformation(result.Message, "");
                                            }
                                        }
                                        else
                                        {
                                            // The loader shown before this check is still hidden
                                            // by the call after the inner catch.
                                            ZendabexMessage.ShowInformation(ErrorMessage.CheckTermsAndConditions, "");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteSubmitCommand()");
                                        ZendabexMessage.ShowException(ex, "");
                                    }
                                    // Runs after the inner catch, so the loader hides on both
                                    // success and error paths.
                                    UserDialogs.Instance.HideLoading();
                                }
                                else
                                {
                                    // The loader is never shown on this path, so there is nothing
                                    // to hide.
                                    DueDateError = ErrorMessage.DueDateRequired;
                                }
                            }
                            else
                            {
                                RegionError = ErrorMessage.SelectRegion;
                            }
                        }
                        else
                        {
                            if (SelectedRegion == null)
                            {
                                RegionError = ErrorMessage.SelectRegion;
                            }
                            ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteSubmitCommand()");
                        ZendabexMessage.ShowException(ex, "");
                    }
                    // Holds the busy state for a second after every attempt, including validation
                    // failures. An ignored tap leaves the flag to the attempt in progress.
                    await Task.Delay(1000);
                    ISBusy = true;
                }
            }
            catch (Exception ex)
            {
                // Catches what the inner handlers let through, for example an exception from a
                // property setter raised before the inner try begins.
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteSubmitCommand()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Formats a number with no dash and more than nine characters as two groups of three and
        /// the rest, e.g. "1234567890" becomes "123-456-7890". No character is dropped.
        /// </summary>
        public void GetEbServiceNo()
        {
            try
            {
             // A null service number makes this line throw, and the catch below logs and shows the
             // exception.
             var EbServiceno = SelectedEntity.EbServiceNo.ToString();
                // Numbers that already contain a dash, or have nine characters or fewer, are left
                // unchanged.
                if (EbServiceno.IndexOf("-") == -1)
                {    if (EbServiceno.Length > 9)
                    {
                        // For example, "123456789012" gives "123", "456" and "789012", which makes
                        // "123-456-789012". All characters after the sixth stay in the third
                        // group.
                        string fist = EbServiceno.Substring(0, 3);
                        string second = EbServiceno.Substring(3, 3);
                        string third = EbServiceno.Substring(6);
                        SelectedEntity.EbServiceNo = fist + "-" + second + "-" + third;
                    }
                }
                
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetEbServiceNo()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Uses the fixed path "app_server/GetCustomer" rather than ServiceEndPoint, so it does not
        /// depend on the menu lookup.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                var request = new
                {
                    UserCredential = Constant.Credentials,
                    Customer = new { UserName = SelectedEntity.CustomerMobileNo }
                };
                // The loader is shown after the request is built. Both the normal path and the
                // catch below hide it.
                UserDialogs.Instance.ShowLoading();
                // Looks the customer up by the mobile number sent as UserName.
                var result = await GenericService<Customer>.Post("app_server/GetCustomer", request);
                if (result != null && result.Result != null)
                {
                    SelectedEntity.CustomerName = result.Result.CustomerName;
                    // When a name is found, the name entry is locked and a message tells the view
                    // to move on to the service number. When none is found, the name is cleared
                    // but the entry keeps its current enabled state.
                    if (!string.IsNullOrEmpty(result.Result.CustomerName))
                    {
                        // Locking is one-way in this branch; only the empty-result branch below
                        // unlocks the entry again.
                        if (SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }
                        Messenger.Default.Send(Label.EBServiceNo, Label.EbBillPayment);
                    }
                    else
                    {
                        SelectedEntity.CustomerName = string.Empty;
                    }

                }
                else
                {
                    // When the lookup returns nothing, the view is told to focus the name field,
                    // and the entry is unlocked for manual input.
                    Messenger.Default.Send(Label.Customer_Name, Label.EbBillPayment);
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                    SelectedEntity.CustomerName = string.Empty;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Appends to the existing list, so calling it again duplicates the entries. SNO gives the
        /// display order.
        /// </summary>
        public void TermsAndConditionsMethod()
        {
            // Five fixed literal texts numbered 1 to 5 through SNO. They are written in the code
            // rather than taken from the resource classes used elsewhere.
            LstTermsAndConditions.Add(new TermsAndConditions { Conditions = "நீங்கள் பணம் செலுத்த தேர்ந்தெடுத்த தங்களின் கணக்கில் தேவையான பணம் இல்லாமை (அல்லது) கட்டணத் தொகை தங்களின் கணக்கின் உச்ச வரம்பைத் தாண்டியுள்ளது.", SNO = 1 });
            LstTermsAndConditions.Add(new TermsAndConditions { Conditions = "கட்டணம் செயலாக்க மையம் சரியாக இயங்கவில்லை. அதைப்பற்றி தாங்கள் அறிந்தும் (அல்லது) அறிவிக்கப்பட்டும் நீங்கள் கட்டணம் செலுத்தியுள்ளீர்கள்.", SNO = 2 });
            LstTermsAndConditions.Add(new TermsAndConditions { Conditions = "நீங்கள் சரியான கட்டணக் கணக்குத் தகவல் (அல்லது) சரியான பெயர், முகவரி, தொலைபேசி எண் (அல்லது) வேண்டிய தகவல்களைத் தரவில்லையென்றால்.", SNO = 3 });
            LstTermsAndConditions.Add(new TermsAndConditions { Conditions = "சேவையின் எல்லை மீறிய சூழ்நிலைகள் (உதாரணமாக வெள்ளம், பூகம்பம் போன்றவைகளால்) பரிவர்த்தனையின் செயல்பாட்டை பாதிக்கும் பொழுதும்.மேற்குறிப்பிட்ட எந்தக் காரணங்களும் பொருந்தாத நிலையில் இந்த சேவையினால் தங்கள் கணக்கிலிருந்து பணம் பெறுபவருக்கு தவறுதலாக செலுத்தப்பட்டிருந்தால் தகுந்த பரிசீலனைக்கு பின் இந்த சேவையின் மூலமாகவே உங்கள் கணக்கிற்கு பணம் திருப்பிச் செலுத்தப்படும்.", SNO = 4 });
            LstTermsAndConditions.Add(new TermsAndConditions { Conditions = "ஞாயிறு மற்றும் பொது விடுமுறை நாட்கள் தவிர மதியம் 2.00pm மணிக்குள் பூர்த்தி செய்யப்படும் கட்டணங்கள் அன்றைய தினத்திலேயே பிரதிபலிக்கும். மதியம் 2.00pm மணிக்கு மேல் செலுத்தும் கட்டணங்கள் அடுத்த வேளை நாளில் பிரதிபலிக்கும்.", SNO = 5 });
        }
        /// <summary>
        /// Like the terms list, this appends and carries no numbering.
        /// </summary>
        public void CancellingConditionsMethod()
        {
            // Four fixed English texts, also written in the code. Unlike the terms list, this list
            // has no SNO numbering.
            LstCancellingConditions.Add(new CancellingConditions { Conditions = "For every EB bill transaction Rs. 5 would be charged extra as service and bank transaction fee" });
            LstCancellingConditions.Add(new CancellingConditions { Conditions = "Bill will be paid in maximum 4 hours and the payment eerence no. will be SMS to Customer mobile no." });
            LstCancellingConditions.Add(new CancellingConditions { Conditions = "Maximum limit of Rs50000 can only be paid." });
            LstCancellingConditions.Add(new CancellingConditions { Conditions = "Incase of Bill rejection only Re.1.00 will deduct from your Paid Amount." });
        }
    }
}
