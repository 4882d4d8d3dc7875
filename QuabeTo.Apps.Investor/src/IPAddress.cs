using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace QuabeTo.Apps.Investor;

/// <summary>
/// This device's IP address: the first IPv4 address of a network interface that is up, else the
/// loopback address.
/// </summary>
public class IPAddress
{
    public string GetIPNumber()
    {
        System.Net.IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(u => u.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);

        return (address ?? System.Net.IPAddress.Loopback).ToString();
    }
}
