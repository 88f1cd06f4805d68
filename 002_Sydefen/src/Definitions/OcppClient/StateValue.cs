using System;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// A charger state as the OCPP client maps it: the OCPP state's name ("State_Charging", ...)
    /// and the number the charger's state register gives for it.
    /// </summary>
    [Serializable]
    public class StateValue
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public int Value { get; set; }
    }
}
