// Replacement for the Xam.Plugin.Connectivity package, which no registry serves here:
// IsConnected, read from the machine's own network interfaces each time it is asked.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
