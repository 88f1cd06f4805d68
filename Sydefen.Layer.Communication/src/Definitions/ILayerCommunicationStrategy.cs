using Sydefen.DataPackets;
using Sydefen.Definitions;

namespace Sydefen.Layer.Communication.Definitions
{
    /// <summary>
    /// A way the packets travel between component model and views that the host program sets as
    /// the facade's CommunicationStrategy: on the server the runtime's link to its clients, in a
    /// client its link to the server.
    /// </summary>
    public interface ILayerCommunicationStrategy : ILayerCommunication
    {
        /// <summary>
        /// Raised when the other side offers an update.
        /// </summary>
        event UpdateAvailableDelegate OnUpdateAvailable;

        /// <summary>
        /// Raised when a debug step of the model is done.
        /// </summary>
        event DebugStepFinishedDelegate OnDebugStepFinished;

        /// <summary>
        /// Starts the delivery of packets.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Ends the delivery of packets.
        /// </summary>
        void Uninitialize();

        /// <summary>
        /// Opens the connection to the server esi names; false when it was not opened.
        /// </summary>
        bool Open(SydefenServerInfo esi, IUIFacade uifac);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Close();
    }
}
