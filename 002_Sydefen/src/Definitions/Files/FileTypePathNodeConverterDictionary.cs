using System.Collections.Generic;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// Conversion steps of one format version by file type.
    /// </summary>
    public class FileTypePathNodeConverterDictionary : Dictionary<SydefenFileType, PathNodeConverterDictionary>
    {
    }
}
