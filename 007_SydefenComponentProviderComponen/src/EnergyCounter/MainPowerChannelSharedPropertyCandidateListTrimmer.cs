/*
 * Keeps the data points of a set of main power channels in a shared property bag in step with a
 * new channel list, and updates oldList to match. Trim works in three stages that share the bag
 * and oldList. First it deletes the nine points of each removed channel, on the network and then
 * in the bag. Next, CompareListsAndUpdateEqualSharedProperties copies new data onto each kept
 * channel and renames its points, either directly or through queued swaps, and collects the
 * channels that oldList does not yet hold. Last, Trim registers nine points for each of those
 * channels and adds it to oldList.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ConfigurationCore;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.ConfigurationCore;
using Sydefen.Definitions.Core;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Utils;
using Sydefen.ComponentModel;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LibreHardwareMonitor.Hardware;
using System.Management.Automation;
using Sydefen.ComponentUtils;
using DevExpress.XtraScheduler.Services.Implementation;
using System.CodeDom;
using DevExpress.XtraScheduler;
using Sydefen.CYTEZA;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    /// <summary>
    /// Holds no state of its own: every member is static, and the bag, both candidate lists and the
    /// network facade are passed in by the caller of Trim.
    /// </summary>
    public class MainPowerChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Nine name suffixes for each channel. Each suffix, combined with the channel name through
        /// GetSpNameFromChannelName, gives one data point name, so a channel owns nine points and
        /// all nine names change when the channel is renamed.
        /// </summary>
        private const string c_sp_DynSpMainPowerViltageL1N = "DynSpMainPowerViltageL1N";
        private const string c_sp_DynSpMainPowerViltageL2N = "DynSpMainPowerViltageL2N";
        private const string c_sp_DynSpMainPowerViltageL3N = "DynSpMainPowerViltageL3N";
        private const string c_sp_DynSpMainPowerViltageL1L2 = "DynSpMainPowerViltageL1L2";
        private const string c_sp_DynSpMainPowerViltageL2L3 = "DynSpMainPowerViltageL2L3";
        private const string c_sp_DynSpMainPowerViltageL3L1 = "DynSpMainPowerViltageL3L1";
        /// <summary>
        /// These three phase-sum suffixes differ from the six voltage suffixes: their points are
        /// registered with a single double type and no receive handler.
        /// </summary>
        private const string c_sp_DynSpMainPowerPhaseSumL1 = "DynSpMainPowerPhaseSumL1";
        private const string c_sp_DynSpMainPowerPhaseSumL2 = "DynSpMainPowerPhaseSumL2";
        private const string c_sp_DynSpMainPowerPhaseSumL3 = "DynSpMainPowerPhaseSumL3";

        /// <summary>
        /// Brings spbag and oldList in line with newList. Removed channels lose their nine data
        /// points both locally and on the network, matching channels are then updated and
        /// renamed, and new channels get all nine. oldList is changed in place so it reflects the
        /// result.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,

            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L1N_ReceivedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L2N_ReceivedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L3N_ReceivedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L1L2_ReceivedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L2L3_ReceivedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate mainPowerVoltage_L3L1_ReceivedHandler,

            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // The compare step fills NewCandidates and the add loop below reads it.
            // RemoveCandidates starts with the removed channels, and the compare step may append
            // more to it.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each removed channel the L1N point is the gate. When that point is not in the
            // bag, none of the nine points is touched and the candidate stays in oldList.
            foreach (ISharedPropertyCandidate removeCandidate in RemoveCandidates)
            {
                // The direct cast requires every candidate in these lists to be a
                // MainPowerChannel; any other type throws InvalidCastException here.
                MainPowerChannel mpchannel = (MainPowerChannel)removeCandidate;

                SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL1N));
                if (sp != null)
                {
                    // The point is withdrawn from the network through the facade before it leaves
                    // the bag, and each of the eight points below repeats this pair in the same
                    // order.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);

                    // The candidate is taken out of oldList here, after the collecting pass has
                    // finished walking that list, so the enumerator is never changed while in use.
                    oldList.RemoveCandidate(removeCandidate);

                    // L2N

                    string tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL2N);
                    // Each remaining point is looked up on its own and skipped when absent, so a
                    // channel that holds only some of its nine points is still cleaned up without
                    // failing.
                    SharedProperty sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // L3N

                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL3N);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // L1L2

                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL1L2);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // L2L3

                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL2L3);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // L3L1

                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL3L1);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // PhaseSumL1
                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL1);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // PhaseSumL2
                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL2);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }

                    // PhaseSumL3
                    tmpSPName = HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL3);
                    sp1 = spbag.GetSharedPropertyByInternalName(tmpSPName);
                    if (sp1 != null)
                    {
                        cfac.DeleteSPFromNet(sp1);
                        spbag.RemoveSharedProperty(sp1);
                    }
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            // Additions are only collected here and applied afterwards, so no list is changed while it is being enumerated.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Only candidates that the compare step found missing from oldList arrive here, so
            // each one gets its nine points created from scratch.
            foreach (ISharedPropertyCandidate newCandidate in NewCandidates)
            {
                MainPowerChannel mpchannel = (MainPowerChannel)newCandidate;

                // L1N is created first, with a double and a UInt32 type and its receive handler.
                // Its result decides the rest: a null return skips the other eight points and
                // leaves the candidate out of oldList.
                SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL1N), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L1N_ReceivedHandler, null);
                if (sp != null)
                {
                    // The candidate stores the SPID of its L1N point. The compare step later
                    // passes this SPID to ChangeSharedPropertyName and SwapCandidate.Create when
                    // the channel is renamed.
                    newCandidate.SetSPID(sp.SPID);

                    // L2N
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL2N), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L2N_ReceivedHandler, null);

                    // L3N
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL3N), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L3N_ReceivedHandler, null);

                    // L1L2
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL1L2), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L1L2_ReceivedHandler, null);

                    // L2L3
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL2L3), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L2L3_ReceivedHandler, null);

                    // L3L1
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerViltageL3L1), null, new Type[] { typeof(double), typeof(UInt32) }, mainPowerVoltage_L3L1_ReceivedHandler, null);

                    // add phase sum

                    // PhaseSumL1
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL1), typeof(double));

                    // PhaseSumL2
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL2), typeof(double));

                    // PhaseSumL3
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mpchannel.Name, c_sp_DynSpMainPowerPhaseSumL3), typeof(double));
                    
                    // The candidate joins oldList only after its L1N point exists, so a later call
                    // to Trim finds that point under the candidate's name in both its removal and
                    // its compare steps.
                    oldList.AddCandidate(newCandidate);
                }
            }
        }

        /// <summary>
        /// Walks oldList and, for each candidate that newList still holds, copies the new data over
        /// and renames its nine points to match the new name. Unmatched candidates are appended to
        /// RemoveCandidates. Renames whose target name is taken are collected and applied together
        /// through SwapNames. Finally, every newList candidate that oldList does not contain is
        /// appended to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps an old point name to its queued SwapCandidate. The indexer overwrites, so a
            // second entry for the same old name replaces the first.
            Hashtable ht = new Hashtable();

            IEnumerator oldEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // oldList is only read while this enumerator runs; Trim removes candidates from it
            // before this method and adds candidates after it.
            while (oldEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldEnumerator.Current;

                // GetCandidate returns the newList entry that matches oldCandidate, or null when
                // there is none.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // oldname is captured before CopyFrom runs, because the existing points are
                    // still registered under names built from it.
                    string oldname = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    oldCandidate.CopyFrom(newCandidate);

                    // When the name is unchanged, the points already carry the right names and
                    // only the copied data changes.
                    if (oldname != newName)
                    {
                        // Tests the L1N data-point name built from the candidate's new name. If
                        // that name is already in the bag, the
                        // rename is queued as a swap instead of being done at once.
                        if (spbag.ExistSharedProperty(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL1N)))
                        {
                            // Example: two kept channels exchange names. When the first is
                            // reached, the second still holds the target names, so a direct rename
                            // would clash. The swap is queued under the old L1N name and carried
                            // out by SwapNames after the loop.
                            SwapCandidate sc = SwapCandidate.Create(oldCandidate.GetSPID(), HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL1N), HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL1N));
                            ht[HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL1N)] = sc;
                        }
                        else
                        {
                            // rename SharedProperty
                            spbag.ChangeSharedPropertyName(oldCandidate.GetSPID(), HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL1N), HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL1N));
                        }

                        // Both lists are built in the same suffix order, so SPNamesOld[i] and
                        // SPNamesNew[i] describe the same point. Reordering one list without the
                        // other would rename points onto the wrong suffix.
                        StringList SPNamesOld = new StringList();
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL1N));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL2N));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL3N));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL1L2));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL2L3));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerViltageL3L1));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerPhaseSumL1));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerPhaseSumL2));
                        SPNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldname, c_sp_DynSpMainPowerPhaseSumL3));

                        StringList SPNamesNew = new StringList();
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL1N));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL2N));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL3N));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL1L2));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL2L3));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerViltageL3L1));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerPhaseSumL1));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerPhaseSumL2));
                        SPNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, c_sp_DynSpMainPowerPhaseSumL3));


                        // Each pair whose names differ is renamed directly or queued as a swap,
                        // using the same rule as for L1N above; pairs with equal names are left
                        // alone.
                        for (Int32 i = 0; i < SPNamesOld.Count; i++)
                        {
                            if (SPNamesOld[i] != SPNamesNew[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(SPNamesOld[i]);
                                if (sp != null)
                                {
                                    if (spbag.ExistSharedProperty(SPNamesNew[i]))
                                    {
                                        // The swap is keyed by the point's current name and
                                        // carries its SPID together with the old and new names.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, SPNamesNew[i]);
                                        ht[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // rename SharedProperty
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, SPNamesNew[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old point only produces a warning trace. The loop
                                    // goes on with the next pair, so the remaining points of the
                                    // channel are still renamed.
                                    SimpleTrace.Warning("Shared Property not found: " + SPNamesOld[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates with no counterpart in newList are appended to the caller's
                    // RemoveCandidates list rather than being changed here.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            
            // Queued swaps are applied in one call, only after every old candidate has been
            // visited and all direct renames are done.
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);

            // NewCandidates receives the newList objects themselves, so the SPIDs that Trim later
            // sets on them and their addition to oldList apply to those same objects.
            IEnumerator newEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnumerator.Current;

                // Contains runs after the removals and renames. A candidate that newList matched
                // is therefore not added again.
                if (!oldList.Contains(newCandidate)) NewCandidates.Add(newCandidate);
            }
        }
    }
}
