/*
 * Runs a flight-booking flow on fixed sample data: place names, travel classes, counts 0 to 9,
 * passenger titles, seven flights and two passengers, all filled by the constructor. Selection
 * setters copy each chosen value into a matching display property, such as SelectedAdult into
 * AdultLabel or DueDate into the formatted Dates text. Most commands move between pages by sending
 * the page name and this instance through the Messenger on the "NavigationWithObject" token, so
 * every page works on the same instance. Choosing a flight or viewing its details expands that one
 * flight, or collapses it when already expanded, and then rebuilds PrimaryEntityCollection so the
 * list redraws.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using jalleLio.Resources.MessageResources;
using Zendabex.MessageHandler;
using jalleLio.Domain.CustomEntities;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
    {
    public class AirBookingViewModel : BaseViewModel<FlightList>
        {
        #region declarations 
        /// <summary>
        /// Backing field for CmdMakeACall, whose setter raises a change notification, unlike the
        /// other command properties.
        /// </summary>
        private Command cmdMakeACall;
        ObservableCollection<FlightList> lstFlight = new ObservableCollection<FlightList>();
        ObservableCollection<PassengerDetails> lstPassenger = new ObservableCollection<PassengerDetails>();
        int passcount;
        DateTime dueDate;
        DateTime minimumDate;
        Command _cmdAirBooking;
        public string adultLabel;
        bool isCallBtnVisible;
        string selectedPassengerCount;
        private string selectedTitleName;
        private string selectedAdult;
        public string childrenLabel;
        string selectedChildren;
        string passengerTitle;
        private FlightList selectedFlights;
        int listheight;
        public string infantLabel;
        string selectedInfant;
        string dates;

        #endregion declarations 
        #region function and method 

        /// <summary>
        /// Filters the values that start with the typed text and sorts them
        /// </summary>
        public Func<string, ICollection<string>, ICollection<string>> SortingAlgorithm { get; } = (text, values) => values
            .Where(x => x.ToLower().StartsWith(text.ToLower()))
            .OrderBy(x => x)
            .ToList();

        public AirBookingViewModel()
            {
            // The call button's visibility is read from the shared Constant once, when the view
            // model is created, and does not follow later changes to that value.
            IsCallBtnVisible = Constant.IsAgentLocator;
            GetLanguages();
            GetTravelClass();
            GetAdult();
            // GetTitleName must run before GetAdultList, because each sample passenger is given
            // LstTitleName as its title choices. In the other order, those passengers would get a
            // null list.
            GetTitleName();
            GetFlightList();
            GetAdultList();

            passcount = 3;
            // The passenger count starts as the text "2", matching the two sample passengers added
            // by GetAdultList.
            SelectedPassengerCount = "2";
            DateTime today = DateTime.Today;
            // MinimumDate and Dates both start at tomorrow. Dates uses Constant.DateFormat, the
            // same format the DueDate setter uses.
            MinimumDate = today.AddDays(1);
            Dates = DateTime.Today.AddDays(1).ToString(Constant.DateFormat);
            CmdAirBooking = new Command(ExecuteAirBookingMethod);
            CmdBookFlight = new Command(ExecuteFlightBook);
            CmdViewDetails = new Command(ExecuteCmdViewDetails);
            CmdPassengernameTapped = new Command(ExecuteCmdPassengernameTapped);
            CmdConfirmTravelDetails = new Command(ExecuteCmdConfirmTravelDetails);
            CmdConfirmPay = new Command(ExecuteCmdConfirmPay);
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
            }
        #region lists an commands 

        /// <summary>
        /// source collection
        /// </summary>
        public List<string> LstSource { get; set; }

        /// <summary>
        /// TravelClass
        /// </summary>
        public List<string> LstTravelClass { get; set; }

        /// <summary>
        /// Adult
        /// </summary>
        public List<string> LstAdult { get; set; }

        /// <summary>
        /// List of Passenger data
        /// </summary>
        public List<string> LstPassengerdata { get; set; }

        /// <summary>
        /// View details Command
        /// </summary>
        public Command CmdViewDetails { get; set; }

        /// <summary>
        /// Book Flight Command
        /// </summary>
        public Command CmdBookFlight { get; set; }

        /// <summary>
        /// passnger name taapped Command
        /// </summary>
        public Command CmdPassengernameTapped { get; set; }

        /// <summary>
        /// confirm travel details Command
        /// </summary>
        public Command CmdConfirmTravelDetails { get; set; }

        /// <summary>
        /// confrim pay Command
        /// </summary>
        public Command CmdConfirmPay { get; set; }

        public Command CmdMakeACall
            {
            get => cmdMakeACall;
            set
                {
                cmdMakeACall = value;
                RaisePropertyChanged("CmdMakeACall");
                }
            }
        /// <summary>
        /// Title name list
        /// </summary>
        public List<string> LstTitleName { get; set; }

        /// <summary>
        /// Due Date
        /// </summary>
        public DateTime DueDate
            {
            get => dueDate;
            set
                {

                // The new date is stored before being read back through DueDate, so Dates always
                // shows the value just assigned, formatted with Constant.DateFormat.
                dueDate = value;
                if (DueDate != null)
                    {
                    Dates = DueDate.ToString(Constant.DateFormat);
                    }

                RaisePropertyChanged("DueDate");
                }
            }

        /// <summary>
        /// For this Flight List
        /// </summary>
        public ObservableCollection<FlightList> LstFlight
            {
            get => lstFlight;
            set
                {
                lstFlight = value;
                RaisePropertyChanged("LstFlight");
                }
            }

        /// <summary>
        /// For this passenger List
        /// </summary>
        public ObservableCollection<PassengerDetails> LstPassenger
            {
            get => lstPassenger;
            set
                {
                lstPassenger = value;
                RaisePropertyChanged("LstPassenger");
                }
            }

        #endregion lists an commands 

        public DateTime MinimumDate
            {
            get => minimumDate;
            set
                {
                minimumDate = value;
                RaisePropertyChanged("MinimumDate");
                }
            }

        public Command CmdAirBooking
            {
            get => _cmdAirBooking;
            set
                {
                _cmdAirBooking = value;
                }
            }

        /// <summary>
        ///Text for Adult
        /// </summary>
        public string AdultLabel
            {
            get => adultLabel;
            set
                {
                adultLabel = value;
                RaisePropertyChanged("AdultLabel");
                }
            }

        public bool IsCallBtnVisible
            {
            get => isCallBtnVisible;
            set
                {
                isCallBtnVisible = value;
                RaisePropertyChanged("IsCallBtnVisible");
                }
            }

        public string SelectedPassengerCount
            {
            get => selectedPassengerCount;
            set
                {
                selectedPassengerCount = value;
                RaisePropertyChanged("SelectedPassengerCount");
                }
            }
        /// <summary>
        /// get/set selected text
        /// </summary>
        public string SelectedTitleName
            {
            get => selectedTitleName;
            set
                {
                selectedTitleName = value;
                // A null title leaves PassengerTitle at its previous value. Any other string,
                // including an empty one, is copied across.
                if (SelectedTitleName != null)
                    {
                    PassengerTitle = SelectedTitleName;
                    }

                RaisePropertyChanged("SelectedTitleName");
                }
            }

        /// <summary>
        /// Selected Adult
        /// </summary>
        public string SelectedAdult
            {
            get => selectedAdult;
            set
                {
                selectedAdult = value;
                // An empty or null selection leaves AdultLabel showing the previous count rather
                // than clearing it.
                if (!string.IsNullOrEmpty(SelectedAdult))
                    {
                    AdultLabel = SelectedAdult;
                    }

                RaisePropertyChanged("SelectedAdult");
                }
            }

        /// <summary>
        ///Text for children
        /// </summary>
        public string ChildrenLabel
            {
            get => childrenLabel;
            set
                {
                childrenLabel = value;
                RaisePropertyChanged("ChildrenLabel");
                }
            }

        /// <summary>
        /// Selected Children
        /// </summary>
        public string SelectedChildren
            {
            get => selectedChildren;
            set
                {
                selectedChildren = value;
                // As with adults, an empty or null selection keeps the previous ChildrenLabel.
                if (!string.IsNullOrEmpty(SelectedChildren))
                    {
                    ChildrenLabel = SelectedChildren;
                    }

                RaisePropertyChanged("SelectedChildren");
                }
            }

        /// <summary>
        /// get set Passenger Title
        /// </summary>
        public string PassengerTitle
            {
            get => passengerTitle;
            set
                {
                passengerTitle = value;


                RaisePropertyChanged("PassengerTitle");
                }
            }

        /// <summary>
        /// Selected Flight for view details
        /// </summary>
        public FlightList SelectedFlights
            {
            get => selectedFlights;
            set
                {
                selectedFlights = value;

                // Setting null, or setting anything while PrimaryEntityCollection is null or
                // empty, only stores the value and leaves every flight's expanded state as it was.
                if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0 && SelectedFlights != null)
                    {
                    int index = PrimaryEntityCollection.IndexOf(SelectedFlights);
                    // A flight missing from PrimaryEntityCollection gives index -1, so no expanded
                    // flag changes, but the collection is still rebuilt.
                    if (index >= 0)
                        {
                        // This is a toggle. Choosing the flight that is already expanded collapses
                        // every flight, while choosing any other collapses all and then expands
                        // only that one. At most one flight is expanded afterwards.
                        if (PrimaryEntityCollection[index].CanShowFullDetails)
                            {
                            PrimaryEntityCollection.ToList().ForEach(i =>
                            {
                                i.CanShowFullDetails = false;
                            });

                            }
                        else
                            {
                            PrimaryEntityCollection.ToList().ForEach(i =>
                            {
                                i.CanShowFullDetails = false;
                            });
                            PrimaryEntityCollection[index].CanShowFullDetails = true;
                            }

                        }
                    ObservableCollection<FlightList> list = PrimaryEntityCollection;
                    // A new collection over the same items is assigned and announced, so a bound
                    // list redraws and shows the changed CanShowFullDetails flags.
                    PrimaryEntityCollection = new ObservableCollection<FlightList>(list);
                    RaisePropertyChanged("PrimaryEntityCollection");
                    }
                }
            }

        public int Listheight
            {
            get => listheight;
            set
                {
                listheight = value;
                RaisePropertyChanged("Listheight");
                }
            }

        /// <summary>
        ///Text for Infant
        /// </summary>
        public string InfantLabel
            {
            get => infantLabel;
            set
                {
                infantLabel = value;
                RaisePropertyChanged("InfantLabel");
                }
            }

        /// <summary>
        /// Selected infant
        /// </summary>
        public string SelectedInfant
            {
            get => selectedInfant;
            set
                {
                selectedInfant = value;
                // An empty or null selection keeps the previous InfantLabel.
                if (!string.IsNullOrEmpty(SelectedInfant))
                    {
                    InfantLabel = SelectedInfant;
                    }

                RaisePropertyChanged("SelectedInfant");
                }
            }

        /// <summary>
        /// Selected dates
        /// </summary>
        public string Dates
            {
            get => dates;
            set
                {
                dates = value;
                RaisePropertyChanged("Dates");
                }
            }
        #region  collection of list 


        /// <summary>
        /// GetLanguages
        /// </summary>
        public void GetLanguages()
            {
            // Fills LstSource with 15 fixed place names, some of them repeated. Each call replaces
            // the list rather than adding to it.
            LstSource = new List<string>();
            LstSource.Add("Chennai");
            LstSource.Add("Trivandram");
            LstSource.Add("bangdglore");
            LstSource.Add("mumdgbai");
            LstSource.Add("Pundge");
            LstSource.Add("heydefdgrabad");
            LstSource.Add("Coimdgbatore");
            LstSource.Add("mudgmbai");
            LstSource.Add("Pune");
            LstSource.Add("heyddgerabad");
            LstSource.Add("Coimbdgatore");
            LstSource.Add("mumdgbai");
            LstSource.Add("Pudgne");
            LstSource.Add("heydedgrabad");
            LstSource.Add("Coimdgbatore");
            }

        public void GetTravelClass()
            {
            LstTravelClass = new List<string>();
            LstTravelClass.Add("First Class");
            LstTravelClass.Add("Second Class");
            LstTravelClass.Add("Economy");
            }
        public void GetAdult()
            {
            // The choices are the strings "0" through "9", ten entries in order.
            LstAdult = new List<string>();
            LstAdult.Add("0");
            LstAdult.Add("1");
            LstAdult.Add("2");
            LstAdult.Add("3");
            LstAdult.Add("4");
            LstAdult.Add("5");
            LstAdult.Add("6");
            LstAdult.Add("7");
            LstAdult.Add("8");
            LstAdult.Add("9");
            }
        public void GetTitleName()
            {
            // Titles come from the localized Label resources, so their text follows the app's
            // current language.
            LstTitleName = new List<string>();
            LstTitleName.Add(Label.Mr);
            LstTitleName.Add(Label.Mrs);
            LstTitleName.Add(Label.Miss);
            }

        public void ExecuteFlightBook(object obj)
            {
            // The Book button passes its own flight, which the next pages show.
            SelectedFlights = obj as FlightList;
            // The whole view model is sent as the payload, so the travellers page reads the same
            // state, including the flight chosen here.
            object[] navigation = { "air travellers details", this };
            Messenger.Default.Send(navigation, "NavigationWithObject");
            }
        /// <summary>
        /// GetAdult 
        /// </summary>
        public void GetAdultList()
            {
            // Both sample passengers share the same LstTitleName list instance as their title
            // choices.
            LstPassenger.Add(new PassengerDetails
                {
                TravellerDetails = "Primary Passenger",
                Name = "Mr John Doe",
                Age = "20 years",
                Gender = "Male",
                LstTitleNameval = LstTitleName
                });
            LstPassenger.Add(new PassengerDetails
                {
                TravellerDetails = "Secondary Passenger",
                Name = "Mr Richard Roe",
                Age = "23 years",
                Gender = "Male",
                LstTitleNameval = LstTitleName
                });
            // Each passenger row takes 90, so the two sample passengers give 180. Passengers added
            // later do not update Listheight.
            Listheight = LstPassenger.Count * 90;
            }

        /// <summary>
        /// FlightId values must stay in step with list position for ExecuteCmdViewDetails, which
        /// finds flight Id at index Id - 1.
        /// </summary>
        public void GetFlightList()
            {
            // Flights are added with FlightId "1" to "7" in list order. Entries 4 to 6 repeat the
            // details of 1 to 3, with only their Ids differing.
            LstFlight.Add(new FlightList
                {
                FlightImageName = "indigo.png",
                DepartureTime = "2h 34m",
                ArrivalStartTime = "07:00 AM",
                ArrivalEndTime = "09:15 PM",
                FlightName = "Indigo",
                FlightModelName = "6E - 271",
                Duration = "4.5",
                Fare = "₹1499",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "1"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "spicejet.png",
                DepartureTime = "3h 54m",
                ArrivalStartTime = "08:00 AM",
                ArrivalEndTime = "10:40 PM",
                FlightName = "Spicejet",
                FlightModelName = "SG - 3301",
                Duration = "5.5",
                Fare = "₹3499",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "2"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "jetpng.png",
                DepartureTime = "2h 15m",
                ArrivalStartTime = "10:40 AM",
                ArrivalEndTime = "12:50 PM",
                FlightName = "JetAirways",
                FlightModelName = "9W - 850",
                Duration = "2.5",
                Fare = "₹2599",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "3"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "indigo.png",
                DepartureTime = "2h 34m",
                ArrivalStartTime = "07:00 AM",
                ArrivalEndTime = "09:15 PM",
                FlightName = "Indigo",
                FlightModelName = "6E - 271",
                Duration = "4.5",
                Fare = "₹1499",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "4"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "spicejet.png",
                DepartureTime = "3h 54m",
                ArrivalStartTime = "08:00 PM",
                ArrivalEndTime = "10:40 AM",
                FlightName = "Spicejet",
                FlightModelName = "SG - 3301",
                Duration = "5.5",
                Fare = "₹3499",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "5"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "jetpng.png",
                DepartureTime = "2h 15m",
                ArrivalStartTime = "10:40 AM",
                ArrivalEndTime = "12:50 PM",
                FlightName = "JetAirways",
                FlightModelName = "9W - 850",
                Duration = "2.5",
                Fare = "₹2599",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "6"
                });
            LstFlight.Add(new FlightList
                {
                FlightImageName = "kingfisher2.png",
                DepartureTime = "1h 30m",
                ArrivalStartTime = "8:40 AM",
                ArrivalEndTime = "9:50 PM",
                FlightName = "KingFisher",
                FlightModelName = "4W - 350",
                Duration = "1.5",
                Fare = "₹1599",
                NonStop = "NonStop",
                IsReturnable = false,
                FlightId = "7"
                });
            }
        #endregion collection of list 
        #endregion function and method 

        #region methods 
        #region make a call method 
        public async void ExecuteMakePhoneCallMethod()
            {
            try
                {
                // Waits for the user to dismiss a message built from Message.AgentRequest with the
                // Air_Booking label.
                await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, Label.Air_Booking), Message.StrMessage, "Ok");

                // Returning from inside try still runs the finally block, so HideLoading is called
                // after the message closes.
                return;

                }
            catch (Exception e)
                {
                // Any exception while showing the message is displayed to the user, then logged
                // with a context string that names this method.
                var methodName = "ExecuteMakePhoneCallMethod";
                ZendabexMessage.ShowException(e, "");
                ZendabexLogger.LogException(e, "Class - " + methodName + ", Method - ExecuteMakePhoneCallMethod()");
                }
            finally
                {
                // Hides any loading indicator, whether the message closed normally or failed.
                UserDialogs.Instance.HideLoading();
                }
            }
        #endregion make a mall method 
        /// <summary>
        /// Used to move the booking page
        /// </summary>
        public void ExecuteAirBookingMethod()
            {
            // Opens the "Flight Details" page with this instance as its payload, so that page
            // shares the search state chosen here.
            object[] navigation = { "Flight Details", this };
            Messenger.Default.Send(navigation, "NavigationWithObject");
            }

        public void ExecuteCmdPassengernameTapped()
            {
            }
        /// <summary>
        /// used to add conform travel details
        /// </summary>
        public void ExecuteCmdConfirmTravelDetails()
            {
            // Sends this instance to the traveller confirmation page, which then shows the same
            // passengers and flight as the earlier pages.
            object[] navigation = { "air booking traveller confirmation", this };
            Messenger.Default.Send(navigation, "NavigationWithObject");
            }

        /// <summary>
        /// used to go back from the confirm pay page 
        /// </summary>
        public void ExecuteCmdConfirmPay()
            {
            // The pop is started but not awaited, so this method returns before the page has been
            // removed.
            Application.Current.MainPage.Navigation.PopAsync();
            }

        public void ExecuteCmdViewDetails(object obj)
            {


            // The collection is rebuilt from LstFlight on every call. Because it holds the same
            // FlightList objects, each flight's expanded flag carries over from earlier calls.
            PrimaryEntityCollection = new ObservableCollection<FlightList>(LstFlight);

            // The parameter must be the text of a whole number. For example, "3" gives Id 3 and
            // selects LstFlight[2], the flight with FlightId "3". Text that is not a number makes
            // int.Parse throw, and an Id outside 1 to 7 makes the indexer throw.
            int Id = int.Parse(obj.ToString());
            if (PrimaryEntityCollection != null && PrimaryEntityCollection.Count > 0)
                {
                int index = PrimaryEntityCollection.IndexOf(LstFlight[Id - 1]);
                if (index >= 0)
                    {
                    // This uses the same toggle as SelectedFlights. For example, tapping flight
                    // "3" once expands it, and tapping it again collapses every flight.
                    if (PrimaryEntityCollection[index].CanShowFullDetails)
                        {
                        PrimaryEntityCollection.ToList().ForEach(i =>
                        {
                            i.CanShowFullDetails = false;
                        });

                        }
                    else
                        {
                        PrimaryEntityCollection.ToList().ForEach(i =>
                        {
                            i.CanShowFullDetails = false;
                        });
                        PrimaryEntityCollection[index].CanShowFullDetails = true;
                        }

                    }
                ObservableCollection<FlightList> list = PrimaryEntityCollection;
                // The collection is replaced again and announced, so a bound list redraws with the
                // new expanded flags.
                PrimaryEntityCollection = new ObservableCollection<FlightList>(list);
                RaisePropertyChanged("PrimaryEntityCollection");
                }
            }
        #endregion method 

        }
    
}
