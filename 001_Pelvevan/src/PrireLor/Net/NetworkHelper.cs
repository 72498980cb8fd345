/*
 * Turns the addresses the code holds ("host:port", or a host and a port) into IPEndPoints. A host
 * that is not an IP literal is resolved by DNS, IPv4 first.
 */
using System.Net;
using System.Net.Sockets;

namespace PrireLor.Net
{
    public static class NetworkHelper
    {
        public static IPEndPoint ToIPEndPoint(string host, int port)
        {
            return new IPEndPoint(ToIPAddress(host), port);
        }

        /// <summary>
        /// "host:port"; the port is after the last colon.
        /// </summary>
        public static IPEndPoint ToIPEndPoint(string address)
        {
            int index = address.LastIndexOf(':');
            string host = address.Substring(0, index);
            int port = int.Parse(address.Substring(index + 1));
            return ToIPEndPoint(host, port);
        }

        private static IPAddress ToIPAddress(string host)
        {
            IPAddress ip;
            if (IPAddress.TryParse(host, out ip))
            {
                return ip;
            }
            IPAddress[] list = Dns.GetHostAddresses(host);
            foreach (IPAddress item in list)
            {
                if (item.AddressFamily == AddressFamily.InterNetwork)
                {
                    return item;
                }
            }
            return list[0];
        }
    }
}
