using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using System.ServiceModel.Web;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.WCF;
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
    /// loads the solution and starts its project, and offers the services to the clients at the
    /// ServerIP of the settings: communication (net.tcp, ServerPort), download (net.tcp,
    /// ServerDownloadPort, announced for discovery), REST (webHttp, ServerRestPort, when open) and
    /// WebSockets (WebsocketPort, when open).
    /// </summary>
    public class ServerRuntime
    {
        #region Constants
        /// <summary>
        /// The services' paths below their ports (the clients' settings name them so).
        /// </summary>
        public const string COMMUNICATION_SERVICE = "Sydefen.Services";
        public const string DOWNLOAD_SERVICE = "Sydefen.DownloadService";
        public const string REST_SERVICE = "Sydefen.RESTServices";
        #endregion Constants

        #region Attributes
        private static bool _TypeInfosRegistered;
        private ServiceHost _CommunicationHost;
        private ServiceHost _DownloadHost;
        private ServiceHost _RestHost;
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
        /// Hosts the services for the clients: the communication service (net.tcp, duplex) at
        /// ServerIP:ServerPort/Sydefen.Services, the download service (net.tcp, streamed) at
        /// ServerIP:ServerDownloadPort/Sydefen.DownloadService, announced for WCF discovery (UDP),
        /// and, when its port is open, the REST service (webHttp) at
        /// ServerIP:ServerRestPort/Sydefen.RESTServices. Where the platform's WCF cannot host a
        /// service (Mono: the service side of the discovery), this is logged and the model runs on
        /// without it.
        /// </summary>
        private void OpenCommunicationService(IServerSettingsManager settings)
        {
            string ip = settings.GetWCFCommunicationIPAddress();
            string communicationAddress = string.Format("net.tcp://{0}:{1}/{2}", ip, settings.GetWCFCommunicationPort(), COMMUNICATION_SERVICE);
            _CommunicationHost = OpenHost(() =>
            {
                ServiceHost host = new ServiceHost(new SydefenServerCommunicationService(Layer), new Uri(communicationAddress));
                host.AddServiceEndpoint(typeof(ISydefenServerCommunicationService), new NetTcpBinding(SecurityMode.None), string.Empty);
                return host;
            });
            if (_CommunicationHost == null)
            {
                SimpleTrace.Error("The communication service could not be hosted, the components run without clients.");
            }

            SydefenServerDownloadService download = new SydefenServerDownloadService(RunningProject);
            string downloadAddress = string.Format("net.tcp://{0}:{1}/{2}", ip, settings.GetWCFDownloadPort(), DOWNLOAD_SERVICE);
            int restPort;
            int.TryParse(settings.GetWCFCommunicationRestPort(), out restPort);
            DiscoveryDataPacket ddp = new DiscoveryDataPacket()
            {
                ComputerName = Environment.MachineName,
                SolutionName = ComponentModelFacade.Singleton.GetSolutionName(),
                ProjectName = GetProjectName(),
                CommunicationServerAddress = communicationAddress,
                CommunicationBindingType = WCFDef.NET_TCP_BINDING,
                DownloadServerAddress = downloadAddress,
                DownloadBindingType = WCFDef.NET_TCP_BINDING,
                HttpSecure = settings.GetRESTPortSSLMode(),
                RestPort = restPort,
                ServerVersion = typeof(ServerRuntime).Assembly.GetName().Version.ToString()
            };
            _DownloadHost = OpenHost(() => CreateDownloadHost(download, downloadAddress, ddp));
            if (_DownloadHost == null)
            {
                SimpleTrace.Error("The download service could not be hosted with its discovery announcement; it is hosted without (no WCF discovery).");
                _DownloadHost = OpenHost(() => CreateDownloadHost(download, downloadAddress, null));
            }

            if (settings.GetWCFCommunicationRestPortIsOpen())
            {
                bool ssl = settings.GetRESTPortSSLMode();
                string restAddress = string.Format("{0}://{1}:{2}/{3}", ssl ? "https" : "http", ip, restPort, REST_SERVICE);
                _RestHost = OpenHost(() =>
                {
                    WebServiceHost host = new WebServiceHost(new SydefenServerCommunicationRESTService(download, Layer), new Uri(restAddress));
                    host.AddServiceEndpoint(typeof(ISydefenServerCommunicationRESTService), new WebHttpBinding(ssl ? WebHttpSecurityMode.Transport : WebHttpSecurityMode.None), string.Empty);
                    return host;
                });
            }

            // The WebSocket clients (browsers, hybrid apps); the communication mirrors every
            // packet to them.
            if (settings.GetWebSocketPortIsOpen())
            {
                WebServerHost.Singleton.Initialize(settings.GetWCFCommunicationIPAddress() + ":" + settings.GetWebsocketPort(), settings.GetWebsocketUseTls(), settings.GetCertificatePath(), settings.GetWebsocketUseIPv6(), settings.GetCertificatePwd());
                _WebSocketsStarted = true;
            }
        }

        /// <summary>
        /// The download service's host: streamed net.tcp as the editor's and the client's proxies
        /// use it; with a discovery packet announced for WCF discovery over UDP (the packet is
        /// added to each endpoint's metadata).
        /// </summary>
        private static ServiceHost CreateDownloadHost(SydefenServerDownloadService download, string address, DiscoveryDataPacket ddp)
        {
            NetTcpBinding binding = (NetTcpBinding)BindingCreator.GetBinding(WCFDef.NET_TCP_BINDING);
            binding.Security.Mode = SecurityMode.None;
            binding.TransferMode = TransferMode.Streamed;
            binding.MaxReceivedMessageSize = long.MaxValue;
            ServiceHost host = new ServiceHost(download, new Uri(address));
            host.AddServiceEndpoint(typeof(ISydefenServerDownloadService), binding, string.Empty);
            if (ddp != null)
            {
                host.Description.Behaviors.Add(new SydefenDiscoveryServiceBehavior(ddp));
                host.Description.Behaviors.Add(new ServiceDiscoveryBehavior());
                host.AddServiceEndpoint(new UdpDiscoveryEndpoint());
            }
            return host;
        }

        /// <summary>
        /// Creates and opens a service host; null (logged) when it could not be opened. Opened on
        /// a thread of its own: Mono's service host leaves an ambient transaction on the thread
        /// that opens it, in which the runtime database would then enlist.
        /// </summary>
        private static ServiceHost OpenHost(Func<ServiceHost> create)
        {
            ServiceHost host = null;
            Exception openError = null;
            Thread open = new Thread(() =>
            {
                try
                {
                    host = create();
                    host.Open();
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
                SimpleTrace.Error("Service not hosted: " + openError.Message);
                if (host != null)
                {
                    host.Abort();
                }
                return null;
            }
            SimpleTrace.Info("Service at " + string.Join(", ", host.BaseAddresses));
            return host;
        }

        private string GetProjectName()
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(RunningProject);
            return project != null ? project.Name : string.Empty;
        }

        private void CloseCommunicationService()
        {
            if (_WebSocketsStarted)
            {
                WebServerHost.Singleton.Stop();
                _WebSocketsStarted = false;
            }
            CloseHost(ref _RestHost);
            CloseHost(ref _DownloadHost);
            CloseHost(ref _CommunicationHost);
        }

        private static void CloseHost(ref ServiceHost host)
        {
            if (host != null)
            {
                try
                {
                    host.Close();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    host.Abort();
                }
                host = null;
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
            return ComponentModelFacade.Singleton.GetActualValues(PageID, ClientId);
        }
        #endregion Model events
    }
}
