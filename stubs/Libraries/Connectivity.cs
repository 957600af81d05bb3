// A small working replacement of Plugin.Connectivity for this machine: IsConnected is true while
// a network interface is up (loopback counts).
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
    }
}
