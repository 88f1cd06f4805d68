using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the consumption value input editor: fills the users of the solution,
    /// from which a channel's users are picked.
    /// </summary>
    public interface IConsumptionValueEditorDescriptorHelper : IEditorDescriptorHelper
    {
        void FillUserManagerInfo(UserManagerInfo info);
    }
}
