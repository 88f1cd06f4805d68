namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A host's device manager as a component reaches it (SydefenComponent.DMIManager): its
    /// communication with the framework.
    /// </summary>
    public interface IDeviceManager
    {
        IDeviceFrameworkCommunication FrameworkCommunication { get; }
    }
}
