/*
 * Keeps the shared properties of CIM channels in step with a new channel list, changing the old
 * list in place until it mirrors the new one. Trim first deletes the points of the channels that
 * GetRemovedCandidates reports and drops those channels from the old list.
 * CompareListsAndUpdateEqualSharedProperties then copies new data onto matched channels, adds or
 * deletes per-command points, renames points whose hierarchical name changed and collects
 * unmatched new channels, which Trim registers and adds to the old list. Status channels own a
 * single value point, and control channels own one point per capability whose command ID is found
 * in the new list's device control commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Cim;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.JsonConfiguration;

namespace Sydefen.ComponentProvider.Components.Cim
{
    public class CimChannelSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac,
            Dictionary<int, string> oldFullHirarchiecalNames, Dictionary<int, string> newFullHirarchiecalNames)
        {
            // NewCandidates is filled only by the comparison step and drives the additions below;
            // the comparison also appends old entries without a match to RemoveCandidates.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate entry in RemoveCandidates)
            {
                // The cast assumes every candidate in these lists is a CimChannel; any other
                // candidate type throws InvalidCastException.
                CimChannel entryChannel = (CimChannel)entry;
                // Default hierarchical name, e.g. ParentId 3 and Name "Pump" give "3#Pump"; a full
                // name stored for the channel ID in the old dictionary replaces it, because the
                // existing points were named from the old hierarchy.
                string hirarchName = string.Format("{0}#{1}", entryChannel.ParentId, entryChannel.Name);
                if (oldFullHirarchiecalNames.ContainsKey(entryChannel.ID))
                {
                    hirarchName = oldFullHirarchiecalNames[entryChannel.ID];
                }
                if (entryChannel.ChannelType == ChannelTypes.Status)
                {
                    // A status channel has one point, named from the hierarchical name plus the
                    // value suffix key.
                    RemoveSp(entry, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(hirarchName, "SpNameSuffix_Value"));
                }
                else if (entryChannel.ChannelType == ChannelTypes.Control)
                {
                    foreach (int commandId in entryChannel.Capabilities)
                    {
                        // Command names are looked up in the new list's command table; a
                        // capability whose ID is not found there is skipped and its point is left
                        // in place.
                        DeviceControlCommand command = GetCommand(commandId, ((CimChannelList)newList).DeviceControlCommands);
                        if (command != null)
                        {
                            RemoveSp(entry, spbag, cfac, HelperFunctions.GetSpNameFromDeviceCommand(hirarchName, command.Name));
                        }
                    }
                }
                // Taking the channel out of the old list here keeps it out of the comparison loop,
                // which walks the old list.
                oldList.RemoveCandidate(entry);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, oldFullHirarchiecalNames, newFullHirarchiecalNames);
            foreach (ISharedPropertyCandidate entry in NewCandidates)
            {
                CimChannel entryChannel = (CimChannel)entry;
                string hirarchName = string.Format("{0}#{1}", entryChannel.ParentId, entryChannel.Name);
                // New channels are named from the new hierarchy dictionary, falling back to
                // ParentId#Name.
                if (newFullHirarchiecalNames.ContainsKey(entryChannel.ID))
                {
                    hirarchName = newFullHirarchiecalNames[entryChannel.ID];
                }
                if (entryChannel.ChannelType == ChannelTypes.Status)
                {
                    // Status points get the channel's send and receive types and the receive
                    // handler, so values from the communication framework reach the caller.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(hirarchName, "SpNameSuffix_Value"), entryChannel.GetTypeSending(), entryChannel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                }
                else if (entryChannel.ChannelType == ChannelTypes.Control)
                {
                    foreach (int commandId in entryChannel.Capabilities)
                    {
                        DeviceControlCommand command = GetCommand(commandId, ((CimChannelList)newList).DeviceControlCommands);
                        if (command != null)
                        {
                            // Command points are created with DataPointValue as the send type and
                            // with no receive type and no handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceCommand(hirarchName, command.Name), typeof(DataPointValue), null, null, null, false, false);
                        }
                    }
                }
                // Adding the channel makes the old list match the new one for the next call.
                oldList.AddCandidate(entry);
            }
        }

        /// <summary>
        /// Linear search of the table's values by command ID; returns the first match, or null when
        /// nothing matches or the table is empty.
        /// </summary>
        private static DeviceControlCommand GetCommand(int commandId, DeviceControlCommandList deviceControlCommands)
        {
            DeviceControlCommand result = null;
            foreach (DeviceControlCommand command in deviceControlCommands.Values)
            {
                if (command.ID.Equals(commandId))
                {
                    result = command;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes the point from the network first and then from the bag. A point that is not
        /// found, or any exception, is only traced, so one failed removal does not stop the rest of
        /// the trim.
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
                    SimpleTrace.Error("Cim Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Cim Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, 
            GetComponentIDDelegate delcompid, Dictionary<int, string> oldFullHirarchiecalNames, Dictionary<int, string> newFullHirarchiecalNames)
        {
            // Renames whose target name is still taken, keyed by the point's current name, so they
            // can all be applied in one step after the loop.
            Hashtable swappedNames = new Hashtable();
            IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldList.MoveNext())
            {
                ISharedPropertyCandidate entryOldList = (ISharedPropertyCandidate)enumOldList.Current;
                // A null result means the old channel has no counterpart in the new list.
                ISharedPropertyCandidate pFound = newList.GetCandidate(entryOldList);
                // The clone is taken before CopyFrom overwrites the old entry, so the old
                // ParentId, Name and Capabilities are read from a separate object.
                CimChannel oldEntryChannel = (CimChannel)((CimChannel)entryOldList).Clone();
                CimChannel newEntryChannel = (CimChannel)pFound;
                if (pFound != null)
                {
                    //found
                    string oldHirarchName = string.Format("{0}#{1}", oldEntryChannel.ParentId, oldEntryChannel.Name);
                    if (oldFullHirarchiecalNames.ContainsKey(oldEntryChannel.ID))
                    {
                        oldHirarchName = oldFullHirarchiecalNames[oldEntryChannel.ID];
                    }
                    string newHirarchName = string.Format("{0}#{1}", newEntryChannel.ParentId, newEntryChannel.Name);
                    if (newFullHirarchiecalNames.ContainsKey(newEntryChannel.ID))
                    {
                        newHirarchName = newFullHirarchiecalNames[newEntryChannel.ID];
                    }
                    List<int> oldCapasOfEntry = oldEntryChannel.Capabilities;
                    List<int> newCapasOfEntry = newEntryChannel.Capabilities;
                    // From here entryOldList carries the new data; both hierarchical names were
                    // already computed.
                    entryOldList.CopyFrom(pFound);

                    #region update removed and added commands

                    if (newEntryChannel.ChannelType == ChannelTypes.Control)
                    {
                        // Commands dropped from the channel lose their point under the old
                        // hierarchical name; e.g. capabilities [1, 2] becoming [2, 3] deletes the
                        // point of command 1.
                        foreach (int commandIdOld in oldCapasOfEntry)
                        {
                            bool foundInNew = false;
                            foreach (int commandId in newCapasOfEntry)
                            {
                                if (commandId.Equals(commandIdOld))
                                {
                                    foundInNew = true;
                                    break;
                                }
                            }
                            if (!foundInNew)
                            {
                                DeviceControlCommand command = GetCommand(commandIdOld, ((CimChannelList)newList).DeviceControlCommands);
                                if (command != null)
                                {
                                    RemoveSp(entryOldList, spbag, cfac, HelperFunctions.GetSpNameFromDeviceCommand(oldHirarchName, command.Name));
                                }
                            }
                        }
                        // Commands new to the channel get a point under the new hierarchical name;
                        // in the example, command 3 is added, so the rename step below only has to
                        // move command 2.
                        foreach (int commandId in newCapasOfEntry)
                        {
                            bool foundInOld = false;
                            foreach (int commandIdOld in oldCapasOfEntry)
                            {
                                if (commandId.Equals(commandIdOld))
                                {
                                    foundInOld = true;
                                    break;
                                }
                            }
                            if (!foundInOld)
                            {
                                DeviceControlCommand command = GetCommand(commandId, ((CimChannelList)newList).DeviceControlCommands);
                                if (command != null)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceCommand(newHirarchName, command.Name), typeof(DataPointValue), null, null, null, false, false);
                                }
                            }
                        }
                    }

                    #endregion

                    // if name is different update the shared properies
                    if (oldHirarchName != newHirarchName)
                    {
                        // Parallel lists: index i in both lists names the same point before and
                        // after the rename.
                        StringList oldSpNames = new StringList();
                        StringList newSpNames = new StringList();
                        if (newEntryChannel.ChannelType == ChannelTypes.Status)
                        {
                            oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldHirarchName, "SpNameSuffix_Value"));
                            newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newHirarchName, "SpNameSuffix_Value"));
                        }
                        else if (newEntryChannel.ChannelType == ChannelTypes.Control)
                        {
                            // Only commands in both capability lists are renamed, because added
                            // points already carry the new name and dropped ones were deleted
                            // above.
                            foreach (int commandId in newCapasOfEntry)
                            {
                                bool foundInOld = false;
                                foreach (int commandIdOld in oldCapasOfEntry)
                                {
                                    if (commandId.Equals(commandIdOld))
                                    {
                                        foundInOld = true;
                                        break;
                                    }
                                }
                                if (!foundInOld) continue;
                                
                                DeviceControlCommand command = GetCommand(commandId, ((CimChannelList)newList).DeviceControlCommands);
                                if (command == null) continue;

                                oldSpNames.Add(HelperFunctions.GetSpNameFromDeviceCommand(oldHirarchName, command.Name));
                                newSpNames.Add(HelperFunctions.GetSpNameFromDeviceCommand(newHirarchName, command.Name));
                            }
                        }

                        for (int i = 0; i < oldSpNames.Count; i++)
                        {
                            if (oldSpNames[i] == newSpNames[i]) continue;

                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                            if (sp != null)
                            {
                                // read ExistSharedProperty in prepair phase. Reason: New name was not returned by communication facade. 
                                if (spbag.ExistSharedProperty(newSpNames[i]))
                                {
                                    // The target name still belongs to another point, for example
                                    // when two channels exchange names, so a direct rename would
                                    // clash and the change is deferred as a swap.
                                    SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                    swappedNames[sp.Name] = swapCandidate;
                                }
                                else
                                {
                                    // The target name is free, so the point is renamed at once.
                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                            }
                        }
                    }
                }
                else
                {
                    // not found
                    RemoveCandidates.Add(entryOldList);
                }
            }
            // Deferred renames are applied together only after every matched channel has been
            // processed.
            SharedPropertyCandidateUtils.SwapNames(spbag, swappedNames);
            IEnumerator enumNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewList.MoveNext())
            {
                ISharedPropertyCandidate entryNewList = (ISharedPropertyCandidate)enumNewList.Current;
                // Any new-list entry the old list does not contain becomes a new candidate for
                // Trim to register.
                if (!oldList.Contains(entryNewList))
                {
                    NewCandidates.Add(entryNewList);
                }
            }
        }
    }
}
