using System.Xml;

namespace Sydefen.Definitions.SolutionConversion
{
    /// <summary>
    /// Removes what is obsolete at the node found at its registered path, before the converters
    /// of that version run.
    /// </summary>
    public interface IXmlNodeDeleter : IXmlNodeManipulator
    {
        void Delete(XmlDocument xdoc, XmlNode node);
    }
}
