/*
 * Handles three moments in the broker component's life. After all components are powered on, it
 * clears the status outputs, starts the broker on a background task when the driver is activated,
 * and seeds channel fields with their profile defaults. It also turns dynamically created shared
 * property names into display names, replacing a known suffix and folder placeholders with
 * resource text. When simulation is switched off, it tears down the broker, the bridge client, the
 * timers and the statistics on a background task, then publishes off or empty status values.
 */
#region References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.StateMachine;
using Sydefen.Utils.Common;
using Sydefen.Utils.Properties;
using Sydefen.Utils.TimeTools;
using MQTTnet.Client.Connecting;
using MQTTnet.Exceptions;

#endregion

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
	public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
	{
		/// <summary>
		/// Method called by PowerManager after PowerOn, after all Components are turned on
		/// 
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			// ID and Name are cached as strings here, after the base call has run and before any
			// runtime values or outputs are handled.
			compId = base.ID.ToString();
			compName = base.Name.ToString();

			RuntimeValuesLoad();

			// Each status and uptime output that exists is sent null, so it shows no value until
			// the broker reports one; an output that is null is skipped.
			if(_spOutState != null) _spOutState.SendValue(null);
			if(_spOutBridgeState != null) _spOutBridgeState.SendValue(null);
			if(_spOutUpTime != null) _spOutUpTime.SendValue(null);
			if(_spOutUptimeBridge != null) _spOutUptimeBridge.SendValue(null);
			if(_spOutUpTimeFormatted != null) _spOutUpTimeFormatted.SendValue(null);
			if(_spOutUptimeBridgeFormatted != null) _spOutUptimeBridgeFormatted.SendValue(null);

			// InitMqttBroker runs on a thread-pool task, so this method returns without waiting
			// for the broker to start; it is only started when DriverActivated is true.
			if(DriverActivated == true)
			{
				Task.Factory.StartNew(() => { InitMqttBroker(); });
			}

			// The on/off output reports DriverActivated whether or not initialization was started
			// above.
			_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

			// Every channel that has a ProfileId is matched against all non-container profiles
			// with the same ProfileId; channels with a null or empty ProfileId are skipped.
			foreach(MqttBrokerChannel channel in _Property_Channels.Values)
			{
				//Check channel has a configuration
				if(string.IsNullOrEmpty(channel.ProfileId) == false)
				{
					foreach(DeviceProfile prof in _Property_Profiles.Values)
					{
						//Check profile is a data profile not a container and fit to channel
						if(prof.IsContainer == false && prof.ProfileId.Equals(channel.ProfileId))
						{
							//Check all fileds belonging to profile prefixed with the profile name from channle configuration
							List<String> sp_names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ProfilesById, null);

							foreach(String sp_name in sp_names)
							{
								// The channel's stored field value is set to the profile default
								// in every case; only the output to a shared property depends on
								// OutputDefaultValues.
								channel.SetFieldValue(sp_name, prof.DefaultValue);

								if(prof.OutputDefaultValues)
								{
									//Output default values for not updated fileds
									SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(channel, sp_name));

									// The shared property is looked up by the internal name built
									// from the channel and field; a field with no matching
									// property is only stored, not sent.
									if(sp != null)
									{
										sp.SendValue(prof.DefaultValue);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Method to change the SharedProperty Display names while runtime
		/// </summary>
		/// <param name="spName"></param>
		/// <param name="spinf"></param>
		public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf)
		{
			// A null or empty name, or a missing info object, leaves everything unchanged.
			if(String.IsNullOrEmpty(spName) || spinf == null)
			{
				return;
			}

			// The shared property may be null; in that case only spinf gets the translated name.
			SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

			// Any exception in this block is swallowed, and spinf keeps whatever DisplayName had
			// been assigned before the failure.
			try
			{
				// Suffixes are tested in this order and only the first match is translated; a name
				// matching none keeps its current DisplayName.
				if(spName.EndsWith("_Value"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_Value", "MqttBroker.SpNameSuffix_Value");
				}
				else if(spName.EndsWith("_Payload"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_Payload", "MqttBroker.SpNameSuffix_RawPayload");
				}
				else if(spName.EndsWith("_Timestamp"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_Timestamp", "MqttBroker.SpNameSuffix_TimeStamp");
				}
				else if(spName.EndsWith("_Qos"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_Qos", "MqttBroker.SpNameSuffix_Qos");
				}
				else if(spName.EndsWith("_TriggerPayloadFileds"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_TriggerPayloadFileds", "MqttBroker.SpNameSuffix_TriggerPayloadFileds");
				}
				else if(spName.EndsWith("_FieldsCurrentJson"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_FieldsCurrentJson", "MqttClient.SpNameSuffix_FieldsCurrentJson");
				}
				else if(spName.EndsWith("_dynConnected"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynConnected", "MqttBroker.dynConnected");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentMinute"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentMinute", "MqttBroker.dynNumberOfPublishedMessagesCurrentMinute");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentHour"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentHour", "MqttBroker.dynNumberOfPublishedMessagesCurrentHour");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentDay"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentDay", "MqttBroker.dynNumberOfPublishedMessagesCurrentDay");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentMonth"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentMonth", "MqttBroker.dynNumberOfPublishedMessagesCurrentMonth");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentWeek"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentWeek", "MqttBroker.dynNumberOfPublishedMessagesCurrentWeek");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesCurrentYear"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesCurrentYear", "MqttBroker.dynNumberOfPublishedMessagesCurrentYear");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastMinute"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastMinute", "MqttBroker.dynNumberOfPublishedMessagesLastMinute");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastHour"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastHour", "MqttBroker.dynNumberOfPublishedMessagesLastHour");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastDay"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastDay", "MqttBroker.dynNumberOfPublishedMessagesLastDay");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastMonth"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastMonth", "MqttBroker.dynNumberOfPublishedMessagesLastMonth");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastWeek"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastWeek", "MqttBroker.dynNumberOfPublishedMessagesLastWeek");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesLastYear"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesLastYear", "MqttBroker.dynNumberOfPublishedMessagesLastYear");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesTotal"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesTotal", "MqttBroker.dynNumberOfPublishedMessagesTotal");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesPerHour"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesPerHour", "MqttBroker.dynNumberOfPublishedMessagesPerHour");
				}
				else if(spName.EndsWith("_dynNumberOfPublishedMessagesReset"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynNumberOfPublishedMessagesReset", "MqttBroker.dynNumberOfPublishedMessagesReset");
				}
				else if(spName.EndsWith("_dynKnownTopicsCount"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynKnownTopicsCount", "MqttBroker.dynKnownTopicsCount");
				}
				else if(spName.EndsWith("_dynBlocked"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynBlocked", "MqttBroker.dynBlocked");
				}
				else if(spName.EndsWith("_dynTopicLimitReached"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynBlocked", "MqttBroker.dynTopicLimitReached");
				}
				else if(spName.EndsWith("_dynResetUserQuota"))
				{
					spinf.DisplayName = TranslateDynSpName(spName, "_dynResetUserQuota", "MqttBroker.dynResetUserQuota");
				}

				// Folder placeholders are replaced after the suffix step and work on the current
				// DisplayName, so a name can get both a translated suffix and translated folder
				// names.
				if(spName.Contains("SpNameFolder_Clients"))
				{
					spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolder_Clients", PDRes.GetString("MqttBroker.SpNameFolder_Clients"));
				}

				if(spName.Contains("SpNameFolderFields"))
				{
					spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderFields", PDRes.GetString("MqttBroker.SpNameFolderFields"));
				}

				if(spName.Contains("SpNameFolder_User"))
				{
					spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolder_User", PDRes.GetString("MqttBroker.SpNameFolder_User"));
				}
			}
			catch(Exception)
			{
			}

			// The translated name is copied back to the shared property only when it is non-empty,
			// so an empty result never blanks an existing name.
			if(sp != null && String.IsNullOrEmpty(spinf.DisplayName) == false)
			{
				sp.DisplayName = spinf.DisplayName;
			}
		}

		/// <summary>
		/// Cuts the name at its last underscore, then appends "#" and the resource text for
		/// resKeySuffix. For example, "Ch1_Value" becomes "Ch1#" followed by the text for the
		/// _Value key. Every suffix passed in has a single leading underscore, so the cut falls
		/// where the suffix starts.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
		{
			string result;

			try
			{
				// If the name has no underscore, index is -1 and Substring throws; the catch then
				// traces the error and returns the name unchanged.
				int index = spName.LastIndexOf("_", StringComparison.Ordinal);
				result = spName.Substring(0, index) + "#";
				result = result + PDRes.GetString(resKeySuffix);
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = spName;
			}

			return result;
		}


		/// <summary>
		/// Set byMqttBroker Server state to off
		/// </summary>
		public override void SimulationOff()
		{
			// CleanUp is queued on a background task and base.SimulationOff runs at once, so the
			// base shutdown can finish before cleanup does.
			Task.Factory.StartNew(() => { CleanUp(); });
			base.SimulationOff();
		}

		/// <summary>
		/// Terminate the Component
		/// </summary>
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			// The tick count is kept so the final trace can report how long cleanup took.
			int startTicks = Environment.TickCount;

			try
			{
				// The initialization flag is cleared first, before timers and clients are
				// released.
				_initializationDone = false;
				// Both cyclic timers are unregistered by their GUIDs; a missing timer provider
				// skips this step.
				_cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
				_cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);

				// The blocked-user set is cleared while holding a lock on that same set.
				lock(_blockedUsers)
				{
					_blockedUsers.Clear();
				}
				if(_mqtt != null)
				{
					try
					{
						// Close is called before the handlers are removed, so events raised while
						// closing still reach them. Any failure here is ignored, and the reference
						// is cleared either way.
						_mqtt.Close();
						_mqtt.OnUserQuota -= OnQuotaEvent;
						_mqtt.OnTopicLimitReached -= OnTopicLimitReached;

						_mqtt.OnServerStateChanged -= OnServerStateChanged;
						_mqtt.OnSubscriptionChanged -= OnSubscriptionChanged;

						_mqtt.OnDebug -= OnDebug;
						_mqtt.OnConnectionChanged -= OnConnectionChanged;
						_mqtt.OnMessage -= OnMessage;
						_mqtt.OnTopicCount -= OnTopicCount;
						_mqtt.OnBrokerStats -= OnBrokerStats;
					}
					catch
					{
					}
					_mqtt = null;
				}

				if(_mqttBridgeClient != null)
				{
					try
					{
						// For the bridge client, the handlers are removed before Close(true), so
						// events raised while closing are not handled.
						_mqttBridgeClient.OnDebug -= OnBridgeClientDebug;
						_mqttBridgeClient.OnConnectionChanged -= OnBridgeClientConnectionChanged;
						_mqttBridgeClient.OnMessageReceived -= OnBridgeClientMessage;
						_mqttBridgeClient.Close(true);
					}
					catch
					{
					}
				}

				// Start times go back to DateTime.MinValue and uptime counters to zero, so the
				// next start begins counting from scratch.
				_serverStart = DateTime.MinValue;
				_bridgeStart = DateTime.MinValue;
				_uptimeSeconds = 0;
				_uptimeBridgeSeconds = 0;

				// All three statistics objects are disposed and then set to null, so a later start
				// must create new ones.
				_publishCountStatistics_Clients?.Dispose();
				_publishCountStatistics_Users?.Dispose();
				_publishCountStatistics_Component?.Dispose();

				_publishCountStatistics_Clients = null;
				_publishCountStatistics_Users = null;
				_publishCountStatistics_Component = null;




				// The connection state outputs report false, while uptime and endpoint validity
				// are sent null, meaning no value.
				_spOutState?.SendValue(false);
				_spOutBridgeState?.SendValue(false);

				_spOutUpTime?.SendValue(null);
				_spOutUptimeBridge?.SendValue(null);

				_spOutUpTimeFormatted?.SendValue(null);
				_spOutUptimeBridgeFormatted?.SendValue(null);

				_spOutUnencryptedEpValid?.SendValue(null);
				_spOutEncryptedEpValid?.SendValue(null);
			}
			catch(Exception ex)
			{
				// An exception here skips the remaining cleanup steps; only its message is traced,
				// and the completion trace below still runs.
				SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
			}

			// The elapsed time is the difference in tick counts, for example 1250 − 1000 gives
			// 250ms.
			SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTicks));
			PrintMessageToDebugSp("Clean up done.");
		}
	}
}
