using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MediaManager;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// What the editors of the property grid are handed of the project (GetEditorDescriptorHelper):
    /// its media for the image and brush editors with the size of the edited component, its pages
    /// for the switch page and master page editors.
    /// </summary>
    public class ProjectEditorDescriptorHelper : IGraphicManagerEditorDescriptorHelper, ISwitchPageEditorDescriptorHelper, IMasterPageEditorDescriptorHelper, INestedListEditorDescriptorHelper
    {
        private readonly ComponentModelFacade _Facade;

        public ProjectEditorDescriptorHelper(ComponentModelFacade facade)
        {
            _Facade = facade;
        }

        public IProjectMediaManager ProjectMediaManager { get; set; }

        public int Width { get; set; }

        public int Heigth { get; set; }

        /// <summary>
        /// The project of the edited item, whose users the nested list editor offers.
        /// </summary>
        public PPCID ProjectID { get; set; }

        public void FillSwitchPageSolutionInfo(SwitchPageSolutionInfo info)
        {
            _Facade.FillSwitchPageSolutionInfo(info);
        }

        public void FillMasterPageSolutionInfo(MasterPageSolutionInfo info)
        {
            _Facade.FillSwitchPageSolutionInfo(info);
        }

        public void FillUserManagerInfo(UserManagerInfo info)
        {
            _Facade.FillUserManagerInfo(ProjectID, info);
        }

        public void Dispose()
        {
            ProjectMediaManager = null;
        }
    }
}
