using System;

namespace Sydefen.Definitions.MultiIO
{
    public class MultiIORequestHttp : IMultiIORequestHttp
    {
        public object Request { get; set; }

        public object ACK { get; set; }

        public object NACK { get; set; }

        public int TimeoutInMs { get; set; }

        public Uri RequestUri { get; set; }

        public string PostData { get; set; }
    }
}
