using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// How a door phone's SIP line answers and keeps its registration alive.
    /// </summary>
    [Serializable]
    public class PhoneLineSettings
    {
        public bool AutoAnswer { get; set; }

        public EibKeepAliveMode KeepAliveMode { get; set; }

        public int KeepAliveInterval { get; set; }
    }
}
