using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The number a door phone calls and the DTMF keys that open the door and switch the light.
    /// </summary>
    [Serializable]
    public class DoorPhoneSettings
    {
        public string DoorPhoneNumber { get; set; }

        public string KeyDtmfSignal { get; set; } = "1";

        public string LightDtmfSignal { get; set; } = "3";
    }
}
