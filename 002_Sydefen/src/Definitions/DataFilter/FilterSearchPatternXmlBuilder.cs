using System.Xml;

namespace Sydefen.Definitions.DataFilter
{
    /// <summary>
    /// The pattern of a search pattern filter: start and stop marker, kept as the XML text
    /// &lt;SearchPattern&gt;&lt;StartElement&gt;...&lt;/StartElement&gt;&lt;StopElement&gt;...&lt;/StopElement&gt;&lt;/SearchPattern&gt;.
    /// </summary>
    public class FilterSearchPatternXmlBuilder
    {
        protected const string ROOT = "SearchPattern";
        protected const string START = "StartElement";
        protected const string STOP = "StopElement";

        public FilterSearchPatternXmlBuilder()
            : this(string.Empty, string.Empty)
        {
        }

        public FilterSearchPatternXmlBuilder(string StartElement, string StopElement)
        {
            this.StartElement = StartElement;
            this.StopElement = StopElement;
        }

        public string StartElement { get; set; }

        public string StopElement { get; set; }

        /// <summary>
        /// Reads the XML text that ToString writes; a missing marker reads as null.
        /// </summary>
        public static FilterSearchPatternXmlBuilder FromXml(string Xml)
        {
            FilterSearchPatternXmlBuilder builder = new FilterSearchPatternXmlBuilder(null, null);
            Read(Xml, out string start, out string stop);
            builder.StartElement = start;
            builder.StopElement = stop;
            return builder;
        }

        protected static void Read(string Xml, out string StartElement, out string StopElement)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Xml);
            StartElement = doc.DocumentElement.SelectSingleNode(START)?.InnerText;
            StopElement = doc.DocumentElement.SelectSingleNode(STOP)?.InnerText;
        }

        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ROOT);
            doc.AppendChild(root);
            root.AppendChild(doc.CreateElement(START)).InnerText = StartElement ?? string.Empty;
            root.AppendChild(doc.CreateElement(STOP)).InnerText = StopElement ?? string.Empty;
            return doc.OuterXml;
        }
    }
}
