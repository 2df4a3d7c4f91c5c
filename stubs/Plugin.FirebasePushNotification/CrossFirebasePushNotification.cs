// Stand-in for the Plugin.FirebasePushNotification package (not served here): the push service
// the app subscribes to on iOS. The host has no push service, so no event is ever raised and
// Token stays empty. Only the members the app uses.
using System;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
    }

    public interface IFirebasePushNotification
    {
        string Token { get; }
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new NoPushService();

        private class NoPushService : IFirebasePushNotification
        {
            public string Token => string.Empty;
            public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
            public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        }
    }
}
