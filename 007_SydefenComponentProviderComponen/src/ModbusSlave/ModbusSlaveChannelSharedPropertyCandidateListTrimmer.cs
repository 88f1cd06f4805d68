/*
 * Brings the shared properties in a bag into line with an edited Modbus slave channel list.
 * oldList holds the channels that currently own points in spbag, and newList holds the edited
 * channels. Trim first deletes the points of channels that vanished or changed shape.
 * CompareListsAndUpdateEqualSharedProperties then copies settings into unchanged channels, renames
 * their points and collects the channels that still need points. Trim finally creates those points
 * and adds their channels to oldList. A channel owns one point, one per item, 16 per register or
 * 16 per item, depending on value type, bit access and count, and every pass builds names with the
 * same helpers so they line up.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.ModbusSlave
{
    /// <summary>
    /// Holds no state; every call works only on the lists, bag and facade it is given.
    /// </summary>
    public class ModbusSlaveChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Afterwards oldList holds the kept channels, updated in place, plus each new channel
        /// whose first point was created. A new channel whose first point could not be added gets
        /// no SPID and is left out of oldList.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, 
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // NewCandidates collects channels that need fresh points. RemoveCandidates starts with
            // the channels dropped here, and both lists are also handed to the compare step, which
            // may append to them.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose bit access, count, value type or register
            // type changed, lose their points first, before a kept channel can take over their names.
            IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                // Candidates from both lists are cast to ModbusSlaveChannel, so any other
                // candidate type in them throws InvalidCastException.
                ModbusSlaveChannel removedChannel = (ModbusSlaveChannel)removedEnumerator.Current;
                // Null when newList holds no candidate matching this channel.
                ModbusSlaveChannel keptChannel = (ModbusSlaveChannel)newList.GetCandidate(removedChannel);
                if (keptChannel == null || keptChannel.BitAccess != removedChannel.BitAccess || keptChannel.Count != removedChannel.Count || keptChannel.ValueType != removedChannel.ValueType || keptChannel.RegisterType != removedChannel.RegisterType)
                {
                    RemoveCandidates.Add(removedChannel);
                }
            }

            // first remove the old ones from sp bag
            // do this before add new because name can be the same

            foreach (ISharedPropertyCandidate cand in RemoveCandidates)
            {
                ModbusSlaveChannel oldchannel = (ModbusSlaveChannel)cand;
                // The branches mirror how points were created: a string channel owns a single
                // point whatever its count.
                if (oldchannel.ValueType == ModbusValueTypes.DT_String16 || oldchannel.ValueType == ModbusValueTypes.DT_String32)
                {
                    RemoveSp(cand, spbag, cfac, HelperFunctions.Slave_GetChannelSpName(oldchannel));
                }
                else if (!oldchannel.IsBitAccess())
                {
                    if (oldchannel.Count == 1)
                    {
                        RemoveSp(cand, spbag, cfac, HelperFunctions.Slave_GetChannelSpName(oldchannel));
                    }
                    else
                    {
                        // Item names are numbered from 1 to Count, so Count 3 removes items 1, 2
                        // and 3.
                        for (int i = 1; i <= oldchannel.Count; i++)
                        {
                            RemoveSp(cand, spbag, cfac, HelperFunctions.Slave_GetMultiCountChannelName(oldchannel, i));
                        }
                    }
                }
                else
                {
                    if (oldchannel.Count == 1)
                    {
                        // A single bit access register owns 16 points, bits 0 to 15.
                        for (int j = 0; j < 16; j++)
                        {
                            RemoveSp(cand, spbag, cfac, HelperFunctions.Slave_GetBitAccessChannelName(oldchannel, j));
                        }
                    }
                    else
                    {
                        // Every item has its own 16 bits, so Count 3 removes 3 × 16 = 48 points.
                        for (int i = 1; i <= oldchannel.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                RemoveSp(cand, spbag, cfac, HelperFunctions.Slave_GetMultiCountBitAccessChannelName(oldchannel, i, j));
                            }
                        }
                    }
                }
                // Dropping it from oldList keeps the compare pass from walking a channel whose
                // points are already gone.
                oldList.RemoveCandidate(cand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // now add the new candidates to sp bag

            foreach (ISharedPropertyCandidate newcandi in NewCandidates)
            {
                // Creation uses the same naming scheme as removal, so a later trim finds every
                // point created here.
                ModbusSlaveChannel newchannel = (ModbusSlaveChannel)newcandi;
                if (newchannel.ValueType == ModbusValueTypes.DT_String16 || newchannel.ValueType == ModbusValueTypes.DT_String32)
                {
                    SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetChannelSpName(newchannel),
                        newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                    // If the bag refuses the point, the channel gets no SPID and is not added to
                    // oldList, so it is not tracked as owning points.
                    if (sp != null)
                    {
                        newcandi.SetSPID(sp.SPID);
                        oldList.AddCandidate(newcandi);
                    }
                }
                else if (!newchannel.IsBitAccess())
                {
                    if (newchannel.Count == 1)
                    {
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetChannelSpName(newchannel),
                            newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                        if (sp != null)
                        {
                            newcandi.SetSPID(sp.SPID);
                            oldList.AddCandidate(newcandi);
                        }
                    }
                    else
                    {
                        // AddCandidate only first one and add the rest silent
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetMultiCountChannelName(newchannel, 1),
                            newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                        if (sp != null)
                        {
                            // Only item 1's SPID is stored on the candidate. Items 2 to Count are
                            // added afterwards, and their results are not checked.
                            newcandi.SetSPID(sp.SPID);
                            for (int i = 2; i <= newchannel.Count; i++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetMultiCountChannelName(newchannel, i),
                                    newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                            }
                            oldList.AddCandidate(newcandi);
                        }
                    }
                }
                else
                {
                    if (newchannel.Count == 1)
                    {
                        // AddCandidate only first one and add the rest silent
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetBitAccessChannelName(newchannel, 0),
                            newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                        if (sp != null)
                        {
                            newcandi.SetSPID(sp.SPID);
                            // Bit 0 was already added above, so this loop starts at 1.
                            for (int j = 1; j < 16; j++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetBitAccessChannelName(newchannel, j),
                                    newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                            }
                            oldList.AddCandidate(newcandi);
                        }
                    }
                    else
                    {
                        // AddCandidate only first one and add the rest silent
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetMultiCountBitAccessChannelName(newchannel, 1, 0),
                            newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                        if (sp != null)
                        {
                            newcandi.SetSPID(sp.SPID);
                            // Item 1's remaining bits 1 to 15 are added first, then all 16 bits of
                            // items 2 to Count, for Count × 16 points in all.
                            for (int j = 1; j < 16; j++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetMultiCountBitAccessChannelName(newchannel, 1, j),
                                    newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                            }

                            for (int i = 2; i <= newchannel.Count; i++)
                            {
                                for (int j = 0; j < 16; j++)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.Slave_GetMultiCountBitAccessChannelName(newchannel, i, j),
                                        newcandi.GetTypeSending(), newcandi.GetTypeReceiving(), receiveHandler, null, false);
                                }
                            }
                            oldList.AddCandidate(newcandi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one point by internal name, first from the communication net through cfac and
        /// then from the bag. A missing name or any exception is only traced, so one bad point does
        /// not stop the caller's loop over the rest of a channel's points.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp); // only if there was a connection already to it
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    Sydefen.Definitions.SimpleTrace.Error("Modbus Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("Modbus Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList against newList. A kept channel whose bit access, count, value type and
        /// register type all match is updated in place, and its points are renamed if the
        /// register-type-prefixed name changed. A mismatch queues the old channel for removal and
        /// the new one for creation, and a channel absent from newList is queued for removal. Last,
        /// every newList channel not contained in oldList is appended to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps a point's current name to its deferred rename when the target name is still
            // held by another point.
            Hashtable ht_swap = new Hashtable();
            IEnumerator en_old = oldList.GetSharedPropertyCandidateListEnumerator();
            while (en_old.MoveNext())
            {
                ISharedPropertyCandidate Old_cand = (ISharedPropertyCandidate)en_old.Current;
                ISharedPropertyCandidate NewCand = newList.GetCandidate(Old_cand);
                if (NewCand != null)
                {
                    // Cloned because CopyFrom below overwrites Old_cand. The clone keeps the old
                    // name and settings needed to build the old point names.
                    ModbusSlaveChannel channel_old = (ModbusSlaveChannel)((ModbusSlaveChannel)Old_cand).Clone();
                    ModbusSlaveChannel chan_new = (ModbusSlaveChannel)NewCand;
                    
                    // The register type string is prefixed so that the comparison covers the
                    // register type as well as the name.
                    string OldChannelName = HelperFunctions.GetRegisterTypeString(channel_old) + Old_cand.GetName();
                    string NewChannelName = HelperFunctions.GetRegisterTypeString(chan_new) + NewCand.GetName();

                    // These are parallel lists: entry j of lstToChange is renamed to entry j of
                    // lstNewName.
                    StringList lstToChange = new StringList();
                    StringList lstNewName = new StringList();

                    ushort iOldCount = channel_old.Count;
                    ushort iNewCount = chan_new.Count;
                    RegisterType iOldRegisterType = channel_old.RegisterType;
                    RegisterType iNewTegisterType = chan_new.RegisterType;
                    ModbusValueTypes iOldValueType = channel_old.ValueType;
                    ModbusValueTypes iNewValueType = chan_new.ValueType;
                    bool bOldBitAccessType = channel_old.BitAccess;
                    bool bNewBitAccessType = chan_new.BitAccess;
                    bool badd_existing_type = (iOldValueType != iNewValueType) && (iOldValueType == ModbusValueTypes.DT_String16 ||
                        iNewValueType == ModbusValueTypes.DT_String16 || iOldValueType == ModbusValueTypes.DT_String32 ||
                        iNewValueType == ModbusValueTypes.DT_String32);

                    if (bOldBitAccessType != bNewBitAccessType || iOldCount != iNewCount || iOldValueType != iNewValueType || iOldRegisterType != iNewTegisterType || badd_existing_type)
                    {
                        RemoveCandidates.Add(Old_cand);
                        NewCandidates.Add(NewCand);
                    }
                    else
                    {
                        // Takes over the new settings while the same candidate object, and with it
                        // its tracked points, stays in oldList.
                        Old_cand.CopyFrom(NewCand);

                        if (OldChannelName != NewChannelName) // name is changed, update sp
                        {
                            ModbusSlaveChannel channel_new = (ModbusSlaveChannel)Old_cand;
                            // The shape is unchanged in this branch, so the old and new name lists
                            // come out the same length.
                            if (channel_new.ValueType == ModbusValueTypes.DT_String16 || channel_new.ValueType == ModbusValueTypes.DT_String32)
                            {
                                lstToChange.Add(HelperFunctions.Slave_GetChannelSpName(channel_old));
                                lstNewName.Add(HelperFunctions.Slave_GetChannelSpName(chan_new));
                            }
                            else if (!channel_new.IsBitAccess())
                            {
                                if (channel_new.Count == 1)
                                {
                                    lstToChange.Add(HelperFunctions.Slave_GetChannelSpName(channel_old));
                                    lstNewName.Add(HelperFunctions.Slave_GetChannelSpName(chan_new));
                                }
                                else
                                {
                                    for (int i = 1; i <= channel_new.Count; i++)
                                    {
                                        lstToChange.Add(HelperFunctions.Slave_GetMultiCountChannelName(channel_old, i));
                                        lstNewName.Add(HelperFunctions.Slave_GetMultiCountChannelName(chan_new, i));
                                    }
                                }
                            }
                            else
                            {
                                if (channel_new.Count == 1)
                                {
                                    // The 16 bit points, bits 0 to 15, are each renamed
                                    // separately.
                                    for (int i = 0; i < 16; i++)
                                    {
                                        lstToChange.Add(HelperFunctions.Slave_GetBitAccessChannelName(channel_old, i));
                                        lstNewName.Add(HelperFunctions.Slave_GetBitAccessChannelName(chan_new, i));
                                    }
                                }
                                else
                                {
                                    for (int i = 1; i <= channel_new.Count; i++)
                                    {
                                        for (int j = 0; j < 16; j++)
                                        {
                                            lstToChange.Add(HelperFunctions.Slave_GetMultiCountBitAccessChannelName(channel_old, i, j));
                                            lstNewName.Add(HelperFunctions.Slave_GetMultiCountBitAccessChannelName(chan_new, i, j));
                                        }
                                    }
                                }
                            }

                            // Only pairs whose names differ are touched. A missing old point is
                            // traced as a warning and skipped.
                            for (int j = 0; j < lstToChange.Count; j++)
                            {
                                if (lstToChange[j] != lstNewName[j])
                                {
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(lstToChange[j]);
                                    if (sp != null)
                                    {
                                        // first see if the name already exists. if so, then it must be renamed at the end
                                        if (spbag.ExistSharedProperty(lstNewName[j]))
                                        {
                                            // A rename into a name still in use is stored under
                                            // the point's current name. A later entry for the same
                                            // name overwrites it.
                                            SwapCandidate sw = SwapCandidate.Create(sp.SPID, sp.Name, lstNewName[j]);
                                            ht_swap[sp.Name] = sw;
                                        }
                                        else
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, lstNewName[j]);
                                    }
                                    else
                                    {
                                        Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + lstToChange[j]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No matching candidate is in newList, so the channel is queued for removal.
                    RemoveCandidates.Add(Old_cand);
                }
            }

            // rename swap candidates in unused names
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, ht_swap);

            // Every newList channel that oldList does not contain still needs points and is handed
            // back to Trim for creation.
            IEnumerator en_new = newList.GetSharedPropertyCandidateListEnumerator();
            while (en_new.MoveNext())
            {
                ISharedPropertyCandidate new_cand = (ISharedPropertyCandidate)en_new.Current;
                if (!oldList.Contains(new_cand))
                {
                    NewCandidates.Add(new_cand);
                }
            }
        }
    }
}
