/*
 * Keeps the shared properties of MQTT broker users in step with a newly received user list. Trim
 * removes the points of users missing from the new list, then reconciles users present in both
 * lists, renaming their points when a user's name changed, and finally creates points for users
 * not yet known. Each user gets 19 points named by GetSpNameForUser with a fixed suffix, and the
 * removal, creation and the two rename blocks list those suffixes in the same order, so a suffix
 * added in one place must be added in all four. oldList is changed in place and holds the known
 * users for the next call.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;


namespace Sydefen.ComponentProvider.Components.MqttBroker
{
	/// <summary>
	/// Stateless helper: both methods are static and all state lives in the candidate lists and the
	/// property bag passed in.
	/// </summary>
	public class MqttBrokerUsersSharedPropertyCandidateListTrimmer
	{
		#region public methods

		/// <summary>
		/// Order matters: removals, then updates and renames, then creations. Example: old {A, B},
		/// new {B2, C} where GetCandidate pairs B with B2. A's 19 points are deleted and A leaves
		/// oldList, B takes B2's data and new point names if the name differs, and C gets 19 new
		/// points and joins oldList. userRenamings maps each old user name to its new one and is
		/// empty when nobody was renamed.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetCountHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetQuotaHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac, out Dictionary<string, string> userRenamings)
		{
			// Filled by the comparison step with candidates that exist only in newList.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// Checking whether a delete must be done
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				// The cast assumes every removed candidate is an MqttUser; any other type throws
				// InvalidCastException and ends the whole trim.
				MqttUser user = (MqttUser)candidate;
				// Each point is removed on its own; RemoveSp logs and swallows failures, so a
				// missing point does not stop the remaining removals.
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynKnownTopicsCount"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynTopicLimitReached"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynBlocked"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynResetUserQuota"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMinute"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentHour"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentDay"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentWeek"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMonth"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentYear"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMinute"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastHour"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastDay"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastWeek"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMonth"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastYear"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesTotal"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesPerHour"));
				RemoveSp(candidate, spbag, cfac, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesReset"));
				// Dropping the user from oldList keeps the comparison step below from matching or
				// updating it.
				oldList.RemoveCandidate(candidate);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, out userRenamings);

			// Checking whether a new SP must be defined
			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				// Same cast assumption as in the removal loop.
				MqttUser user = (MqttUser)candidate;
				// Seventeen of the points are plain values: int for the topic count, bool for the
				// two flags and Int64 for the fourteen message counters.
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynKnownTopicsCount"), typeof(int), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynTopicLimitReached"), typeof(bool), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynBlocked"), typeof(bool), null, null, null, true, false);
				// The quota reset point has no value type but an object parameter and is wired to
				// resetQuotaHandler; Trim's parameter list names resetCountHandler first, the
				// reverse of the order used here.
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynResetUserQuota"), null, new Type[] { typeof(object) }, resetQuotaHandler, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMinute"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentHour"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentDay"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentWeek"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMonth"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentYear"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMinute"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastHour"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastDay"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastWeek"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMonth"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesLastYear"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesTotal"), typeof(Int64), null, null, null, true, false);
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesPerHour"), typeof(Int64), null, null, null, true, false);
				// Same shape as the quota reset point, but bound to resetCountHandler.
				spbag.AddSharedProperty(delcompid, user.Name.GetSpNameForUser("_dynNumberOfPublishedMessagesReset"), null, new Type[] { typeof(object) }, resetCountHandler, null, true, false);
				// Adding to oldList makes the user count as existing on the next call, so its
				// points are not created again.
				oldList.AddCandidate(candidate);
			}
		}
		#endregion
		#region private methods

		/// <summary>
		/// Deletes one point by its internal name, first from the network through cfac while it is
		/// still in the bag, then from the local bag. A missing point only logs an error, and any
		/// exception is caught and logged with the channel and point name, so the caller's sequence
		/// of removals keeps going.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			try
			{
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					SimpleTrace.Error("MqttBroker Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("MqttBroker Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// Walks oldList against newList: matched users take the received data and, on a name
		/// change, get their 19 points renamed; unmatched old users are appended to
		/// RemoveCandidates; then every newList entry not in oldList goes to NewCandidates. Renames
		/// whose target name is already taken are collected and handed to SwapNames after the loop
		/// instead of being applied directly.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, out Dictionary<string, string> userRenamings)
		{
			// Keyed by the point's current name with a SwapCandidate as value; a later entry with
			// the same key overwrites an earlier one.
			Hashtable names = new Hashtable();
			// Created before the loop so the out value is never null, even when oldList is empty.
			userRenamings = new Dictionary<string, string>();
			// suchen nach identischen Objekten in den Listen -> Aktualisierung
			IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
			while (enumOldList.MoveNext())
			{
				ISharedPropertyCandidate ownCandidate = (ISharedPropertyCandidate)enumOldList.Current;
				// null means the old user has no counterpart in the new list.
				ISharedPropertyCandidate receivedCandidate = newList.GetCandidate(ownCandidate);
				if (receivedCandidate != null)
				{
					// identische Objekte mit gleicher SP_ID gefunden -> Objekt aktualisieren
					String oldName = ownCandidate.GetName();
					String newName = receivedCandidate.GetName();
					// CopyFrom runs after both names are read, so oldName still holds the name
					// from before the update.
					ownCandidate.CopyFrom(receivedCandidate);
					// Only a changed name touches the points; Dictionary.Add throws if the same
					// old name is recorded twice in one call.
					if (oldName != newName)
					{
						//SP Name changed. Needs special Handling
						userRenamings.Add(oldName, newName);
						// The two lists are parallel: entry i of oldList1 and newList1 name the
						// same point before and after the rename, so their suffix orders must
						// match. Example: renaming u1 to u2 pairs u1's topic count point with u2's
						// topic count point.
						StringList oldList1 = new StringList();
						StringList newList1 = new StringList();
						oldList1.Add(oldName.GetSpNameForUser("_dynKnownTopicsCount"));
						oldList1.Add(oldName.GetSpNameForUser("_dynTopicLimitReached"));
						oldList1.Add(oldName.GetSpNameForUser("_dynBlocked"));
						oldList1.Add(oldName.GetSpNameForUser("_dynResetUserQuota"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMinute"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentHour"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentDay"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentWeek"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMonth"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentYear"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMinute"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastHour"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastDay"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastWeek"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMonth"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastYear"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesTotal"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesPerHour"));
						oldList1.Add(oldName.GetSpNameForUser("_dynNumberOfPublishedMessagesReset"));
						newList1.Add(newName.GetSpNameForUser("_dynKnownTopicsCount"));
						newList1.Add(newName.GetSpNameForUser("_dynTopicLimitReached"));
						newList1.Add(newName.GetSpNameForUser("_dynBlocked"));
						newList1.Add(newName.GetSpNameForUser("_dynResetUserQuota"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMinute"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentHour"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentDay"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentWeek"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentMonth"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesCurrentYear"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMinute"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastHour"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastDay"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastWeek"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastMonth"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesLastYear"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesTotal"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesPerHour"));
						newList1.Add(newName.GetSpNameForUser("_dynNumberOfPublishedMessagesReset"));

						// Both lists hold 19 entries, one per point of the user.
						for (int i = 0; i < oldList1.Count; i++)
						{
							// Pairs whose names come out equal need no change and are skipped.
							if (oldList1[i] != newList1[i])
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldList1[i]);
								if (sp != null)
								{
									// A direct rename would clash with an existing point of that
									// name, so the change is deferred to SwapNames.
									if (spbag.ExistSharedProperty(newList1[i]))
									{
										// If exist (another SP already existing by this NAME) a Swap is necessary..
										SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, newList1[i]);
										names[sp.Name] = swapCandidate;
									}
									else
									{

										// No clash: the point is renamed at once, identified by
										// its SPID and current name.
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newList1[i]);
									}
								}
								else
								{
									// A missing old point is only logged; the remaining pairs are
									// still processed.
									SimpleTrace.Warning("Shared Property not found: " + oldList1[i]);
								}
							}
						}
					}
				}
				else
				{
					// kein identisches Objekt für das Gerät gefunden -> dieses Objekt kann (muss) entfernt werden
					RemoveCandidates.Add(ownCandidate);
				}
			}
			// Applies the deferred renames only after every matched user has been handled, so all
			// direct renames are already in place.
			SharedPropertyCandidateUtils.SwapNames(spbag, names);
			// suchen nach neuen Objekten in den Listen
			IEnumerator enumReceivedList = newList.GetSharedPropertyCandidateListEnumerator();
			while (enumReceivedList.MoveNext())
			{
				ISharedPropertyCandidate receivedCandidate = (ISharedPropertyCandidate)enumReceivedList.Current;
				// By now Trim has removed the dropped users and the loop above has updated the
				// matched ones, so any newList entry oldList does not contain is a user with no
				// points yet.
				if (!oldList.Contains(receivedCandidate))
				{
					// kein zugehöriges, bestehenden Objekt gefunden -> muss neu angelegt werden
					NewCandidates.Add(receivedCandidate);
				}
			}
		}
		#endregion
	}
}
