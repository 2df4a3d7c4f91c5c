/*
 * View model for the traveller-details step of a bus booking, built from the seat-selection view
 * model passed to its constructor. The constructor copies the chosen seats, bus, seat layout and
 * boarding points, works out the fare from the layout, and creates one blank passenger entry per
 * seat. GetPassengerDetails can prefill customer data by mobile number. The confirm command
 * recalculates the fare and posts a tentative booking, which stores a transaction id and blocking
 * code on SelectedTravellerDetails; the pay command then posts those values to confirm payment.
 * Both server calls share the static Constant.IsProcessBusy flag to refuse a second submission
 * while one is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zendabex.Mvvm.ViewModels;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Domain.Entities;
using jalleLio.Domain.CustomEntities;
using jalleLio.Service;
using jalleLio.Common;
using jalleLio.Resources.ErrorMessageResources;
using Acr.UserDialogs;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using jalleLio.Resources;
using LabelResources = jalleLio.Resources.LabelResources;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Holds the form state for the traveller page. SelectedTravellerDetails is the entity that is
    /// filled in, sent to the server and then updated with the tentative-booking reply.
    /// </summary>
    public class TravellerDetailsViewModel : BaseViewModel<BusDetails>
    {
        private BusPassengerDetails selectedPassengerDetail = null;
        private bool isCreditPayment = false;
        private double totalFare = 0;
        private double baseFare = 0;
        private double serviceCharge = 0;
        private int seatCount = 0;
        private int listheight = 0;
        private int listDetailheight = 0;
        private string strSeatsBooked = null;
        private string agentAddress = null;
        private string selectedCustomerAge = null;
        private string selectedCustomerName = null;
        /// <summary>
        /// Passenger names offered as suggestions, rebuilt from the passenger list returned by
        /// GetPassengerDetails.
        /// </summary>
        private List<string> _lstCustomerName = null;
        private List<string> _lstTempNameItem = null;
        private BusBoardingPoints selectedBusBoardingPoint = null;
        private jalleLio.Domain.Entities.TravellerDetails selectedTravellerDetails = null;
        private AvailBus selectedAvailableBus = null;
        private BusSeat selectedBusSeat = null;
        /// <summary>
        /// Set to the runtime type name in the constructor and used only to label logged
        /// exceptions.
        /// </summary>
        private string StrClassName = string.Empty;
        /// <summary>
        /// Seat numbers taken from the previous step; they drive the fare, the passenger entries
        /// and the StrSeatsBooked text.
        /// </summary>
        private List<string> lstSelectedSeatNumber = new List<string>();
        private ObservableCollection<BusBoardingPoints> lstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>();

        /// <summary>
        /// Stored passengers returned for the entered mobile number; SelectedCustomerName is
        /// matched against their PassengerInfo.
        /// </summary>
        private ObservableCollection<BusPassengerDetails> lstPassengerDetails = new ObservableCollection<BusPassengerDetails>();
        private ObservableCollection<BusPassengerDetails> lstTempPassengerList = new ObservableCollection<BusPassengerDetails>();

        /// <summary>
        /// Returns a filter for name suggestions that matches when the typed text occurs anywhere
        /// in a value, ignoring case, and sorts the matches. For example, text "LP" with values
        /// Help, Alpha, Delta gives Alpha, Help. A null or empty text matches nothing, so it yields
        /// an empty list.
        /// </summary>
        public Func<string, System.Collections.Generic.ICollection<string>, System.Collections.Generic.ICollection<string>> PassengerNameSortingAlgorithm { get { return (text, values) => values.Where(x => !string.IsNullOrEmpty(text) && x.ToLower().Contains(text.ToLower())).OrderBy(x => x).ToList(); } }

        /// <summary>
        /// obj must be a BusBookingViewModel; any other object gives null from the cast and the
        /// first property read throws. The order of steps below matters because later steps read
        /// values set by earlier ones.
        /// </summary>
        public TravellerDetailsViewModel(object obj)
        {
            StrClassName = this.GetType().Name;
            BusBookingViewModel busBookingView = obj as BusBookingViewModel;
            IsCreditPayment = busBookingView.IsCreditPayment;
            SelectedEntity = busBookingView.SelectedEntity;
            // Must run before GetPassengersList, because each passenger entry captures the
            // LstTitleName list when it is created.
            GetTitleName();
            LstSelectedSeatNumber = busBookingView.LstSelectedSeatNumber;
            LstBusBoardingPoint = busBookingView.LstBusBoardingPoint;
            SelectedBusSeat = busBookingView.SelectedBusSeat;
            SelectedAvailableBus = busBookingView.TempSelectedAvailableBus;
            // Runs after LstSelectedSeatNumber and SelectedBusSeat are set, since the fare is
            // looked up from those two.
            CalculateFare();
            // SeatCount must be set before GetPassengersList, which sizes the list heights from
            // it.
            SeatCount = busBookingView.SeatCount;
            User user = Constant.UserDetails as User;
            // A fresh entity for this booking; the logged-in user's address, if any, seeds the
            // customer address.
            SelectedTravellerDetails = new jalleLio.Domain.Entities.TravellerDetails();
            if (user != null && user.Address != null)
            {
                SelectedTravellerDetails.CustomerAddress = user.Address.ToString();
            }
            // Keeps the agent's own address apart from CustomerAddress, which GetPassengerDetails
            // may later overwrite.
            AgentAddress = SelectedTravellerDetails.CustomerAddress;
            GetPassengersList();
            CmdConfirmTravelDetails = new Command(ExecuteCmdConfirmTravelDetails);
            CmdConfirmPay = new Command(ExecuteCmdConfirmPay);
        }
        /// <summary>
        /// Builds a gender label and an age label for each non-null passenger and sends them over
        /// the messenger under the token "TravelBookingConfirmation", so the receiving page can
        /// insert them into a grid.
        /// </summary>
        private void Create()
        {
            List<View> PriceDetailView = new List<View>();
            // k counts only the non-null passengers, so skipped entries leave no empty grid row.
            int k = 0;
            for (int i = 0; i < SelectedTravellerDetails.CustomerDetails.Count; i++)
            {
                if (SelectedTravellerDetails.CustomerDetails[i] != null)
                {
                    var gender = new Label
                    {
                        Text = SelectedTravellerDetails.CustomerDetails[i].PassengerGender,
                        FontSize = 14,
                        TextColor = Color.Gray,
                        LineBreakMode = LineBreakMode.NoWrap
                    };
                    gender.HorizontalOptions = LayoutOptions.Start;
                    gender.VerticalOptions = LayoutOptions.Start;
                    // Passenger rows start at grid row 6. For example, the first non-null
                    // passenger goes to row 6 and the next to row 7, even if a null entry lies
                    // between them.
                    Grid.SetRow(gender, k + 6);
                    Grid.SetColumn(gender, 0);
                    PriceDetailView.Add(gender);
                    var age = new Label
                    {
                        Text = SelectedTravellerDetails.CustomerDetails[i].PassengerAge,
                        FontSize = 14,
                        TextColor = Color.Black,
                        LineBreakMode = LineBreakMode.NoWrap,
                        FontAttributes = FontAttributes.Bold
                    };
                    age.HorizontalOptions = LayoutOptions.End;                    
                    Grid.SetRow(age, k + 6);
                    Grid.SetColumn(age, 2);
                    PriceDetailView.Add(age);
                    k++;
                }
            }
            Messenger.Default.Send(PriceDetailView, "TravelBookingConfirmation");
        }

        public Command CmdConfirmTravelDetails { get; set; }
        public Command CmdConfirmPay { get; set; }

        public BusPassengerDetails SelectedPassengerDetail
        {
            get { return selectedPassengerDetail; }
            set
            {
                selectedPassengerDetail = value;
                RaisePropertyChanged("SelectedPassengerDetail");
            }
        }

        public bool IsCreditPayment
        {
            get { return isCreditPayment; }
            set
            {
                isCreditPayment = value;
                RaisePropertyChanged("IsCreditPayment");
            }
        }
        
        public double TotalFare
        {
            get { return totalFare; }
            set
            {
                totalFare = value;
                RaisePropertyChanged("TotalFare");
            }
        }

        public double BaseFare
        {
            get { return baseFare; }
            set
            {
                baseFare = value;
                RaisePropertyChanged("BaseFare");
            }
        }
        
        public double ServiceCharge
        {
            get { return serviceCharge; }
            set
            {
                serviceCharge = value;
                RaisePropertyChanged("ServiceCharge");
            }
        }

        public int SeatCount
        {
            get { return seatCount; }
            set
            {
                seatCount = value;
                RaisePropertyChanged("SeatCount");
            }
        }

        public int Listheight
        {
            get { return listheight; }
            set
            {
                listheight = value;
                RaisePropertyChanged("Listheight");
            }
        }

        public int ListDetailheight
        {
            get { return listDetailheight; }
            set
            {
                listDetailheight = value;
                RaisePropertyChanged("ListDetailheight");
            }
        }

        public string StrSeatsBooked
        {
            get { return strSeatsBooked; }
            set
            {
                strSeatsBooked = value;
                RaisePropertyChanged("StrSeatsBooked");
            }
        }

        public string AgentAddress
        {
            get { return agentAddress; }
            set
            {
                agentAddress = value;
                RaisePropertyChanged("AgentAddress");
            }
        }

        public string SelectedCustomerAge
        {
            get { return selectedCustomerAge; }
            set
            {
                selectedCustomerAge = value;
                RaisePropertyChanged("SelectedCustomerAge");
            }
        }

        /// <summary>
        /// Choosing a name selects the stored passenger whose PassengerInfo equals it and copies
        /// that passenger's age. If no passenger matches, SelectedPassengerDetail becomes null and
        /// the age is left unchanged. If the name is empty, the previous selection is kept and its
        /// age is copied again.
        /// </summary>
        public string SelectedCustomerName
        {
            get { return selectedCustomerName; }
            set
            {
                selectedCustomerName = value;
                if (!string.IsNullOrEmpty(SelectedCustomerName))
                {
                    SelectedPassengerDetail = LstPassengerDetails.FirstOrDefault(i => i.PassengerInfo == SelectedCustomerName);
                }
                if (SelectedPassengerDetail != null)
                {
                    SelectedCustomerAge = SelectedPassengerDetail.PassengerAge;
                }
                RaisePropertyChanged("SelectedCustomerName");
            }
        }

        public List<string> LstSelectedSeatNumber
        {
            get
            {
                return lstSelectedSeatNumber;
            }
            set
            {
                lstSelectedSeatNumber = value;
                RaisePropertyChanged("LstSelectedSeatNumber");
            }
        }
        public List<string> LstTitleName { get; set; }

        public List<string> LstCustomerName
        {
            get { return _lstCustomerName; }
            set
            {
                _lstCustomerName = value;
                RaisePropertyChanged("LstCustomerName");
            }
        }

        public List<string> LstTempNameItem
        {
            get { return _lstTempNameItem; }
            set
            {
                _lstTempNameItem = value;
                RaisePropertyChanged("LstTempNameItem");
            }
        }

        public ObservableCollection<BusBoardingPoints> LstBusBoardingPoint
        {
            get { return lstBusBoardingPoint; }
            set
            {
                lstBusBoardingPoint = value;
                RaisePropertyChanged("LstBusBoardingPoint");
            }
        }

        public ObservableCollection<BusPassengerDetails> LstPassengerDetails
        {
            get { return lstPassengerDetails; }
            set
            {
                lstPassengerDetails = value;
                RaisePropertyChanged("LstPassengerDetails");
            }
        }

        public ObservableCollection<BusPassengerDetails> LstTempPassengerList
        {
            get { return lstTempPassengerList; }
            set
            {
                lstTempPassengerList = value;
                RaisePropertyChanged("LstTempPassengerList");
            }
        }

        /// <summary>
        /// Copies the chosen point's name into SelectedTravellerDetails.BoardingPointName. This
        /// relies on SelectedTravellerDetails already existing, which the constructor ensures.
        /// </summary>
        public BusBoardingPoints SelectedBusBoardingPoint
        {
            get { return selectedBusBoardingPoint; }
            set
            {
                selectedBusBoardingPoint = value;
                if (SelectedBusBoardingPoint != null)
                {
                    SelectedTravellerDetails.BoardingPointName = SelectedBusBoardingPoint.name;
                }
                RaisePropertyChanged("SelectedBusBoardingPoint");
            }
        }

        public jalleLio.Domain.Entities.TravellerDetails SelectedTravellerDetails
        {
            get { return selectedTravellerDetails; }
            set
            {
                selectedTravellerDetails = value;
                RaisePropertyChanged("SelectedTravellerDetails");
            }
        }

        public AvailBus SelectedAvailableBus
        {
            get { return selectedAvailableBus; }
            set
            {
                selectedAvailableBus = value;
                RaisePropertyChanged("SelectedAvailableBus");
            }
        }

        public BusSeat SelectedBusSeat
        {
            get { return selectedBusSeat; }
            set
            {
                selectedBusSeat = value;
                RaisePropertyChanged("SelectedBusSeat");
            }
        }

        /// <summary>
        /// Looks up a stored customer by SelectedTravellerDetails.CustomerMobileNo and runs on the
        /// UI thread because it updates bound properties and shows a loading dialog. Exceptions are
        /// caught inside the lambda, so they are logged and shown rather than lost.
        /// </summary>
        public void GetPassengerDetails()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Only the mobile number is sent, wrapped with the shared credentials in the
                    // same envelope shape the other requests use.
                    var passenger = new { SelectedTravellerDetails.CustomerMobileNo };
                    var param = new { Constant.Credentials, Data = passenger };
                    UserDialogs.Instance.ShowLoading(null);
                    ZendabexObjectResult<Passenger> result = await GenericService<Passenger>.Post("bus_ticket/GetPassenger", param);
                    if (result != null && result.Result != null)
                    {
                        // Replacing the whole collection raises change notifications for the list
                        // and the name suggestions, so bound controls refresh.
                        LstPassengerDetails = new ObservableCollection<BusPassengerDetails>(result.Result.PassengerDetails);
                        LstCustomerName = new List<string>(LstPassengerDetails.Select(i => i.PassengerInfo));
                        SelectedTravellerDetails.CustomerAddress = result.Result.Address;
                        SelectedTravellerDetails.CustomerCity = result.Result.City;
                        SelectedTravellerDetails.CustomerPincode = result.Result.Pincode;
                        SelectedTravellerDetails.CustomerEmail = result.Result.CustomerEmailId;
                        SelectedTravellerDetails.CustomerId = result.Result.CustomerId;
                    }
                    else
                    {
                        // With no match, city, pincode and email are cleared, while address and
                        // customer id keep their earlier values.
                        SelectedTravellerDetails.CustomerCity = string.Empty;
                        SelectedTravellerDetails.CustomerPincode = string.Empty;
                        SelectedTravellerDetails.CustomerEmail = string.Empty;
                    }
                    UserDialogs.Instance.HideLoading();
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, string.Concat("Class - ", StrClassName, ", Method - GetPassengerDetails()"));
                    ZendabexMessage.ShowException(ex);
                }
            });
        }
        /// <summary>
        /// Recomputes the fare so TotalFare matches the current seats, then submits. The false
        /// argument means no field error is reported by the page.
        /// </summary>
        public void ExecuteCmdConfirmTravelDetails()
        {
            CalculateFare();
            ConfirmTravellerDetails(false);
        }

        /// <summary>
        /// Sums fares for the selected seats from the seat layout. Each seat is looked up in the
        /// lower deck first, then the upper deck. A seat found on neither deck adds nothing.
        /// </summary>
        private void CalculateFare()
        {
            try
            {
                // Totals are reset first, so repeated calls do not add onto earlier sums. If the
                // guard below fails, all three stay zero.
                TotalFare = 0;
                BaseFare = 0;
                ServiceCharge = 0;
                if (LstSelectedSeatNumber != null && LstSelectedSeatNumber.Count > 0 && SelectedBusSeat != null && SelectedBusSeat.SeatStructure!=null && SelectedBusSeat.SeatStructure.busMapStructure!=null)
                {
                    ObservableCollection<BusLower> BusSeatLayoutLower = SelectedBusSeat.SeatStructure.busMapStructure.lower;
                    ObservableCollection<BusLower> BusSeatLayoutUpper = SelectedBusSeat.SeatStructure.busMapStructure.upper;
                    foreach (var seatNo in LstSelectedSeatNumber)
                    {
                        if (BusSeatLayoutLower != null && BusSeatLayoutLower.Any(i => i.seatNumber == seatNo))
                        {
                            BusLower temp = BusSeatLayoutLower.FirstOrDefault(i => i.seatNumber == seatNo);
                            // For example, seats with base 500 plus tax 25 and base 600 plus tax
                            // 30 give BaseFare 1100, ServiceCharge 55 and TotalFare 1155. A seat
                            // number listed twice is counted twice.
                            TotalFare += temp.baseFare + temp.operatorServiceTax;
                            BaseFare += temp.baseFare;
                            ServiceCharge += temp.operatorServiceTax;
                        }
                        else if (BusSeatLayoutUpper != null && BusSeatLayoutUpper.Any(i => i.seatNumber == seatNo))
                        {
                            BusLower temp = BusSeatLayoutUpper.FirstOrDefault(i => i.seatNumber == seatNo);
                            TotalFare += temp.baseFare + temp.operatorServiceTax;
                            BaseFare += temp.baseFare;
                            ServiceCharge += temp.operatorServiceTax;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, string.Concat("Class - ", StrClassName, ", Method - CalculateFare()"));
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Posts a tentative booking when the entity validates and the caller reports no field
        /// error. If IsProcessBusy is already set, the call returns without doing anything. On
        /// success the flag stays set and the loading dialog stays up; only the failure and
        /// exception paths clear them.
        /// </summary>
        public async void ConfirmTravellerDetails(bool isErrorMessageInTravellerDetails)
        {
            if (!Constant.IsProcessBusy)
            {
                Constant.IsProcessBusy = true;
                UserDialogs.Instance.ShowLoading(null);
                try
                {
                    if (SelectedTravellerDetails.ValidateProperties()
                        && !isErrorMessageInTravellerDetails)
                    {
                        // The anonymous object's member names come from the source properties,
                        // such as scheduleCode, code and name, and these become the request field
                        // names. A boarding point must already be selected, or reading its code
                        // throws and the catch path runs.
                        var travelCreateBooking = new
                        {
                            SelectedEntity.Source
                            , SelectedEntity.Destination
                            , SelectedEntity.TravelDate
                            , SelectedAvailableBus.scheduleCode
                            , SelectedTravellerDetails.CustomerMobileNo
                            , SelectedTravellerDetails.CustomerId
                            , SelectedTravellerDetails.CustomerEmail
                            , SelectedTravellerDetails.CustomerDetails
                            , SelectedTravellerDetails.CustomerAddress
                            , SelectedTravellerDetails.CustomerCity
                            , SelectedTravellerDetails.CustomerPincode
                            , SeatCount
                            , SelectedAvailableBus.operatorCode
                            , SelectedAvailableBus.operatorName
                            , SelectedAvailableBus.operatorServiceTax
                            , SelectedAvailableBus.arrivalTime
                            , SelectedAvailableBus.departureTime
                            , SelectedBusBoardingPoint.code
                            , SelectedBusBoardingPoint.name
                            , TotalFare
                        };
                        var param = new { Constant.Credentials, Data = travelCreateBooking };
                        ZendabexObjectResult<BusConfirmBooking> confirmBooking = await GenericService<BusConfirmBooking>.Post(BusBookingViewModel.ServiceEndPoint + "/TentBooking", param);
                        if (confirmBooking != null && confirmBooking.Result != null)
                        {
                            // These values are kept on the entity because ExecuteCmdConfirmPay
                            // sends TransactionId, BlockingCode and CancelPolicy back to confirm
                            // payment.
                            SelectedTravellerDetails.TransactionId = confirmBooking.Result.TransactionId;
                            SelectedTravellerDetails.BlockingCode = confirmBooking.Result.BlockingCode;
                            SelectedTravellerDetails.CancelPolicy = confirmBooking.Result.CancelPolicy;
                            SelectedTravellerDetails.Message = confirmBooking.Result.Message;
                            SelectedTravellerDetails.Status = confirmBooking.Result.Status;
                            // The view model itself is passed with the navigation key, so the
                            // confirmation page works on this same instance and its state.
                            object[] objects = new object[2] { "bus booking traveller confirmation", this };
                            Messenger.Default.Send(objects, jalleLio.Common.Constant.NavigationWithObject);
                        }
                        else
                        {
                            Constant.IsProcessBusy = false;
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    else
                    {
                        Constant.IsProcessBusy = false;
                        ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields);
                        UserDialogs.Instance.HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    Constant.IsProcessBusy = false;
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, string.Concat("Class - ", StrClassName, ", Method - ConfirmTravellerDetails()"));
                    ZendabexMessage.ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Confirms payment for the booking blocked by ConfirmTravellerDetails, so it must run
        /// after that call has succeeded. It uses the same IsProcessBusy guard.
        /// </summary>
        public async void ExecuteCmdConfirmPay()
        {
            if (!Constant.IsProcessBusy)
            {
                Constant.IsProcessBusy = true;
                UserDialogs.Instance.ShowLoading(null);
                try
                {
                    // IsCreditPayment is sent as 1 or 0 rather than as a boolean.
                    var busConfirmPayment = new { SelectedTravellerDetails.TransactionId, SelectedTravellerDetails.BlockingCode, SelectedTravellerDetails.CancelPolicy, PaymentType = 10, Discount = 0, IsCreditPayment = (IsCreditPayment ? 1 : 0) };
                    var param = new { Constant.Credentials, Data = busConfirmPayment };
                    ZendabexObjectResult<History> travelConfirmPayment = await GenericService<History>.Post(BusBookingViewModel.ServiceEndPoint + "/ConfirmBooking", param);
                    if (travelConfirmPayment != null && travelConfirmPayment.Result != null)
                    {
                        // On success the returned History record goes with the "Payment Status"
                        // navigation key; the busy flag is not cleared on this path.
                        object[] objects = new object[2] { "Payment Status", travelConfirmPayment.Result };
                        Messenger.Default.Send(objects, Constant.NavigationWithObject);
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        // A failed reply's message is shown only when the reply exists and carries
                        // text; otherwise the user sees no message.
                        if (travelConfirmPayment != null && !string.IsNullOrEmpty(travelConfirmPayment.Message))
                        {
                            ZendabexMessage.ShowInformation(travelConfirmPayment.Message);
                        }
                        Constant.IsProcessBusy = false;
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    Constant.IsProcessBusy = false;
                    ZendabexLogger.LogException(ex, string.Concat("Class - ", StrClassName, ", Method - ExecuteCmdConfirmPay()"));
                    ZendabexMessage.ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Adds one empty passenger entry per selected seat, labelled Passenger 1, Passenger 2 and
        /// so on. Each entry shares the same title list.
        /// </summary>
        public void GetPassengersList()
        {
            try
            {
                for (int i = 0; i < LstSelectedSeatNumber.Count; i++)
                {
                    // SelectedTitleIndex -1 means no title is picked yet, which is the picker's
                    // no-selection value.
                    SelectedTravellerDetails.CustomerDetails.Add(new BusPassengerDetails
                    {
                        PassengerName = "",
                        PassengerAge = "",
                        PassengerGender = "",
                        LstCustomerTitle = LstTitleName,
                        SelectedTitleIndex = -1,
                        SeatNo = LstSelectedSeatNumber[i],
                        Traveller = string.Concat(LabelResources.Label.Passenger, " ", i + 1)
                    });
                    // Heights come from SeatCount, not from the number of seats in the list. For
                    // example, with 3 seats the heights are 300 and 96. They are recalculated on
                    // every iteration with the same result.
                    Listheight = SeatCount * 100;
                    ListDetailheight = SeatCount * 32;
                    if (LstSelectedSeatNumber.Count > 0)
                    {
                        // Rebuilt on each iteration; only the final pass, covering the whole list,
                        // matters.
                        ConcateString();
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, string.Concat("Class - ", StrClassName, ", Method - GetPassengersList()"));
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Joins the seat numbers with ", ". For example, A1, B2, C3 gives "A1, B2, C3". An empty
        /// list leaves an empty string.
        /// </summary>
        private void ConcateString()
        {
            StrSeatsBooked = string.Empty;
            foreach (var item in LstSelectedSeatNumber)
            {
                if (!string.IsNullOrEmpty(StrSeatsBooked))
                {
                    StrSeatsBooked = StrSeatsBooked + ", " + item;
                }
                else
                {
                    StrSeatsBooked = item;
                }
            }
        }

        /// <summary>
        /// Each call creates a new list, so passenger entries made earlier keep referring to the
        /// old one.
        /// </summary>
        public void GetTitleName()
        {
            LstTitleName = new List<string>();
            LstTitleName.Add("Mr");
            LstTitleName.Add("Mrs");
            LstTitleName.Add("Miss");
        }
    }
}
