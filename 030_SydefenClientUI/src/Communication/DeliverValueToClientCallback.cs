using System.Collections.Generic;
using System.ServiceModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ServerConsole;
using Sydefen.Definitions;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.Client.UI.Communication
{
    /// <summary>
    /// The client's side of the duplex communication service: the server calls it with the packets
    /// its components send to the views, and it hands each to the view model of the packet's
    /// component in the client's component model (the downloaded solution). The packets for this
    /// client alone are handled alike: the server has already chosen the client. The client's
    /// channel to the server is made with it (new InstanceContext(callback)).
    /// Calls come on WCF's threads, not the UI thread, so that a call made while the UI thread
    /// waits for the server does not block.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class DeliverValueToClientCallback : IDeliverValueToClientCallback
    {
        #region IDeliverValueToClientCallback
        public void SendDataToView(SydefenDataPacket value)
        {
            ComponentModelFacade.Singleton.SendDataToViewModel(value);
        }

        public void SendDataListToView(List<SydefenDataPacket> value)
        {
            foreach (SydefenDataPacket packet in value)
            {
                ComponentModelFacade.Singleton.SendDataToViewModel(packet);
            }
        }

        public void SendCommandListToView(List<SydefenCommandPacket> value)
        {
            foreach (SydefenCommandPacket cmd in value)
            {
                ComponentModelFacade.Singleton.SendCommandToViewModel(cmd);
            }
        }

        public void SendCommandToView(SydefenCommandPacket cmd)
        {
            ComponentModelFacade.Singleton.SendCommandToViewModel(cmd);
        }

        public void SendCommandToSingleView(SydefenCommandPacket cmd)
        {
            ComponentModelFacade.Singleton.SendCommandToViewModel(cmd);
        }

        public void SendDataToSingleView(SydefenDataPacket value)
        {
            ComponentModelFacade.Singleton.SendDataToViewModel(value);
        }

        /// <summary>
        /// Messages for the server console; a client has none, so they are only traced.
        /// </summary>
        public void SendMessageToConsole(ConsoleMessagePacket value)
        {
            SimpleTrace.Info("Console message for the client: " + (value != null ? value.Message : null));
        }
        #endregion IDeliverValueToClientCallback
    }
}
