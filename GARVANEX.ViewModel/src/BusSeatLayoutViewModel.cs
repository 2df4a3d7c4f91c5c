/*
 * Loads and holds the seat layout for one bus chosen on the booking screen, plus fare and seat
 * selection state for binding. The constructor copies the travel details, chosen bus and boarding
 * points from BusBookingViewModel, then immediately calls GetBusSeat. GetBusSeat posts source,
 * destination, reformatted travel date, operator and schedule codes to the shared booking
 * endpoint's GetSeat. It then stores the returned seats and replaces the boarding points with the
 * server's list sorted by time. IsBusyIndicatorLoading keeps overlapping loads from issuing a
 * second request.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Service;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

namespace GARVANEX.ViewModel
{
    public class BusSeatLayoutViewModel : BaseViewModel<BusSeat>
    {
        #region Private Variables
        /// <summary>
        /// Fare, count and seat-string fields are bound by the view; in this code only
        /// StrSeatsBooked is written, by ConcateString.
        /// </summary>
        private int seatCount;
        private double totalFare = 0d;
        private double baseFare = 0d;
        private double serviceCharge = 0d;
        private string strSeatsBooked;
        private BusSeat selectedBusSeat;
        private BusDetails busSelectedEntity;
        private AvailBus selectedAvailableBus;
        private string StrClassName = string.Empty;
        private ObservableCollection<BusBoardingPoints> lstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>();
        private List<string> lstSelectedSeatNumber = new List<string>();
        #endregion

        #region Constructor

        /// <summary>
        /// The booking view model must already hold SelectedEntity and TempSelectedAvailableBus,
        /// because GetBusSeat reads both during construction.
        /// </summary>
        public BusSeatLayoutViewModel(BusBookingViewModel busBookingViewModel)
        {
            StrClassName = this.GetType().Name;

            //Selected travel entity
            BusSelectedEntity = busBookingViewModel.SelectedEntity;
            SelectedAvailableBus = busBookingViewModel.TempSelectedAvailableBus;
            // Starts with the caller's boarding points so the view has data until the seat
            // response replaces them.
            LstBusBoardingPoint = busBookingViewModel.LstBusBoardingPoint;
            GetBusSeat();
        }

        #endregion

        #region Public Properties
        public int SeatCount
        {
            get { return seatCount; }
            set { seatCount = value; RaisePropertyChanged("SeatCount"); }
        }

        public double TotalFare
        {
            get { return totalFare; }
            set { totalFare = value; RaisePropertyChanged("TotalFare"); }
        }

        public double BaseFare
        {
            get { return baseFare; }
            set { baseFare = value; RaisePropertyChanged("BaseFare"); }
        }

        public double ServiceCharge
        {
            get { return serviceCharge; }
            set { serviceCharge = value; RaisePropertyChanged("ServiceCharge"); }
        }

        public string StrSeatsBooked
        {
            get { return strSeatsBooked; }
            set { strSeatsBooked = value; RaisePropertyChanged("StrSeatsBooked"); }
        }

        public BusSeat SelectedBusSeat
        {
            get { return selectedBusSeat; }
            set { selectedBusSeat = value; RaisePropertyChanged("SelectedBusSeat"); }
        }

        public BusDetails BusSelectedEntity
        {
            get { return busSelectedEntity; }
            set { busSelectedEntity = value; RaisePropertyChanged("BusSelectedEntity"); }
        }

        public AvailBus SelectedAvailableBus
        {
            get { return selectedAvailableBus; }
            set { selectedAvailableBus = value; RaisePropertyChanged("SelectedAvailableBus"); }
        }

        public ObservableCollection<BusBoardingPoints> LstBusBoardingPoint
        {
            get { return lstBusBoardingPoint; }
            set { lstBusBoardingPoint = value; RaisePropertyChanged("LstBusBoardingPoint"); }
        }

        public List<string> LstSelectedSeatNumber
        {
            get { return lstSelectedSeatNumber; }
            set { lstSelectedSeatNumber = value; RaisePropertyChanged("LstSelectedSeatNumber"); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Rearranges fixed positions: characters 6–9, then 3–4, then 0–1, joined with hyphens, so
        /// "AB-CD-EFGH" becomes "EFGH-CD-AB". A string shorter than ten characters makes Substring
        /// throw, which GetBusSeat's inner catch reports.
        /// </summary>
        public string ConvertDateFormat(string StrTravelDate)
        {

                string StrDay = StrTravelDate.Substring(6, 4);
                string StrMonth = StrTravelDate.Substring(3, 2);
                string StrYear = StrTravelDate.Substring(0, 2);
                return StrDay + "-" + StrMonth + "-" + StrYear;
        }

        /// <summary>
        /// Joins LstSelectedSeatNumber with ", ", so ["A1", "B2"] gives "A1, B2" and an empty list
        /// gives an empty string.
        /// </summary>
        private void ConcateString()
        {
            try
            {
                // Cleared first so the loop's first seat takes the no-separator branch.
                StrSeatsBooked = string.Empty;
                foreach (string s in LstSelectedSeatNumber)
                {
                    if(!string.IsNullOrEmpty(StrSeatsBooked))
                        StrSeatsBooked = StrSeatsBooked + ", " + s;
                        else
                        StrSeatsBooked = s;
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ConcateString()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Launched from the constructor without awaiting, so the constructor returns before seats
        /// arrive and the view updates through property change notifications.
        /// </summary>
        public async void GetBusSeat()
        {
            try
            {
                // A call that finds the flag already set skips the request but still reaches the
                // delay and reset below.
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    try
                    {
                        var request = new
                        {
                            sourceCode = BusSelectedEntity.Source,
                            destinationCode = BusSelectedEntity.Destination,
                            travelDate = ConvertDateFormat(BusSelectedEntity.TravelDate),
                            operatorCode = SelectedAvailableBus.operatorCode,
                            scheduleCode = SelectedAvailableBus.scheduleCode
                        };
                        UserDialogs.Instance.ShowLoading();
                        var payloadGetSeat = new
                        {
                            credentials = Constant.Credentials,
                            request = request
                        };
                        // Uses BusBookingViewModel's static endpoint, not one looked up here, so
                        // that value must be set before this view model is created.
                        var objBusSeat = await GenericService<BusSeat>.Post(BusBookingViewModel.ServiceEndPoint + "/GetSeat", payloadGetSeat);
                        if (objBusSeat != null && objBusSeat.Result != null)
                        {
                            SelectedBusSeat = objBusSeat.Result;
                            if (objBusSeat.Result.SeatStructure != null && objBusSeat.Result.SeatStructure.boardingPoints != null)
                            {
                                // Boarding points are replaced only when the structure and its
                                // boardingPoints are present, and are ordered by their time value.
                                LstBusBoardingPoint = new ObservableCollection<BusBoardingPoints>(objBusSeat.Result.SeatStructure.LstBoardingPoints.OrderBy(x => x.time));
                            }
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception exs)
                    {
                        UserDialogs.Instance.HideLoading();
                        ZendabexMessage.ShowException(exs, "");
                    }
                }
                // The flag is cleared one second after the request finishes or is skipped,
                // whichever path ran.
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetBusSeat()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion
    }
}
