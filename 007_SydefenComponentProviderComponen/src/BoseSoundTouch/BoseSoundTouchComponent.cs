using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Communication = Sydefen.Component.Definitions.Communication;

#region --- Component definitions ---

// >> COMPUTATION component

namespace Sydefen.ComponentProvider.Components.BoseSoundTouch
{
    // Inside the namespace, so that it comes before the namespace Sydefen.Communication that other files import.
    using Communication = Sydefen.Component.Definitions.Communication;
    /// <summary>
    /// Holds configuration values behind the _Property_* accessors and runtime copies of them
    /// (_DriverActivated, _CyclicUpdate, _CyclicUpdateDelay, _NotificationVolume and others) that
    /// handlers and the update thread read. Shared-property handlers, wrapper events, the timer
    /// callback and the update thread may run on different threads. They share the _last* caches
    /// without any lock, and only a few flags are declared volatile.
    /// </summary>
    public class BoseSoundTouchComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        #region --- Variables ---
        /// <summary>
        /// True, if thread shall stop (for CleanUp())
        /// </summary>
        private bool _StopRequested = false;

        /// <summary>
        /// Whether the driver should talk to the device. The initial true is overwritten from the
        /// DriverOnOff configuration by AfterLoad, TurnOn and TriggerAutostart. Every
        /// device-command handler checks it before using _soundTouch, and SPHandler_DriverOnOff
        /// compares against it to act only on a real on/off transition.
        /// </summary>
        private bool _DriverActivated = true;

        /// <summary>
        /// Map from names to ids; nothing in this class reads or writes it after construction.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        /// <summary>
        /// One-second timer that advances the displayed play time between device reports.
        /// TimerTrackPlaytime_Start replaces it with a new instance and TimerTrackPlaytime_Stop
        /// sets it back to null.
        /// </summary>
        private System.Timers.Timer _TimerTrackPlaytime = null;

        #endregion

        #region --- Device instance ---
        /// <summary>
        /// Device connection wrapper. It stays null until the first InitBoseSoundTouch, and each
        /// later init closes the previous instance before creating a new one.
        /// </summary>
        private Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWrapper _soundTouch = null;
        #endregion

        #region --- Thread variables ---

        /// <summary>
        /// Is CyclicUpdate activated?
        /// </summary>
        private volatile bool _CyclicUpdate = false;

        /// <summary>
        /// Delay for CyclicUpdate
        /// </summary>
        private volatile int _CyclicUpdateDelay;

        /// <summary>
        /// Set by the RequestAllStates input. On its next 100 ms pass the update thread runs a full
        /// poll, including bass capabilities and device info, then clears the flag.
        /// </summary>
        private volatile bool _ManualUpdateRequested = false;

        /// <summary>
        /// When true, SPHandler_PlayFile uses the last reported device volume instead of
        /// _NotificationVolume for notification playback.
        /// </summary>
        private bool _NotificationVolumeUseCurrent = true;

        /// <summary>
        /// UpdateThread instance
        /// </summary>
        private Thread _UpdateThread = null;

        /// <summary>
        /// True, if UpdateThread working
        /// </summary>
        private volatile bool _UpdateThreadWorking = false;

        #endregion

        #region --- Shared properties ---
        /// <summary>
        /// Target of PrintMessageToDebugSp: every status text, wrapper debug line and error text
        /// ends up here.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebug;

        /// <summary>
        /// Mirrors the wrapper's websocket state from OnWebsocketConnectionChanged. It is set to
        /// null when the driver is switched off.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutWebsocketState;

        /// <summary>
        /// Reachability of the device. InitBoseSoundTouch sets it to true or false, the update
        /// thread afterwards sends it only when IsConnected() changes, and it becomes null when the
        /// driver is switched off.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutConnectionState;

        /// <summary>
        /// In/out properties accept writes through the handler given at registration, and the
        /// component also sends its own current value back on the same property, as
        /// SendValuesAfterAllComponentsAreTurnedOn does.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutDriverOnOff;

        /// <summary>
        /// Cyclic polling switch; SPHandler_CyclicUpdate changes only the runtime flag
        /// _CyclicUpdate, not the stored configuration.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutCyclicUpdate;
        /// <summary>
        /// Polling interval in seconds; SPHandler_CyclicUpdateDelay changes only the runtime
        /// _CyclicUpdateDelay.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutCyclicUpdateDelay;
        /// <summary>
        /// Any written value triggers a refresh of the network list used to resolve zone MAC
        /// addresses to IPs.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInRefreshArpList;
        /// <summary>
        /// Notification volume used for file playback, 0 to 255 as a byte.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutNotificationVolume;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutNotificationVolumeUseCurrent;
        /// <summary>
        /// Any written value asks the update thread for a full poll.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInManualRequestState;
        /// <summary>
        /// Input and output: writes send the POWER key only when the wanted state differs from the
        /// last known one, and SetNowPlayingSps publishes whether the current source is not the
        /// standby source.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutOnOff;
        /// <summary>
        /// Bass level: writes go to Control_Bass_Get's counterpart Control_Bass_Set, and the value
        /// read back from the device is published here.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutBass;
        /// <summary>
        /// Bass range from GetBassCapabilities; both bounds are 0 when the device reports bass as
        /// not available.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutBassMin;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutBassMax;
        /// <summary>
        /// Volume: writes are forwarded to the device, and reported values from polling and volume
        /// events are published back.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutVolume;
        /// <summary>
        /// Mute state, published only when it changes.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutMute;
        /// <summary>
        /// Path of a file to play as a notification through Control_PlayFile.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInPlayFile;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInKeyVolumeIncrease;

        /// <summary>
        /// Source-selection inputs; each handler calls Control_SelectSource with its own fixed
        /// source id string and, for some, a configured account.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceBluetooth;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceAUX;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceInternetRadio;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceTuneIn;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceSpotify;
        /// <summary>
        /// Only stores the item type passed later with SourceDeezer selections; it sends nothing to
        /// the device.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceDeezerType;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceDeezer;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceNAS;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceAmazon;
        /// <summary>
        /// Passes the written string unchanged to Control_SelectSourceBlob, so a value taken from
        /// NowPlayingContentItemBlob can be replayed.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceBlob;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectSourceRadioPlayer;

        /// <summary>
        /// Device-info outputs, all filled by GetDeviceInfo on init, on device info events and on a
        /// full poll.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoId;
        /// <summary>
        /// Network info as text, in the form "key (value) | key (value)" built from _NetworkInfo.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoNetworkInfo;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoCountryCode;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoMargeAccountUUID;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoModuleType;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoName;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoRegionCode;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoType;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoVariant;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDeviceInfoVariantMode;

        /// <summary>
        /// Creates a zone with this device as master, using _Property_Device and _DeviceId.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInCreateZone;

        /// <summary>
        /// Zone member changes take a MAC, or "MAC;IP" when the IP is known.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInAddSlave;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spInRemoveSlave;

        /// <summary>
        /// Zone master id and the members text built by GetZoneInfo; both are null when no zone
        /// data is present.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutZoneMaster;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutZoneMembers;
        /// <summary>
        /// Whether this device appears among the zone members or as master, judged by the keys of
        /// _NetworkInfo.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutIsZoneMember;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutIsZoneMaster;

        /// <summary>
        /// Now-playing outputs, most sent only on change by SetNowPlayingSps.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemBlob;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemSource;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemSourceString;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemSourceLocation;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemSourceAccount;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemName;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingContentItemSourceArt;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTrack;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingArtist;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingAlbum;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingArtImageUrl;
        /// <summary>
        /// Play progress as a whole percentage from 0 to 100.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeProgress;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeTotal;
        /// <summary>
        /// Times formatted as hh:mm:ss; current and remaining are refreshed every second by
        /// UpdateTrackTimes while playing.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeTotalHHMMSS;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeCurrent;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeCurrentHHMMSS;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingTimeRemainingHHMMSS;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingStationName;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingStationLocation;
        /// <summary>
        /// Play status as the numeric enum value, with a text twin in
        /// _spOutNowPlayingPlayStatusString.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingPlayStatus;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingShuffelSetting;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingRepeatSetting;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingPlayStatusString;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingShuffelSettingString;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutNowPlayingRepeatSettingString;

        /// <summary>
        /// Preset outputs: five per slot for slots 1 to 6. SetPresetSps fills id, source, name and
        /// art URL.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_1;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_1;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_1;
        /// <summary>
        /// PresetSelected outputs are written only by _soundTouch_OnPresetSelected, never by
        /// SetPresetSps.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_1;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_1;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetId_6;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSource_6;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetName_6;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetSelected_6;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spOutPresetArtUrl_6;

        /// <summary>
        /// Key inputs: each handler sends the named key id to the device, whatever value was
        /// written.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PLAY;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PAUSE;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_STOP;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PREV_TRACK;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_NEXT_TRACK;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_THUMBS_UP;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_THUMBS_DOWN;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_BOOKMARK;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_POWER;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_MUTE;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_VOLUME_UP;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_VOLUME_DOWN;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_1;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_2;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_3;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_4;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_5;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PRESET_6;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_AUX_INPUT;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_SHUFFLE_OFF;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_SHUFFLE_ON;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_REPEAT_OFF;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_REPEAT_ONE;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_REPEAT_ALL;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_PLAY_PAUSE;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_ADD_FAVORITE;
        private Sydefen.Component.Definitions.Communication.SharedProperty _spIn_KEY_REMOVE_FAVORITE;

        /// <summary>
        /// Notification volume as a byte, loaded from configuration in
        /// SendValuesAfterAllComponentsAreTurnedOn and changed by SPHandler_NotificationVolume.
        /// </summary>
        private byte _NotificationVolume;
        /// <summary>
        /// Null until the first mute report, so the first reported mute state is always sent.
        /// </summary>
        private bool? _lastMute = null;
        /// <summary>
        /// Used only to detect a source change that resets the play-time counters;
        /// _lastContentItemSource is the separate cache for the published source.
        /// </summary>
        private ComponentUtils.BoseSoundTouch.Sources _lastSource;
        private ComponentUtils.BoseSoundTouch.Sources _lastContentItemSource;
        /// <summary>
        /// Int32.MinValue is outside any real bass level, so the first value read from the device
        /// is always published.
        /// </summary>
        private int _lastBass = Int32.MinValue;
        /// <summary>
        /// Last known volume, updated from device reports and from SPHandler_Volume. Starting at
        /// Int32.MinValue makes the first device report always differ.
        /// </summary>
        private int _lastVolume = Int32.MinValue;
        /// <summary>
        /// Paired with _lastSource only to detect a station change for resetting play times;
        /// _lastStationName separately caches the published station name.
        /// </summary>
        private string _lastStaionName = "";
        private string _lastAlbum = "";
        private string _lastArtUrl = "";
        private string _lastArtist = "";
        private string _lastContentItemName = "";
        private string _lastContentItemBlob = "";
        private string _lastContentItemSourceLocation = "";
        private string _lastContentItemSourceAccount = "";
        /// <summary>
        /// Starts null, unlike the other string caches. When the first reported container art URL
        /// is also null, nothing is sent for it.
        /// </summary>
        private string _lastContentItemSourceArtUrl;
        private string _lastContentItemSourceString = "";
        private string _lastDescription = "";
        private string _lastStationLocation = "";
        private string _lastStationName = "";
        private string _lastTrack = "";
        /// <summary>
        /// Starts at the enum default, so a first play state equal to that default does not send
        /// the numeric output. The string output is still sent because _lastPlayStatusString starts
        /// empty.
        /// </summary>
        private ComponentUtils.BoseSoundTouch.PlayStates _lastPlayStatus;
        private string _lastPlayStatusString = "";
        private bool? _lastShuffle = null;
        private string _lastShuffleString = "";
        private ComponentUtils.BoseSoundTouch.RepeatModes _lastRepeat;
        private string _lastRepeatString = "";

        /// <summary>
        /// Shared by SPHandler_OnOff, which uses it to decide whether to toggle power, and
        /// SetNowPlayingSps, which updates it from the current source.
        /// </summary>
        private bool? _lastDeviceIsOn = null;

        //This used within SPHandler_SelectDeezerType and SPHandler_SelectDeezer
        string deezerSourceType = "album";

        /// <summary>
        /// Device id from GetDeviceInfo, passed to the zone commands. It stays empty until device
        /// info has been read once.
        /// </summary>
        private string _DeviceId = "";
        /// <summary>
        /// Replaced by each successful GetDeviceInfo. GetZoneInfo looks up zone master and member
        /// ids among its keys to tell whether this device takes part in the zone.
        /// </summary>
        private Dictionary<string, string> _NetworkInfo = new Dictionary<string, string>(); //MAC (no : or - as seperator), IP

        /// <summary>
        /// True only while the last reported play state is PLAY_STATE; UpdateTrackTimes advances
        /// the play time only then.
        /// </summary>
        private bool _isPlaying = false;
        /// <summary>
        /// TimeSpan.MinValue marks not-yet-known values. SetNowPlayingSps resets both to zero on a
        /// source or station change and overwrites them whenever the device reports times.
        /// </summary>
        private TimeSpan _trackRuntimeTotal = TimeSpan.MinValue;
        private TimeSpan _trackRuntimeCurrent = TimeSpan.MinValue;
        /// <summary>
        /// Time of the previous UpdateTrackTimes call. DateTime.MinValue means no earlier call, so
        /// the first call adds no elapsed time.
        /// </summary>
        private DateTime _lastTrackRuntimeUpdate = DateTime.MinValue;

        #endregion

        #region --- Sub components ---
        #endregion

        #region --- Property definitions ---

        /// <summary>
        /// Backed by the "DriverOnOff" configuration value, not by a property of its own name; it
        /// decides whether the driver connects on start.
        /// </summary>
        public bool _Property_Autostart
        {
            get
            {
                return GetValue<bool>("DriverOnOff");
            }
            set
            {
                SetValue<bool>("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Host name or address of the device. InitBoseSoundTouch reads it when building the
        /// wrapper, and the zone and network lookups read it too, so a change takes effect at the
        /// next init.
        /// </summary>
        public string _Property_Device
        {
            get
            {
                return GetValue<string>("Device");
            }
            set
            {
                SetValue<string>("Device", value);
            }
        }

        /// <summary>
        /// Device port, 8090 by default; like Device, it is read only when InitBoseSoundTouch
        /// builds a new wrapper.
        /// </summary>
        public int _Property_Port
        {
            get
            {
                return GetValue<int>("Port");
            }
            set
            {
                SetValue<int>("Port", value);
            }
        }

        /// <summary>
        /// Timeout in seconds; InitBoseSoundTouch multiplies it by 1000, so the default of 5
        /// becomes 5000 ms for the wrapper.
        /// </summary>
        public int _Property_Timeout
        {
            get
            {
                return GetValue<int>("Timeout");
            }
            set
            {
                SetValue<int>("Timeout", value);
            }
        }

        /// <summary>
        /// Backed by "CyclicStatusUpdateDelay", in seconds; the update thread multiplies the
        /// runtime copy by 1000.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get
            {
                return GetValue<int>("CyclicStatusUpdateDelay");
            }
            set
            {
                SetValue<int>("CyclicStatusUpdateDelay", value);
            }
        }

        /// <summary>
        /// Backed by "CyclicStatusUpdate"; its runtime copy _CyclicUpdate is what the update thread
        /// reads.
        /// </summary>
        public bool _Property_CyclicUpdate
        {
            get
            {
                return GetValue<bool>("CyclicStatusUpdate");
            }
            set
            {
                SetValue<bool>("CyclicStatusUpdate", value);
            }
        }

        /// <summary>
        /// Application key passed to Control_PlayFile with every notification file.
        /// </summary>
        public string _Property_NotificationAppKey
        {
            get
            {
                return GetValue<string>("NotificationAppKey");
            }
            set
            {
                SetValue<string>("NotificationAppKey", value);
            }
        }

        /// <summary>
        /// Stored as int but narrowed to a byte in SendValuesAfterAllComponentsAreTurnedOn; a
        /// stored value of 300 would therefore not stay 300 at runtime.
        /// </summary>
        public int _Property_NotificationVolume
        {
            get
            {
                return GetValue<int>("NotificationVolume");
            }
            set
            {
                SetValue<int>("NotificationVolume", value);
            }
        }

        /// <summary>
        /// Loaded into _NotificationVolumeUseCurrent in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public bool _Property_NotificationVolumeUseCurrentVolume
        {
            get
            {
                return GetValue<bool>("NotificationVolumeUseCurrentVolume");
            }
            set
            {
                SetValue<bool>("NotificationVolumeUseCurrentVolume", value);
            }
        }

        /// <summary>
        /// Backed by "SourceAccountStoredMedia"; SPHandler_SelectNAS reads it on each call, so a
        /// change applies to the next selection.
        /// </summary>
        public string _Property_SourceAccountNas
        {
            get
            {
                return GetValue<string>("SourceAccountStoredMedia");
            }
            set
            {
                SetValue<string>("SourceAccountStoredMedia", value);
            }
        }

        /// <summary>
        /// Read by SPHandler_SelectAmazon on every selection and passed as the account argument.
        /// </summary>
        public string _Property_SourceAccountAmazon
        {
            get
            {
                return GetValue<string>("SourceAccountAmazon");
            }
            set
            {
                SetValue<string>("SourceAccountAmazon", value);
            }
        }

        /// <summary>
        /// Read by SPHandler_SelectDeezer on every selection and passed as the account argument.
        /// </summary>
        public string _Property_SourceAccountDeezer
        {
            get
            {
                return GetValue<string>("SourceAccountDeezer");
            }
            set
            {
                SetValue<string>("SourceAccountDeezer", value);
            }
        }

        /// <summary>
        /// Read by SPHandler_SelectSpotify on every selection and passed as the account argument.
        /// </summary>
        public string _Property_SourceAccountSpotify
        {
            get
            {
                return GetValue<string>("SourceAccountSpotify");
            }
            set
            {
                SetValue<string>("SourceAccountSpotify", value);
            }
        }
        #endregion

        #region --- Public functions ---


        /// <summary>
        /// Init properties which need to be init BEFORE config load 
        /// and which are not PropertyHolder type!
        /// </summary>
        public override void InitStaticProperties()
        {
            #region --- Static properties initialisation ---

            // The base registrations run first; this class only adds its own properties on top.
            base.InitStaticProperties();

            // Registers the configuration values with their defaults; the _Property_* accessors
            // read and write them by these exact names.
            AddProperty("Device", typeof(string), string.Empty);
            // Default device port 8090, used when no configuration overrides it.
            AddProperty("Port", typeof(int), 8090);
            // Timeout default 5, in seconds (multiplied by 1000 at init).
            AddProperty("Timeout", typeof(int), 5);
            AddProperty("DriverOnOff", typeof(bool), false);
            // Polling interval default 60 seconds, with cyclic polling on by default.
            AddProperty("CyclicStatusUpdateDelay", typeof(int), 60);
            AddProperty("CyclicStatusUpdate", typeof(bool), true);

            // Default is a placeholder text; real notification playback needs a configured key.
            AddProperty("NotificationAppKey", typeof(string), "YOUR_NOTIFICATION_APP_KEY");
            AddProperty("NotificationVolume", typeof(int), 50);
            AddProperty("NotificationVolumeUseCurrentVolume", typeof(bool), false);

            // Source account values start empty; the select handlers pass whatever is stored,
            // empty or not.
            AddProperty("SourceAccountStoredMedia", typeof(string), string.Empty);

            AddProperty("SourceAccountAmazon", typeof(string), string.Empty);
            AddProperty("SourceAccountDeezer", typeof(string), string.Empty);
            AddProperty("SourceAccountSpotify", typeof(string), string.Empty);

            // For sim display
            _spOutConnectionState = this.SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool), null);
            // Output-only properties are registered with a null handler; the component is their
            // only writer.
            _spOutWebsocketState = this.SharedProperties.AddSharedProperty(GetID, "SpWebsocketState", typeof(bool), null);

            // In/out registration: the first type is the published type, and the array lists the
            // types the handler accepts, here a plain bool or the host's boolean data point.
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DriverOnOff);

            _spInOutCyclicUpdate = this.SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate", typeof(Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_CyclicUpdate);
            _spInOutCyclicUpdateDelay = this.SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdateDelay", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPHandler_CyclicUpdateDelay);
            // Registered with object as the accepted type and no published type, so any written
            // value triggers the action.
            _spInRefreshArpList = this.SharedProperties.AddSharedProperty(GetID, "RefreshArpList", new Type[] { typeof(object) }, SPHandler_RefreshArpList);
            _spInOutNotificationVolume = this.SharedProperties.AddSharedProperty(GetID, "SpNotificationVolume", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPHandler_NotificationVolume);
            // Published as a plain bool but accepts either bool form as input.
            _spInOutNotificationVolumeUseCurrent = this.SharedProperties.AddSharedProperty(GetID, "SpNotificationVolumeUseCurrentVolume", typeof(bool), new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_NotificationVolumeUseCurrent);

            // Debug output.
            _spOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);

            // Write-only trigger: any value sets the manual update flag.
            _spInManualRequestState = this.SharedProperties.AddSharedProperty(GetID, "RequestAllStates", new Type[] { typeof(object) }, SPHandler_RequestAllStates);

            // Power state is both commanded and reported through this one property.
            _spInOutOnOff = this.SharedProperties.AddSharedProperty(GetID, "OnOff", typeof(Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_OnOff);
            // Bass uses signed 8-bit values, so negative levels can be written and published.
            _spInOutBass = this.SharedProperties.AddSharedProperty(GetID, "Bass", typeof(Definitions.DataPoint.DataPoint8BitSignedValue), new Type[] { typeof(sbyte), typeof(Definitions.DataPoint.DataPoint8BitSignedValue) }, SPHandler_Bass);

            // Accepts only strings: the file path to play.
            _spInPlayFile = this.SharedProperties.AddSharedProperty(GetID, "PlayFile", new Type[] { typeof(string) }, SPHandler_PlayFile);

            // Bass bounds are outputs only, filled from GetBassCapabilities.
            _spOutBassMin = this.SharedProperties.AddSharedProperty(GetID, "BassMin", typeof(Definitions.DataPoint.DataPoint8BitSignedValue), null);
            _spOutBassMax = this.SharedProperties.AddSharedProperty(GetID, "BassMax", typeof(Definitions.DataPoint.DataPoint8BitSignedValue), null);

            // Volume is published and accepted as an unsigned 8-bit value.
            _spInOutVolume = this.SharedProperties.AddSharedProperty(GetID, "Volume", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPHandler_Volume);
            _spOutMute = this.SharedProperties.AddSharedProperty(GetID, "Mute", typeof(Definitions.DataPoint.DataPointBooleanValue), null);

            // Accepts any value; the zone is built from this device's own address and id.
            _spInCreateZone = this.SharedProperties.AddSharedProperty(GetID, "CreateZone", new Type[] { typeof(object) }, SPHandler_CreateZone);

            // Both zone member inputs take text: a MAC, or MAC and IP separated by ';'.
            _spInAddSlave = this.SharedProperties.AddSharedProperty(GetID, "AddToZone", new Type[] { typeof(string) }, SPHandler_AddSlaveToZone);
            _spInRemoveSlave = this.SharedProperties.AddSharedProperty(GetID, "RemoveFromZone", new Type[] { typeof(string) }, SPHandler_RemoveSlaveFromZone);
            _spOutIsZoneMember = this.SharedProperties.AddSharedProperty(GetID, "IsZoneMember", typeof(bool), null);
            _spOutIsZoneMaster = this.SharedProperties.AddSharedProperty(GetID, "IsZoneMaster", typeof(bool), null);
            _spOutZoneMaster = this.SharedProperties.AddSharedProperty(GetID, "ZoneMaster", typeof(string), null);
            _spOutZoneMembers = this.SharedProperties.AddSharedProperty(GetID, "ZoneSlaves", typeof(string), null);

            // Bluetooth accepts any value because the handler sends no item data.
            _spInSelectSourceBluetooth = this.SharedProperties.AddSharedProperty(GetID, "SourceBluetooth", new Type[] { typeof(object) }, SPHandler_SelectBluetooth);

            // Accepts a string that replaces the default "AUX" account argument.
            _spInSelectSourceAUX = this.SharedProperties.AddSharedProperty(GetID, "SourceAUX", new Type[] { typeof(string) }, SPHandler_SelectAUX);

            _spInSelectSourceInternetRadio = this.SharedProperties.AddSharedProperty(GetID, "SourceInternetRadio", new Type[] { typeof(string) }, SPHandler_SelectInternetRadio);

            _spInSelectSourceTuneIn = this.SharedProperties.AddSharedProperty(GetID, "SourceTuneIn", new Type[] { typeof(string) }, SPHandler_SelectTuneIn);

            _spInSelectSourceRadioPlayer = this.SharedProperties.AddSharedProperty(GetID, "SourceRadioPlayer", new Type[] { typeof(string) }, SPHandler_SelectRadioPlayer);

            _spInSelectSourceNAS = this.SharedProperties.AddSharedProperty(GetID, "SourceNAS", new Type[] { typeof(string) }, SPHandler_SelectNAS);

            _spInSelectSourceAmazon = this.SharedProperties.AddSharedProperty(GetID, "SourceAmazon", new Type[] { typeof(string) }, SPHandler_SelectAmazon);

            _spInSelectSourceSpotify = this.SharedProperties.AddSharedProperty(GetID, "SourceSpotify", new Type[] { typeof(string) }, SPHandler_SelectSpotify);

            _spInSelectSourceDeezer = this.SharedProperties.AddSharedProperty(GetID, "SourceDeezer", new Type[] { typeof(string) }, SPHandler_SelectDeezer);

            // Type setter for Deezer selections; it must be written before SourceDeezer for the
            // new type to apply.
            _spInSelectSourceDeezerType = this.SharedProperties.AddSharedProperty(GetID, "SourceDeezerType", new Type[] { typeof(string) }, SPHandler_SelectDeezerType);

            // Accepts the raw content item blob string.
            _spInSelectSourceBlob = this.SharedProperties.AddSharedProperty(GetID, "SourceBlob", new Type[] { typeof(string) }, SPHandler_SelectContentItemBlob);

            // Device-info outputs, all plain strings.
            _spOutDeviceInfoId = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoId", typeof(string), null);
            _spOutDeviceInfoNetworkInfo = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoNetworkInfo", typeof(string), null);
            _spOutDeviceInfoCountryCode = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoCountryCode", typeof(string), null);
            _spOutDeviceInfoMargeAccountUUID = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoMargeAccountUUID", typeof(string), null);
            _spOutDeviceInfoModuleType = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoModuleType", typeof(string), null);
            _spOutDeviceInfoName = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoName", typeof(string), null);
            _spOutDeviceInfoRegionCode = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoRegionCode", typeof(string), null);
            _spOutDeviceInfoType = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoType", typeof(string), null);
            _spOutDeviceInfoVariant = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoVariant", typeof(string), null);
            _spOutDeviceInfoVariantMode = this.SharedProperties.AddSharedProperty(GetID, "DeviceInfoVariantMode", typeof(string), null);

            // Now-playing outputs; the source is also published as an 8-bit number besides its
            // text form.
            _spOutNowPlayingContentItemBlob = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemBlob", typeof(string), null);
            _spOutNowPlayingContentItemSource = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemSource", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), null);
            _spOutNowPlayingContentItemSourceString = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemSourceString", typeof(string), null);
            _spOutNowPlayingContentItemSourceLocation = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemSourceLocation", typeof(string), null);
            _spOutNowPlayingContentItemSourceAccount = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemSourceAccount", typeof(string), null);
            _spOutNowPlayingContentItemName = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemName", typeof(string), null);

            _spOutNowPlayingContentItemSourceArt = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingContentItemSourceArtImageUrl", typeof(string), null);

            _spOutNowPlayingTrack = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTrack", typeof(string), null);
            _spOutNowPlayingArtist = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingArtist", typeof(string), null);
            _spOutNowPlayingAlbum = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingAlbum", typeof(string), null);
            _spOutNowPlayingArtImageUrl = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingArtImageUrl", typeof(string), null);
            // Progress is a byte holding a percentage.
            _spOutNowPlayingTimeProgress = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeProgress", typeof(byte), null);
            // Total and current time in whole seconds as unsigned values, plus hh:mm:ss text
            // forms.
            _spOutNowPlayingTimeTotal = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeTotal", typeof(UInt32), null);
            _spOutNowPlayingTimeTotalHHMMSS = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeTotalHHMMSS", typeof(string), null);
            _spOutNowPlayingTimeCurrent = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeCurrent", typeof(UInt32), null);
            _spOutNowPlayingTimeCurrentHHMMSS = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeCurrentHHMMSS", typeof(string), null);
            _spOutNowPlayingTimeRemainingHHMMSS = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingTimeRemainingHHMMSS", typeof(string), null);
            _spOutNowPlayingStationName = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingStationName", typeof(string), null);
            _spOutNowPlayingStationLocation = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingStationLocation", typeof(string), null);
            _spOutNowPlayingPlayStatus = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingPlayStatus", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), null);
            _spOutNowPlayingShuffelSetting = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingShuffelSetting", typeof(bool), null);
            _spOutNowPlayingRepeatSetting = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingRepeatSetting", typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), null);
            _spOutNowPlayingPlayStatusString = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingPlayStatusString", typeof(string), null);
            _spOutNowPlayingShuffelSettingString = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingShuffelSettingString", typeof(string), null);
            _spOutNowPlayingRepeatSettingString = this.SharedProperties.AddSharedProperty(GetID, "NowPlayingRepeatSettingString", typeof(string), null);

            // Preset slot outputs: id as byte, selected flag as bool, the rest as strings.
            _spOutPresetId_1 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_1", typeof(byte), null);
            _spOutPresetSource_1 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_1", typeof(string), null);
            _spOutPresetName_1 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_1", typeof(string), null);
            _spOutPresetSelected_1 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_1", typeof(bool), null);
            _spOutPresetArtUrl_1 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_1", typeof(string), null);
            _spOutPresetId_2 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_2", typeof(byte), null);
            _spOutPresetSource_2 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_2", typeof(string), null);
            _spOutPresetName_2 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_2", typeof(string), null);
            _spOutPresetSelected_2 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_2", typeof(bool), null);
            _spOutPresetArtUrl_2 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_2", typeof(string), null);
            _spOutPresetId_3 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_3", typeof(byte), null);
            _spOutPresetSource_3 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_3", typeof(string), null);
            _spOutPresetName_3 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_3", typeof(string), null);
            _spOutPresetSelected_3 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_3", typeof(bool), null);
            _spOutPresetArtUrl_3 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_3", typeof(string), null);
            _spOutPresetId_4 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_4", typeof(byte), null);
            _spOutPresetSource_4 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_4", typeof(string), null);
            _spOutPresetName_4 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_4", typeof(string), null);
            _spOutPresetSelected_4 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_4", typeof(bool), null);
            _spOutPresetArtUrl_4 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_4", typeof(string), null);
            _spOutPresetId_5 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_5", typeof(byte), null);
            _spOutPresetSource_5 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_5", typeof(string), null);
            _spOutPresetName_5 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_5", typeof(string), null);
            _spOutPresetSelected_5 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_5", typeof(bool), null);
            _spOutPresetArtUrl_5 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_5", typeof(string), null);
            _spOutPresetId_6 = this.SharedProperties.AddSharedProperty(GetID, "PresetId_6", typeof(byte), null);
            _spOutPresetSource_6 = this.SharedProperties.AddSharedProperty(GetID, "PresetSource_6", typeof(string), null);
            _spOutPresetName_6 = this.SharedProperties.AddSharedProperty(GetID, "PresetName_6", typeof(string), null);
            _spOutPresetSelected_6 = this.SharedProperties.AddSharedProperty(GetID, "PresetSelected_6", typeof(bool), null);
            _spOutPresetArtUrl_6 = this.SharedProperties.AddSharedProperty(GetID, "PresetArtUrl_6", typeof(string), null);

            // Every key input accepts the same two boolean types, and each handler ignores the
            // value itself.
            _spIn_KEY_ADD_FAVORITE = this.SharedProperties.AddSharedProperty(GetID, "Key_ADD_FAVORITE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_ADD_FAVORITE);
            _spIn_KEY_AUX_INPUT = this.SharedProperties.AddSharedProperty(GetID, "Key_AUX_INPUT", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_AUX_INPUT);
            _spIn_KEY_BOOKMARK = this.SharedProperties.AddSharedProperty(GetID, "Key_BOOKMARK", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_BOOKMARK);
            _spIn_KEY_MUTE = this.SharedProperties.AddSharedProperty(GetID, "Key_MUTE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_MUTE);
            _spIn_KEY_NEXT_TRACK = this.SharedProperties.AddSharedProperty(GetID, "Key_NEXT_TRACK", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_NEXT_TRACK);
            _spIn_KEY_PAUSE = this.SharedProperties.AddSharedProperty(GetID, "Key_PAUSE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PAUSE);
            _spIn_KEY_PLAY = this.SharedProperties.AddSharedProperty(GetID, "Key_PLAY", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PLAY);
            _spIn_KEY_PLAY_PAUSE = this.SharedProperties.AddSharedProperty(GetID, "Key_PLAY_PAUSE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PLAY_PAUSE);
            _spIn_KEY_POWER = this.SharedProperties.AddSharedProperty(GetID, "Key_POWER", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_POWER);
            _spIn_KEY_PRESET_1 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_1", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_1);
            _spIn_KEY_PRESET_2 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_2", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_2);
            _spIn_KEY_PRESET_3 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_3", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_3);
            _spIn_KEY_PRESET_4 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_4", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_4);
            _spIn_KEY_PRESET_5 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_5", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_5);
            _spIn_KEY_PRESET_6 = this.SharedProperties.AddSharedProperty(GetID, "Key_PRESET_6", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PRESET_6);
            _spIn_KEY_PREV_TRACK = this.SharedProperties.AddSharedProperty(GetID, "Key_PREV_TRACK", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_PREV_TRACK);
            _spIn_KEY_REMOVE_FAVORITE = this.SharedProperties.AddSharedProperty(GetID, "Key_REMOVE_FAVORITE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_REMOVE_FAVORITE);
            _spIn_KEY_REPEAT_ALL = this.SharedProperties.AddSharedProperty(GetID, "Key_REPEAT_ALL", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_REPEAT_ALL);
            _spIn_KEY_REPEAT_OFF = this.SharedProperties.AddSharedProperty(GetID, "Key_REPEAT_OFF", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_REPEAT_OFF);
            _spIn_KEY_REPEAT_ONE = this.SharedProperties.AddSharedProperty(GetID, "Key_REPEAT_ONE", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_REPEAT_ONE);
            _spIn_KEY_SHUFFLE_OFF = this.SharedProperties.AddSharedProperty(GetID, "Key_SHUFFLE_OFF", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_SHUFFLE_OFF);
            _spIn_KEY_SHUFFLE_ON = this.SharedProperties.AddSharedProperty(GetID, "Key_SHUFFLE_ON", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_SHUFFLE_ON);
            _spIn_KEY_STOP = this.SharedProperties.AddSharedProperty(GetID, "Key_STOP", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_STOP);
            _spIn_KEY_THUMBS_DOWN = this.SharedProperties.AddSharedProperty(GetID, "Key_THUMBS_DOWN", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_THUMBS_DOWN);
            _spIn_KEY_THUMBS_UP = this.SharedProperties.AddSharedProperty(GetID, "Key_THUMBS_UP", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_THUMBS_UP);
            _spIn_KEY_VOLUME_DOWN = this.SharedProperties.AddSharedProperty(GetID, "Key_VOLUME_DOWN", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_VOLUME_DOWN);
            _spIn_KEY_VOLUME_UP = this.SharedProperties.AddSharedProperty(GetID, "Key_VOLUME_UP", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KEY_VOLUME_UP);

            #endregion
        }

        /// <summary>
        /// Sends component values if all dll are turned on
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            #region --- Initialisation after all components are turned on ---

            // The base implementation runs before this component starts its own work.
            base.SendValuesAfterAllComponentsAreTurnedOn();


            // _DriverActivated holds the DriverOnOff configuration here, copied in AfterLoad or
            // TurnOn.
            if (_DriverActivated)                    // Delayed driver activation.
            {
                // The connection is built on a task so this host callback does not wait on network
                // I/O; the lines below run without waiting for it.
                Task.Factory.StartNew(() => {
                    InitBoseSoundTouch();
                });
            }

            // Copies the configured polling switch to its runtime flag and echoes it on the in/out
            // property so both sides start equal.
            _CyclicUpdate = this._Property_CyclicUpdate;
            _spInOutCyclicUpdate.SendValue(_CyclicUpdate);

            // Same for the polling interval in seconds.
            _CyclicUpdateDelay = this._Property_UpdateDelay;
            _spInOutCyclicUpdateDelay.SendValue(_CyclicUpdateDelay);

            // The cast keeps only the low 8 bits of the stored int; values from 0 to 255 pass
            // through unchanged.
            _NotificationVolume = (byte)this._Property_NotificationVolume;
            _NotificationVolumeUseCurrent = this._Property_NotificationVolumeUseCurrentVolume;

            // Publishes the notification settings so their in/out properties show the configured
            // values.
            _spInOutNotificationVolume.SendValue(_NotificationVolume);
            _spInOutNotificationVolumeUseCurrent.SendValue(_NotificationVolumeUseCurrent);

            // Reports the driver state as the host's boolean data point.
            _spInOutDriverOnOff.SendValue(new Definitions.DataPoint.DataPointBooleanValue(_DriverActivated));
            #endregion
        }

        /// <summary>
        /// Copies a configured display name onto the shared property with the matching internal
        /// name.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Null or empty input is ignored.
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // A missing property or an empty display name leaves the current name unchanged.
            Communication.SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }


        /// <summary>
        /// Builds a display name by keeping spName up to its last '#' and appending the resource
        /// text for resKey. For example "Item#3" with a resource text "Name" gives "Item#Name".
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sDisplayName;
            try
            {
                // Ordinal search for the last '#'; it returns -1 when none is present.
                int lastIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                // With no '#', Substring(0, -1) throws, and the catch below falls back to spName.
                sDisplayName = spName.Substring(0, lastIndex) + "#";
                sDisplayName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                // On any failure, the original name is returned unchanged.
                sDisplayName = spName;
            }

            return sDisplayName;
        }

        /// <summary>
        /// Calls clean up procedures on simulation off
        /// </summary>
        public override void SimulationOff()
        {
            #region --- Simulation off (simulation, no test program) ---

            // CleanUp is started on a task, so base.SimulationOff runs before the disconnect has
            // finished.
            Task.Factory.StartNew(() => { CleanUp(); });              // Avoid GUI lock while disconnecting.

            base.SimulationOff();
            #endregion
        }

        /// <summary>
        /// Local clean up procedures
        /// </summary>
        private void CleanUp()
        {
            #region --- CleanUp ---

            // Logs start and end with the elapsed tick count so slow shutdowns show up in the
            // trace.
            Definitions.SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int t0 = System.Environment.TickCount;
            try
            {
                // The timer is stopped first so no play-time callbacks arrive while the connection
                // is torn down.
                TimerTrackPlaytime_Stop();

                // Terminate thread
                _StopRequested = true;
                // Wait for the update thread to see _StopRequested, polling every 100 ms for at
                // most 2000 ms.
                int waitStart = System.Environment.TickCount;
                // _UpdateThreadWorking is set true on every loop pass and false only after the
                // loop ends.
                while (_UpdateThreadWorking && !Utils.TimeFunctions.IsTimeoutEllapsed(waitStart, 2000))
                {
                    System.Threading.Thread.Sleep(100);
                }

                // Kill thread if thread not responding
                if (_UpdateThreadWorking)
                {
                    // Ends a thread that did not leave its loop within the wait.
                    _UpdateThread.Abort();
                }

                // The wrapper is closed and all ten event handlers that InitBoseSoundTouch
                // attached are removed. This stops late events from reaching this component, and
                // the next init can attach them again without doubling.
                if (_soundTouch != null)
                {
                    // Closing comes before unsubscribing; events raised during Close may still
                    // reach the handlers.
                    _soundTouch.Close();
                    _soundTouch.OnEventDebugInfo -= _soundTouch_OnEventDebugInfo;
                    _soundTouch.OnWebsocketError -= _soundTouch_OnWebsocketError;
                    _soundTouch.OnWebsocketConnectionChanged -= _soundTouch_OnWebsocketConnectionChanged;
                    _soundTouch.OnPresetsChanged -= _soundTouch_OnPresetsChanged;
                    _soundTouch.OnNowPlayingChanged -= _soundTouch_OnNowPlayingChanged;
                    _soundTouch.OnPresetSelected -= _soundTouch_OnPresetSelected;
                    _soundTouch.OnVolumeChanged -= _soundTouch_OnVolumeChanged;
                    _soundTouch.OnBassChanged -= _soundTouch_OnBassChanged;
                    _soundTouch.OnInfoChanged -= _soundTouch_OnInfoChanged;
                    _soundTouch.OnZonesChanged -= _soundTouch_OnZonesChanged;
                }

                // Clearing the reference lets the next InitBoseSoundTouch start a fresh update
                // thread, since it creates one only when this is null.
                _UpdateThread = null;
            }
            catch (Exception ex)
            {
                // Errors are logged as info and the remaining cleanup steps are skipped.
                Definitions.SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }
            int t1 = System.Environment.TickCount;
            Definitions.SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, t1-t0));

            // Published without a trace entry.
            this.PrintMessageToDebugSp("Clean up done.", false);
            #endregion
        }

        /// <summary>
        /// Init all dynamic properties
        /// </summary>
        public override void InitDynamicProperties()
        {
            #region --- Dynamic properties initialisation ---

            // No dynamic properties of its own; only the base initialisation runs.
            base.InitDynamicProperties();

            #endregion
        }


        /// <summary>
        /// Calls init methods which could be done after config load
        /// </summary>
        public override void AfterLoad()
        {
            #region --- Initialisation directly after config load ---

            // Runs after configuration load, so the _Property_* values below hold the stored
            // configuration.
            base.AfterLoad();

            // Copies the configured driver switch, polling interval and polling switch to their
            // runtime fields before SendValuesAfterAllComponentsAreTurnedOn reads them.
            _DriverActivated = _Property_Autostart;
            _CyclicUpdateDelay = _Property_UpdateDelay;
            _CyclicUpdate = _Property_CyclicUpdate;

            RuntimeValuesLoad();
            #endregion
        }

        /// <summary>
        /// Frees all resources
        /// </summary>
        public override void Dispose()
        {
            #region --- Dispose ---
            // Cleanup runs on a task, so base.Dispose may finish before the connection is closed.
            Task.Factory.StartNew(() => { CleanUp(); });              // Avoid GUI lock while disconnecting.

            base.Dispose();
            #endregion
        }


        /// <summary>
        /// Turn on component
        /// </summary>
        public override void TurnOn()
        {
            #region --- Display control not supported ---
            // Only refreshes the driver switch; the connection itself starts later from
            // SendValuesAfterAllComponentsAreTurnedOn.
            base.TurnOn();
            _DriverActivated = _Property_Autostart;
            #endregion
        }

        /// <summary>
        /// Turn off component
        /// </summary>
        public override void TurnOff()
        {
            // Disconnecting on a task keeps the caller from blocking on the 2000 ms thread wait in
            // CleanUp.
            Task.Factory.StartNew(() => { CleanUp(); });              // Avoid GUI lock while disconnecting.
            base.TurnOff();
        }


        /// <summary>
        /// Takes over the configuration values into form elements
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance; this component handles only names the base did
            // not accept.
            bool triggerResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!triggerResult)
            {
                // Dispatch by internal property name; each Trigger* method converts the value and
                // returns false with ErrorMessage set when conversion fails. An unknown name
                // leaves the base result.
                if (sInternalPropertyName == "Device")
                    triggerResult = this.TriggerDevice(value, ref errorMessage);
                if(sInternalPropertyName == "Port")
                    triggerResult = this.TriggerPort(value, ref errorMessage);
                if(sInternalPropertyName == "Timeout")
                    triggerResult = this.TriggerTimeout(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    triggerResult = this.TriggerAutostart(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicStatusUpdate")
                    triggerResult = this.TriggerCyclicUpdate(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicStatusUpdateDelay")
                    triggerResult = this.TriggerCyclicUpdateDelay(value, ref errorMessage);
                else if (sInternalPropertyName == "NotificationVolume")
                    triggerResult = this.TriggerNotificationVolume(value, ref errorMessage);
                else if (sInternalPropertyName == "NotificationVolumeUseCurrentVolume")
                    triggerResult = this.TriggerNotificationVolumeUseCurrentVolume(value, ref errorMessage);
                else if (sInternalPropertyName == "SourceAccountStoredMedia")
                    triggerResult = this.TriggerSourceAccountNas(value, ref errorMessage);
                else if (sInternalPropertyName == "SourceAccountAmazon")
                    triggerResult = this.TriggerSourceAccountAmazon(value, ref errorMessage);
                else if (sInternalPropertyName == "SourceAccountDeezer")
                    triggerResult = this.TriggerSourceAccountDeezer(value, ref errorMessage);
                else if (sInternalPropertyName == "SourceAccountSpotify")
                    triggerResult = this.TriggerSourceAccountSpotify(value, ref errorMessage);
            }

            return triggerResult;
        }


        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerSourceAccountDeezer(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                // Convert.ToString turns null into an empty string rather than throwing.
                this._Property_SourceAccountDeezer = Convert.ToString(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerSourceAccountSpotify(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_SourceAccountSpotify = Convert.ToString(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerSourceAccountNas(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_SourceAccountNas = Convert.ToString(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerSourceAccountAmazon(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_SourceAccountAmazon = Convert.ToString(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerNotificationVolumeUseCurrentVolume(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                // Convert.ToBoolean accepts "True"/"False" strings and numbers; other text throws
                // and ends in the catch.
                this._Property_NotificationVolumeUseCurrentVolume = Convert.ToBoolean(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerNotificationVolume(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                // Text that is not a number, such as "abc", throws FormatException; the method
                // then returns false with that message.
                this._Property_NotificationVolume = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerDevice(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_Device = Convert.ToString(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_Port = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_Timeout = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                this._Property_CyclicUpdate = Convert.ToBoolean(Value);
                _CyclicUpdate = _Property_CyclicUpdate;
                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerCyclicUpdateDelay(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                // Narrowed through UInt16, so negative values or values above 65535 throw
                // OverflowException and the method returns false.
                this._Property_UpdateDelay = Convert.ToUInt16(Value);
                _CyclicUpdateDelay = _Property_UpdateDelay;
                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Takes over the configuration values from form elements
        /// </summary>
        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_Autostart = Convert.ToBoolean(Value);
                _DriverActivated = _Property_Autostart;
                result = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Changes only the runtime flag; non-boolean values are ignored and the configuration
        /// stays as it was.
        /// </summary>
        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Accepts numbers only.
        /// </summary>
        private void SPHandler_NotificationVolume(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Convert.ToByte throws for values outside 0 to 255; a write of 300 is logged
                    // and _NotificationVolume keeps its old value.
                    _NotificationVolume = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Switches notification playback between _NotificationVolume and the last reported device
        /// volume.
        /// </summary>
        private void SPHandler_NotificationVolumeUseCurrent(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            try
            {
                // The value is accepted only if it passes the boolean check. It is then read as a
                // boolean.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _NotificationVolumeUseCurrent = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Accepts numbers only; the new interval, in seconds, applies on the update thread's next
        /// timeout check.
        /// </summary>
        private void SPHandler_CyclicUpdateDelay(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The UInt16 conversion rejects negative values and values above 65535 by
                    // throwing; the old delay is kept.
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes the network list for the configured device address. AddSlaveToZone and
        /// RemoveSlaveFromZone rely on it when resolving a MAC without an IP.
        /// </summary>
        private void SPHandler_RefreshArpList(object value, DateTime timestamp, Communication.SharedProperty communication)
        {
            try
            {
                Utils.NetworkTools.NetworkTools.RefreshArpList(_Property_Device);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only on a transition: on after off starts InitBoseSoundTouch on a task, and off
        /// after on starts CleanUp on a task and clears both connection outputs. Writing the
        /// current state again changes nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (state && !_DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitBoseSoundTouch();
                    });
                }
                else if (!state && _DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                    // Null, not false, tells consumers that the state is unknown while the driver
                    // is off.
                    _spOutConnectionState.SendValue(null);
                    _spOutWebsocketState.SendValue(null);
                }
                // Updated right away, so command handlers see the new state even before the init
                // or cleanup task has finished.
                _DriverActivated = state;
            }
        }


        /// <summary>
        /// The device offers only a power toggle, so the key is sent only when the wanted state
        /// differs from _lastDeviceIsOn. While that is still null the key is always sent.
        /// </summary>
        private void SPHandler_OnOff(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // The value passes through the boolean converter and then Convert.ToBoolean.
                bool state = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));

                if (_DriverActivated)
                {
                    if (_lastDeviceIsOn == null || _lastDeviceIsOn != state)
                    {
                        // Stored before sending, so a failed send still leaves the cache at the
                        // wanted state until SetNowPlayingSps reports the real one.
                        _lastDeviceIsOn = state;
                        string errorMsg = "";
                        string key_id = "POWER";
                        // Power can only be toggled - thus only call if we have to change the state
                        if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                        {
                            this.PrintMessageToDebugSp("Error sending key command "+ key_id +": " + errorMsg, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Plays a file as a notification; non-string values are ignored.
        /// </summary>
        private void SPHandler_PlayFile(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg = "";

                if (SydefenValueChecker.IsString(value))
                {
                    string filepath = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                    // Default volume comes from the notification setting.
                    byte vol = _NotificationVolume;

                    if (_NotificationVolumeUseCurrent)
                    {
                        // Uses the last volume seen from the device or from SPHandler_Volume,
                        // narrowed to a byte.
                        vol = (byte) _lastVolume;
                    }

                    // Arguments in order: app key, file path, a fixed service name, two empty
                    // strings, and the volume. The returned error text is not used.
                    _soundTouch.Control_PlayFile(_Property_NotificationAppKey, filepath, "Sydefen", "", "", vol, out errorMsg);
                }
            }
        }

        /// <summary>
        /// Forwards the bass level to the device. _lastBass is left alone here, so the published
        /// value changes only when the device reports it back.
        /// </summary>
        private void SPHandler_Bass(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int newBass = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                if (_DriverActivated)
                {
                    string errorMsg = "";
                    _soundTouch.Control_Bass_Set(newBass, out errorMsg);
                }
            }
        }


        /// <summary>
        /// Forwards the volume and stores it in _lastVolume first, so the echoed volume event with
        /// the same value is not published again.
        /// </summary>
        private void SPHandler_Volume(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int newVol = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                if (_DriverActivated)
                {
                    string errorMsg = "";
                    _lastVolume = newVol;
                    _soundTouch.Control_Volume_Set(newVol, out errorMsg);
                }
            }
        }

        /// <summary>
        /// Only raises the flag; the update thread does the polling on its next pass, up to 100 ms
        /// later.
        /// </summary>
        private void SPHandler_RequestAllStates(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                _ManualUpdateRequested = true;
            }
        }


        /// <summary>
        /// Sends POWER every time, unlike SPHandler_OnOff, and does not update _lastDeviceIsOn; the
        /// next now-playing report corrects that cache.
        /// </summary>
        private void SPHandler_KEY_POWER(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "POWER";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }

        /// <summary>
        /// Sends the PLAY key; the written value itself is ignored. Failures are reported on the
        /// debug output only, not in the trace.
        /// </summary>
        private void SPHandler_KEY_PLAY(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PLAY";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }

        /// <summary>
        /// Sends the PAUSE key on any write.
        /// </summary>
        private void SPHandler_KEY_PAUSE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PAUSE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the STOP key on any write.
        /// </summary>
        private void SPHandler_KEY_STOP(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "STOP";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the PREV_TRACK key on any write.
        /// </summary>
        private void SPHandler_KEY_PREV_TRACK(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PREV_TRACK";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the NEXT_TRACK key on any write.
        /// </summary>
        private void SPHandler_KEY_NEXT_TRACK(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "NEXT_TRACK";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the THUMBS_UP key on any write.
        /// </summary>
        private void SPHandler_KEY_THUMBS_UP(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "THUMBS_UP";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the THUMBS_DOWN key on any write.
        /// </summary>
        private void SPHandler_KEY_THUMBS_DOWN(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "THUMBS_DOWN";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the BOOKMARK key on any write.
        /// </summary>
        private void SPHandler_KEY_BOOKMARK(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "BOOKMARK";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the MUTE key, which toggles; the resulting state comes back through the volume
        /// event or polling into _spOutMute.
        /// </summary>
        private void SPHandler_KEY_MUTE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "MUTE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends one VOLUME_UP key press per write; the new level is published when the device
        /// reports it.
        /// </summary>
        private void SPHandler_KEY_VOLUME_UP(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "VOLUME_UP";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends one VOLUME_DOWN key press per write.
        /// </summary>
        private void SPHandler_KEY_VOLUME_DOWN(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "VOLUME_DOWN";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Selects preset slot 1 on the device; the selected-preset outputs follow from the
        /// device's preset-selected event.
        /// </summary>
        private void SPHandler_KEY_PRESET_1(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_1";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as PRESET_1 for slot 2.
        /// </summary>
        private void SPHandler_KEY_PRESET_2(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_2";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as PRESET_1 for slot 3.
        /// </summary>
        private void SPHandler_KEY_PRESET_3(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_3";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as PRESET_1 for slot 4.
        /// </summary>
        private void SPHandler_KEY_PRESET_4(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_4";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as PRESET_1 for slot 5.
        /// </summary>
        private void SPHandler_KEY_PRESET_5(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_5";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as PRESET_1 for slot 6.
        /// </summary>
        private void SPHandler_KEY_PRESET_6(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PRESET_6";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the AUX_INPUT key; unlike SPHandler_SelectAUX, this carries no account string.
        /// </summary>
        private void SPHandler_KEY_AUX_INPUT(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "AUX_INPUT";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends SHUFFLE_OFF; the shuffle outputs update from the next now-playing data.
        /// </summary>
        private void SPHandler_KEY_SHUFFLE_OFF(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "SHUFFLE_OFF";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends SHUFFLE_ON on any write.
        /// </summary>
        private void SPHandler_KEY_SHUFFLE_ON(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "SHUFFLE_ON";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends REPEAT_OFF on any write; the repeat outputs follow from now-playing data.
        /// </summary>
        private void SPHandler_KEY_REPEAT_OFF(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "REPEAT_OFF";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends REPEAT_ONE on any write.
        /// </summary>
        private void SPHandler_KEY_REPEAT_ONE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "REPEAT_ONE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends REPEAT_ALL on any write.
        /// </summary>
        private void SPHandler_KEY_REPEAT_ALL(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "REPEAT_ALL";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends the single PLAY_PAUSE key on any write.
        /// </summary>
        private void SPHandler_KEY_PLAY_PAUSE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "PLAY_PAUSE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends ADD_FAVORITE on any write.
        /// </summary>
        private void SPHandler_KEY_ADD_FAVORITE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "ADD_FAVORITE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Sends REMOVE_FAVORITE on any write.
        /// </summary>
        private void SPHandler_KEY_REMOVE_FAVORITE(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string key_id = "REMOVE_FAVORITE";

                if (!_soundTouch.Control_SendKey(key_id, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending key command " + key_id + ": " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Selects the BLUETOOTH source with the second, third and fourth arguments empty; the
        /// written value is ignored.
        /// </summary>
        private void SPHandler_SelectBluetooth(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string source = "";

                if (!_soundTouch.Control_SelectSource("BLUETOOTH", source, "", "", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source Bluetooth: " + errorMsg, false);
                }
            }
        }


        private void SPHandler_SelectAUX(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                // Defaults the second argument to "AUX"; a written string replaces it.
                string source = "AUX";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                if (!_soundTouch.Control_SelectSource("AUX", source, "", "", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source AUX: " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Accepts a string or an integer as the item; an integer such as 12345 is passed as the
        /// text "12345". Other values leave the item empty.
        /// </summary>
        private void SPHandler_SelectInternetRadio(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else if (SydefenValueChecker.IsInteger(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }

                // The item goes in the third argument, with the second and fourth empty.
                if (!_soundTouch.Control_SelectSource("INTERNET_RADIO", "", source, "", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source Internet Radio: " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same input handling as Internet radio, but the fourth argument is "stationurl".
        /// </summary>
        private void SPHandler_SelectTuneIn(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else if (SydefenValueChecker.IsInteger(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }

                if (!_soundTouch.Control_SelectSource("TUNEIN", "", source, "stationurl", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source TuneIn: " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Same as TuneIn except for the source id "RADIOPLAYER". Its error text still names
        /// TuneIn.
        /// </summary>
        private void SPHandler_SelectRadioPlayer(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else if (SydefenValueChecker.IsInteger(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }

                if (!_soundTouch.Control_SelectSource("RADIOPLAYER", "", source, "stationurl", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source TuneIn: " + errorMsg, false);
                }
            }
        }


        /* Item is a string in the form of using API with the token generated for the Bose app.
         * See https://support.bose.com/article/definition-of-aux-input related items are (Content Item Source) as well as
         * the items detailed on https://support.bose.com/article/definition-of-spotify-input 
         *
         * O for content item source 13 (Spotify)
         * you get playlists as items using 
         * trigger(\"SourceSpotify\", \"<spotify username>\", {\"track0\":\"spotify:user:<spotify username>:playlist:<long alpha numeric>\",\"playlistStartIndex\":0,\"action\":\"trackAdd\",\"loginStatus\"})",  
         * you get items using 
         * trigger(\"SourceSpotify\", \"<spotify username>\", {\"trackid\":\"https://open.spotify.com/<album, artist, etc. with alpha numeric>","\"logout\":false})");
        */
        private void SPHandler_SelectSpotify(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            // Passes the configured Spotify account, the written string as the item, and "uri" as
            // the type; non-string values send an empty item.
            if (_DriverActivated)
            {
                string errorMsg;
                string account = _Property_SourceAccountSpotify;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                // Choose uri instead of title to avoid HTML errors in URL.
                if (!_soundTouch.Control_SelectSource("SPOTIFY", account, source, "uri", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source SPOTIFY: " + errorMsg, false);
                }
            }
        }


        /* Item is a string in the form of 
         * trigger(\"SourceAmazon\", \"<amazon username>\", {\"trackid\":\"<ALBUM_KEY_WITH_ALPHANUMERIC Example (20894ACELKAF05AD4AKD8L66F4)\"})");
         */
        private void SPHandler_SelectAmazon(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            // Passes the configured Amazon account, the written item and the type "tracklist".
            if (_DriverActivated)
            {
                string errorMsg;
                string account = _Property_SourceAccountAmazon;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                // Choose tracklist to get an error at the end of the process using screen API, but receiving preset. There you 
                // see what failed. It looks like URL wants to be called twice?
                if (!_soundTouch.Control_SelectSource("AMAZON", account, source, "tracklist", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source AMAZON: " + errorMsg, false);
                }
            }
        }


        /* In this function we only set the default
         * source type to either playlist or album */
        private void SPHandler_SelectDeezerType(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            // Works even while the driver is off, since it only stores the text; non-string values
            // keep the previous type.
            if (SydefenValueChecker.IsString(value))
            {
                this.deezerSourceType = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
            }
        }


        /* Item is a string in the form of 
         * trigger(\"SourceDeezer\", \"<deezer username>\", {\"trackid\":\\""+key+"\\",\"playlist\":\\""+key+"\\",\"albumid\":\\""+key+"\\",\"action\":\"trackAdd\""));
         *
         * trigger(\"SourceDeezer\", \"<deezer username>\", {\"playlist\":\"http://api.deezer.com/playlist/<8 figure key>\",\"action\":\"trackAdd\""));
         * trigger(\"SourceDeezer\", \"<deezer username>\", {\"trackid\":\"http://api.deezer.com/playlist/<8 figure key>\",\"action\":\"trackAdd\""));
         * trigger(\"SourceDeezer\", \"<deezer username>\", {\"albumid\":\"http://api.deezer.com/playlist/<8 figure key>\",\"action\":\"trackAdd\""));
         */
        private void SPHandler_SelectDeezer(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            // Passes the configured Deezer account, the written item and the type last set through
            // SourceDeezerType ("album" until changed).
            if (_DriverActivated)
            {
                string errorMsg;
                string account = _Property_SourceAccountDeezer;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                if (!_soundTouch.Control_SelectSource("DEEZER", account, source, deezerSourceType, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source DEEZER: " + errorMsg, false);
                }
            }
        }


        /* Item is a string in the form of 
         * trigger(\"SourceStoredMusic\", \"<nas id>\", {\"trackid\":0,\"contentId\":\""+source+"\",\"albumId\":\"NULL\",\"img_url\":\"NULL\",\"tracknumber\":0})); */
        private void SPHandler_SelectNAS(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            // Passes the configured stored-media account and the written item with an empty type.
            if (_DriverActivated)
            {
                string errorMsg;
                string account = _Property_SourceAccountNas;
                string source = "";

                if (SydefenValueChecker.IsString(value))
                {
                    source = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                if (!_soundTouch.Control_SelectSource("STORED_MUSIC", account, source, "", out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending select command for source NAS: " + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Replays a content item from its blob string; non-string values are ignored without a
        /// message.
        /// </summary>
        private void SPHandler_SelectContentItemBlob(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                if (SydefenValueChecker.IsString(value))
                {
                    string errorMsg;
                    string blob = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                    if (!_soundTouch.Control_SelectSourceBlob(blob, out errorMsg))
                    {
                        this.PrintMessageToDebugSp("Error sending select command for source blob: " + errorMsg, false);
                    }
                }
            }
        }


        /// <summary>
        /// Creates a zone mastered by this device from its configured address and _DeviceId; before
        /// GetDeviceInfo has succeeded, the id is still empty.
        /// </summary>
        private void SPHandler_CreateZone(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;

                string deviceId = _DeviceId;

                if (!_soundTouch.Control_SetZone(_Property_Device, deviceId, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending setZone command" + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Returns the first key of _NetworkInfo whose value equals ip. When no value matches, it
        /// returns the first key seen, and an empty string when the map is empty. For keys A→ip1
        /// and B→ip2, asking for ip2 gives B and asking for ip3 gives A.
        /// </summary>
        private string GetFirtstMacWithDeviceIp(string ip)
        {
            string mac = "";

            if (_NetworkInfo != null)
            {
                foreach (string key in _NetworkInfo.Keys)
                {
                    // Remembers the first key as the fallback result.
                    if(mac == "")
                    {
                        mac = key;
                    }
                    if (_NetworkInfo[key].Equals(ip))
                    {
                        mac = key;
                        break;
                    }
                }
            }

            return mac;
        }


        /// <summary>
        /// Adds a device to this device's zone. The input is a MAC, or MAC and IP joined by one
        /// ';'; any other number of ';' is rejected with a traced message.
        /// </summary>
        private void SPHandler_AddSlaveToZone(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string input = "";
                string mac = "";
                string ip = "";
                string deviceId;

                if (SydefenValueChecker.IsString(value))
                {
                    input = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                //We want to support giving the IP next to the mac so it has to be seperated
                if (input.Contains(";"))
                {
                    // Exactly two parts are required: "a;b" works, while "a;b;c" or a single
                    // trailing ";" with an extra part fails.
                    string[] splitted = input.Split(';');

                    if (splitted.Length == 2)
                    {
                        mac = splitted[0];
                        ip = splitted[1];
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Invalid IP/MAC given", true);
                        return;
                    }
                }
                else
                {
                    mac = input;
                }

                //We can pass the IP together with the mac using the format MAC;IP e.g. 1CA2B1970178;192.168.2.111
                if (string.IsNullOrEmpty(ip))
                {
                    // Without an IP, it is looked up from the MAC through the network tools for
                    // the configured device address.
                    ip = Utils.NetworkTools.NetworkTools.FindIpAddressByMacAddress(mac, _Property_Device, false);
                }

                // Stops with a traced message when no IP could be found.
                if (string.IsNullOrEmpty(ip))
                {
                    this.PrintMessageToDebugSp("Can not determine the masters IP address from the given MAC. Please check the given ID/MAC-Adress (without ':') refresh the ARP List. Also you can define the IP Address manually by adding it to the DeviceID (seperated by ';').", true);
                    return;
                }

                // _DeviceId identifies this device, the zone master, in the command.
                deviceId = _DeviceId;

                //We only use the MAC here as the API seems to accept the MAC in all cases
                if (!_soundTouch.Control_AddSlaveToZone(deviceId, mac, ip, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending addZoneSlave command" + errorMsg, false);
                }
            }
        }


        /// <summary>
        /// Mirror of SPHandler_AddSlaveToZone that removes a device from the zone, with the same
        /// input format and IP lookup.
        /// </summary>
        private void SPHandler_RemoveSlaveFromZone(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                string errorMsg;
                string input = "";
                string mac = "";
                string ip = "";
                string deviceId;

                if (SydefenValueChecker.IsString(value))
                {
                    input = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }

                //We want to support giving the IP next to the mac so it has to be seperated
                if(input.Contains(";"))
                {
                    // Exactly two parts are needed; anything else is rejected with a traced
                    // message.
                    string[] splitted = input.Split(';');

                    if (splitted.Length == 2)
                    {
                        mac = splitted[0];
                        ip = splitted[1];
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Invalid IP/MAC given", true);
                        return;
                    }
                }
                else
                {
                    mac = input;
                }

                //We can pass the IP together with the mac using the format MAC;IP e.g. 1CA2B1970178;192.168.2.111
                if (string.IsNullOrEmpty(ip))
                {
                    // The IP comes from the MAC lookup when it was not given.
                    ip = Utils.NetworkTools.NetworkTools.FindIpAddressByMacAddress(mac, _Property_Device, false);
                }

                if (string.IsNullOrEmpty(ip))
                {
                    this.PrintMessageToDebugSp("Can not determine the masters IP address from the given MAC. Please check the given ID/MAC-Adress (without ':') refresh the ARP List. Also you can define the IP Address manually by adding it to the DeviceID (seperated by ';').", true);
                    return;
                }

                // The command names this device by _DeviceId along with the member's MAC and IP.
                deviceId = _DeviceId;

                //We only use the MAC here as the API seems to accept the MAC in all cases
                if (!_soundTouch.Control_RemoveSlaveFromZone(deviceId, mac, ip, out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error sending removeZoneSlave command." + errorMsg, false);
                }
            }
        }

        #endregion

        #region --- Private functions ---

        /// <summary>
        /// Initialize connection
        /// </summary>
        private void InitBoseSoundTouch()
        {
            // Runs on a background task. It sets up the wrapper, events, thread and timer in that
            // order and reads the device state once.
            Definitions.SimpleTrace.Info("Component Init started: " + this.Name);
            int t0 = System.Environment.TickCount;

            // Cleared so an update thread created after an earlier CleanUp does not stop straight
            // away.
            _StopRequested = false;

            try
            {
                // Clean up device connection if exist
                if (_soundTouch != null)
                {
                    // A previous wrapper is closed before being replaced, so reconnecting does not
                    // leave two connections open.
                    _soundTouch.Close();
                }

                // Timeout seconds are turned into milliseconds here; the final 5000 is a second
                // millisecond value passed to the wrapper.
                _soundTouch = new ComponentUtils.BoseSoundTouch.BoseSoundTouchWrapper(_Property_Device, _Property_Port, _Property_Timeout * 1000, 5000);

                // All ten handlers attached here are detached again in CleanUp; a handler added
                // here must also be removed there.
                _soundTouch.OnEventDebugInfo += _soundTouch_OnEventDebugInfo;
                _soundTouch.OnWebsocketError += _soundTouch_OnWebsocketError;
                _soundTouch.OnWebsocketConnectionChanged += _soundTouch_OnWebsocketConnectionChanged;
                _soundTouch.OnPresetsChanged += _soundTouch_OnPresetsChanged;
                _soundTouch.OnNowPlayingChanged += _soundTouch_OnNowPlayingChanged;
                _soundTouch.OnPresetSelected += _soundTouch_OnPresetSelected;
                _soundTouch.OnVolumeChanged += _soundTouch_OnVolumeChanged;
                _soundTouch.OnBassChanged += _soundTouch_OnBassChanged;
                _soundTouch.OnInfoChanged += _soundTouch_OnInfoChanged;
                _soundTouch.OnZonesChanged += _soundTouch_OnZonesChanged;
                
                string errorMsg;

                // When Init fails, the method returns before the thread and timer start, so
                // nothing retries until the driver is switched on again.
                if (!_soundTouch.Init(out errorMsg))
                {
                    this.PrintMessageToDebugSp("Error connectiong to websocket: " + errorMsg, true);
                    return;
                }

                // A thread is created only when none exists. CleanUp sets the field to null, so
                // each init after a cleanup gets one new thread.
                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(new ThreadStart(this.UpdateThreadFunction));
                    // Lowest priority keeps polling from competing with other host work.
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }

                // Starts the one-second play-time refresh.
                TimerTrackPlaytime_Start();

                // On a live connection, the data that polling does not refresh every cycle is read
                // once: bass range, device info, presets and zone info.
                if (_soundTouch.IsConnected())
                {
                    GetBassCapabilities();
                    GetDeviceInfo();
                    RequestPresets();
                    GetZoneInfo();

                    this.PrintMessageToDebugSp("Init done.", false);
                    _spOutConnectionState.SendValue(true);
                }
                else
                {
                    // Without a connection the update thread keeps checking IsConnected() every 10
                    // s and reports a change on the connection output.
                    _spOutConnectionState.SendValue(false);
                    this.PrintMessageToDebugSp("Error initialising SoundTouch - No connection (cyclic retry in progress).", true);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Init() Exception: " + ex.Message, true);
            }
            // Logs the total init time in milliseconds.
            int t1 = System.Environment.TickCount;
            Definitions.SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, t1-t0));
        }

        /// <summary>
        /// Zone changes trigger a full re-read of the zone info rather than using the event data.
        /// </summary>
        private void _soundTouch_OnZonesChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketZonesChangedEventArgs Args)
        {
            GetZoneInfo();
        }

        /// <summary>
        /// Device info changes trigger a full re-read through GetDeviceInfo.
        /// </summary>
        private void _soundTouch_OnInfoChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketInfoChangedEventArgs Args)
        {
            GetDeviceInfo();
        }

        /// <summary>
        /// Bass events re-query the device, and the value from the second out parameter of
        /// Control_Bass_Get is what gets compared and published, the same as in RequestAllStates.
        /// </summary>
        private void _soundTouch_OnBassChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketBassChangedEventArgs Args)
        {
            //We have to call this as this function provides some more value range here
            int bassMin, bassMax;
            string errorMsg;
            if (_soundTouch.Control_Bass_Get(out bassMin, out bassMax, out errorMsg))
            {
                // Published only when it differs from the last value, so echoed events with the
                // same level send nothing.
                if (_lastBass != bassMax)
                {
                    _spInOutBass.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue((sbyte)(bassMax)));
                }
                _lastBass = bassMax;
            }
            else
            {
                this.PrintMessageToDebugSp("Error geting bass state: " + errorMsg, false);
            }

        }

        /// <summary>
        /// Publishes the volume and the mute state from the event, each only on change.
        /// </summary>
        private void _soundTouch_OnVolumeChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketVolumeChangedEventArgs Args)
        {
            if (_lastVolume != Args.actualVolume)
            {
                _spInOutVolume.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue((sbyte)(Args.actualVolume)));
            }
            _lastVolume = Args.actualVolume;

            // _lastMute is nullable, so the first event always publishes the mute state.
            if (_lastMute != Args.mute)
            {
                _spOutMute.SendValue(new Definitions.DataPoint.DataPointBooleanValue(Args.mute));
            }
            _lastMute = Args.mute;
        }

        /// <summary>
        /// Marks exactly one preset slot as selected: all six flags are cleared first, then the
        /// slot whose id is 1 to 6 is set. Any other id leaves all six false.
        /// </summary>
        private void _soundTouch_OnPresetSelected(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketPresetSelectedEventArgs Args)
        {
            try
            {
                if (_spOutPresetSelected_1 != null)
                {
                    _spOutPresetSelected_1.SendValue(false);
                }
                if (_spOutPresetSelected_2 != null)
                {
                    _spOutPresetSelected_2.SendValue(false);
                }
                if (_spOutPresetSelected_3 != null)
                {
                    _spOutPresetSelected_3.SendValue(false);
                }
                if (_spOutPresetSelected_4 != null)
                {
                    _spOutPresetSelected_4.SendValue(false);
                }
                if (_spOutPresetSelected_5 != null)
                {
                    _spOutPresetSelected_5.SendValue(false);
                }
                if (_spOutPresetSelected_6 != null)
                {
                    _spOutPresetSelected_6.SendValue(false);
                }

                // The id comes from the event's preset; an exception here, such as a missing
                // preset, is swallowed by the catch below.
                if (Args.preset.Id == 1)
                {
                    if (_spOutPresetSelected_1 != null)
                    {
                        _spOutPresetSelected_1.SendValue(true);
                    }
                }
                else if (Args.preset.Id == 2)
                {
                    if (_spOutPresetSelected_2 != null)
                    {
                        _spOutPresetSelected_2.SendValue(true);
                    }
                }
                else if (Args.preset.Id == 3)
                {
                    if (_spOutPresetSelected_3 != null)
                    {
                        _spOutPresetSelected_3.SendValue(true);
                    }
                }
                else if (Args.preset.Id == 4)
                {
                    if (_spOutPresetSelected_4 != null)
                    {
                        _spOutPresetSelected_4.SendValue(true);
                    }
                }
                else if (Args.preset.Id == 5)
                {
                    if (_spOutPresetSelected_5 != null)
                    {
                        _spOutPresetSelected_5.SendValue(true);
                    }
                }
                else if (Args.preset.Id == 6)
                {
                    if (_spOutPresetSelected_6 != null)
                    {
                        _spOutPresetSelected_6.SendValue(true);
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Pushes the event's now-playing data through the same change-detecting path that polling
        /// uses.
        /// </summary>
        private void _soundTouch_OnNowPlayingChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs Args)
        {
            SetNowPlayingSps(Args.nowPlaying);
        }

        /// <summary>
        /// The event's preset list replaces all six slot outputs.
        /// </summary>
        private void _soundTouch_OnPresetsChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketPresetsUpdatedEventArgs Args)
        {
            SetPresetSps(Args.presets);
        }

        /// <summary>
        /// Mirrors the websocket state on each change event.
        /// </summary>
        private void _soundTouch_OnWebsocketConnectionChanged(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketConnectionChangedEventArgs Args)
        {
            _spOutWebsocketState.SendValue(Args.connected);
        }

        /// <summary>
        /// Websocket errors also go to the trace log.
        /// </summary>
        private void _soundTouch_OnWebsocketError(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchWebsocketErrorEventArgs Args)
        {
            this.PrintMessageToDebugSp(Args.error, true);
        }

        /// <summary>
        /// Debug info goes to the debug output only, without a trace entry.
        /// </summary>
        private void _soundTouch_OnEventDebugInfo(Sydefen.ComponentUtils.BoseSoundTouch.BoseSoundTouchEventDebugEventArgs Args)
        {
            this.PrintMessageToDebugSp(Args.info, false);
        }

        /// <summary>
        /// Replaces any running timer with a new one that fires every 1000 ms. System.Timers.Timer
        /// raises Elapsed on a thread-pool thread, not on the caller's.
        /// </summary>
        private void TimerTrackPlaytime_Start()
        {
            if (_TimerTrackPlaytime != null)
            {
                // Stopping first avoids two timers updating the play time at once.
                TimerTrackPlaytime_Stop();
            }

            _TimerTrackPlaytime = new System.Timers.Timer();
            _TimerTrackPlaytime.Interval = 1000;
            // Removing before adding keeps exactly one subscription on the new timer.
            _TimerTrackPlaytime.Elapsed -= _TimerTrackPlaytime_Elapsed;
            _TimerTrackPlaytime.Elapsed += _TimerTrackPlaytime_Elapsed;
            _TimerTrackPlaytime.Start();
        }

        /// <summary>
        /// Detaches, stops and drops the timer; a call when none exists does nothing.
        /// </summary>
        private void TimerTrackPlaytime_Stop()
        {
            if (_TimerTrackPlaytime != null)
            {
                _TimerTrackPlaytime.Elapsed -= _TimerTrackPlaytime_Elapsed;
                _TimerTrackPlaytime.Stop();
                _TimerTrackPlaytime = null;
            }
        }


        /// <summary>
        /// The component is not shown in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            // Keeps this component out of the data point list window.
            return false;
        }


        /// <summary>
        /// Store runtime values
        /// </summary>
        private void RuntimeValuesStore()
        {

        }


        /// <summary>
        /// Load runtime values
        /// </summary>
        private void RuntimeValuesLoad()
        {

        }


        /// <summary>
        /// Prints message to textbox and optional to trace
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            // Sends the text to the debug output whenever it exists. The trace gets it at error
            // level, with a fixed prefix, only when traceLog is true.
            string msg = message;
            if(_spOutDebug != null)
            {
                _spOutDebug.SendValue(msg);
            }

            if (traceLog)
            {
                Definitions.SimpleTrace.Error("BoseSoundTouch: " + message);
            }
        }


        /// <summary>
        /// Request states
        /// </summary>
        private void RequestAllStates(bool requestEverything)
        {
            // Polls bass, volume and mute, now playing and zone info. requestEverything, set by a
            // manual request, also reads bass capabilities and device info.
            int bassMin, bassMax, targetVol, newVol;
            bool newMute;

            if (_soundTouch != null)
            {
                string errorMsg;
                // Same bass handling as the bass event: the second out value is published when it
                // changes.
                if (_soundTouch.Control_Bass_Get(out bassMin, out bassMax, out errorMsg))
                {
                    if (_lastBass != bassMax)
                    {
                        _spInOutBass.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue((sbyte)(bassMax)));
                    }
                    _lastBass = bassMax;
                }
                else
                {
                    this.PrintMessageToDebugSp("Error geting bass state: " + errorMsg, false);
                }

                // The first out value is not used; the second is published as the volume, and the
                // mute flag is published when it changes.
                if (_soundTouch.Control_Volume_Get(out targetVol, out newVol, out newMute, out errorMsg))
                {
                    if (_lastVolume != newVol)
                    {
                        _spInOutVolume.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue((sbyte)(newVol)));
                    }

                    _lastVolume = newVol;

                    // The explicit null check matches the nullable comparison: with no earlier
                    // value, mute is always sent.
                    if (_lastMute == null || _lastMute != newMute)
                    {
                        _spOutMute.SendValue(new Definitions.DataPoint.DataPointBooleanValue(newMute));
                    }

                    _lastMute = newMute;
                }
                else
                {
                    this.PrintMessageToDebugSp("Error geting volume state: " + errorMsg, false);
                }

                // Now playing and zones are read on every poll, not only on a full request.
                GetNowPlaying();
                GetZoneInfo();

                if (requestEverything)
                {
                    GetBassCapabilities();
                    GetDeviceInfo();                    
                }
            }
        }

        /// <summary>
        /// Reads the zone from the device. It publishes master and member text, and whether this
        /// device is master or member by looking up the ids among the keys of _NetworkInfo. A
        /// failed call leaves all four outputs unchanged.
        /// </summary>
        private void GetZoneInfo()
        {
            Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.ZoneInfo info;
            string errorMsg;

            if (_soundTouch.Control_GetZoneInfo(out info, out errorMsg))
            {
                if (info != null)
                {
                    if (info.Master != null)
                    {
                        _spOutZoneMaster.SendValue(info.Master);

                        // The master counts as this device only when its id is a key of the
                        // network info read by GetDeviceInfo; before that, this check is false.
                        if(_NetworkInfo.ContainsKey(info.Master))
                        {
                            _spOutIsZoneMaster.SendValue(true);
                        }
                        else
                        {
                            _spOutIsZoneMaster.SendValue(false);
                        }
                    }
                    else
                    {
                        // With no master, the zone master output is cleared and this device is not
                        // master.
                        _spOutIsZoneMaster.SendValue(false);
                        _spOutZoneMaster.SendValue(null);
                    }

                    string members = "";

                    if (info.Members != null)
                    {
                        bool isMember = false;

                        foreach (Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.MemberItem item in info.Members)
                        {
                            // Members are joined with ';', each as "id (ip)", for example "<id1>
                            // (<ip1>);<id2> (<ip2>)".
                            if (members != "")
                            {
                                members += ";";
                            }

                            members = members + item.MemberId + " (" + item.MemberIp + ")";

                            // Members with a null id are listed but never count as this device.
                            if (item.MemberId != null && _NetworkInfo.ContainsKey(item.MemberId))
                            {
                                isMember = true;
                            }
                        }

                        _spOutIsZoneMember.SendValue(isMember);
                        _spOutZoneMembers.SendValue(members);
                    }
                    else
                    {
                        _spOutIsZoneMember.SendValue(false);
                        _spOutZoneMembers.SendValue(null);
                    }
                }
                else
                {
                    // A successful call without zone data clears all four zone outputs.
                    _spOutIsZoneMaster.SendValue(false);
                    _spOutIsZoneMember.SendValue(false);
                    _spOutZoneMaster.SendValue(null);
                    _spOutZoneMembers.SendValue(null);
                }
            }
            else
            {
                this.PrintMessageToDebugSp("Error geting zone info: " + errorMsg, false);
            }
        }

        /// <summary>
        /// Polled counterpart of the now-playing event; read failures go to the debug output only.
        /// </summary>
        private void GetNowPlaying()
        {
            if (_soundTouch != null)
            {
                Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.NowPlayingStruct nowPlaying;
                string errorMsg;

                if (_soundTouch.Control_GetNowPlaying(out nowPlaying, out errorMsg))
                {
                    SetNowPlayingSps(nowPlaying);
                }
                else
                {
                    this.PrintMessageToDebugSp("Error GetNowPlaying(): " + errorMsg, false);
                }
            }
        }

        /// <summary>
        /// Publishes now-playing data field by field. Each value is compared with its _last* cache,
        /// sent only when it changed, then cached. It also keeps the play-time counters and
        /// _isPlaying up to date for UpdateTrackTimes. Null input is ignored.
        /// </summary>
        private void SetNowPlayingSps(Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.NowPlayingStruct info)
        {
            if (info == null)
            {
                return;
            }

            if (info.ContentItem != null)
            {
                // A new source or station means a new stream, so both play-time counters restart
                // at zero before any device times are applied.
                if (info.ContentItem.SourceEnum != _lastSource || info.StationName != _lastStaionName)
                {
                    _trackRuntimeCurrent = new TimeSpan();
                    _trackRuntimeTotal = new TimeSpan();
                }
                _lastSource = info.ContentItem.SourceEnum;
                _lastStaionName = info.StationName;

                if (_lastContentItemName != info.ContentItem.ItemName)
                {
                    _spOutNowPlayingContentItemName.SendValue(info.ContentItem.ItemName);
                }
                _lastContentItemName = info.ContentItem.ItemName;

                // The source is published as its numeric enum value cast to a byte.
                if (_lastContentItemSource != info.ContentItem.SourceEnum)
                {
                    _spOutNowPlayingContentItemSource.SendValue(new Definitions.DataPoint.DataPoint8BitUnsignedValue((byte)info.ContentItem.SourceEnum));
                }
                _lastContentItemSource = info.ContentItem.SourceEnum;

                if (_lastContentItemBlob != info.ContentItem.Blob)
                {
                    _spOutNowPlayingContentItemBlob.SendValue(info.ContentItem.Blob);
                }
                _lastContentItemBlob = info.ContentItem.Blob;

                if (_lastContentItemSourceAccount != info.ContentItem.SourceAccount)
                {
                    _spOutNowPlayingContentItemSourceAccount.SendValue(info.ContentItem.SourceAccount);
                }
                _lastContentItemSourceAccount = info.ContentItem.SourceAccount;

                if (_lastContentItemSourceLocation != info.ContentItem.Location)
                {
                    _spOutNowPlayingContentItemSourceLocation.SendValue(info.ContentItem.Location);
                }
                _lastContentItemSourceLocation = info.ContentItem.Location;

                // The device counts as on for any source except STANDBY_SOURCE; this also keeps
                // SPHandler_OnOff's toggle decision in line with reality.
                bool deviceOn = info.ContentItem.SourceEnum != ComponentUtils.BoseSoundTouch.Sources.STANDBY_SOURCE;

                // Comparing with the nullable cache makes the first report always send.
                if (deviceOn != _lastDeviceIsOn)
                {
                    _spInOutOnOff.SendValue(deviceOn);
                }
                _lastDeviceIsOn = deviceOn;

                if (info.ContentItem != null)
                {
                    // The source text is localised through GetSourceString; the device's own
                    // string is kept for sources without a resource entry.
                    if (_lastContentItemSourceString != GetSourceString(info.ContentItem.SourceEnum, info.ContentItem.Source))
                    {
                        _spOutNowPlayingContentItemSourceString.SendValue(GetSourceString(info.ContentItem.SourceEnum, info.ContentItem.Source));
                    }
                    _lastContentItemSourceString = GetSourceString(info.ContentItem.SourceEnum, info.ContentItem.Source);

                    // An empty or null art URL is published as an empty string, but the cache
                    // keeps the raw value.
                    if (_lastContentItemSourceArtUrl != info.ContentItem.ContainerArtUrl)
                    {
                        string url = "";
                        if (!string.IsNullOrEmpty(info.ContentItem.ContainerArtUrl))
                        {
                            url = info.ContentItem.ContainerArtUrl;
                        }
                        _spOutNowPlayingContentItemSourceArt.SendValue(url);
                    }
                    _lastContentItemSourceArtUrl = info.ContentItem.ContainerArtUrl;
                }
            }

            if (_lastAlbum != info.Album)
            {
                _spOutNowPlayingAlbum.SendValue(info.Album);
            }
            _lastAlbum = info.Album;

            // Without art data, null is sent on every update and _lastArtUrl keeps its old value.
            if (info.Art != null)
            {
                if (_lastArtUrl != info.Art.Url)
                {
                    _spOutNowPlayingArtImageUrl.SendValue(info.Art.Url);
                }
                _lastArtUrl = info.Art.Url;
            }
            else
            {
                _spOutNowPlayingArtImageUrl.SendValue(null);
            }

            if (_lastArtist != info.Artist)
            {
                _spOutNowPlayingArtist.SendValue(info.Artist);
            }
            _lastArtist = info.Artist;

            if (_lastStationLocation != info.StationLocation)
            {
                _spOutNowPlayingStationLocation.SendValue(info.StationLocation);
            }
            _lastStationLocation = info.StationLocation;

            if (_lastStationName != info.StationName)
            {
                _spOutNowPlayingStationName.SendValue(info.StationName);
            }
            _lastStationName = info.StationName;

            byte progress;
            // Device-reported times overwrite the local counters. Progress uses integer
            // arithmetic, so 45 s played of 180 s gives 4500 / 180 = 25, and a length of 0 gives 0
            // instead of dividing by zero.
            if (info.Time != null)
            {
                // TotalPlayed and Length are taken as whole seconds.
                _trackRuntimeCurrent = new TimeSpan(0, 0, info.Time.TotalPlayed);
                _spOutNowPlayingTimeCurrent.SendValue((uint)info.Time.TotalPlayed);

                progress = info.Time.Length > 0 ? Convert.ToByte(100 * info.Time.TotalPlayed / info.Time.Length) : (byte)0;
                _spOutNowPlayingTimeProgress.SendValue(progress);

                _trackRuntimeTotal = new TimeSpan(0, 0, info.Time.Length);
                _spOutNowPlayingTimeTotal.SendValue((uint)info.Time.Length);
                // Formats with hh, so the hours are shown modulo 24 and days are dropped.
                _spOutNowPlayingTimeTotalHHMMSS.SendValue(_trackRuntimeTotal.ToString(@"hh\:mm\:ss"));
                // Refreshes the current and remaining text right away instead of waiting up to a
                // second for the timer.
                UpdateTrackTimes();
            }
            else
            {
                // Without time data, all six time outputs are cleared to null. The counters keep
                // their values, and the timer still sends them while playing.
                _spOutNowPlayingTimeTotal.SendValue(null);
                _spOutNowPlayingTimeCurrent.SendValue(null);
                _spOutNowPlayingTimeProgress.SendValue(null);
                _spOutNowPlayingTimeTotalHHMMSS.SendValue(null);
                _spOutNowPlayingTimeCurrentHHMMSS.SendValue(null);
                _spOutNowPlayingTimeRemainingHHMMSS.SendValue(null);
            }

            if (_lastTrack != info.Track)
            {
                _spOutNowPlayingTrack.SendValue(info.Track);
            }
            _lastTrack = info.Track;

            // A missing play state is treated as the enum default.
            var playStatus = default(ComponentUtils.BoseSoundTouch.PlayStates);
            if (info.PlayState != null)
            {
                playStatus = info.PlayState.StateEnum;
            }

            if (_lastPlayStatus != playStatus)
            {
                _spOutNowPlayingPlayStatus.SendValue(new Definitions.DataPoint.DataPoint8BitUnsignedValue((byte)playStatus));
            }
            _lastPlayStatus = playStatus;

            // Only PLAY_STATE lets UpdateTrackTimes advance the local play time; a pause or stop
            // freezes it.
            _isPlaying = (playStatus == ComponentUtils.BoseSoundTouch.PlayStates.PLAY_STATE);

            if (_lastPlayStatusString != playStatus.ToString())
            {
                _spOutNowPlayingPlayStatusString.SendValue(playStatus.ToString());
            }
            _lastPlayStatusString = playStatus.ToString();

            // Shuffle stays null when the device sends no shuffle data, and its text becomes
            // "Unknown".
            bool? shuffel = default(bool?);
            if (info.Shuffle != null)
            {
                shuffel = info.Shuffle.ShuffleOn;
            }

            // The text is rewritten only together with the flag, so both change on the same
            // update.
            if (_lastShuffle != shuffel)
            {
                _spOutNowPlayingShuffelSetting.SendValue(shuffel);
                if (info.Shuffle == null)
                {
                    _spOutNowPlayingShuffelSettingString.SendValue("Unknown");
                }
                else if (shuffel.Value)
                {
                    _spOutNowPlayingShuffelSettingString.SendValue("On");
                }
                else
                {
                    _spOutNowPlayingShuffelSettingString.SendValue("Off");
                }
            }
            _lastShuffle = shuffel;

            // A missing repeat state is treated as the enum default, published both as a number
            // and as its enum name.
            var repeat = default(ComponentUtils.BoseSoundTouch.RepeatModes);
            if (info.Repeat != null)
            {
                repeat = info.Repeat.StateEnum;
            }

            if (_lastRepeat != repeat)
            {
                _spOutNowPlayingRepeatSetting.SendValue(new Definitions.DataPoint.DataPoint8BitUnsignedValue((byte)repeat));
            }
            _lastRepeat = repeat;

            if (_lastRepeatString != repeat.ToString())
            {
                _spOutNowPlayingRepeatSettingString.SendValue(repeat.ToString());
            }
            _lastRepeatString = repeat.ToString();
        }


        /// <summary>
        /// Request bass capabilities
        /// </summary>
        private void GetBassCapabilities()
        {
            // Reads whether bass can be set and its range. When it cannot, both bounds are
            // published as 0; when the call fails, nothing is sent.
            bool available;
            sbyte bassMin = 0;
            sbyte bassMax = 0;
            string errorMsg;

            if (_soundTouch != null)
            {
                available = false;
                if (_soundTouch.Control_GetBassCapabilities(out available, out bassMin, out bassMax, out errorMsg))
                {
                    if (available)
                    {
                        _spOutBassMin.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue(bassMin));
                        _spOutBassMax.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue(bassMax));
                    }
                    else
                    {
                        _spOutBassMin.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue(0));
                        _spOutBassMax.SendValue(new Definitions.DataPoint.DataPoint8BitSignedValue(0));
                    }
                }
            }
        }


        /// <summary>
        /// Request device info
        /// </summary>
        private void GetDeviceInfo()
        {
            // Reads the device info and publishes it. It also replaces _NetworkInfo and _DeviceId,
            // which the zone commands and GetZoneInfo depend on. A failed call changes nothing.
            if (_soundTouch != null)
            {
                Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.DeviceInfo deviceInfo;
                string errorMsg;

                if (_soundTouch.Control_GetDeviceInfo(out deviceInfo, out errorMsg))
                {
                    // The dictionary is replaced as a whole, so zone checks always use the latest
                    // reported set.
                    _NetworkInfo = deviceInfo.NetworkInfo;

                    if (_NetworkInfo != null)
                    {
                        string infoString = "";

                        foreach (string key in _NetworkInfo.Keys)
                        {
                            // Entries are joined as "key (value)" with " | " between them.
                            if (infoString != "")
                            {
                                infoString += " | ";
                            }

                            infoString = infoString + key + " (" + _NetworkInfo[key] + ")";
                        }
                        _spOutDeviceInfoNetworkInfo.SendValue(infoString);
                    }

                    // Later zone commands use this id.
                    _DeviceId = deviceInfo.DeviceId;
                    _spOutDeviceInfoId.SendValue(deviceInfo.DeviceId);
                    _spOutDeviceInfoCountryCode.SendValue(deviceInfo.CountryCode);
                    _spOutDeviceInfoMargeAccountUUID.SendValue(deviceInfo.MargeAccountUUID);
                    _spOutDeviceInfoModuleType.SendValue(deviceInfo.ModuleType);
                    _spOutDeviceInfoName.SendValue(deviceInfo.Name);
                    _spOutDeviceInfoRegionCode.SendValue(deviceInfo.RegionCode);
                    _spOutDeviceInfoType.SendValue(deviceInfo.Type);
                    _spOutDeviceInfoVariant.SendValue(deviceInfo.Variant);
                    _spOutDeviceInfoVariantMode.SendValue(deviceInfo.VariantMode);
                }
            }
        }


        /// <summary>
        /// Maps known source enum values to localised names from the resource keys. Any value not
        /// listed, such as one added to the enum later, keeps the device's own source string.
        /// </summary>
        private string GetSourceString(Sydefen.ComponentUtils.BoseSoundTouch.Sources source, string sourceStringFromSoundTouch)
        {
            string sourceString = sourceStringFromSoundTouch;

            switch (source)
            {
                case ComponentUtils.BoseSoundTouch.Sources.AIRPLAY_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Airplay");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.AUX_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Aux");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.BLUETOOTH_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Blootooth");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.CURRATED_RADIO_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.CurratedRadio");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.DEEZER_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Deezer");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.IHEART_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Iheart");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.INTERNET_RADIO_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.InternetRadio");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.INVALID_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Invalid");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.OFF_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.OffSource");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.PANDORA_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Pandora");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.SLAVE_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Slave");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.SPOTIFY_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Spotify");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.STANDBY_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Standby");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.STORED_MUSIC_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.StoredMusic");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.UPDATE_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.Update");
                    break;
                case ComponentUtils.BoseSoundTouch.Sources.TUNEIN_SOURCE:
                    sourceString = PDRes.GetString("BoseSoundTouch.TuneIn");
                    break;
                default:
                    break;
            }

            return sourceString;
        }

        /// <summary>
        /// Runs on the timer's thread-pool thread every second.
        /// </summary>
        private void _TimerTrackPlaytime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateTrackTimes();
        }


        /// <summary>
        /// Updates Title played, Title total runtime and Title remaining runtime
        /// </summary>
        private void UpdateTrackTimes()
        {
            // Advances the local play time by the wall-clock time since the previous call while
            // playing. It then publishes current time, progress and remaining time. For 50 s
            // played of 200 s this gives progress 25 and remaining 00:02:30.
            try
            {
                if (_isPlaying)
                {
                    // Elapsed time is added only when an earlier call exists, so the first call
                    // after start adds nothing.
                    if (_lastTrackRuntimeUpdate != DateTime.MinValue)
                    {
                        _trackRuntimeCurrent = _trackRuntimeCurrent.Add(DateTime.Now - _lastTrackRuntimeUpdate);
                    }

                    // A counter still at MinValue, meaning no time was ever set, is cleared to
                    // zero before publishing.
                    if (_trackRuntimeCurrent == TimeSpan.MinValue) // in der Regel leer (nach Reboot), danach TimeSpan.Zero.
                    {
                        _trackRuntimeCurrent = new TimeSpan(0);
                    }

                    _spOutNowPlayingTimeCurrentHHMMSS.SendValue(_trackRuntimeCurrent.ToString(@"hh\:mm\:ss"));
                    // Whole seconds, rounded down from the running TimeSpan.
                    _spOutNowPlayingTimeCurrent.SendValue(Math.Floor(_trackRuntimeCurrent.TotalSeconds));

                    if (_trackRuntimeTotal.TotalSeconds > 0)
                    {
                        byte progress = 0;
                        // Convert.ToByte rounds the percentage; once the counter passes the total,
                        // progress is capped at 100 instead.
                        if (_trackRuntimeCurrent.TotalSeconds <= _trackRuntimeTotal.TotalSeconds)
                        {
                            progress = Convert.ToByte(100 * _trackRuntimeCurrent.TotalSeconds / _trackRuntimeTotal.TotalSeconds);
                        }
                        else
                        {
                            progress = 100;
                        }

                        _spOutNowPlayingTimeProgress.SendValue(progress);
                    }
                    else
                    {
                        // Without a known total length, progress is 0.
                        _spOutNowPlayingTimeProgress.SendValue(0);
                    }

                    // Remaining time is 0 when no total is known or when the counter has passed
                    // it.
                    if (_trackRuntimeTotal.TotalSeconds <= 0 || _trackRuntimeTotal.TotalSeconds < _trackRuntimeCurrent.TotalSeconds)
                    {
                        _spOutNowPlayingTimeRemainingHHMMSS.SendValue(0);
                    }
                    else
                    {
                        _spOutNowPlayingTimeRemainingHHMMSS.SendValue((_trackRuntimeTotal - _trackRuntimeCurrent).ToString(@"hh\:mm\:ss"));
                    }
                }

                // Updated even while not playing, so paused time is never added when playback
                // resumes.
                _lastTrackRuntimeUpdate = DateTime.Now;
            }
            catch (Exception)
            {
                // Any failure while formatting or sending is traced, and the next tick tries
                // again.
                this.PrintMessageToDebugSp("Error updating track times", true);
            }
        }


        /// <summary>
        /// This thread updates volatile information.
        /// </summary>
        public void UpdateThreadFunction()
        {
            #region --- Thread function ---

            // Polling loop that runs every 100 ms until _StopRequested is set. It polls device
            // state when the cyclic timer is armed or a manual update is pending. Presets are
            // re-read at most once an hour, and the connection state is checked on the first pass
            // and then every 10 s.
            bool activateCyclicUpdate = true;
            // True so the connection state is checked on the first pass.
            bool initialUpdateRequested = true;
            int cyclicUpdateRequestTimestamp = Environment.TickCount;
            int cyclicConnectionUpdateRequestTimestamp = Environment.TickCount;
            // Starts false, so a device that is unreachable on the first check does not publish
            // false again; InitBoseSoundTouch has already published that.
            bool lastConnectionState = false;
            // DateTime.MinValue makes the first poll also read the presets.
            DateTime lastPresetRequestTimeStamp = DateTime.MinValue;

            while (!_StopRequested)
            {
                // Marks the thread as busy on every pass; CleanUp waits for this flag to fall back
                // to false.
                _UpdateThreadWorking = true;
                try
                {
                    // With the default 60 s interval and cyclic polling on, the first poll runs at
                    // once and then about every 60 s. A manual request runs a full poll regardless
                    // of the cyclic switch.
                    if ((_CyclicUpdate && activateCyclicUpdate) || _ManualUpdateRequested)
                    {
                        // The manual flag decides whether bass capabilities and device info are
                        // also read.
                        RequestAllStates(_ManualUpdateRequested);
                        // Presets are refreshed only when the last read is more than 60 minutes
                        // old.
                        if (lastPresetRequestTimeStamp < DateTime.Now.AddMinutes(-60))
                        {
                            RequestPresets();
                            lastPresetRequestTimeStamp = DateTime.Now;
                        }
                        _ManualUpdateRequested = false;
                        // The interval counts from the end of this poll, not from its start.
                        cyclicUpdateRequestTimestamp = Environment.TickCount;

                        // Use quick update after first run.
                        activateCyclicUpdate = false;                   // Prevent other acts to activate cyclic updating.
                    }

                    // Re-arms polling once _CyclicUpdateDelay seconds have passed since the last
                    // poll; a delay of 0 re-arms on every pass.
                    if (Utils.TimeFunctions.IsTimeoutEllapsed(cyclicUpdateRequestTimestamp, _CyclicUpdateDelay * 1000))
                    {
                        activateCyclicUpdate = true;                    // Activate next cycle.
                    }

                    // Requests a connection check every 10 000 ms.
                    if(Utils.TimeFunctions.IsTimeoutEllapsed(cyclicConnectionUpdateRequestTimestamp, 10000))
                    {
                        initialUpdateRequested = true;
                    }

                    if (initialUpdateRequested)
                    {
                        bool isConnected = _soundTouch.IsConnected();
                        // Only a change in reachability is published.
                        if(lastConnectionState != isConnected)
                        {
                            _spOutConnectionState.SendValue(isConnected);
                        }
                        lastConnectionState = isConnected;

                        cyclicConnectionUpdateRequestTimestamp = Environment.TickCount;
                        initialUpdateRequested = false;
                    }
                }
                catch (Exception ex)
                {
                    this.PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true);
                }

                
                // The 100 ms sleep sets how quickly manual requests and stop requests are noticed.
                Thread.Sleep(100);
            }
            // Reached only when the loop ends normally; CleanUp uses this to tell a clean exit
            // from a hung thread.
            _UpdateThreadWorking = false;
            #endregion
        }


        /// <summary>
        /// Request presets
        /// </summary>
        private void RequestPresets()
        {
            // Reads the preset list and publishes all six slots; failures go to the debug output
            // only.
            if (_soundTouch != null)
            {
                List<Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset> presets;
                string errorMsg;

                if(_soundTouch.Control_GetPresets(out presets, out errorMsg))
                {
                    SetPresetSps(presets);
                }
                else
                {
                    this.PrintMessageToDebugSp("Error GetPresets(): " + errorMsg, false);
                }
            }
        }

        /// <summary>
        /// Writes id, source, name and art URL for slots 1 to 6. A slot that GetPreset cannot find,
        /// or whose preset has no content item, gets null on all four outputs. The list must not be
        /// null.
        /// </summary>
        private void SetPresetSps(List<Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset> presets)
        {
            Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset preset = GetPreset(presets, 1);

            if (preset != null)
            {
                _spOutPresetId_1.SendValue(preset.Id);
                _spOutPresetSource_1.SendValue(preset.ContentItem.Source);
                _spOutPresetName_1.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_1.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_1.SendValue(null);
                _spOutPresetSource_1.SendValue(null);
                _spOutPresetName_1.SendValue(null);
                _spOutPresetArtUrl_1.SendValue(null);
            }

            // Slots are handled one by one in the same way; each lookup scans the whole list
            // again.
            preset = GetPreset(presets, 2);

            if (preset != null)
            {
                _spOutPresetId_2.SendValue(preset.Id);
                _spOutPresetSource_2.SendValue(preset.ContentItem.Source);
                _spOutPresetName_2.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_2.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_2.SendValue(null);
                _spOutPresetSource_2.SendValue(null);
                _spOutPresetName_2.SendValue(null);
                _spOutPresetArtUrl_2.SendValue(null);
            }

            preset = GetPreset(presets, 3);

            if (preset != null)
            {
                _spOutPresetId_3.SendValue(preset.Id);
                _spOutPresetSource_3.SendValue(preset.ContentItem.Source);
                _spOutPresetName_3.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_3.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_3.SendValue(null);
                _spOutPresetSource_3.SendValue(null);
                _spOutPresetName_3.SendValue(null);
                _spOutPresetArtUrl_3.SendValue(null);
            }

            preset = GetPreset(presets, 4);

            if (preset != null)
            {
                _spOutPresetId_4.SendValue(preset.Id);
                _spOutPresetSource_4.SendValue(preset.ContentItem.Source);
                _spOutPresetName_4.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_4.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_4.SendValue(null);
                _spOutPresetSource_4.SendValue(null);
                _spOutPresetName_4.SendValue(null);
                _spOutPresetArtUrl_4.SendValue(null);
            }

            preset = GetPreset(presets, 5);

            if (preset != null)
            {
                _spOutPresetId_5.SendValue(preset.Id);
                _spOutPresetSource_5.SendValue(preset.ContentItem.Source);
                _spOutPresetName_5.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_5.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_5.SendValue(null);
                _spOutPresetSource_5.SendValue(null);
                _spOutPresetName_5.SendValue(null);
                _spOutPresetArtUrl_5.SendValue(null);
            }

            preset = GetPreset(presets, 6);

            if (preset != null)
            {
                _spOutPresetId_6.SendValue(preset.Id);
                _spOutPresetSource_6.SendValue(preset.ContentItem.Source);
                _spOutPresetName_6.SendValue(preset.ContentItem.ItemName);
                _spOutPresetArtUrl_6.SendValue(preset.ContentItem.ContainerArtUrl);
            }
            else
            {
                _spOutPresetId_6.SendValue(null);
                _spOutPresetSource_6.SendValue(null);
                _spOutPresetName_6.SendValue(null);
                _spOutPresetArtUrl_6.SendValue(null);
            }
        }

        /// <summary>
        /// Linear search for the preset with the given id. It returns null when no preset has that
        /// id or when the match has no content item, so callers can read ContentItem without
        /// another check. Duplicate ids resolve to the first match.
        /// </summary>
        private Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset GetPreset(List<Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset> presets, int id)
        {
            Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset preset = null;
            foreach (Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control.Preset p in presets)
            {
                if (p.Id == id)
                {
                    preset = p;
                    break;
                }
            }

            if (preset == null || preset.ContentItem == null)
            {
                return null;
            }

            return preset;
        }

        #endregion
    }
}

#endregion
