using System;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// A charger error as the OCPP client maps it: the OCPP error code's name
    /// ("Error_GroundFailure", ...) and the number the charger's error register gives for it.
    /// </summary>
    [Serializable]
    public class ErrorValue
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public int Value { get; set; }
    }
}
