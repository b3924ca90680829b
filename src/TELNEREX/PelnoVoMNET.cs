/*
 * Picks one IPv4 address for this machine by scanning its network interfaces, falling back to
 * loopback.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TELNEREX
{
    public class PelnoVoMNET
    {
        /// <summary>
        /// This host's first non-loopback IPv4 address on an interface that is up, else
        /// "127.0.0.1".
        /// </summary>
        public static string GetLocalIPAddress()
        {
            // Any exception from enumerating interfaces is swallowed, so callers get the fallback
            // instead of an error.
            try
            {
                foreach (NetworkInterface lx_nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (lx_nic.OperationalStatus != OperationalStatus.Up) continue;
                    foreach (UnicastIPAddressInformation lx_addr in lx_nic.GetIPProperties().UnicastAddresses)
                    {
                        // IPv6 addresses are skipped; the first match wins, so with several
                        // adapters the result follows enumeration order.
                        if (lx_addr.Address.AddressFamily == AddressFamily.InterNetwork &&
                            !IPAddress.IsLoopback(lx_addr.Address))
                            return lx_addr.Address.ToString();
                    }
                }
            }
            catch
            {
            }
            return "127.0.0.1";
        }
    }
}
