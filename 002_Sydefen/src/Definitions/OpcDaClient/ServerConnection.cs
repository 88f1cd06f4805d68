using System;

namespace Sydefen.Definitions.OpcDaClient
{
    /// <summary>
    /// The OPC DA server: the machine (Location) and the server's class (ProgID), with the
    /// Windows credentials to use when UseCredentials is set.
    /// </summary>
    [Serializable]
    public class ServerConnection : ICloneable
    {
        public string Location { get; set; } = string.Empty;
        public string ServerClass { get; set; } = string.Empty;
        public bool UseCredentials { get; set; }
        public string Domain { get; set; } = string.Empty;
        public string User { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return ServerClass.Length == 0 ? Location : Location + " " + ServerClass;
        }
    }
}
