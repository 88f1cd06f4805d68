/*
 * Exposes a network TV as a component: it registers configuration properties and a large set of
 * shared properties, then drives the device through PanasonicTvWrapper. Inputs are remote keys,
 * source, aspect ratio, viewing mode, power and URL display; outputs are status values and one
 * boolean flag per known code. SendValuesAfterAllComponentsAreTurnedOn, or switching the driver
 * on, runs InitPanasonicTv on a task. That method builds the wrapper, resolves the device IP,
 * checks reachability and starts a polling timer and a 5-second reconnect timer. Each poll runs
 * DoStatusUpdate on the thread pool, which sends a fixed series of inquiries and fans each reply
 * out to the outputs. HbbTV channel properties store values by index; on trigger they patch an
 * HTML template into the custom web folder and ask the TV to open it. CleanUp, run on TurnOff,
 * Dispose, SimulationOff or driver off, sets StopRequested and stops both timers.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Settings.Solution;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Events;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Settings;
using System.Collections.Generic;
using Sydefen.Utils.PanasonicTv;
using Sydefen.Definitions.PanasonicTv;
using System.IO;
using Newtonsoft.Json;
using Sydefen.Utils.NetworkTools;
using System.Text;
using System.Web;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.PanasonicTv
{
    /// <summary>
    /// Shared-property handlers, System.Timers callbacks and thread-pool work items all read and
    /// write the fields below, so the same state is touched from several threads.
    /// </summary>
    public class PanasonicTvComponent : SydefenComponent
    {
        #region Datenmember
        /// <summary>
        /// Gate checked by every input handler and by the reconnect timer. It is true until
        /// AfterLoad copies the persisted DriverOnOff value into it. TurnOn and TriggerDriverOnOff
        /// refresh it from the same property, and the Sp_DriverOnOff handler changes it at runtime
        /// without persisting.
        /// </summary>
        private bool DriverActivated = true;
        private bool? _lastResult = null;
        /// <summary>
        /// Set by CleanUp and cleared at the start of InitPanasonicTv. The reconnect timer handler
        /// only restarts its timer after a reconnect attempt while this is still false.
        /// </summary>
        private bool StopRequested = false;
        /// <summary>
        /// Created anew by every InitPanasonicTv call. Until the first init it is null, and every
        /// device handler returns early while it is null.
        /// </summary>
        private PanasonicTvWrapper _panasonic = null;
        /// <summary>
        /// Polling timer. Its interval is UpdateInterval seconds, and it is null when not running
        /// or when the interval is zero or negative.
        /// </summary>
        private Timer _explicitStateRequestTimer = null;
        /// <summary>
        /// Reconnect timer, firing every 5 seconds while it exists. It only acts when _connected is
        /// false.
        /// </summary>
        private Timer _connectionCheckTimer = null;
        /// <summary>
        /// Consulted only by PrintMessageToDebugSp for messages marked verboseOnly. The default of
        /// false suppresses those messages.
        /// </summary>
        private bool Verbose;
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spInUpdate;
        private SharedProperty _spInshowUrl;
        private SharedProperty _spOutPowerOnOff;
        private SharedProperty _spOutPowerOn;
        private SharedProperty _spOutStatusPower;
        private SharedProperty _spOutStatusChannel;
        private SharedProperty _spOutStatusVolume;
        private SharedProperty _spOutStatusMute;
        private SharedProperty _spOutStatusResolution;
        private SharedProperty _spOutStatusSource;
        private SharedProperty _spOutStatusSourceTv;
        private SharedProperty _spOutStatusSourceAnalogeTv;
        private SharedProperty _spOutStatusSourceDVBT;
        private SharedProperty _spOutStatusSourceDVBS;
        private SharedProperty _spOutStatusSourceFreesat;
        private SharedProperty _spOutStatusSourceDVBC;
        private SharedProperty _spOutStatusSourceSATIP;
        private SharedProperty _spOutStatusSourceVideo1;
        private SharedProperty _spOutStatusSourceVideo2;
        private SharedProperty _spOutStatusSourceComponent1;
        private SharedProperty _spOutStatusSourceHdmi1;
        private SharedProperty _spOutStatusSourceHdmi2;
        private SharedProperty _spOutStatusSourceHdmi3;
        private SharedProperty _spOutStatusSourceHdmi4;
        private SharedProperty _spOutStatusSourceDP;
        private SharedProperty _spOutStatusSourceSDUSB;
        private SharedProperty _spInPowerOff;
        private SharedProperty _spInVolumeUp;
        private SharedProperty _spInVolumeDown;
        private SharedProperty _spInVolume;
        private SharedProperty _spInMute;
        private SharedProperty _spInMuteToggle;
        private SharedProperty _spInChannelUp;
        private SharedProperty _spInChannelDown;
        private SharedProperty _spInChannelLast;
        private SharedProperty _spInChannel;
        private SharedProperty _spInChannelDirect;
        private SharedProperty _spInMyApp;
        private SharedProperty _spInMultiWindow;
        private SharedProperty _spInSourceTv;
        private SharedProperty _spInSourceAnalogeTv;
        private SharedProperty _spInSourceDVBT;
        private SharedProperty _spInSourceDVBS;
        private SharedProperty _spInSourceFreesat;
        private SharedProperty _spInSourceDVBC;
        private SharedProperty _spInSourceSATIP;
        private SharedProperty _spInSourceVideo1;
        private SharedProperty _spInSourceVideo2;
        private SharedProperty _spInSourceComponent1;
        private SharedProperty _spInSourceHdmi1;
        private SharedProperty _spInSourceHdmi2;
        private SharedProperty _spInSourceHdmi3;
        private SharedProperty _spInSourceHdmi4;
        private SharedProperty _spInSourceDP;
        private SharedProperty _spInSourceSDUSB;
        private SharedProperty _spInMenu;
        private SharedProperty _spInMenuOK;
        private SharedProperty _spInMenuReturn;
        private SharedProperty _spInMenuExit;
        private SharedProperty _spInMenuLeft;
        private SharedProperty _spInMenuRight;
        private SharedProperty _spInMenuUp;
        private SharedProperty _spInMenuDown;
        private SharedProperty _spInMenuOption;
        private SharedProperty _spInMenuRed;
        private SharedProperty _spInMenuGreen;
        private SharedProperty _spInMenuYellow;
        private SharedProperty _spInMenuBlue;
        private SharedProperty _spInMenuApps;
        private SharedProperty _spInMenuHome;
        private SharedProperty _spInMenu3D;
        private SharedProperty _spInMediaPlay;
        private SharedProperty _spInMediaStop;
        private SharedProperty _spInMediaPause;
        private SharedProperty _spInMediaFF;
        private SharedProperty _spInMediaRW;
        private SharedProperty _spInMediaSkipPrev;
        private SharedProperty _spInMediaSkipNext;
        private SharedProperty _spInMediaRecord;
        private SharedProperty _spInAspectRatioToggle;
        private SharedProperty _spInAspectRatio16_9;
        private SharedProperty _spInAspectRatioJust;
        private SharedProperty _spInAspectRatio4_3;
        private SharedProperty _spInAspectRatioZoom;
        private SharedProperty _spInAspectRatio4_3Full;
        private SharedProperty _spInAspectRatioSidecutJust;
        private SharedProperty _spInAspectRatioSidecutZoom;
        private SharedProperty _spInAspectRatioAuto;
        private SharedProperty _spInAspectRatio14_9;
        private SharedProperty _spInAspectRatioHFull;
        private SharedProperty _spInAspectRatioVFull;
        private SharedProperty _spInViewingModeDynamic;
        private SharedProperty _spInViewingModeNormal;
        private SharedProperty _spInViewingModeThxCinema;
        private SharedProperty _spInViewingModeThxBrightRoom;
        private SharedProperty _spInViewingModeTrueCinema;
        private SharedProperty _spInViewingModeCinema;
        private SharedProperty _spInViewingModeCustom;
        private SharedProperty _spInViewingModeMonitor;
        private SharedProperty _spInViewingModeProfessionalDay;
        private SharedProperty _spInViewingModeProfessionalNight;
        private SharedProperty _spOutStatusAspectRatioToggle;
        private SharedProperty _spOutStatusAspectRatio16_9;
        private SharedProperty _spOutStatusAspectRatioJust;
        private SharedProperty _spOutStatusAspectRatio4_3;
        private SharedProperty _spOutStatusAspectRatioZoom;
        private SharedProperty _spOutStatusAspectRatio4_3Full;
        private SharedProperty _spOutStatusAspectRatioSidecutJust;
        private SharedProperty _spOutStatusAspectRatioSidecutZoom;
        private SharedProperty _spOutStatusAspectRatioAuto;
        private SharedProperty _spOutStatusAspectRatio14_9;
        private SharedProperty _spOutStatusAspectRatioHFull;
        private SharedProperty _spOutStatusAspectRatioVFull;
        private SharedProperty _spOutStatusViewingModeDynamic;
        private SharedProperty _spOutStatusViewingModeNormal;
        private SharedProperty _spOutStatusViewingModeThxCinema;
        private SharedProperty _spOutStatusViewingModeThxBrightRoom;
        private SharedProperty _spOutStatusViewingModeTrueCinema;
        private SharedProperty _spOutStatusViewingModeCinema;
        private SharedProperty _spOutStatusViewingModeCustom;
        private SharedProperty _spOutStatusViewingModeMonitor;
        private SharedProperty _spOutStatusViewingModeProfessionalDay;
        private SharedProperty _spOutStatusViewingModeProfessionalNight;
        private SharedProperty _spOutStatusAspectRatio;
        private SharedProperty _spOutStatusViewingMode;
        /// <summary>
        /// Set from CheckConnection after a successful Init, and set false when a required inquiry
        /// fails in DoStatusUpdate. DoStatusUpdate does nothing while it is false. It is the only
        /// condition, besides the driver flag and an existing wrapper, that makes the reconnect
        /// timer reinitialise.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// True for the duration of one poll and cleared on every exit path of DoStatusUpdate.
        /// Timer ticks or GetStatus requests that arrive during a poll are dropped rather than
        /// queued. It is volatile so that a write on one pool thread is visible to reads on other
        /// threads.
        /// </summary>
        private volatile bool _StatusUpdateInProgress;
        /// <summary>
        /// Filled through a ref argument by _panasonic.Init. It is later concatenated with
        /// _Property_TV.ApplicationUrl to form the address passed to ShowUrl.
        /// </summary>
        private string _ip;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        /// <summary>
        /// Keys are shared-property name suffixes and values are the device codes sent by
        /// SendCommand. Codes without a colon are sent bare, e.g. AspectRatioToggle. MainMute and
        /// MainMuteToggle share one code, and SPHandler_KeyReceived appends ":1" or ":0" only for
        /// MainMute. MainChannel and MainVolume get their argument appended the same way. The
        /// SourceTv and MainPowerOff entries are also used directly by the HbbTV trigger and power
        /// handlers.
        /// </summary>
        private Dictionary<string, string> Commands = new Dictionary<string, string>() {{ "MainChannel", "PAC_ICH" }, { "MainChannelDown", "PAC_CHD" }, { "MainChannelLast", "PAC_LCH" }, { "MainChannelUp", "PAC_CHU" }, { "MainMute", "PAC_AMT" }, { "MainMuteToggle", "PAC_AMT" }, { "MainPowerOff", "PAC_POF" }, { "MainVolume", "PAC_AVL" }, { "MainVolumeDown", "PAC_AUD" }, { "MainVolumeUp", "PAC_AUU" }, { "MainMyApp", "PAC_MYA" }, { "MainMultiWindow", "PAC_MLW" }, { "MediaFF", "PAC_FWD" }, { "MediaPause", "PAC_PSE" }, { "MediaPlay", "PAC_PLY" }, { "MediaRecord", "PAC_REC" }, { "MediaRW", "PAC_REW" }, { "MediaSkipNext", "PAC_SFW" }, { "MediaSkipPrev", "PAC_SBC" }, { "MediaStop", "PAC_STP" }, { "Menu", "PAC_MEN" }, { "Menu3D", "PAC_O3D" }, { "MenuApps", "PAC_APS" }, { "MenuBlue", "PAC_BLU" }, { "MenuDown", "PAC_ARD" }, { "MenuExit", "PAC_EXT" }, { "MenuGreen", "PAC_DRN" }, { "MenuHome", "PAC_HOM" }, { "MenuLeft", "PAC_ARL" }, { "MenuOK", "PAC_SEL" }, { "MenuOption", "PAC_OSM" }, { "MenuRed", "PAC_RED" }, { "MenuReturn", "PAC_RTN" }, { "MenuRight", "PAC_ARR" }, { "MenuUp", "PAC_ARU" }, { "MenuYellow", "PAC_YEL" }, { "SourceAnalogeTv", "PAC_IMS:TVA" }, { "SourceComponent1", "PAC_IMS:C1" }, { "SourceDP", "PAC_IMS:DP1" }, { "SourceDVBC", "PAC_IMS:CAB" }, { "SourceDVBS", "PAC_IMS:BS1" }, { "SourceDVBT", "PAC_IMS:TVD" }, { "SourceFreesat", "PAC_IMS:BS2" }, { "SourceHdmi1", "PAC_IMS:H1" }, { "SourceHdmi2", "PAC_IMS:H2" }, { "SourceHdmi3", "PAC_IMS:H3" }, { "SourceHdmi4", "PAC_IMS:H4" }, { "SourceSATIP", "PAC_IMS:SIP" }, { "SourceSDUSB", "PAC_IMS:SDU" }, { "SourceTv", "PAC_IMS:TV" }, { "SourceVideo1", "PAC_IMS:V1" }, { "SourceVideo2", "PAC_IMS:V2" }, { "AspectRatio14_9", "PAC_DAM:14:9" }, { "AspectRatio16_9", "PAC_DAM:FULL" }, { "AspectRatio4_3", "PAC_DAM:NORM" }, { "AspectRatio4_3Full", "PAC_DAM:HFIL" }, { "AspectRatioAuto", "PAC_DAM:SELF" }, { "AspectRatioHFull", "PAC_DAM:HFUL" }, { "AspectRatioJust", "PAC_DAM:JUST" }, { "AspectRatioSidecutJust", "PAC_DAM:SJST" }, { "AspectRatioSidecutZoom", "PAC_DAM:SZOM" }, { "AspectRatioToggle", "PAC_DAM" }, { "AspectRatioVFull", "PAC_DAM:VFUL" }, { "AspectRatioZoom", "PAC_DAM:ZOOM" }, { "ViewingModeCinema", "PAC_VPC:HTR" }, { "ViewingModeCustom", "PAC_VPC:CST" }, { "ViewingModeDynamic", "PAC_VPC:VVT" }, { "ViewingModeMonitor", "PAC_VPC:MON" }, { "ViewingModeNormal", "PAC_VPC:STD" }, { "ViewingModeProfessionalDay", "PAC_VPC:PR1" }, { "ViewingModeProfessionalNight", "PAC_VPC:PR2" }, { "ViewingModeThxBrightRoom", "PAC_VPC:THB" }, { "ViewingModeThxCinema", "PAC_VPC:THX" }, { "ViewingModeTrueCinema", "PAC_VPC:CNM" } };
        #endregion


        #region Konstruktoren/Destruktoren
        public PanasonicTvComponent()
            : base()
        {
        }
        #endregion


        #region Eigenschaften
        /// <summary>
        /// Device settings object stored under the "Discover" key. UniqueDeviceName is read once
        /// per InitPanasonicTv to build the wrapper. MacAddress and ApplicationUrl are read each
        /// time power-on or URL display runs, so edits to those two apply immediately. The getter
        /// casts, so a stored value of another type throws InvalidCastException.
        /// </summary>
        public PanasonicTvProperty _Property_TV
        {
            get
            {
                return (PanasonicTvProperty)GetValue("Discover");
            }
            set
            {
                SetValue("Discover", value);
            }
        }

        /// <summary>
        /// Channel list read by InitDynamicProperties and by the HbbTV trigger handler on every
        /// trigger. Editor changes arrive through TriggerHbbtvChannels, which passes the new list
        /// to the trimmer rather than calling this setter.
        /// </summary>
        public PanasonicHbbtvChannelList _Property_HbbtvChannels
        {
            get
            {
                return (PanasonicHbbtvChannelList)GetValue("HbbtvChannels");
            }
            set
            {
                SetValue("HbbtvChannels", value);
            }
        }

        /// <summary>
        /// Poll interval in seconds, default 10. StartStateRequestTimer multiplies it by 1000, and
        /// a value of zero or less leaves polling off. A changed value takes effect at the next
        /// InitPanasonicTv, the only caller of StartStateRequestTimer.
        /// </summary>
        public int _Property_UpdateIntervall
        {
            get
            {
                return (int)GetValue("UpdateInterval");
            }
            set
            {
                SetValue("UpdateInterval", value);
            }
        }

        /// <summary>
        /// Persisted driver switch, default false. It is copied into DriverActivated at AfterLoad
        /// and TurnOn.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }
        #endregion


        #region oeffentliche Funktionen
        /// <summary>
        /// Must run before any handler or status method, because they dereference the _sp fields
        /// assigned here. Overloads given a handler register properties whose incoming values call
        /// that handler. Overloads given a single type and a null handler are only written to by
        /// this class through SendValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Discover", typeof(PanasonicTvProperty), ValueFunc.Value, new PanasonicTvProperty());
            AddProperty("HbbtvChannels", typeof(PanasonicHbbtvChannelList), ValueFunc.Value, new PanasonicHbbtvChannelList());
            AddProperty("UpdateInterval", typeof(int), ValueFunc.Value, 10);
            AddProperty("DriverOnOff", typeof(bool), ValueFunc.Value, false);

            // Works in both directions: its handler switches the driver at runtime, and
            // SendValuesAfterAllComponentsAreTurnedOn sends the current DriverActivated back
            // through it.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null);

            _spInUpdate = SharedProperties.AddSharedProperty(GetID, "GetStatus", new Type[] { typeof(object) }, SPHandler_Update, null);
            _spInshowUrl = SharedProperties.AddSharedProperty(GetID, "ShowUrl", new Type[] { typeof(string) }, SPHandler_ShowUrl, null);
            // Despite the _spOut prefix, both power properties have handlers, so they act as
            // inputs. MainPowerOnOff takes a boolean, and MainPowerOn reacts to any value.
            _spOutPowerOnOff = SharedProperties.AddSharedProperty(GetID, "MainPowerOnOff", new Type[] { typeof(DataPointBooleanValue) }, SPHandler_PowerOnOff, null);
            _spOutPowerOn = SharedProperties.AddSharedProperty(GetID, "MainPowerOn", new Type[] { typeof(object) }, SPHandler_PowerOn, null);
            _spOutStatusPower = SharedProperties.AddSharedProperty(GetID, "StatusPower", typeof(bool), null);
            _spOutStatusChannel = SharedProperties.AddSharedProperty(GetID, "StatusChannel", typeof(int), null);
            _spOutStatusVolume = SharedProperties.AddSharedProperty(GetID, "StatusVolume", typeof(int), null);
            _spOutStatusMute = SharedProperties.AddSharedProperty(GetID, "StatusMute", typeof(bool), null);
            _spOutStatusResolution = SharedProperties.AddSharedProperty(GetID, "StatusResolution", typeof(string), null);
            _spOutStatusSource = SharedProperties.AddSharedProperty(GetID, "StatusSource", typeof(string), null);
            _spOutStatusSourceTv = SharedProperties.AddSharedProperty(GetID, "StatusSourceTv", typeof(bool), null);
            _spOutStatusSourceAnalogeTv = SharedProperties.AddSharedProperty(GetID, "StatusSourceAnalogeTv", typeof(bool), null);
            _spOutStatusSourceDVBT = SharedProperties.AddSharedProperty(GetID, "StatusSourceDVBT", typeof(bool), null);
            _spOutStatusSourceDVBS = SharedProperties.AddSharedProperty(GetID, "StatusSourceDVBS", typeof(bool), null);
            _spOutStatusSourceFreesat = SharedProperties.AddSharedProperty(GetID, "StatusSourceFreesat", typeof(bool), null);
            _spOutStatusSourceDVBC = SharedProperties.AddSharedProperty(GetID, "StatusSourceDVBC", typeof(bool), null);
            _spOutStatusSourceSATIP = SharedProperties.AddSharedProperty(GetID, "StatusSourceSATIP", typeof(bool), null);
            _spOutStatusSourceVideo1 = SharedProperties.AddSharedProperty(GetID, "StatusSourceVideo1", typeof(bool), null);
            _spOutStatusSourceVideo2 = SharedProperties.AddSharedProperty(GetID, "StatusSourceVideo2", typeof(bool), null);
            _spOutStatusSourceComponent1 = SharedProperties.AddSharedProperty(GetID, "StatusSourceComponent1", typeof(bool), null);
            _spOutStatusSourceHdmi1 = SharedProperties.AddSharedProperty(GetID, "StatusSourceHdmi1", typeof(bool), null);
            _spOutStatusSourceHdmi2 = SharedProperties.AddSharedProperty(GetID, "StatusSourceHdmi2", typeof(bool), null);
            _spOutStatusSourceHdmi3 = SharedProperties.AddSharedProperty(GetID, "StatusSourceHdmi3", typeof(bool), null);
            _spOutStatusSourceHdmi4 = SharedProperties.AddSharedProperty(GetID, "StatusSourceHdmi4", typeof(bool), null);
            _spOutStatusSourceDP = SharedProperties.AddSharedProperty(GetID, "StatusSourceDP", typeof(bool), null);
            _spOutStatusSourceSDUSB = SharedProperties.AddSharedProperty(GetID, "StatusSourceSDUSB", typeof(bool), null);

            // All remote-key properties share SPHandler_KeyReceived, which tells them apart only
            // by name suffix. Each registered name must therefore end with a Commands key, or with
            // MainChannelDirect. MainMute is declared with a bool value, and MainChannel and
            // MainChannelDirect with an int.
            _spInMyApp = SharedProperties.AddSharedProperty(GetID, "MainMyApp", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMultiWindow = SharedProperties.AddSharedProperty(GetID, "MainMultiWindow", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInPowerOff = SharedProperties.AddSharedProperty(GetID, "MainPowerOff", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInVolumeUp = SharedProperties.AddSharedProperty(GetID, "MainVolumeUp", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInVolumeDown = SharedProperties.AddSharedProperty(GetID, "MainVolumeDown", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInVolume = SharedProperties.AddSharedProperty(GetID, "MainVolume", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMute = SharedProperties.AddSharedProperty(GetID, "MainMute", new Type[] { typeof(bool) }, SPHandler_KeyReceived, null);
            _spInMuteToggle = SharedProperties.AddSharedProperty(GetID, "MainMuteToggle", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInChannelUp = SharedProperties.AddSharedProperty(GetID, "MainChannelUp", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInChannelDown = SharedProperties.AddSharedProperty(GetID, "MainChannelDown", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInChannelLast = SharedProperties.AddSharedProperty(GetID, "MainChannelLast", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInChannel = SharedProperties.AddSharedProperty(GetID, "MainChannel", new Type[] { typeof(int) }, SPHandler_KeyReceived, null);
            _spInChannelDirect = SharedProperties.AddSharedProperty(GetID, "MainChannelDirect", new Type[] { typeof(int) }, SPHandler_KeyReceived, null);
            _spInSourceTv = SharedProperties.AddSharedProperty(GetID, "SourceTv", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceAnalogeTv = SharedProperties.AddSharedProperty(GetID, "SourceAnalogeTv", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceDVBT = SharedProperties.AddSharedProperty(GetID, "SourceDVBT", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceDVBS = SharedProperties.AddSharedProperty(GetID, "SourceDVBS", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceFreesat = SharedProperties.AddSharedProperty(GetID, "SourceFreesat", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceDVBC = SharedProperties.AddSharedProperty(GetID, "SourceDVBC", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceSATIP = SharedProperties.AddSharedProperty(GetID, "SourceSATIP", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceVideo1 = SharedProperties.AddSharedProperty(GetID, "SourceVideo1", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceVideo2 = SharedProperties.AddSharedProperty(GetID, "SourceVideo2", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceComponent1 = SharedProperties.AddSharedProperty(GetID, "SourceComponent1", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceHdmi1 = SharedProperties.AddSharedProperty(GetID, "SourceHdmi1", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceHdmi2 = SharedProperties.AddSharedProperty(GetID, "SourceHdmi2", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceHdmi3 = SharedProperties.AddSharedProperty(GetID, "SourceHdmi3", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceHdmi4 = SharedProperties.AddSharedProperty(GetID, "SourceHdmi4", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceDP = SharedProperties.AddSharedProperty(GetID, "SourceDP", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInSourceSDUSB = SharedProperties.AddSharedProperty(GetID, "SourceSDUSB", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenu = SharedProperties.AddSharedProperty(GetID, "Menu", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuOK = SharedProperties.AddSharedProperty(GetID, "MenuOK", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuReturn = SharedProperties.AddSharedProperty(GetID, "MenuReturn", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuExit = SharedProperties.AddSharedProperty(GetID, "MenuExit", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuLeft = SharedProperties.AddSharedProperty(GetID, "MenuLeft", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuRight = SharedProperties.AddSharedProperty(GetID, "MenuRight", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuUp = SharedProperties.AddSharedProperty(GetID, "MenuUp", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuDown = SharedProperties.AddSharedProperty(GetID, "MenuDown", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuOption = SharedProperties.AddSharedProperty(GetID, "MenuOption", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuRed = SharedProperties.AddSharedProperty(GetID, "MenuRed", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuGreen = SharedProperties.AddSharedProperty(GetID, "MenuGreen", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuYellow = SharedProperties.AddSharedProperty(GetID, "MenuYellow", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuBlue = SharedProperties.AddSharedProperty(GetID, "MenuBlue", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuApps = SharedProperties.AddSharedProperty(GetID, "MenuApps", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenuHome = SharedProperties.AddSharedProperty(GetID, "MenuHome", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMenu3D = SharedProperties.AddSharedProperty(GetID, "Menu3D", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaPlay = SharedProperties.AddSharedProperty(GetID, "MediaPlay", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaStop = SharedProperties.AddSharedProperty(GetID, "MediaStop", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaPause = SharedProperties.AddSharedProperty(GetID, "MediaPause", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaFF = SharedProperties.AddSharedProperty(GetID, "MediaFF", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaRW = SharedProperties.AddSharedProperty(GetID, "MediaRW", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaSkipPrev = SharedProperties.AddSharedProperty(GetID, "MediaSkipPrev", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaSkipNext = SharedProperties.AddSharedProperty(GetID, "MediaSkipNext", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInMediaRecord = SharedProperties.AddSharedProperty(GetID, "MediaRecord", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioToggle = SharedProperties.AddSharedProperty(GetID, "AspectRatioToggle", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatio16_9 = SharedProperties.AddSharedProperty(GetID, "AspectRatio16_9", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioJust = SharedProperties.AddSharedProperty(GetID, "AspectRatioJust", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatio4_3 = SharedProperties.AddSharedProperty(GetID, "AspectRatio4_3", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioZoom = SharedProperties.AddSharedProperty(GetID, "AspectRatioZoom", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatio4_3Full = SharedProperties.AddSharedProperty(GetID, "AspectRatio4_3Full", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioSidecutJust = SharedProperties.AddSharedProperty(GetID, "AspectRatioSidecutJust", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioSidecutZoom = SharedProperties.AddSharedProperty(GetID, "AspectRatioSidecutZoom", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioAuto = SharedProperties.AddSharedProperty(GetID, "AspectRatioAuto", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatio14_9 = SharedProperties.AddSharedProperty(GetID, "AspectRatio14_9", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioHFull = SharedProperties.AddSharedProperty(GetID, "AspectRatioHFull", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInAspectRatioVFull = SharedProperties.AddSharedProperty(GetID, "AspectRatioVFull", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeDynamic = SharedProperties.AddSharedProperty(GetID, "ViewingModeDynamic", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeNormal = SharedProperties.AddSharedProperty(GetID, "ViewingModeNormal", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeThxCinema = SharedProperties.AddSharedProperty(GetID, "ViewingModeThxCinema", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeThxBrightRoom = SharedProperties.AddSharedProperty(GetID, "ViewingModeThxBrightRoom", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeTrueCinema = SharedProperties.AddSharedProperty(GetID, "ViewingModeTrueCinema", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeCinema = SharedProperties.AddSharedProperty(GetID, "ViewingModeCinema", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeCustom = SharedProperties.AddSharedProperty(GetID, "ViewingModeCustom", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeMonitor = SharedProperties.AddSharedProperty(GetID, "ViewingModeMonitor", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeProfessionalDay = SharedProperties.AddSharedProperty(GetID, "ViewingModeProfessionalDay", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            _spInViewingModeProfessionalNight = SharedProperties.AddSharedProperty(GetID, "ViewingModeProfessionalNight", new Type[] { typeof(object) }, SPHandler_KeyReceived, null);
            // The string outputs carry the raw code from the last reply. The boolean flags
            // registered after them are recomputed from that code on each poll.
            _spOutStatusAspectRatio = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatio", typeof(string), null);
            _spOutStatusViewingMode = SharedProperties.AddSharedProperty(GetID, "StatusViewingMode", typeof(string), null);
            _spOutStatusAspectRatioToggle = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioToggle", typeof(bool), null);
            _spOutStatusAspectRatio16_9 = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatio16_9", typeof(bool), null);
            _spOutStatusAspectRatioJust = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioJust", typeof(bool), null);
            _spOutStatusAspectRatio4_3 = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatio4_3", typeof(bool), null);
            _spOutStatusAspectRatioZoom = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioZoom", typeof(bool), null);
            _spOutStatusAspectRatio4_3Full = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatio4_3Full", typeof(bool), null);
            _spOutStatusAspectRatioSidecutJust = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioSidecutJust", typeof(bool), null);
            _spOutStatusAspectRatioSidecutZoom = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioSidecutZoom", typeof(bool), null);
            _spOutStatusAspectRatioAuto = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioAuto", typeof(bool), null);
            _spOutStatusAspectRatio14_9 = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatio14_9", typeof(bool), null);
            _spOutStatusAspectRatioHFull = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioHFull", typeof(bool), null);
            _spOutStatusAspectRatioVFull = SharedProperties.AddSharedProperty(GetID, "StatusAspectRatioVFull", typeof(bool), null);
            _spOutStatusViewingModeDynamic = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeDynamic", typeof(bool), null);
            _spOutStatusViewingModeNormal = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeNormal", typeof(bool), null);
            _spOutStatusViewingModeThxCinema = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeThxCinema", typeof(bool), null);
            _spOutStatusViewingModeThxBrightRoom = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeThxBrightRoom", typeof(bool), null);
            _spOutStatusViewingModeTrueCinema = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeTrueCinema", typeof(bool), null);
            _spOutStatusViewingModeCinema = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeCinema", typeof(bool), null);
            _spOutStatusViewingModeCustom = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeCustom", typeof(bool), null);
            _spOutStatusViewingModeMonitor = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeMonitor", typeof(bool), null);
            _spOutStatusViewingModeProfessionalDay = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeProfessionalDay", typeof(bool), null);
            _spOutStatusViewingModeProfessionalNight = SharedProperties.AddSharedProperty(GetID, "StatusViewingModeProfessionalNight", typeof(bool), null);
        }

        /// <summary>
        /// The base call runs first. InitPanasonicTv is started on a separate task, so this method
        /// returns before network discovery and the first poll finish. The driver state is echoed
        /// to Sp_DriverOnOff whether or not init was started.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated)
            {
                Task.Factory.StartNew(() => InitPanasonicTv());
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Gives dynamic trigger properties a readable display name. The literal
        /// "SpNameSuffix_Trigger" in the name is replaced by the localized resource text, e.g.
        /// "NewsSpNameSuffix_Trigger" becomes "News" followed by that text. A failing resource
        /// lookup is swallowed and DisplayName keeps its incoming value. Whatever non-empty
        /// DisplayName results is copied onto the registered property when it exists.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null) { return; }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                //Fuer DynamicSharedProperties vom Suffix SpNameSuffix_Trigger
                if (spName.EndsWith("SpNameSuffix_Trigger")) {  spinf.DisplayName = spName.Replace("SpNameSuffix_Trigger", PDRes.GetString("PanasonicTv.SpNameSuffix_Trigger")); }
            }
            catch (Exception) { }
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName)) { sp.DisplayName = spinf.DisplayName; }
        }

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string name = "";
            try
            {
                int pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                name = spName.Substring(0, pos) + "#";
                name += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                name = spName;
            }
            return name;
        }

        /// <summary>
        /// Die Simulation wurde ausgeschaltet
        /// </summary>
        public override void SimulationOff()
        {
            // CleanUp runs on its own task, so base.SimulationOff can complete before the timers
            // are actually stopped.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Aufraeumen bzw. Anhalten der Verarbeitung dieser Komponente
        /// </summary>
        private void CleanUp()
        {
            // Environment.TickCount is in milliseconds, so the difference logged at the end is the
            // duration of the stop sequence.
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
            try
            {
                // Setting StopRequested before stopping the timers lets a reconnect tick that is
                // already running see the stop and skip restarting its timer.
                StopRequested = true;
                StopStateRequestTimer();
                StopConnectionCheckTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - start)));
            PrintMessageToDebugSp("Clean up done.");
        }

        /// <summary>
        /// Builds one set of properties per HbbTV channel. A channel with Count &gt; 1 gets Count
        /// data properties, i = 1..Count, named by GetSpNameFromChannelName, plus one
        /// "&lt;name&gt;SpNameSuffix_Trigger" property. Count 3 therefore yields four properties. A
        /// channel with Count of 1 or less gets one property named exactly like the channel, which
        /// both stores index 1 and triggers. An exception while adding a channel skips only that
        /// channel.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (PanasonicHbbtvChannel channel in _Property_HbbtvChannels.Values)
            {
                try
                {
                    if (channel.Count > 1)
                    {
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            // SpHandler_HbbtvTriggerReceived parses these names as the channel
                            // name, one separator character, then "[i]". For example "News [2]"
                            // gives channel "News" and index 2, so the naming helper and that
                            // parser must stay in step.
                            SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, i), null, new Type[] { typeof(object) }, SpHandler_HbbtvTriggerReceived, null, false);
                        }

                        SharedProperties.AddSharedProperty(this.GetID, channel.Name + "SpNameSuffix_Trigger", null, new Type[] { typeof(object) }, SpHandler_HbbtvTriggerReceived, null, false);
                    }
                    else
                    {
                        SharedProperties.AddSharedProperty(this.GetID, channel.Name, null, new Type[] { typeof(object) }, SpHandler_HbbtvTriggerReceived, null, false);
                    }
                }
                catch (Exception)
                {

                }

            }
        }

        /// <summary>
        /// Nachdem die Konfiguration geladen wurde, können die Werte entsprechend abgearbeitet werden.
        /// </summary>
        /// <remarks>
        /// Wurde nach dem Laden des Solutions aufgerufen
        /// 
        /// Aktion:
        /// Laufzeiteigenschaften deserialisieren.
        /// </remarks>
        public override void AfterLoad()
        {
            // Base loading runs first so that the persisted DriverOnOff value is available before
            // it is copied.
            base.AfterLoad();
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // As in SimulationOff, CleanUp is started on a task and base.Dispose runs without
            // waiting for it.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Die Komponente wurde eingeschaltet.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            // Only refreshes the flag. Device initialization happens later, in
            // SendValuesAfterAllComponentsAreTurnedOn.
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Die Komponente wurde ausgeschaltet
        /// </summary>
        public override void TurnOff()
        {
            // CleanUp runs asynchronously, so a poll or reconnect tick may still be in flight when
            // base.TurnOff returns.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        /// <summary>
        /// Setzt die Eigenschaft auf den neuen Wert
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance at every property. This class tries its four
            // names only when the base returns false. Unknown names return false with errorMessage
            // as the base left it.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (ret == false)
            {
                if (sInternalPropertyName == "Discover")
                {
                    ret = TriggerDiscover(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "HbbtvChannels")
                {
                    ret = TriggerHbbtvChannels(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    ret = TriggerUpdateIntervall(value, ref errorMessage);
                }
            }

            return ret;
        }

        /// <summary>
        /// Convert.ToInt16 parses the value, so "15" becomes 15. Anything outside the short range,
        /// e.g. 40000, throws OverflowException, which is logged and returned as false with the
        /// message. A running timer keeps its old interval.
        /// </summary>
        private bool TriggerUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_UpdateIntervall = Convert.ToInt16(Value);
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }
        /// <summary>
        /// Updates the persisted and runtime flags together. Unlike SPHandler_DriverOnOff, it
        /// neither starts init nor runs CleanUp.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Replaces any existing timer rather than stacking a second one. The -= before += is a
        /// no-op on a new Timer and keeps exactly one subscription. With the default AutoReset of
        /// System.Timers.Timer, it fires every 5000 ms until stopped.
        /// </summary>
        private void StartConnectionCheckTimer()
        {
            if (_connectionCheckTimer != null)
            {
                StopConnectionCheckTimer();
            }
            _connectionCheckTimer = new Timer();
            _connectionCheckTimer.Interval = 5 * 1000;
            _connectionCheckTimer.Elapsed -= _connectionCheckTimer_Elapsed;
            _connectionCheckTimer.Elapsed += _connectionCheckTimer_Elapsed;
            _connectionCheckTimer.Start();
        }
        /// <summary>
        /// Safe to call when no timer exists. Unsubscribing before Stop and Dispose means a later
        /// tick of the disposed instance no longer reaches the handler, and nulling the field lets
        /// Start tell that no timer is running.
        /// </summary>
        private void StopConnectionCheckTimer()
        {
            if (_connectionCheckTimer != null)
            {
                _connectionCheckTimer.Elapsed -= _connectionCheckTimer_Elapsed;
                _connectionCheckTimer.Stop();
                _connectionCheckTimer.Dispose();
                _connectionCheckTimer = null;
            }
        }

        /// <summary>
        /// The interval is in milliseconds, so the default 10 seconds gives 10000 ms. With
        /// UpdateInterval at 0 or below, the field stays null after the stop above, which disables
        /// polling without any error.
        /// </summary>
        private void StartStateRequestTimer()
        {
            if (_explicitStateRequestTimer != null)
            {
                StopStateRequestTimer();
            }
            if (_Property_UpdateIntervall > 0)
            {
                _explicitStateRequestTimer = new Timer();
                _explicitStateRequestTimer.Interval = _Property_UpdateIntervall * 1000;
                _explicitStateRequestTimer.Elapsed -= _explicitStateRequestTimer_Elapsed;
                _explicitStateRequestTimer.Elapsed += _explicitStateRequestTimer_Elapsed;
                _explicitStateRequestTimer.Start();
            }
        }
        private void StopStateRequestTimer()
        {
            if (_explicitStateRequestTimer != null)
            {
                _explicitStateRequestTimer.Elapsed -= _explicitStateRequestTimer_Elapsed;
                _explicitStateRequestTimer.Stop();
                _explicitStateRequestTimer.Dispose();
                _explicitStateRequestTimer = null;
            }
        }

        /// <summary>
        /// Runs on a pool thread. It acts only when a wrapper has been created at least once, the
        /// driver is on, and the last poll or check left _connected false. The timer is stopped
        /// first so that a slow reconnect does not overlap with further ticks. InitPanasonicTv
        /// itself restarts both timers, and the restart below replaces that timer again unless
        /// CleanUp set StopRequested in the meantime.
        /// </summary>
        private void _connectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_connected == false && DriverActivated && _panasonic != null)
            {
                StopConnectionCheckTimer();
                InitPanasonicTv();
                if (StopRequested == false)
                {
                    StartConnectionCheckTimer();
                }
            }
        }

        /// <summary>
        /// Returns true when the inquiry completes without an exception; the reply content is not
        /// examined. Any exception from the wrapper counts as unreachable.
        /// </summary>
        private bool CheckConnection()
        {
            bool ret = false;
            object[] objs = null;
            try
            {
                objs = _panasonic.SendInquiry("PAC_QAV");
                ret = true;
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Each tick only queues a poll. When a poll is still running, InitiateStatusUpdate drops
        /// the tick.
        /// </summary>
        private void _explicitStateRequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            InitiateStatusUpdate();
        }
        #endregion


        #region private Funktionen
        /// <summary>
        /// A value that is not a PanasonicTvProperty fails the cast and is reported through
        /// ErrorMessage with false. A new device name is used at the next InitPanasonicTv, because
        /// the wrapper is built only there.
        /// </summary>
        private bool TriggerDiscover(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_TV = (PanasonicTvProperty)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// A value of the wrong type fails the cast and returns false with the message. Otherwise
        /// the result is whatever SetDynamicSharedProperties reports.
        /// </summary>
        private bool TriggerHbbtvChannels(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                PanasonicHbbtvChannelList newList = (PanasonicHbbtvChannelList)Value;
                ret = SetDynamicSharedProperties(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Passes the new list, the current list, this component's ID, the shared handler and the
        /// communication facade to the trimmer, which reconciles the dynamic properties. Returns
        /// false only when the trimmer throws.
        /// </summary>
        private bool SetDynamicSharedProperties(PanasonicHbbtvChannelList newList)
        {
            bool ret = true;

            try
            {
                PanasonicHbbtvChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, SharedProperties, SpHandler_HbbtvTriggerReceived, newList, _Property_HbbtvChannels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Handles the three name shapes created by InitDynamicProperties. Indexed names store a
        /// value, trigger names publish the page, and a plain channel name does both with index 1.
        /// </summary>
        private void SpHandler_HbbtvTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false || _panasonic == null) { return; }

            PanasonicHbbtvChannel channel = null;
            int index = -1;
            bool triggerOnly = false;
            string channelName = "";

            // Example: "News [2]" has its last '[' at position 5. The name becomes Substring(0,
            // 4), "News", dropping the separator before the bracket, and the text between the
            // brackets is parsed as index 2. triggerOnly stays false, so the value is only stored.
            if (sharedProperty.Name.EndsWith("]") && sharedProperty.Name.Contains("["))
            {
                int start = sharedProperty.Name.LastIndexOf("[");
                int end = sharedProperty.Name.LastIndexOf("]");
                channelName = sharedProperty.Name.Substring(0, start - 1);
                string tmp = sharedProperty.Name.Substring(start + 1, end - start - 1);
                // TryParse sets index to 0 on failure, and the index > 0 check below then skips
                // storing.
                int.TryParse(tmp, out index);
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_Trigger"))
            {
                // Example: "NewsSpNameSuffix_Trigger" gives channel "News". index stays -1, so
                // nothing is stored and only publishing runs.
                channelName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("SpNameSuffix_Trigger"));
                triggerOnly = true;
            }
            else
            {
                // A single-property channel: the value goes to index 1 and the page is published
                // in the same call.
                channelName = sharedProperty.Name;
                index = 1;
                triggerOnly = true;
            }

            // Exact, case-sensitive name match. If no channel matches, the handler does nothing.
            foreach (PanasonicHbbtvChannel chan in _Property_HbbtvChannels.Values)
            {
                if (chan.Name.Equals(channelName))
                {
                    channel = chan;
                    break;
                }
            }
            if (channel != null)
            {
                // A null value is stored as the text "null", so its placeholder is replaced by
                // that word rather than left in place.
                string data = "null";
                if (value != null)
                {
                    data = value.ToString();
                }

                // Data is keyed by index, and a new value for an index overwrites the old one.
                // Stored values persist in the channel object across triggers.
                if (index > 0)
                {
                    if (channel.Data.ContainsKey(index) == false)
                    {
                        channel.Data.Add(index, data);
                    }
                    else
                    {
                        channel.Data[index] = data;
                    }
                }

                if (triggerOnly)
                {
                    #region patch and copy html file to the sydefen-server if the targe folder available
                    // The template is read from the www folder of the loaded solution and written
                    // under the same filename to the custom web folder. A missing folder or
                    // template is reported to Debug and the trace log, and nothing is shown on the
                    // TV.
                    string sourceDir = string.Format(@"{0}\www\", LoadedSolutionProperties.Singleton.SolutionPath);
                    string htmlSourcePatchTemplate = string.Concat(sourceDir, "\\", channel.Filename);

                    string targetDir = PathDef.ApplicationCustomWww;
                    string htmlTargetPath = string.Concat(targetDir, "\\", channel.Filename);
                    if (!Directory.Exists(sourceDir))
                    {
                        this.PrintMessageToDebugSp(string.Concat("Source (template) folder fo html files not found: ", sourceDir), true);
                        return;
                    }
                    if (!File.Exists(htmlSourcePatchTemplate))
                    {
                        this.PrintMessageToDebugSp(string.Concat("Source (template) file not found: ", htmlSourcePatchTemplate), true);
                        return;
                    }

                    try
                    {
                        // The target is deleted and recopied on every trigger. The placeholders
                        // are then replaced in that copy, so each publish starts from the
                        // unpatched template.
                        if (File.Exists(htmlTargetPath))
                            File.Delete(htmlTargetPath);
                        File.Copy(htmlSourcePatchTemplate, htmlTargetPath);
                        string content = File.ReadAllText(htmlTargetPath);
                        // Each stored index n replaces "###DYNAMIC_SYDEFEN_DATA[n]###". Values
                        // are HTML-encoded so they cannot change the page markup. Placeholders
                        // with no stored value stay in the output unchanged.
                        foreach (int key in channel.Data.Keys)
                        {
                            // Example: for key 2 with stored value "a<b", every occurrence of
                            // "###DYNAMIC_SYDEFEN_DATA[2]###" becomes "a&lt;b".
                            content = content.Replace(string.Format("###DYNAMIC_SYDEFEN_DATA[{0}]###", key), HttpUtility.HtmlEncode(channel.Data[key]));
                        }
                        File.WriteAllText(htmlTargetPath, content);
                    }
                    catch (Exception ex)
                    {
                        //copy and patch no successfull
                        this.PrintMessageToDebugSp(string.Concat("Exception copying/patching the html file to the web server folder: ", ex.Message), true);
                        return;
                    }

                    var settingsMgr = ServerConfigSettingsManager.Singleton;
                    string proto = "http";
                    if (AppFunctions.IsServer())
                    {
                        proto = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
                    }
                    string ip = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
                    var url = string.Concat(proto, "://", ip, ":", ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort(), @"/Sydefen.RESTServices/CustomWebsite/", channel.Filename);

                    Uri uri;
                    // Only an absolute http or https URL passes; any other result skips display
                    // without a message.
                    bool validUri = Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
                    #endregion

                    // Show the url for spWebViewUrl in tv
                    if (validUri)
                    {
                        //First to a source switsch to Tv
                        _panasonic.SendCommand(Commands["SourceTv"]);

                        // Waits one second after the source switch before sending the URL request,
                        // blocking this handler's thread for that time.
                        Thread.Sleep(1000);

                        string err = "";
                        // Plain concatenation, so ApplicationUrl must supply everything that
                        // follows the IP address. Example: _ip "x" and ApplicationUrl ":p/app"
                        // give "x:p/app".
                        var uriWithToken = string.Concat(_ip, _Property_TV.ApplicationUrl);
                        if (_panasonic.ShowUrl(uriWithToken, uri, ref err) == false)
                        {
                            this.PrintMessageToDebugSp(string.Concat("Error showing the url: ", err), true);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Both branches require the wrapper to exist, even though wake-on-LAN does not use it.
        /// true sends a wake packet to the stored MAC address, and false sends the power-off code
        /// through the wrapper. A non-boolean value is ignored.
        /// </summary>
        private void SPHandler_PowerOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) { return; }
            if (_panasonic == null) { return; }

            if (SydefenValueChecker.IsBoolean(value))
            {
                bool power = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (power == true)
                {
                    NetworkTools.WakeOnLan(_Property_TV.MacAddress);
                }
                else
                {
                    _panasonic.SendCommand(Commands["MainPowerOff"]);
                }
            }
        }

        /// <summary>
        /// Any incoming value sends a wake packet. The value itself is not examined.
        /// </summary>
        private void SPHandler_PowerOn(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) { return; }
            if (_panasonic == null) { return; }

            NetworkTools.WakeOnLan(_Property_TV.MacAddress);
        }

        /// <summary>
        /// Resolves the code from the property name, appends an argument for the mute, channel and
        /// volume inputs, and sends it. If nothing resolves, nothing is sent.
        /// </summary>
        private void SPHandler_KeyReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) { return; }
            if (_panasonic == null) { return; }

            string command = "";
            // Takes the first key that the property name ends with. With the current keys, none is
            // a suffix of another, so at most one matches.
            foreach (string candidate in Commands.Keys)
            {
                if (sharedProperty.Name.EndsWith(candidate))
                {
                    command = Commands[candidate];
                    break;
                }
            }
            int numValue = 0;
            // A boolean gives ":1" (true) or ":0" (false). A non-boolean leaves the bare code, the
            // same code MainMuteToggle sends.
            if (sharedProperty.Name.EndsWith("MainMute"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBoolean(value).Value)
                    {
                        command = command + ":1";
                    }
                    else
                    {
                        command = command + ":0";
                    }
                }
            }
            else if (sharedProperty.Name.EndsWith("MainChannel"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int num = SydefenValueConverter.ConvertToInt32(value).Value;
                    if (num > 9 || num < 0)
                    {
                        this.PrintMessageToDebugSp("only single digits are allowed for channel input.");
                        return;
                    }
                    command = command + string.Format(":{0}", num);
                }
            }
            else if (sharedProperty.Name.EndsWith("MainChannelDirect"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    numValue = SydefenValueConverter.ConvertToInt32(value).Value;
                    command = "dummy";
                }
            }
            else if (sharedProperty.Name.EndsWith("MainVolume"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int num = SydefenValueConverter.ConvertToInt32(value).Value;
                    if (num > 100 || num < 0)
                    {
                        this.PrintMessageToDebugSp("Volume must be between 0 and 100.");
                        return;
                    }
                    command = command + ":" + num.ToString("000");
                }
            }

            if (!string.IsNullOrEmpty(command))
            {
                if (sharedProperty.Name.EndsWith("MainChannelDirect"))
                {
                    // Sends the number one digit at a time as single-digit channel commands, 100
                    // ms apart. For example 123 sends ":1", ":2" and ":3" after the MainChannel
                    // code, then returns so the "dummy" text is never sent.
                    var chars = numValue.ToString();
                    foreach (char chr in chars)
                    {
                        command = Commands["MainChannel"] + ":" + chr.ToString();
                        _panasonic.SendCommand(command);
                        System.Threading.Thread.Sleep(100);
                    }
                    return;
                }

                // Codes from Commands, with any appended argument, are sent as built.
                _panasonic.SendCommand(command);
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// GetStatus uses the same queued path as the poll timer, so a request made during a
        /// running poll is dropped.
        /// </summary>
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) { return; }
            if (_panasonic == null) { return; }

            InitiateStatusUpdate();
        }

        /// <summary>
        /// Accepts only strings that parse as absolute http or https URLs; anything else is ignored
        /// without a message. The address is built the same way as in the HbbTV trigger path, but
        /// there is no source switch before the request.
        /// </summary>
        private void SPHandler_ShowUrl(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) { return; }
            if (_panasonic == null) { return; }

            if (SydefenValueChecker.IsString(value))
            {
                string uri = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                Uri uriResult;
                bool valid = Uri.TryCreate(uri, UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                string err = "";
                if (valid && _panasonic.ShowUrl(string.Concat(_ip, _Property_TV.ApplicationUrl), uriResult, ref err) == false)
                {
                    this.PrintMessageToDebugSp("Error showing the url: " + err, true);
                }
            }
        }

        private void InitiateStatusUpdate()
        {
            if (_StatusUpdateInProgress == false)
            {
                // Queuing to the thread pool lets the timer thread or handler that asked for a
                // poll return at once.
                WaitCallback callback = new WaitCallback(DoStatusUpdate);
                System.Threading.ThreadPool.QueueUserWorkItem(callback);
            }
        }

        private void DoStatusUpdate(object state)
        {
            // Checked again because several calls can queue work before the first worker sets the
            // flag. A later worker that sees the flag already set returns without polling.
            if (_StatusUpdateInProgress == true) { return; }
            // Returns before the flag is set, so there is nothing to clear. The reconnect timer is
            // what restores the connection.
            if (_connected == false) { return; }
            _StatusUpdateInProgress = true;

            // Inquiries run in a fixed order: volume, mute, resolution, source, aspect ratio,
            // viewing mode, power, channel. A failure on volume, mute, source, aspect ratio or
            // viewing mode clears every status to null, marks the device disconnected and ends the
            // poll. Resolution failures are ignored, and power or channel failures null only their
            // own output.
            if (_panasonic != null)
            {
                try
                {
                    object[] objs = null;
                    string result;
                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QAV");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            // Every reply is reduced to the text after its last colon, e.g. a
                            // reply ending ":025" gives "025", parsed as 25. With no colon,
                            // LastIndexOf returns -1 and the whole string is kept.
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            int num = -1;
                            if (int.TryParse(result, out num))
                            {
                                _spOutStatusVolume.SendValue(num);
                            }
                            else
                            {
                                _spOutStatusVolume.SendValue(null);
                            }
                        }
                        // ConnectionState is reported true as soon as the first inquiry completes,
                        // even if its reply was empty.
                        _spOutConnectionState.SendValue(true);
                    }
                    catch (Exception)
                    {
                        // Setting _connected false here is what lets the reconnect timer
                        // reinitialise within 5 seconds.
                        SetAllStatusToUnknown();
                        _connected = false;
                        _spOutConnectionState.SendValue(false);
                        PrintMessageToDebugSp("Error requesting current volume - quit state requests.");
                        _StatusUpdateInProgress = false;
                        return;
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QAM");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            int num = -1;
                            if (int.TryParse(result, out num))
                            {
                                // Convert.ToBoolean on an int maps 0 to false and any other number
                                // to true. Unparsable text sends null.
                                _spOutStatusMute.SendValue(Convert.ToBoolean(num));
                            }
                            else
                            {
                                _spOutStatusMute.SendValue(null);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        SetAllStatusToUnknown();
                        _connected = false;
                        _spOutConnectionState.SendValue(false);
                        PrintMessageToDebugSp("Error requesting mute state - quit state requests.");
                        _StatusUpdateInProgress = false;
                        return;
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QIF");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            // Sent as raw text without any mapping. When this inquiry throws, the
                            // previous resolution value stays in place.
                            _spOutStatusResolution.SendValue(result);
                        }
                    }
                    catch (Exception)
                    {

                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QMI");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            // The raw code goes to StatusSource. Each flag is true only for an
                            // exact match, so at most one flag is true. An unknown code sets every
                            // flag false while StatusSource still shows the text.
                            _spOutStatusSource.SendValue(result);
                            _spOutStatusSourceAnalogeTv.SendValue(result == "TVA");
                            _spOutStatusSourceComponent1.SendValue(result == "C1");
                            _spOutStatusSourceDP.SendValue(result == "DP1");
                            _spOutStatusSourceDVBC.SendValue(result == "CAB");
                            _spOutStatusSourceDVBS.SendValue(result == "BS1");
                            _spOutStatusSourceDVBT.SendValue(result == "TVD");
                            _spOutStatusSourceFreesat.SendValue(result == "BS2");
                            _spOutStatusSourceHdmi1.SendValue(result == "H1");
                            _spOutStatusSourceHdmi2.SendValue(result == "H2");
                            _spOutStatusSourceHdmi3.SendValue(result == "H3");
                            _spOutStatusSourceHdmi4.SendValue(result == "H4");
                            _spOutStatusSourceSATIP.SendValue(result == "SIP");
                            _spOutStatusSourceSDUSB.SendValue(result == "SDU");
                            _spOutStatusSourceTv.SendValue(result == "TV");
                            _spOutStatusSourceVideo1.SendValue(result == "V1");
                            _spOutStatusSourceVideo2.SendValue(result == "V2");
                        }
                    }
                    catch (Exception)
                    {
                        SetAllStatusToUnknown();
                        _connected = false;
                        _spOutConnectionState.SendValue(false);
                        PrintMessageToDebugSp("Error requesting aspect ratio - quit state requests.");
                        _StatusUpdateInProgress = false;
                        return;
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QAS");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            // Same scheme as the source block: raw text to the string output, and
                            // each flag compared for equality with its code.
                            _spOutStatusAspectRatio.SendValue(result);
                            _spOutStatusAspectRatio16_9.SendValue(result == "FULL");
                            _spOutStatusAspectRatioJust.SendValue(result == "JUST");
                            _spOutStatusAspectRatio4_3.SendValue(result == "NORM");
                            _spOutStatusAspectRatioZoom.SendValue(result == "ZOOM");
                            _spOutStatusAspectRatio4_3Full.SendValue(result == "HFIL");
                            _spOutStatusAspectRatioSidecutJust.SendValue(result == "SJST");
                            _spOutStatusAspectRatioSidecutZoom.SendValue(result == "SZOM");
                            _spOutStatusAspectRatioAuto.SendValue(result == "SELF");
                            _spOutStatusAspectRatio14_9.SendValue(result == "14:9");
                            _spOutStatusAspectRatioHFull.SendValue(result == "HFULL");
                            _spOutStatusAspectRatioVFull.SendValue(result == "VFULL");
                        }
                    }
                    catch (Exception)
                    {
                        SetAllStatusToUnknown();
                        _connected = false;
                        _spOutConnectionState.SendValue(false);
                        PrintMessageToDebugSp("Error requesting viewing mode - quit state requests.");
                        _StatusUpdateInProgress = false;
                        return;
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QPC");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            // Same scheme for the viewing mode, using the codes that the
                            // ViewingMode entries in Commands send.
                            _spOutStatusViewingMode.SendValue(result);
                            _spOutStatusViewingModeDynamic.SendValue(result == "VVT");
                            _spOutStatusViewingModeNormal.SendValue(result == "STD");
                            _spOutStatusViewingModeThxCinema.SendValue(result == "THX");
                            _spOutStatusViewingModeThxBrightRoom.SendValue(result == "THB");
                            _spOutStatusViewingModeTrueCinema.SendValue(result == "CNM");
                            _spOutStatusViewingModeCinema.SendValue(result == "HTR");
                            _spOutStatusViewingModeCustom.SendValue(result == "CST");
                            _spOutStatusViewingModeMonitor.SendValue(result == "MON");
                            _spOutStatusViewingModeProfessionalDay.SendValue(result == "PR1");
                            _spOutStatusViewingModeProfessionalNight.SendValue(result == "PR2");
                        }
                    }
                    catch (Exception)
                    {
                        SetAllStatusToUnknown();
                        _connected = false;
                        _spOutConnectionState.SendValue(false);
                        PrintMessageToDebugSp("Error requesting viewing mode - quit state requests.");
                        _StatusUpdateInProgress = false;
                        return;
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QPW");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            int num = -1;
                            if (int.TryParse(result, out num))
                            {
                                // Same mapping as mute: 0 means off, nonzero means on, and
                                // unparsable text sends null.
                                _spOutStatusPower.SendValue(Convert.ToBoolean(num));
                            }
                            else
                            {
                                _spOutStatusPower.SendValue(null);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Unlike the earlier inquiries, a failure here nulls only this output and
                        // does not mark the device disconnected.
                        _spOutStatusPower.SendValue(null);
                    }

                    try
                    {
                        objs = _panasonic.SendInquiry("PAC_QAC");
                        if (objs != null && objs.Length > 0)
                        {
                            result = Convert.ToString(objs[0]);
                            var start = result.LastIndexOf(":");
                            result = result.Substring(start + 1, result.Length - start - 1);
                            int num = -1;
                            if (int.TryParse(result, out num))
                            {
                                _spOutStatusChannel.SendValue(num);
                            }
                            else
                            {
                                _spOutStatusChannel.SendValue(null);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        _spOutStatusChannel.SendValue(null);
                    }
                }
                catch (Exception)
                {
                    // Catches anything thrown outside the per-inquiry handlers. Execution then
                    // continues to the flag reset below.
                    PrintMessageToDebugSp("Exception requesting status.");
                }
            }

            // Reached on every path that did not return early, and each early return clears the
            // flag itself. A new poll can therefore start after any outcome.
            _StatusUpdateInProgress = false;
        }

        /// <summary>
        /// Sends null to the string and boolean status outputs, so consumers see unknown values
        /// rather than stale ones. DoStatusUpdate calls it before giving up on a failed required
        /// inquiry.
        /// </summary>
        private void SetAllStatusToUnknown()
        {
            _spOutStatusVolume.SendValue(null);
            _spOutStatusMute.SendValue(null);
            _spOutStatusResolution.SendValue(null);
            _spOutStatusPower.SendValue(null);
            _spOutStatusChannel.SendValue(null);
            _spOutStatusSource.SendValue(null);
            _spOutStatusSourceAnalogeTv.SendValue(null);
            _spOutStatusSourceComponent1.SendValue(null);
            _spOutStatusSourceDP.SendValue(null);
            _spOutStatusSourceDVBC.SendValue(null);
            _spOutStatusSourceDVBS.SendValue(null);
            _spOutStatusSourceDVBT.SendValue(null);
            _spOutStatusSourceFreesat.SendValue(null);
            _spOutStatusSourceHdmi1.SendValue(null);
            _spOutStatusSourceHdmi2.SendValue(null);
            _spOutStatusSourceHdmi3.SendValue(null);
            _spOutStatusSourceHdmi4.SendValue(null);
            _spOutStatusSourceSATIP.SendValue(null);
            _spOutStatusSourceSDUSB.SendValue(null);
            _spOutStatusSourceTv.SendValue(null);
            _spOutStatusSourceVideo1.SendValue(null);
            _spOutStatusSourceVideo2.SendValue(null);
            _spOutStatusViewingMode.SendValue(null);
            _spOutStatusViewingModeDynamic.SendValue(null);
            _spOutStatusViewingModeNormal.SendValue(null);
            _spOutStatusViewingModeThxCinema.SendValue(null);
            _spOutStatusViewingModeThxBrightRoom.SendValue(null);
            _spOutStatusViewingModeTrueCinema.SendValue(null);
            _spOutStatusViewingModeCinema.SendValue(null);
            _spOutStatusViewingModeCustom.SendValue(null);
            _spOutStatusViewingModeMonitor.SendValue(null);
            _spOutStatusViewingModeProfessionalDay.SendValue(null);
            _spOutStatusViewingModeProfessionalNight.SendValue(null);
            _spOutStatusAspectRatio.SendValue(null);
            _spOutStatusAspectRatio16_9.SendValue(null);
            _spOutStatusAspectRatioJust.SendValue(null);
            _spOutStatusAspectRatio4_3.SendValue(null);
            _spOutStatusAspectRatioZoom.SendValue(null);
            _spOutStatusAspectRatio4_3Full.SendValue(null);
            _spOutStatusAspectRatioSidecutJust.SendValue(null);
            _spOutStatusAspectRatioSidecutZoom.SendValue(null);
            _spOutStatusAspectRatioAuto.SendValue(null);
            _spOutStatusAspectRatio14_9.SendValue(null);
            _spOutStatusAspectRatioHFull.SendValue(null);
            _spOutStatusAspectRatioVFull.SendValue(null);
        }

        /// <summary>
        /// Acts only on a change. On → off starts CleanUp, off → on starts InitPanasonicTv, and a
        /// repeated value only reassigns the flag. The persisted DriverOnOff property is not
        /// written, so the next AfterLoad or TurnOn restores the configured value.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool result = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (result == true && DriverActivated == false)
                {
                    //turned On
                    Task.Factory.StartNew(() => InitPanasonicTv());
                }
                else if (result == false && DriverActivated == true)
                {
                    //turned off
                    Task.Factory.StartNew(() => CleanUp());

                }
                DriverActivated = result;
            }
        }
        private void InitPanasonicTv()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            // Both flags are reset, so a reinit after CleanUp or an interrupted poll starts from a
            // clean state.
            StopRequested = false;
            _StatusUpdateInProgress = false;
            try
            {
                //Create Target Folder first the the v-channelconfiguration is ready to use
                string destDir = PathDef.ApplicationCustomWww;
                // The custom web folder is created up front so that the first HbbTV publish can
                // copy into it.
                if (!Directory.Exists(destDir))
                {
                    try
                    {
                        Directory.CreateDirectory(destDir);
                    }
                    catch (Exception ex)
                    {
                        // A creation failure is traced to the error log but reaches Debug only in
                        // verbose mode. Init continues regardless.
                        this.PrintMessageToDebugSp(string.Concat("Error creating html root folder ", destDir, ": ", ex.Message), true, true);
                    }
                }

                // A new wrapper is built from the configured device name on every call. A null
                // _Property_TV throws here, and the catch below then skips starting the timers.
                _panasonic = new PanasonicTvWrapper(_Property_TV.UniqueDeviceName);
                string err = "";
                // On success, Init fills _ip, which the URL methods use afterwards.
                if (_panasonic.Init(ref _ip, ref err))
                {
                    PrintMessageToDebugSp(string.Concat("Init done - Component initialized. Current IP address of the device is ", _ip));
                    // ConnectionState reports a successful Init. The reachability check that
                    // follows sets only _connected, and that decides whether the first poll runs
                    // now.
                    _spOutConnectionState.SendValue(true);

                    _connected = CheckConnection();
                    if (_connected) { InitiateStatusUpdate(); }
                }
                else
                {
                    _connected = false;
                    _spOutConnectionState.SendValue(false);
                    PrintMessageToDebugSp(string.Concat("Init failed: ", err));
                }

                // Both timers start whether Init succeeded or failed. After a failure, _connected
                // is false, so the reconnect timer retries every 5 seconds.
                StartStateRequestTimer();
                StartConnectionCheckTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
                PrintMessageToDebugSp("Error initializing PanasonicTv: " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - start)));
        }
        /// <summary>
        /// Keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }
        /// <summary>
        /// Messages marked verboseOnly are dropped unless Verbose is set. Others go to the Debug
        /// output once InitStaticProperties has registered it, and also to the error trace,
        /// prefixed "PanasonicTv: ", when traceLog is true.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (verboseOnly == false || Verbose == true)
            {
                string msg = message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(msg);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("PanasonicTv: " + message);
                }
            }
        }
        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }
        #endregion
    }
}
