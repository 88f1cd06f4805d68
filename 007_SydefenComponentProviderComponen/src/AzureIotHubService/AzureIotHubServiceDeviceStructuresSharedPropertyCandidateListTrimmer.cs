/*
 * Keeps one value property per pairing of a device-structure channel candidate with a device
 * channel whose DeviceTypeId equals the candidate's RootId. Each property is named from the
 * channel name, the structure element's FQN and "_Value". Trim looks up elements by ID in the old
 * structures to delete the properties of candidates missing from newList.
 * CompareListsAndUpdateEqualSharedProperties then renames the properties of renamed candidates by
 * pairing old and new element names. Finally, new candidates get properties of the type set by
 * their ChannelType and join oldList.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.AzureIotHubService
{
	public class AzureIotHubServiceDeviceStructuresSharedPropertyCandidateListTrimmer
	{
		public static void Trim(GetComponentIDDelegate delcompid, AzureIotHubServiceChannelList deviceChannels, Dictionary<int, HierarchicalDeviceStructure> deviceStructuresOld, Dictionary<int, HierarchicalDeviceStructure> deviceStructuresNew, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// A removed candidate loses its properties and leaves oldList only when its root is in
			// deviceStructuresOld and the element with its ID is found there; otherwise it stays
			// in oldList.
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				var cc = (DeviceStructureChannel)candidate;
				if (deviceStructuresOld.ContainsKey(cc.RootId))
				{
					var oldelement = GetStructureElement(cc.ID, deviceStructuresOld[cc.RootId]);

					if (oldelement != null)
					{
						foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
						{
							if (acc.DeviceTypeId == cc.RootId)
								RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, oldelement.FQN, "_Value"));
						}
						oldList.RemoveCandidate(candidate);
					}
				}
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed
			// channels; the old structures still describe the old names.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, deviceChannels, deviceStructuresOld, deviceStructuresNew);

			// A new candidate whose element is missing from the new structures is skipped and not
			// added to oldList. One whose root is missing is added to oldList with no properties.
			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				var cc = (DeviceStructureChannel)candidate;
				if (deviceStructuresNew.ContainsKey(cc.RootId))
				{
					var newelement = GetStructureElement(cc.ID, deviceStructuresNew[cc.RootId]);
					if (newelement == null)
						continue;

					foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
					{
						if (acc.DeviceTypeId == cc.RootId)
						{
							// ChannelType picks the type handed to AddSharedProperty:
							// SubdeviceBool, SubdeviceDouble, SubdeviceLong, SubdeviceString and
							// SubdeviceULong map to bool, double, long, string and ulong. Any
							// other type adds no property, and the remaining arguments are null.
							if (cc.ChannelType == DeviceStructureChannelType.SubdeviceBool)
								spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, newelement.FQN, "_Value"),
								typeof(bool),
								null,
								null,
								null
								);

							if (cc.ChannelType == DeviceStructureChannelType.SubdeviceDouble)
								spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, newelement.FQN, "_Value"),
								typeof(double),
								null,
								null,
								null
								);

							if (cc.ChannelType == DeviceStructureChannelType.SubdeviceLong)
								spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, newelement.FQN, "_Value"),
								typeof(long),
								null,
								null,
								null
								);

							if (cc.ChannelType == DeviceStructureChannelType.SubdeviceString)
								spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, newelement.FQN, "_Value"),
								typeof(string),
								null,
								null,
								null
								);

							if (cc.ChannelType == DeviceStructureChannelType.SubdeviceULong)
								spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetDeviceValueSpNameFromChannelName(acc.Name, newelement.FQN, "_Value"),
								typeof(ulong),
								null,
								null,
								null
								);
						}
					}
				}
				oldList.AddCandidate(candidate);
			}
		}
		/// <summary>
		/// Deletes from the net through cfac, then from the bag. A missing property or an exception
		/// is only traced, so the calling loop goes on.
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
					SimpleTrace.Error("AzureIotHubService Device Structure Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("AzureIotHubService Device Structure Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// For each old candidate also in newList, copies the new data into it. If its name
		/// changed, it renames the value properties of its element and of all leaves below it. Old
		/// candidates without a match go to RemoveCandidates, and newList entries that oldList
		/// lacks go to NewCandidates.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(
			ISharedPropertyCandidateList newList, 
			ISharedPropertyCandidateList oldList, 
			List<ISharedPropertyCandidate> NewCandidates, 
			List<ISharedPropertyCandidate> RemoveCandidates, 
			ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, AzureIotHubServiceChannelList deviceChannels, Dictionary<int, HierarchicalDeviceStructure> deviceStructuresOld, Dictionary<int, HierarchicalDeviceStructure> deviceStructuresNew)
		{
			Hashtable oldspnames = new Hashtable();

			IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (enumerator.MoveNext())
			{
				ISharedPropertyCandidate candidatefromariadne = (ISharedPropertyCandidate)enumerator.Current;

				ISharedPropertyCandidate newrequestedcandidate = newList.GetCandidate(candidatefromariadne);
				if (newrequestedcandidate != null)
				{
					var oldname = candidatefromariadne.GetName();
					var newname = newrequestedcandidate.GetName();

					// This is the same object, not a copy, so RootId and ID are read into locals
					// before CopyFrom overwrites them.
					var oldcandidatefromariadne = (DeviceStructureChannel)((DeviceStructureChannel)candidatefromariadne);
					int rootId = oldcandidatefromariadne.RootId;
					int id = oldcandidatefromariadne.ID;

					candidatefromariadne.CopyFrom(newrequestedcandidate);

					if (oldname != newname)
					{
						StringList olds = new StringList();
						StringList news = new StringList();

						// Both structure sets must hold the root and the element, since old names
						// come from the old tree and new names from the new one. Otherwise both
						// lists stay empty and nothing is renamed.
						if (deviceStructuresNew.ContainsKey(rootId) && deviceStructuresOld.ContainsKey(rootId))
						{
							var element = GetStructureElement(id, deviceStructuresOld[rootId]);
							var newelement = GetStructureElement(id, deviceStructuresNew[rootId]);

							if (element != null && newelement != null)
							{
								foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
								{
									if (acc.DeviceTypeId == rootId)
									{
										// Both calls walk the same channel, so olds[i] and news[i]
										// pair the same leaf position. For example, a group with
										// leaves x and y yields two names in each list.
										AddToRenameListWithSubitems(olds, acc.Name, element);
										AddToRenameListWithSubitems(news, acc.Name, newelement);
									}
								}
							}
						}

						// The shorter list bounds the pairing. If the old element yields three
						// names and the new one two, only the first two are renamed and the third
						// keeps its name.
						for (int i = 0; i < olds.Count && i < news.Count; i++)
						{
							if (olds[i] != news[i])
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(olds[i]);

								if (sp != null)
								{
									// A taken target name defers the rename to oldspnames, which
									// SwapNames handles once after the loop; free names change in
									// place.
									if (spbag.ExistSharedProperty(news[i]))
									{
										SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, news[i]);
										oldspnames[sp.Name] = sc;
									}
									else
									{
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, news[i]);
									}
								}
								else
								{
									SimpleTrace.Warning("Shared Property not found: " + olds[i]);
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add(candidatefromariadne);
				}
			}
			Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, oldspnames);

			enumerator = newList.GetSharedPropertyCandidateListEnumerator();
			while (enumerator.MoveNext())
			{
				ISharedPropertyCandidate newsharedpropertyfromcandidatelist = (ISharedPropertyCandidate)enumerator.Current;
				if (!oldList.Contains(newsharedpropertyfromcandidatelist))
				{
					NewCandidates.Add(newsharedpropertyfromcandidatelist);
				}
			}
		}

		#region Device Structure Helper Methods

		/// <summary>
		/// Depth-first search returning the first element in the tree with the given Id, or null.
		/// </summary>
		private static HierarchicalDeviceStructure GetStructureElement(int id, HierarchicalDeviceStructure structureElement)
		{
			if (structureElement.Id == id)
				return structureElement;

			if (structureElement.Subitems.Count > 0)
			{
				foreach (var subelement in structureElement.Subitems)
				{
					var result = GetStructureElement(id, subelement);
					if (result != null)
						return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Device and Group nodes add nothing themselves and recurse into their subitems. Every
		/// other node is a leaf and adds its value property name, in subitem order.
		/// </summary>
		private static void AddToRenameListWithSubitems(StringList list, string deviceName, HierarchicalDeviceStructure hierarchicalDeviceStructure)
		{
			if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Device || hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Group)
			{
				foreach (var item in hierarchicalDeviceStructure.Subitems)
					AddToRenameListWithSubitems(list, deviceName, item);
			}
			else
				list.Add(HelperFunctions.GetDeviceValueSpNameFromChannelName(deviceName, hierarchicalDeviceStructure.FQN, "_Value"));
		}

		#endregion
	}
}
