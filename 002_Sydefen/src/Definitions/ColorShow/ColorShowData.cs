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
        /// <summary>
        /// Number of colours (banks) of a show.
        /// </summary>
        public const int COLOR_COUNT = 10;

        public ColorShowData()
        {
            ColorSequence = new ColorEntry[COLOR_COUNT];
            for (int i = 0; i < COLOR_COUNT; i++)
            {
                ColorSequence[i] = new ColorEntry();
            }
        }

        public ColorEntry[] ColorSequence { get; set; }

        public int SequenceColorPeriod { get; set; } = 1;

        public bool SequenceActive { get; set; }

        public bool SequenceLoop { get; set; }

        /// <summary>
        /// Index of the colour shown now.
        /// </summary>
        public byte _CurrentColorIndex;

        /// <summary>
        /// The next colour asked for is the first defined one (the sequence starts anew).
        /// </summary>
        public bool ResetSequence { get; set; }

        /// <summary>
        /// Stores a copy of the colour at index (0-based).
        /// </summary>
        public void StoreColor(ColorEntry color, byte index)
        {
            if (index >= ColorSequence.Length)
            {
                ColorEntry[] grown = new ColorEntry[index + 1];
                Array.Copy(ColorSequence, grown, ColorSequence.Length);
                for (int i = ColorSequence.Length; i < grown.Length; i++)
                {
                    grown[i] = new ColorEntry();
                }
                ColorSequence = grown;
            }
            ColorSequence[index] = (ColorEntry)color.Clone();
        }

        /// <summary>
        /// The colour at index becomes undefined (black); an index beyond the colours is ignored.
        /// </summary>
        public void DeleteColor(byte index)
        {
            if (index < ColorSequence.Length)
            {
                ColorSequence[index] = new ColorEntry();
            }
        }

        /// <summary>
        /// The next defined colour after the current one (after a reset, the first defined one),
        /// from the start again after the last; it becomes the current one. Without any defined
        /// colour an undefined one is returned and the position stays.
        /// </summary>
        public ColorEntry GetNextColorInSequence(out byte index)
        {
            int count = ColorSequence.Length;
            int start = ResetSequence ? 0 : _CurrentColorIndex + 1;
            ResetSequence = false;
            for (int n = 0; n < count; n++)
            {
                int i = (start + n) % count;
                if (ColorSequence[i] != null && !ColorSequence[i].Undefined)
                {
                    _CurrentColorIndex = (byte)i;
                    index = (byte)i;
                    return ColorSequence[i];
                }
            }
            index = _CurrentColorIndex;
            return new ColorEntry();
        }

        /// <summary>
        /// A defined colour follows the current one before the end of the sequence.
        /// </summary>
        public bool SequenceHasMoreColorsLeft()
        {
            for (int i = _CurrentColorIndex + 1; i < ColorSequence.Length; i++)
            {
                if (ColorSequence[i] != null && !ColorSequence[i].Undefined)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
