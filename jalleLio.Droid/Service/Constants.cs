using Android.OS;

namespace jalleLio.Droid.Service
{
    /// <summary>
    /// State of one card-terminal payment, shared by FileHelperImplementation (which starts it),
    /// ServiceConnection (which sends the request) and IncomingHandler (which takes the reply).
    /// </summary>
    public static class Constants
    {
        #region Payment

        /// <summary>Bill reference and amount of the payment being taken.</summary>
        public static string BillingRefNum;
        public static string TransactionAmount;

        /// <summary>The JSON request sent to the terminal, and its JSON reply.</summary>
        public static string RequestData;
        public static string DataValue;

        public static string UserCredentails;

        #endregion

        #region Terminal service

        public static ServiceConnection connection = new ServiceConnection();
        public static Messenger mSeverMessenger;
        public static bool isBound;

        #endregion
    }
}
