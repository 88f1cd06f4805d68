/*
 * Turns a write to a station's request shared property into an OCPP 1.6 call to the charge point,
 * picking the call from the end of the property name, and syncs the station's local authorization
 * list. HandleRequest handles the single requests and sends SendLocalList requests through
 * CheckSetLocalList. CheckSetLocalList reads the station's list version and compares it with the
 * component-wide ListVersion. When they differ, it uses GetChangedList to build the tag parts and
 * sends them. The channel's LocalIds, GlobalListVersion and StationListVersion are updated only
 * after every part is accepted.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.ListManagement;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.ComponentUtils.OCPP.V16.SmartCharging;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Linq;
using static Sydefen.Definitions.OCPP.OCPPChannel;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent
	{
        /// <summary>
        /// Checks the property name against each request suffix with EndsWith, and the first branch
        /// that matches decides the request. A name that matches no suffix leaves wasSuccessfull
        /// false and action empty, so only the error log line is written.
        /// </summary>
        private void HandleRequest(OCPPChannel channel, int connector, ChargePoint chargePoint, object value, SharedProperty sharedProperty)
		{
            // Without an OCPP server instance no request can be sent, so the write is ignored
            // without a log line.
            if (_ocpp == null)
				return;
			// In full transparent proxy mode this component does not start its own requests toward
			// the station.
			if (channel.FullTransparentProxy)
			{
                PrintMessageToDebugSp(GetDebugPrefix() + "(HandleRequest) skiped (FullTransparentProxy)");
				return;
			}

            // Exceptions from any branch are logged here and not rethrown, so a failing request
            // never breaks the caller's property write.
            try
			{
				// message is filled either by the OCPP call's out parameter or by a branch's input
				// check, and it only appears in the error log line.
				var wasSuccessfull = false;
				var message = "";
				var action = "";
				if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequesttSetAvailable))
				{
					action = "ChangeAvailability()";
					// true maps to Operative and false to Inoperative, so writing false makes the
					// connector unavailable.
					if (SydefenValueChecker.IsBoolean(value))
					{
						var triggerValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
						var type = triggerValue ? Sydefen.ComponentUtils.OCPP.V16.Core.ChangeAvailabilityRequestType.Operative : Sydefen.ComponentUtils.OCPP.V16.Core.ChangeAvailabilityRequestType.Inoperative;
						action += string.Format(" -> {0}", type);
						// When GetDisabledState reports DisableSource.station, nothing is sent and
						// the method returns before the summary log line.
						if (channel.GetDisabledState(connector) != DisableSource.station)
						{
							wasSuccessfull = SetEnableSystem(channel, connector, chargePoint, type, false);
							if (wasSuccessfull)
							{
								// as the station may not have the state "Unavailable" reject user action once this has been activated remotly by the backend
								channel.LocallyDisableConnector(connector, !triggerValue);
								// send availibility status to charging station, as this may have been changed with the action/command
								TriggerMessage(chargePoint, null, TriggerMessageRequestRequestedMessage.StatusNotification);
							}
						}
						else
						{
                            PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + " (HandleRequest) Do not send ChangeAvalibility() request as the connector/system was disabled by the remote controller");
							return;
						}
					}
					else
						message = "Boolean trigger required.";
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestReserveNowSetId))
				{
					action = "ReserveNow() Preperation (Set reservation id)";
					// Only stores the id on the channel for later reservations, without any
					// message to the station, so it always counts as successful when the value is
					// an integer.
					if (SydefenValueChecker.IsInteger(value))
					{
						var id = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
						action += string.Format(" -> {0}", id);
						channel.ReservationIdDefined = id;
						wasSuccessfull = true;
					}
					else
						message = "Integer trigger (reservation id) required.";
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestReserveNow))
				{
					action = "ReserveNow()";
					if (SydefenValueChecker.IsString(value))
					{
						var idTag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
						// The reservation id comes from the channel's counter, not from the
						// written value, and the reservation expires one day after the current
						// local time.
						var reservationId = channel.GetNextReservationId();
						action += string.Format(" -> idTag={0} reservationId={1}", idTag, reservationId);
						wasSuccessfull = _ocpp.ReserveNow(chargePoint, connector, System.DateTime.Now.AddDays(1), idTag, reservationId, out _, out message);
					}
					else
						message = "String trigger (idTag) required.";
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestCancelReservation))
				{
					action = "CancelReservation()";
					// An integer value selects the reservation to cancel, and any other value
					// falls back to the last id the channel used. The -1 start value and any id of
					// zero or below are rejected without a call.
					var cancelId = -1;
					if (SydefenValueChecker.IsInteger(value))
						cancelId = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
					else
						cancelId = channel.GetLastUsedReservationId();
					if (cancelId > 0)
					{
						action += string.Format(" -> {0}", cancelId);
						wasSuccessfull = _ocpp.CancelReservation(chargePoint, cancelId, out _, out message);
					}
					else
						message = "Reservation id invalid. Eighter parse it with the datapoint or perform ReserveNow first.";
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestGetLocalListVersion))
				{
					action = "GetLocalListVersion()";
					// On success the station's reported version is copied into the channel's
					// LocalListVersion shared property, without the mapping to the global version
					// that CheckSetLocalList applies.
					wasSuccessfull = _ocpp.GetLocalListVersion(chargePoint, out var listVersion, out _, out message);
					if (wasSuccessfull)
					{
						action += string.Format(" -> {0}", listVersion);
						SetSp(SharedProperties.GetSharedPropertyByInternalName(
							HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertySpVariableNames.SpNameSuffixLocalListVersion)), listVersion);
					}
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestRemoteStartTransaction))
				{
					action = "RemoteStartTransaction()";
					// A non-string value, such as a boolean trigger, is replaced by the default
					// tag "000000000", so a remote start is always attempted.
					if (!SydefenValueChecker.IsString(value))
						value = "000000000";
					var idTag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
					channel.LastRemoteStartTransactionIdTag = idTag; // backup last id tag to be used on status notification
					action += string.Format(" -> connectorId={0} idTag={1}", connector, idTag);

					wasSuccessfull = _ocpp.RemoteStartTransaction(chargePoint, connector, idTag, null, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestTemoraryForceFreeCharge))
				{
					// Without a string value the default tag is used. The message set here is then
					// overwritten by the out parameter of RemoteStartTransaction.
					action = "FreeCharge()";
					string idTag = "FREECHARGE";
					if (SydefenValueChecker.IsString(value))
						idTag = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
					else
						message = "No id tag given - using default tag";

					channel.LastRemoteStartTransactionIdTag = idTag; // backup last id tag to be used on status notification
					action += string.Format(" -> connectorId={0} idTag={1}", connector, idTag);

					// force authorization or the remote start will be aborted
					chargePoint.channel.BackendTemporarryOverrideLocalAuthorization = true;
					wasSuccessfull = _ocpp.RemoteStartTransaction(chargePoint, connector, idTag, null, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestCompositeSchedule))
				{
					action = "GetCompositeSchedule()";
					// The composite schedule is only written to the debug output as low-priority
					// lines, one per period, and nothing is stored. The null checks skip logging
					// when the station returns no schedule or periods.
					wasSuccessfull = _ocpp.GetCompositeSchedule(chargePoint, connector, out var schedule, out message);
					if (wasSuccessfull && schedule.ChargingSchedule != null && schedule.ChargingSchedule.ChargingSchedulePeriod != null)
					{
						foreach (var period in schedule.ChargingSchedule.ChargingSchedulePeriod)
						{
							PrintMessageToDebugSp(string.Format("{0} (HandleRequest) CompositeSchedule -> StartPeriod={1} / {2}{3}",
								GetDebugHeader(chargePoint, connector), period.StartPeriod, period.Limit, schedule.ChargingSchedule.ChargingRateUnit), lowPriority: true);
						}
					}
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestRemoteStopTransaction))
				{
					action = "RemoteStopTransaction()";
					// An integer value is read through ConvertToInt32 and then widened to long.
					// Otherwise the channel's current transaction id for this connector is used,
					// and no range check is made before sending.
					var transactionId = -1L;
					if (SydefenValueChecker.IsInteger(value))
						transactionId = Convert.ToInt64(SydefenValueConverter.ConvertToInt32(value));
					else
						transactionId = channel.GetCurrentTransactionId(connector);
					action += string.Format(" ->  transactionId={0}", transactionId);
					wasSuccessfull = _ocpp.RemoteStopTransaction(chargePoint, transactionId, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestResetHard))
				{
					action = "Reset(Hard)";
					wasSuccessfull = _ocpp.Reset(chargePoint, Sydefen.ComponentUtils.OCPP.V16.Core.ResetRequestType.Hard, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestResetSoft))
				{
					action = "Reset(Soft)";
					wasSuccessfull = _ocpp.Reset(chargePoint, Sydefen.ComponentUtils.OCPP.V16.Core.ResetRequestType.Soft, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestClearProfiles))
				{
					// Connector -1 clears the profiles for the whole charge point. Any other
					// connector clears only that connector, and a numeric value narrows the clear
					// to one stack level.
					if (connector == -1)
					{
						action = "ClearProfiles()";
						wasSuccessfull = ClearProfiles(chargePoint);
					}
					else
					{
						action = string.Format("ClearProfiles({0})", connector);
						int? stackLevel = null;
						if (SydefenValueChecker.IsNumeric(value))
							stackLevel = (int)SydefenValueConverter.ConvertToInt32(value);
						wasSuccessfull = ClearProfiles(chargePoint, connector, stackLevel);
					}
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestSendLocalList))
				{
					action = "SendLocalList()";
					// When an external backend does its own authorization, the local list is not
					// sent. The method returns early without the summary log line.
					if (channel.UseExternalBackend && !channel.BackendConfig.LocalAuthorization)
					{
                        PrintMessageToDebugSp(GetDebugPrefix() + "(HandleRequest) SendLocalList() is disabled in Proxy-Authentication-Mode", writeToConsole: true);
						return;
					}
					wasSuccessfull = CheckSetLocalList(channel, chargePoint, out var wasUpdated);
					if (wasSuccessfull && wasUpdated)
					{
						// Persists the id lists and both version stores only when the list or its
						// global version really changed, so these three stores stay consistent
						// with each other.
						RuntimeValuesStore(RuntimeStates.PerChannelListsStoreName);
						RuntimeValuesStore(RuntimeStates.PerChannelGlobalListVersionsStoreName);
						RuntimeValuesStore(RuntimeStates.PerChannelLocalListVersionsStoreName);
					}

				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestFWUpdate))
				{
					// Only a string value is handled. Any other value leaves wasSuccessfull false
					// and logs an error with an empty message.
					action = $"RequestFWUpdate({value})";
					if (SydefenValueChecker.IsString(value))
					{
						var url = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
						var isUrl = false; ;
						try
						{
							// new Uri throws on relative or malformed text, which the empty catch
							// turns into isUrl false. For example, "fw.bin" is not a URL and goes
							// through PrepareFirmwareUpdate, which supplies the URL to send.
							isUrl = new Uri(url).Scheme == "http" || new Uri(url).Scheme == "ftp" || new Uri(url).Scheme == "https";
						}
						catch { }
						bool isPrepared = isUrl;
						if(!isUrl)
							isPrepared = PrepareFirmwareUpdate((string)SydefenValueConverter.ConvertToStringDotNetType(value), out url);
						if(isPrepared)
							wasSuccessfull = _ocpp.SendFwUpdate(url, chargePoint, out _, out message);
					}
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestClearCache))
				{
					action = "ClearCache()";
					// Uses the same proxy-authentication check as SendLocalList and skips the
					// cache clear in that mode.
					if (channel.UseExternalBackend && !channel.BackendConfig.LocalAuthorization)
					{
                        PrintMessageToDebugSp(GetDebugPrefix() + "(HandleRequest) ClearCache() is disabled in Proxy-Authentication-Mode", writeToConsole: true);
						return;
					}
					wasSuccessfull = _ocpp.ClearCache(chargePoint, out _, out message);
				}
				else if (sharedProperty.Name.EndsWith(SharedPropertySpVariableNames.SpNameSuffixRequestUnlockConnector))
				{
					action = "UnlockConnector()";
					wasSuccessfull = _ocpp.UnlockConnector(chargePoint, connector, out _, out message);
				}

				// One summary line per handled request. The branches that return early skip it on
				// purpose.
				if (wasSuccessfull)
                    PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + " (HandleRequest) Sent request -> " + action);
				else
                    PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + " (HandleRequest) Error sending request -> " + action + ": " + message);
			}
			catch (Exception ex)
			{
                PrintMessageToDebugSp("Exception in the HandleRequest(): " + ExceptionHelper.GetaAllMessages(ex));
			}
		}

		/// <summary>
		/// Returns false when the sync is skipped or a part is rejected, and sets updated when the
		/// channel's list state changed and needs persisting. successfull starts as true, so a
		/// matching version also returns true.
		/// </summary>
		private bool CheckSetLocalList(OCPPChannel channel, ChargePoint chargePoint, out bool updated)
		{
			bool successfull = true;
			updated = false;
			// The station must still be connected, because every step below sends a request to it.
			if (_ocpp == null || chargePoint.channel == null || chargePoint.channel.Connected == false)
			{
                PrintMessageToDebugSp(GetDebugPrefix() + "(LocalList) skipped (_ocpp null or charge point not (no longer) connected)", lowPriority: true);
				return false;
			}
			// A per-station setting can turn off the list sync completely. The sync then reports
			// failure so that nothing is persisted.
			if (!channel.ExtendedSettingsToUse.SyncListToStation)
			{
                PrintMessageToDebugSp(GetDebugPrefix() + "(LocalList) skipped for station " + channel.Name + " as syncronisation is disabled for this station.");
				return false;
			}

			try
			{
				// The station's raw list version is mapped through GetGlobalListVersion before it
				// is shown and compared with the component-wide ListVersion.
				if (_ocpp.GetLocalListVersion(chargePoint, out var stationListVersion, out _, out var message))
				{
					SetSp(SharedProperties.GetSharedPropertyByInternalName(
							HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertySpVariableNames.SpNameSuffixLocalListVersion)), channel.GetGlobalListVersion(stationListVersion));
					// update again, the current version may vary if the charger assigned too big
					// number for the current version, witch would lead to that updates would be skipped
					if ((channel.GetGlobalListVersion(stationListVersion) != ListVersion))
					{
						if (GetChangedList(channel, out var idLists))
						{
							var newIds = new System.Collections.Generic.List<string>();
							int idListPart = 0;
							// Each part goes out with the next version number. For example, a
							// station at version 5 that gets three parts receives versions 6, 7
							// and 8, and StationListVersion ends at 8.
							var sendingStationListVersion = stationListVersion;
							// The first part is sent as Full and replaces the station's list, and
							// every later part is Differential and adds to it. A failed first part
							// therefore leaves the station's old list in place.
							SendLocalListRequestUpdateType updateType = SendLocalListRequestUpdateType.Full;
							foreach (var idList in idLists)
							{
								idListPart++;
								if (_ocpp.SendLocalList(chargePoint, ++sendingStationListVersion, updateType, idList, out _, out message))
								{
									updateType = SendLocalListRequestUpdateType.Differential;
                                    PrintMessageToDebugSp(string.Format("{0} (LocalList) Sucessfully sent local list (part {1}) with {2} entries. (->station version = {3})",
										GetDebugHeader(chargePoint), idListPart, idList.Count, sendingStationListVersion), lowPriority: true);
									newIds.AddRange(idList.Select(tag => tag.IdTag));
								}
								else
								{
									successfull = false;
                                    PrintMessageToDebugSp(string.Format("{0} (LocalList) Failed sending local list (part {1}) with {2} entries: {3}",
										GetDebugHeader(chargePoint), idListPart, idList.Count, message));
									// Stops at the first rejected part. The channel state below is
									// not updated, so the next sync starts again with a Full
									// update.
									break;
								}
							}
							if (successfull)
							{
								// LocalIds becomes exactly the tags the station accepted, and
								// GetChangedList compares against them on the next run.
								channel.LocalIds = newIds;
								channel.GlobalListVersion = ListVersion;
								channel.StationListVersion = sendingStationListVersion;
								updated = true;
								// update may be changed
								if (_ocpp.GetLocalListVersion(chargePoint, out stationListVersion, out _, out message))
								{
									SetSp(SharedProperties.GetSharedPropertyByInternalName(
										HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertySpVariableNames.SpNameSuffixLocalListVersion)), channel.GetGlobalListVersion(stationListVersion));
								}
							}
						}
						else
						{
                            // When no allowed tag is missing from the stored ids and no stored id
                            // was dropped, the station is not sent anything and only the global
                            // version is moved forward.
                            PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (LocalList) Id list not changed - skiping download. Just updating local list version", lowPriority: true);
							// No request goes to the station here. Marking the global version as
							// current still counts as an update, so the version stores get
							// persisted.
							channel.GlobalListVersion = ListVersion;
							updated = true;
						}
					}
					else
					{
                        // The station already holds the current list version, so nothing is sent
                        // and updated stays false.
                        PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (LocalList) version matches current list version. Do not download list.");
					}
				}
				else
				{
                    // If the version cannot be read, nothing is sent, but successfull stays true.
                    PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (LocalList) Failed sending read local list version: " + message);
				}
			}
			catch (Exception ex)
			{
                PrintMessageToDebugSp("(LocalList) Exception: " + ExceptionHelper.GetaAllMessages(ex));
			}

			return successfull;
		}

		/// <summary>
		/// Builds the tags this station may use, in parts ready for SendLocalList, and returns true
		/// when any of them is not in channel.LocalIds or any id in channel.LocalIds is no longer sent.
		/// </summary>
		private bool GetChangedList(OCPPChannel channel, out System.Collections.Generic.List<System.Collections.Generic.List<LocalAuthorizationList>> idLists)
		{
			bool changes = false;
			idLists = new System.Collections.Generic.List<System.Collections.Generic.List<LocalAuthorizationList>>();
			var idPartList = new System.Collections.Generic.List<LocalAuthorizationList>();
			int number = 0;

			// Sorting the keys fixes the order of the tags, so the same tag set always gives the
			// same parts and the same cap cut-off.
			var keys = IdTags.Keys.ToList();
			keys.Sort();	// must sort the keys, not the ids as the ids could be different

			foreach (var key in keys)
			{
				try
				{
					var tag = IdTags[key];
					// A tag is kept when it is unrestricted, or when its allowed charging points
					// contain this channel's StationId.
					if (tag.RestrictAccessToSpecificChargingPoints == false || tag.AllowedChargingPoints.Contains(channel.StationId))
					{
						// An allowed tag that is not yet in the ids stored after the last full
						// sync is a change. This check comes before the cap, so a tag past the cap
						// can still count as a change.
						if (!channel.LocalIds.Contains(tag.IdTag))
							changes = true;

						// MaxNumberOfTagsToSync caps the total across all parts. The first allowed
						// tag past the cap logs a warning and ends the loop.
						if (number < channel.MaxNumberOfTagsToSync)
						{
							number++;
							idPartList.Add(new LocalAuthorizationList()
							{
								IdTag = tag.IdTag,
								IdTagInfo = new Sydefen.ComponentUtils.OCPP.V16.Core.IdTagInfo()
								{
									Status = Sydefen.ComponentUtils.OCPP.V16.Core.IdTagInfoStatus.Accepted,
									ExpiryDate = (tag.ExpirationDate == null || tag.ExpirationDate == DateTime.MinValue || tag.ExpirationDate == DateTime.MaxValue) ? null : tag.ExpirationDate,
								}
							});
							// Closes a part when it reaches the per-request size. For example, 250
							// allowed tags at 100 per request give parts of 100, 100 and 50, and
							// with a cap of 150 they give 100 and 50.
							if (idPartList.Count >= channel.MaxNumberOfTagsToSyncPerRequest)
							{
								idLists.Add(idPartList);
								idPartList = new System.Collections.Generic.List<LocalAuthorizationList>();
							}
						}
						else
						{
                            PrintMessageToDebugSp(string.Format("{0} (LocalList) Maximum number of entries ({1}) exceeded. Skip adding more id's", GetDebugHeader(GetConnection(channel)), channel.MaxNumberOfTagsToSync), writeToConsole: true);
							break;
						}
					}
				}
				catch(Exception ex)
				{
                    // A tag that throws is logged and skipped, and the remaining tags are still
                    // handled.
                    PrintMessageToDebugSp("(LocalList) Loop Exception in the GetChangedList(): " + ExceptionHelper.GetaAllMessages(ex));
				}
			}
			// The last, partly filled part is added here. With no allowed tags, one empty part
			// is added so a Full update clears the station's list.
			if(idPartList.Count > 0 || idLists.Count == 0)
				idLists.Add(idPartList);

			// A stored id that is no longer in the parts to send is a change too.
			if (channel.LocalIds.Except(idLists.SelectMany(part => part.Select(entry => entry.IdTag))).Any())
				changes = true;

			// idLists always holds at least one part, so the caller sends at least one Full
			// request whenever a change is reported.
			return changes;
		}
	}
}
