using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.WcfService.Implementation
{
    /// <summary>
    /// The server's WCF communication service (contract ISydefenServerCommunicationService): one
    /// instance for all sessions, handing each call to the server's ServerCommunicationLayerImpl,
    /// which keeps the clients' callback channels and routes their packets to the component model.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SydefenServerCommunicationService : ISydefenServerCommunicationService
    {
        #region Attributes
        private readonly ServerCommunicationLayerImpl _Layer;
        #endregion Attributes

        #region Constructors
        public SydefenServerCommunicationService(ServerCommunicationLayerImpl layer)
        {
            _Layer = layer;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// True while a console asked to see the traffic.
        /// </summary>
        public bool IsNetTrafficShown { get; private set; }
        #endregion Properties

        #region ISydefenServerCommunicationService
        public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName = "")
        {
            _Layer.RegisterClient(ID, ProjID, MachineName);
        }

        public void UnregisterClient()
        {
            _Layer.UnregisterClient();
        }

        public void RegisterConsole()
        {
            _Layer.RegisterConsole();
        }

        public void UnregisterConsole()
        {
            _Layer.UnregisterConsole();
        }

        public List<string> GetClientList()
        {
            return _Layer.GetClientList();
        }

        public void SendCommandToModel(SydefenCommandPacket value)
        {
            _Layer.SendCommandToModel(value);
        }

        public void SendDataToModel(SydefenDataPacket value)
        {
            _Layer.SendDataToModel(value);
        }

        public Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId)
        {
            return _Layer.GetLatestValues(PageID, ClientId, false);
        }

        public Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket value)
        {
            return _Layer.SendDataToModelWithReturn(value);
        }

        public SydefenDataPacket SendCommandToModelWithReturn(SydefenCommandPacket value)
        {
            return _Layer.SendCommandToModelWithReturn(value);
        }

        public void ShowNetTraffic(bool on)
        {
            IsNetTrafficShown = on;
            SimpleTrace.Info("ShowNetTraffic " + on);
        }
        #endregion ISydefenServerCommunicationService
    }
}
