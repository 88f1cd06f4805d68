using System;
using System.Collections.Generic;
using Sydefen.Definitions;
using System.Windows.Media;
using System.IO.Ports;
using System.Windows;
using DevExpress.LookAndFeel;
using System.Drawing;
using System.Drawing.Text;
using Sydefen.Definitions.TableProperties;
using Sydefen.Definitions.TableScada;
using System.Windows.Ink;
using System.Security.Policy;

namespace Sydefen.Utils.Settings
{
#if REPEATED_DEFINITIONS
    // A repeat of Settings/ScrollbarsVisibleChangedDel.cs in the form no caller uses (they pass the flag).
    public delegate void ScrollbarsVisibleChangedDel();
#endif

    /// <summary>
    /// Client-side settings; every value is read and written through getter and setter pairs.
    /// </summary>
    public interface IClientSettingsManager : ISettingsManager
    {
        event ScrollbarsVisibleChangedDel ScrollbarsVisibleChangedEvent;

        string[] CommandLineArgs { get; set; }

        /// <summary>
        /// Solution file the client opens on start.
        /// </summary>
        string GetAutostartSolutionFile();
        bool GetAutostartKinect();
        bool GetAutostartStreamingServer();

        int GetStreamingFrameRate();

        void SetServerDiscoveryDefaultIp(string sDefaultIp);
        string GetServerDiscoveryDefaultIp();
        void SetServerDiscoveryDownloadPort(string sDownloadPort);
        string GetServerDiscoveryDownloadPort();
        /// <summary>
        /// The parameter is named sDownloadPort but it sets the communication port.
        /// </summary>
        void SetServerDiscoveryCommunicationPort(string sDownloadPort);
        string GetServerDiscoveryCommunicationPort();
        void SetServerList(List<WindowDiscoveryData> serverList);
        List<WindowDiscoveryData> GetServerList();

        int GetSipVideoStreamDelay();
        void SetPingPort(string PingPort);
        string GetPingPort();

        #region Page View
        /// <summary>
        /// Page view options control caching, graphic disposal and navigation behaviour.
        /// </summary>
        bool GetDisposeGraphicSetting();
        void SetDisposeGraphicSetting(bool bDisposeGraphic);

        void SetZoomInEnabled(bool bEnabled);
        bool GetZoomInEnabled();
        void SetPanEnabled(bool bEnabled);
        bool GetPanEnabled();

        bool GetScaleToFitEnabled();
        void SetScrollBarsEnabled(bool bEnabled);
        bool GetScrollBarsEnabled();

        bool GetPageCaching();
        /// <summary>
        /// Used only when GetPageCaching returns true.
        /// </summary>
        int GetPageCacheSize();
        bool GetGraphicOptimizationSetting();

        void SetGraphicOptimizationSetting(bool bOptimze);
        bool GetFillCacheOnStartSetting();
        void SetFillCacheOnStartSetting(bool bFillCacheOnStart);

        #endregion

        /// <summary>
        /// Uses the AutoLogoffTimeOut-Property.
        /// </summary>
        /// <param name="minutes">0-x (0 means nologoff)</param>
        int GetAutoLogoffTimeOut();
        /// <summary>
        /// Timeout in minutes; 0 turns automatic logoff off.
        /// </summary>
        void SetAutoLogoffTimeOut(int minutes);

        string GetUserName();

        bool GetUserActionLoggingEnabled();

        bool GetCustomvarPageSwitchRefresh();
        void SetCustomvarPageSwitchRefresh(bool bParam);

        // Touch RGB
        bool GetTouchRgbEnabled();
        void SetTouchRgbEnabled(bool Enabled);
        String GetTouchRgbComPort();
        /// <summary>
        /// This overload takes the parameter named ComPort but is named as the baud setter; the int
        /// overload sets the baud rate.
        /// </summary>
        void SetTouchRgbBaud(string ComPort);
        int GetTouchRgbBaud();
        void SetTouchRgbBaud(int baud);

        // Gadget Modus
        bool GetGadgetMode();
        /// <summary>
        /// Window size used when gadget mode is on.
        /// </summary>
        int GetGadgetWindowHeight();
        int GetGadgetWindowWidth();

        void SetGadgetMode(bool bMode);
        void SetGadgetWindowHeight(int height);
        void SetGadgetWindowWidth(int width);

        VerticalAlignment GetGadgetImageVerticalAlign();
        HorizontalAlignment GetGadgetImageHorizontalAlign();

        //Tray
        bool GetTrayMode(); 
        void SetTrayMode(bool TrayMode);

        /// <summary>
        /// Number of pages kept for back navigation.
        /// </summary>
        int GetPageHistorySize();
        void SetPageHistorySize(int size);

        bool GetTakeClientSnapshotMode();
        /// <summary>
        /// Used only when GetTakeClientSnapshotMode returns true.
        /// </summary>
        int GetTakeClientSnapshotIntervall();
        void SetHttpSecure(bool IsSecure);
        bool GetHttpSecure();

        /// <summary>
        /// Gets the value for increasing the thread pools worker threads.
        /// </summary>
        short GetThreadPoolWorkerMinValue();
        /// <summary>
        /// Gets the value for increasing the thread pools free ui threads.
        /// </summary>
        short GetThreadPoolUiMinValue();

        /// <summary>
        /// The adress of the service where clients downloading the pages. 
        /// </summary>
        /// <returns></returns>
        string GetDownloadServiceAddress();
    }

    /// <summary>
    /// Editor-side settings, including UI type, skin, grid, autosave and server lists.
    /// </summary>
    public interface IEditorSettingsManager : ISettingsManager
    {
        /// <summary>
        /// set based on <see cref="Sydefen.Definitions.SydefenApplicationMainUIType"/>.
        /// </summary>
        /// <returns></returns>
        SydefenApplicationMainUIType GetEditorUIType();

        /// <summary>
        /// This is the setter for the ui desgin.
        /// </summary>
        /// <param name="uitype"></param>
        void SetEditorUIType(SydefenApplicationMainUIType uitype);

        // These two properties only used in winforms version
        LookAndFeelStyle GetLookAndFeel();
        void SetLookAndFeel(LookAndFeelStyle lfs);

        /// <summary>
        /// DevExpress skin name; GetRelevantWpfSkinName returns the matching WPF skin.
        /// </summary>
        string GetSkinName();

        void SetSkinName(string sSkinName);

        // gets the WPF skin that matches to the DevEx skin: read from AppSettings.xml at startup
        // is set to AppExpUI.xaml anytime the DevEx skin is switched. If not present a default one is used
        string GetRelevantWpfSkinName();

        /// <summary>
        /// The log level is Verbose (the Modbus device component then writes its verbose lines).
        /// </summary>
        bool IsVerboseActive();

        bool GetUndoRedoActive();
        void SetUndoRedoActive(bool bActivate);

        /// <summary>
        /// Grid appearance is used when GetUseGrid is true.
        /// </summary>
        double GetGridOpacity();
        void SetGridOpacity(double dOpacity);

        System.Drawing.Color GetGridColor();
        void SetGridColor(System.Drawing.Color cGridColor);

        bool GetUseGrid();
        void SetUseGrid(bool bUseGrid);

        bool GetSnapToGrid();
        void SetSnapToGrid(bool bSnapToGrid);
        /// <summary>
        /// Grid spacing in the X direction.
        /// </summary>
        int GetGridX();
        void SetGridX(int width);

        /// <summary>
        /// When true, all pages are loaded and GetInitDelayForMassDpDrivers is not used.
        /// </summary>
        bool LoadAllPages();

        /// <summary>
        /// This delay is used for Volume-, Balance Billpage and the JackpotPage.
        /// If "LoadAllPages" is true, this delay is not in use.
        /// </summary>
        /// <returns></returns>
        int GetInitDelayForMassDpDrivers();

        void SetLoadAllPages(bool bValue);

        string GetDefaultWpfSkinForNewProject();
        void SetDefaultWpfSkinForNewProject(string ThemeName);

        // data window property editor
        bool GetPropSettingsGroupExpanded();
        void SetPropSettingsGroupExpanded(bool IsExpanded);
        bool GetPropAlignmentGroupExpanded();
        void SetPropAlignmentGroupExpanded(bool IsExpanded);
        bool GetPropLookGroupExpanded();
        void SetPropLookGroupExpanded(bool IsExpanded);
        bool GetPropComponentGroupExpanded();
        void SetPropComponentGroupExpanded(bool IsExpanded);
        bool GetPropPageGroupExpanded();
        void SetPropPageGroupExpanded(bool IsExpanded);
        bool GetPropRightsGroupExpanded();
        void SetPropRightsGroupExpanded(bool IsExpanded);

        bool GetOldStyleConnections();
        void SetOldStyleConnections(bool bEnable);

        /// <summary>
        /// Autosave options; the interval applies only when GetAutosave is true.
        /// </summary>
        bool GetCreateBackupFiles();

        bool GetAutosave();

        int GetAutosaveInterval();

        bool GetSilentAutosave();

        List<WindowDiscoveryData> GetDownLoadServerList();

        List<WindowDiscoveryData> GetUpLoadServerList();

        /// <summary>
        /// From the settings dialog
        /// </summary>
        /// <param name="serverList"></param>
        void SetDownloadServerList(List<WindowDiscoveryData> serverList);

        /// <summary>
        /// From the settings dialog
        /// </summary>
        /// <param name="serverList"></param>
        void SetUploadServerList(List<WindowDiscoveryData> serverList);

        bool GetAutoSaveBeforeRun();
        bool GetAutoSaveBeforeSimulationOn();
        void SetAutoSaveBeforeRun(bool bSave);
        void SetAutoSaveBeforeSimulationOn(bool bSave);

        bool GetSolutionFileUploadSetting();
        void SetSolutionFileUploadSetting(bool bUpload);

        bool GetBrushEditorCenterFlag();
        void SetBrushEditorCenterFlag(bool bCenter);
        string GetMakroPath();
        void SetMakroPath(string path);

        string GetDefaultProjectPath();
        void SetDefaultProjectPath(string path);
        string GetScadaCompPath();
        void SetScadaCompPath(string path);


        /// <summary>
        /// Defaults for newly created text elements.
        /// </summary>
        System.Windows.Media.FontFamily GetFontFamily();
        double GetFontSize();
        System.Windows.FontWeight GetFontWeight();
        System.Windows.FontStyle GetFontItalic();
        System.Windows.TextDecorationCollection GetFontUnderline();
        System.Windows.TextAlignment GetFontAlignment();
        System.Windows.Media.SolidColorBrush GetFontColor();

        string GetDefaultImagePath();
        void SetDefaultImagePath(string path);

        /// <summary>
        /// True uses own optimization False uses WPF optimzation CacheMode
        /// </summary>
        /// <param name="bMode"></param>
        bool GetGraphicOptimization();
        void SetGraphicOptimization(bool bMode);

        string GetServerAccountUser();
        void SetServerAccountUser(string user);
        /// <summary>
        /// The account password is kept as a plain string in the settings.
        /// </summary>
        string GetServerAccountPwd();
        void SetServerAccountPwd(string pwd);

        void SetProjectDefaultLanguage(string cultureString);
        string GetProjectDefaultLanguage();

        int GetEditorPopupContainerRightMargin();
        int GetEditorPopupContainerBottomMargin();
        void SetEditorPopupContainerRightMargin(int margin);
        /// <summary>
        /// Sets the bottom margin, pairing with GetEditorPopupContainerBottomMargin.
        /// </summary>
        void SetEditorPopupContainerButtomMargin(int margin);

    }
}
