/*
 * Checks whether an address answers one ping within 100 ms, returning false for any reply status
 * other than success.
 */
using System.Net.NetworkInformation;

namespace TELNEREX {
    public class PelnoVoLanProbe {
        public static bool ping(string a_ipAddress) {
            //MC_pingIPaddress Does IP respond?

            Ping pingSender = new Ping();
            PingReply reply = pingSender.Send(a_ipAddress, 100);

            if( reply.Status != IPStatus.Success) {
                return false;
            }
            return true;
        }
    }
}
