using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// An audio codec of a door phone by its name, and whether it is enabled.
    /// </summary>
    [Serializable]
    public class VoipAudioCodecInfo
    {
        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }
}
