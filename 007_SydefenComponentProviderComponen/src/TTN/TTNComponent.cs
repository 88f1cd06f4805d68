/*
 * Connects the component framework's shared properties to an MQTT broker described by the TTN
 * connection settings, with one or more channels per topic. InitDynamicProperties creates the
 * shared properties for each channel, and FillChannelMap groups channels by topic. InitTTN
 * subscribes to that topic list, and OnMessage dispatches incoming messages through the same map.
 * Received payloads are turned into typed values, and DecodedJson messages are also split into
 * device and gateway values. Values written to a channel's _Value or _Payload property are encoded
 * and published to its topic. AfterLoad must build the map before InitTTN runs, and the
 * DriverActivated flag gates both directions.
 */
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.Property;
using Sydefen.Definitions.TTN;
using HelperFunctions = Sydefen.Definitions.TTN.HelperFunctions;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Sydefen.ComponentUtils;
using Sydefen.ComponentProvider.Components.MqttClient;

namespace Sydefen.ComponentProvider.Components.TTN
{
	public class TTNComponent : SydefenComponent
	{
		#region Local member variables

		private bool StopRequested;
		/// <summary>
		/// Set only by SPHandler_DebugVerbose; when false, PrintMessageToDebugSp drops every
		/// message flagged as verbose-only.
		/// </summary>
		private bool Verbose;

		/// <summary>
		/// Topic to the channels that use it, in channel-list order. Several channels may share one
		/// topic, and OnMessage then feeds each of them the same message. Rebuilt by
		/// FillChannelMap; it is null until the first call, so InitTTN and the handlers depend on
		/// AfterLoad having run.
		/// </summary>
		private Dictionary<string, List<Sydefen.Definitions.TTN.TTNChannel>> _mapTopicTochannel;
		/// <summary>
		/// The current broker connection. InitTTN replaces it after closing any previous instance;
		/// CleanUp closes it but leaves the reference in place.
		/// </summary>
		private MqttClientWrapper _mqtt;
		private Dictionary<Sydefen.Definitions.IDs.SharedPropertyID, Sydefen.Definitions.TTN.TTNChannel> _mapSpIdToChannel;
		/// <summary>
		/// Channel name to the text form of its ID, rebuilt by FillChannelMap; when two channels
		/// share a name, the first in the list wins.
		/// </summary>
		private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

		/// <summary>
		/// Output for diagnostic text, written only through PrintMessageToDebugSp.
		/// </summary>
		private Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebug;
		/// <summary>
		/// Input that switches Verbose on or off through SPHandler_DebugVerbose.
		/// </summary>
		private Sydefen.Component.Definitions.Communication.SharedProperty _spInVerbose;
		/// <summary>
		/// Connection state output: null while unknown or after cleanup, then true or false from
		/// OnConnectionChanged.
		/// </summary>
		private Sydefen.Component.Definitions.Communication.SharedProperty _spOutState;

		/// <summary>
		/// Bidirectional driver switch: receiving a value runs SPHandler_DriverOnOff, and
		/// SendValuesAfterAllComponentsAreTurnedOn echoes the current flag back out.
		/// </summary>
		private Sydefen.Component.Definitions.Communication.SharedProperty _spInOutDriverOnOff;
		#endregion Local member variables

		#region Component Properties

		/// <summary>
		/// Property Channels
		/// </summary>
		public Sydefen.Definitions.TTN.TTNChannelList _Property_Channels
		{
			// The string key must match the name registered in InitStaticProperties and the one
			// tested in TriggerValue; the cast throws if the stored value has another type.
			get { return (Sydefen.Definitions.TTN.TTNChannelList)this.GetValue("Channels"); }
			set { this.SetValue("Channels", value); }
		}

		/// <summary>
		/// Property Connection
		/// </summary>
		public TTNConnectionConfig _Property_Connection
		{
			// Same key rule as Channels. TriggerConnection gives the channel list a clone of this
			// object, while other paths share the same instance.
			get { return (TTNConnectionConfig)this.GetValue("Connection"); }
			set { this.SetValue("Connection", value); }
		}

		/// <summary>
		/// Property DriverOnOff
		/// </summary>
		public bool _Property_DriverOnOff
		{
			// The persisted switch. AfterLoad, TurnOn and TriggerDriverOnOff copy it into
			// DriverActivated; SPHandler_DriverOnOff changes only the runtime flag, not this
			// property.
			get { return (bool)this.GetValue("DriverOnOff"); }
			set { this.SetValue("DriverOnOff", value); }
		}
		#endregion Component Properties

		#region Initialization
		
		/// <summary>
		/// Registers the three configuration properties with empty or false defaults, then the four
		/// fixed shared properties. The driver switch is both an output of DataPointBooleanValue
		/// and an input accepting bool or DataPointBooleanValue.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			AddProperty("Channels",typeof(Sydefen.Definitions.TTN.TTNChannelList),(ushort)0,new TTNChannelList());
			AddProperty("Connection",typeof(TTNConnectionConfig),(ushort)0,new TTNConnectionConfig());
			AddProperty("DriverOnOff",typeof(bool),(ushort)0,false);
			_spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
			_spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
			_spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
			_spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool));
			// Must follow the AddProperty calls, because both getters read values registered just
			// above; it gives the channel list access to the connection settings.
			_Property_Channels.Connection = _Property_Connection;
		}

		/// <summary>
		/// Runs once every component is on. It publishes an unknown state, starts the connection in
		/// the background if the driver is active, and reports the driver flag to subscribers.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			// Null marks the state as unknown until OnConnectionChanged reports the first real
			// value.
			_spOutState.SendValue(null);

			if (DriverActivated)
			{
				// Started on a task so that connecting to the broker does not block the
				// framework's startup sequence.
				Task.Factory.StartNew(() => InitTTN());
			}

			// Reports the flag as loaded by AfterLoad or TurnOn, so that listeners of
			// Sp_DriverOnOff see the value in effect.
			_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
		}

		/// <summary>
		/// Builds a readable display name for a per-channel shared property from its suffix. If no
		/// suffix matches, DisplayName is left as the caller set it. Any exception in the lookup is
		/// swallowed, so a bad name never stops the caller.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			if (string.IsNullOrEmpty(spName) || spinf == null)
			{
				return;
			}

			// Looked up before the suffix checks so that the final display name can also be copied
			// onto the shared property itself; it may be null for unknown names.
			SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

			try
			{
				// Each branch tests one suffix added by InitDynamicProperties and maps it to its
				// resource key. A suffix without a branch here keeps its raw name.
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
				else if (spName.EndsWith("_TtnDeviceId"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnDeviceId", "TTN.SpNameSuffix_TTN_DeviceId");
				}
				else if (spName.EndsWith("_TtnAppId"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnAppId", "TTN.SpNameSuffix_TTN_AppId");
				}
				else if (spName.EndsWith("_TtnSerial"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnSerial", "TTN.SpNameSuffix_TTN_Serial");
				}
				else if (spName.EndsWith("_TtnPort"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnPort", "TTN.SpNameSuffix_TTN_Port");
				}
				else if (spName.EndsWith("_TtnCounter"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnCounter", "TTN.SpNameSuffix_TTN_Counter");
				}
				else if (spName.EndsWith("_TtnPayloadRawString"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadRawString", "TTN.SpNameSuffix_TTN_PayloadRawString");
				}
				else if (spName.EndsWith("_TtnPayloadRawBytes"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadRawBytes", "TTN.SpNameSuffix_TTN_PayloadRawBytes");
				}
				else if (spName.EndsWith("_TtnPayloadFields"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadFields", "TTN.SpNameSuffix_TTN_PayloadFields");
				}
				else if (spName.EndsWith("_TtnMetaTime"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaTime", "TTN.SpNameSuffix_TTN_Meta_Time");
				}
				else if (spName.EndsWith("_TtnMetaFrequency"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaFrequency", "TTN.SpNameSuffix_TTN_Meta_Frequency");
				}
				else if (spName.EndsWith("_TtnMetaModulation"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaModulation", "TTN.SpNameSuffix_TTN_Meta_Modulation");
				}
				else if (spName.EndsWith("_TtnMetaDataRate"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaDataRate", "TTN.SpNameSuffix_TTN_Meta_DataRate");
				}
				else if (spName.EndsWith("_TtnMetaAirTime"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaAirTime", "TTN.SpNameSuffix_TTN_Meta_AirTime");
				}
				else if (spName.EndsWith("_TtnMetaCodingRate"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaCodingRate", "TTN.SpNameSuffix_TTN_Meta_CodingRate");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysCount"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysCount", "TTN.SpNameSuffix_TTN_Meta_Gateways_Count");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysId"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysId", "TTN.SpNameSuffix_TTN_Meta_Gateways_Id");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysTrusted"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTrusted", "TTN.SpNameSuffix_TTN_Meta_Gateways_Trusted");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysTimestamp"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTimestamp", "TTN.SpNameSuffix_TTN_Meta_Gateways_Timestamp");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysTime"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTime", "TTN.SpNameSuffix_TTN_Meta_Gateways_Time");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysChannel"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysChannel", "TTN.SpNameSuffix_TTN_Meta_Gateways_Channel");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysRsi"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysRsi", "TTN.SpNameSuffix_TTN_Meta_Gateways_Rssi");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysSnr"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysSnr", "TTN.SpNameSuffix_TTN_Meta_Gateways_Snr");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysRfChain"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysRfChain", "TTN.SpNameSuffix_TTN_Meta_Gateways_RfChain");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysLatitude"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysLatitude", "TTN.SpNameSuffix_TTN_Meta_Gateways_Latitude");
				}
				else if (spName.EndsWith("_TtnMetaGatewaysLongitude"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysLongitude", "TTN.SpNameSuffix_TTN_Meta_Gateways_Longitude");
				}
			}
			catch (Exception)
			{
			}

			// Copies the translated name only when one was produced, so an unmatched or failed
			// lookup never blanks an existing display name.
			if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
			{
				sp.DisplayName = spinf.DisplayName;
			}

		}

		/// <summary>
		/// Replaces everything from the last underscore with "#" and a translated text. For
		/// example, "Kitchen_Qos" becomes "Kitchen#" followed by the resource text for
		/// TTN.SpNameSuffix_Qos. The resKeyMidFix argument is not used. The cut position comes from
		/// the last underscore, which matches because each suffix contains a single leading
		/// underscore.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
		{
			var displayName = string.Empty;
			try
			{
				// Callers only pass names that end with an underscore suffix, so the index is
				// never -1 on those paths.
				int id = spName.LastIndexOf("_", StringComparison.Ordinal);
				displayName = spName.Substring(0, id) + "#";
				displayName = displayName + PDRes.GetString(resKeySuffix);
			}
			catch (Exception ex)
			{
				// On failure the raw shared property name is returned, so the caller still gets a
				// usable name.
				SimpleTrace.Error(ex.ToString());
				displayName = spName;
			}

			return displayName;
		}

		/// <summary>
		/// Cleanup runs on a task, and the base call follows immediately without waiting for it.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(() => CleanUp());
			base.SimulationOff();
		}

		#endregion

		#region Clean Up and ReInit

		/// <summary>
		/// Tears down the broker connection and marks the state unknown. The event handlers are
		/// detached before Close, so the closing client cannot call back into this component.
		/// Errors are only logged, and the elapsed milliseconds come from Environment.TickCount.
		/// </summary>
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + this.Name);

			var start = Environment.TickCount;

			try
			{
				StopRequested = true;

				if (_mqtt != null)
				{
					// Unsubscribing before Close prevents the closing client's connection-change
					// or message events from reaching OnConnectionChanged or OnMessage.
					_mqtt.OnDebug -= OnDebug;
					_mqtt.OnConnectionChanged -= OnConnectionChanged;
					_mqtt.OnMessageReceived -= OnMessage;
					_mqtt.Close(true);
				}

				// Null returns the state output to unknown. The null-conditional call covers a
				// cleanup that runs before InitStaticProperties has set the field.
				_spOutState?.SendValue(null);
			}
			catch (Exception Ex)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + Ex.Message);
			}

			SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - start}ms");

			PrintMessageToDebugSp("Clean up done.", false, false);
		}

		/// <summary>
		/// Creates the shared properties for each channel according to its coding type. DecodedJson
		/// channels get output-only value, payload, timestamp and QoS properties plus the TTN
		/// detail outputs. PayloadFieldsJson channels get input-only value and payload properties.
		/// All other types get inputs that are also outputs, plus timestamp and QoS outputs.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();

			foreach (Sydefen.Definitions.TTN.TTNChannel curChannel in _Property_Channels.Values)
			{
				// DecodedJson is receive-only: the value is sent out as the raw JSON text, and no
				// handler is registered, so nothing is published from these properties.
				if (curChannel.CodingType == Sydefen.Definitions.TTN.CodingTypes.DecodedJson)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Value"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Payload"), typeof(DataPointByteArrayValue), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Timestamp"), typeof(DateTime), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Qos"), typeof(byte), null, null, null, false);
				}
				else if (curChannel.CodingType == Sydefen.Definitions.TTN.CodingTypes.PayloadFieldsJson)
				{
					// A null sending type with a handler makes these input-only. Values written to
					// them are wrapped into the JSON downlink shapes built in the two handlers.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Value"), null, new Type[] { typeof(string) }, SpHandler_EncodedValueReceived, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Payload"), null, new Type[] { typeof(DataPointByteArrayValue) }, SpHandler_RawPayloadReceived, null, false);
				}
				else
				{
					// The channel decides its own sending and receiving types. The same _Value and
					// _Payload handlers serve every channel, and the channel is found again by
					// name.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Value"), curChannel.GetTypeSending(), curChannel.GetTypeReceiving(), SpHandler_EncodedValueReceived, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Payload"), typeof(DataPointByteArrayValue), new Type[] { typeof(DataPointByteArrayValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_RawPayloadReceived), null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Timestamp"), typeof(DateTime), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_Qos"), typeof(byte), null, null, null, false);
				}

				// These detail outputs are filled by the DecodedJson branch of OnMessage, one
				// value per field of the deserialized message.
				if (curChannel.CodingType == Sydefen.Definitions.TTN.CodingTypes.DecodedJson)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnDeviceId"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnAppId"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnSerial"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnPort"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnCounter"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnPayloadRawString"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnPayloadRawBytes"), typeof(DataPointByteArrayValue), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnPayloadFields"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaTime"), typeof(DateTime), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaFrequency"), typeof(float), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaModulation"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaDataRate"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaAirTime"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaCodingRate"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysCount"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysId"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysTrusted"), typeof(bool), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysChannel"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysRsi"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysSnr"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysRfChain"), typeof(int), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysLatitude"), typeof(float), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysLongitude"), typeof(float), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysTime"), typeof(string), null, null, null, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(curChannel.Name, curChannel.Topic, "_TtnMetaGatewaysTimestamp"), typeof(long), null, null, null, false);
				}
			}
		}

		#endregion Clean Up and ReInit

		#region Standard Component Implementation
		/// <summary>
		/// After loading, each channel takes the SPID of a shared property named after the channel,
		/// when one exists. The runtime flag and the connection link are then restored, and the
		/// topic map is built. That map must exist before InitTTN or either outbound handler runs.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();
			foreach (Sydefen.Definitions.TTN.TTNChannel cc in _Property_Channels.Values)
			{
				// The lookup uses the bare channel name, not a suffixed name; channels without a
				// matching property keep their current SPID.
				var sp = SharedProperties.GetSharedPropertyByInternalName(cc.Name);
				if (sp != null) { cc.SPID = sp.SPID; }
			}

			DriverActivated = _Property_DriverOnOff;
			_Property_Channels.Connection = _Property_Connection;
			// Builds _mapTopicTochannel; InitTTN later reads its keys as the subscription list.
			FillChannelMap();
			RuntimeValuesLoad();
		}
		/// <summary>
		/// Cleanup runs on a task, so base disposal can finish before the broker connection is
		/// closed.
		/// </summary>
		public override void Dispose()
		{
			Task.Factory.StartNew(() => CleanUp());
			base.Dispose();
		}

		/// <summary>
		/// Only restores the flag; the connection itself is started later by
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();

			DriverActivated = _Property_DriverOnOff;
		}

		/// <summary>
		/// Same pattern as Dispose: cleanup is scheduled on a task and the base call is not delayed
		/// by it.
		/// </summary>
		public override void TurnOff()
		{
			Task.Factory.StartNew(() => CleanUp());
			base.TurnOff();
		}

		/// <summary>
		/// The base class gets the first chance at every property. Only names it did not handle are
		/// dispatched here, and an unknown name returns false.
		/// </summary>
		public override bool TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
		{
			bool triggered = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (!triggered)
			{
				if (sInternalPropertyName == "Channels")
				{
					triggered = TriggerChannelsChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Connection")
				{
					triggered = TriggerConnection(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "DriverOnOff")
				{
					triggered = TriggerDriverOnOff(value, ref errorMessage);
				}
			}

			return triggered;
		}

		#endregion

		#region Trigger Values
		/// <summary>
		/// Stores the new settings and gives the channel list its own clone. Later edits to one
		/// object then do not show through the other. A value of another type throws on the cast
		/// and is reported through ErrorMessage. The running connection keeps its old settings
		/// until InitTTN runs again.
		/// </summary>
		public Boolean TriggerConnection(Object Value, ref String ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_Connection = (TTNConnectionConfig)Value;
				_Property_Channels.Connection = (TTNConnectionConfig)_Property_Connection.Clone();
				ret = true;
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
				ErrorMessage = Ex.Message;
			}
			return ret;
		}

		/// <summary>
		/// Converts with Convert.ToBoolean, so "True" or 1 are accepted and unconvertible input
		/// ends in the catch. This updates only the property and the flag; it neither opens nor
		/// closes the connection.
		/// </summary>
		private Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_DriverOnOff = (Boolean)Convert.ToBoolean(Value);
				DriverActivated = _Property_DriverOnOff;
				ret = true;
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
				ErrorMessage = Ex.Message;
			}
			return ret;
		}

		/// <summary>
		/// Applies a new channel list through the shared property trimmer, then rebuilds the maps.
		/// The result is false if Trim failed or the value was not a TTNChannelList; the maps are
		/// still rebuilt when Trim failed.
		/// </summary>
		private Boolean TriggerChannelsChanged(Object Value, ref String ErrorMessage)
		{
			bool ret = false;
			try
			{
				Sydefen.Definitions.TTN.TTNChannelList lstNewChannels = (Sydefen.Definitions.TTN.TTNChannelList)Value;
				// The trimmer gets both the new list and the current one, together with the two
				// outbound handlers, so it can register properties for channels it creates.
				ret = SetDynamicSharedProperties(lstNewChannels);
				_Property_Channels.Connection = _Property_Connection;
				// Rebuilt from _Property_Channels, so the maps show whatever that property holds
				// after Trim. The running client keeps the topic list it got in InitTTN until the
				// next reconnect.
				FillChannelMap();
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
				ErrorMessage = Ex.Message;
			}
			return ret;
		}

		/// <summary>
		/// Returns false rather than throwing, so TriggerChannelsChanged can still reset the
		/// connection link and rebuild the maps.
		/// </summary>
		private bool SetDynamicSharedProperties(TTNChannelList newList)
		{
			bool ret = true;
			try
			{
				TTNChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_EncodedValueReceived, SpHandler_RawPayloadReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
			}
			catch (Exception Ex)
			{
				SimpleTrace.Error(Ex.ToString());
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Publishes bytes written to a channel's _Payload property. Data is ignored while the
		/// driver is off or before any client exists, and for channels whose topic is not in the
		/// map.
		/// </summary>
		private void SpHandler_RawPayloadReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// A client built by InitTTN stays assigned after CleanUp, so this check passes once
			// InitTTN has run and the driver flag is true.
			if (!DriverActivated || _mqtt == null)
			{
				return;
			}

			if (SydefenValueChecker.IsDataPointValue(value))
			{
				DataPointByteArrayValue val = (DataPointByteArrayValue)value;
				TTNChannel channel = null;
				// Linear search that compares the suffixed name of each channel with the incoming
				// property's name; the first match wins.
				foreach (Sydefen.Definitions.TTN.TTNChannel cc in _Property_Channels.Values)
				{
					var spName = HelperFunctions.GetSpNameFromChannelName(cc.Name, cc.Topic, "_Payload");
					if (spName.Equals(sharedProperty.Name))
					{
						channel = cc;
						break;
					}
				}

				if (channel != null)
				{
					var topic = channel.Topic;
					if (_mapTopicTochannel.ContainsKey(topic))
					{
						// The first byte is the data point type marker that OnMessage prepends, so
						// it is stripped. For example, {0x00, 0x01, 0x02} is published as {0x01,
						// 0x02}. At least one byte is expected.
						var payload = new byte[val.Data.Length - 1];
						Array.Copy(val.Data, 1, payload, 0, val.Data.Length - 1);

						// For PayloadFieldsJson the bytes are Base64-encoded into a downlink JSON.
						// For example, {0x01, 0x02} becomes "AQI=", and the message reads
						// {"port":<TtnLoraPort>, "confirmed":false, "payload_raw":"AQI="}.
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.PayloadFieldsJson)
						{
							string b64 = Convert.ToBase64String(payload);

							string json = "{\"port\":" + channel.TtnLoraPort + ", \"confirmed\":false, \"payload_raw\":\"" + b64 + "\"}";

							payload = System.Text.Encoding.UTF8.GetBytes(json);
						}

						_mqtt.Publish(topic, payload);
					}
				}
			}
		}

		/// <summary>
		/// Encodes a value written to a channel's _Value property as UTF-8 text and publishes it to
		/// the channel topic. Numeric types are divided by Factor first, the reverse of the
		/// multiplication in ConvertValue.
		/// </summary>
		private void SpHandler_EncodedValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!DriverActivated || _mqtt == null)
			{
				return;
			}

			// Same name-based lookup as the raw payload handler, but on the _Value suffix; an
			// unmatched property publishes nothing.
			TTNChannel channel = null;
			foreach (Sydefen.Definitions.TTN.TTNChannel cc in _Property_Channels.Values)
			{
				var spName = HelperFunctions.GetSpNameFromChannelName(cc.Name, cc.Topic, "_Value");
				if (spName.Equals(sharedProperty.Name))
				{
					channel = cc;
					break;
				}
			}


			if (channel != null)
			{
				String payLoad = null;
				byte[] raw = null;
				// Coding types without a case here, such as DecodedJson, leave both payLoad and
				// raw null, so nothing is published.
				switch (channel.CodingType)
				{
					case Sydefen.Definitions.TTN.CodingTypes.Float:
						Single valSingle = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
						// Float and Double are formatted with the invariant culture, so the
						// decimal separator is always a dot whatever the machine locale is.
						valSingle = (Single)(valSingle / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.Float) { payLoad = valSingle.ToString(System.Globalization.CultureInfo.InvariantCulture); }
						else { raw = BitConverter.GetBytes(valSingle); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Double:
						double valDouble = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						valDouble = (valDouble / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.Double) { payLoad = valDouble.ToString(System.Globalization.CultureInfo.InvariantCulture); }
						else { raw = BitConverter.GetBytes(valDouble); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.UInt32:
						uint valULong = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
						// The quotient is cast back to the channel's integer type. For example,
						// Int32 value 250 with Factor 10 publishes "25".
						valULong = (uint)(valULong / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.UInt32) { payLoad = valULong.ToString(); }
						else { raw = BitConverter.GetBytes(valULong); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.UInt64:
						ulong valUInt64 = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
						valUInt64 = (ulong)(valUInt64 / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.UInt64) { payLoad = valUInt64.ToString(); }
						else { raw = BitConverter.GetBytes(valUInt64); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Int32:
						int valInt32 = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
						valInt32 = (Int32)(valInt32 / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.Int32) { payLoad = valInt32.ToString(); }
						else { raw = BitConverter.GetBytes(valInt32); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Int64:
						long valInt64 = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
						valInt64 = (Int64)(valInt64 / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.Int64) { payLoad = valInt64.ToString(); }
						else { raw = BitConverter.GetBytes(valInt64); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Int16:
						// Values outside the Int16 range make Convert.ToInt16 throw.
						Int16 valInt16 = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
						valInt16 = (Int16)(valInt16 / channel.Factor);
						if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.Int16) { payLoad = valInt16.ToString(); }
						else { raw = BitConverter.GetBytes(valInt16); }
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Bool:
						// Publishes bool.ToString text, so "True" or "False".
						payLoad = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value)).ToString();
						break;
					case Sydefen.Definitions.TTN.CodingTypes.String:
						// The value's own ToString is published; an empty string is dropped by the
						// IsNullOrEmpty check below.
						payLoad = value.ToString();
						break;
					case Sydefen.Definitions.TTN.CodingTypes.PayloadFieldsJson:
						// The value is inserted as is, without escaping, so it must already be
						// valid JSON for the payload_fields object. For example, {"on":1} becomes
						// {"port":<TtnLoraPort>, "confirmed":false, "payload_fields":{"on":1}}.
						payLoad = "{\"port\":" + channel.TtnLoraPort + ", \"confirmed\":false, \"payload_fields\":" + value + "}";
						break;
				}

				// Text results are turned into bytes here; a null or empty string leaves raw null
				// and suppresses publishing.
				if (!string.IsNullOrEmpty(payLoad))
				{
					raw = System.Text.Encoding.UTF8.GetBytes(payLoad);
				}

				if (raw != null)
				{
					_mqtt.Publish(channel.Topic, raw);
				}
			}

		}

		/// <summary>
		/// Non-boolean values are ignored, so the previous Verbose setting stays.
		/// </summary>
		private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
			}
		}

		/// <summary>
		/// Starts or stops the connection only on a change of state; repeating the current value
		/// only sets the flag again. The persisted _Property_DriverOnOff is not changed here.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				var req = SydefenValueConverter.ConvertToBooleanDotNetType(value);

				// InitTTN is started only when switching from off to on. While the driver is
				// already on, its connection is kept as it is.
				if (req && !DriverActivated)
				{
					Task.Factory.StartNew(() => InitTTN());
				}
				else if (!req && DriverActivated)
				{
					Task.Factory.StartNew(() => CleanUp());
				}

				// Set after the task is scheduled; the task may still be starting when the
				// outbound handlers see the new flag.
				DriverActivated = req;
			}
		}

		#endregion

		#region Spec Component Implementation

		/// <summary>
		/// Builds a new broker client from the connection settings and subscribes it to every topic
		/// in the channel map. Any previous client is unhooked and closed first. Failures are
		/// reported on the debug output and in the trace, and no retry is made here.
		/// </summary>
		private void InitTTN()
		{
			SimpleTrace.Info("Component Init started: " + this.Name);

			var start = Environment.TickCount;

			StopRequested = false;

			try
			{
				// A snapshot of the map's keys; topics added to the map later are not subscribed
				// until InitTTN runs again.
				List<string> topics = _mapTopicTochannel.Keys.ToList();

				// Handlers are detached before Close, so events from the old client cannot
				// interleave with those of the new one. A failure in Close is only logged, so the
				// new client is still built.
				if (_mqtt != null)
				{
					_mqtt.OnDebug -= OnDebug;
					_mqtt.OnConnectionChanged -= OnConnectionChanged;
					_mqtt.OnMessageReceived -= OnMessage;
					try
					{
						_mqtt.Close(true);
					}
					catch (Exception Ex)
					{
						SimpleTrace.Error(Ex.ToString());
					}
				}
				// The access key is stored encrypted and is decrypted with DecryptStringAES before
				// use. The application ID serves as the user name.
				_mqtt = new MqttClientWrapper(
					new MqttClientConnectionConfig
					{
						ClientId = _Property_Connection.ClientId,
						Server = _Property_Connection.Server,
						Port = _Property_Connection.Port,
						User = _Property_Connection.ApplicationId,
						Password = Sydefen.Definitions.Crypto.DecryptStringAES(_Property_Connection.ApplicationAccessKey, "ENCRYPTION_KEY_PLACEHOLDER", null),
						UseTls = _Property_Connection.UseTls,
						AcceptAnyCerificate = _Property_Connection.AcceptAnyCertificate,
						ServerCertificate = _Property_Connection.ServerCertificate,
						UseWebsocket = _Property_Connection.UseWebsocket
					},
					topics,
					null,
					false,
					true,
					60);
				_mqtt.OnDebug += OnDebug;
				_mqtt.OnConnectionChanged += OnConnectionChanged;
				_mqtt.OnMessageReceived += OnMessage;

				// Marks the state as unknown until the new client raises OnConnectionChanged.
				_spOutState.SendValue(null);
				// Handlers are attached before Connect, so the first connection change and the
				// first messages are not missed.
				_mqtt.Connect();

				PrintMessageToDebugSp("Init done - Connection initialized.", false, false);
			}
			catch (Exception Ex)
			{
				// The false traceLog flag keeps this off the debug path's trace; the next line
				// logs it to the trace directly.
				PrintMessageToDebugSp("Error initializing TTN: " + Ex.Message, false, false);
				SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + Ex.Message);
			}

			SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - start}ms");
		}

		/// <summary>
		/// Runs for each received message. The message is sent to every channel on its topic as raw
		/// bytes, a converted value, the local receive time and the QoS. DecodedJson channels also
		/// get the parsed device, metadata and gateway values.
		/// </summary>
		private void OnMessage(MqttClientWrapper.MessageReceivedArgs Args)
		{
			// Verbose-only, so payload text reaches the debug output only while DebugVerbose is
			// on.
			PrintMessageToDebugSp($"Message received for topic {Args.topic}: {Args.payloadString}", false, true);

			// Messages on topics that no channel uses are ignored after the debug print.
			if (_mapTopicTochannel.ContainsKey(Args.topic))
			{
				foreach (Sydefen.Definitions.TTN.TTNChannel channel in _mapTopicTochannel[Args.topic])
				{
					var spPayload = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"));
					if (spPayload != null)
					{
						// The leading zero byte is the type marker that
						// SpHandler_RawPayloadReceived strips again on the way out.
						List<byte> bytesWithType = new List<byte> { 0 }; // Type is ByteArray (hidden in data point format)
						bytesWithType.AddRange(Args.payload);
						spPayload.SendValue(new DataPointByteArrayValue(bytesWithType.ToArray()));
					}

					var spValue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"));
					if (spValue != null)
					{
						// ConvertValue falls back to a hex string when the payload does not parse
						// for the channel's type.
						spValue.SendValue(ConvertValue(channel, Args));
					}

					var spTimestamp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"));
					if (spTimestamp != null)
					{
						// The timestamp is the local time of receipt, not any time carried in the
						// message.
						spTimestamp.SendValue(DateTime.Now);
					}

					var spQos = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"));
					if (spQos != null)
					{
						spQos.SendValue(Args.qos);
					}

					// The catch below is inside the channel loop, so a bad message for one channel
					// does not stop the others on the same topic.
					if (channel.CodingType == Sydefen.Definitions.TTN.CodingTypes.DecodedJson)
					{
						try
						{
							// Newtonsoft deserialization into TTNObject; malformed JSON throws
							// into the catch, and a literal null document skips the block.
							var response = JsonConvert.DeserializeObject<TTNObject>(Args.payloadString);
							if (response != null)
							{
								var spHardwareId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnSerial"));
								if (spHardwareId != null) { spHardwareId.SendValue(response.hardware_serial); }

								var spPort = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPort"));
								if (spPort != null) { spPort.SendValue(response.port); }

								var spTtnAppId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnAppId"));
								if (spTtnAppId != null) { spTtnAppId.SendValue(response.app_id); }

								var spCounter = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnCounter"));
								if (spCounter != null) { spCounter.SendValue(response.counter); }

								var spTtnDeviceId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnDeviceId"));
								if (spTtnDeviceId != null) { spTtnDeviceId.SendValue(response.dev_id); }

								var spTtnPayloadRawString = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawString"));
								if (spTtnPayloadRawString != null) { spTtnPayloadRawString.SendValue(response.payload_raw); }

								List<byte> rawBytesWithType = new List<byte> { 0 }; // Type is ByteArray (hidden in data point format)
								// A null or invalid payload_raw makes FromBase64String throw,
								// which ends processing for this message and skips every value
								// after this point.
								rawBytesWithType.AddRange(Convert.FromBase64String(response.payload_raw));
								var spTtnPayloadRawBytes = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawBytes"));
								if (spTtnPayloadRawBytes != null)
								{
									spTtnPayloadRawBytes.SendValue(new DataPointByteArrayValue(rawBytesWithType.ToArray()));
								}

								var spTtnPayloadFields = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadFields"));
								// If payload_fields is missing, this throws and ends processing
								// for this message. The catch below reports the exception on the
								// debug output.
								string fields = response.payload_fields.ToString();
								if (spTtnPayloadFields != null) { spTtnPayloadFields.SendValue(fields); }

								var spTtnMetaAirTime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaAirTime"));
								// A message without a metadata object throws here and ends
								// processing for this message.
								if (spTtnMetaAirTime != null) { spTtnMetaAirTime.SendValue(response.metadata.airtime); }

								var spTtnMetaCodingRate = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaCodingRate"));
								if (spTtnMetaCodingRate != null) { spTtnMetaCodingRate.SendValue(response.metadata.coding_rate); }

								var spTtnMetaDataRate = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaDataRate"));
								if (spTtnMetaDataRate != null) { spTtnMetaDataRate.SendValue(response.metadata.data_rate); }

								var spTtnMetaFrequency = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaFrequency"));
								if (spTtnMetaFrequency != null) { spTtnMetaFrequency.SendValue(response.metadata.frequency); }

								var spTtnMetaModulation = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaModulation"));
								if (spTtnMetaModulation != null) { spTtnMetaModulation.SendValue(response.metadata.modulation); }

								var spTtnMetaTime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaTime"));
								if (spTtnMetaTime != null) { spTtnMetaTime.SendValue(response.metadata.time); }

								var spTtnMetaGatewaysCount = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysCount"));
								// A missing gateways list throws here; an empty list sends 0 and
								// leaves gw null, so no gateway values are sent.
								if (spTtnMetaGatewaysCount != null) { spTtnMetaGatewaysCount.SendValue(response.metadata.gateways.Count); }

								// Picks the gateway with the highest RSSI; on a tie the first one
								// wins. For example, -110, -95, -95 selects the first -95 entry.
								Gateway gw = null;
								foreach (Gateway gwigw in response.metadata.gateways)
								{
									if (gw == null || gwigw.rssi > gw.rssi)
									{
										gw = gwigw;
									}
								}

								if (gw != null)
								{
									var spTtnMetaGatewaysChannel = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysChannel"));
									if (spTtnMetaGatewaysChannel != null) { spTtnMetaGatewaysChannel.SendValue(gw.channel); }

									var spTtnMetaGatewaysId = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysId"));
									if (spTtnMetaGatewaysId != null) { spTtnMetaGatewaysId.SendValue(gw.gtw_id); }

									var spTtnMetaGatewaysTrusted = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTrusted"));
									if (spTtnMetaGatewaysTrusted != null) { spTtnMetaGatewaysTrusted.SendValue(gw.gtw_trusted); }

									var spTtnMetaGatewaysLatitude = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLatitude"));
									if (spTtnMetaGatewaysLatitude != null) { spTtnMetaGatewaysLatitude.SendValue(gw.latitude); }

									var spTtnMetaGatewaysLongitude = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLongitude"));
									if (spTtnMetaGatewaysLongitude != null) { spTtnMetaGatewaysLongitude.SendValue(gw.longitude); }

									var spTtnMetaGatewaysRfChain = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRfChain"));
									if (spTtnMetaGatewaysRfChain != null) { spTtnMetaGatewaysRfChain.SendValue(gw.rf_chain); }

									var spTtnMetaGatewaysRsi = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRsi"));
									if (spTtnMetaGatewaysRsi != null) { spTtnMetaGatewaysRsi.SendValue(gw.rssi); }

									var spTtnMetaGatewaysSnr = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysSnr"));
									if (spTtnMetaGatewaysSnr != null) { spTtnMetaGatewaysSnr.SendValue(gw.snr); }

									var spTtnMetaGatewaysTime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTime"));
									if (spTtnMetaGatewaysTime != null) { spTtnMetaGatewaysTime.SendValue(gw.time); }

									var spTtnMetaGatewaysTimestamp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTimestamp"));
									if (spTtnMetaGatewaysTimestamp != null) { spTtnMetaGatewaysTimestamp.SendValue(gw.timestamp); }

								}

							}
						}
						catch (Exception Ex)
						{
							PrintMessageToDebugSp("Exception handling message for topic " + Args.topic + ": " + Ex.Message, true, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Deserializes a string into the given type with DataContractJsonSerializer. Any failure
		/// returns null instead of throwing.
		/// </summary>
		public static Object GetResponseObject(Type responseobjectType, string responseString)
		{
			var ser = new DataContractJsonSerializer(responseobjectType);
			Object retVal = null;
			try
			{
				// The string is encoded as UTF-16 (Encoding.Unicode) before the serializer reads
				// it.
				using (var memoryStream = new System.IO.MemoryStream(Encoding.Unicode.GetBytes(responseString)))
				{
					retVal = ser.ReadObject(memoryStream);
				}
			}
			catch (Exception)
			{
			}

			return retVal;
		}

		/// <summary>
		/// Turns a message payload into the value for the channel's _Value property. Numeric types
		/// are parsed and multiplied by Factor. Anything that does not parse, throws, or has no
		/// case falls back to the payload bytes as hex text.
		/// </summary>
		private object ConvertValue(TTNChannel channel, MqttClientWrapper.MessageReceivedArgs args)
		{
			double doubleVal = 0;
			float floatVal = 0;
			try
			{
				switch (channel.CodingType)
				{
					case Sydefen.Definitions.TTN.CodingTypes.DecodedJson:
						return args.payloadString;

					case Sydefen.Definitions.TTN.CodingTypes.String:
						return args.payloadString;

					case Sydefen.Definitions.TTN.CodingTypes.Float:
						// Commas become dots before parsing with en-US, so "21,5" reads as 21.5;
						// with Factor 2 the result is 43. A number with thousands separators such
						// as "1,234.5" becomes "1.234.5", fails to parse and takes the hex
						// fallback.
						if (Single.TryParse(args.payloadString.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out floatVal))
						{
							return (float)(floatVal * channel.Factor);
						}
						break;

					case Sydefen.Definitions.TTN.CodingTypes.Double:
						if (Double.TryParse(args.payloadString.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out doubleVal))
						{
							return (double)(doubleVal * channel.Factor);
						}
						break;
					case Sydefen.Definitions.TTN.CodingTypes.Bool:
						{
							bool b;
							// Quotes are stripped first, so "\"true\"" parses; Boolean.TryParse
							// ignores case.
							var res = Boolean.TryParse(args.payloadString.Replace("\"", ""), out b);
							if (res)
							{
								return b;
							}

							byte i;
							// Otherwise a byte from 0 to 255 is accepted and any non-zero value is
							// true. For example, "2" gives true and "0" gives false, while "-1"
							// fails and falls back to hex.
							var resInt = Byte.TryParse(args.payloadString.Replace("\"", ""), out i);
							if (resInt)
							{
								return Convert.ToBoolean(i);
							}

							break;
						}
					case Sydefen.Definitions.TTN.CodingTypes.Int16:
						{
							Int16 b;
							if (Int16.TryParse(args.payloadString, out b))
							{
								// The product is cast to Int16. For example, 30 with Factor 10
								// becomes 300.
								return (Int16)(b * channel.Factor);
							}
							break;
						}
					case Sydefen.Definitions.TTN.CodingTypes.Int32:
						{
							Int32 e;
							// Integer cases parse with the current culture and without comma
							// handling. The product with Factor is cast back to the case's type.
							if (Int32.TryParse(args.payloadString, out e))
							{
								return (int)(e * channel.Factor);
							}
							break;
						}
					case Sydefen.Definitions.TTN.CodingTypes.Int64:
						{
							Int64 b;
							if (Int64.TryParse(args.payloadString, out b))
							{
								return (Int64)(b * channel.Factor);
							}
							break;
						}
					case Sydefen.Definitions.TTN.CodingTypes.UInt32:
						{
							uint b;
							if (UInt32.TryParse(args.payloadString, out b))
							{
								return (uint)(b * channel.Factor);
							}
							break;
						}
					case Sydefen.Definitions.TTN.CodingTypes.UInt64:
						{
							UInt64 b;
							if (UInt64.TryParse(args.payloadString, out b))
							{
								return (UInt64)(b * channel.Factor);
							}
							break;
						}
				}
			}
			catch (Exception)
			{
			}

			// Fallback for unparsed payloads and for coding types without a case. For example,
			// bytes {0x0A, 0xFF} give "0x0a 0xff", and an empty payload gives "".
			string output = "";
			foreach (byte b in args.payload)
			{
				if (output != "")
				{
					output += " ";
				}
				output += "0x" + b.ToString("x2");
			}
			return output;
		}

		/// <summary>
		/// Non-verbose client messages are also written to the trace as errors; verbose ones appear
		/// only while Verbose is on and are never traced.
		/// </summary>
		private void OnDebug(MqttClientWrapper.DebugEventArgs Args)
		{
			PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
		}

		/// <summary>
		/// Forwards the connection flag to the State output, replacing the null set by InitTTN and
		/// CleanUp.
		/// </summary>
		private void OnConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
		{
			PrintMessageToDebugSp("Connection -> " + Args.connected, false, false);
			_spOutState.SendValue(Args.connected);
		}

		#endregion Spec Component Implementation

		#region Public Component Implementation
		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		/// <summary>
		/// Delegates to TTNConnectionComponentInfoCreator, which receives this component and the
		/// lazily built list.
		/// </summary>
		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return TTNConnectionComponentInfoCreator.Create(this, lst);
		}
		#endregion Public Component Implementation

		/// <summary>
		/// The verbose gate is checked first, so a verbose-only message that is dropped is also not
		/// traced. When traceLog is set, the message goes to the trace as an error with a "TTN: "
		/// prefix.
		/// </summary>
		private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
		{
			if (!verboseOnly || Verbose)
			{
				string dbgMsg = message;
				if (_spOutDebug != null)
				{
					_spOutDebug.SendValue(dbgMsg);
				}

				if (traceLog)
				{
					SimpleTrace.Error("TTN: " + message);
				}
			}
		}

		#region Runtime values
		/// <summary>
		/// Runtime driver switch, true until AfterLoad or TurnOn copy the persisted property. Both
		/// outbound handlers check it, and SendValuesAfterAllComponentsAreTurnedOn uses it to
		/// decide whether to connect.
		/// </summary>
		private Boolean DriverActivated = true;

		private void RuntimeValuesStore()
		{

		}
		private void RuntimeValuesLoad()
		{

		}
		#endregion

		/// <summary>
		/// Rebuilds both lookup tables from the current channel list. Duplicate names keep the
		/// first channel's ID, while duplicate topics collect all their channels.
		/// </summary>
		private void FillChannelMap()
		{
			_channelMapNameToId.Clear();
			foreach (Sydefen.Definitions.TTN.TTNChannel cc in _Property_Channels.Values)
			{
				if (!_channelMapNameToId.ContainsKey(cc.Name))
				{
					_channelMapNameToId.Add(cc.Name, cc.ID.ToString());
				}
			}

			// A new dictionary replaces the old one rather than clearing it.
			_mapTopicTochannel = new Dictionary<string, List<Sydefen.Definitions.TTN.TTNChannel>>();
			foreach (Sydefen.Definitions.TTN.TTNChannel cc in _Property_Channels.Values)
			{
				if (!_mapTopicTochannel.ContainsKey(cc.Topic))
				{
					_mapTopicTochannel.Add(cc.Topic, new List<Sydefen.Definitions.TTN.TTNChannel>());
				}

				// Channels on the same topic are kept in list order. For example, two channels on
				// topic "t" both receive each message on "t", in that order.
				_mapTopicTochannel[cc.Topic].Add(cc);
			}
		}
	}
}
