// Stand-in for the Android.Content.PM namespace of Mono.Android (not served here): the package manager of a
// device on which this app is the only one installed. The app's package name is the entry assembly's name and
// its version name the entry assembly's "major.minor" version.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        internal static string OwnPackageName => (Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly).GetName().Name;

        private static string OwnVersionName
        {
            get
            {
                Version version = (Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly).GetName().Version ?? new Version(1, 0);
                return version.ToString(2);
            }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != OwnPackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = OwnVersionName };
        }

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags)
        {
            return new List<ApplicationInfo> { new ApplicationInfo { TaskAffinity = OwnPackageName } };
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // No other app is installed, and this one is already running.
            return null;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string TaskAffinity { get; internal set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        MatchAll = 0x20000,
    }
}
