/*
 * Keeps the shared properties tied to device control commands in step with a new command list,
 * changing the old list in place. A command's points belong to control channels: each control
 * channel in the given channel list whose capabilities include the command ID has a point named
 * from the channel's hierarchical name and the command name. Trim deletes these points for removed
 * commands; CompareListsAndUpdateEqualSharedProperties then copies new data onto matched commands
 * and renames their points when a command name changed, deferring clashing renames to one swap.
 * New commands only join the old list, and no points are created for them here.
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
    public class CimDeviceCommandsSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            CimChannelList CimChannelList, IComponentCommunicationFacade cfac,
            Dictionary<int, string> fullHirarchiecalNames)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate entry in RemoveCandidates)
            {
                // The cast assumes every candidate in these lists is a DeviceControlCommand.
                DeviceControlCommand command = (DeviceControlCommand)entry;
                foreach (CimChannel c in CimChannelList.Values)
                {
                    if (c.ChannelType != ChannelTypes.Control) continue;
                    
                    // Every control channel that lists the command ID owns a point for it, so the
                    // search covers all channels rather than stopping at the first.
                    foreach (int capa in c.Capabilities)
                    {
                        if (!capa.Equals(command.ID)) continue;
                        
                        // Channel hierarchical name: ParentId#Name, e.g. "3#Pump", unless the
                        // dictionary holds a full name for the channel ID.
                        string hirarchName = string.Format("{0}#{1}", c.ParentId, c.Name);
                        if (fullHirarchiecalNames.ContainsKey(c.ID))
                        {
                            hirarchName = fullHirarchiecalNames[c.ID];
                        }
                        RemoveSp(entry, spbag, cfac, HelperFunctions.GetSpNameFromDeviceCommand(hirarchName, command.Name));
                    }
                }
                
                // Taking the command out of the old list keeps it out of the comparison loop,
                // which walks the old list.
                oldList.RemoveCandidate(entry);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, CimChannelList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, fullHirarchiecalNames);
            foreach (ISharedPropertyCandidate entry in NewCandidates)
            {
                // New commands only join the old list; this trimmer creates no points for them.
                oldList.AddCandidate(entry);
            }
        }

        /// <summary>
        /// Deletes the point from the network and then from the bag; a point that is not found, or
        /// any exception, is only traced, so the trim goes on.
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

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, CimChannelList CimChannelList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid, Dictionary<int, string> fullHirarchiecalNames)
        {
            // Renames whose target name is still taken, keyed by the point's current name, are
            // applied together after the loop.
            Hashtable swappedNames = new Hashtable();
            IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldList.MoveNext())
            {
                ISharedPropertyCandidate entryOldList = (ISharedPropertyCandidate)enumOldList.Current;
                ISharedPropertyCandidate pFound = newList.GetCandidate(entryOldList);
                DeviceControlCommand oldDeviceCommand = (DeviceControlCommand)((DeviceControlCommand)entryOldList).Clone();
                DeviceControlCommand newDeviceCommand = (DeviceControlCommand)pFound;
                if (pFound != null)
                {
                    //found
                    string oldEntryName = entryOldList.GetName();
                    string newEntryName = pFound.GetName();
                    entryOldList.CopyFrom(pFound);
                    // if name is different update the shared properies
                    if (oldEntryName != newEntryName)
                    {
                        StringList oldSpNames = new StringList();
                        StringList newSpNames = new StringList();
                        // update all shared properies
                        foreach (CimChannel c in CimChannelList.Values)
                        {
                            if (c.ChannelType != ChannelTypes.Control) continue;
                            
                            // The channel part stays the same on both sides, so only the command
                            // part differs, e.g. "Start" renamed to "Run" moves the point for
                            // channel "3#Pump" from the Start name to the Run name.
                            string hirarchName = string.Format("{0}#{1}", c.ParentId, c.Name);
                            if (fullHirarchiecalNames.ContainsKey(c.ID))
                            {
                                hirarchName = fullHirarchiecalNames[c.ID];
                            }
                            foreach (int capa in c.Capabilities)
                            {
                                // Channels are matched on the new command's ID.
                                if (!capa.Equals(newDeviceCommand.ID)) continue;
                                
                                oldSpNames.Add(HelperFunctions.GetSpNameFromDeviceCommand(hirarchName, oldEntryName));
                                newSpNames.Add(HelperFunctions.GetSpNameFromDeviceCommand(hirarchName, newEntryName));
                            }
                        }

                        for (int i = 0; i < oldSpNames.Count; i++)
                        {
                            // Pairs whose generated names are equal need no rename.
                            if (oldSpNames[i] == newSpNames[i]) continue;
                            
                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                            if (sp != null)
                            {
                                // read ExistSharedProperty in prepair phase. Reason: New name was not returned by communication facade. 
                                if (spbag.ExistSharedProperty(newSpNames[i]))
                                {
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
            // Deferred renames are applied only after all matched commands have been processed.
            SharedPropertyCandidateUtils.SwapNames(spbag, swappedNames);
            IEnumerator enumNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewList.MoveNext())
            {
                ISharedPropertyCandidate entryNewList = (ISharedPropertyCandidate)enumNewList.Current;
                // Any new-list entry the old list does not contain becomes a new candidate for
                // Trim.
                if (!oldList.Contains(entryNewList))
                {
                    NewCandidates.Add(entryNewList);
                }
            }
        }
    }
}
