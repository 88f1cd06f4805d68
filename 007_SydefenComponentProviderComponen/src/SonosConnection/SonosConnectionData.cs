namespace Sydefen.ComponentProvider.Components.SonosConnection
{
    /// <summary>
    /// Where the Sonos player is reached when the component starts: its IP address and port.
    /// </summary>
    public class SonosConnectionData
    {
        public SonosConnectionData(string ip, int port)
        {
            Ip = ip;
            Port = port;
        }

        public string Ip { get; private set; }

        public int Port { get; private set; }
    }
}
