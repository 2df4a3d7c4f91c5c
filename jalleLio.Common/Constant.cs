/*
 * Holds app-wide values in one static class. Constant strings cover server method paths, service
 * names, messenger tokens, image and animation files, statuses, colours, field keys and formats,
 * and mutable static fields hold the server address and session state. Constants are built into
 * every caller, so changing one needs the callers rebuilt. ApiServerUrl and the session fields
 * have one copy per process that all code reads and writes, holding their type defaults until
 * something assigns them.
 */
namespace jalleLio.Common
{
    /// <summary>
    /// Values shared by the whole app: server address and method names, service names as the
    /// service list gives them, image and animation files, status texts, formats, and the session
    /// state that pages and view models keep between screens.
    /// </summary>
    public static class Constant
    {
        #region Server

        /// <summary>
        /// Format string of every API call; {0} takes the method name. Points at this machine
        /// and may be changed at run time.
        /// </summary>
        public static string ApiServerUrl = "http://127.0.0.1:5080/api/{0}";

        /// <summary>
        /// These paths are substituted for {0} in ApiServerUrl, so string.Format(ApiServerUrl, Pay)
        /// ends in api/customer_request/Pay. They form two groups by their first segment,
        /// agent_request and customer_request.
        /// </summary>
        public const string AgentHistory = "agent_request/AgentHistory";
        public const string RequestStatus = "agent_request/RequestStatus";
        public const string CancelRequestURL = "agent_request/CancelReason";
        public const string PaymentRequest = "agent_request/PaymentRequest";
        public const string PayCheckStatus = "agent_request/CheckStatus";
        public const string RequestHistory = "customer_request/RequestHistory";
        public const string ServiceRequest = "customer_request/ServiceRequest";
        public const string Pay = "customer_request/Pay";
        public const string GetAgentList = "customer_request/GetAgentList";

        /// <summary>
        /// A fixed code, unlike the LanguageType session field, which code can change while the app
        /// runs.
        /// </summary>
        public const string LangCode = "EN";

        #endregion

        #region Service names (equal to ServiceList.ServiceName)

        /// <summary>
        /// Matched as exact strings, so the spaces in "Bill Payment" and the casing of "IMSecure"
        /// and "iMeds" must stay as the service list sends them.
        /// </summary>
        public const string RechargeServiceName = "Recharge";
        public const string BillPaymentServiceName = "Bill Payment";
        public const string ElectricityBillPaymentServiceName = "Electricity Bill";
        public const string AntivirusServiceName = "Antivirus";
        public const string GovtJobExamServiceName = "Govt Job Exam";
        public const string MoneyTransferServiceName = "Money Transfer";
        public const string BusBookingServiceName = "Bus Booking";
        public const string GovtBusBookingServiceName = "Govt Bus Booking";
        public const string AstrologyServiceName = "Astrology";
        public const string AirBookingServiceName = "Air Booking";
        public const string ClassifiedsServiceName = "Classifieds";
        public const string ImSecureServiceName = "IMSecure";
        public const string SupportTicketServiceName = "Support Ticket";
        public const string IMedsServiceName = "iMeds";
        public const string AEPSServiceName = "AEPS";
        public const string TBTopUpServiceName = "UPI TB Topup";

        /// <summary>
        /// Service whose agents the customer-side request pages ask for.
        /// </summary>
        public const string ServiceName = RechargeServiceName;

        /// <summary>
        /// Each of these first five has an image constant below: EBInstantPayImage, PostpaidImage,
        /// LandlineImage, BroadBandImage and WaterTaxImage.
        /// </summary>
        public const string EBInstantPay = "EB Instant Pay";
        public const string Postpaid = "Postpaid";
        public const string Landline = "Landline";
        public const string Broadband = "Broadband";
        public const string Watertax = "Water Tax";
        /// <summary>
        /// Same text as GovtBusBookingServiceName, so the two constants are interchangeable in
        /// comparisons.
        /// </summary>
        public const string GovtBusBooking = GovtBusBookingServiceName;

        #endregion

        #region Messenger tokens and messages

        /// <summary>
        /// Token strings for the messenger: a receiver registered under a token gets only messages
        /// sent with that same token, so sender and receiver must share the same constant.
        /// </summary>
        public const string NavigationModel = "NavigationModel";
        public const string NavigationWithObject = "NavigationWithObject";
        public const string BBPSParam1 = "BBPSParam1";
        public const string BBPSParam2 = "BBPSParam2";
        public const string HideCheckStatus = "HideCheckStatus";
        public const string ShowCheckStatus = "ShowCheckStatus";

        #endregion

        #region Images and animations

        /// <summary>
        /// Listed in the same order as the service names above, with FlightTicketMenuImage standing
        /// where Air Booking does; UPI TB Topup has no image here.
        /// </summary>
        public const string RechargeMenuImage = "recharge.png";
        public const string BillPaymentsMenuImage = "amount.png";
        public const string ElecricityMenuImage = "electricity.png";
        public const string AntiVirusMenuImage = "antivirus.png";
        public const string GovtJobsExamsMenuImage = "govtjobexams.png";
        public const string MoneyTransferMenuImage = "moneytransfer.png";
        public const string BusBookingMenuImage = "busbooking.png";
        public const string GovtBusBookingMenuImage = "govtbusbooking.png"; // its own, as MenuViewModel finds a tile by its image
        public const string AstrologyMenuImage = "astrology.png";
        public const string FlightTicketMenuImage = "flightticket.png";
        public const string ClassifiedMenuImage = "classfilelds.png";
        public const string ImSecureMenuImage = "imsecure.png";
        public const string SupportTicketMenuImage = "supportticket.png";
        public const string IMedsMenuImage = "imeds.png";
        public const string AEPSMenuImage = "aeps.png";
        public const string EBInstantPayImage = "ebinstantpay.png";
        public const string PostpaidImage = "postpaid.png";
        public const string LandlineImage = "landline.png";
        public const string BroadBandImage = "broadband.png";
        public const string WaterTaxImage = "watertax.png";

        /// <summary>
        /// These are different files from the similarly named .png images; PostpaidImage and
        /// PostPaidJpg differ in extension and in casing.
        /// </summary>
        public const string PostPaidJpg = "postpaid.jpg";
        public const string LandLineJpg = "landline.jpg";
        public const string MobileJpg = "mobile.jpg";
        public const string DthJpg = "dth.jpg";
        public const string ElectricJpg = "electric.jpg";
        public const string AntivirsJpg = "antivirus.jpg";
        public const string ExamJpg = "exam.jpg";

        public const string FavoriteImage = "yellow_star.png";
        public const string NotFavoriteImage = "star.png";
        public const string BlastAnimation = "blast.json";

        public const string Home = "home.png";
        public const string Profile = "profile.png";
        public const string ClockBlue = "clockblue.png";
        public const string AboutUs = "aboutus.png";
        public const string Logout = "logout.png";

        /// <summary>
        /// Named after four of the statuses below; FailureStatus and OrderCancelled have no image
        /// or colour of their own.
        /// </summary>
        public const string SuccessImage = "success.png";
        public const string FailedImage = "failed.png";
        public const string PendingImage = "pending.png";
        public const string NewImage = "new.png";

        #endregion

        #region Transaction status (compared with the lower-cased status)

        /// <summary>
        /// FailedStatus and FailureStatus are different strings, so a status equal to one never
        /// equals the other.
        /// </summary>
        public const string SuccessStatus = "success";
        public const string FailedStatus = "failed";
        public const string FailureStatus = "failure";
        public const string PendingStatus = "pending";
        public const string NewStatus = "new";
        public const string OrderCancelled = "Order Cancelled";

        /// <summary>
        /// Hex colour strings in #RRGGBB form, which Xamarin.Forms Color.FromHex reads, named after
        /// the same four statuses as the images.
        /// </summary>
        public const string SuccessColor = "#388E3C";
        public const string FailedColor = "#D32F2F";
        public const string PendingColor = "#F57C00";
        public const string NewColor = "#1976D2";

        #endregion

        #region AdditionalInfo field names

        /// <summary>
        /// Each value is exactly its constant's name.
        /// </summary>
        public const string TravelDate = "TravelDate";
        public const string PnrNo = "PnrNo";
        public const string DownloadUrl = "DownloadUrl";
        public const string OpTransNo = "OpTransNo";
        public const string BcoaNo = "BcoaNo";
        public const string RCusId = "RCusId";
        public const string EbServiceNo = "EbServiceNo";
        public const string RegionName = "RegionName";
        public const string DueDate = "DueDate";
        public const string Plan = "Plan";
        public const string Category = "Category";
        public const string Exam = "Exam";
        public const string Subject = "Subject";
        public const string Medium = "Medium";
        public const string LicenseKey = "LicenseKey";
        public const string CustomerEmail = "CustomerEmail";

        #endregion

        #region Formats

        public const string DateFormat = "dd/MM/yyyy";
        /// <summary>
        /// hh is the 12-hour clock and tt its AM/PM designator, while HourFormat's HH is 24-hour:
        /// under an English culture a time of 14:05 gives "02:05 PM" with TimeFormat and "14" with
        /// HourFormat.
        /// </summary>
        public const string DateTimeFormat = "dd/MM/yyyy hh:mm tt";
        public const string TimeFormat = "hh:mm tt";
        public const string HourFormat = "HH";
        public const string Zero = "0";

        #endregion

        #region Log mail (FileHelpers.SendEmailException)

        public const string MailFromAddress = "applog@localhost";
        public const string MailPassword = "";
        public const string MailSMTP = "127.0.0.1";
        public const string MailToAddress = "support@localhost";
        public const string MailCCAddress = "";
        public const int SMTP_Port = 25;

        #endregion

        #region Session state

        /// <summary>
        /// Typed as object, so each reader casts to the type it expects and nothing here checks it;
        /// these stay null until assigned.
        /// </summary>
        public static object Credentials;
        public static object Credential;
        public static object CredentialsNew;
        public static object RequestCredentials;
        public static object UserDetails;
        public static object MenuServiceList;
        public static string UserName;
        public static string CustomerId;
        public static byte LanguageType;
        public static bool IsLogin;
        public static bool IsOpen;
        public static bool IsProcessBusy;
        /// <summary>
        /// The Agent page passes this value into its AgentViewModel when it is built, so it must be
        /// set before that page is created; a later change does not reach a page already shown.
        /// </summary>
        public static bool IsAgentLocator;
        public static bool IsRequestEnabled;
        public static bool IsCameraGalleryImageClicked;
        public static bool IsThisFromPostedAd;
        /// <summary>
        /// Null until a position is stored, so readers must check HasValue before using them.
        /// </summary>
        public static double? CurrentLat;
        public static double? CurrentLong;
        /// <summary>
        /// Start at 0, the index of a first tab, until assigned.
        /// </summary>
        public static int IndexOfRechargeTab;
        public static int IndexOfBillPayTab;
        public static int IndexOfAntivirusTab;
        public static int IndexOfGovtJobTab;
        public static int IndexOfPlansTab;
        public static int SortByLastSelected;

        #endregion
    }
}
