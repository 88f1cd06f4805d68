using System;

namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// The colour sequence of a colour show: its colours (banks), how long each is shown
    /// (seconds), whether the sequence runs and loops, and the position in it.
    /// </summary>
    [Serializable]
    public class ColorShowData
    {
        public ColorEntry[] ColorSequence { get; set; } = new ColorEntry[0];

        public int SequenceColorPeriod { get; set; }

        public bool SequenceActive { get; set; }

        public bool SequenceLoop { get; set; }

        /// <summary>
        /// Index of the colour shown now.
        /// </summary>
        public byte _CurrentColorIndex;
    }
}
