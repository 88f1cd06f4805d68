using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.TTN;
using Sydefen.Definitions.TTNv2;
using Sydefen.ComponentProvider.Components.MqttClient;
using HelperFunctions = Sydefen.Definitions.TTNv2.HelperFunctions;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.TTNv2
{
    /// <summary>
    /// Component whose per-channel shared property names all come from
    /// HelperFunctions.GetSpNameFromDevice or GetSpNameFromDeviceField, so creation, lookup,
    /// display naming and message routing must keep using the same suffix strings.
    /// </summary>
    public class TTNv2Component : SydefenComponent
    {
        /// <summary>
        /// Replaced by a new client on each InitTTNv2 run and only closed, not cleared, by CleanUp;
        /// the downlink handlers return early while it is still null, before the first
        /// initialisation.
        /// </summary>
        private MqttClientWrapper _mqtt = null;
        private bool StopRequested = false;
        /// <summary>
        /// Set through the DebugVerbose shared property; while false, PrintMessageToDebugSp drops
        /// every message flagged verbose-only, which covers the per-message receive log and the
        /// MQTT client's own debug output.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// The initial true is overwritten from the persisted DriverOnOff property in AfterLoad and
        /// TurnOn; it decides whether InitTTNv2 runs after startup and makes all downlink and field
        /// handlers ignore writes while false.
        /// </summary>
        private bool DriverActivated = true;

        /// <summary>
        /// Maps an uplink topic "&lt;ApplicationId&gt;/devices/&lt;DeviceId&gt;/up" to every
        /// channel with that DeviceId; it stays null until FillChannelMap has run, and OnMessage
        /// reads it for every message.
        /// </summary>
        private Dictionary<string, List<TTNv2Channel>> _mapTopicTochannel = null;
        /// <summary>
        /// Channel name to channel ID string, rebuilt by FillChannelMap; when two channels share a
        /// name, the first one in the channel list wins.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        private Dictionary<SharedPropertyID, TTNv2Channel> _mapSpIdToChannel = null;

        //SharedProperties
        SharedProperty _spOutDebug = null;
        SharedProperty _spInVerbose = null;
        SharedProperty _spOutState = null;
        /// <summary>
        /// Profiles keyed by ID, refreshed from the Profiles list in InitDynamicProperties and
        /// InitTTNv2 and passed to the helper that expands a profile into its field paths, so it
        /// must be current before field shared property names are computed.
        /// </summary>
        private Dictionary<int, DeviceProfile> _ProfilesById = new Dictionary<int, DeviceProfile>();
        SharedProperty _spInOutDriverOnOff = null;

        //Property: Channel Devices
        public TTNv2ChannelList _Property_Devices
        {
            // Backed by the component's property store under the key registered in
            // InitStaticProperties; the explicit cast throws InvalidCastException if another type
            // was stored under that key.
            get { return (TTNv2ChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        //Property: DeviceProfilList
        public DeviceProfileList _Property_DeviceProfiles
        {
            get { return (DeviceProfileList)GetValue("Profiles"); }
            set { SetValue("Profiles", value); }
        }

        //Property: Connection
        public TTNConnectionConfig _Property_Connection
        {
            get { return (TTNConnectionConfig)GetValue("Connection"); }
            set 
            { 
                SetValue("Connection", value); 
            }
        }

        //Property: DriverOnOff
        public bool _Property_DriverOnOff
        {
            // Unboxing cast: the stored value must be a bool, which the default false registered
            // in InitStaticProperties guarantees until something else is stored.
            get { return (bool)GetValue("DriverOnOff"); }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Registers the four configurable properties with empty or false defaults and the four
        /// static shared properties: driver switch, debug text, verbose switch and connection
        /// state.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(TTNv2ChannelList), 0, new TTNv2ChannelList());
            AddProperty("Profiles", typeof(DeviceProfileList), 0, new DeviceProfileList());
            AddProperty("Connection", typeof(TTNConnectionConfig), 0, new TTNConnectionConfig());
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // The driver switch both publishes a DataPointBooleanValue and accepts a plain bool or
            // a DataPointBooleanValue; writes are routed to SPHandler_DriverOnOff, which starts or
            // stops the connection on a change.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue),
            new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            

            // Output-only text channel that PrintMessageToDebugSp writes all diagnostic messages
            // to.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose",
            new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            // Output-only connection state: null while no connection result is known, otherwise
            // the connected flag reported by OnConnectionChanged.
            _spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool), null, true);

            // The channel list keeps a reference to the profile list; the link is set again in
            // AfterLoad and after each trigger that replaces channels or profiles, because either
            // property value can be swapped for a new object.
            _Property_Devices._DeviceProfiles = _Property_DeviceProfiles;
        }

        /// <summary>
        /// Runs once every component is on: resets State to unknown, starts the connection on a
        /// background task if the driver is active, and then publishes the current driver flag so
        /// the switch reflects it.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Null marks the state as unknown until the client raises OnConnectionChanged.
            _spOutState.SendValue(null);

            if (DriverActivated)
            {
                // Connecting runs on a thread-pool task so startup is not blocked; the driver flag
                // sent below can therefore go out before the connection attempt finishes.
                Task.Factory.StartNew(() =>
                {
                    InitTTNv2();
                });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Turns a dynamic shared property's internal name into a localised display name by
        /// matching its suffix. Example: "Sensor1_Value" ends with "_Value", so TranslateDynSpName
        /// keeps "Sensor1" and appends the resource text for "TTN.SpNameSuffix_Value". Each listed
        /// suffix begins with an underscore and none is the tail of another (a name ending in
        /// "_TTNMetaGatewaysTimestamp" does not end in "_TTNMetaGatewaysTime"), so the order of the
        /// checks does not change the result.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looked up before the translation so the finished display name can also be copied
            // onto the live shared property at the end.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                // If no suffix matches, spinf.DisplayName keeps whatever the caller put there.
                if (spName.EndsWith("_Value"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Value", "TTN.SpNameSuffix_Value");
                }
                else if (spName.EndsWith("_Payload"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Payload", "TTN.SpNameSuffix_RawPayload");
                }
                else if (spName.EndsWith("_Timestamp"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Timestamp", "TTN.SpNameSuffix_TimeStamp");
                }
                else if (spName.EndsWith("_Qos"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Qos", "TTN.SpNameSuffix_Qos");
                }
                else if (spName.EndsWith("_TTNDeviceId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNDeviceId", "TTN.SpNameSuffix_TTN_DeviceId");
                }
                else if (spName.EndsWith("_TTNAppId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNAppId", "TTN.SpNameSuffix_TTN_AppId");
                }
                else if (spName.EndsWith("_TTNSerial"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNSerial", "TTN.SpNameSuffix_TTN_Serial");
                }
                else if (spName.EndsWith("_TTNPort"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNPort", "TTN.SpNameSuffix_TTN_Port");
                }
                else if (spName.EndsWith("_TTNCounter"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNCounter", "TTN.SpNameSuffix_TTN_Counter");
                }
                else if (spName.EndsWith("_TTNPayloadRawString"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNPayloadRawString", "TTN.SpNameSuffix_TTN_PayloadRawString");
                }
                else if (spName.EndsWith("_TTNPayloadRawBytes"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNPayloadRawBytes", "TTN.SpNameSuffix_TTN_PayloadRawBytes");
                }
                else if (spName.EndsWith("_TTNPayloadFields"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNPayloadFields", "TTN.SpNameSuffix_TTN_PayloadFields");
                }
                else if (spName.EndsWith("_TTNMetaTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaTime", "TTN.SpNameSuffix_TTN_Meta_Time");
                }
                else if (spName.EndsWith("_TTNMetaFrequency"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaFrequency", "TTN.SpNameSuffix_TTN_Meta_Frequency");
                }
                else if (spName.EndsWith("_TTNMetaModulation"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaModulation", "TTN.SpNameSuffix_TTN_Meta_Modulation");
                }
                else if (spName.EndsWith("_TTNMetaDataRate"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaDataRate", "TTN.SpNameSuffix_TTN_Meta_DataRate");
                }
                else if (spName.EndsWith("_TTNMetaAirTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaAirTime", "TTN.SpNameSuffix_TTN_Meta_AirTime");
                }
                else if (spName.EndsWith("_TTNMetaCodingRate"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaCodingRate", "TTN.SpNameSuffix_TTN_Meta_CodingRate");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysCount"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysCount", "TTN.SpNameSuffix_TTN_Meta_Gateways_Count");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysId", "TTN.SpNameSuffix_TTN_Meta_Gateways_Id");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysTrusted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysTrusted", "TTN.SpNameSuffix_TTN_Meta_Gateways_Trusted");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysTimestamp"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysTimestamp", "TTN.SpNameSuffix_TTN_Meta_Gateways_Timestamp");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysTime", "TTN.SpNameSuffix_TTN_Meta_Gateways_Time");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysChannel"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysChannel", "TTN.SpNameSuffix_TTN_Meta_Gateways_Channel");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysRsi"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysRsi", "TTN.SpNameSuffix_TTN_Meta_Gateways_Rssi");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysSnr"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysSnr", "TTN.SpNameSuffix_TTN_Meta_Gateways_Snr");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysRfChain"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysRfChain", "TTN.SpNameSuffix_TTN_Meta_Gateways_RfChain");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysLatitude"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysLatitude", "TTN.SpNameSuffix_TTN_Meta_Gateways_Latitude");
                }
                else if (spName.EndsWith("_TTNMetaGatewaysLongitude"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TTNMetaGatewaysLongitude", "TTN.SpNameSuffix_TTN_Meta_Gateways_Longitude");
                }
                else if (spName.EndsWith("_SpNameSuffixSetDownlinkPort"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_SpNameSuffixSetDownlinkPort", "TTN.SpNameSuffixSetDownlinkPort");
                }
                else if (spName.EndsWith("_SpNameSuffixDataRawDownlink"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_SpNameSuffixDataRawDownlink", "TTN.SpNameSuffixDataRawDownlink");
                }
                else if (spName.EndsWith("_SpNameSuffixDataJsonDownlink"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_SpNameSuffixDataJsonDownlink", "TTN.SpNameSuffixDataJsonDownlink");
                }
                else if (spName.EndsWith("_SpNameSuffixTriggerFieldsDownlink"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_SpNameSuffixTriggerFieldsDownlink", "TTN.SpNameSuffixTriggerFieldsDownlink");

                }

                //replace anywhere in the word
                if (spName.Contains("SpNameFolderFields"))
                {
                    // Runs after the suffix branch so the folder marker is also replaced inside
                    // names that were just translated; any exception in this block is swallowed
                    // and the display name keeps its value from before the failing step.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderFields", PDRes.GetString("TTN.SpNameFolderFields"));
                }
            }
            catch (Exception)
            {

            }
            
            // Mirrors the new name onto the live shared property so both show the same text;
            // skipped when nothing produced a name.
            if(sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything before the last underscore and appends the localised text for
        /// resKeySuffix. Example: "Dev_A_TTNPort" is cut at the underscore before "TTNPort", giving
        /// "Dev_A" plus the port label, so underscores inside the channel part survive. A name
        /// without any underscore gives LastIndexOf -1, Substring throws
        /// ArgumentOutOfRangeException, and the catch logs it and returns the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string tResult;
            try
            {
                int NameIndex = spName.LastIndexOf("_", StringComparison.Ordinal);
                tResult = spName.Substring(0, NameIndex);

                tResult += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                tResult = spName;
            }

            return tResult;
        }

        /// <summary>
        /// CleanUp runs on a background task, so the base class switches simulation off without
        /// waiting for the MQTT client to close.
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
        /// Detaches all three client event handlers before closing so events raised while the
        /// client shuts down no longer reach this component, then resets State to unknown. Any
        /// exception is only traced, and the elapsed milliseconds and a debug message are emitted
        /// either way.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // Environment.TickCount is in milliseconds; the difference is logged at the end of
            // CleanUp.
            int Time = Environment.TickCount;

            try
            {
                StopRequested = true;
                if (_mqtt != null)
                {
                    _mqtt.OnDebug -= OnDebug;
                    _mqtt.OnConnectionChanged -= OnConnectionChanged;
                    _mqtt.OnMessageReceived -= OnMessage;
                    _mqtt.Close(true);
                }

                if (_spOutState != null)
                {
                    // Null rather than false, matching the unknown state used at startup and
                    // before each connect.
                    _spOutState.SendValue(null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - Time));
            // Sent even if an exception occurred above, since the catch does not return.
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Creates, for every configured channel, the full set of per-channel shared properties:
        /// value, payload, timestamp and QoS outputs, four downlink inputs, one field property per
        /// profile field path, and the identity and metadata outputs filled by OnMessage. The names
        /// built here are the ones GetAdditionalInfo translates and OnMessage and the handlers look
        /// up, so a suffix changed here must change everywhere.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Refreshed first because the profile expansion below resolves referenced profiles
            // through this dictionary.
            _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_DeviceProfiles);

            foreach (TTNv2Channel Cha in _Property_Devices.Values)
            {
                //Add the Shared Properties
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_Value"), typeof(string), null, false);
                // Carries the received MQTT payload with an extra leading zero byte added in
                // OnMessage.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_Payload"), typeof(DataPointByteArrayValue), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_Timestamp"), typeof(DateTime), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_Qos"), typeof(byte), null, false);

                // Input-only properties: no sending type, a list of accepted types and a handler
                // that receives every written value.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_SpNameSuffixSetDownlinkPort"),
                    null, new Type[] { typeof(UInt32) }, SpHandler_SetDownlinkPort);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_SpNameSuffixDataRawDownlink"),
                    null, new Type[] { typeof(DataPointByteArrayValue) }, SpHandler_RawPayloadReceived);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_SpNameSuffixDataJsonDownlink"),
                    null, new Type[] { typeof(string) }, SpHandler_JsonReceived);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_SpNameSuffixTriggerFieldsDownlink"),
                    null, new Type[] { typeof(object) }, SpHandler_TriggerFieldDownlink);

                // Every non-container profile whose ProfileId equals the channel's contributes
                // field properties; a channel with no matching profile gets none.
                foreach (DeviceProfile prof in _Property_DeviceProfiles.Values)
                {
                    if (!prof.IsContainer && prof.ProfileId.Equals(Cha.ProfileId))
                    {
                        // Expands the profile into field path strings;
                        // SpHandler_FieldValueReceived recomputes the same list to map a shared
                        // property name back to its channel and path, so both must call the helper
                        // the same way.
                        List<string> ffs = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ProfilesById,null);
                        foreach (string fh in ffs)
                        {
                            // Field properties use the profile's sending and receiving types and
                            // route every write to SpHandler_FieldValueReceived.
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceField(Cha, fh),
                            prof.GetTypeSending(), prof.GetTypeReceiving(), SpHandler_FieldValueReceived, null, false);
                        }
                    }
                }
                
                // Identity and payload outputs filled from the parsed JSON in OnMessage; the
                // registered types have to match the values sent there.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNDeviceId"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNAppId"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNSerial"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNPort"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNCounter"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNPayloadRawString"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNPayloadRawBytes"), typeof(DataPointByteArrayValue), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNPayloadFields"), typeof(string), null, false);

                // Metadata outputs for the whole message; the gateway outputs below carry only the
                // gateway with the highest RSSI, chosen in OnMessage.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaTime"), typeof(DateTime), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaFrequency"), typeof(float), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaModulation"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaDataRate"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaAirTime"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaCodingRate"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysCount"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysId"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysTrusted"), typeof(bool), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysChannel"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysRsi"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysSnr"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysRfChain"), typeof(int), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysLatitude"), typeof(float), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysLongitude"), typeof(float), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysTime"), typeof(string), null, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDevice(Cha, "_TTNMetaGatewaysTimestamp"), typeof(Int64), null, false);
            }
        }

        /// <summary>
        /// After loading: copies the SPID of a shared property named exactly like each channel onto
        /// that channel, restores the driver flag from the persisted property, relinks channels to
        /// profiles and builds the topic and name maps.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (TTNv2Channel Dev in _Property_Devices.Values)
            {
                // Looks up the channel's plain Name, not one of the suffixed per-channel names;
                // channels without such a property keep their SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(Dev.Name);
                if (sp != null)
                {
                    Dev.SPID = sp.SPID;
                }
            }

            // Overrides the field initialiser with the stored switch value, which decides whether
            // SendValuesAfterAllComponentsAreTurnedOn connects.
            DriverActivated = _Property_DriverOnOff;
             
            _Property_Devices._DeviceProfiles = _Property_DeviceProfiles;
            // Built here so OnMessage has a topic map even before InitTTNv2 has run.
            FillChannelMap();
            RuntimeValuesLoad();
        }

        /// <summary>
        /// Same teardown as TurnOff: CleanUp runs in the background while base disposal continues
        /// immediately.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        /**
            * Starts the component.
            */
        public override void TurnOn()
        {
            base.TurnOn();

            // Only refreshes the flag; the connection itself is started later in
            // SendValuesAfterAllComponentsAreTurnedOn.
            DriverActivated = _Property_DriverOnOff;
        }

        /**
        * Stops the component.
        */
        public override void TurnOff()
        {

            // CleanUp runs on a background task and is not awaited before the base class turns the
            // component off.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /**
            * Processes a trigger.
            */
        public override bool TriggerValue(String sInternalPropertyName, object value, ref String errorMessage)
        {
            // The base class gets the first chance; only names it did not handle are dispatched
            // here, and an unknown name returns false.
            bool tResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!tResult)
            {
                if (sInternalPropertyName == "Channels")
                {
                    tResult = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Profiles")
                {
                    tResult = TriggerDeviceProfiles(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    tResult = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    tResult = TriggerDriverOnOff(value, ref errorMessage);
                }
            }

            return tResult;
        }

        /// <summary>
        /// Reshapes the dynamic shared properties to the new profile list and relinks the channel
        /// list to the profile property; a value that is not a DeviceProfileList throws on the
        /// cast, which is logged and returned as false with the message.
        /// </summary>
        private bool TriggerDeviceProfiles(object Value, ref String ErrorMessage)
        {
            bool tResult = false;
            try
            {
                DeviceProfileList tNewVal = (DeviceProfileList)Value;

                tResult = SetDynamicSharedPropertiesProfiles(tNewVal);
                _Property_Devices._DeviceProfiles = _Property_DeviceProfiles;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return tResult;
        }

        /**
            * Device configuration changed.
            */
        public bool TriggerConnection(object Value, ref String ErrorMessage)
        {
            // Only stores the new settings: the running client keeps its server and credentials
            // until InitTTNv2 runs again, and _mapTopicTochannel keeps topics built from the old
            // ApplicationId until FillChannelMap next runs.
            bool tResult = false;
            try
            {
                _Property_Connection = (TTNConnectionConfig)Value;

                tResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return tResult;
        }


        /// <summary>
        /// Stores the switch and mirrors it into DriverActivated but, unlike SPHandler_DriverOnOff,
        /// neither starts nor stops the connection. Convert.ToBoolean accepts values such as a bool
        /// or the string "true" and throws on text it cannot parse, which ends in the catch.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref String ErrorMessage)
        {
            bool tResult = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;

                tResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return tResult;
        }

        /**
            * Device configuration changed.
            */
        private bool TriggerChannelsChanged(object Value, ref String ErrorMessage)
        {
            // Reshapes the dynamic shared properties to the new channel list, relinks profiles and
            // rebuilds the maps. The topic list the client subscribed with is a copy taken in
            // InitTTNv2, so this rebuilt map does not change the client's subscriptions.
            bool tResult = false;
            try
            {
                TTNv2ChannelList tNewVal = (TTNv2ChannelList)Value;

                // FillChannelMap below still runs when this returns false, since a trim failure is
                // caught inside and does not throw here.
                tResult = SetDynamicSharedProperties(tNewVal);
                _Property_Devices._DeviceProfiles = _Property_DeviceProfiles;

                FillChannelMap();               
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return tResult;
        }

        /// <summary>
        /// Passes the same five handlers used in InitDynamicProperties so shared properties created
        /// for new channels behave like the original ones; any exception is traced and reported as
        /// false.
        /// </summary>
        private bool SetDynamicSharedProperties(TTNv2ChannelList newList)
        {
            bool tResult = true;
            try
            {
                TTNv2ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_FieldValueReceived, SpHandler_SetDownlinkPort, SpHandler_RawPayloadReceived,
                    SpHandler_JsonReceived, SpHandler_TriggerFieldDownlink, newList, _Property_Devices, _Property_DeviceProfiles, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                tResult = false;
            }

            return tResult;
        }

        /// <summary>
        /// Profile counterpart of SetDynamicSharedProperties: the trimmer receives the new and
        /// current profile lists plus the channel list, and exceptions are traced and turned into
        /// false.
        /// </summary>
        private bool SetDynamicSharedPropertiesProfiles(DeviceProfileList newList)
        {
            bool tResult = true;
            try
            {
                TTNv2DeviceProfilesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,null, newList, _Property_DeviceProfiles, _Property_Devices, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                tResult = false;
            }

            return tResult;
        }

        /// <summary>
        /// Sets the port used by all later downlinks of the channel whose port input matches this
        /// shared property; non-numeric values are ignored.
        /// </summary>
        private void SpHandler_SetDownlinkPort(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            TTNv2Channel device = null;
            // Linear search over channels by recomputed name; the first channel whose port input
            // name matches wins.
            foreach (TTNv2Channel tDev in _Property_Devices.Values)
            {
                if (HelperFunctions.GetSpNameFromDevice(tDev, "_SpNameSuffixSetDownlinkPort").Equals(sharedProperty.Name))
                {
                    device = tDev;
                    break;
                }
            }

            if (device == null)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The value is converted to Int32 and then to UInt16, so only 0 to 65535 is
                    // accepted; 70000 or -1 throws OverflowException, which is reported on the
                    // debug output and leaves the port unchanged.
                    device.PortToSendTo = Convert.ToUInt16(SydefenValueConverter.ConvertToInt32(value));
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Sends a raw downlink: drops the first byte of the written array (the same position
        /// OnMessage fills with a zero byte), Base64-encodes the rest and publishes it as
        /// payload_raw. Example: bytes 00 01 02 become "AQI=", published as {"port":N,
        /// "confirmed":false, "payload_raw":"AQI="} to
        /// "&lt;ApplicationId&gt;/devices/&lt;DeviceId&gt;/down".
        /// </summary>
        private void SpHandler_RawPayloadReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || _mqtt == null)
            {
                return;
            }

            if (SydefenValueChecker.IsDataPointValue(value))
            {
                DataPointByteArrayValue tValue = (DataPointByteArrayValue)value;
                TTNv2Channel Device = null;
                foreach (TTNv2Channel tDev in _Property_Devices.Values)
                {
                    if (HelperFunctions.GetSpNameFromDevice(tDev, "_SpNameSuffixDataRawDownlink").Equals(sharedProperty.Name))
                    {
                        Device = tDev;
                        break;
                    }
                }

                if (Device == null)
                {
                    return;
                }

                try
                {
                    // An empty array makes the length -1 and the array allocation throws
                    // OverflowException, which the catch reports; a one-byte array sends an empty
                    // payload.
                    byte[] tSendArray = new byte[tValue.Data.Length - 1];
                    Array.Copy(tValue.Data, 1, tSendArray, 0, tValue.Data.Length - 1);
                    string Base64String = Convert.ToBase64String(tSendArray);

                    // Built by concatenation; Base64 text contains no quote characters, so the
                    // result is valid JSON.
                    string Output = "{\"port\":" + Device.PortToSendTo.ToString() + ", \"confirmed\":false, \"payload_raw\":\"" + Base64String + "\"}";
                    tSendArray = Encoding.UTF8.GetBytes(Output);

                    // Downlink topic mirrors the uplink topic from FillChannelMap with "/down" in
                    // place of "/up".
                    _mqtt.Publish(_Property_Connection.ApplicationId + "/devices/" + Device.DeviceId + "/down", tSendArray);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Execption in the SpHandler_RawPayloadReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
                }
            }
        }

        /// <summary>
        /// Sends a JSON downlink: the written string is inserted unchanged as the value of
        /// payload_fields, so it must itself be valid JSON. Example: port 5 and {"led":1} publish
        /// {"port":5, "confirmed":false, "payload_fields":{"led":1}}. Non-string values are
        /// ignored.
        /// </summary>
        private void SpHandler_JsonReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || _mqtt == null)
            {
                return;
            }

            if(SydefenValueChecker.IsString(value))
            {
                string Text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                TTNv2Channel Device = null;
                foreach (TTNv2Channel tDev in _Property_Devices.Values)
                {
                    if (HelperFunctions.GetSpNameFromDevice(tDev, "_SpNameSuffixDataJsonDownlink").Equals(sharedProperty.Name))
                    {
                        Device = tDev;
                        break;
                    }
                }

                if (Device == null)
                {
                    return;
                }

                try
                {
                    string Output = "{\"port\":" + Device.PortToSendTo.ToString() + ", \"confirmed\":false, \"payload_fields\":" + value.ToString() + "}";
                    byte[] tSendArray = Encoding.UTF8.GetBytes(Output);

                    _mqtt.Publish(_Property_Connection.ApplicationId + "/devices/" + Device.DeviceId + "/down", tSendArray);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
                }
            } 
        }

        /// <summary>
        /// Any written value, of any type, only acts as a trigger: the payload_fields sent are the
        /// channel's stored field values from GetFieldValueJsonString. Those values are set both by
        /// writes to field properties and by received uplinks through TriggerFieldSp, so a trigger
        /// sends whatever was stored last for each field.
        /// </summary>
        private void SpHandler_TriggerFieldDownlink(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || _mqtt == null)
            {
                return;
            }
            
            string Text = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
            TTNv2Channel Device = null;
            foreach (TTNv2Channel tDev in _Property_Devices.Values)
            {
                if (HelperFunctions.GetSpNameFromDevice(tDev, "_SpNameSuffixTriggerFieldsDownlink").Equals(sharedProperty.Name))
                {
                    Device = tDev;
                    break;
                }
            }

            if (Device == null)
            {
                return;
            }

            try
            {
                string Output = "{\"port\":" + Device.PortToSendTo.ToString() + ", \"confirmed\":false, \"payload_fields\":" + Device.GetFieldValueJsonString() + "}";
                byte[] tSendArray = Encoding.UTF8.GetBytes(Output);

                _mqtt.Publish(_Property_Connection.ApplicationId + "/devices/" + Device.DeviceId + "/down", tSendArray);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /**
        * Handler for received values on a shared property
        */
        private void SpHandler_FieldValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Routes a write on a field shared property to the owning channel: searches every
            // channel and every matching profile for a field path whose name equals this property,
            // converts the value to the profile's int or UInt32 type, and stores it on the
            // channel. The search cost grows with channels times profiles times fields.
            if (!DriverActivated)
            {
                return;
            }
            TTNv2Channel device = null;
            DeviceProfile profile = null;
            string path = "";
            foreach (TTNv2Channel tDev in _Property_Devices.Values)
            {
                foreach(DeviceProfile tProfile in _Property_DeviceProfiles.Values)
                {
                    if (!tProfile.IsContainer && tProfile.ProfileId.Equals(tDev.ProfileId))
                    {
                        List<string> ffs = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(tProfile, _ProfilesById,null);
                        // Assigned before the path is confirmed, but all loops break as soon as a
                        // channel matches, so on exit it is the profile whose path matched.
                        profile = tProfile;

                        foreach (string fh in ffs)
                        {
                            if (HelperFunctions.GetSpNameFromDeviceField(tDev, fh).Equals(sharedProperty.Name))
                            {
                                path = fh;
                                device = tDev;
                                break;
                            }
                        }

                        if(device != null)
                        {
                            break;
                        }
                    }
                }

                if (device != null)
                {
                    break;
                }
            }
            
            // A property that maps to no channel or path is ignored.
            if (device == null)
            {
                return;
            }

            //handle device field before calling device profile
            if (profile.Type.DataType == TypeSurrogate.Create(typeof(int).FullName).DataType)
            {
                // Normalises values for profiles typed int; other profile types pass the value
                // through unchanged.
                value = SydefenValueConverter.ConvertToInt32(value);
            }
            else if (profile.Type.DataType == TypeSurrogate.Create(typeof(UInt32).FullName).DataType)
            {
                // Convert.ToUInt32 throws OverflowException for negative or too large numbers, and
                // this method does not catch it.
                value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }

            // Only stores the value on the channel; nothing is sent until the trigger-fields
            // downlink property is written.
            device.SetFieldValue(path, value);
        }

        /// <summary>
        /// Non-boolean values are ignored and leave Verbose unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Starts InitTTNv2 only on a false-to-true change and CleanUp only on true-to-false, so
        /// repeated writes of the same value do nothing. The persisted DriverOnOff property is not
        /// updated here, so AfterLoad restores the stored switch value instead.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool dri = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (dri)
                {
                    if (!DriverActivated)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            InitTTNv2();
                        });
                    }
                }
                else
                {
                    if (DriverActivated)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }
                }
                // Updated right away, before the queued task runs, so handlers see the new state
                // immediately.
                DriverActivated = dri;
            }
        }

        #region "TTNv2"
        /// <summary>
        /// Rebuilds the maps, tears down any previous client, creates a new MQTT client subscribed
        /// to the current uplink topics, attaches the handlers and connects. Every exception is
        /// reported on the debug output and in the trace instead of escaping the background task.
        /// </summary>
        private void InitTTNv2()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int Time = Environment.TickCount;
            // Reset so a restart after CleanUp starts with the flag cleared.
            StopRequested = false;

            try
            {
                FillChannelMap();

                // Refreshed so field lookups use the current profile list.
                _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_DeviceProfiles);

                // A copy of the topics at this moment; later map rebuilds do not change what this
                // client subscribes to.
                List<string> topicList = _mapTopicTochannel.Keys.ToList();
                // The old client is detached before closing so its late events do not reach this
                // component; a failing close is only traced and does not stop the new client from
                // being built.
                if (_mqtt != null)
                {
                    _mqtt.OnDebug -= OnDebug;
                    _mqtt.OnConnectionChanged -= OnConnectionChanged;
                    _mqtt.OnMessageReceived -= OnMessage;
                    try
                    {
                        _mqtt.Close(true);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
                // The MQTT user name is the application ID and the password is the stored access
                // key decrypted with Crypto.DecryptStringAES; server, port, client ID and TLS or
                // websocket settings are copied as configured. A decryption failure throws and
                // lands in the catch below.
                _mqtt = new MqttClientWrapper(
                new MqttClientConnectionConfig()
                {
                    ClientId = _Property_Connection.ClientId,
                    Server = _Property_Connection.Server,
                    Port = _Property_Connection.Port,
                    User = _Property_Connection.ApplicationId,
                    Password = Crypto.DecryptStringAES(_Property_Connection.ApplicationAccessKey, "AES_KEY_PLACEHOLDER", null),
                    UseTls = _Property_Connection.UseTls,
                    AcceptAnyCerificate = _Property_Connection.AcceptAnyCertificate,
                    ServerCertificate = _Property_Connection.ServerCertificate,
                    UseWebsocket = _Property_Connection.UseWebsocket
                },
                topicList,
                null,
                false,
                true,
                60
                );

                // Attached before Connect so the first connection change and first messages are
                // not missed.
                _mqtt.OnDebug += OnDebug;
                _mqtt.OnConnectionChanged += OnConnectionChanged;
                _mqtt.OnMessageReceived += OnMessage;

                // Marks the state unknown until OnConnectionChanged reports the result of the
                // connect.
                _spOutState.SendValue(null);

                _mqtt.Connect();

                PrintMessageToDebugSp("Init done - Connection initialized.", false, false);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing TTNv2: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - Time));
        }

        /// <summary>
        /// For each channel mapped to the topic, publishes the raw payload, its text, the local
        /// receive time and the QoS first, then parses the TTN JSON and publishes identifiers, raw
        /// payload, payload fields, profile fields, radio metadata and the strongest gateway. A
        /// failure while handling one channel is reported and handling moves on to the next
        /// channel; topics not in the map are ignored.
        /// </summary>
        private void OnMessage(MqttClientWrapper.MessageReceivedArgs Args)
        {
            PrintMessageToDebugSp("Message received for topic " + Args.topic + ": " + Args.payloadString, false, true);

            if (_mapTopicTochannel.ContainsKey(Args.topic))
            {
                foreach(TTNv2Channel chan in _mapTopicTochannel[Args.topic])
                {
                    SharedProperty chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_Payload"));
                    if (chanSp != null)
                    {
                        // A zero byte is put in front of the payload; SpHandler_RawPayloadReceived
                        // drops the first byte, so an array read here can be written back
                        // unchanged. Example: payload 7B 22 becomes 00 7B 22.
                        List<byte> extended = new List<byte>() { 0x00 };
                        extended.AddRange(Args.payload);
                        chanSp.SendValue(new DataPointByteArrayValue(extended.ToArray()));
                    }

                    chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_Value"));
                    if (chanSp != null)
                    {
                        // ConvertValue currently yields the payload text.
                        chanSp.SendValue(ConvertValue(chan, Args));
                    }

                    chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_Timestamp"));
                    if (chanSp != null)
                    {
                        // Local time of receipt, not a time taken from the message.
                        chanSp.SendValue(DateTime.Now);
                    }

                    chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_Qos"));
                    if (chanSp != null)
                    {
                        chanSp.SendValue(Args.qos);
                    }

                    //Parse Json to class
                    try
                    {
                        // Newtonsoft.Json; malformed JSON throws, and the catch at the end skips
                        // all parsed values for this channel while the four values sent above
                        // remain.
                        TTNObject res = JsonConvert.DeserializeObject<TTNObject>(Args.payloadString);
                        if (res != null)
                        {
                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNSerial"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.hardware_serial);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNPort"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.port);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNAppId"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.app_id);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNCounter"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.counter);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNDeviceId"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.dev_id);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNPayloadRawString"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.payload_raw);
                            }

                            // Same zero-byte prefix as the raw MQTT payload. A message without
                            // payload_raw makes Convert.FromBase64String throw
                            // ArgumentNullException, skipping everything after this point for the
                            // channel.
                            List<byte> extendedPayload = new List<byte>() { 0x00 };
                            extendedPayload.AddRange(Convert.FromBase64String(res.payload_raw));
                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNPayloadRawBytes"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(new DataPointByteArrayValue(extendedPayload.ToArray()));
                            }

                            
                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNPayloadFields"));
                            // The text form is sent as a string and reused below for profile
                            // parsing; a message without payload_fields throws here and the
                            // channel's remaining values are skipped.
                            string payFieldJson = res.payload_fields.ToString();
                            if (chanSp != null)
                            {
                                chanSp.SendValue(payFieldJson);
                            }

                            //handle fields in profiles
                            if(!String.IsNullOrEmpty(chan.ProfileId))
                            {
                                // Stays null if parsing fails; HandleProfileFields then throws on
                                // GetType inside its own try and returns, so no field property is
                                // updated for this message.
                                JObject jObj = null;
                                try
                                {
                                    jObj = JObject.Parse(payFieldJson);
                                }
                                catch
                                {
                                    PrintMessageToDebugSp("Exception parsing message to json object: " + payFieldJson, true, false);
                                }

                                //search all fields in the json
                                string objectHierarchie = "";
                                
                                // Walks every leaf value of the payload fields and pushes each to
                                // the field property named after its JSON path.
                                HandleProfileFields(chan, jObj, objectHierarchie);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaAirTime"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.airtime);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaCodingRate"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.coding_rate);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaDataRate"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.data_rate);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaFrequency"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.frequency);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaModulation"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.modulation);
                            }

                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaTime"));
                            if (chanSp != null)
                            {
                                chanSp.SendValue(res.metadata.time);
                            }


                            chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysCount"));
                            if (chanSp != null)
                            {
                                // If metadata or gateways is missing from the message, this
                                // throws. The catch below then skips the remaining values for
                                // this channel and reports the exception on the debug output.
                                chanSp.SendValue(res.metadata.gateways.Count);
                            }

                            //find the gateway with the highest rssi id:
                            Gateway gw = null;
                            // Highest RSSI wins; the strict comparison keeps the first of equal
                            // values. Example: -110, -95, -95 picks the second gateway. An empty
                            // list leaves gw null and no gateway property is sent.
                            foreach(Gateway gwTmp in res.metadata.gateways)
                            {
                                if (gw == null || gwTmp.rssi > gw.rssi)
                                {
                                    gw = gwTmp;
                                }
                            }

                            if (gw != null)
                            {
                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysChannel"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.channel);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysId"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.gtw_id);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysTrusted"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.gtw_trusted);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysLatitude"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.latitude);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysLongitude"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.longitude);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysRfChain"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.rf_chain);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysRsi"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.rssi);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysSnr"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.snr);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysTime"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.time);
                                }

                                chanSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDevice(chan, "_TTNMetaGatewaysTimestamp"));
                                if (chanSp != null)
                                {
                                    chanSp.SendValue(gw.timestamp);
                                }


                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Exception handling message for topic " + Args.topic + ": " + ExceptionHelper.GetaAllMessages(ex), true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Recursive walk over the parsed payload fields, dispatched on the exact runtime type:
        /// objects, arrays and properties recurse into their children, and each JValue becomes a
        /// field update whose path is its Newtonsoft.Json Path with every '.' replaced by '#'.
        /// Example: {"temp":21.5,"gps":{"lat":47.1}} updates "temp" and "gps#lat"; an array element
        /// keeps the bracket form such as "list[0]". Token types not listed here are skipped.
        /// </summary>
        private void HandleProfileFields(TTNv2Channel channel, object jsonObject, string objectHierarchie)
        {
            // Each recursive call has its own catch, so an exception from one leaf stops only that
            // leaf and its siblings are still processed.
            try
            {
                if (jsonObject.GetType() == typeof(JObject))
                {
                    JObject jObj = (JObject)jsonObject;
                    foreach (JToken jToken in jObj.Children())
                    {
                        HandleProfileFields(channel, jToken, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JArray))
                {
                    JArray jObj = (JArray)jsonObject;
                    foreach (JToken jToken in jObj.Children())
                    {
                        HandleProfileFields(channel, jToken, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JProperty))
                {
                    JProperty jProp = (JProperty)jsonObject;
                    foreach (JToken jToken in jProp.Children())
                    {
                        if(!jToken.HasValues)
                        {
                            HandleProfileFields(channel, jToken, objectHierarchie);
                        }
                        else
                        {
                            objectHierarchie += jProp.Name;
                            HandleProfileFields(channel, jToken, objectHierarchie);
                        }
                    }
                }
                else if (jsonObject.GetType() == typeof(JValue))
                {
                    JValue jVal = (JValue)jsonObject;
                    string path = jVal.Path;
                    
                    // The path is relative to the payload_fields root, so only the separator is
                    // changed; the result must equal the field path used when the field properties
                    // were named in InitDynamicProperties.
                    string pathWithoutRoot = path.Replace(".", "#");
                    TriggerFieldSp(channel, pathWithoutRoot, jVal.Value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the value on the channel even when no matching shared property exists, so a later
        /// trigger-fields downlink includes it; a missing property is always reported on the debug
        /// output and in the error trace.
        /// </summary>
        private void TriggerFieldSp(TTNv2Channel device, string path, object value)
        {
            device.SetFieldValue(path, value);
            
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device, path));
            if (sp != null)
            {
                sp.SendValue(value);
            }
            else
            {
                PrintMessageToDebugSp("SP not found for json object path: " + path, true, false);
            }
        }

        

        /// <summary>
        /// Deserialises responseString into responseobjectType with DataContractJsonSerializer,
        /// reading it from a stream of the string's Encoding.Unicode bytes; any deserialisation
        /// error is swallowed and null returned.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(responseobjectType);
            object responseObject = null;
            try
            {
                using (MemoryStream tStream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = deserializer.ReadObject(tStream);
                }
            }
            catch (Exception)
            {
            }
            return responseObject;
        }

        /// <summary>
        /// Returns the payload text; only if reading it throws is the payload rendered as
        /// space-separated lowercase hex, for example bytes 01 AB give "0x01 0xab".
        /// </summary>
        private object ConvertValue(TTNv2Channel channel, MqttClientWrapper.MessageReceivedArgs args)
        {
            try
            {
                return args.payloadString;
            }
            catch (Exception)
            {
            }

            string HexString = "";
            foreach (byte Bt in args.payload)
            {
                if (HexString != "")
                {
                    HexString += " ";
                }
                HexString += "0x" + Bt.ToString("x2");
            }

            return HexString;
        }
        #endregion "TTNv2"

        #region "Events"



        /**
                * Called when the mqtt client prints a debug message.
                */
        private void OnDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            // Marked verbose-only, so client debug text appears only while DebugVerbose is on.
            PrintMessageToDebugSp(Args.message, false, true);
        }

        /**
                * Called when the mqtt client connects / disconnects.
                */
        private void OnConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            PrintMessageToDebugSp("Connection -> " + Args.connected, false, false);
            // Publishes the connected flag, replacing the null sent during init and clean-up.
            _spOutState.SendValue(Args.connected);
        }

        #endregion "Events"

        #region "Connection"

        /**
                * Signals the simulator that this component has a connection tab.
                */
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /**
                * Called from the simulator to get the connection info to display. Called both for the static and the
                * dynamic connection tab.
                */
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The profile list is passed along so the creator can include the profile field
            // properties in the shown data points.
            return TTNv2ConnectionComponentInfoCreator.Create(this, lst, _Property_DeviceProfiles);
        }

        #endregion "Connection"

        #region "Messages from/to component"

        /// <summary>
        /// Messages flagged verboseOnly are dropped entirely unless Verbose is on; the others go to
        /// the Debug shared property and, when traceLog is set, also to the error trace with a
        /// "TTNv2: " prefix. The trace write therefore also depends on the verbose filter.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                String Output = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(Output);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("TTNv2: " + message);
                }
            }

        }
        #endregion "Messages from/to component"

        #region "Misc"

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Rebuilds both lookup maps from the current channel list and the current ApplicationId.
        /// Example: ApplicationId "app1" and DeviceId "node7" give "app1/devices/node7/up"; two
        /// channels with the same DeviceId share that topic and both receive every message for it.
        /// </summary>
        private void FillChannelMap()
        {
            _channelMapNameToId.Clear();
            foreach (TTNv2Channel Res in _Property_Devices.Values)
            {
                // Duplicate names keep the first channel's ID.
                if (!_channelMapNameToId.ContainsKey(Res.Name))
                {
                    _channelMapNameToId.Add(Res.Name, Res.ID.ToString());
                }
            }

            // A new dictionary rather than a cleared one; InitTTNv2 takes its subscription list
            // from the keys built here.
            _mapTopicTochannel = new Dictionary<string, List<TTNv2Channel>>();
            foreach (TTNv2Channel device in _Property_Devices.Values)
            {
                string topic = _Property_Connection.ApplicationId + "/devices/" + device.DeviceId + "/up";
                if (!_mapTopicTochannel.ContainsKey(topic))
                {
                    _mapTopicTochannel.Add(topic, new List<TTNv2Channel>());
                }

                _mapTopicTochannel[topic].Add(device);
            }
        }

        public override bool IsConnection()
        {
            // Marks the component as a connection component, together with
            // ShowInDataPointListWindow and GetConnectionDatapoints.
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 500;
        }

        #endregion "Misc"
    }
}
