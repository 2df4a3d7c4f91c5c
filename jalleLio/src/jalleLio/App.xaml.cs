/*
 * Routes the app's page navigation and language changes through MVVM Light messages. The App
 * constructor applies culture index 0 to the three resource classes, makes a Login page the root
 * of a TransitionNavigationPage, and then registers one handler for each of four message tokens,
 * so a sender only needs a key to open a page. String keys reach ReceivedMessages, and [key,
 * payload] arrays reach ReceivedObject. Both set the fade transition and push onto
 * Application.Current.MainPage.Navigation, in most cases only after IsAlreadyNavigated finds a
 * page of another type on top. Language bytes go through ReceivedLanguage to SetLanguage and
 * update the static Constant.LanguageType and CultureCode. The handlers catch their own
 * exceptions, log them with ZendabexLogger and show them with ZendabexMessage instead of
 * rethrowing.
 */
using System;
using System.Globalization;
using Plugin.FirebasePushNotification;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Resources.ErrorMessageResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Zendabex.MessageHandler;
using Zendabex.Logger;
using GARVANEX.ViewModel;
using jalleLio.ViewModel;
using GARVANEX;
using jalleLio.Domain.Enum;

namespace jalleLio
{
    public partial class App : Application
    {
        public static string isNotified;
        public static string NotifiedId;
        public bool navigating;
        public bool IsNotified;
        /// <summary>
        /// Filled in only after InitializeComponent succeeds, so a failure in that call is logged
        /// with an empty class name. It is the "Class - " prefix in the log entries of the methods
        /// below.
        /// </summary>
        private string StrClassName = string.Empty;

        /// <summary>
        /// Set only by ReceivedLanguage, from the culture's name. The constructor applies culture
        /// index 0 without writing it, so it stays null until the first "ChangeLanguage" message
        /// arrives.
        /// </summary>
        public static string CultureCode { get; set; }

        public App(bool getBool)
        {
            try
            {
                // Loads the XAML-declared application resources before any page is created, so the
                // Login page built below can use them.
                InitializeComponent();
                // GetType().Name gives the runtime type's name, so a subclass of App would log
                // under its own name rather than "App".
                StrClassName = this.GetType().Name;
                // Language index 0 is applied before any page is built, so the Login page below
                // reads its resources in that culture; Constant.LanguageType is set to the same
                // index to keep the two in step.
                SetLanguage(Utility.GetCultureInfo(Convert.ToByte(0)));
                Constant.LanguageType = 0;
                navigating = getBool;
                _ = Application.Current.MainPage;
                if (navigating && Constant.IsLogin)
                {
                   MainPage = new TransitionNavigationPage(new jalleLio.Views.Login());
                }
                else
                {
                    MainPage = new TransitionNavigationPage(new jalleLio.Views.Login());
                }

                // Each Unregister removes this instance's registrations for one payload type
                // before the matching Register, so the instance holds a single registration per
                // token afterwards.
                Messenger.Default.Unregister<string>(this);
                Messenger.Default.Unregister<object[]>(this);
                Messenger.Default.Unregister<byte>(this);
                Messenger.Default.Unregister<History>(this);
                // Senders must use the token "NavigationModel" with a string payload. The string
                // is matched case-sensitively against the cases in ReceivedMessages, and a value
                // with no matching case does nothing.
                Messenger.Default.Register<string>(this, "NavigationModel", ReceivedMessages);
                // Senders pass an object[] whose first element is a string key and whose second is
                // the payload. ReceivedObject ignores arrays shorter than two.
                Messenger.Default.Register<object[]>(this, "NavigationWithObject", ReceivedObject);
                // The byte is a language index passed to Utility.GetCultureInfo, and it also
                // becomes Constant.LanguageType.
                Messenger.Default.Register<byte>(this, "ChangeLanguage", ReceivedLanguage);
                // The overload is chosen by parameter type, so GenerateHistoryPDF reaches the
                // ReceivedLanguage(History) method, whose body is empty, and has no effect in this
                // class.
                Messenger.Default.Register<History>(this, "GenerateHistoryPDF", ReceivedLanguage);

                // Only iOS subscribes to the push plugin here. Other platforms get no token
                // handling from this class.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:

                        // Runs on every token refresh, so the stored token is always the latest
                        // one delivered. The device type is written alongside it each time.
                        CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
                        {
                            // This handler runs after the constructor has returned, outside its
                            // try block, so it needs its own catch to log and show failures.
                            try
                            {
                                // DependencyService.Get returns null when no FileHelpers
                                // implementation is registered for the platform, and the call then
                                // throws; the catch below logs and shows that.
                                DependencyService.Get<FileHelpers>().SetIOSMobileDeviceToken(p.Token);
                                DependencyService.Get<FileHelpers>().SetIOSDeviceType("iOS");
                            }
                            catch (Exception ex)
                            {
                                // Reads the type name when the event fires, and labels the entry
                                // as the constructor because that is where the handler is
                                // attached.
                                string ClassName = this.GetType().Name;
                                ZendabexLogger.LogException(ex, "Class - " + ClassName + ",Constructor - App()");
                                ZendabexMessage.ShowException(ex, "");
                            }

                        };

                        CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
                        {
                        };

                        CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
                        {
                        };
                        break;

                }
            }
            catch (Exception e)
            {
                // A failure skips every later step of the constructor. For example, if the Login
                // page throws, MainPage stays unset and no messenger handler is registered, so
                // this instance then receives no navigation or language messages.
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Constructor - App()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        private void ReceivedLanguage(History obj)
        {

        }

        /// <summary>
        /// Order: the stored index, then the culture name, then the resource cultures. Only lookups
        /// made afterwards use the new culture; nothing here refreshes pages already on screen.
        /// </summary>
        private void ReceivedLanguage(byte languageType)
        {
            try
            {
                // An index that Utility.GetCultureInfo cannot map throws at the next line. The
                // catch leaves LanguageType already updated while CultureCode and the resources
                // keep the old culture.
                Constant.LanguageType = languageType;
                // Utility.GetCultureInfo is called twice with the same index, once for the name
                // and once for the resources. Both calls must map it to the same culture for
                // CultureCode and the resource text to agree.
                CultureCode = Utility.GetCultureInfo(languageType).Name;
                SetLanguage(Utility.GetCultureInfo(languageType));
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ReceivedLanguage()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// Compares the exact runtime type of the top page, so a subclass of the requested page
        /// does not count as already shown. On an empty stack or a null MainPage the lookup throws,
        /// the exception is logged and shown, and false is returned, so the caller goes on to push.
        /// </summary>
        private bool IsAlreadyNavigated(Type type)
        {
            try
            {
                // Reads the stack of whatever MainPage is now, which differs from the
                // constructor's page once the "Login" case has replaced it.
                var v = Application.Current.MainPage.Navigation.NavigationStack;
                // Only the last entry is checked. Example: with a stack of Login, Master,
                // Recharge, a "recharge" message finds Recharge on top and gets true, so nothing
                // is pushed. A "Master" message finds Recharge, which is not Master, gets false
                // and pushes a second Master.
                return v[v.Count - 1].GetType() == type ? true : false;
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Bool - IsAlreadyNavigated()");
                ZendabexMessage.ShowException(e, "");
            }
            return false;
        }

        /// <summary>
        /// Each PushAsync below is started without being awaited. The method returns before the
        /// page appears, and failures inside the returned task do not reach this catch.
        /// </summary>
        private void ReceivedMessages(string navigateTo)
        {
            try
            {
                // The as cast yields null, not an exception, when MainPage is another page type or
                // null.
                TransitionNavigationPage t = Application.Current.MainPage as TransitionNavigationPage;
                // The fade transition is set only when MainPage is a TransitionNavigationPage. Any
                // other main page navigates with its default transition.
                if (t != null)
                {
                    t.TransitionType = CustomRenderer.CustomRenderers.TransitionType.Fade; ;
                }

                // A null key matches no case. The transition step above has already run, but
                // nothing else happens.
                switch (navigateTo)
                {
                    // An empty stack makes NavigationStack[0] throw, which the outer catch logs
                    // and shows. Replacing MainPage drops the whole old stack in one step, while
                    // PopToRootAsync keeps the root and is not awaited.
                    case "Login":
                        // The root is the Login page set in the constructor, unless a page (Help, My
                        // Profile) has since replaced MainPage with the Master alone: then Login is built anew.
                        if (Application.Current.MainPage.Navigation.NavigationStack[0] is Views.Login)
                            Application.Current.MainPage.Navigation.PopToRootAsync();
                        else
                            Application.Current.MainPage = new TransitionNavigationPage(new jalleLio.Views.Login());
                        break;
                    case "Master":
                        // Master is built with a null argument. Because only the top page is
                        // compared, this key pushes another Master whenever a different page is on
                        // top, as traced in IsAlreadyNavigated.
                        if (IsAlreadyNavigated(typeof(Views.Master)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.Master(null));
                        }
                        break;
                    case "recharge":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.Recharge)) == false)
                        {
                            // The inner catch takes synchronous failures, such as the Recharge
                            // constructor throwing, and logs them under its own method label.
                            // ReceivedMessages then returns normally without reaching the outer
                            // catch.
                            try
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Recharge(null));
                            }
                            catch (Exception e)
                            {
                                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - RechargeHereKeyName_ReceivedMessages()");
                                ZendabexMessage.ShowException(e, "");
                            }
                        }
                        break;
                    // "recharge" and "recharge here" open different page types, and each is
                    // checked only against its own type. A RechargeHere page on top therefore does
                    // not stop a Recharge push, and the reverse holds as well.
                    case "recharge here":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.RechargeHere)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.RechargeHere());
                        }
                        break;
                    // Both bus keys open the same page type and pass the key, so the page can tell
                    // them apart. Because the duplicate check goes by type, either key does
                    // nothing while a BusBooking page is on top.
                    case "bus booking":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.BusBooking)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BusBooking(navigateTo));
                        }
                        break;
                    case "govt bus booking":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.BusBooking)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BusBooking(navigateTo));
                        }
                        break;

                    case "history":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.History)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.History());
                        }
                        break;
                    // Shares the History type check with "history". This key alone opens the page
                    // filtered to ServiceType.All.
                    case "Request History":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.History)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.History(ServiceType.All));
                        }
                        break;
                    case "electricity":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.EbBillPayment)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.EbBillPayment());
                        }
                        break;
                    case "bill payments":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.BillPayment)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BillPayment());
                        }
                        break;
                    case "antivirus":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.AntiVirus)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AntiVirus());
                        }
                        break;
                    case "classifieds":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.Classifieds)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Classifieds());
                        }
                        break;
                    case "air booking":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.AirBooking)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AirBooking());
                        }
                        break;
                    case "govt job exam":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.GovtJobs)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.GovtJobs());
                        }
                        break;
                    case "Recharge TradeBalance":
                        if (IsAlreadyNavigated(typeof(Views.RechargeTradeBalance)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.RechargeTradeBalance());
                        }
                        break;
                    case "imsecure":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.IMSecurePage)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.IMSecurePage());
                        }
                        break;
                    case "money transfer":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.MoneyTransfer)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.MoneyTransfer());
                        }
                        break;
                    case "astrology":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.Astrology)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Astrology());
                        }
                        break;
                    case "Payment Status":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.PaymentStatus)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.PaymentStatus());
                        }
                        break;
                    case "support ticket":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.SolrivikSupportTicket)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.SolrivikSupportTicket());
                        }
                        break;
                    case "imeds":
                        GARVANEX.ViewModel.IMedsViewModel iMeds = new GARVANEX.ViewModel.IMedsViewModel();
                        break;
                    case "aeps":
                        GARVANEX.ViewModel.AEPSViewModel aeps = new GARVANEX.ViewModel.AEPSViewModel();
                        break;
                    case "PaymentSelection":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.PaymentSelection)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.PaymentSelection());
                        }
                        break;
                    case "CardPayment":
                        // Unlike the neighbouring keys, no IsAlreadyNavigated check runs here, so
                        // each "CardPayment" message pushes a new CardPaymentView even when one is
                        // already on top.
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.CardPaymentView());
                        break;
                    case "Register":
                        if (IsAlreadyNavigated(typeof(jalleLio.Views.Register)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new jalleLio.Views.Register());
                        }
                        break;
                    case "Otp":
                        if (IsAlreadyNavigated(typeof(jalleLio.Views.Otp)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new jalleLio.Views.Otp());
                        }
                        break;
                    // "Agents" is also handled by ReceivedObject, which opens the same page with
                    // the same type check and ignores its payload.
                    case "Agents":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.Agent)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Agent());
                        }
                        break;
                    case "Available Agents":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.AgentMap)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AgentMap());
                        }
                        break;
                    case "AgentHistory":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.AgentHistory)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AgentHistory());
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Only synchronous failures arrive here: a throwing page constructor, a bad stack
                // lookup in the Login case, or a null MainPage when a navigation property is read.
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ReceivedMessages()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// Handles the object keys sent on the "NavigationWithObject" token: obj[0] is the key and
        /// obj[1] the payload the page is opened with. Popups go through PopupNavigation, pages are
        /// pushed as in ReceivedMessages.
        /// </summary>
        private void ReceivedObject(object[] obj)
        {
            try
            {
                // The length check runs before the fade transition is set, so a null or
                // one-element array changes nothing.
                if (obj == null || obj.Length < 2)
                {
                    return;
                }
                TransitionNavigationPage t = Application.Current.MainPage as TransitionNavigationPage;
                if (t != null)
                {
                    t.TransitionType = CustomRenderer.CustomRenderers.TransitionType.Fade;
                }

                // The payload may be null. The reference casts below accept null and hand it to
                // the page. A value of the wrong type throws InvalidCastException before
                // PushAsync, and the catch logs it, leaving the stack unchanged.
                var payload = obj[1];
                // A key that is not a string becomes null here and matches no case.
                switch (obj[0] as string)
                {
                    // Neither payment status key checks the top page, so each message pushes a new
                    // PaymentStatus. The history key passes true as a second argument.
                    case "Payment Status":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.PaymentStatus((History)payload));
                        break;
                    case "History Payment Status":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.PaymentStatus((History)payload, true));
                        break;
                    case "BBPS View":
                        // Guarded by type, so while a BBPSView is on top, a second "BBPS View"
                        // message is ignored even if its payload differs.
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.BBPSView)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BBPSView((string)payload));
                        }
                        break;
                    case "money transfer":
                        // Uses the same type guard as the string key "money transfer" in
                        // ReceivedMessages. Whichever token arrives first opens the page, and
                        // while MoneyTransfer is on top, the other is ignored. This path also
                        // passes the string payload.
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.MoneyTransfer)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.MoneyTransfer((string)payload));
                        }
                        break;
                    // Both keys open the same popup with the same payload.
                    case "network pop up":
                    case "Operator pop up":
                        // Popups go onto Rg.Plugins.Popup's own stack, separate from
                        // MainPage.Navigation. IsAlreadyNavigated never sees them, and nothing
                        // here keeps the same popup from being pushed twice.
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.OperatorListPopUp(payload));
                        break;
                    case "Plans":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Plans((GARVANEX.ViewModels.RechargeHereViewModel)payload));
                        break;
                    case "Terms And Conditions":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.TermsAndConditions(payload));
                        break;
                    case "Plan Description Status":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.PlanDescriptionPopUp(payload));
                        break;
                    case "classified Details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.ClassifiedDetails(payload));
                        break;
                    case "Classifieds Post Ad":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.ClassifiedPostAd(payload));
                        break;
                    case "Classifieds Filter":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.ClassifiedsFilter(payload));
                        break;
                    case "Classifieds SortBy":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.SortByPopup(payload));
                        break;
                    case "image pop up":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.ImageViewPopUp(payload));
                        break;
                    case "Classifieds ShowAll Photos":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.ClassifiedsShowAllPhotos(payload));
                        break;
                    case "bus list":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BusList(payload));
                        break;
                    case "bus list sort by":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.BusListSortBy(payload));
                        break;
                    case "bus list filter":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.BusListFilter(payload));
                        break;
                    case "bus seat layout":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.BusSeatLayout((BusBookingViewModel)payload));
                        break;
                    case "bus booking cancellation":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.BusCancellation(payload));
                        break;
                    case "bus travellers details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.TravellerDetails(payload));
                        break;
                    case "bus booking traveller confirmation":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.TravelBookingConfirmation(payload));
                        break;
                    case "Bus Cancellation":
                        // "Bus Cancellation" pushes the SeatCancellation page, while the lowercase
                        // "bus booking cancellation" opens the BusCancellation popup. Keys are
                        // matched exactly, so the two never mix.
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.SeatCancellation((BusCancellation)payload));
                        break;
                    case "Astrology Details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AstrologyDetails(payload));
                        break;
                    case "Astrology Confirmation Details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AstrologyConfirmation(payload));
                        break;
                    case "Flight Details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.FlightDetails(payload));
                        break;
                    case "air travellers details":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AirTravellerDetails(payload));
                        break;
                    case "air booking traveller confirmation":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AirBookingConfirmation(payload));
                        break;
                    case "AgentRequestStatus":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AgentRequestStatus((AgentHistory)payload));
                        break;
                    case "CancelRequestPopup":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.CancelRequestPopup((AgentRequestStatusViewModel)payload));
                        break;
                    case "eps check app installed popup":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.AEPSCheckAppInstalledPopUp((AEPSViewModel)payload));
                        break;
                    case "AEPSView":
                        Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.AEPSView((AEPSViewModel)payload));
                        break;
                    case "UpdateNewVersion":
                        PopupNavigation.Instance.PushAsync(new GARVANEX.Views.UpdateNewVersion(payload));
                        break;
                    // The payload in obj[1] is not used here, but the length check above still
                    // requires it to be present.
                    case "Agents":
                        if (IsAlreadyNavigated(typeof(GARVANEX.Views.Agent)) == false)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new GARVANEX.Views.Agent());
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Catches wrong payload casts and throwing page or popup constructors. Failures
                // inside the unawaited push tasks do not arrive here.
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - ReceivedObject()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// The same culture is applied to all three resource classes, so labels, messages and error
        /// text switch together. A failure is logged and shown instead of being thrown.
        /// </summary>
        private void SetLanguage(CultureInfo culture)
        {
            try
            {
                CultureInfo ci = culture;
                // These are static properties, so the culture holds for the whole app until the
                // next SetLanguage call, not just for this App instance.
                jalleLio.Resources.MessageResources.Message.Culture = ci;
                jalleLio.Resources.LabelResources.Label.Culture = ci;
                jalleLio.Resources.ErrorMessageResources.ErrorMessage.Culture = ci;
            }
            catch (Exception e)
            {
                ZendabexLogger.LogException(e, "Class - " + StrClassName + ", Method - SetLanguage()");
                ZendabexMessage.ShowException(e, "");
            }
        }

        /// <summary>
        /// The lifecycle overrides do no work. Language, login state and the navigation stack are
        /// neither saved on sleep nor restored on resume by this class.
        /// </summary>
        protected override void OnStart()
        {


        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {


        }
    }
}
