using Sydefen.Definitions.MediaManager;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the image and brush editors: the media manager of the project and the size of the component whose brush is edited.
    /// </summary>
    public interface IGraphicManagerEditorDescriptorHelper : IEditorDescriptorHelper
    {
        IProjectMediaManager ProjectMediaManager { get; set; }

        int Width { get; set; }

        /// <summary>
        /// The component's height (the name as its callers spell it).
        /// </summary>
        int Heigth { get; set; }
    }
}
