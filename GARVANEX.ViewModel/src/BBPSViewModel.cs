/*
 * Drives a bill-payment screen for one service type, chosen when the view model is built. The
 * constructor picks the endpoint paths for that type, wires the commands and starts loading the
 * biller list, which is then filtered by category. Choosing a biller decides whether the bill is
 * fetched first or the amount is typed, and which parameter entries the view shows. The check-bill
 * command fills the fetched bill details into SelectedEntity, and the confirm-pay command checks
 * them and posts the payment. SelectedEntity is the state they all share: the setters, the fetch
 * and the pay step each write into it, and the pay request sends whatever is left there.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Service;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Entity.Validator;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using System.Linq;
using System;
using System.Collections.ObjectModel;
using Label = jalleLio.Resources.LabelResources.Label;


namespace GARVANEX.ViewModel
{
    public class BBPSViewModel : BaseViewModel<BBPS>
    {

        /// <summary>
        /// Public field with no change notification. The fetch and pay methods read it when they
        /// run. The biller request is built during the constructor, before any caller can assign
        /// this field, so that request carries 0.
        /// </summary>
        public int serviceSubType;

        public Command CmdCheckBillAmount { get; set; }
        /// <summary>
        /// Set to the runtime type name in the constructor and used only to label logged
        /// exceptions.
        /// </summary>
        private readonly string StrClassName = string.Empty;
        /// <summary>
        /// The constructor always overwrites this initial value with its serType argument. The
        /// biller filter, the fetch request and the pay request all switch on or send it.
        /// </summary>
        private readonly ServiceType serviceType = ServiceType.eBInstantPay;
        private bool _isBusy = true;
        private string _transactionAmount;
        /// <summary>
        /// Text side of the amount entry. The setter keeps SelectedEntity.TransactionAmount, a
        /// nullable number, in step with it.
        /// </summary>
        public string TransactionAmount
        {
            get { return _transactionAmount; }
            set
            {
                _transactionAmount = value;
                // "250.5" gives 250.5. "", "0" and text that will not parse all give null, and the
                // confirm-pay step then stops with the amount-required toast.
                if (!string.IsNullOrEmpty(TransactionAmount) && TransactionAmount != "0" && double.TryParse(TransactionAmount, out double amount))
                {
                    SelectedEntity.TransactionAmount = amount;
                }
                else
                {
                    SelectedEntity.TransactionAmount = null;
                }
                RaisePropertyChanged(nameof(TransactionAmount));
            }
        }

        /// <summary>
        /// These endpoint names belong to this instance and are set by the constructor for its
        /// service type.
        /// </summary>
        private string ServiceName = KeyName.EBInstantPay;
        /// <summary>
        /// Prefix for the fetch-bill and pay paths. For example, "water_tax" + "/FetchBill" gives
        /// "water_tax/FetchBill", and "water_tax" + "/Pay" gives "water_tax/Pay".
        /// </summary>
        private string ServiceEndPoint = string.Empty;
        private string BillerServiceEndPoint = string.Empty;
        /// <summary>
        /// Appended to "ibill" to form the biller-list path. GetServiceName sets it.
        /// </summary>
        private string ServiceEndPointName = string.Empty;
        /// <summary>
        /// Appended to ServiceEndPoint for the fetch-bill call. GetServiceName sets it.
        /// </summary>
        private string ServiceBillName = string.Empty;

        public bool ISBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(ISBusy));
            }
        }

        private string _strParamValue;
        /// <summary>
        /// Bound to the first biller parameter entry and copied into SelectedEntity.ParamValue,
        /// which the fetch and pay requests send.
        /// </summary>
        public string StrParamValue
        {
            get { return _strParamValue; }
            set
            {
                _strParamValue = value;
                SelectedEntity.ParamValue = StrParamValue;

                // Only a non-empty value clears the error. Emptying the entry leaves any earlier
                // error in place, and the required-field error itself is set by the check-bill and
                // confirm-pay methods.
                if (!string.IsNullOrEmpty(SelectedEntity.ParamValue))
                {
                    Param1ErrorMessage = "";
                }
                RaisePropertyChanged(nameof(StrParamValue));
            }
        }
        private string _strParamValue1;
        /// <summary>
        /// Same pattern as StrParamValue, for the second parameter, SelectedEntity.ParamValue1 and
        /// Param2ErrorMessage.
        /// </summary>
        public string StrParamValue1
        {
            get { return _strParamValue1; }
            set
            {
                _strParamValue1 = value;
                SelectedEntity.ParamValue1 = StrParamValue1;

                if (!string.IsNullOrEmpty(SelectedEntity.ParamValue1))
                {
                    Param2ErrorMessage = "";
                }
                RaisePropertyChanged(nameof(StrParamValue1));
            }
        }
        private ObservableCollection<BBPSBiller> _lstBiller = new ObservableCollection<BBPSBiller>();
        /// <summary>
        /// Replaced as a whole collection rather than edited in place, so each filter step in
        /// GetBillerPicker raises one change notification.
        /// </summary>
        public ObservableCollection<BBPSBiller> LstBiller
        {
            get { return _lstBiller; }
            set
            {
                _lstBiller = value;
                RaisePropertyChanged(nameof(LstBiller));
            }
        }

        private BBPSBiller _selectedBiller;
        /// <summary>
        /// Selecting a biller reconfigures the form. It sets the payment mode, shows or hides the
        /// two parameter entries, and copies the biller identity into SelectedEntity.
        /// </summary>
        public BBPSBiller SelectedBiller
        {
            get
            {
                return _selectedBiller;
            }
            set
            {
                _selectedBiller = value;
                if (SelectedBiller != null)
                {
                    // A PaymentType of "Y" means the user types the amount: TransactionType 1,
                    // amount entry shown, fetch step hidden. Any other value means fetch-and-pay
                    // with TransactionType 0.
                    if (SelectedBiller.PaymentType.Equals("Y"))
                    {
                        SelectedEntity.TransactionType = 1;
                        // This writes the entity directly, bypassing the TransactionAmount text
                        // property, so the amount entry text is not changed here.
                        SelectedEntity.TransactionAmount = 0;
                        IsAmountVisible = true;
                        IsFetchAndPay = false;
                    }
                    else
                    {
                        // Clears any bill fetched for the previously chosen biller. Without this,
                        // confirm-pay could accept another biller's consumer name and amount.
                        ReInitializeCheckBillForm();
                        IsAmountVisible = false;
                        IsFetchAndPay = true;
                        SelectedEntity.TransactionType = 0;
                    }

                    // An empty ParamName means this biller needs no first parameter, so its entry
                    // is hidden. The placeholder takes the biller's own name for the field.
                    if (!string.IsNullOrEmpty(SelectedBiller.ParamName))
                    {
                        IsParam1Visible = true;
                        Param1Placeholder = SelectedBiller.ParamName;
                        // The view is told through the messenger, under the BBPSParam1 token,
                        // whether the entry holds NUMERIC data. Any other or missing DataType
                        // takes the alphanumeric branch.
                        if (!string.IsNullOrEmpty(SelectedBiller.DataType) && SelectedBiller.DataType.Equals("NUMERIC"))
                        {
                            var s = new object[] { "BBPSParam1", "NUMERIC", this };
                            Messenger.Default.Send(s, Constant.BBPSParam1);
                        }
                        else
                        {
                            var arrBiller = new object[] { "BBPSParam1", "ALPHANUMERIC", this };
                            Messenger.Default.Send("BBPSParam1", Constant.BBPSParam1);
                        }
                    }
                    else
                    {
                        IsParam1Visible = false;
                    }

                    // Mirrors the first-parameter logic, using ParamName1, DataType1 and the
                    // BBPSParam2 token.
                    if (!string.IsNullOrEmpty(SelectedBiller.ParamName1))
                    {
                        IsParam2Visible = true;
                        Param2Placeholder = SelectedBiller.ParamName1;
                        if (!string.IsNullOrEmpty(SelectedBiller.DataType1) && SelectedBiller.DataType1.Equals("NUMERIC"))
                        {
                            var arrBiller = new object[] { "BBPSParam2", "NUMERIC", this };
                            Messenger.Default.Send(arrBiller, Constant.BBPSParam2);
                        }
                        else
                        {
                            var arrBiller = new object[] { "BBPSParam2", "ALPHANUMERIC", this };
                            Messenger.Default.Send("BBPSParam2", Constant.BBPSParam2);
                        }
                    }
                    else
                    {
                        IsParam2Visible = false;
                    }
                    // These are the BillerId and BillerName that the fetch and pay requests send.
                    SelectedEntity.BillerName = SelectedBiller.BillerName;
                    SelectedEntity.BillerId = SelectedBiller.BillerId;
                }
                RaisePropertyChanged(nameof(SelectedBiller));
            }
        }

        private bool _isAmountVisible;
        public bool IsAmountVisible
        {
            get { return _isAmountVisible; }
            set
            {
                _isAmountVisible = value;
                RaisePropertyChanged(nameof(IsAmountVisible));
            }
        }

        private string _param1;
        public string Param1
        {
            get { return _param1; }
            set
            {
                _param1 = value;
                RaisePropertyChanged(nameof(Param1));
            }
        }

        private bool _param2;
        public bool Param2
        {
            get { return _param2; }
            set
            {
                _param2 = value;
                RaisePropertyChanged(nameof(Param2));
            }
        }

        private bool _isParam1Visible;
        public bool IsParam1Visible
        {
            get { return _isParam1Visible; }
            set
            {
                _isParam1Visible = value;
                RaisePropertyChanged(nameof(IsParam1Visible));
            }
        }


        private bool _isParam2Visible;
        public bool IsParam2Visible
        {
            get { return _isParam2Visible; }
            set
            {
                _isParam2Visible = value;
                RaisePropertyChanged(nameof(IsParam2Visible));
            }
        }


        private string _billerErrorMessage;
        public string BillerErrorMessage
        {
            get
            {
                return _billerErrorMessage;
            }
            set
            {
                _billerErrorMessage = value;
                RaisePropertyChanged(nameof(BillerErrorMessage));
            }
        }


        private string _param1ErrorMessage;
        public string Param1ErrorMessage
        {
            get
            {
                return _param1ErrorMessage;
            }
            set
            {
                _param1ErrorMessage = value;
                RaisePropertyChanged(nameof(Param1ErrorMessage));
            }
        }

        private string _param2ErrorMessage;
        public string Param2ErrorMessage
        {
            get
            {
                return _param2ErrorMessage;
            }
            set
            {
                _param2ErrorMessage = value;
                RaisePropertyChanged(nameof(Param2ErrorMessage));
            }
        }

        private string _param1Placeholder;
        public string Param1Placeholder
        {
            get { return _param1Placeholder; }
            set
            {
                _param1Placeholder = value;
                RaisePropertyChanged(nameof(Param1Placeholder));
            }
        }

        private string _param2Placeholder;
        public string Param2Placeholder
        {
            get { return _param2Placeholder; }
            set
            {
                _param2Placeholder = value;
                RaisePropertyChanged(nameof(Param2Placeholder));
            }
        }

        /// <summary>
        /// Public field that starts at the Biller label resource and also backs BillerNameLabel.
        /// </summary>
        public string billerNameLabel = Label.Biller;
        public string BillerNameLabel
        {
            get
            {
                return billerNameLabel;
            }
            set
            {
                billerNameLabel = value;
                RaisePropertyChanged(nameof(BillerNameLabel));
            }
        }

        private bool _isFetchAndPay;
        public bool IsFetchAndPay
        {
            get { return _isFetchAndPay; }
            set
            {
                _isFetchAndPay = value;
                RaisePropertyChanged(nameof(IsFetchAndPay));
            }
        }

        private string _consumerErrorMessage;
        public string ConsumerErrorMessage
        {
            get
            {
                return _consumerErrorMessage;
            }
            set
            {
                _consumerErrorMessage = value;
                RaisePropertyChanged(nameof(ConsumerErrorMessage));
            }
        }
        string dates;
        public string Dates
        {
            get
            {
                return dates;
            }
            set
            {
                dates = value;
                RaisePropertyChanged(nameof(Dates));
            }
        }
        string _dynamicEntry1;
        public string DynamicEntry1
        {
            get
            {
                return _dynamicEntry1;
            }
            set
            {
                _dynamicEntry1 = value;
                RaisePropertyChanged(nameof(DynamicEntry1));
            }
        }

        string _dynamicEntry2;
        public string DynamicEntry2
        {
            get
            {
                return _dynamicEntry2;
            }
            set
            {
                _dynamicEntry2 = value;
                RaisePropertyChanged(nameof(DynamicEntry2));
            }
        }

        public Command CmdCashOrCredit { get; set; }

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
        string labelCashColor;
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
        private bool _isCreditPayment;
        /// <summary>
        /// Selecting credit or cash sets both label colors. The two labels always hold opposite
        /// colors of the same pair, and the constructor starts in the cash-selected state.
        /// </summary>
        public bool IsCreditPayment
        {
            get { return _isCreditPayment; }
            set
            {
                _isCreditPayment = value;
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged(nameof(IsCreditPayment));
            }
        }

        public string PayType { get; set; }

        /// <summary>
        /// Command parameter from the view. Only the exact string "Credit" selects credit, and any
        /// other value selects cash. A null parameter throws on ToString.
        /// </summary>
        private void ExecuteCashOrCreditCommand(object obj)
        {
            // PayType is only stored here. The requests derive PaymentType from IsCreditPayment
            // instead: 1 for credit, 0 for cash.
            PayType = obj.ToString();

            IsCreditPayment = obj.ToString() == "Credit";
        }

        private string _customerMobileNo;
        /// <summary>
        /// Kept apart from SelectedEntity.CustomerMobileNo, which is the value GetCustomerName and
        /// the fetch and pay requests actually send.
        /// </summary>
        public string CustomerMobileNo
        {
            get
            {
                return _customerMobileNo;
            }
            set
            {
                _customerMobileNo = value;
                RaisePropertyChanged(nameof(CustomerMobileNo));
            }
        }

        public Command CmdConfirmPay { get; set; }
        /// <summary>
        /// Order matters in the constructor. SelectedEntity must exist before any setter that
        /// writes into it runs. GetServiceName must set ServiceEndPointName before GetBillerPicker
        /// builds its path. GetBillerPicker is async void, so the constructor returns at its first
        /// await and LstBiller fills in later.
        /// </summary>
        public BBPSViewModel(ServiceType serType)
        {
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            SelectedEntity = new BBPS();
            SelectedEntity.TransactionAmount = null;
            StrClassName = this.GetType().Name;
            // Called for its side effects on the path fields as well as for its return value.
            ServiceName = GetServiceName(serType);
            serviceType = serType;

            // Broadband, landline and water tax use fixed paths, with the same name for the biller
            // path and the service path.
            if (serType == ServiceType.BroadBand)
            {
                BillerServiceEndPoint = "broadband_bills";
                ServiceEndPoint = "broadband_bills";
            }
            else if (serType == ServiceType.Landline)
            {
                BillerServiceEndPoint = "landline_bills";
                ServiceEndPoint = "landline_bills";
            }
            else if (serType == ServiceType.WaterTax)
            {

                BillerServiceEndPoint = "water_tax";
                ServiceEndPoint = "water_tax";
            }
            else
            {
                // For electricity and mobile postpaid the endpoints come from the menu list; if
                // the list is not an ObservableCollection or has no matching entry, both endpoints
                // keep their empty initial values.
                if (Constant.MenuServiceList is ObservableCollection<ServiceList> list)
                {

                    // The Any check confirms an entry with this service's name exists before its
                    // EndPoint is read.
                    if (list.Any(i => i.ServiceName == ServiceName))
                    {
                        BillerServiceEndPoint = list.FirstOrDefault(i => i.ServiceName == KeyName.EBInstantPay)
                            .EndPoint;
                        ServiceEndPoint = list.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                    }
                }
            }
            

            CmdCheckBillAmount = new Command(ExecuteCheckBillAmountMethod);
            CmdCashOrCredit = new Command(ExecuteCashOrCreditCommand);

            CmdConfirmPay = new Command(ExecuteCmdConfirmPay);
            GetBillerPicker();
        }

        /// <summary>
        /// Sets the ServiceName, ServiceEndPointName and ServiceBillName fields as side effects.
        /// Every branch leaves ServiceBillName at "/FetchBill" and ServiceEndPointName at
        /// "/GetBiller"; an unlisted type falls back to the EBInstantPay name.
        /// </summary>
        private string GetServiceName(ServiceType serType)
        {
            // Defaults are set before the switch, so a type with no case still ends with a usable
            // name and both path suffixes.
            ServiceName = KeyName.EBInstantPay;
            ServiceEndPointName = "/GetBiller";
            ServiceBillName = "/FetchBill";

            switch (serType)
            {
                case ServiceType.eBInstantPay:
                    ServiceName = KeyName.EBInstantPay;
                    ServiceBillName = "/FetchBill";
                    break;
                case ServiceType.Landline:
                    ServiceName = KeyName.Landline;

                    break;
                case ServiceType.Postpaid:
                    ServiceName = KeyName.Postpaid;
                    ServiceBillName = "/FetchBill";
                    break;

                case ServiceType.BroadBand:
                    ServiceName = KeyName.BroadBand;

                    break;
                case ServiceType.WaterTax:
                    ServiceName = KeyName.WaterTax;
                    break;
            }

            return ServiceName;
        }

        /// <summary>
        /// Resets the fetched bill result. With ConsumerName empty and amount 0, confirm-pay in
        /// fetch mode stops until a new fetch succeeds. DueDate is left as it was.
        /// </summary>
        private void ReInitializeCheckBillForm()
        {
            SelectedEntity.ConsumerName = string.Empty;
            SelectedEntity.TransactionAmount = 0;
            Dates = string.Empty;
        }

        /// <summary>
        /// Async void, so the caller cannot await it, and every exception is caught, logged and
        /// shown here. It returns to the constructor at the await, before the list arrives.
        /// </summary>
        public async void GetBillerPicker()
        {
            try
            {
                var rq = new
                {
                    ServiceType = serviceType
                    ,
                    SubServiceId = serviceSubType
                };

                var requestPackage = new
                {
                    Credentials = Constant.Credentials,
                    Request = rq
                };

                // The path is built from ServiceEndPointName, so every service type
                // asks the same "ibill/GetBiller" path, and the category filter below is what
                // separates the lists.
                var zendabexData = await GenericService<BBPSBiller>.GetEntityList("ibill" + ServiceEndPointName, requestPackage);

                // A null response or null Result leaves LstBiller as it was, which is the empty
                // initial collection when called from the constructor.
                if (zendabexData != null && zendabexData.Result != null)
                {
                    LstBiller = new ObservableCollection<BBPSBiller>(zendabexData.Result);
                    // Each service type keeps only billers of its category. If none match, the
                    // full unfiltered list stays. For example, with 3 billers returned and 2
                    // marked "Electricity", the electricity view shows 2. A landline view with no
                    // "Landline Postpaid" entry shows all 3.
                    switch (serviceType)
                    {
                        case ServiceType.eBInstantPay:
                            var list = LstBiller.Where(i => i.BillerCategory == "Electricity").ToList();

                            if (list != null && list.Count > 0)
                            {
                                LstBiller = new ObservableCollection<BBPSBiller>(list);
                                // Only the electricity case picks a biller automatically.
                                // Assigning it runs the SelectedBiller setter, which configures
                                // the parameter entries and payment mode. The other types wait for
                                // the user to choose.
                                SelectedBiller = LstBiller[0];
                            }
                            break;
                        case ServiceType.Landline:
                            var list1 = LstBiller.Where(i => i.BillerCategory == "Landline Postpaid").ToList();

                            if (list1 != null && list1.Count > 0)
                            {
                                LstBiller = new ObservableCollection<BBPSBiller>(list1);
                            }
                            break;
                        case ServiceType.Postpaid:
                            var list2 = LstBiller.Where(i => i.BillerCategory == "Mobile Postpaid").ToList();

                            if (list2 != null && list2.Count > 0)
                            {
                                LstBiller = new ObservableCollection<BBPSBiller>(list2);
                            }
                            break;
                        case ServiceType.BroadBand:
                            var list3 = LstBiller.Where(i => i.BillerCategory == "Broadband Postpaid").ToList();
                            if (list3 != null && list3.Count > 0)
                            {
                                LstBiller = new ObservableCollection<BBPSBiller>(list3);
                            }
                            break;
                        case ServiceType.WaterTax:
                            var list4 = LstBiller.Where(i => i.BillerCategory == "Water").ToList();
                            if (list4 != null && list4.Count > 0)
                            {
                                LstBiller = new ObservableCollection<BBPSBiller>(list4);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetAntiVirusProductsPicker()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Looks up a customer by SelectedEntity.CustomerMobileNo. It fills CustomerId and
        /// CustomerName, and tells the view through the "IsEnabled" message whether an entry should
        /// be editable.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                var rq = new
                {
                    mobile = SelectedEntity.CustomerMobileNo
                };

                var requestPackage = new
                {
                    Credentials = Constant.Credentials,
                    Request = rq
                };

                UserDialogs.Instance.ShowLoading();

                var zendabexData = await GenericService<Customer>.Post("app_server/GetCustomer", requestPackage);

                if (zendabexData != null && zendabexData.Result != null)
                {
                    // An empty CustomerId becomes 0. A non-numeric one makes Convert.ToInt64 throw
                    // FormatException, which the catch handles after hiding the loading dialog.
                    SelectedEntity.CustomerId = !string.IsNullOrEmpty(zendabexData.Result.CustomerId) ?
                        Convert.ToInt64(zendabexData.Result.CustomerId) : 0;
                    SelectedEntity.CustomerName = zendabexData.Result.CustomerName;

                    // A found name sends false. A null result sends true. A result with an empty
                    // name sends nothing, so the view keeps its current state.
                    if (!string.IsNullOrEmpty(zendabexData.Result.CustomerName))
                    {
                        Messenger.Default.Send(false, "IsEnabled");
                    }


                }
                else
                {
                    var message = Label.EBInstantPay;
                    Messenger.Default.Send(true, "IsEnabled");
                }


                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCircleList()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Fetches the bill for the selected biller and parameters and stores the result in
        /// SelectedEntity for confirm-pay to use. The loading dialog shown first is hidden by the
        /// finally block on every path, including the early validation return.
        /// </summary>
        public async void ExecuteCheckBillAmountMethod()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Entity validation runs first, then the biller-specific required parameters. Each
                // failing parameter sets its own error text, and only the first failure is
                // reported.
                if (!SelectedEntity.ValidateProperties())
                {
                    return;
                }

                if (SelectedBiller != null)
                {
                    if (!string.IsNullOrEmpty(SelectedBiller.ParamName))
                    {
                        if (string.IsNullOrEmpty(SelectedEntity.ParamValue))
                        {
                            Param1ErrorMessage = string.Format(ErrorMessage.isrequired, SelectedBiller.ParamName);
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                    }
                    if (!string.IsNullOrEmpty(SelectedBiller.ParamName1))
                    {
                        if (string.IsNullOrEmpty(SelectedEntity.ParamValue1))
                        {
                            Param2ErrorMessage = string.Format(ErrorMessage.isrequired, SelectedBiller.ParamName1);
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                    }
                }
                var rq = new
                {
                    CustomerMobileNo = SelectedEntity.CustomerMobileNo,
                    CustomerName = SelectedEntity.CustomerName,
                    CustomerId = SelectedEntity.CustomerId,
                    BillerId = SelectedEntity.BillerId,
                    BillerName = SelectedEntity.BillerName,
                    ParamName = SelectedBiller.ParamName,
                    ParamValue = SelectedEntity.ParamValue,
                    ParamName1 = SelectedBiller.ParamName1,
                    ParamValue1 = SelectedEntity.ParamValue1,
                    PaymentType = IsCreditPayment ? 1 : 0,
                    ServiceType = serviceType,
                    ServiceSubType = serviceSubType
                };

                var requestPackage = new
                {
                    Credentials = Constant.Credentials,
                    Request = rq
                };

                // For example, a ServiceEndPoint of "landline_bills" posts to
                // "landline_bills/FetchBill".
                var zendabexData = await GenericService<FetchBill>.Post(ServiceEndPoint + ServiceBillName, requestPackage);

                // A null response or null Result leaves SelectedEntity unchanged, so any earlier
                // bill details stay in place.
                if (zendabexData != null && zendabexData.Result != null)
                {
                    SelectedEntity.ConsumerName = zendabexData.Result.ConsumerName;
                    SelectedEntity.DueDate = zendabexData.Result.DueDate;
                    SelectedEntity.TransactionId = zendabexData.Result.TransactionId;
                    SelectedEntity.TransactionRefId = zendabexData.Result.TransactionRefId;
                    SelectedEntity.TransactionAmount = zendabexData.Result.TransactionAmount;
                    // Going through the text property passes the amount back through its setter. A
                    // fetched 0 becomes the text "0" and then a null entity amount, and a missing
                    // amount becomes "" and also null.
                    TransactionAmount = zendabexData.Result.TransactionAmount.HasValue ? zendabexData.Result.TransactionAmount.Value.ToString() : "";
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowException(ex, "");
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCheckBillAmountMethod()");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Validates the form, enforces the rules of the current payment mode, and posts the
        /// payment. On success it asks the view, through the messenger, to navigate to the result.
        /// Each early return hides the loading dialog itself, and the final HideLoading covers the
        /// normal and exception paths.
        /// </summary>
        public async void ExecuteCmdConfirmPay()
        {
            UserDialogs.Instance.ShowLoading();
            try
            {

                // When entity validation fails, nothing else runs. The method only reaches the
                // final HideLoading, with no toast or message.
                if (SelectedEntity.ValidateProperties())
                {

                    if (SelectedBiller != null)
                    {
                        if (!string.IsNullOrEmpty(SelectedBiller.ParamName))
                        {
                            if (string.IsNullOrEmpty(SelectedEntity.ParamValue))
                            {
                                Param1ErrorMessage = string.Format(ErrorMessage.isrequired, SelectedBiller.ParamName);
                                UserDialogs.Instance.HideLoading();
                                return;
                            }
                        }
                        if (!string.IsNullOrEmpty(SelectedBiller.ParamName1))
                        {
                            if (string.IsNullOrEmpty(SelectedEntity.ParamValue1))
                            {
                                Param2ErrorMessage = string.Format(ErrorMessage.isrequired, SelectedBiller.ParamName1);
                                UserDialogs.Instance.HideLoading();
                                return;
                            }
                        }
                    }


                    // In fetch-and-pay mode, a successful fetch must have supplied a consumer
                    // name, a due date and a non-zero amount, otherwise payment is refused.
                    if (IsFetchAndPay)
                    {
                        if (string.IsNullOrEmpty(SelectedEntity.ConsumerName) ||
                                SelectedEntity.TransactionAmount == 0 || SelectedEntity.TransactionAmount == null || SelectedEntity.DueDate == null)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Toast(ErrorMessage.BillDetailsRequired);
                            return;
                        }
                    }
                    else
                    {
                        // In typed-amount mode, fetched bill details are cleared so they are not
                        // sent with a manually entered amount.
                        SelectedEntity.ConsumerName = "";
                        SelectedEntity.DueDate = null;
                    }

                    // This applies in both modes. For example, typing "0" leaves the amount null
                    // and stops payment here.
                    if (SelectedEntity.TransactionAmount == 0 || SelectedEntity.TransactionAmount == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast(ErrorMessage.AmountRequired);
                        return;
                    }

                    // These values are stored on the entity before the request is built, so the
                    // request and SelectedEntity agree.
                    SelectedEntity.PaymentType = IsCreditPayment ? 1 : 0;

                    SelectedEntity.ServiceSubType = serviceSubType;
                    SelectedEntity.ServiceType = (int)serviceType;


                    var rq = new
                    {
                        CustomerMobileNo = SelectedEntity.CustomerMobileNo,
                        CustomerName = SelectedEntity.CustomerName,
                        CustomerId = SelectedEntity.CustomerId,
                        TransactionType = SelectedEntity.TransactionType,
                        BillerId = SelectedEntity.BillerId,
                        BillerName = SelectedEntity.BillerName,
                        DueDate = SelectedEntity.DueDate,
                        TransactionId = SelectedEntity.TransactionId,
                        TransactionRefId = SelectedEntity.TransactionRefId
                                                , TransactionAmount = SelectedEntity.TransactionAmount
                                                , ParamValue = SelectedEntity.ParamValue ?? string.Empty
                                                , ParamValue1 = SelectedEntity.ParamValue1 ?? string.Empty,
                        ServiceType = SelectedEntity.ServiceType,
                        ServiceSubType = SelectedEntity.ServiceSubType,
                        PaymentType = SelectedEntity.PaymentType,
                        ParamName = SelectedBiller.ParamName,
                        ParamName1 = SelectedBiller.ParamName1
                    };

                    var requestPackage = new
                    {
                        Credentials = Constant.Credentials,
                        Request = rq
                    };

                    // For example, a ServiceEndPoint of "water_tax" posts to "water_tax/Pay".
                    var zendabexData = await GenericService<History>.Post(ServiceEndPoint + "/Pay", requestPackage);

                    if (zendabexData != null && zendabexData.Result != null)
                    {
                        // The navigation message is sent on the UI thread, carrying the "Payment
                        // Status" key and the returned History object.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var navigationParameter = new object[] { "Payment Status", zendabexData.Result };

                            Messenger.Default.Send(navigationParameter, Constant.NavigationWithObject);

                        });
                    }
                    else if (zendabexData != null && !string.IsNullOrEmpty(zendabexData.Message))
                    {
                        ZendabexMessage.ShowInformation(zendabexData.Message, "");
                    }

                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteRechargeMethod()");
                ZendabexMessage.ShowException(ex, "");
            }

            UserDialogs.Instance.HideLoading();
        }


    }
}
