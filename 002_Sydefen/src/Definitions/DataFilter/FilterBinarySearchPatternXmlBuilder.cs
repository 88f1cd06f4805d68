using System;
using System.Globalization;

namespace Sydefen.Definitions.DataFilter
{
    /// <summary>
    /// The pattern of a binary search pattern filter: start and stop marker as hex text (e.g.
    /// "02" or "0D 0A"; blanks and "0x" are allowed), in the same XML form as the text search
    /// pattern.
    /// </summary>
    public class FilterBinarySearchPatternXmlBuilder : FilterSearchPatternXmlBuilder
    {
        public FilterBinarySearchPatternXmlBuilder(string StartElement, string StopElement)
            : base(StartElement, StopElement)
        {
        }

        public static new FilterBinarySearchPatternXmlBuilder FromXml(string Xml)
        {
            Read(Xml, out string start, out string stop);
            return new FilterBinarySearchPatternXmlBuilder(start, stop);
        }

        public byte[] StartElementBinary
        {
            get { return HexToBytes(StartElement); }
        }

        public byte[] StopElementBinary
        {
            get { return HexToBytes(StopElement); }
        }

        /// <summary>
        /// True when the text is a hex byte sequence as the markers are written (empty text too).
        /// </summary>
        public static bool Validate(string Hex)
        {
            try
            {
                HexToBytes(Hex);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Null stays null; text that is no hex byte sequence throws FormatException.
        /// </summary>
        private static byte[] HexToBytes(string Hex)
        {
            if (Hex == null)
                return null;
            string digits = Hex.Replace("0x", "").Replace("0X", "").Replace(" ", "").Replace("-", "");
            if (digits.Length % 2 != 0)
                throw new FormatException("Odd number of hex digits: " + Hex);
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(digits.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return bytes;
        }
    }
}
