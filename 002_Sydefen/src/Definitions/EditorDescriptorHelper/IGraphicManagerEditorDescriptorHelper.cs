using Sydefen.Definitions.MediaManager;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the image and brush editors: the media manager of the project (the size of the component is the base's).
    /// </summary>
    public interface IGraphicManagerEditorDescriptorHelper : IEditorDescriptorHelper
    {
        IProjectMediaManager ProjectMediaManager { get; set; }
    }
}
