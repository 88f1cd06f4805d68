/*
 * Presents the start and stop elements held by the base builder as byte arrays by parsing their
 * text as space-separated hex. It also offers a static check that a hex string parses to a
 * non-null array.
 */
namespace Sydefen.Utils.MultiIO
{
    /// <summary>
    /// Builder for binary filter patterns in XML.
    /// </summary>
    public class BinarySearchPatternXmlBuilder : SearchPatternXmlBuilder
    {
        public byte[] StartElementBinary { get { return ConvertTo(StartElement); } }
        public byte[] StopElementBinary { get { return ConvertTo(StopElement); } }

        public BinarySearchPatternXmlBuilder(string Xml) : base(Xml)
        { }

        public BinarySearchPatternXmlBuilder(string StartElement, string StopElement)
            : base(StartElement, StopElement)
        {
        }

        private static byte[] _EmptyArrayDummy = new byte[0];
        /// <summary>
        /// An empty string returns one shared zero-length array without calling the parser; a null
        /// string throws a NullReferenceException at the Length check.
        /// </summary>
        private static byte[] ConvertTo(string HexRepresentation)
        {
            if (HexRepresentation.Length == 0)
                return _EmptyArrayDummy;
            return MultiIODataTypeConverter.Singleton.ParseHexToByteArray(HexRepresentation, ' ');
        }

        public static bool Validate(string HexRepresentation)
        {
            // Valid means only that the parser returned an array rather than null, so an empty
            // string always counts as valid.
            return ConvertTo(HexRepresentation) != null;
        }

        public static BinarySearchPatternXmlBuilder FromXml(string Xml)
        {
            BinarySearchPatternXmlBuilder aRes = new BinarySearchPatternXmlBuilder(Xml);
            return aRes;
        }
    }
}
