using System;

namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// How the EnOcean component reaches its gateway: the driver, and for the Digital Concepts
    /// gateway its address, HTTP port, user, password and the timeout (ms) of a request.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public Driver Driver { get; set; } = Driver.DigitalConcepts;

        public string DigitalConceptsServer { get; set; } = "";

        public int DigitalConceptsPort { get; set; } = 8080;

        public string DigitalConceptsUser { get; set; } = "";

        public string DigitalConceptsPassword { get; set; } = "";

        public int DigitalConceptsTimeout { get; set; } = 5000;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
