// Stand-in for the Xam.Plugin.Connectivity package (Plugin.Connectivity, not served here): only the
// members the app calls. IsConnected reads this machine's own network interfaces; the loopback
// interface counts, so a server on this machine is reachable without any outside network.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    internal class MachineConnectivity : IConnectivity
    {
        public bool IsConnected
        {
            get
            {
                try
                {
                    // Linux reports the loopback interface as Unknown rather than Up, so anything
                    // not Down counts for loopback.
                    return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                        n.OperationalStatus == OperationalStatus.Up
                        || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down));
                }
                catch (NetworkInformationException)
                {
                    return false;
                }
            }
        }
    }
}
