using System.Net;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// Bytes received over TCP or UDP and the end point they came in on.
    /// </summary>
    public interface IMultiIOResponseTcpUdp : IMultiIOResponseIP
    {
        byte[] Data { get; set; }

        IPEndPoint DestIpPort { get; set; }
    }
}
