/*
 * Runs a Modbus slave inside the component framework and mirrors its coils and registers onto
 * shared properties in both directions. Configured channels are expanded into shared properties
 * (one per value, per array index or per bit), and FillChannelMap indexes them by register address
 * and by property name. When a master writes coils or holding registers, the wrapper's message
 * event feeds UpdateDatapoints, which walks the written block channel by channel, decodes each
 * value with ConvertValue and sends changed ones through GetCastedValue. When a shared property
 * receives a value, SPHandler_ChannelReceived casts it, merges bits into the cached last value,
 * encodes it with EncodeValue and writes it into the slave's tables. Lifecycle overrides start the
 * slave on a pool task and tear it down through CleanUp, and for serial links a ten-second timer
 * watches the port and reconnects.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.OalData.Components;
using Sydefen.OalData.Components.Base;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ModbusSlave
{
    /// <summary>
    /// The wrapper, the flags and the lookup maps below are shared between framework calls, pool
    /// tasks started by the lifecycle and driver-switch methods, the wrapper's events and the check
    /// timer's thread. The wrapper field is created by InitModbusSlave and set back to null by
    /// CleanUp, and every register write checks it for null, so a value received while no slave
    /// exists only updates the channel's cached value.
    /// </summary>
    public class ModbusSlaveComponent : SydefenComponent
    {
        // Backend variables
        private ModbusSlaveWrapper _modbusSlave;
        /// <summary>
        /// Gates incoming channel values and decides whether the slave is started; this initial
        /// value is overwritten from the DriverOnOff property in AfterLoad and TurnOn, and that
        /// property defaults to false.
        /// </summary>
        private bool _driverActivated = true;
        /// <summary>
        /// Set from the DebugVerbose shared property; PrintMessageToDebugSp drops messages flagged
        /// verbose-only while it is false, such as the per-request line written by the message
        /// handler.
        /// </summary>
        private bool Verbose;

        // Shared properties
        private SharedProperty _spOutDebug = null;
        private SharedProperty _spInVerbose = null;
        /// <summary>
        /// Works both ways: its handler starts or stops the slave, and
        /// SendValuesAfterAllComponentsAreTurnedOn sends the current activation state back out on
        /// it.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff = null;
        /// <summary>
        /// Sent as true or false by InitModbusSlave, by the listen-thread event and by the
        /// connection check, and as null by CleanUp.
        /// </summary>
        private SharedProperty _spOutState = null;

        // Connection check
        private System.Timers.Timer _ConnectionCheckTimer;
        /// <summary>
        /// True only while the serial slave counts as up; the connection check reconnects when it
        /// is false and the port name is listed again, and marks the link lost when it is true and
        /// the port has vanished.
        /// </summary>
        private bool _serialConnected = false;
        /// <summary>
        /// Set by CleanUp and cleared by InitModbusSlave; a timer tick that finds it set does not
        /// restart the timer, which is how the check loop ends after teardown.
        /// </summary>
        private bool _stopRequested = false;

        // channel lookup
        private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();
        /// <summary>
        /// Channels of each register type keyed by start address, filled in ascending address order
        /// by FillChannelMap; UpdateDatapoints searches the coil and holding-register maps for the
        /// channel covering a written address. The name map declared above goes from every
        /// shared-property name a channel produces to that channel's ID string and is what
        /// SPHandler_ChannelReceived uses to find the channel.
        /// </summary>
        private Dictionary<ushort /* Address */, ModbusSlaveChannel> _sortedChannelsCoils;
        private Dictionary<ushort /* Address */, ModbusSlaveChannel> _sortedChannelsDiscreteInputs;
        private Dictionary<ushort /* Address */, ModbusSlaveChannel> _sortedChannelsHoldingRegisters;
        private Dictionary<ushort /* Address */, ModbusSlaveChannel> _sortedChannelsInputRegisters;

        /// <summary>
        /// Read from the wrapper right after it is created; the connection check looks for this
        /// exact string among the serial port names present on the machine.
        /// </summary>
        private string _networkId = "";

        #region Properties
        /// <summary>
        /// Each wrapper reads or writes the component property of the same name registered in
        /// InitStaticProperties, so the string keys in both places must match; the getters cast, so
        /// a stored value of a different type throws InvalidCastException.
        /// </summary>
        public ModbusSlaveChannelList _Property_Channels
        {
            get { return (ModbusSlaveChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public Connection _Property_Connection
        {
            get { return (Connection)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// The unboxing cast needs the stored value to be a boxed byte; both the default registered
        /// in InitStaticProperties and TriggerDeviceId store a byte.
        /// </summary>
        public byte _Property_DeviceId
        {
            get { return ((byte)GetValue("DeviceId")); }
            set { SetValue("DeviceId", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return ((bool)GetValue("DriverOnOff")); }
            set { SetValue("DriverOnOff", value); }
        }
        #endregion

        #region Base component methods

        /// <summary>
        /// Registers the four persistent properties with their defaults (empty channel list,
        /// default connection, device ID 1, driver off) and the fixed shared properties; the driver
        /// switch and verbose flag get receive handlers, while Debug and Connected are registered
        /// without one and are only sent from here.
        /// </summary>
        public override void InitStaticProperties()
        {
            // Init static properties
            base.InitStaticProperties();

            AddProperty("Channels", typeof(ModbusSlaveChannelList), 0, new ModbusSlaveChannelList());
            AddProperty("Connection", typeof(Connection), 0, new Connection());
            AddProperty("DeviceId", typeof(byte), 0, (byte)1);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts either a plain bool or a boolean datapoint value; SPHandler_DriverOnOff
            // reacts only to values the boolean checker accepts.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(base.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
               new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            _spOutDebug = base.SharedProperties.AddSharedProperty(base.GetID, "Debug", typeof(string), null);
            this._spInVerbose = base.SharedProperties.AddSharedProperty(base.GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_DebugVerbose));
            _spOutState = base.SharedProperties.AddSharedProperty(base.GetID, "Connected", typeof(bool), null);

            // The channel list keeps its own DeviceId; it is set again in AfterLoad,
            // TriggerDeviceId and TriggerChannelsChanged so the list follows the property.
            _Property_Channels.DeviceId = _Property_DeviceId;
        }

        /// <summary>
        /// Called once all components are on: when the driver is active the slave is opened on a
        /// pool task, so this call returns without waiting for the connection, and the activation
        /// state is sent on SpDriverOnOff in either case.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_driverActivated)
            {
                Task.Factory.StartNew(() => { InitModbusSlave(); });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_driverActivated));
        }
        /// <summary>
        /// Copies a non-empty display name from the supplied info onto the shared property with
        /// that internal name; a null or empty name, null info, an unknown property or an empty
        /// display name leave everything unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                {
                    sp.DisplayName = spinf.DisplayName;
                }
            }
        }

        /// <summary>
        /// Builds a display name from everything before the last underscore, a '#' and the resource
        /// text for resKeySuffix, so "Temp_3" becomes "Temp#" followed by that text. A name without
        /// an underscore makes Substring throw on length -1 and a null name throws as well; both
        /// are traced and the input is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string transName;
            try
            {
                int lastIndexOf = spName.LastIndexOf("_", StringComparison.Ordinal);
                transName = spName.Substring(0, lastIndexOf) + "#";
                transName = transName + PDRes.GetString(resKeySuffix);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                transName = spName;
            }
            return transName;
        }

        /// <summary>
        /// CleanUp runs on a pool task, so the base call goes ahead at once and may finish before
        /// the slave is closed.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Tears the slave down in a fixed order: the check timer goes first and _stopRequested is
        /// set so a tick already running will not restart it, Connected is cleared to null, and the
        /// wrapper's three events are unhooked before Close so its handlers no longer run on this
        /// component. Exceptions are traced as info and swallowed, and the elapsed time is measured
        /// with Environment.TickCount.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTick = Environment.TickCount;
            try
            {
                StopConnectionCheckTimer();
                _stopRequested = true;
                _spOutState?.SendValue(null);
                if (_modbusSlave != null)
                {
                    _modbusSlave.OnDebugMessage -= _modbusSlave_OnDebugMessage;
                    _modbusSlave.OnMessageReceived -= _modbusSlave_OnMessageReceived;
                    _modbusSlave.OnListenThread -= _modbusSlave_OnListenThread;
                    _modbusSlave.Close();
                    // Clearing the field makes the next InitModbusSlave build and hook a fresh
                    // wrapper instead of reusing the closed one.
                    _modbusSlave = null;
                }
            }
            catch (Exception exc)
            {
                // A failure is logged at info level and does not prevent the timing trace or the
                // debug message below.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exc.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - startTick)));
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Creates one shared property for each value a channel exposes, all sharing
        /// SPHandler_ChannelReceived, typed from the channel's sending and receiving types.
        /// FillChannelMap builds names by the same four rules, and the two must stay in step,
        /// otherwise values arriving on these properties cannot be traced back to their channel.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (var i in _Property_Channels.Values)
            {
                // Byte-array and ASCII channels get one property for the whole string, whatever
                // their Count.
                if (i.ValueType == ModbusValueTypes.UInt8Array || i.ValueType == ModbusValueTypes.AsciiChars)
                {
                    base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.Slave_GetChannelSpName(i), SPFactory.ConvertToOalSimple(i.GetTypeSending(), true), SPFactory.ConvertToOalSimple(i.GetTypeReceiving(), true), this.SPHandler_ChannelReceived, null);
                }
                else if (!i.IsBitAccess())
                {
                    // Multi count => Index after name
                    if (i.Count == 1)
                    {
                        base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.Slave_GetChannelSpName(i), SPFactory.ConvertToOalSimple(i.GetTypeSending(), true), SPFactory.ConvertToOalSimple(i.GetTypeReceiving(), true), this.SPHandler_ChannelReceived, null);
                    }
                    else
                    {
                        // Indexes start at 1: a channel with Count 3 yields three properties with
                        // indexes 1, 2 and 3, matching valueInstance + 1 in
                        // UpdateChannelDatapoint.
                        for (int ci = 1; ci <= i.Count; ci++)
                        {
                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.Slave_GetMultiCountChannelName(i, ci), SPFactory.ConvertToOalSimple(i.GetTypeSending(), true), SPFactory.ConvertToOalSimple(i.GetTypeReceiving(), true), this.SPHandler_ChannelReceived, null);
                        }
                    }
                }
                else
                {
                    // Multi count already has index before name => Insert index before name
                    if (i.Count == 1)
                    {
                        // A bit-access channel gets one property per bit of its 16-bit register,
                        // bits 0 through 15.
                        for (int ci = 0; ci < 16; ci++)
                        {
                            base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.Slave_GetBitAccessChannelName(i, ci), SPFactory.ConvertToOalSimple(i.GetTypeSending(), true), SPFactory.ConvertToOalSimple(i.GetTypeReceiving(), true), this.SPHandler_ChannelReceived, null);
                        }
                    }
                    else
                    {
                        // Count N with bit access gives N times 16 properties; Count 2 yields 32,
                        // indexed 1 to 2 by register and 0 to 15 by bit.
                        for (int bi = 1; bi <= i.Count; bi++)
                        {
                            for (int ci = 0; ci < 16; ci++)
                            {
                                base.SharedProperties.AddSharedProperty(base.GetID, HelperFunctions.Slave_GetMultiCountBitAccessChannelName(i, bi, ci), SPFactory.ConvertToOalSimple(i.GetTypeSending(), true), SPFactory.ConvertToOalSimple(i.GetTypeReceiving(), true), this.SPHandler_ChannelReceived, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the stored properties are loaded: takes the driver flag from the property,
        /// copies each channel's SPID from the shared property whose internal name equals the
        /// channel name, then rebuilds the address and name maps that both receive paths depend on,
        /// and finally pushes the device ID into the list.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            _driverActivated = _Property_DriverOnOff;

            // Channels
            foreach (var i in _Property_Channels.Values)
            {
                // A channel without a shared property of exactly its name keeps the SPID it was
                // loaded with.
                SharedProperty sharedPropertyByInternalName = SharedProperties.GetSharedPropertyByInternalName(i.Name);
                if (sharedPropertyByInternalName != null)
                {
                    i.SPID = sharedPropertyByInternalName.SPID;
                }
            }

            FillChannelMap();

            RuntimeValuesLoad();

            _Property_Channels.DeviceId = _Property_DeviceId;
        }

        public override void Dispose()
        {
            // As with SimulationOff, CleanUp is only started here and runs while the base disposal
            // proceeds.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Refreshes the activation flag from the property; the slave itself is opened later by
        /// SendValuesAfterAllComponentsAreTurnedOn, which reads this flag.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _driverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // CleanUp is started on a pool task and the base TurnOff does not wait for it.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the property first, and these four are dispatched only when it
        /// reported false; a name matching none of them keeps that false result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!result)
            {
                if (sInternalPropertyName == "Channels")
                {
                    result = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceId")
                {
                    result = TriggerDeviceId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    result = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    result = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return result;
        }
        #endregion

        #region Triggers
        /// <summary>
        /// Stores the new device ID and pushes it into the channel list. The unboxing cast requires
        /// a boxed byte, so a boxed int of the same number throws InvalidCastException, which is
        /// traced and returned as false with the exception text. The slave-ID filter in the message
        /// handler reads the property on every request, so it follows the new value immediately.
        /// </summary>
        public bool TriggerDeviceId(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_DeviceId = (byte)Value;
                _Property_Channels.DeviceId = _Property_DeviceId;
                ret = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return ret;
        }
        /// <summary>
        /// Stores the new connection settings; they are read when the slave is opened, when
        /// deciding whether to start the serial check timer and in the listen-thread handler. A
        /// failed cast is traced and its message copied to ErrorMessage.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool ret = true;

            try
            {
                _Property_Connection = (Connection)Value;
                ret = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return ret;
        }

        /// <summary>
        /// Accepts anything Convert.ToBoolean understands, such as a bool, a number or the strings
        /// "True" and "False"; it only updates the property and the flag and does not open or close
        /// the slave, unlike the SpDriverOnOff handler.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _driverActivated = _Property_DriverOnOff;

                ret = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return ret;
        }
        /// <summary>
        /// Rebuilds the dynamic shared properties for the new list, then refreshes the device ID
        /// and the lookup maps. A value that is not a channel list, or Dictionary.Add meeting a
        /// duplicate address inside FillChannelMap, throws; the exception is traced and its message
        /// copied to ErrorMessage.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                ModbusSlaveChannelList newList = (ModbusSlaveChannelList)Value;
                ret = SetDynamicSharedProperties(newList);
                _Property_Channels.DeviceId = _Property_DeviceId;
                FillChannelMap();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return ret;
        }

        /// <summary>
        /// Leaves adding and removing channel properties to the trimmer, which receives both the
        /// new and the current list; false means only that the trimmer threw, and that exception is
        /// traced.
        /// </summary>
        private bool SetDynamicSharedProperties(ModbusSlaveChannelList newList)
        {
            bool ret = true;

            try
            {
                ModbusSlaveChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ret = false;
            }

            return ret;
        }
        #endregion

        #region SP Handler

        /// <summary>
        /// Handles a value arriving on any channel property. It is ignored while the driver is off
        /// or when the property name is not in the map built by FillChannelMap. Numeric, boolean
        /// and string values are cast to the channel's .NET type, merged into the cached last value
        /// (bit by bit for bit-access channels), encoded and written into the slave table of the
        /// channel's register type; any exception on the way is traced.
        /// </summary>
        void SPHandler_ChannelReceived(object Value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_driverActivated)
            {
                return;
            }

            // The name must map to a channel ID and that ID must still be in the channel list;
            // otherwise the value is dropped without a message.
            if (_spNameMapToChannelId.ContainsKey(sharedProperty.Name) && _Property_Channels.Contains(_spNameMapToChannelId[sharedProperty.Name]))
            {
                ModbusSlaveChannel mc = _Property_Channels[_spNameMapToChannelId[sharedProperty.Name]];
                try
                {
                    // Arrays and other object kinds never reach the cast and are dropped without a
                    // message.
                    if (SydefenValueChecker.IsNumeric(Value) || SydefenValueChecker.IsBoolean(Value) || SydefenValueChecker.IsString(Value))
                    {
                        // Cast value
                        object Casted;
                        string Info;
                        // CastValue refuses types it has no cast for and values that do not fit,
                        // such as 70000 for a UInt16 channel; the reason goes to the debug
                        // property and the trace and nothing is written.
                        if (!CastValue(Value, mc.ValueType, out Casted, out Info))
                        {
                            PrintMessageToDebugSp("Error processing new received value for channel " + mc.Name + ": " + Info, true, false);
                            return;
                        }

                        // Determine register number to store the channel - address offset when more than 1 count
                        ushort RegisterNumber;
                        ushort BitNumber = 0;
                        // String channels and single-value channels keep one cached value and use
                        // register offset 0; multi-count channels get the offset the helper parses
                        // from the property name, which also picks the slot in the per-index
                        // cache.
                        if (mc.Count == 1 || mc.ValueType == ModbusValueTypes.UInt8Array || mc.ValueType == ModbusValueTypes.AsciiChars)
                        {
                            RegisterNumber = 0;
                        }
                        else
                        {
                            RegisterNumber = HelperFunctions.Slave_GetRegisterNumberFromSpName(sharedProperty.Name);
                        }

                        // The bit number is parsed only for bit-access channels; for the others it
                        // stays 0 and is not used.
                        if (mc.BitAccess)
                        {
                            BitNumber = HelperFunctions.Slave_GetBitnumberFromSpName(sharedProperty.Name);
                        }

                        // single bit
                        if (mc.Count == 1 || mc.ValueType == ModbusValueTypes.UInt8Array || mc.ValueType == ModbusValueTypes.AsciiChars)
                        {
                            // A boolean on a bit-access channel changes a single bit of the cached
                            // 16-bit word. Example: cached 0x00F0 and true for bit 2 give mask
                            // 0xFFFB and validBit 0x0004, so the result is 0x00F4; false for bit 4
                            // instead gives 0x00E0. Without a cached ushort or Int16 every other
                            // bit starts at zero.
                            if (mc.BitAccess && SydefenValueChecker.IsBoolean(Value))
                            {
                                // set certain bit according to received single bool
                                try
                                {
                                    ushort validBit = 0;
                                    if ((bool)Value)
                                    {
                                        // The shift fits into 16 bits for bits 0 to 15, the range
                                        // InitDynamicProperties creates bit properties for.
                                        validBit = (ushort)(1 << BitNumber);
                                    }

                                    ushort bitToRemove = (ushort)(~(ushort)(1 << BitNumber));

                                    // Use mask for the bit to write and store new value
                                    if (mc.LastValue is ushort || mc.LastValue is Int16)
                                    {
                                        // An Int16 cache is reinterpreted bit for bit, so -1 is
                                        // treated as 0xFFFF.
                                        ushort lastV = mc.LastValue is Int16 ? (ushort)(Int16)mc.LastValue : (ushort)mc.LastValue;
                                        Casted = (ushort)((lastV & bitToRemove) | validBit);
                                    }
                                    else
                                    {
                                        /* Last value not available */
                                        Casted = validBit;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            mc.LastValue = Casted;
                        }
                        else
                        {
                            // Multi modbus register types e.g.: long
                            if (mc.LastValue == null || mc.LastValue.GetType() != typeof(object[]))
                            {
                                // Any cached value that is not an object array, including null, is
                                // replaced by an empty array of Count slots, one per index.
                                mc.LastValue = new object[mc.Count];
                            }

                            if (mc.BitAccess && SydefenValueChecker.IsBoolean(Value))
                            {
                                // set certain bit according to received single bool
                                try
                                {
                                    ushort validBit = 0;
                                    if ((bool)Value)
                                    {
                                        validBit = (ushort)(1 << BitNumber);
                                    }

                                    ushort bitToRemove = (ushort)(~(ushort)(1 << BitNumber));

                                    // Use mask for the bit to write and store new value
                                    object lastObj = mc.GetLastValue(RegisterNumber);
                                    // Same bit merge as above, but the previous word comes from
                                    // the slot of this register offset, so each index of a
                                    // multi-count bit channel keeps its own 16 bits.
                                    if (lastObj is ushort || lastObj is Int16)
                                    {
                                        ushort lastV = lastObj is Int16 ? (ushort)(Int16)lastObj : (ushort)lastObj;
                                        Casted = (ushort)((lastV & bitToRemove) | validBit);
                                    }
                                    else
                                    {
                                        /* Last value not available */
                                        Casted = validBit;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            mc.SetLastValue(Casted, RegisterNumber);
                        }

                        // write to appropriate register
                        if (mc.RegisterType == RegisterType.Coils)
                        {
                            // Coil and discrete-input tables hold booleans, so the value is
                            // reduced with Convert.ToBoolean, which turns any non-zero number into
                            // true.
                            bool[] arr = { Convert.ToBoolean(Casted) };
                            if (_modbusSlave != null)
                            {
                                _modbusSlave.WriteCoilRegister((ushort)(mc.Address + RegisterNumber), arr);
                            }
                        }
                        else if (mc.RegisterType == RegisterType.DiscreteInput)
                        {
                            bool[] arr = { Convert.ToBoolean(Casted) };
                            if (_modbusSlave != null)
                            {
                                _modbusSlave.WriteDiscreteInputRegister((ushort)(mc.Address + RegisterNumber), arr);
                            }
                        }
                        else if (mc.RegisterType == RegisterType.HoldingRegister)
                        {
                            // Register tables hold 16-bit words; EncodeValue splits the value into
                            // as many words as its type needs, written from the channel address
                            // plus the register offset. Example: a Float32 channel at address 10
                            // writes registers 10 and 11.
                            ushort[] arr = EncodeValue(Casted, mc.ValueType);
                            if (_modbusSlave != null)
                            {
                                _modbusSlave.WriteHoldingRegister((ushort)(mc.Address + RegisterNumber), arr);
                            }
                        }
                        else if (mc.RegisterType == RegisterType.InputRegister)
                        {
                            ushort[] arr = EncodeValue(Casted, mc.ValueType);
                            if (_modbusSlave != null)
                            {
                                _modbusSlave.WriteInputRegister((ushort)(mc.Address + RegisterNumber), arr);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                }
            }
        }
        /// <summary>
        /// Only boolean values are taken; anything else leaves the verbose flag as it was.
        /// </summary>
        void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Opens the slave when switched from off to on and runs CleanUp when switched from on to
        /// off, each on a pool task; a value equal to the current state only rewrites the flag. The
        /// flag changes at once, so channel values are accepted or dropped from now on, even before
        /// the slave has finished opening or closing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newDriverOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newDriverOnOff && !_driverActivated)
                {
                    Task.Factory.StartNew(() => { InitModbusSlave(); });
                }
                else if (!newDriverOnOff && _driverActivated)
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }
                _driverActivated = newDriverOnOff;
            }
        }
        #endregion

        /// <summary>
        /// Opens the slave and reports the outcome on Connected and the debug property. The wrapper
        /// is created and its events hooked only when none exists, so an attempt after a failed
        /// open reuses the same instance. For serial links the check timer is started whether or
        /// not the open succeeded, and its ticks are what retry a failed serial open. Exceptions go
        /// to the debug property and the trace.
        /// </summary>
        private void InitModbusSlave()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;

            // Both flags are reset first: a stop request left by an earlier CleanUp would
            // otherwise end the new check loop, and the link counts as down until
            // AddSlaveToNetwork succeeds.
            _stopRequested = false;
            _serialConnected = false;

            // Init
            try
            {
                if (_modbusSlave == null)
                {
                    _modbusSlave = new ModbusSlaveWrapper(_Property_DeviceId, _Property_Connection, 1000);
                    // Read once right after creation; the serial connection check compares it
                    // against the port names listed by SerialPort.GetPortNames.
                    _networkId = _modbusSlave.GetNetworkId();

                    _modbusSlave.OnDebugMessage += _modbusSlave_OnDebugMessage;
                    _modbusSlave.OnMessageReceived += _modbusSlave_OnMessageReceived;
                    _modbusSlave.OnListenThread += _modbusSlave_OnListenThread;
                }

                string connectionInfo;
                // AddSlaveToNetwork reports its failure reason through connectionInfo, which is
                // passed on to the debug property.
                if (_modbusSlave.AddSlaveToNetwork(out connectionInfo))
                {
                    PrintMessageToDebugSp("Init done - Component initialized", false, false);
                    _spOutState.SendValue(true);
                    _serialConnected = true;
                }
                else
                {
                    // The wrapper is closed but stays in the field, so the next attempt goes
                    // straight to AddSlaveToNetwork with the same hooked instance.
                    _modbusSlave.Close();
                    PrintMessageToDebugSp("Init failed: " + connectionInfo, false, false);
                    _spOutState.SendValue(false);
                }

                if (_Property_Connection.ConnectionType == ConnectionTypes.Serial)
                {
                    // Ten seconds between checks; StartConnectionCheckTimer multiplies by 1000 to
                    // get the timer's milliseconds.
                    StartConnectionCheckTimer(10);
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("Error initializing ModbusSlave: " + exc.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + exc.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - startTick)));
        }

        /// <summary>
        /// Replaces any existing timer with a new one; an interval of zero or less leaves no timer
        /// at all. The interval is in seconds, so 10 becomes 10000 ms.
        /// </summary>
        private void StartConnectionCheckTimer(int intervall)
        {
            if (_ConnectionCheckTimer != null)
            {
                StopConnectionCheckTimer();
            }
            if (intervall > 0)
            {
                _ConnectionCheckTimer = new System.Timers.Timer();
                _ConnectionCheckTimer.Interval = intervall * 1000;
                _ConnectionCheckTimer.Elapsed += _ConnectionCheckTimer_Elapsed;
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Unhooks the handler before stopping and disposing, and clears the field so a later start
        /// or stop finds no timer to act on.
        /// </summary>
        private void StopConnectionCheckTimer()
        {
            if (_ConnectionCheckTimer != null)
            {
                _ConnectionCheckTimer.Elapsed -= _ConnectionCheckTimer_Elapsed;
                _ConnectionCheckTimer.Stop();
                _ConnectionCheckTimer.Dispose();
                _ConnectionCheckTimer = null;
            }
        }

        /// <summary>
        /// Runs on a timer thread. The timer is stopped while the check runs so ticks cannot
        /// overlap, and started again at the end unless CleanUp has asked to stop. A slave that is
        /// down is re-opened once its port name is listed again; a slave that is up but whose port
        /// has vanished is reported as disconnected, and a later tick that finds the port again
        /// reconnects it.
        /// </summary>
        private void _ConnectionCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _ConnectionCheckTimer.Stop();

            List<string> ports = System.IO.Ports.SerialPort.GetPortNames().ToList();
            // List.Contains uses default string equality, so the port name must match exactly,
            // including letter case.
            bool contains = ports.Contains(_networkId);
            if (!_serialConnected & contains)
            {
                // Reconnect
                InitModbusSlave();
            }
            else if (_serialConnected && !contains)
            {
                // Connection lost
                if (_spOutState != null)
                    _spOutState.SendValue(false);
                _serialConnected = false;
            }

            if (!_stopRequested)
            {
                // When the reconnect branch ran, InitModbusSlave has already replaced and started
                // a new timer and disposed the old one, so this call acts on the new instance.
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Follows the wrapper's listen thread. On serial links a thread that stops while the slave
        /// counted as connected closes the wrapper, and the running flag becomes the connection
        /// state the check timer reacts to. For every link type the running state is sent on
        /// Connected.
        /// </summary>
        private void _modbusSlave_OnListenThread(ModbusSlaveNetworkListenThreadEventArgs Args)
        {
            if (_Property_Connection.ConnectionType == ConnectionTypes.Serial)
            {
                if (_serialConnected && !Args.running)
                {
                    _modbusSlave.Close();
                }
                // A listen thread that starts running again marks the serial link as connected
                // here, without waiting for the check timer.
                _serialConnected = Args.running;
            }
            if (_spOutState != null)
                _spOutState.SendValue(Args.running);
        }

        /// <summary>
        /// Handles each request the slave has served. Requests for other slave IDs are ignored,
        /// comparing with the property each time. Start address, length and operation come from the
        /// boolean event data for coils and discrete inputs and from the word data otherwise. Reads
        /// only produce a verbose debug line; writes to coils or holding registers go on to
        /// UpdateDatapoints.
        /// </summary>
        private void _modbusSlave_OnMessageReceived(ModbusSlaveMessageReceivedEventArgs Args)
        {
            if (Args.slaveId != _Property_DeviceId)
            {
                return;
            }
            UInt16 StartingAddress;
            int length = 0;
            PointOperation Operation;

            if (Args.target == FunctionTarget.Coils || Args.target == FunctionTarget.DiscreteInputs)
            {
                StartingAddress = Args.storageEventArgsBool.StartingAddress;
                length = Args.storageEventArgsBool.Points.Length;
                Operation = Args.storageEventArgsBool.Operation;
            }
            else
            {
                StartingAddress = Args.storageEventArgsUShort.StartingAddress;
                length = Args.storageEventArgsUShort.Points.Length;
                Operation = Args.storageEventArgsUShort.Operation;
            }

            // Verbose-only, because it fires for every request, reads included.
            PrintMessageToDebugSp(Args.slaveId.ToString() + ": " + Args.target.ToString() + " -> " + Operation.ToString() + " " + length + " values starting at " + StartingAddress, false, true);

            if (Operation == PointOperation.Read)
            {
                return;
            }

            object Data = null;

            // Only coils and holding registers are forwarded, the two tables a Modbus master can
            // write; for the others Data stays null and nothing is updated.
            switch (Args.target)
            {
                case FunctionTarget.Coils:
                    Data = Args.storageEventArgsBool.Points;
                    break;

                case FunctionTarget.HoldingRegisters:
                    Data = Args.storageEventArgsUShort.Points;

                    break;
            }

            if (Data != null)
            {
                UpdateDatapoints(Data, Args.target, StartingAddress);
            }
        }

        /// <summary>
        /// Walks a written block channel by channel: each call to UpdateChannelDatapoint handles
        /// the channel at startingAddress + Offset and returns the offset just past it. Data must
        /// be a bool array or a UInt16 array; anything else is reported and ignored. Example:
        /// channels Float32 at 10 and UInt16 at 12 with three registers written from 10: offset 0
        /// handles the float and moves to 2, offset 2 handles the UInt16 and moves to 3, and the
        /// loop ends.
        /// </summary>
        private void UpdateDatapoints(object data, FunctionTarget target, UInt16 startingAddress)
        {
            UInt16 Offset = 0;
            int Count = 0;

            // Get values
            if (data.GetType() == typeof(bool[]))
            {
                Count = ((bool[])data).Length;
            }
            else if (data.GetType() == typeof(UInt16[]))
            {
                Count = ((UInt16[])data).Length;
            }
            else
            {
                PrintMessageToDebugSp("UpdateDatapoints() - Error. Unexpected data type: " + data.GetType(), true, false);
                return;
            }

            // Read each value
            Dictionary<UInt16 /* Address */, ModbusSlaveChannel> listToUse = null;
            // Targets other than coils and holding registers would leave listToUse null; the
            // message handler only passes these two.
            switch (target)
            {
                case FunctionTarget.Coils:
                    listToUse = _sortedChannelsCoils;
                    break;
                case FunctionTarget.HoldingRegisters:
                    listToUse = _sortedChannelsHoldingRegisters;
                    break;
                default:
                    break;
            }

            while (Offset < Count)
            {
                UInt16 newOffset = Offset;
                UpdateChannelDatapoint(data, listToUse, startingAddress, Offset, out newOffset);

                // An unchanged offset means no channel covers the address, and the rest of the
                // block is skipped, since retrying the same offset would never end.
                if (newOffset == Offset) break;
                Offset = newOffset;
            }
        }

        /// <summary>
        /// Decodes and sends the channel that covers startingAddress + offset. newOffset is
        /// advanced by the registers the channel's values take before any other check, so only a
        /// missing channel leaves it unchanged. The written address must be the start of one of the
        /// channel's values, otherwise an alignment message is reported and the method returns
        /// false.
        /// </summary>
        private bool UpdateChannelDatapoint(object data, Dictionary<ushort /* Address */, ModbusSlaveChannel> listToUse, UInt16 startingAddress, ushort offset, out ushort newOffset)
        {
            // Calculate actual address
            UInt16 actualAddress = (UInt16)(startingAddress + offset);

            // Find Channel
            ModbusSlaveChannel channel = GetAddressedChannel(listToUse, actualAddress);
            newOffset = offset;
            if (channel == null)
            {
                PrintMessageToDebugSp("Channel at starting address " + startingAddress + " with offset " + offset + " not found.", true, false);
                return false;
            }

            // Get count of data required for this channel
            ushort COUNT = GetCountOfDataType(channel.ValueType);

            // COUNT is only covering the count of values to read in one call (a single value or an array in the channel)
            // Thus, the channel count must be multiplied to get the read count of all values in one read call
            if (channel.ValueType == ModbusValueTypes.UInt8Array || channel.ValueType == ModbusValueTypes.AsciiChars)
            {
                // COUNT holds the registers of one value: 1 for 16-bit types, 2 for 32-bit types
                // and Time_utc, 4 for 64-bit types and Datetime. A string channel is read in one
                // piece, so an ASCII channel with Count 8 takes 8 registers, which is 16
                // characters.
                COUNT *= channel.Count;
            }

            // Increment the offset 
            newOffset += COUNT;

            // read values
            object value = null;
            // Coil data gives one bool per address, taken as it is without conversion.
            if (data.GetType() == typeof(bool[]))
            {
                value = ((bool[])data)[offset];
            }
            else if (data.GetType() == typeof(UInt16[]))
            {
                try
                {
                    // When the written block ends inside a value, fewer registers are copied;
                    // ConvertValue then sees a byte count that does not match the type, traces it
                    // and returns a bare object.
                    ushort readCount = (ushort)(((UInt16[])data).Length - offset);
                    if (COUNT > readCount)
                        COUNT = readCount;

                    UInt16[] values = new UInt16[COUNT];

                    Array.Copy(((UInt16[])data), offset, values, 0, COUNT);

                    if (channel.ValueType == ModbusValueTypes.UInt8Array || channel.ValueType == ModbusValueTypes.AsciiChars)
                    {
                        // Every value holds 2 Chars @after @before
                        // After conversion of each array member,
                        // value must be combined as @after@before
                        value = new object[COUNT * 2];

                        // Each register is split into its high byte, stored first, and its low
                        // byte, stored second. values[0] is reused as a one-register input because
                        // ConvertValue returns the low byte of the first register; it has already
                        // been split by the time it is overwritten. Example: register 0x4241
                        // yields 'B' then 'A'.
                        for (int v = 0; v < COUNT; v++)
                        {
                            char after = (char)((values[v] & 0xFF00) >> 8);
                            char before = (char)((values[v] & 0x00FF));
                            values[0] = after;
                            ((object[])value)[v * 2] = ConvertValue(values, channel.ValueType);
                            values[0] = before;
                            ((object[])value)[v * 2 + 1] = ConvertValue(values, channel.ValueType);
                        }
                    }
                    else
                    {
                        value = ConvertValue(values, channel.ValueType);
                    }
                }
                catch (Exception)
                { }
            }

            // Check if actual address fits any address of a value
            for (ushort valueInstance = 0; valueInstance < channel.Count; valueInstance++)
            {
                // Values of a multi-count channel sit back to back: an Int32 channel at 20 with
                // Count 3 has values at 20, 22 and 24. A write starting at 22 matches
                // valueInstance 1 and is sent on the property with index 2; one starting at 21
                // passes instance 0, meets 22 at instance 1 and ends with the alignment message.
                int currentAddress = channel.Address + valueInstance * COUNT;

                // Value address found
                if (currentAddress == actualAddress)
                {
                    // Value has changed?
                    bool hasChanged = true;
                    object transmitValue = null;

                    // Bit access, single value
                    if (channel.IsBitAccess())
                    {
                        // Single-register bit channel: the new word is compared with the cached
                        // word, and only bits that changed are sent on their own bit properties;
                        // with no cached value all 16 bits are sent. Example: cached 0x0005 and
                        // new 0x0004 send only false for bit 0.
                        if (channel.Count == 1)
                        {
                            // Create for each bit a seperate Sp to send it
                            ushort newValue = 0;
                            ushort lastValue = 0;
                            try
                            {
                                // A value that cannot become a UInt16 leaves newValue at 0, so
                                // every bit reads as cleared.
                                newValue = Convert.ToUInt16(value);
                            }
                            catch { }

                            // Bit access changed?
                            if (channel.LastValue != null)
                            {
                                try
                                {
                                    // valueInstance is always 0 in this branch because Count is 1,
                                    // so this reads the channel's single cached value.
                                    lastValue = Convert.ToUInt16(channel.GetLastValue(valueInstance));
                                }
                                catch { }

                                hasChanged = !channel.GetLastValue(-1).Equals(value);
                                // The cache is written here, before the bit loop, so inside the
                                // loop a non-null LastValue means a previous word existed and only
                                // differing bits are sent.
                                channel.SetLastValue(value, -1);
                            }

                            // An unchanged word ends the search without sending anything.
                            if (!hasChanged)
                                break;

                            try
                            {
                                // Use 16 coils of UInt16 value
                                for (int coilIndex = 0; coilIndex < 16; coilIndex++)
                                {
                                    bool oldState = false;
                                    bool newState = false;
                                    if ((lastValue & 1 << coilIndex) > 0)
                                    {
                                        oldState = true;
                                    }
                                    if ((newValue & 1 << coilIndex) > 0)
                                    {
                                        newState = true;
                                    }

                                    // dont send the same state of the coil
                                    if (channel.LastValue == null || oldState != newState)
                                    {
                                        string newName = HelperFunctions.Slave_GetBitAccessChannelName(channel, coilIndex);
                                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(newName);
                                        if (sp != null)
                                        {
                                            sp.SendValue(newState);
                                        }
                                        else
                                        {
                                            SimpleTrace.Error("Modbus - UpdateChannelValue(): SP not found (" + newName + ").");
                                        }
                                    }
                                }

                                // Save new lastValue
                                channel.LastValue = value;
                            }
                            catch (Exception)
                            {
                                SimpleTrace.Error("Modbus: Error converting value for bit decomposer");
                            }
                            break;
                        }
                        else
                        {
                            // Multi-register bit channel: the same per-bit comparison, but the
                            // previous word comes from this instance's slot, the bit properties
                            // are named by valueInstance + 1 and bit number, and the cache is kept
                            // as an object array of Count slots.
                            try
                            {
                                // Create for each bit a seperate Sp to send it
                                ushort newValue = 0;
                                ushort lastValue = 0;

                                // Unlike the single-register branch, a value that cannot become a
                                // UInt16 skips all sending for this value and only traces an
                                // error.
                                newValue = Convert.ToUInt16(value);

                                // Bit access changed?
                                if (channel.LastValue != null)
                                {
                                    try
                                    {
                                        lastValue = Convert.ToUInt16(channel.GetLastValue(valueInstance));
                                    }
                                    catch { }
                                }

                                // With no cache at all every bit is sent; otherwise bits are sent
                                // only when the whole word differs.
                                if (channel.LastValue == null || newValue != lastValue)
                                {
                                    // Use 16 coils of UInt16 value
                                    for (int coilIndex = 0; coilIndex < 16; coilIndex++)
                                    {
                                        bool oldState = false;
                                        bool newState = false;
                                        if ((lastValue & 1 << coilIndex) > 0)
                                        {
                                            oldState = true;
                                        }
                                        if ((newValue & 1 << coilIndex) > 0)
                                        {
                                            newState = true;
                                        }

                                        // dont send the same state of the coil
                                        if (channel.LastValue == null || oldState != newState)
                                        {
                                            string newName = HelperFunctions.Slave_GetMultiCountBitAccessChannelName(channel, valueInstance + 1, coilIndex);
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(newName);
                                            if (sp != null)
                                            {
                                                sp.SendValue(newState);
                                            }
                                            else
                                            {
                                                SimpleTrace.Error("Modbus - UpdateChannelValue(): SP not found (" + newName + ").");
                                            }
                                        }
                                    }
                                }

                                // A cache that is not yet an object array is replaced, dropping
                                // its content, before this instance's slot is written.
                                if (channel.LastValue == null || channel.LastValue.GetType() != typeof(object[]))
                                {
                                    channel.LastValue = new object[channel.Count];
                                }

                                // Save new lastValue
                                channel.SetLastValue(value, valueInstance);
                            }
                            catch (Exception)
                            {
                                SimpleTrace.Error("Modbus: Error converting value for bit decomposer");
                            }
                            break;
                        }
                    }

                    // String channels are compared and cached as the whole char array, then joined
                    // into one string by GetCastedValue and sent on the single channel property.
                    if (channel.ValueType == ModbusValueTypes.UInt8Array || channel.ValueType == ModbusValueTypes.AsciiChars)
                    {
                        if (channel.LastValue != null)
                        {
                            hasChanged = !channel.GetLastValue(-1).Equals(value);
                            channel.SetLastValue(value, -1);
                        }

                        if (!hasChanged)
                            break;

                        // Store last value
                        channel.LastValue = value;

                        // GetCastedValue joins the chars and undoes the byte order of ASCII
                        // channels before sending.
                        transmitValue = GetCastedValue(value, channel.ValueType);

                        // Send value on sp
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.Slave_GetChannelSpName(channel));
                        if (sp != null)
                        {
                            sp.SendValue(transmitValue);
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + channel.Name + ").");
                        }
                    }
                    // Multi values => Decode single read to seperate channel values
                    else if (channel.Count == 1)
                    {
                        // Single-value channel: the decoded value is compared with the cache using
                        // Equals and sent only on a change; a first value, with no cache yet, is
                        // always sent.
                        if (channel.LastValue != null)
                        {
                            hasChanged = !channel.GetLastValue(-1).Equals(value);
                            channel.SetLastValue(value, -1);
                        }

                        if (!hasChanged)
                            break;

                        // Store last value
                        channel.LastValue = value;

                        transmitValue = GetCastedValue(value, channel.ValueType);

                        // Send value on sp
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.Slave_GetChannelSpName(channel));
                        if (sp != null)
                        {
                            sp.SendValue(transmitValue);
                        }
                        else
                        {
                            SimpleTrace.Error("Modbus - UpdateChannelValue(): SP not found (" + channel.Name + ").");
                        }
                    }
                    else
                    {
                        // Check for single value
                        object singleValue = new object();
                        // Multi-count channel: coil channels arrive as bool and are handled first,
                        // other values by their type. With a cache the instance's slot is compared
                        // and updated; with no cache the value is sent without comparison and the
                        // cache is not created here, so every write is sent until
                        // SPHandler_ChannelReceived creates it.
                        if (value.GetType() == typeof(Boolean))
                        {
                            if (channel.LastValue != null)
                            {
                                Boolean newV = (bool)value;
                                Boolean lastV = Convert.ToBoolean(channel.GetLastValue(valueInstance));
                                channel.SetLastValue(value, valueInstance);
                                hasChanged = newV != lastV;

                                singleValue = newV;
                            }
                            else
                            {
                                singleValue = ((bool)value);
                            }
                        }
                        else
                        {
                            switch (channel.ValueType)
                            {
                                // Each case unboxes with exactly the type ConvertValue returns for
                                // that value type, such as short for both Int16 forms and uint for
                                // Time_utc.
                                case ModbusValueTypes.Int16:
                                case ModbusValueTypes.Int16_MsbFirst:
                                    if (channel.LastValue != null)
                                    {
                                        short newV = (short)value;
                                        short lastV = Convert.ToInt16(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((short)value);
                                    }
                                    break;
                                case ModbusValueTypes.UInt16:
                                case ModbusValueTypes.UInt16_MsbFirst:
                                    if (channel.LastValue != null)
                                    {
                                        ushort newV = (ushort)value;
                                        ushort lastV = Convert.ToUInt16(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((UInt16)value);
                                    }
                                    break;

                                case ModbusValueTypes.Float32:
                                case ModbusValueTypes.Float32_LSB_MSB:
                                case ModbusValueTypes.Float32_MsbFirst:
                                case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        float newV = (float)value;
                                        float lastV = Convert.ToSingle(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((float)value);
                                    }
                                    break;

                                case ModbusValueTypes.Int32:
                                case ModbusValueTypes.Int32_LSB_MSB:
                                case ModbusValueTypes.Int32_MsbFirst:
                                case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        Int32 newV = (Int32)value;
                                        Int32 lastV = Convert.ToInt32(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((Int32)value);
                                    }
                                    break;

                                case ModbusValueTypes.UInt32:
                                case ModbusValueTypes.UInt32_LSB_MSB:
                                case ModbusValueTypes.UInt32_MsbFirst:
                                case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        UInt32 newV = (UInt32)value;
                                        UInt32 lastV = Convert.ToUInt32(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((UInt32)value);
                                    }
                                    break;

                                case ModbusValueTypes.Time_utc:
                                    if (channel.LastValue != null)
                                    {
                                        UInt32 newV = (UInt32)value;
                                        UInt32 lastV = Convert.ToUInt32(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        // The raw seconds are kept. GetCastedValue applies the
                                        // seconds-since-1970 rule.
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        UInt32 newV = (UInt32)value;
                                        singleValue = newV;
                                    }
                                    break;

                                case ModbusValueTypes.Float64:
                                case ModbusValueTypes.Float64_LSB_MSB:
                                case ModbusValueTypes.Float64_MsbFirst:
                                case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        double newV = (double)value;
                                        double lastV = Convert.ToDouble(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((double)value);
                                    }
                                    break;

                                case ModbusValueTypes.Int64:
                                case ModbusValueTypes.Int64_LSB_MSB:
                                case ModbusValueTypes.Int64_MsbFirst:
                                case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        Int64 newV = (Int64)value;
                                        Int64 lastV = Convert.ToInt64(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((Int64)value);
                                    }
                                    break;

                                case ModbusValueTypes.UInt64:
                                case ModbusValueTypes.UInt64_LSB_MSB:
                                case ModbusValueTypes.UInt64_MsbFirst:
                                case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                                    if (channel.LastValue != null)
                                    {
                                        UInt64 newV = (UInt64)value;
                                        UInt64 lastV = Convert.ToUInt64(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((UInt64)value);
                                    }
                                    break;

                                // The packed 64-bit word is cached and compared raw;
                                // GetCastedValue unpacks it into a DateTime only for sending.
                                case ModbusValueTypes.Datetime:
                                    if (channel.LastValue != null)
                                    {
                                        UInt64 newV = (UInt64)value;
                                        UInt64 lastV = Convert.ToUInt64(channel.GetLastValue(valueInstance));
                                        channel.SetLastValue(value, valueInstance);
                                        hasChanged = newV != lastV;
                                        singleValue = newV;
                                    }
                                    else
                                    {
                                        singleValue = ((UInt64)value);
                                    }
                                    break;

                                // Other value types leave singleValue as a bare object and
                                // hasChanged true.
                                default:
                                    break;
                            }
                        }

                        // Value has changed?
                        if (!hasChanged)
                            break;

                        transmitValue = GetCastedValue(singleValue, channel.ValueType);

                        // Send value on corresponding sp
                        string spName = HelperFunctions.Slave_GetMultiCountChannelName(channel, valueInstance + 1);
                        SharedProperty newSP = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (newSP != null)
                        {
                            newSP.SendValue(transmitValue);
                        }
                        else
                        {
                            SimpleTrace.Error("Modbus - UpdateChannelValue(): SP not found (" + spName + ").");
                        }
                    }
                    break;
                }
                else if (currentAddress > actualAddress)
                {
                    // not all addresses fit to a value of basic type
                    PrintMessageToDebugSp("Address not found - needs to be alligned!", true, false);
                    // Returning here skips the remaining instances; newOffset has already been
                    // advanced, so UpdateDatapoints carries on with the next position in the
                    // block.
                    return false;
                }
            }


            return true;
        }
        /// <summary>
        /// Turns a decoded raw value into what is sent on a shared property: a string for
        /// byte-array and ASCII channels, framework datapoint values for booleans and numbers, and
        /// DateTime for the two time types. Types without a case pass through unchanged.
        /// </summary>
        private object GetCastedValue(object value, ModbusValueTypes type)
        {
            object transmitValue = null;
            // Convert value
            switch (type)
            {
                case ModbusValueTypes.AsciiChars:
                case ModbusValueTypes.UInt8Array:
                    {
                        string single = "";

                        Type v = value.GetType();

                        // Only an object array of chars is converted; any other input leaves the
                        // result null.
                        if (v == typeof(object[]))
                        {
                            try
                            {
                                // - Get as single chars in order
                                foreach (object o in ((object[])value))
                                {
                                    // A null slot ends the string, so only the leading filled
                                    // slots are used.
                                    if (o == null) break;
                                    single += ((char)o).ToString();
                                }

                                // - Exchange @before and @after
                                if (type == ModbusValueTypes.AsciiChars)
                                {
                                    // @before_index 0, 2, *, *, *, *, N - 1
                                    string before = "";
                                    // @after_index 1, 3, *, *, *, *, N
                                    string after = "";
                                    // The chars alternate high byte and low byte per register;
                                    // positions 0, 2 and so on go to after, positions 1, 3 and so
                                    // on to before, and they are joined low byte first. Example:
                                    // 'B','A','D','C' from registers 0x4241 and 0x4443 give
                                    // "ABCD", the reverse of what EncodeValue writes.
                                    for (int c = 1; c <= single.Length; c++)
                                    {
                                        if (c % 2 == 0)
                                            before += single[c - 1].ToString();
                                        else
                                            after += single[c - 1].ToString();
                                    }

                                    string combinedString = "";

                                    // Combine @after before every @before
                                    for (int c = 0; c < before.Length; c++)
                                    {
                                        // Zero chars are skipped while joining, so padding does
                                        // not end up inside the string.
                                        if (before[c] != '\0')
                                            combinedString += before[c].ToString();

                                        if (after[c] != '\0')
                                            combinedString += after[c].ToString();
                                    }

                                    // With an odd char count after holds one more char than
                                    // before, and it is appended last.
                                    if (after.Length > before.Length)
                                        combinedString += after[after.Length - 1].ToString();

                                    single = combinedString;
                                }

                                // Any zero chars left, which UInt8Array strings keep, are removed
                                // from the result.
                                transmitValue = single.Replace("\0", "");
                            }
                            catch { }
                        }
                    }
                    break;
                case ModbusValueTypes.BOOLEAN:
                    transmitValue = new DataPointBooleanValue((bool)Convert.ToBoolean(value));
                    break;
                case ModbusValueTypes.Float64:
                case ModbusValueTypes.Float64_LSB_MSB:
                case ModbusValueTypes.Float64_MsbFirst:
                case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                    // Values up to Single.MaxValue are sent as a 4-octet float, keeping about
                    // seven significant digits; larger values are sent as a plain double.
                    if ((double)value <= Single.MaxValue)
                    {
                        transmitValue = new DataPoint4OctetFloatValue((Single)Convert.ToSingle(value));
                    }
                    else
                    {
                        transmitValue = Convert.ToDouble(value);
                    }
                    break;
                case ModbusValueTypes.Float32:
                case ModbusValueTypes.Float32_LSB_MSB:
                case ModbusValueTypes.Float32_MsbFirst:
                case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                    transmitValue = new DataPoint4OctetFloatValue((Single)Convert.ToSingle(value));
                    break;
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.Int16_MsbFirst:
                    transmitValue = new DataPoint2OctetSignedValue((Int16)Convert.ToInt16(value));
                    break;
                case ModbusValueTypes.Int32:
                case ModbusValueTypes.Int32_LSB_MSB:
                case ModbusValueTypes.Int32_MsbFirst:
                case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                    transmitValue = new DataPoint4OctetSignedValue((Int32)Convert.ToInt32(value));
                    break;
                case ModbusValueTypes.Int64:
                case ModbusValueTypes.Int64_LSB_MSB:
                case ModbusValueTypes.Int64_MsbFirst:
                case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                    transmitValue = new DataPoint8OctetSignedValue((Int64)Convert.ToInt64(value));
                    break;
                case ModbusValueTypes.UInt16:
                case ModbusValueTypes.UInt16_MsbFirst:
                    transmitValue = new DataPoint2OctetUnsignedValue((UInt16)Convert.ToUInt16(value));
                    break;
                case ModbusValueTypes.UInt32:
                case ModbusValueTypes.UInt32_LSB_MSB:
                case ModbusValueTypes.UInt32_MsbFirst:
                case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                    transmitValue = new DataPoint4OctetUnsignedValue((UInt32)Convert.ToUInt32(value));
                    break;
                // The value counts seconds from the start of 1970 as set in the code; 86400 gives
                // midnight one day later. The resulting DateTime has unspecified kind.
                case ModbusValueTypes.Time_utc:
                    var start = new DateTime(1970, 1, 1);
                    transmitValue = start.AddSeconds(Convert.ToUInt32(value));
                    break;
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.UInt64_LSB_MSB:
                case ModbusValueTypes.UInt64_MsbFirst:
                case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                    // Values above Int64.MaxValue cannot fit the signed 8-octet datapoint and are
                    // sent as a plain ulong.
                    if ((UInt64)value > Int64.MaxValue)
                    {
                        transmitValue = Convert.ToUInt64(value);
                    }
                    else
                    {
                        transmitValue = new DataPoint8OctetSignedValue((Int64)Convert.ToInt64(value));
                    }
                    break;
                // The packed value is split into four 16-bit fields, highest first; the bit layout
                // of each field is given by the comments below.
                case ModbusValueTypes.Datetime:
                    {
                        UInt64 uValue = Convert.ToUInt64(value);

                        UInt16 v1 = (UInt16)((uValue >> 48) & 0xFFFF);
                        UInt16 v2 = (UInt16)((uValue >> 32) & 0xFFFF);
                        UInt16 v3 = (UInt16)((uValue >> 16) & 0xFFFF);
                        UInt16 v4 = (UInt16)(uValue & 0xFFFF);

                        // Only the low 7 bits count and are added to 2000, so a field of 24 gives
                        // the year 2000 + 24.
                        UInt16 century = (UInt16)(v1 & 0x7F);
                        //4 bit 0-12: month of year
                        UInt16 month = (UInt16)((v2 & 0xF00) >> 8);
                        //5 bit 1-31: day of month
                        UInt16 day = (UInt16)(v2 & 0x1F);
                        //5 bit 0-23: hour of day
                        UInt16 hour = (UInt16)((v3 & 0x1F00) >> 8);
                        //6 bit 0-59: minutes of hour
                        UInt16 min = (UInt16)(v3 & 0x3F);
                        // The last word counts milliseconds within the minute: 12345 gives second
                        // 12 and millisecond 345.
                        UInt16 sec1 = v4;
                        int sec = sec1 / 1000;
                        UInt16 ms = (UInt16)(sec1 % 1000);


                        // Out-of-range fields, such as month 0 or a last word of 60000 or more,
                        // make the DateTime constructor throw, and nothing in this method catches
                        // it.
                        transmitValue = new DateTime(2000 + century, month, day, hour, min, sec, ms);
                    }
                    break;
                default:
                    transmitValue = value;
                    break;
            }

            return transmitValue;
        }
        private ModbusSlaveChannel GetAddressedChannel(Dictionary<ushort /* Address */, ModbusSlaveChannel> listToUse, UInt16 address)
        {
            foreach (UInt16 key in listToUse.Keys)
            {
                ModbusSlaveChannel channel = listToUse[key];
                int start = channel.Address;  // als Wort
                int end = channel.Address + GetCountOfChannel(channel) - 1;
                if (address >= start && address <= end)
                {
                    return channel;
                }
            }
            return null;
        }
        /// <summary>
        /// Decodes one value from register words. The words are first laid out as bytes, high byte
        /// first, then reordered per type into the little-endian order BitConverter reads on a
        /// little-endian host. Example for plain Int32: registers 0x1122 and 0x3344 give bytes 11
        /// 22 33 44, reversed to 44 33 22 11, which reads as 0x11223344. A byte count that does not
        /// fit the type is traced and a bare object returned.
        /// </summary>
        private object ConvertValue(ushort[] data, ModbusValueTypes dataType)
        {
            object value = new object();

            byte[] bytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                bytes[i * 2] = (byte)((data[i] & 0xFF00) >> 8);
                bytes[i * 2 + 1] = (byte)(data[i] & 0x00FF);
            }

            switch (dataType)
            {
                case ModbusValueTypes.AsciiChars:
                case ModbusValueTypes.UInt8Array:
                    // Only the low byte of the first register is used; UpdateChannelDatapoint
                    // passes each char as its own register.
                    value = (char)bytes[1];
                    break;

                // BOOLEAN shares the 16-bit path and comes out as a UInt16, since only Int16 is
                // tested for the signed read.
                case ModbusValueTypes.BOOLEAN:
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.UInt16:
                    if (bytes.Length != 2)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        Array.Reverse(bytes);
                        if (dataType == ModbusValueTypes.Int16)
                        {
                            value = BitConverter.ToInt16(bytes, 0);
                        }
                        else
                        {
                            value = BitConverter.ToUInt16(bytes, 0);
                        }
                    }
                    break;

                // No reversal here, so on a little-endian host register 0x1234 reads as 0x3412.
                case ModbusValueTypes.Int16_MsbFirst:
                case ModbusValueTypes.UInt16_MsbFirst:
                    if (bytes.Length != 2)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        if (dataType == ModbusValueTypes.Int16_MsbFirst)
                        {
                            value = BitConverter.ToInt16(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt16_MsbFirst)
                        {
                            value = BitConverter.ToUInt16(bytes, 0);
                        }
                    }
                    break;

                case ModbusValueTypes.Int32:
                case ModbusValueTypes.UInt32:
                // Time_utc is read as plain UInt32 seconds; GetCastedValue later turns it into a
                // DateTime.
                case ModbusValueTypes.Time_utc:
                case ModbusValueTypes.Float32:
                    if (bytes.Length != 4)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // always unswap bytes always little endian byte order
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int32)
                        {
                            value = BitConverter.ToInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt32)
                        {
                            value = BitConverter.ToUInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Time_utc)
                        {
                            value = BitConverter.ToUInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float32)
                        {
                            value = BitConverter.ToSingle(bytes, 0);
                        }
                    }
                    break;



                // No reordering: registers 0x4433 and 0x2211 give bytes 44 33 22 11 and read as
                // 0x11223344, matching what EncodeValue writes for these types.
                case ModbusValueTypes.Int32_MsbFirst:
                case ModbusValueTypes.UInt32_MsbFirst:
                case ModbusValueTypes.Float32_MsbFirst:
                    if (bytes.Length != 4)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        if (dataType == ModbusValueTypes.Int32_MsbFirst)
                        {
                            value = BitConverter.ToInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt32_MsbFirst)
                        {
                            value = BitConverter.ToUInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float32_MsbFirst)
                        {
                            value = BitConverter.ToSingle(bytes, 0);
                        }
                    }
                    break;

                // Bytes are swapped inside each register, then the whole array is reversed:
                // registers 0x2211 and 0x4433 give 22 11 44 33, then 11 22 33 44, then 44 33 22
                // 11, which is 0x11223344.
                case ModbusValueTypes.Int32_LSB_MSB:
                case ModbusValueTypes.UInt32_LSB_MSB:
                case ModbusValueTypes.Float32_LSB_MSB:
                    if (bytes.Length != 4)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        Array.Reverse(bytes, 0, 2);
                        Array.Reverse(bytes, 2, 2);
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int32_LSB_MSB)
                        {
                            value = BitConverter.ToInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt32_LSB_MSB)
                        {
                            value = BitConverter.ToUInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float32_LSB_MSB)
                        {
                            value = BitConverter.ToSingle(bytes, 0);
                        }
                    }
                    break;

                // Reverse, swap inside pairs, reverse again: registers 0x3344 and 0x1122 give 33
                // 44 11 22, then 22 11 44 33, then 11 22 33 44, then 44 33 22 11, which is
                // 0x11223344 with the low word received first.
                case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                    if (bytes.Length != 4)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        Array.Reverse(bytes);
                        Array.Reverse(bytes, 0, 2);
                        Array.Reverse(bytes, 2, 2);
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int32_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt32_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToUInt32(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float32_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToSingle(bytes, 0);
                        }
                    }
                    break;

                // The same full reversal as the plain 32-bit types, over four registers; Datetime
                // is kept as the raw UInt64 that GetCastedValue unpacks.
                case ModbusValueTypes.Int64:
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.Float64:
                case ModbusValueTypes.Datetime:
                    if (bytes.Length != 8)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // always unswap bytes always little endian byte order
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int64)
                        {
                            value = BitConverter.ToInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt64)
                        {
                            value = BitConverter.ToUInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Datetime)
                        {
                            value = BitConverter.ToUInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float64)
                        {
                            value = BitConverter.ToDouble(bytes, 0);
                        }
                    }
                    break;

                // Bytes are read as laid out, the 64-bit counterpart of the 32-bit MsbFirst case.
                case ModbusValueTypes.Int64_MsbFirst:
                case ModbusValueTypes.UInt64_MsbFirst:
                case ModbusValueTypes.Float64_MsbFirst:
                    if (bytes.Length != 8)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        if (dataType == ModbusValueTypes.Int64_MsbFirst)
                        {
                            value = BitConverter.ToInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt64_MsbFirst)
                        {
                            value = BitConverter.ToUInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float64_MsbFirst)
                        {
                            value = BitConverter.ToDouble(bytes, 0);
                        }
                    }
                    break;

                // Each of the four registers is byte-swapped and then the whole array reversed,
                // mirroring the 32-bit LSB_MSB case.
                case ModbusValueTypes.Int64_LSB_MSB:
                case ModbusValueTypes.UInt64_LSB_MSB:
                case ModbusValueTypes.Float64_LSB_MSB:
                    if (bytes.Length != 8)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        Array.Reverse(bytes, 0, 2);
                        Array.Reverse(bytes, 2, 2);
                        Array.Reverse(bytes, 4, 2);
                        Array.Reverse(bytes, 6, 2);
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int64_LSB_MSB)
                        {
                            value = BitConverter.ToInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt64_LSB_MSB)
                        {
                            value = BitConverter.ToUInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float64_LSB_MSB)
                        {
                            value = BitConverter.ToDouble(bytes, 0);
                        }
                    }
                    break;

                // Reverse, swap inside pairs, reverse again: the four registers arrive lowest word
                // first, each word big-endian.
                case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                    if (bytes.Length != 8)
                    {
                        SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        Array.Reverse(bytes);
                        Array.Reverse(bytes, 0, 2);
                        Array.Reverse(bytes, 2, 2);
                        Array.Reverse(bytes, 4, 2);
                        Array.Reverse(bytes, 6, 2);
                        Array.Reverse(bytes);

                        if (dataType == ModbusValueTypes.Int64_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.UInt64_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToUInt64(bytes, 0);
                        }
                        else if (dataType == ModbusValueTypes.Float64_MsbFirstWordSwapped)
                        {
                            value = BitConverter.ToDouble(bytes, 0);
                        }
                    }
                    break;

                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Number of 16-bit registers one value of the type takes; types without a case count as
        /// one, so the walk in UpdateDatapoints still moves forward.
        /// </summary>
        private UInt16 GetCountOfDataType(ModbusValueTypes type)
        {
            switch (type)
            {
                case ModbusValueTypes.BOOLEAN:
                case ModbusValueTypes.UInt16:
                case ModbusValueTypes.UInt16_MsbFirst:
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.Int16_MsbFirst:
                case ModbusValueTypes.AsciiChars:
                case ModbusValueTypes.UInt8Array:
                    return 1;

                case ModbusValueTypes.UInt32:
                case ModbusValueTypes.UInt32_LSB_MSB:
                case ModbusValueTypes.UInt32_MsbFirst:
                case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                case ModbusValueTypes.Int32:
                case ModbusValueTypes.Int32_LSB_MSB:
                case ModbusValueTypes.Int32_MsbFirst:
                case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                case ModbusValueTypes.Float32:
                case ModbusValueTypes.Float32_LSB_MSB:
                case ModbusValueTypes.Float32_MsbFirst:
                case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                case ModbusValueTypes.Time_utc:
                    return 2;

                case ModbusValueTypes.Int64:
                case ModbusValueTypes.Int64_LSB_MSB:
                case ModbusValueTypes.Int64_MsbFirst:
                case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.UInt64_LSB_MSB:
                case ModbusValueTypes.UInt64_MsbFirst:
                case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                case ModbusValueTypes.Float64:
                case ModbusValueTypes.Float64_LSB_MSB:
                case ModbusValueTypes.Float64_MsbFirst:
                case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                case ModbusValueTypes.Datetime:
                    return 4;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Encodes a value into register words for the slave table, the reverse of ConvertValue.
        /// The bytes are arranged per type, then packed two per word, high byte first. Example for
        /// plain Int32 0x11223344: on a little-endian host GetBytes gives 44 33 22 11, reversed to
        /// 11 22 33 44 and packed as 0x1122 and 0x3344. Types without a case, such as Datetime,
        /// give an empty array.
        /// </summary>
        private ushort[] EncodeValue(object value, ModbusValueTypes modbusValueType)
        {
            byte[] bytes = new byte[0];

            switch (modbusValueType)
            {
                case ModbusValueTypes.BOOLEAN:
                    // A bool becomes a single word, 1 for true and 0 for false, and this case
                    // returns at once.
                    bytes = BitConverter.GetBytes(Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                    return new ushort[] { bytes[0] };

                case ModbusValueTypes.AsciiChars:
                case ModbusValueTypes.UInt8Array:

                    // A non-string value leaves the byte array empty and produces no words; each
                    // char of a string is cut to its low byte.
                    if (value.GetType() == typeof(string))
                    {
                        string stringValue = (string)value;
                        // The buffer holds the string, a terminating zero and, for an even length,
                        // one more zero, so it always splits into whole registers: "ABC" and "AB"
                        // both get 4 bytes.
                        if (stringValue.Length % 2 == 0)
                        {
                            bytes = new byte[stringValue.Length + 2];
                        }
                        else
                        {
                            bytes = new byte[stringValue.Length + 1];
                        }

                        for (int si = 0; si < stringValue.Length; si++)
                        {
                            bytes[si] = (byte)stringValue[si];
                        }

                        bytes[stringValue.Length] = (byte)'\0';

                        // UInt8Array keeps the plain layout, so "AB" is written as 0x4142 followed
                        // by a zero register.
                        if (modbusValueType == ModbusValueTypes.AsciiChars)
                        {
                            // For ASCII each byte pair is swapped so the first char of a pair
                            // lands in the low byte: "ABC" with its terminator, A B C 0, becomes B
                            // A 0 C.
                            byte[] after = new byte[bytes.Length];
                            for (int ai = 1; ai <= bytes.Length; ai++)
                            {
                                if (ai % 2 > 0)
                                    after[ai - 1] = bytes[ai];
                                else
                                    after[ai - 1] = bytes[ai - 2];
                            }
                            int si = 0;
                            // The result is cut at the first zero byte of the string, rounded up
                            // to a whole register. Only the bytes before it are encoded into registers.
                            for (int se = 0; se < after.Length; se++)
                            {
                                if (bytes[se] == '\0')
                                {
                                    // Example: for "ABC" the zero sits at index 3 and si becomes
                                    // 4, giving registers 0x4241 and 0x0043; for "AB" si is 2,
                                    // giving only 0x4241; an empty string gives no registers at
                                    // all.
                                    si = se + se % 2;
                                    break;
                                }
                            }

                            Array.Resize(ref after, si);
                            bytes = after;
                        }
                    }
                    break;

                // Reversed to big-endian, so on a little-endian host 0x1234 is written as the
                // register 0x1234.
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.UInt16:
                    if (modbusValueType == ModbusValueTypes.Int16)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt16)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    break;

                // No reversal: on a little-endian host 0x1234 is written as the register 0x3412,
                // which ConvertValue reads back as 0x1234.
                case ModbusValueTypes.Int16_MsbFirst:
                case ModbusValueTypes.UInt16_MsbFirst:
                    if (modbusValueType == ModbusValueTypes.Int16_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt16_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;

                // Full reversal to big-endian: 0x11223344 becomes registers 0x1122 and 0x3344;
                // Time_utc is written as its UInt32 seconds.
                case ModbusValueTypes.Int32:
                case ModbusValueTypes.UInt32:
                case ModbusValueTypes.Time_utc:
                case ModbusValueTypes.Float32:
                    if (modbusValueType == ModbusValueTypes.Int32)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt32)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Time_utc)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float32)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    break;

                // Host byte order is kept: 0x11223344 becomes registers 0x4433 and 0x2211.
                case ModbusValueTypes.Int32_MsbFirst:
                case ModbusValueTypes.UInt32_MsbFirst:
                case ModbusValueTypes.Float32_MsbFirst:
                    if (modbusValueType == ModbusValueTypes.Int32_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt32_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float32_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;

                // Big-endian, then the bytes of each word swapped: 0x11223344 becomes 0x2211 and
                // 0x4433.
                case ModbusValueTypes.Int32_LSB_MSB:
                case ModbusValueTypes.UInt32_LSB_MSB:
                case ModbusValueTypes.Float32_LSB_MSB:
                    if (modbusValueType == ModbusValueTypes.Int32_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt32_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float32_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    Array.Reverse(bytes, 0, 2);
                    Array.Reverse(bytes, 2, 2);
                    break;

                // Big-endian, swapped inside words, reversed again: 0x11223344 becomes 0x3344 and
                // 0x1122, low word first with each word big-endian.
                case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                    if (modbusValueType == ModbusValueTypes.Int32_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt32_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float32_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    Array.Reverse(bytes, 0, 2);
                    Array.Reverse(bytes, 2, 2);
                    Array.Reverse(bytes);
                    break;

                // Four registers, most significant word first, each word big-endian.
                case ModbusValueTypes.Int64:
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.Float64:
                    if (modbusValueType == ModbusValueTypes.Int64)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt64)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float64)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    break;

                // Host byte order is kept across all four registers, the 64-bit form of the
                // MsbFirst case.
                case ModbusValueTypes.Int64_MsbFirst:
                case ModbusValueTypes.UInt64_MsbFirst:
                case ModbusValueTypes.Float64_MsbFirst:
                    if (modbusValueType == ModbusValueTypes.Int64_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt64_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float64_MsbFirst)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;

                // Big-endian with the bytes of each of the four words swapped, as in the 32-bit
                // LSB_MSB case.
                case ModbusValueTypes.Int64_LSB_MSB:
                case ModbusValueTypes.UInt64_LSB_MSB:
                case ModbusValueTypes.Float64_LSB_MSB:
                    if (modbusValueType == ModbusValueTypes.Int64_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt64_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float64_LSB_MSB)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    Array.Reverse(bytes, 0, 2);
                    Array.Reverse(bytes, 2, 2);
                    Array.Reverse(bytes, 4, 2);
                    Array.Reverse(bytes, 6, 2);
                    break;

                // Word order reversed and each word big-endian, as in the 32-bit word-swapped
                // case.
                case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                    if (modbusValueType == ModbusValueTypes.Int64_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.UInt64_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.Float64_MsbFirstWordSwapped)
                    {
                        bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(bytes);
                    Array.Reverse(bytes, 0, 2);
                    Array.Reverse(bytes, 2, 2);
                    Array.Reverse(bytes, 4, 2);
                    Array.Reverse(bytes, 6, 2);
                    Array.Reverse(bytes);
                    break;
                default:
                    break;
            }

            ushort[] ret = null;
            if (bytes != null)
            {
                // Two bytes per word, high byte first; a trailing odd byte would be dropped, but
                // every case above that reaches this point yields an even count.
                ret = new ushort[(bytes.Length / 2)];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = (ushort)(bytes[i * 2] << 8);
                    ret[i] += bytes[i * 2 + 1];
                }
            }
            return ret;
        }

        /// <summary>
        /// Registers a whole channel spans; GetAddressedChannel uses it to find where the channel
        /// ends.
        /// </summary>
        private UInt16 GetCountOfChannel(ModbusSlaveChannel channel)
        {
            return (UInt16)(GetCountOfDataType(channel.ValueType) * channel.Count);
        }

        /// <summary>
        /// The wrapper's own debug text goes only to the debug property, regardless of the verbose
        /// flag and never to the trace.
        /// </summary>
        private void _modbusSlave_OnDebugMessage(ModbusSlaveDebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp(Args.info, false, false);
        }

        /// <summary>
        /// Option to hide/show datapoints in datapointlist window
        /// </summary>
        /// <returns>false => hidden, true => shown</returns>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Leaves building the connection info to the creator, passing this component and the
        /// lazily built list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo info = ModbusSlaveConnectionComponentInfoCreator.Create(this, lst);
            return info;
        }

        /// <summary>
        /// Sends the text on the Debug property and, when traceLog is set, also writes it as an
        /// error trace with a "ModbusSlave: " prefix. Verbose-only messages are dropped unless
        /// DebugVerbose has been switched on.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string internalMessage = message;
                if (_spOutDebug != null)
                    _spOutDebug.SendValue(internalMessage);

                if (traceLog)
                {
                    SimpleTrace.Error("ModbusSlave: " + message);
                }
            }
        }


        #region Runtime values


        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Rebuilds the lookup structures from the current channel list: the four register-type
        /// maps, filled in ascending address order, and the map from every shared-property name a
        /// channel produces to its ID, following the same naming rules as InitDynamicProperties.
        /// The fields are replaced by empty dictionaries before filling, so a duplicate address
        /// within one register type makes Add throw and leaves the address maps empty and the name
        /// map partly filled.
        /// </summary>
        private void FillChannelMap()
        {
            Dictionary<UInt16 /* Address */, ModbusSlaveChannel> sortedChannelsCoils = new Dictionary<UInt16, ModbusSlaveChannel>();
            Dictionary<UInt16 /* Address */, ModbusSlaveChannel> sortedChannelsDiscreteInputs = new Dictionary<ushort, ModbusSlaveChannel>();
            Dictionary<UInt16 /* Address */, ModbusSlaveChannel> sortedChannelsHoldingRegisters = new Dictionary<ushort, ModbusSlaveChannel>();
            Dictionary<UInt16 /* Address */, ModbusSlaveChannel> sortedChannelsInputRegisters = new Dictionary<ushort, ModbusSlaveChannel>();
            _sortedChannelsCoils = new Dictionary<ushort, ModbusSlaveChannel>();
            _sortedChannelsDiscreteInputs = new Dictionary<ushort, ModbusSlaveChannel>();
            _sortedChannelsHoldingRegisters = new Dictionary<ushort, ModbusSlaveChannel>();
            _sortedChannelsInputRegisters = new Dictionary<ushort, ModbusSlaveChannel>();

            _spNameMapToChannelId.Clear();
            foreach (var i in _Property_Channels.Values)
            {
                if (i.RegisterType == RegisterType.Coils)
                {
                    sortedChannelsCoils.Add(i.Address, i);
                }
                else if (i.RegisterType == RegisterType.DiscreteInput)
                {
                    sortedChannelsDiscreteInputs.Add(i.Address, i);
                }
                else if (i.RegisterType == RegisterType.HoldingRegister)
                {
                    sortedChannelsHoldingRegisters.Add(i.Address, i);
                }
                else if (i.RegisterType == RegisterType.InputRegister)
                {
                    sortedChannelsInputRegisters.Add(i.Address, i);
                }


                // Make fast sp - channel association
                if (i.ValueType == ModbusValueTypes.UInt8Array || i.ValueType == ModbusValueTypes.AsciiChars)
                {
                    // When two channels produce the same name, the first keeps it and later ones
                    // are skipped.
                    if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.Slave_GetChannelSpName(i)))
                    {
                        _spNameMapToChannelId.Add(HelperFunctions.Slave_GetChannelSpName(i), i.ID.ToString());
                    }
                }
                else if (!i.IsBitAccess())
                {
                    if (i.Count == 1)
                    {
                        if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.Slave_GetChannelSpName(i)))
                        {
                            _spNameMapToChannelId.Add(HelperFunctions.Slave_GetChannelSpName(i), i.ID.ToString());
                        }
                    }
                    else
                    {
                        for (int ci = 1; ci <= i.Count; ci++)
                        {
                            if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.Slave_GetMultiCountChannelName(i, ci)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.Slave_GetMultiCountChannelName(i, ci), i.ID.ToString());
                            }
                        }
                    }
                }
                else
                {
                    if (i.Count == 1)
                    {
                        for (int ci = 0; ci < 16; ci++)
                        {
                            if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.Slave_GetBitAccessChannelName(i, ci)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.Slave_GetBitAccessChannelName(i, ci), i.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        for (int bi = 1; bi <= i.Count; bi++)
                        {
                            for (int ci = 0; ci < 16; ci++)
                            {
                                if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.Slave_GetMultiCountBitAccessChannelName(i, bi, ci)))
                                {
                                    _spNameMapToChannelId.Add(HelperFunctions.Slave_GetMultiCountBitAccessChannelName(i, bi, ci), i.ID.ToString());
                                }
                            }
                        }
                    }
                }
            }


            // The temporary maps only sort channels by register type; their entries are re-added
            // to the fields in ascending key order, so addresses 30, 10 and 20 are added as 10,
            // 20, 30.
            List<UInt16> sortedAddresses = new List<UInt16>(sortedChannelsCoils.Keys);
            sortedAddresses.Sort();
            foreach (UInt16 key in sortedAddresses)
            {
                _sortedChannelsCoils.Add(key, sortedChannelsCoils[key]);
            }
            sortedAddresses = new List<UInt16>(sortedChannelsDiscreteInputs.Keys);
            sortedAddresses.Sort();
            foreach (UInt16 key in sortedAddresses)
            {
                _sortedChannelsDiscreteInputs.Add(key, sortedChannelsDiscreteInputs[key]);
            }
            sortedAddresses = new List<UInt16>(sortedChannelsHoldingRegisters.Keys);
            sortedAddresses.Sort();
            foreach (UInt16 key in sortedAddresses)
            {
                _sortedChannelsHoldingRegisters.Add(key, sortedChannelsHoldingRegisters[key]);
            }
            sortedAddresses = new List<UInt16>(sortedChannelsInputRegisters.Keys);
            sortedAddresses.Sort();
            foreach (UInt16 key in sortedAddresses)
            {
                _sortedChannelsInputRegisters.Add(key, sortedChannelsInputRegisters[key]);
            }
        }

        /// <summary>
        /// Converts a value received on a shared property to the .NET type of the channel: numbers
        /// go through the framework's numeric conversion and then Convert, while strings and
        /// booleans are converted only when the checker recognizes them and otherwise pass through.
        /// It returns false with a reason in info for types without a case and for failed
        /// conversions, such as -1 for a UInt32 channel overflowing.
        /// </summary>
        private bool CastValue(object value, ModbusValueTypes modbusValueType, out object casted, out string info)
        {
            bool ret = true;
            info = "";
            // casted starts as the input, so a conversion that is skipped or fails hands back the
            // original value.
            casted = value;
            try
            {
                switch (modbusValueType)
                {
                    case ModbusValueTypes.UInt8Array:
                    case ModbusValueTypes.AsciiChars:
                        if (SydefenValueChecker.IsString(value))
                            casted = SydefenValueConverter.ConvertToStringDotNetType(value);

                        break;

                    case ModbusValueTypes.BOOLEAN:
                        if (SydefenValueChecker.IsBoolean(value))
                            casted = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        break;

                    case ModbusValueTypes.Float64:
                    case ModbusValueTypes.Float64_LSB_MSB:
                    case ModbusValueTypes.Float64_MsbFirst:
                    case ModbusValueTypes.Float64_MsbFirstWordSwapped:
                        casted = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.Float32:
                    case ModbusValueTypes.Float32_LSB_MSB:
                    case ModbusValueTypes.Float32_MsbFirst:
                    case ModbusValueTypes.Float32_MsbFirstWordSwapped:
                        casted = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.Int16:
                    case ModbusValueTypes.Int16_MsbFirst:
                        casted = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.Int32:
                    case ModbusValueTypes.Int32_LSB_MSB:
                    case ModbusValueTypes.Int32_MsbFirst:
                    case ModbusValueTypes.Int32_MsbFirstWordSwapped:
                        casted = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.Int64:
                    case ModbusValueTypes.Int64_LSB_MSB:
                    case ModbusValueTypes.Int64_MsbFirst:
                    case ModbusValueTypes.Int64_MsbFirstWordSwapped:
                        casted = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.UInt16:
                    case ModbusValueTypes.UInt16_MsbFirst:
                        casted = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.UInt32:
                    case ModbusValueTypes.UInt32_LSB_MSB:
                    case ModbusValueTypes.UInt32_MsbFirst:
                    case ModbusValueTypes.UInt32_MsbFirstWordSwapped:
                        casted = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    case ModbusValueTypes.UInt64:
                    case ModbusValueTypes.UInt64_LSB_MSB:
                    case ModbusValueTypes.UInt64_MsbFirst:
                    case ModbusValueTypes.UInt64_MsbFirstWordSwapped:
                        casted = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        break;

                    default:
                        // Time_utc and Datetime land here, so values received for such channels
                        // are reported and never written to the slave.
                        info = String.Format("no cast implementation for type {0} implemented.", modbusValueType);
                        ret = false;
                        break;
                }
            }
            catch (Exception exc)
            {
                ret = false;
                info = String.Format("Cast Exception when trying to cast {0} of type {1}: {2}", value, modbusValueType, exc.Message);
            }

            return ret;
        }
    }
}
#endregion
