/*
 * Holds shared fixed values: the routing multicast group address and port, the retry count for
 * connection-state requests, and a timeout value for each request type.
 */
using System.Net;


namespace Sydefen.CYTEZA.Eibnet
{
    public class Constants
    {
        public static readonly IPAddress EibnetMCAddr = IPAddress.Parse("224.0.23.12");
        public static readonly int EibnetMCPort = 3671;
        public static readonly int ConnectionstateRequestRetries = 3;
    }
    public class Timeouts
    {
        public static readonly int CONNECT_REQUEST_TIMEOUT = 10;
        public static readonly int CONNECTIONSTATE_REQUEST_TIMEOUT = 10;
        public static readonly int DEVICE_CONFIGURATION_REQUEST_TIMEOUT = 10;
        public static readonly int TUNNELING_REQUEST_TIMEOUT = 1;
    }
}
