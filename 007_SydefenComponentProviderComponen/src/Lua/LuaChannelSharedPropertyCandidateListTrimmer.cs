/*
 * Brings a Lua component's shared properties in line with a new list of channels.
 * CompareListsAndUpdateEqualSharedProperties walks the old channels. It adjusts the shared
 * property count and names of each matched channel in place and copies the new channel's data into
 * it. It collects channels that vanished or changed direction for removal and collects new-list
 * channels absent from oldList for adding. Trim then removes the collected channels' shared
 * properties from the network and the bag, adds those of the new channels, and edits oldList to
 * match. A channel with one element maps to a single unindexed shared property name, and a channel
 * with n elements maps to names indexed 0 to n-1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Lua;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;


namespace Sydefen.ComponentProvider.Components.Lua
{
    public class LuaChannelSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            var newCandidates = new List<ISharedPropertyCandidate>();
            var removeCandidates = new List<ISharedPropertyCandidate>();

            // Compare lists, update equal shared properties and give back missing and no longer needed candidates
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid, valueReciveHandler);

            // Remove no longer needed candidates
            foreach (var candidate in removeCandidates)
            {
                // Removal uses the old channel's element count and names, which are the ones its
                // shared properties were created with.
                LuaChannel channel = (LuaChannel)candidate;
                if (channel.NumberOfElements == 1)
                {
                    // Index -1 asks for the name without an element index, which is used when the
                    // channel has a single element.
                    RemoveSp(candidate, spbag, cfac, channel.GetSpNameFromChannelName(-1)); 
                }
                else
                {
                    for (var i = 0; i < channel.NumberOfElements; i++)
                    {
                        RemoveSp(candidate, spbag, cfac, channel.GetSpNameFromChannelName(i));
                    }
                }
                // oldList follows each removal and addition, so afterwards it matches the channels
                // whose shared properties were created.
                oldList.RemoveCandidate(candidate);
            }

            // Add missing candidates
            foreach (var candidate in newCandidates)
            {
                LuaChannel channel = (LuaChannel)candidate;
                if (channel.NumberOfElements == 1)
                {
                    // Each new shared property is registered with the component ID delegate and
                    // valueReciveHandler, so received values reach the component.
                    spbag.AddSharedProperty(delcompid, channel.GetSpNameFromChannelName(-1), channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null);
                }
                else
                {
                    for (var i = 0; i < channel.NumberOfElements; i++)
                    {
                        spbag.AddSharedProperty(delcompid, channel.GetSpNameFromChannelName(i), channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null);
                    }
                }
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Unsubscribes the shared property from the network before removing it from the bag. A
        /// missing property or an exception is logged and not passed on, so the caller's loop
        /// continues.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);       // unsubscribe from CommManager
                    spbag.RemoveSharedProperty(sp); // remove from list of available shared properties
                }
                else
                {
                    SimpleTrace.Error("Lua Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Lua Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler)
        {
            var swapCandidateHashtable = new Hashtable();

            // Check for differences in candidate lists
            // Channel count changed? - add or remove needed shared properties
            // Direction changed? - remove all shared properties
            // Name changed? - findShared property in SPBag by old name, change name in SharedProperty bag, subsequent add or remove will be done by the above steps
            var enumOldCandidates = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldCandidates.MoveNext())
            {
                var oldCandidate = (ISharedPropertyCandidate)enumOldCandidates.Current;
                // The match comes from the new list's GetCandidate; a null result means the
                // channel is gone.
                var newCandidate = newList.GetCandidate(oldCandidate);

                // Candidate still needed?
                if (newCandidate != null)
                {
                    var oldChannel = (LuaChannel)oldCandidate;
                    var newChannel = (LuaChannel)newCandidate;
                    var oldCount = (int)oldChannel.NumberOfElements;
                    var newCount = (int)newChannel.NumberOfElements;
                    var oldDirection = oldChannel.Direction;
                    var newDirection = newChannel.Direction;

                    var oldName = oldCandidate.GetName();
                    var newName = newCandidate.GetName();

                    bool removeAndAdd = false;

                    // A count change is handled here only when the direction stays; if both
                    // change in one update, the direction branch removes and re-adds everything.
                    if (oldCount != newCount && oldDirection == newDirection)
                    {
                        // Count changed ...
                        if (oldCount > newCount)
                        {
                            // Shrinking from 3 to 2 removes only index 2. Shrinking from 3 to 1
                            // first adds the unindexed name and then removes indices 0 to 2,
                            // because a single element carries no index.
                            var firstIndex2Remove = newCount;
                            if (newCount == 1)
                            {
                                firstIndex2Remove = 0;
                                spbag.AddSharedProperty(delcompid, oldChannel.GetSpNameFromChannelName(-1), oldChannel.GetTypeSending(), oldChannel.GetTypeReceiving(), valueReciveHandler, null);
                            }
                            // ... to less SharedProperties ...
                            for (var i = firstIndex2Remove; i < oldCount; i++) // Remove
                            {
                                RemoveSp(oldCandidate, spbag, cfac, oldChannel.GetSpNameFromChannelName(i));
                                
                            }
                        }
                        else
                        {
                            // ... to much SharedProperties ...
                            var firstIndex2Add = oldCount;
                            // Growing from 2 to 4 adds indices 2 and 3. Growing from 1 to 3 first
                            // removes the unindexed property and then adds indices 0 to 2.
                            if (oldCount == 1)
                            {
                                RemoveSp(oldCandidate, spbag, cfac, oldChannel.GetSpNameFromChannelName(-1));
                                firstIndex2Add = 0;
                            }
                            for (var i = firstIndex2Add; i < newCount; i++) // Add
                            {
                                // Names come from the old channel here because the rename step
                                // below moves them to the new name afterwards.
                                spbag.AddSharedProperty(delcompid, oldChannel.GetSpNameFromChannelName(i), oldChannel.GetTypeSending(), oldChannel.GetTypeReceiving(), valueReciveHandler, null);
                            }
                        }
                    }
                    else if (oldDirection != newDirection)
                    {
                        //... direction changed? - remove all old shared properties, add all new ones
                        RemoveCandidates.Add(oldCandidate);
                        NewCandidates.Add(newCandidate);
                        // Skips the in-place copy and rename below, because Trim removes and
                        // recreates every shared property of this channel.
                        removeAndAdd = true;
                    }
                    if (!removeAndAdd)
                    {
                        //... name
                        var ChannelClone = (LuaChannel)(oldChannel.Clone());
                        // The candidate object already held by oldList takes on the new data
                        // instead of being replaced.
                        oldCandidate.CopyFrom(newCandidate);
                        if(oldName != newName)
                        {
                            var oldSPNameList = new StringList();
                            var newSPNameList = new StringList();
                            // The counts were matched above, so newCount applies to both the old
                            // and the new names.
                            if (newCount == 1) // no indices => add only one entry
                            {
                                oldSPNameList.Add(ChannelClone.GetSpNameFromChannelName(-1));
                                newSPNameList.Add(newChannel.GetSpNameFromChannelName(-1));
                            }
                            else
                            {
                                for (var i = 0; i < newCount; i++)
                                {
                                    oldSPNameList.Add(ChannelClone.GetSpNameFromChannelName(i));
                                    newSPNameList.Add(newChannel.GetSpNameFromChannelName(i));
                                }
                            }
                            for (var i = 0; i < oldSPNameList.Count; i++)
                            {
                                if (oldSPNameList[i] != newSPNameList[i])
                                {
                                    var sp = spbag.GetSharedPropertyByInternalName(oldSPNameList[i]);
                                    if (sp != null)
                                    {
                                        // If the target name is still taken, for example when two
                                        // channels exchange names, the rename is deferred to
                                        // SwapNames after the loop; otherwise it is done at once.
                                        if (spbag.ExistSharedProperty(newSPNameList[i]))
                                        {
                                            var candidate = SwapCandidate.Create(sp.SPID, sp.Name, newSPNameList[i]);
                                            // Keyed by the current name, so a later swap for the
                                            // same property replaces the earlier one.
                                            swapCandidateHashtable[sp.Name] = candidate;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNameList[i]);
                                        }
                                     }
                                    else
                                    {
                                        SimpleTrace.Warning("Shared Property not found: " + oldSPNameList[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // candidate no longer needed
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Deferred renames are applied together once every old channel has been compared.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidateHashtable);

            // Trim creates all shared properties for new-list channels that oldList does not
            // contain.
            var enumNewCandidates = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewCandidates.MoveNext())
            {
                var candidate = (ISharedPropertyCandidate)enumNewCandidates.Current;
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
