using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Toad.EC2.Console
{
    /// <summary>
    /// The address this machine is reached by, to tell security group rules that admit it.
    /// </summary>
    public static class IPAddressHelper
    {
        /// <summary>
        /// The IPv4 address of the first working network interface other than loopback; the
        /// loopback address when there is none.
        /// </summary>
        public static string GetInternetFacingIPAddress()
        {
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address != null ? address.ToString() : "127.0.0.1";
        }
    }
}
