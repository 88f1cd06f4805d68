/*
 * Reconciles the shared properties of a Modbus UDP component with an edited channel configuration,
 * where newList is the wanted set of channels and oldList is the set currently backed by
 * properties in spbag. Trim first adds or deletes per-device properties for device IDs that appear
 * or vanish. It then has CompareListsAndUpdateEqualSharedProperties sort channels into ones to
 * drop, ones to create, and matching ones renamed or swapped in place. Dropped channels lose their
 * properties on the network and in the bag through RemoveSp, new ones get properties named after
 * their layout, and oldList is edited to follow.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Component.Definitions;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;


namespace Sydefen.ComponentProvider.Components.ModbusUdp
{
    /// <summary>
    /// Holds no state; the static methods share no fields and act only on the bag, lists and facade
    /// passed in.
    /// </summary>
    public class ModbusUdpChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists are cast to ModbusChannelList and their items to ModbusChannel without
        /// checks, so any other type throws InvalidCastException. receiveHandler goes to every
        /// channel property created here, and activateHandler goes only to each new device's
        /// deactivation property. newList is only read, while oldList is edited.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activateHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            // Distinct device IDs of the current channels, so several channels on one device add
            // that ID once.
            List<int> oldids = new List<int>();
            foreach (ModbusChannel ch in ((ModbusChannelList)oldList).Values)
            {
                if (!oldids.Contains(ch.DeviceID))
                {
                    oldids.Add(ch.DeviceID);
                }
            }
            List<int> newids = new List<int>();
            foreach (ModbusChannel ch in ((ModbusChannelList)newList).Values)
            {
                if (!newids.Contains(ch.DeviceID))
                {
                    newids.Add(ch.DeviceID);
                }
            }
            // Set difference both ways: with old devices {1, 2} and new devices {2, 3}, deleteids
            // is {1} and createids is {3}, and device 2 keeps its properties untouched.
            List<int> deleteids = new List<int>();
            List<int> createids = new List<int>();
            foreach (int id in oldids)
            {
                if (!newids.Contains(id))
                {
                    deleteids.Add(id);
                }
            }
            foreach (int id in newids)
            {
                if (!oldids.Contains(id))
                {
                    createids.Add(id);
                }
            }
            // delete old ids
            foreach (int id in deleteids)
            {
                // Each device owns two properties, a deactivation switch and a state. Each is
                // taken off the network before it leaves the bag, and a missing one is skipped
                // without any trace.
                var sp2del = spbag.GetSharedPropertyByInternalName(
                    HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"));
                if (sp2del != null)
                {
                    cfac.DeleteSPFromNet(sp2del);
                    spbag.RemoveSharedProperty(sp2del);
                }
                sp2del = spbag.GetSharedPropertyByInternalName(
                    HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"));
                if (sp2del != null)
                {
                    cfac.DeleteSPFromNet(sp2del);
                    spbag.RemoveSharedProperty(sp2del);
                }
            }
            // create new ids
            foreach (int id in createids)
            {
                // The deactivation property receives a bool and passes it to activateHandler,
                // while the state property has no receiving types and no handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"),
                    typeof(bool), new Type[] { typeof(bool) }, activateHandler, null, false, false);
                spbag.AddSharedProperty(delcompid,
                   HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"),
                   typeof(bool), null, null);
            }
            // look for name difference
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);
            foreach (ISharedPropertyCandidate cand in removeCandidates)
            {
                var chh = (ModbusChannel)cand;
                // Names to delete follow the same layout rules used for creation below. The 64-bit
                // test comes first, so a 64-bit channel has exactly one property under its own
                // name whatever its count or bit access.
                if (chh.ValueType == ModbusValueTypes.Int64 || chh.ValueType == ModbusValueTypes.UInt64)
                {
                    RemoveSp(cand, spbag, cfac, cand.GetName());
                }
                else if (!chh.IsBitAccess())
                {

                    if (chh.Count == 1)
                    {
                        RemoveSp(cand, spbag, cfac, cand.GetName());
                        RemoveSp(cand, spbag, cfac, HelperFunctions.GetFactorValueSpName(cand.GetName(), 0));
                        RemoveSp(cand, spbag, cfac, HelperFunctions.GetUnitSpName(cand.GetName(), 0));
                    }
                    else
                    {
                        // Multi-count channels number their entries from 1, each with its own
                        // value, factor and unit property, and index 0 is used only by a
                        // single-count channel.
                        for (int i = 1; i <= chh.Count; i++)
                        {
                            RemoveSp(cand, spbag, cfac, HelperFunctions.GetMultiCountChannelName(cand.GetName(), i));
                            RemoveSp(cand, spbag, cfac, HelperFunctions.GetFactorValueSpName(cand.GetName(), i));
                            RemoveSp(cand, spbag, cfac, HelperFunctions.GetUnitSpName(cand.GetName(), i));
                        }
                    }
                }
                else
                {
                    if (chh.Count == 1)
                    {
                        // A bit-access register exposes 16 properties, one per bit 0 to 15, so
                        // with Count 3 the nested loop below removes 3 × 16 = 48 properties.
                        for (int i = 0; i < 16; i++)
                        {
                            RemoveSp(cand, spbag, cfac, HelperFunctions.GetBitAccessChannelName(cand.GetName(), i));
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= chh.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                RemoveSp(cand, spbag, cfac, HelperFunctions.GetMultiCountBitAccessChannelName(cand.GetName(), i, j));
                            }
                        }
                    }
                }
                // The candidate leaves oldList even when some of its properties were not found,
                // because RemoveSp only traces those cases.
                oldList.RemoveCandidate(cand);
            }
            foreach (ISharedPropertyCandidate cand in newCandidates)
            {
                var chh = (ModbusChannel)cand;
                if (chh.ValueType == ModbusValueTypes.Int64 || chh.ValueType == ModbusValueTypes.UInt64)
                {
                    // A candidate joins oldList only once its main property exists, and its SPID
                    // records that property's ID.
                    var sp = spbag.AddSharedProperty(delcompid, cand.GetName(), cand.GetTypeSending(), cand.GetTypeReceiving(),
                       receiveHandler);
                    if (sp != null)
                    {
                        cand.SetSPID(sp.SPID);
                        oldList.AddCandidate(cand);
                    }
                }
                else if (!chh.IsBitAccess())
                {
                    if (chh.Count == 1)
                    {
                        var sp = spbag.AddSharedProperty(delcompid, cand.GetName(), cand.GetTypeSending(), cand.GetTypeReceiving(),
                            receiveHandler);
                        if (sp != null)
                        {
                            cand.SetSPID(sp.SPID);
                            oldList.AddCandidate(cand);
                            // The unit (string) and factor (float) companions have no receiving
                            // types and are added only after the value property was created.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetUnitSpName(cand.GetName(), 0), typeof(string), null);
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetFactorValueSpName(cand.GetName(), 0), typeof(float), null);

                        }
                    }
                    else
                    {
                        // With several entries the SPID stored on the candidate is entry 1's, and
                        // entries 2 to Count are added in the loop with the same types and
                        // handler.
                        var sp = spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetMultiCountChannelName(cand.GetName(), 1), cand.GetTypeSending(), cand.GetTypeReceiving(),
                            receiveHandler);
                        spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetUnitSpName(cand.GetName(), 1), typeof(string), null);
                        spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetFactorValueSpName(cand.GetName(), 1), typeof(float), null);
                        if (sp != null)
                        {
                            cand.SetSPID(sp.SPID);
                            for (int i = 2; i <= chh.Count; i++)
                            {
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetMultiCountChannelName(cand.GetName(), i), cand.GetTypeSending(), cand.GetTypeReceiving(),
                                    receiveHandler);
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetUnitSpName(cand.GetName(), i), typeof(string), null);
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetFactorValueSpName(cand.GetName(), i), typeof(float), null);
                            }
                            oldList.AddCandidate(cand);
                        }
                    }
                }
                else
                {
                    if (chh.Count == 1)
                    {
                        // Bit 0 is created first and its ID becomes the candidate's SPID. If it
                        // fails, no other bit is tried and the candidate stays out of oldList.
                        var sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(cand.GetName(), 0),
                            cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler);
                        if (sp != null)
                        {
                            cand.SetSPID(sp.SPID);
                            for (int i = 1; i < 16; i++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(cand.GetName(), i),
                                    cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler);
                            }
                            oldList.AddCandidate(cand);
                        }
                    }
                    else
                    {
                        // Entry 1 bit 0 anchors the SPID, the rest of entry 1's bits follow, then
                        // all 16 bits of entries 2 to Count, so Count 2 yields 32 properties.
                        var sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(cand.GetName(), 1, 0),
                            cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler);
                        if (sp != null)
                        {
                            cand.SetSPID(sp.SPID);
                            for (int i = 1; i < 16; i++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(cand.GetName(), 1, i),
                                    cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler);
                            }
                            for (int i = 2; i <= chh.Count; i++)
                            {
                                for (int j = 0; j < 16; j++)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(cand.GetName(), i, j),
                                        cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler);
                                }
                            }
                            oldList.AddCandidate(cand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one named property from the network and then from the bag. A missing name or a
        /// thrown exception is only traced as an error, so one failing name never stops the
        /// caller's loop over a channel's other names.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var sp = spbag.GetSharedPropertyByInternalName(spName);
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
            catch (Exception e)
            {
                SimpleTrace.Error("Modbus Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Pairs each old candidate with its match from newList.GetCandidate. Pairs whose layout
        /// would differ go to both output lists, while other pairs keep the old candidate object,
        /// take over the new state and get their properties renamed. Old candidates without a match
        /// go to removeCandidates, and every new candidate that oldList does not contain is
        /// appended to newCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> newCandidates,
            List<ISharedPropertyCandidate> removeCandidates,
            ISharedPropertyBag spbag)
        {
            // Holds renames whose target name already exists in the bag, keyed by the current
            // property name. They are applied together after the loop because a direct rename
            // would clash with a name still in use, as when two channels exchange names.
            Hashtable swaps = new Hashtable();
            IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldList.MoveNext())
            {
                ISharedPropertyCandidate oldcand = (ISharedPropertyCandidate)enumOldList.Current;
                ISharedPropertyCandidate newcand = newList.GetCandidate(oldcand);
                if (newcand != null)
                {
                    string oldname = oldcand.GetName();
                    string newname = newcand.GetName();
                    StringList oldnamelist = new StringList();
                    StringList newnamelist = new StringList();
                    var oldcha = (ModbusChannel)oldcand;
                    var newcha = (ModbusChannel)newcand;
                    ushort oldcount = oldcha.Count;
                    ushort newcount = newcha.Count;
                    ModbusFunction oldfunc = oldcha.Function;
                    ModbusFunction newfunc = newcha.Function;
                    ModbusValueTypes oldvtype = oldcha.ValueType;
                    ModbusValueTypes newvtype = newcha.ValueType;
                    // Only a change into or out of a 64-bit type counts, since that switches
                    // between one property and the per-entry layout; Int16 to Float keeps the
                    // layout, while Int32 to Int64 forces recreation.
                    bool type64changed = oldvtype != newvtype &&
                                         (oldvtype == ModbusValueTypes.UInt64 || newvtype == ModbusValueTypes.UInt64 ||
                                          oldvtype == ModbusValueTypes.Int64 || newvtype == ModbusValueTypes.Int64);
                    if (oldcount != newcount || oldfunc != newfunc || type64changed)
                    {
                        // we need to delete old and create new sps
                        removeCandidates.Add(oldcand);
                        newCandidates.Add(newcand);
                    }
                    else
                    {
                        // same name or different name (rename or swap sp)
                        // take over internal state
                        oldcand.CopyFrom(newcand);
                        // Both name lists are filled in the same branch from the same counts, so
                        // they always have equal length and entry i of the new list is the new
                        // name for entry i of the old list. When the names are equal both lists
                        // stay empty and the loop below does nothing.
                        if (oldname != newname)
                        {
                            var ch = (ModbusChannel)oldcand;
                            if (ch.ValueType == ModbusValueTypes.Int64 || ch.ValueType == ModbusValueTypes.UInt64)
                            {
                                oldnamelist.Add(oldname);
                                newnamelist.Add(newname);
                            }
                            else if (!ch.IsBitAccess())
                            {
                                if (ch.Count == 1)
                                {
                                    oldnamelist.Add(oldname);
                                    oldnamelist.Add(HelperFunctions.GetUnitSpName(oldname, 0));
                                    oldnamelist.Add(HelperFunctions.GetFactorValueSpName(oldname, 0));
                                    newnamelist.Add(newname);
                                    newnamelist.Add(HelperFunctions.GetUnitSpName(newname, 0));
                                    newnamelist.Add(HelperFunctions.GetFactorValueSpName(newname, 0));
                                }
                                else
                                {
                                    for (int i = 1; i <= ch.Count; i++)
                                    {
                                        oldnamelist.Add(HelperFunctions.GetMultiCountChannelName(oldname, i));
                                        oldnamelist.Add(HelperFunctions.GetUnitSpName(oldname, i));
                                        oldnamelist.Add(HelperFunctions.GetFactorValueSpName(oldname, i));
                                        newnamelist.Add(HelperFunctions.GetMultiCountChannelName(newname, i));
                                        newnamelist.Add(HelperFunctions.GetUnitSpName(newname, i));
                                        newnamelist.Add(HelperFunctions.GetFactorValueSpName(newname, i));
                                    }
                                }
                            }
                            else
                            {
                                if (ch.Count == 1)
                                {
                                    for (int i = 0; i < 16; i++)
                                    {
                                        oldnamelist.Add(HelperFunctions.GetBitAccessChannelName(oldname, i));
                                        newnamelist.Add(HelperFunctions.GetBitAccessChannelName(newname, i));
                                    }
                                }
                                else
                                {
                                    for (int i = 1; i <= ch.Count; i++)
                                    {
                                        for (int j = 0; j < 16; j++)
                                        {
                                            oldnamelist.Add(HelperFunctions.GetMultiCountBitAccessChannelName(oldname, i, j));
                                            newnamelist.Add(HelperFunctions.GetMultiCountBitAccessChannelName(newname, i, j));
                                        }
                                    }
                                }
                            }
                        }
                        // Entries whose old and new names already match, as with a bit number that
                        // keeps its name, are left alone.
                        for (int i = 0; i < oldnamelist.Count; i++)
                        {
                            if (oldnamelist[i] != newnamelist[i])
                            {
                                var sp = spbag.GetSharedPropertyByInternalName(oldnamelist[i]);
                                if (sp != null)
                                {
                                    // If the target name is taken, possibly by a property that is
                                    // itself about to be renamed, the rename waits in the swap
                                    // table; otherwise it happens at once.
                                    if (spbag.ExistSharedProperty(newnamelist[i]))
                                    {
                                        // swap
                                        SwapCandidate swapcand = Sydefen.Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, newnamelist[i]);
                                        swaps[sp.Name] = swapcand;
                                        continue;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newnamelist[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old property is only warned about, and the
                                    // channel's other names are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldnamelist[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // candidate will not be used anymore, delete the shared property
                    removeCandidates.Add(oldcand);
                }
            }
            // The deferred renames are applied only after every old candidate has been handled and
            // all direct renames are done.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);
            // search now for new candidates
            IEnumerator enumNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewList.MoveNext())
            {
                ISharedPropertyCandidate newcand = (ISharedPropertyCandidate)enumNewList.Current;
                // Candidates that oldList does not contain count as new, and Contains decides
                // which candidates are equal.
                if (!oldList.Contains(newcand))
                {
                    newCandidates.Add(newcand);
                }
            }
        }
    }
}
