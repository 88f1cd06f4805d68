using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The audio codecs of a door phone. The softphone enables the checked ones by name.
    /// </summary>
    [Serializable]
    public class AudioCodecInfoList : List<VoipAudioCodecInfo>
    {
        /// <summary>
        /// Fills an empty list with the usual SIP audio codecs (by their payload names); the
        /// G.711 pair is enabled, the others not.
        /// </summary>
        public void FillList()
        {
            foreach (string name in new[] { "PCMU", "PCMA", "G722", "G729", "GSM", "iLBC", "speex", "opus" })
            {
                this.Add(new VoipAudioCodecInfo() { Name = name, IsChecked = name == "PCMU" || name == "PCMA" });
            }
        }
    }
}
