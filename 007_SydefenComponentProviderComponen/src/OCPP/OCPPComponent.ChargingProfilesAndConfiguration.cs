/*
 * Sends charging-profile clears and trigger requests to connected OCPP 1.6 charge points, compares
 * and stores station configuration key/value sets, and copies each transmitted OCPP message into
 * shared properties for display. ClearProfiles tries a station-wide clear first and falls back to
 * per-connector and per-id clears as the channel's extended settings allow, with
 * GetDefaultProfileId giving the paired id used in IdAndDefaultId mode. Configuration comes from a
 * GetConfiguration response through ParseConfiguration and GetRequiredConfigValues, moves to and
 * from a text file through ReadConfiguration and SaveConfiguration, and is compared key by key in
 * ConfigKeyIsDifferent. _occp_OnTransmission writes every message to a full log and a reduced log
 * that leaves out empty replies, time-only replies and MeterValues repeated within 60 seconds per
 * connector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using MaxCurrentProfileType = Sydefen.Definitions.OCPP.MaxCurrentProfileType;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		/// <summary>
		/// Connector -1 means the whole station. Returns false at once when the charge point is
		/// null or disconnected or smart charging is disabled. Any exception is swallowed and the
		/// result reached so far is returned.
		/// </summary>
		private bool ClearProfiles(ChargePoint chargePoint, int connector = -1, int? profileId = null)
		{
			// Starts true, and failed or settings-skipped steps in the fallback paths set it to
			// false.
			bool result = true;
			string result2 = "";
			if (chargePoint == null)
			{
				return false;
			}
			global::Sydefen.Definitions.OCPP.OCPPChannel oCPPChannel = chargePoint.channel;
			if (_ocpp == null || chargePoint.channel == null || !chargePoint.channel.Connected)
			{
				PrintMessageToDebugSp("(ClearProfiles) skipped (_ocpp null or charge point not (no longer) connected)");
				return false;
			}
			if (chargePoint.channel.ExtendedSettingsToUse.DisableSmartCharging)
			{
				PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + " (ClearProfiles) skipped as smart charging is disabled for this station.");
				return false;
			}
			try
			{
				if (connector == -1)
				{
					// With an id, that id is cleared across the station. In IdAndDefaultId mode
					// the paired default id is also cleared, and the reported result is that of
					// the last call.
					if (profileId.HasValue)
					{
						if (oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesIds)
						{
							PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip global ClearProfiles(id) command as it is disabled for this station.");
							result = false;
						}
						else
						{
							result = _ocpp.ClearChargingProfile(chargePoint, out var _, out result2, profileId);
							if (oCPPChannel.ExtendedSettingsToUse.MaxCurrentProfileType == MaxCurrentProfileType.IdAndDefaultId)
							{
								result = _ocpp.ClearChargingProfile(chargePoint, out var _, out result2, GetDefaultProfileId(profileId.Value, oCPPChannel));
							}
							PrintMessageToDebugSp("" + GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Global ClearProfiles command result for profileId " + $"{profileId} = {result}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
						}
					}
					else
					{
						// When the global clear is skipped by setting, the condition below fails
						// as well, so control still falls through to the per-connector fallback
						// instead of returning.
						if (oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesGlobal)
						{
							PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip global ClearProfiles command as it is disabled for this station.");
						}
						if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesGlobal && _ocpp.ClearChargingProfile(chargePoint, out var responseStatus, out result2))
						{
							PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Succeeded sending ClearProfiles Command. " + (string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")")));
							// The loop runs from 0 to NumberOfConenctors inclusive, so with two
							// connectors it passes indices 0, 1 and 2 to DefaultProfile.
							for (int i = 0; i <= oCPPChannel.NumberOfConenctors; i++)
							{
								oCPPChannel.DefaultProfile(i, false);
							}
						}
						else
						{
							PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Error sending ClearProfiles (no filter) Command -> Try to clear profiles for each connector seperatly. " + (string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")")), forceToSystemLog: true, notifyPrintful: false);
							if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesConnectors)
							{
								for (int j = 0; j <= oCPPChannel.NumberOfConenctors; j++)
								{
									// First tries clearing every profile on connector j without an
									// id, and moves to the id-based retry only if that fails.
									bool flag = _ocpp.ClearChargingProfile(chargePoint, out var responseStatus2, out result2, null, j);
									PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, j)}(ClearProfiles) Additional per-connector ClearProfiles command result for connector {j} = {flag}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
									if (flag)
									{
										continue;
									}
									if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesIds)
									{
										// The retry id is connector + 1, so connector 0 uses id 1
										// and connector 2 uses id 3. The parameter is overwritten,
										// so after the loop it holds the last connector's id.
										profileId = j + 1;
										flag = _ocpp.ClearChargingProfile(chargePoint, out responseStatus2, out result2, profileId, j);
										oCPPChannel.DefaultProfile(j, false);
										PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, j)}(ClearProfiles) Additional per-connector ClearProfiles command result for connector {j} and profileId {profileId} = {flag}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
										if (oCPPChannel.ExtendedSettingsToUse.MaxCurrentProfileType == MaxCurrentProfileType.IdAndDefaultId)
										{
											if (!_ocpp.ClearChargingProfile(chargePoint, out responseStatus2, out result2, GetDefaultProfileId(profileId.Value, oCPPChannel), j))
											{
												flag = false;
											}
											PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, j)}(ClearProfiles) Additional per-connector ClearProfiles command result for connector {j} and default profileId {GetDefaultProfileId(profileId.Value, oCPPChannel)} = {flag}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
										}
										if (!flag)
										{
											result = false;
										}
									}
									else
									{
										// The connector clear failed and id-based clears are
										// disabled, so the overall result is marked failed.
										result = false;
									}
								}
							}
							else
							{
								PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip per-connector ClearProfiles command as clear based on connector is disabled for this station. Try to clear only based on IDs");
								if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesIds)
								{
									// Id-only fallback with no connector filter, using the same
									// connector + 1 id scheme.
									for (int k = 0; k <= oCPPChannel.NumberOfConenctors; k++)
									{
										profileId = k + 1;
										bool flag2 = _ocpp.ClearChargingProfile(chargePoint, out var responseStatus3, out result2, profileId);
										oCPPChannel.DefaultProfile(k, false);
										PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, k)}(ClearProfiles) Additional per-connector ClearProfiles command result for profileId {profileId} = {flag2}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
										if (oCPPChannel.ExtendedSettingsToUse.MaxCurrentProfileType == MaxCurrentProfileType.IdAndDefaultId)
										{
											if (!_ocpp.ClearChargingProfile(chargePoint, out responseStatus3, out result2, GetDefaultProfileId(profileId.Value, oCPPChannel)))
											{
												flag2 = false;
											}
											PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, k)}(ClearProfiles) Additional per-connector ClearProfiles command result for default profileId {GetDefaultProfileId(profileId.Value, oCPPChannel)} = {flag2}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
										}
										if (!flag2)
										{
											result = false;
										}
									}
								}
								else
								{
									PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip additional per-id ClearProfiles command as clear based on idf is disabled for this station.");
								}
							}
						}
					}
				}
				else if (oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesConnectors)
				{
					PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip per-connector ClearProfiles command as clear based on connector is disabled for this station.");
					result = false;
				}
				else if (!profileId.HasValue)
				{
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) No profile id given -> clear all profiles for connector {connector}");
					// Without an id, clears every profile on the connector, then retries with id
					// connector + 1 if that fails.
					bool flag3 = _ocpp.ClearChargingProfile(chargePoint, out var responseStatus4, out result2, null, connector);
					// DefaultProfile is called whatever the clear returned.
					oCPPChannel.DefaultProfile(connector, false);
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) Per-connector ClearProfiles command result for connector {connector} = {flag3}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
					if (!flag3)
					{
						if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesIds)
						{
							profileId = connector + 1;
							flag3 = _ocpp.ClearChargingProfile(chargePoint, out responseStatus4, out result2, profileId, connector);
							PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) per-connector ClearProfiles (id={profileId}) command result for connector {connector} = {flag3}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
							if (oCPPChannel.ExtendedSettingsToUse.MaxCurrentProfileType == MaxCurrentProfileType.IdAndDefaultId)
							{
								if (!_ocpp.ClearChargingProfile(chargePoint, out responseStatus4, out result2, GetDefaultProfileId(profileId.Value, oCPPChannel), connector))
								{
									flag3 = false;
								}
								PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) Additional per-connector ClearProfiles command result for default profileId {GetDefaultProfileId(profileId.Value, oCPPChannel)} = {flag3}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
							}
							if (!flag3)
							{
								result = false;
							}
						}
						else
						{
							result = false;
						}
					}
				}
				else if (!oCPPChannel.ExtendedSettingsToUse.SkipClearProfilesIds)
				{
					bool flag4 = _ocpp.ClearChargingProfile(chargePoint, out var responseStatus5, out result2, profileId, connector);
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) per-connector ClearProfiles (id={profileId}) command result for connector {connector} = {flag4}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
					if (oCPPChannel.ExtendedSettingsToUse.MaxCurrentProfileType == MaxCurrentProfileType.IdAndDefaultId)
					{
						if (!_ocpp.ClearChargingProfile(chargePoint, out responseStatus5, out result2, GetDefaultProfileId(profileId.Value, oCPPChannel), connector))
						{
							flag4 = false;
						}
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)}(ClearProfiles) Additional per-connector ClearProfiles command result for default profileId {GetDefaultProfileId(profileId.Value, oCPPChannel)} = {flag4}. {(string.IsNullOrEmpty(result2) ? "" : (" (" + result2 + ")"))}");
					}
					if (!flag4)
					{
						result = false;
					}
				}
				else
				{
					result = false;
					PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + "(ClearProfiles) Skip per-connector ClearProfiles command as clear based on profile id is disabled for this station.");
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Shifts an id past the per-connector range. With 2 connectors, per-connector ids are 1 to
		/// 3 (connector + 1), and they map to 4, 5 and 6, so the two ranges do not overlap.
		/// </summary>
		private int GetDefaultProfileId(int profileId, global::Sydefen.Definitions.OCPP.OCPPChannel station)
		{
			return profileId + station.NumberOfConenctors + 1;
		}

		/// <summary>
		/// Does nothing when the station is disconnected, runs as a full transparent proxy, or does
		/// not support TriggerMessage. The outcome is only logged.
		/// </summary>
		private void TriggerMessage(ChargePoint chargePoint, int? connector, TriggerMessageRequestRequestedMessage notificationType)
		{
			if (_ocpp == null || chargePoint.channel == null || !chargePoint.channel.Connected)
			{
				PrintMessageToDebugSp("TriggerMessage() skipped (_ocpp null or charge point not (no longer) connected)");
			}
			else if (chargePoint.channel.FullTransparentProxy)
			{
				PrintMessageToDebugSp("TriggerMessage() skipped (FullTransparentProxy)");
			}
			else if (chargePoint.channel.SupportsTriggerMessage)
			{
				bool flag = _ocpp.TriggerMessage(chargePoint, connector, notificationType, out var resp, out var error, true);
				// Logs the response status when a response arrived, and otherwise the boolean
				// returned by the call.
				PrintMessageToDebugSp(string.Format("{0} Requested {1} on connection. Result = {2} {3}", GetDebugHeader(chargePoint), notificationType, (resp != null) ? resp.Status.ToString() : flag.ToString(), string.IsNullOrEmpty(error) ? "" : (" (" + error + ")")));
			}
		}

		/// <summary>
		/// Returns true and sets valueToSet to the wanted value when configToSet has a non-empty
		/// value for the key that differs from the current one. keyFromCurrentConfig must exist in
		/// configCurrent, because it is indexed directly.
		/// </summary>
		private bool ConfigKeyIsDifferent(Dictionary<string, string> configToSet, Dictionary<string, string> configCurrent, string keyFromCurrentConfig, out string valueToSet)
		{
			bool result = false;
			valueToSet = null;
			string text = keyFromCurrentConfig;
			// An exact key match is preferred. Otherwise the first key that matches ignoring case
			// is used.
			if (!configToSet.ContainsKey(keyFromCurrentConfig))
			{
				foreach (string key in configToSet.Keys)
				{
					if (key.ToLower().Equals(keyFromCurrentConfig.ToLower()))
					{
						text = key;
						break;
					}
				}
			}
			if (configToSet.ContainsKey(text) && !string.IsNullOrEmpty(configToSet[text]))
			{
				// Only the lowercase spellings match here, which are the ones ReadConfiguration
				// produces. These comma lists are compared ignoring order and case, so
				// "Energy,Power" equals "power,energy", while lists of different lengths always
				// count as different.
				if (text.Equals("metervaluessampleddata") || text.Equals("metervaluesaligneddata"))
				{
					string[] array = configToSet[text].Split(new char[1] { ',' });
					string[] array2 = configCurrent[keyFromCurrentConfig].Split(new char[1] { ',' });
					bool flag = true;
					string[] array3 = array;
					foreach (string text2 in array3)
					{
						bool flag2 = false;
						string[] array4 = array2;
						foreach (string text3 in array4)
						{
							if (text2.ToLower().Equals(text3.ToLower()))
							{
								flag2 = true;
							}
						}
						if (!flag2)
						{
							flag = false;
						}
					}
					if (!flag || array.Length != array2.Length)
					{
						result = true;
						valueToSet = configToSet[text];
					}
				}
				else if (!configToSet[text].Equals(configCurrent[keyFromCurrentConfig]))
				{
					result = true;
					valueToSet = configToSet[text];
				}
			}
			return result;
		}

		/// <summary>
		/// Keys are matched ignoring case, and values that are not integers are ignored.
		/// HeartbeatInterval is taken only while the channel's interval is still 0, so an interval
		/// that is already set is kept.
		/// </summary>
		private void GetRequiredConfigValues(global::Sydefen.Definitions.OCPP.OCPPChannel channel, GetConfigurationResponse resp)
		{
			foreach (ConfigurationKey item in resp.ConfigurationKey)
			{
				if (item.Key.ToLower().Equals("LocalAuthListMaxLength".ToLower()))
				{
					if (int.TryParse(item.Value, out var result))
					{
						channel.MaxNumberOfTagsToSync = result;
					}
				}
				else if (item.Key.ToLower().Equals("SendLocalListMaxLength".ToLower()))
				{
					if (int.TryParse(item.Value, out var result2))
					{
						channel.MaxNumberOfTagsToSyncPerRequest = result2;
					}
				}
				else if (!item.Key.ToLower().Equals("SupportedFeatureProfiles".ToLower()) && item.Key.ToLower().Equals("HeartbeatInterval".ToLower()) && channel.HeartbeatInterval == 0 && int.TryParse(item.Value, out var result3))
				{
					channel.HeartbeatInterval = result3;
				}
			}
		}

		/// <summary>
		/// With filter set, read-only keys are dropped and only the first occurrence of a duplicate
		/// key is kept. Without filter, every key is added, and a duplicate key makes
		/// Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, string> ParseConfiguration(GetConfigurationResponse resp, bool filter)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach (ConfigurationKey item in resp.ConfigurationKey)
			{
				if (!filter || (!dictionary.ContainsKey(item.Key) && !item.Readonly))
				{
					dictionary.Add(item.Key, item.Value);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Returns an empty dictionary when the file is missing or reading throws. Keys are
		/// lowercased and only the first occurrence of each is kept.
		/// </summary>
		private Dictionary<string, string> ReadConfiguration(global::Sydefen.Definitions.OCPP.OCPPChannel station, string configFile)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			try
			{
				if (File.Exists(configFile))
				{
					List<string> list = File.ReadAllLines(configFile).ToList();
					foreach (string item in list)
					{
						// Lines whose first non-blank character is # are comments and are skipped.
						if (item.Trim().StartsWith("#"))
						{
							continue;
						}
						char value = '\t';
						// A space is the separator only when the line has no tab, so "a\tb c"
						// splits into "a" and "b c". A blank line, or one with more than one
						// separator, does not give exactly two parts and is logged and skipped.
						if (item.IndexOf('\t') == -1 && item.IndexOf(' ') != -1)
						{
							value = ' ';
						}
						string[] array = item.Split(value);
						if (array.Length == 2)
						{
							if (!dictionary.ContainsKey(array[0].ToLower()))
							{
								dictionary.Add(array[0].ToLower(), array[1]);
							}
						}
						else
						{
							PrintMessageToDebugSp(GetDebugHeader(GetConnection(station)) + " (InitializeStation) ReadConfiguration() Error parsing config line (none or multiple seperators): " + item, forceToSystemLog: true, notifyPrintful: false);
						}
					}
				}
				else
				{
					PrintMessageToDebugSp(GetDebugHeader(GetConnection(station)) + " (InitializeStation) ReadConfiguration() Can not read configuration file <" + configFile + ">. File not exists.", forceToSystemLog: true, notifyPrintful: false);
				}
			}
			catch (Exception ex)
			{
				PrintMessageToDebugSp("(InitializeStation) ReadConfiguration() Exception: " + ex.Message, forceToSystemLog: true);
			}
			return dictionary;
		}

		/// <summary>
		/// Overwrites the file with one key, tab, value line per entry in dictionary order. Returns
		/// false if writing throws. A value that contains a tab would later fail
		/// ReadConfiguration's two-part check.
		/// </summary>
		private bool SaveConfiguration(Dictionary<string, string> config, string configFile)
		{
			bool result = false;
			try
			{
				List<string> list = new List<string>();
				foreach (string key in config.Keys)
				{
					list.Add(key + "\t" + config[key]);
				}
				File.WriteAllLines(configFile, list);
				result = true;
			}
			catch (Exception ex)
			{
				PrintMessageToDebugSp("(InitializeStation) SaveConfiguration() Exception: " + ex.Message, forceToSystemLog: true);
			}
			return result;
		}

		/// <summary>
		/// Every exception here is swallowed, so a bad message never reaches the caller.
		/// </summary>
		private void _occp_OnTransmission(TransmissionEventArgs Args)
		{
			try
			{
				if (Args.verboseDebugOnly && !Verbose)
				{
					return;
				}
				string str = GetDebugHeader(Args.connection);
				// A leading * marks messages that were awaited.
				string str2 = (Args.WasAwaited ? "*" : "");
				if (Args.Direction == MessageDirection.FromStation)
				{
					str2 += "-->> FROM STATION ";
				}
				if (Args.Direction == MessageDirection.ToStation)
				{
					str2 += "<<-- TO STATION ";
				}
				if (Args.Direction == MessageDirection.FromBackend)
				{
					str2 += "FROM BACKEND <<-- ";
				}
				if (Args.Direction == MessageDirection.ToBackend)
				{
					str2 += "TO BACKEND -->> ";
				}
				// Besides the component-wide property, the message also goes to the channel's own
				// property, whose name is built from the channel name.
				if (!_DisableMessages)
				{
					string value = compName + " (" + compId + ") Messages$%&" + str + " " + str2 + ": " + Args.Message;
					SetSp(_spOutMessages, value);
					if (Args.connection != null && Args.connection.channel != null)
					{
						SetSp(base.SharedProperties.GetSharedPropertyByInternalName(global::Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(Args.connection.channel.Name, "SpNameSuffixMessages")), str2 + ": " + Args.Message);
					}
				}
				// "[3," starts an OCPP-J call result. A reply that has currentTime but no
				// interval, such as a Heartbeat reply, is left out of the reduced log, while one
				// that also has interval is kept. Messages ending in an empty payload "{}]" are
				// left out too.
				bool flag = Args.Message.StartsWith("[3,") && Args.Message.ToLower().Contains("\"interval\"");
				bool flag2 = Args.Message.ToLower().Contains("\"currenttime\"");
				bool flag3 = flag2 && !flag;
				if (Args.Message.EndsWith("{}]") || flag3)
				{
					return;
				}
				string value2 = compName + " (" + compId + ") Messages Reduced$%&" + str + " " + str2 + ": " + Args.Message;
				bool flag4 = true;
				if (Args.Message.Contains("\"MeterValues\","))
				{
					try
					{
						string message = Args.Message;
						// Dots and hyphens in measurand and phase names are rewritten before
						// parsing, so "Energy.Active.Import.Register" becomes
						// "Energy_Active_Import_Register" and "L1-N" becomes "L1N".
						message = message.Replace("Sample.", "Sample_").Replace("Interruption.", "Interruption_").Replace("Transaction.", "Transaction_");
						message = message.Replace(".Active.", "_Active_").Replace(".Reactive.", "_Reactive_").Replace(".Register", "_Register").Replace(".Interval", "_Interval")
							.Replace("Power.", "Power_")
							.Replace("Current.", "Current_");
						message = message.Replace("L1-N", "L1N").Replace("L2-N", "L2N").Replace("L3-N", "L3N")
							.Replace("L1-L2", "L1L2")
							.Replace("L2-L3", "L2L3")
							.Replace("L3-L1", "L3L1");
						OcppMessage ocppMessage = new OcppMessage(message);
						IAction action = ocppMessage.Parse(new MeterValuesRequest());
						MeterValuesRequest obj = action as MeterValuesRequest;
						// The throttle key is the channel name plus the connector id. The first
						// message for a key, or one arriving more than 60 seconds after the stored
						// time, is logged and resets the time, and other messages for that key are
						// left out.
						string text = Args.connection.channel.Name + "_" + obj.ConnectorId;
						if (!LastMeterMessages.ContainsKey(text))
						{
							LastMeterMessages.Add(text, DateTime.Now);
						}
						else if ((DateTime.Now - LastMeterMessages[text]).TotalSeconds > 60.0)
						{
							LastMeterMessages[text] = DateTime.Now;
						}
						else
						{
							flag4 = false;
						}
					}
					catch
					{
					}
				}
				// A parse failure lands in the inner catch and leaves flag4 true, so a MeterValues
				// message that cannot be parsed is still logged.
				if (flag4)
				{
					SetSp(_spOutMessagesReduced, value2);
				}
			}
			catch
			{
			}
		}
	}
}
