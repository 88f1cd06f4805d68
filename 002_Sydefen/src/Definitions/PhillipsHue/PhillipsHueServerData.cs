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

        /// <summary>
        /// A field: the editors hand it to the wrapper's user creation as its out argument.
        /// </summary>
        public string User = "";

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
