using Sydefen.Definitions.SolutionConversion;


namespace Sydefen.Utils.SolutionConversion
{
    /// <summary>
    /// Writes the target version number into the version node; it needs no knowledge of the old
    /// value.
    /// </summary>
    public class SerializationVersionConverter : IXmlNodeConverter
    {
        /// <summary>
        /// Konstruktor mit der neuuen Serialversion
        /// </summary>
        /// <param name="nVersion"></param>
        public SerializationVersionConverter(int nVersion)
        {
            NewVersion = nVersion;
        }

        /// <summary>
        /// Diese Property gibt die neue serializationversion
        /// </summary>
        private int NewVersion { get; set; }

        /// <summary>
        /// Überschreibt den Inhalt des Nodes mit der neuen serialisationversion
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="node"></param>
        public void Convert(System.Xml.XmlDocument xdoc, System.Xml.XmlNode node)
        {
            // Replaces any child content with the plain number, e.g. 4 becomes "4".
            node.InnerText = NewVersion.ToString();
        }

        /// <summary>
        /// Beim Dateityp XScadaComp wird nichts konvertiert
        /// </summary>
        /// <param name="xdoc"></param>
        public void ConvertScadaComp(System.Xml.XmlDocument xdoc)
        {
        }
    }
}
