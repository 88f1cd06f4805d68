namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The device manager's communication with the framework: told that a component's signals
    /// (shared properties) changed, and which change to record.
    /// </summary>
    public interface IDeviceFrameworkCommunication
    {
        void UpdateSignalsForHMC();

        void WriteStack(string change);
    }
}
