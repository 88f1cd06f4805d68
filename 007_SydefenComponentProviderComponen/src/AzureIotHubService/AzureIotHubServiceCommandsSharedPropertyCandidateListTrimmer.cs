/*
 * Keeps the shared properties of command channel candidates in line with a new candidate list.
 * Each property pairs a command with a device channel whose DeviceTypeId is among the command's
 * CompatibleDeviceTypeIds, and is named by HelperFunctions.GetSpNameFromCommand. Trim first
 * deletes the properties of commands missing from newList.
 * CompareListsAndUpdateEqualSharedProperties then copies matched candidates over, adds and deletes
 * properties for changed device types, and renames the properties of renamed commands. Trim
 * finally drops the gone candidates from oldList and creates properties for the new ones, adding
 * them to oldList so that it mirrors newList.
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
	public class AzureIotHubServiceCommandsSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Vergleicht die SharedProperties, die aktualisiert werden müssen.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, AzureIotHubServiceChannelList deviceChannels, Dictionary<int, HierarchicalDeviceStructure> deviceStructures, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate commandTrigger, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			// Both lists are filled by CompareListsAndUpdateEqualSharedProperties: newList entries
			// that oldList lacks, and old candidates with no match in newList.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// A dropped command loses one property per matching device channel before any rename
			// can give its names to another property; a property that is already missing is only
			// traced.
			IEnumerator oldenumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (oldenumerator.MoveNext())
			{
				ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)oldenumerator.Current;
				if (newList.GetCandidate(candidate) != null)
					continue;
				// Every candidate here is handled as a CommandChannel; the cast throws
				// InvalidCastException for any other type.
				var cc = (CommandChannel)candidate;
				// Each compatible device type is matched against all device channels, so a type
				// with channels Pump1 and Pump2 loses two properties, one per channel name.
				foreach (var devicetypeid in cc.CompatibleDeviceTypeIds)
				{
					foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
					{
						if (acc.DeviceTypeId == devicetypeid)
							RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromCommand(acc.Name, cc.Name));
					}
				}
			}

			// Runs after the deletions above but before oldList changes, so it still enumerates
			// the dropped candidates and puts them into RemoveCandidates.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, deviceChannels, deviceStructures, commandTrigger);

			// A dropped candidate is removed from oldList even if its properties were missing.
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				oldList.RemoveCandidate(candidate);
			}

			// Each new command gets one property per matching device channel, created with
			// GetTypeReceiving() and commandTrigger, and is then added to oldList so later calls
			// treat it as known.
			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				var cc = (CommandChannel)candidate;
				foreach (var devicetypeid in cc.CompatibleDeviceTypeIds)
				{
					foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
					{
						if (acc.DeviceTypeId == devicetypeid)
							spbag.AddSharedProperty(
								delcompid,
								HelperFunctions.GetSpNameFromCommand(acc.Name, cc.Name),
								null,
								cc.GetTypeReceiving(),
								commandTrigger,
								null
								);
					}
				}
				oldList.AddCandidate(candidate);
			}
		}

		/// <summary>
		/// Takes a property off the net through cfac before removing it from the bag. A missing
		/// name or a thrown exception is only traced, so one failing property does not stop the
		/// loops that call this method.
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
					SimpleTrace.Error("AzureIotHubService Commands Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("AzureIotHubService Commandse Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// Walks oldList, and for each candidate that newList also holds it copies the new data in,
		/// syncs properties for changed device types, and renames properties when the name changed.
		/// Unmatched old candidates go to RemoveCandidates, and newList entries that oldList lacks
		/// go to NewCandidates.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(
			ISharedPropertyCandidateList newList, 
			ISharedPropertyCandidateList oldList, 
			List<ISharedPropertyCandidate> NewCandidates, 
			List<ISharedPropertyCandidate> RemoveCandidates, 
			ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, AzureIotHubServiceChannelList deviceChannels, Dictionary<int, HierarchicalDeviceStructure> deviceStructures, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate commandTrigger)
		{
			// Pending renames whose target name is already taken, keyed by the property's current
			// name; a later entry for the same name replaces an earlier one.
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

					// The clone keeps the old CompatibleDeviceTypeIds and Name, which CopyFrom
					// overwrites in candidatefromariadne on the next line.
					var oldcandidatefromariadne = (CommandChannel)((CommandChannel)candidatefromariadne).Clone();
					var newrequestedcommand = (CommandChannel)newrequestedcandidate;

					candidatefromariadne.CopyFrom(newrequestedcandidate);

					// Device types dropped from the command lose their properties under the old
					// command name. Added types get new properties under the new name, so types
					// present in both keep theirs.
					foreach (var device in oldcandidatefromariadne.CompatibleDeviceTypeIds)
					{
						if (!newrequestedcommand.CompatibleDeviceTypeIds.Contains(device))
						{
							foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
							{
								if (acc.DeviceTypeId == device)
								{
									RemoveSp(candidatefromariadne, spbag, cfac, HelperFunctions.GetSpNameFromCommand(acc.Name, oldcandidatefromariadne.Name));
								}
							}
						}
					}
					foreach (var device in newrequestedcommand.CompatibleDeviceTypeIds)
					{
						if (!oldcandidatefromariadne.CompatibleDeviceTypeIds.Contains(device))
						{
							foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
							{
								if (acc.DeviceTypeId == device)
								{
									spbag.AddSharedProperty(
										delcompid,
										HelperFunctions.GetSpNameFromCommand(acc.Name, newrequestedcommand.Name),
										null,
										newrequestedcommand.GetTypeReceiving(),
										commandTrigger,
										null
										);
								}
							}
						}
					}

					if (oldname != newname)
					{
						// olds and news are built in step, so index i pairs the old and new
						// property name of the same device channel. For example, channel A with
						// Start renamed to Run pairs GetSpNameFromCommand(A, Start) with
						// GetSpNameFromCommand(A, Run).
						StringList olds = new StringList();
						StringList news = new StringList();
						foreach (var device in newrequestedcommand.CompatibleDeviceTypeIds)
						{
							foreach (AzureIotHubServiceChannel acc in deviceChannels.Values)
							{
								if (acc.DeviceTypeId == device)
								{
									olds.Add(HelperFunctions.GetSpNameFromCommand(acc.Name, oldname));
									news.Add(HelperFunctions.GetSpNameFromCommand(acc.Name, newname));
								}
							}
						}

						for (int i = 0; i < olds.Count; i++)
						{
							if (olds[i] != news[i])
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(olds[i]);

								if (sp != null)
								{
									// If the target name is still taken, the rename is stored in
									// oldspnames instead of changed in place, and SwapNames
									// handles it once after all candidates.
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
		/// Depth-first search of the tree for the element with the given Id, returning the first
		/// hit or null.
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

		#endregion
	}
}
