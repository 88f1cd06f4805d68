using System;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// The controller and the login the editors read zones, properties and flags with.
    /// </summary>
    [Serializable]
    public class RapixServerData
    {
        public string Server { get; set; } = "";

        public string User { get; set; } = "";

        public string Password { get; set; } = "";

        public RapixServerData()
        {
        }

        public RapixServerData(string server, string user, string password)
        {
            Server = server;
            User = user;
            Password = password;
        }
    }
}
