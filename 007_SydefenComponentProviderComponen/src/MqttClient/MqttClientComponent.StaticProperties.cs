/*
 * Registers the MQTT client component's configuration properties and its shared points, then
 * pushes its start-up values once every component is running. InitStaticProperties calls the base,
 * adds the static properties with their defaults, and creates the shared points. Input points are
 * bound to handler methods, and output points are kept in fields for later SendValue calls. It
 * ends by linking the channel list to the connection, profile, base-topic and name-append
 * properties. SendValuesAfterAllComponentsAreTurnedOn then caches the id and name, sends the
 * initial State and DriverOnOff values, starts the client in the background when activated, and
 * writes profile default values into each channel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Sydefen;
using Sydefen.Utils;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Interfaces.ApplicationDriver;

using Sydefen.Component.Communication.Facade;

using Sydefen.Resources;

using Sydefen.Layer.Communication.Definitions;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FunctionProvider;

using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.MqttClient;
using HelperFunctions = Sydefen.Definitions.MqttClient.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
	#region Component

	public partial class MqttClientComponent : SydefenComponent
	{
		#region Constants and Static Variables

			/// <summary>
			/// Declares every static property and shared point of the component, with the type,
			/// right level and default value of each, so later code can look them up by name.
			/// </summary>
			public override void InitStaticProperties()
			{
				// initialize base handling / creates default properties
				base.InitStaticProperties();
				// static Properties
				AddProperty("Channels", typeof(MqttClientChannelList), UserRightLevel.None, new MqttClientChannelList());
				// Every static property here uses UserRightLevel.None; only the type and the
				// default value differ between them.
				AddProperty("PayloadProfiles", typeof(DeviceProfileList), UserRightLevel.None, new DeviceProfileList());
				AddProperty("Connection", typeof(MqttClientConnectionConfig), UserRightLevel.None, new MqttClientConnectionConfig());
				AddProperty("ConnectionList", typeof(MqttConnectionChannelList), UserRightLevel.None, new MqttConnectionChannelList());
				AddProperty("LastWill", typeof(MqttClientLastWill), UserRightLevel.None, new MqttClientLastWill());
				AddProperty("DriverOnOff", typeof(bool), UserRightLevel.None, false);
				AddProperty("DisableCyclicHeartbeat", typeof(bool), UserRightLevel.None, false);
				AddProperty("BaseTopic", typeof(String), UserRightLevel.None, "");
				AddProperty("AddNameToTopic", typeof(bool), UserRightLevel.None, false);
				AddProperty("PublishAllTopicsOnReconnect", typeof(bool), UserRightLevel.None, false);

				// These three flags default to false, so subscription, publication and received
				// debug output stay enabled until a flag is set.
				AddProperty("DisableSubscriptionDebugMessages", typeof(bool), UserRightLevel.None, false);
				AddProperty("DisablePublicationDebugMessages", typeof(bool), UserRightLevel.None, false);
				AddProperty("DisableReceivedDebugMessages", typeof(bool), UserRightLevel.None, false);
				// DirectUpdateJson is the only boolean here whose default is true.
				AddProperty("DirectUpdateJson", typeof(bool), UserRightLevel.None, true);

				// The bridge queue holds at most this many objects by default; CytezaDelay of 0 means
				// no delay between them.
				AddProperty("CytezaQueueSize", typeof(int), UserRightLevel.None, 1000);
				AddProperty("CytezaDelay", typeof(int), UserRightLevel.None, 0);
				AddProperty("StartIgnoreMessagesDelay", typeof(int), UserRightLevel.None, 0);


				// static shared properties

					_spOutCytezaQueueSize = SharedProperties.AddSharedProperty(GetID, "CytezaQueuedObjects", typeof(Int64), null);
					// Input only: any value on this point calls SPHandler_CytezaQueueClear.
					_spOutCytezaQueueClear = SharedProperties.AddSharedProperty(GetID, "CytezaQueueClear",
						new Type[] { typeof(object) }, SPHandler_CytezaQueueClear, null);

				// Accepts either a plain bool or a DataPointBooleanValue on input and routes both
				// to SPHandler_DriverOnOff. On output it carries a DataPointBooleanValue, which
				// SendValuesAfterAllComponentsAreTurnedOn sends to report DriverActivated.
				_spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
					typeof(DataPointBooleanValue),
					new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
					SPHandler_DriverOnOff, null);

				_spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);

				// Takes either a bool or a byte and routes both to SPHandler_DebugVerbose.
				_spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose",
					new Type[] { typeof(bool), typeof(byte) },
					SPHandler_DebugVerbose, null);


				// Input-only point; a string written here is handed to SPHandler_SendTopic.
				_spInSendTopic = SharedProperties.AddSharedProperty(GetID, "PublishTopic",
					new Type[] { typeof(string) },
					SPHandler_SendTopic, null);

				// Any object written here calls SPHandler_PublishAll; the value itself is only a
				// trigger type.
				_spPublishAll = SharedProperties.AddSharedProperty(GetID, "PublishAll",
					new Type[] { typeof(object) },
					SPHandler_PublishAll, null);

				// State is sent a null value during start-up, before the driver start is
				// attempted.
				_spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool), null);
				_spOutUptime = SharedProperties.AddSharedProperty(GetID, "Uptime", typeof(long), null);
				_spOutUptimeFormatted = SharedProperties.AddSharedProperty(GetID, "UptimeFormatted", typeof(string), null);

				// Output-only points that report broker selection as a string and a bool; nothing
				// in this method writes them.
				_spOutMasterBroker = SharedProperties.AddSharedProperty(GetID, "MasterBroker", typeof(string), null);
				_spOutPrimaryIsMasterBroker = SharedProperties.AddSharedProperty(GetID, "PrimaryIsMasterBroker", typeof(bool), null);

				// The four driver-connect points and CommonGateway below all exchange a
				// DriverConnectNetPacket in both directions. Each is bound to its own
				// received-handler, so a packet on one point never reaches the handler of another.
				_spDriverConnectCyteza = SharedProperties.AddSharedProperty(GetID, "SpDriverConnect",
					typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) },
					SpDriverConnectCytezaRecievedHandler, null);

				_spDriverConnectModbus = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectModbus",
					typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) },
					SpDriverConnectModbusRecievedHandler, null);

				_spDriverConnectBacnetServer = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectBacnetServer",
					typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) },
					SpDriverConnectBacnetServerRecievedHandler, null);

				_spDriverConnectBacnetClient = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectBacnetClient",
					typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) },
					SpDriverConnectBacnetClientRecievedHandler, null);

				_SpInOutCommonGateway = SharedProperties.AddSharedProperty(GetID, "CommonGateway",
					typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) },
					SpDriverConnectCommonGatewayRecievedHandler, null);

				// Traffic statistics come in four groups: published messages, received messages,
				// published bytes and received bytes. Each group has seven uint outputs for the
				// last and current minute, hour and day, plus a total, which gives 28 points.
				_spOutNumberOfPublishedMessagesLastMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastMinute", typeof(uint), null);
				_spOutNumberOfPublishedMessagesLastHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastHour", typeof(uint), null);
				_spOutNumberOfPublishedMessagesLastDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastDay", typeof(uint), null);
				_spOutNumberOfPublishedMessagesCurrentMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentMinute", typeof(uint), null);
				_spOutNumberOfPublishedMessagesCurrentHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentHour", typeof(uint), null);
				_spOutNumberOfPublishedMessagesCurrentDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentDay", typeof(uint), null);
				_spOutNumberOfPublishedMessagesTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesTotal", typeof(uint), null);

				_spOutNumberOfReceivedMessagesLastMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesLastMinute", typeof(uint), null);
				_spOutNumberOfReceivedMessagesLastHour = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesLastHour", typeof(uint), null);
				_spOutNumberOfReceivedMessagesLastDay = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesLastDay", typeof(uint), null);
				_spOutNumberOfReceivedMessagesCurrentMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesCurrentMinute", typeof(uint), null);
				_spOutNumberOfReceivedMessagesCurrentHour = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesCurrentHour", typeof(uint), null);
				_spOutNumberOfReceivedMessagesCurrentDay = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesCurrentDay", typeof(uint), null);
				_spOutNumberOfReceivedMessagesTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedMessagesTotal", typeof(uint), null);

				_spOutNumberOfPublishedBytesLastMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesLastMinute", typeof(uint), null);
				_spOutNumberOfPublishedBytesLastHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesLastHour", typeof(uint), null);
				_spOutNumberOfPublishedBytesLastDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesLastDay", typeof(uint), null);
				_spOutNumberOfPublishedBytesCurrentMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesCurrentMinute", typeof(uint), null);
				_spOutNumberOfPublishedBytesCurrentHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesCurrentHour", typeof(uint), null);
				_spOutNumberOfPublishedBytesCurrentDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesCurrentDay", typeof(uint), null);
				_spOutNumberOfPublishedBytesTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedBytesTotal", typeof(uint), null);

				_spOutNumberOfReceivedBytesLastMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesLastMinute", typeof(uint), null);
				_spOutNumberOfReceivedBytesLastHour = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesLastHour", typeof(uint), null);
				_spOutNumberOfReceivedBytesLastDay = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesLastDay", typeof(uint), null);
				_spOutNumberOfReceivedBytesCurrentMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesCurrentMinute", typeof(uint), null);
				_spOutNumberOfReceivedBytesCurrentHour = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesCurrentHour", typeof(uint), null);
				_spOutNumberOfReceivedBytesCurrentDay = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesCurrentDay", typeof(uint), null);
				_spOutNumberOfReceivedBytesTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfReceivedBytesTotal", typeof(uint), null);

				// Any value written to Reset calls SPHandler_ResetStatistics.
				_spInMessagesReset = SharedProperties.AddSharedProperty(GetID, "Reset",
					new Type[] { typeof(object) },
					SPHandler_ResetStatistics, null);

				// Gives the channel list references to the connection, profile, base-topic and
				// name-append property objects; this runs after all properties are added.
				_Property_Channels.Connection = _Property_Connection;
				_Property_Channels._Profiles = _Property_Profiles;
				_Property_Channels.TopicBase = _Property_BaseTopic;
				_Property_Channels.AddNameToTopic = _Property_AppendNameToTopic;
			}

			/// <summary>
			/// Runs once all components are on, so values sent from here can reach points owned by
			/// other components.
			/// </summary>
			public override void SendValuesAfterAllComponentsAreTurnedOn()
			{
				base.SendValuesAfterAllComponentsAreTurnedOn();
				// Caches the id and name as strings in compId and compName.
				this.compId = ID.ToString();
				compName = Name.ToString();

				_spOutState.SendValue(null);

				// start driver
				if (DriverActivated)
				{
					// InitMqttClient runs on a thread-pool task, so this method returns without
					// waiting for the connection to be set up.
					Task.Factory.StartNew(() =>
					{
						InitMqttClient();
					});
				}
				// Sends the configured DriverActivated flag whether or not the client start has
				// finished or succeeded.
				_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

				// Channels with a null or empty ProfileId are skipped, so they get no default
				// values.
				foreach(MqttClientChannel mc in _Property_Channels.Values) // send default values of all channels replacement tkens
				{
					if (string.IsNullOrEmpty(mc.ProfileId))
						continue;

					// Scans every profile and acts only on non-container ones whose ProfileId
					// equals the channel's. If several match, each is applied in turn, and later
					// ones overwrite fields with the same name.
					foreach(DeviceProfile dp in _Property_Profiles.Values)
					{
						if (!dp.IsContainer && dp.ProfileId.Equals(mc.ProfileId))
						{
							// Collects the shared-point names for this profile channel, with
							// _ProfilesById passed along for the lookup.
							List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, _ProfilesById);
							foreach(string n in names)
							{
								// The default is written into the channel field even when
								// OutputDefaultValues is false. For example, if names holds "a"
								// and "b" and DefaultValue is 0, both fields become 0, and two
								// sends follow only when OutputDefaultValues is set.
								mc.SetFieldValue(n, dp.DefaultValue);

								if(dp.OutputDefaultValues)
                                {
									// The internal name is built from the channel and the field
									// name. A null result means no such point exists, and the send
									// is skipped.
									var mcSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(mc, n));
									if(mcSp != null)
                                    {
										mcSp.SendValue(dp.DefaultValue);
                                    }
                                }
							}
						}
					}
				}
			}

		#endregion Constants and Static Variables
	}


	#endregion Component

}
