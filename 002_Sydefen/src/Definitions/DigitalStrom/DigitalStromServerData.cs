using System;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// What the editors need to read the devices, states and actions of the dSS: its connection, the
    /// user and password and the application token the dSS gave the component (the editor may
    /// replace it when it registers again).
    /// </summary>
    [Serializable]
    public class DigitalStromServerData
    {
        public DigitalStromServerConnection Connection = new DigitalStromServerConnection();

        public string User = "";

        public string Password = "";

        public string ApplicationToken = "";

        public DigitalStromServerData()
        {
        }

        public DigitalStromServerData(string server, int port, int timeout, string user, string password, string applicationToken, bool acceptAllCertificates)
        {
            Connection.Server = server;
            Connection.Port = port;
            Connection.Timeout = timeout;
            Connection.AcceptAllCertificates = acceptAllCertificates;
            User = user;
            Password = password;
            ApplicationToken = applicationToken;
        }
    }
}
