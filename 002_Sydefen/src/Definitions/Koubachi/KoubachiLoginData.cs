using System;

namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// What the Koubachi requests are made with: the server, the user's credentials and the
    /// application key.
    /// </summary>
    [Serializable]
    public class KoubachiLoginData
    {
        public KoubachiConnection Connection { get; set; } = new KoubachiConnection();

        public string UserCredentials { get; set; } = "";

        public string ApplicationKey { get; set; } = "";

        public KoubachiLoginData()
        {
        }

        public KoubachiLoginData(string server, int timeout, string userCredentials, string applicationKey)
        {
            Connection.Server = server;
            Connection.Timeout = timeout;
            UserCredentials = userCredentials;
            ApplicationKey = applicationKey;
        }
    }
}
