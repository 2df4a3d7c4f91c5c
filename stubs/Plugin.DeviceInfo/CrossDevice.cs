// Stand-in for the Acr.DeviceInfo package (namespace Plugin.DeviceInfo, not served here): only the
// members the app reads. Every value comes from the machine the program runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
    public interface IDevice
    {
        string DeviceId { get; }
        string Manufacturer { get; }
        string Model { get; }
        string OperatingSystem { get; }
        string OperatingSystemVersion { get; }
    }

    public static class CrossDevice
    {
        public static IDevice Device { get; } = new MachineDevice();
    }

    internal class MachineDevice : IDevice
    {
        // The machine id of systemd/dbus when there is one, else the machine's name.
        public string DeviceId => ReadFirst("/etc/machine-id", "/var/lib/dbus/machine-id") ?? Environment.MachineName;

        public string Manufacturer => ReadFirst("/sys/class/dmi/id/sys_vendor") ?? "unknown";

        public string Model => ReadFirst("/sys/class/dmi/id/product_name") ?? Environment.MachineName;

        public string OperatingSystem =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Linux"
            : RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows"
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "macOS"
            : RuntimeInformation.OSDescription;

        public string OperatingSystemVersion => Environment.OSVersion.Version.ToString();

        private static string ReadFirst(params string[] paths)
        {
            foreach (var path in paths)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        var text = File.ReadAllText(path).Trim();
                        if (text.Length > 0)
                            return text;
                    }
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return null;
        }
    }
}
