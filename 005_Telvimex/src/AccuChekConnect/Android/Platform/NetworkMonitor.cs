using System.Linq;
using System.Net.NetworkInformation;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// Reports the phone's connection from its network interfaces: a working wireless or wired
    /// link counts as Wi-Fi, any other working link as cellular.
    /// </summary>
    public class NetworkMonitor : INetworkMonitor
    {
        public NetworkStatus GetStatus()
        {
            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToList();
            if (up.Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || n.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                return NetworkStatus.Wifi;
            return up.Any() ? NetworkStatus.CellularOnly : NetworkStatus.None;
        }
    }
}
