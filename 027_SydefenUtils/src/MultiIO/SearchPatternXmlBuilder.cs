/*
 * Wraps a small XML document that holds a start marker and an end marker under a FindValue root.
 * Either constructor parses XML into the private XmlDocument, and the properties and ToString then
 * read or edit it through XPath. Values go through XmlConvert.EncodeName on the way in and
 * DecodeName on the way out, so characters not allowed in XML names, such as '<', are stored in
 * escaped _xHHHH_ form and come back as given. ToString returns markup that FromXml can load
 * again.
 */
using System;
using System.Xml;

namespace Sydefen.Utils.MultiIO
{
    /// <summary>
    /// Syntax:
    /// <FindValue>
    /// <StartElement>##&lt;p&gt;##</StartElement>
    /// <EndElement>##&lt;/p&gt;##</EndElement>
    /// </FindValue>
    /// </summary>
    public class SearchPatternXmlBuilder
    {
        /// <summary>
        /// Standard Tags
        /// </summary>
        private const string TAG_ROOTELEMENT = "FindValue";
        private const string TAG_STARTELEMENT = "StartElement";
        private const string TAG_ENDELEMENT = "EndElement";
        private const string TAG_CHARCOUNT = "CharCount";

        private const string XPATH_STARTELEMENT = "/FindValue/StartElement";
        private const string XPATH_ENDELEMENT = "/FindValue/EndElement";

        private XmlDocument _doc;
        #region " Properties "
        public string StartElement
        {
            // Returns null when the document has no /FindValue/StartElement node, which can happen
            // with XML loaded through FromXml.
            get
            {
                XmlNode node = _doc.SelectSingleNode(XPATH_STARTELEMENT);
                if ( node != null )
                {
                    return XmlConvert.DecodeName(node.InnerText);
                }
                return null;
            }
            // If the node is missing, the new value is silently dropped and no node is added.
            set
            {
                XmlNode node = _doc.SelectSingleNode(XPATH_STARTELEMENT);
                if ( node != null )
                {
                    node.InnerText = XmlConvert.EncodeName(value);
                }
            }
        }
        /// <summary>
        /// Maps to the EndElement node, not a node named StopElement, and follows the same null and
        /// missing-node rules as StartElement.
        /// </summary>
        public string StopElement
        {
            get
            {
                XmlNode node = _doc.SelectSingleNode(XPATH_ENDELEMENT);
                if ( node != null )
                {
                    return XmlConvert.DecodeName(node.InnerText);
                }
                return null;
            }
            set
            {
                XmlNode node = _doc.SelectSingleNode(XPATH_ENDELEMENT);
                if ( node != null )
                {
                    node.InnerText = XmlConvert.EncodeName(value);
                }
            }
        }
        #endregion
        #region " Constructor "
        public SearchPatternXmlBuilder(string StartElement, string StopElement)
        {
            if ( StartElement == null )
                StartElement = string.Empty;
            if ( StopElement == null )
                StopElement = string.Empty;

            // EncodeName escapes '<' and '&', so plain concatenation still gives well-formed XML.
            string NewXml = "<FindValue>\r\n" +
                "<StartElement>" + XmlConvert.EncodeName(StartElement) + "</StartElement>\r\n" +
                "<EndElement>" + XmlConvert.EncodeName(StopElement) + "</EndElement>\r\n" +
                "</FindValue>";

            CreateXmlDoc(NewXml);
        }

        /// <summary>
        /// Accepts any XML. LoadXml throws XmlException on malformed text, and a document without
        /// the expected nodes makes the properties return null.
        /// </summary>
        public SearchPatternXmlBuilder(string Xml)
        {
            CreateXmlDoc(Xml);
        }

        private void CreateXmlDoc(string Xml)
        {
            _doc = new XmlDocument();
            _doc.LoadXml(Xml);
        }
        #endregion
        #region " public methodes "

        public static SearchPatternXmlBuilder FromXml(string Xml)
        {
            return new SearchPatternXmlBuilder(Xml);
        }

        public override string ToString()
        {
            // Gives the root's outer markup with no XML declaration.
            return _doc.DocumentElement.OuterXml;
        }

        public override bool Equals(object obj)
        {
            // Equality and hash stay reference-based, so two builders with identical XML are not
            // equal.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
