using System.Xml;

namespace Sydefen.Definitions.SolutionConversion
{
    /// <summary>
    /// Converts the node found at its registered path to the next format version, and the same
    /// change in a saved component package (ScadaComp file).
    /// </summary>
    public interface IXmlNodeConverter : IXmlNodeManipulator
    {
        void Convert(XmlDocument xdoc, XmlNode node);

        void ConvertScadaComp(XmlDocument xdoc);
    }
}
