/*
 * Holds the client's configuration. It seeds keys with defaults, overlays values read from an XML
 * config file and lets command-line start arguments override selected settings, then serves them
 * through typed getters and setters. Initialize parses the arguments into private fields: gadget
 * and tray sizes, alignments, and a ClientStartupArguments object that is kept only when it
 * carries credentials. UpdateConfigValuesFromFile reads each key in its own try block, so a
 * missing or malformed value is logged and skipped without stopping the rest. The gadget and tray
 * getters consult the command-line fields first and fall back to stored values, with fixed
 * fallbacks when a lookup or cast fails.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.WCF;
using Sydefen.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Sydefen.Utils.UserManagement;
using Sydefen.DataPackets;
using Sydefen.Utils.Settings;
using System.Windows;
using System.Xml;

namespace Sydefen.Utils.Settings
{
    /// <summary>
    /// Client settings reached through Singleton as IClientSettingsManager. All values live in the
    /// inherited _SettingsManager store under slash-separated keys such as "Gadget/Width". This
    /// class decides the defaults, how each key is parsed from the file, and which start arguments
    /// win over stored values. The typed getters unbox with direct casts, so a key's stored type
    /// must match the getter that reads it.
    /// </summary>
    public class ClientConfigSettingsManager : SettingsManager, IClientSettingsManager
    {
        #region PUBLIC

        /// <summary>
        /// Backing field for Singleton; stays null until Singleton is first read.
        /// </summary>
        private static IClientSettingsManager _GSM;
        /// <summary>
        /// Creates the instance on first access and returns the same one afterward. The getter does
        /// not call Initialize, so nothing is loaded until a caller assigns CommandLineArgs, if
        /// any, and calls Initialize on the instance.
        /// </summary>
        public static IClientSettingsManager Singleton
        {
            get
            {
                if (_GSM == null)
                {
                    _GSM = new ClientConfigSettingsManager();
                }
                return _GSM;
            }
        }

        /// <summary>
        /// An Array filled with the Parameters from the Commandline
        /// </summary>
        public string[] CommandLineArgs { get; set; }


        /// <summary>
        /// Parses the start arguments first, then lets the base class set up the stored values. The
        /// argument block comes first so that csa and the gadget and tray fields are ready when
        /// file values are applied, because the UpdateConfigValuesFromFile call below reads csa. An
        /// exception from parsing is logged and the base initialization still runs with whatever
        /// fields were set before the failure.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // With no arguments assigned, the gadget and tray fields keep their declared null
                // values, so the gadget and tray getters fall back to the stored values.
                if (CommandLineArgs != null)
                {
                    csa = ClientStartupArgumentsParser.Parse(CommandLineArgs);

                    // Gadget mode copies width and height into GadgetParams in the fixed order
                    // [width, height], which the window size getters read as index 0 and 1. The
                    // alignment strings are taken only here, so they are ignored unless gadget
                    // mode was requested. Example: width 800 and height 600 give GadgetParams
                    // {800, 600}.
                    if (csa.GadgetMode == true)
                    {
                        GadgetParams = new int[2];
                        GadgetParams[0] = csa.GadgetWidth;
                        GadgetParams[1] = csa.GadgetHeight;
                        GadgetHorizontal = csa.GadgetHorizontal;
                        GadgetVertical = csa.GadgetVertical;
                    }
                    else
                        GadgetParams = null;

                    // Tray mode reuses the gadget width and height arguments for its own size
                    // array. TrayMode is a nullable flag: true means the command line asked for
                    // tray mode, and null means the stored "Gadget/TrayMode" value decides in
                    // GetTrayMode. The code never sets it to false.
                    if (csa.TrayMode == true)
                    {
                        TrayMode = true;
                        TrayModeSize = new int[2];
                        TrayModeSize[0] = csa.GadgetWidth;
                        TrayModeSize[1] = csa.GadgetHeight;
                    }
                    else
                        TrayMode = null;

                    // Start arguments without credentials are dropped, so csa is non-null
                    // afterward only when credentials came with it. The gadget and tray values
                    // already copied keep their values. The server address and user package
                    // overrides in UpdateConfigValuesFromFile test csa, so they are skipped even
                    // when an IP was given.
                    if (csa.HasCredentials() == false)
                        csa = null;
                }
            }
            catch (Exception ex)
            {
                // Logged only; startup continues with whatever fields were set before the failure.
                SimpleTrace.Error(ex.ToString());
            }
            // Sampled before base.Initialize so it records whether the config file existed on
            // entry; after that call the same check could no longer tell a fresh file from an
            // older one.
            bool bNewFile = !File.Exists(ConfigFile);
            base.Initialize();
            // A new file holds the defaults just written; the start arguments apply to it as to
            // any other file.
            if (bNewFile && (csa != null))
                UpdateConfigValuesFromFile();
        }

        /// <summary>
        /// Writes the built-in value for each client key after the base defaults, so a key set in
        /// both places ends with the value given here. UpdateConfigValuesFromFile later overwrites
        /// only keys that the file supplies in a usable form, so these values stay in effect for
        /// anything missing or unparsable. The boxed type chosen here is what the typed getters
        /// must unbox until the file replaces it.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            ///////////////////////////////
            // DEFAULT CONFIG SETTINGS   //
            ///////////////////////////////

            _SettingsManager.SetConfigValue("Project/DefaultPath", PathDef.EditorProjectDataPath);
            _SettingsManager.SetConfigValue("UserInterface/Language", 1031);
            _SettingsManager.SetConfigValue("Startup/EnableAutoLogoff", true);

            // The timeout defaults to 0 while auto logoff is enabled. GetAutoLogoffTimeOut also
            // returns 0 when its lookup fails, so callers cannot tell the two apart.
            _SettingsManager.SetConfigValue("Startup/AutoLogoffTimeout", 0);
            _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", false);
            // Stored as the TraceLevel enum itself, which matches the Enum.Parse result written
            // when the file supplies a level.
            _SettingsManager.SetConfigValue("Common/Logging/LogLevel", TraceLevel.Error);
            _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", Path.Combine(PathDef.ProgramDataPath, "SydefenClientV3.log"));
            _SettingsManager.SetConfigValue("UserInterface/EnableScrollbars", false);
            // Channel type and discovery listen port are kept as strings, and the file read copies
            // them as strings without numeric checks.
            _SettingsManager.SetConfigValue("Channel/Type", "HTTP");
            _SettingsManager.SetConfigValue("Discovery/ListenPort", "9958");

            // DATA1 and DATA2 start empty; GetUserName returns DATA1 through the inherited
            // GetConfigValue.
            _SettingsManager.SetConfigValue("Startup/DATA1", "");
            _SettingsManager.SetConfigValue("Startup/DATA2", "");
            // Discovery address and ports are strings here and in their getters, which cast with
            // (string), so their setters must keep passing strings.
            _SettingsManager.SetConfigValue("Common/AutoStart/DiscoveryDefaultIp", "127.0.0.1");
            _SettingsManager.SetConfigValue("Common/AutoStart/DownloadPort", "9960");
            _SettingsManager.SetConfigValue("Common/AutoStart/CommunicationPort", "9959");

            _SettingsManager.SetConfigValue("Common/AutoStart/MasterPingPort", "8003");
            // HttpSecure is a bool. The file value is parsed with Convert.ToBoolean, which accepts
            // True or False in any case.
            _SettingsManager.SetConfigValue("Common/AutoStart/HttpSecure", true);

            _SettingsManager.SetConfigValue("Common/AutoStart/Maximized", false);
            _SettingsManager.SetConfigValue("Common/AutoStart/HiddenMenu", false);
            _SettingsManager.SetConfigValue("Common/AutoStart/FitPageSizeToWindow", true);
            _SettingsManager.SetConfigValue("Common/AutoStart/ShowScaleBar", false);
            _SettingsManager.SetConfigValue("Common/AutoStart/WindowStyleNone", false);

            // Empty until the file or a command-line server supplies an address. Until then,
            // GetDownloadServiceAddress runs its replacement on this empty string and returns it
            // empty.
            _SettingsManager.SetConfigValue("Startup/WcfServerAddress", "");
            _SettingsManager.SetConfigValue("Startup/WcfServerBinding", "No Binding");

            // Kept as a string; the file read stores any non-empty text found here without parsing
            // it.
            _SettingsManager.SetConfigValue("Common/AutoStart/PageID", "4202496");
            _SettingsManager.SetConfigValue("Common/AutoStart/StreamingFrameRate", 300);

            _SettingsManager.SetConfigValue("Startup/LocalIPAddress", "0.0.0.0");

            _SettingsManager.SetConfigValue("Common/VoIP/Active", false);
            _SettingsManager.SetConfigValue("Common/VoIP/BabyphoneActive", false);
            _SettingsManager.SetConfigValue("Common/VoIP/Mode", 0);
            // The SIP and RTP ports are boxed as ushort here, but the file read stores them with
            // Convert.ToInt32. After a successful load the same keys therefore hold int. Code that
            // unboxes them must expect whichever type the last writer used; for example, a
            // (ushort) cast on a loaded value throws InvalidCastException.
            _SettingsManager.SetConfigValue("Common/VoIP/SipLocalPort", (ushort)5060);
            _SettingsManager.SetConfigValue("Common/VoIP/RtpLocalPort", (ushort)5006);
            _SettingsManager.SetConfigValue("Common/VoIP/SipRegistrarServerPort", (ushort)5060);
            _SettingsManager.SetConfigValue("Common/VoIP/SipProxyServerPort", (ushort)5060);
            _SettingsManager.SetConfigValue("Common/VoIP/SipRegisterExpire", 300);
            _SettingsManager.SetConfigValue("Common/VoIP/NatUdpKeepAlive", 20);
            _SettingsManager.SetConfigValue("Common/VoIP/UseStunServer", false);
            _SettingsManager.SetConfigValue("Common/VoIP/StunServerPort", 10000);
            _SettingsManager.SetConfigValue("Common/AutoStart/Kinect", false);
            _SettingsManager.SetConfigValue("Common/AutoStart/StreamingServer", false);
            // An empty list as the default means GetSlaveServerList finds a list even when the
            // file has no entry. The file read replaces it only with a non-null list.
            _SettingsManager.SetConfigValue("Startup/SlaveList", new List<DiscoveryDataPacket>());

            _SettingsManager.SetConfigValue("UserInterface/ZoomIn", false);
            _SettingsManager.SetConfigValue("UserInterface/Pan", true);
            _SettingsManager.SetConfigValue("UserInterface/ScaleToFit", false);
            _SettingsManager.SetConfigValue("UserInterface/ScrollbarsEnabled", false);

            _SettingsManager.SetConfigValue("PerformanceOptimization/PageCaching", true);
            _SettingsManager.SetConfigValue("PerformanceOptimization/CacheSize", 15);
            _SettingsManager.SetConfigValue("PerformanceOptimization/DisposeGrafic", true);
            _SettingsManager.SetConfigValue("PerformanceOptimization/OptimizeGrafic", true);
            _SettingsManager.SetConfigValue("PerformanceOptimization/FillCacheOnStart", true);
            _SettingsManager.SetConfigValue("PerformanceOptimization/CustomvarPageSwitchRefresh", true);

            // Account names and passwords for the audio and camera services and the SIP phone get
            // fixed defaults here. The file read replaces each one only with a non-empty value.
            _SettingsManager.SetConfigValue("Synology/Audio/AccountName", "sydefen");
            _SettingsManager.SetConfigValue("Synology/Audio/PassWord", "sydefen");
            _SettingsManager.SetConfigValue("Synology/Cam/AccountName", "sydefen");
            _SettingsManager.SetConfigValue("Synology/Cam/PassWord", "sydefen");

            _SettingsManager.SetConfigValue("SipPhone/RegisterName", "sydefen");
            _SettingsManager.SetConfigValue("SipPhone/Passwort", "sydefen");

            // Empty server list as the default. Unlike the slave list, the file read assigns its
            // result without a null check.
            _SettingsManager.SetConfigValue("Common/Server/ServerList", new List<WindowDiscoveryData>());

            _SettingsManager.SetConfigValue("Expert/VideoStreamDelay", 1000);
            _SettingsManager.SetConfigValue("Expert/UserActionLogging", false);
            _SettingsManager.SetConfigValue("Expert/TouchRgbEnabled", false);
            _SettingsManager.SetConfigValue("Expert/TouchRgbPort", "COM3");
            _SettingsManager.SetConfigValue("Expert/TouchRgbBaud", 9600);

            // Gadget size defaults, used by GetGadgetWindowHeight and GetGadgetWindowWidth when no
            // gadget or tray size came from the command line.
            _SettingsManager.SetConfigValue("Gadget/Height", 768);
            _SettingsManager.SetConfigValue("Gadget/Width", 1366);
            _SettingsManager.SetConfigValue("Gadget/GadgetModeActive", false);
            // Only "right" and "top", compared without regard to case, change the alignment
            // getters' result. Any other text, including these defaults, yields left and bottom.
            _SettingsManager.SetConfigValue("Gadget/ImageHorizontal", "left");
            _SettingsManager.SetConfigValue("Gadget/ImageVertical", "bottom");
            _SettingsManager.SetConfigValue("Gadget/TrayMode", false);

            _SettingsManager.SetConfigValue("Common/PageManager/PageHistorySize", 15);

            _SettingsManager.SetConfigValue("Expert/TakeClientSnapshots", false);
            _SettingsManager.SetConfigValue("Expert/TakeClientSnapshotsIntervall", 60);

            // Default minimum thread counts, boxed as int. The file read replaces them with short
            // values when it finds valid Int16 text.
            _SettingsManager.SetConfigValue("Expert/ThreadPoolWorkerMinValue", 100);
            _SettingsManager.SetConfigValue("Expert/ThreadPoolIOCThreadMinValue", 100);
        }

        /// <summary>
        /// Overlays file values on the store after the base class has applied its own, then applies
        /// command-line overrides for the server addresses, bindings and user package. Nothing
        /// happens here unless the file exists and OpenXMLFile succeeds. Each key sits in its own
        /// try block, so a conversion error is logged and skips just that key, and the value set
        /// before it stays. Most blocks also skip null or empty reads, so an absent element keeps
        /// its default.
        /// </summary>
        public override void UpdateConfigValuesFromFile()
        {
            base.UpdateConfigValuesFromFile();

            ////////////////////////////////
            // Get Values from ConfigFile //
            ////////////////////////////////
            if ((File.Exists(ConfigFile) == true) && (_SettingsManager.OpenXMLFile(ConfigFile) == true))
            {
                try
                {
                    string sThreadPoolWorkerMinValue = _SettingsManager.ReadValueFromFile("Expert/ThreadPoolWorkerMinValue");
                    // Int16.TryParse rejects text outside -32768..32767, so "40000" or "abc" leave
                    // the stored value unchanged rather than throwing. The parsed value is stored
                    // as short, the type the thread pool getters unbox.
                    if (Int16.TryParse(sThreadPoolWorkerMinValue, out short phMin) == true)
                        _SettingsManager.SetConfigValue("Expert/ThreadPoolWorkerMinValue", phMin);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                try
                {
                    string sThreadPoolIoMinValue = _SettingsManager.ReadValueFromFile("Expert/ThreadPoolIOCThreadMinValue");
                    // Same rule as the worker value: only valid Int16 text replaces the stored
                    // value.
                    if (Int16.TryParse(sThreadPoolIoMinValue, out short ioMin) == true)
                        _SettingsManager.SetConfigValue("Expert/ThreadPoolIOCThreadMinValue", ioMin);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                try
                {
                    string sPageHistorySize = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/PageManager/PageHistorySize"));
                    // Both the empty check and int.TryParse must pass: "20" stores 20, while
                    // "twenty" keeps the stored size. Failures here are logged through DebugError
                    // rather than Warning.
                    if ((!string.IsNullOrEmpty(sPageHistorySize)) && (int.TryParse(sPageHistorySize, out int nPageHistorySize) == true))
                        _SettingsManager.SetConfigValue("Common/PageManager/PageHistorySize", nPageHistorySize);
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    string sScrollbarsEnabled = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/ScrollbarsEnabled"));
                    // The value is read twice, once for the empty check and once for the
                    // conversion. XmlConvert.ToBoolean accepts only lowercase true or false, or 1
                    // or 0, so ToLower lets "True" pass. Text such as "yes" throws
                    // FormatException, which is logged and leaves the previous setting.
                    if (!string.IsNullOrEmpty(sScrollbarsEnabled))
                        _SettingsManager.SetConfigValue("UserInterface/ScrollbarsEnabled", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("UserInterface/ScrollbarsEnabled").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sZoomInEnabled = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/ZoomIn"));
                    // Same lowercase-then-XmlConvert pattern as the scrollbar flag; "1" and "0"
                    // are also accepted and stored as true and false.
                    if (!string.IsNullOrEmpty(sZoomInEnabled))
                        _SettingsManager.SetConfigValue("UserInterface/ZoomIn", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("UserInterface/ZoomIn").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sPanEnabled = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/Pan"));
                    if (!string.IsNullOrEmpty(sPanEnabled))
                        _SettingsManager.SetConfigValue("UserInterface/Pan", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("UserInterface/Pan").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sScaleToFit = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/ScaleToFit"));
                    if (!string.IsNullOrEmpty(sScaleToFit))
                        _SettingsManager.SetConfigValue("UserInterface/ScaleToFit", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("UserInterface/ScaleToFit").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSynologyAudioAccountName = Convert.ToString(_SettingsManager.ReadValueFromFile("Synology/Audio/AccountName"));
                    // Text values like this one are copied verbatim once non-empty, with no
                    // trimming or validation, so whitespace-only text still replaces the default.
                    if (!string.IsNullOrEmpty(sSynologyAudioAccountName))
                        _SettingsManager.SetConfigValue("Synology/Audio/AccountName", _SettingsManager.ReadValueFromFile("Synology/Audio/AccountName"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSynologyAudioPassWord = Convert.ToString(_SettingsManager.ReadValueFromFile("Synology/Audio/PassWord"));
                    if (!string.IsNullOrEmpty(sSynologyAudioPassWord))
                        _SettingsManager.SetConfigValue("Synology/Audio/PassWord", _SettingsManager.ReadValueFromFile("Synology/Audio/PassWord"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSynologyCamAccountName = Convert.ToString(_SettingsManager.ReadValueFromFile("Synology/Cam/AccountName"));
                    if (!string.IsNullOrEmpty(sSynologyCamAccountName))
                        _SettingsManager.SetConfigValue("Synology/Cam/AccountName", _SettingsManager.ReadValueFromFile("Synology/Cam/AccountName"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSynologyCamPassWord = Convert.ToString(_SettingsManager.ReadValueFromFile("Synology/Cam/PassWord"));
                    if (!string.IsNullOrEmpty(sSynologyCamPassWord))
                        _SettingsManager.SetConfigValue("Synology/Cam/PassWord", _SettingsManager.ReadValueFromFile("Synology/Cam/PassWord"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSipPhoneRegisterName = Convert.ToString(_SettingsManager.ReadValueFromFile("SipPhone/RegisterName"));
                    // The SIP phone name and password follow the same copy-if-non-empty rule as
                    // the account entries above.
                    if (!string.IsNullOrEmpty(sSipPhoneRegisterName))
                        _SettingsManager.SetConfigValue("SipPhone/RegisterName", _SettingsManager.ReadValueFromFile("SipPhone/RegisterName"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sSipPhonePasswort = Convert.ToString(_SettingsManager.ReadValueFromFile("SipPhone/Passwort"));
                    if (!string.IsNullOrEmpty(sSipPhonePasswort))
                        _SettingsManager.SetConfigValue("SipPhone/Passwort", _SettingsManager.ReadValueFromFile("SipPhone/Passwort"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                #region Performance Optimization

                try
                {
                    string sCustomvarPageSwitchRefresh = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/CustomvarPageSwitchRefresh"));
                    if (!string.IsNullOrEmpty(sCustomvarPageSwitchRefresh))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/CustomvarPageSwitchRefresh", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/CustomvarPageSwitchRefresh").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sRenderModeSoftwareOnly = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/RenderModeSoftwareOnly"));
                    // This key has no default in SetDefaultValues, so it is in the store only if
                    // the file supplies a valid boolean; GetRenderProcessMode depends on that.
                    if (!string.IsNullOrEmpty(sRenderModeSoftwareOnly))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/RenderModeSoftwareOnly", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/RenderModeSoftwareOnly").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sPageCaching = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/PageCaching"));
                    if (!string.IsNullOrEmpty(sPageCaching))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/PageCaching", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/PageCaching").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sCacheSize = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/CacheSize"));
                    // XmlConvert.ToInt32 parses plain integer text: "20" stores 20, while "20.5"
                    // or "abc" throws and the previous size stays.
                    if (!string.IsNullOrEmpty(sCacheSize))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/CacheSize", XmlConvert.ToInt32(_SettingsManager.ReadValueFromFile("PerformanceOptimization/CacheSize")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sDisposeGrafic = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/DisposeGrafic"));
                    if (!string.IsNullOrEmpty(sDisposeGrafic))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/DisposeGrafic", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/DisposeGrafic").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sOptimizeGrafic = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/OptimizeGrafic"));
                    if (!string.IsNullOrEmpty(sOptimizeGrafic))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/OptimizeGrafic", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/OptimizeGrafic").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sFillCacheOnStart = Convert.ToString(_SettingsManager.ReadValueFromFile("PerformanceOptimization/FillCacheOnStart"));
                    if (!string.IsNullOrEmpty(sFillCacheOnStart))
                        _SettingsManager.SetConfigValue("PerformanceOptimization/FillCacheOnStart", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("PerformanceOptimization/FillCacheOnStart").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                #endregion

                try
                {
                    List<DiscoveryDataPacket> tmp;
                    // Requests the list as an object of the given type. The as cast turns a null
                    // or differently typed result into null, which leaves the default empty list
                    // in place.
                    tmp = _SettingsManager.ReadObjectValueFromFile("Startup/SlaveList", typeof(List<DiscoveryDataPacket>)) as List<DiscoveryDataPacket>;
                    if (tmp != null)
                    {
                        _SettingsManager.SetConfigValue("Startup/SlaveList", tmp);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                ////////////////////////////////
                // Autostart-Parameter        //
                // Für den Autostart          //
                ////////////////////////////////

                try
                {
                    // Autostart window options. Maximized and HiddenMenu use the XmlConvert
                    // pattern. The next three convert with Convert.ToBoolean, which takes "True"
                    // or "False" in any case but rejects "1".
                    string sMaximized = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/Maximized"));
                    if (!string.IsNullOrEmpty(sMaximized))
                        _SettingsManager.SetConfigValue("Common/AutoStart/Maximized", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/AutoStart/Maximized").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sHideMenu = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/HiddenMenu"));
                    if (!string.IsNullOrEmpty(sHideMenu))
                        _SettingsManager.SetConfigValue("Common/AutoStart/HiddenMenu", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/AutoStart/HiddenMenu").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sWindowStyleNone = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/WindowStyleNone"));
                    // The empty check reads through ReadValueFromFile, but the converted value
                    // comes from ReadValueFromFileEx; both calls must succeed for the key to
                    // change.
                    if (!string.IsNullOrEmpty(sWindowStyleNone))
                        _SettingsManager.SetConfigValue("Common/AutoStart/WindowStyleNone", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/AutoStart/WindowStyleNone")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sFitPage = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/FitPageSizeToWindow"));
                    if (!string.IsNullOrEmpty(sFitPage))
                        _SettingsManager.SetConfigValue("Common/AutoStart/FitPageSizeToWindow", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/AutoStart/FitPageSizeToWindow")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sScaleBar = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/ShowScaleBar"));
                    if (!string.IsNullOrEmpty(sScaleBar))
                        _SettingsManager.SetConfigValue("Common/AutoStart/ShowScaleBar", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/AutoStart/ShowScaleBar")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // No empty check: the read result goes straight to Convert.ToInt32, so text
                    // such as "12" stores the int 12. A read or conversion error is logged and the
                    // stored language is left unchanged.
                    _SettingsManager.SetConfigValue("UserInterface/Language", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("UserInterface/Language")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // From here on, most reads use ReadValueFromFileEx for both the empty check
                    // and the conversion.
                    string sEnableAutoLogoff = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/EnableAutoLogoff"));
                    if (!string.IsNullOrEmpty(sEnableAutoLogoff))
                        _SettingsManager.SetConfigValue("Startup/EnableAutoLogoff", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/EnableAutoLogoff").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sAutoLogoffTimeout = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/AutoLogoffTimeout"));
                    // Converted to int through ToString and Convert.ToInt32, so "30" stores 30;
                    // empty text is skipped by the check.
                    if (!string.IsNullOrEmpty(sAutoLogoffTimeout))
                        _SettingsManager.SetConfigValue("Startup/AutoLogoffTimeout", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Startup/AutoLogoffTimeout").ToString()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sEnableLogging = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Common/Logging/EnableLogging"));
                    if (!string.IsNullOrEmpty(sEnableLogging))
                        _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/Logging/EnableLogging").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // Enum.Parse matches TraceLevel names case-sensitively, so "Warning" works but
                    // "warning" throws and is logged. Numeric text is also accepted: "2" yields
                    // TraceLevel.Warning, and an undefined number such as "9" is taken as is. The
                    // result is stored as the enum, like the default.
                    var level = _SettingsManager.ReadValueFromFileEx("Common/Logging/LogLevel");
                    if (!String.IsNullOrEmpty(level))
                    {
                        _SettingsManager.SetConfigValue("Common/Logging/LogLevel", System.Enum.Parse(typeof(TraceLevel), level));
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sLogFilePath = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Common/Logging/LogFilePathName"));
                    if (!string.IsNullOrEmpty(sLogFilePath))
                        _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", _SettingsManager.ReadValueFromFileEx("Common/Logging/LogFilePathName").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sUIScrollbar = Convert.ToString(_SettingsManager.ReadValueFromFileEx("UserInterface/EnableScrollbars"));
                    if (!string.IsNullOrEmpty(sUIScrollbar))
                        _SettingsManager.SetConfigValue("UserInterface/EnableScrollbars", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFileEx("UserInterface/EnableScrollbars").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sChannelType = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Channel/Type"));
                    if (!string.IsNullOrEmpty(sChannelType))
                        _SettingsManager.SetConfigValue("Channel/Type", _SettingsManager.ReadValueFromFileEx("Channel/Type"));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // DestinationPort has no default in SetDefaultValues; it exists in the store
                    // only when the file gives a non-empty value.
                    string sDiscoveryPort = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Discovery/DestinationPort"));
                    if (!string.IsNullOrEmpty(sDiscoveryPort))
                        _SettingsManager.SetConfigValue("Discovery/DestinationPort", _SettingsManager.ReadValueFromFileEx("Discovery/DestinationPort").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sDiscoveryListenPort = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Discovery/ListenPort"));
                    if (!string.IsNullOrEmpty(sDiscoveryListenPort))
                        _SettingsManager.SetConfigValue("Discovery/ListenPort", _SettingsManager.ReadValueFromFileEx("Discovery/ListenPort").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // DATA1 and DATA2 have no empty check, so whatever text is read replaces the
                    // stored value. A null read throws at ToString and is logged, keeping the old
                    // value.
                    _SettingsManager.SetConfigValue("Startup/DATA2", _SettingsManager.ReadValueFromFileEx("Startup/DATA2").ToString());
                } catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Startup/DATA1", _SettingsManager.ReadValueFromFileEx("Startup/DATA1").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    if ((csa != null) && (string.IsNullOrEmpty(csa.IP) == false))
                    {
                        string sDownloadSrvAddress = "net.tcp://" + csa.IP + ":" + csa.DP + "/Sydefen.DownloadService";
                        _SettingsManager.SetConfigValue("Startup/WcfServerAddress", sDownloadSrvAddress);
                    }
                    else
                    {
                        // File branch: there is no empty check, so any text read replaces the
                        // default, while a null read throws at ToString and keeps it.
                        _SettingsManager.SetConfigValue("Startup/WcfServerAddress", _SettingsManager.ReadValueFromFileEx("Startup/WcfServerAddress").ToString());
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    string sWcfServerAddress = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/WcfServerBinding"));
                    // The binding text is copied only when non-empty; otherwise the "No Binding"
                    // default stays.
                    if (!string.IsNullOrEmpty(sWcfServerAddress))
                        _SettingsManager.SetConfigValue("Startup/WcfServerBinding", _SettingsManager.ReadValueFromFileEx("Startup/WcfServerBinding").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    if ((csa != null) && (string.IsNullOrEmpty(csa.IP) == false))
                    {
                        string sDownloadSrvAddress = "net.tcp://" + csa.IP + ":" + csa.CP + "/Sydefen.Services";
                        _SettingsManager.SetConfigValue("Startup/WcfServerCommunicationAddress", sDownloadSrvAddress);
                    }
                    else
                    {
                        _SettingsManager.SetConfigValue("Startup/WcfServerCommunicationAddress", _SettingsManager.ReadValueFromFileEx("Startup/WcfServerCommunicationAddress").ToString());
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    string sWcfServerAddress = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/WcfServerCommunicationBinding"));
                    if (!string.IsNullOrEmpty(sWcfServerAddress))
                        _SettingsManager.SetConfigValue("Startup/WcfServerCommunicationBinding", _SettingsManager.ReadValueFromFileEx("Startup/WcfServerCommunicationBinding").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                // A server given on the command line is reached with the bindings the open dialog
                // writes for a server entered by hand.
                if ((csa != null) && (string.IsNullOrEmpty(csa.IP) == false))
                {
                    // These lines come after both binding reads so the forced binding replaces
                    // whatever the file held for either service.
                    _SettingsManager.SetConfigValue("Startup/WcfServerBinding", WCFDef.NET_TCP_BINDING);
                    _SettingsManager.SetConfigValue("Startup/WcfServerCommunicationBinding", WCFDef.NET_TCP_BINDING);
                }
                // With no usable start arguments, the stored package is read from the file.
                // Otherwise UMUtils.ToUserPackage builds it from the command-line user and
                // password, replacing any stored package.
                if (csa == null)
                {
                    try
                    {
                        string sUserPackage = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/UserPackage"));
                        if (!string.IsNullOrEmpty(sUserPackage))
                            _SettingsManager.SetConfigValue("Startup/UserPackage", sUserPackage);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                }
                else
                {
                    _SettingsManager.SetConfigValue("Startup/UserPackage", UMUtils.ToUserPackage(csa.User, csa.Pwd));
                }

                #region Autostart
                try
                {
                    // SolutionFile has no default; GetAutostartSolutionFile returns whatever this
                    // block stores, through a (string) cast.
                    string sSolutionFile = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/SolutionFile"));
                    if (!string.IsNullOrEmpty(sSolutionFile))
                        _SettingsManager.SetConfigValue("Common/AutoStart/SolutionFile", sSolutionFile);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sAutostartPageId = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/PageID"));
                    if (!string.IsNullOrEmpty(sAutostartPageId))
                        _SettingsManager.SetConfigValue("Common/AutoStart/PageID", sAutostartPageId);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    string sAutostartStreamingFrameRate = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/StreamingFrameRate"));
                    // Convert.ToInt32 throws on non-numeric text such as "fast"; the error is
                    // logged and the previous frame rate remains.
                    if (!string.IsNullOrEmpty(sAutostartStreamingFrameRate))
                        _SettingsManager.SetConfigValue("Common/AutoStart/StreamingFrameRate", Convert.ToInt32(sAutostartStreamingFrameRate));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sAutostartKinect = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/Kinect"));
                    // Convert.ToBoolean accepts "True" or "false" in any case; "1" throws and is
                    // logged.
                    if (!string.IsNullOrEmpty(sAutostartKinect))
                        _SettingsManager.SetConfigValue("Common/AutoStart/Kinect", Convert.ToBoolean(sAutostartKinect));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sAutostaStreamingServer = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/StreamingServer"));
                    if (!string.IsNullOrEmpty(sAutostaStreamingServer))
                        _SettingsManager.SetConfigValue("Common/AutoStart/StreamingServer", Convert.ToBoolean(sAutostaStreamingServer));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                #endregion

                #region VoIP Parameter
                try
                {
                    // The VoIP values are read without empty checks. String keys go through
                    // ToString, so a null read throws and keeps the old value. Numeric and boolean
                    // keys go through Convert, and their failures are logged the same way.
                    _SettingsManager.SetConfigValue("Startup/LocalIPAddress", _SettingsManager.ReadValueFromFile("Startup/LocalIPAddress").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/Active", Convert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/VoIP/Active")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/BabyphoneActive", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/VoIP/BabyphoneActive")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/Mode", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/Mode")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // SipLocalIpAddress and the other Sip text keys below have no defaults, so
                    // they exist in the store only after a successful read.
                    _SettingsManager.SetConfigValue("Common/VoIP/SipLocalIpAddress", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipLocalIpAddress").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // Replaces the ushort default with an int of the same value; for example,
                    // "5062" stores the int 5062.
                    _SettingsManager.SetConfigValue("Common/VoIP/SipLocalPort", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/SipLocalPort")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/RtpLocalPort", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/RtpLocalPort")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipDisplayName", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipDisplayName").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipUserId", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipUserId").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipDomainName", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipDomainName").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipAuthenticationUser", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipAuthenticationUser").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipAuthenticationPassword", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipAuthenticationPassword").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipRegistrarServerAddress", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipRegistrarServerAddress").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipRegistrarServerPort", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/SipRegistrarServerPort")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipProxyServerAddress", _SettingsManager.ReadValueFromFileEx("Common/VoIP/SipProxyServerAddress").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/SipProxyServerPort", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/SipProxyServerPort")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    // Expiry and keep-alive are plain ints like their defaults, so their stored
                    // type does not change on load.
                    _SettingsManager.SetConfigValue("Common/VoIP/SipRegisterExpire", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/SipRegisterExpire")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/NatUdpKeepAlive", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/NatUdpKeepAlive")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/UseStunServer", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/VoIP/UseStunServer")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/StunServerAddress", _SettingsManager.ReadValueFromFileEx("Common/VoIP/StunServerAddress").ToString());
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    _SettingsManager.SetConfigValue("Common/VoIP/StunServerPort", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/VoIP/StunServerPort")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                #endregion

                #region Server List

                try
                {
                    // The discovery address and ports are copied as text when non-empty, matching
                    // the string types their getters cast to.
                    string sServerDefaultIp = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/DiscoveryDefaultIp"));
                    if (!string.IsNullOrEmpty(sServerDefaultIp))
                        _SettingsManager.SetConfigValue("Common/AutoStart/DiscoveryDefaultIp", sServerDefaultIp);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sDownloadPort = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/DownloadPort"));
                    if (!string.IsNullOrEmpty(sDownloadPort))
                        _SettingsManager.SetConfigValue("Common/AutoStart/DownloadPort", sDownloadPort);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sCommunicationPort = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/AutoStart/CommunicationPort"));
                    if (!string.IsNullOrEmpty(sCommunicationPort))
                        _SettingsManager.SetConfigValue("Common/AutoStart/CommunicationPort", sCommunicationPort);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                try
                {
                    // The read result is used directly, without Convert.ToString, and stored as a
                    // string, which GetPingPort expects.
                    string sPingPort = _SettingsManager.ReadValueFromFile("Common/AutoStart/MasterPingPort");
                    if (!string.IsNullOrEmpty(sPingPort))
                    {
                        _SettingsManager.SetConfigValue("Common/AutoStart/MasterPingPort", sPingPort);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                try
                {
                    string sHttpSecure = _SettingsManager.ReadValueFromFile("Common/AutoStart/HttpSecure");
                    if (!string.IsNullOrEmpty(sHttpSecure))
                    {
                        // Convert.ToBoolean already ignores case, so "TRUE" and "true" both give
                        // true.
                        _SettingsManager.SetConfigValue("Common/AutoStart/HttpSecure", Convert.ToBoolean(sHttpSecure.ToLower()));
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                try
                {
                    // A direct cast rather than as: a result of another type throws
                    // InvalidCastException and is logged. A null result passes the cast and is
                    // stored, after which GetServerList returns null.
                    List<WindowDiscoveryData> serverList = (List<WindowDiscoveryData>)_SettingsManager.ReadObjectValueFromFile("Common/Server/ServerList", typeof(List<WindowDiscoveryData>));
                    _SettingsManager.SetConfigValue("Common/Server/ServerList", serverList);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                #endregion

                #region Expert

                try
                {
                    string sTouchRgbEnabled = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Expert/TouchRgbEnabled"));
                    if (!string.IsNullOrEmpty(sTouchRgbEnabled))
                        _SettingsManager.SetConfigValue("Expert/TouchRgbEnabled", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Expert/TouchRgbEnabled").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                {
                    try
                    {
                        // The port name is stored as read; GetTouchRgbComPort later returns it
                        // through an as cast.
                        string sTouchRgbPort = _SettingsManager.ReadValueFromFile("Expert/TouchRgbPort");
                        if (!string.IsNullOrEmpty(sTouchRgbPort))
                        {
                            _SettingsManager.SetConfigValue("Expert/TouchRgbPort", sTouchRgbPort);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                    try
                    {
                        string sTouchRgbPort = _SettingsManager.ReadValueFromFile("Expert/TouchRgbPort");
                        if (!string.IsNullOrEmpty(sTouchRgbPort))
                        {
                            _SettingsManager.SetConfigValue("Expert/TouchRgbPort", sTouchRgbPort);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                    try
                    {
                        string sTouchRgbBaud = _SettingsManager.ReadValueFromFile("Expert/TouchRgbBaud");
                        if (!string.IsNullOrEmpty(sTouchRgbBaud))
                        {
                            // XmlConvert.ToInt32 parses the baud text, so "115200" stores 115200;
                            // "fast" throws and the previous rate remains.
                            _SettingsManager.SetConfigValue("Expert/TouchRgbBaud", XmlConvert.ToInt32(sTouchRgbBaud));
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
                try
                {
                    // No empty check: the read result goes to Convert.ToInt32, so an unparsable
                    // value is logged and the previous delay stays.
                    _SettingsManager.SetConfigValue("Expert/VideoStreamDelay", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Expert/VideoStreamDelay")));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                try
                {
                    string sUserActionLogging = Convert.ToString(_SettingsManager.ReadValueFromFileEx("Expert/UserActionLogging"));
                    if (!string.IsNullOrEmpty(sUserActionLogging))
                        _SettingsManager.SetConfigValue("Expert/UserActionLogging", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Expert/UserActionLogging").ToLower()));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }

                #endregion

                #region Gadget

                try
                {
                    // Gadget values are checked only for null. For the sizes, int.TryParse
                    // decides, so empty or non-numeric text keeps the stored value without an
                    // exception. For example, "1024" stores 1024 and "" is ignored.
                    string sGadgetWidth = _SettingsManager.ReadValueFromFile("Gadget/Width");
                    if (sGadgetWidth != null)
                    {
                        int newVal = 0;
                        if (int.TryParse(sGadgetWidth, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Gadget/Width", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    string sGadgetHeight = _SettingsManager.ReadValueFromFile("Gadget/Height");
                    if (sGadgetHeight != null)
                    {
                        int newVal = 0;
                        if (int.TryParse(sGadgetHeight, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Gadget/Height", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    // Alignment text is stored whenever it is not null, so an empty string
                    // replaces the default. The alignment getters treat it as neither "right" nor
                    // "top" and return left or bottom.
                    string sGadgetHorizontal = _SettingsManager.ReadValueFromFile("Gadget/ImageHorizontal");
                    if (sGadgetHorizontal != null)
                    {
                        _SettingsManager.SetConfigValue("Gadget/ImageHorizontal", sGadgetHorizontal);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    string sGadgetVertical = _SettingsManager.ReadValueFromFile("Gadget/ImageVertical");
                    if (sGadgetVertical != null)
                    {
                        _SettingsManager.SetConfigValue("Gadget/ImageVertical", sGadgetVertical);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    string sGadgetModeActive = _SettingsManager.ReadValueFromFile("Gadget/GadgetModeActive");
                    if (sGadgetModeActive != null)
                    {
                        bool newVal = false;
                        // bool.TryParse accepts "true" or "false" in any case and rejects "1",
                        // which leaves the stored flag.
                        if (bool.TryParse(sGadgetModeActive, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Gadget/GadgetModeActive", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
                try
                {
                    string sGadgetTrayMode = _SettingsManager.ReadValueFromFile("Gadget/TrayMode");
                    if (sGadgetTrayMode != null)
                    {
                        bool newVal = false;
                        if (bool.TryParse(sGadgetTrayMode, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Gadget/TrayMode", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
                #endregion

                #region Experte 2
                try
                {
                    // The snapshot settings follow the same TryParse pattern as the gadget values;
                    // a parse failure is silent and produces no log.
                    string sTakeClientSnapshots = _SettingsManager.ReadValueFromFile("Expert/TakeClientSnapshots");
                    if (sTakeClientSnapshots != null)
                    {
                        bool newVal = false;
                        if (bool.TryParse(sTakeClientSnapshots, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Expert/TakeClientSnapshots", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                try
                {
                    string sTakeClientSnapshotsIntervall = _SettingsManager.ReadValueFromFile("Expert/TakeClientSnapshotsIntervall");
                    if (sTakeClientSnapshotsIntervall != null)
                    {
                        int newVal = 0;
                        if (int.TryParse(sTakeClientSnapshotsIntervall, out newVal))
                        {
                            _SettingsManager.SetConfigValue("Expert/TakeClientSnapshotsIntervall", newVal);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }


                #endregion
            }
        }

        /// <summary>
        /// Returns the stored minimum worker count, or 100 if the unboxing cast throws. The cast
        /// succeeds only when the value was stored as short, which happens when the file supplied
        /// valid Int16 text. The int default from SetDefaultValues makes the cast throw, so the
        /// result is then 100.
        /// </summary>
        public short GetThreadPoolWorkerMinValue()
        {
            short nRet = 100;
            try
            {
                nRet = (short)_SettingsManager.GetConfigValue("Expert/ThreadPoolWorkerMinValue");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return nRet;
        }

        /// <summary>
        /// Reads "Expert/ThreadPoolIOCThreadMinValue" with the same short cast and 100 fallback as
        /// GetThreadPoolWorkerMinValue.
        /// </summary>
        public short GetThreadPoolUiMinValue()
        {
            short nRet = 100;
            try
            {
                nRet = (short)_SettingsManager.GetConfigValue("Expert/ThreadPoolIOCThreadMinValue");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return nRet;
        }

        /// <summary>
        /// The command line comes first: TrayMode is true only when tray mode was requested at
        /// start, and then the stored flag is not consulted. Otherwise the stored bool is returned.
        /// A value that is null or not a bool makes the cast throw, which is logged, and false is
        /// returned.
        /// </summary>
        public bool GetTrayMode()
        {
            bool bRet = false;
            try
            {
                if (TrayMode != null)
                    bRet = (bool)TrayMode;
                else
                    return (bool)_SettingsManager.GetConfigValue("Gadget/TrayMode");

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Changes only the stored flag. While the command-line TrayMode field is set, GetTrayMode
        /// keeps returning true.
        /// </summary>
        public void SetTrayMode(bool TrayMode)
        {
            try
            {
                _SettingsManager.SetConfigValue("Gadget/TrayMode", TrayMode);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// GadgetParams is non-null only after gadget mode came from the command line, and it then
        /// always has two entries, so that case returns true. Otherwise the stored
        /// "Gadget/GadgetModeActive" flag decides, with false when the cast fails.
        /// </summary>
        public bool GetGadgetMode()
        {
            bool bRet = false;
            try
            {
                if ((GadgetParams != null) && (GadgetParams.Length > 0))
                    return true;

                bRet = (bool)_SettingsManager.GetConfigValue("Gadget/GadgetModeActive");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Height priority: the gadget size from the command line, then the tray size, then the
        /// stored value. 200 is returned only if the lookup or cast throws. Example: a gadget-mode
        /// start with 800 by 600 returns 600 even when "Gadget/Height" holds 768.
        /// </summary>
        public int GetGadgetWindowHeight()
        {
            int bRet = 200;
            try
            {
                if ((GadgetParams != null) && (GadgetParams.Length > 1))
                    return GadgetParams[1];

                if ((TrayModeSize != null) && (TrayModeSize.Length > 0))
                    return TrayModeSize[1];

                bRet = (int)_SettingsManager.GetConfigValue("Gadget/Height");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Same priority as the height getter, using index 0 for the width and 400 as the fallback
        /// on failure.
        /// </summary>
        public int GetGadgetWindowWidth()
        {
            int bRet = 400;
            try
            {
                if ((GadgetParams != null) && (GadgetParams.Length > 0))
                    return GadgetParams[0];

                if ((TrayModeSize != null) && (TrayModeSize.Length > 0))
                    return TrayModeSize[0];

                bRet = (int)_SettingsManager.GetConfigValue("Gadget/Width");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// After a gadget-mode start with a non-empty horizontal argument, that argument decides;
        /// otherwise the stored "Gadget/ImageHorizontal" text does. Only "right", in any case,
        /// gives Right: "Right" does, while "center" gives Left. A null stored value makes ToLower
        /// throw, which is logged, and Left is returned.
        /// </summary>
        public HorizontalAlignment GetGadgetImageHorizontalAlign()
        {
            HorizontalAlignment align = HorizontalAlignment.Left;
            try
            {
                if (GadgetParams != null)
                {
                    if (!string.IsNullOrEmpty(GadgetHorizontal))
                    {
                        if (GadgetHorizontal.ToLower().Equals("right"))
                            align = HorizontalAlignment.Right;
                    }
                    else
                    {
                        string values = (string)_SettingsManager.GetConfigValue("Gadget/ImageHorizontal");
                        if (values.ToLower().Equals("right"))
                            align = HorizontalAlignment.Right;
                    }
                }
                else
                {
                    string values = (string)_SettingsManager.GetConfigValue("Gadget/ImageHorizontal");
                    if (values.ToLower().Equals("right"))
                        align = HorizontalAlignment.Right;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return align;
        }

        /// <summary>
        /// Mirrors the horizontal getter: only "top", in any case, gives Top, and everything else,
        /// including a failed lookup, gives Bottom.
        /// </summary>
        public VerticalAlignment GetGadgetImageVerticalAlign()
        {
            VerticalAlignment align = VerticalAlignment.Bottom;
            try
            {
                if (GadgetParams != null)
                {
                    if (!string.IsNullOrEmpty(GadgetVertical))
                    {
                        if (GadgetVertical.ToLower().Equals("top"))
                            align = VerticalAlignment.Top;
                    }
                    else
                    {
                        string values = (string)_SettingsManager.GetConfigValue("Gadget/ImageVertical");
                        if (values.ToLower().Equals("top"))
                            align = VerticalAlignment.Top;
                    }
                }
                else
                {
                    string values = (string)_SettingsManager.GetConfigValue("Gadget/ImageVertical");
                    if (values.ToLower().Equals("top"))
                        align = VerticalAlignment.Top;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return align;
        }

        /// <summary>
        /// The setters from here on write only the store and leave the command-line fields alone.
        /// After a gadget-mode start, GetGadgetMode still returns true even after
        /// SetGadgetMode(false).
        /// </summary>
        public void SetGadgetMode(bool bMode)
        {
            _SettingsManager.SetConfigValue("Gadget/GadgetModeActive", bMode);
        }

        /// <summary>
        /// Likewise, a command-line gadget or tray size keeps taking precedence over the height
        /// written here.
        /// </summary>
        public void SetGadgetWindowHeight(int height)
        {
            _SettingsManager.SetConfigValue("Gadget/Height", height);
        }

        public void SetGadgetWindowWidth(int width)
        {
            _SettingsManager.SetConfigValue("Gadget/Width", width);
        }

        /// <summary>
        /// Returns false when the lookup throws or the stored value is not a bool.
        /// </summary>
        public bool GetTouchRgbEnabled()
        {
            bool bRet = false;
            try
            {
                bRet = (bool)_SettingsManager.GetConfigValue("Expert/TouchRgbEnabled");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        public void SetTouchRgbEnabled(bool Enabled)
        {
            _SettingsManager.SetConfigValue("Expert/TouchRgbEnabled", Enabled);
        }

        /// <summary>
        /// When the stored value is not a string, the as cast yields null rather than "COM3".
        /// "COM3" is returned only if GetConfigValue itself throws.
        /// </summary>
        public string GetTouchRgbComPort()
        {
            string bRet = "COM3";
            try
            {
                bRet = _SettingsManager.GetConfigValue("Expert/TouchRgbPort") as string;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        public void SetTouchRgbBaud(string ComPort) 
        {
            _SettingsManager.SetConfigValue("Expert/TouchRgbPort", ComPort);
        }

        /// <summary>
        /// Unboxes as int, which matches both the int default and the XmlConvert.ToInt32 file
        /// value; 9600 is returned on failure.
        /// </summary>
        public int GetTouchRgbBaud()
        {
            int bRet = 9600;
            try
            {
                bRet = (int)_SettingsManager.GetConfigValue("Expert/TouchRgbBaud");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bRet;
        }

        public void SetTouchRgbBaud(int baud)
        {
            _SettingsManager.SetConfigValue("Expert/TouchRgbBaud", baud);
        }

        /// <summary>
        /// This getter and the plain getters below have no try block. A value of another type, or
        /// null for a bool or int key, makes the cast throw to the caller.
        /// </summary>
        public bool GetUserActionLoggingEnabled()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/UserActionLogging");
        }

        public int GetSipVideoStreamDelay()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/VideoStreamDelay");
        }

        public bool GetTakeClientSnapshotMode()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/TakeClientSnapshots");
        }

        public int GetTakeClientSnapshotIntervall()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/TakeClientSnapshotsIntervall"); 
        }

        public bool GetCustomvarPageSwitchRefresh()
        {
            return (bool)_SettingsManager.GetConfigValue("PerformanceOptimization/CustomvarPageSwitchRefresh");
        }

        public void SetCustomvarPageSwitchRefresh(bool bParam)
        {
            try
            {
                _SettingsManager.SetConfigValue("PerformanceOptimization/CustomvarPageSwitchRefresh", bParam);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads DATA1 through the inherited GetConfigValue rather than _SettingsManager; the as
        /// cast returns null for a non-string value.
        /// </summary>
        public string GetUserName()
        {
            return GetConfigValue("Startup/DATA1") as string;
        }

        /// <summary>
        /// Stores the minutes as int, the type GetAutoLogoffTimeOut unboxes; failures are logged,
        /// not thrown.
        /// </summary>
        public void SetAutoLogoffTimeOut(int minutes)
        {
            try
            {
                _SettingsManager.SetConfigValue("Startup/AutoLogoffTimeout", minutes);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the stored timeout, or 0 when the lookup or cast fails.
        /// </summary>
        public int GetAutoLogoffTimeOut()
        {
            int nRet = 0;
            try
            {
                return (int)_SettingsManager.GetConfigValue("Startup/AutoLogoffTimeout");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return nRet;
        }

        /// <summary>
        /// Stores the flag first, then notifies subscribers with the new value, so handlers that
        /// call GetScrollBarsEnabled see the updated state. An exception from a handler is caught
        /// and logged here, and the handlers after it in the invocation list are not called.
        /// </summary>
        public void SetScrollBarsEnabled(bool bEnabled)
        {
            try
            {
                _SettingsManager.SetConfigValue("UserInterface/ScrollbarsEnabled", bEnabled);
                if (ScrollbarsVisibleChangedEvent != null)
                    ScrollbarsVisibleChangedEvent(bEnabled);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads "UserInterface/ScrollbarsEnabled", not the separate
        /// "UserInterface/EnableScrollbars" key that the file read also loads.
        /// </summary>
        public bool GetScrollBarsEnabled()
        {
            return (bool)_SettingsManager.GetConfigValue("UserInterface/ScrollbarsEnabled");
        }

        /// <summary>
        /// The zoom, pan and scale-to-fit setters write only the store and raise no event, unlike
        /// the scrollbar setter.
        /// </summary>
        public void SetZoomInEnabled(bool bEnabled)
        {
            _SettingsManager.SetConfigValue("UserInterface/ZoomIn", bEnabled);
        }

        public bool GetZoomInEnabled()
        {
            return (bool)_SettingsManager.GetConfigValue("UserInterface/ZoomIn");
        }
        
        public void SetPanEnabled(bool bEnabled)
        {
            _SettingsManager.SetConfigValue("UserInterface/Pan", bEnabled);
        }

        public bool GetPanEnabled()
        {
            return (bool)_SettingsManager.GetConfigValue("UserInterface/Pan");
        }

        public void SetScaleToFitEnabled(bool bEnabled)
        {
            _SettingsManager.SetConfigValue("UserInterface/ScaleToFit", bEnabled);
        }

        public bool GetScaleToFitEnabled()
        {
            return (bool)_SettingsManager.GetConfigValue("UserInterface/ScaleToFit");
        }

        /// <summary>
        /// The ping port is kept as a string to match the cast in GetPingPort; no numeric check is
        /// made.
        /// </summary>
        public void SetPingPort(string PingPort)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/MasterPingPort", PingPort);
        }

        public void SetHttpSecure(bool IsSecure)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/HttpSecure", IsSecure);
        }

        public bool GetHttpSecure()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/HttpSecure");
        }

        public string GetPingPort()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/MasterPingPort");
        }

        public void SetSlaveServerList(List<DiscoveryDataPacket> SlaveList)
        {
            _SettingsManager.SetConfigValue("Startup/SlaveList", SlaveList);
        }

        /// <summary>
        /// Direct cast, so a stored value of another type throws to the caller.
        /// </summary>
        public List<DiscoveryDataPacket> GetSlaveServerList()
        {
            return (List<DiscoveryDataPacket>)_SettingsManager.GetConfigValue("Startup/SlaveList");
        }

        /// <summary>
        /// Can return null if the file read stored null for the server list.
        /// </summary>
        public List<WindowDiscoveryData> GetServerList()
        {
            return (List<WindowDiscoveryData>)_SettingsManager.GetConfigValue("Common/Server/ServerList");
        }

        public void SetServerList(List<WindowDiscoveryData> serverList)
        {
            _SettingsManager.SetConfigValue("Common/Server/ServerList", serverList);
        }

        /// <summary>
        /// The discovery address and port accessors all use strings, matching the defaults and the
        /// file read.
        /// </summary>
        public string GetServerDiscoveryDefaultIp()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/DiscoveryDefaultIp");
        }

        public void SetServerDiscoveryDefaultIp(string sDefaultIp)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/DiscoveryDefaultIp", sDefaultIp);
        }

        public string GetServerDiscoveryDownloadPort()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/DownloadPort");
        }

        public void SetServerDiscoveryDownloadPort(string sDownloadPort)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/DownloadPort", sDownloadPort);
        }

        public string GetServerDiscoveryCommunicationPort()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/CommunicationPort");
        }

        public void SetServerDiscoveryCommunicationPort(string sCommunicationPort)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/CommunicationPort", sCommunicationPort);
        }

        /// <summary>
        /// No default exists for this key; a value appears only when the file supplies a non-empty
        /// path.
        /// </summary>
        public string GetAutostartSolutionFile()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/SolutionFile");
        }

        public bool GetAutostartKinect()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/Kinect");
        }

        public bool GetAutostartStreamingServer()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/StreamingServer");
        }

        public int GetStreamingFrameRate()
        {
            return (int)_SettingsManager.GetConfigValue("Common/AutoStart/StreamingFrameRate");
        }

        public bool GetPageCaching()
        {
            return true;
        }

        public int GetPageCacheSize()
        {
            return (int)_SettingsManager.GetConfigValue("PerformanceOptimization/CacheSize");
        }

        /// <summary>
        /// Depends on the file having supplied "PerformanceOptimization/RenderModeSoftwareOnly",
        /// since SetDefaultValues sets no value for it.
        /// </summary>
        public bool GetRenderProcessMode()
        {
            return (bool)_SettingsManager.GetConfigValue("PerformanceOptimization/RenderModeSoftwareOnly");
        }

        public bool GetMaximize()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/Maximized");
        }

        public bool GetHideMenu()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/HiddenMenu");
        }

        public bool GetShowScaleBar()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/ShowScaleBar");
        }

        public bool GetWindowStyleNone()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/WindowStyleNone");
        }

        public bool GetFitPageSize()
        {
            return (bool)_SettingsManager.GetConfigValue("Common/AutoStart/FitPageSizeToWindow");
        }

        public bool GetDisposeGraphicSetting()
        {
            return (bool)_SettingsManager.GetConfigValue("PerformanceOptimization/DisposeGrafic");
        }

        /// <summary>
        /// The dispose, optimize and fill-cache flags round-trip as bools, the type their getters
        /// unbox.
        /// </summary>
        public void SetDisposeGraphicSetting(bool bDisposeGraphic)
        {
            _SettingsManager.SetConfigValue("PerformanceOptimization/DisposeGrafic", bDisposeGraphic);
        }

        public bool GetGraphicOptimizationSetting()
        {
            return (bool)_SettingsManager.GetConfigValue("PerformanceOptimization/OptimizeGrafic");
        }

        public void SetGraphicOptimizationSetting(bool bGraphicOptimization)
        {
            _SettingsManager.SetConfigValue("PerformanceOptimization/OptimizeGrafic", bGraphicOptimization);
        }

        public bool GetFillCacheOnStartSetting()
        {
            return (bool)_SettingsManager.GetConfigValue("PerformanceOptimization/FillCacheOnStart");
        }

        public void SetFillCacheOnStartSetting(bool bFillCacheOnStart)
        {
            _SettingsManager.SetConfigValue("PerformanceOptimization/FillCacheOnStart", bFillCacheOnStart);
        }

        /// <summary>
        /// Unboxes as int; the default, the file read and SetPageHistorySize all store int.
        /// </summary>
        public int GetPageHistorySize()
        {
            return (int)_SettingsManager.GetConfigValue("Common/PageManager/PageHistorySize");
        }
        /// <summary>
        /// No range check; the file read likewise accepts any int.
        /// </summary>
        public void SetPageHistorySize(int size)
        {
            _SettingsManager.SetConfigValue("Common/PageManager/PageHistorySize", size);
        }

        public string GetDownloadServiceAddress()
        {
            // Swaps the services path for the download service path. A value that already names
            // the download service is returned unchanged. For example, ".../Sydefen.Services"
            // becomes ".../Sydefen.DownloadService". This throws if the stored address is not a
            // string.
            return ((_SettingsManager.GetConfigValue("Startup/WcfServerAddress") as string).Replace("Sydefen.Services", "Sydefen.DownloadService"));
        }

        public void SetDownloadServiceAddress(string address)
        {
        }

        /// <summary>
        /// These setters store the given text with no empty check, unlike the file read, which
        /// ignores empty values.
        /// </summary>
        public void SetSynologyAudioAccountName(string Address)
        {
            _SettingsManager.SetConfigValue("Synology/Audio/AccountName", Address);
        }

        public void SetSynologyAudioPassWord(string Address)
        {
            _SettingsManager.SetConfigValue("Synology/Audio/PassWord", Address);
        }

        public void SetSynologyCamAccountName(string Address)
        {
            _SettingsManager.SetConfigValue("Synology/Cam/AccountName", Address);
        }

        public void SetSynologyCamPassWord(string Address)
        {
            _SettingsManager.SetConfigValue("Synology/Cam/PassWord", Address);
        }

        /// <summary>
        /// The getters cast with (string), so a null stored value is returned as null.
        /// </summary>
        public string GetSynologyAudioAccountName()
        {
            return (string)_SettingsManager.GetConfigValue("Synology/Audio/AccountName");
        }

        public string GetSynologyAudioPassWord()
        {
            return (string)_SettingsManager.GetConfigValue("Synology/Audio/PassWord");
        }

        public string GetSynologyCamAccountName()
        {
            return (string)_SettingsManager.GetConfigValue("Synology/Cam/AccountName");
        }

        public string GetSynologyCamPassWord()
        {
            return (string)_SettingsManager.GetConfigValue("Synology/Cam/PassWord");
        }
        #endregion PUBLIC

        /// <summary>
        /// Raised only by SetScrollBarsEnabled, after the new value has been stored.
        /// </summary>
        public event ScrollbarsVisibleChangedDel ScrollbarsVisibleChangedEvent;

        #region PRIVATE
        /// <summary>
        /// Parsed start arguments. Non-null only when they carried credentials, and then they drive
        /// the server address and user package overrides.
        /// </summary>
        private ClientStartupArguments csa;
        /// <summary>
        /// Command-line gadget size as [width, height]; null unless gadget mode was requested at
        /// start.
        /// </summary>
        private int[] GadgetParams = null;
        /// <summary>
        /// Alignment texts from the command line, set only in gadget mode. A null or empty value
        /// means the stored alignment applies.
        /// </summary>
        private string GadgetHorizontal = null;
        private string GadgetVertical = null;

        /// <summary>
        /// True when tray mode came from the command line, null otherwise; never false.
        /// </summary>
        private bool? TrayMode = null;
        /// <summary>
        /// Size used in tray mode, copied from the gadget width and height arguments.
        /// </summary>
        private int[] TrayModeSize = null;
        #endregion PRIVATE
    }
}
