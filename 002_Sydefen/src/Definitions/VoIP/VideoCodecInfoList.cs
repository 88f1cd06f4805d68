using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The video codecs of a door phone, and the video quality. The XML serializer writes only
    /// the items of a list, so the settings keep VideoQuality under a key of its own.
    /// </summary>
    [Serializable]
    public class VideoCodecInfoList : List<VoipVideoCodecInfo>
    {
        public EiBVideoQuality VideoQuality { get; set; }

        /// <summary>
        /// Fills an empty list with the usual SIP video codecs (by their payload names); H264 is
        /// enabled, the others not.
        /// </summary>
        public void FillList()
        {
            foreach (string name in new[] { "H264", "H263", "VP8" })
            {
                this.Add(new VoipVideoCodecInfo() { Name = name, IsSelected = name == "H264" });
            }
        }
    }
}
