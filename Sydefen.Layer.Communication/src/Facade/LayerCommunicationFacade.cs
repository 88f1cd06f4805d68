using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Definitions;

namespace Sydefen.Layer.Communication.Facade
{
    /// <summary>
    /// The process-wide entry to the layer between component model and views. The host program
    /// (server runtime, client, editor simulation) sets CommunicationStrategy to the way its
    /// packets travel; the facade hands every packet to it. Without a strategy (no views are
    /// connected) packets are dropped with a trace line.
    /// </summary>
    public class LayerCommunicationFacade : ILayerCommunication, ILayerCommunicationFacade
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

        /// <summary>
        /// The page the views show, set by the program that shows them.
        /// </summary>
        public PPCID ActualPage { get; set; }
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

        /// <summary>
        /// Sends the packet to the views at once (the fault manager display's large lists, in
        /// chunks); the views' way is the same as SendDataToView's.
        /// </summary>
        public void SendDataDirectlyWcf(SydefenDataPacket packet)
        {
            SendDataToView(packet);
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

        public void SendCommandToModel(SydefenCommandPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendCommandToModel(packet);
            }
        }

        public void SendDataToModel(SydefenDataPacket packet)
        {
            ILayerCommunication strategy = GetStrategy(packet);
            if (strategy != null)
            {
                strategy.SendDataToModel(packet);
            }
        }

        /// <summary>
        /// The strategy's solution file; empty without a strategy.
        /// </summary>
        public string LocalSolutionFile
        {
            get
            {
                ILayerCommunication strategy = CommunicationStrategy;
                return strategy != null ? strategy.LocalSolutionFile : string.Empty;
            }
        }

        /// <summary>
        /// The events of the strategy set when a handler is added (the strategy raises them).
        /// </summary>
        public event SwitchPageDelegate OnSwitchPage
        {
            add { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnSwitchPage += value; }
            remove { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnSwitchPage -= value; }
        }

        public event LicenseInfoDelegate OnLicenseInfo
        {
            add { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnLicenseInfo += value; }
            remove { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnLicenseInfo -= value; }
        }

        public event ReloadDelegate Reload
        {
            add { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.Reload += value; }
            remove { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.Reload -= value; }
        }

        public event UpdateAvailableDelegate OnUpdateAvailable
        {
            add { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnUpdateAvailable += value; }
            remove { ILayerCommunication strategy = CommunicationStrategy; if (strategy != null) strategy.OnUpdateAvailable -= value; }
        }

        /// <summary>
        /// Opens the strategy's connection; false without a strategy.
        /// </summary>
        public bool Open(SydefenServerInfo esi, IUIFacade uifac)
        {
            ILayerCommunication strategy = GetStrategy(esi);
            return strategy != null && strategy.Open(esi, uifac);
        }

        public void Close()
        {
            ILayerCommunication strategy = CommunicationStrategy;
            if (strategy != null)
            {
                strategy.Close();
            }
        }

        public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName)
        {
            ILayerCommunication strategy = GetStrategy(ID);
            if (strategy != null)
            {
                strategy.RegisterClient(ID, ProjID, MachineName);
            }
        }

        public Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
        {
            ILayerCommunication strategy = GetStrategy(PageID);
            return strategy != null ? strategy.GetLatestValues(PageID, ClientId, IsHybridAppRequest) : Task.FromResult(new List<SydefenDataPacket>());
        }
        #endregion ILayerCommunication

        #region ILayerCommunicationFacade
        /// <summary>
        /// The strategy's answer; null when the strategy carries no answers.
        /// </summary>
        public Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket packet)
        {
            ILayerCommunicationFacade strategy = GetStrategy(packet) as ILayerCommunicationFacade;
            return strategy != null ? strategy.SendDataToModelWithReturn(packet) : Task.FromResult<SydefenDataPacket>(null);
        }

        public void UploadFileToServer(PPCID ID, object param, string FileName)
        {
            ILayerCommunicationFacade strategy = GetStrategy(FileName) as ILayerCommunicationFacade;
            if (strategy != null)
            {
                strategy.UploadFileToServer(ID, param, FileName);
            }
        }

        public Stream GetDataExportStream(PPCID ID, object parameter)
        {
            ILayerCommunicationFacade strategy = GetStrategy(ID) as ILayerCommunicationFacade;
            return strategy != null ? strategy.GetDataExportStream(ID, parameter) : null;
        }
        #endregion ILayerCommunicationFacade

        /// <summary>
        /// The page the views start with begins their history of shown pages: it is the page
        /// they show.
        /// </summary>
        public void SetHistoryStartPage(PPCID PageID)
        {
            ActualPage = PageID;
        }

        /// <summary>
        /// The page the views show.
        /// </summary>
        public PPCID GetActualPage()
        {
            return ActualPage;
        }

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
