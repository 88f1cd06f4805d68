using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// The editor's wrapper around a component's control: the control tells it when its edit mode
    /// changes.
    /// </summary>
    public interface IWrapperParent
    {
        void FireEditModeChanged(bool EditMode, PPCID ID);
    }
}
