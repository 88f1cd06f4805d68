/*
 * Queries, stops and reconfigures Windows services by name on the local machine, using
 * ServiceController, the service's registry key and direct advapi32 calls. The advapi32 calls are
 * made only in StartNetTcpPortSharingService, which sets a service's start type through the
 * Service Control Manager and then starts it. The other methods trace errors and return a neutral
 * result. The exception is SetServiceStartMode, which lets its failures reach the caller.
 */
namespace Sydefen.Utils.ServiceTools
{
    using Sydefen.Definitions;
    using Microsoft.Win32;
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;

    public class ServiceTools
    {
        // Konstanten für die Win32 API-Funktionen
        private const uint SC_MANAGER_ALL_ACCESS = 0xF003F;
        /// <summary>
        /// This value is passed for any ChangeServiceConfig setting that should be kept as it is.
        /// </summary>
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;
        private const uint SERVICE_QUERY_CONFIG = 0x00000001;
        private const uint SERVICE_CHANGE_CONFIG = 0x00000002;
        private const uint SERVICE_START = 0x0000010;
        private const uint SERVICE_STOP = 0x00000020;
        private const uint SERVICE_AUTO_START = 0x00000002;
        private const uint SERVICE_DEMAND_START = 0x00000003;
        private const uint SERVICE_DISABLED = 0x00000004;

        // DLL-Importe für die Win32 API-Funktionen
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint dwAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ChangeServiceConfig(IntPtr hService, uint nServiceType, uint nStartType,
            uint nErrorControl, string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId,
            [In] char[] lpDependencies, string lpServiceStartName, string lpPassword, string lpDisplayName);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CloseServiceHandle(IntPtr hSCObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint GetLastError();

        /// <summary>
        /// Returns the current status, or null when the service cannot be queried, for example when
        /// it does not exist; canStop and canStart then stay false. canStart is true for every
        /// status other than Running, StartPending and StopPending. Stopped, Paused and the pause
        /// and continue pending states therefore all report true.
        /// </summary>
        public static ServiceControllerStatus? GetServiceState(string sServiceName, out bool canStop, out bool canStart)
        {
            ServiceController oController = null;
            ServiceControllerStatus? oResult = null;
            canStop = false;
            canStart = false;
            try
            {
                oController = new ServiceController(sServiceName, Environment.MachineName);
                oResult = oController.Status;

                canStop = oController.CanStop;

                switch (oController.Status)
                {
                    case ServiceControllerStatus.Running:
                        canStart = false;
                        break;
                    case ServiceControllerStatus.StartPending:
                        canStart = false;
                        break;
                    case ServiceControllerStatus.StopPending:
                        canStart = false;
                        break;
                    default:
                        canStart = true;
                        break;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
                oResult = null;
            }
            finally
            {
                oController?.Close();
                oController?.Dispose();
            }
            return oResult;
        }

        /// <summary>
        /// Stop the Service and wait for minutes timeout
        /// </summary>
        public static void StopServiceAndWait(string sServiceName, int timeout = 5)
        {
            ServiceController oController = null;
            try
            {
                // The timeout is in minutes, so the default of 5 waits up to five minutes. Stop
                // throws when the service cannot be stopped, for instance when it is already
                // stopped, and WaitForStatus throws when time runs out. Both are only traced, so
                // the caller cannot tell whether the service actually stopped.
                oController = new ServiceController(sServiceName, Environment.MachineName);
                if (oController != null)
                {
                    oController.Stop();
                    oController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, timeout, 0));
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            finally
            {
                oController?.Close();
                oController?.Dispose();
            }
        }

        /// <summary>
        /// Check whether the Service is running
        /// </summary>
        public static bool IsServiceRunning(string sServiceName)
        {
            // Constructing the controller does not contact the service; reading Status does. That
            // read throws for an unknown name or missing rights, which here counts as not running.
            ServiceController service = new ServiceController(sServiceName);
            try
            {
                return service.Status == ServiceControllerStatus.Running;
            }
            catch (Exception exc)
            {
                SimpleTrace.Warning("Can't get ServerState: " + exc.ToString());
                return false;
            }
            finally
            {
                service?.Close();
                service?.Dispose();
            }
        }

        /// <exception cref="InvalidOperationException"></exception>
        public static void SetServiceStartMode(string sServiceName, ServiceStartMode mode)
        {
            // Writes the service's Start value directly. The numbers of ServiceStartMode
            // (Automatic 2, Manual 3, Disabled 4) match the values Windows keeps there. Opening
            // HKLM for writing needs administrator rights, and a refusal propagates to the caller
            // just like the not-found case.
            using (RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + sServiceName, true))
            {
                if (serviceKey != null)
                {
                    serviceKey.SetValue("Start", (int)mode, RegistryValueKind.DWord);
                }
                else
                {
                    throw new InvalidOperationException("Service '" + sServiceName + "' not found.");
                }
            }
        }

        /// <summary>
        /// Den NetTcpPortSharing-Dienst auf Starttyp Automatik setzen und starten
        /// </summary>
        public static void StartNetTcpPortSharingService()
        {
            // Name des Dienstes
            string serviceName = "NetTcpPortSharing";

            // Überprüfen, ob der Dienst bereits läuft
            if (ServiceTools.IsServiceRunning(serviceName))
            {
                // A service that is already running is left untouched, including its configured
                // start type.
                return;
            }

            // Erstellen eines Service Control Manager-Handle
            IntPtr scManager = ServiceTools.OpenSCManager(null, null, ServiceTools.SC_MANAGER_ALL_ACCESS);
            // Null machine and database names mean the local machine's active database. All-access
            // needs administrator rights; without them the handle is zero and nothing is changed.
            if (scManager == IntPtr.Zero)
            {
                SimpleTrace.Error("Error on opening the Service Control Manager.");
                return;
            }

            // Erstellen eines Service-Handle
            IntPtr service = ServiceTools.OpenService(scManager, serviceName, ServiceTools.SERVICE_START | ServiceTools.SERVICE_CHANGE_CONFIG);
            // Only start and change-config rights are requested, the two the steps below need. The
            // manager handle is closed here because the method returns early.
            if (service == IntPtr.Zero)
            {
                SimpleTrace.Error("Error on opening NetTcpPortSharing service.");
                ServiceTools.CloseServiceHandle(scManager);
                return;
            }

            // Ändern des StartMode des NetTcpPortSharing-Service
            bool result = ServiceTools.ChangeServiceConfig(service, ServiceTools.SERVICE_NO_CHANGE,
                                                ServiceTools.SERVICE_AUTO_START, ServiceTools.SERVICE_NO_CHANGE,
                                                null, null, IntPtr.Zero, null, null, null, null);

            // SERVICE_NO_CHANGE keeps the service type and error control. The null strings and
            // pointers leave the path, group, dependencies, account, password and display name
            // unchanged, so only the start type becomes automatic.
            if (!result)
            {
                SimpleTrace.Error("Error on changing service StartMode configuration.");
            }
            else
            {
                SimpleTrace.Log("StartMode changed to Automatic.");
            }

            // Dienst starten
            using (ServiceController serviceController = new ServiceController(serviceName))
            {
                try
                {
                    // The start is attempted even if the configuration change failed, and any
                    // failure is traced. The wait lasts ten seconds, and a timeout is traced as an
                    // error even though the service may still finish starting.
                    serviceController.Start();
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    SimpleTrace.Log("NetTcpPortSharing service started successfully.");
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Error on starting NetTcpPortSharing service: " + ex.Message);
                }
            }

            // Freigabe der Service Control Manager- und Service-Handles
            ServiceTools.CloseServiceHandle(service);
            // The service handle is closed before the manager handle it was opened through.
            ServiceTools.CloseServiceHandle(scManager);
        }
    }
}
