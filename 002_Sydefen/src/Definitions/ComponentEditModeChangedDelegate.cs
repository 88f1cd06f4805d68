using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A component's control entered or left its edit mode (a macro panel, a polygon button) in the editor.
    /// </summary>
    public delegate void ComponentEditModeChangedDelegate(bool EditMode, PPCID ID);
}
