/*
 * Reconciles a component's Modbus shared properties with an edited channel list. It first compares
 * the distinct device IDs of the old and new lists, then removes the three per-device properties
 * of devices that have disappeared and adds them for new devices. Next it matches old channels to
 * new ones: where possible it updates each old channel in place and renames its properties, and
 * otherwise it queues the old channel for removal and the new one for addition. Last it deletes
 * the properties of every removed channel and registers new properties for every added channel.
 * The old list is the running state throughout: matched channels are copied into it, and channels
 * are removed from it or added to it as their properties change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.ModbusNew
{
    /// <summary>
    /// Stateless helper whose static Trim turns the change between two channel lists into
    /// shared-property additions, removals and renames.
    /// </summary>
    public class ModbusChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists must be ModbusChannelList instances holding ModbusChannel items, or the casts
        /// below throw before anything is changed. The old list is updated in place to match what
        /// was actually registered. receiveHandler serves value properties, receiveHandlerFactor
        /// serves factor properties, and activateHandler serves each device's deactivation
        /// property.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerFactor, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activateHandler , ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties and processed after it:
            // removals first, then additions.
            List<ISharedPropertyCandidate> addCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();
            
            
            //Check Devices
            List<int> olddevices = new List<int>();
            // Collects each distinct DeviceID of the old channels once; Contains keeps duplicates
            // out. For example, channels on devices 1, 1 and 2 give [1, 2].
            foreach (ModbusChannel candidate in ((ModbusChannelList)oldList).Values)
            {
                if (!olddevices.Contains(candidate.DeviceID))
                {
                    olddevices.Add(candidate.DeviceID);
                }
            }
            List<int> newdevices = new List<int>();
            foreach (ModbusChannel candidate in ((ModbusChannelList)newList).Values)
            {
                if (!newdevices.Contains(candidate.DeviceID))
                {
                    newdevices.Add(candidate.DeviceID);
                }
            }

            // Set differences of the two device ID lists. For example, old [1, 2] and new [2, 3]
            // give deldevices [2 is kept, so 1 only] and adddevices [3].
            List<int> deldevices = new List<int>();
            List<int> adddevices = new List<int>();
            
            foreach (int candidate in olddevices)
            {
                if (!newdevices.Contains(candidate))
                {
                    deldevices.Add(candidate);
                }
            }

            foreach (int candidate in newdevices)
            {
                if (!olddevices.Contains(candidate))
                {
                    adddevices.Add(candidate);
                }
            }            

            // Each vanished device owns three properties built from its ID and a suffix; each is
            // deleted from the net and then from the bag, but only if found.
            foreach (int i in deldevices)
            {
                // The empty catch means that a failure on one device leaves the remaining devices
                // still processed.
                try
                {
                    //Remove Available SPs
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceDeActivation"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceState"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceWarning"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }            
                }
                catch
                {
                }
            }        



            // A new device gets a writable deactivation flag routed to activateHandler, plus state
            // and warning flags that have no receive type or handler.
            foreach (int i in adddevices)
            {
                try
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceDeActivation"), typeof(bool), new Type[] { typeof(bool) }, activateHandler);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceState"), typeof(bool), null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(i, "Suffix_DeviceWarning"), typeof(bool), null, null);                      
                }
                catch
                {
                }
            }            
            

            // Must run before the loops below, because it fills both candidate lists, renames the
            // properties of kept channels and updates those channels in the old list.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, addCandidates, removeCandidates, spbag);


            // Removals run before additions, so a recreated channel's old properties are gone from
            // the bag before properties under the same names are registered again.
            foreach (ISharedPropertyCandidate candidate in removeCandidates)
            {
                try
                {
                    ModbusChannel mc = (ModbusChannel)candidate;
                    // Timestamp channels own only one property, under the channel name itself.
                    if ((mc.ValueType == ModbusValueTypes.LocalTimeUnixStamp) || ((mc.ValueType == ModbusValueTypes.GMTTimeUnixStamp)))
                    {                        
                        RemoveSp(candidate, spbag, cfac, candidate.GetName());                        
                    }
                    else if (!mc.IsBitAccess())
                    {
                        // A single-register channel owns its value, factor and unit properties
                        // under index 0.
                        if (mc.Count == 1)
                        {
                            RemoveSp(candidate, spbag, cfac, candidate.GetName());
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetFactorValueSpName(candidate.GetName(), 0));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUnitSpName(candidate.GetName(), 0));

                        }
                        else
                        {
                            // A multi-register channel owns three properties per register, indexed
                            // from 1 to Count. For example, Count 3 gives 9 names.
                            for (int q = 1; q <= mc.Count; q++)
                            {
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMultiCountChannelName(candidate.GetName(), q));
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetFactorValueSpName(candidate.GetName(), q));
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetUnitSpName(candidate.GetName(), q));
                            }
                        }

                    }
                    else // 1bit access channel
                    {
                        if (mc.Count == 1)
                        {
                            // A bit-access channel with one register exposes 16 bit properties,
                            // indexed 0 to 15.
                            for (int q = 0; q < 16; q++)
                            {
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetBitAccessChannelName(candidate.GetName(), q));
                            }
                        }
                        else
                        {
                            // A multi-register bit-access channel owns 16 bit properties per
                            // register. For example, Count 2 gives 32 names.
                            for (int q = 1; q <= mc.Count; q++)
                            {
                                for (int wert = 0; wert < 16; wert++)
                                {
                                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), q, wert));
                                }

                            }
                        }

                    }
                }

                catch
                {
                }

                // Outside the try, so the channel always leaves the old list, even when deleting
                // its properties threw.
                oldList.RemoveCandidate(candidate);
            }


            // Each addition registers the same set of property names that the matching removal
            // branch deletes. The candidate joins the old list only when its first property was
            // created; its SPID is taken from that property.
            foreach (ISharedPropertyCandidate candidate in addCandidates)
            {
                try
                {
                    ModbusChannel mc = (ModbusChannel)candidate;
                    if ((mc.ValueType == ModbusValueTypes.LocalTimeUnixStamp) || ((mc.ValueType == ModbusValueTypes.GMTTimeUnixStamp)))
                    { 
                        SharedProperty sp = spbag.AddSharedProperty(
                            delcompid,
                            candidate.GetName(),
                            candidate.GetTypeSending(),
                            candidate.GetTypeReceiving(),
                            receiveHandler);
                        // A null result leaves the candidate out of the old list, so it is neither
                        // tracked nor removed later.
                        if (sp != null)
                        {
                            candidate.SetSPID(sp.SPID);
                            oldList.AddCandidate(candidate);
                        }                        
                    }
                    else if (!mc.IsBitAccess())
                    {


                        if (mc.Count == 1)
                        {
                            SharedProperty sp = spbag.AddSharedProperty(
                                delcompid,
                                candidate.GetName(),
                                candidate.GetTypeSending(),
                                candidate.GetTypeReceiving(),
                                receiveHandler);
                            if (sp != null)
                            {
                                candidate.SetSPID(sp.SPID);
                                oldList.AddCandidate(candidate);

                                // The unit property is a string with no receive type and no
                                // handler; it is added only after the value property succeeds.
                                spbag.AddSharedProperty(
                                    delcompid,
                                    HelperFunctions.GetUnitSpName(candidate.GetName(), 0),
                                    typeof(string),                                    
                                    null,
                                    null);

                                // The factor property is created only for value types that support
                                // a factor, and it uses the channel's factor types and
                                // receiveHandlerFactor.
                                if (HelperFunctions.ChannelSupportsFactor(mc.ValueType))
                                {
                                    spbag.AddSharedProperty(
                                        delcompid,
                                        HelperFunctions.GetFactorValueSpName(candidate.GetName(), 0),
                                        mc.GetTypeSendingFactor(),
                                        mc.GetTypeReceivingFactor(),
                                        receiveHandlerFactor);
                                }
                            }                            
                        }
                        else
                        {
                            // Register 1 of a multi-register channel is created first; its SPID
                            // becomes the candidate's SPID.
                            SharedProperty sp = spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiCountChannelName(candidate.GetName(),1),
                                candidate.GetTypeSending(),
                                candidate.GetTypeReceiving(),
                                receiveHandler);

                            // Register 1's unit and factor properties are added whether or not the
                            // value property for register 1 was created.
                            spbag.AddSharedProperty(
                                    delcompid,
                                    HelperFunctions.GetUnitSpName(candidate.GetName(),1),
                                    typeof(string),                                    
                                    null,
                                    null);                            
                            if (HelperFunctions.ChannelSupportsFactor(mc.ValueType))
                            {
                                spbag.AddSharedProperty(
                                    delcompid,
                                    HelperFunctions.GetFactorValueSpName(candidate.GetName(), 1),
                                    mc.GetTypeSendingFactor(),
                                    mc.GetTypeReceivingFactor(),
                                    receiveHandlerFactor);
                            }
                            if (sp != null)
                            {
                                candidate.SetSPID(sp.SPID);
                                // Registers 2 to Count receive the same triple as register 1 did,
                                // but only when register 1's value property exists.
                                for (int q = 2; q <= mc.Count; q++)
                                {
                                    spbag.AddSharedProperty(
                                        delcompid,
                                        HelperFunctions.GetMultiCountChannelName(candidate.GetName(), q),
                                        candidate.GetTypeSending(),
                                        candidate.GetTypeReceiving(),
                                        receiveHandler);
                                    spbag.AddSharedProperty(
                                        delcompid,
                                        HelperFunctions.GetUnitSpName(candidate.GetName(), q),
                                        typeof(string),                                        
                                        null,
                                        null);                                    
                                    if (HelperFunctions.ChannelSupportsFactor(mc.ValueType))
                                    {
                                        spbag.AddSharedProperty(
                                            delcompid,
                                            HelperFunctions.GetFactorValueSpName(candidate.GetName(), q),
                                            mc.GetTypeSendingFactor(),
                                            mc.GetTypeReceivingFactor(),
                                            receiveHandlerFactor);
                                    }
                                }
                                oldList.AddCandidate(candidate);
                            }
                        }
                    }
                    else // 1bit access channel
                    {
                        if (mc.Count == 1)
                        {
                            // Bit 0 is created first and supplies the SPID. Bits 1 to 15 follow
                            // only if bit 0 succeeded.
                            SharedProperty sp = spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetBitAccessChannelName(candidate.GetName(), 0),
                                candidate.GetTypeSending(),
                                candidate.GetTypeReceiving(),
                                receiveHandler);
                            if (sp != null)
                            {
                                candidate.SetSPID(sp.SPID);
                                for (int q = 1; q < 16; q++)
                                {
                                    spbag.AddSharedProperty(
                                        delcompid,
                                        HelperFunctions.GetBitAccessChannelName(candidate.GetName(), q),
                                        candidate.GetTypeSending(),
                                        candidate.GetTypeReceiving(),
                                        receiveHandler);
                                }
                                oldList.AddCandidate(candidate);
                            }
                        }
                        else
                        {
                            // Register 1, bit 0 anchors the SPID. The rest of register 1 and then
                            // registers 2 to Count follow, for a total of Count times 16
                            // properties.
                            SharedProperty sp = spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), 1, 0),
                                candidate.GetTypeSending(),
                                candidate.GetTypeReceiving(),
                                receiveHandler);
                            if (sp != null)
                            {
                                candidate.SetSPID(sp.SPID);
                                for (int q = 1; q < 16; q++)
                                {
                                    spbag.AddSharedProperty(
                                        delcompid,
                                        HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), 1, q),
                                        candidate.GetTypeSending(),
                                        candidate.GetTypeReceiving(),
                                        receiveHandler);
                                }
                                for (int q = 2; q <= mc.Count; q++)
                                {
                                    for (int wert = 0; wert < 16; wert++)
                                    {
                                        spbag.AddSharedProperty(
                                            delcompid,
                                            HelperFunctions.GetMultiCountBitAccessChannelName(candidate.GetName(), q, wert),
                                            candidate.GetTypeSending(),
                                            candidate.GetTypeReceiving(),
                                            receiveHandler);
                                    }
                                }
                                oldList.AddCandidate(candidate);
                            }


                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log names the channel whose properties failed to be created. Any
                    // properties added before the exception stay in the bag, and the candidate is
                    // not added to the old list.
                    ModbusChannel mc = (ModbusChannel)candidate;
                    SimpleTrace.Error("Modbus Trimmer Exception for channel <" + mc.Name + ">: " + ex.Message);
                }
            }            
        }
        /// <summary>
        /// Deletes one property by internal name, from the net first and then from the bag. A
        /// missing property or a thrown exception is only traced, so the caller's loop continues
        /// with the next name.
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
                    SimpleTrace.Error("Modbus Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Modbus Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Pairs each old channel with its match in the new list. A pair is either updated in place
        /// or split into a removal and an addition. Old channels that have no match go to
        /// RemoveCandidates, and new channels not contained in the old list go to NewCandidates.
        /// </summary>
        static private void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps an old property name to a pending SwapCandidate. These are renames whose target
            // name is still taken, so they are applied together after the loop.
            Hashtable swapTable = new Hashtable();
            IEnumerator oldOne = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldOne.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)oldOne.Current;
                // The lookup criteria belong to GetCandidate; a null result means the channel no
                // longer exists.
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);

                if (newcandidate != null)
                {

                    string OldName = oldcandidate.GetName();
                    string NewName = newcandidate.GetName();

                    StringList oldOnes = new StringList();
                    StringList newOnes = new StringList();

                    ModbusChannel oldcanal = (ModbusChannel)oldcandidate;
                    ModbusChannel newcanal = (ModbusChannel)newcandidate;

                    // Only inequality of the two counts is tested below, so which variable holds
                    // which count does not affect the result.
                    ushort newCnt = oldcanal.Count;
                    ushort oldCnt = newcanal.Count;

                    ModbusFunction oldFunc = oldcanal.Function;
                    ModbusFunction newFunc = newcanal.Function;

                    ModbusValueTypes oldValue = oldcanal.ValueType;
                    ModbusValueTypes newValue = newcanal.ValueType;

                    // Each flag tells whether one side's function is a register write (single or
                    // multiple); they are compared to detect a change between write and non-write.
                    bool oldOne1 = oldFunc == ModbusFunction.WriteSingleRegister || oldFunc == ModbusFunction.WriteMultipleRegister;
                    bool oldOne2 = newFunc == ModbusFunction.WriteSingleRegister || newFunc == ModbusFunction.WriteMultipleRegister;
                    // True only when the value type changed and one side is a timestamp type,
                    // because timestamp channels own a different property layout.
                    bool newOne1 = oldValue != newValue && (
                        (oldValue == ModbusValueTypes.LocalTimeUnixStamp) || (newValue == ModbusValueTypes.LocalTimeUnixStamp) ||
                        (oldValue == ModbusValueTypes.GMTTimeUnixStamp) || (newValue == ModbusValueTypes.GMTTimeUnixStamp
                    ));
                    
                    // A change in write function, count or timestamp layout means the properties
                    // must be rebuilt, so the pair is split into a removal and an addition.
                    if ((((oldOne1 != oldOne2) || (newCnt != oldCnt)) || newOne1))
                    {
                        RemoveCandidates.Add(oldcandidate);
                        NewCandidates.Add(newcandidate);
                        continue;
                    }

                    // everything great, variable itself doesn't need to recreate




                    oldcandidate.CopyFrom(newcandidate);
                    // The lists built below come from the channel after CopyFrom, so they follow
                    // its current settings. The old and new lists are built in the same order, so
                    // entry p of each names the same property.
                    if (OldName != NewName)
                    {
                        ModbusChannel mc = (ModbusChannel)oldcandidate;
                        if (!mc.IsBitAccess())
                        {
                            if (mc.Count == 1)
                            {
                                // Single register: the value name and its unit and factor names,
                                // index 0. The factor entry is included whether or not the bag
                                // holds a factor property.
                                oldOnes.Add(OldName); oldOnes.Add(HelperFunctions.GetUnitSpName(OldName, 0)); oldOnes.Add(HelperFunctions.GetFactorValueSpName(OldName, 0));
                                newOnes.Add(NewName); newOnes.Add(HelperFunctions.GetUnitSpName(NewName, 0)); newOnes.Add(HelperFunctions.GetFactorValueSpName(NewName, 0));
                            }
                            else
                            {
                                for (int q = 1; q <= mc.Count; q++)
                                {
                                    oldOnes.Add(HelperFunctions.GetMultiCountChannelName(OldName, q)); oldOnes.Add(HelperFunctions.GetUnitSpName(OldName, q)); oldOnes.Add(HelperFunctions.GetFactorValueSpName(OldName, q));
                                    newOnes.Add(HelperFunctions.GetMultiCountChannelName(NewName, q)); newOnes.Add(HelperFunctions.GetUnitSpName(NewName, q)); newOnes.Add(HelperFunctions.GetFactorValueSpName(NewName, q));
                                }
                            }
                        }
                        else // 1bit access channel
                        {
                            if (mc.Count == 1)
                            {
                                // One register in bit access: the 16 bit names, 0 to 15, paired
                                // old and new.
                                for (int q = 0; q < 16; q++)
                                {
                                    oldOnes.Add(HelperFunctions.GetBitAccessChannelName(OldName, q));
                                    newOnes.Add(HelperFunctions.GetBitAccessChannelName(NewName, q));
                                }
                            }
                            else
                            {
                                // Several registers in bit access: Count times 16 pairs, register
                                // by register.
                                for (int q = 1; q <= mc.Count; q++)
                                {
                                    for (int wert = 0; wert < 16; wert++)
                                    {
                                        oldOnes.Add(HelperFunctions.GetMultiCountBitAccessChannelName(OldName, q, wert)); 
                                        newOnes.Add(HelperFunctions.GetMultiCountBitAccessChannelName(NewName, q, wert));
                                    }
                                }
                            }
                        }
                        // Only names that actually differ are processed. Identical pairs, possible
                        // when a helper maps both names to the same string, are skipped.
                        for (int p = 0; p < oldOnes.Count; p++)
                        {
                            if (oldOnes[p] != newOnes[p])
                            {
                                // check if it exists before to avoid an exception later
                                SharedProperty spx = spbag.GetSharedPropertyByInternalName(oldOnes[p]);
                                if (spx != null)
                                {
                                    // When the target name is already taken, a direct rename could
                                    // collide, so the rename is deferred to the swap table.
                                    if (spbag.ExistSharedProperty(newOnes[p]))
                                    {
                                        // Keyed by the current name; a later entry for the same
                                        // name replaces an earlier one.
                                        SwapCandidate swap = SwapCandidate.Create(spx.SPID, spx.Name, newOnes[p]);
                                        swapTable[spx.Name] = swap;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed
                                        // immediately, keeping its SPID.
                                        spbag.ChangeSharedPropertyName(spx.SPID, spx.Name, newOnes[p]);
                                    }
                                }
                                else
                                {
                                    // A missing old property is only warned about; the remaining
                                    // names are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldOnes[p]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The old channel has no counterpart, so only its properties are deleted;
                    // nothing is queued for addition.
                    RemoveCandidates.Add(oldcandidate);

                }
            }
            // Applies all the deferred renames in one step, after every direct rename has freed
            // its old name.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapTable);
            IEnumerator newOne = newList.GetSharedPropertyCandidateListEnumerator();
            while (newOne.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)newOne.Current;
                // New channels not contained in the old list are queued for creation. The outcome
                // for channels already queued at the split above depends on how Contains compares
                // them.
                if (oldList.Contains(newcandidate) == false)
                {
                    NewCandidates.Add(newcandidate);
                }
            }

        }
    }
}
