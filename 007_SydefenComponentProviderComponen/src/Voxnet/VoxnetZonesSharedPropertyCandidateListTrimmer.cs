/*
 * Keeps the registered shared properties of Voxnet zones in step with a changed zone list. Trim
 * first calls CompareListsAndUpdateEqualSharedProperties, which updates zones found in both lists
 * in place, renames their shared properties when a zone's name changed, and sorts the remaining
 * zones into ones to add and ones to drop. Trim then splits the resource items into sources, users
 * and rooms, removes the dropped zones from the old list, and registers for each added zone a
 * fixed set of shared properties plus per-source, per-user and per-room ones, each bound to one of
 * the callbacks passed in. The old list is changed in place and ends up holding the current zones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Voxnet;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
	/// <summary>
	/// Stateless holder for the zone trimming routine; all work happens in the static methods and
	/// in the objects passed to them.
	/// </summary>
	public class VoxnetZonesSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Brings oldList and spbag up to date with newList. oldList is the list that persists:
		/// matched zones are updated in place, dropped zones are removed and new zones are
		/// appended. newList is only read. Each zone_ delegate becomes the receive callback of its
		/// matching shared property, and delcompid is passed to every AddSharedProperty call.
		/// </summary>
		public static void Trim(
			GetComponentIDDelegate delcompid,
			ISharedPropertyBag spbag,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_onOff,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_volumeSet,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_volumeSave,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_volumeLoad,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_volumePlus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_volumeMinus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_balanceSet,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_balanceSave,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_balanceLoad,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_balancePlus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_balanceMinus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_bassSet,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_bassSave,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_bassLoad,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_bassPlus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_bassMinus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_trebleSet,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_trebleSave,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_trebleLoad,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_treblePlus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_trebleMinus,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_mute,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_muteToggle,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_revert,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_selectByText,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_revertByText,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referRoomByText,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referUserByText,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_selectSource,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_selectUser,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_selectCurrentUserSource,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_revertIfSourceSelected,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_revertIfUserSelected,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referUserSourceToRoom,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referOtherRoomToRoom,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referUserSourceToCurrentRoomUser,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate zone_referOtherRoomSourceToCurrentRoomUser,
			VoxnetResourceItemList newResourceItemList,
			VoxnetResourceItemList oldResourceItemList,
			ISharedPropertyCandidateList newList,
			ISharedPropertyCandidateList oldList,
			IComponentCommunicationFacade cfac
		)
		{
			// Filled by the comparison. NewCandidates gets the newList zones that oldList lacks,
			// and RemoveCandidates gets the oldList zones with no counterpart in newList. Renaming
			// of matched zones' properties already happens inside this call, before any removal or
			// addition below.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, newResourceItemList);

			// Filters resource items by type into separate lists keyed by item name, so the
			// per-zone loops below can register one group of properties per source, per user and
			// per room.
			VoxnetResourceItemList newResourceItemSrcList = new VoxnetResourceItemList();
			VoxnetResourceItemList oldResourceItemSrcList = new VoxnetResourceItemList();
			foreach (VoxnetResourceItem resitem in newResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.UriSource)) newResourceItemSrcList.Add(resitem.Name, resitem);
			}
			foreach (VoxnetResourceItem resitem in oldResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.UriSource)) oldResourceItemSrcList.Add(resitem.Name, resitem);
			}

			VoxnetResourceItemList newResourceItemUserList = new VoxnetResourceItemList();
			VoxnetResourceItemList oldResourceItemUserList = new VoxnetResourceItemList();
			foreach (VoxnetResourceItem resitem in newResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.User)) newResourceItemUserList.Add(resitem.Name, resitem);
			}
			foreach (VoxnetResourceItem resitem in oldResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.User)) oldResourceItemUserList.Add(resitem.Name, resitem);
			}

			VoxnetResourceItemList newResourceItemRoomList = new VoxnetResourceItemList();
			VoxnetResourceItemList oldResourceItemRoomList = new VoxnetResourceItemList();
			foreach (VoxnetResourceItem resitem in newResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.Room)) newResourceItemRoomList.Add(resitem.Name, resitem);
			}
			foreach (VoxnetResourceItem resitem in oldResourceItemList.Values)
			{
				if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.Room)) oldResourceItemRoomList.Add(resitem.Name, resitem);
			}

			// Removes zones that no longer exist from the persistent list. This runs after the
			// comparison has finished walking oldList.
			foreach (ISharedPropertyCandidate remitem in RemoveCandidates)
			{
				VoxnetResourceItem resitem = (VoxnetResourceItem)remitem;
				oldList.RemoveCandidate(remitem);
			}
			

			// Registers every shared property a new zone needs, with names built by
			// HelperFunctions from the zone and a suffix key. Example: with 2 sources, 1 user and
			// 3 rooms in the new resource list, a zone gets 28 fixed properties plus 2×3 + 1×4 +
			// 3×2 = 16 per-item ones, so 44 in all.
			foreach (ISharedPropertyCandidate newitem in NewCandidates)
			{
				VoxnetZone newzone = (VoxnetZone)newitem;

				// The third argument gives a value type only for the on/off switch and the four
				// Set properties (volume, balance, bass, treble). Every other property passes null
				// there and only lists the types it accepts as input.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixRoomAmplifierOnOff"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, zone_onOff, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixVolumeSet"), typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_volumeSet, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixVolumeSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_volumeSave, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixVolumeLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_volumeLoad, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixVolumePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_volumePlus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixVolumeMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_volumeMinus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBalanceSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, zone_balanceSet, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBalanceSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_balanceSave, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBalanceLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_balanceLoad, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBalancePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_balancePlus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBalanceMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_balanceMinus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBassSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, zone_bassSet, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBassSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_bassSave, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBassLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_bassLoad, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBassPlus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_bassPlus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixBassMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_bassMinus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixTrebleSet"), typeof(DataPoint8BitSignedValue), new Type[] { typeof(DataPoint8BitSignedValue) }, zone_trebleSet, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixTrebleSave"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_trebleSave, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixTrebleLoad"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, zone_trebleLoad, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixTreblePlus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_treblePlus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixTrebleMinus"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_trebleMinus, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixMute"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_mute, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixMuteToggle"), null, new Type[] { typeof(DataPointBooleanValue) }, zone_muteToggle, null, false, false);
				// Revert accepts any object, while the four ByText properties accept strings.
				// Unlike the per-item properties below, these are registered once per zone.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixRevertSource"), null, new Type[] { typeof(object) }, zone_revert, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixSelectByText"), null, new Type[] { typeof(string) }, zone_selectByText, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixRevertByText"), null, new Type[] { typeof(string) }, zone_revertByText, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixReferRoomByText"), null, new Type[] { typeof(string) }, zone_referRoomByText, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSpName(newzone, "SpNameSuffixReferUserByText"), null, new Type[] { typeof(string) }, zone_referUserByText, null, false, false);

				// Registers three properties per source item: select, revert-if-selected and
				// current-user source. Each name combines the zone and the source.
				foreach (VoxnetResourceItem resitemsrc in newResourceItemSrcList.Values)
				{
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSourceSpName(newzone, resitemsrc, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, zone_selectSource, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneSourceSpName(newzone, resitemsrc, "SpNameSuffixRevertSourceIsSourceSelected"), null, new Type[] { typeof(object) }, zone_revertIfSourceSelected, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneCurrentUserSourceSpName(newzone, resitemsrc), null, new Type[] { typeof(object) }, zone_selectCurrentUserSource, null, false, false);
				}

				// Registers four properties per user item, each named from the zone and the user.
				foreach (VoxnetResourceItem resitemuser in newResourceItemUserList.Values)
				{
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneUserSpName(newzone, resitemuser, "SpNameSuffixSelect"), null, new Type[] { typeof(object) }, zone_selectUser, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneUserSpName(newzone, resitemuser, "SpNameSuffixRevertSourceIfUserSelected"), null, new Type[] { typeof(object) }, zone_revertIfUserSelected, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneUserSpName(newzone, resitemuser, "SpNameSuffixReferToRoom"), null, new Type[] { typeof(object) }, zone_referUserSourceToRoom, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneUserSpName(newzone, resitemuser, "SpNameSuffixReferToUser"), null, new Type[] { typeof(object) }, zone_referUserSourceToCurrentRoomUser, null, false, false);
				}

				// Registers two properties per room item. The loop skips no room, so every room in
				// the list gets a pair for this zone.
				foreach (VoxnetResourceItem resitemroom in newResourceItemRoomList.Values)
				{
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneRoomsSpName(newzone, resitemroom, "SpNameSuffixReferToRoom"), null, new Type[] { typeof(object) }, zone_referOtherRoomToRoom, null, false, false);
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetZoneRoomsSpName(newzone, resitemroom, "SpNameSuffixReferToUser"), null, new Type[] { typeof(object) }, zone_referOtherRoomSourceToCurrentRoomUser, null, false, false);
				}

				// Appends the zone to the persistent list only after all its properties have been
				// registered.
				oldList.AddCandidate(newitem);
			}
		}
	

		/// <summary>
		/// Walks oldList and looks up each entry in newList with GetCandidate. For a match,
		/// newList's data is copied into the oldList object, and if the zone name changed its
		/// shared properties are renamed. Unmatched entries go to RemoveCandidates. After the
		/// rename pass, newList entries that oldList does not contain go to NewCandidates. The
		/// per-item names are built from resourceItemList, which Trim passes as the new resource
		/// list.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList
			, List<ISharedPropertyCandidate> NewCandidates
			, List<ISharedPropertyCandidate> RemoveCandidates
			, ISharedPropertyBag spbag
			, VoxnetResourceItemList resourceItemList
		)
		{
			// Holds renames whose target name is already taken, keyed by the property's current
			// name; SwapNames applies them after all zones are processed. Example: if zones A and
			// B trade names, renaming A's property to B's name at once would clash with B's
			// still-existing property, so both renames are queued. A later entry with the same key
			// replaces the earlier one.
			Hashtable SwapCandidatesHelper = new Hashtable();

			IEnumerator enumold = oldList.GetSharedPropertyCandidateListEnumerator();
			while (enumold.MoveNext())
			{
				ISharedPropertyCandidate newitem;
				ISharedPropertyCandidate olditem = (ISharedPropertyCandidate)enumold.Current;

				newitem = newList.GetCandidate(olditem);
				if (newitem != null)
				{
					VoxnetZone newspzone = (VoxnetZone)olditem;
					VoxnetZone oldspzone = (VoxnetZone)newitem;
					string newzonename = newspzone.Name;
					string oldzonename = oldspzone.Name;
					// The clones are taken before CopyFrom because newspzone is the same object as
					// olditem, and CopyFrom overwrites it. The clones and the two saved names keep
					// both the previous and the incoming state for building name pairs.
					VoxnetZone newspzone_clone = (VoxnetZone)newspzone.Clone();
					VoxnetZone oldspzone_clone = (VoxnetZone)oldspzone.Clone();

					// The persistent oldList entry takes the new data in place, so matched zones
					// need no remove and re-add.
					olditem.CopyFrom(newitem);

					// Renaming is tried only when the zone name differs; otherwise only the
					// in-place copy above applies.
					if (newzonename != oldzonename)
					{
						StringList newSharedPropertyNames = new StringList();
						StringList oldSharedPropertyNames = new StringList();

						// newspzone is the entry of oldList and oldspzone the one of the new list, so
						// newSharedPropertyNames holds the names the zone's points have now and
						// oldSharedPropertyNames the names they get, both as Trim creates them.
						newSharedPropertyNames.Add(HelperFunctions.GetZoneSpName(newspzone_clone, "SpNameSuffixRoomAmplifierOnOff"));
						oldSharedPropertyNames.Add(HelperFunctions.GetZoneSpName(oldspzone_clone, "SpNameSuffixRoomAmplifierOnOff"));
						// Both lists get one entry per step, in the same order, so index i in each
						// refers to the same property before and after the rename. The comparison
						// loop further down depends on this pairing.
						foreach (string suffix in VoxnetRoomAmplifiersSharedPropertyCandidateListTrimmer.SoundSettingSuffixes)
						{
							newSharedPropertyNames.Add(HelperFunctions.GetZoneSpName(newspzone_clone, suffix));
							oldSharedPropertyNames.Add(HelperFunctions.GetZoneSpName(oldspzone_clone, suffix));
						}
						// Per-item names are built for every item of the passed resource list.
						// Items of any type other than source, user or room add no names to either
						// list.
						foreach (VoxnetResourceItem resitem in resourceItemList.Values)
						{
							if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.UriSource))
							{
								newSharedPropertyNames.Add(HelperFunctions.GetZoneSourceSpName(newspzone_clone, resitem, "SpNameSuffixSelect"));
								oldSharedPropertyNames.Add(HelperFunctions.GetZoneSourceSpName(oldspzone_clone, resitem, "SpNameSuffixSelect"));
								newSharedPropertyNames.Add(HelperFunctions.GetZoneSourceSpName(newspzone_clone, resitem, "SpNameSuffixRevertSourceIsSourceSelected"));
								oldSharedPropertyNames.Add(HelperFunctions.GetZoneSourceSpName(oldspzone_clone, resitem, "SpNameSuffixRevertSourceIsSourceSelected"));
								newSharedPropertyNames.Add(HelperFunctions.GetZoneCurrentUserSourceSpName(newspzone_clone, resitem));
								oldSharedPropertyNames.Add(HelperFunctions.GetZoneCurrentUserSourceSpName(oldspzone_clone, resitem));
							}
							else if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.User))
							{
								foreach (string suffix in VoxnetRoomAmplifiersSharedPropertyCandidateListTrimmer.UserSuffixes)
								{
									newSharedPropertyNames.Add(HelperFunctions.GetZoneUserSpName(newspzone_clone, resitem, suffix));
									oldSharedPropertyNames.Add(HelperFunctions.GetZoneUserSpName(oldspzone_clone, resitem, suffix));
								}
							}
							else if ((int)(resitem.ResourceItemType) == (int)(ResourceItemType.Room))
							{
								foreach (string suffix in VoxnetRoomAmplifiersSharedPropertyCandidateListTrimmer.OtherRoomSuffixes)
								{
									newSharedPropertyNames.Add(HelperFunctions.GetZoneRoomsSpName(newspzone_clone, resitem, suffix));
									oldSharedPropertyNames.Add(HelperFunctions.GetZoneRoomsSpName(oldspzone_clone, resitem, suffix));
								}
							}
						}

						// Pairs with equal names are skipped. For a pair that differs, the
						// property is looked up by its current name. If the target name is free,
						// the property is renamed at once; otherwise the rename is queued for
						// SwapNames. A property missing under its current name only logs a
						// warning, and the remaining pairs still run.
						for (int i = 0; i < newSharedPropertyNames.Count; i++)
						{
							if (newSharedPropertyNames[i] != oldSharedPropertyNames[i])
							{
								SharedProperty sp1 = spbag.GetSharedPropertyByInternalName(newSharedPropertyNames[i]);
								if (sp1 != null)
								{
									if (spbag.ExistSharedProperty(oldSharedPropertyNames[i]))
									{
										// The property is not renamed now, because the target name
										// still belongs to another property that may itself be
										// renamed later in this loop or for another zone.
										SwapCandidate swapcandidateentry = SwapCandidate.Create(sp1.SPID, sp1.Name, oldSharedPropertyNames[i]);

										SwapCandidatesHelper[sp1.Name] = swapcandidateentry;
									}
									else
									{
										spbag.ChangeSharedPropertyName(sp1.SPID, sp1.Name, oldSharedPropertyNames[i]);
									}
								}
								else
								{
									SimpleTrace.Warning("Shared Property not found: " + newSharedPropertyNames[i]);
								}
							}
						}
					}
				}
				else
				{
					// The entry is collected here and removed by Trim after the walk, rather than
					// changing oldList while it is being enumerated.
					RemoveCandidates.Add(olditem);
				}
			}

			// Applies all queued renames together, after every zone has been walked and every
			// direct rename has been done.
			SharedPropertyCandidateUtils.SwapNames(spbag, SwapCandidatesHelper);

			// Runs after the rename pass. oldList still holds the entries that Trim removes
			// afterwards. A newList entry counts as new only if oldList.Contains rejects it, so
			// matched zones are not registered a second time.
			IEnumerator enumnew = newList.GetSharedPropertyCandidateListEnumerator();
			while (enumnew.MoveNext())
			{
				ISharedPropertyCandidate newitem = (ISharedPropertyCandidate)enumnew.Current;
				if (!oldList.Contains(newitem))
				{
					NewCandidates.Add(newitem);
				}
			}
		}
	}
}
