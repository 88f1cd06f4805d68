/*
 * Bridges a CAN interface to the component's shared properties (data points) in both directions.
 * InitDynamicProperties gives every configured channel a raw-data property and, depending on
 * count, direction and bit access, value, request, per-byte and per-bit properties. Frames from
 * the wrapper are routed by message identifier through _MapMessageIdToChannelId, decoded by the
 * channel's data type and published only when the value differs from ch.LastValue. Writes to the
 * properties are encoded (or rebuilt from LastValue for per-byte and per-bit writes) and sent
 * through _CanWrapper. InitCanBus runs on background tasks and starts a 5-second timer that checks
 * the channel and reconnects under _ReconnectLock, CleanUp tears it down, and FillChannelMap must
 * be rerun whenever the channel list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CanBus;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.CAN;

namespace Sydefen.ComponentProvider.Components.CanBus
{
    /// <summary>
    /// Runs on several threads at once: lifecycle tasks started with Task.Factory.StartNew, the
    /// System.Timers.Timer callback on the thread pool, wrapper events and shared-property handlers
    /// all read the fields below.
    /// </summary>
    public class CanBusComponent : SydefenComponent
    {
        /// <summary>
        /// Created fresh in InitCanBus and set to null in CleanUp. The send handlers test it for
        /// null, so writes that arrive while the driver is stopped are dropped without an error.
        /// </summary>
        private CanWrapperInterface _CanWrapper;
        /// <summary>
        /// Starts true, but AfterLoad and TurnOn overwrite it from the DriverOnOff property.
        /// SPHandler_DriverOnOff compares against it, so only a real change starts or stops the
        /// bus.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Set by CleanUp and cleared at the start of InitCanBus; a timer tick that sees it set
        /// returns without checking the channel.
        /// </summary>
        private bool _StopRequested = false;
        /// <summary>
        /// Replaced on every InitCanBus and disposed in StopConnectionTimer, so each successful
        /// start owns exactly one reconnect timer.
        /// </summary>
        private System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Volatile because the timer thread reads it while lifecycle tasks write it; the tick
        /// returns early once it is set.
        /// </summary>
        private volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// Last published channel state. The timer compares a fresh ChannelStateOk result with it
        /// so DriverState is sent only on a change.
        /// </summary>
        private volatile bool _Connected = false;

        /// <summary>
        /// Channel name to channel ID string, used by the send handlers after they strip the suffix
        /// from a property name; filled only by FillChannelMap.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// CAN message identifier to channel ID string, used by the receive handler. When two
        /// channels share an identifier only the first one keeps its entry.
        /// </summary>
        private Dictionary<UInt32, string> _MapMessageIdToChannelId = new Dictionary<UInt32, string>();

        /// <summary>
        /// Output for status and error text from PrintMessageToDebugSp.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutDriverState;
        /// <summary>
        /// Output that receives one hex-formatted line per sent and received frame.
        /// </summary>
        private SharedProperty _spOutDebugMessages;
        /// <summary>
        /// Both an output (echo of the driver state) and an input handled by SPHandler_DriverOnOff.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _SPInVerboseDebug;
        /// <summary>
        /// Set by the VerboseDebug input. When true, verbose wrapper messages are printed and
        /// repeated debug messages are no longer suppressed.
        /// </summary>
        private bool _Verbose;
        /// <summary>
        /// Serialises CleanUp with the timer's check-and-reconnect step. Monitor locks are
        /// reentrant, so the tick can call CleanUp while already holding it.
        /// </summary>
        private readonly object _ReconnectLock = new object();

        #region properties

        /// <summary>
        /// Channel configuration keyed by channel ID string; every handler resolves a channel by
        /// looking up that ID here. The cast throws if the stored value has another type.
        /// </summary>
        public CanBusChannelList _Property_Channels
        {
            get { return (CanBusChannelList) GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Persistent on/off switch. It is copied into _DriverActivated by AfterLoad, TurnOn and
        /// TriggerDriverOnOff, but changing it does not itself start or stop the bus.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool) GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Device, BaudRate and FrameFormat are read only in InitCanBus, so a change takes effect
        /// on the next init or reconnect.
        /// </summary>
        public DriverAndDeviceConfig _Property_Device
        {
            get { return (DriverAndDeviceConfig) GetValue("Device"); }
            set { SetValue("Device", value); }
        }

        public CanBaudRates _Property_BaudRate
        {
            get { return (CanBaudRates) GetValue("BaudRate"); }
            set { SetValue("BaudRate", value); }
        }

        public FrameFormat _Property_FrameFormat
        {
            get { return (FrameFormat) GetValue("FrameFormat"); }
            set { SetValue("FrameFormat", value); }
        }

        #endregion

        #region System

        /// <summary>
        /// Registers the five configuration properties with their defaults (empty channel list,
        /// default device config, 500K baud, standard 11-bit frames, driver off) and the five fixed
        /// shared properties that exist whatever the channel list holds.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Only the channel list carries HealWrongConfig; the other four use Normal flags.
            AddProperty("Channels", typeof(CanBusChannelList), PropertyFlags.HealWrongConfig, new CanBusChannelList());
            AddProperty("Device", typeof(DriverAndDeviceConfig), PropertyFlags.Normal, new DriverAndDeviceConfig());
            AddProperty("BaudRate", typeof(CanBaudRates), PropertyFlags.Normal, CanBaudRates.Baud500K);
            AddProperty("FrameFormat", typeof(FrameFormat), PropertyFlags.Normal, FrameFormat.Standard11Bit);
            AddProperty("DriverOnOff", typeof(bool), PropertyFlags.Normal, false);

            // Input only; it accepts a plain bool or a DataPointBooleanValue, which
            // SPHandler_TriggerVerbose then checks again with IsBoolean.
            _SPInVerboseDebug = SharedProperties.AddSharedProperty(GetID, "VerboseDebug", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_TriggerVerbose, null, true);
            // Declared with bool as its sending type and bool or DataPointBooleanValue as
            // receiving types, so the same property reports and switches the driver.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);
            // DriverState, Debug and DebugMessageLog are outputs only and have no receive handler.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spOutDebugMessages = SharedProperties.AddSharedProperty(GetID, "DebugMessageLog", typeof(string), null, true);
        }

        /// <summary>
        /// Starts the bus once the whole system is up, so any component whose values this one
        /// forwards already exists.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
            {
                // Device init can block, so it runs on a background task and this override returns
                // at once; the driver state echo below is sent before the init finishes.
                Task.Factory.StartNew(() =>
                {
                    InitCanBus();
                });
            }
            // Sent whether or not the driver is active, so the on/off data point shows the
            // configured state after start-up.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }
        /// <summary>
        /// get additional data about shared properties
        /// if we have a byte array type, we know here all bytes of the message and generate a more friendly name
        /// </summary>
        /// <param name="spName">sp name</param>
        /// <param name="spinf">sp infos</param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing to fill in without a name or an info object.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;


            // May be null when the name belongs to no registered property; the display name is
            // still written into spinf.
            var sharedProperty = SharedProperties.GetSharedPropertyByInternalName(spName);
            // A name ending in "SpSuffixMessageValueRequest" does not end in
            // "SpSuffixMessageValue", so the order of these checks does not affect which branch is
            // taken.
            if (spName.EndsWith("SpSuffixMessageValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "CanBus.SpSuffixMessageValue");
            }
            else if (spName.EndsWith("SpSuffixMessageValueRequest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "CanBus.SpSuffixMessageValueRequest");
            }
            else if (spName.EndsWith("SpSuffixMessageRawData"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "CanBus.SpSuffixMessageRawData");
            }

            // Copies the translated name onto the live property too, so both the info object and
            // the property show it.
            if (sharedProperty != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sharedProperty.DisplayName = spinf.DisplayName;
        }
        /// <summary>
        /// Builds a display name from the part before the last '#' plus a translated suffix. For
        /// example "Dev_Comp_Ch1#SpSuffixMessageValue" keeps "Dev_Comp_Ch1#" and appends the
        /// resource text for resKey.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string result;
            try
            {
                // der Name für den SP, ist immer so: Device_Component_Name_Prefix#AutoName
                int i = spName.LastIndexOf("#", StringComparison.Ordinal);
                // With no '#' in the name, LastIndexOf returns -1, Substring throws and the catch
                // block returns the name unchanged.
                result = spName.Substring(0, i) + "#";

                result += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Any failure, including a failed resource lookup, falls back to the untranslated
                // property name.
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }
        /// <summary>
        /// Cleanup runs on a background task and base.SimulationOff runs at once, without waiting
        /// for the device to close.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }
        /// <summary>
        /// Stops the reconnect timer and closes the device, then publishes DriverState false. Safe
        /// to call when nothing was started because every step checks for null.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int nTickCount = Environment.TickCount;
            // Holding the reconnect lock keeps a timer tick from reopening the device halfway
            // through teardown.
            lock (_ReconnectLock)
            {
                try
                {
                    // The timer is stopped before the stop flag is set and the wrapper is closed,
                    // so no new tick can start a reconnect on the wrapper being closed.
                    StopConnectionTimer();
                    _StopRequested = true;
                    if (null != _CanWrapper)
                    {
                        // Handlers are detached before Close so no frame or debug event reaches
                        // this component from a wrapper that is being discarded.
                        _CanWrapper.OnCanMessage -= _CanWrapper_CanMessageReceived;
                        _CanWrapper.OnDebug -= _CanWrapper_OnDebug;
                        _CanWrapper.Close();
                        // Setting the field to null is what makes the send handlers and the timer
                        // tick treat the driver as stopped.
                        _CanWrapper = null;
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + e.Message);
                }
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - nTickCount));
            // Sent outside the lock. Null-conditional so cleanup also works when the shared
            // property was never created.
            _spOutDriverState?.SendValue(false);
            PrintMessageToDebugSp("Clean up done.", false);
        }
        /// <summary>
        /// Number of bit data points for a bit-access channel. Every unsigned type listed gets its
        /// width, for example UInt32_SwapWords gives 32; Byte and every type not listed (signed or
        /// float) stay at 8. InitDynamicProperties and the receive handler both call it, so
        /// creation and publishing use the same bit count.
        /// </summary>
        public byte GetBitCount(CanBusChannel ch)
        {
            // Default for Byte and for every data type without a case below.
            byte bits = 8; //Byte, boolean
            switch (ch.DataType)
            {
                case CanBusValueTypes.UInt16:
                case CanBusValueTypes.UInt16_ReverseBytes:
                    bits = 16;
                    break;
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.UInt32_SwapWords:
                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                case CanBusValueTypes.UInt32_ReverseBytes:
                    bits = 32;
                    break;
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.UInt64_ReverseHalfs:
                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                case CanBusValueTypes.UInt64_ReverseBytes:
                    bits = 64;
                    break;
            }
            return bits;
        }
        /// <summary>
        /// Creates the per-channel shared properties from the stored channel list, with names built
        /// by HelperFunctions from the channel name plus a suffix, a 1-based byte number or a
        /// 0-based bit number. The send and receive handlers parse these names back, so any change
        /// to the naming here must match them.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (CanBusChannel ch in _Property_Channels.Values)
            {
                Type type = null;
                Type[] typeArray = null;
                // Read and ReadWrite give the raw-data property a byte[] output type; Write and
                // ReadWrite give it a byte[] input. A Read channel therefore has no receiving type
                // on its raw property.
                if (ch.Direction == CanBusDirections.Read || ch.Direction == CanBusDirections.ReadWrite)
                {
                    type = typeof(byte[]);
                }
                if (ch.Direction == CanBusDirections.Write || ch.Direction == CanBusDirections.ReadWrite)
                {
                    typeArray = new Type[] { typeof(byte[]) };
                }
                // Every channel gets a raw-data property, whatever its count or bit access; writes
                // to it are sent as-is through SPHandler_ChannelValueReceived.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageRawData"),
                        type, typeArray, SPHandler_ChannelValueReceived, null, false, false);
                // Without bit access there is one value data point per channel, or one per byte
                // when Count is above 1.
                if (!ch.BitAccess) //1 datapoint per channel
                {
                    // Count 1 means the whole frame decodes into one value of the channel's data
                    // type.
                    if (ch.Count == 1)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValue"),
                       
                        ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelValueReceived, null, false, false);
                        // A request property is created for every direction except Write; writing
                        // to it asks the bus for the channel's message.
                        if (ch.Direction != CanBusDirections.Write) //sending on buttonpress
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValueRequest"),
                                null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_ChannelValueRequestReceived, null, false, false);
                        }
                    }
                    else
                    {
                        if (ch.Direction != CanBusDirections.Write) //sending on buttonpress
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValueRequest"),
                                null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_ChannelValueRequestReceived, null, false, false);
                        }

                        // Byte numbers in property names start at 1, so Count 3 gives value
                        // properties for bytes 1, 2 and 3, each handled by
                        // SPHandler_ChannelByteArrayValueReceived.
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiByteChannelName(ch.GetName(), i, "SpSuffixMessageValue"),
                            ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelByteArrayValueReceived, null, false, false);
                        }
                    }
                }
                else //for each bit we make 1 new datapoint
                {
                    // Bit access adds one boolean data point per bit on top of the value
                    // properties.
                    byte bits = GetBitCount(ch);

                    Type type3 = null;
                    Type[] typeArray3 = null;
                    SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate newValueReceiveFunc = null;
                    // Bits get an output type only when the channel can be read.
                    if (ch.Direction != CanBusDirections.Write)
                    {
                        type3 = typeof(DataPointBooleanValue);
                    }
                    // Bits accept input, and get a handler, only when the channel can be written;
                    // for Read channels both stay null.
                    if (ch.Direction != CanBusDirections.Read)
                    {
                        typeArray3 = new Type[] { typeof(DataPointBooleanValue), typeof(bool) };
                        newValueReceiveFunc = SPHandler_ChannelBitAccessValueReceived;
                    }


                    if (ch.Count == 1)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValue"),
                                ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelValueReceived, null, false, false);
                        if (ch.Direction != CanBusDirections.Write) //sending on buttonpress
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValueRequest"),
                                null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_ChannelValueRequestReceived, null, false, false);
                        }

                        // Bit numbers start at 0, so a UInt16 channel gets bit properties 0 to 15
                        // and a Byte channel gets 0 to 7.
                        for (int i = 0; i < bits; i++)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(ch.GetName(), i),
                                 type3, typeArray3, newValueReceiveFunc, null, false, false);
                        }

                    }
                    else
                    {
                        if (ch.Direction != CanBusDirections.Write)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.GetName(), "SpSuffixMessageValueRequest"),
                                null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_ChannelValueRequestReceived, null, false, false);
                        }
                        // With Count above 1 each byte gets its own value property plus its own
                        // bits; Count 3 with 8 bits gives 3 value and 24 bit properties.
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiByteChannelName(ch.GetName(), i, "SpSuffixMessageValue"),
                            ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelByteArrayValueReceived, null, false, false);

                            // Bit numbers restart at 0 for each byte; the name carries both the
                            // byte number i and the bit number j.
                            for (int j = 0; j < bits; j++)
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiByteBitAccessChannelName(ch.GetName(), i, j),
                                 type3, typeArray3, newValueReceiveFunc, null, false, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after configuration is loaded. It copies shared-property IDs into the channels,
        /// takes the persisted on/off state and builds the lookup maps that every handler depends
        /// on.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (CanBusChannel ch in _Property_Channels.Values)
            {
                // Looked up by the bare channel name; a channel with no matching property keeps
                // its existing SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }

            // Copied before FillChannelMap; the bus itself is only started later in
            // SendValuesAfterAllComponentsAreTurnedOn.
            _DriverActivated = _Property_DriverOnOff;
            FillChannelMap();
        }

        /// <summary>
        /// Cleanup is queued on a background task and base.Dispose runs straight away without
        /// waiting for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Only refreshes the on/off flag; opening the device waits for
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// The device is closed on a background task, so base.TurnOff can return before the close
        /// finishes.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        #endregion


        #region dynamic properties management

        /// <summary>
        /// The base class gets the first chance; these five names are handled here only when it
        /// returns false, and any other name returns the base result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            // Each Trigger method returns false and sets errorMessage when the value has the wrong
            // type, for example an InvalidCastException from an unboxing cast.
            if (!result)
            {
                if (sInternalPropertyName == "Channels")
                {
                    result = this.TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Device")
                {
                    result = this.TriggerDevice(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BaudRate")
                {
                    result = this.TriggerBaudRate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    result = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "FrameFormat")
                {
                    result = this.TriggerFrameFormat(value, ref errorMessage);
                }
            }
            return result;
        }

        /// <summary>
        /// TriggerFrameFormat, TriggerBaudRate and TriggerDevice only store the value; the running
        /// device keeps its settings until the next InitCanBus.
        /// </summary>
        private bool TriggerFrameFormat(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_FrameFormat = (FrameFormat)Value;
                result = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return result;
        }

        private bool TriggerBaudRate(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_BaudRate = (CanBaudRates)Value;
                result = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return result;
        }

        private bool TriggerDevice(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_Device = (DriverAndDeviceConfig)Value;
                result = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Stores the switch and updates _DriverActivated directly. Because of that, a later
        /// SpDriverOnOff write with the same value is treated as no change and starts or stops
        /// nothing.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // Convert.ToBoolean also accepts "true"/"false" strings and numbers, where any
                // non-zero number counts as true.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Applies a new channel list: the shared properties are adjusted first and the routing
        /// maps rebuilt afterwards.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                CanBusChannelList list = (CanBusChannelList)Value;

                //nicht mehr verwendete sps entfernen:
                result = SetDynamicSharedProperties(list);
                // FillChannelMap reads _Property_Channels, not the list argument, so the maps
                // follow whatever the channel property holds once the trim step has run.
                FillChannelMap();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Hands the new and current channel lists to the trimmer together with the same four
        /// handlers InitDynamicProperties uses, so properties created at run time are wired like
        /// those created at load time.
        /// </summary>
        private bool SetDynamicSharedProperties(CanBusChannelList newList)
        {
            bool result = true;
            try
            {
                // Any exception is logged and reported as false; the caller still rebuilds the
                // maps afterwards.
                CanBusChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_ChannelValueReceived,  
                    SPHandler_ChannelByteArrayValueReceived, 
                    SPHandler_ChannelBitAccessValueReceived, 
                    SPHandler_ChannelValueRequestReceived, 
                    newList, _Property_Channels, 
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = false;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Rebuilds both lookups from scratch, so channels that were removed vanish from routing.
        /// In both maps the first channel in enumeration order wins, for example two channels with
        /// identifier 0x100 route every 0x100 frame to the first.
        /// </summary>
        private void FillChannelMap()
        {
            _MapMessageIdToChannelId.Clear();
            foreach (CanBusChannel ch in _Property_Channels.Values)
            {
                // The duplicate check avoids the ArgumentException that Dictionary.Add throws on
                // an existing key.
                if (!_MapMessageIdToChannelId.ContainsKey(ch.Identifier))
                {
                    _MapMessageIdToChannelId.Add(ch.Identifier, ch.ID.ToString());
                }
            }
            _channelMapNameToId.Clear();
            foreach (CanBusChannel ch in _Property_Channels.Values)
            {
                if (!_channelMapNameToId.ContainsKey(ch.Name))
                {
                    _channelMapNameToId.Add(ch.Name, ch.ID.ToString());
                }
            }
        }

        /// <summary>
        /// Values that are not boolean are ignored; conversion errors go only to the debug trace.
        /// </summary>
        private void SPHandler_TriggerVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Acts only on real transitions, so writing true while running or false while stopped does
        /// nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newDriverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Start and stop run on background tasks; _DriverActivated is updated below before
                // those tasks necessarily run.
                if (newDriverActivated && !_DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitCanBus();
                    });
                }
                else if (!newDriverActivated && _DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                // Updated even when no task was started, so the next write is compared with this
                // value.
                _DriverActivated = newDriverActivated;
            }
        }


        //old style
        private void SPHandler_ChannelValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Finds the channel name by stripping the value or raw-data suffix. For any other
            // property name it stays empty and the map lookup below finds nothing, so nothing is
            // sent.
            string propertynamenonumber = "";
            if( sharedProperty.Name.EndsWith("SpSuffixMessageValue"))
            {
                propertynamenonumber = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageValue");
            }
            else if (sharedProperty.Name.EndsWith("SpSuffixMessageRawData")) //for 1 byte per datapoint mode
            {
                propertynamenonumber = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageRawData");
            }

            // The channel must exist in both the name map and the current list; a stale map entry
            // for a removed channel is skipped.
            if (_channelMapNameToId.ContainsKey(propertynamenonumber) && _Property_Channels.Contains(_channelMapNameToId[propertynamenonumber]))
            {
                CanBusChannel ch = _Property_Channels[_channelMapNameToId[propertynamenonumber]];
                if (null != _CanWrapper)
                {
                    // Raw byte[] and DataPointByteArrayValue inputs pass through unchanged; other
                    // values are encoded with the channel's data type. Exceptions from the
                    // conversion are not caught here.
                    byte[] data = EncodeValue(value, ch.DataType);
                    _CanWrapper.SendMessage(ch.Identifier, data);

                    string sdata = "";
                    // Builds a space-separated lowercase hex string, for example {0x01, 0xAB}
                    // becomes "0x01 0xab". The same loop appears in every send path and in the
                    // receive handler.
                    foreach (byte d in data)
                    {
                        if (sdata != "") sdata = sdata + " ";
                        sdata = sdata + "0x" + d.ToString("x2");
                    }
                    _spOutDebugMessages.SendValue("Send Message: id=" + ch.Identifier.ToString() +
                            " data=" + sdata);
                }
            }
        }
        //new style: 1 datapoint per byte
        private void SPHandler_ChannelByteArrayValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes one byte of a multi-byte channel. The channel name and the 1-based byte
            // number are parsed from the property name, and -1 means the byte number could not be
            // read.
            string propertynamenonumber = HelperFunctions.GetChannelNameFromByteArraySpName(sharedProperty.Name);
            int bytenumberinArray = HelperFunctions.GetByteNumberFromByteArraySpName(sharedProperty.Name);

            // The same name-map and channel-list checks as in SPHandler_ChannelValueReceived.
            if (bytenumberinArray != -1 && _channelMapNameToId.ContainsKey(propertynamenonumber) && _Property_Channels.Contains(_channelMapNameToId[propertynamenonumber]))
            {
                CanBusChannel ch = _Property_Channels[_channelMapNameToId[propertynamenonumber]];
                if (null != _CanWrapper)
                {
                    // Only Byte channels with Count above 1 are sent; every other combination is
                    // ignored without a message.
                    if(ch.DataType == CanBusValueTypes.Byte)
                    {
                        if (ch.Count > 1)
                        {
                            // A CAN frame carries every byte, so the frame is rebuilt from
                            // LastValue and only the written byte is replaced. For example with
                            // Count 4 and cache [5, null, 7, null], writing 9 to byte 2 sends [5,
                            // 9, 7, 0].
                            byte[] tempdata = new byte[ch.Count];

                            if ( ch.LastValue == null)
                            {
                                ch.LastValue = new byte?[ch.Count];
                            }
                            // Bytes never seen are sent as 0 and stored as 0, so they count as
                            // known afterwards.
                            for (int v=0; v <ch.Count;v++)
                            {
                                tempdata[v] = 0;
                                if (((byte?[])ch.LastValue)[v].HasValue)
                                {
                                    tempdata[v] = ((byte?[])ch.LastValue)[v].Value;
                                }
                                else // null
                                {
                                    ((byte?[])ch.LastValue)[v] = 0;
                                }
                            }
                            // Only the upper limit is checked; an index error or an
                            // OverflowException from Convert.ToByte (any value above 255) lands in
                            // the empty catch and nothing is sent.
                            if(bytenumberinArray<=tempdata.Length)
                            {
                                try
                                {
                                    // The cache is updated only after the conversion succeeds, and
                                    // the frame is sent only after the cache is updated.
                                    tempdata[bytenumberinArray - 1] = Convert.ToByte(value);
                                    if(bytenumberinArray <= ((byte?[])ch.LastValue).Length)
                                    {
                                        ((byte?[])ch.LastValue)[bytenumberinArray - 1] = Convert.ToByte(value); //update 
                                    }
                                    _CanWrapper.SendMessage(ch.Identifier, tempdata);
                                    string sdata = "";
                                    foreach (byte d in tempdata)
                                    {
                                        if (sdata != "") sdata = sdata + " ";
                                        sdata = sdata + "0x" + d.ToString("x2");
                                    }
                                    _spOutDebugMessages.SendValue("Send Message: id=" + ch.Identifier.ToString() +
                                            " data=" + sdata);

                                }
                                catch (Exception e)
                                {

                                }

                            }
                        }
                    }
                }
            }
        }

        //new style: bit access
        private void SPHandler_ChannelBitAccessValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Sets or clears one bit and sends the whole value again. The channel name and bit
            // number come from the property name, and the current value comes from LastValue
            // because the frame needs every bit.
            string propertynamenonumber = HelperFunctions.GetChannelNameFromBitAccessSpName(sharedProperty.Name);
            int bitnumberinArray = HelperFunctions.GetBitNumberFromBitAccessSpName(sharedProperty.Name);

            if (bitnumberinArray != -1 && _channelMapNameToId.ContainsKey(propertynamenonumber) && _Property_Channels.Contains(_channelMapNameToId[propertynamenonumber]))
            {
                CanBusChannel ch = _Property_Channels[_channelMapNameToId[propertynamenonumber]];
                if (null != _CanWrapper)
                {
                    // Count 1 treats the frame as one integer; with Count above 1 the bit belongs
                    // to one byte of a multi-byte channel.
                    if (ch.Count == 1) // 1 datapoint per Value
                    {
                        // Before the first frame has arrived the value starts at 0, so the first
                        // bit write sends a frame with only that bit set.
                        UInt64 tempdata = 0;
                        if (ch.LastValue != null)
                        {
                            tempdata = Convert.ToUInt64(ch.LastValue);
                        }
                        try
                        {
                            // For example a UInt16 channel with LastValue 0x0005 and bit 3 set to
                            // true gives 0x000D; setting it to false would keep 0x0005.
                            UInt64 newValue = (UInt64)1 << bitnumberinArray;
                            if (Convert.ToBoolean(value))
                            {
                                tempdata |= newValue;
                            }
                            else
                            {
                                tempdata &= ~newValue;
                            }
                            // LastValue is stored as the channel's own unsigned type so that the
                            // receive handler's boxed Equals comparison matches the same type.
                            // Data types without a case here leave LastValue unchanged.
                            switch (ch.DataType)
                            {
                                
                                case CanBusValueTypes.Byte:
                                    ch.LastValue = Convert.ToByte(tempdata);
                                    break;
                                case CanBusValueTypes.UInt16:
                                case CanBusValueTypes.UInt16_ReverseBytes:
                                    ch.LastValue = Convert.ToUInt16(tempdata);
                                    break;
                                case CanBusValueTypes.Uint32:
                                case CanBusValueTypes.UInt32_SwapWords:
                                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                                case CanBusValueTypes.UInt32_ReverseBytes:
                                    ch.LastValue = Convert.ToUInt32(tempdata);
                                    break;
                                case CanBusValueTypes.Uint64:
                                case CanBusValueTypes.UInt64_ReverseHalfs:
                                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                                case CanBusValueTypes.UInt64_ReverseBytes:
                                    ch.LastValue = Convert.ToUInt64(tempdata);
                                    break;
                            }
                            // The UInt64 is encoded with the channel's data type, so only the
                            // width and byte order of that type end up on the bus.
                            byte[] data = EncodeValue(tempdata, ch.DataType);
                            _CanWrapper.SendMessage(ch.Identifier, data);
                            string sdata = "";
                            foreach (byte d in data)
                            {
                                if (sdata != "") sdata = sdata + " ";
                                sdata = sdata + "0x" + d.ToString("x2");
                            }
                            _spOutDebugMessages.SendValue("Send Message: id=" + ch.Identifier.ToString() +
                                    " data=" + sdata);
                        }
                        catch (Exception e) 
                        {
                        }

                    }
                    else
                    {
                        // Multi-byte bit writes are supported only for Byte channels; other data
                        // types are ignored.
                        if ((ch.DataType == CanBusValueTypes.Byte) && ch.Count > 1)
                        {


                            int bytenumberinArray2 = -1;
                            if (ch.Count > 0)
                            {
                                bytenumberinArray2 = HelperFunctions.GetByteNumberFromByteArraySpName(sharedProperty.Name); //==beyenumber in multibyte
                            }

                            // The same rebuild as in the byte-array handler: unknown bytes become
                            // 0 in both the frame and the cache before the one byte is changed.
                            byte[] tempdata = new byte[ch.Count];

                            if (ch.LastValue == null)
                            {
                                ch.LastValue = new byte?[ch.Count];
                            }
                            for (int v = 0; v < ch.Count; v++)
                            {
                                tempdata[v] = 0;
                                if (((byte?[])ch.LastValue)[v].HasValue)
                                {
                                    tempdata[v] = ((byte?[])ch.LastValue)[v].Value;
                                }
                                else // null
                                {
                                    ((byte?[])ch.LastValue)[v] = 0;
                                }
                            }
                            // An index or conversion error lands in the empty catch, which drops
                            // the write without sending anything.
                            if (bytenumberinArray2 <= tempdata.Length)
                            {
                                try
                                {
                                    byte ndata = tempdata[bytenumberinArray2 - 1];
                                    // Example: bit 6 gives mask 0x40; setting it on 0x05 gives
                                    // 0x45, and clearing it ANDs with 0xBF.
                                    byte newValue = (byte)(1 << bitnumberinArray);
                                    if (Convert.ToBoolean(value))
                                    {
                                        ndata |= newValue;
                                    }
                                    else
                                    {
                                        ndata &= (byte)~newValue;
                                    }
                                    tempdata[bytenumberinArray2 - 1] = ndata;
                                    if (bytenumberinArray2 <= ((byte?[])ch.LastValue).Length)
                                    {
                                        ((byte?[])ch.LastValue)[bytenumberinArray2 - 1] = ndata; //update 
                                    }

                                    _CanWrapper.SendMessage(ch.Identifier, tempdata);
                                    string sdata = "";
                                    foreach (byte d in tempdata)
                                    {
                                        if (sdata != "") sdata = sdata + " ";
                                        sdata = sdata + "0x" + d.ToString("x2");
                                    }
                                    _spOutDebugMessages.SendValue("Send Message: id=" + ch.Identifier.ToString() +
                                            " data=" + sdata);

                                }
                                catch
                                {

                                }

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles the request property: it resolves the channel and asks the wrapper for that
        /// identifier's message. The reply is not handled here.
        /// </summary>
        private void SPHandler_ChannelValueRequestReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string propertynamenonumber = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageValue");
            if (_channelMapNameToId.ContainsKey(propertynamenonumber) && _Property_Channels.Contains(_channelMapNameToId[propertynamenonumber]))
            {
                CanBusChannel ch = _Property_Channels[_channelMapNameToId[propertynamenonumber]];
                if (null != _CanWrapper)
                {
                    // Does nothing while the driver is stopped, because the wrapper is null then.
                    _CanWrapper.RequestMessage(ch.Identifier);
                }
            }
        }

        /// <summary>
        /// Turns an outgoing value into frame bytes. Null gives an empty array, and raw byte[] or
        /// DataPointByteArrayValue are passed through whatever the data type. Other values are
        /// converted to a number and laid out by dataType; a type matched by no case returns the
        /// empty array. Conversion overflows throw to the caller.
        /// </summary>
        private byte[] EncodeValue(object value, CanBusValueTypes dataType)
        {
            byte[] encodedValue = new byte[0];
            // Checked before the type tests because GetType on null would throw.
            if (value == null)
            {
                return new byte[0];
            }
            // Raw data skips the data-type encoding, so the raw-data property can send any byte
            // layout.
            if (value.GetType() == typeof(byte[]))
            {
                return (byte[])value;
            }
            if (value.GetType() == typeof(DataPointByteArrayValue)) //new style
            {
                return ((DataPointByteArrayValue)value).GetDataPointByteArrayValue();
            }
            // BitConverter.GetBytes follows the host byte order. On a little-endian host the plain
            // types are reversed to big-endian, and the ReverseBytes types are kept little-endian.
            // For example UInt16 0x1234 is sent as [12 34], while UInt16_ReverseBytes is sent as
            // [34 12].
            switch (dataType)
            {
                case CanBusValueTypes.Byte:
                    // Convert.ToByte throws OverflowException for values above 255 or below 0.
                    encodedValue = new byte[] { Convert.ToByte(value) };
                    break;
                case CanBusValueTypes.Int16:
                case CanBusValueTypes.UInt16:
                    if (dataType == CanBusValueTypes.Int16)
                    {
                        // The value is first turned into a .NET number and then narrowed; Convert
                        // rounds halves to even (2.5 becomes 2) and throws when out of range.
                        encodedValue = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt16)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Reverses the host's little-endian bytes into big-endian order.
                    Array.Reverse(encodedValue);
                    break;
                case CanBusValueTypes.Int16_ReverseBytes:
                case CanBusValueTypes.UInt16_ReverseBytes:
                    if (dataType == CanBusValueTypes.Int16_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt16_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // No reversal here, so the host's little-endian order is sent.
                    break;
                case CanBusValueTypes.Int32:
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.Float:
                    if (dataType == CanBusValueTypes.Int32)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Uint32)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Float)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Float uses the same reversal, so its IEEE bytes are sent most significant
                    // first.
                    Array.Reverse(encodedValue);
                    break;
                case CanBusValueTypes.Int32_ReverseBytes:
                case CanBusValueTypes.UInt32_ReverseBytes:
                case CanBusValueTypes.Float_ReverseBytes:
                    if (dataType == CanBusValueTypes.Int32_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt32_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Float_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }

                    break;
                case CanBusValueTypes.Int32_SwapWords:
                case CanBusValueTypes.UInt32_SwapWords:
                case CanBusValueTypes.Float_SwapWords:
                    if (dataType == CanBusValueTypes.Int32_SwapWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt32_SwapWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Float_SwapWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // 0x11223344 gives [44 33 22 11] from BitConverter, [11 22 33 44] after the
                    // full reverse and [22 11 44 33] after the pair swaps: each word is
                    // little-endian and the high word comes first.
                    Array.Reverse(encodedValue);
                    Array.Reverse(encodedValue, 0, 2);
                    Array.Reverse(encodedValue, 2, 2);
                    break;
                case CanBusValueTypes.Int32_SwapBytesAndWords:
                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                case CanBusValueTypes.Float_SwapBytesAndWords:
                    if (dataType == CanBusValueTypes.Int32_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt32_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Float_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // The extra full reverse turns [22 11 44 33] into [33 44 11 22]: the low word
                    // comes first and each word is big-endian.
                    Array.Reverse(encodedValue);
                    Array.Reverse(encodedValue, 0, 2);
                    Array.Reverse(encodedValue, 2, 2);
                    Array.Reverse(encodedValue);
                    break;

                case CanBusValueTypes.Int64:
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.Double:
                    if (dataType == CanBusValueTypes.Int64)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Uint64)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Double)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Full big-endian order for the 64-bit integer and double types.
                    Array.Reverse(encodedValue);
                    break;
                case CanBusValueTypes.Int64_ReverseBytes:
                case CanBusValueTypes.UInt64_ReverseBytes:
                case CanBusValueTypes.Double_ReverseBytes:
                    if (dataType == CanBusValueTypes.Int64_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt64_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Double_ReverseBytes)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }

                    break;
                case CanBusValueTypes.Int64_ReverseHalfs:
                case CanBusValueTypes.UInt64_ReverseHalfs:
                case CanBusValueTypes.Double_ReverseHalfs:
                    if (dataType == CanBusValueTypes.Int64_ReverseHalfs)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt64_ReverseHalfs)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Double_ReverseHalfs)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // 0x1122334455667788 becomes [22 11 44 33 66 55 88 77]: words in big-endian
                    // order, each word little-endian.
                    Array.Reverse(encodedValue);
                    Array.Reverse(encodedValue, 0, 2);
                    Array.Reverse(encodedValue, 2, 2);
                    Array.Reverse(encodedValue, 4, 2);
                    Array.Reverse(encodedValue, 6, 2);
                    break;
                case CanBusValueTypes.Int64_SwapBytesAndWords:
                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                case CanBusValueTypes.Double_SwapBytesAndWords:
                    if (dataType == CanBusValueTypes.Int64_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.UInt64_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (dataType == CanBusValueTypes.Double_SwapBytesAndWords)
                    {
                        encodedValue = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // The closing reverse gives [77 88 55 66 33 44 11 22]: words in little-endian
                    // order, each word big-endian.
                    Array.Reverse(encodedValue);
                    Array.Reverse(encodedValue, 0, 2);
                    Array.Reverse(encodedValue, 2, 2);
                    Array.Reverse(encodedValue, 4, 2);
                    Array.Reverse(encodedValue, 6, 2);
                    Array.Reverse(encodedValue);
                    break;

            }

            return encodedValue;
        }

        /// <summary>
        /// Opens the device with the current Device, BaudRate and FrameFormat settings, attaches
        /// the frame and debug handlers, publishes the connection state and starts the reconnect
        /// timer. It runs on background tasks and, when reconnecting, inside the timer's lock.
        /// </summary>
        private void InitCanBus()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int nTickCount = Environment.TickCount;
            // Cleared first so that a timer tick after this start is not ignored because of an
            // earlier CleanUp.
            _StopRequested = false;
            // A new wrapper replaces any earlier one without closing it here; the reconnect path
            // and SPHandler_DriverOnOff call CleanUp first.
            _CanWrapper = new ComponentUtils.CanBus.IxxatSupport();
            try
            {
                _Connected = false;
                string errorMsg;
                bool extended = (_Property_FrameFormat == FrameFormat.Extended29Bit);
                // Device serial and channel come from the Device property; the frame format is
                // reduced to a single extended flag.
                bool initSuccess = _CanWrapper.Init(_Property_Device.IxxatDeviceSerial, _Property_Device.IxxatChannel, extended, _Property_BaudRate, out errorMsg);
                if (initSuccess)
                {
                    // Init can succeed while the channel still reports a bad state, so the
                    // connection flag comes from ChannelStateOk and not from initSuccess.
                    _Connected = _CanWrapper.ChannelStateOk();

                    // Handlers are attached only after a successful Init; after a failure the
                    // wrapper exists but raises nothing into this component.
                    _CanWrapper.OnCanMessage += _CanWrapper_CanMessageReceived;
                    _CanWrapper.OnDebug += _CanWrapper_OnDebug;
                    PrintMessageToDebugSp("Init done.", false);
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing the device: " + errorMsg, true);
                }

                if (_Connected)
                    PrintMessageToDebugSp("Channel enabled", false);
                else
                    PrintMessageToDebugSp("Error: Channel not enabled.", false);

                // Publishes the result of this attempt, so the data point shows false after a
                // failed init.
                _spOutDriverState.SendValue(_Connected);

                // Started whether Init succeeded or not, so the 5-second check can retry a failed
                // start.
                StartConnectionTimer();
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Exception initializing the device: " + e.Message, true);
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - nTickCount));
        }

        string lastDebugMessage = "";
        /// <summary>
        /// Forwards wrapper debug text. Unless verbose mode is on, a message identical to the
        /// previous one is dropped, so "A", "A", "B", "A" prints A, B, A.
        /// </summary>
        private void _CanWrapper_OnDebug(DebugEventArgs Args)
        {
            bool print = true;
            if (!_Verbose)
            {
                // A null message never equals the stored text, so it is printed, and it is stored
                // as an empty string.
                if (lastDebugMessage.Equals(Args.message))
                {

                    print = false;
                }
            }
            if (print)
            { 
                PrintMessageToDebugSp(Args.message, false, Args.verbose);
                lastDebugMessage = Args.message ?? "";
            }
            
        }

        /// <summary>
        /// Handles a frame from the wrapper. The first block only logs it and swallows errors; the
        /// second routes it by identifier, decodes it and publishes changed values, and reports any
        /// failure to the debug output.
        /// </summary>
        private void _CanWrapper_CanMessageReceived(object sender, EventArgs e)
        {
            CanMessageReceiveArgs Args = e as CanMessageReceiveArgs;
            try
            {
                //Message Debugging:
                string sdata = "";
                // Logging is skipped when the event args are not CanMessageReceiveArgs or carry no
                // data.
                if (Args != null && Args.Data != null)
                {
                    foreach (byte d in Args.Data)
                    {
                        if (sdata != "") sdata = sdata + " ";
                        sdata = sdata + "0x" + d.ToString("x2");
                    }
                    _spOutDebugMessages.SendValue("Received: id=" + Args.Identifier.ToString() +
                        " FrameType=" + Args.FrameType.ToString() +
                        " Error=" + Args.Error.ToString() +
                        " Data=" + sdata);
                }
            }
            catch (Exception ex)
            {

            }


            try
            {
                // Frames whose identifier belongs to no channel are dropped here without a
                // message.
                if (_MapMessageIdToChannelId.ContainsKey(Args.Identifier))
                {
                    string id = _MapMessageIdToChannelId[Args.Identifier];

                    CanBusChannel ch = null;
                    if (_Property_Channels.Contains(id)) ch = _Property_Channels[id];

                    if (null != ch)
                    {
                        SharedProperty sharedProperty;
                        switch (Args.FrameType)
                        {
                            // Only data frames are decoded; remote, error, info and other frame
                            // types fall to the empty cases below.
                            case MsgFrameType.MSG_TYPE_DATA:

                                //visu mode: it sends 
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageRawData"));
                                if (sharedProperty != null)
                                {
                                    DataPointByteArrayValue ssss = new DataPointByteArrayValue();
                                    ssss.SetDataPointByteArrayValue(Args.Data);

                                    sharedProperty.SendValue(ssss);
                                }



                                // for each byte 1 datapoint or 1 datapoint total mode
                                if (ch.Count == 1)
                                {

                                    // Count 1 decodes the whole frame into one value; for example
                                    // a UInt16 frame [01 02] gives 258.
                                    object vv = ConvertCanbusMessageToValue(ch, Args.Data);
                                    // Equals on boxed values also compares types, so LastValue
                                    // must hold the same type that decoding returns, which the
                                    // bit-write handler keeps as well.
                                    if (!vv.Equals(ch.LastValue)) //send only on value change
                                    {
                                        ch.LastValue = vv;

                                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageValue"));
                                        if (sharedProperty != null)
                                        {
                                            sharedProperty.SendValue(GetCastedValue(vv, ch.DataType));
                                        }

                                        // For the 258 example, bits 1 and 8 are published as true
                                        // and every other bit as false.
                                        if (ch.BitAccess)
                                        {
                                            bool[] bitvalues = GetBits(ch, vv);

                                            if (bitvalues != null)
                                            {
                                                byte bits = GetBitCount(ch);
                                                for (int b = 0; b < bits; b++)
                                                {
                                                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetBitAccessChannelName(ch.Name, b));
                                                    if (sharedProperty != null)
                                                    {
                                                        sharedProperty.SendValue(new DataPointBooleanValue(bitvalues[b]));
                                                    }
                                                }
                                            }
                                        }



                                    }
                                }
                                else //new style: 1 byte byte per datapoint
                                {
                                    // The cache holds nullable bytes so that the first frame after
                                    // a start or a channel change publishes every byte.
                                    if (ch.LastValue == null)
                                    {
                                        ch.LastValue = new byte?[ch.Count];
                                        for (int i = 0; i < ch.Count; i++)
                                        {
                                            ((byte?[])ch.LastValue)[i] = null;
                                        }
                                    }
                                    // Bytes are indexed from 0 here and named from 1 in the
                                    // properties, which is why the name is built with
                                    // multiByteCounter + 1.
                                    for (byte multiByteCounter = 0; multiByteCounter < ch.Count; multiByteCounter++)
                                    {
                                        object vv = ConvertCanbusMessageToValue(ch, Args.Data, multiByteCounter);
                                        // A boxed byte never equals null, so bytes that are still
                                        // unknown always count as changed; the cast below expects
                                        // the channel to decode to a byte.
                                        if (!vv.Equals(((byte?[])ch.LastValue)[multiByteCounter])) //send only on value change
                                        {
                                            ((byte?[])ch.LastValue)[multiByteCounter] = (byte)vv;

                                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiByteChannelName(ch.Name, multiByteCounter + 1, "SpSuffixMessageValue"));
                                            if (sharedProperty != null)
                                            {
                                                sharedProperty.SendValue(GetCastedValue(vv, ch.DataType));
                                            }

                                            if (ch.BitAccess)
                                            {
                                                bool[] bitvalues = GetBits(ch, vv);

                                                if (bitvalues != null)
                                                {
                                                    byte bits = GetBitCount(ch);
                                                    for (int b = 0; b < bits; b++)
                                                    {
                                                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiByteBitAccessChannelName(ch.Name, multiByteCounter + 1, b));
                                                        if (sharedProperty != null)
                                                        {
                                                            sharedProperty.SendValue(new DataPointBooleanValue(bitvalues[b]));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // These frame types are received and logged above but produce no data
                            // point updates.
                            case MsgFrameType.MSG_TYPE_RTR_EXTENDED:
                            case MsgFrameType.MSG_TYPE_RTR_STANDARD:
                            case MsgFrameType.MSG_TYPE_ERROR:
                            case MsgFrameType.MSG_TYPE_ISO_DATA:
                            case MsgFrameType.MSG_TYPE_INFO:
                            case MsgFrameType.MF_TIMER_OVERRUN:
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here, including too-short frames during decoding, are reported to the
                // debug output and the trace, and the frame is dropped.
                PrintMessageToDebugSp("MessageReceived Handler Exception: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Splits a decoded unsigned value into bits, with index 0 as the least significant. For
        /// example Byte 0xA5 gives true, false, true, false, false, true, false, true. Signed and
        /// float types return null and the caller skips them.
        /// </summary>
        private bool[] GetBits(CanBusChannel channel, object val)
        {
            bool[] tempdata = null;
            object newval = null;
            switch (channel.DataType)
            {
                case CanBusValueTypes.Byte:
                    tempdata = new bool[8];
                    newval = (byte)0;
                    // The unboxing cast needs the exact boxed type, such as a byte for Byte
                    // channels, and throws InvalidCastException otherwise.
                    newval = (byte)val;
                    break;
                case CanBusValueTypes.UInt16:
                case CanBusValueTypes.UInt16_ReverseBytes:
                    tempdata = new bool[16];
                    newval = (UInt16)0;
                    newval = (UInt16)val;
                    break;
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.UInt32_SwapWords:
                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                case CanBusValueTypes.UInt32_ReverseBytes:
                    newval = (UInt32)0;
                    newval = (UInt32)val;
                    tempdata = new bool[32];
                    break;
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.UInt64_ReverseHalfs:
                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                case CanBusValueTypes.UInt64_ReverseBytes:
                    newval = (UInt64)0;
                    newval = (UInt64)val;
                    tempdata = new bool[64];
                    break;
            }
            // Each bit is tested against a 64-bit mask, so the same loop works for every width.
            if (tempdata != null)
            {
                for (int i = 0; i < tempdata.Length; i++)
                {
                    UInt64 v = Convert.ToUInt64(newval);
                    UInt64 x = v & ((UInt64)1 << i);
                    tempdata[i] = (x != 0) ? true : false;
                }
            }
            return tempdata;
        }

        /// <summary>
        /// The inverse of EncodeValue for received frames. Multi-byte types always read from the
        /// start of the frame and ignore byteNumber, and a frame shorter than the type's size makes
        /// Array.Copy throw. Byte returns null when byteNumber lies past the end of the frame, and
        /// any data type without a case also returns null.
        /// </summary>
        private object ConvertCanbusMessageToValue(CanBusChannel channel, byte[] dataBytes, byte byteNumber = 0) 
            // byteNumber: useable in byte per datapoint mode (countable from 0)
        {
            object castedResult = null;
            byte[] tempBytes;

            switch (channel.DataType)
            {
                case CanBusValueTypes.Byte:
                    // For example a 3-byte frame accepts byteNumber 0 to 2.
                    if (byteNumber < dataBytes.Length) //e.g. length 1, byteNumber 0
                    {
                        castedResult = dataBytes[byteNumber];
                    }
                    break;
                case CanBusValueTypes.Int16:
                case CanBusValueTypes.UInt16:

                    // Only the first two bytes are used; any further bytes in the frame are
                    // ignored.
                    tempBytes = new byte[2];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 2);
                    // The frame is big-endian, so it is reversed before BitConverter reads it in
                    // little-endian host order.
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int16)
                    {
                        castedResult = BitConverter.ToInt16(tempBytes, 0);
                    }
                    else
                    {
                        castedResult = BitConverter.ToUInt16(tempBytes, 0);
                    }
                    
                    break;
                case CanBusValueTypes.Int16_ReverseBytes:
                case CanBusValueTypes.UInt16_ReverseBytes:

                    // Already little-endian, so BitConverter reads these bytes unchanged.
                    tempBytes = new byte[2];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 2);
                    if (channel.DataType == CanBusValueTypes.Int16_ReverseBytes)
                    {
                        castedResult = BitConverter.ToInt16(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt16_ReverseBytes)
                    {
                        castedResult = BitConverter.ToUInt16(tempBytes, 0);
                    }
                    
                    break;
                case CanBusValueTypes.Int32:
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.Float:

                    tempBytes = new byte[4];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 4);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int32)
                    {
                        castedResult = BitConverter.ToInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Uint32)
                    {
                        castedResult = BitConverter.ToUInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Float)
                    {
                        castedResult = BitConverter.ToSingle(tempBytes, 0);
                    }
                    break;
                case CanBusValueTypes.Int32_ReverseBytes:
                case CanBusValueTypes.UInt32_ReverseBytes:
                case CanBusValueTypes.Float_ReverseBytes:
                    tempBytes = new byte[4];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 4);
                    if (channel.DataType == CanBusValueTypes.Int32_ReverseBytes)
                    {
                        castedResult = BitConverter.ToInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt32_ReverseBytes)
                    {
                        castedResult = BitConverter.ToUInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Float_ReverseBytes)
                    {
                        castedResult = BitConverter.ToSingle(tempBytes, 0);
                    }
                    break;
                case CanBusValueTypes.Int32_SwapWords:
                case CanBusValueTypes.UInt32_SwapWords:
                case CanBusValueTypes.Float_SwapWords:
                    // [22 11 44 33] becomes [11 22 33 44] after the pair swaps and [44 33 22 11]
                    // after the full reverse, which reads as 0x11223344, matching the SwapWords
                    // encoder.
                    tempBytes = new byte[4];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 4);
                    Array.Reverse(tempBytes, 0, 2);
                    Array.Reverse(tempBytes, 2, 2);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int32_SwapWords)
                    {
                        castedResult = BitConverter.ToInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt32_SwapWords)
                    {
                        castedResult = BitConverter.ToUInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Float_SwapWords)
                    {
                        castedResult = BitConverter.ToSingle(tempBytes, 0);
                    }
                    break;
                case CanBusValueTypes.Int32_SwapBytesAndWords:
                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                case CanBusValueTypes.Float_SwapBytesAndWords:
                    // [33 44 11 22] becomes [22 11 44 33], then [11 22 33 44], then [44 33 22 11],
                    // which reads as 0x11223344 again.
                    tempBytes = new byte[4];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 4);
                    Array.Reverse(tempBytes);
                    Array.Reverse(tempBytes, 0, 2);
                    Array.Reverse(tempBytes, 2, 2);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int32_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt32_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToUInt32(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Float_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToSingle(tempBytes, 0);
                    }
                    break;
                case CanBusValueTypes.Int64:
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.Double:
                    tempBytes = new byte[8];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 8);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int64)
                    {
                        castedResult = BitConverter.ToInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Uint64)
                    {
                        castedResult = BitConverter.ToUInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Double)
                    {
                        castedResult = BitConverter.ToDouble(tempBytes, 0);
                    }
                    break;

                case CanBusValueTypes.Int64_ReverseBytes:
                case CanBusValueTypes.UInt64_ReverseBytes:
                case CanBusValueTypes.Double_ReverseBytes:
                    tempBytes = new byte[8];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 8);
                    if (channel.DataType == CanBusValueTypes.Int64_ReverseBytes)
                    {
                        castedResult = BitConverter.ToInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt64_ReverseBytes)
                    {
                        castedResult = BitConverter.ToUInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Double_ReverseBytes)
                    {
                        castedResult = BitConverter.ToDouble(tempBytes, 0);
                    }
                    break;
                case CanBusValueTypes.Int64_ReverseHalfs:
                case CanBusValueTypes.UInt64_ReverseHalfs:
                case CanBusValueTypes.Double_ReverseHalfs:
                    // [22 11 44 33 66 55 88 77] has each pair swapped and is then fully reversed,
                    // which reads back as 0x1122334455667788.
                    tempBytes = new byte[8];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 8);
                    Array.Reverse(tempBytes, 0, 2);
                    Array.Reverse(tempBytes, 2, 2);
                    Array.Reverse(tempBytes, 4, 2);
                    Array.Reverse(tempBytes, 6, 2);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int64_ReverseHalfs)
                    {
                        castedResult = BitConverter.ToInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt64_ReverseHalfs)
                    {
                        castedResult = BitConverter.ToUInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Double_ReverseHalfs)
                    {
                        castedResult = BitConverter.ToDouble(tempBytes, 0);
                    }
                    break;

                case CanBusValueTypes.Int64_SwapBytesAndWords:
                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                case CanBusValueTypes.Double_SwapBytesAndWords:
                    tempBytes = new byte[8];
                    Array.Copy(dataBytes, 0, tempBytes, 0, 8);
                    Array.Reverse(tempBytes);
                    Array.Reverse(tempBytes, 0, 2);
                    Array.Reverse(tempBytes, 2, 2);
                    Array.Reverse(tempBytes, 4, 2);
                    Array.Reverse(tempBytes, 6, 2);
                    Array.Reverse(tempBytes);
                    if (channel.DataType == CanBusValueTypes.Int64_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.UInt64_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToUInt64(tempBytes, 0);
                    }
                    else if (channel.DataType == CanBusValueTypes.Double_SwapBytesAndWords)
                    {
                        castedResult = BitConverter.ToDouble(tempBytes, 0);
                    }
                    break;

            }

            return castedResult;
        }

        /// <summary>
        /// Wraps a decoded value in the data-point type that matches its width and sign before
        /// publishing it. Raw byte[] and null pass through unchanged.
        /// </summary>
        private object GetCastedValue(object value, CanBusValueTypes type)
        {
            object result = null;
            if (value == null)
            {
                return null;
            }
            // A raw array has no data-type wrapper, so it is returned as-is.
            if (value.GetType() == typeof(byte[]))
            {
                return value;
            }
            switch (type)
            {
                case CanBusValueTypes.Byte:
                    result = new DataPoint8BitUnsignedValue((byte)value);
                    break;
                case CanBusValueTypes.Float:
                case CanBusValueTypes.Float_ReverseBytes:
                case CanBusValueTypes.Float_SwapWords:
                case CanBusValueTypes.Float_SwapBytesAndWords:
                    result = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
                    break;
                case CanBusValueTypes.Double:
                case CanBusValueTypes.Double_ReverseBytes:
                case CanBusValueTypes.Double_ReverseHalfs:
                case CanBusValueTypes.Double_SwapBytesAndWords:
                    // Every double not above float.MaxValue is published as a 4-octet float, which
                    // loses precision: 0.1 becomes about 0.100000001490116.
                    if (((Double)value) <= Convert.ToDouble(float.MaxValue)) //also fit into float
                    {
                        result = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
                    }
                    else
                    {
                        result = Convert.ToDouble(value);
                    }
                    break;
                case CanBusValueTypes.Int16:
                case CanBusValueTypes.Int16_ReverseBytes:
                    result = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
                    break;
                case CanBusValueTypes.Int32:
                case CanBusValueTypes.Int32_ReverseBytes:
                case CanBusValueTypes.Int32_SwapBytesAndWords:
                case CanBusValueTypes.Int32_SwapWords:
                    result = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
                    break;
                case CanBusValueTypes.Int64:
                case CanBusValueTypes.Int64_ReverseBytes:
                case CanBusValueTypes.Int64_ReverseHalfs:
                case CanBusValueTypes.Int64_SwapBytesAndWords:
                    result = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
                    break;
                case CanBusValueTypes.UInt16:
                case CanBusValueTypes.UInt16_ReverseBytes:
                    result = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                    break;
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.UInt32_ReverseBytes:
                case CanBusValueTypes.UInt32_SwapBytesAndWords:
                case CanBusValueTypes.UInt32_SwapWords:
                    result = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
                    break;
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.UInt64_ReverseBytes:
                case CanBusValueTypes.UInt64_ReverseHalfs:
                case CanBusValueTypes.UInt64_SwapBytesAndWords:
                    {
                        // Values up to Int64.MaxValue are published as signed 8-octet values; 2^63
                        // and above are published as a plain UInt64.
                        if (((UInt64)value) <= (UInt64)Int64.MaxValue)
                        {
                            result = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
                        }
                        else
                        {
                            result = Convert.ToUInt64(value);
                        }
                        break;
                    }
                // Any other type is published as the decoded object without a wrapper.
                default:
                    result = value;
                    break;

            }
            return result;
        }
        
        #region timer management

        //reconnect timer
        private void StartConnectionTimer()
        {
            // Any earlier timer is disposed first, so repeated inits do not leave two timers
            // running.
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }
            _StopRequestedConnectionTimer = false;
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            // A 5000 ms interval: a lost channel is noticed within about five seconds.
            _CyclicCheckAndReconnectTimer.Interval = 5000;
            // Removing before adding keeps the handler attached once.
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }
        /// <summary>
        /// Sets the flag before stopping, because a System.Timers.Timer can still raise Elapsed
        /// after Stop; such a late tick sees the flag and returns.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread every 5 seconds. It checks the channel, rebuilds the
        /// connection when the check fails, and publishes DriverState only on a change.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_ReconnectLock)
            {
                // No check while the component is stopping, the driver is switched off or no
                // wrapper exists.
                if (_StopRequested || _StopRequestedConnectionTimer || !_DriverActivated || null == _CanWrapper)
                {
                    return;
                }
                // A failed check triggers a full CleanUp and InitCanBus inside this lock, and
                // InitCanBus starts a new timer in place of the one CleanUp disposed.
                bool tempConnected = _CanWrapper.ChannelStateOk();
                if (!tempConnected) //try to reestablish connection
                {
                    // CleanUp takes _ReconnectLock again, which works because Monitor locks are
                    // reentrant on the same thread.
                    CleanUp();
                    InitCanBus();
                    if (null != _CanWrapper)
                    {
                        tempConnected = _CanWrapper.ChannelStateOk();
                    }
                }
                // On the reconnect path _Connected already holds InitCanBus's result, which was
                // already published, so a second send happens only if the state changed between
                // the two checks.
                if (!_Connected & tempConnected)
                {
                    _spOutDriverState.SendValue(true); //connected
                }
                else if (_Connected && !tempConnected)
                {
                    _spOutDriverState.SendValue(false); //disconnected 
                }
                _Connected = tempConnected;
            }
        }

        #endregion
       
          #region user interface

        /// <summary>
        /// Makes the component's data points appear in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        #endregion
      
        #region help functions

        /// <summary>
        /// The connection description is built by CanBusConnectionComponentInfoCreator from this
        /// component and the lazily built list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return CanBusConnectionComponentInfoCreator.Create(this, lst);
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Sends text to the Debug output and, when trace is true, also writes it to the debug
        /// error trace with a "CAN: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool trace, bool verbose=false)
        {
            // Non-verbose messages are always shown; verbose ones only while _Verbose is set.
            if (!verbose || (verbose && _Verbose))
            {
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(message);
                }

                if (trace)
                    SimpleTrace.DebugError("CAN: " + message);
            }
        }
        #endregion
        
        #region external functions

        /// <summary>
        /// Reports this component as a connection component to the framework.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
        #endregion
    }
}
