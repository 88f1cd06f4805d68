/*
 * Brings a component's shared-property points in line with a new list of device channels, treating
 * the old list as the record of what currently exists and updating it in place. Each channel owns
 * a payload point, one value point per primitive leaf of its device type's structure, and one
 * point per command whose compatible ids include that structure's Id. Trim first deletes the
 * points of channels that are missing from the new list or whose device type changed.
 * CompareListsAndUpdateEqualSharedProperties then copies settings into kept channels, renames
 * their points when the channel name changed, and queues unmatched new channels. Trim finally
 * creates points for those queued channels. The recursive helpers walk a device structure in the
 * same depth-first order, so name lists built from it line up by index.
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
    /// <summary>
    /// Holds only static methods; every list, bag and facade it changes is passed in by the caller.
    /// </summary>
    public class AzureIotHubServiceDevicesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// oldList must be an AzureIotHubServiceChannelList, and every candidate in both lists must
        /// be an AzureIotHubServiceChannel, or the casts below throw InvalidCastException.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, Dictionary<int, HierarchicalDeviceStructure> DeviceStructures, CommandChannelList commandList, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate commandTrigger, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Records each old channel's device type by channel ID before anything changes;
            // Dictionary.Add throws ArgumentException if two old channels share an ID.
            Dictionary<int, int> oldDeviceTypeIds = new Dictionary<int, int>();
            foreach (AzureIotHubServiceChannel candidate in ((AzureIotHubServiceChannelList)oldList).Values)
            {
                oldDeviceTypeIds.Add(candidate.ID, candidate.DeviceTypeId);
            }

            // Channels gone from the new list, or whose device type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // A changed device type counts as a removal because the value and command points
                // depend on the type's structure, not just on the channel.
                if (keptCandidate == null || ((AzureIotHubServiceChannel)keptCandidate).DeviceTypeId != ((AzureIotHubServiceChannel)removedCandidate).DeviceTypeId)
                {
                    // Removal happens in the loop below, so oldList is not changed while
                    // removedEnumerator still walks it.
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                AzureIotHubServiceChannel channel = (AzureIotHubServiceChannel)candidate;
                // The payload point exists for every channel, whatever its device type, so it is
                // removed unconditionally.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "_Payload"));
                // If the ID was not recorded, -1 is used, and then only the payload point is
                // removed unless DeviceStructures has a key of -1.
                int oldDeviceTypeId = -1;
                if (oldDeviceTypeIds.ContainsKey(channel.ID))
                {
                    oldDeviceTypeId = oldDeviceTypeIds[channel.ID];
                }

                if (DeviceStructures.ContainsKey(oldDeviceTypeId))
                {
                    RemoveSpsWithSubitems(delcompid, candidate, spbag, cfac, channel, DeviceStructures[oldDeviceTypeId]);

                    foreach (CommandChannel command in commandList.Values)
                    {
                        // Commands are matched against the structure's own Id, not against the
                        // dictionary key used to look the structure up.
                        if (command.CompatibleDeviceTypeIds.Contains(DeviceStructures[oldDeviceTypeId].Id))
                        {
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromCommand(channel.Name, command.Name));
                        }
                    }
                }
                // Once dropped from oldList, a channel whose type changed is no longer matched
                // during the compare step, so it can be queued there as new and rebuilt with its
                // new type.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(DeviceStructures, commandList, newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // NewCandidates holds new-list channels that have no counterpart left in oldList,
            // including those just dropped for a device-type change.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                AzureIotHubServiceChannel channel = (AzureIotHubServiceChannel)candidate;
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "_Payload"), typeof(string), null, null, null, false, false);

                if (DeviceStructures.ContainsKey(channel.DeviceTypeId))
                {
                    AddSpsWithSubitems(delcompid, spbag, channel, DeviceStructures[channel.DeviceTypeId]);

                    foreach (CommandChannel command in commandList.Values)
                    {
                        if (command.CompatibleDeviceTypeIds.Contains(DeviceStructures[channel.DeviceTypeId].Id))
                        {
                            // Unlike value points, command points pass null for the type argument,
                            // the command's receiving type in the next slot, and commandTrigger as
                            // the callback.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromCommand(channel.Name, command.Name), null, command.GetTypeReceiving(), commandTrigger, null, false, false);
                        }
                    }
                }
                // Adding the channel to oldList makes the next Trim treat its points as existing
                // ones.
                oldList.AddCandidate(candidate);
            }
        }


        /// <summary>
        /// Containers get no point of their own; only leaves do. For example, an Object holding a
        /// boolean leaf and an Array that holds a number leaf yields two points, typed bool and
        /// double, each named from the leaf's FQN.
        /// </summary>
        private static void AddSpsWithSubitems(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, AzureIotHubServiceChannel ch, HierarchicalDeviceStructure hierarchicalDeviceStructure)
        {
            if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Object || hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Array)
            {
                //Im Falle von einem Objekt oder einem Array müssen die Subitems angelegt werden, das Objekt/Array selber muss nicht angelegt werden
                foreach (HierarchicalDeviceStructure subitem in hierarchicalDeviceStructure.Subitems)
                {
                    AddSpsWithSubitems(delcompid, spbag, ch, subitem);
                }
            }
            else
            {
                //Für alle primitiven Typen muss ein Shared Property angelegt werden
                switch (hierarchicalDeviceStructure.Type)
                {
                    case DeviceStructureChannelType.boolean:
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"), typeof(bool), null, null, null, false, false);
                        // Returning here ends this leaf's call, with the same effect as breaking
                        // out of the switch.
                        return;
                    case DeviceStructureChannelType.number:
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"), typeof(double), null, null, null, false, false);
                        return;
                    case DeviceStructureChannelType.integer:
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"), typeof(Int64), null, null, null, false, false);
                        return;
                    case DeviceStructureChannelType.String:
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"), typeof(string), null, null, null, false, false);
                        return;
                    case DeviceStructureChannelType.unsigned_integer:
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"), typeof(UInt64), null, null, null, false, false);
                        return;
                    // Leaf types not listed above get no point.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Removes a point for every non-container leaf, including leaf types AddSpsWithSubitems
        /// skips; for those, RemoveSp finds nothing and only logs an error.
        /// </summary>
        private static void RemoveSpsWithSubitems(GetComponentIDDelegate delcompid, ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, AzureIotHubServiceChannel ch, HierarchicalDeviceStructure hierarchicalDeviceStructure)
        {
            if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Object || hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Array)
            {
                //Im Falle von einem Objekt oder einem Array müssen die Subitems entfernt werden, das Objekt/Array selber muss nicht entfernt werden
                foreach (HierarchicalDeviceStructure subitem in hierarchicalDeviceStructure.Subitems)
                {
                    RemoveSpsWithSubitems(delcompid, candidate, spbag, cfac, ch, subitem);
                }
            }
            else
            {
                //Für alle primitiven Typen muss ein Shared Property entfernt werden
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDeviceValueSpNameFromChannelName(ch.Name, hierarchicalDeviceStructure.FQN, "_Value"));
            }
        }

        /// <summary>
        /// A missing point is only logged, and any exception is caught and logged, so one failing
        /// point does not stop the remaining removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty removesp = spbag.GetSharedPropertyByInternalName(spName);
                if (removesp != null)
                {
                    // The point is deleted from the network through the facade before it is
                    // removed from the bag.
                    cfac.DeleteSPFromNet(removesp);
                    spbag.RemoveSharedProperty(removesp);
                }
                else
                {
                    SimpleTrace.Error("AzureIotHubService Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("AzureIotHubService Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same depth-first leaf order as AddSpsWithSubitems, so two lists built from the
        /// same structure pair up by index.
        /// </summary>
        private static void AddToRenameListWithSubitems(StringList list, string name, HierarchicalDeviceStructure hierarchicalDeviceStructure)
        {
            if (hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Object || hierarchicalDeviceStructure.Type == DeviceStructureChannelType.Array)
            {
                //Im Falle von einem Objekt oder einem Array müssen die Subitems bearbeitet werden, das Objekt/Array selber muss nicht bearbeitet werden
                foreach (HierarchicalDeviceStructure subitem in hierarchicalDeviceStructure.Subitems)
                {
                    AddToRenameListWithSubitems(list, name, subitem);
                }
            }
            else
            {
                //Für alle primitiven Typen können Attribute kopiert werden
                list.Add(HelperFunctions.GetDeviceValueSpNameFromChannelName(name, hierarchicalDeviceStructure.FQN, "_Value"));
            }
        }

        /// <summary>
        /// Reports its results by appending to the caller's NewCandidates and RemoveCandidates
        /// lists; kept channels are updated and renamed directly in spbag.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(Dictionary<int, HierarchicalDeviceStructure> DeviceStructures, CommandChannelList commandList, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by a point's current name, with a SwapCandidate as the value; all entries are
            // applied together after the loop.
            Hashtable swapNames = new Hashtable();

            IEnumerator enumerator_oldlist = oldList.GetSharedPropertyCandidateListEnumerator();

            while (enumerator_oldlist.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_oldlist = (ISharedPropertyCandidate)enumerator_oldlist.Current;
                ISharedPropertyCandidate candidate_in_newlist = newList.GetCandidate(candidate_in_oldlist);

                if (candidate_in_newlist != null)
                {
                    string name_candidate_in_oldlist = candidate_in_oldlist.GetName();
                    string name_candidate_in_newlist = candidate_in_newlist.GetName();

                    int oldDeviceTypeId = ((AzureIotHubServiceChannel)candidate_in_oldlist).DeviceTypeId;
                    int newDeviceTypeId = ((AzureIotHubServiceChannel)candidate_in_newlist).DeviceTypeId;

                    if (oldDeviceTypeId != newDeviceTypeId)
                    {
                        RemoveCandidates.Add(candidate_in_oldlist);
                        NewCandidates.Add(candidate_in_newlist);
                    }
                    else
                    {
                        // Both names were read above, before CopyFrom, so the old name is still
                        // available for the comparison even if CopyFrom overwrites it.
                        candidate_in_oldlist.CopyFrom(candidate_in_newlist);
                        if (name_candidate_in_oldlist != name_candidate_in_newlist)
                        {
                            // Each list holds the payload name first, then leaf value names in
                            // structure order, then command names in commandList order. In this
                            // branch both device type ids are equal, so both lists have the same
                            // length and index i pairs a point's old and new name.
                            StringList oldNames = new StringList();
                            StringList newNames = new StringList();
                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(name_candidate_in_oldlist, "_Payload"));
                            if (DeviceStructures.ContainsKey(oldDeviceTypeId))
                            {
                                AddToRenameListWithSubitems(oldNames, name_candidate_in_oldlist, DeviceStructures[oldDeviceTypeId]);

                                foreach (CommandChannel commandOldDeviceType in commandList.Values)
                                {
                                    if (commandOldDeviceType.CompatibleDeviceTypeIds.Contains(DeviceStructures[oldDeviceTypeId].Id))
                                    {
                                        oldNames.Add(HelperFunctions.GetSpNameFromCommand(name_candidate_in_oldlist, commandOldDeviceType.Name));
                                    }
                                }
                            }
                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(name_candidate_in_newlist, "_Payload"));
                            if (DeviceStructures.ContainsKey(newDeviceTypeId))
                            {
                                AddToRenameListWithSubitems(newNames, name_candidate_in_newlist, DeviceStructures[newDeviceTypeId]);

                                foreach (CommandChannel commandNewDeviceType in commandList.Values)
                                {
                                    if (commandNewDeviceType.CompatibleDeviceTypeIds.Contains(DeviceStructures[newDeviceTypeId].Id))
                                    {
                                        newNames.Add(HelperFunctions.GetSpNameFromCommand(name_candidate_in_newlist, commandNewDeviceType.Name));
                                    }
                                }
                            }

                            // For example, renaming a channel whose structure has two leaves and
                            // one compatible command gives four names in each list, and every pair
                            // that differs is renamed.
                            for (int i = 0; i < oldNames.Count; i++)
                            {
                                if (oldNames[i] != newNames[i])
                                {
                                    SharedProperty findsp = spbag.GetSharedPropertyByInternalName(oldNames[i]);
                                    if (findsp != null)
                                    {
                                        // The target name is already taken by another point, for
                                        // instance when two channels exchange names, so a direct
                                        // rename would clash; the change is recorded in swapNames
                                        // instead.
                                        if (spbag.ExistSharedProperty(newNames[i]))
                                        {
                                            SwapCandidate sc = SwapCandidate.Create(findsp.SPID, findsp.Name, newNames[i]);
                                            swapNames[findsp.Name] = sc;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(findsp.SPID, findsp.Name, newNames[i]);
                                        }
                                    }
                                    else
                                    {
                                        // The missing point is only logged; no point is created
                                        // under the new name.
                                        SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(candidate_in_oldlist);
                }
            }
            // The deferred renames are handed over only after every kept channel has been
            // processed.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapNames);

            IEnumerator enumerator_newlist = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator_newlist.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_newlist = (ISharedPropertyCandidate)enumerator_newlist.Current;
                // A new-list channel with no counterpart in the trimmed oldList is queued for
                // creation in Trim.
                if (!oldList.Contains(candidate_in_newlist))
                {
                    NewCandidates.Add(candidate_in_newlist);
                }
            }
        }
    }
}
