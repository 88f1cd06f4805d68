namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// A control that shows itself otherwise while the editor simulates the components.
    /// </summary>
    public interface IImplementOnSimulationChanged
    {
        void OnSimulationChanged(bool bMode);
    }
}
