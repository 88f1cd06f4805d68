using System.Xml.Serialization;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// How a data filter takes its value out of a reply: the text filters (regular expression, XML
    /// path, search pattern), the binary ones (fixed length cut, binary search pattern) and the
    /// SNMP ones (OID, XPath). The component names the two binary filters CUT_BINARY and
    /// REGEXP_BINARY: the same values as the fixed length and binary search pattern filters.
    /// </summary>
    public enum MultiIOFilterTypes
    {
        MB_FILTERTYPE_REGEX = 0,
        MB_FILTERTYPE_XML = 1,
        MB_FILTERTYPE_SEARCHPATTERN = 2,
        MB_FILTERTYPE_FIXEDLENGTH = 3,
        MB_FILTERTYPE_BINARYSEARCHPATTERN = 4,
        OID = 5,
        XPath = 6,
        [XmlIgnore] CUT_BINARY = MB_FILTERTYPE_FIXEDLENGTH,
        [XmlIgnore] REGEXP_BINARY = MB_FILTERTYPE_BINARYSEARCHPATTERN
    }
}
