// Stand-in for Android.Provider.Settings of Mono.Android (not served here): the settings screen actions 004 opens.
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
