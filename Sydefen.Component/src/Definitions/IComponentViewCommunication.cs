using Sydefen.DataPackets;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The way from a visible component to its views (the controls on the clients and in the
    /// editor). The runtime implements it and hands it to each visible component
    /// (SydefenVisibleComponent.ViewCommunication).
    /// </summary>
    public interface IComponentViewCommunication
    {
        /// <summary>
        /// Sends a data packet to every view of the component.
        /// </summary>
        void SendDataToView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a data packet to the one client named by packet.ClientID.
        /// </summary>
        void SendDataToSingleView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a command packet to every view of the component.
        /// </summary>
        void SendCommandToView(SydefenCommandPacket packet);

        /// <summary>
        /// Sends a command packet to the one client named by packet.ClientID.
        /// </summary>
        void SendCommandToSingleView(SydefenCommandPacket packet);
    }
}
