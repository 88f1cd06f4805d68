using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the master page editor: fills a master page value with the pages of the solution,
    /// from whose master pages the editor's list lets the user choose.
    /// </summary>
    public interface IMasterPageEditorDescriptorHelper : IEditorDescriptorHelper
    {
        void FillMasterPageSolutionInfo(MasterPageSolutionInfo info);
    }
}
