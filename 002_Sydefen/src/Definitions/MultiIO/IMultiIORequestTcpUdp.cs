using System.Net;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A binary telegram over TCP or UDP (Request and ACK are byte arrays); DataExpected: the
    /// answer goes to the response handler instead of being checked as acknowledge.
    /// </summary>
    public interface IMultiIORequestTcpUdp : IMultiIORequestIP
    {
        IPEndPoint Source { get; set; }

        IPEndPoint Destination { get; set; }

        bool DataExpected { get; set; }
    }
}
