using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.WCF;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Resources;
using Sydefen.Utils.NetworkTools;
using Sydefen.WcfService.DataContracts;
using Sydefen.WcfService.DataContracts.DataContracts;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.Client.UI.Communication
{
    /// <summary>
    /// The client's way to its server, set as the layer facade's CommunicationStrategy by the
    /// client's start. Open checks the user with the server's download service, downloads the
    /// running solution's files a client loads (solution and its info, the project's nets and
    /// users, each page's view models; a file whose copy is as new is kept) into the client's
    /// folder of that solution (LocalSolutionFile), and opens the duplex channel to the
    /// communication service, whose callback (DeliverValueToClientCallback) hands the server's
    /// packets to the view models. The views' commands and data go to the server with the
    /// client's id (its IP address as a number, header "UserId"); a view's request for another
    /// page is raised as OnSwitchPage too. A lost connection raises Reload.
    /// </summary>
    public class ClientCommunicationLayerImpl : ILayerCommunication, ILayerCommunicationFacade
    {
        #region Constants
        private static readonly TimeSpan CLOSE_TIMEOUT = TimeSpan.FromSeconds(3);
        #endregion Constants

        #region Attributes
        private readonly string _SolutionsFolder;
        private readonly object _Lock = new object();
        private readonly DeliverValueToClientCallback _Views = new DeliverValueToClientCallback();
        private SydefenServerInfo _ServerInfo;
        private ChannelFactory<ISydefenServerDownloadService> _DownloadFactory;
        private DuplexChannelFactory<ISydefenServerCommunicationService> _CommunicationFactory;
        private ISydefenServerCommunicationService _Server;
        private int _UserId;
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// Keeps the downloaded solutions in the client's folder of them (one subfolder a
        /// solution).
        /// </summary>
        public ClientCommunicationLayerImpl() : this(PathDef.ClientProjectDataPath)
        {
        }

        public ClientCommunicationLayerImpl(string sSolutionsFolder)
        {
            _SolutionsFolder = sSolutionsFolder;
            LocalSolutionFile = string.Empty;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The downloaded solution's file; empty before the first Open.
        /// </summary>
        public string LocalSolutionFile { get; private set; }
        #endregion Properties

        #region Events
        public event SwitchPageDelegate OnSwitchPage;
        public event LicenseInfoDelegate OnLicenseInfo;
        public event ReloadDelegate Reload;
        public event UpdateAvailableDelegate OnUpdateAvailable;
        #endregion Events

        #region Connection
        /// <summary>
        /// Connects to the server esi names (its saved autostart addresses, the backup server it
        /// chose, or the discovered ones): checks its user, downloads the solution and opens the
        /// communication channel. false (told through uifac) when the user is refused, no solution
        /// runs there or the server is not reached.
        /// </summary>
        public bool Open(SydefenServerInfo esi, IUIFacade uifac)
        {
            Close();
            try
            {
                DiscoveryDataPacket server = GetServer(esi);
                _DownloadFactory = new ChannelFactory<ISydefenServerDownloadService>(CreateBinding(server.DownloadBindingType, true), new EndpointAddress(server.DownloadServerAddress));
                if (!Download(s => s.CheckUser(esi.UserPackage, false, false)))
                {
                    SimpleTrace.Warning(UserMessages.USER_AUTHENTICATION_FAILED);
                    if (uifac != null)
                    {
                        uifac.ShowErrorMessage(UserMessages.USER_AUTHENTICATION_FAILED);
                    }
                    Close();
                    return false;
                }
                SolutionStatusInfo ssi = Download(s => s.RequestActiveSolutionStatusInfo());
                if (!ssi.ServerIsUp)
                {
                    SimpleTrace.Warning("No solution runs on the server " + server.DownloadServerAddress);
                    Close();
                    return false;
                }
                DownloadSolution(ssi);

                _UserId = GetClientId();
                _CommunicationFactory = new DuplexChannelFactory<ISydefenServerCommunicationService>(new InstanceContext(_Views),
                    CreateBinding(server.CommunicationBindingType, false), new EndpointAddress(server.CommunicationServerAddress));
                ISydefenServerCommunicationService channel = _CommunicationFactory.CreateChannel();
                ((ICommunicationObject)channel).Faulted += OnConnectionLost;
                ((ICommunicationObject)channel).Open();
                lock (_Lock)
                {
                    _Server = channel;
                    _ServerInfo = esi;
                }
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                if (uifac != null)
                {
                    uifac.ShowErrorMessage(UserMessages.ERROR_COULDNT_CONNECT_TO_SERVER + " " + ex.Message);
                }
                Close();
                return false;
            }
        }

        /// <summary>
        /// Leaves the server: unregisters the views and closes the channels.
        /// </summary>
        public void Close()
        {
            ISydefenServerCommunicationService server;
            lock (_Lock)
            {
                server = _Server;
                _Server = null;
                _ServerInfo = null;
            }
            if (server != null)
            {
                ICommunicationObject channel = (ICommunicationObject)server;
                channel.Faulted -= OnConnectionLost;
                try
                {
                    server.UnregisterClient();
                    channel.Close(CLOSE_TIMEOUT);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.Message);
                    channel.Abort();
                }
            }
            if (_CommunicationFactory != null)
            {
                _CommunicationFactory.Abort();
                _CommunicationFactory = null;
            }
            if (_DownloadFactory != null)
            {
                _DownloadFactory.Abort();
                _DownloadFactory = null;
            }
        }

        /// <summary>
        /// Registers the views for the packets of the running project; the server refuses (a
        /// CommunicationFault) another solution or project.
        /// </summary>
        public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName)
        {
            CallServer(server => server.RegisterClient(ID, ProjID, MachineName));
        }

        private void OnConnectionLost(object sender, EventArgs e)
        {
            SydefenServerInfo esi;
            lock (_Lock)
            {
                esi = _ServerInfo;
            }
            SimpleTrace.Warning("Connection to the server lost.");
            ReloadDelegate handler = Reload;
            if (esi != null && handler != null)
            {
                handler(esi);
            }
        }
        #endregion Connection

        #region ILayerCommunication
        /// <summary>
        /// Packets for the views (a client runs no components: from the component model of this
        /// process) go to the view models the way the server's do (the callback).
        /// </summary>
        public void SendDataToView(SydefenDataPacket packet)
        {
            _Views.SendDataToView(packet);
        }

        public void SendDataToSingleView(SydefenDataPacket packet)
        {
            _Views.SendDataToSingleView(packet);
        }

        public void SendCommandToView(SydefenCommandPacket packet)
        {
            _Views.SendCommandToView(packet);
        }

        public void SendCommandToSingleView(SydefenCommandPacket packet)
        {
            _Views.SendCommandToSingleView(packet);
        }

        /// <summary>
        /// A view's command for its component; a view's request to show a page is raised as
        /// OnSwitchPage as well.
        /// </summary>
        public void SendCommandToModel(SydefenCommandPacket packet)
        {
            SwitchPageCommandPacket switchPage = packet as SwitchPageCommandPacket;
            SwitchPageDelegate handler = OnSwitchPage;
            if (switchPage != null && !switchPage.PageID.IsEmpty() && handler != null)
            {
                handler(switchPage.PageID, true, new PPCID(), false);
            }
            CallServer(server => server.SendCommandToModel(packet));
        }

        public void SendDataToModel(SydefenDataPacket packet)
        {
            CallServer(server => server.SendDataToModel(packet));
        }

        /// <summary>
        /// The server's latest values of a page, handed to their view models too.
        /// </summary>
        public async Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
        {
            ISydefenServerCommunicationService server = _Server;
            List<SydefenDataPacket> values = server != null ? await server.GetLatestValues(PageID, ClientId != 0 ? ClientId : _UserId) : null;
            if (values == null)
            {
                return new List<SydefenDataPacket>();
            }
            _Views.SendDataListToView(values);
            return values;
        }
        #endregion ILayerCommunication

        #region ILayerCommunicationFacade
        public Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket packet)
        {
            ISydefenServerCommunicationService server = _Server;
            return server != null ? server.SendDataToModelWithReturn(packet) : Task.FromResult<SydefenDataPacket>(null);
        }

        /// <summary>
        /// A file the user chose for a component, sent with the component's ID, the channel it is
        /// for (param, a Guid) and the client's id.
        /// </summary>
        public void UploadFileToServer(PPCID ID, object param, string FileName)
        {
            Download(s =>
            {
                using (FileData fd = new FileData() { ID = ID.ToString(), ChannelID = param is Guid ? (Guid)param : Guid.Empty, ClientID = _UserId, FileByteByStream = File.OpenRead(FileName) })
                {
                    s.UploadFileToServer(fd);
                }
                return true;
            });
        }

        public Stream GetDataExportStream(PPCID ID, object parameter)
        {
            return Download(s =>
            {
                MemoryStream data = new MemoryStream();
                using (Stream export = s.GetDataExport(ID, parameter))
                {
                    export.CopyTo(data);
                }
                data.Position = 0;
                return data;
            });
        }
        #endregion ILayerCommunicationFacade

        #region Download
        /// <summary>
        /// The files of the running solution that a client loads, into the solution's folder
        /// below the client's folder of solutions.
        /// </summary>
        private void DownloadSolution(SolutionStatusInfo ssi)
        {
            string sFolder = Path.Combine(_SolutionsFolder, ssi.ID.ID.ToString());
            ProjectStatusInfo psi = ssi.ActiveProject;
            DownloadFile(sFolder, ssi.SolutionInfoFile, s => s.RequestSolutionInfoFile());
            DownloadFile(sFolder, ssi.SolutionFile, s => s.RequestSolutionFile());
            DownloadFile(sFolder, psi.ProjectFile, s => s.RequestProjectFile());
            DownloadFile(sFolder, psi.ProjectUserFile, s => s.RequestProjectUserFile());
            foreach (FileStatusInfo fsi in psi.PageViewModels)
            {
                DownloadFile(sFolder, fsi, s => s.RequestPageViewModelFile(fsi.ID));
            }
            foreach (FileStatusInfo fsi in psi.Pages)
            {
                DownloadFile(sFolder, fsi, s => s.RequestViewModelsFile(fsi.ID));
            }
            LocalSolutionFile = GetLocalFile(sFolder, ssi.SolutionFile);
        }

        /// <summary>
        /// Downloads a file the server names, unless the local copy has its last write time.
        /// </summary>
        private void DownloadFile(string sFolder, FileStatusInfo fsi, Func<ISydefenServerDownloadService, Stream> request)
        {
            if (string.IsNullOrEmpty(fsi.FileName))
            {
                return;
            }
            string sFile = GetLocalFile(sFolder, fsi);
            if (File.Exists(sFile) && File.GetLastWriteTimeUtc(sFile) == fsi.FileLastWriteTime.ToUniversalTime())
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            Download(s =>
            {
                using (Stream content = request(s))
                using (FileStream fs = File.Create(sFile))
                {
                    content.CopyTo(fs);
                }
                return true;
            });
            File.SetLastWriteTimeUtc(sFile, fsi.FileLastWriteTime.ToUniversalTime());
        }

        private static string GetLocalFile(string sFolder, FileStatusInfo fsi)
        {
            string sDir = (fsi.DirectoryName ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(sFolder, sDir, fsi.FileName);
        }

        /// <summary>
        /// One call of the download service, on a channel of its own (a streamed channel takes
        /// one call on some platforms).
        /// </summary>
        private T Download<T>(Func<ISydefenServerDownloadService, T> request)
        {
            ChannelFactory<ISydefenServerDownloadService> factory = _DownloadFactory;
            if (factory == null)
            {
                throw new InvalidOperationException("Not connected to a server.");
            }
            ISydefenServerDownloadService channel = factory.CreateChannel();
            try
            {
                T result = request(channel);
                ((ICommunicationObject)channel).Close();
                return result;
            }
            catch
            {
                ((ICommunicationObject)channel).Abort();
                throw;
            }
        }
        #endregion Download

        #region Methods
        /// <summary>
        /// A call of the communication service with the client's id in the header "UserId"; none
        /// without a connection (traced).
        /// </summary>
        private void CallServer(Action<ISydefenServerCommunicationService> call)
        {
            ISydefenServerCommunicationService server = _Server;
            if (server == null)
            {
                SimpleTrace.Warning("Not connected to a server, the packet is dropped.");
                return;
            }
            using (new OperationContextScope((IContextChannel)server))
            {
                OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("UserId", "ns", _UserId));
                call(server);
            }
        }

        /// <summary>
        /// The addresses and bindings of the server: the saved autostart ones, else the backup
        /// server the client moved to, else the discovered ones.
        /// </summary>
        private static DiscoveryDataPacket GetServer(SydefenServerInfo esi)
        {
            if (esi.SlaveList != null && esi.NoOfCurrentSlaveConnection >= 0 && esi.NoOfCurrentSlaveConnection < esi.SlaveList.Count)
            {
                return esi.SlaveList[esi.NoOfCurrentSlaveConnection];
            }
            if (!string.IsNullOrEmpty(esi.AutostartDownloadServerAddress) && !string.IsNullOrEmpty(esi.AutostartServerCommunicationAddress))
            {
                return new DiscoveryDataPacket()
                {
                    DownloadServerAddress = esi.AutostartDownloadServerAddress,
                    DownloadBindingType = esi.AutostartDownloadBindingType,
                    CommunicationServerAddress = esi.AutostartServerCommunicationAddress,
                    CommunicationBindingType = esi.AutostartServerCommunicationBindingType
                };
            }
            return esi.DiscoveryPacket;
        }

        /// <summary>
        /// The binding of a stored binding type, as the server hosts its services: no security,
        /// messages of any size; the download service streamed.
        /// </summary>
        private static Binding CreateBinding(string sBindingType, bool bStreamed)
        {
            Binding binding = BindingCreator.GetBinding(sBindingType);
            NetTcpBinding tcp = binding as NetTcpBinding;
            if (tcp != null)
            {
                tcp.Security.Mode = SecurityMode.None;
                if (bStreamed)
                {
                    tcp.TransferMode = TransferMode.Streamed;
                    tcp.MaxReceivedMessageSize = long.MaxValue;
                }
                else
                {
                    tcp.MaxReceivedMessageSize = int.MaxValue;
                    tcp.MaxBufferSize = int.MaxValue;
                }
            }
            else if (binding is WSDualHttpBinding)
            {
                ((WSDualHttpBinding)binding).MaxReceivedMessageSize = int.MaxValue;
            }
            else if (binding == null)
            {
                throw new ArgumentException("Unknown binding: " + sBindingType);
            }
            return binding;
        }

        /// <summary>
        /// The client's id at the server: its IP address as a number (0 when it has none).
        /// </summary>
        private static int GetClientId()
        {
            try
            {
                IPAddress ip = NetworkTools.GetLocalIPAddress();
                return ip != null ? NetworkTools.GetIPAddressAsIntFromString(ip.ToString()) : 0;
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.Message);
                return 0;
            }
        }
        #endregion Methods
    }
}
