using System.Xml;

namespace Sydefen.Definitions.SolutionConversion
{
    /// <summary>
    /// Adds what a version needs new at the node found at its registered path, after the
    /// converters of that version ran.
    /// </summary>
    public interface IXmlNodeInserter : IXmlNodeManipulator
    {
        void Insert(XmlDocument xdoc, XmlNode node);
    }
}
