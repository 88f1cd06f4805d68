using System.Collections.Generic;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// Conversion steps of one file type by the XML path of the nodes they convert.
    /// </summary>
    public class PathNodeConverterDictionary : Dictionary<string, IXmlNodeManipulator>
    {
    }
}
