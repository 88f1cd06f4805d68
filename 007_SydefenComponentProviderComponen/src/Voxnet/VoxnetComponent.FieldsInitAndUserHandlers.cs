/*
 * Connects the component to a Voxnet server through a VoxnetWrapper and translates in both
 * directions between that server and shared properties. InitVoxnet builds and opens the wrapper.
 * Only when opening succeeds does it attach the debug, event and sent-message callbacks. Incoming
 * events are mapped back to room shared properties such as amplifier state and volume, balance,
 * bass and treble. The SPHandler_ methods go the other way: each resolves the resource item named
 * inside the triggering shared property's name and calls the matching wrapper command. Both
 * directions use the same lookup chain from resource item id to channel name to channel id to a
 * configured VoxnetResourceItem, and errors are reported through PrintMessageToDebugSp.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Interface;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Voxnet;




namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region  Variables declaration ==================================================================================


        /// <summary>
        /// Gate checked first by every SPHandler_ method in this file. While it is false, shared
        /// property writes return immediately and no command reaches the wrapper.
        /// </summary>
        private bool _DriverActivated = true;
        private VoxnetConnection _Connection = new VoxnetConnection();
        /// <summary>
        /// First step of the lookup chain: turns a Voxnet resource item id, as carried in incoming
        /// events, into a channel name. The handlers also pass this map to every HelperFunctions
        /// name parser they call.
        /// </summary>
        private Dictionary<string, string> _RessourceItemIdToChannelNameMap = new Dictionary<string, string>(); // alle Ressource Ids sind eindeutig
        /// <summary>
        /// Second step of the lookup chain: turns a channel name into the key under which the
        /// VoxnetResourceItem is stored in _Property_ResourceItems. A name missing here stops both
        /// feedback and commands for that item.
        /// </summary>
        private Dictionary<string, string> _RessourceItemChannelNameToChannelIdMap = new Dictionary<string, string>(); // alle Namen sind eindeutig
        private Dictionary<string, string> _ZoneNameToChannelIdMap = new Dictionary<string, string>(); // nur die Namen von Zonen, die treblebass steuerbar sind
        /// <summary>
        /// Passed to the VoxnetWrapper constructor on each InitVoxnet, so the wrapper built by that
        /// call receives this list.
        /// </summary>
        private List<string> _Users = new List<string>();






        #endregion Variables *****************************************************




        #region SydefenComponent Methods
        /// <summary>
        /// Builds a fresh wrapper on each call, so it serves for a first connect as well as a
        /// reconnect. A failed open or an exception is only reported, never rethrown, and the
        /// method returns normally in every case.
        /// </summary>
        private void InitVoxnet()
        {
            Definitions.SimpleTrace.Info("Component Init started: " + Name);
            // Start tick for the duration logged at the end. The int subtraction there still
            // yields the right elapsed milliseconds across a TickCount wrap, as long as the init
            // takes less than about 24.8 days.
            int initTme = Environment.TickCount;

            _StopRequested = false;


            // An earlier wrapper is closed before _voxnet is replaced by the new one. Exceptions
            // from Close, from construction or from Open all end in the catch below, which logs
            // them and lets the timing line still run.
            try
            {
                // ggf. alte Instanz stoppen
                if (_voxnet != null)
                    _voxnet.Close();



                // Treiber Daten setzen
                _voxnet = new VoxnetWrapper(_Property_Server, _Property_Port, 2000, _Users);


                // Treiber öffnen
                string lastException;

                // A false return from Open is handled in the else branch together with the out
                // message. The three callbacks are attached only on success, so after a failed
                // open no events, debug info or sent-message echoes reach this component.
                if (_voxnet.Open(out lastException))
                {
                    // Events abonnieren
                    { _voxnet.OnDebugInfo += new VoxnetDebugDelegate(_voxnet_OnDebugInfo); }
                    { _voxnet.OnEventReceived += new VoxnetEventDelegate(_voxnet_OnEventReceived); }
                    { _voxnet.OnMessageSent += new VoxnetSentMessagesDelegate(_voxnet_OnMessageSent); }

                    // Debug
                    PrintMessageToDebugSp("Init ok.");

                }
                else
                {
                    // Debug
                    PrintMessageToDebugSp("Init error: " + lastException, traceLog: true);
                }
            }

            catch (Exception ex)
            {
                // The message goes to the debug property without the trace flag. The following
                // line writes a separate trace error that also carries the component name.
                PrintMessageToDebugSp("Init() Exception: " + ex.Message);
                Definitions.SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }


            // Reached in the success path and in both failure paths, because neither the else
            // branch nor the catch returns early.
            Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - initTme)));
            return;
        }

        /// <summary>
        /// Echoes each outgoing message to the sent-messages debug property with carriage returns
        /// stripped. For example, a message ending in \r\n is shown ending only in \n.
        /// </summary>
        void _voxnet_OnMessageSent(VoxnetSentMessagesEventArgs Args)
        {
            _spOutDebugSentMessages.SendValue(Args.sentMessage.Replace("\r", ""));
        }


        /// <summary>
        /// Turns incoming server events into shared property feedback. Each event string is first
        /// echoed raw to _spOutEvent. After that, only the whiteboard sync window and the two
        /// dialog windows are interpreted, and any other window is dropped after the echo.
        /// </summary>
        void _voxnet_OnEventReceived(VoxnetEventReceivedEventArgs Args)
        {
            // Debug
            _spOutEvent.SendValue(Args.ReceivedString);


            // Whiteboard sync action events carry a room id. It must resolve through both maps to
            // a configured resource item, and any missing link along the way ends processing
            // without a message.
            if (Args.Window == VoxnetWindows.WhiteboardSync)
            {
                // Rückmeldung bei Playern
                if (Args.Opcode == @"action" && _RessourceItemIdToChannelNameMap.ContainsKey(Args.RoomInfo.Action.RoomId)) // Zielplayer erkennbar
                {
                    string channelname = _RessourceItemIdToChannelNameMap[Args.RoomInfo.Action.RoomId];
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelname))
                    {
                        string id = _RessourceItemChannelNameToChannelIdMap[channelname];
                        if (_Property_ResourceItems.Contains(id))
                        {
                            // The null check covers a key that is present in the collection but
                            // holds no item.
                            VoxnetResourceItem vri = _Property_ResourceItems[id];
                            if (vri != null)
                            {
                                // Amp OnOff Rueckmeldung
                                SharedProperty spRoomAmplifierOnOff = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(vri, "SpNameSuffixRoomAmplifierOnOff"));
                                // Both the icon and the target shared property must exist. The
                                // property is looked up by a name built from the item plus a
                                // suffix key, so an item without that property gets no amplifier
                                // feedback.
                                if (Args.RoomInfo.Icon != null && spRoomAmplifierOnOff != null)
                                {
                                    // The amplifier is reported as on unless the icon text
                                    // contains power_red. For example, an icon string containing
                                    // power_red sends false, and any other non-null icon sends
                                    // true.
                                    spRoomAmplifierOnOff.SendValue(!Args.RoomInfo.Icon.Contains(@"power_red")); // ampIndeactivateIndicator
                                }
                            }
                        }
                    }
                }


            }
            else if (Args.Window == VoxnetWindows.VolumeDialog || Args.Window == VoxnetWindows.UserRoomNoteDialog)
            {
                // Lautstärkefeedback
                if (Args.Opcode == @"slider")
                {
                    // Any exception during parsing or lookup is discarded without a log entry, so
                    // malformed slider data simply produces no feedback.
                    try
                    {
                        // Only slider events that carry sound settings are used. Their action text
                        // is colon separated and needs at least three parts: the first names the
                        // target and the third names the setting being changed.
                        if (Args.SoundSettingsInfo != null)
                        {
                            string[] parts = Args.SoundSettingsInfo.Action.Split(':');
                            if (parts.Length >= 3)
                            {
                                string part1 = parts[0];
                                string part3 = parts[2]; // Was wird verändert?

                                // ist eine Zone?
                                if (part1.StartsWith(@"#R") && _RessourceItemIdToChannelNameMap.ContainsKey(part1))
                                {
                                    string channelname = _RessourceItemIdToChannelNameMap[part1];
                                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelname))
                                    {
                                        string id = _RessourceItemChannelNameToChannelIdMap[channelname];
                                        if (_Property_ResourceItems.Contains(id))
                                        {
                                            VoxnetResourceItem vri = _Property_ResourceItems[id];
                                            if (vri != null)
                                            {
                                                SharedProperty spR = null;

                                                if (part3 == @"volume")
                                                {
                                                    spR = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(vri, "SpNameSuffixVolumeSet"));
                                                }
                                                else if (part3 == @"balance")
                                                {
                                                    spR = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(vri, "SpNameSuffixBalanceSet"));
                                                }
                                                else if (part3 == @"bass")
                                                {
                                                    spR = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(vri, "SpNameSuffixBassSet"));
                                                }
                                                else if (part3 == @"treble")
                                                {
                                                    spR = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(vri, "SpNameSuffixTrebleSet"));
                                                }


                                                // spR stays null for a setting other than volume,
                                                // balance, bass or treble, or when the property does
                                                // not exist for this item. In those cases nothing is
                                                // sent.
                                                if (spR != null)
                                                {
                                                    // The position reported by the server is forwarded
                                                    // unchanged, without any range conversion in this
                                                    // method.
                                                    spR.SendValue(Args.SoundSettingsInfo.Pos);
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                }
            }
        }


        /// <summary>
        /// Server debug text is passed with traceLog true, so it also becomes an error entry in the
        /// trace and does not only appear on the debug property.
        /// </summary>
        void _voxnet_OnDebugInfo(VoxnetDebugEventArgs Args)
        {
            PrintMessageToDebugSp("Debug event from Voxnet: " + Args.info, true);
        }


        public override int GetComponentLicenseValue() { return 200; }

        public override bool IsConnection() { return true; }



        private void RuntimeValuesStore()
        {

        }


        private void RuntimeValuesLoad()
        {

        }
        #endregion SydefenComponent Methods



        /// <summary>
        /// Central reporting path for this component. The debug property is written only when it
        /// exists, while the trace entry is written whenever traceLog is set, even if the debug
        /// property is missing.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false)
        {
            string msg = message;

            // Debug
            if (_spOutDebug != null) { _spOutDebug.SendValue(msg); }

            // Log
            if (traceLog) { SimpleTrace.Error(@"Voxnet: " + message); }
        }


        /// <summary>
        /// Does nothing before the first InitVoxnet has created a wrapper. Afterwards the request
        /// goes to whichever wrapper is current, whether or not its Open succeeded.
        /// </summary>
        private void GetDeviceInfo()
        {
            if (_voxnet != null)
            {
                _voxnet.RequestAllInfo();
            }
        }


        #region shared property handler user *******************************
        /// <summary>
        /// Pattern shared by all user and source handlers below. Return at once while the driver is
        /// deactivated, derive the channel name from the triggering property's name, and resolve it
        /// to an entry of _Property_ResourceItems. Then convert the value if the command takes one
        /// and send the wrapper command with the item's ResourceItemId. An unresolvable name sends
        /// and logs nothing, while exceptions are logged to both the debug property and the trace.
        /// </summary>
        private void SPHandler_user_bassSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBassSave", _RessourceItemIdToChannelNameMap);

                // Both lookups are checked before indexing, so an unknown name or an id not
                // present in the configured items is ignored instead of raising
                // KeyNotFoundException.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Non-numeric values never get here. If either conversion step throws, for
                        // example Convert.ToByte on a number outside 0 to 255, the catch logs it
                        // and nothing is sent.
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.User_BassSave(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_bassSave Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Same flow as the bass save handler, but with the bass-load suffix key and User_BassLoad.
        /// The numeric value is checked and converted to a byte the same way.
        /// </summary>
        private void SPHandler_user_bassLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBassLoad", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Converted exactly as in the save handler, so a value that fails
                        // conversion is logged and no load command goes out.
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.User_BassLoad(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_bassLoad Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Step handler: the written value is never read, so any write to the property, whatever
        /// its value, sends one User_BassPlus for the resolved item.
        /// </summary>
        private void SPHandler_user_bassPlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBassPlus", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.User_BassPlus(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_bassPlus Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Counterpart of the bass plus handler with the bass-minus suffix key. Again the value is
        /// ignored, and each write sends exactly one step.
        /// </summary>
        private void SPHandler_user_bassMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixBassMinus", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.User_BassMinus(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_bassMinus Exception: " + ex.Message, true);
            }
        }



        /// <summary>
        /// Sets treble directly. The value must be numeric and is converted to a byte before
        /// User_TrebleSet is called for the resolved item.
        /// </summary>
        private void SPHandler_user_trebleSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixTrebleSet", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.User_TrebleSet(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_trebleSet Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Same flow as the bass save handler, with the treble-save suffix key and User_TrebleSave.
        /// </summary>
        private void SPHandler_user_trebleSave(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixTrebleSave", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.User_TrebleSave(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_trebleSave Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Same flow as the bass load handler, with the treble-load suffix key and User_TrebleLoad.
        /// A non-numeric value is ignored.
        /// </summary>
        private void SPHandler_user_trebleLoad(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixTrebleLoad", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.User_TrebleLoad(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_trebleLoad Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Value is not read: each write sends a single User_TreblePlus step for the item resolved
        /// with the treble-plus suffix key.
        /// </summary>
        private void SPHandler_user_treblePlus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixTreblePlus", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.User_TreblePlus(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_treblePlus Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Value is not read: each write sends a single User_TrebleMinus step for the item resolved
        /// with the treble-minus suffix key.
        /// </summary>
        private void SPHandler_user_trebleMinus(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixTrebleMinus", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.User_TrebleMinus(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_trebleMinus Exception: " + ex.Message, true);
            }
        }



        /// <summary>
        /// Uses a boolean check and conversion instead of the byte path, so numeric-only or other
        /// non-boolean values are ignored. The converted flag is passed directly to User_Mute.
        /// </summary>
        private void SPHandler_user_mute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixMute", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // Send Voxnet Msg
                        _voxnet.User_Mute(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_mute Exception: " + ex.Message, true);
            }
        }



        /// <summary>
        /// Value is not read; each write toggles mute once for the resolved item, so two quick
        /// writes toggle it twice.
        /// </summary>
        private void SPHandler_user_muteToggle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixMuteToggle", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.User_MuteToggle(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_muteToggle Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Any write to the property switches the resolved item off through UserOff. The value
        /// itself is never inspected.
        /// </summary>
        private void SPHandler_user_off(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixUserOff", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.UserOff(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_off Exception: " + ex.Message, true);
            }
        }


        /// <summary>
        /// Resolves two items from one property name, with separate helpers extracting the user
        /// name and the source name. Both must map to configured items, otherwise nothing is sent.
        /// The written value is not read.
        /// </summary>
        private void SPHandler_user_selectSource(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressourcen herausfinden
                string channelNameUser = HelperFunctions.GetUserNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                string channelNameSource = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelNameUser) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelNameUser]))
                {
                    VoxnetResourceItem ressourceItemUser = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelNameUser]];

                    // The source is only looked up after the user has resolved. If the source is
                    // missing, the method ends without sending anything.
                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelNameSource) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelNameSource]))
                    {
                        VoxnetResourceItem ressourceItemSource = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelNameSource]];


                        // Send Voxnet Msg
                        _voxnet.User_Select(ressourceItemUser.ResourceItemId, ressourceItemSource.ResourceItemId);

                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_selectSource Exception: " + ex.Message, true);
            }
        }



        /// <summary>
        /// Same two-item resolution as the select source handler, but it sends
        /// User_RevertSourceConditioned for the user and source pair. The written value is not
        /// read.
        /// </summary>
        private void SPHandler_user_revertIfSourceSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressourcen herausfinden
                string channelNameUser = HelperFunctions.GetUserNameFromSourceSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);
                string channelNameSource = HelperFunctions.GetTailingResourceNameFromSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelNameUser) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelNameUser]))
                {
                    VoxnetResourceItem ressourceItemUser = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelNameUser]];

                    if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelNameSource) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelNameSource]))
                    {
                        VoxnetResourceItem ressourceItemSource = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelNameSource]];


                        // Send Voxnet Msg
                        _voxnet.User_RevertSourceConditioned(ressourceItemUser.ResourceItemId, ressourceItemSource.ResourceItemId);

                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_revertIfSourceSelected Exception: " + ex.Message, true);
            }
        }



        /// <summary>
        /// The user is found with the play-control name helper instead of a suffix key. The numeric
        /// value is converted to a byte and passed along with PlayCtrl_Play.
        /// </summary>
        private void SPHandler_user_PlayCtrlPlay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetUserNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.PlayCtrl_Play(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_PlayCtrlPlay Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Resolves the user the same way as the play handler. The value is ignored, and each write
        /// sends one PlayCtrl_Next.
        /// </summary>
        private void SPHandler_user_PlayCtrlNext(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetUserNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.PlayCtrl_Next(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_PlayCtrlNext Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Resolves the user the same way as the play handler. The value is ignored, and each write
        /// sends one PlayCtrl_Previous.
        /// </summary>
        private void SPHandler_user_PlayCtrlPrevious(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetUserNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.PlayCtrl_Previous(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_user_PlayCtrlPrevious Exception: " + ex.Message, true);
            }
        }




        /// <summary>
        /// Source variant of the user play handler. It differs only in resolving the item with the
        /// source-name helper, so both variants end in the same PlayCtrl_Play call with the
        /// resolved item's id and byte value.
        /// </summary>
        private void SPHandler_source_PlayCtrlPlay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetSourceNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];


                    // SP Wert prüfen und wandeln
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        // Send Voxnet Msg
                        _voxnet.PlayCtrl_Play(ressourceItem.ResourceItemId, val);
                    }
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_source_PlayCtrlPlay Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Source counterpart of the user next handler. The value is ignored, and each write sends
        /// one PlayCtrl_Next for the resolved source.
        /// </summary>
        private void SPHandler_source_PlayCtrlNext(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetSourceNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.PlayCtrl_Next(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_source_PlayCtrlNext Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Source counterpart of the user previous handler. The value is ignored, and each write
        /// sends one PlayCtrl_Previous for the resolved source.
        /// </summary>
        private void SPHandler_source_PlayCtrlPrevious(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;
            try
            {
                // Ziel-Ressource herausfinden
                string channelName = HelperFunctions.GetSourceNameFromPlayCtrlSpName(sharedProperty.Name, _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(channelName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[channelName]))
                {
                    VoxnetResourceItem ressourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[channelName]];

                    // Send Voxnet Msg
                    _voxnet.PlayCtrl_Previous(ressourceItem.ResourceItemId);
                }
            }

            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_source_PlayCtrlPrevious Exception: " + ex.Message, true);
            }
        }


        #endregion // shared property handler **********************************
    }
}
