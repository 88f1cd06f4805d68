/*
 * Connects one networked audio device, reached through the _yamaha wrapper, to the component
 * framework by publishing its state as shared properties and forwarding incoming shared-property
 * values as device commands. InitStaticProperties and InitDynamicProperties register the fixed,
 * per-zone and per-input properties, and AfterLoad and TurnOn copy the stored settings into
 * runtime fields. SendValuesAfterAllComponentsAreTurnedOn starts InitYamahaMusicCast as a task,
 * which opens the wrapper, starts the polling thread and the one-second play-time timer, and reads
 * every state once. From then on UpdateThreadFunction calls RequestAllStates and only sends values
 * that compare as changed, using the _last* caches, while the timer moves the shown play time
 * forward between polls. CleanUp, reached from SimulationOff, TurnOff, Dispose or a driver-off
 * command, stops the timer and thread and closes the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Definitions.YamahaMusicCast;
using Sydefen.Component.Definitions.Communication;
using System.Threading;
using Sydefen.Utils;
using Sydefen.Utils.YamahaMusicCast;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System.Threading.Tasks;
using Sydefen.Definitions.Info;
using Sydefen.Component.PlugIn.Factory;
using Sydefen.Utils.String;

namespace Sydefen.ComponentProvider.Components.YamahaMusicCast
{
    /// <summary>
    /// Command handlers run on whatever thread delivers shared-property values, polling runs on its
    /// own thread, and track-time updates also run on timer threads. The fields below are shared by
    /// all three, which is why the cross-thread flags are marked volatile.
    /// </summary>
    public class YamahaMusicCastComponent : SydefenComponent
    {
        #region variables

        /// <summary>
        /// Created fresh by TimerTrackPlaytime_Start and set to null by TimerTrackPlaytime_Stop, so
        /// null means no timer is running.
        /// </summary>
        private System.Timers.Timer _TimerTrackPlaytime;

        /// <summary>
        /// Replaced on every InitYamahaMusicCast call after the previous instance is closed. Every
        /// command handler and RequestAllStates call it directly, so those paths need
        /// InitYamahaMusicCast to have run at least once.
        /// </summary>
        private Sydefen.Utils.YamahaMusicCast.YamahaMusicCastWrapper _yamaha;
        /// <summary>
        /// Runtime on/off switch for the driver. AfterLoad, TurnOn and TriggerAutostart overwrite
        /// it from the DriverOnOff property, and SPHandler_DriverOnOff overwrites it from the bus.
        /// Most command handlers return at once while it is false.
        /// </summary>
        private bool _DriverActivated = true;         //Treiber ist aktiviert
        /// <summary>
        /// Result of the wrapper's Init call. It is published once as the connection state; the
        /// later published state comes from _yamaha.IsConnected().
        /// </summary>
        private bool _connected = false;

        /// <summary>
        /// Loop condition of UpdateThreadFunction. CleanUp sets it to true to end the loop, and
        /// InitYamahaMusicCast clears it before starting a new thread.
        /// </summary>
        private bool _StopRequested = false;
        /// <summary>
        /// When true, the update thread polls every _CyclicUpdateDelay seconds. It is set from the
        /// CyclicStatusUpdate property or from the SpCyclicUpdate bus value.
        /// </summary>
        private volatile bool _CyclicUpdate = false;
        /// <summary>
        /// Interval in seconds between cyclic polls. The update thread multiplies it by 1000, so
        /// the default of 60 gives 60000 ms. A value of 0 lets a poll start on every 100 ms loop
        /// pass.
        /// </summary>
        private volatile int _CyclicUpdateDelay = 0;
        /// <summary>
        /// Set by the SpUpdate handler and cleared by the update thread after the next
        /// RequestAllStates call. That call also receives it as requestEverything, so only manual
        /// requests read network, location and device info.
        /// </summary>
        private volatile bool _ManualUpdateRequested = false;
        /// <summary>
        /// Null whenever no polling thread has been created. InitYamahaMusicCast only starts a
        /// thread while this is null, and CleanUp resets it to null so a later init can start a new
        /// one.
        /// </summary>
        private Thread _UpdateThread = null;
        /// <summary>
        /// Set to true on each loop pass and to false after the loop ends. CleanUp polls it to find
        /// out when the thread has really stopped.
        /// </summary>
        private volatile bool _UpdateThreadWorking = false;

        //Common
        private SharedProperty _spOutDebug = null;
        /// <summary>
        /// Boolean connection state. It gets null while starting up or cleaning up, and true or
        /// false after an init attempt.
        /// </summary>
        private SharedProperty _spOutConnectionState = null;

        //Driver Conf
        private SharedProperty _spInOutDriverOnOff = null;
        /// <summary>
        /// These two configuration properties are both published and writable from the bus. Their
        /// handlers only change the volatile runtime fields, not the stored component properties.
        /// </summary>
        private SharedProperty _spInOutCyclicUpdate = null;
        private SharedProperty _spInOutCyclicUpdateDelay = null;

        //Commands
        private SharedProperty _spInUpdate = null;
        /// <summary>
        /// Read-only outputs filled only by a full request (requestEverything) from
        /// System_GetDeviceInfo.
        /// </summary>
        private SharedProperty _spOutDeviceInfo_ModelName = null;
        private SharedProperty _spOutDeviceInfo_DeviceId = null;
        private SharedProperty _spOutDeviceInfo_SystemId = null;
        private SharedProperty _spOutDeviceInfo_SystemVersion = null;
        private SharedProperty _spOutDeviceInfo_ApiVersion = null;
        private SharedProperty _spOutDeviceInfo_OperationMode = null;
        private SharedProperty _spOutDeviceInfo_UpdateErrorCode = null;

        //Additionals
        private SharedProperty _spOutLocationInfo_Id = null;
        /// <summary>
        /// Location outputs, filled only by a full request.
        /// </summary>
        private SharedProperty _spOutLocationInfo_Name = null;
        private SharedProperty _spOutLocationInfo_StereoPairStatus = null;

        /// <summary>
        /// Network outputs, filled only by a full request from System_GetNetworkStatus. Each is
        /// sent on every full request, without any change check.
        /// </summary>
        private SharedProperty _spOutNetworkStatus_NetworkName = null;
        private SharedProperty _spOutNetworkStatus_Connection = null;
        private SharedProperty _spOutNetworkStatus_DHCP = null;
        private SharedProperty _spOutNetworkStatus_IP = null;
        private SharedProperty _spOutNetworkStatus_Gateway = null;
        private SharedProperty _spOutNetworkStatus_DNS = null;
        private SharedProperty _spOutNetworkStatus_WLAN_SSID = null;
        private SharedProperty _spOutNetworkStatus_WLAN_Strength = null;
        private SharedProperty _spOutNetworkStatus_WLANDIRECT_SSID = null;
        private SharedProperty _spOutNetworkStatus_Multicast_Ready =  null;
        private SharedProperty _spOutNetworkStatus_Multicast_DeviceType = null;
        private SharedProperty _spOutNetworkStatus_Multicast_ChildNumber = null;
        private SharedProperty _spOutNetworkStatus_Multicast_Channel = null;
        private SharedProperty _spOutNetworkStatus_Multicast_InitialJoinRunning = null;
        private SharedProperty _spOutNetworkStatus_MAC_LAN = null;
        private SharedProperty _spOutNetworkStatus_MAC_WLAN = null;
        private SharedProperty _spOutNetworkStatus_MAC_WLANDIRECT = null;
        private SharedProperty _spOutNetworkStatus_VTunerId = null;
        private SharedProperty _spOutNetworkStatus_AirplayPin = null;

        /// <summary>
        /// Input that carries a boolean for the device's auto power standby setting.
        /// </summary>
        private SharedProperty _spInFunction_Power_AutoPowerStandby = null;

        //Tuner
        private SharedProperty _spInFunction_TunerPreset_Next = null;
        private SharedProperty _spInFunction_TunerPreset_Previous = null;
        private SharedProperty _spInFunction_Tuner_SetFrequencyAm = null;
        private SharedProperty _spInFunction_Tuner_SetFrequencyFm = null;
        private SharedProperty _spInFunction_Tuner_SetFrequencyDab = null;
        private SharedProperty _spInFunction_DabService_Next = null;
        private SharedProperty _spInFunction_DabService_Previous = null;

        //NetUsb (Spotify etc)
        private SharedProperty _spInFunction_NetUsbPreset_Store = null;
        /// <summary>
        /// Input commands that map to NetUsb_SetPlayback, NetUsb_StorePreset and the repeat and
        /// shuffle toggles.
        /// </summary>
        private SharedProperty _spInFunction_NetUsbPlayback_Stop = null;
        private SharedProperty _spInFunction_NetUsbPlayback_Play = null;
        private SharedProperty _spInFunction_NetUsbPlayback_Pause = null;
        private SharedProperty _spInFunction_NetUsbPlayback_Previous = null;
        private SharedProperty _spInFunction_NetUsbPlayback_Next = null;
        private SharedProperty _spInFunction_NetUsbPlayback_FastRewind = null;
        private SharedProperty _spInFunction_NetUsbPlayback_FastForward = null;
        private SharedProperty _spInFunction_NetUsbPlayback_RepeatToggle = null;
        private SharedProperty _spInFunction_NetUsbPlayback_ShuffleToggle = null;

        /// <summary>
        /// Play-info outputs. Most go through CheckAndSetNetUsbPlayInfoSp with a matching
        /// _lastPlayState_* cache. The HHMMSS, remaining and progress outputs are sent directly by
        /// RequestAllStates and UpdateTrackTimes.
        /// </summary>
        private SharedProperty _spOutNetUsbPlayInfo_Input = null;
        private SharedProperty _spOutNetUsbPlayInfo_PlayQueueType = null;
        private SharedProperty _spOutNetUsbPlayInfo_PlaybackString = null;
        private SharedProperty _spOutNetUsbPlayInfo_Playback = null;
        private SharedProperty _spOutNetUsbPlayInfo_Play = null;
        private SharedProperty _spOutNetUsbPlayInfo_Stop = null;
        private SharedProperty _spOutNetUsbPlayInfo_Pause = null;
        private SharedProperty _spOutNetUsbPlayInfo_Repeat = null;
        private SharedProperty _spOutNetUsbPlayInfo_Repeat_One = null;
        private SharedProperty _spOutNetUsbPlayInfo_Repeat_All = null;
        private SharedProperty _spOutNetUsbPlayInfo_Shuffle = null;
        private SharedProperty _spOutNetUsbPlayInfo_Artist = null;
        private SharedProperty _spOutNetUsbPlayInfo_Album = null;
        private SharedProperty _spOutNetUsbPlayInfo_Track = null;
        private SharedProperty _spOutNetUsbPlayInfo_AlbumArtUrl = null;
        private SharedProperty _spOutNetUsbPlayInfo_AlbumArtId = null;
        private SharedProperty _spOutNetUsbPlayInfo_UsbDeviceType = null;
        private SharedProperty _spOutNetUsbPlayInfo_AutoStopped = null;
        private SharedProperty _spOutNetUsbPlayInfo_Attribute = null;
        private SharedProperty _spOutNetUsbPlayInfo_PlayTime = null;
        private SharedProperty _spOutNetUsbPlayInfo_PlayTimeHHMMSS = null;
        private SharedProperty _spOutNetUsbPlayInfo_TotalTime = null;
        private SharedProperty _spOutNetUsbPlayInfo_TotalTimeHHMMSS = null;
        private SharedProperty _spOutNetUsbPlayInfo_RemainingHHMMSS = null;
        private SharedProperty _spOutNetUsbPlayInfo_TimeProgress = null;
        
        //Zone Specific
        private Dictionary<string, object> _lastPower = null;
        /// <summary>
        /// One cache per zone status item, keyed by zone name. Each starts as null and is created
        /// on first use by GetLastValue.
        /// </summary>
        private Dictionary<string, object> _lastSleep = null;
        private Dictionary<string, object> _lastVolume = null;
        private Dictionary<string, object> _lastMute = null;
        private Dictionary<string, object> _lastMaxVolume = null;
        private Dictionary<string, object> _lastInput = null;
        private Dictionary<string, object> _lastDistEnable = null;
        private Dictionary<string, object> _lastEqualMode = null;
        private Dictionary<string, object> _lastEqualLow = null;
        private Dictionary<string, object> _lastEqualMid = null;
        private Dictionary<string, object> _lastEqualHigh = null;
        private Dictionary<string, object> _lastLinkControl = null;

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        //NetUSB play infos
        private object _lastPlayState_playback = null;
        /// <summary>
        /// Last value sent for each play-info output. CheckAndSetNetUsbPlayInfoSp compares against
        /// these before sending and then overwrites them.
        /// </summary>
        private object _lastPlayState_shuffle = null;
        private object _lastPlayState_repeat = null;
        private object _lastPlayState_input = null;
        private object _lastPlayState_playQueueType = null;
        private object _lastPlayState_playtime = null;
        private object _lastPlayState_totalTime = null;
        private object _lastPlayState_artist = null;
        private object _lastPlayState_album = null;
        private object _lastPlayState_track = null;
        private object _lastPlayState_albumArtUrl = null;
        private object _lastPlayState_albumArtId = null;
        private object _lastPlayState_UsbDeviceType = null;
        private object _lastPlayState_AutoStopped = null;
        private object _lastPlayState_Attribute = null;

        /// <summary>
        /// TimeSpan.MinValue means not yet read from the device. RequestAllStates overwrites both
        /// values from play_time and total_time, and UpdateTrackTimes moves _trackRuntimeCurrent
        /// forward between polls.
        /// </summary>
        private TimeSpan _trackRuntimeTotal = TimeSpan.MinValue;
        private TimeSpan _trackRuntimeCurrent = TimeSpan.MinValue;
        /// <summary>
        /// Wall-clock time of the previous UpdateTrackTimes call, used to work out how much time to
        /// add. DateTime.MinValue means there was no previous call.
        /// </summary>
        private DateTime _lastTrackRuntimeUpdate = DateTime.MinValue;

        /// <summary>
        /// True only when the last poll reported playback "play". It controls whether
        /// UpdateTrackTimes advances and publishes the play time.
        /// </summary>
        private bool _isPlaying = false;


        #endregion

        #region public properties

        //Spezifische Properties
        public InputChannelList _Property_Inputs
        {
            // Typed views over the component property store. Each getter casts the stored object,
            // so the stored value must have exactly the cast type or the unboxing throws.
            get { return (InputChannelList)GetValue("Inputs"); }
            set { SetValue("Inputs", value); }
        }

        //Treiber Optionen
        public bool _Property_Autostart
        {
            // Backed by the "DriverOnOff" property key, not by a key named Autostart.
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public string _Property_Device
        {
            get { return (string)GetValue("Device"); }
            set { SetValue("Device", value); }
        }

        public int _Property_Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        public int _Property_Timeout
        {
            get { return (int)GetValue("Timeout"); }
            set { SetValue("Timeout", value); }
        }

        public int _Property_UpdateDelay
        {
            // Seconds between cyclic polls, stored under "CyclicStatusUpdateDelay".
            get { return (int)GetValue("CyclicStatusUpdateDelay"); }
            set { SetValue("CyclicStatusUpdateDelay", value); }
        }

        public bool _Property_CyclicUpdate
        {
            get { return (bool)GetValue("CyclicStatusUpdate"); }
            set { SetValue("CyclicStatusUpdate", value); }
        }

        #endregion

        #region Initialize
        //*****************************************************************************************
        // Inits static properties, that are not updated during simulation
        // e.g. "Display-Name" etc.
        //*****************************************************************************************
        public override void InitStaticProperties()
        {
            // The base class is called first, and then the configuration properties are added with
            // their defaults: an empty input list, an empty device string, a timeout of 5 seconds,
            // the driver off, a 60 second delay and cyclic update on.
            base.InitStaticProperties();

            // The Inputs list sets which input-switch shared properties InitDynamicProperties
            // creates, one per zone and per input.
            AddProperty("Inputs", typeof(InputChannelList), 0, new InputChannelList());
            AddProperty("Device", typeof(string), 0, "");
            AddProperty("Timeout", typeof(int), 0, 5);
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("CyclicStatusUpdateDelay", typeof(int), 0, 60); //60s
            AddProperty("CyclicStatusUpdate", typeof(bool), 0, true);

            // Output-only shared properties take just a name and a value type. Input shared
            // properties take a list of accepted value types and a delegate that runs when a value
            // arrives.
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(Boolean));

            // This is both an output and an input. It is published as a DataPointBooleanValue and
            // accepts a plain Boolean or a DataPointBooleanValue, which is handled by
            // SPHandler_DriverOnOff.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
                new Type[] { typeof(Boolean), typeof(DataPointBooleanValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff));

            _spInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate", typeof(DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdate));

            // The delay is exchanged as an unsigned 8-bit data point, so values coming in over the
            // bus range from 0 to 255 seconds.
            _spInOutCyclicUpdateDelay = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdateDelay", typeof(DataPoint8BitUnsignedValue),
                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdateDelay));

            // Accepts any value. Any incoming value triggers a full state request through
            // SPHandler_RequestAllStates; the value itself is ignored.
            _spInUpdate = SharedProperties.AddSharedProperty(GetID, "SpUpdate", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_RequestAllStates));
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String));
            // Device info outputs are all strings.
            _spOutDeviceInfo_ModelName = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_ModelName", typeof(String));
            _spOutDeviceInfo_DeviceId = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_DeviceId", typeof(String));
            _spOutDeviceInfo_SystemId = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_SystemId", typeof(String));
            _spOutDeviceInfo_SystemVersion = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_SystemVersion", typeof(String));
            _spOutDeviceInfo_ApiVersion = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_ApiVersion", typeof(String));
            _spOutDeviceInfo_OperationMode = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_OperationMode", typeof(String));
            _spOutDeviceInfo_UpdateErrorCode = SharedProperties.AddSharedProperty(GetID, "DeviceInfo_UpdateErrorCode", typeof(String));

            _spOutLocationInfo_Id = SharedProperties.AddSharedProperty(GetID, "LocationInfo_Id", typeof(String));
            _spOutLocationInfo_Name = SharedProperties.AddSharedProperty(GetID, "LocationInfo_Name", typeof(String));
            _spOutLocationInfo_StereoPairStatus = SharedProperties.AddSharedProperty(GetID, "LocationInfo_StereoPairStatus", typeof(String));

            // Network outputs: DHCP and the multicast flags are Boolean, WLAN strength, child
            // number and channel are int, and the rest are strings.
            _spOutNetworkStatus_NetworkName = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_NetworkName", typeof(String));
            _spOutNetworkStatus_Connection = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Connection", typeof(String));
            _spOutNetworkStatus_DHCP = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_DHCP", typeof(Boolean));
            _spOutNetworkStatus_IP = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_IP", typeof(String));
            _spOutNetworkStatus_Gateway = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Gateway", typeof(String));
            _spOutNetworkStatus_DNS = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_DNS", typeof(String));
            _spOutNetworkStatus_WLAN_SSID = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_WLAN_SSID", typeof(String));
            _spOutNetworkStatus_WLAN_Strength = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_WLAN_Strength", typeof(int));
            _spOutNetworkStatus_WLANDIRECT_SSID = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_WLANDIRECT_SSID", typeof(String));
            _spOutNetworkStatus_Multicast_Ready = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Multicast_Ready", typeof(Boolean));
            _spOutNetworkStatus_Multicast_DeviceType = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Multicast_DeviceType", typeof(String));
            _spOutNetworkStatus_Multicast_ChildNumber = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Multicast_ChildNumber", typeof(int));
            _spOutNetworkStatus_Multicast_Channel = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Multicast_Channel", typeof(int));
            _spOutNetworkStatus_Multicast_InitialJoinRunning = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_Multicast_InitialJoinRunning", typeof(Boolean));
            _spOutNetworkStatus_MAC_LAN = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_MAC_LAN", typeof(String));
            _spOutNetworkStatus_MAC_WLAN = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_MAC_WLAN", typeof(String));
            _spOutNetworkStatus_MAC_WLANDIRECT = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_MAC_WLANDIRECT", typeof(String));
            _spOutNetworkStatus_VTunerId = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_VTunerId", typeof(String));
            _spOutNetworkStatus_AirplayPin = SharedProperties.AddSharedProperty(GetID, "NetworkStatus_AirplayPin", typeof(String));

            // Each command input names the .NET types it accepts; object means any value works as
            // a trigger.
            _spInFunction_Power_AutoPowerStandby = SharedProperties.AddSharedProperty(GetID, "Function_Power_AutoPowerStandby", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_Power_AutoPowerStandby));

            //Tuner
            _spInFunction_TunerPreset_Next = SharedProperties.AddSharedProperty(GetID, "Function_TunerPreset_Next", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_TunerPreset_Next));
            // The AM, FM and DAB frequency inputs accept double, and the handlers convert the
            // value to an integer before sending it.
            _spInFunction_TunerPreset_Previous = SharedProperties.AddSharedProperty(GetID, "Function_TunerPreset_Previous", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_TunerPreset_Previous));
            _spInFunction_Tuner_SetFrequencyAm = SharedProperties.AddSharedProperty(GetID, "Function_Tuner_SetFrequencyAm", new Type[] { typeof(double) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_Tuner_SetFrequencyAm));
            _spInFunction_Tuner_SetFrequencyFm = SharedProperties.AddSharedProperty(GetID, "Function_Tuner_SetFrequencyFm", new Type[] { typeof(double) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_Tuner_SetFrequencyFm));
            _spInFunction_Tuner_SetFrequencyDab = SharedProperties.AddSharedProperty(GetID, "Function_Tuner_SetFrequencyDab", new Type[] { typeof(double) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_Tuner_SetFrequencyDab));
            _spInFunction_DabService_Next = SharedProperties.AddSharedProperty(GetID, "Function_DabService_Next", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_DabService_Next));
            _spInFunction_DabService_Previous = SharedProperties.AddSharedProperty(GetID, "Function_DabService_Previous", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_DabService_Previous));

            //NetUsb
            _spInFunction_NetUsbPreset_Store = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPreset_Store", new Type[] { typeof(byte) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPreset_Store));
            // Play commands accept any value. Fast rewind and fast forward accept bool, where true
            // starts the motion and false ends it.
            _spInFunction_NetUsbPlayback_Stop = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_Stop", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_Stop));
            _spInFunction_NetUsbPlayback_Play = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_Play", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_Play));
            _spInFunction_NetUsbPlayback_Pause = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_Pause", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_Pause));
            _spInFunction_NetUsbPlayback_Previous = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_Previous", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_Previous));
            _spInFunction_NetUsbPlayback_Next = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_Next", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_Next));
            _spInFunction_NetUsbPlayback_FastRewind = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_FastRewind", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_FastRewind));
            _spInFunction_NetUsbPlayback_FastForward = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_FastForward", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_FastForward));
            _spInFunction_NetUsbPlayback_RepeatToggle = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_RepeatToggle", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_RepeatToggle));
            _spInFunction_NetUsbPlayback_ShuffleToggle = SharedProperties.AddSharedProperty(GetID, "Function_NetUsbPlayback_ShuffleToggle", new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CommandReceived_Function_NetUsbPlayback_ShuffleToggle));

            // Play-info outputs: playback and repeat as byte codes plus bool flags, times as int
            // seconds and as HH:MM:SS strings, and progress as a percentage.
            _spOutNetUsbPlayInfo_Input = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Input", typeof(String));
            _spOutNetUsbPlayInfo_PlayQueueType = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_PlayQueueType", typeof(String));
            _spOutNetUsbPlayInfo_Playback = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Playback", typeof(byte));
            _spOutNetUsbPlayInfo_PlaybackString = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_PlaybackString", typeof(String));
            _spOutNetUsbPlayInfo_Play = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Play", typeof(bool));
            _spOutNetUsbPlayInfo_Stop = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Stop", typeof(bool));
            _spOutNetUsbPlayInfo_Pause = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Pause", typeof(bool));
            _spOutNetUsbPlayInfo_Repeat = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Repeat", typeof(byte));
            _spOutNetUsbPlayInfo_Repeat_One = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_RepeatOne", typeof(bool));
            _spOutNetUsbPlayInfo_Repeat_All = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_RepeatAll", typeof(bool));
            _spOutNetUsbPlayInfo_Shuffle = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Shuffle", typeof(bool));
            _spOutNetUsbPlayInfo_PlayTime = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_PlayTime", typeof(int));
            _spOutNetUsbPlayInfo_TotalTime = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_TotalTime", typeof(int));
            _spOutNetUsbPlayInfo_TotalTimeHHMMSS = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_TotalTimeHHMMSS", typeof(string));
            _spOutNetUsbPlayInfo_PlayTimeHHMMSS = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_PlayTimeHHMMSS", typeof(string));
            _spOutNetUsbPlayInfo_RemainingHHMMSS = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_RemainingTimeHHMMSS", typeof(string));
            _spOutNetUsbPlayInfo_TimeProgress = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_TimeProgress", typeof(int));
            _spOutNetUsbPlayInfo_Artist = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Artist", typeof(String));
            _spOutNetUsbPlayInfo_Album = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Album", typeof(String));
            _spOutNetUsbPlayInfo_Track = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Track", typeof(String));
            _spOutNetUsbPlayInfo_AlbumArtUrl = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_AlbumArtUrl", typeof(String));
            _spOutNetUsbPlayInfo_AlbumArtId = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_AlbumArtId", typeof(int));
            _spOutNetUsbPlayInfo_UsbDeviceType = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_UsbDeviceType", typeof(String));
            _spOutNetUsbPlayInfo_AutoStopped = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_AutoStopped", typeof(bool));
            _spOutNetUsbPlayInfo_Attribute = SharedProperties.AddSharedProperty(GetID, "NetUsbPlayInfo_Attribute", typeof(long));

             //Zones
             foreach (string zone in Globals.Zones)
            {
                // For each zone in Globals.Zones, twelve status outputs and thirteen command
                // inputs are registered. HelperFunctions builds the names from the zone and a
                // suffix, and the command handlers later get the zone back from the name.
                string spname = null;

                //Status
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Power");
                // Status outputs are registered with no accepted types and no handler, so they are
                // output-only.
                SharedProperties.AddSharedProperty(GetID, spname, typeof(Boolean), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Sleep");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Volume");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Mute");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(Boolean), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_MaxVolume");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Input");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(string), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_DistributionEnable");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(Boolean), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Equalizer_Mode");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(string), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Equalizer_Low");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Equalizer_Mid");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_Equalizer_High");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(int), null, null);
                spname = HelperFunctions.GetStatusSpNameFromZoneName(zone, "Status_LinkControl");
                SharedProperties.AddSharedProperty(GetID, spname, typeof(string), null, null);

                //Function
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Power_PowerOnOff");
                // Command inputs pass null as the value type and give an accepted-type list plus a
                // handler, so they are input-only. All zones share the same handler, which tells
                // zones apart by the shared property's name.
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Power_PowerOnOff));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Power_PowerToggle");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Power_PowerToggle));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Sleep_TimerSet");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Sleep_TimerSet));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Sleep_TimerCancel");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Sleep_TimerCancel));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Volume_Set");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Volume_Set));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Volume_Increment");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Volume_Increment));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Volume_Decrement");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Volume_Decrement));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_Volume_Mute");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_Volume_Mute));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_TunerPreset_Recal_AM");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_AM));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_TunerPreset_Recal_FAM");
                // The name carries the suffix "_FAM", but the FM handler is bound to it.
                // GetAdditionalInfo matches the same suffix to the Recal_FM display text.
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_FM));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_TunerPreset_Recal_DAB");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_DAB));
                spname = HelperFunctions.GetCommandSpNameFromZoneName(zone, "Function_NetUsbPreset_Recal");
                SharedProperties.AddSharedProperty(GetID, spname, null, new Type[] { typeof(uint) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_Function_NetUsbPreset_Recal));
            }
        }

        //*****************************************************************************************
        // Runs after all components are loaded
        // e.g. for initial values, that are only send once and if they change
        //*****************************************************************************************
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // Sends the starting values: the driver flag as a data point, null for the connection
            // state until init decides, and then the cyclic settings loaded in AfterLoad.
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
            _spOutConnectionState.SendValue(null);

            // InitYamahaMusicCast connects to the device and polls it, which can take up to the
            // timeout, so it runs as a separate task and this method returns without waiting.
            if (_DriverActivated)
            {
                //On a separate thread for non blocking!
                Task.Factory.StartNew(() => InitYamahaMusicCast());
            }

            // The property values are copied into the volatile fields again before publishing, so
            // the bus sees the stored configuration.
            _CyclicUpdate = _Property_CyclicUpdate;
            _spInOutCyclicUpdate.SendValue(_CyclicUpdate);

            _CyclicUpdateDelay = _Property_UpdateDelay;
            _spInOutCyclicUpdateDelay.SendValue(_CyclicUpdateDelay);
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            //DisplayName translations
            if (!string.IsNullOrEmpty(spName) && spinf != null)
            {
                // Looked up first so that the final display name can also be stored on the shared
                // property.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

                // Only the last part of the name is compared, because the part before it changes
                // with the zone. Each match replaces the text after the last '#' with a resource
                // string by calling TranslateDynSpName.
                if (spName.EndsWith("Status_Power"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Power");
                }
                else if (spName.EndsWith("Status_Sleep"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Sleep");
                }
                else if (spName.EndsWith("Status_Volume"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Volume");
                }
                else if (spName.EndsWith("Status_Mute"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Mute");
                }
                else if (spName.EndsWith("Status_MaxVolume"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_MaxVolume");
                }
                else if (spName.EndsWith("Status_Input"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Input");
                }
                else if (spName.EndsWith("Status_DistributionEnable"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_DistributionEnable");
                }
                else if (spName.EndsWith("Status_Equalizer_Mode"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Equalizer_Mode");
                }
                else if (spName.EndsWith("Status_Equalizer_Low"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Equalizer_Low");
                }
                else if (spName.EndsWith("Status_Equalizer_Mid"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Equalizer_Mid");
                }
                else if (spName.EndsWith("Status_Equalizer_High"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_Equalizer_High");
                }
                else if (spName.EndsWith("Status_LinkControl"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Status_LinkControl");
                }
                else if (spName.EndsWith("Function_Power_PowerOnOff"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Power_PowerOnOff");
                }
                else if (spName.EndsWith("Function_Power_PowerToggle"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Power_PowerToggle");
                }
                else if (spName.EndsWith("Function_Sleep_TimerSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Sleep_TimerSet");
                }
                else if (spName.EndsWith("Function_Sleep_TimerCancel"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Sleep_TimerCancel");
                }
                else if (spName.EndsWith("Function_Volume_Set"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Volume_Set");
                }
                else if (spName.EndsWith("Function_Volume_Increment"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Volume_Increment");
                }
                else if (spName.EndsWith("Function_Volume_Decrement"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Volume_Decrement");
                }
                else if (spName.EndsWith("Function_Volume_Mute"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_Volume_Mute");
                }
                else if (spName.EndsWith("Function_TunerPreset_Recal_AM"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_TunerPreset_Recal_AM");
                }
                else if (spName.EndsWith("Function_TunerPreset_Recal_FAM"))
                {
                    // Names ending in "_FAM" get the text from the "Recal_FM" resource key, which
                    // matches the handler bound to them in InitStaticProperties.
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_TunerPreset_Recal_FM");
                }
                else if (spName.EndsWith("Function_TunerPreset_Recal_DAB"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_TunerPreset_Recal_DAB");
                }
                else if (spName.EndsWith("Function_NetUsbPreset_Recal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "YamahaMusicCast.Function_NetUsbPreset_Recal");
                }

                //global translations
                if (spName.Contains("Commands"))
                {
                    // Runs after the suffix translation. Folder words found in the internal name
                    // are replaced by localized folder names in the display name. Replace is
                    // case-sensitive, so only these exact spellings change.
                    spinf.DisplayName = spinf.DisplayName.Replace("Commands", PDRes.GetString("YamahaMusicCast.FolderCommands"));
                }
                if (spName.Contains("Inputs"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Inputs", PDRes.GetString("YamahaMusicCast.FolderInputs"));
                }
                if (spName.Contains("Status"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Status", PDRes.GetString("YamahaMusicCast.FolderStatus"));
                }
                if (spName.Contains("Zones"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Zones", PDRes.GetString("YamahaMusicCast.FolderZones"));
                }
                // For names that contain "Zones", the zone identifiers "main" and "zone2" to
                // "zone4" are also replaced by localized zone names.
                if (spName.Contains("Zones"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("main", PDRes.GetString("YamahaMusicCast.ZoneMain"));
                    spinf.DisplayName = spinf.DisplayName.Replace("zone2", PDRes.GetString("YamahaMusicCast.Zone2"));
                    spinf.DisplayName = spinf.DisplayName.Replace("zone3", PDRes.GetString("YamahaMusicCast.Zone3"));
                    spinf.DisplayName = spinf.DisplayName.Replace("zone4", PDRes.GetString("YamahaMusicCast.Zone4"));
                }

                //Store the display name permanently in the sp
                if (sp != null)
                {
                    // Only a non-empty result is stored, so a failed or empty translation does not
                    // clear a display name already set on the shared property.
                    if (!string.IsNullOrEmpty(spinf.DisplayName))
                    {
                        sp.DisplayName = spinf.DisplayName;
                    }
                }
            }
        }

        private static string TranslateDynSpName(string spName, string resKey)
        {
            string newDisplayname;

            try
            {
                // Keeps everything up to and including the last '#' and appends the translated
                // text. For example "A#B#Status_Power" becomes "A#B#" plus the text for the
                // resource key. With no '#', LastIndexOf returns -1 and Substring throws, so the
                // catch returns spName unchanged.
                int lastIndexOfDynNameDivider = spName.LastIndexOf("#", StringComparison.Ordinal);
                newDisplayname = spName.Substring(0, lastIndexOfDynNameDivider) + "#";
                newDisplayname += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Any failure is traced, and the untranslated internal name is used as the display
                // name.
                SimpleTrace.Error(ex.ToString());
                newDisplayname = spName;
            }

            return newDisplayname;
        }

        //*****************************************************************************************
        // End of simulation (with powerline change). If "TurnOn" was not called, "TurnOff" will be called after 'SimulationOff'.
        //*****************************************************************************************
        public override void SimulationOff()
        {
            // Stops the device work before the base class ends the simulation.
            CleanUp();

            base.SimulationOff();
        }

        private void CleanUp()
        {
            // Shared teardown for SimulationOff, TurnOff, Dispose and the driver-off command, so
            // it can run several times. The null-conditional calls let it run before
            // InitYamahaMusicCast has ever created anything. Time taken is measured with TickCount
            // and traced at the end.
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int ticks = Environment.TickCount;
            try
            {
                // The timer is stopped first so that UpdateTrackTimes no longer sends play-time
                // values while the thread and the wrapper are shut down.
                TimerTrackPlaytime_Stop();

                _spOutConnectionState?.SendValue(null);

                // Asks the update thread to leave its loop after the current pass.
                _StopRequested = true;
                int timeoutTicks = Environment.TickCount;
                // Waits up to 2000 ms, checking every 100 ms, for the thread to clear
                // _UpdateThreadWorking. A pass stuck in a slow device request can take longer than
                // that.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(timeoutTicks, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_UpdateThreadWorking)
                {
                    // Only reached when the thread is still marked working after the wait.
                    _UpdateThread?.Abort();
                }

                // The wrapper is closed after the thread has stopped or been aborted, so no poll
                // is using it at that moment.
                _yamaha?.Close();

                // Lets the next InitYamahaMusicCast create a new thread, because it only starts
                // one while this field is null.
                _UpdateThread = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - ticks) + "ms");
            PrintMessageToDebugSp("Clean up done.", false);
        }

        //*****************************************************************************************
        // Initializes dynamic Properties allowing flexible IO counts.
        //	 - Call Base-Class function first!
        //*****************************************************************************************
        public override void InitDynamicProperties()
        {
            // After the base call, one input-switch command shared property is added for each pair
            // of zone and configured input channel. For example, 2 zones and 3 inputs give 6
            // properties. All of them use SPHandler_ZoneCommandReceived_SwitchInput, which reads
            // the zone and the input from the name.
            base.InitDynamicProperties();

            //Zone spezific command input shared properties
            foreach (string zone in Globals.Zones)
            {
                // Goes over the current Inputs property. TriggerInputChannelsChanged keeps these
                // properties in step when the list is edited later.
                foreach (InputChannel inpChannel in _Property_Inputs.Values)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCommandSpNameFromZoneName(zone, inpChannel.Name), null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ZoneCommandReceived_SwitchInput));
                }
            }
        }

        //*****************************************************************************************
        // Called if the configuration was loaded (Load for Edit/Simulation)
        //*****************************************************************************************
        public override void AfterLoad()
        {
            base.AfterLoad();

            //Activate driver if set in options
            _DriverActivated = _Property_Autostart;

            // Copies the configured device address into the input list, as TriggerDevice and
            // TriggerInputChannelsChanged also do.
            _Property_Inputs.RemoteIp = _Property_Device;

            _CyclicUpdateDelay = _Property_UpdateDelay;
            _CyclicUpdate = _Property_CyclicUpdate;

            // The stored cyclic settings are copied to the volatile fields before the thread could
            // read them. RuntimeValuesLoad is empty.
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // CleanUp runs before the base Dispose, so the thread, timer and wrapper are released
            // while the component is still valid.
            CleanUp();
            base.Dispose();
        }

        //****************************************************************************************
        // Will be called at the beginning of the Simulation. If the ride through mode is not usable, it is not called.
        //****************************************************************************************
        public override void TurnOn()
        {
            base.TurnOn();
            // Resets the runtime driver flag from the stored setting at the start of each
            // simulation, discarding any bus change from an earlier run.
            _DriverActivated = _Property_Autostart;
        }

        //****************************************************************************************
        // Will be called at the end of the Simulation.
        //****************************************************************************************
        public override void TurnOff()
        {
            // Stops all device work before the base class turns the component off.
            CleanUp();
            base.TurnOff();
        }

        /// <summary>
        /// Will be called whenever a property changed from dialog or serializer
        /// </summary>
        /// <param name="sInternalPropertyName"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the property first. The component-specific handlers only run
            // when the base returns false, and each returns whether it accepted the value and can
            // fill errorMessage.
            bool triggerOk = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!triggerOk)
            {
                if (sInternalPropertyName == "Device")
                {
                    triggerOk = TriggerDevice(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Inputs")
                {
                    triggerOk = TriggerInputChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Port")
                {
                    triggerOk = TriggerPort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Timeout")
                {
                    triggerOk = TriggerTimeout(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    triggerOk = TriggerAutostart(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicStatusUpdate")
                {
                    triggerOk = TriggerCyclicUpdate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicStatusUpdateDelay")
                {
                    triggerOk = TriggerCyclicUpdateDelay(value, ref errorMessage);
                }
            }
            return triggerOk;
        }

        //****************************************************************************************
        // Trigger an Input-Channel name change
        //****************************************************************************************
        private bool TriggerInputChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // A value that is not an InputChannelList throws here. The exception is caught,
                // traced and returned through ErrorMessage with the result false.
                InputChannelList newInputChannelList = (InputChannelList)Value;
                //set property to new value
                bRetVal = SetDynamicSharedProperties(newInputChannelList);
                // The device address is set again on the current Inputs list.
                _Property_Inputs.RemoteIp = _Property_Device;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool SetDynamicSharedProperties(InputChannelList newList)
        {
            bool ret = true;

            try
            {
                // The trimmer gets the new list, the current Inputs list, the shared-property
                // collection and the switch-input handler, and brings the per-zone input
                // properties into line with the new list. Any exception is traced and turns into
                // false, without an error message.
                YamahaMusicCastChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_ZoneCommandReceived_SwitchInput,
                    newList,
                    _Property_Inputs,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        //****************************************************************************************
        // Trigger an Device change
        //****************************************************************************************
        private bool TriggerDevice(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Stores the new address and copies it into the input list. The connection already
                // open is not changed; the address is used the next time InitYamahaMusicCast runs.
                _Property_Device = Convert.ToString(Value);
                _Property_Inputs.RemoteIp = _Property_Device;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        //****************************************************************************************
        // Trigger an Port change
        //****************************************************************************************
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Convert.ToInt32 throws for text that is not a number or is out of the Int32
                // range. The exception is caught and reported through ErrorMessage.
                _Property_Port = Convert.ToInt32(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        //****************************************************************************************
        // Trigger an Timeout change
        //****************************************************************************************
        private bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Stored in seconds; InitYamahaMusicCast multiplies it by 1000 when it creates the
                // wrapper, so the default of 5 becomes 5000.
                _Property_Timeout = Convert.ToInt32(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        //****************************************************************************************
        // Trigger an Cyclic update change
        //****************************************************************************************
        private bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Both the stored property and the volatile field are updated, so the running
                // update thread sees the change on its next pass.
                _Property_CyclicUpdate = Convert.ToBoolean(Value);
                _CyclicUpdate = _Property_CyclicUpdate;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        //****************************************************************************************
        // Trigger an Cyclic update delay change
        //****************************************************************************************
        private bool TriggerCyclicUpdateDelay(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Convert.ToUInt16 accepts only 0 to 65535. A value such as -1 or 70000 throws
                // OverflowException, which is caught and makes the trigger return false with the
                // message.
                _Property_UpdateDelay = Convert.ToUInt16(Value);
                _CyclicUpdateDelay = _Property_UpdateDelay;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        //****************************************************************************************
        // Trigger an Autostart change
        //****************************************************************************************
        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Updates only the flag. Unlike SPHandler_DriverOnOff, this does not start or stop
                // the connection.
                _Property_Autostart = Convert.ToBoolean(Value);
                _DriverActivated = _Property_Autostart;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        #endregion

        #region SP Handlers

        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Changes only the volatile runtime flag; the stored CyclicStatusUpdate property
                // keeps its value. Values that are not boolean are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_Power_AutoPowerStandby(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // A failed command only writes the wrapper's error and response text to the
                    // Debug output. An exception is traced instead.
                    bool isOn = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    if (!_yamaha.System_SetAutoPowerStandby(isOn, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_TunerPreset_Next(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Preset steps are sent as the direction strings "next" or "previous". The
                // incoming value is not read.
                if (!_yamaha.Tuner_SwitchPreset("next", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_TunerPreset_Previous(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (!_yamaha.Tuner_SwitchPreset("previous", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_Tuner_SetFrequencyAm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Convert.ToInt16 rounds a double to the nearest integer, with halves going to
                    // the even value, and throws outside -32768 to 32767. The throw is caught and
                    // traced, and no command is sent.
                    int frequencyInkHz = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (!_yamaha.Tuner_SetFrequency("am", frequencyInkHz, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_Tuner_SetFrequencyFm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Unlike the AM and DAB handlers, this converts with Convert.ToInt32, so
                    // values above 32767, such as 87500, reach the wrapper.
                    int frequencyInkHz = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (!_yamaha.Tuner_SetFrequency("fm", frequencyInkHz, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_Tuner_SetFrequencyDab(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The number is passed as the value for the "dab" band after the same Int16
                    // conversion as AM.
                    int channelPos = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (!_yamaha.Tuner_SetFrequency("dab", channelPos, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_DabService_Next(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // Steps the DAB service with the direction "next" or "previous". The incoming
                // value is ignored.
                if (!_yamaha.Tuner_SwitchDabService("next", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_DabService_Previous(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.Tuner_SwitchDabService("previous", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_NetUsbPreset_Store(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The preset number goes through Int16 conversion, so a double such as 3.0 is
                    // sent as 3.
                    int presetNum = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (!_yamaha.NetUsb_StorePreset(presetNum, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_NetUsbPlayback_Stop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // Each playback command passes a fixed string to NetUsb_SetPlayback; the value
                // that triggered it is ignored.
                if (!_yamaha.NetUsb_SetPlayback("stop", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_NetUsbPlayback_Play(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.NetUsb_SetPlayback("play", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_NetUsbPlayback_Pause(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.NetUsb_SetPlayback("pause", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CommandReceived_Function_NetUsbPlayback_Previous(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.NetUsb_SetPlayback("previous", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_NetUsbPlayback_Next(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.NetUsb_SetPlayback("next", out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_NetUsbPlayback_FastRewind(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool start = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // true selects "fast_reverse_start" and false selects "fast_reverse_end", so a
                    // held button sends true on press and false on release.
                    string playbackCmd = "fast_reverse_start";
                    if (!start)
                    {
                        playbackCmd = "fast_reverse_end";
                    }

                    if (!_yamaha.NetUsb_SetPlayback(playbackCmd, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_NetUsbPlayback_FastForward(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool start = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Same start/end choice as fast rewind, using the "fast_forward_start" and
                    // "fast_forward_end" commands.
                    string playbackCmd = "fast_forward_start";
                    if (!start)
                    {
                        playbackCmd = "fast_forward_end";
                    }

                    if (!_yamaha.NetUsb_SetPlayback(playbackCmd, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_NetUsbPlayback_RepeatToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // The toggle is done by the wrapper. This handler passes no repeat or shuffle
                // state.
                if (!_yamaha.NetUsb_ToggleRepeat(out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_CommandReceived_Function_NetUsbPlayback_ShuffleToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                if (!_yamaha.NetUsb_ToggleShuffle(out DefaultResponse response, out string responseText, out string error))
                {
                    PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        //Zone specific
        private void SPHandler_ZoneCommandReceived_SwitchInput(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                // One handler serves every zone and input. The zone comes from the triggering
                // shared property's name, and an empty result skips the command.
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    // The input name is the text after the last '#'. For example "X#Y#input1"
                    // gives "input1". A name without '#' gives the whole name.
                    string[] sp = sharedProperty.Name.Split('#');
                    string inputName = sp[sp.Length - 1]; //last entry

                    if (!_yamaha.Zone_SetInput(zone, inputName, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Power_PowerOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // Sets power on or off for the zone found in the property name. Values
                        // that are not boolean are ignored.
                        bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        if (!_yamaha.Zone_PowerOnOff(zone, on, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Power_PowerToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    // Toggles the zone's power without reading the incoming value.
                    if (!_yamaha.Zone_PowerToggle(zone, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Sleep_TimerSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The sleep value is converted to Int16 and passed on as it is. The cancel
                        // handler below uses the same call with 0.
                        int sleep = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_Sleep(zone, sleep, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Sleep_TimerCancel(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    // Cancelling is done by setting the zone's sleep timer to 0.
                    if (!_yamaha.Zone_Sleep(zone, 0, out DefaultResponse response, out string responseText, out string error))
                    {
                        PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Volume_Set(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Sends an absolute volume after the same Int16 conversion. Checking the
                        // range is left to the wrapper or the device.
                        int volume = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_SetVolume(zone, volume, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Volume_Increment(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int volumeStep = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        // The value is the step size. The direction is fixed to "up" here and to
                        // "down" in the decrement handler.
                        if (!_yamaha.Zone_IncrementalVolumeChange(zone, "up", volumeStep, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Volume_Decrement(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int volumeStep = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_IncrementalVolumeChange(zone, "down", volumeStep, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_Volume_Mute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // Sets mute on or off for the zone; values that are not boolean are
                        // ignored.
                        bool mute = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        if (!_yamaha.Zone_SetMute(zone, mute, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_AM(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The tuner recall handlers differ only in the band string, "am", "fm" or
                        // "dab", passed together with the zone and preset number.
                        int preset = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_RecalPresetTuner(zone, "am", preset, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_FM(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int preset = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_RecalPresetTuner(zone, "fm", preset, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_ZoneCommandReceived_Function_TunerPreset_Recal_DAB(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int preset = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (!_yamaha.Zone_RecalPresetTuner(zone, "dab", preset, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SPHandler_ZoneCommandReceived_Function_NetUsbPreset_Recal(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            try
            {
                string zone = HelperFunctions.GetZoneFromSpName(sharedProperty.Name);
                if (!string.IsNullOrEmpty(zone))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int preset = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        // NetUsb presets are recalled per zone without a band argument.
                        if (!_yamaha.Zone_RecalPresetNetUsb(zone, preset, out DefaultResponse response, out string responseText, out string error))
                        {
                            PrintMessageToDebugSp("Error performing command: " + error + "\r\nRespoonse was " + responseText, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_CyclicUpdateDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Converting to UInt16 throws on negative values, and the catch traces it, so
                    // the delay stays unchanged. The stored property is not updated.
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only an actual change of state starts or stops the driver. Receiving the value it
            // already has does nothing except set the flag again.
            if (SydefenValueChecker.IsBoolean(value))
            {
                //Activate driver if in simulation!
                bool driverOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Turning on starts InitYamahaMusicCast as a task. The flag is set after the task
                // is queued.
                if (driverOnOff && !_DriverActivated)
                {
                    //On a separate thread for non blocking!
                    Task.Factory.StartNew(() => InitYamahaMusicCast());
                }
                else if (!driverOnOff && _DriverActivated)
                {
                    // Turning off runs CleanUp as a task and sends null for the connection state
                    // at once, without waiting for the cleanup.
                    Task.Factory.StartNew(() => CleanUp());
                    _spOutConnectionState.SendValue(null); //Invalidate
                }

                // Stored last, so the checks above compare against the state before this command.
                _DriverActivated = driverOnOff;
            }
        }
        private void SPHandler_OnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
        }

        private void SPHandler_RequestAllStates(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                // Only sets a flag. The update thread sees it within about 100 ms and runs a full
                // request, including network, location and device info.
                _ManualUpdateRequested = true;
            }
        }

        #endregion

        private void InitYamahaMusicCast()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int ticks = Environment.TickCount;

            // Cleared so that a thread created below, or one already running, keeps looping after
            // an earlier CleanUp set it.
            _StopRequested = false;

            try
            {
                // A wrapper left from an earlier init is closed before it is replaced, so
                // re-enabling the driver does not keep two connections open.
                _yamaha?.Close();
                // The timeout property is in seconds and is passed in milliseconds, so 5 becomes
                // 5000.
                _yamaha = new YamahaMusicCastWrapper(_Property_Device, _Property_Timeout * 1000);
                //Open connection
                _connected = _yamaha.Init(out string error);
                // On success the network status is read once and its result is not used. On
                // failure the error is written to the Debug output and to the trace.
                if (_connected)
                {
                    //System Get
                    _yamaha.System_GetNetworkStatus(out GetNetworkStatusResposne networkResponse, out string responseText, out string error2);
                    // Sent as true or false from the Init result. The state is sent again below
                    // from IsConnected().
                    PrintMessageToDebugSp("Init done.", true);
                }
                else
                {
                    PrintMessageToDebugSp("Error connectiong to yamaha device " + _Property_Device + ": " + error, true);
                }

                //State for whole component
                _spOutConnectionState.SendValue(_connected);
    
                // A thread is only created when none exists. The lowest priority keeps polling
                // from taking CPU time away from other work. The thread loops until _StopRequested
                // is set.
                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(new ThreadStart(UpdateThreadFunction));
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }

                // The timer starts even when the connection failed. UpdateTrackTimes only sends
                // values while _isPlaying is true.
                TimerTrackPlaytime_Start();

                //state and state change events
                if (_yamaha.IsConnected())
                {
                    //get all states
                    RequestAllStates(true);
                    // After a successful connection every state is read once, with
                    // requestEverything set to true, and the connection state is sent as true.
                    PrintMessageToDebugSp("Init done.", false);

                    _spOutConnectionState.SendValue(true);
                }
                else
                {
                    _spOutConnectionState.SendValue(false);
                    // Without a connection the state is sent as false. The update thread already
                    // started keeps polling, which is the retry the message reports.
                    PrintMessageToDebugSp("Error initialising driver - No connection (cyclic retry in progress).", true);
                }
            }
            catch (Exception ex)
            {
                // An exception during init is reported without rethrowing, because this runs as a
                // task that nobody waits for.
                PrintMessageToDebugSp("Init() Exception: " + ex.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - ticks) + "ms");
        }

        //****************************************************************************************
        // This function determines whether the properties should be shown in the ActiveX
        // property list - Visible-->true; not visible-->false
        //****************************************************************************************
        public override bool ShowInDataPointListWindow()
        {
            // Always true, so the data point list window shows this component's values.
            return true;// With this DataPoint, we should show the available values in the DataPoint dialog!
        }

        //****************************************************************************************
        // Zeigt in der Datenpunktliste an welche Verbindungsdaten die Komponente benutzt
        // Messages-Verbindung -> Anzeige bei Verbindung;	Component-Verbindung -> Anzeige bei der Komponentenverbindung
        //****************************************************************************************
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection info is built by a separate creator from this component and the lazy
            // list.
            return YamahaMusicCastConnectionComponentInfoCreator.Create(this, lst);
        }

        //*****************************************************************************************
        // Store the last runtime value. If this value was retained on a reload -> is loaded back using RuntimeValuesLoad()
        //*****************************************************************************************
        private void RuntimeValuesStore()
        {
        }

        //*****************************************************************************************
        // Restore runtime values. Called after reload. See also RuntimeValuesStore() !
        //*****************************************************************************************
        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Sends the text to the Debug output when it exists. When traceLog is true it is also
        /// written to the error trace with a "YamahaMusicCast: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string messageFile = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(messageFile);
            }

            if (traceLog)
            {
                SimpleTrace.Error("YamahaMusicCast: " + message);
            }
        }

        /// <summary>
        /// Reads the device in three groups: NetUsb play info, then the status of every zone, then
        /// network, location and device info, but only when requestEverything is true. A failed
        /// read in one group is reported to the Debug output, and the groups that follow are still
        /// read, except that device info is last.
        /// </summary>
        private void RequestAllStates(bool requestEverything)
        {
            string error;

            //NetUsb PlayInfo
            if (!_yamaha.NetUsb_GetPlayInfo(out GetPlayInfoResponse nupResponse, out string responseText, out error))
            {
                // If play info cannot be read, none of the play-info outputs or track times
                // change.
                PrintMessageToDebugSp("Error reading state: " + error, false);
            }
            else
            {
                //track runtime update
                byte? playbackByte = null;
                // Playback text maps to a byte code: stop 0, play 1, pause 2, fast_reverse 3,
                // fast_forward 4. Any other text gives null.
                if (nupResponse.playback == "stop")
                    playbackByte = 0x00;
                else if (nupResponse.playback == "play")
                    playbackByte = 0x01;
                else if (nupResponse.playback == "pause")
                    playbackByte = 0x02;
                else if (nupResponse.playback == "fast_reverse")
                    playbackByte = 0x03;
                else if (nupResponse.playback == "fast_forward")
                    playbackByte = 0x04;

                // Only "play" counts as playing. UpdateTrackTimes stops advancing the time for
                // every other state, fast forward and reverse included.
                _isPlaying = (playbackByte == 1);

                // The text output and the three bool flags come from the same code. A null code
                // sends null to all four.
                if ((object)playbackByte != _lastPlayState_playback)
                {
                    if (playbackByte != null)
                    {
                        _spOutNetUsbPlayInfo_PlaybackString.SendValue(nupResponse.playback);
                        _spOutNetUsbPlayInfo_Stop.SendValue(playbackByte == 0x00);
                        _spOutNetUsbPlayInfo_Play.SendValue(playbackByte == 0x01);
                        _spOutNetUsbPlayInfo_Pause.SendValue(playbackByte == 0x02);
                    }
                    else
                    {
                        _spOutNetUsbPlayInfo_PlaybackString.SendValue(null);
                        _spOutNetUsbPlayInfo_Stop.SendValue(null);
                        _spOutNetUsbPlayInfo_Play.SendValue(null);
                        _spOutNetUsbPlayInfo_Pause.SendValue(null);
                    }
                }
                // The byte code goes through the shared check-and-send helper, which also updates
                // the cache used in the comparison above.
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Playback, ref _lastPlayState_playback, playbackByte);

                // "off" and "on" become false and true; any other text gives null.
                bool? shuffle = null;
                if (nupResponse.shuffle == "off")
                    shuffle = false;
                else if (nupResponse.shuffle == "on")
                    shuffle = true;
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Shuffle, ref _lastPlayState_shuffle, shuffle);

                // "off", "one" and "all" become 0, 1 and 2. The RepeatOne and RepeatAll flags come
                // from the same code, and null clears both.
                byte? repeat = null;
                if (nupResponse.repeat == "off")
                    repeat = 0x00;
                else if (nupResponse.repeat == "one")
                    repeat = 0x01;
                else if (nupResponse.repeat == "all")
                    repeat = 0x02;

                if ((object)repeat != _lastPlayState_repeat)
                {
                    if (repeat != null)
                    {
                        _spOutNetUsbPlayInfo_Repeat_One.SendValue(repeat == 0x01);
                        _spOutNetUsbPlayInfo_Repeat_All.SendValue(repeat == 0x02);
                    }
                    else
                    {
                        _spOutNetUsbPlayInfo_Repeat_One.SendValue(null);
                        _spOutNetUsbPlayInfo_Repeat_All.SendValue(null);
                    }
                }
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Repeat, ref _lastPlayState_repeat, repeat);

                if (_lastPlayState_input != (object)nupResponse.input)
                {
                    _trackRuntimeCurrent = new TimeSpan(0);
                    _trackRuntimeTotal = new TimeSpan(0);
                }

                // The device's play_time in seconds replaces the extrapolated time on every poll,
                // which corrects any drift from the timer. For example 125 seconds is formatted as
                // "00:02:05".
                _trackRuntimeCurrent = new TimeSpan(0, 0, nupResponse.play_time);
                _spOutNetUsbPlayInfo_PlayTimeHHMMSS.SendValue(_trackRuntimeCurrent.ToString("hh\\:mm\\:ss"));
                // Integer division gives a whole percentage, for example 100 * 45 / 180 = 25. A
                // total of 0 leaves the progress at 0 and avoids dividing by zero.
                byte timeProgress = 0;
                if (nupResponse.total_time != 0)
                {
                    timeProgress = Convert.ToByte((100 * nupResponse.play_time) / nupResponse.total_time);
                }
                _spOutNetUsbPlayInfo_TimeProgress.SendValue(timeProgress);

                // The total time is set before UpdateTrackTimes runs, so progress and remaining
                // time are worked out from the new pair of values.
                _trackRuntimeTotal = new TimeSpan(0, 0, nupResponse.total_time);
                _spOutNetUsbPlayInfo_TotalTimeHHMMSS.SendValue(_trackRuntimeTotal.ToString("hh\\:mm\\:ss"));

                // Sending the extrapolated outputs right after the poll also resets
                // _lastTrackRuntimeUpdate, so the next timer tick adds only the time since this
                // poll.
                UpdateTrackTimes();

                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Album, ref _lastPlayState_album, nupResponse.album);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_AlbumArtId, ref _lastPlayState_albumArtId, nupResponse.albumart_id);

                string albumArtUrl = "http://" + _Property_Device + nupResponse.albumart_url;
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_AlbumArtUrl, ref _lastPlayState_albumArtUrl, albumArtUrl);

                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Artist, ref _lastPlayState_artist, nupResponse.artist);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Attribute, ref _lastPlayState_Attribute, nupResponse.attribute);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_AutoStopped, ref _lastPlayState_AutoStopped, nupResponse.auto_stopped);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Input, ref _lastPlayState_input, nupResponse.input);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_PlayQueueType, ref _lastPlayState_playQueueType, nupResponse.play_queue_type);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_PlayTime, ref _lastPlayState_playtime, nupResponse.play_time);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_TotalTime, ref _lastPlayState_totalTime, nupResponse.total_time);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_Track, ref _lastPlayState_track, nupResponse.track);
                CheckAndSetNetUsbPlayInfoSp(_spOutNetUsbPlayInfo_UsbDeviceType, ref _lastPlayState_UsbDeviceType, nupResponse.usb_devicetype);
            }

            //Zone Status
            GetStatusResponse statusResponse;
            // Every zone in Globals.Zones is asked, whether or not it exists on the device. A zone
            // that fails is reported, and the loop moves on to the next one.
            bool? power;
            foreach (string zone in Globals.Zones)
            {
                if (!_yamaha.Zone_GetStatus(zone, out statusResponse, out responseText, out error))
                {
                    PrintMessageToDebugSp("Error reading state: " + error, false);
                }
                else
                {
                    // "on" becomes true and "standby" becomes false; any other text sends null.
                    power = null;
                    if (statusResponse.power == "on")
                        power = true;
                    else if (statusResponse.power == "standby")
                        power = false;
                    CheckAndSetZoneStatusSp(zone, "Status_Power", ref _lastPower, power);

                    CheckAndSetZoneStatusSp(zone, "Status_Volume", ref _lastVolume, statusResponse.volume);
                    CheckAndSetZoneStatusSp(zone, "Status_Mute", ref _lastMute, statusResponse.mute);
                    CheckAndSetZoneStatusSp(zone, "Status_MaxVolume", ref _lastMaxVolume, statusResponse.max_volume);
                    CheckAndSetZoneStatusSp(zone, "Status_Input", ref _lastInput, statusResponse.input);
                    CheckAndSetZoneStatusSp(zone, "Status_DistributionEnable", ref _lastDistEnable, statusResponse.distribution_enable);

                    // When the response has no equalizer block, null is sent for all four
                    // equalizer outputs.
                    if (statusResponse.equalizer != null)
                    {
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Mode", ref _lastEqualMode, statusResponse.equalizer.mode);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Low", ref _lastEqualLow, statusResponse.equalizer.low);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Mid", ref _lastEqualMid, statusResponse.equalizer.mid);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_High", ref _lastEqualHigh, statusResponse.equalizer.high);
                    }
                    else
                    {
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Mode", ref _lastEqualMode, null);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Low", ref _lastEqualLow, null);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_Mid", ref _lastEqualMid, null);
                        CheckAndSetZoneStatusSp(zone, "Status_Equalizer_High", ref _lastEqualHigh, null);
                    }
                    CheckAndSetZoneStatusSp(zone, "Status_LinkControl", ref _lastLinkControl, statusResponse.link_control);
                }
            }

            //NetworkStatus
            GetNetworkStatusResposne networkResponse;
            GetLocationInfoResponse locationResponse;
            GetDeviceInfoResponse deviceInfoResponse;
            // Network, location and device info come only from a full request: the first request
            // after init, or one asked for through SpUpdate.
            if (requestEverything)
            {
                if (!_yamaha.System_GetNetworkStatus(out networkResponse, out responseText, out error))
                {
                    PrintMessageToDebugSp("Error reading network state: " + error, false);
                }
                else
                {
                    _spOutNetworkStatus_AirplayPin.SendValue(networkResponse.airplay_pin);
                    _spOutNetworkStatus_Connection.SendValue(networkResponse.connection);
                    _spOutNetworkStatus_DHCP.SendValue(networkResponse.dhcp);
                    _spOutNetworkStatus_DNS.SendValue(networkResponse.dns_server_1);
                    _spOutNetworkStatus_Gateway.SendValue(networkResponse.default_gateway);
                    _spOutNetworkStatus_IP.SendValue(networkResponse.ip_address);
                    // The nested parts of the response, such as mac_address, musiccast_network,
                    // wireless_direct and wireless_lan, are read without null checks. If one is
                    // missing the exception goes to the caller's catch, and the rest of this group
                    // is skipped.
                    _spOutNetworkStatus_MAC_LAN.SendValue(networkResponse.mac_address.wired_lan);
                    _spOutNetworkStatus_MAC_WLAN.SendValue(networkResponse.mac_address.wireless_lan);
                    _spOutNetworkStatus_MAC_WLANDIRECT.SendValue(networkResponse.mac_address.wireless_direct);
                    _spOutNetworkStatus_Multicast_Channel.SendValue(networkResponse.musiccast_network.ch);
                    _spOutNetworkStatus_Multicast_ChildNumber.SendValue(networkResponse.musiccast_network.child_num);
                    _spOutNetworkStatus_Multicast_DeviceType.SendValue(networkResponse.musiccast_network.device_type);
                    _spOutNetworkStatus_Multicast_InitialJoinRunning.SendValue(networkResponse.musiccast_network.initial_join_running);
                    _spOutNetworkStatus_Multicast_Ready.SendValue(networkResponse.musiccast_network.ready);
                    _spOutNetworkStatus_NetworkName.SendValue(networkResponse.network_name);
                    _spOutNetworkStatus_VTunerId.SendValue(networkResponse.vtuner_id);
                    _spOutNetworkStatus_WLANDIRECT_SSID.SendValue(networkResponse.wireless_direct.ssid);
                    _spOutNetworkStatus_WLAN_SSID.SendValue(networkResponse.wireless_lan.ssid);
                    _spOutNetworkStatus_WLAN_Strength.SendValue(networkResponse.wireless_lan.strength);
                }

                // Location info is read even if the network read failed.
                if (!_yamaha.System_GetLocationInfo(out locationResponse, out responseText, out error))
                {
                    PrintMessageToDebugSp("Error reading location info: " + error, false);
                }
                else
                {
                    _spOutLocationInfo_Id.SendValue(locationResponse.id);
                    _spOutLocationInfo_Name.SendValue(locationResponse.name);
                    _spOutLocationInfo_StereoPairStatus.SendValue(locationResponse.stereo_pair_status);
                }

                //DeviceInfo
                if (!_yamaha.System_GetDeviceInfo(out deviceInfoResponse, out responseText, out error))
                {
                    PrintMessageToDebugSp("Error reading device info: " + error, false);
                    // Device info is the last step, so this early return only skips sending the
                    // device-info outputs.
                    return;
                }
                else
                {
                    _spOutDeviceInfo_ApiVersion.SendValue(deviceInfoResponse.api_version);
                    _spOutDeviceInfo_DeviceId.SendValue(deviceInfoResponse.device_id);
                    _spOutDeviceInfo_ModelName.SendValue(deviceInfoResponse.model_name);
                    _spOutDeviceInfo_OperationMode.SendValue(deviceInfoResponse.operation_mode);
                    _spOutDeviceInfo_SystemId.SendValue(deviceInfoResponse.system_id);
                    _spOutDeviceInfo_SystemVersion.SendValue(deviceInfoResponse.system_version);
                    _spOutDeviceInfo_UpdateErrorCode.SendValue(deviceInfoResponse.update_error_code);
                }
            }
        }

        /// <summary>
        /// Creates the dictionary on first use through the ref parameter and adds the zone with a
        /// null value. The first reading for each zone is therefore compared against null.
        /// </summary>
        private object GetLastValue(ref Dictionary<string, object> lastValueDict, string zone)
        {
            if (lastValueDict == null)
            {
                lastValueDict = new Dictionary<string, object>();
            }

            if (!lastValueDict.ContainsKey(zone))
            {
                lastValueDict.Add(zone, null);
            }
            return lastValueDict[zone];
        }

        /// <summary>
        /// Sends a zone status value when the comparison with that zone's cached value reports a
        /// difference, and then stores the value as the new cache entry. An unknown shared-property
        /// name or a failed send is ignored.
        /// </summary>
        private void CheckAndSetZoneStatusSp(string zone, string suffix, ref Dictionary<string, object> lastValues, object currentValue)
        {
            try
            {
                //send if changed
                object lastValue = GetLastValue(ref lastValues, zone);
                // The output name is built with the same helper that registered it in
                // InitStaticProperties, so zone and suffix must match those used there.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetStatusSpNameFromZoneName(zone, suffix));
                if (sp != null)
                {
                    // The comparison is the != operator on object, with the zone's stored value.
                    if (currentValue != lastValue)
                    {
                        sp.SendValue(currentValue);
                    }
                }
            }
            catch
            {
            }

            //update dictionary
            if (lastValues != null)
            {
                // The cache is updated outside the try. The ContainsKey check covers the case
                // where GetLastValue threw before the zone was added.
                if (lastValues.ContainsKey(zone))
                {
                    lastValues[zone] = currentValue;
                }
            }
        }
        /// <summary>
        /// Play-info version of the zone helper, with one cached value per output instead of a
        /// per-zone dictionary. Send failures are ignored, and the cache is always overwritten with
        /// the current value.
        /// </summary>
        private void CheckAndSetNetUsbPlayInfoSp(SharedProperty sp, ref object lastValue, object currentValue)
        {
            try
            {
                if (currentValue != lastValue)
                {
                    sp.SendValue(currentValue);
                }
            }
            catch
            {
            }

            lastValue = currentValue;
        }

        /// <summary>
        /// Polling loop of the background thread. It checks flags and timers every 100 ms, and only
        /// the calls to RequestAllStates reach the device. It runs until CleanUp sets
        /// _StopRequested.
        /// </summary>
        public void UpdateThreadFunction()
        {
            // Starting with true makes the first pass poll at once when cyclic update is on.
            bool forceUpdate = true;
            bool forcePingRcv = true;
            int updateTickStamp = Environment.TickCount;
            int pingRcvTickStamp = Environment.TickCount;

            while (!_StopRequested)
            {
                // Set on every pass, so CleanUp keeps waiting while a pass is running.
                _UpdateThreadWorking = true;
                try
                {
                    // A manual request runs even when cyclic update is off. Its flag is passed in
                    // as requestEverything and cleared after the call; the cycle timer also
                    // restarts from then.
                    if ((_CyclicUpdate && forceUpdate) || _ManualUpdateRequested)
                    {
                        RequestAllStates(_ManualUpdateRequested);
                        _ManualUpdateRequested = false;
                        updateTickStamp = Environment.TickCount;
                        forceUpdate = false;
                    }
                    // When _CyclicUpdateDelay seconds have passed since the last poll, the next
                    // pass polls again. With the default of 60 that is 60000 ms, and the 100 ms
                    // sleep delays it by up to one more pass.
                    if (TimeFunctions.IsTimeoutEllapsed(updateTickStamp, _CyclicUpdateDelay * 1000))
                    {
                        forceUpdate = true;
                    }

                    // Every 10 s the ping flag is set and at once cleared together with its
                    // timestamp. Nothing else in the loop reads it.
                    if (TimeFunctions.IsTimeoutEllapsed(pingRcvTickStamp, 10000))
                    {
                        forcePingRcv = true;
                    }

                    if (forcePingRcv)
                    {
                        pingRcvTickStamp = Environment.TickCount;
                        forcePingRcv = false;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from a poll is reported, and the loop goes on, so a device that
                    // cannot be reached is tried again on the next interval.
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true);
                }
                // The 100 ms sleep sets how fast the thread reacts to manual requests and to a
                // stop request.
                Thread.Sleep(100);
            }

            // Cleared only after the loop ends, which is what CleanUp waits for.
            _UpdateThreadWorking = false;
        }

        /// <summary>
        /// Starts a new one-second timer whose Elapsed event calls UpdateTrackTimes. An existing
        /// timer is stopped and dropped first, so each init keeps a single timer.
        /// </summary>
        private void TimerTrackPlaytime_Start()
        {
            if (_TimerTrackPlaytime != null)
            {//Timer is still running, so stop it first.
                TimerTrackPlaytime_Stop();
            }

            _TimerTrackPlaytime = new System.Timers.Timer();
            _TimerTrackPlaytime.Interval = 1000; //1s
            // Removing the handler from a brand-new timer does nothing. Together with the next
            // line it leaves exactly one subscription.
            _TimerTrackPlaytime.Elapsed -= new System.Timers.ElapsedEventHandler(_TimerTrackPlaytime_Elapsed);
            _TimerTrackPlaytime.Elapsed += new System.Timers.ElapsedEventHandler(_TimerTrackPlaytime_Elapsed);
            _TimerTrackPlaytime.Start();
        }

        /// <summary>
        /// The handler is removed before the timer is stopped and released, so this timer no longer
        /// calls UpdateTrackTimes after this point.
        /// </summary>
        private void TimerTrackPlaytime_Stop()
        {
            if (_TimerTrackPlaytime != null)
            {
                _TimerTrackPlaytime.Elapsed -= new System.Timers.ElapsedEventHandler(_TimerTrackPlaytime_Elapsed);
                _TimerTrackPlaytime.Stop();
                _TimerTrackPlaytime = null;
            }
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so UpdateTrackTimes can run here and from
        /// RequestAllStates on the update thread at the same time.
        /// </summary>
        private void _TimerTrackPlaytime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateTrackTimes();
        }

        /// <summary>
        /// Moves the play time forward between device polls and sends the play time, progress and
        /// remaining time. It is called every second by the timer and after each poll.
        /// </summary>
        private void UpdateTrackTimes()
        {
            try
            {
                // While not playing nothing is sent or moved forward, but the timestamp below is
                // still updated. That way, after a pause the first tick adds only the time since
                // the last tick, not the whole pause.
                if (_isPlaying)
                {
                    // Adds the wall-clock time since the previous call. For example, a poll sets
                    // 30 s and the tick one second later gives 31 s.
                    if (_lastTrackRuntimeUpdate != DateTime.MinValue)
                    {
                        _trackRuntimeCurrent = _trackRuntimeCurrent.Add(DateTime.Now - _lastTrackRuntimeUpdate);
                    }

                    // Leaves the TimeSpan.MinValue marker when no time has been read from the
                    // device, so it is not formatted or used for progress.
                    if (_trackRuntimeCurrent == TimeSpan.MinValue)
                    {
                        _trackRuntimeCurrent = new TimeSpan(0);
                    }
                    _spOutNetUsbPlayInfo_PlayTimeHHMMSS.SendValue(_trackRuntimeCurrent.ToString("hh\\:mm\\:ss"));
                    // Sends whole seconds, so 31.7 s is sent as 31.
                    _spOutNetUsbPlayInfo_PlayTime.SendValue(Math.Floor(_trackRuntimeCurrent.TotalSeconds));

                    // Progress in percent is limited to 100 once the current time is past the
                    // total. For example 31 of 200 seconds is 15.5, and Convert.ToByte rounds it
                    // to the even value 16. A total of 0 sends 0.
                    if (_trackRuntimeTotal.TotalSeconds > 0)
                    {
                        byte time = 0;
                        if (_trackRuntimeCurrent.TotalSeconds <= _trackRuntimeTotal.TotalSeconds)
                        {
                            time = Convert.ToByte(100 * _trackRuntimeCurrent.TotalSeconds / _trackRuntimeTotal.TotalSeconds);
                        }
                        else
                        {
                            time = 100;
                        }
                        _spOutNetUsbPlayInfo_TimeProgress.SendValue(time);
                    }
                    else
                    {
                        _spOutNetUsbPlayInfo_TimeProgress.SendValue(0);
                    }

                    // With no total, or with the current time past the total, remaining time is
                    // sent as 0. Otherwise it is the difference, for example 200 − 31 = 169 s,
                    // which is "00:02:49".
                    if ((_trackRuntimeTotal.TotalSeconds <= 0) || (_trackRuntimeTotal.TotalSeconds < _trackRuntimeCurrent.TotalSeconds))
                    {
                        _spOutNetUsbPlayInfo_RemainingHHMMSS.SendValue(0);
                    }
                    else
                    {
                        _spOutNetUsbPlayInfo_RemainingHHMMSS.SendValue((_trackRuntimeTotal - _trackRuntimeCurrent).ToString("hh\\:mm\\:ss"));
                    }
                }
                // Set on every call, playing or not, and used by the next call to measure the time
                // that passed.
                _lastTrackRuntimeUpdate = DateTime.Now;
            }
            catch (Exception)
            {
                // Any exception while working out or sending the times is reported without
                // rethrowing, so the timer keeps running.
                PrintMessageToDebugSp("Error updating track times", true);
            }
        }

        /// <summary>
        /// Always true, so the framework treats this component as a connection component.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
    }
}
