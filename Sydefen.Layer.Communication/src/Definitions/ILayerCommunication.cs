using Sydefen.DataPackets;

namespace Sydefen.Layer.Communication.Definitions
{
    /// <summary>
    /// The way from the component model to the views of the components: on the server the
    /// runtime carries the packets to the connected clients, in a client or the editor's
    /// simulation straight to the view models. A packet names its component by its ID.
    /// </summary>
    public interface ILayerCommunication
    {
        /// <summary>
        /// Sends a data packet to every view of the component.
        /// </summary>
        void SendDataToView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a data packet to the view of the client the packet names (its ClientID).
        /// </summary>
        void SendDataToSingleView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a command to every view of the component.
        /// </summary>
        void SendCommandToView(SydefenCommandPacket packet);

        /// <summary>
        /// Sends a command to the view of the client the packet names (its ClientID).
        /// </summary>
        void SendCommandToSingleView(SydefenCommandPacket packet);

        /// <summary>
        /// Sends a command of a view to its component (the packet's ID).
        /// </summary>
        void SendCommandToModel(SydefenCommandPacket packet);

        /// <summary>
        /// Sends data of a view to its component (the packet's ID).
        /// </summary>
        void SendDataToModel(SydefenDataPacket packet);
    }
}
