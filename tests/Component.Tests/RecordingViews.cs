using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Definitions;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of the runtime's way to the views of a visible component: records the
    /// packets sent to them. It also stands for the host's way through the layer facade
    /// (LayerCommunicationFacade.CommunicationStrategy), which some components send through.
    /// </summary>
    public class RecordingViews : IComponentViewCommunication, ILayerCommunication
    {
        public readonly List<SydefenDataPacket> Data = new List<SydefenDataPacket>();
        public readonly List<SydefenCommandPacket> Commands = new List<SydefenCommandPacket>();

        public void SendDataToView(SydefenDataPacket packet)
        {
            lock (Data)
            {
                Data.Add(packet);
            }
        }

        public void SendDataToSingleView(SydefenDataPacket packet)
        {
            SendDataToView(packet);
        }

        public void SendCommandToView(SydefenCommandPacket packet)
        {
            lock (Commands)
            {
                Commands.Add(packet);
            }
        }

        public void SendCommandToSingleView(SydefenCommandPacket packet)
        {
            SendCommandToView(packet);
        }

        /// <summary>
        /// The components' tests send nothing from views.
        /// </summary>
        public void SendCommandToModel(SydefenCommandPacket packet)
        {
        }

        public void SendDataToModel(SydefenDataPacket packet)
        {
        }
    }
}
