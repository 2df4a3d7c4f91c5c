/*
 * Backs the transaction history screens: one constructor loads the last month of transactions for
 * a service type into a newest-first list with expandable rows, and the two others wrap a single
 * History for a details or payment-status screen. Each constructor maps the transaction type to a
 * service name and looks up that service's endpoint in the shared menu service list, so later
 * status checks reach the matching server route. Commands then work on shared state,
 * PrimaryEntityCollection for the list and SelectedEntity for the current transaction. Sharing
 * builds a text summary, a status refresh posts a check and writes the answer back into both, and
 * cancel or download branch to bus or astrology routes. The view is driven through Messenger
 * messages tagged with Label.PaymentStatus, which show or hide its check-status control, and
 * through navigation messages that carry a page key and an object.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Service;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Zendabex.Logger;
using jalleLio.Resources;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// PrimaryEntityCollection, PrimaryEntityList and SelectedEntity come from the base view model;
    /// the list binds to the collection and the detail commands read and replace SelectedEntity.
    /// </summary>
    public class HistoryViewModel : BaseViewModel<History>
    {
        /// <summary>
        /// List-screen constructor, for one service type or ServiceType.All: it resolves name and
        /// endpoints, starts the history fetch, creates the commands, then sets search and title
        /// text according to whether All was chosen.
        /// </summary>
        public HistoryViewModel(ServiceType serviceType)
        {
            // Set before the try so that the catch below logs the runtime class name rather than
            // the empty initial value.
            StrClassName = this.GetType().Name;
            try
            {
                // Each enum value maps to its service-name constant; any value not listed,
                // ServiceType.All included, gives string.Empty. For example ServiceType.BusBooking
                // yields Constant.BusBookingServiceName, which the menu lookup below then matches.
                ServiceName = serviceType == ServiceType.Recharge ? Constant.RechargeServiceName :
                              serviceType == ServiceType.BillPayment ? Constant.BillPaymentServiceName :
                              serviceType == ServiceType.EbBillPayment ? Constant.ElectricityBillPaymentServiceName :
                              serviceType == ServiceType.Antivirus ? Constant.AntivirusServiceName :
                              serviceType == ServiceType.GovtJobExam ? Constant.GovtJobExamServiceName :
                              serviceType == ServiceType.Imsecure ? Constant.ImSecureServiceName :
                              serviceType == ServiceType.BusBooking ? Constant.BusBookingServiceName :
                              serviceType == ServiceType.Astrology ? Constant.AstrologyServiceName :
                              serviceType == ServiceType.Support ? Constant.SupportTicketServiceName :
                              serviceType == ServiceType.EbInstantPay ? Constant.EBInstantPay :
                              serviceType == ServiceType.Postpaid ? Constant.Postpaid :
                              serviceType == ServiceType.Landline ? Constant.Landline :
                              serviceType == ServiceType.BroadBand ? Constant.Broadband :
                              serviceType == ServiceType.WaterTax ? Constant.Watertax :
                              serviceType == ServiceType.GovtBusBooking ? Constant.GovtBusBooking : string.Empty;

                // Default endpoint, kept when the menu list is missing or has no entry for this
                // service name.
                ServiceEndPoint = BusServiceEndPoint;

                // Astrology hides the check-status control at once; only receivers registered with
                // the Label.PaymentStatus token get this message.
                if (ServiceName == Constant.AstrologyServiceName)
                {
                    Messenger.Default.Send<string>(Constant.HideCheckStatus, Label.PaymentStatus);
                }
                // The as-cast gives null when the menu list is not an
                // ObservableCollection<ServiceList>, and then every lookup below is skipped so the
                // defaults stay.
                var objMenulist = Constant.MenuServiceList as ObservableCollection<ServiceList>;
                if (objMenulist != null)
                {

                    // Any guards the FirstOrDefault so that .EndPoint is never read from null;
                    // with duplicate names the first entry in menu order wins.
                    if (objMenulist.Any(i => i.ServiceName == ServiceName))
                    {
                        ServiceEndPoint = objMenulist.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                    }
                }

                // These run after the menu lookup, so the fixed broadband and landline routes take
                // precedence over whatever the menu supplied.
                if (serviceType == ServiceType.BroadBand)
                {
                    ServiceEndPoint = "broadband_bills";
                }
                else if (serviceType == ServiceType.Landline)
                {
                    ServiceEndPoint = "landline_bills";
                }

                // The cancellation endpoint is a static field, so the value found here applies to
                // every HistoryViewModel instance, not just this one.
                if (objMenulist != null)
                {
                    if (objMenulist.Any(i => i.ServiceName == BusServiceName))
                    {
                        BusCancellationServiceEndPoint = objMenulist.FirstOrDefault(i => i.ServiceName == BusServiceName).EndPoint;
                    }
                }

                // Same lookup for the astrology route used by cancel and download; it also writes
                // a static field shared by all instances.
                if (objMenulist != null)
                {
                    if (objMenulist.Any(i => i.ServiceName == AstrologyServiceName))
                    {
                        AstrologyCancellationServiceEndPoint = objMenulist.FirstOrDefault(i => i.ServiceName == AstrologyServiceName).EndPoint;
                    }
                }

                // Must be set before GetHistoryList, because the queued fetch reads
                // SelectedServiceType to build its filter.
                SelectedServiceType = serviceType;

                // Returns as soon as the fetch is queued on the main thread, so the commands below
                // are created before any data arrives.
                GetHistoryList();

                // Only this constructor creates CmdHistorydetailsRefresh; the single-transaction
                // constructors leave it null.
                CmdHistorydetailsRefresh = new Command<object>(ExecuteHistoryDetailsRefresh);
                CmdRefreshPaymentStatus = new Command(ExecuteRefreshPaymentStatus);

                CmdRepeat = new Command<object>(ExecuteRepeatCommand);
                CmdShareHistory = new Command<object>(ExceuteCmdShareHistory);
                CmdSharePaymentStatus = new Command<object>(ExecuteCmdSharePaymentStatus);
                CmdCancelBooking = new Command<object>(ExecuteCmdCancelBooking);
                CmdDownloadReport = new Command<object>(ExecuteCmdDownloadReport);
                // The placeholder mentions service search only when all services are listed
                // together.
                SearchPlaceHolder = SelectedServiceType == ServiceType.All ? Label.SearchNameMobileService
                    : Label.SearchNameMobile;

                // The search box is shown only for the combined ServiceType.All list.
                IsSearchVisible = SelectedServiceType == ServiceType.All;

                TitleTransactions = SelectedServiceType == ServiceType.All ? Label.AllTransactions : Label.Transactions;
            }
            catch (Exception ex)
            {
                // The exception is logged and shown; properties assigned before the failure keep
                // their values, and later commands stay null.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - HistoryViewModel()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Details constructor for one transaction: it resolves name and endpoint, creates the
        /// commands, stores the history as SelectedEntity, and either hides the check-status
        /// control or tells the user the status is still pending. No list is fetched, and a null
        /// history leaves everything unset.
        /// </summary>
        public HistoryViewModel(History history)
        {
            // Set before the try so the catch can name the class.
            StrClassName = this.GetType().Name;
            try
            {
                if (history != null)
                {
                    // Same mapping as the list constructor, except that EbInstantPay through
                    // WaterTax use KeyName values and GovtBusBooking is not listed, so it gives
                    // string.Empty here.
                    ServiceName = history.ServiceType == (int)ServiceType.Recharge ? Constant.RechargeServiceName :
                                  history.ServiceType == (int)ServiceType.BillPayment ? Constant.BillPaymentServiceName :
                                  history.ServiceType == (int)ServiceType.EbBillPayment ? Constant.ElectricityBillPaymentServiceName :
                                  history.ServiceType == (int)ServiceType.Antivirus ? Constant.AntivirusServiceName :
                                  history.ServiceType == (int)ServiceType.GovtJobExam ? Constant.GovtJobExamServiceName :
                                  history.ServiceType == (int)ServiceType.Imsecure ? Constant.ImSecureServiceName :
                                  history.ServiceType == (int)ServiceType.BusBooking ? Constant.BusBookingServiceName :
                                  history.ServiceType == (int)ServiceType.Astrology ? Constant.AstrologyServiceName :
                                  history.ServiceType == (int)ServiceType.Support ? Constant.SupportTicketServiceName :
                                  history.ServiceType == (int)ServiceType.EbInstantPay ? KeyName.EBInstantPay :
                                  history.ServiceType == (int)ServiceType.Postpaid ? KeyName.Postpaid :
                                  history.ServiceType == (int)ServiceType.Landline ? KeyName.Landline :
                                  history.ServiceType == (int)ServiceType.BroadBand ? KeyName.BroadBand :
                                  history.ServiceType == (int)ServiceType.WaterTax ? KeyName.WaterTax : string.Empty;

                    // Default route, used by ExecuteRefreshPaymentStatus when the menu supplies
                    // none.
                    ServiceEndPoint = BusServiceEndPoint;

                    // Astrology hides the check-status control right away.
                    if (ServiceName == Constant.AstrologyServiceName)
                    {
                        Messenger.Default.Send<string>(Constant.HideCheckStatus, Label.PaymentStatus);
                    }

                    // Menu lookup as in the list constructor; a missing or differently typed list
                    // keeps the default route.
                    var objMenulist = Constant.MenuServiceList as ObservableCollection<ServiceList>;
                    if (objMenulist != null)
                    {

                        if (objMenulist.Any(i => i.ServiceName == ServiceName))
                        {
                            ServiceEndPoint = objMenulist.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                        }
                    }

                    // Fixed routes for broadband, landline and water tax override the menu result,
                    // since they run after it.
                    if (history.ServiceType == ((int)ServiceType.BroadBand))
                    {
                        ServiceEndPoint = "broadband_bills";

                    }
                    else if (history.ServiceType == ((int)ServiceType.Landline))
                    {
                        ServiceEndPoint = "landline_bills";
                    }
                    else if (history.ServiceType == ((int)ServiceType.WaterTax))
                    {
                        ServiceEndPoint = "water_tax";
                    }

                    CmdRepeat = new Command<object>(ExecuteRepeatCommand);
                    CmdRefreshPaymentStatus = new Command(ExecuteRefreshPaymentStatus);
                    CmdShareHistory = new Command<object>(ExceuteCmdShareHistory);
                    // Commands read SelectedEntity only when executed, so assigning it between
                    // their creations has no effect on them.
                    SelectedEntity = history;
                    CmdSharePaymentStatus = new Command<object>(ExecuteCmdSharePaymentStatus);
                    CmdCancelBooking = new Command<object>(ExecuteCmdCancelBooking);
                    CmdDownloadReport = new Command<object>(ExecuteCmdDownloadReport);

                    // A null TransactionStatus throws here and lands in the catch, which logs and
                    // shows the exception.
                    if (SelectedEntity.TransactionStatus.ToLower() != Constant.PendingStatus)
                    {
                        // A finished transaction has no status to check, so the control is hidden.
                        Messenger.Default.Send<string>("HideCheckStatus", Label.PaymentStatus);
                    }
                    else
                    {
                        // A pending transaction keeps the control visible and shows the
                        // check-status hint.
                        ZendabexMessage.ShowInformation(Label.CheckStatusOnHistory);
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - HistoryViewModel()2");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Second details constructor: same mapping and menu lookup, but no astrology hide message,
        /// no fixed broadband, landline or water-tax routes, no download command and no pending
        /// check or hint.
        /// </summary>
        public HistoryViewModel(History history, bool CanShowPendingToasterMessage)
        {
            StrClassName = this.GetType().Name;
            try
            {
                if (history != null)
                {
                    // This mapping does include GovtBusBooking; anything unlisted gives
                    // string.Empty.
                    ServiceName = history.ServiceType == (int)ServiceType.Recharge ? Constant.RechargeServiceName :
                                  history.ServiceType == (int)ServiceType.BillPayment ? Constant.BillPaymentServiceName :
                                  history.ServiceType == (int)ServiceType.EbBillPayment ? Constant.ElectricityBillPaymentServiceName :
                                  history.ServiceType == (int)ServiceType.Antivirus ? Constant.AntivirusServiceName :
                                  history.ServiceType == (int)ServiceType.GovtJobExam ? Constant.GovtJobExamServiceName :
                                  history.ServiceType == (int)ServiceType.Imsecure ? Constant.ImSecureServiceName :
                                  history.ServiceType == (int)ServiceType.BusBooking ? Constant.BusBookingServiceName :
                                  history.ServiceType == (int)ServiceType.Astrology ? Constant.AstrologyServiceName :
                                  history.ServiceType == (int)ServiceType.Support ? Constant.SupportTicketServiceName :
                                  history.ServiceType == (int)ServiceType.EbInstantPay ? Constant.EBInstantPay :
                                  history.ServiceType == (int)ServiceType.Postpaid ? Constant.Postpaid :
                                  history.ServiceType == (int)ServiceType.BroadBand ? Constant.Broadband :
                                  history.ServiceType == (int)ServiceType.Landline ? Constant.Landline :
                                  history.ServiceType == (int)ServiceType.WaterTax ? Constant.Watertax :
                                  history.ServiceType == (int)ServiceType.GovtBusBooking ? Constant.GovtBusBooking : string.Empty;

                    // Default route, replaced only by a matching menu entry.
                    ServiceEndPoint = BusServiceEndPoint;

                    // The as-cast gives null when the list has another type, and then the default
                    // route stays.
                    var objMenulist = Constant.MenuServiceList as ObservableCollection<ServiceList>;
                    if (objMenulist != null)
                    {

                        if (objMenulist.Any(i => i.ServiceName == ServiceName))
                        {
                            ServiceEndPoint = objMenulist.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                        }
                    }

                    CmdRepeat = new Command<object>(ExecuteRepeatCommand);
                    CmdRefreshPaymentStatus = new Command(ExecuteRefreshPaymentStatus);
                    CmdShareHistory = new Command<object>(ExceuteCmdShareHistory);
                    // SelectedEntity is what the share, status and cancel commands act on for this
                    // screen.
                    SelectedEntity = history;
                    CmdSharePaymentStatus = new Command<object>(ExecuteCmdSharePaymentStatus);
                    CmdCancelBooking = new Command<object>(ExecuteCmdCancelBooking);
                }
            }
            catch (Exception ex)
            {
                // The trailing 3 in the log text tells this constructor apart from the other two.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - HistoryViewModel()3");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Clears the list, shows the loading dialog and queues the fetch on the main thread; the
        /// method returns before the request finishes, and the results, count message and
        /// empty-state flag are applied later by the queued work.
        /// </summary>
        public void GetHistoryList()
        {
            try
            {
                // Resetting first makes the list empty while loading, so a failed request ends
                // with IsNoRecordFoundVisible set to true.
                PrimaryEntityCollection = new ObservableCollection<History>();
                PrimaryEntityList = new List<History>();

                UserDialogs.Instance.ShowLoading();

                // The async lambda runs later; its own try handles request errors, while the outer
                // catch only covers failures while queueing it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The window is the past month up to now; AddMonths(-1) keeps the day and time
                    // and clamps to the last day of the earlier month when that month is shorter.
                    var filter = new
                    {
                        ServiceType = (int)SelectedServiceType,
                        FromDate = DateTime.Now.AddMonths(-1),
                        ToDate = DateTime.Now,
                        CustomerMobileNo = !string.IsNullOrEmpty(CustomerMobileNumber) ? CustomerMobileNumber : string.Empty
                    };

                    var request = new
                    {
                        Credential = Constant.Credentials,
                        Filter = filter
                    };

                    try
                    {
                        // One request brings back the whole window; no paging is done here.
                        var allHistory = await GenericService<History>

                            .GetEntityList("app_server/HistoryList", request);

                        if (allHistory != null && allHistory.Result != null)
                        {
                            // PrimaryEntityList keeps the server's order, while the bound
                            // collection below is sorted.
                            PrimaryEntityList = new List<History>(allHistory.Result.ToList());

                            // Newest first: items are ordered by TransactionTs descending.
                            PrimaryEntityCollection = new ObservableCollection<History>(allHistory.Result.OrderByDescending(x => x.TransactionTs));

                            // Clears any search text after a reload; the check skips a needless
                            // change notification when it is already empty.
                            if (!string.IsNullOrEmpty(SearchText))
                            {
                                SearchText = string.Empty;
                            }

                            // Shows the count followed by the resource text, for example 12
                            // results give "12 " plus Message.TransactionsFound.
                            ZendabexMessage.ShowInformation(PrimaryEntityCollection.Count + " " + jalleLio.Resources.MessageResources.Message.TransactionsFound);
                        }
                        else
                        {
                            // No result: the loading dialog is hidden and the list stays empty.
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetHistoryList()");
                        ZendabexMessage.ShowException(ex);
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                        // True for a null or empty collection, so it also covers the case where
                        // the request threw.
                        IsNoRecordFoundVisible = (PrimaryEntityCollection == null || PrimaryEntityCollection.Count == 0);
                    }

                });
            }
            catch (Exception ex)
            {
                // Only reached if queueing fails, so the loading dialog shown above is hidden
                // here.
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetHistoryList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        public Command CmdHistorySearch { get; set; }

        #region Properties
        public static bool ISBusy = true;

        ServiceType _selectedServiceType;
        /// <summary>
        /// Set by the list constructor before the fetch and read by GetHistoryList's filter.
        /// </summary>
        public ServiceType SelectedServiceType
        {
            get
            {
                return _selectedServiceType;
            }
            set
            {
                _selectedServiceType = value;
                RaisePropertyChanged(() => SelectedServiceType);
            }
        }

        ObservableCollection<KeyValuePair<int, string>> lstServiceType;
        public ObservableCollection<KeyValuePair<int, string>> LstServiceType
        {
            get
            {
                return lstServiceType;
            }
            set
            {
                lstServiceType = value;
                RaisePropertyChanged(() => LstServiceType);
            }
        }

        /// <summary>
        /// Assigning a row works as an accordion toggle: an expanded row collapses every row, while
        /// a collapsed row collapses the rest and expands itself. ExecuteCmdCancelBooking and
        /// ExecuteCmdDownloadReport assign this property too, so they toggle rows as a side effect.
        /// </summary>
        History selectedHistory;
        public History SelectedHistory
        {
            get
            {
                return selectedHistory;
            }
            set
            {
                selectedHistory = value;

                try
                {
                    // A null value, or a null or empty list, leaves every row as it is.
                    if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0 && SelectedHistory != null)
                    {
                        // IndexOf uses the History type's equality; a value not found in the list
                        // gives -1, so no row toggles, but the collection is still rebuilt below.
                        var index = PrimaryEntityCollection.IndexOf(SelectedHistory);
                        if (index >= 0)
                        {
                            if (PrimaryEntityCollection[index].CanShowFullDetails)
                            {
                                // ToList makes a copy only to get ForEach; the flags change on the
                                // shared History objects themselves.
                                PrimaryEntityCollection.ToList().ForEach(i => i.CanShowFullDetails = false);
                            }
                            else
                            {
                                PrimaryEntityCollection.ToList().ForEach(i => i.CanShowFullDetails = false);
                                PrimaryEntityCollection[index].CanShowFullDetails = true;
                            }
                        }

                        // Rebuilding the collection from the same items and raising
                        // PropertyChanged makes the list rebind and redraw the changed
                        // CanShowFullDetails flags.
                        var rs = PrimaryEntityCollection;
                        PrimaryEntityCollection = new ObservableCollection<History>(rs);
                        RaisePropertyChanged(() => PrimaryEntityCollection);
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Property - SelectedHistory()");
                    ZendabexMessage.ShowException(ex);
                }
            }
        }

        bool isRefreshingList;
        /// <summary>
        /// Drives the list's pull-to-refresh indicator, turned on and off by CmdRefreshList.
        /// </summary>
        public bool IsRefreshingList
        {
            get
            {
                return isRefreshingList;
            }
            set
            {
                isRefreshingList = value;
                RaisePropertyChanged(() => IsRefreshingList);
            }
        }

        /// <summary>
        /// Command properties are filled by the constructors; any a given constructor does not
        /// create stay null.
        /// </summary>
        public Command CmdRepeat { get; set; }

        public Command CmdShareHistory { get; set; }

        public Command CmdSharePaymentStatus { get; set; }

        /// <summary>
        /// Bound to ExecuteRefreshPaymentStatus, which checks SelectedEntity against this
        /// instance's ServiceEndPoint.
        /// </summary>
        public Command CmdRefreshPaymentStatus { get; set; }
        bool isSearchEnabled;
        public bool IsSearchEnabled
        {
            get
            {
                return isSearchEnabled;
            }
            set
            {
                isSearchEnabled = value;
                RaisePropertyChanged(() => IsSearchEnabled);
            }
        }

        bool isHistoryListVisible;
        public bool IsHistoryListVisible
        {
            get
            {
                return isHistoryListVisible;
            }
            set
            {
                isHistoryListVisible = value;
                RaisePropertyChanged(() => IsHistoryListVisible);
            }
        }

        bool isNoRecordFoundVisible;
        /// <summary>
        /// Set after every fetch attempt in GetHistoryList's finally block.
        /// </summary>
        public bool IsNoRecordFoundVisible
        {
            get
            {
                return isNoRecordFoundVisible;
            }
            set
            {
                isNoRecordFoundVisible = value;
                RaisePropertyChanged(() => IsNoRecordFoundVisible);
            }
        }

        bool isSearchVisible;
        public bool IsSearchVisible
        {
            get
            {
                return isSearchVisible;
            }
            set
            {
                isSearchVisible = value;
                RaisePropertyChanged(() => IsSearchVisible);
            }
        }

        string customerMobileNumber;
        /// <summary>
        /// Sent as CustomerMobileNo in the history filter; null is sent as an empty string.
        /// </summary>
        public string CustomerMobileNumber
        {
            get
            {
                return customerMobileNumber;
            }
            set
            {
                customerMobileNumber = value;
                RaisePropertyChanged(() => CustomerMobileNumber);
            }
        }

        bool isVisibility;

        string searchPlaceHolder;
        public string SearchPlaceHolder
        {
            get
            {
                return searchPlaceHolder;
            }
            set
            {
                searchPlaceHolder = value;
                RaisePropertyChanged(() => SearchPlaceHolder);

            }
        }

        string searchText;
        /// <summary>
        /// Cleared by GetHistoryList after each successful load.
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }

        string titleTransactions;
        public string TitleTransactions
        {
            get
            {
                return titleTransactions;
            }
            set
            {
                titleTransactions = value;
                RaisePropertyChanged(() => TitleTransactions);
            }
        }

        public Command CmdSearchPopUp { get; set; }

        /// <summary>
        /// Every constructor overwrites this with GetType().Name, which is the runtime type, so a
        /// derived class logs its own name.
        /// </summary>
        string StrClassName = string.Empty;

        /// <summary>
        /// Each read of this property builds a new Command. GetHistoryList returns at once, and
        /// StartNew with an async lambda yields a Task&lt;Task&gt;. Awaiting it waits only until
        /// the inner lambda reaches its first await, so IsRefreshingList turns false almost
        /// immediately, while the loading dialog is hidden about 3000 ms later from a pool thread.
        /// </summary>
        public Command CmdRefreshList
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        IsRefreshingList = true;
                        GetHistoryList();
                        await Task.Factory.StartNew(async () =>
                        {
                            await Task.Delay(3000);
                            UserDialogs.Instance.HideLoading();
                        });
                        IsRefreshingList = false;
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Property - CmdRefreshList()");
                        ZendabexMessage.ShowException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Created only by the list constructor; it opens the payment-status page for pending rows.
        /// </summary>
        public Command CmdHistorydetailsRefresh { get; set; }

        /// <summary>
        /// Created by all three constructors.
        /// </summary>
        public Command CmdCancelBooking { get; set; }

        /// <summary>
        /// Copied from the constants when the type initializes; used only as keys for the
        /// cancellation-endpoint lookups in the list constructor.
        /// </summary>
        private static string BusServiceName = Constant.BusBookingServiceName;
        private static string AstrologyServiceName = Constant.AstrologyServiceName;

        /// <summary>
        /// Created by the list constructor and the first details constructor only.
        /// </summary>
        public Command CmdDownloadReport { get; set; }

        /// <summary>
        /// Empty until a constructor maps the service type; it is the key for the menu endpoint
        /// lookup.
        /// </summary>
        private string ServiceName = string.Empty;
        /// <summary>
        /// These fields belong to each HistoryViewModel. Each constructor sets ServiceName and
        /// ServiceEndPoint, and the commands of that instance use its own values.
        /// </summary>
        private string ServiceEndPoint = BusServiceEndPoint;
        /// <summary>
        /// Default cancellation routes, used when the menu has no entry; because they are static,
        /// one constructor's lookup changes them for every instance.
        /// </summary>
        private static string BusCancellationServiceEndPoint = "bus_ticket";
        private static string AstrologyCancellationServiceEndPoint = "astro_vision";


        /// <summary>
        /// Used both as the field initializer and as each constructor's starting route.
        /// </summary>
        const string BusServiceEndPoint = "tb_request";

        /// <summary>
        /// Checks status automatically for a pending SelectedEntity. ExecuteRefreshPaymentStatus is
        /// async void, so this call returns at its first await and the HideLoading that follows
        /// runs while the status request is still in flight.
        /// </summary>
        public async void CheckPendingStatus()
        {
            try
            {
                // Status is lower-cased before being compared with Constant.PendingStatus; a null,
                // empty or non-pending status does nothing.
                if (SelectedEntity != null && !string.IsNullOrEmpty(SelectedEntity.TransactionStatus) && SelectedEntity.TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                {
                    UserDialogs.Instance.ShowLoading();
                    // Waits one second under the loading dialog before starting the check.
                    await Task.Delay(1000);

                    ExecuteRefreshPaymentStatus();

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - CheckPendingStatus()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Pops the current page off the main page's navigation stack, returning to the previous
        /// screen.
        /// </summary>
        private void ExecuteRepeatCommand(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Looks up the row by TransactionId and makes it SelectedEntity; only a pending row sends
        /// the navigation message, while other rows just change SelectedEntity. A null argument
        /// throws on ToString and is caught below.
        /// </summary>
        private void ExecuteHistoryDetailsRefresh(object TransactionId)
        {
            try
            {
                if (!string.IsNullOrEmpty(TransactionId.ToString()) && PrimaryEntityCollection != null)
                {
                    // SelectedEntity becomes null when no row has this id.
                    SelectedEntity = PrimaryEntityCollection.FirstOrDefault(i => i.TransactionId == (TransactionId.ToString()));

                    if (SelectedEntity != null && !string.IsNullOrEmpty(SelectedEntity.TransactionStatus) && SelectedEntity.TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                    {
                        // Page key and entity are packed into one array for the receiver
                        // registered on the "NavigationWithObject" token.
                        var navigationParameter = new object[] { "History Payment Status", SelectedEntity };
                        Messenger.Default.Send(navigationParameter, "NavigationWithObject");
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteHistoryDetailsRefresh()");
                ZendabexMessage.ShowException(ex);
            }
        }

        private void ExceuteCmdShareHistory(object TransactionId)
        {
            try
            {
                // When UserDetails is not a User the cast gives null, the next line throws, and
                // the catch logs it, so nothing is shared.
                var User = Constant.UserDetails as User;
                var userMesg = Environment.NewLine + "Thanks" + Environment.NewLine + Constant.UserName + Environment.NewLine + User.MobileNo;

                // The details screen passes no TransactionId and shares its SelectedEntity. A list
                // row passes its TransactionId: the row is found, its expansion toggled, and it is shared.
                if (SelectedEntity != null && TransactionId == null)
                {
                    Share(SelectedEntity);
                }
                else if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0 && PrimaryEntityCollection.Any(i => i.TransactionId == (TransactionId.ToString())))
                {
                    // The Any check above guarantees a match here.
                    var selectedHistory = PrimaryEntityCollection.FirstOrDefault(i => i.TransactionId == (TransactionId.ToString()));
                    var index = PrimaryEntityCollection.IndexOf(selectedHistory);
                    if (index >= 0)
                    {
                        // An expanded row collapses by itself, while a collapsed row collapses all
                        // the others before it expands.
                        if (PrimaryEntityCollection[index].CanShowFullDetails)
                        {
                            PrimaryEntityCollection[index].CanShowFullDetails = false;
                        }
                        else
                        {
                            PrimaryEntityCollection.ToList().ForEach(i => i.CanShowFullDetails = false);
                            PrimaryEntityCollection[index].CanShowFullDetails = true;
                        }
                    }

                    // The collection instance is kept; only a change notification is raised.
                    RaisePropertyChanged(() => PrimaryEntityCollection);

                    // Share then collapses every row and expands this one, whatever the toggle
                    // above chose.
                    Share(selectedHistory);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExceuteCmdShareHistory()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Shares the current details entity; a null SelectedEntity makes Share do nothing.
        /// </summary>
        private void ExecuteCmdSharePaymentStatus(object obj)
        {
            try
            {
                Share(SelectedEntity);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdSharePaymentStatus()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds a multi-line text summary of one transaction and passes it with a title to the
        /// platform IShare service, then leaves only that item expanded. Any failure is logged and
        /// shown instead of being shared.
        /// </summary>
        private void Share(History selectedItem)
        {
            try
            {
                if (selectedItem != null)
                {
                    // Only five types have a heading label; any other type, bus booking for
                    // example, gives an empty first line, so the message starts with a line break.
                    var serviceType = selectedItem.ServiceType == (int)ServiceType.Recharge ? Label.Recharge :
                                      selectedItem.ServiceType == (int)ServiceType.Antivirus ? Label.Antivirus :
                                      selectedItem.ServiceType == (int)ServiceType.BillPayment ? Label.Bill_Payments :
                                      selectedItem.ServiceType == (int)ServiceType.EbBillPayment ? Label.EbBillPayment :
                                      selectedItem.ServiceType == (int)ServiceType.GovtJobExam ? Label.Govt_Job_Exam : string.Empty;

                    // Any PaymentType other than Cash is shown as Label.Credit.
                    var message = serviceType + Environment.NewLine
                                  + Label.Customer_Name + ": " + selectedItem.CustomerName + Environment.NewLine
                                  + Label.Customer_Mobile_Number + ": " + selectedItem.CustomerMobileNo + Environment.NewLine
                                  + Label.OperatorName + ": " + selectedItem.OperatorName + Environment.NewLine
                                  + Label.TransactionAmount + ": " + selectedItem.TransactionAmount + Environment.NewLine
                                  + Label.TransactionId + ": " + selectedItem.TransactionId + Environment.NewLine
                                  + Label.TransactionStatus + ": " + selectedItem.TransactionStatus + Environment.NewLine
                                  + Label.TransactionTs + ": " + selectedItem.StrFrmtTransactionTime + Environment.NewLine
                                  + Label.Payment_Type + ": " + (selectedItem.PaymentType == (int)PaymentType.Cash ? Label.Cash : Label.Credit);

                    if (selectedItem.AdditionalInfo != null)
                    {
                        foreach (var item in selectedItem.AdditionalInfo)
                        {
                            // Skips null entries and empty or exactly "0" values; a value of
                            // "0.00" is still included.
                            if (item != null && !string.IsNullOrEmpty(item.FieldValue) && item.FieldValue != "0")
                            {
                                message = message + Environment.NewLine + item.FieldName + ": " + item.FieldValue;
                            }
                        }
                    }

                    // The thanks block with user name and mobile number is added only when
                    // UserDetails is a User.
                    var User = Constant.UserDetails as User;
                    if (User != null)
                    {
                        message += Environment.NewLine + Label.Thanks + Environment.NewLine + Constant.UserName + Environment.NewLine + User.MobileNo;
                    }

                    // The label and TransactionId are joined with no separator.
                    var title = Label.jalleLio + selectedItem.TransactionId;

                    // GlobalInstance returns the shared platform implementation rather than a new
                    // one for each call.
                    DependencyService.Get<IShare>(DependencyFetchTarget.GlobalInstance).Share(message, title);

                    // Collapses every listed row so that only the shared item ends up expanded.
                    if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                    {
                        PrimaryEntityCollection.ToList().ForEach(i => i.CanShowFullDetails = false);
                    }
                    selectedItem.CanShowFullDetails = true;
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - Share()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Opens a link-like value: as it stands when it is an absolute URI, else with an http
        /// scheme in front; a value that still cannot form a URI is not opened.
        /// </summary>
        public static void OpenLink(string value)
        {
            Uri uri;
            if (Uri.TryCreate(value, UriKind.Absolute, out uri) || Uri.TryCreate("http://" + value, UriKind.Absolute, out uri))
                Device.OpenUri(uri);
        }

        /// <summary>
        /// Posts a status check for SelectedEntity to ServiceEndPoint + "/CheckStatus", for example
        /// "tb_request/CheckStatus" with the default route. A result replaces SelectedEntity and
        /// the matching list row; without one, the server's message is shown. A null SelectedEntity
        /// throws and is caught, which also hides the loading dialog.
        /// </summary>
        public async void ExecuteRefreshPaymentStatus()
        {
            try
            {
                // The check-status control is hidden while the request runs; it is shown again
                // below only once a result arrives.
                Messenger.Default.Send<string>(Constant.HideCheckStatus, Label.PaymentStatus);
                UserDialogs.Instance.ShowLoading();

                var request = new
                {
                    Credential = Constant.Credentials,
                    ServiceType = SelectedEntity.ServiceType,
                    TransactionId = SelectedEntity.TransactionId
                };

                var result = await GenericService<History>.Post(ServiceEndPoint + "/CheckStatus", request);

                if (result != null && result.Result != null)
                {
                    // From here on, SelectedEntity is the server's copy of the transaction.
                    SelectedEntity = result.Result;
                    // A null TransactionStatus in the result throws here and is handled by the
                    // catch.
                    if (SelectedEntity != null && SelectedEntity.TransactionStatus.ToLower() == Constant.PendingStatus)
                    {
                        ZendabexMessage.ShowInformation(Label.CheckStatusOnHistory);
                    }

                    // Shown first, then hidden again below for a finished status: a "success"
                    // result ends hidden, while a pending one stays visible.
                    Messenger.Default.Send<string>(Constant.ShowCheckStatus, Label.PaymentStatus);

                    if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                    {
                        // The row is matched on the TransactionId of the fresh result.
                        var history = PrimaryEntityCollection.FirstOrDefault(i => i.TransactionId == SelectedEntity.TransactionId);
                        if (history != null)
                        {
                            var index = PrimaryEntityCollection.IndexOf(history);

                            if (SelectedEntity != null && index >= 0)
                            {
                                // Replacing through the indexer raises the collection's replace
                                // notification, so the bound row redraws with the new status.
                                PrimaryEntityCollection[index] = SelectedEntity;
                                if (SelectedEntity.TransactionStatus.ToLower() != Constant.PendingStatus)
                                {
                                    Messenger.Default.Send<string>(Constant.HideCheckStatus, Label.PaymentStatus);
                                }
                            }
                        }
                    }

                    // Covers the details screen, where the list is empty or lacks this
                    // transaction, so the hide above never ran.
                    if (!string.IsNullOrEmpty(SelectedEntity.TransactionStatus) && SelectedEntity.TransactionStatus.ToLower() != Constant.PendingStatus)
                    {
                        Messenger.Default.Send<string>(Constant.HideCheckStatus, Label.PaymentStatus);
                    }
                }
                else if (result != null && !string.IsNullOrEmpty(result.Message))
                {
                    // No result: the server's message is shown if it sent one; otherwise nothing
                    // is shown.
                    ZendabexMessage.ShowInformation(result.Message);
                }

                // Reached on both result branches; a null response only hides the loading dialog.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteRefreshPaymentStatus()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Bus tickets are recognised by a travel-date field. Astrology reports are recognised by
        /// the transaction's service type together with a download-url field. Any other transaction
        /// is ignored.
        /// </summary>
        private async void ExecuteCmdCancelBooking(object obj)
        {
            // The dialog is shown before the try and hidden after the catch, so it closes on every
            // path; the inner catches also hide it early.
            UserDialogs.Instance.ShowLoading();
            try
            {
                // Starts from the details entity, and assigning SelectedHistory toggles that row's
                // expansion through the setter.
                SelectedHistory = SelectedEntity;
                // A string argument from a list row picks that row instead, toggling again; an id
                // with no match leaves SelectedHistory null and nothing happens.
                if (obj is string pTransactionId && PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                {
                    SelectedHistory = PrimaryEntityCollection.FirstOrDefault(i => i.TransactionId == pTransactionId);
                }

                if (SelectedHistory != null)
                {
                    // A TravelDate field marks a bus ticket; this test runs first, so it wins even
                    // for astrology transactions.
                    if (SelectedHistory.AdditionalInfo != null && SelectedHistory.AdditionalInfo.Count > 0 && SelectedHistory.AdditionalInfo.Any(i => i.FieldName == Constant.TravelDate))
                    {
                        try
                        {
                            // Takes the first PnrNo field value; a missing or empty PNR ends the
                            // bus branch silently.
                            var PNRNo = SelectedHistory.AdditionalInfo.Where(i => i.FieldName == Constant.PnrNo).Select(i => i.FieldValue).FirstOrDefault();

                            if (!string.IsNullOrEmpty(PNRNo))
                            {
                                // The customer's mobile number is sent as the user name for the
                                // cancellation lookup.
                                var filter = new
                                {
                                    UserName = SelectedHistory.CustomerMobileNo,
                                    PNRNumber = PNRNo
                                };

                                var request = new
                                {
                                    Credential = Constant.Credentials,
                                    Filter = filter
                                };

                                // With the default route this posts to
                                // "bus_ticket/GetCancellation".
                                var allHistory = await GenericService<BusCancellation>.GetEntityList(BusCancellationServiceEndPoint + "/GetCancellation", request);

                                if (allHistory != null && allHistory.Result != null)
                                {
                                    // Navigates with the first cancellation record, which is null
                                    // when the list is empty.
                                    var navigationParameter = new object[] { "Bus Cancellation", allHistory.Result.FirstOrDefault() };
                                    Messenger.Default.Send(navigationParameter, Constant.NavigationWithObject);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            UserDialogs.Instance.HideLoading();
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCancelBooking()");
                            ZendabexMessage.ShowException(ex);
                        }
                    }
                    else if (SelectedHistory.ServiceType == (int)ServiceType.Astrology)
                    {
                        // Astrology cancel requires a DownloadUrl field; without it nothing
                        // happens.
                        if (SelectedHistory.AdditionalInfo != null && SelectedHistory.AdditionalInfo.Count > 0 && SelectedHistory.AdditionalInfo.Any(i => i.FieldName == Constant.DownloadUrl))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(SelectedHistory.TransactionId))
                                {
                                    var request = new
                                    {
                                        Credential = Constant.Credentials,
                                        ServiceType = SelectedHistory.ServiceType,
                                        TransactionId = SelectedHistory.TransactionId

                                    };
                                    // With the default route this posts to
                                    // "astro_vision/CancelReport".
                                    var result = await GenericService<History>.Post(AstrologyCancellationServiceEndPoint + "/CancelReport", request);

                                    if (result != null)
                                    {
                                        // Navigation happens whenever a response arrives, even
                                        // when its Result is null.
                                        var navigationParameter = new object[] { "Payment Status", result.Result };
                                        Messenger.Default.Send(navigationParameter, Constant.NavigationWithObject);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                UserDialogs.Instance.HideLoading();
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCancelBooking()");
                                ZendabexMessage.ShowException(ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCancelBooking()");
                ZendabexMessage.ShowException(ex);
            }
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Finds the listed row by id, which also toggles its expansion through SelectedHistory.
        /// For an astrology row with a DownloadUrl field, a pending status requests the report and
        /// opens the payment-status page, a success opens every link-like field value, and any
        /// other status does nothing.
        /// </summary>
        private async void ExecuteCmdDownloadReport(object obj)
        {
            UserDialogs.Instance.ShowLoading();
            try
            {
                // A null argument or a null list throws here and reaches the outer catch, which
                // shows the unreachable-service message.
                SelectedHistory = PrimaryEntityCollection.FirstOrDefault(i => i.TransactionId == obj.ToString());
                if (SelectedHistory != null)
                {
                    // Case-sensitive match on the row's ServiceName text, whereas cancel tests the
                    // numeric ServiceType.
                    if (SelectedHistory.ServiceName.Equals("Astrology"))
                    {
                        if (SelectedHistory.AdditionalInfo != null && SelectedHistory.AdditionalInfo.Count > 0 && SelectedHistory.AdditionalInfo.Any(i => i.FieldName == Constant.DownloadUrl))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(SelectedHistory.TransactionId))
                                {
                                    // A null TransactionStatus throws here and the inner catch
                                    // handles it.
                                    if (SelectedHistory.TransactionStatus.ToLower().Equals(Constant.PendingStatus))
                                    {
                                        var request = new
                                        {
                                            Credential = Constant.Credentials,
                                            ServiceType = SelectedHistory.ServiceType,
                                            TransactionId = SelectedHistory.TransactionId
                                        };
                                        // With the default route this posts to
                                        // "astro_vision/GetReport".
                                        var result = await GenericService<History>.Post(AstrologyCancellationServiceEndPoint + "/GetReport", request);

                                        if (result != null)
                                        {
                                            // Navigates even when the response carries a null
                                            // Result.
                                            var navigationParameter = new object[] { "Payment Status", result.Result };
                                            Messenger.Default.Send(navigationParameter, Constant.NavigationWithObject);
                                        }
                                    }
                                    else if (SelectedHistory.TransactionStatus.ToLower().Equals(Constant.SuccessStatus))
                                    {
                                        // Every matching field is opened, so two link-like values
                                        // open two pages.
                                        for (int i = 0; i < SelectedHistory.AdditionalInfo.Count; i++)
                                        {
                                            // The pattern is not anchored, so any value that
                                            // contains something link-like matches.
                                            Regex ItemRegex = new Regex("(?i)(http(s)?:\\/\\/)?(\\w{2,25}\\.)+\\w{3}([a-z0-9\\-?=$-_.+!*()]+)(?i)", RegexOptions.Singleline);

                                            // A null FieldValue makes IsMatch throw, which ends
                                            // the loop in the inner catch.
                                            if (ItemRegex.IsMatch(SelectedHistory.AdditionalInfo[i].FieldValue))
                                            {
                                                OpenLink(SelectedHistory.AdditionalInfo[i].FieldValue);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors here show the fixed unreachable-service message instead
                                // of exception details; the log text names
                                // ExecuteCmdCancelBooking.
                                UserDialogs.Instance.HideLoading();
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCancelBooking()");
                                ZendabexMessage.ShowInformation(jalleLio.Resources.ErrorMessageResources.ErrorMessage.UnreachableService);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Outer failures, such as a null argument or list, also show the
                // unreachable-service message.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdCancelBooking()");
                ZendabexMessage.ShowInformation(jalleLio.Resources.ErrorMessageResources.ErrorMessage.UnreachableService);
            }
            // Runs on every path, closing the dialog shown at the start.
            UserDialogs.Instance.HideLoading();
        }

        #endregion
    }
}
