using System;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// The bridge and the user (the API key the bridge handed out) the Hue requests are made with.
    /// </summary>
    [Serializable]
    public class PhillipsHueServerData
    {
        public PhillipsHueConnection Connection { get; set; } = new PhillipsHueConnection();

        public string User { get; set; } = "";

        public PhillipsHueServerData()
        {
        }

        public PhillipsHueServerData(string server, int timeout, string user)
        {
            Connection.Server = server;
            Connection.Timeout = timeout;
            User = user;
        }
    }
}
