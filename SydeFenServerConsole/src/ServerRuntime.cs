using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Files;
using Sydefen.Utils.Settings;
using Sydefen.WcfService.Implementation;
using Sydefen.WcfService.ServiceContracts;
using SydefenWebServerService;

namespace SydeFenServerConsole
{
    /// <summary>
    /// The server runtime: registers the type infos, sets the server communication
    /// (ServerCommunicationLayerImpl) as the layer's strategy and joins it to the component model,
    /// loads the solution and starts its project, and offers the communication service to the
    /// clients (net.tcp on the ServerPort of the settings, at their ServerIP; WebSockets on their
    /// WebsocketPort when it is open).
    /// </summary>
    public class ServerRuntime
    {
        #region Attributes
        private static bool _TypeInfosRegistered;
        private ServiceHost _CommunicationHost;
        private bool _WebSocketsStarted;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The way of the packets between the component model and the clients.
        /// </summary>
        public ServerCommunicationLayerImpl Layer { get; private set; }

        /// <summary>
        /// The project running.
        /// </summary>
        public PPCID RunningProject { get; private set; }
        #endregion Properties

        #region Start / Stop
        /// <summary>
        /// Loads the solution (its file, or the folder holding it; empty: the solution of the
        /// settings) and starts its project (the settings' start project, else the first).
        /// False when there is no solution or it does not load.
        /// </summary>
        public bool Start(string sSolution, bool bHostService)
        {
            IServerSettingsManager settings = ServerConfigSettingsManager.Singleton;
            if (string.IsNullOrEmpty(sSolution))
            {
                sSolution = settings.GetSolutionToLoad();
            }
            if (string.IsNullOrEmpty(sSolution))
            {
                SimpleTrace.Error("No solution given and none in the settings (Common/AutoStart/SolutionFile).");
                return false;
            }
            if (Directory.Exists(sSolution))
            {
                sSolution = Path.Combine(sSolution, FileNameGenerator.GetSolutionInfoFileName());
            }

            RegisterTypeInfos();

            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            if (!cmf.LoadSolution(sSolution, null, new SolutionHandlingInfo()))
            {
                SimpleTrace.Error("Solution not loaded: " + sSolution);
                return false;
            }

            Layer = new ServerCommunicationLayerImpl();
            Layer.LocalSolutionFile = sSolution;
            Layer.OnSendValueToComponent += cmf.SendDataToComponent;
            Layer.OnSendCommandToComponent += cmf.SendCommandToComponent;
            Layer.OnSendValueToComponentWithReturn += cmf.SendDataToComponentWithReturn;
            Layer.OnIsSolutionAndProjectActive += IsSolutionAndProjectActive;
            Layer.OnGetActualValuesFromObjectModel += GetActualValues;
            Layer.Initialize();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = Layer;

            PPCID project = settings.GetProjectID();
            RunningProject = project.IsEmpty() ? cmf.GetActiveProject() : project.ToProjID();
            cmf.Start(RunningProject);
            SimpleTrace.Info("Solution " + cmf.GetSolutionName() + " started, project " + RunningProject);

            if (bHostService)
            {
                OpenCommunicationService(settings);
            }
            return true;
        }

        /// <summary>
        /// Reads the server settings from the file (written with the defaults when it is missing).
        /// </summary>
        public static void ReadSettings(string sConfigFile)
        {
            ServerConfigSettingsManager.Singleton.ConfigFile = sConfigFile;
            try
            {
                ServerConfigSettingsManager.Singleton.Initialize();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Settings file " + sConfigFile + " not read or written: " + ex.Message);
            }
        }

        /// <summary>
        /// Registers the type infos and serializers of the components (server start-up), once a
        /// process.
        /// </summary>
        public static void RegisterTypeInfos()
        {
            lock (typeof(ServerRuntime))
            {
                if (!_TypeInfosRegistered)
                {
                    _TypeInfosRegistered = true;
                    try
                    {
                        new BaseProviderInitializer().Initialize();
                    }
                    catch (Exception ex)
                    {
                        // Under Mono the serializer set names definition types holding WPF values
                        // (PresentationCore is missing): the type infos are registered by then,
                        // the serializer provider makes the serializers it is asked for itself.
                        SimpleTrace.Error("Serializers not registered in advance: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the project and the communication and unloads the solution.
        /// </summary>
        public void Stop()
        {
            CloseCommunicationService();
            ComponentModelFacade.Singleton.Stop();
            if (Layer != null)
            {
                if (LayerCommunicationFacade.Singleton.CommunicationStrategy == Layer)
                {
                    LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                }
                Layer.Uninitialize();
                Layer = null;
            }
            ComponentModelFacade.Singleton.UnloadSolution(false);
        }
        #endregion Start / Stop

        #region Communication service
        /// <summary>
        /// Hosts the communication service for the clients. Where the platform's WCF cannot host
        /// the duplex contract (Mono), this is logged and the model runs on without it.
        /// </summary>
        private void OpenCommunicationService(IServerSettingsManager settings)
        {
            try
            {
                Uri address = new Uri(string.Format("net.tcp://{0}:{1}/", settings.GetWCFCommunicationIPAddress(), settings.GetWCFCommunicationPort()));
                _CommunicationHost = new ServiceHost(new SydefenServerCommunicationService(Layer), address);
                _CommunicationHost.AddServiceEndpoint(typeof(ISydefenServerCommunicationService), new NetTcpBinding(SecurityMode.None), string.Empty);
                // Opened on a thread of its own: Mono's service host leaves an ambient transaction
                // on the thread that opens it, in which the runtime database would then enlist.
                Exception openError = null;
                Thread open = new Thread(() =>
                {
                    try
                    {
                        _CommunicationHost.Open();
                    }
                    catch (Exception ex)
                    {
                        openError = ex;
                    }
                });
                open.Start();
                open.Join();
                if (openError != null)
                {
                    throw openError;
                }
                SimpleTrace.Info("Communication service at " + address);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("The communication service could not be hosted, the components run without clients: " + ex.Message);
                _CommunicationHost = null;
            }

            // The WebSocket clients (browsers, hybrid apps); the communication mirrors every
            // packet to them.
            if (settings.GetWebSocketPortIsOpen())
            {
                WebServerHost.Singleton.Initialize(settings.GetWCFCommunicationIPAddress() + ":" + settings.GetWebsocketPort(), settings.GetWebsocketUseTls(), settings.GetCertificatePath(), settings.GetWebsocketUseIPv6(), settings.GetCertificatePwd());
                _WebSocketsStarted = true;
            }
        }

        private void CloseCommunicationService()
        {
            if (_WebSocketsStarted)
            {
                WebServerHost.Singleton.Stop();
                _WebSocketsStarted = false;
            }
            if (_CommunicationHost != null)
            {
                try
                {
                    _CommunicationHost.Close();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    _CommunicationHost.Abort();
                }
                _CommunicationHost = null;
            }
        }
        #endregion Communication service

        #region Model events
        private bool IsSolutionAndProjectActive(SolutionID ID, PPCID ProjID)
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            return cmf.GetSolutionState() != SolutionState.NO_SOLUTION && cmf.GetSolutionID() == ID && ProjID.ToProjID() == RunningProject;
        }

        /// <summary>
        /// The latest values of the visible components of a page, for a client that opens it.
        /// </summary>
        private List<SydefenDataPacket> GetActualValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
        {
            List<SydefenDataPacket> values = new List<SydefenDataPacket>();
            SydefenSolution solution = ComponentModelFacade.Singleton.Solution;
            SydefenProject project = solution != null ? solution.GetProject(PageID.ToProjID()) : null;
            SydefenPage page;
            if (project == null || !project.Pages.TryGetValue(PageID.ToPageID(), out page))
            {
                return values;
            }
            foreach (SydefenComponent component in page.Components.Values)
            {
                SydefenVisibleComponent visible = component as SydefenVisibleComponent;
                SydefenDataPacket value = visible != null ? visible.GetActualValue(ClientId) : null;
                if (value != null)
                {
                    values.Add(value);
                }
            }
            return values;
        }
        #endregion Model events
    }
}
