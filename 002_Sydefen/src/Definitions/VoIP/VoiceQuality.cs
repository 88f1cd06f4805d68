using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The audio processing of a door phone's microphone.
    /// </summary>
    [Serializable]
    public class VoiceQuality
    {
        public bool AutoGainControl { get; set; }

        public EiBNoiseReductionLevel NoiseReductionLevel { get; set; }

        public bool EchoCancellation { get; set; }

        public int EchoDelay { get; set; } = 250;

        public int MaxGain { get; set; } = 30;
    }
}
