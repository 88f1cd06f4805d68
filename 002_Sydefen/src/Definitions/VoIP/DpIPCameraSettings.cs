using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The IP camera a door phone shows.
    /// </summary>
    [Serializable]
    public class DpIPCameraSettings
    {
        public string DpIPCameraUrl { get; set; }

        public int DpIPCameraFramesPerSecond { get; set; }

        public string DpIPCameraUsername { get; set; }

        public string DpIPCameraPassword { get; set; }
    }
}
