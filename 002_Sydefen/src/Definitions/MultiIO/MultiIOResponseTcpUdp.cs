using System.Net;
using System.Text;

namespace Sydefen.Definitions.MultiIO
{
    public class MultiIOResponseTcpUdp : IMultiIOResponseTcpUdp
    {
        public byte[] Data { get; set; }

        public IPEndPoint DestIpPort { get; set; }

        public string ToString(Encoding encoding)
        {
            return Data == null ? string.Empty : encoding.GetString(Data);
        }
    }
}
