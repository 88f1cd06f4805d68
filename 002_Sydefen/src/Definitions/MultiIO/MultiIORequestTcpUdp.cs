using System.Net;

namespace Sydefen.Definitions.MultiIO
{
    public class MultiIORequestTcpUdp : IMultiIORequestTcpUdp
    {
        public object Request { get; set; }

        public object ACK { get; set; }

        public object NACK { get; set; }

        public int TimeoutInMs { get; set; }

        public IPEndPoint Source { get; set; }

        public IPEndPoint Destination { get; set; }

        public bool DataExpected { get; set; }
    }
}
