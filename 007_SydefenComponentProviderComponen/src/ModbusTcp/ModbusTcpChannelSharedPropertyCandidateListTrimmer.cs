/*
 * Brings the shared properties in a bag in line with a changed Modbus TCP channel list, treating
 * oldList as the current state and newList as the target. Trim first creates or deletes the two
 * per-device properties for device IDs that appeared in or vanished from the channels. It then has
 * CompareListsAndUpdateEqualSharedProperties sort channels into matched, removed and added sets,
 * renaming matched channels' properties in place. Removed channels lose every derived property and
 * leave oldList; added channels get their properties created and join oldList, so oldList ends up
 * describing what the bag now holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Device;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Modbus;

using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.ModbusTcp
{
    /// <summary>
    /// Holds no state; all work goes through the static Trim, which changes spbag and oldList and
    /// calls into cfac.
    /// </summary>
    public class ModbusTcpChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists must be ModbusChannelList instances holding ModbusChannel items, or the casts
        /// below throw InvalidCastException. receiveHandler is wired to every channel property,
        /// activateHandler only to each device's deactivation property. Candidate objects taken
        /// from newList are inserted into oldList, so the two lists end up sharing those objects.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activateHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Both lists are filled by CompareListsAndUpdateEqualSharedProperties and only read
            // afterwards.
            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

            // Distinct device IDs of the old channels, kept in order of first appearance; the
            // Contains check stops a device with several channels from being listed more than
            // once.
            System.Collections.Generic.List<int> oldDevId = new List<int>();

            foreach (ModbusChannel mc in ((ModbusChannelList)oldList).Values)
            {
                if (!oldDevId.Contains(mc.DeviceID))
                {
                    oldDevId.Add(mc.DeviceID);
                }
            }

            List<int> newDevId = new List<int>();

            foreach (ModbusChannel mc in ((ModbusChannelList)newList).Values)
            {
                if (!newDevId.Contains(mc.DeviceID))
                {
                    newDevId.Add(mc.DeviceID);
                }
            }

            // Set differences of the two ID lists, e.g. old IDs {1, 2} and new IDs {2, 3} give
            // removeDevId {1} and newDevIdNotinOldDevId {3}, while device 2 keeps its properties
            // untouched.
            List<int> removeDevId = new List<int>();
            List<int> newDevIdNotinOldDevId = new List<int>();

            foreach (int id in oldDevId)
            {
                if(!newDevId.Contains(id))
                {
                    removeDevId.Add(id);
                }
            }

            foreach (int id in newDevId)
            {
                if (!oldDevId.Contains(id))
                {
                    newDevIdNotinOldDevId.Add(id);
                }
            }

            // A device property that is not found is skipped without logging, unlike channel
            // properties removed through RemoveSp.
            foreach (int id in removeDevId)
            {
  
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"));
                if (sp != null)
                {
                    // Same order as RemoveSp: the facade is called while the property is still in
                    // the bag, and only then is it removed.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
            }

            //add new specific shared properties for new deviceIds
            foreach (int id in newDevIdNotinOldDevId)
            {
            
                // The deactivation property sends Boolean and accepts Boolean, with received
                // values routed to activateHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"), typeof(Boolean), new Type[] { typeof(Boolean) }, activateHandler, null, false, false);
                // The state property gets no receiving types and no handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"), typeof(Boolean), null, null, null, false, false);
            }

            // Must run before the loops below: it fills NewCandidates and RemoveCandidates and has
            // already renamed the properties of matched channels. It also reads oldList while
            // oldList is still unchanged.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
 
            // Removals run before additions. A channel whose count, function or single-bit value
            // type changed sits in both lists, so its old properties are deleted before properties
            // are created again for the new layout.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                ModbusChannel mc =  (ModbusChannel)candidate;

                // Three property layouts: single-bit types use one property under the channel
                // name; non-bit-access channels use value, unit and factor properties; bit-access
                // channels use 16 properties per register.
                if (mc.ValueType == ModbusValueTypes.SingleBit || mc.ValueType ==  ModbusValueTypes.SingleBitInverted)
                {
                        RemoveSp(candidate, spbag, cfac, candidate.GetName());
                }
                else if (mc.IsBitAccess() == false)
                {
                    // Count 1 uses the plain channel name with index 0 for unit and factor; larger
                    // counts use multi-count names with indexes 1 through Count.
                    if (mc.Count == 1)
                    {
                        RemoveSp(candidate, spbag, cfac, candidate.GetName());
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetFactorValueSpName(candidate.GetName(), 0));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUnitSpName(candidate.GetName(), 0));
                    }
                    else
                    {
                        // For example, Count 3 gives indexes 1, 2 and 3, so nine RemoveSp calls:
                        // value, factor and unit for each.
                        for (int i = 1; i <= mc.Count; i++)
                        {
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMultiCountChannelName(candidate.GetName(), i));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetFactorValueSpName(candidate.GetName(), i));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUnitSpName(candidate.GetName(), i));
                        }
                    }
                }
                else
                {
                    // Bit access with Count 1 removes bits 0 to 15 under the channel name; Count 2
                    // removes 2 × 16 = 32 multi-count bit properties.
                    if(mc.Count == 1)
                    {
                        for (int iBit = 0; iBit < 16; iBit++)
                        {
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetBitAccessChannelName(candidate.GetName(), iBit));
                           
                        }
                    }
                    else
                    {
                       
                            for (int iIndex = 1; iIndex <= mc.Count; iIndex++)
                            {
                                for (int iBit = 0; iBit < 16; iBit++)
                                {
                                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), iIndex, iBit));
                                }
                            }
                    }
                }

                // The candidate leaves oldList only after its properties are gone. RemoveSp
                // swallows failures, so this runs even when some properties were missing.
                oldList.RemoveCandidate(candidate);
            }

            // A candidate joins oldList only when its first property was created; SetSPID records
            // that first property's ID on the candidate.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                ModbusChannel mc = (ModbusChannel)candidate;
                if (mc.ValueType == ModbusValueTypes.SingleBit || mc.ValueType == ModbusValueTypes.SingleBitInverted)
                {
                    SharedProperty sp = spbag.AddSharedProperty(delcompid, candidate.GetName(), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);

                    if (sp != null)
                    {
                        candidate.SetSPID(sp.SPID);
                        oldList.AddCandidate(candidate);
                    }
                }
                else if (mc.IsBitAccess() == false)
                {
                    if (mc.Count == 1)
                    {
                        // The value property is created first, and unit and factor follow only if
                        // it succeeded.
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, candidate.GetName(), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                        if (sp != null)
                        {
                            candidate.SetSPID(sp.SPID);
                            oldList.AddCandidate(candidate);

                            // Unit is a String property and factor a Single property, both with
                            // index 0 and no receiving side.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(candidate.GetName(), 0), typeof(System.String), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(candidate.GetName(), 0), typeof(System.Single), null, null, null, false, false);
                        }
                    }
                    else
                    {
                        // Index 1 is created first. Its unit and factor are added whatever the
                        // result, while indexes 2 through Count are added only when the index-1
                        // value property exists.
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountChannelName(candidate.GetName(), 1), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(candidate.GetName(), 1), typeof(System.String), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(candidate.GetName(), 1), typeof(System.Single), null, null, null, false, false);

                        if (sp != null)
                        {
                            candidate.SetSPID(sp.SPID);
                            for (int i = 2; i <= mc.Count; i++)
                            {
                                // For example, Count 3 creates indexes 2 and 3 here, giving nine
                                // properties in all with those of index 1.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountChannelName(candidate.GetName(), i), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(candidate.GetName(), i), typeof(System.String), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(candidate.GetName(), i), typeof(System.Single), null, null, null, false, false);

                            }
                            oldList.AddCandidate(candidate);
                        }

                    }
                }
                else
                {
                    if(mc.Count == 1)
                    {
                        // Bit 0 is created first and serves as the candidate's SPID; bits 1 to 15
                        // follow only if it exists, giving 16 properties.
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(candidate.GetName(), 0), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                        if (sp != null)
                        {
                            candidate.SetSPID(sp.SPID);
   
                            for (int iBit = 1; iBit < 16; iBit++)
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(candidate.GetName(),iBit), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);

                            oldList.AddCandidate(candidate);
                        }
                    }
                    else 
                    {
                        // Register 1 bit 0 is the anchor property. The rest of register 1 follows,
                        // then all 16 bits of registers 2 through Count, so Count 3 yields 48
                        // properties.
                        SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(),1, 0), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                        if (sp != null)
                        {
                            candidate.SetSPID(sp.SPID);
                            for (int iBit = 1; iBit < 16; iBit++)
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(),1, iBit), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);

                            for (int iIndex = 2; iIndex <= mc.Count; iIndex++)
                                for (int iBit = 0; iBit < 16; iBit++)
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), iIndex, iBit), candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);

                            oldList.AddCandidate(candidate);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one named property through the facade and the bag. A missing property is logged
        /// as an error instead of failing, and any exception is caught and logged, so one bad name
        /// does not stop Trim's loops.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, String spName)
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
                    SimpleTrace.Error("Modbus Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Modbus Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Compares two candidate lists and finds identical candidates. The (same) name of the candidates is updated in shared properties
        /// The new list takes precedence. (The name in it is (allegedly) correct, while the old list may be incorrect.)
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        /// <param name="NewCandidates">Candidates that have been added, should first be removed from the hashmap NameToShareProperty before being added.</param>
        /// <param name="RemoveCandidates">Candidates that have been removed, should only be removed from hashmap NameToShareProperty. The reference to the old SP is not affected.</param>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Keyed by the property's current name, so a second deferred rename of the same
            // property overwrites the first. The entries are applied together by SwapNames after
            // the loop.
            Hashtable SPToUpdate = new Hashtable(); //name + old sp + new name
            // Only oldList is walked here and it is not changed in this method. Removal and
            // insertion into oldList happen later in Trim.
            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();

            while (it.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)it.Current;
                // Matching is done by the list's own lookup, so a match can carry a different name
                // from the old candidate.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

                if (newCandidate != null)//Candidate may come either from new or old list, as they are equal according to compare routine
                {
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    //Adjust multi count channels
                    //Copy as usual if count, function and value type kind are the same, otherwise remove and add
                    StringList oldSpList = new StringList();
                    StringList newSpList = new StringList();

                    ModbusChannel newMC = (ModbusChannel)newCandidate;
                    ModbusChannel oldMC = (ModbusChannel)oldCandidate;

                    UInt16 oldMultiCount = oldMC.Count;
                    UInt16 newMultiCount = newMC.Count;
                    ModbusFunction oldFunction = oldMC.Function;
                    ModbusFunction newFunction = newMC.Function;
                    ModbusValueTypes oldValueType = oldMC.ValueType;
                    ModbusValueTypes newValueType = newMC.ValueType;

                    bool oldFunctionIsReadOnly = oldFunction == ModbusFunction.ReadInputRegisters || oldFunction == ModbusFunction.ReadDiscreteInputs;
                    bool newFunctionIsReadOnly = newFunction == ModbusFunction.ReadInputRegisters || newFunction == ModbusFunction.ReadDiscreteInputs;
                    // True only when the value type changed and either side is SingleBit or
                    // SingleBitInverted. For example, SingleBit to Int16 gives true and Int16 to
                    // Float gives false, while SingleBit to SingleBitInverted also gives true.
                    bool valueTypeToBeRemoved = oldValueType != newValueType && (oldValueType == ModbusValueTypes.SingleBit || newValueType == ModbusValueTypes.SingleBit || oldValueType == ModbusValueTypes.SingleBitInverted || newValueType == ModbusValueTypes.SingleBitInverted);

                    // Any of these changes the set of derived property names, so the channel is
                    // rebuilt: Trim deletes the old properties and creates new ones.
                    if (oldMultiCount != newMultiCount || oldFunction != newFunction || valueTypeToBeRemoved)
                    {
                        RemoveCandidates.Add(oldCandidate);
                        NewCandidates.Add(newCandidate);   
                    }
                    else 
                    {
                        // The old candidate takes over the new settings but keeps its object
                        // identity in oldList. oldName was read before this copy, so the rename
                        // below still starts from the names currently in the bag.
                        oldCandidate.CopyFrom(newCandidate);

                        // With unchanged names both string lists stay empty and the rename loop
                        // below does nothing.
                        if (oldName != newName)
                        {
                            ModbusChannel mc = (ModbusChannel)oldCandidate;

                            // The old and new lists are filled in lockstep, entry for entry in the
                            // same order, so index i in both refers to the same derived property.
                            if (mc.IsBitAccess() == false)
                            {
                                if (mc.Count == 1)
                                {
                                    oldSpList.Add(oldName);
                                    oldSpList.Add(HelperFunctions.GetUnitSpName(oldName, 0));
                                    oldSpList.Add(HelperFunctions.GetFactorValueSpName(oldName, 0));

                                    newSpList.Add(newName);
                                    newSpList.Add(HelperFunctions.GetUnitSpName(newName, 0));
                                    newSpList.Add(HelperFunctions.GetFactorValueSpName(newName, 0));
                                }
                                else
                                {
                                    for (int i = 1; i <= mc.Count; i++)
                                    {
                                        oldSpList.Add(HelperFunctions.GetMultiCountChannelName(oldName, i));
                                        oldSpList.Add(HelperFunctions.GetUnitSpName(oldName, i));
                                        oldSpList.Add(HelperFunctions.GetFactorValueSpName(oldName, i));

                                        newSpList.Add(HelperFunctions.GetMultiCountChannelName(newName, i));
                                        newSpList.Add(HelperFunctions.GetUnitSpName(newName, i));
                                        newSpList.Add(HelperFunctions.GetFactorValueSpName(newName, i));
                                    }
                                }
                            }
                            else
                            {
                                if(mc.Count == 1)
                                {
                                    for (int iBit = 0; iBit < 16; iBit++)
                                    {
                                        oldSpList.Add(HelperFunctions.GetBitAccessChannelName(oldName, iBit));
                                        newSpList.Add(HelperFunctions.GetBitAccessChannelName(newName, iBit));
                                    }
                                }
                                else
                                {
                                    for (int i = 1; i <= mc.Count; i++)
                                    {
                                        for (int iBit = 0; iBit < 16; iBit++)
                                        {
                                            oldSpList.Add(HelperFunctions.GetMultiCountBitAccessChannelName(oldName, i, iBit));
                                            newSpList.Add(HelperFunctions.GetMultiCountBitAccessChannelName(newName, i, iBit));
                                        }
                                    }
                                }
  
                            }
                        }

                        // Both lists have the same length because they are built in pairs. Entries
                        // whose old and new names match need no work.
                        for (int i = 0; i < oldSpList.Count; i++)
                        {
                            if (oldSpList[i] != newSpList[i])
                            {
                                // The property is looked up by its old name; a missing one is only
                                // logged as a warning and the loop continues.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpList[i]);

                                if (sp != null)
                                {
                                    if (spbag.ExistSharedProperty(newSpList[i]))
                                    {
                                        // found a corner case, a shared property to be updated shares its new name with another shared property already to be updated
                                        // only perform an in-memory change (avoid exceptions), eventual inconsistencies get cleared with the next deployment
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSpList[i]);
                                        SPToUpdate[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // Direct rename by SPID, used when no property already has
                                        // the target name.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpList[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpList[i]);
                                }
                            }

                        }//for

                    }//same channels
                }//new candidate found
                else
                {
                    // An old channel with no match in the new list is only queued for removal;
                    // Trim deletes its properties.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Deferred renames run only after all direct renames, once each clashing property has
            // been dealt with.
            SharedPropertyCandidateUtils.SwapNames(spbag, SPToUpdate);

            //find new candidates
            it = newList.GetSharedPropertyCandidateListEnumerator();

            // A channel in newList is new when oldList does not contain it. Changed channels were
            // already queued above, and oldList still holds their old matches at this point.
            while (it.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)it.Current;

                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }
        }
    
    }
}
