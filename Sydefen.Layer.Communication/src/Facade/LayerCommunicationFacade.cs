using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Layer.Communication.Definitions;

namespace Sydefen.Layer.Communication.Facade
{
    /// <summary>
    /// The process-wide entry to the layer between component model and views. The host program
    /// (server runtime, client, editor simulation) sets CommunicationStrategy to the way its
    /// packets travel; the facade hands every packet to it. Without a strategy (no views are
    /// connected) packets are dropped with a trace line.
    /// </summary>
    public class LayerCommunicationFacade : ILayerCommunication
    {
        #region Attributes
        private static readonly LayerCommunicationFacade _Singleton = new LayerCommunicationFacade();
        #endregion Attributes

        #region Constructors
        private LayerCommunicationFacade()
        {
        }
        #endregion Constructors

        #region Properties
        public static LayerCommunicationFacade Singleton
        {
            get { return _Singleton; }
        }

        /// <summary>
        /// The way the packets travel, set by the host program.
        /// </summary>
        public ILayerCommunication CommunicationStrategy { get; set; }
        #endregion Properties

        #region ILayerCommunication
        public void SendDataToView(SydefenDataPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendDataToView(packet);
            }
        }

        public void SendDataToSingleView(SydefenDataPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendDataToSingleView(packet);
            }
        }

        public void SendCommandToView(SydefenCommandPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendCommandToView(packet);
            }
        }

        public void SendCommandToSingleView(SydefenCommandPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendCommandToSingleView(packet);
            }
        }
        #endregion ILayerCommunication

        #region Methods
        private ILayerCommunication GetStrategy(object packet)
        {
            ILayerCommunication strategy = CommunicationStrategy;
            if (strategy == null && packet != null)
            {
                SimpleTrace.Verbose("LayerCommunicationFacade: no views connected, " + packet.GetType().Name + " dropped");
            }
            return strategy;
        }
        #endregion Methods
    }
}
