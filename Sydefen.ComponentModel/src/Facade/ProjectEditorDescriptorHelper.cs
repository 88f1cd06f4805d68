using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MediaManager;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// What the editors of the property grid are handed of the project (GetEditorDescriptorHelper):
    /// its media for the image and brush editors with the size of the edited component, its pages
    /// for the switch page and master page editors.
    /// </summary>
    public class ProjectEditorDescriptorHelper : IGraphicManagerEditorDescriptorHelper, ISwitchPageEditorDescriptorHelper, IMasterPageEditorDescriptorHelper
    {
        private readonly ComponentModelFacade _Facade;

        public ProjectEditorDescriptorHelper(ComponentModelFacade facade)
        {
            _Facade = facade;
        }

        public IProjectMediaManager ProjectMediaManager { get; set; }

        public int Width { get; set; }

        public int Heigth { get; set; }

        public void FillSwitchPageSolutionInfo(SwitchPageSolutionInfo info)
        {
            _Facade.FillSwitchPageSolutionInfo(info);
        }

        public void FillMasterPageSolutionInfo(MasterPageSolutionInfo info)
        {
            _Facade.FillSwitchPageSolutionInfo(info);
        }

        public void Dispose()
        {
            ProjectMediaManager = null;
        }
    }
}
