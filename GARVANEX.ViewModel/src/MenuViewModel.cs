using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Helpers;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Service;
using Plugin.Connectivity;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Drives the main menu screen. It keeps a master list of service tiles (PrimaryEntityList) and
    /// a display collection built from it (PrimaryEntityCollection). It also keeps a favourites
    /// collection that is persisted through the platform FileHelpers service. Navigation is not
    /// done directly: each command publishes a string or object array through the MvvmLight
    /// Messenger, and whichever recipient is registered for that token acts on it.
    /// </summary>
    public class MenuViewModel : BaseViewModel<MenuDetails>
    {
        #region Members
        /// <summary>
        /// Set in the constructor to the runtime type name and used only as the "Class - …" prefix
        /// of logged exception messages.
        /// </summary>
        private readonly string StrClassName = string.Empty;
        /// <summary>
        /// Assigned once in the constructor to PendingRequestsMethod; the setter raises a change
        /// event so a view bound before construction finishes still picks up the command.
        /// </summary>
        private ICommand _cmdPendingRequests;
        public ICommand CmdPendingRequests
        {
            get { return _cmdPendingRequests; }
            set
            {
                _cmdPendingRequests = value;
                RaisePropertyChanged("CmdPendingRequests");
            }
        }


        /// <summary>
        /// Assigned in the constructor to ExecuteItemTappedCommand, which receives the tapped
        /// item's key as its parameter.
        /// </summary>
        private ICommand _itemTappedCommand;
        public ICommand ItemTappedCommand
        {
            get { return _itemTappedCommand; }
            set
            {
                _itemTappedCommand = value;
                RaisePropertyChanged("ItemTappedCommand");
            }
        }
        /// <summary>
        /// Becomes true as soon as a stored favourite is loaded or a favourite is added, and is
        /// recomputed from the collection count after every toggle in ExecuteCmdAddToFavourite.
        /// </summary>
        private bool favouritesVisible;
        public bool FavouritesVisible { get { return favouritesVisible; } set { favouritesVisible = value; RaisePropertyChanged("FavouritesVisible"); } }
        private ICommand _cmdItemDelete;
        public ICommand CmdItemDelete { get { return _cmdItemDelete; } set { _cmdItemDelete = value; RaisePropertyChanged("CmdItemDelete"); } }

        private ICommand _cmdAddToFavourite;
        public ICommand CmdAddToFavourite { get { return _cmdAddToFavourite; } set { _cmdAddToFavourite = value; RaisePropertyChanged("CmdAddToFavourite"); } }
        /// <summary>
        /// Static, so the value is shared by every MenuViewModel instance. True means a trade
        /// balance refresh may start; CmdTBPopUp's can-execute delegate and ExecuteCmdTBPopUp both
        /// read it, and only ExecuteCmdTBPopUp changes it.
        /// </summary>
        public static bool ISBusy = true;

        string _strTradeBalance = string.Empty;
        readonly bool _isAutoplay;
        bool isSeperatorLineVisible = false;
        bool isTradeBalanceVisible = false;

        #endregion

        #region [Constructor]
        /// <summary>
        /// The order of steps matters. The width must be known before the tiles are created,
        /// because each tile copies it. Favourites must be loaded before the tile list is built,
        /// because every tile's IsFavorite, NonFav_Image and animation are computed from
        /// FavouriteCollection at creation time. Service status must be merged before RearrangeMenu
        /// groups and sorts the tiles.
        /// </summary>
        public MenuViewModel()
        {
            // GetWidth runs outside the try block, so an exception from it (for example, with no
            // MainPage set) escapes the constructor instead of being logged.
            SingleItemWidth = GetWidth();
            StrClassName = this.GetType().Name;
            try
            {
                // Both collections and SelectedEntity are created before anything reads them.
                // Assigning FavouriteCollection goes through its setter, whose star cleanup does
                // nothing on an empty collection.
                FavouriteCollection = new ObservableCollection<MenuDetails>();
                PrimaryEntityCollection = new ObservableCollection<MenuDetails>();
                SelectedEntity = new MenuDetails();


                // Fills FavouriteCollection from storage. These stored items are separate objects
                // from the tiles built below; the two are matched only by MenuImage.
                GetJsonFromSharedPref();
                CmdPendingRequests = new Command(PendingRequestsMethod);

                // The "as" cast yields null when Constant.MenuServiceList is not an
                // ObservableCollection<ServiceList>. The status merge below is then skipped, and
                // every tile keeps the defaults written here.
                ObservableCollection<ServiceList> serviceobject = Constant.MenuServiceList as ObservableCollection<ServiceList>;

                // Master tile list. Tiles tied to a server service start disabled: CanEnableMenu
                // false, unavailable image shown, opacity 0.7. The merge loop below switches them
                // on. The last five tiles use KeyName values as MenuLabel; they are enabled by
                // default and have no branch in the merge loop. Several tiles share
                // MenuOrderNumber 0, so their relative order comes from their position here.
                PrimaryEntityList = new List<MenuDetails>
            {
                //Recharge
                new MenuDetails {
                    // The favourite flags test whether any loaded favourite has the given image
                    // name. Early tiles compare against a literal file name and later tiles
                    // against the Constant value, so that literal must equal the MenuImage stored
                    // in saved favourites. Example: if storage holds an item with MenuImage
                    // "recharge.png", this tile gets IsFavorite true, NonFav_Image false and
                    // animation "yellow_star.png"; otherwise it gets false, true and "star.png".
                    MenuImage = Constant.RechargeMenuImage,
                    LabelName = Label.Recharge,
                    MenuLabel = "recharge",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="recharge.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="recharge.png"),
                autoplay=false,
                FavouriteItemWidth=SingleItemWidth,
                MenuOrderNumber=0,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="recharge.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //Bill Payment
                new MenuDetails {
                    MenuImage = Constant.BillPaymentsMenuImage,
                    LabelName = Label.Bill_Payments,
                    MenuLabel = "bill payments",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="amount.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="amount.png"),
                autoplay=false,
                FavouriteItemWidth=SingleItemWidth,
                MenuOrderNumber=0,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="amount.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //Electricity
                new MenuDetails {
                    MenuImage = Constant.ElecricityMenuImage,
                    LabelName = Label.Electricity_Bill,
                    MenuLabel = "electricity",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="electricity.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="electricity.png"),
                FavouriteItemWidth=SingleItemWidth,
                MenuOrderNumber=2,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="electricity.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                  //Anti Virus
                new MenuDetails {
                    MenuImage = Constant.AntiVirusMenuImage,
                    LabelName = Label.Antivirus,
                    MenuLabel = "antivirus",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="antivirus.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="antivirus.png"),
                FavouriteItemWidth=SingleItemWidth,
                MenuOrderNumber=3,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="antivirus.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                   //Govt Jobs & Exam form
                    new MenuDetails {
                    MenuImage = Constant.GovtJobsExamsMenuImage,
                    LabelName = Label.Govt_Job_Exam,
                    MenuLabel = "govt job exam",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="govtjobexams.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="govtjobexams.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=4,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="govtjobexams.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //Money transfer
                     new MenuDetails {
                    MenuImage = Constant.MoneyTransferMenuImage,
                    LabelName = Label.Money_Transfer,
                    MenuLabel = "money transfer",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="moneytransfer.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="moneytransfer.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=9,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="moneytransfer.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                 //Bus Booking
                      new MenuDetails {
                    MenuImage = Constant.BusBookingMenuImage,
                    LabelName = Label.Bus_Booking,
                    MenuLabel = "bus booking",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="busbooking.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="busbooking.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=6,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="busbooking.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                 //GovtBus Booking
                      new MenuDetails {
                    MenuImage = Constant.GovtBusBookingMenuImage,
                    LabelName = Label.GovtBusBooking,
                    MenuLabel = "govt bus booking",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.GovtBusBookingMenuImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.GovtBusBookingMenuImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=19,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.GovtBusBookingMenuImage)?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //Astrology
                new MenuDetails {
                    MenuImage = Constant.AstrologyMenuImage,
                    LabelName = Label.Astrology,
                    MenuLabel = "astrology",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="astrology.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="astrology.png"),
                autoplay=false,
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=0,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="astrology.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                // Flight Ticket Booking
                 new MenuDetails {
                    MenuImage = Constant.FlightTicketMenuImage,
                    LabelName = Label.Air_Booking,
                    MenuLabel = "air booking",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="flightticket.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="flightticket.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=5,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="flightticket.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                // Classifieds
                 new MenuDetails {
                    MenuImage = Constant.ClassifiedMenuImage,
                    LabelName = Label.Classifieds,
                    MenuLabel = "classifieds",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="classfilelds.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="classfilelds.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=10,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="classfilelds.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //IMSecure
                 new MenuDetails {
                    MenuImage = Constant.ImSecureMenuImage,
                    LabelName = Label.IMSecure,
                    MenuLabel = "imsecure",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="imsecure.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="imsecure.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=8,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="imsecure.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //Support Ticket
                 new MenuDetails {
                    MenuImage = Constant.SupportTicketMenuImage,
                    LabelName = Label.SupportTicket,
                    MenuLabel = "support ticket",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="supportticket.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="supportticket.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=11,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="supportticket.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //IMEDS
                 new MenuDetails {
                    MenuImage = Constant.IMedsMenuImage,
                    LabelName = Label.IMeds,
                    MenuLabel = "imeds",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="imeds.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="imeds.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=12,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="imeds.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //AEPS
                  new MenuDetails {
                    MenuImage = Constant.AEPSMenuImage,
                    LabelName = Label.AEPS,
                    MenuLabel = "aeps",
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage=="aeps.png"),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage=="aeps.png"),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=13,
                animation= FavouriteCollection.Any(a=>a.MenuImage=="aeps.png")?"yellow_star.png":"star.png",
                CanEnableMenu=false,
                CanShowUnavailableImage=true,
                MenuOpacity=0.7
                },
                //eb instant
                  new MenuDetails {
                    MenuImage = Constant.EBInstantPayImage,
                    LabelName = Label.EBInstantPay,
                    MenuLabel = KeyName.EBInstantPay,
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.EBInstantPayImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.EBInstantPayImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=14,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.EBInstantPayImage)?"yellow_star.png":"star.png",
                CanEnableMenu=true,
                CanShowUnavailableImage=false,
                MenuOpacity=1
                },
                  new MenuDetails {
                    MenuImage =Constant.PostpaidImage,
                    LabelName = Label.PostPaid,
                    MenuLabel =KeyName.Postpaid,
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.PostpaidImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.PostpaidImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=15,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.PostpaidImage)?"yellow_star.png":"star.png",
                CanEnableMenu=true,
                CanShowUnavailableImage=false,
                MenuOpacity=1
                },
                   new MenuDetails {
                    MenuImage =Constant.LandlineImage,
                    LabelName = Label.LandLine,
                    MenuLabel =KeyName.Landline,
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.LandlineImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.LandlineImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=16,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.LandlineImage)?"yellow_star.png":"star.png",
                CanEnableMenu=true,
                CanShowUnavailableImage=false,
                MenuOpacity=1
                },
                   new MenuDetails {
                    MenuImage =Constant.BroadBandImage,
                    LabelName = Label.Broadband,
                    MenuLabel =KeyName.BroadBand,
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.BroadBandImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.BroadBandImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=17,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.BroadBandImage)?"yellow_star.png":"star.png",
                CanEnableMenu=true,
                CanShowUnavailableImage=false,
                MenuOpacity=1
                },
                   new MenuDetails {
                    MenuImage =Constant.WaterTaxImage,
                    LabelName = Label.WaterTax,
                    MenuLabel =KeyName.WaterTax,
                IsFavorite=FavouriteCollection.Any(a=>a.MenuImage==Constant.WaterTaxImage),
                NonFav_Image = !FavouriteCollection.Any(a=>a.MenuImage==Constant.WaterTaxImage),
                FavouriteItemWidth = SingleItemWidth,
                MenuOrderNumber=18,
                animation= FavouriteCollection.Any(a=>a.MenuImage==Constant.WaterTaxImage)?"yellow_star.png":"star.png",
                CanEnableMenu=true,
                CanShowUnavailableImage=false,
                MenuOpacity=1
                }
            };

                // Applies each server service entry to its tile. Example: ServiceStatus "1" with
                // OrderNo "3" gives CanEnableMenu true, CanShowUnavailableImage false,
                // MenuOrderNumber 2 and opacity 1. Status "0" gives false, true, 0.7. Any other
                // status gives false, false, 0.7, which is a disabled tile with no unavailable
                // image.
                if (serviceobject != null && serviceobject.Count > 0)
                {
                    foreach (var c in serviceobject)
                    {
                        // Stays empty when the service name matches none of the branches below.
                        // The lookup then finds no tile and the entry changes nothing.
                        string menuImage = string.Empty;
                        // Comparisons use string.Equals, which is exact and case-sensitive; only
                        // the ImSecure check trims the name first. A null ServiceName throws here.
                        // The constructor catch handles that exception, but RearrangeMenu and the
                        // command assignments below are then never reached.
                        if (c.ServiceName.Equals(Constant.RechargeServiceName))
                            menuImage = Constant.RechargeMenuImage;
                        else if (c.ServiceName.Equals(Constant.BillPaymentServiceName))
                            menuImage = Constant.BillPaymentsMenuImage;
                        else if (c.ServiceName.Equals(Constant.ElectricityBillPaymentServiceName))
                            menuImage = Constant.ElecricityMenuImage;
                        else if (c.ServiceName.Equals(Constant.AntivirusServiceName))
                            menuImage = Constant.AntiVirusMenuImage;
                        else if (c.ServiceName.Equals(Constant.GovtJobExamServiceName))
                            menuImage = Constant.GovtJobsExamsMenuImage;
                        else if (c.ServiceName.Equals(Constant.MoneyTransferServiceName))
                            menuImage = Constant.MoneyTransferMenuImage;
                        else if (c.ServiceName.Equals(Constant.BusBookingServiceName))
                            menuImage = Constant.BusBookingMenuImage;
                        else if (c.ServiceName.Equals(Constant.GovtBusBookingServiceName))
                            menuImage = Constant.GovtBusBookingMenuImage;
                        else if (c.ServiceName.Equals(Constant.AstrologyServiceName))
                            menuImage = Constant.AstrologyMenuImage;
                        else if (c.ServiceName.Equals(Constant.ClassifiedsServiceName))
                            menuImage = Constant.ClassifiedMenuImage;
                        else if (c.ServiceName.Trim().Equals(Constant.ImSecureServiceName))
                            menuImage = Constant.ImSecureMenuImage;
                        else if (c.ServiceName.Equals(Constant.AirBookingServiceName))
                            menuImage = Constant.FlightTicketMenuImage;
                        else if (c.ServiceName.Equals(Constant.SupportTicketServiceName))
                            menuImage = Constant.SupportTicketMenuImage;
                        else if (c.ServiceName.Equals(Constant.IMedsServiceName))
                            menuImage = Constant.IMedsMenuImage;
                        else if (c.ServiceName.Equals(Constant.AEPSServiceName))
                            menuImage = Constant.AEPSMenuImage;

                        // FirstOrDefault returns null when no tile has this image, and
                        // IndexOf(null) on the list of tiles returns -1, which the next check
                        // skips.
                        int itemIndex = PrimaryEntityList.IndexOf(PrimaryEntityList.FirstOrDefault(i => i.MenuImage == menuImage));
                        if (itemIndex >= 0)
                        {
                            PrimaryEntityList[itemIndex].CanEnableMenu = c.ServiceStatus == "1";
                            PrimaryEntityList[itemIndex].CanShowUnavailableImage = c.ServiceStatus == "0";
                            // OrderNo is one-based on the server and zero-based here: "1" becomes
                            // 0. A null OrderNo converts to 0 and gives -1, sorting the tile
                            // first. A non-numeric value throws FormatException, which the
                            // constructor catch handles.
                            PrimaryEntityList[itemIndex].MenuOrderNumber = Convert.ToInt32(c.OrderNo) - 1;
                            PrimaryEntityList[itemIndex].MenuOpacity = c.ServiceStatus == "1" ? 1 : 0.7;

                        }
                    }


                }
                // Builds the display collection only after every tile's status and order are
                // final.
                RearrangeMenu();

                // The can-execute delegate reads the static ISBusy each time the command is
                // queried.
                CmdTBPopUp = new Xamarin.Forms.Command(ExecuteCmdTBPopUp, () => { return ISBusy; });
                ItemTappedCommand = new Command(ExecuteItemTappedCommand);
                CmdAddToFavourite = new Command(ExecuteCmdAddToFavourite);
                CmdPaymentSelection = new Command(ExecutePaymentSelectionCommand);
                // Resets a shared static value to 0 every time a menu view model is constructed.
                Constant.IndexOfRechargeTab = 0;
            }
            catch (Exception e)
            {
                // After a logged exception the object remains only partly initialised: any
                // commands not yet assigned stay null.
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Constructor - MenuViewModel()");
                ZendabexMessage.ShowException(e, "");
            }
        }
        #endregion

        public bool IsSeperatorLineVisible { get { return isSeperatorLineVisible; } set { isSeperatorLineVisible = value; RaisePropertyChanged("IsSeperatorLineVisible"); } }
        public string StrTradeBalance { get { return _strTradeBalance; } set { _strTradeBalance = value; RaisePropertyChanged("StrTradeBalance"); } }
        public string StrUserName { get; set; }
        /// <summary>
        /// One sixth of the main page width, computed once in the constructor and copied into each
        /// tile's FavouriteItemWidth.
        /// </summary>
        public long SingleItemWidth { get; set; }
        public bool IsTradeBalanceVisible { get { return isTradeBalanceVisible; } set { isTradeBalanceVisible = value; RaisePropertyChanged("IsTradeBalanceVisible"); } }
        /// <summary>
        /// The public backing field can be replaced without going through the setter, which would
        /// skip both the change event and the star cleanup.
        /// </summary>
        public ObservableCollection<MenuDetails> favouriteCollection = new ObservableCollection<MenuDetails>();
        /// <summary>
        /// Replacing the collection raises a change event and then performs one cleanup pass. The
        /// first item that is not a favourite but still shows "star.png" is removed, its animation
        /// is cleared, and it is appended at the end. Example: a copy containing [A(fav), B(not
        /// fav, "star.png")] ends as [A, B("")]. Items are shared objects, so the cleared animation
        /// also appears on any tile that is the same instance.
        /// </summary>
        public ObservableCollection<MenuDetails> FavouriteCollection
        {
            get
            {
                try
                {
                    return favouriteCollection;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    favouriteCollection = value;
                    RaisePropertyChanged("FavouriteCollection");
                    // A null value makes Count throw here; the catch below shows the exception
                    // after the field has already been set to null.
                    if (FavouriteCollection.Count != 0)
                    {
                        var favourite = FavouriteCollection.FirstOrDefault(f => f.IsFavorite == false && f.animation == "star.png");

                        if (favourite != null && FavouriteCollection.Any(x => x.animation == favourite.animation))
                        {
                            FavouriteCollection.Remove(favourite);
                            favourite.animation = string.Empty;
                            FavouriteCollection.Add(favourite);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZendabexMessage.ShowException(ex, "");
                }
            }
        }

        /// <summary>
        /// Public backing fields for TempMenuCollection and TempServiceList. Writing them directly
        /// raises no change event.
        /// </summary>
        public ObservableCollection<MenuDetails> tempMenuCollection = new ObservableCollection<MenuDetails>();
        public ObservableCollection<ServiceList> tempServiceList = new ObservableCollection<ServiceList>();
        public ObservableCollection<MenuDetails> TempMenuCollection
        {
            get
            {
                try
                {
                    return tempMenuCollection;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    tempMenuCollection = value;
                    RaisePropertyChanged("TempMenuCollection");

                }
                catch (Exception ex)
                {
                    ZendabexMessage.ShowException(ex, "");
                }
            }
        }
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
                try
                {
                    tempServiceList = value;
                    RaisePropertyChanged("TempServiceList");

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        public string LoginUserName { get; set; }

        /// <summary>
        /// Computed from the current count each time it is read, so it is true only while at least
        /// one favourite is held.
        /// </summary>
        public bool IsFavouritesVisible
        {
            get { return FavouriteCollection.Count > 0; }
        }
        public ICommand Cmdlogout { get; set; }
        public ICommand CmdTBPopUp { get; set; }
        public ICommand CmdPaymentSelection { get; set; }
        #region commands
        /// <summary>
        /// Publishes a navigation request string to recipients registered for the
        /// Constant.NavigationModel token.
        /// </summary>
        private  void PendingRequestsMethod()
        {
            Messenger.Default.Send<string>("Request History", Constant.NavigationModel);   
        }
        /// <summary>
        /// Writes the whole FavouriteCollection through the platform FileHelpers service. It is
        /// called after every add or remove, so the stored list mirrors the collection at that
        /// moment. If no FileHelpers implementation is registered, DependencyService.Get returns
        /// null and this call throws.
        /// </summary>
        private void PutJsonToSharedPref()
        {
            DependencyService.Get<FileHelpers>().PutSharedPref(FavouriteCollection);
        }

        /// <summary>
        /// Publishes the "PaymentSelection" request on the same navigation token as the other menu
        /// commands.
        /// </summary>
        private void ExecutePaymentSelectionCommand()
        {
            Messenger.Default.Send<string>("PaymentSelection", Constant.NavigationModel);
        }
        /// <summary>
        /// Loads favourites saved by PutJsonToSharedPref. Every stored item is added, including
        /// duplicates; the MenuImage check only decides whether FavouritesVisible is switched on.
        /// Example: storage [A, A] yields two entries, with FavouritesVisible set true by the
        /// first. A null or empty stored list leaves the collection untouched.
        /// </summary>
        private void GetJsonFromSharedPref()
        {
            var tempfavouriteList = DependencyService.Get<FileHelpers>().GetSharedPref();
            if (tempfavouriteList != null && tempfavouriteList.Count != 0)
            {
                foreach (var templistItem in tempfavouriteList)
                {
                    if (!FavouriteCollection.Any(a => a.MenuImage == templistItem.MenuImage))
                    {
                        FavouritesVisible = true;
                    }
                    FavouriteCollection.Add(templistItem);
                }
            }
        }
        /// <summary>
        /// The try block covers only scheduling the work. Exceptions thrown later inside the lambda
        /// on the main thread are not caught here.
        /// </summary>
        private void ExecuteCmdTBPopUp()
        {

            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Gate against repeated taps. ISBusy is cleared, the balance fetch starts, the
                    // "Animate" message goes to recipients of the Label.Menu token, and the gate
                    // reopens after 4000 ms. Taps within those four seconds do nothing, even if
                    // the balance request has already finished.
                    if (ISBusy == true)
                    {
                        ISBusy = false;
                        // GetTradeBalance is async void and is not awaited, so the four-second
                        // timer runs alongside the request.
                        GetTradeBalance();
                        Messenger.Default.Send<string>("Animate", Label.Menu);
                        await Task.Delay(4000);
                        ISBusy = true;

                    }
                });
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdTBPopUp()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Shows the loading indicator, fetches the balance when connected, and hides the indicator
        /// on every path. The catch covers only the request, so HideLoading is still reached after
        /// a failure. Results: a balance in StrTradeBalance, the server message shown as
        /// information, or the no-internet notice.
        /// </summary>
        private async void GetTradeBalance()
        {
            UserDialogs.Instance.ShowLoading();
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Cleared before the request, so a previous balance is not shown while waiting
                    // and the value stays empty if the call fails or returns no result.
                    StrTradeBalance = string.Empty;
                    // The only data sent is the stored credentials; the reply's Result carries the
                    // balance and its Message carries any server text.
                    var tradeBalanceresponse = await GenericService<TradeBalance>.Post("app_server/TbBalance", new { UserCredential = Constant.Credentials });

                    if (tradeBalanceresponse != null && tradeBalanceresponse.Result != null)
                    {
                        var result = tradeBalanceresponse.Result;
                        if (result != null)
                        {
                            StrTradeBalance = result.Balance;
                        }
                    }
                    else if (tradeBalanceresponse != null && !string.IsNullOrEmpty(tradeBalanceresponse.Message))
                    {
                        // Reached when the response exists but has no Result. A null response with
                        // no message shows nothing.
                        ZendabexMessage.ShowInformation(tradeBalanceresponse.Message, "");
                    }
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdTBPopUp()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
            else
            {
                ZendabexMessage.ShowInformation(ErrorMessage.PleaseCheckInternet, "");
            }

            UserDialogs.Instance.HideLoading();
        }
        #endregion
        /// <summary>
        /// Tap guard. When IsBusyIndicatorLoading is already true the body is skipped. Either way,
        /// the method waits one second and then clears the flag. Taps therefore stay blocked until
        /// one second after the first one finishes, but any tap made during that time also clears
        /// the flag a second later. This is async void, so exceptions thrown after the try block
        /// are not caught here.
        /// </summary>
        private async void ExecuteItemTappedCommand(object selectedItem)
        {
            if (!IsBusyIndicatorLoading)
            {
                IsBusyIndicatorLoading = true;

                try
                {
                    UserDialogs.Instance.ShowLoading();

                    // The money transfer tile is recognised by comparing the tapped item with the
                    // lowercased localised label. object.Equals only matches when the tapped item
                    // is a string with exactly that text.
                    string MoneyTransfer = Label.Money_Transfer;
                
                    if (selectedItem != null)
                    {
                        if (selectedItem.Equals(MoneyTransfer.ToLower()))
                        {
                            // The "as" cast yields null when UserDetails is not a User; reading
                            // SolrivikId then throws, and the catch below hides the loading
                            // indicator and shows the error.
                            var getMoneyTransferRequest = new { SolrivikID = (Constant.UserDetails as User).SolrivikId };
                            var objRechargeRequest = new { UserCredential = Constant.Credentials, TransferRequest = getMoneyTransferRequest };
                            var getResponse = await GenericService<Customer>.Post("pay_money/PaymoneyApp", objRechargeRequest);
                            // Navigation needs both Status 1 and a non-null Message. The message
                            // is passed to the next page together with the "money transfer" tag.
                            // Any other reply just hides the loading indicator and stays on the
                            // menu.
                            if (getResponse != null && getResponse.Status == 1 && getResponse.Message != null)
                            {
                                object[] stateInfo = { "money transfer", getResponse.Message };
                                Messenger.Default.Send(stateInfo, Constant.NavigationWithObject);
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            // Items matching a KeyName are mapped to a ServiceType and sent to the
                            // "BBPS View" target with the enum name as a string. Example:
                            // KeyName.Postpaid sends { "BBPS View", "PostPaid" }. Everything else
                            // falls through to the plain navigation message.
                            var navigationTag = ServiceType.None;

                            if (selectedItem.ToString() == KeyName.EBInstantPay)
                                navigationTag = ServiceType.EBInstant;


                            else if (selectedItem.ToString() == KeyName.Postpaid)
                                navigationTag = ServiceType.PostPaid;


                            else if (selectedItem.ToString() == KeyName.Landline)
                                navigationTag = ServiceType.LandLine;


                            else if (selectedItem.ToString() == KeyName.BroadBand)
                                navigationTag = ServiceType.BroadBand;


                            else if (selectedItem.ToString() == KeyName.WaterTax)
                                navigationTag = ServiceType.WaterTax;


                            if(navigationTag != ServiceType.None)
                            {
                                object[] stateInfo = { "BBPS View", navigationTag.ToString() };
                                Messenger.Default.Send(stateInfo, "NavigationWithObject");
                            }
                            else
                            {
                                // Lowercases the item before sending, so recipients receive the
                                // same form as the MenuLabel values, such as "recharge".
                                Messenger.Default.Send<string>(selectedItem.ToString().ToLower(), Constant.NavigationModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteItemTappedCommand()");
                    ZendabexMessage.ShowException(ex, "");
                }
            }
            // Runs even when the guard skipped the body; it is what reopens the guard.
            await Task.Delay(1000);
            IsBusyIndicatorLoading = false;
        }
        private async void ExecuteCmdlogout(object obj)
        {
            await Application.Current.MainPage.DisplayAlert(String.Empty, Message.LogoutMessage, "Yes", "No");
        }
        /// <summary>
        /// Publishes the tapped favourite's key, lowercased, on the navigation token. The loading
        /// indicator is hidden on both the normal and the exception path.
        /// </summary>
        public void ExecuteCommandFavourites(object selectedItem)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                if (selectedItem != null)
                {
                    Messenger.Default.Send<string>(selectedItem.ToString().ToLower(), Constant.NavigationModel);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCommandFavourites()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Toggles a tile's favourite state by its LabelName. The limit test allows any toggle
        /// while fewer than five favourites exist, and only removals at exactly five. Example: with
        /// 5 favourites, tapping a favourite removes it, while tapping a non-favourite shows
        /// Only5Fields. A label with no matching tile also lands on that message. A null label
        /// throws in the lookup and is caught by the outer handler.
        /// </summary>
        public void ExecuteCmdAddToFavourite(object label)
        {
            try
            {
                MenuDetails item = PrimaryEntityCollection.FirstOrDefault(p => p.LabelName==label.ToString());
                if (item != null && (FavouriteCollection.Count < 5 || (FavouriteCollection.Count <= 5 && item.IsFavorite)))
                {
                    FavouritesVisible = true;
                    try
                    {
                        var itemIndex = PrimaryEntityCollection.IndexOf(item);

                        // item and PrimaryEntityCollection[itemIndex] are the same object, so
                        // NonFav_Image reads the already-flipped value. Example: IsFavorite false
                        // becomes true, and NonFav_Image then becomes false.
                        PrimaryEntityCollection[itemIndex].IsFavorite = !item.IsFavorite;
                        PrimaryEntityCollection[itemIndex].NonFav_Image = !item.IsFavorite;
                        PrimaryEntityCollection[itemIndex].autoplay = false;
                        RaisePropertyChanged("PrimaryEntityCollection");

                        // The lookup returns the same instance again; animation switches between
                        // the favourite and non-favourite star images.
                        item = PrimaryEntityCollection.FirstOrDefault(p => p.LabelName == label.ToString());
                        item.animation = item.IsFavorite ? Constant.FavoriteImage : Constant.NotFavoriteImage;

                        if (item.IsFavorite)
                        {
                            try
                            {
                                UserDialogs.Instance.Toast(item.LabelName + " " + Message.YouAdded, TimeSpan.MinValue);

                                // The tile object itself is added to the favourites, so later flag
                                // changes on the tile are also visible through
                                // FavouriteCollection.
                                FavouriteCollection.Add(item);
                                var indexItem = PrimaryEntityCollection.IndexOf(PrimaryEntityCollection.FirstOrDefault(i => i.LabelName == label.ToString()));
                                var nonFavCount = PrimaryEntityCollection.Count(i => i.CanEnableMenu == true);
                                // Moves the new favourite to the last slot of the enabled block,
                                // counting all enabled tiles. Example: with five enabled
                                // non-favourites and one enabled favourite, tapping the tile at
                                // index 1 moves it to index 5, just after the existing favourite.
                                // The favourites are saved only after the move succeeds.
                                PrimaryEntityCollection.Move(indexItem, nonFavCount - 1);
                                PutJsonToSharedPref();
                            }
                            catch (Exception ex)
                            {
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdAddToFavourite()");
                                ZendabexMessage.ShowException(ex, "");
                            }
                        }
                        else
                        {
                            try
                            {
                                UserDialogs.Instance.Toast(item.LabelName + " " + Message.YouRemoved, TimeSpan.MinValue);

                                // Matched by MenuImage, because a favourite loaded from storage is
                                // a different object from the tile. Remove with no match returns
                                // false and changes nothing.
                                var removeFavourite = FavouriteCollection.FirstOrDefault(i => i.MenuImage == item.MenuImage);
                                FavouriteCollection.Remove(removeFavourite);
                                PutJsonToSharedPref();
                                // Copies the current display order back into the master list.
                                // RearrangeMenu then regroups it, so the removed tile returns to
                                // its MenuOrderNumber position.
                                PrimaryEntityList = PrimaryEntityCollection.ToList();
                                RearrangeMenu();
                            }
                            catch (Exception ex)
                            {
                                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdAddToFavourite()");
                                ZendabexMessage.ShowException(ex, "");
                            }
                        }

                        // Reassigning a copy goes through the setter, which raises the change
                        // event and runs its star cleanup. The items themselves are shared with
                        // the old collection.
                        FavouriteCollection = new ObservableCollection<MenuDetails>(FavouriteCollection);
                        FavouritesVisible = FavouriteCollection.Count > 0;

                        RaisePropertyChanged("FavouriteCollection");
                        RaisePropertyChanged("PrimaryEntityCollection");

                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdAddToFavourite()");
                        ZendabexMessage.ShowException(ex, "");
                    }
                }
                else
                {
                    ZendabexMessage.ShowInformation(Message.Only5Fields, "");
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdAddToFavourite()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Convert.ToInt64 rounds the double width to the nearest whole number, and the division is
        /// integer division. Example: 411.4 becomes 411, and 411 / 6 = 68. A page that has not been
        /// laid out reports a Width of -1, which gives 0.
        /// </summary>
        public long GetWidth()
        {
            long Width = Convert.ToInt64(Application.Current.MainPage.Width);
            return Width / 6;
        }
        /// <summary>
        /// Rebuilds the display collection in three groups. First come enabled non-favourites, then
        /// favourites in FavouriteCollection order, then disabled non-favourites. The two sorted
        /// groups use a stable OrderBy, so tiles with equal MenuOrderNumber, such as recharge, bill
        /// payments and astrology at 0, keep their list order. A tile marked IsFavorite that is
        /// missing from FavouriteCollection appears in none of the groups.
        /// </summary>
        public void RearrangeMenu()
        {
            try
            {
                // A new collection is built rather than clearing the existing one, so any view
                // holding the old instance must rebind to the new one.
                PrimaryEntityCollection = new ObservableCollection<MenuDetails>();
                foreach (var menuItemTypes in PrimaryEntityList.Where(i => i.IsFavorite != true&&i.CanEnableMenu == true).OrderBy<MenuDetails, int>(i => i.MenuOrderNumber).ToList())
                {
                    PrimaryEntityCollection.Add(menuItemTypes);
                }

                if (FavouriteCollection != null && FavouriteCollection.Count > 0)
                {
                    foreach (var favouriteitem in FavouriteCollection)
                    {
                        // Each stored favourite is mapped to its master tile by MenuImage, so the
                        // display shows the tile's current status, not the stored copy. Favourites
                        // whose image matches no tile are dropped from the display.
                        var favouriteDefinedItemCondition = PrimaryEntityList.FirstOrDefault(i => i.MenuImage == favouriteitem.MenuImage);
                        if(favouriteDefinedItemCondition!=null)
                        {
                            PrimaryEntityCollection.Add(favouriteDefinedItemCondition);
                        }
                        
                    }
                }
                // Favourites are skipped here, since a favourite whose service is disabled was
                // already added with the favourites above.
                foreach (var menuItemTypes in PrimaryEntityList.Where(i=>i.IsFavorite != true && i.CanEnableMenu==false).OrderBy<MenuDetails, int>(i => i.MenuOrderNumber).ToList())
                {
                    PrimaryEntityCollection.Add(menuItemTypes);
                }


            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - RearrangeMenu()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
