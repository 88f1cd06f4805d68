/*
 * Connects to a Profibus device through an IBHLinkComm link, exposes every configured channel as
 * shared properties and moves values in both directions. InitStaticProperties declares the
 * configuration and control properties, InitDynamicProperties builds the per-channel shared
 * properties, and AfterLoad fills the channel name-to-ID map that the write handlers use.
 * InitProfibus connects, starts a 5 second check-and-reconnect timer and a low-priority update
 * thread that polls input channels and sends only changed values, while incoming shared property
 * values are written back through ProfibusWrite, with single-bit writes done as read-modify-write.
 * Driver on/off requests are chained on _DriverSwitchTask so InitProfibus and CleanUp run one
 * after another, and CleanUp also runs in the background on SimulationOff, TurnOff and Dispose.
 * The framework callbacks, the timer thread and the update thread share _IBHLink, _Connected,
 * _StopRequested and the cyclic-update fields.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Profibus;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Profibus.IBH;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Profibus {
    /// <summary>
    /// At most one device link, one update thread and one reconnect timer exist at a time;
    /// InitProfibus creates them and CleanUp tears them down, and both may run on a task, the timer
    /// thread or a framework thread.
    /// </summary>
    public class ProfibusComponent : SydefenComponent {
       #region Sydefen component methods

        /// <summary>
        /// called once when a component is created 
        /// </summary>
        public override void InitStaticProperties() {
            base.InitStaticProperties();
            // Channels is registered with ChangesSharedProperties because a new channel list adds
            // or removes per-channel shared properties through TriggerChannelsChanged.
            AddProperty("Channels", typeof(ProfibusChannelList), SetPropertyParam.ChangesSharedProperties, new ProfibusChannelList());
            AddProperty("Interface", typeof(DriverAndDeviceConfig), SetPropertyParam.None, new DriverAndDeviceConfig());
            AddProperty("CyclicUpdate", typeof(bool), SetPropertyParam.None, false);
            // UpdateDelay is in seconds: UpdateThreadFunction multiplies it by 1000, so the
            // default 5 means one full read of all channels every 5000 ms while cyclic update is
            // on.
            AddProperty("UpdateDelay", typeof(int), SetPropertyParam.None, 5);
            AddProperty("DriverOnOff", typeof(bool), SetPropertyParam.None, false);
            // Both control shared properties accept a plain bool or a DataPointBooleanValue and
            // are routed to their handlers; SendValuesAfterAllComponentsAreTurnedOn also sends
            // their current state out so connected components start in sync.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_CyclicUpdate, null, true, false);
            // DriverState and Debug have no receive handler; DriverState is sent by InitProfibus
            // and the reconnect timer, Debug by PrintMessageToDebugSp.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
        }

        /// <summary>
        /// Called after all components are initialized in order to guarantee the correct connection is established at startuptime.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn() {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // InitProfibus is chained onto _DriverSwitchTask rather than called directly, so it
            // runs off the calling thread and only after any CleanUp or InitProfibus already
            // queued by SPHandler_DriverOnOff.
            if (_DriverActivated) {
                _DriverSwitchTask = _DriverSwitchTask.ContinueWith(_ => { InitProfibus(); });
            }
            // The volatile copies are what the update thread reads; _CyclicUpdateDelay is assigned
            // only here, so a new UpdateDelay set through TriggerUpdateDelay takes effect the next
            // time this method runs.
            _CyclicUpdate = _Property_CyclicUpdate;
            _CyclicUpdateDelay = _Property_UpdateDelay;

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
            _spInOutCyclicUpdate.SendValue(new DataPointBooleanValue(_CyclicUpdate));
        }

        /// <summary>
        /// allow the component to modify information about the send field
        /// </summary>
        /// <param name="spName">sharedPropertyInternalName</param>
        /// <param name="spinf">spInfo</param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf) {
            // Null or empty input returns without touching spinf or any shared property.
            if (string.IsNullOrEmpty(spName) || spinf == null) {
                return;
            }
            var sharedProp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Only names ending in SpSuffixValue, the whole-value channel properties, get a
            // translated display name; other names keep whatever spinf already holds.
            if (spName.EndsWith("SpSuffixValue")) {
                spinf.DisplayName = TranslateDynSpName(spName, "Profibus.SpSuffixValue");
            }

            // The display name is copied back onto the shared property itself so it carries the
            // same text as the info object.
            if (sharedProp != null && !string.IsNullOrEmpty(spinf.DisplayName)) {
                sharedProp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the resource text for
        /// resKey: "Ch1#SpSuffixValue" becomes "Ch1#" plus that text. Without any '#', LastIndexOf
        /// returns -1 and Substring(0, -1) throws, so the catch logs it and the name is returned
        /// unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey) {
            string newName;

            try {
                var index = spName.LastIndexOf(@"#", StringComparison.Ordinal);
                newName = spName.Substring(0, index) + "#";
                newName += PDRes.GetString(resKey);
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                newName = spName;
            }
            return newName;
        }

        /// <summary>
        /// called when component is switched from ON-State to OFFLINE-State
        /// </summary>
        public override void SimulationOff() {
            // CleanUp runs on a background task so this call returns at once, since CleanUp may
            // wait about 3 s for the update thread; base.SimulationOff does not wait for it.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Order matters: the timer is stopped first so it cannot start a re-init during teardown,
        /// then the stop flag ends the update thread, and only then is the link disconnected.
        /// _Connected is left as it is; InitProfibus resets it on the next start.
        /// </summary>
        private void CleanUp() {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            // Start tick for the elapsed-time trace at the end.
            var ticks = Environment.TickCount;

            try {
                StopConnectionTimer();

                _StopRequested = true;

                _StopRequested = true;
                var i = Environment.TickCount;
                // Polls every 100 ms for up to 3000 ms; _UpdateThreadWorking stays true until the
                // thread leaves its loop.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(i, 3000)) {
                    Thread.Sleep(100);
                }
                // thread will not stop, usually a blocked communication function -> TCP socket connection write...
                if (_UpdateThreadWorking) {
                    // A thread still inside an iteration after 3 s is aborted rather than waited
                    // for any longer.
                    _UpdateThread?.Abort();
                }
                // Clearing the field is what lets InitProfibus create a new thread, because it
                // only starts one when _UpdateThread is null.
                _UpdateThread = null;

                // The null-conditional call lets CleanUp run twice, for example after TurnOff and
                // then Dispose, or before any link was created.
                _IBHLink?.Disconnect();
                _IBHLink = null;
            } catch (Exception e) {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - ticks}ms");
            PrintMessageToDebugSp("Clean up done.", false);
        }

        /// <summary>
        /// Returns 8, 16 or 32 for Byte, Word and DWord and 0 for any other type, so the bit loops
        /// create and send no bit properties for signed or float channels.
        /// </summary>
        public byte GetBitCount(ProfibusChannel ch) {
            byte bitCount = 0;
            switch (ch.DataType) {
                case ValueTypes.Byte:
                    bitCount = 8;
                    break;
                case ValueTypes.Word:
                    bitCount = 16;
                    break;
                case ValueTypes.DWord:
                    bitCount = 32;
                    break;
            }
            return bitCount;
        }


        /// <summary>
        /// called when the component is loaded from the configuration
        /// </summary>
        public override void InitDynamicProperties() {
            base.InitDynamicProperties();

            // Each channel gets shared properties bound to the shared handlers; Count 1 uses the
            // channel name plus the suffix, larger counts use numbered names.
            foreach (var ch in _Property_Channels.Values) {
                if (!ch.BitAccess) {
                    // value as a whole
                    if (ch.Count == 1) {
                        SharedProperties.AddSharedProperty(GetID, ch.GetName().GetSpNameFromChannelName("SpSuffixValue"),
                            ch.GetTypeSending(), ch.GetTypeReceiving(),
                            SPHandler_ChannelValueReceived, null, false, false);
                    } else {
                        // Numbering starts at 1; ProfibusWrite and UpdateSps map object n to list
                        // element n-1 and register offset (n-1) times ObjectSize.
                        for (var i = 1; i <= ch.Count; i++) {
                            SharedProperties.AddSharedProperty(GetID, ch.GetName().GetMultiByteChannelName(i, "SpSuffixValue"),
                               ch.GetTypeSending(), ch.GetTypeReceiving(),
                                SPHandler_ChannelValueReceived, null, false, false);
                        }
                    }
                } else {
                    // Bit-access channels get the whole-value property plus one property per bit.
                    var bitCount = GetBitCount(ch);

                    Type type = null;
                    Type[] receiveType = null;
                    SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate handler = null;
                    // Bit properties only send when the channel is not output-only and only
                    // receive, with the bit handler, when it is not input-only; an In channel
                    // yields send-only bits, an Out channel receive-only bits, any other direction
                    // both.
                    if (ch.Direction != Directions.Out) {
                        type = typeof(DataPointBooleanValue);
                    }
                    if (ch.Direction != Directions.In) {
                        receiveType = new[] { typeof(DataPointBooleanValue), typeof(bool) };
                        handler = SPHandler_ChannelBitAccessValueReceived;
                    }
                    // Count 1: one whole-value property plus bits 0 to bitCount-1, so a Word
                    // channel gets 1 + 16 = 17 properties.
                    if (ch.Count == 1) {
                        // SP with whole byte
                        SharedProperties.AddSharedProperty(GetID, ch.GetName().GetSpNameFromChannelName("SpSuffixValue"),
                            ch.GetTypeSending(), ch.GetTypeReceiving(),
                            SPHandler_ChannelValueReceived, null, false, false);

                        // SP for every bit in byte
                        for (var i = 0; i < bitCount; i++) {
                            SharedProperties.AddSharedProperty(GetID, ch.GetName().GetBitAccessChannelName(i),
                                type, receiveType, handler, null, false, false);
                        }

                    } else {
                        // Count above 1 repeats the set per object, so a Byte channel with Count 3
                        // gets 3 × (1 + 8) = 27 properties.
                        for (var byteCnt = 1; byteCnt <= ch.Count; byteCnt++) {

                            // SP with whole byte
                            SharedProperties.AddSharedProperty(GetID, ch.GetName().GetMultiByteChannelName(byteCnt, "SpSuffixValue"),
                                ch.GetTypeSending(), ch.GetTypeReceiving(),
                                SPHandler_ChannelValueReceived, null, false, false);

                            // SP for every bit in byte
                            for (var i = 0; i < bitCount; i++) {
                                SharedProperties.AddSharedProperty(GetID, ch.GetName().GetMultiByteBitAccessChannelName(byteCnt, i),
                                    type, receiveType, handler, null, false, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// called after all property values are loaded from configuration
        /// </summary>
        public override void AfterLoad() {
            base.AfterLoad();

            // Each channel whose name matches a shared property's internal name takes over that
            // property's SPID; channels without a match keep the SPID they had.
            foreach (var ch in _Property_Channels.Values) {
                var sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null) {
                    ch.SPID = sp.SPID;
                }
            }

            // Driver state comes from the stored property; the actual connect is queued in
            // SendValuesAfterAllComponentsAreTurnedOn.
            _DriverActivated = _Property_DriverOnOff;

            // The map must be filled before any write handler runs, because the handlers resolve
            // channels only through it.
            FillChannelMap();
        }

        /// <summary>
        /// called when the system is shutdown and all components will be destroyed
        /// </summary>
        public override void Dispose() {
            // Same background CleanUp as SimulationOff; base.Dispose runs without waiting for it.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        public override void TurnOn() {
            base.TurnOn();
            // Only the flag is refreshed here; connecting is left to
            // SendValuesAfterAllComponentsAreTurnedOn, which runs later.
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// called after the system was shutdown
        /// </summary>
        public override void TurnOff() {
            // Background CleanUp so the shutdown call is not held up by the 3 s thread wait.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// called when a property should change its value
        /// </summary>
        /// <param name="sInternalPropertyName">internal name</param>
        /// <param name="value">new value object</param>
        /// <param name="errorMessage">OUT:errorMessage if trigger could not be performed</param>
        /// <returns>true-if successful, false-if error</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage) {
            // The base class handles its own properties first; these names are tried only when it
            // returns false, and an unknown name leaves the base result and message as they are.
            var ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ok) {
                switch (sInternalPropertyName) {
                    case "Channels":
                        ok = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "Interface":
                        ok = TriggerInterface(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        ok = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "CyclicUpdate":
                        ok = TriggerCyclicUpdate(value, ref errorMessage);
                        break;
                    case "UpdateDelay":
                        ok = TriggerUpdateDelay(value, ref errorMessage);
                        break;
                }
            }
            return ok;
        }
        /// <summary>
        /// A value of the wrong type makes the cast throw, which is traced and returned as the
        /// error message with false. The new interface is used at the next InitProfibus, since that
        /// is where the link is built.
        /// </summary>
        private bool TriggerInterface(object Value, ref string ErrorMessage) {
            bool bRet = false;
            try {
                _Property_Interface = (DriverAndDeviceConfig)Value;
                bRet = true;
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Convert.ToInt32 accepts numbers and numeric strings; a string like "abc" throws
        /// FormatException and the trigger fails. The update thread only sees the new delay after
        /// SendValuesAfterAllComponentsAreTurnedOn copies it.
        /// </summary>
        private bool TriggerUpdateDelay(object Value, ref string ErrorMessage) {
            bool bRet = false;
            try {
                _Property_UpdateDelay = Convert.ToInt32(Value);
                bRet = true;
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, "true"/"false" strings and numbers, where nonzero is
        /// true. Only the stored value changes; the running thread reads _CyclicUpdate.
        /// </summary>
        private bool TriggerCyclicUpdate(object Value, ref string ErrorMessage) {
            bool bRet = false;
            try {
                _Property_CyclicUpdate = Convert.ToBoolean(Value);
                bRet = true;
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Updates the flag but neither starts nor stops the driver; only SPHandler_DriverOnOff and
        /// SendValuesAfterAllComponentsAreTurnedOn queue InitProfibus or CleanUp.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage) {
            bool bRet = false;
            try {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                bRet = true;
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// A value that is not a ProfibusChannelList throws on the cast and is reported through
        /// errorMessage. FillChannelMap runs even when the trim step reports failure, rebuilding
        /// the map from whatever list the property then holds.
        /// </summary>
        private bool TriggerChannelsChanged(object value, ref string errorMessage) {
            bool bRet = false;
            try {
                var newList = (ProfibusChannelList)value;

                bRet = SetDynamicSharedProperties(newList);
                FillChannelMap();
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }

            return bRet;
        }

        /// <summary>
        /// The trimmer gets the old and new list together with the same two handlers
        /// InitDynamicProperties binds, so properties it creates route to the same write paths. Any
        /// exception is traced and turned into false.
        /// </summary>
        private bool SetDynamicSharedProperties(ProfibusChannelList newList) {
            var success = true;
            try {
                ProfibusChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelValueReceived, SPHandler_ChannelBitAccessValueReceived, newList, _Property_Channels, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// The map is cleared first so removed channels disappear. With duplicate channel names
        /// only the first channel is kept, so the handlers can never reach the others.
        /// </summary>
        private void FillChannelMap() {
            _channelMapNameToId.Clear();
            foreach (var ch in _Property_Channels.Values) {
                if (!_channelMapNameToId.ContainsKey(ch.Name)) {
                    _channelMapNameToId.Add(ch.Name, ch.ID.ToString());
                }
            }
        }

        /// <summary>
        /// Non-boolean values are ignored; the update thread sees a change on its next 100 ms
        /// iteration.
        /// </summary>
        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (SydefenValueChecker.IsBoolean(value)) {
                _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Only transitions act: off to on queues InitProfibus, on to off queues CleanUp, and
        /// repeating the current value does nothing. Chaining keeps the order, so a quick
        /// on-then-off runs InitProfibus and then CleanUp.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (SydefenValueChecker.IsBoolean(value)) {
                var driverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (driverActivated && !_DriverActivated) {
                    _DriverSwitchTask = _DriverSwitchTask.ContinueWith(_ => { InitProfibus(); });
                } else if (!driverActivated && _DriverActivated) {
                    _DriverSwitchTask = _DriverSwitchTask.ContinueWith(_ => { CleanUp(); });
                }
                // The flag is set at once, before the queued task runs, so the next request is
                // compared with the requested state, not the link's actual state.
                _DriverActivated = driverActivated;
            }
        }

        /// <summary>
        /// Writes a whole value: rejects the request when not connected or not numeric, strips the
        /// suffix to get the channel name, then needs both the map entry and the channel in the
        /// list; each failed lookup is traced.
        /// </summary>
        private void SPHandler_ChannelValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (_IBHLink == null || !_Connected) {
                PrintMessageToDebugSp("Not inititalized or not connected. Do not perform write request.", false);
                return;
            }
            if (!SydefenValueChecker.IsNumeric(value)) {
                PrintMessageToDebugSp("Value is not a numeric data type. Do not perform write request.", false);
                return;
            }
            var name = sharedProperty.Name.GetChannelNameFromSpName("SpSuffixValue");
            if (_channelMapNameToId.ContainsKey(name)) {
                if (_Property_Channels.Contains(_channelMapNameToId[name])) {
                    // A negative object number aborts the write; for a channel with Count 1 the
                    // number is not used for addressing in ProfibusWrite.
                    var objectNr = sharedProperty.Name.GetByteNumberFromByteArraySpName();
                    if (objectNr >= 0) {
                        var ch = _Property_Channels[_channelMapNameToId[name]];
                        ProfibusWrite(ch, objectNr, value);
                    } else {
                        PrintMessageToDebugSp("SPHandler_ChannelValueReceived() - Error getting object number from SP " + sharedProperty.Name, true);
                    }
                } else {
                    PrintMessageToDebugSp("SPHandler_ChannelValueReceived() - channel not found for SP " + sharedProperty.Name, true);
                }
            } else {
                PrintMessageToDebugSp("SPHandler_ChannelValueReceived() - channel not found for SP " + sharedProperty.Name, true);
            }
        }

        /// <summary>
        /// Writes exactly one element. For Count above 1 the address is base plus (n-1) times the
        /// object size: a Word channel at 100, object 3, writes to 100 + 2 × 2 = 104. Out-of-range
        /// values, such as 300 for a Byte, make Convert throw; the exception is caught and shown on
        /// Debug.
        /// </summary>
        private void ProfibusWrite(ProfibusChannel channel, int objectNumber, object value) {
            try {
                var success = false;
                ushort registerAddress = channel.RegisterAddress;
                if (channel.Count > 1) {
                    registerAddress = (ushort)(registerAddress + ((objectNumber - 1) * ObjectSize(channel)));
                }
                switch (channel.DataType) {
                    case ValueTypes.Byte:
                        var dataB = new[] { Convert.ToByte(value.ConvertToByteDotNetType()) };
                        string err;
                        _IBHLink.WriteByte(channel.Type, registerAddress, 1, dataB, out err, channel.DatenBaustein);
                        break;
                    case ValueTypes.Word:
                        var dataW = new[] { Convert.ToUInt16(value.ConvertToNumericDotNetType()) };
                        _IBHLink.WriteWord(channel.Type, registerAddress, 1, dataW, out err, channel.DatenBaustein);
                        break;
                    case ValueTypes.SWord:
                        var dataSW = new[] { Convert.ToInt16(value.ConvertToNumericDotNetType()) };
                        _IBHLink.WriteInt16(channel.Type, registerAddress, 1, dataSW, out err, channel.DatenBaustein);
                        break;
                    case ValueTypes.DWord:
                        var dataDW = new[] { Convert.ToUInt32(value.ConvertToNumericDotNetType()) };
                        _IBHLink.WriteDWord(channel.Type, registerAddress, 1, dataDW, out err, channel.DatenBaustein);
                        break;
                    case ValueTypes.SDWord:
                        var dataSDW = new[] { Convert.ToInt32(value.ConvertToNumericDotNetType()) };
                        _IBHLink.WriteInt32(channel.Type, registerAddress, 1, dataSDW, out err, channel.DatenBaustein);
                        break;
                    case ValueTypes.Float:
                        var dataF = new[] { Convert.ToSingle(value.ConvertToNumericDotNetType()) };
                        _IBHLink.WriteFloat32(channel.Type, registerAddress, 1, dataF, out err, channel.DatenBaustein);
                        break;
                    // Types without a write method are reported and nothing is sent to the device.
                    default:
                        PrintMessageToDebugSp("ProfibusWrite() - handler for data type " + channel.DataType + " not implemented.", true);
                        break;
                }
            } catch (Exception e) {
                PrintMessageToDebugSp("ProfibusWrite() - Exception for channel " + channel.Name + ": " + e.Message, true);
            }
        }

        /// <summary>
        /// Sets or clears one bit by reading the current element, changing the bit and writing the
        /// whole element back through ProfibusWrite with the same object number.
        /// </summary>
        private void SPHandler_ChannelBitAccessValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (_IBHLink == null || !_Connected) {
                PrintMessageToDebugSp("Not inititalized or not connected. Do not perform write request.", false);
                return;
            }
            if (!SydefenValueChecker.IsBoolean(value)) {
                PrintMessageToDebugSp("Value is not a boolean data type. Do not perform write request.", false);
                return;
            }
            var name = sharedProperty.Name.GetChannelNameFromBitAccessSpName();
            // A bit number of -1 means the name could not be parsed; when the number, the map
            // entry or the channel is missing, the request is dropped without any message.
            var bitNr = sharedProperty.Name.GetBitNumberFromBitAccessSpName();

            if (bitNr != -1 && _channelMapNameToId.ContainsKey(name) && _Property_Channels.Contains(_channelMapNameToId[name])) {
                var ch = _Property_Channels[_channelMapNameToId[name]];
                // Signed and float channels have no bit properties from GetBitCount, so bit writes
                // to them are refused.
                if (ch.DataType == ValueTypes.SWord || ch.DataType == ValueTypes.SDWord || ch.DataType == ValueTypes.Float) {
                    PrintMessageToDebugSp("Value is not a boolean data type. Do not perform write request.", false);
                    return;
                }
                // first, read the current value

                var reg = ch.RegisterAddress;
                // objNr stays 0 for Count 1, which ProfibusWrite ignores because it only offsets
                // when Count is above 1.
                var objNr = 0;
                if (ch.Count > 1) {
                    objNr = sharedProperty.Name.GetByteNumberFromByteArraySpName();
                    if (objNr < 0) {
                        PrintMessageToDebugSp("SPHandler_ChannelBitAccessValueReceived() - Error getting object number from SP " + sharedProperty.Name, true);
                        return;
                    }
                    // Same address arithmetic as ProfibusWrite, so the read hits the element that
                    // will be written back.
                    reg = (ushort)(reg + ((objNr - 1) * ObjectSize(ch)));
                }

                byte[] dataB = null;
                ushort[] dataW = null;
                uint[] dataDW = null;
                short[] dataI = null;
                int[] dataDI = null;
                float[] dataR = null;
                string err = null;
                var ok = false;
                switch (ch.DataType) {
                    case ValueTypes.Byte:
                        ok = _IBHLink.ReadByte(ch.Type, reg, 1, ref dataB, ref err, ch.DatenBaustein);
                        if (ok) {
                            // For bit 3 the mask is 0x08: setting it turns 0x05 into 0x0D, and
                            // clearing it turns 0x0D back into 0x05.
                            var flag = (byte)(1 << bitNr);
                            if (Convert.ToBoolean(value)) {
                                dataB[0] = (byte)(dataB[0] | flag);
                            } else {
                                dataB[0] = (byte)(dataB[0] & ~flag);
                            }
                            ProfibusWrite(ch, objNr, dataB[0]);
                        }
                        break;

                    case ValueTypes.Word:
                        ok = _IBHLink.ReadWord(ch.Type, reg, 1, ref dataW, ref err, ch.DatenBaustein);
                        if (ok) {
                            var flag = (ushort)(1 << bitNr);
                            if (Convert.ToBoolean(value)) {
                                dataW[0] = (ushort)(dataW[0] | flag);
                            } else {
                                dataW[0] = (ushort)(dataW[0] & ~flag);
                            }
                            ProfibusWrite(ch, objNr, dataW[0]);
                        }
                        break;

                    case ValueTypes.DWord:
                        ok = _IBHLink.ReadDWord(ch.Type, reg, 1, ref dataDW, ref err, ch.DatenBaustein);
                        if (ok) {
                            var flag = (uint)(1 << bitNr);
                            if (Convert.ToBoolean(value)) {
                                dataDW[0] = (dataDW[0] | flag);
                            } else {
                                dataDW[0] = (uint)(dataDW[0] & ~flag);
                            }
                            ProfibusWrite(ch, objNr, dataDW[0]);
                        }
                        break;

                    // Any other type leaves ok false, so the read-error message below follows this
                    // one.
                    default:
                        PrintMessageToDebugSp("SPHandler_ChannelBitAccessValueReceived() bit access not possible for channel " + ch.Name, false);
                        break;
                }

                if (!ok) {
                    PrintMessageToDebugSp("SPHandler_ChannelBitAccessValueReceived() Error reading current value - skipping write request.", false);
                    return;
                }
            }
        }

        /// <summary>
        /// Refreshed by CheckCommunication and by each successful ProfibusRead; the timer skips its
        /// check while the last success is under 5 s old, so regular polling stands in for the
        /// explicit state query.
        /// </summary>
        private System.DateTime _LastSucessfullCommunication = DateTime.Now;

        /// <summary>
        /// Builds a new link on every call and keeps _Connected false until both Connect and the
        /// state check succeed. A failed Connect still starts the timer and the thread, so the
        /// timer keeps running and can start a new attempt when its check fails.
        /// </summary>
        private void InitProfibus() {
            SimpleTrace.Info("Component Init started: " + Name);

            var ticks = Environment.TickCount;

            // Clearing the flag set by an earlier CleanUp lets the update loop and the timer
            // restart run again.
            _StopRequested = false;

            try {
                _IBHLink = new IBHLinkComm(_Property_Interface.IbhMpi);
                _Connected = false;

                var success1 = _IBHLink.Connect(_Property_Interface.IbhLinkIp, _Property_Interface.IbhLinkPort, out var err);
                if (success1) {
                    var success2 = CheckCommunication(out _);
                    if (success2) {
                        PrintMessageToDebugSp("Init OK.", false);
                    } else {
                        PrintMessageToDebugSp("Init OK but connection check FAILED.", false);
                    }
                    _Connected = success2;
                    // DriverState is only sent when Connect itself succeeded; a failed Connect
                    // sends nothing here.
                    _spOutDriverState.SendValue(_Connected);
                } else {
                    PrintMessageToDebugSp($"Error connecting to device {_Property_Interface.IbhLinkIp}", true);
                    if (!string.IsNullOrEmpty(err)) {
                        PrintMessageToDebugSp("Error message: " + err, true);
                    }
                }

                // Clearing the stored values makes the first read after a (re)connect count as
                // changed, so every whole-value and bit property is sent again.
                foreach (var ch in _Property_Channels.Values) {
                    ch.LastValues = null;
                }


                // StartConnectionTimer disposes any existing timer before creating a new one.
                StartConnectionTimer();


                // start update thread
                if (_UpdateThread == null) {
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction);
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }


            } catch (Exception ex) {
                PrintMessageToDebugSp("Exception initializing the device: " + ex.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - ticks}ms");
        }

        /// <summary>
        /// A negative result from GetOperationState means the link did not answer. Any other result
        /// counts as success and refreshes the timestamp even when the device reports not online,
        /// which is only shown on Debug.
        /// </summary>
        private bool CheckCommunication(out bool online) {
            string err;
            bool opstate;
            var success = false;
            var ret = _IBHLink.GetOperationState(out online, out opstate, out err);
            if (ret < 0) {
                PrintMessageToDebugSp("Connection Error: " + err, false);
            } else {
                _LastSucessfullCommunication = DateTime.Now;
                success = true;
                if (!online) {
                    PrintMessageToDebugSp("Communication Error - Device not Online.", false);
                }
            }
            return success;
        }



        /// <summary>
        /// Wraps a raw read value in the DataPoint type for the channel type. The Byte case unboxes
        /// directly, which matches because ProfibusRead adds boxed bytes for Byte channels; unknown
        /// types return the raw object.
        /// </summary>
        private object GetDataPointCastedValue(object value, ValueTypes type) {
            object ret = null;
            switch (type) {
                case ValueTypes.Byte:
                    ret = new DataPoint8BitUnsignedValue((byte)value);
                    break;
                case ValueTypes.Word:
                    ret = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                    break;
                case ValueTypes.SWord:
                    ret = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
                    break;
                case ValueTypes.DWord:
                    ret = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
                    break;
                case ValueTypes.SDWord:
                    ret = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
                    break;
                case ValueTypes.Float:
                    ret = new DataPoint2OctetFloatValue(Convert.ToSingle(value));
                    break;
                default:
                    Console.WriteLine("Profibus: GetDataPointCastedValue() no conversion defined for datatype " + type + ". Using uncasted object.");
                    ret = value;
                    break;
            }
            return ret;
        }



        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread every 5000 ms; the handler stops and
        /// restarts the timer itself around each check.
        /// </summary>
        private void StartConnectionTimer() {
            if (_CyclicCheckAndReconnectTimer != null) {
                StopConnectionTimer();
            }

            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 5000;
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Unsubscribes, stops and disposes, then clears the field so StartConnectionTimer and
        /// CleanUp can test for null.
        /// </summary>
        private void StopConnectionTimer() {
            if (_CyclicCheckAndReconnectTimer != null) {
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        /// <summary>
        /// Returns early while the last success is under 5 s old. Otherwise the timer is stopped so
        /// a slow check or re-init cannot overlap the next tick.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            if (DateTime.Now < _LastSucessfullCommunication.AddSeconds(5)) {
                return;
            }
            _CyclicCheckAndReconnectTimer.Stop();
            try {
                // do re-init if needed
                if (_IBHLink == null) {
                    // This early return skips the restart at the end, so the timer stays stopped
                    // until StartConnectionTimer is called again.
                    return;
                }
                var success = CheckCommunication(out _);
                // The previous state is kept so DriverState is sent only when the connection state
                // actually changes.
                var connected = _Connected;
                if (success) {
                    _Connected = true;
                }
                if (!success) {
                    PrintMessageToDebugSp("Connection check failed - performing re-init.", false);
                    // Runs on this timer thread: CleanUp disposes this timer and InitProfibus
                    // creates and starts a new one in the same field, which the Start below then
                    // acts on.
                    CleanUp();
                    InitProfibus();
                }
                if (!connected && _Connected) {
                    _spOutDriverState.SendValue(true);
                } else if (connected && !_Connected) {
                    _spOutDriverState.SendValue(false);
                }
            } catch (Exception ex) {
                PrintMessageToDebugSp("Connection check timer error: " + ex.Message, true);
            }
            // CleanUp sets the stop flag, but InitProfibus clears it again, so after a re-init the
            // timer is restarted.
            if (!_StopRequested) {
                _CyclicCheckAndReconnectTimer.Start();
            }
        }

        #region Update Thread

        /// <summary>
        /// thread for updating all sharedproperties
        /// </summary>
        public void UpdateThreadFunction() {
            // Loops every 100 ms until stopped. Operator precedence makes the condition
            // (_CyclicUpdate && performUpdateAll) || _ManualUpdateRequested. With UpdateDelay 5, a
            // read at t=0 resets time, 5000 ms later performUpdateAll becomes true, and the next
            // iteration reads again.
            var performUpdateAll = true; // do a initial run to read all values
            var loopCycle = true;

            var time = Environment.TickCount;
            while (!_StopRequested) {
                // Stays true for the whole loop and becomes false only after the loop ends, which
                // is what CleanUp waits for.
                _UpdateThreadWorking = true;
                try {

                    // cyclic
                    if (_CyclicUpdate && performUpdateAll || _ManualUpdateRequested) {
                        RequestAllData();
                        _ManualUpdateRequested = false;
                        // Time is taken after RequestAllData, so the delay counts from the end of
                        // a read, not its start.
                        time = Environment.TickCount;
                        performUpdateAll = false;
                    }
                    // While cyclic update is off, performUpdateAll stays true once the delay has
                    // passed, so a read follows at once when it is switched on; a delay of 0 reads
                    // on every iteration.
                    if (TimeFunctions.IsTimeoutEllapsed(time, _CyclicUpdateDelay * 1000)) {
                        performUpdateAll = true;
                    }
                } catch (Exception ex) {
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true);
                }
                Thread.Sleep(100);
            }
            _UpdateThreadWorking = false;
        }

        /// <summary>
        /// Reads only while connected. The stop flag is checked between channels so CleanUp's wait
        /// ends sooner, output-only channels are skipped, and each channel's exception is caught so
        /// the others are still read.
        /// </summary>
        private void RequestAllData() {
            if (_Connected && _IBHLink != null) {
                foreach (var ch in _Property_Channels.Values) {
                    if (_StopRequested) {
                        return;
                    }
                    if (ch.Direction != Directions.Out) {
                        try {
                            List<object> val;
                            var success = ProfibusRead(ch, out val);
                            if (success) {
                                UpdateSps(ch, val);
                            }
                        } catch (Exception e) {
                            PrintMessageToDebugSp("RequestAllData() - loop exception for channel " + ch.Name + ": " + e.Message, false);
                        }
                    }
                }
            } else {
                PrintMessageToDebugSp("RequestAllData() - skip because of connection state.", false);
            }
        }

        /// <summary>
        /// Reads Count consecutive elements from RegisterAddress in one call and boxes them into
        /// the list in order. Types outside the switch leave success false and the list empty. A
        /// successful read refreshes the last-communication time, delaying the timer's own check.
        /// </summary>
        private bool ProfibusRead(ProfibusChannel channel, out List<object> data) {
            string err = null;
            var success = false;
            byte[] dataB = null;
            ushort[] dataW = null;
            uint[] dataDW = null;
            short[] dataI = null;
            int[] dataDI = null;
            float[] dataR = null;
            data = new List<object>();

            switch (channel.DataType) {
                case ValueTypes.Byte:
                    success = _IBHLink.ReadByte(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataB, ref err, channel.DatenBaustein);
                    break;
                case ValueTypes.Word:
                    success = _IBHLink.ReadWord(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataW, ref err, channel.DatenBaustein);
                    break;
                case ValueTypes.SWord:
                    success = _IBHLink.ReadInt16(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataI, ref err, channel.DatenBaustein);
                    break;
                case ValueTypes.DWord:
                    success = _IBHLink.ReadDWord(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataDW, ref err, channel.DatenBaustein);
                    break;
                case ValueTypes.SDWord:
                    success = _IBHLink.ReadInt32(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataDI, ref err, channel.DatenBaustein);
                    break;
                case ValueTypes.Float:
                    success = _IBHLink.ReadFloat32(channel.Type, channel.RegisterAddress, (ushort)channel.Count, ref dataR, ref err, channel.DatenBaustein);
                    break;
            }
            if (success) {
                _LastSucessfullCommunication = DateTime.Now;
                switch (channel.DataType) {
                    case ValueTypes.Byte:
                        foreach (var d in dataB) {
                            data.Add(d);
                        }
                        break;
                    case ValueTypes.Word:
                        foreach (var d in dataW) {
                            data.Add(d);
                        }
                        break;
                    case ValueTypes.SWord:
                        foreach (var d in dataI) {
                            data.Add(d);
                        }
                        break;
                    case ValueTypes.DWord:
                        foreach (var d in dataDW) {
                            // Each read DWord is published with its full 32 bits.
                            data.Add(d);
                        }
                        break;
                    case ValueTypes.SDWord:
                        foreach (var d in dataDI) {
                            data.Add(d);
                        }
                        break;
                    case ValueTypes.Float:
                        foreach (var d in dataR) {
                            data.Add(d);
                        }
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Sends only what changed: the list must hold exactly Count elements, and IsUpdateRequired
        /// decides per index whether the whole value is sent. Bit properties are only considered
        /// when their whole value was sent.
        /// </summary>
        private void UpdateSps(ProfibusChannel channel, List<object> data) {
            if (data == null) {
                PrintMessageToDebugSp("Error UpdateSps() Error for channel " + channel.Name + " - data array is null.", false);
                return;
            }
            if (data.Count == 0) {
                PrintMessageToDebugSp("Error UpdateSps() Error for channel " + channel.Name + " - data array is empty.", false);
                return;
            }
            if (data.Count != channel.Count) {
                PrintMessageToDebugSp("Error UpdateSps() Error for channel " + channel.Name + " - data array length (" + data.Count + ") don't match the defined count (" + channel.Count + ")", false);
                return;
            }
            try {
                if (!channel.BitAccess) {
                    // value as whole

                    if (channel.Count == 1) {
                        if (channel.IsUpdateRequired(0, data[0])) {
                            var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetSpNameFromChannelName("SpSuffixValue"));
                            sp?.SendValue(GetDataPointCastedValue(data[0], channel.DataType));
                        }
                    } else {
                        for (var i = 1; i <= channel.Count; i++) {
                            if (channel.IsUpdateRequired(i - 1, data[i - 1])) {
                                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetMultiByteChannelName(i, "SpSuffixValue"));
                                sp?.SendValue(GetDataPointCastedValue(data[i - 1], channel.DataType));
                            }
                        }
                    }
                } else {
                    // every bit in value, too!
                    var bitCount = GetBitCount(channel);
                    // Without a stored previous value all bits are sent; otherwise only bits that
                    // differ. Old 0x05 and new 0x07 differ only in bit 1, so only that bit
                    // property is sent, with true.
                    if (channel.Count == 1) {
                        var valChanged = false;
                        if (channel.LastValues == null) {
                            valChanged = true;
                        } else if (channel.LastValues.Length == 0) {
                            valChanged = true;
                        } else if (channel.LastValues[0] == null) {
                            valChanged = true;
                        }

                        uint valCurrent = 0;
                        uint valOld = 0;
                        valCurrent = Convert.ToUInt32(data[0]);
                        if (!valChanged) {
                            // LastValues is read before IsUpdateRequired is called for the same
                            // index.
                            valOld = Convert.ToUInt32(channel.LastValues[0]);
                        }

                        if (channel.IsUpdateRequired(0, data[0])) {
                            var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetSpNameFromChannelName("SpSuffixValue"));
                            sp?.SendValue(GetDataPointCastedValue(data[0], channel.DataType));

                            try {
                                for (var i = 0; i < bitCount; i++) {
                                    var oldV = false;
                                    var newV = false;
                                    // Shift binds tighter than &, so this is valOld & (1 << i),
                                    // the same test as in the multi-object branch.
                                    if ((valOld & 1 << i) > 0) {
                                        oldV = true;
                                    }
                                    if ((valCurrent & 1 << i) > 0) {
                                        newV = true;
                                    }

                                    if (valChanged || oldV != newV) {
                                        var val = new DataPointBooleanValue(newV);
                                        sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetBitAccessChannelName(i));
                                        sp?.SendValue(val);
                                    }
                                }
                            } catch (Exception) {
                                PrintMessageToDebugSp("Error UpdateSps() Error for channel " + channel.Name + " - bit decomposition failure.", false);
                            }
                        }
                    } else {
                        // Same change detection per object; a LastValues array shorter than the
                        // object number counts as having no previous value.
                        for (var byteCnt = 1; byteCnt <= channel.Count; byteCnt++) {
                            var valChanged = false;
                            if (channel.LastValues == null) {
                                valChanged = true;
                            } else if (channel.LastValues.Length < byteCnt) {
                                valChanged = true;
                            } else if (channel.LastValues[byteCnt - 1] == null) {
                                valChanged = true;
                            }

                            uint valCurrent = 0;
                            uint valOld = 0;
                            valCurrent = Convert.ToUInt32(data[byteCnt - 1]);
                            if (!valChanged) {
                                valOld = Convert.ToUInt32(channel.LastValues[byteCnt - 1]);
                            }

                            if (channel.IsUpdateRequired(byteCnt - 1, data[byteCnt - 1])) {
                                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetMultiByteChannelName(byteCnt, "SpSuffixValue"));
                                sp?.SendValue(GetDataPointCastedValue(data[byteCnt - 1], channel.DataType));

                                try {
                                    for (var i = 0; i < bitCount; i++) {
                                        var oldV = false;
                                        var newV = false;
                                        if ((valOld & (1 << i)) > 0) {
                                            oldV = true;
                                        }
                                        if ((valCurrent & (1 << i)) > 0) {
                                            newV = true;
                                        }

                                        if (valChanged || oldV != newV) {
                                            var val = new DataPointBooleanValue(newV);
                                            sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName().GetMultiByteBitAccessChannelName(byteCnt, i));
                                            sp?.SendValue(val);
                                        }
                                    }
                                } catch (Exception) {
                                    PrintMessageToDebugSp("Error UpdateSps() Error for channel " + channel.Name + " - bit decomposition failure.", false);
                                }
                            }
                        }
                    }
                }
            } catch (Exception e) {
                PrintMessageToDebugSp("UpdateSps() Exception: " + e.Message, true);
            }
        }

        /// <summary>
        /// Returns the element size in bytes, not bits: 1 for Byte, 2 for Word and SWord, 4 for
        /// DWord, SDWord and Float, and 1 for any other type. Used for the register offsets of
        /// multi-object writes.
        /// </summary>
        public ushort ObjectSize(ProfibusChannel channel) {
            ushort bitCount = 1;
            switch (channel.DataType) {
                case ValueTypes.Byte:
                    bitCount = 1;
                    break;
                case ValueTypes.Word:
                case ValueTypes.SWord:
                    bitCount = 2;
                    break;
                case ValueTypes.DWord:
                case ValueTypes.SDWord:
                case ValueTypes.Float:
                    bitCount = 4;
                    break;
            }
            return bitCount;
        }

        #endregion


        /// <summary>
        /// allows a component to indicate that it should be visible in datapoint analyzer window
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow() {
            // Always lists this component in the data point window.
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst) {
            // Connection data point info is built by ProfibusConnectionComponentInfoCreator from
            // this component and the given list.
            return ProfibusConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection() {
            return true;
        }

        public override int GetComponentLicenseValue() {
            return 200;
        }
        #endregion

        #region custom methods

        void RuntimeValuesStore() {
        }

        void RuntimeValuesLoad() {
        }

        /// <summary>
        /// puts a string on the sp "Debug" and optionally writes it to the trace log
        /// </summary>
        /// <param name="message">message to show as the recent "debug" message</param>
        /// <param name="traceLog">true to also write the message to the trace log as an error</param>
        private void PrintMessageToDebugSp(string message, bool traceLog) {
            // The message always goes to the Debug property once it exists and, with traceLog,
            // also to the trace as an error prefixed with "Profibus: ". Before
            // InitStaticProperties has created the property, only the trace output can happen.
            string debugOutput = message;

            if (_spOutDebug != null) {
                _spOutDebug.SendValue(debugOutput);
            }

            if (traceLog) {
                SimpleTrace.Error("Profibus: " + message);
            }
        }
        #endregion

        #region member variables

        #region Sydefen properties

        //save sydefen properties into component -> to be used from methods
        public ProfibusChannelList _Property_Channels {
            // Each access reads from or writes to the component's value store with a cast, so
            // loops over _Property_Channels.Values always see the currently stored list.
            get { return (ProfibusChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public bool _Property_DriverOnOff {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        //save sydefen properties into component -> to be used from methods
        private volatile bool _CyclicUpdate;
        /// <summary>
        /// Stored configuration value; the update thread reads the _CyclicUpdate copy instead,
        /// which the SpCyclicUpdate handler can change at runtime.
        /// </summary>
        public bool _Property_CyclicUpdate {
            get { return (bool)GetValue("CyclicUpdate"); }
            set { SetValue("CyclicUpdate", value); }
        }

        //save sydefen properties into component -> to be used from methods
        private volatile int _CyclicUpdateDelay;
        /// <summary>
        /// Seconds between full reads, copied into _CyclicUpdateDelay only in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public int _Property_UpdateDelay {
            get { return (int)GetValue("UpdateDelay"); }
            set { SetValue("UpdateDelay", value); }
        }

        //save sydefen properties into component -> to be used from methods
        private volatile bool _ManualUpdateRequested;

        /// <summary>
        /// Supplies the IbhMpi, IbhLinkIp and IbhLinkPort values that InitProfibus reads when it
        /// creates and connects the link.
        /// </summary>
        public DriverAndDeviceConfig _Property_Interface {
            get { return (DriverAndDeviceConfig)GetValue("Interface"); }
            set { SetValue("Interface", value); }
        }

        #endregion

        #region SendProperties
        /// <summary>
        /// Target of PrintMessageToDebugSp.
        /// </summary>
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebug;
        /// <summary>
        /// Carries the connection state, sent by InitProfibus after a successful Connect and by the
        /// timer when the state changes.
        /// </summary>
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutDriverState;
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebugMessages;

        #endregion

        #region Receive properties
        Sydefen.Component.Definitions.Communication.SharedProperty _spInOutDriverOnOff;
        Sydefen.Component.Definitions.Communication.SharedProperty _spInOutCyclicUpdate;
        /// <summary>
        /// The initial true is replaced from the DriverOnOff property in AfterLoad and TurnOn.
        /// </summary>
        bool _DriverActivated = true;
        #endregion

        /// <summary>
        /// Created in InitProfibus and cleared by CleanUp after the thread has stopped or been
        /// aborted.
        /// </summary>
        private System.Threading.Thread _UpdateThread;
        private volatile bool _UpdateThreadWorking;
        /// <summary>
        /// Replaced on every InitProfibus and cleared by CleanUp; the write handlers and the timer
        /// check it for null before use.
        /// </summary>
        Sydefen.Utils.Profibus.IBH.IBHLinkComm _IBHLink;
        /// <summary>
        /// Set by CleanUp and cleared by InitProfibus; it ends the update loop, cuts RequestAllData
        /// short and keeps the timer from restarting.
        /// </summary>
        bool _StopRequested;

        System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Written by InitProfibus and the timer, read by the update thread and the write handlers.
        /// </summary>
        volatile bool _Connected;
        /// <summary>
        /// Starts as an already completed task, so the first queued switch runs immediately.
        /// </summary>
        private Task _DriverSwitchTask = Task.FromResult(0);

        /// <summary>
        /// Keys are channel names, values are channel IDs as strings used to index
        /// _Property_Channels.
        /// </summary>
        Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        #endregion


    }
}
