/*
 * Brings a receiver's stored channel list and its shared properties in line with an edited channel
 * list, matching channels through the lists' GetCandidate lookup. The work runs in three phases on
 * shared state. First, channels that are gone, or whose type or value count changed, have their
 * properties deleted from the network and the bag and are dropped from oldList. Next, matched
 * channels take the new settings and have their properties renamed, with name clashes handed to
 * SwapNames. Finally, every channel still missing from oldList gets fresh properties and joins it.
 */
namespace Sydefen.ComponentProvider.Components.SnmpTrapReceiver {
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.Snmp;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Sydefen.Component.Definitions;

    public class SnmpTrapReceiverNodeSharedPropertyCandidateListTrimmer {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose type or value count changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext()) {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Both candidates are cast to SnmpTrapReceiverChannel, so any other candidate type
                // throws here. A lookup miss counts as a removal.
                if (keptCandidate == null || ((SnmpTrapReceiverChannel)keptCandidate).Type != ((SnmpTrapReceiverChannel)removedCandidate).Type || ((SnmpTrapReceiverChannel)keptCandidate).NumberOfValues != ((SnmpTrapReceiverChannel)removedCandidate).NumberOfValues) {
                    RemoveCandidates.Add(removedCandidate);
                }
            }
            // Property names are rebuilt from the old channel with the same scheme used when they
            // were created. For example, "Fan" with 2 values removes "Fan (1)", "Fan (2)" and
            // "Fan_Source".
            foreach (ISharedPropertyCandidate innercandidate in RemoveCandidates) {
                SnmpTrapReceiverChannel oldchan = (SnmpTrapReceiverChannel) (innercandidate);
                if (oldchan.NumberOfValues == 1) {
                    RemoveSp(innercandidate, spbag, cfac, oldchan.GetName());
                    RemoveSp(innercandidate, spbag, cfac, oldchan.GetName() + "_Source");
                }
                else {
                    for (int index = 1; index <= oldchan.NumberOfValues; index++) {
                        RemoveSp(innercandidate, spbag, cfac, oldchan.GetName() + " (" + index.ToString() + ")");
                    }
                    RemoveSp(innercandidate, spbag, cfac, oldchan.GetName() + "_Source");
                }
                // The candidate leaves oldList even if some removals failed, because RemoveSp only
                // logs. Dropping it here is what lets the comparison's last pass treat a channel
                // with a changed type or count as new, so it is recreated with its new layout.
                oldList.RemoveCandidate(innercandidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            // Value properties take the candidate's sending type, and each _Source property is a
            // string. An exception skips the rest of that candidate: properties already added stay
            // in the bag, and the candidate is not added to oldList.
            foreach (ISharedPropertyCandidate candidate2 in NewCandidates) {
                try {
                    SnmpTrapReceiverChannel newchan = (SnmpTrapReceiverChannel) (candidate2);
                    if (newchan.NumberOfValues == 1) {
                        spbag.AddSharedProperty(delcompid, newchan.GetName(), candidate2.GetTypeSending(), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, newchan.GetName() + "_Source", typeof(string), null, null, null, false, false);
                    }
                    else {
                        for (int index = 1; index <= newchan.NumberOfValues; index++) {
                            spbag.AddSharedProperty(delcompid, newchan.GetName() + " (" + index.ToString() + ")", candidate2.GetTypeSending(), null, null, null, false, false);
                        }
                        spbag.AddSharedProperty(delcompid, newchan.GetName() + "_Source", typeof(string), null, null, null, false, false);
                    }
                    oldList.AddCandidate(candidate2);
                }
                catch (Exception) {
                }
            }
        }

        /// <summary>
        /// Deletes the property from the network before removing it from the bag. A missing name or
        /// a thrown exception is only traced, so callers go on with the channel's remaining names.
        /// </summary>
        static private void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname) {
            try {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (sp != null) {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else {
                    SimpleTrace.Error("SNMP Trap Receiver Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
                }
            }
            catch (Exception ex) {
                SimpleTrace.Error("SNMP Trap Receiver Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList. A matched channel with the same type and count takes the new channel's
        /// data through CopyFrom, and if its name changed, its properties are renamed pair by pair.
        /// Unmatched or reshaped channels go into RemoveCandidates. The new list is then scanned
        /// for channels that oldList does not contain.
        /// </summary>
        static private void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag) {
            Hashtable SwapList = new Hashtable();
            IEnumerator oldenum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldenum.MoveNext()) {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)oldenum.Current;
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate!=null) {
                    StringList OldNameList = new StringList();
                    StringList NewNameList = new StringList();
                    SnmpTrapReceiverChannel oldtrap = (SnmpTrapReceiverChannel) (oldcandidate);
                    SnmpTrapReceiverChannel newtrap = (SnmpTrapReceiverChannel) (newcandidate);
                    SnmpValueTypes oldtype = oldtrap.Type;
                    SnmpValueTypes newtype = newtrap.Type;
                    if ((oldtype != newtype) || (oldtrap.NumberOfValues != newtrap.NumberOfValues)) {
                        RemoveCandidates.Add(oldcandidate);
                        NewCandidates.Add(newcandidate);
                    }
                    else {
                        // Both names are read before CopyFrom runs, and oldname is the one used to
                        // find the existing properties.
                        string oldname = oldtrap.GetName();
                        string newname = newtrap.GetName();
                        oldcandidate.CopyFrom(newcandidate);
                        // Old and new names are paired by position. For example, renaming "Fan" to
                        // "Pump" with 2 values pairs "Fan (1)" with "Pump (1)", "Fan (2)" with
                        // "Pump (2)", and "Fan_Source" with "Pump_Source". When the name is
                        // unchanged, both lists stay empty and the loop below does nothing.
                        if (oldname != newname) {
                            if (oldtrap.NumberOfValues == 1) {
                                OldNameList.Add(oldname);
                                OldNameList.Add(oldname + "_Source");
                                NewNameList.Add(newname);
                                NewNameList.Add(newname + "_Source");
                            }
                            else {
                                for (int x = 1; x <= oldtrap.NumberOfValues; x++) {
                                    OldNameList.Add(oldname + " (" + x.ToString() + ")");
                                    NewNameList.Add(newname + " (" + x.ToString() + ")");
                                }
                                OldNameList.Add(oldname + "_Source");
                                NewNameList.Add(newname + "_Source");
                            }
                        }
                        for (int x = 0; x < OldNameList.Count; x++) {
                            if (OldNameList[x] != NewNameList[x]) {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(OldNameList[x]);
                                if (sp != null) {
                                    // If the target name is already taken in the bag, a direct
                                    // rename would clash. The rename is therefore stored in
                                    // SwapList, keyed by the old property name, and handed to
                                    // SwapNames once all channels have been walked.
                                    if (spbag.ExistSharedProperty(NewNameList[x])) {
                                        SwapCandidate Candidate = SwapCandidate.Create(sp.SPID, sp.Name, NewNameList[x]);
                                        SwapList[sp.Name] = Candidate;
                                    }
                                    else {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NewNameList[x]);
                                    }
                                }
                                else {
                                    // A missing old property is only logged, and the remaining
                                    // pairs are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + OldNameList[x]);
                                }
                            }
                        }
                    }
                }
                else {
                    RemoveCandidates.Add(oldcandidate);
                }
            }
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapList);
            // A channel counts as new when oldList does not contain it. This includes channels
            // dropped from oldList by Trim's first pass, so they are recreated by the caller.
            IEnumerator newedum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newedum.MoveNext()) {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)newedum.Current;
                if (!oldList.Contains(newcandidate)) {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
