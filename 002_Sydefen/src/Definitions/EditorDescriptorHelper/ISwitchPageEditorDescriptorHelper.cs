using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the switch page editor: fills a switch page value with the pages of the solution,
    /// from which the editor's list lets the user choose.
    /// </summary>
    public interface ISwitchPageEditorDescriptorHelper : IEditorDescriptorHelper
    {
        void FillSwitchPageSolutionInfo(SwitchPageSolutionInfo info);
    }
}
