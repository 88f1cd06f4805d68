using System;

namespace Sydefen.Definitions.OpcDaXmlClient
{
    /// <summary>
    /// The OPC XML-DA server: the URL of its web service, with credentials when UseCredentials is
    /// set.
    /// </summary>
    [Serializable]
    public class OpcDaXmlServerConnection : ICloneable
    {
        public string Location { get; set; } = string.Empty;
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
            return Location;
        }
    }
}
