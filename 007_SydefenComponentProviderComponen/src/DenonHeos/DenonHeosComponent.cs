using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DenonHeos;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DenonHeos;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using HelperFunctions = Sydefen.Definitions.DenonHeos.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.DenonHeos
{
    /// <summary>
    /// Drives the HEOS players and groups of one HEOS device over its telnet command line: the
    /// data points of each configured player and group send their commands, the change events of
    /// the device and a cyclic poll set their states. Players and groups are found on the device
    /// by their player id (pid) and group id (gid).
    /// </summary>
    public class DenonHeosComponent : SydefenComponent
    {
        #region variables

        private DenonHeosWrapper _heos;
        /// <summary>
        /// The wrapper matches replies by command, so requests are sent one at a time.
        /// </summary>
        private readonly object _RequestLock = new object();
        private bool _DriverActivated = false;
        private volatile bool _connected = false;
        private volatile bool _StopRequested = false;
        private volatile bool _CyclicUpdate = false;
        private volatile int _CyclicUpdateDelay = 0;
        private volatile bool _ManualUpdateRequested = false;
        private Thread _UpdateThread = null;
        private volatile bool _UpdateThreadWorking = false;

        private SharedProperty _spOutDebug = null;
        private SharedProperty _spInOutDriverOnOff = null;
        private SharedProperty _spInOutCyclicUpdate = null;
        private SharedProperty _spInOutCyclicUpdateDelay = null;
        private SharedProperty _spInRequestAllStates = null;

        /// <summary>
        /// Steps by which a volume up or down command changes the volume.
        /// </summary>
        private const byte VolumeStep = 5;

        #endregion

        #region public properties

        public DenonHeosPlayerList _Property_Player
        {
            get { return (DenonHeosPlayerList)GetValue("Players"); }
            set { SetValue("Players", value); }
        }

        public DenonHeosGroupList _Property_Group
        {
            get { return (DenonHeosGroupList)GetValue("Groups"); }
            set { SetValue("Groups", value); }
        }

        public bool _Property_Autostart
        {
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

        /// <summary>
        /// Seconds a request waits for its reply.
        /// </summary>
        public int _Property_Timeout
        {
            get { return (int)GetValue("Timeout"); }
            set { SetValue("Timeout", value); }
        }

        public bool _Property_CyclicUpdate
        {
            get { return (bool)GetValue("CyclicStatusUpdate"); }
            set { SetValue("CyclicStatusUpdate", value); }
        }

        /// <summary>
        /// Seconds between two polls of all states.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get { return (int)GetValue("CyclicStatusUpdateDelay"); }
            set { SetValue("CyclicStatusUpdateDelay", value); }
        }

        #endregion

        #region Initialize

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Players", typeof(DenonHeosPlayerList), 0, new DenonHeosPlayerList());
            AddProperty("Groups", typeof(DenonHeosGroupList), 0, new DenonHeosGroupList());
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("Device", typeof(string), 0, "");
            AddProperty("Port", typeof(int), 0, 1255);
            AddProperty("Timeout", typeof(int), 0, 5);
            AddProperty("CyclicStatusUpdate", typeof(bool), 0, true);
            AddProperty("CyclicStatusUpdateDelay", typeof(int), 0, 60);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String));

            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
                new Type[] { typeof(Boolean), typeof(DataPointBooleanValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff));

            _spInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate", typeof(DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdate));

            _spInOutCyclicUpdateDelay = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdateDelay", typeof(DataPoint8BitUnsignedValue),
                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue), },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdateDelay));

            _spInRequestAllStates = SharedProperties.AddSharedProperty(GetID, "RequestAllStates", new Type[] { typeof(object) },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_RequestAllStates));
        }

        /// <summary>
        /// The data points of each player and group: the trimmers register them for every entry
        /// that the (here empty) old list lacks.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            TrimPlayers(_Property_Player, new DenonHeosPlayerList());
            TrimGroups(_Property_Group, new DenonHeosGroupList());
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            _DriverActivated = _Property_Autostart;
            _CyclicUpdate = _Property_CyclicUpdate;
            _CyclicUpdateDelay = _Property_UpdateDelay;
        }

        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_Autostart;
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));

            _CyclicUpdate = _Property_CyclicUpdate;
            _spInOutCyclicUpdate.SendValue(_CyclicUpdate);

            _CyclicUpdateDelay = _Property_UpdateDelay;
            _spInOutCyclicUpdateDelay.SendValue(_CyclicUpdateDelay);

            if (_DriverActivated)
            {
                //On a separate thread for non blocking!
                Task.Factory.StartNew(() => InitDenonHeos());
            }
        }

        public override void SimulationOff()
        {
            CleanUp();
            base.SimulationOff();
        }

        public override void TurnOff()
        {
            CleanUp();
            base.TurnOff();
        }

        public override void Dispose()
        {
            CleanUp();
            base.Dispose();
        }

        #endregion

        #region Trigger

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool triggerOk = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!triggerOk)
            {
                try
                {
                    triggerOk = true;
                    switch (sInternalPropertyName)
                    {
                        case "Players":
                            TrimPlayers((DenonHeosPlayerList)value, _Property_Player);
                            break;
                        case "Groups":
                            TrimGroups((DenonHeosGroupList)value, _Property_Group);
                            break;
                        case "Device":
                            _Property_Device = Convert.ToString(value);
                            break;
                        case "Port":
                            _Property_Port = Convert.ToInt32(value);
                            break;
                        case "Timeout":
                            _Property_Timeout = Convert.ToInt32(value);
                            break;
                        case "DriverOnOff":
                            _Property_Autostart = Convert.ToBoolean(value);
                            _DriverActivated = _Property_Autostart;
                            break;
                        case "CyclicStatusUpdate":
                            _Property_CyclicUpdate = Convert.ToBoolean(value);
                            _CyclicUpdate = _Property_CyclicUpdate;
                            break;
                        case "CyclicStatusUpdateDelay":
                            _Property_UpdateDelay = Convert.ToUInt16(value);
                            _CyclicUpdateDelay = _Property_UpdateDelay;
                            break;
                        default:
                            triggerOk = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    errorMessage = ex.Message;
                    triggerOk = false;
                }
            }
            return triggerOk;
        }

        private void TrimPlayers(DenonHeosPlayerList newList, DenonHeosPlayerList oldList)
        {
            DenonHeosPlayersSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                SPHandler_PlayerVolume, SPHandler_PlayerVolumeUpDown, SPHandler_PlayerVolumeMute, SPHandler_PlayerVolumeMuteToggle,
                SPHandler_PlayerPlayMode, SPHandler_PlayerPlayState, SPHandler_PlayerPlayNext, SPHandler_PlayerPlayPrevious,
                newList, oldList, ComponentCommunicationFacade.Singleton);
        }

        private void TrimGroups(DenonHeosGroupList newList, DenonHeosGroupList oldList)
        {
            DenonHeosGroupsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                SPHandler_GroupVolume, SPHandler_GroupVolumeUpDown, SPHandler_GroupVolumeMute, SPHandler_GroupVolumeMuteToggle,
                newList, oldList, ComponentCommunicationFacade.Singleton);
        }

        #endregion

        #region Connection

        private void InitDenonHeos()
        {
            _StopRequested = false;
            Connect();
            if (_UpdateThread == null)
            {
                _UpdateThread = new Thread(new ThreadStart(UpdateThreadFunction));
                _UpdateThread.IsBackground = true;
                _UpdateThread.Priority = ThreadPriority.Lowest;
                _UpdateThread.Start();
            }
        }

        /// <summary>
        /// Opens the connection (heart beat and registration for the change events) and asks for
        /// all states once it stands.
        /// </summary>
        private void Connect()
        {
            try
            {
                lock (_RequestLock)
                {
                    if (_heos != null)
                    {
                        _heos.OnEventReceived -= Heos_OnEventReceived;
                        _heos.Close();
                    }
                    _heos = new DenonHeosWrapper(_Property_Device, _Property_Port, _Property_Timeout * 1000, "", "", 0);
                    _heos.OnEventReceived += Heos_OnEventReceived;
                    string error;
                    _connected = _heos.Open(out error);
                    PrintMessageToDebugSp(_connected ? "Connected: " + error : "Error connecting to " + _Property_Device + ": " + error, !_connected);
                }
                if (_connected)
                {
                    _ManualUpdateRequested = true;
                }
            }
            catch (Exception ex)
            {
                _connected = false;
                PrintMessageToDebugSp("Connect() Exception: " + ex.Message, true);
            }
        }

        private void CleanUp()
        {
            try
            {
                _StopRequested = true;
                int timeoutTicks = Environment.TickCount;
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(timeoutTicks, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_UpdateThreadWorking)
                {
                    _UpdateThread?.Abort();
                }
                _UpdateThread = null;

                lock (_RequestLock)
                {
                    if (_heos != null)
                    {
                        _heos.OnEventReceived -= Heos_OnEventReceived;
                        _heos.Close();
                        _heos = null;
                    }
                }
                _connected = false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects every 10 s while the connection is down, polls all states every
        /// CyclicStatusUpdateDelay seconds (when on) and at once when asked to.
        /// </summary>
        private void UpdateThreadFunction()
        {
            int updateTickStamp = Environment.TickCount;
            int connectTickStamp = Environment.TickCount;
            while (!_StopRequested)
            {
                _UpdateThreadWorking = true;
                try
                {
                    if (_heos == null || !_heos.IsConnected)
                    {
                        _connected = false;
                        if (TimeFunctions.IsTimeoutEllapsed(connectTickStamp, 10000))
                        {
                            connectTickStamp = Environment.TickCount;
                            Connect();
                        }
                    }
                    else if (_ManualUpdateRequested || (_CyclicUpdate && TimeFunctions.IsTimeoutEllapsed(updateTickStamp, _CyclicUpdateDelay * 1000)))
                    {
                        _ManualUpdateRequested = false;
                        updateTickStamp = Environment.TickCount;
                        RequestAllStates();
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true);
                }
                Thread.Sleep(100);
            }
            _UpdateThreadWorking = false;
        }

        /// <summary>
        /// Asks the device for the volume, mute, play state, play mode and media of each player
        /// and the volume and mute of each group, and sets their data points.
        /// </summary>
        private void RequestAllStates()
        {
            foreach (DenonHeosPlayer player in _Property_Player.Values)
            {
                if (_StopRequested)
                {
                    return;
                }
                RequestPlayerStates(player);
                RequestNowPlaying(player);
            }
            foreach (DenonHeosGroup group in _Property_Group.Values)
            {
                if (_StopRequested)
                {
                    return;
                }
                RequestGroupStates(group);
            }
        }

        private void RequestPlayerStates(DenonHeosPlayer player)
        {
            string response, error;
            int pid = player.HeosPlayerId;
            lock (_RequestLock)
            {
                if (_heos == null)
                {
                    return;
                }
                int? volume;
                if (_heos.Player_GetVolume(pid, out volume, out response, out error))
                {
                    SendPlayerValue(player, "PlayerVolume", (byte)volume.Value);
                }
                bool? mute;
                if (_heos.Player_GetMute(pid, out mute, out response, out error))
                {
                    SendPlayerValue(player, "SpSuffix_PlayerVolumeMute", mute.Value);
                }
                PlayStates? playState;
                if (_heos.Player_GetPlayState(pid, out playState, out response, out error))
                {
                    SendPlayState(player, playState.Value);
                }
                RepeatModes repeat;
                ShuffleModes shuffle;
                if (_heos.Player_GetPlayMode(pid, out repeat, out shuffle, out response, out error))
                {
                    SendRepeatMode(player, repeat);
                    SendShuffleMode(player, shuffle);
                }
            }
        }

        private void RequestNowPlaying(DenonHeosPlayer player)
        {
            string response, error;
            GetNowPlayingPayload nowPlaying = null;
            bool ok;
            lock (_RequestLock)
            {
                ok = _heos != null && _heos.Player_GetNowPlaying(player.HeosPlayerId, out nowPlaying, out response, out error);
            }
            if (ok && nowPlaying != null)
            {
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingType", nowPlaying.type);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingSong", nowPlaying.song);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingAlbum", nowPlaying.album);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingArtist", nowPlaying.artist);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingImageUrl", nowPlaying.image_url);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingStation", nowPlaying.station);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingAlbumId", ToInt(nowPlaying.album_id));
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingMediaId", ToInt(nowPlaying.mid));
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingQueueId", nowPlaying.qid);
                SendPlayerValue(player, "SpSuffix_PlayerNowPlayingSourceId", nowPlaying.sid);
            }
        }

        private void RequestGroupStates(DenonHeosGroup group)
        {
            string response, error;
            lock (_RequestLock)
            {
                if (_heos == null)
                {
                    return;
                }
                int? volume;
                if (_heos.Group_GetVolume(group.HeosGroupId, out volume, out response, out error))
                {
                    SendGroupValue(group, "GroupVolume", (byte)volume.Value);
                }
                bool? mute;
                if (_heos.Group_GetMute(group.HeosGroupId, out mute, out response, out error))
                {
                    SendGroupValue(group, "SpSuffix_GroupVolumeMute", mute.Value);
                }
            }
        }

        #endregion

        #region Device events

        /// <summary>
        /// Runs on the connection's read thread, which also delivers the replies: a request made
        /// here would wait for itself, so the media of a player is asked for on a task.
        /// </summary>
        private void Heos_OnEventReceived(EventReceivedEventArgs args)
        {
            try
            {
                if (args.eventType == null || args.Arguments == null)
                {
                    return;
                }
                string value;
                if (args.Arguments.TryGetValue("pid", out value))
                {
                    DenonHeosPlayer player = FindPlayer(ToInt(value));
                    if (player != null)
                    {
                        PlayerEvent(player, args.eventType.Value, args.Arguments);
                    }
                }
                else if (args.Arguments.TryGetValue("gid", out value))
                {
                    DenonHeosGroup group = FindGroup(ToInt(value));
                    if (group != null)
                    {
                        GroupEvent(group, args.eventType.Value, args.Arguments);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Event Exception: " + ex.Message, true);
            }
        }

        private void PlayerEvent(DenonHeosPlayer player, EventTypes eventType, Dictionary<string, string> arguments)
        {
            string value;
            switch (eventType)
            {
                case EventTypes.PlayerVolumeChanged:
                    if (arguments.TryGetValue("level", out value))
                    {
                        SendPlayerValue(player, "PlayerVolume", Convert.ToByte(value));
                    }
                    break;
                case EventTypes.PlayerMuteChanged:
                    if (arguments.TryGetValue("state", out value))
                    {
                        SendPlayerValue(player, "SpSuffix_PlayerVolumeMute", value == "on");
                    }
                    break;
                case EventTypes.PlayerStateChanged:
                    PlayStates playState;
                    if (arguments.TryGetValue("state", out value) && Enum.TryParse(value, out playState))
                    {
                        SendPlayState(player, playState);
                    }
                    break;
                case EventTypes.RepeatModeChanged:
                    RepeatModes repeat;
                    if (arguments.TryGetValue("repeat", out value) && Enum.TryParse(value, out repeat))
                    {
                        SendRepeatMode(player, repeat);
                    }
                    break;
                case EventTypes.ShuffleModeChanged:
                    ShuffleModes shuffle;
                    if (arguments.TryGetValue("shuffle", out value) && Enum.TryParse(value, out shuffle))
                    {
                        SendShuffleMode(player, shuffle);
                    }
                    break;
                case EventTypes.PlayerNowPlayingProgress:
                    if (arguments.TryGetValue("cur_pos", out value))
                    {
                        SendPlayerValue(player, "SpSuffix_PlayerNowPlayingProgress", ToInt(value));
                    }
                    if (arguments.TryGetValue("duration", out value))
                    {
                        SendPlayerValue(player, "SpSuffix_PlayerNowPlayingProgressTotal", ToInt(value));
                    }
                    break;
                case EventTypes.PlayerNowPlayingChanged:
                    Task.Factory.StartNew(() => RequestNowPlaying(player));
                    break;
                case EventTypes.PlayerPlaybackError:
                    if (arguments.TryGetValue("error", out value))
                    {
                        PrintMessageToDebugSp(player.Name + ": " + value, false);
                    }
                    break;
            }
        }

        private void GroupEvent(DenonHeosGroup group, EventTypes eventType, Dictionary<string, string> arguments)
        {
            string value;
            if (eventType == EventTypes.GroupVolumeChanged && arguments.TryGetValue("level", out value))
            {
                SendGroupValue(group, "GroupVolume", Convert.ToByte(value));
            }
            else if (eventType == EventTypes.GroupMuteChanged && arguments.TryGetValue("state", out value))
            {
                SendGroupValue(group, "SpSuffix_GroupVolumeMute", value == "on");
            }
        }

        #endregion

        #region SP Handlers

        private void SPHandler_PlayerVolume(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PlayerCommand(sharedProperty, (heos, pid) =>
            {
                string response, error;
                return heos.Player_SetVolume(pid, Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)), out response, out error);
            });
        }

        private void SPHandler_PlayerVolumeUpDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                VolumeUpDownDirections direction = sharedProperty.Name.EndsWith("SpSuffix_PlayerVolumeUp") ? VolumeUpDownDirections.Up : VolumeUpDownDirections.Down;
                PlayerCommand(sharedProperty, (heos, pid) =>
                {
                    string response, error;
                    return heos.Player_SetVolumeUpDown(pid, direction, VolumeStep, out response, out error);
                });
            }
        }

        private void SPHandler_PlayerVolumeMute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PlayerCommand(sharedProperty, (heos, pid) =>
            {
                string response, error;
                return heos.Player_SetMute(pid, SydefenValueConverter.ConvertToBooleanDotNetType(value), out response, out error);
            });
        }

        private void SPHandler_PlayerVolumeMuteToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                PlayerCommand(sharedProperty, (heos, pid) =>
                {
                    string response, error;
                    return heos.Player_ToggleMute(pid, out response, out error);
                });
            }
        }

        /// <summary>
        /// Shuffle takes on or off from the value; a repeat point sets its mode when it receives
        /// true.
        /// </summary>
        private void SPHandler_PlayerPlayMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            ShuffleModes shuffle = ShuffleModes.None;
            RepeatModes repeat = RepeatModes.None;
            if (sharedProperty.Name.EndsWith("SpSuffix_PlayerPlayModeShuffle"))
            {
                shuffle = on ? ShuffleModes.on : ShuffleModes.off;
            }
            else if (!on)
            {
                return;
            }
            else if (sharedProperty.Name.EndsWith("SpSuffix_PlayerPlayModeRepeatOne"))
            {
                repeat = RepeatModes.on_one;
            }
            else if (sharedProperty.Name.EndsWith("SpSuffix_PlayerPlayModeRepeatAll"))
            {
                repeat = RepeatModes.on_all;
            }
            else
            {
                repeat = RepeatModes.off;
            }
            PlayerCommand(sharedProperty, (heos, pid) =>
            {
                string response, error;
                return heos.Player_SetPlayMode(pid, shuffle, repeat, out response, out error);
            });
        }

        private void SPHandler_PlayerPlayState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                PlayStates playState = PlayStates.stop;
                if (sharedProperty.Name.EndsWith("PlayerPlayStatePlay"))
                {
                    playState = PlayStates.play;
                }
                else if (sharedProperty.Name.EndsWith("PlayerPlayStatePause"))
                {
                    playState = PlayStates.pause;
                }
                PlayerCommand(sharedProperty, (heos, pid) =>
                {
                    string response, error;
                    return heos.Player_SetPlayState(pid, playState, out response, out error);
                });
            }
        }

        private void SPHandler_PlayerPlayNext(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                PlayerCommand(sharedProperty, (heos, pid) =>
                {
                    string response, error;
                    return heos.Player_Next(pid, out response, out error);
                });
            }
        }

        private void SPHandler_PlayerPlayPrevious(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                PlayerCommand(sharedProperty, (heos, pid) =>
                {
                    string response, error;
                    return heos.Player_Previous(pid, out response, out error);
                });
            }
        }

        private void SPHandler_GroupVolume(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            GroupCommand(sharedProperty, (heos, gid) =>
            {
                string response, error;
                return heos.Group_SetVolume(gid, Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)), out response, out error);
            });
        }

        private void SPHandler_GroupVolumeUpDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                VolumeUpDownDirections direction = sharedProperty.Name.EndsWith("SpSuffix_GroupVolumeUp") ? VolumeUpDownDirections.Up : VolumeUpDownDirections.Down;
                GroupCommand(sharedProperty, (heos, gid) =>
                {
                    string response, error;
                    return heos.Group_SetVolumeUpDown(gid, direction, VolumeStep, out response, out error);
                });
            }
        }

        private void SPHandler_GroupVolumeMute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            GroupCommand(sharedProperty, (heos, gid) =>
            {
                string response, error;
                return heos.Group_SetMute(gid, SydefenValueConverter.ConvertToBooleanDotNetType(value), out response, out error);
            });
        }

        private void SPHandler_GroupVolumeMuteToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (IsTrigger(value))
            {
                GroupCommand(sharedProperty, (heos, gid) =>
                {
                    string response, error;
                    return heos.Group_ToggleMute(gid, out response, out error);
                });
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool driverOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (driverOnOff && !_DriverActivated)
                {
                    Task.Factory.StartNew(() => InitDenonHeos());
                }
                else if (!driverOnOff && _DriverActivated)
                {
                    Task.Factory.StartNew(() => CleanUp());
                }
                _DriverActivated = driverOnOff;
            }
        }

        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_CyclicUpdateDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_RequestAllStates(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                _ManualUpdateRequested = true;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A trigger point acts on any value but false.
        /// </summary>
        private static bool IsTrigger(object value)
        {
            return !SydefenValueChecker.IsBoolean(value) || SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        private static int ToInt(string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// The name of a player's or group's data point is its name, "#" and the suffix.
        /// </summary>
        private static string OwnerName(SharedProperty sharedProperty)
        {
            int pos = sharedProperty.Name.LastIndexOf("#", StringComparison.Ordinal);
            return pos < 0 ? sharedProperty.Name : sharedProperty.Name.Substring(0, pos);
        }

        private DenonHeosPlayer FindPlayer(int pid)
        {
            return _Property_Player.Values.Find(p => p.HeosPlayerId == pid);
        }

        private DenonHeosGroup FindGroup(int gid)
        {
            return _Property_Group.Values.Find(g => g.HeosGroupId == gid);
        }

        private void PlayerCommand(SharedProperty sharedProperty, Func<DenonHeosWrapper, int, bool> command)
        {
            string name = OwnerName(sharedProperty);
            DenonHeosPlayer player = _Property_Player.Values.Find(p => p.Name == name);
            if (player != null)
            {
                RunCommand(sharedProperty, heos => command(heos, player.HeosPlayerId));
            }
        }

        private void GroupCommand(SharedProperty sharedProperty, Func<DenonHeosWrapper, int, bool> command)
        {
            string name = OwnerName(sharedProperty);
            DenonHeosGroup group = _Property_Group.Values.Find(g => g.Name == name);
            if (group != null)
            {
                RunCommand(sharedProperty, heos => command(heos, group.HeosGroupId));
            }
        }

        private void RunCommand(SharedProperty sharedProperty, Func<DenonHeosWrapper, bool> command)
        {
            try
            {
                lock (_RequestLock)
                {
                    if (_heos == null || !_connected)
                    {
                        PrintMessageToDebugSp("Not connected: " + sharedProperty.Name + " not sent.", false);
                    }
                    else if (!command(_heos))
                    {
                        PrintMessageToDebugSp("Command failed: " + sharedProperty.Name, false);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp(sharedProperty.Name + " Exception: " + ex.Message, true);
            }
        }

        private void SendPlayerValue(DenonHeosPlayer player, string suffix, object value)
        {
            SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPlayerName(player.Name, suffix))?.SendValue(value);
        }

        private void SendGroupValue(DenonHeosGroup group, string suffix, object value)
        {
            SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroupName(group.Name, suffix))?.SendValue(value);
        }

        private void SendPlayState(DenonHeosPlayer player, PlayStates playState)
        {
            SendPlayerValue(player, "PlayerPlayStatePlay", playState == PlayStates.play);
            SendPlayerValue(player, "PlayerPlayStatePause", playState == PlayStates.pause);
            SendPlayerValue(player, "PlayerPlayStateStop", playState == PlayStates.stop);
        }

        private void SendRepeatMode(DenonHeosPlayer player, RepeatModes repeat)
        {
            if (repeat != RepeatModes.None)
            {
                SendPlayerValue(player, "SpSuffix_PlayerPlayModeRepeatAll", repeat == RepeatModes.on_all);
                SendPlayerValue(player, "SpSuffix_PlayerPlayModeRepeatOne", repeat == RepeatModes.on_one);
                SendPlayerValue(player, "SpSuffix_PlayerPlayModeRepeatOff", repeat == RepeatModes.off);
            }
        }

        private void SendShuffleMode(DenonHeosPlayer player, ShuffleModes shuffle)
        {
            if (shuffle != ShuffleModes.None)
            {
                SendPlayerValue(player, "SpSuffix_PlayerPlayModeShuffle", shuffle == ShuffleModes.on);
            }
        }

        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            _spOutDebug?.SendValue(message);
            if (traceLog)
            {
                SimpleTrace.Error("DenonHeos: " + message);
            }
        }

        #endregion

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return DenonHeosConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}
