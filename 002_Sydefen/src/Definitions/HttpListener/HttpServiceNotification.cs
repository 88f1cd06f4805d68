using System;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The value of one channel as it goes over HTTP between the HTTP client and the HTTP
    /// listener (or another program): name, direction, the value as text ("null" for none) and
    /// when it was taken.
    /// </summary>
    [Serializable]
    public class HttpServiceNotification
    {
        public string Name { get; set; }

        public ChannelTypeEnum ChannelType { get; set; }

        public string Value { get; set; }

        public string TimeStamp { get; set; }
    }
}
