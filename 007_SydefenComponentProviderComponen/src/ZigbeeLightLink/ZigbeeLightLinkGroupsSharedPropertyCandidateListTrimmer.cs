/*
 * Keeps the shared properties of Zigbee Light Link groups in step with a new candidate list, using
 * the old list as the record of what already exists. Trim first deletes the points of candidates
 * that GetRemovedCandidates reports, removing each from the network and from the bag. It then
 * calls CompareListsAndUpdateEqualSharedProperties, which copies new settings onto each kept
 * candidate, renames that candidate's points when its group name changes, and collects the
 * candidates found only in the new list. Trim then registers the full point set for each of those
 * and adds them to the old list. The bag, the old list and the communication facade are changed in
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
	/// <summary>
	/// Holds no state: all members are static, and every call receives the bag, lists and facade it
	/// works on as arguments.
	/// </summary>
	public class ZigbeeLightLinkGroupsSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// The eleven handler parameters are passed as receive delegates to the writable point of
		/// the matching suffix for every new group. delcompid is handed unchanged to each
		/// AddSharedProperty call.
		/// </summary>
		public static void Trim(
			GetComponentIDDelegate delcompid,
			ISharedPropertyBag spbag,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate onOffReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate brightnessReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate hueReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate satturationReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate redReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate greenReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate blueReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertNoneReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertSelectReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertLSelectReceiveHandler,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate effectColorloopReceiveHandler,
			ISharedPropertyCandidateList newList,
			ISharedPropertyCandidateList oldList,
			IComponentCommunicationFacade cfac
			)
		{
			// NewCandidates + RemoveCandidates
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			// NewCandidates is filled only by CompareListsAndUpdateEqualSharedProperties.
			// RemoveCandidates starts with the entries that GetRemovedCandidates returns.
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// Each removed group loses its points by name, with one RemoveSp call per suffix. A
			// point that cannot be found or deleted is only logged, so the loop always reaches
			// RemoveCandidate.
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				// The cast assumes every candidate in these lists is a ZigbeeLightLinkGroup; any
				// other type throws InvalidCastException, which is not caught and leaves Trim.
				ZigbeeLightLinkGroup Svc = (ZigbeeLightLinkGroup)candidate;
				// Control points come first; apart from ColorTemperature, they are the ones
				// created with accepted types and a receive handler.
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixOnOff"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBrightness"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixHue"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixSatturation"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixRed"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGreen"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBlue"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixColorTemperature"));

				// Status and state points were created with a single value type and no handler.
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixOnOffStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBrightnessStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixHueStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixSatturationStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixRedStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGreenStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBlueStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixColorTemperatureStatus"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateAlert"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateLastEffect"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateColorMode"));


				// Alert and effect points were created to accept either a DataPointBooleanValue or
				// a bool.
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertNone"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertSelect"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertLSelect"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixEffectColorloop"));

				// The suffix set in this loop matches the one used for creation and for renaming,
				// so a removed group keeps no point as long as every lookup succeeds.
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupType"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupLights"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupName"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupActiveScene"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupAllLightsOn"));
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupAnyLightOn"));
				// The candidate is dropped from the old list only after its points are gone, so
				// the later comparison no longer walks over it.
				oldList.RemoveCandidate(candidate);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
			
			// These are candidates present in the new list but not in the old one; each gets the
			// full point set and is then recorded in the old list.
			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				// add
				ZigbeeLightLinkGroup Svc = (ZigbeeLightLinkGroup)candidate;
				// Writable points pass null as the single type and instead supply an array of
				// accepted types plus the matching handler from Trim's parameters.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixOnOff"), null, new Type[] { typeof(bool) },
					onOffReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBrightness"), null, new Type[] { typeof(byte) },
					brightnessReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixHue"), null, new Type[] { typeof(ushort) },
					hueReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixSatturation"), null, new Type[] { typeof(byte) },
						satturationReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixRed"), null, new Type[] { typeof(byte) },
					redReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGreen"), null, new Type[] { typeof(byte) },
					greenReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBlue"), null, new Type[] { typeof(byte) },
					blueReceiveHandler, null, false, false);

				// From here on, points pass one value type and no accepted types or handler, which
				// is the reverse of the writable form above.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixOnOffStatus"), typeof(bool), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBrightnessStatus"), typeof(byte), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixHueStatus"), typeof(ushort), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixSatturationStatus"), typeof(byte), null,
						null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixRedStatus"), typeof(byte), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGreenStatus"), typeof(byte), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixBlueStatus"), typeof(byte), null,
					null, null, false, false);

				// Both color temperature points carry the DataPoint2OctetUnsignedValue wrapper
				// instead of a plain integer type.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixColorTemperatureStatus"), typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateAlert"), typeof(string), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateLastEffect"), typeof(string), null,
				null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixColorTemperature"), typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixStateColorMode"), typeof(string), null,
					null, null, false, false);


				// Alert and effect points accept a DataPointBooleanValue or a plain bool and use
				// the handler passed for that point.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertNone"), null, new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(bool) },
					alertNoneReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertSelect"), null, new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(bool) },
					alertSelectReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixAlertLSelect"), null, new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(bool) },
					alertLSelectReceiveHandler, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixEffectColorloop"), null, new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(bool) },
					effectColorloopReceiveHandler, null, false, false);


				// Group descriptions store type, name and lights as strings, the active scene as
				// an int and the two light-state flags as bools.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupType"), typeof(string), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupName"), typeof(string), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupLights"), typeof(string), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupActiveScene"), typeof(int), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupAllLightsOn"), typeof(bool), null,
					null, null, false, false);

				spbag.AddSharedProperty(delcompid, HelperFunctions.GetGroupSpName(Svc, "SpNameSuffixGroupAnyLightOn"), typeof(bool), null,
					null, null, false, false);


				// If any AddSharedProperty call above throws, the exception leaves Trim and this
				// candidate is not recorded in the old list.
				oldList.AddCandidate(candidate);
			}
		}

		/// <summary>
		/// Deletes one point, first from the network through the facade and then from the bag. A
		/// missing name and any exception are both written to the error trace and swallowed, so
		/// callers can run through a fixed list of names without checks.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			try
			{
				// The lookup is by internal name; a null result leads to the logged branch rather
				// than an exception.
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					// The network delete happens while the SharedProperty is still registered in
					// the bag, and the bag removal follows it.
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					// The message carries both the candidate's name and the point name, so one
					// failed suffix can be traced to its group.
					SimpleTrace.Error("Zigbee LightLink Group Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				// Only the exception message is logged and the stack trace is dropped; the caller
				// carries on with the next name.
				SimpleTrace.Error("Zigbee LightLink Group Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		// returns NewCandidates and RemoveCandidates
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			// preparing for bulk swap operation with collision avoidance
			Hashtable swapHT = new Hashtable();
			// update
			IEnumerator e = oldList.GetSharedPropertyCandidateListEnumerator();
			// Walks the old list once. Each candidate that has a match in the new list is updated
			// in place and renamed if needed; each without a match is appended to
			// RemoveCandidates. Renames that would hit an existing name are gathered in swapHT and
			// applied together by SwapNames only after the walk. After that, NewCandidates
			// receives every new-list entry that the old list does not contain.
			while (e.MoveNext())
			{
				ISharedPropertyCandidate move = (ISharedPropertyCandidate)e.Current;
				// GetCandidate looks up the counterpart of this old entry in the new list; null
				// sends the entry to the removal branch.
				ISharedPropertyCandidate newCandidate = newList.GetCandidate(move);

				// A match is treated as the same group, so its points are kept and at most
				// renamed, never deleted and recreated.
				if (newCandidate != null)
				{
					ZigbeeLightLinkGroup Svc = (ZigbeeLightLinkGroup)move;
					ZigbeeLightLinkGroup newSvc = (ZigbeeLightLinkGroup)newCandidate;


					// Now check existing candidates for a change of the groups name !!!
					// if changed, rename all spnames.
					string oldGroupsName = Svc.GroupsName;
					string newGroupsName = newSvc.GroupsName;

					// The clones are taken before CopyFrom, because CopyFrom overwrites move with
					// the new settings and the old group name would otherwise be lost before the
					// old point names are built.
					ZigbeeLightLinkGroup OldVcCopy = (ZigbeeLightLinkGroup)Svc.Clone();
					ZigbeeLightLinkGroup NewVcCopy = (ZigbeeLightLinkGroup)newSvc.Clone();

					move.CopyFrom(newCandidate);

					// Names are rebuilt only when GroupsName differs; any other changed setting is
					// taken over by CopyFrom without touching a point.
					if (oldGroupsName != newGroupsName)
					{
                        // a change happaned, swapping spnames

                        // this was the old list
                        StringList oldSpNames = new StringList();
						// The old and new lists must hold their suffixes in the same order,
						// because the loop below pairs them by index; both lists hold the same 29
						// suffixes.
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixOnOff"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixBrightness"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixHue"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixSatturation"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixRed"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGreen"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixBlue"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixColorTemperature"));

						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixOnOffStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixBrightnessStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixHueStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixSatturationStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixRedStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGreenStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixBlueStatus"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixColorTemperatureStatus"));

						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixStateAlert"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixStateLastEffect"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixStateColorMode"));

						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixAlertLSelect"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixAlertNone"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixAlertSelect"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixEffectColorloop"));

						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupName"));

						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupLights"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupType"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupActiveScene"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupAllLightsOn"));
						oldSpNames.Add(HelperFunctions.GetGroupSpName(OldVcCopy, "SpNameSuffixGroupAnyLightOn"));
						// this is the new list ...
						StringList newSpNames = new StringList();
						// This list follows the same order as oldSpNames; a suffix inserted here
						// without the same place there would rename points onto the wrong names.
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixOnOff"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixBrightness"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixHue"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixSatturation"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixRed"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGreen"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixBlue"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixColorTemperature"));

						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixOnOffStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixBrightnessStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixHueStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixSatturationStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixRedStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGreenStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixBlueStatus"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixColorTemperatureStatus"));

						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixStateAlert"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixStateLastEffect"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixStateColorMode"));

						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixAlertLSelect"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixAlertNone"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixAlertSelect"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixEffectColorloop"));

						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupName"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupLights"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupType"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupActiveScene"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupAllLightsOn"));
						newSpNames.Add(HelperFunctions.GetGroupSpName(NewVcCopy, "SpNameSuffixGroupAnyLightOn"));

						// try to swap
						for (int i = 0; i < oldSpNames.Count; i++)
                        {
							// Pairs with equal names are skipped, so a rename that leaves a
							// derived name unchanged does no work for that point.
							if (oldSpNames[i] != newSpNames[i])
                            {
								// spnames are not equal
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
								// The point is looked up by its old name; it can be absent if it
								// was never created or was removed earlier.
								if (sp != null)
                                {
									// A direct rename onto a name already in the bag would clash.
									// For example, if kept groups A and B trade names, A's new
									// names are still held by B's points, and B's new names by A's
									// points, because no colliding rename has been applied yet.
									// Every differing pair of both groups therefore goes into
									// swapHT, and SwapNames resolves them together.
									if (spbag.ExistSharedProperty(newSpNames[i]))
                                    {
										// collision, cannot just change the name, temporary name name is needed
										// mix both existing sps to a new swap candidate
										SwapCandidate swapc = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);

										// The table is keyed by the point's current name, so a
										// second entry for the same point replaces the first
										// rather than adding another.
										swapHT[sp.Name] = swapc;
									}
									else
                                    {
										// just change spname
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
									}
								}
								else
                                {
									// A missing point only raises a warning; the remaining names
									// of the group are still processed.
									SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);					
								}
							}
						}
					}
				}
				else
				{
					// candidate must be removed
					RemoveCandidates.Add(move);
				}
			}
			// do swap operation
			SharedPropertyCandidateUtils.SwapNames(spbag, swapHT);


			// NewCandidates are the rest

			e = newList.GetSharedPropertyCandidateListEnumerator();
			// Membership is decided by oldList.Contains against entries already updated above;
			// everything not contained goes to NewCandidates for Trim to create.
			while (e.MoveNext())
			{
				ISharedPropertyCandidate newC = (ISharedPropertyCandidate)e.Current;
				if (!oldList.Contains(newC))
				{
					NewCandidates.Add(newC);
				}
			}
		}
	}
}
