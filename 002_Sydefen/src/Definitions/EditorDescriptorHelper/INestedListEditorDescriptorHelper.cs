using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the nested list editor: the pages a list entry can switch to, and
    /// the users and groups of the project.
    /// </summary>
    public interface INestedListEditorDescriptorHelper : ISwitchPageEditorDescriptorHelper
    {
        void FillUserManagerInfo(UserManagerInfo info);
    }
}
