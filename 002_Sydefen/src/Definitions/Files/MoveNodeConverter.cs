using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// A conversion step that moves properties (PropertiesToMove) of the nodes at XPathSource in
    /// files of type FromType to the nodes at XPathTarget in files of type ToType, matching the
    /// nodes by the property PropertyId.
    /// </summary>
    public abstract class MoveNodeConverter
    {
        public string PropertyId { get; set; }

        public StringList PropertiesToMove { get; set; }

        public SydefenFileType FromType { get; set; }

        public SydefenFileType ToType { get; set; }

        public string XPathSource { get; set; }

        public string XPathTarget { get; set; }

        /// <summary>
        /// The moved properties are deleted at the source.
        /// </summary>
        public bool DeleteSourceNode { get; set; }

        /// <summary>
        /// Moves the properties within the given page files.
        /// </summary>
        public abstract void Convert(StringList PageFileList);
    }
}
