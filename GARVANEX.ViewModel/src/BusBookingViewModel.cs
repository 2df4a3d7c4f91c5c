/*
 * Runs the bus-booking flow. It loads cities and suggests them as the agent types, searches buses
 * for a route and date, filters and sorts the results, fetches a seat layout, holds the chosen
 * seats against traveller details, and confirms payment. Each remote call appends a path to the
 * static ServiceEndPoint and sends Constant.Credentials with a Details object. The next page is
 * opened by sending a page name and this view-model through the MvvmLight Messenger. The steps
 * share state and must run in order: SelectedEntity carries route, date and sort choices,
 * TempSelectedAvailableBus carries the operator and schedule codes, and SelectedTravellerDetails
 * carries the hold results that payment sends back.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Service;
using GalaSoft.MvvmLight.Messaging;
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
using static jalleLio.Resources.ErrorMessageResources.ErrorMessage;
using Label = jalleLio.Resources.LabelResources.Label;


namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Bus Booking
    /// </summary>
    public class BusBookingViewModel : BaseViewModel<BusDetails>
    {
        #region public object
        /// <summary>
        /// Last non-null parameter passed to the A/C filter command. A value equal to "A/C" means
        /// A/C and any other value means non-A/C. ExecuteCmdApplyFilter copies it into
        /// TempObjAcNonAc.
        /// </summary>
        public object ObjAcNonAc;
        /// <summary>
        /// Last non-null parameter passed to the sleeper/seater filter command, where "Sleeper"
        /// selects sleeper and anything else selects seater. It is copied to TempObjSleeperSeater
        /// when filters are applied.
        /// </summary>
        public object ObjSleeperSeater;
        /// <summary>
        /// Snapshots of the filter parameters taken by ExecuteCmdApplyFilter. The constructor sets
        /// both to null, and ExecuteCmdResetFilter leaves them unchanged.
        /// </summary>
        public object TempObjAcNonAc;
        public object TempObjSleeperSeater;
        /// <summary>
        /// Filled in the constructor with the runtime type name and used only to label logged
        /// exceptions.
        /// </summary>
        private string StrClassName = string.Empty;
        /// <summary>
        /// Static and shared by all instances. The constructor matches this name against the menu
        /// service list to find the endpoint.
        /// </summary>
        public static string ServiceName = Constant.BusBookingServiceName;
        /// <summary>
        /// Static and shared by all instances, so each constructed view-model can overwrite it.
        /// Every request URL is this value followed by a path such as "/GetCity" or "/GetBus".
        /// </summary>
        public static string ServiceEndPoint = string.Empty;
        /// <summary>
        /// Comes from the constructor argument and is sent as ServiceType in the bus search
        /// request.
        /// </summary>
        public ServiceType SelectedServiceType = ServiceType.None;
        #endregion


        #region Funcs
        /// <summary>
        /// for item suggestion
        /// </summary>
        public Func<string, ICollection<string>, ICollection<string>> SortingAlgorithm { get; } = (text, values) => values.Where(x => x.ToLower().StartsWith(text.ToLower())).OrderBy(x => x).ToList();
        /// <summary>
        /// Same shape as SortingAlgorithm, but it keeps values that contain the typed text anywhere
        /// instead of only at the start. Matching ignores case, and the results are sorted
        /// alphabetically. For example, "an" matches both "Anand" and "Nandan".
        /// </summary>
        public Func<string, ICollection<string>, ICollection<string>> PassengerNameSortingAlgorithm { get; } = (text, values) => values.Where(x => x.ToLower().Contains(text.ToLower())).OrderBy(x => x).ToList();
        #endregion



        #region Generic Properties

        /// <summary>
        /// Set once in the constructor from GetWidth as a quarter of the main page width. It does
        /// not update if the page is resized later.
        /// </summary>
        public long SingleItemWidth { get; set; }

        /// <summary>
        /// Bus Type Flag
        /// </summary>
        public int busTypeFlag {
            // A/C filter state read by ExecuteCmdApplyFilter: 0 means no filter, 1 keeps A/C buses
            // and 2 keeps non-A/C buses. ExecuteCmdAcNonAcFilter toggles it and
            // ExecuteCmdResetFilter sets it back to 0.
            get; set;
        }

        /// <summary>
        /// Seating Type Flag
        /// </summary>
        public int seatingTypeFlag {
            // Seating filter state: 0 means no filter, 1 means sleeper and 2 means seater.
            // ExecuteCmdSleeperSeaterFilter toggles it and ExecuteCmdApplyFilter reads it.
            get; set;
        }

        /// <summary>
        /// Bus Timing Flag
        /// </summary>
        public int busTimeFlag {
            // Departure-time filter state: 0 means no filter, and 1 to 4 select the four six-hour
            // slots tested in the switch of ExecuteCmdApplyFilter.
            get; set;
        }

        /// <summary>
        /// Selected Passenger Detail
        /// </summary>
        public BusPassengerDetails SelectedPassengerDetail { get; set; }

        #endregion

        #region Commands


        /// <summary>
        /// Command Show Legend
        /// </summary>
        public Command CmdShowLegend { get; set; }


        /// <summary>
        /// Command Make a Call
        /// </summary>
        public Command CmdMakeACall { get; set; }

        /// <summary>
        /// Command Search Bus
        /// </summary>
        public Command CmdSearchBus { get; set; }

        /// <summary>
        /// Command Sort By
        /// </summary>
        public Command CmdSortBy { get; set; }

        /// <summary>
        /// Command Filter
        /// </summary>
        public Command CmdFilter { get; set; }

        /// <summary>
        /// Command Bus Type
        /// </summary>
        public Command CmdBusType { get; set; }

        /// <summary>
        /// Command Bus Name
        /// </summary>
        public Command CmdBusName { get; set; }

        /// <summary>
        /// Command Cancel PopUp
        /// </summary>
        public Command CmdCancelPopUp { get; set; }

        /// <summary>
        /// Command Apply Filter
        /// </summary>
        public Command CmdApplyFilter { get; set; }

        /// <summary>
        /// Command Apply Sort By
        /// </summary>
        public Command CmdApplySortBy { get; set; }

        /// <summary>
        /// Command Confirm Travel Details
        /// </summary>
        public Command CmdConfirmTravelDetails { get; set; }

        /// <summary>
        /// Command Confirm Pay
        /// </summary>
        public Command CmdConfirmPay { get; set; }

        /// <summary>
        /// Command Cash Or Credit
        /// </summary>
        public Command CmdCashOrCredit { get; set; }

        /// <summary>
        /// Command Tent Booking
        /// </summary>
        public Command CmdTentBooking { get; set; }

        /// <summary>
        /// Command Ac NonAc Filter
        /// </summary>
        public Command CmdAcNonAcFilter { get; set; }

        /// <summary>
        /// Command Sleeper Seater Filter
        /// </summary>
        public Command CmdSleeperSeaterFilter { get; set; }

        /// <summary>
        /// Command Bus Time Filter
        /// </summary>
        public Command CmdBusTimeFilter { get; set; }

        /// <summary>
        /// Command Reset Filter
        /// </summary>
        public Command CmdResetFilter { get; set; }

        /// <summary>
        /// Comamnd CancelPolicy
        /// </summary>
        public Command CmdCancelPolicy { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// List Sort By Fare
        /// </summary>
        public List<string> LstSortByFare
        {
            // SortByFare gives this list a single entry, so the only fare sort index the picker
            // can produce is 0. ExecuteCmdApplySortBy reads 0 as ascending fare.
            get; set;
        }

        /// <summary>
        /// List Sort By Departure
        /// </summary>
        public List<string> LstSortByDeparture
        {
            // Filled by SortByDeparture. Index 0 sorts earliest departure first and any other
            // index sorts latest first, through SelectedDepartureSorting and
            // ExecuteCmdApplySortBy.
            get;
            set;
        }

        /// <summary>
        /// List Sort By Arrival
        /// </summary>
        public List<string> LstSortByArrival
        {
            // Filled by SortByArrival. Index 0 orders buses by ascending arrival time and any
            // other index by descending arrival time.
            get;
            set;
        }


        /// <summary>
        /// List Customer Age
        /// </summary>
        public List<string> LstCustomerAge
        {
            // Replaced with an empty list each time the tent-booking step starts.
            get; set;
        }


        /// <summary>
        /// List Customer Gender
        /// </summary>
        public List<string> LstCustomerGender
        {
            get; set;
        }

        /// <summary>
        /// List Title Name
        /// </summary>
        public List<string> LstTitleName
        {
            // Built by GetTitleName. Each passenger row that GetPassengersList creates gets this
            // same list instance as its title choices.
            get; set;
        }

        /// <summary>
        /// LstSeatCreation
        /// </summary>
        public List<int> LstSeatCreation
        {
            get; set;
        }

        private List<string> _lstCustomerName;
        /// <summary>
        /// Replaced with an empty list at the start of the tent-booking step. Assigning a new list
        /// raises the change, so bound suggestion views refresh.
        /// </summary>
        public List<string> LstCustomerName
        {
            get { return _lstCustomerName; }
            set
            {
                _lstCustomerName = value;
                RaisePropertyChanged("LstCustomerName");
            }
        }

        private string selectedCustomerAge;
        /// <summary>
        /// Filled from the matched passenger's age whenever SelectedCustomerName is set.
        /// </summary>
        public string SelectedCustomerAge
        {
            get { return selectedCustomerAge; }
            set
            {
                selectedCustomerAge = value;
                RaisePropertyChanged("SelectedCustomerAge");
            }
        }

        private string strSeatsBooked;
        /// <summary>
        /// Text form of the selected seats, built by ConcateString, such as "4, 5, 6".
        /// </summary>
        public string StrSeatsBooked
        {
            get { return strSeatsBooked; }
            set { strSeatsBooked = value; RaisePropertyChanged("StrSeatsBooked"); }
        }


        /// <summary>
        /// Seat numbers picked by the agent. Their order decides the passenger numbering in
        /// GetPassengersList, the order of StrSeatsBooked and the order in which fares are summed.
        /// </summary>
        private List<string> lstSelectedSeatNumber = new List<string>();
        public List<string> LstSelectedSeatNumber
        {
            get { return lstSelectedSeatNumber; }
            set { lstSelectedSeatNumber = value; RaisePropertyChanged("LstSelectedSeatNumber"); }
        }

        private ObservableCollection<BusPassengerDetails> lstPassengerDetails = new ObservableCollection<BusPassengerDetails>();
        /// <summary>
        /// Passenger rows that SelectedCustomerName searches by exact name. A new bus selection and
        /// the tent-booking step both replace it with an empty collection.
        /// </summary>
        public ObservableCollection<BusPassengerDetails> LstPassengerDetails
        {
            get { return lstPassengerDetails; }
            set { lstPassengerDetails = value; RaisePropertyChanged("LstPassengerDetails"); }
        }

        private bool isCallBtnVisible;

        /// <summary>
        /// Call Button Visible
        /// </summary>
        public bool IsCallBtnVisible
        {
            get { return isCallBtnVisible; }
            set { isCallBtnVisible = value; RaisePropertyChanged("IsCallBtnVisible"); }
        }

        private BusSeat selectedBusSeat;
        /// <summary>
        /// Seat layout returned by "/GetSeat". ExecuteCmdConfirmTravelDetails prices the selected
        /// seats from its lower and upper deck lists.
        /// </summary>
        public BusSeat SelectedBusSeat
        {
            get { return selectedBusSeat; }
            set { selectedBusSeat = value; RaisePropertyChanged("SelectedBusSeat"); }
        }

        private List<string> lstToCity = new List<string>();
        /// <summary>
        /// Destination suggestions. Typing into StrToPlace replaces this list, and picking a source
        /// through SelectedFromCity also replaces it.
        /// </summary>
        public List<string> LstToCity
        {
            get { return lstToCity; }
            set
            {
                lstToCity = value;
                RaisePropertyChanged("LstToCity");
            }
        }

        private List<string> lstFromCity = new List<string>();

        public List<string> LstFromCity
        {
            get { return lstFromCity; }
            set
            {
                lstFromCity = value;
                RaisePropertyChanged("LstFromCity");
            }
        }
        private string selectedFromCity;
        /// <summary>
        /// Picking a source from the suggestion list sets the source id directly. Typing into
        /// StrFromPlace only sets the text, and the id is then resolved during search.
        /// </summary>
        public string SelectedFromCity
        {
            get { return selectedFromCity; }
            set
            {
                selectedFromCity = value;
                if (SelectedFromCity != null)
                {
                    // The chosen city is looked up by exact name, and the destination suggestions
                    // are rebuilt without it so the same city cannot be picked on both sides.
                    var source = LstCity.FirstOrDefault(i => i.PlaceName.Equals(SelectedFromCity));
                    // Source stores the city's id, which the search, seat and hold requests send.
                    // StrFromPlace keeps the name for validation and for the route title.
                    SelectedEntity.Source = source.PlaceId;
                    SelectedEntity.StrFromPlace = source.PlaceName;
                    // The comparison is by reference, so only that exact BusCity object is dropped
                    // from the destination list.
                    LstToCity = LstCity.Where(i => i != source).Select(z => z.PlaceName).ToList();
                }
                RaisePropertyChanged("SelectedFromCity");
            }
        }

        private string _strFromPlace;
        public string StrFromPlace
        {
            get
            {
                return _strFromPlace;
            }
            set
            {
                _strFromPlace = value;
                // The typed text is mirrored onto the entity on every change. The search command
                // validates SelectedEntity.StrFromPlace, so typed text counts even when nothing
                // was picked.
                SelectedEntity.StrFromPlace = StrFromPlace;
                // Suggestions are the cities whose names start with the typed text, ignoring case
                // and surrounding spaces, and leave out the city typed on the other side.
                if (!string.IsNullOrEmpty(StrFromPlace) && LstCity != null && LstCity.Count > 0)
                {
                    if (!string.IsNullOrEmpty(StrToPlace))
                    {
                        // For example, with cities "Pune" and "Puri" and "Puri" typed on the To
                        // side, typing " pu " gives ["Pune"]. Both names start with "pu", but
                        // "Puri" equals the other side.
                        LstFromCity = new List<string>(LstCity.Where(i =>
                       (i.PlaceName.ToLower().StartsWith(StrFromPlace.ToLower().Trim()))
                       && (i.PlaceName.ToLower() != StrToPlace.ToLower().Trim())).Select(x => x.PlaceName).ToList());
                    }
                    else
                    {
                        LstFromCity = new List<string>(LstCity.Where(i => (i.PlaceName.ToLower().StartsWith(StrFromPlace.ToLower().Trim()))).Select(x => x.PlaceName).ToList());
                    }
                }
                else
                {
                    // Empty input or an unloaded city list gives no suggestions.
                    LstFromCity = new List<string>();
                }
                RaisePropertyChanged("StrFromPlace");
            }
        }

        private string _strToPlace;
        public string StrToPlace
        {
            get
            {
                return _strToPlace;
            }
            set
            {
                _strToPlace = value;
                // Mirrors the typed destination onto the entity, in the same way that StrFromPlace
                // mirrors the source.
                SelectedEntity.StrToPlace = StrToPlace;
                if (!string.IsNullOrEmpty(StrToPlace) && LstCity != null && LstCity.Count > 0)
                {
                    if (!string.IsNullOrEmpty(StrFromPlace))
                    {
                        // This is the same filtering rule as the source side, with the roles of
                        // the two texts swapped.
                        LstToCity = new List<string>(LstCity.Where(i =>
                       (i.PlaceName.ToLower().StartsWith(StrToPlace.ToLower().Trim()))
                       && (i.PlaceName.ToLower() != StrFromPlace.ToLower().Trim())).Select(x => x.PlaceName).ToList());
                    }
                    else
                    {
                        LstToCity = new List<string>(LstCity.Where(i => (i.PlaceName.ToLower().StartsWith(StrToPlace.ToLower().Trim()))).Select(y => y.PlaceName).ToList());
                    }
                }
                else
                {
                    LstToCity = new List<string>();
                }
                RaisePropertyChanged("StrToPlace");
            }
        }


        private ObservableCollection<BusCity> lstCity = new ObservableCollection<BusCity>();
        /// <summary>
        /// Cities loaded by GetCity. Every suggestion list and every name-to-id lookup in this
        /// class is derived from this collection.
        /// </summary>
        public ObservableCollection<BusCity> LstCity
        {
            get { return lstCity; }
            set
            {
                lstCity = value;
                RaisePropertyChanged("LstCity");
            }
        }

        private ObservableCollection<AvailBus> lstAvailableBus = new ObservableCollection<AvailBus>();
        /// <summary>
        /// Full, unfiltered result of the last search. The filter and reset commands rebuild
        /// LstTempAvailableBus from it.
        /// </summary>
        public ObservableCollection<AvailBus> LstAvailableBus
        {
            get
            {
                return lstAvailableBus;
            }
            set
            {
                lstAvailableBus = value;
                RaisePropertyChanged("LstAvailableBus");
            }
        }

        private ObservableCollection<AvailBus> lstTempAvailableBus = new ObservableCollection<AvailBus>();
        public ObservableCollection<AvailBus> LstTempAvailableBus
        {
            get
            {
                return lstTempAvailableBus;
            }
            set
            {
                lstTempAvailableBus = value;
                // Every new filtered list also updates the empty/record-found flags, so the views
                // follow from assigning this property.
                IsNoRecordFoundVisible = LstTempAvailableBus == null || LstTempAvailableBus.Count == 0;
                IsRecordFound = !IsNoRecordFoundVisible;
                RaisePropertyChanged("LstTempAvailableBus");
            }
        }

        private ObservableCollection<BusBoardingPoints> lstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>();
        /// <summary>
        /// Boarding points for the selected bus. GetBusSeat fills it from the seat response.
        /// </summary>
        public ObservableCollection<BusBoardingPoints> LstBusBoardingPoint
        {
            get { return lstBusBoardingPoint; }
            set { lstBusBoardingPoint = value; RaisePropertyChanged("LstBusBoardingPoint"); }
        }
        private AvailBus tempSelectedAvailableBus;
        /// <summary>
        /// The bus whose operator code, schedule code, operator name, service tax and times go into
        /// the seat and hold requests.
        /// </summary>
        public AvailBus TempSelectedAvailableBus
        {
            get { return tempSelectedAvailableBus; }
            set { tempSelectedAvailableBus = value; RaisePropertyChanged("TempSelectedAvailableBus"); }
        }

        private AvailBus selectedAvailableBus;
        /// <summary>
        /// Setting null only raises the change. Any other value starts the seat flow for that bus.
        /// </summary>
        public AvailBus SelectedAvailableBus
        {
            get { return selectedAvailableBus; }
            set
            {
                selectedAvailableBus = value;
                if (SelectedAvailableBus != null)
                {
                    // Selecting a bus clears everything chosen for the previous bus: passengers,
                    // boarding points, seat data and selected seats.
                    TempSelectedAvailableBus = new AvailBus();
                    LstPassengerDetails = new ObservableCollection<BusPassengerDetails>();
                    LstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>();
                    LstPassenger = new ObservableCollection<PassengerDetails>();
                    // The boarding point is replaced only when one was set. Its setter then writes
                    // the new point's name onto SelectedTravellerDetails.
                    if (SelectedBusBoardingPoint != null)
                        SelectedBusBoardingPoint = new BusBoardingPoints();
                    if (SelectedBusSeat != null)
                    {
                        SelectedBusSeat = new BusSeat();
                    }
                    if (SelectedTravellerDetails != null)
                    {
                        SelectedTravellerDetails = new TravellerDetails();
                    }
                    if (SelectedBusSeat != null)
                    {
                        SelectedBusSeat = new BusSeat();
                    }
                    if (SelectedTravellerDetails != null)
                    {
                        SelectedTravellerDetails = new TravellerDetails();
                    }
                    // A new list is assigned instead of clearing the old one. Any other holder of
                    // the previous list keeps its contents.
                    if (LstSelectedSeatNumber != null && LstSelectedSeatNumber.Count > 0)
                    {
                        LstSelectedSeatNumber = new List<string>();
                    }
                    if (SelectedTravellerDetails != null && SelectedTravellerDetails.CustomerDetails != null)
                    {
                        SelectedTravellerDetails.CustomerDetails = new ObservableCollection<BusPassengerDetails>();
                        LstSelectedSeatNumber = new List<string>();
                    }
                    try
                    {
                        // The bus is copied to TempSelectedAvailableBus before the seat request
                        // because GetBusSeat and the hold request read the operator and schedule
                        // codes from it.
                        TempSelectedAvailableBus = SelectedAvailableBus;
                        // GetBusSeat is async void and runs without being awaited. The setter
                        // raises its change before the seat response arrives, and GetBusSeat
                        // reports its own errors.
                        GetBusSeat();
                    }
                    catch (Exception error)
                    {
                        ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Property - SelectedAvailableBus()");
                        ZendabexMessage.ShowException(error, "");
                    }
                }
                RaisePropertyChanged("SelectedAvailableBus");
            }
        }

        private string passengerAgeErrorMsg;
        public string PassengerAgeErrorMsg
        {
            get
            { return passengerAgeErrorMsg; }
            set
            {
                passengerAgeErrorMsg = value;
                RaisePropertyChanged("PassengerAgeErrorMsg");
            }
        }

        private string passengerNameEntryErrorMsg;

        public string PassengerNameEntryErrorMsg
        {
            get { return passengerNameEntryErrorMsg; }
            set { passengerNameEntryErrorMsg = value; RaisePropertyChanged("PassengerNameEntryErrorMsg"); }
        }



        private TravellerDetails selectedTravellerDetails;
        /// <summary>
        /// Traveller form data. ExecuteCmdTentBooking creates a fresh one. After a successful hold
        /// it also carries the transaction id, blocking code and cancel policy that
        /// ExecuteCmdConfirmPay sends.
        /// </summary>
        public TravellerDetails SelectedTravellerDetails
        {
            get { return selectedTravellerDetails; }
            set { selectedTravellerDetails = value; RaisePropertyChanged("SelectedTravellerDetails"); }
        }


        private string selectedCustomerName;
        /// <summary>
        /// Looks up the passenger by exact, case-sensitive name and copies that passenger's age
        /// into SelectedCustomerAge. An empty name leaves SelectedPassengerDetail as it was.
        /// </summary>
        public string SelectedCustomerName
        {
            get { return selectedCustomerName; }
            set
            {
                selectedCustomerName = value;
                if (!string.IsNullOrEmpty(SelectedCustomerName))
                    SelectedPassengerDetail = LstPassengerDetails.FirstOrDefault(i => i.PassengerName.Equals(SelectedCustomerName));
                SelectedCustomerAge = SelectedPassengerDetail.PassengerAge;
                RaisePropertyChanged("SelectedCustomerName");
            }
        }

        private BusBoardingPoints selectedBusBoardingPoint;
        public BusBoardingPoints SelectedBusBoardingPoint
        {
            get { return selectedBusBoardingPoint; }
            set
            {
                selectedBusBoardingPoint = value;
                if (SelectedBusBoardingPoint != null)
                {
                    // Choosing a boarding point writes its name onto the traveller details, so
                    // SelectedTravellerDetails must exist before this is set.
                    SelectedTravellerDetails.BoardingPointName = SelectedBusBoardingPoint.name;
                }
                RaisePropertyChanged("SelectedBusBoardingPoint");
            }
        }

        private bool _isBusy;
        public bool ISBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged("ISBusy"); }
        }

        private string lblCustomerAddress;
        public string LblCustomerAddress
        {
            get { return lblCustomerAddress; }
            set { lblCustomerAddress = value; RaisePropertyChanged("LblCustomerAddress"); }
        }

        private bool isPlaceHolderCustomerAddressVisible;
        public bool IsPlaceHolderCustomerAddressVisible
        {
            get { return isPlaceHolderCustomerAddressVisible; }
            set { isPlaceHolderCustomerAddressVisible = value; RaisePropertyChanged("IsPlaceHolderCustomerAddressVisible"); }
        }

        private string selectedToCity;
        /// <summary>
        /// Picking a destination from suggestions sets the destination id directly, mirroring
        /// SelectedFromCity.
        /// </summary>
        public string SelectedToCity
        {
            get { return selectedToCity; }
            set
            {
                selectedToCity = value;
                if (SelectedToCity != null)
                {
                    var destionation = LstCity.FirstOrDefault(i => i.PlaceName.Equals(SelectedToCity));
                    // Destination stores the city's id. The search compares it with Source to
                    // reject the same city on both sides.
                    SelectedEntity.Destination = destionation.PlaceId;
                    SelectedEntity.StrToPlace = destionation.PlaceName;
                    // Rebuilds the source suggestions without the picked destination object.
                    LstFromCity = LstCity.Where(i => i != destionation).Select(z => z.PlaceName).ToList();
                }
                RaisePropertyChanged("SelectedToCity");
            }
        }

        private string agentAddress;
        /// <summary>
        /// Copied from SelectedTravellerDetails.CustomerAddress when the tent-booking step starts.
        /// </summary>
        public string AgentAddress
        {
            get { return agentAddress; }
            set { agentAddress = value; RaisePropertyChanged("AgentAddress"); }
        }

        private string strErrorSource;
        /// <summary>
        /// The search command sets this. An empty value after validation means the source passed.
        /// </summary>
        public string StrErrorSource
        {
            get { return strErrorSource; }
            set { strErrorSource = value; RaisePropertyChanged("StrErrorSource"); }

        }

        private string strErrorDestination;

        public string StrErrorDestination
        {
            get { return strErrorDestination; }
            set { strErrorDestination = value; RaisePropertyChanged("StrErrorDestination"); }
        }

        private int seatCount;
        /// <summary>
        /// Sent as SeatCount in the hold request. GetPassengersList multiplies it into the list
        /// heights. It is not derived from LstSelectedSeatNumber here.
        /// </summary>
        public int SeatCount
        {
            get { return seatCount; }
            set { seatCount = value; RaisePropertyChanged("SeatCount"); }

        }

        private double baseFare;
        /// <summary>
        /// Sum of baseFare over the selected seats, recomputed by ExecuteCmdConfirmTravelDetails.
        /// </summary>
        public double BaseFare
        {
            get { return baseFare; }
            set { baseFare = value; RaisePropertyChanged("BaseFare"); }
        }

        private double serviceCharge;
        /// <summary>
        /// Sum of operatorServiceCharge over the selected seats, recomputed on each confirm.
        /// </summary>
        public double ServiceCharge
        {
            get { return serviceCharge; }
            set { serviceCharge = value; RaisePropertyChanged("ServiceCharge"); }
        }

        private double totalFare;
        /// <summary>
        /// Sum of seatFare over the selected seats. It is sent as TotalFare in the hold request.
        /// </summary>
        public double TotalFare
        {
            get { return totalFare; }
            set { totalFare = value; RaisePropertyChanged("TotalFare"); }
        }

        private string strBusList;
        /// <summary>
        /// Route title such as "Pune - Mumbai", set by the search whether or not buses were found.
        /// </summary>
        public string StrBusList
        {
            get { return strBusList; }
            set { strBusList = value; RaisePropertyChanged("StrBusList"); }
        }

        private string labelCashColor;
        /// <summary>
        /// Text colour for the Cash label. IsCreditPayment and the constructor keep it opposite to
        /// LabelCreditColor.
        /// </summary>
        public string LabelCashColor
        {
            get { return labelCashColor; }
            set { labelCashColor = value; RaisePropertyChanged("LabelCashColor"); }
        }


        private string labelCreditColor;
        public string LabelCreditColor
        {
            get { return labelCreditColor; }
            set { labelCreditColor = value; RaisePropertyChanged("LabelCreditColor"); }
        }


        private bool _isCreditPayment;
        /// <summary>
        /// Also selects PaymentMode in ExecuteCmdConfirmPay: true sends 1 and false sends 0.
        /// </summary>
        public bool IsCreditPayment
        {
            get { return _isCreditPayment; }
            set
            {
                _isCreditPayment = value;

                // Exactly one of the Cash and Credit labels is highlighted with the active colour;
                // the other gets the inactive colour.
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";

                // Cash gets the inactive colour exactly when credit is active.
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged("IsCreditPayment");
            }
        }

        private ObservableCollection<PassengerDetails> lstPassenger = new ObservableCollection<PassengerDetails>();
        /// <summary>
        /// A new bus selection replaces it with an empty collection.
        /// </summary>
        public ObservableCollection<PassengerDetails> LstPassenger
        {
            get { return lstPassenger; }
            set { lstPassenger = value; RaisePropertyChanged("LstPassenger"); }
        }

        private DateTime minimumDate;
        /// <summary>
        /// Today at construction, so the date picker cannot go into the past.
        /// </summary>
        public DateTime MinimumDate
        {
            get { return minimumDate; }
            set { minimumDate = value; RaisePropertyChanged("MinimumDate"); }
        }

        private DateTime dueDate;
        /// <summary>
        /// Each pick rewrites SelectedEntity.TravelDate. The constructor does not set DueDate; it
        /// writes today's date to TravelDate directly.
        /// </summary>
        public DateTime DueDate
        {
            get { return dueDate; }
            set
            {
                dueDate = value;
                if (DueDate != null)
                {
                    // The travel date is kept on the entity as text in Constant.DateFormat, which
                    // ConvertDateFormat later reads as dd-MM-yyyy.
                    SelectedEntity.TravelDate = DueDate.ToString(Constant.DateFormat);
                }
                RaisePropertyChanged("DueDate");
            }
        }

        private string passengerTitle;
        public string PassengerTitle
        {
            get { return passengerTitle; }
            set
            {
                passengerTitle = value;
                RaisePropertyChanged("PassengerTitle");
            }
        }

        private string selectedTitleName;
        /// <summary>
        /// A null title leaves PassengerTitle unchanged, so clearing the picker keeps the last
        /// title.
        /// </summary>
        public string SelectedTitleName
        {
            get { return selectedTitleName; }
            set
            {
                selectedTitleName = value;
                if (SelectedTitleName != null)
                {
                    PassengerTitle = SelectedTitleName;
                }
                RaisePropertyChanged("SelectedTitleName");
            }
        }

        private int listheight;
        /// <summary>
        /// Set by GetPassengersList to SeatCount times 100.
        /// </summary>
        public int Listheight
        {
            set
            {
                listheight = value;
                RaisePropertyChanged("Listheight");
            }
            get { return listheight; }
        }

        private bool isLegendVisible;
        /// <summary>
        /// Toggled together with IsClicked by ExecuteShowLegend.
        /// </summary>
        public bool IsLegendVisible
        {
            set
            {
                isLegendVisible = value;
                RaisePropertyChanged("IsLegendVisible");
            }
            get
            {
                return isLegendVisible;
            }

        }

        private int listDetailheight;
        /// <summary>
        /// Set by GetPassengersList to SeatCount times 32.
        /// </summary>
        public int ListDetailheight
        {
            set
            {
                listDetailheight = value;
                RaisePropertyChanged("ListDetailheight");
            }
            get
            {
                return listDetailheight;
            }
        }


        private DateTime theDate = new DateTime();
        /// <summary>
        /// Starts at the default DateTime value. This class does not otherwise set it.
        /// </summary>
        public DateTime TheDate
        {
            set
            {
                theDate = value;
                RaisePropertyChanged("TheDate");
            }
            get
            {

                return theDate;
            }
        }

        private int selectedFareSorting;
        /// <summary>
        /// Picker index for fare sorting. The setter stores the index on SelectedEntity through
        /// SortByFareOption, and ExecuteCmdApplySortBy reads it later.
        /// </summary>
        public int SelectedFareSorting
        {
            get { return selectedFareSorting; }
            set
            {
                selectedFareSorting = value;
                // Choosing a sort option only records it on the entity; sorting happens when the
                // sort popup is applied.
                SortByFareOption(selectedFareSorting);

                RaisePropertyChanged("SelectedFareSorting");
            }
        }

        private int selectedDepartureSorting;
        /// <summary>
        /// Picker index for departure sorting, stored as SelectedEntity.SortedDepartureValue.
        /// </summary>
        public int SelectedDepartureSorting
        {
            get { return selectedDepartureSorting; }
            set
            {
                selectedDepartureSorting = value;
                SortByDepartureOption(selectedDepartureSorting);
                RaisePropertyChanged("SelectedDepartureSorting");
            }
        }

        private int selectedArrivalSorting;
        /// <summary>
        /// Picker index for arrival sorting, stored as SelectedEntity.SortedArrivalValue.
        /// </summary>
        public int SelectedArrivalSorting
        {
            get { return selectedArrivalSorting; }
            set
            {
                selectedArrivalSorting = value;
                SortByArrivalOption(selectedArrivalSorting);
                RaisePropertyChanged("SelectedArrivalSorting");
            }
        }


        private Color acTypeColor;
        /// <summary>
        /// Fill of the A/C button. The filter commands decide the toggle by comparing it with
        /// Color.White, so it must only ever hold White or the #09384c colour.
        /// </summary>
        public Color AcTypeColor
        {
            get { return acTypeColor; }
            set { acTypeColor = value; RaisePropertyChanged("AcTypeColor"); }
        }


        private Color nonAcTypeColor;
        /// <summary>
        /// Fill of the non-A/C button, toggled between White and #09384c by
        /// ExecuteCmdAcNonAcFilter.
        /// </summary>
        public Color NonAcTypeColor
        {
            get { return nonAcTypeColor; }
            set { nonAcTypeColor = value; RaisePropertyChanged("NonAcTypeColor"); }
        }

        private Color sleeperTypeColor;
        /// <summary>
        /// Fill of the sleeper button. Its White or #09384c value decides whether the sleeper
        /// toggle turns on or off.
        /// </summary>
        public Color SleeperTypeColor
        {
            get { return sleeperTypeColor; }
            set { sleeperTypeColor = value; RaisePropertyChanged("SleeperTypeColor"); }
        }

        private Color seaterTypeColor;
        public Color SeaterTypeColor
        {
            get { return seaterTypeColor; }
            set { seaterTypeColor = value; RaisePropertyChanged("SeaterTypeColor"); }
        }

        // text color
        private Color acTextColor;
        /// <summary>
        /// A/C button text colour. The filter command flips it opposite to the fill, so a selected
        /// button shows White text on #09384c.
        /// </summary>
        public Color AcTextColor
        {
            get { return acTextColor; }
            set { acTextColor = value; RaisePropertyChanged("AcTextColor"); }
        }

        private Color nonAcTextColor;
        public Color NonAcTextColor
        {
            get { return nonAcTextColor; }
            set { nonAcTextColor = value; RaisePropertyChanged("NonAcTextColor"); }
        }

        private Color sleeperTextColor;
        public Color SleeperTextColor
        {
            get { return sleeperTextColor; }
            set { sleeperTextColor = value; RaisePropertyChanged("SleeperTextColor"); }
        }

        private Color nonSleeperTextColor;
        public Color NonSleeperTextColor
        {
            get { return nonSleeperTextColor; }
            set { nonSleeperTextColor = value; RaisePropertyChanged("NonSleeperTextColor"); }
        }

        private Color foreNoon1Color;
        /// <summary>
        /// Fill of the first time slot button (12 AM to 6 AM). The time filter toggles it between
        /// White and #09384c.
        /// </summary>
        public Color ForeNoon1Color
        {
            get { return foreNoon1Color; }
            set { foreNoon1Color = value; RaisePropertyChanged("ForeNoon1Color"); }
        }

        private bool isNoRecordFoundVisible;
        /// <summary>
        /// Kept as the opposite of IsRecordFound by the LstTempAvailableBus setter, the search
        /// command and the filter command.
        /// </summary>
        public bool IsNoRecordFoundVisible
        {
            get { return isNoRecordFoundVisible; }
            set { isNoRecordFoundVisible = value; RaisePropertyChanged("IsNoRecordFoundVisible"); }
        }

        private bool isRecordFound;
        public bool IsRecordFound
        {
            get { return isRecordFound; }
            set { isRecordFound = value; RaisePropertyChanged("IsRecordFound"); }
        }

        private bool isClicked = false;
        /// <summary>
        /// Legend toggle state: true after an odd number of taps on the legend command.
        /// </summary>
        public bool IsClicked
        {
            get { return isClicked; }
            set { isClicked = value; RaisePropertyChanged("IsClicked"); }
        }

        private Color foreNoon2Color;
        public Color ForeNoon2Color
        {
            get { return foreNoon2Color; }
            set { foreNoon2Color = value; RaisePropertyChanged("ForeNoon2Color"); }
        }

        private Color afterNoon1Color;
        public Color AfterNoon1Color
        {
            get { return afterNoon1Color; }
            set { afterNoon1Color = value; RaisePropertyChanged("AfterNoon1Color"); }
        }

        private Color afterNoon2Color;
        public Color AfterNoon2Color
        {
            get { return afterNoon2Color; }
            set { afterNoon2Color = value; RaisePropertyChanged("AfterNoon2Color"); }
        }

        // text colors
        private Color foreNoon1TextColor;
        public Color ForeNoon1TextColor
        {
            get { return foreNoon1TextColor; }
            set { foreNoon1TextColor = value; RaisePropertyChanged("ForeNoon1TextColor"); }
        }

        private Color foreNoon2TextColor;
        public Color ForeNoon2TextColor
        {
            get { return foreNoon2TextColor; }
            set { foreNoon2TextColor = value; RaisePropertyChanged("ForeNoon2TextColor"); }
        }

        private Color afterNoon1textColor;
        public Color AfterNoon1textColor
        {
            get { return afterNoon1textColor; }
            set { afterNoon1textColor = value; RaisePropertyChanged("AfterNoon1textColor"); }
        }

        private Color afterNoon2textColor;
        public Color AfterNoon2textColor
        {
            get { return afterNoon2textColor; }
            set { afterNoon2textColor = value; RaisePropertyChanged("AfterNoon2textColor"); }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Bus Booking Constructor
        /// </summary>
        public BusBookingViewModel(ServiceType serType)
        {
            // Stored first so that anything later in the constructor can read the service type.
            SelectedServiceType = serType;
            StrClassName = this.GetType().Name;
            try
            {
                #region Filter BeginingColorMethod

                // Every filter button starts unselected, which matches flags of 0.
                FilterBeginingColorMethod();

                #endregion
                // Cash is the default payment mode, matching IsCreditPayment starting as false.
                LabelCashColor = "#00A0E3";
                LabelCreditColor = "#cdd7db";
                // The call button shows only when Constant.IsAgentLocator is true.
                IsCallBtnVisible = Constant.IsAgentLocator;
                // The "as" cast yields null when the menu list is missing or of another type, and
                // the endpoint lookup is then skipped.
                var listService = Constant.MenuServiceList as ObservableCollection<ServiceList>;
                if (listService != null)
                {
                    if (listService.Any(i => i.ServiceName == ServiceName))
                    {
                        // The service endpoint is static and shared, taken from the menu entry
                        // whose name matches the bus booking service; without one it stays empty.
                        ServiceEndPoint = listService.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                    }
                }
                // SelectedEntity must exist before the next lines write TravelDate and before any
                // setter here writes to it.
                SelectedEntity = new BusDetails();
                // Needs Application.Current.MainPage to be set, because GetWidth reads its width.
                SingleItemWidth = GetWidth();
                MinimumDate = DateTime.Today;
                // TravelDate defaults to today in Constant.DateFormat, so a search without a date
                // pick uses today.
                SelectedEntity.TravelDate = DateTime.Today.ToString(Constant.DateFormat);
                // The three sort option lists and the title list are built before any view binds
                // to them.
                SortByFare();
                GetTitleName();


                SortByDeparture();
                SortByArrival();
                // No filter snapshot exists yet.
                TempObjAcNonAc = null;
                TempObjSleeperSeater = null;
                CmdShowLegend = new Command(ExecuteShowLegend);
                CmdSearchBus = new Command(ExucuteCmdSearchBus);
                CmdSortBy = new Command(ExucuteCmdSortBy);
                CmdFilter = new Command(ExucuteCmdFilter);
                CmdCancelPopUp = new Command(ExecuteCmdCancelPopUp);
                CmdCancelPolicy = new Command(ExecuteCmdCancelPolicy);
                CmdApplyFilter = new Command(ExecuteCmdApplyFilter);
                CmdResetFilter = new Command(ExecuteCmdResetFilter);
                CmdApplySortBy = new Command(ExecuteCmdApplySortBy);
                CmdConfirmTravelDetails = new Command(ExecuteCmdConfirmTravelDetails);
                CmdConfirmPay = new Command(ExecuteCmdConfirmPay);
                CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
                // The payment-mode command takes the tapped label as its parameter.
                CmdCashOrCredit = new Command<object>(ExecuteCashOrCreditCommand);
                CmdTentBooking = new Command(ExecuteCmdTentBooking);
                // These filter commands take the tapped button's parameter and pass it to the
                // handlers as an object.
                CmdAcNonAcFilter = new Command(ExecuteCmdAcNonAcFilter); // for filter Ac and NonAc filter
                CmdSleeperSeaterFilter = new Command(ExecuteCmdSleeperSeaterFilter);// for filter Sleeper and Seater
                CmdBusTimeFilter = new Command(ExecuteCmdBusTimeFilter); // for filter BusTiming filter

                // GetCity queues its work on the main thread and returns at once. The constructor
                // finishes before cities arrive, and suggestions stay empty until then.
                GetCity();
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Constructor - BusBookingViewModel()");
                ZendabexMessage.ShowException(error, "");
            }
        }
        /// <summary>
        /// Convert.ToInt64 rounds the width to the nearest whole number before the integer
        /// division. For example, 411.4 becomes 411, and 411 / 4 gives 102.
        /// </summary>
        public long GetWidth()
        {
            // The width is a quarter of the main page width, e.g. 360 gives 90.
            var sizeOfBus = Convert.ToInt64(Application.Current.MainPage.Width) / 4;
            return sizeOfBus;
        }

        /// <summary>
        /// Puts every filter button in its unselected look: White fill with #09384c text. The
        /// constructor and ExecuteCmdResetFilter both use it.
        /// </summary>
        public void FilterBeginingColorMethod()
        {
            // filter Begining color Method for all Colors and text color

            // for  ac, nonac filter
            AcTypeColor = Color.White;
            NonAcTypeColor = Color.White;

            // for sleeper filter
            SleeperTypeColor = Color.White;
            SeaterTypeColor = Color.White;

            // text color
            AcTextColor = Color.FromHex("#09384c");
            NonAcTextColor = Color.FromHex("#09384c");

            SleeperTextColor = Color.FromHex("#09384c");
            NonSleeperTextColor = Color.FromHex("#09384c");

            // for time filter
            ForeNoon1Color = Color.White;
            ForeNoon2Color = Color.White;
            AfterNoon1Color = Color.White;
            AfterNoon2Color = Color.White;

            // text color
            ForeNoon1TextColor = Color.FromHex("#09384c");
            ForeNoon2TextColor = Color.FromHex("#09384c");

            AfterNoon1textColor = Color.FromHex("#09384c");
            AfterNoon2textColor = Color.FromHex("#09384c");
        }

        /// <summary>
        /// Only stores the chosen index on the entity. No sorting happens here.
        /// </summary>
        public void SortByFareOption(int val)
        {
            SelectedEntity.SortedFareValue = val;
        }

        public void SortByArrivalOption(int val)
        {
            SelectedEntity.SortedArrivalValue = val;
        }

        public void SortByDepartureOption(int val)
        {
            SelectedEntity.SortedDepartureValue = val;
        }

        /// <summary>
        /// Loads the city list from "/GetCity" and replaces LstCity with the result. A null result
        /// or a failure leaves LstCity as it was.
        /// </summary>
        public void GetCity()
        {
            // The city list loads on the main thread so the loading dialog and the bound list are
            // updated from the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    UserDialogs.Instance.ShowLoading();
                    // The request body holds only the credentials.
                    var cred = new
                    {
                        Credentials = Constant.Credentials
                    };
                    var serviceResult = await GenericService<BusCity>.GetEntityList(ServiceEndPoint + "/GetCity", cred);
                    // A missing result leaves the current city list in place.
                    if (serviceResult != null && serviceResult.Result != null)
                    {
                        LstCity = new ObservableCollection<BusCity>(serviceResult.Result);
                    }
                }
                catch (Exception error)
                {
                    ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - GetCity()");
                    ZendabexMessage.ShowException(error, "");
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            });
        }

        #endregion

        /// <summary>
        /// Execute Cmd Cancel Policy
        /// </summary>
        public async void ExecuteCmdCancelPolicy()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    var param = new object[] { "bus booking cancellation", this };
                    Messenger.Default.Send(param, Constant.NavigationWithObject);
                }
                // The flag is cleared one second after every call, including calls that found it
                // already set.
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdCancelPolicy()");
                ZendabexMessage.ShowException(error, "");
            }
        }


        /// <summary>
        /// Execute Make a Phone Call
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(jalleLio.Resources.MessageResources.Message.AgentRequest, Label.Classifieds),
                  jalleLio.Resources.MessageResources.Message.StrMessage, "Ok", null);

            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(error, "");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Convert Date Formation
        /// SampleDate:- 20-10-2018 to 2018-10-20
        /// </summary>
        /// <param name="StrTravelDate"></param>
        /// <returns></returns>
        public string ConvertDateFormat(string StrTravelDate)
        {
            // Expects a dd-MM-yyyy string of at least 10 characters; for example "20-10-2018"
            // becomes "2018-10-20". Shorter input throws.
            string day = StrTravelDate.Substring(0, 2);
            string month = StrTravelDate.Substring(3, 2);
            string year = StrTravelDate.Substring(6, 4);
            return year + '-' + month + '-' + day;
        }

        /// <summary>
        /// Execute Show Legend
        /// </summary>
        public void ExecuteShowLegend()
        {
            if (IsClicked == false)
            {
                IsClicked = true;
                IsLegendVisible = true;
            }
            else
            {
                IsLegendVisible = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Get Bus Seat
        /// </summary>
        public async void GetBusSeat()
        {
            // IsBusyIndicatorLoading debounces repeated taps; the flag is released one second
            // after the work ends, whether or not the work ran.
            if (!IsBusyIndicatorLoading)
            {
                IsBusyIndicatorLoading = true;
                // Boarding points are cleared before the request, so a failed or empty response
                // leaves none from a previous bus.
                LstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>();
                try
                {
                    // Unlike the bus search, this request converts TravelDate with
                    // ConvertDateFormat. For example, "20-10-2018" is sent as "2018-10-20".
                    var obj = new
                    {
                        Source = SelectedEntity.Source,
                        Destination = SelectedEntity.Destination,
                        TravelDate = ConvertDateFormat(SelectedEntity.TravelDate),
                        OperatorCode = TempSelectedAvailableBus.operatorCode,
                        ScheduleCode = TempSelectedAvailableBus.scheduleCode
                    };
                    UserDialogs.Instance.ShowLoading();
                    var parameters = new
                    {
                        Credentials = Constant.Credentials,
                        Details = obj
                    };
                    var serviceResult = await GenericService<BusSeat>.Post(ServiceEndPoint + "/GetSeat", parameters);
                    if (serviceResult != null && serviceResult.Result != null)
                    {
                        SelectedBusSeat = serviceResult.Result;
                        // OrderBy is stable, so boarding points with equal times keep the order
                        // the service returned.
                        if (serviceResult.Result.SeatStructure != null && serviceResult.Result.SeatStructure.boardingPoints != null)
                        {
                            // Boarding points are shown in order of their time value.
                            LstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>(serviceResult.Result.SeatStructure.LstBoardingPoints.OrderBy(x => x.time));
                        }
                    }
                    // The loading dialog is hidden before the page opens or the message shows.
                    UserDialogs.Instance.HideLoading();
                    // The seat layout page opens only when a seat structure came back; otherwise
                    // the service message is shown and the agent stays on the bus list.
                    if (serviceResult != null && serviceResult.Result != null)
                    {
                        if (serviceResult.Result.SeatStructure != null)
                        {
                            var param = new object[] { "bus seat layout", this };
                            Messenger.Default.Send(param, Constant.NavigationWithObject);
                        }
                        else
                        {
                            // A response with no seat structure shows the service's message
                            // instead of opening the layout page.
                            ZendabexMessage.ShowInformation(serviceResult.Message, "");
                        }

                    }
                }
                catch (Exception error)
                {
                    // The loading dialog is hidden on failure too, because the normal hide is
                    // skipped by the exception.
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - GetBusSeat()");
                    ZendabexMessage.ShowException(error, "");
                }
            }
            await Task.Delay(1000);
            IsBusyIndicatorLoading = false;
        }


        /// <summary>
        /// Execute Cmd Search Bus
        /// </summary>
        public async void ExucuteCmdSearchBus()
        {
            if (!IsBusyIndicatorLoading)
            {
                IsBusyIndicatorLoading = true;
                try
                {
                    // Assigning an empty list through the setter also sets the no-record flags, so
                    // stale results disappear before validation.
                    LstTempAvailableBus = new ObservableCollection<AvailBus>();
                    LstAvailableBus = new ObservableCollection<AvailBus>();
                    UserDialogs.Instance.ShowLoading();
                    // Both error texts are cleared first so a later empty check means the place
                    // passed validation on this attempt.
                    StrErrorSource = StrErrorDestination = string.Empty;
                    if (string.IsNullOrEmpty(SelectedEntity.StrFromPlace))
                    {
                        StrErrorSource = SelectFromPlace;
                    }
                    if (string.IsNullOrEmpty(SelectedEntity.StrToPlace))
                    {
                        StrErrorDestination = SelectToPlace;
                    }
                    if (string.IsNullOrEmpty(StrErrorSource) && string.IsNullOrEmpty(StrErrorDestination))
                    {
                        // The typed places are trimmed and lower-cased before being matched
                        // against the suggestion lists, so the match is exact on the lower-cased
                        // name.
                        var fromPlace = SelectedEntity.StrFromPlace.Trim().ToLower();
                        var toPlace = SelectedEntity.StrToPlace.Trim().ToLower();
                        // Validity depends on the current suggestion lists. A place counts only if
                        // its lower-cased text equals a suggestion. For example, "pune" is valid
                        // while LstFromCity contains "Pune".
                        var isFromActive = LstFromCity.Any(f => f.ToLower().Equals(fromPlace));
                        var isToActive = LstToCity.Any(t => t.ToLower().Equals(toPlace));
                        // An empty place reports "select a place"; a non-empty place that is not
                        // in the current suggestion list reports "not valid".
                        StrErrorSource = string.IsNullOrEmpty(fromPlace) ? SelectFromPlace : (!isFromActive ? SourceIsNotValid : string.Empty);
                        StrErrorDestination = string.IsNullOrEmpty(toPlace) ? SelectToPlace : (!isToActive ? DestinationIsNotValid : string.Empty);
                        if (isFromActive)
                        {
                            // Ids are found by a lower-cased name match over the full city list.
                            // With duplicate names, the first city wins.
                            var source = LstCity.FirstOrDefault(f => f.PlaceName.ToLower().Equals(fromPlace));
                            SelectedEntity.Source = source.PlaceId;
                        }
                        if (isToActive)
                        {
                            var destination = LstCity.FirstOrDefault(f => f.PlaceName.ToLower().Equals(toPlace));
                            SelectedEntity.Destination = destination.PlaceId;
                        }
                    }
                    if (string.IsNullOrEmpty(StrErrorSource) && string.IsNullOrEmpty(StrErrorDestination))
                    {
                        // Source and destination ids must differ; the same city on both sides sets
                        // an error on the destination field instead of searching.
                        if (SelectedEntity.Source != SelectedEntity.Destination)
                        {
                            // TravelDate is sent as stored in Constant.DateFormat, not converted
                            // as in GetBusSeat.
                            var obj = new
                            {
                                Source = SelectedEntity.Source,
                                Destination = SelectedEntity.Destination,
                                TravelDate = SelectedEntity.TravelDate,
                                ServiceType = SelectedServiceType,
                                ServiceSubType = default(ServiceSubType),
                                TransactionId = "0"
                            };
                            var parameters = new
                            {
                                Credentials = Constant.Credentials,
                                Details = obj
                            };
                            // The response is read as BusDetails, and its AvailBus list becomes
                            // the search result.
                            var serviceResult = await GenericService<BusDetails>.Post(ServiceEndPoint + "/GetBus", parameters);
                            if (serviceResult != null && serviceResult.Result != null)
                            {
                                // The no-record flags are set here and set again by the
                                // LstTempAvailableBus setter below, so the final state follows the
                                // list's count.
                                IsNoRecordFoundVisible = false;
                                IsRecordFound = true;

                                // The route title is built with the first letter upper-cased and
                                // the rest lower-cased, e.g. "pune" becomes "Pune".
                                var fromplaceUpper = SelectedEntity.StrFromPlace.Substring(0, 1).ToUpper() + SelectedEntity.StrFromPlace.Substring(1).ToLower();
                                var toPlaceUpper = SelectedEntity.StrToPlace.Substring(0, 1).ToUpper() + SelectedEntity.StrToPlace.Substring(1).ToLower();
                                StrBusList = fromplaceUpper + " - " + toPlaceUpper;
                                LstAvailableBus = new ObservableCollection<AvailBus>(serviceResult.Result.AvailBus);
                                // LstAvailableBus keeps the full search result while
                                // LstTempAvailableBus is the copy that filters and sorts replace;
                                // reset rebuilds the copy from the full list.
                                LstTempAvailableBus = new ObservableCollection<AvailBus>(serviceResult.Result.AvailBus);
                                // The bus list page opens only when the service returned a result.
                                var param = new object[] { "bus list", this };
                                Messenger.Default.Send(param, Constant.NavigationWithObject);
                            }
                            else
                            {
                                // The lists are cleared in place; the setters do not run, so the
                                // flags are set explicitly just below.
                                LstAvailableBus.Clear();
                                LstTempAvailableBus.Clear();

                                var fromplaceUpper = SelectedEntity.StrFromPlace.Substring(0, 1).ToUpper() + SelectedEntity.StrFromPlace.Substring(1).ToLower();
                                var toPlaceUpper = SelectedEntity.StrToPlace.Substring(0, 1).ToUpper() + SelectedEntity.StrToPlace.Substring(1).ToLower();
                                StrBusList = fromplaceUpper + " - " + toPlaceUpper;
                                IsNoRecordFoundVisible = true;
                                IsRecordFound = false;
                            }
                        }
                        else
                        {
                            // The error lands on the destination field, and no request is sent.
                            StrErrorDestination = FromAndToPlaceNotSame;
                        }
                    }
                }
                catch (Exception error)
                {
                    ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExucuteCmdSearchBus()");
                    ZendabexMessage.ShowException(error, "");
                }
                // This runs after the try/catch, so the loading dialog is hidden whether
                // validation failed, the search succeeded or an exception occurred.
                UserDialogs.Instance.HideLoading();
            }
            // The busy flag is held for one extra second after the search so a double tap does not
            // start a second search.
            await Task.Delay(1000);
            IsBusyIndicatorLoading = false;
        }

        /// <summary>
        /// Execute Cash Or Credit Command
        /// </summary>
        /// <param name="obj"></param>
        void ExecuteCashOrCreditCommand(object obj)
        {
            // Any parameter other than the localized Credit label selects cash.
            IsCreditPayment = (obj.ToString() == Label.Credit) ? true : false;
        }


        /// <summary>
        /// Execute Cmd Tent Booking
        /// </summary>
        async void ExecuteCmdTentBooking()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    // The traveller details must be created before the boarding point below, whose
                    // setter writes the point's name onto them. GetPassengersList also adds rows
                    // to them.
                    SelectedTravellerDetails = new TravellerDetails();
                    SelectedBusBoardingPoint = new BusBoardingPoints();
                    // Passenger rows are built from LstSelectedSeatNumber and SeatCount as they
                    // stand when the step starts.
                    GetPassengersList();
                    LstPassengerDetails = new ObservableCollection<BusPassengerDetails>();
                    LstCustomerName = new List<string>();
                    LstCustomerAge = new List<string>();
                    // The address is copied only when Constant.UserDetails is a User with an
                    // address. Otherwise CustomerAddress keeps whatever the new TravellerDetails
                    // holds.
                    var user = Constant.UserDetails as User;
                    if (user != null && user.Address != null)
                    {
                        SelectedTravellerDetails.CustomerAddress = user.Address.ToString();
                    }
                    AgentAddress = SelectedTravellerDetails.CustomerAddress;
                    var param = new object[] { "bus travellers details", this };
                    Messenger.Default.Send(param, Constant.NavigationWithObject);
                }
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdTentBooking()");
                ZendabexMessage.ShowException(error, "");
            }
        }


        /// <summary>
        /// Execute Filter for AcNonAc
        /// </summary>
        /// <param name="objAcNonAc">
        /// null - Begining flag
        /// A/C - 1
        /// NonAc - 2
        /// </param>        
        private void ExecuteCmdAcNonAcFilter(object objAcNonAc)
        {
            try
            {
                if (objAcNonAc != null)
                {
                    ObjAcNonAc = objAcNonAc;
                    // The match is exact and case-sensitive. Any other non-null parameter takes
                    // the non-A/C branch.
                    if (objAcNonAc.ToString().Equals("A/C"))
                    {
                        // busTypeFlag 1 means A/C and 2 means non-A/C; tapping the active choice
                        // again clears it to 0, and tapping the other choice switches to it.
                        busTypeFlag = ((busTypeFlag == 0 || busTypeFlag == 2) ? 1 : 0);
                        AcTypeColor = ((AcTypeColor == Color.White) ? Color.FromHex("#09384c") : Color.White);
                        AcTextColor = ((AcTextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                        // if seleted button become black ( where turn out the non-selected button )
                        if (AcTypeColor == Color.FromHex("#09384c"))
                        {
                            NonAcTypeColor = Color.White;
                            NonAcTextColor = Color.FromHex("#09384c");
                        }
                    }
                    else // for nonAc
                    {
                        busTypeFlag = ((busTypeFlag == 0 || busTypeFlag == 1) ? 2 : 0);
                        NonAcTypeColor = ((NonAcTypeColor == Color.White) ? Color.FromHex("#09384c") : Color.White);
                        NonAcTextColor = ((NonAcTextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                        // if seleted button become black ( where turn out the non-selected button )
                        if (AcTypeColor == Color.FromHex("#09384c"))
                        {
                            AcTypeColor = Color.White;
                            AcTextColor = Color.FromHex("#09384c");
                        }
                    }
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdAcNonAcFilter()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Execute Filter for SleeperSeater
        /// </summary>
        /// <param name="objSleeperSeater">
        /// null -> begining flag
        /// Sleeper - 1
        /// Seater - 2
        /// </param>
        private void ExecuteCmdSleeperSeaterFilter(object objSleeperSeater)
        {
            try
            {
                if (objSleeperSeater != null)
                {
                    ObjSleeperSeater = objSleeperSeater;
                    // Only the exact text "Sleeper" selects sleeper. Every other value is treated
                    // as seater.
                    if (objSleeperSeater.ToString().Equals("Sleeper"))
                    {
                        // seatingTypeFlag 1 means sleeper and 2 means seater; the toggle works the
                        // same way as the A/C filter, with 0 meaning no filter.
                        seatingTypeFlag = ((seatingTypeFlag == 0 || seatingTypeFlag == 2) ? 1 : 0);
                        SleeperTypeColor = ((SleeperTypeColor == Color.White) ? Color.FromHex("#09384c") : Color.White);
                        SleeperTextColor = ((SleeperTextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                        // if seleted button become black ( where turn out the non-selected button )
                        if (SleeperTypeColor == Color.FromHex("#09384c"))
                        {
                            SeaterTypeColor = Color.White;
                            NonSleeperTextColor = Color.FromHex("#09384c");
                        }
                    }
                    else
                    {
                        seatingTypeFlag = ((seatingTypeFlag == 0 || seatingTypeFlag == 1) ? 2 : 0);
                        SeaterTypeColor = ((SeaterTypeColor == Color.White) ? Color.FromHex("#09384c") : Color.White);
                        NonSleeperTextColor = ((NonSleeperTextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                        // if seleted button become black ( where turn out the non-selected button )
                        if (SeaterTypeColor == Color.FromHex("#09384c"))
                        {
                            SleeperTypeColor = Color.White;
                            SleeperTextColor = Color.FromHex("#09384c");
                        }
                    }
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdSleeperSeaterFilter()");
                ZendabexMessage.ShowException(error, "");
            }
        }
        /// <summary>
        /// Execute Filter for BusTimeFilter
        /// </summary>
        /// <param name="departureTime">
        /// null - Begining flag
        /// foreNoon1 - 1
        /// foreNoon2 -2
        /// afterNoon1 - 3
        /// afterNoon2 - 4
        /// </param>
        private void ExecuteCmdBusTimeFilter(object departureTime)
        {
            try
            {
                if (departureTime != null)
                {
                    // An unknown parameter hits the default case and changes nothing.
                    switch (departureTime.ToString())
                    {
                        case "foreNoon1":
                            // busTimeFlag holds one time slot from 1 to 4, or 0 for none; tapping
                            // the active slot clears it and any other tap moves the selection, so
                            // at most one slot is active.
                            busTimeFlag = ((busTimeFlag == 0 || busTimeFlag == 2 || busTimeFlag == 3 || busTimeFlag == 4) ? 1 : 0);

                            ForeNoon1Color = ((ForeNoon1Color == Color.White) ? Color.FromHex("#09384c") : Color.White);
                            ForeNoon1TextColor = ((ForeNoon1TextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                            // if seleted button become black ( where turn out the non-selected button )
                            if (ForeNoon1Color == Color.FromHex("#09384c"))
                            {
                                ForeNoon2Color = Color.White;
                                ForeNoon2TextColor = Color.FromHex("#09384c");
                                AfterNoon1Color = Color.White;
                                AfterNoon1textColor = Color.FromHex("#09384c");
                                AfterNoon2Color = Color.White;
                                AfterNoon2textColor = Color.FromHex("#09384c");
                            }
                            break;

                        case "foreNoon2":
                            busTimeFlag = ((busTimeFlag == 0 || busTimeFlag == 1 || busTimeFlag == 3 || busTimeFlag == 4) ? 2 : 0);

                            ForeNoon2Color = ((ForeNoon2Color == Color.White) ? Color.FromHex("#09384c") : Color.White);
                            ForeNoon2TextColor = ((ForeNoon2TextColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                            // if seleted button become black ( where turn out the non-selected button )
                            if (ForeNoon2Color == Color.FromHex("#09384c"))
                            {
                                ForeNoon1Color = Color.White;
                                ForeNoon1TextColor = Color.FromHex("#09384c");
                                AfterNoon1Color = Color.White;
                                AfterNoon1textColor = Color.FromHex("#09384c");
                                AfterNoon2Color = Color.White;
                                AfterNoon2textColor = Color.FromHex("#09384c");
                            }
                            break;

                        case "afterNoon1":
                            busTimeFlag = ((busTimeFlag == 0 || busTimeFlag == 1 || busTimeFlag == 2 || busTimeFlag == 4) ? 3 : 0);

                            AfterNoon1Color = ((AfterNoon1Color == Color.White) ? Color.FromHex("#09384c") : Color.White);
                            AfterNoon1textColor = ((AfterNoon1textColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                            // if seleted button become black ( where turn out the non-selected button )
                            if (AfterNoon1Color == Color.FromHex("#09384c"))
                            {
                                ForeNoon1Color = Color.White;
                                ForeNoon1TextColor = Color.FromHex("#09384c");
                                ForeNoon2Color = Color.White;
                                ForeNoon2TextColor = Color.FromHex("#09384c");
                                AfterNoon2Color = Color.White;
                                AfterNoon2textColor = Color.FromHex("#09384c");
                            }
                            break;

                        case "afterNoon2":
                            busTimeFlag = ((busTimeFlag == 0 || busTimeFlag == 1 || busTimeFlag == 2 || busTimeFlag == 3) ? 4 : 0);

                            AfterNoon2Color = ((AfterNoon2Color == Color.White) ? Color.FromHex("#09384c") : Color.White);
                            AfterNoon2textColor = ((AfterNoon2textColor == Color.FromHex("#09384c")) ? Color.White : Color.FromHex("#09384c"));

                            // if seleted button become black ( where turn out the non-selected button )
                            if (AfterNoon2Color == Color.FromHex("#09384c"))
                            {
                                ForeNoon1Color = Color.White;
                                ForeNoon1TextColor = Color.FromHex("#09384c");
                                ForeNoon2Color = Color.White;
                                ForeNoon2TextColor = Color.FromHex("#09384c");
                                AfterNoon1Color = Color.White;
                                AfterNoon1textColor = Color.FromHex("#09384c");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdBusTimeFilter()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Execute Cmd Reset Filter
        /// </summary>
        private void ExecuteCmdResetFilter()
        {
            try
            {
                FilterBeginingColorMethod();
                // Only the flags and colours are reset here; the stored sort choices remain as
                // they were.
                busTimeFlag = 0;
                busTypeFlag = 0;
                seatingTypeFlag = 0;
                // The visible list is rebuilt from the full search result, which drops both
                // filters and any sort applied so far.
                LstTempAvailableBus = new ObservableCollection<AvailBus>(LstAvailableBus);
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdResetFilter()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Execute Cmd Sort By
        /// </summary>
        public async void ExucuteCmdSortBy()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    var param = new object[] { "bus list sort by", this };
                    Messenger.Default.Send(param, Constant.NavigationWithObject);
                }
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExucuteCmdSortBy()");
                ZendabexMessage.ShowException(error, "");
            }
        }


        /// <summary>
        /// Execute Cmd Filter
        /// </summary>
        public async void ExucuteCmdFilter()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    var param = new object[] { "bus list filter", this };
                    Messenger.Default.Send(param, Constant.NavigationWithObject);
                }
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExucuteCmdFilter()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Execute Cancel PopUp
        /// </summary>
        public void ExecuteCmdCancelPopUp()
        {
            NavigationExtension.PopPopupAsync(Application.Current.MainPage.Navigation);
        }

        /// <summary>
        /// Execute Cmd Apply Filter
        /// </summary>
        public void ExecuteCmdApplyFilter()
        {
            try
            {
                TempObjAcNonAc = ObjAcNonAc;
                TempObjSleeperSeater = ObjSleeperSeater;
                // Filters always start again from the full search result, so they combine the
                // current flags rather than narrowing an already-filtered list.
                LstTempAvailableBus = new ObservableCollection<AvailBus>(LstAvailableBus);
                if (busTypeFlag == 1)
                {
                    // acBus must equal "Yes" exactly, and "No" for the non-A/C case. Empty or
                    // differently written values drop out under either filter.
                    LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => !string.IsNullOrEmpty(a.acBus) && a.acBus.Equals("Yes")));
                }
                else if (busTypeFlag == 2)
                {
                    LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => !string.IsNullOrEmpty(a.acBus) && a.acBus.Equals("No")));
                }
                if (seatingTypeFlag == 1)
                {
                    // Sleeper keeps bus types that contain "Sleeper" but not "Semi Sleeper";
                    // seater keeps only bus types without "Sleeper", so semi-sleepers appear under
                    // neither.
                    LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => !string.IsNullOrEmpty(a.busType) && a.busType.Contains("Sleeper") && !a.busType.Contains("Semi Sleeper")));
                }
                else if (seatingTypeFlag == 2)
                {
                    LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => !string.IsNullOrEmpty(a.busType) && !a.busType.Contains("Sleeper")));
                }
                // Only the time of day is compared, so the date part of departureTime does not
                // matter. For example, 05:59 falls in slot 1 and 06:00 in slot 2.
                switch (busTimeFlag)
                {
                    case 1: // 12 AM - 6 AM
                        LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => a.departureTime.TimeOfDay >= new TimeSpan(00, 00, 00) && a.departureTime.TimeOfDay < new TimeSpan(06, 00, 00)));
                        break;
                    case 2: // 6 AM - 12 PM
                        LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => a.departureTime.TimeOfDay >= new TimeSpan(06, 00, 00) && a.departureTime.TimeOfDay < new TimeSpan(12, 00, 00)));
                        break;
                    case 3: // 12 PM - 6 PM
                        LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => a.departureTime.TimeOfDay >= new TimeSpan(12, 00, 00) && a.departureTime.TimeOfDay < new TimeSpan(18, 00, 00)));
                        break;
                    case 4: // 6 PM - 12 AM
                        // The evening slot ends at 23:59:59 so the four slots together cover the
                        // whole day, each lower bound inclusive.
                        LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.Where(a => a.departureTime.TimeOfDay >= new TimeSpan(18, 00, 00) && a.departureTime.TimeOfDay <= new TimeSpan(23, 59, 59)));
                        break;
                }
                // The no-record flags are set again here so the empty view updates after
                // filtering.
                IsNoRecordFoundVisible = LstTempAvailableBus == null || LstTempAvailableBus.Count == 0;
                IsRecordFound = !IsNoRecordFoundVisible;
                // The popup is closed without awaiting, after the list and flags are updated.
                NavigationExtension.PopPopupAsync(Application.Current.MainPage.Navigation);
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdApplyFilter()");
                ZendabexMessage.ShowException(error, "");
            }

        }

        /// <summary>
        /// Execute Cmd Apply Sort By
        /// </summary>
        public void ExecuteCmdApplySortBy()
        {
            try
            {
                // The popup is closed first; the sorts then run in order fare, departure, arrival,
                // so a later sort decides the final order.
                NavigationExtension.PopPopupAsync(Application.Current.MainPage.Navigation);
                if (SelectedEntity != null)
                {
                    // Fare sorting happens only for option 0, the single "low to high" entry.
                    if (SelectedEntity.SortedFareValue != null && SelectedEntity.SortedFareValue.Equals(0))
                        LstTempAvailableBus = new ObservableCollection<AvailBus>(LstTempAvailableBus.OrderBy(x => x.MinimumFare));
                    // Index 0 sorts earliest departure first; any other index sorts latest first.
                    if (SelectedEntity.SortedDepartureValue != null)
                        LstTempAvailableBus = SelectedEntity.SortedDepartureValue.Equals(0) ? new ObservableCollection<AvailBus>(LstTempAvailableBus.OrderBy(x => x.departureTime)) : new ObservableCollection<AvailBus>(LstTempAvailableBus.OrderByDescending(x => x.departureTime));
                    // Index 0 sorts earliest arrival first; any other index sorts latest first.
                    if (SelectedEntity.SortedArrivalValue != null)
                        LstTempAvailableBus = SelectedEntity.SortedArrivalValue.Equals(0) ? new ObservableCollection<AvailBus>(LstTempAvailableBus.OrderBy(x => x.arrivalTime)) : new ObservableCollection<AvailBus>(LstTempAvailableBus.OrderByDescending(x => x.arrivalTime));
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdApplySortBy()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Execute Cmd Confirm Travel Details
        /// </summary>
        public void ExecuteCmdConfirmTravelDetails()
        {
            try
            {
                // Fare totals are reset before summing so a second confirm does not add onto the
                // previous total; if no seat matches, all three stay 0.
                TotalFare = 0;
                BaseFare = 0;
                ServiceCharge = 0;
                if (LstSelectedSeatNumber != null && LstSelectedSeatNumber.Count > 0 && SelectedBusSeat != null
               && SelectedBusSeat.SeatStructure != null && SelectedBusSeat.SeatStructure.busMapStructure != null)
                {
                    // Either deck list may be null; each lookup below checks for that before
                    // searching.
                    var lstLower = SelectedBusSeat.SeatStructure.busMapStructure.lower;
                    var lstUpper = SelectedBusSeat.SeatStructure.busMapStructure.upper;
                    foreach (var seatNo in LstSelectedSeatNumber)
                    {
                        // A seat number is looked up in the lower deck first and only then in the
                        // upper deck, so a number present on both decks is priced once, from the
                        // lower deck. Seats found on neither deck add nothing to the fare.
                        if (lstLower != null && lstLower.Any(i => i.seatNumber == seatNo))
                        {
                            var seatDetails = lstLower.FirstOrDefault(i => i.seatNumber == seatNo);
                            // Each total is the sum over selected seats, e.g. two seats with
                            // seatFare 500 and 650 give TotalFare 1150.
                            TotalFare += seatDetails.seatFare;
                            BaseFare += seatDetails.baseFare;
                            ServiceCharge += seatDetails.operatorServiceCharge;
                        }
                        else
                        {
                            if (lstUpper != null && lstUpper.Any(i => i.seatNumber == seatNo))
                            {
                                var seatDetails = lstUpper.FirstOrDefault(i => i.seatNumber == seatNo);
                                TotalFare += seatDetails.seatFare;
                                BaseFare += seatDetails.baseFare;
                                ServiceCharge += seatDetails.operatorServiceCharge;
                            }
                        }
                    }
                }
                // The traveller form is validated and the seats held even when no fare could be
                // summed, because this call runs after the pricing block whatever its outcome.
                ConfirmTravellerDetails(false);
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdConfirmTravelDetails()");
                ZendabexMessage.ShowException(error, "");
            }

        }
        /// <summary>
        /// Confirm Traveller Details
        /// </summary>
        public async void ConfirmTravellerDetails(bool isErrorMessageInTravellerDetails)
        {
            // Constant.IsProcessBusy is shared across the app and guards against a second hold or
            // payment request while one is in flight. Every path that does not navigate away
            // clears it again; on success it stays set.
            if (!Constant.IsProcessBusy)
            {
                Constant.IsProcessBusy = true;
                UserDialogs.Instance.ShowLoading();
                try
                {
                    // The request is built only when the traveller form validates and the caller
                    // reports no pending error; otherwise the agent is told to fill all fields.
                    if (SelectedTravellerDetails.ValidateProperties() && !isErrorMessageInTravellerDetails)
                    {
                        // The hold request combines route and date from SelectedEntity, bus codes
                        // and times from TempSelectedAvailableBus, customer fields and the
                        // passenger rows from SelectedTravellerDetails, and the chosen boarding
                        // point. TravelDate is sent unconverted.
                        var objTravellerDetails = new
                        {
                            Source = SelectedEntity.Source,
                            Destination = SelectedEntity.Destination,
                            TravelDate = SelectedEntity.TravelDate,
                            ScheduleCode = TempSelectedAvailableBus.scheduleCode,
                            CustomerMobileNo = SelectedTravellerDetails.CustomerMobileNo,
                            CustomerId = SelectedTravellerDetails.CustomerId,
                            CustomerEmail = SelectedTravellerDetails.CustomerEmail,
                            CustomerName = SelectedTravellerDetails.CustomerDetails,
                            CustomerAddress = SelectedTravellerDetails.CustomerAddress,
                            CustomerCity = SelectedTravellerDetails.CustomerCity,
                            CustomerPincode = SelectedTravellerDetails.CustomerPincode,
                            SeatCount = SeatCount,
                            OperatorCode = TempSelectedAvailableBus.operatorCode,
                            OperatorName = TempSelectedAvailableBus.operatorName,
                            OperatorServiceTax = TempSelectedAvailableBus.operatorServiceTax,
                            ArrivalTime = TempSelectedAvailableBus.arrivalTime,
                            DepartureTime = TempSelectedAvailableBus.departureTime,
                            BoardingCode = SelectedBusBoardingPoint.code,
                            BoardingName = SelectedBusBoardingPoint.name,
                            TotalFare = TotalFare
                        };
                        var parameters = new
                        {
                            Credentials = Constant.Credentials,
                            Details = objTravellerDetails
                        };

                        // Posts the hold request to "/TentBooking". A result means the seats were
                        // held and returns the ids that payment needs.
                        var serviceResult = await GenericService<BusConfirmBooking>.Post(ServiceEndPoint + "/TentBooking", parameters);
                        if (serviceResult != null && serviceResult.Result != null)
                        {
                            // The transaction id, blocking code and cancel policy returned by the
                            // hold are kept on the traveller details because ExecuteCmdConfirmPay
                            // sends them back to confirm the booking.
                            SelectedTravellerDetails.TransactionId = serviceResult.Result.TransactionId;
                            SelectedTravellerDetails.BlockingCode = serviceResult.Result.BlockingCode;
                            SelectedTravellerDetails.CancelPolicy = serviceResult.Result.CancelPolicy;
                            SelectedTravellerDetails.Message = serviceResult.Result.Message;
                            SelectedTravellerDetails.Status = serviceResult.Result.Status;
                            // This path leaves the loading dialog open and Constant.IsProcessBusy
                            // set while the confirmation page opens.
                            var param = new object[] { "bus booking traveller confirmation", this };
                            Messenger.Default.Send(param, Constant.NavigationWithObject);
                        }
                        else
                        {
                            // A missing result clears the busy state and the loading dialog
                            // without showing any message.
                            Constant.IsProcessBusy = false;
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    else
                    {
                        Constant.IsProcessBusy = false;
                        ZendabexMessage.ShowInformation(FillAllFields, "");
                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception error)
                {
                    UserDialogs.Instance.HideLoading();
                    Constant.IsProcessBusy = false;
                    ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ConfirmTravellerDetails()");
                    ZendabexMessage.ShowException(error, "");
                }
            }
        }

        /// <summary>
        /// Execute Cmd Confirm Pay
        /// </summary>
        public async void ExecuteCmdConfirmPay()
        {
            // This uses the same process-wide busy flag as the hold, so payment cannot start while
            // a hold or another payment is running.
            if (!Constant.IsProcessBusy)
            {
                Constant.IsProcessBusy = true;
                UserDialogs.Instance.ShowLoading();
                try
                {
                    // PaymentMode is 1 for credit and 0 for cash, taken from IsCreditPayment at
                    // the moment of the tap.
                    var obj = new
                    {
                        TransactionId = SelectedTravellerDetails.TransactionId,
                        BlockingCode = SelectedTravellerDetails.BlockingCode,
                        CancelPolicy = (object)SelectedTravellerDetails.CancelPolicy,
                        Source = 10,
                        Redeem = 0,
                        PaymentMode = IsCreditPayment ? 1 : 0
                    };
                    var parameters = new
                    {
                        Credentials = Constant.Credentials,
                        Details = obj
                    };
                    var serviceResult = await GenericService<History>.Post(ServiceEndPoint + "/ConfirmBooking", parameters);
                    if (serviceResult != null && serviceResult.Result != null)
                    {
                        // On success the booking history result, not this view-model, is passed to
                        // the payment status page.
                        var param = new object[] { "Payment Status", serviceResult.Result };
                        Messenger.Default.Send(param, Constant.NavigationWithObject);
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        // The service message is shown only when the service supplied a non-empty
                        // one; otherwise the failure is silent.
                        if (serviceResult != null && !string.IsNullOrEmpty(serviceResult.Message))
                        {
                            ZendabexMessage.ShowInformation(serviceResult.Message, "");
                        }
                        Constant.IsProcessBusy = false;
                    }
                }
                catch (Exception error)
                {
                    UserDialogs.Instance.HideLoading();
                    Constant.IsProcessBusy = false;
                    ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ExecuteCmdConfirmPay()");
                    ZendabexMessage.ShowException(error, "");
                }
            }
        }

        /// <summary>
        /// Concate string
        /// </summary>
        private void ConcateString()
        {
            try
            {
                StrSeatsBooked = string.Empty;
                foreach (var s in LstSelectedSeatNumber)
                {
                    if (!string.IsNullOrEmpty(StrSeatsBooked))
                    {
                        // Seats are joined with ", ", e.g. "4, 5, 6".
                        StrSeatsBooked = StrSeatsBooked + ", " + s;
                    }
                    else
                    {
                        StrSeatsBooked = s;
                    }
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - ConcateString()");
                ZendabexMessage.ShowException(error, "");
            }
        }

        /// <summary>
        /// Get TitleName
        /// </summary>
        public void GetTitleName()
        {
            LstTitleName = new List<string> { "Mr", "Mrs", "Miss" };
        }

        #region sort function
        /// <summary>
        /// Sort By Fare
        /// </summary>
        public void SortByFare()
        {
            LstSortByFare = new List<string>
            {
                Label.LowToHigh
            };
        }

        /// <summary>
        /// Sort By Departure
        /// </summary>
        public void SortByDeparture()
        {
            LstSortByDeparture = new List<string>
            {
                Label.EarliestToLate,
                Label.LateToEarliest
            };
        }

        /// <summary>
        ///  Sort By Arrival
        /// </summary>
        public void SortByArrival()
        {
            LstSortByArrival = new List<string>
            {
                Label.ReachingEarly,
                Label.ReachingLate
            };
        }
        #endregion

        /// <summary>
        /// GetPassengersList
        /// </summary>
        public void GetPassengersList()
        {
            try
            {
                // SelectedTitleIndex -1 leaves each row's title picker with no selection. SeatNo
                // ties each row to its seat in selection order.
                for (int i = 0; i < LstSelectedSeatNumber.Count; i++)
                {
                    // One blank passenger row is added per selected seat, labelled Passenger 1,
                    // Passenger 2 and so on in seat order.
                    SelectedTravellerDetails.CustomerDetails.Add(new BusPassengerDetails()
                    {
                        PassengerName = string.Empty,
                        PassengerAge = string.Empty,
                        PassengerGender = string.Empty,
                        LstCustomerTitle = LstTitleName,
                        SelectedTitleIndex = -1,
                        SeatNo = LstSelectedSeatNumber[i],
                        Traveller = (Label.Passenger + " " + (i + 1))
                    });
                }
                // List heights follow SeatCount, 100 and 32 units per seat, e.g. 3 seats give 300
                // and 96.
                Listheight = (SeatCount * 100);
                ListDetailheight = (SeatCount * 32);
                // With no selected seats, ConcateString is skipped and StrSeatsBooked keeps its
                // previous text.
                if (LstSelectedSeatNumber.Count > 0)
                {
                    ConcateString();
                }
            }
            catch (Exception error)
            {
                ZendabexLogger.LogException(error, "Class - " + StrClassName + ", Method - GetPassengersList()");
                ZendabexMessage.ShowException(error, "");
            }
        }
    }
}
