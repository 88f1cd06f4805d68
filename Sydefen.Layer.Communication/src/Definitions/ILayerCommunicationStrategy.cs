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
    }
}
