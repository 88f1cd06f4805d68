using System;
using System.Globalization;

namespace Sydefen.Definitions.DataFilter
{
    /// <summary>
    /// The pattern of a fixed length filter: the offset of the first byte and the number of bytes
    /// (-1: up to the end), kept as the text "offset;number".
    /// </summary>
    public class FilterFixedLengthPatternBuilder
    {
        public int Offset { get; set; } = 0;

        public int NumberOfBytes { get; set; } = -1;

        /// <summary>
        /// Reads the text ToString writes; text that is not two numbers throws FormatException.
        /// </summary>
        public void Parse(string Pattern)
        {
            string[] parts = Pattern.Split(';');
            if (parts.Length != 2)
                throw new FormatException("Fixed length pattern is not 'offset;number': " + Pattern);
            Offset = int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
            NumberOfBytes = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Offset.ToString(CultureInfo.InvariantCulture) + ";" + NumberOfBytes.ToString(CultureInfo.InvariantCulture);
        }
    }
}
