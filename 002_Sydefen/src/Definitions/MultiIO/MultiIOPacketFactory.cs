namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// Creates the requests and responses the MultiIO component and its handlers exchange.
    /// </summary>
    public class MultiIOPacketFactory
    {
        private static readonly MultiIOPacketFactory _Singleton = new MultiIOPacketFactory();

        public static MultiIOPacketFactory Singleton
        {
            get { return _Singleton; }
        }

        private MultiIOPacketFactory()
        {
        }

        public IMultiIORequestTcpUdp CreateRequestTcpUdp()
        {
            return new MultiIORequestTcpUdp();
        }

        public IMultiIORequestHttp CreateRequestHttp()
        {
            return new MultiIORequestHttp { Request = string.Empty };
        }

        public IMultiIOResponseTcpUdp CreateResponseTcpUdp()
        {
            return new MultiIOResponseTcpUdp();
        }

        public IMultiIOResponseHttp CreateResponseHttp()
        {
            return new MultiIOResponseHttp();
        }
    }
}
