using System;

namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// One door station a door phone talks to: its number, how the door-open and light tokens are
    /// sent (over TCP to the signal end point, else as DTMF) and its camera.
    /// </summary>
    [Serializable]
    public class DoorPhoneProperties
    {
        public string Number { get; set; }

        public string SIPAddress { get; set; }

        public string DoorOpenToken { get; set; }

        public string LightSwitchToken { get; set; }

        public string SignalEndPointIP { get; set; }

        public int SignalEndPointPort { get; set; }

        public string CameraIP { get; set; }

        public int CameraPort { get; set; }

        public string CameraUserName { get; set; }

        public string CameraPassword { get; set; }

        public bool DefaultPhone { get; set; }
    }
}
