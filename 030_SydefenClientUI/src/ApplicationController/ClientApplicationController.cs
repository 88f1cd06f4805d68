/*
 * Connects the client to a server, loads the solution the server delivers into the component
 * model, shows its start page, optionally preloads further pages, and then starts the project. A
 * load begins either from the server discovery dialog (OpenAsync) or from stored configuration
 * (AutostartAsync, Autostart), and runs through LoadSolutionIntoUIAsync, LoadSolutionIntoViewAsync
 * and ClientLoadAndShowPage. OnReload closes the current connection and retries, falling back to
 * the configured slave list after repeated failures, while Close tears everything down. The
 * injected facade, pages controller, settings manager and main window must all be set before any
 * load, because the load path uses them without null checks. A dispatcher timer started after a
 * successful load logs the user off once the main window has been idle longer than the configured
 * timeout.
 */
using System.Threading.Tasks;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel;
using Sydefen.Component.Communication.Facade;
using System;
using System.Linq;
using Sydefen.ComponentModel.Interface;
using Sydefen.Definitions;
using Sydefen.Definitions.Serialization;
using Sydefen.Client.UI.Pages;
using Sydefen.Client.UI.ServerDiscovery;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.Trace;
using Sydefen.DataPackets;
using System.Collections.Generic;
using Sydefen.Definitions.WCF;
using Sydefen.Client.Utils;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Client.UI.SlaveMasterChange;
using Sydefen.Resources;
using Sydefen.Client.UI.MasterChangedDialog;
using static System.Windows.Forms.AxHost;
using System.Windows.Controls;
using Sydefen.Client.UI.ApplicationController;
using Sydefen.Utils.UserManagement;
using Sydefen.Utils.Login;
using Sydefen.Utils.PermissionChecks.Services.Impl;
using Sydefen.Utils.PermissionChecks.Services;
using System.Windows.Forms;
using DevExpress.Xpf.Grid;
using Sydefen.Client.Controls.WPF.Design;
using DevExpress.Xpf.Bars;

namespace Sydefen.Client.UI.ApplicationController
{
    /// <summary>
    /// Holds one current connection state: the shared server info, the loaded flag, the active
    /// project and the main window. OpenAsync and OnReload call Close before loading again whenever
    /// a solution is already loaded.
    /// </summary>
    public class ClientApplicationController : IClientApplicationController
    {
        /// <summary>
        /// Injected through the write-only UIFacade property; it is null until set, and it is also
        /// cast to ILoadSolutionUserReply whenever solutions or pages are loaded.
        /// </summary>
        IUIFacade _UIFacade;
        /// <summary>
        /// Injected through PagesController; ClientLoadAndShowPage hands master pages and pages to
        /// it for display.
        /// </summary>
        IPagesController _PagesManager;
        /// <summary>
        /// Injected through GlobalSettingsManager; it is the source and target of the autostart
        /// configuration keys.
        /// </summary>
        ISettingsManager _GSM;
        /// <summary>
        /// Shared server info. GetAutostartServerInfo fills this same object in place and returns
        /// it, and OpenAsync replaces it with the dialog's selection and passes it back to the
        /// dialog the next time it opens.
        /// </summary>
        public SydefenServerInfo esi;
        /// <summary>
        /// Counts OnReload calls whose primary reload failed; it persists across calls and is reset
        /// to 0 only when a slave connection succeeds.
        /// </summary>
        private int _TryConnectCount;
        /// <summary>
        /// Set in LoadSolutionIntoUIAsync to the first project's ID and then overwritten by
        /// LoadSolutionIntoViewAsync with the project reported by the component model, so
        /// RegisterClient and Start can receive different values.
        /// </summary>
        private PPCID _ActiveProject;
        /// <summary>
        /// Appended to the window title after a successful primary reload in OnReload.
        /// </summary>
        string _ConnectedComputer = string.Empty;  
        /// <summary>
        /// Set from the load result once the solution has been loaded and started, and cleared in
        /// Close's finally block.
        /// </summary>
        bool _SolutionLoaded;
        /// <summary>
        /// Set by SetMainWindow and cast to IClientMainWindow for the loading adorner, loading text
        /// and LastAction; its Dispatcher runs all page loads.
        /// </summary>
        private Window TheMainWindow;
        /// <summary>
        /// A DispatcherTimer, so its Tick handler runs on the UI thread; its interval and handler
        /// are set up in LoadSolutionIntoUIAsync.
        /// </summary>
        DispatcherTimer AutoLogoffTimer = new DispatcherTimer();

        public ClientApplicationController() 
        {
            esi = new SydefenServerInfo();
        }

        List<PPCID> _PageList = new List<PPCID>();

        #region IClientApplicationController Members

        public IUIFacade UIFacade { set { _UIFacade = value; } }
        public IPagesController PagesController { set { _PagesManager = value; } }
        public ISettingsManager GlobalSettingsManager { set { _GSM = value; } }

        public bool SolutionLoaded { get { return _SolutionLoaded; } }

        /// <summary>
        /// AutostartAsync and OnLicenseInfo check for handlers before raising this; every other
        /// call site raises it directly, so a handler must be attached before loading, reloading or
        /// closing.
        /// </summary>
        public event UICommandDelegate UpdateUI;

        /// <summary>
        /// Reads the autostart keys into the shared esi. Binding types are copied only when
        /// WCFChecker accepts them, and the slave list only when the stored value is non-null. Any
        /// exception, such as a failed cast of a missing value, is logged, and every field after
        /// the failing key keeps its previous value. The shared object itself is returned, not a
        /// copy.
        /// </summary>
        private SydefenServerInfo GetAutostartServerInfo()
        {
            try
            {
                esi.AutostartDownloadServerAddress = ClientConfigSettingsManager.Singleton.GetDownloadServiceAddress();
                esi.AutostartServerCommunicationAddress = (string)_GSM.GetConfigValue("Startup/WcfServerCommunicationAddress");
                esi.AutostartPingPort = (string)_GSM.GetConfigValue("Common/AutoStart/MasterPingPort");

                // An invalid or missing binding leaves the previous binding type in esi, which can
                // make IsAutostart fail if that value is still empty.
                string sBinding = (string)_GSM.GetConfigValue("Startup/WcfServerBinding");
                if (WCFChecker.IsBindingTypeValid(sBinding))
                {
                    esi.AutostartDownloadBindingType = sBinding;
                }

                sBinding = (string)_GSM.GetConfigValue("Startup/WcfServerCommunicationBinding");
                if (WCFChecker.IsBindingTypeValid(sBinding))
                {
                    esi.AutostartServerCommunicationBindingType = sBinding;
                }

                esi.UserPackage = (string)_GSM.GetConfigValue("Startup/UserPackage");

                // A null stored list leaves esi.SlaveList as it was, so OnReload's slave loop
                // keeps iterating the earlier list.
                var slavelist = (List<DiscoveryDataPacket>)_GSM.GetConfigValue("Startup/SlaveList");
                if (slavelist != null)
                {
                    esi.SlaveList = (List<DiscoveryDataPacket>)_GSM.GetConfigValue("Startup/SlaveList");
                }

                // Unboxing to bool throws if the key holds null or a non-bool; the catch below
                // logs this and HttpSecure keeps its earlier value.
                esi.AutostartHttpSecure = (bool)_GSM.GetConfigValue("Common/AutoStart/HttpSecure");
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return esi;
        }

        /// <summary>
        /// Exceptions are not caught here, so a missing or non-bool key reaches the caller of
        /// Autostart or AutostartAsync.
        /// </summary>
        private AutoStartWindowStyleSettings GetAutostartWindowAndScaleSettings()
        {
            AutoStartWindowStyleSettings s = new AutoStartWindowStyleSettings();

            s.FitPageToWindow = (bool)_GSM.GetConfigValue("Common/AutoStart/FitPageSizeToWindow");
            s.HideMenu = (bool)_GSM.GetConfigValue("Common/AutoStart/HiddenMenu");
            s.Maximize = (bool)_GSM.GetConfigValue("Common/AutoStart/Maximized");
            // The stored setting says whether to show the scale bar, so it is inverted:
            // ShowScaleBar true gives HideScaleBar false.
            s.HideScaleBar = !(bool)_GSM.GetConfigValue("Common/AutoStart/ShowScaleBar");
            s.WindowStyleNone = (bool)_GSM.GetConfigValue("Common/AutoStart/WindowStyleNone");

            return s;
        }

        /// <summary>
        /// Writes the selected server's discovery data, user package, data values and slave list to
        /// the startup keys, and saves the file only once, after all of the values have been set.
        /// </summary>
        private void SetAutostartServerSettings(SydefenServerInfo esi)
        {
            _GSM.SetConfigValue("Startup/WcfServerAddress", esi.DiscoveryPacket.DownloadServerAddress);
            _GSM.SetConfigValue("Startup/WcfServerBinding", esi.DiscoveryPacket.DownloadBindingType);
            _GSM.SetConfigValue("Startup/WcfServerCommunicationAddress", esi.DiscoveryPacket.CommunicationServerAddress);
            _GSM.SetConfigValue("Startup/WcfServerCommunicationBinding", esi.DiscoveryPacket.CommunicationBindingType);
            _GSM.SetConfigValue("Startup/UserPackage", esi.UserPackage);
            _GSM.SetConfigValue("Startup/DATA1", esi.Data1);
            _GSM.SetConfigValue("Startup/DATA2", esi.Data2);
            _GSM.SetConfigValue("Startup/SlaveList", esi.SlaveList);
            _GSM.SetConfigValue("Common/AutoStart/MasterPingPort", esi.DiscoveryPacket.RestPort);
            _GSM.SetConfigValue("Common/AutoStart/HttpSecure", esi.DiscoveryPacket.HttpSecure);
            _GSM.SaveConfigValuesToFile();
        }
        
        /// <summary>
        /// Shows the reconnect title and adorner, closes any loaded solution, then tries to reload
        /// from esi. If that fails and this is at least the third failed call, each slave in
        /// SlaveList is tried in order until one loads. Any exception is logged and the current
        /// result is returned.
        /// </summary>
        public async Task<bool> OnReload(SydefenServerInfo esi)
        {
            var bRet = false;
            try
            {
                UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, UserMessages.MSG_CLIENT_RECONNECT);
                ((IClientMainWindow)TheMainWindow).LoadingText = UserMessages.LOADING_ADORNER_RECONNECTING;
                ((IClientMainWindow)TheMainWindow).ShowLoadingAdorner("");

                if (_SolutionLoaded)
                {
                    Close();
                }

                // -1 means no slave has been tried yet, so the first loop index (0) is greater
                // than it and gets recorded.
                esi.NoOfCurrentSlaveConnection = -1;

                bRet = await LoadSolutionIntoUIAsync(esi);
                if (bRet)
                {
                    UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, string.Format("{0} {1}", "EisBär SCADA 3.0", _ConnectedComputer));
                }
                else
                {
                    _TryConnectCount++;
                    // With the counter at 1 and then 2, the method returns false after only the
                    // primary attempt; on the third failed call the counter reaches 3 and the
                    // slave loop runs.
                    if (_TryConnectCount > 2)
                    {
                        // SlaveList must be non-null here, or the exception is caught and logged
                        // below. For example, with two slaves and both failing, the index ends at
                        // 1 and the method returns false.
                        for (int i = 0; i < esi.SlaveList.Count; i++)
                        {
                            // The index is only ever raised, so it tracks the highest slave
                            // position tried in this call.
                            if (i > esi.NoOfCurrentSlaveConnection)
                            {
                                esi.NoOfCurrentSlaveConnection = i;
                            }
                            // Each attempt reuses the same esi, with only CurrentComputerName
                            // changed to the slave's computer name.
                            esi.CurrentComputerName = esi.SlaveList[i].ComputerName;
                            bRet = await LoadSolutionIntoUIAsync(esi);
                            if (bRet)
                            {
                                ((IClientMainWindow)TheMainWindow).HideLoadingAdorner();

                                _TryConnectCount = 0;
                                UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, string.Format("{0} {1}", "EisBär SCADA 3.0", esi.CurrentComputerName));
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// This methode connect to the next remote Slave and Wait until connection is established
        /// </summary>
        /// <param name="esi"></param>
        /// <returns></returns>
        private bool ConnectToNextSlave(SydefenServerInfo esi)
        {
            bool bSelectedServerFound = false;

            SydefenServerInfo nextSlave = GetNextSlaveConnection(esi);
            bSelectedServerFound = LoadSolutionIntoUI(nextSlave);

            if (bSelectedServerFound)
            {
                _ConnectedComputer = String.Format("connected {0} with Slave No. {1}", nextSlave.DiscoveryPacket.ComputerName, esi.NoOfCurrentSlaveConnection);
            }
            else
            {
                esi.NoOfCurrentSlaveConnection--;
            }
            return bSelectedServerFound;
        }

        private SydefenServerInfo GetNextSlaveConnection(SydefenServerInfo esi)
        {
            SydefenServerInfo nextSlave = new SydefenServerInfo();

            for (int i = 0; i < esi.SlaveList.Count; i++)
            {
                if (i == esi.NoOfCurrentSlaveConnection)
                {
                    esi.NoOfCurrentSlaveConnection++;
                }
            }
            return nextSlave;
        }

        /// <summary>
        /// Autostart counts as configured only when all four download and communication address and
        /// binding values are non-empty; the ping port and user package are not checked.
        /// </summary>
        private bool IsAutostart(SydefenServerInfo esi)
        {
            return (!string.IsNullOrEmpty(esi.AutostartDownloadBindingType) &&
                   !string.IsNullOrEmpty(esi.AutostartDownloadServerAddress) &&
                   !string.IsNullOrEmpty(esi.AutostartServerCommunicationAddress) &&
                   !string.IsNullOrEmpty(esi.AutostartServerCommunicationBindingType));
        }

        /// <summary>
        /// Closes any loaded solution, then shows the discovery dialog repeatedly. The loop ends
        /// when the user cancels or when a load attempt completes without throwing, so a load that
        /// returns false still ends the loop. An exception shows an error owned by the dialog and
        /// reopens it.
        /// </summary>
        public async Task OpenAsync(Window wnd)
        {
            if (_SolutionLoaded)
            {
                Close();
            }
            bool bContinue = true;
            while (bContinue)
            {
                ServerDiscoveryWindow sdw = new ServerDiscoveryWindow();
                sdw.Owner = wnd;
                // The dialog is created anew on each pass and is given the current esi, which is
                // the previous selection after a failed attempt.
                sdw.SetServer(esi);
                sdw.ShowDialog();
                if (sdw.DialogResult == true)
                {
                    try
                    {
                        // esi is replaced even if the load that follows fails, so the next dialog
                        // and OnReload work with this selection.
                        esi = sdw.GetSelectedServer();
                        // Saved before loading, so the autostart settings persist even when the
                        // connection then fails.
                        if (sdw.IsAutostart)
                        {
                            SetAutostartServerSettings(esi);
                        }
                        await LoadSolutionIntoUIAsync(esi);

                        bContinue = false; // exit
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                        MsgBoxesWpf.Error(sdw, e.Message);
                    }
                }
                else
                {
                    bContinue = false; //exit
                }
            }
        }
        
        /// <summary>
        /// Asks the component model for the file's serialization version and returns true only when
        /// it equals the running version. The found version is returned through the ref parameter
        /// for the mismatch message. On an exception it logs and returns false, leaving the ref
        /// value unchanged if the read itself threw.
        /// </summary>
        private static bool CheckSerializationVersion(string sSolutionFile, ref int nSolutionSerVersion)
        {
            try
            {
                Version slnVersion;
                nSolutionSerVersion = ComponentModelFacade.Singleton.GetSerializationVersion(sSolutionFile, out slnVersion);
                return (SerializationVersion.Singleton.ActualVersion == nSolutionSerVersion);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return false;
        }

        //AUTOSTART
        public bool CheckServerConnect()
        {
            // Besides testing the connection, this refreshes the shared esi from configuration
            // through GetAutostartServerInfo.
            return (((ILayerCommunication)LayerCommunicationFacade.Singleton).Open(GetAutostartServerInfo(), _UIFacade));
        }

        /// <summary>
        /// Synchronous autostart: reads the server and window settings and loads through
        /// LoadSolutionIntoUI only when IsAutostart finds the four address and binding values.
        /// </summary>
        public void Autostart()
        {
            SydefenServerInfo esiAutostart = GetAutostartServerInfo();
            AutoStartWindowStyleSettings assoAutostart = GetAutostartWindowAndScaleSettings();

            if (IsAutostart(esiAutostart))
            {
                LoadSolutionIntoUI(esiAutostart);
            }
        }

        /// <summary>
        /// Window settings are raised before the load, so the main window is styled while the
        /// solution is still loading.
        /// </summary>
        public async Task AutostartAsync()
        {
            SydefenServerInfo esiAutostart = GetAutostartServerInfo();
            AutoStartWindowStyleSettings assoAutostart = GetAutostartWindowAndScaleSettings();
            
            if (IsAutostart(esiAutostart))
            {
                if (UpdateUI != null)
                {
                    UpdateUI(UIUpdateCommand.AUTOSTART_WINDOW_SETTINGS, assoAutostart);
                }
                await LoadSolutionIntoUIAsync(esiAutostart);
            }
        }

        /// <summary>
        /// Synchronous load: opens communication, checks the serialization version of the local
        /// solution file, loads the solution with zipping and autosave off, sets the user, queues
        /// the start page, and then registers the client and starts the project. Only
        /// FaultException of CommunicationFault is caught. Unlike the async path, it starts no
        /// auto-logoff timer and sends UPDATE_MENUS with the local file path.
        /// </summary>
        public bool LoadSolutionIntoUI(SydefenServerInfo esi)
        {
            bool bRet = ((ILayerCommunication)LayerCommunicationFacade.Singleton).Open(esi, _UIFacade);
            if (bRet)
            {
                int nSolutionSerVersion = 0;
                bRet = CheckSerializationVersion(((ILayerCommunication)LayerCommunicationFacade.Singleton).LocalSolutionFile, ref nSolutionSerVersion);
                if (bRet)
                {
                    SolutionHandlingInfo s = new SolutionHandlingInfo();
                    s.ZipSolution = false;
                    s.Autosave = false;
                    s.AutosaveInterval = 0;
                    // A fresh default resource dictionary from the component model is registered
                    // under "default" before each LoadSolution.
                    PageResourceDictionary.AddPageDict("default",
                        ComponentModelFacade.Singleton.CreateDefaultResourceDictionary());
                    bRet = ComponentModelFacade.Singleton.LoadSolution(((ILayerCommunication)LayerCommunicationFacade.Singleton).LocalSolutionFile, (ILoadSolutionUserReply)_UIFacade, s);
                    if (bRet)
                    {
                        ComponentModelFacade.Singleton.SetLoggedInUser(esi.UserPackage);
                        // LoadSolutionIntoView also sets _ActiveProject, which RegisterClient and
                        // Start use next.
                        var cpid = LoadSolutionIntoView(ComponentModelFacade.Singleton.SolutionInfo);
                        try
                        {
                            LayerCommunicationFacade.Singleton.RegisterClient(ComponentModelFacade.Singleton.SolutionInfo.ID, _ActiveProject, Environment.MachineName);
                            ComponentModelFacade.Singleton.Start(_ActiveProject);
                            bRet = true;
                        }
                        catch (FaultException<CommunicationFault> fex)
                        {
                            string sMsg = string.Format("Communication exception: {0}, {1}", fex.Detail.Operation, fex.Detail.ProblemType);
                            SimpleTrace.Warning(sMsg);
                            _UIFacade.ShowErrorMessage(sMsg);
                        }
                        _SolutionLoaded = bRet;
                    }
                }
                else
                {
                    // The message carries both versions, for example running version 5 against
                    // file version 4.
                    string sMsg = string.Format(Sydefen.Resources.UserMessages.SERIALIZATION_VERSION_MISMATCH, SerializationVersion.Singleton.ActualVersion, nSolutionSerVersion);
                    SimpleTrace.Error(sMsg);
                    _UIFacade.ShowErrorMessage(sMsg);
                }
            }
            else
            {
                SimpleTrace.Error(Sydefen.Resources.UserMessages.ERROR_COULDNT_CONNECT_TO_SERVER);
            }

            if (_SolutionLoaded)
            {
                // Raised whenever the loaded flag is set, with the local solution file as the
                // argument.
                UpdateUI(UIUpdateCommand.UPDATE_MENUS, ((ILayerCommunication)LayerCommunicationFacade.Singleton).LocalSolutionFile);
            }

            return bRet;
        }
        /// <summary>
        /// loads the solution into the UI via async/await
        /// </summary>
        /// <param name="esi"></param>
        /// <returns></returns>
        public async Task<bool> LoadSolutionIntoUIAsync(SydefenServerInfo esi)
        {
            bool bRet = ((ILayerCommunication)LayerCommunicationFacade.Singleton).Open(esi, _UIFacade);
            if (bRet)
            {
                int nSolutionSerVersion = 0;
                bRet = CheckSerializationVersion(((ILayerCommunication)LayerCommunicationFacade.Singleton).LocalSolutionFile, ref nSolutionSerVersion);
                if (bRet)
                {
                    SolutionHandlingInfo s = new SolutionHandlingInfo();
                    s.ZipSolution = false;
                    s.Autosave = false;
                    s.AutosaveInterval = 0;
                    PageResourceDictionary.AddPageDict("default",
                        ComponentModelFacade.Singleton.CreateDefaultResourceDictionary());
                    bRet = ComponentModelFacade.Singleton.LoadSolution(((ILayerCommunication)LayerCommunicationFacade.Singleton).LocalSolutionFile, (ILoadSolutionUserReply)_UIFacade, s);
                    if (bRet)
                    {
                        ComponentModelFacade.Singleton.SetLoggedInUser(esi.UserPackage);
                        // The first project's ID is used for registration;
                        // LoadSolutionIntoViewAsync then replaces _ActiveProject with the start
                        // project, which is what Start receives.
                        _ActiveProject = ComponentModelFacade.Singleton.SolutionInfo.Projects[0].ID;
                        // This call is outside the try block, so its exceptions reach the caller:
                        // OpenAsync shows them in the dialog and OnReload logs them.
                        LayerCommunicationFacade.Singleton.RegisterClient(ComponentModelFacade.Singleton.SolutionInfo.ID, _ActiveProject, Environment.MachineName);
                        ((IClientMainWindow)TheMainWindow).ShowLoadingAdorner("");
                        var cpid = await LoadSolutionIntoViewAsync(ComponentModelFacade.Singleton.SolutionInfo);
                        try
                        {
                            ComponentModelFacade.Singleton.Start(_ActiveProject);
                            bRet = true;
                        }
                        catch (FaultException<CommunicationFault> fex)
                        {
                            string sMsg = string.Format("Communication exception: {0}, {1}", fex.Detail.Operation, fex.Detail.ProblemType);
                            SimpleTrace.Warning(sMsg);
                            _UIFacade.ShowErrorMessage(sMsg);
                        }
                        _SolutionLoaded = bRet;
                    }
                }
                else
                {
                    string sMsg = string.Format(Sydefen.Resources.UserMessages.SERIALIZATION_VERSION_MISMATCH, SerializationVersion.Singleton.ActualVersion, nSolutionSerVersion);
                    SimpleTrace.Error(sMsg);
                    _UIFacade.ShowErrorMessage(sMsg);
                }
            }
            else
            {
                SimpleTrace.Error(Sydefen.Resources.UserMessages.ERROR_COULDNT_CONNECT_TO_SERVER);
            }

            // Configured on every call, including failed ones. Removing the handler before adding
            // it keeps exactly one subscription across repeated loads.
            AutoLogoffTimer.Interval = new TimeSpan(0, 0, 30); //timer check every 30 sec.
            AutoLogoffTimer.Tick -= new EventHandler(AutoLogoffTimer_Tick);
            AutoLogoffTimer.Tick += new EventHandler(AutoLogoffTimer_Tick);
            // The timeout is in minutes (it is compared with TotalMinutes in the tick handler);
            // zero or less never starts the timer.
            if (bRet && ClientConfigSettingsManager.Singleton.GetAutoLogoffTimeOut() > 0)
            {
                InitAutoLogoffTimer();
            }

            return bRet;
        }



        /// <summary>
        /// Only starts the timer; the interval and handler must already have been set by
        /// LoadSolutionIntoUIAsync.
        /// </summary>
        public void InitAutoLogoffTimer()
        {
            AutoLogoffTimer.Start();
        }

        /// <summary>
        /// Every 30 seconds, compares the time since the window's last action with the timeout.
        /// With a 10-minute timeout and a last action 10.5 minutes ago, it logs off; the logoff
        /// happens at most about 30 seconds after the limit is passed. If LogOff names a different,
        /// non-empty page, it switches to it without login. Exceptions are only debug-logged, so
        /// the timer keeps running.
        /// </summary>
        void AutoLogoffTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                DateTime lastAction = ((IClientMainWindow)TheMainWindow).LastAction;
                if ((DateTime.Now - lastAction).TotalMinutes > ClientConfigSettingsManager.Singleton.GetAutoLogoffTimeOut())
                {
                    bool bLoggedIn = false;

                    PPCID id = ApplicationState.Singleton.SelectedPage;

                    string sLoggedInUser = UMUtils.FromDataPackage(ClientConfigSettingsManager.Singleton.GetUserName());

                    // LogOff receives the currently selected page and returns the page that should
                    // be shown afterwards.
                    PPCID idNext = ComponentModelFacade.Singleton.LogOff(ApplicationState.Singleton.SelectedPage, sLoggedInUser, ref bLoggedIn);
                    if (id != idNext && !idNext.IsEmpty())
                    {
                        SwitchPageTo(idNext, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the timer; a later InitAutoLogoffTimer restarts it with the same interval and
        /// handler.
        /// </summary>
        public void DeInitAutoLogoffTimer()
        {
            try
            {
                AutoLogoffTimer.IsEnabled = false;
                AutoLogoffTimer.Stop();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Synchronous view load. It gets the project and start page from the component model and,
        /// if cache filling is on, queues non-master top-level pages other than the start page (not
        /// flattened, no rights check) without waiting. It then queues the start page to be shown.
        /// PAGESWITCHED is raised as soon as the calls are queued.
        /// </summary>
        private PPCID LoadSolutionIntoView(SolutionInfo si)
        {

            //pass 1: load all page models
            PPCID startPageID = default(PPCID);
            // The first ref argument becomes _ActiveProject, and cpid receives the page to show
            // first; an empty cpid means no start page is shown.
            PPCID cpid = new PPCID(0, 0, 0);
            ComponentModelFacade.Singleton.GetStartProjectAndPageIDForClient(ref startPageID, ref cpid);

            if (cpid.IsEmpty())
                SimpleTrace.Warning("PageID from GetStartProjectAndPageIDForClient is empty.");

            _ActiveProject = startPageID;

            //Firsttime Page Cache Handling: Preload some pages, that are defined in the config file of the client
            //======
            if (ClientConfigSettingsManager.Singleton.GetFillCacheOnStartSetting())
            {
                var list = si.GetProject(_ActiveProject).Pages
                    .Where(x => x.ID != cpid && !x.IsMasterPage)
                    .Select(x => x).ToList();

                // Fills one less than the cache size, since the start page takes a slot: a cache
                // size of 5 queues at most 4 pages, fewer if the list is shorter.
                for (int i = 0; i < ClientConfigSettingsManager.Singleton.GetPageCacheSize() - 1; i++)
                {
                    if (i>=list.Count)
                    {
                        break;
                    }

                    // show=false loads the page and hands it to the pages controller without
                    // making it the selected page.
                    TheMainWindow.Dispatcher.BeginInvoke((Action<PPCID, bool,bool>)((id, b1,b2) => ClientLoadAndShowPage(id, b1,b2)), list[i].ID,false,true);
                }
            }
            //======


            //pass 2: set visual tree for pages, load all other resources if necessary
            if (!cpid.IsEmpty())
            {

                // Queued after the cache pages, so the dispatcher shows the start page last.
                TheMainWindow.Dispatcher.BeginInvoke((Action<PPCID,bool,bool>)((id, b1, b2) => ClientLoadAndShowPage(id, b1, b2)), cpid,true,!DisposeGrafikOnPageSwitch);
            }

            UpdateUI(UIUpdateCommand.PAGESWITCHED, null);

            return cpid;
        }

        /// <summary>
        /// loads all pages in the solution info object asynchronously (i.e. so that application remains responsive)
        /// </summary>
        /// <param name="si"></param>
        /// <returns></returns>
        public async Task<PPCID> LoadSolutionIntoViewAsync(SolutionInfo si)
        {

            //pass 1: load all page models
            PPCID startPageID = default(PPCID);
            PPCID cpid = new PPCID(0, 0, 0);
            ComponentModelFacade.Singleton.GetStartProjectAndPageIDForClient(ref startPageID, ref cpid);

            if (cpid.IsEmpty())
                SimpleTrace.Warning("PageID from GetStartProjectAndPageIDForClient is empty.");
            else
                LayerCommunicationFacade.Singleton.SetHistoryStartPage(cpid);

            _ActiveProject = startPageID;

            //Firsttime Page Cache Handling: Preload some pages, that are defined in the config file of the client
            //======
            if (ClientConfigSettingsManager.Singleton.GetFillCacheOnStartSetting())
            {
                PageInfoList flatList = new PageInfoList();
                FlattenPageList(si.GetProject(_ActiveProject).Pages,flatList);

                var list = flatList
                    .Where(x => x.ID != cpid && !x.IsMasterPage && ComponentModelFacade.Singleton.HasUserPageRights(x.ID,false))
                    .Select(x => x).ToList();

                // A cache size of 3 with 7 eligible pages loads 3 pages, showing progress 1 of 3
                // up to 3 of 3; a cache size of 0 loads none.
                var sizeToFill = Math.Min(ClientConfigSettingsManager.Singleton.GetPageCacheSize(), list.Count());

                for (int i = 0; i < sizeToFill; i++)
                {
                    // Awaiting the dispatcher operation makes each page finish loading before the
                    // next one starts.
                    await TheMainWindow.Dispatcher.BeginInvoke((Action<PPCID, bool, bool>)((id, b1, b2) => ClientLoadAndShowPage(id, b1, b2)), list[i].ID, false, true);
                    ((IClientMainWindow)TheMainWindow).LoadingText = string.Format(Sydefen.Resources.UserMessages.LOADING_ADORNER_FILLCACHE,i + 1, sizeToFill);
                    // Processes pending window messages so the updated loading text can be drawn
                    // between page loads.
                    System.Windows.Forms.Application.DoEvents();
                }
                list = null;
            }
            //======

            //pass 2: set visual tree for pages, load all other resources if necessary
            if (!cpid.IsEmpty())
            {
                await TheMainWindow.Dispatcher.BeginInvoke((Action<PPCID, bool, bool>)((id, b1, b2) => ClientLoadAndShowPage(id,b1, !DisposeGrafikOnPageSwitch)), cpid, true, !DisposeGrafikOnPageSwitch);
            }

            ((IClientMainWindow)TheMainWindow).HideLoadingAdorner();
            // Processes pending window messages after the adorner is hidden and before the menus
            // are updated.
            System.Windows.Forms.Application.DoEvents();
            UpdateUI(UIUpdateCommand.UPDATE_MENUS, si.Name);

            return cpid;
        }

        /// <summary>
        /// Depth-first: a page with subpages is replaced by its leaves, in order. For A (with
        /// subpages A1 and A2) followed by B, the result is A1, A2, B.
        /// </summary>
        private void FlattenPageList(PageInfoList pInfoList, PageInfoList flatList)
        {
            foreach (PageInfo pi in pInfoList)
            {
                if (pi.SubPages.Count>0)
                {
                    FlattenPageList(pi.SubPages, flatList);
                }
                else
                {
                    flatList.Add(pi);
                }
            }
        }


        /// <summary>
        /// Ignores an empty ID, and throws ArgumentException if no view model exists for the page.
        /// If the page has a master page, the master is recorded in ApplicationState, loaded,
        /// patched when graphics are disposed, and shown first; otherwise MasterPageID is reset to
        /// PPCID.Create(). The selected page changes only when bShow is true, so cache preloads
        /// leave the selection alone.
        /// </summary>
        void ClientLoadAndShowPage(PPCID PageID, bool bShow = true, bool bFromIntoUI= false)
        {
            if (PageID.IsEmpty())
                return;

            var idCurrent = ApplicationState.Singleton.SelectedPage;
            // When graphics are not disposed on page switch, the third argument is true.
            var pageVM = ComponentModelFacade.Singleton.LoadPageViewModel(PageID, (ILoadSolutionUserReply)_UIFacade, !DisposeGrafikOnPageSwitch);
            if (pageVM == null)
            {
                throw new ArgumentException("Page with ID not found: " + PageID.ToString());
            }

            //Master Page Handling
            if (!pageVM.MasterPageID.IsEmpty())
            {
                ApplicationState.Singleton.MasterPageID = pageVM.MasterPageID.GetPageID();
                ComponentModelFacade.Singleton.LoadPage(pageVM.MasterPageID.GetPageID(), (ILoadSolutionUserReply)_UIFacade, !DisposeGrafikOnPageSwitch);
                if (DisposeGrafikOnPageSwitch)
                {
                    ComponentModelFacade.Singleton.PatchPageViewModelGrafics(pageVM.MasterPageID.GetPageID());
                }
                _PagesManager.ClientShowPage(pageVM.MasterPageID.GetPageID(),true,bShow);
            }
            else
            {
                ApplicationState.Singleton.MasterPageID = PPCID.Create();
            }

            _PagesManager.ClientShowPage(PageID, false, bShow);

            if (bShow)
            {
                ApplicationState.Singleton.SelectedPage = PageID;
            }
        }

        /// <summary>
        /// Closes communication, stops and unloads the solution, resets the title and disables the
        /// timer. The finally block clears the loaded flag even if a step throws, and the exception
        /// still reaches the caller.
        /// </summary>
        public void Close() //closing client connect to the current server
        {
            try
            {
                ((ILayerCommunication)LayerCommunicationFacade.Singleton).Close();
                ComponentModelFacade.Singleton.Stop();
                ComponentModelFacade.Singleton.UnloadSolution(false);
                UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, "EisBär SCADA 3.0");
                AutoLogoffTimer.IsEnabled = false;
            }
            finally
            {
                _SolutionLoaded = false;
            }
        }

        public void UnloadSolutionFromUI()
        {
        }

        private void DisposePageResources(PPCID idPage)
        {
        }

        /// <summary>
        /// When true, master pages get PatchPageViewModelGrafics after loading, and page and master
        /// loads receive false as their last argument; the default is false.
        /// </summary>
        public bool DisposeGrafikOnPageSwitch { get; set; }

        /// <summary>
        /// If a triggering component ID is given and RespectVisibleRight is set, returns false when
        /// that component's visible authorization fails; components that are not
        /// SydefenVisibleComponentViewModel are not checked. Otherwise, it switches only when the
        /// page differs from the selected one, wrapping the load in the prepare and after-switch
        /// hooks. It returns true, including when the page is already selected.
        /// </summary>
        public bool SwitchPageTo(PPCID PageID, bool WithLogin = true, PPCID ID = new PPCID(), bool RespectVisibleRight = false)
        {
            bool bRet = false;

            if (ID != default(PPCID))
            {
                var vmID = ComponentModelFacade.Singleton.GetViewModel(ID) as SydefenVisibleComponentViewModel;
                if (vmID != null)
                {
                    if (RespectVisibleRight && !vmID.VisibleAuthorization(vmID.Rights))
                       return bRet; 
                }
            }

            if (ApplicationState.Singleton.SelectedPage != PageID)
            {
                // Runs against the page that is still selected, before ClientLoadAndShowPage
                // changes the selection.
                PageViewCreator.PrepareCtrlPageSwitch(ApplicationState.Singleton.SelectedPage);
                ClientLoadAndShowPage(PageID, true);
                _PagesManager.AfterPageSwitchCtrl();
                PageViewCreator.AfterPageSwitchCtrl(PageID);
            }

            bRet = true;

            return bRet;
        }

        /// <summary>
        /// Does nothing without handlers. A server shutdown takes precedence over the license
        /// state; otherwise a valid license sets the normal title and a missing one sets the
        /// demo-mode title.
        /// </summary>
        public void OnLicenseInfo(bool bLicense, bool bServerShutsDown)
        {
            if (UpdateUI!=null)
            {
                if (bServerShutsDown)
                {
                    UpdateUI(UIUpdateCommand.SET_DEMO_MODE_MESSAGE, UserMessages.MSG_SERVER_SHUTS_DOWN);
                }
                else
                {
                    if (bLicense)
                    {
                        UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, "EisBär SCADA 3.0");
                    }
                    else
                    {
                        UpdateUI(UIUpdateCommand.SET_MAINWINDOW_TITLE, UserMessages.MSG_PROGRAM_IS_IN_DEMO_MODE);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Must be called before any load, because the adorner, the dispatcher and LastAction all
        /// go through this window; it must implement IClientMainWindow for those casts to succeed.
        /// </summary>
        public void SetMainWindow(Window wnd)
        {
            TheMainWindow = wnd;
        }
    }
}
