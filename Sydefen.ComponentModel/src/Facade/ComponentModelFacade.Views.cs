using System;
using System.IO;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.DataPackets.UserActionLogging;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The packets between components and view models. A component sends to its views through
    /// the layer facade (whose strategy carries the packets to the clients on a server); what
    /// arrives for a view model or a component is handed to it here.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Attributes
        private readonly ComponentViewCommunication _ViewCommunication = new ComponentViewCommunication();
        #endregion Attributes

        #region To the view models
        /// <summary>
        /// Data a component sent to its views: its view model takes it.
        /// </summary>
        public void SendDataToViewModel(SydefenDataPacket packet)
        {
            SydefenVisibleComponentViewModel vm = packet != null ? GetViewModel(packet.ID) as SydefenVisibleComponentViewModel : null;
            if (vm != null)
            {
                InvokeOnViews(() => vm.DataReceivedFromComponentModel(packet));
            }
        }

        /// <summary>
        /// A command a component sent to its views: its view model takes it.
        /// </summary>
        public void SendCommandToViewModel(SydefenCommandPacket packet)
        {
            SydefenVisibleComponentViewModel vm = packet != null ? GetViewModel(packet.ID) as SydefenVisibleComponentViewModel : null;
            if (vm != null)
            {
                InvokeOnViews(() => vm.CommandReceivedFromComponentModel(packet));
            }
        }
        #endregion To the view models

        #region To the components
        /// <summary>
        /// Data a view sent to its component. A record of a user action is written to the trace.
        /// </summary>
        public void SendDataToComponent(SydefenDataPacket packet)
        {
            if (packet is UserActionRecord)
            {
                SimpleTrace.Info("User action: " + packet.ToString());
                return;
            }
            // Invisible components take data of a view too (the push notification sender's
            // confirmations).
            SydefenComponent component = packet != null ? GetComponent(packet.ID) : null;
            if (component != null)
            {
                Deliver(() => component.DataReceivedFromViewModel(packet));
            }
        }

        /// <summary>
        /// A command a view sent to its component.
        /// </summary>
        public void SendCommandToComponent(SydefenCommandPacket packet)
        {
            SydefenVisibleComponent component = packet != null ? GetComponent(packet.ID) as SydefenVisibleComponent : null;
            if (component != null)
            {
                Deliver(() => component.CommandReceivedFromViewModel(packet));
            }
        }

        /// <summary>
        /// Data a view sent to its component, which answers; null if it has no answer.
        /// </summary>
        public SydefenDataPacket SendDataToComponentWithReturn(SydefenDataPacket packet)
        {
            SydefenVisibleComponent component = GetVisibleComponent(packet);
            return component != null ? component.DataReceivedFromViewModelWithReturn(packet) : null;
        }

        private SydefenVisibleComponent GetVisibleComponent(SydefenDataPacket packet)
        {
            return packet != null ? GetComponent(packet.ID) as SydefenVisibleComponent : null;
        }
        #endregion To the components

        #region Component to layer
        /// <summary>
        /// The way of the visible components to their views: the layer facade.
        /// </summary>
        private class ComponentViewCommunication : IComponentViewCommunication
        {
            public void SendDataToView(SydefenDataPacket packet)
            {
                LayerCommunicationFacade.Singleton.SendDataToView(packet);
            }

            public void SendDataToSingleView(SydefenDataPacket packet)
            {
                LayerCommunicationFacade.Singleton.SendDataToSingleView(packet);
            }

            public void SendCommandToView(SydefenCommandPacket packet)
            {
                LayerCommunicationFacade.Singleton.SendCommandToView(packet);
            }

            public void SendCommandToSingleView(SydefenCommandPacket packet)
            {
                LayerCommunicationFacade.Singleton.SendCommandToSingleView(packet);
            }
        }

        /// <summary>
        /// The layer's strategy when components and views are in this process (editor
        /// simulation, a process without server or client layer): packets go straight to the
        /// view models and components of the component model.
        /// </summary>
        private partial class LocalLayerCommunication : ILayerCommunication, ILayerCommunicationFacade
        {
            private readonly ComponentModelFacade _Facade;

            public LocalLayerCommunication(ComponentModelFacade facade)
            {
                _Facade = facade;
            }

            public void SendDataToView(SydefenDataPacket packet)
            {
                _Facade.SendDataToViewModel(packet);
            }

            public void SendDataToSingleView(SydefenDataPacket packet)
            {
                _Facade.SendDataToViewModel(packet);
            }

            public void SendCommandToView(SydefenCommandPacket packet)
            {
                _Facade.SendCommandToViewModel(packet);
            }

            public void SendCommandToSingleView(SydefenCommandPacket packet)
            {
                _Facade.SendCommandToViewModel(packet);
            }

            public void SendCommandToModel(SydefenCommandPacket packet)
            {
                _Facade.SendCommandToComponent(packet);
            }

            public void SendDataToModel(SydefenDataPacket packet)
            {
                _Facade.SendDataToComponent(packet);
            }

            public Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket packet)
            {
                return Task.Run(() => _Facade.SendDataToComponentWithReturn(packet));
            }

            public void UploadFileToServer(PPCID ID, object param, string FileName)
            {
                SydefenVisibleComponent component = _Facade.GetComponent(ID) as SydefenVisibleComponent;
                if (component != null)
                {
                    component.FileUploaded(FileName, param, 0);
                }
            }

            public Stream GetDataExportStream(PPCID ID, object parameter)
            {
                SydefenVisibleComponent component = _Facade.GetComponent(ID) as SydefenVisibleComponent;
                return component != null ? component.GetDataExportFile(parameter) : null;
            }
        }
        #endregion Component to layer
    }
}
