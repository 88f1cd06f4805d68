/*
 * Manages one external connector program that lives in a PortalPingServer subfolder next to the
 * entry assembly. SetPingServerConfig rewrites that program's .exe.config from
 * ServerConfigSettingsManager values, and StartPingServer launches it hidden and keeps the Process
 * object. StopPingServer and KillPingServerExe kill that object, while KillFromProcessList kills
 * matching processes by name. The single instance comes from Singleton, and errors are logged
 * through SimpleTrace instead of thrown, except in KillFromProcessList.
 */
using Sydefen.Definitions;
using Sydefen.Utils.Settings;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Sydefen.Utils.PortalPingServer
{
    public class PortalPingServerProcess
    {
        /// <summary>
        /// Created lazily by the Singleton getter; the private constructor makes that getter the
        /// only way to obtain an instance.
        /// </summary>
        private static PortalPingServerProcess _portalPingServerProcess;

        /// <summary>
        /// Null until StartPingServer runs; kept so that stopping and killing target the process
        /// this instance launched.
        /// </summary>
        private Process _PingServerExe;

        bool WasStarted;

        public static PortalPingServerProcess Singleton
        {
            get
            {
                if (_portalPingServerProcess == null)
                {
                    _portalPingServerProcess = new PortalPingServerProcess();
                }
                return _portalPingServerProcess;
            }
        }

        public Process PingServerExe
        {
            get
            {
                return _PingServerExe;
            }
        }

        /// <summary>
        /// Both path helpers build the path from the entry assembly's directory. They return an
        /// empty string when the file is missing or any exception occurs, for example when
        /// Assembly.GetEntryAssembly returns null under a native host.
        /// </summary>
        private string GetPingServerConfigPath()
        {
            string path = string.Empty;
            try
            {
                string currentProcessFilepath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                string filepath = Path.Combine(currentProcessFilepath, "PortalPingServer", "SydeFen Portal Connector.exe.config");

                if (File.Exists(filepath))
                {
                    path = filepath;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return path;
        }

        private string GetPingServerExePath()
        {
            string path = string.Empty;
            try
            {
                string currentProcessFilepath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                string filepath = Path.Combine(currentProcessFilepath, "PortalPingServer", "SydeFen Portal Connector.exe");

                if (File.Exists(filepath))
                {
                    path = filepath;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return path;
        }

        private PortalPingServerProcess()
        {
        }

        /// <summary>
        /// Returns without doing anything when the config file is absent. Every add element is
        /// matched by its key attribute, and unknown keys keep their value. Booleans are written
        /// with ToString, so they appear as True or False.
        /// </summary>
        public void SetPingServerConfig()
        {
            string path = GetPingServerConfigPath();
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                string pingServerPortalHostname = ServerConfigSettingsManager.Singleton.GetPingServerPortalHostname();
                string pingServerPortPortal = ServerConfigSettingsManager.Singleton.GetPingServerUseSSL() ? "8182" : "8081";

                string pingServerPortalUsername = ServerConfigSettingsManager.Singleton.GetPingServerPortalUsername();
                string pingServerPortalPassword = ServerConfigSettingsManager.Singleton.GetPingServerPortalPassword();
                string pingServerPortalIndex = ServerConfigSettingsManager.Singleton.GetPingServerIndex().ToString();
                string wcfCommunicationIpAdress = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
                string wcfCommunicationRestPort = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
                string websocketPort = ServerConfigSettingsManager.Singleton.GetWebsocketPort();
                string pingServerPingInterval = ServerConfigSettingsManager.Singleton.GetPingServerPingInterval().ToString();
                string serverPingWait = ServerConfigSettingsManager.Singleton.GetPingServerPingWait().ToString();
                string pingServerUseSSL = ServerConfigSettingsManager.Singleton.GetPingServerUseSSL().ToString();
                string restPortSSLMode = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode().ToString();
                // sydefenSSL and httpSecure are both written from this same RESTPortSSLMode text.
                string restPortSSLModeString = restPortSSLMode;

                pingServerUseSSL = "True"; //ssl is mandatory on ping server
                // These two assignments replace the values computed above, so portalPort is always
                // written as 8182 and useSSL as True.
                pingServerPortPortal = "8182";

                XmlDocument doc = new XmlDocument();
                doc.Load(path);

                XmlNode root = doc.DocumentElement;
                // The XPath //add selects add elements at any depth, not only those under
                // appSettings.
                XmlNodeList nodes = root.SelectNodes("//add");

                foreach (XmlNode node in nodes)
                {
                    // An add element without a key attribute throws here. The catch logs it and
                    // doc.Save is never reached, so the file stays unchanged.
                    switch (node.Attributes["key"].Value)
                    {
                        case "portalHostname":
                            node.Attributes["value"].Value = pingServerPortalHostname;
                            break;
                        case "portalPort":
                            node.Attributes["value"].Value = pingServerPortPortal;
                            break;
                        case "portalUsername":
                            node.Attributes["value"].Value = pingServerPortalUsername;
                            break;
                        case "portalPassword":
                            node.Attributes["value"].Value = pingServerPortalPassword;
                            break;
                        case "portalServerIndex":
                            node.Attributes["value"].Value = pingServerPortalIndex;
                            break;
                        case "sydefenIp":
                            node.Attributes["value"].Value = wcfCommunicationIpAdress;
                            break;
                        case "sydefenPort":
                            node.Attributes["value"].Value = wcfCommunicationRestPort;
                            break;
                        case "websocketPort":
                            node.Attributes["value"].Value = websocketPort;
                            break;
                        case "pingInterval":
                            node.Attributes["value"].Value = pingServerPingInterval;
                            break;
                        case "pingWait":
                            node.Attributes["value"].Value = serverPingWait;
                            break;
                        case "useSSL":
                            node.Attributes["value"].Value = pingServerUseSSL;
                            break;
                        case "sydefenSSL":
                            node.Attributes["value"].Value = restPortSSLModeString;
                            break;
                        case "httpSecure":
                            node.Attributes["value"].Value = restPortSSLMode;
                            break;
                    }
                }

                // Saved once, after all nodes are updated, overwriting the file in place.
                doc.Save(path);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// When the executable path is empty, Process.Start throws and the catch logs it through
        /// DebugError rather than Error.
        /// </summary>
        public void StartPingServer()
        {
            try
            {
                SimpleTrace.Info("Starting Sydefen Portal Connector . . . ");

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = GetPingServerExePath();
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.CreateNoWindow = true;
                psi.RedirectStandardInput = false;
                psi.RedirectStandardOutput = false;
                psi.RedirectStandardError = false;
                // With UseShellExecute true, the three Redirect flags must stay false;
                // CreateNoWindow is ignored and WindowStyle Hidden is what hides the window.
                psi.UseShellExecute = true;
                psi.ErrorDialog = false;

                _PingServerExe = new Process();
                _PingServerExe.StartInfo = psi;
                // Process.Start returns false when no new process was started, for example when an
                // existing one was reused, and the else branch logs that.
                WasStarted = _PingServerExe.Start();
                if (WasStarted)
                {
                    SimpleTrace.Info("SydeFen Portal Connector successfully started.");
                }
                else
                {
                    SimpleTrace.Error("Starting Sydefen Portal Connector failed");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(string.Format("Starting Sydefen Portal Connector failed: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Skipped when no process was ever created. Kill throws if the process has exited or was
        /// never started, and the catch logs that instead of passing it on.
        /// </summary>
        public void StopPingServer()
        {
            try
            {
                _PingServerExe?.Kill();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void _PingServerExe_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {

        }

        private void _PingServerExe_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {

        }

        /// <summary>
        /// Does the same as StopPingServer and kills only the Process this instance launched.
        /// </summary>
        public void KillPingServerExe()
        {
            try
            {
                _PingServerExe?.Kill();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Kills every process whose name contains the connector name, including ones this instance
        /// did not start. Exceptions from Kill, such as access denied or a process that has already
        /// exited, are not caught here, so they reach the caller and any later matches are skipped.
        /// </summary>
        public void KillFromProcessList()
        {
            Process[] pr = Process.GetProcesses();

            foreach (Process item in pr)
            {
                if (item.ProcessName.Contains("SydeFen Portal Connector"))
                {
                    item.Kill();
                }
            }
        }
    }
}
