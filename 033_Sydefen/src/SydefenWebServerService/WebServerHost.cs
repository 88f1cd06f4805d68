using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Utils.CertificateHelper;
using Sydefen.Utils.Settings;
using Sydefen.WcfService.Implementation;
using Fleck12;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace SydefenWebServerService
{
    public class WebServerHost
    {
        /// <summary>
        /// Set by Initialize from the endpoint string; if the endpoint has no ':' it keeps its
        /// previous value, which is empty on the first call.
        /// </summary>
        private string _IP = string.Empty;
        private string _ServerPort = string.Empty;
        private string _AddressPrefix = "ws://";
        private string _WebServerRootPath = string.Empty;
        private string _WebServerCertificatePath = string.Empty;
        private string _WebServerCertificatePwd = string.Empty;

        private WebSocketServer _WebSocketServer;
        /// <summary>
        /// Passed to each ClientConnection's Initialize; in this class it is changed and walked
        /// only inside lock(_lock).
        /// </summary>
        private List<ClientConnection> ClientList = new List<ClientConnection>();

        private bool _UseTLS;
        private bool _UseIPv6;
        private bool _IsServerRunning;
        private object _lock = new object();

        /// <summary>
        /// Backing field for Singleton, created on the first read of that property.
        /// </summary>
        private static WebServerHost _LayerCommunicationFacade;
        /// <summary>
        /// Holds the ClientConnection created by the most recent OnOpen.
        /// </summary>
        private ClientConnection cl;

        /// <summary>
        /// Gets this singleton
        /// </summary>
        public static WebServerHost Singleton => _LayerCommunicationFacade ?? (_LayerCommunicationFacade = new WebServerHost());

        /// <summary>
        /// Private, so instances come only through Singleton.
        /// </summary>
        private WebServerHost() { }

        /// <summary>
        /// Set and initialize websocket server
        /// </summary>
        /// <param name="EndPoint">The endpoint address like 192.168.0.1:9000</param>
        /// <param name="UseTls">if true use tls, if false not use tls</param>
        /// <param name="CertificatePath">the path to self signed edb certificate</param>
        /// <param name="UseIPv6">if true use IP v6</param>
        /// <param name="CertificatePwd">the password of the edb certificate</param>
        public void Initialize(string EndPoint, bool UseTls, string CertificatePath, bool UseIPv6, string CertificatePwd)
        {
            try
            {
                // The port follows the last ':', so an IPv6 literal, bracketed or not, keeps all of
                // its colons in the address part.
                string[] split = EndPoint.Split(':');

                if (split.Length > 1)
                {
                    _IP = EndPoint.Substring(0, EndPoint.LastIndexOf(':')).Trim('[', ']');
                    _ServerPort = split[split.Length - 1];
                }

                SimpleTrace.Info("Websocket Start ");
                SimpleTrace.Info("IP: " + _IP);
                SimpleTrace.Info("Port: " + _ServerPort);

                _UseIPv6 = UseIPv6;

                _UseTLS = UseTls;

                _WebServerRootPath = string.Empty;
                
                // Either branch points at SydefenServer.pfx in the directory of the executing
                // assembly. StartServer opens that file only when TLS is on and no bound
                // certificate is found.
                if (File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SydefenServer.pfx")))
                {
                    _WebServerCertificatePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SydefenServer.pfx");
                }
                else
                {
                    _WebServerCertificatePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SydefenServer.pfx");
                }
                // The pfx password is read from an embedded resource rather than from the
                // CertificatePwd argument.
                _WebServerCertificatePwd = Sydefen.WcfService.Implementation.Properties.Resources.WSData01;

                StartServer();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void StartServer()
        {
            string loc = string.Empty;
            // This runs before the try, so an empty or malformed _IP makes IPAddress.Parse throw
            // out of StartServer. The exception then reaches the catch in Initialize instead of
            // the handlers below.
            IPAddress ip = System.Net.IPAddress.Parse(_IP);
            try
            {
                if (_UseTLS)
                {
                    _AddressPrefix = "wss://";
                }
                else
                {
                    _AddressPrefix = "ws://";
                }

                if (_UseIPv6)
                {
                    loc = _AddressPrefix + "[" + ip.ToString() + "]:" + _ServerPort;

                }
                else
                {
                    loc = _AddressPrefix + ip.ToString() + ":" + _ServerPort;

                }

                // Convert.ToInt32 throws a FormatException for a non-numeric port, and the general
                // handler below logs it.
                _WebSocketServer = new Fleck12.WebSocketServer(ip, Convert.ToInt32(_ServerPort), loc, _WebServerRootPath, _UseIPv6);
                SimpleTrace.Info(_WebSocketServer.Port.ToString());

                
                if (_UseTLS)
                {
                    // A certificate bound to the REST port takes precedence; the pfx file with the
                    // resource password is the fallback.
                    X509Certificate2 HTTPCertificate = GetHttpCertificate();
                    if (null != HTTPCertificate)
                    {
                        _WebSocketServer.Certificate = HTTPCertificate;
                    }
                    else
                    { 
                        _WebSocketServer.Certificate = new X509Certificate2(_WebServerCertificatePath, _WebServerCertificatePwd);
                    }
                    // Only TLS 1.2 is enabled for wss connections.
                    _WebSocketServer.EnabledSslProtocols = SslProtocols.Tls12;
                }

                // OnClientConnect runs for each incoming socket. _IsServerRunning is set only if
                // Start returns without throwing.
                _WebSocketServer.Start(OnClientConnect);
    
                _IsServerRunning = true;


                if (_UseIPv6)
                {
                    if (_UseTLS)
                    {
                        SimpleTrace.Info("Server started on IP: [" + ip.ToString() + "] Port: " + _ServerPort + " TLS" + "\r\n" + "Root path: " + _WebServerRootPath);
                    }
                    else
                    {
                        SimpleTrace.Info("Server started on IP: [" + ip.ToString() + "] Port: " + _ServerPort + "\r\n" + "Root path: " + _WebServerRootPath);
                    }
                }
                else
                {
                    if (_UseTLS)
                    {
                        SimpleTrace.Info("Server started on IP: " + ip.ToString() + " Port: " + _ServerPort + " TLS" + "\r\n" + "Root path: " + _WebServerRootPath);
                    }
                    else
                    {
                        SimpleTrace.Info("Server started on IP: " + ip.ToString() + " Port: " + _ServerPort + "\r\n" + "Root path: " + _WebServerRootPath);
                    }
                
                    
                }
            }
            catch (SocketException ex)
            {
                if (ex.ErrorCode==10013 || ex.ErrorCode==10048)
                {
                    SimpleTrace.Error("Socket exception on start server occurred: " + ex.ToString());
                }
                else
                {
                    SimpleTrace.Error("Socket exception on start server occurred: " + ex.ToString());
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Exception on start server occurred: " + e.ToString());
            }
        }

        private X509Certificate2 GetHttpCertificate()
        {
            X509Certificate2 certificate = null;
            try
            {
               // The configured REST port is converted to int and passed to CertificateTools. Any
               // exception, including one from a non-numeric port, is logged at debug level and
               // leaves the result null, which triggers the pfx fallback.
               certificate = CertificateTools.GetBindedCertificate(Convert.ToInt32(ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort()));
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            return certificate;
        }

        /// <summary>
        /// Registers only an OnOpen handler, so no ClientConnection exists until that handler fires
        /// for the socket.
        /// </summary>
        private void OnClientConnect(IWebSocketConnection socket)
        {
            lock (_lock)
            {
                socket.OnOpen = () =>
                {
                    SimpleTrace.Info("========== OnOpen ==========");
                    lock (_lock)
                    {
                        // The connection is added before Initialize, so the list that Initialize
                        // receives already contains it.
                        cl = new ClientConnection(socket);
                        ClientList.Add(cl);

                        cl.Initialize(ClientList);
                    }
                };
            }
        }

        /// <summary>
        /// Sends to every client in the list. An exception from one client ends the loop and is
        /// logged, so clients later in the list miss that packet.
        /// </summary>
        public void SendDataToView(SydefenDataPacket tcdp)
        {
            try
            {
                lock (_lock)
                {
                    for (int i = 0; i < ClientList.Count; i++)
                    {
                        ClientList[i].SendDataToView(tcdp);
                    }

                }

            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        public void SendCommandToView(SydefenCommandPacket cmd)
        {

            // License commands are dropped here before any lock is taken; SendCommandToSingleView
            // has no such check.
            if ((cmd is LicenseCommandPacket ))
            {
                return;
            }

            try
            {
                lock (_lock)
                {
                    for (int i = 0; i < ClientList.Count; i++)
                    {
                        ClientList[i].SendCommandToView(cmd);


                    }

                }

            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        public void SendCommandToSingleView(SydefenCommandPacket cmd)
        {

            try
            {
                lock (_lock)
                {
                    for (int i = 0; i < ClientList.Count; i++)
                    {
                        // Every client whose ClientID equals the command's receives it; with no
                        // match nothing is sent and no error is raised.
                        if (ClientList[i].ClientID == cmd.ClientID)
                        {
                            ClientList[i].SendCommandToView(cmd);
                        }


                    }

                }

            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        public void SendDataToSingleView(SydefenDataPacket value)
        {
            try
            {


                lock (_lock)
                {
                    for (int i = 0; i < ClientList.Count; i++)
                    {
                        // Same matching as SendCommandToSingleView: all clients with an equal
                        // ClientID receive the packet, and none receive it when nothing matches.
                        if (ClientList[i].ClientID == value.ClientID)
                        {
                            ClientList[i].SendDataToView(value);
                        }

                    }

                }


            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Does nothing if StartServer never created the server; the client list and
        /// _IsServerRunning are left as they are.
        /// </summary>
        public void Stop()
        {
            if (_WebSocketServer != null)
            {
                _WebSocketServer.Stop();
            }
        }
    }

    /// <summary>
    /// Three members, whose declaration order gives them the underlying values 0, 1 and 2.
    /// </summary>
    public enum PacketType
    {
        SydefenDataPacket,
        SydefenCommandPacket,
        GetLVRequest
    }
}
