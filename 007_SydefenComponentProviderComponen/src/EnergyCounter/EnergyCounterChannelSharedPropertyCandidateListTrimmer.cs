/*
 * Brings the network points of an energy-counter component in line with an edited channel list,
 * where newList is the wanted configuration and oldList the one currently registered, and oldList
 * is updated in place to match. Trim runs the steps in a fixed order: group points first, then
 * deletion of the points of channels absent from newList, then
 * CompareListsAndUpdateEqualSharedProperties for matched channels (type changes, renames, queued
 * name swaps), and last creation of points for channels found only in newList. Every point lives
 * in spbag under a name built by HelperFunctions from a channel or group name plus a fixed suffix,
 * and every deletion goes through cfac.DeleteSPFromNet before spbag.RemoveSharedProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.EnergyCounter;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    /// <summary>
    /// Has no fields and only static methods, so everything it reads or changes arrives as an
    /// argument: the point bag spbag, the two candidate lists, the communication facade cfac, the
    /// delegate delcompid and the receive handlers. The same channel layout, with the same name
    /// suffixes, is written out separately in the deletion loop, the creation loop, the type-change
    /// path and the rename lists, so a new point kind has to be added in each of those places to
    /// stay consistent.
    /// </summary>
    public class EnergyCounterChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Precondition: both lists are EnergyCounterChannelList and every candidate is an
        /// EnergyCounterChannel, because the code casts directly and any other type throws
        /// InvalidCastException. On return oldList has lost the removed channels whose primary
        /// current point was found, its matched entries carry newList's data through CopyFrom, and
        /// new channels whose primary point was created are appended. The reset, energy-related and
        /// cos phi handlers are attached only in this method's creation loop; the type-change path
        /// in the comparison receives just the three current handlers.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL1ReceiveHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL2ReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL3ReceiveHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetConsumptionHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetPartialConsumptionHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetOnTimeHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetPartialOnTimeHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetMaxAvgCurrentHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetMaxAvgPowerHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate cosPhiReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Group points are named after the group alone, not after any channel, so they can be
            // settled before any channel point is touched and are never affected by channel
            // renames. Example: a channel moving from group G to group H causes H's two points to
            // be added if no old channel used H, and G's two points to be deleted if no new
            // channel still uses G.
            UpdateConsumptionGroups(delcompid, spbag, cfac, newList, oldList);

            // Left empty here; the comparison appends every newList entry that oldList does not
            // contain, and the creation loop at the end of this method reads it to create their
            // points.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts empty and is filled from SharedPropertyCandidateUtils.GetRemovedCandidates
            // before any point is deleted, so the loop below walks a fixed list while oldList
            // shrinks.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // This runs after the collecting pass has ended, so oldList can be changed here
            // safely.
            foreach (ISharedPropertyCandidate c in RemoveCandidates)
            {
                // The cast needs every removed candidate to be an EnergyCounterChannel; Name and
                // PowerLineType together decide every point name looked up below.
                EnergyCounterChannel ctmpc = (EnergyCounterChannel)c;
                // Stays null for any PowerLineType other than L1, L2, L3, L1L2L3 and T2, and a
                // null value means the channel is skipped without any deletion.
                SharedProperty sptmp = null;

                // The primary point is the phase current, the same point whose SPID the creation
                // loop stores in the candidate. Example: a channel of type L2 is judged only by
                // its DynSpCurrent_L2 name here.
                if (ctmpc.PowerLineType == PowerLineType.L1) 
                {
                    sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L1"));
                }
                else if (ctmpc.PowerLineType == PowerLineType.L2)
                {
                    sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L2"));
                }
                else if (ctmpc.PowerLineType == PowerLineType.L3)
                {
                    sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L3"));
                }
                else if ((ctmpc.PowerLineType == PowerLineType.L1L2L3) || (ctmpc.PowerLineType == PowerLineType.T2))
                {
                    // L1L2L3 and T2 share one layout and use the L1 current as their primary,
                    // matching the creation loop, which stores the SPID of the DynSpCurrent_L1
                    // point for both types.
                    sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L1"));
                }

                // The primary point serves as the marker that the channel was registered. When it
                // is not in the bag nothing else happens for this channel: it stays in oldList,
                // and none of its other points are looked up or deleted.
                if (sptmp != null)
                {
                    // Every deletion in this file uses this pair in this order, DeleteSPFromNet
                    // through the facade and then RemoveSharedProperty on the bag; a new deletion
                    // should follow the same pairing.
                    cfac.DeleteSPFromNet(sptmp);
                    spbag.RemoveSharedProperty(sptmp);
                    // Taking the channel out of oldList here means the comparison pass never
                    // enumerates it, so a channel whose points are gone cannot be matched,
                    // type-changed or renamed afterwards.
                    oldList.RemoveCandidate(c);
                    // spName and sptmp2 are reused for each secondary point; every lookup stands
                    // alone, and a point that is not found is skipped silently, unlike the
                    // comparison pass, which traces a warning for a missing rename source.
                    String spName = "";
                    SharedProperty sptmp2 = null;
                    // Only the multi-phase layouts own L2 and L3 current points; for a
                    // single-phase channel its one current point was already deleted as the
                    // primary above.
                    if ((ctmpc.PowerLineType == PowerLineType.L1L2L3) || (ctmpc.PowerLineType == PowerLineType.T2))
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L2");
                        sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                        if (sptmp2 != null)
                        {
                            cfac.DeleteSPFromNet(sptmp2);
                            spbag.RemoveSharedProperty(sptmp2);
                        }
                        spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L3");
                        sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                        if (sptmp2 != null)
                        {
                            cfac.DeleteSPFromNet(sptmp2);
                            spbag.RemoveSharedProperty(sptmp2);
                        }
                    }
                    // The six limit points, three for current and three for power, exist for every
                    // line type, so they are deleted without any type check.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpLowerLimit");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpUpperLimit");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOverload");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpLowerLimitPower");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpUpperLimitPower");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOverloadPower");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    // The per-phase statistics: five points per phase, namely maximum current,
                    // average current, power, maximum power and average power. An unknown type
                    // never reaches this switch because its primary stays null, so one of the
                    // cases always applies; a single-phase channel loses 5 points here and an
                    // L1L2L3 or T2 channel 15.
                    switch (ctmpc.PowerLineType) {
                        // The creation loop gives an L1 channel only the L1-suffixed statistics,
                        // so only those five names are looked up for it.
                        case PowerLineType.L1:
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            break;

                        // The same five statistics as the L1 case, named with the L2 suffix.
                        case PowerLineType.L2:
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            break;

                        // The L3 case mirrors L1 and L2; the creation loop adds these five in a
                        // different order, which does not matter because each is looked up by its
                        // full name.
                        case PowerLineType.L3:
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            break;

                        // Both multi-phase types fall through to one case and delete the
                        // statistics of all three phases, 15 names, the same set the comparison
                        // pass deletes when such a channel becomes single-phase.
                        case PowerLineType.L1L2L3:
                        case PowerLineType.T2:
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL1");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL2");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL3");
                            sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp2 != null)
                            {
                                cfac.DeleteSPFromNet(sptmp2);
                                spbag.RemoveSharedProperty(sptmp2);
                            }
                            break;
                    }
                    // From here on the points do not depend on the line type: two resets for
                    // maxima and averages, two energy counters, cos phi, four resets for counters
                    // and on-time, and six on-time points. With the limits this makes 21 shared
                    // points, so a single-phase channel has 27 points in all and an L1L2L3 or T2
                    // channel 39, the same counts the rename lists of the comparison hold.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetMaxAvgCurrent");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetMaxAvgPower");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    // Total and partial energy are separate names created with the same point
                    // type, so each is looked up and deleted on its own.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpEnergy");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpEnergyPartial");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    // The cos phi point is the one the creation loop wires to
                    // cosPhiReceiveHandler; it is deleted with the channel like every other point.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCosPhi");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    // These four reset points are the ones created with the consumption and
                    // on-time reset handlers that Trim receives.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetConsumptionCounter");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetConsumptionPartialCounter");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetOnTime");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetPartialOnTime");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    // The six on-time points, for total and partial time, each as hours, timespan
                    // and a threshold flag, carry no handler and close the list of 27 or 39 points
                    // of the channel.
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeHours");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeTimespan");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeThresholdReached");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialHours");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialTimespan");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                    spName = HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialThresholdReached");
                    sptmp2 = spbag.GetSharedPropertyByInternalName(spName);
                    if (sptmp2 != null)
                    {
                        cfac.DeleteSPFromNet(sptmp2);
                        spbag.RemoveSharedProperty(sptmp2);
                    }
                }
            }

            // This fills NewCandidates and applies in-place changes to matched channels. It runs
            // after the removals, so renamed points cannot collide with the points of removed
            // channels, and a removed channel's names are free before new channels take them.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, delcompid, cfac, currentL1ReceiveHandler, currentL2ReceiveHandler, currentL3ReceiveHandler);

            // Each entry is a newList channel that oldList did not contain. Its points are created
            // with the handlers given to Trim and the channel is then appended to oldList, so the
            // next call compares it instead of creating it again.
            foreach (ISharedPropertyCandidate c in NewCandidates)
            {

                // The same cast rule as in the deletion loop: a new candidate of any other type
                // throws here.
                EnergyCounterChannel ctmpc = (EnergyCounterChannel)c;
                // Remains null for an unknown PowerLineType, in which case no point is created and
                // the channel is not appended to oldList.
                SharedProperty sptmp = null;

                if (ctmpc.PowerLineType == PowerLineType.L1)
                {
                    // The primary point is created first, and its result decides whether the rest
                    // follow. Example: an L1 channel gets DynSpCurrent_L1 with
                    // currentL1ReceiveHandler, then 26 more points, 27 in all.
                    sptmp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L1"), SPTypes.CurrentTypeSending,
                            SPTypes.CurrentTypeReceiving, currentL1ReceiveHandler, null, false, false);
                }
                else if (ctmpc.PowerLineType == PowerLineType.L2)
                {
                    // An L2 channel's only current point gets currentL2ReceiveHandler, so values
                    // for it go to the L2 handler rather than the L1 one.
                    sptmp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L2"), SPTypes.CurrentTypeSending,
                            SPTypes.CurrentTypeReceiving, currentL2ReceiveHandler, null, false, false);
                }
                else if (ctmpc.PowerLineType == PowerLineType.L3)
                {
                    // An L3 channel likewise gets only its L3 current point, wired to
                    // currentL3ReceiveHandler.
                    sptmp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L3"), SPTypes.CurrentTypeSending,
                            SPTypes.CurrentTypeReceiving, currentL3ReceiveHandler, null, false, false);
                }
                else if ((ctmpc.PowerLineType == PowerLineType.L1L2L3) || (ctmpc.PowerLineType == PowerLineType.T2))
                {
                    // For L1L2L3 and T2 the primary is the L1 current with the L1 handler; the L2
                    // and L3 current points are added only once this primary exists.
                    sptmp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L1"), SPTypes.CurrentTypeSending,
                            SPTypes.CurrentTypeReceiving, currentL1ReceiveHandler, null, false, false);
                }

                // If no primary point results, nothing else is created and the channel stays out
                // of oldList, so a later call that still finds it in newList sees it as absent
                // from oldList and tries to create it again.
                if (sptmp != null)
                {
                    // The SPID stored here is what the comparison later reads through GetSPID when
                    // it renames this channel's primary current point.
                    c.SetSPID(sptmp.SPID);
                    if ((ctmpc.PowerLineType == PowerLineType.L1L2L3) || (ctmpc.PowerLineType == PowerLineType.T2))
                    {
                        // Each extra phase current of an L1L2L3 or T2 channel gets the handler of
                        // its own phase; only the primary's return value decides anything in this
                        // loop.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L2"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL2ReceiveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCurrent_L3"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL3ReceiveHandler, null, false, false);
                    }
                    // The limit points are created with null receive handlers, so no delegate from
                    // Trim is attached to them; they follow the same sending/receiving SPTypes
                    // pairing as the other points.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpLowerLimit"), SPTypes.LowerCurrentLimitExceededTypeSending, SPTypes.LowerCurrentLimitExceededTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpUpperLimit"), SPTypes.UpperCurrentLimitExceededTypeSending, SPTypes.UpperCurrentLimitExceededTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOverload"), SPTypes.LineOvercurrentTypeSending, SPTypes.LineOvercurrentTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpLowerLimitPower"), SPTypes.LowerPowerLimitExceededTypeSending, SPTypes.LowerPowerLimitExceededTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpUpperLimitPower"), SPTypes.UpperPowerLimitExceededTypeSending, SPTypes.UpperPowerLimitExceededTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOverloadPower"), SPTypes.LineOverPowerTypeSending, SPTypes.LineOverPowerTypeReceiving, null, null, false, false);
                    // Adds the five statistics per phase; each case has its own block because the
                    // names carry the phase suffix, and the multi-phase case adds all 15.
                    switch (ctmpc.PowerLineType)
                    {
                        case PowerLineType.L1:
                            // Each statistic pairs a sending and a receiving SPTypes value of the
                            // same kind, for example EstimatedPowerTypeSending with
                            // EstimatedPowerTypeReceiving for the power point.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL1"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL1"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL1"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL1"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL1"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            break;

                        case PowerLineType.L2:
                            // The same five statistics for an L2 channel, with L2 names.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL2"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL2"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL2"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL2"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL2"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            break;

                        case PowerLineType.L3:
                            // The L3 statistics are added in a different order from the other
                            // cases; since every point is addressed by name, the order has no
                            // effect on lookups.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL3"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL3"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL3"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL3"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL3"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            break;

                        case PowerLineType.L1L2L3:
                        case PowerLineType.T2:
                            // L1L2L3 and T2 get all three phases' statistics, 15 points, which
                            // together with three currents gives the 18 phase points the rename
                            // lists hold for these types.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL1"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL1"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL1"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL1"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL1"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL2"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL2"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL2"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL2"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL2"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpPowerL3"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumPowerL3"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgPowerL3"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpMaximumCurrentL3"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpAvgCurrentL3"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            break;
                    }
                    // The two reset points for maxima and averages are the only statistics-related
                    // points with handlers, so a value received on either reaches
                    // resetMaxAvgPowerHandler or resetMaxAvgCurrentHandler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetMaxAvgPower"), SPTypes.ResetMaxAvgPowerTypeSending, SPTypes.ResetMaxAvgPowerTypeReceiving, resetMaxAvgPowerHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetMaxAvgCurrent"), SPTypes.ResetMaxAvgCurrentTypeSending, SPTypes.ResetMaxAvgCurrentTypeReceiving, resetMaxAvgCurrentHandler, null, false, false);

                    // Total and partial energy share EnergyConsumptionTypeSending and
                    // EnergyConsumptionTypeReceiving and differ only in their name suffix.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpEnergy"), SPTypes.EnergyConsumptionTypeSending, SPTypes.EnergyConsumptionTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpEnergyPartial"), SPTypes.EnergyConsumptionTypeSending, SPTypes.EnergyConsumptionTypeReceiving, null, null, false, false);
                    // cos phi is the only measurement point here created with a receive handler,
                    // cosPhiReceiveHandler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpCosPhi"), SPTypes.CosPhiTypeSending, SPTypes.CosPhiTypeReceiving, cosPhiReceiveHandler, null, false, false);
                    // The four reset points get the consumption, partial consumption, on-time and
                    // partial on-time reset handlers, one each.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetConsumptionCounter"), SPTypes.ResetConsumptionTypeSending, SPTypes.ResetConsumptionTypeReceiving, resetConsumptionHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetConsumptionPartialCounter"), SPTypes.ResetPartialConsumptionTypeSending, SPTypes.ResetPartialConsumptionTypeReceiving, resetPartialConsumptionHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetOnTime"), SPTypes.ResetOnTimeTypeSending, SPTypes.ResetOnTimeTypeReceiving, resetOnTimeHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpResetPartialOnTime"), SPTypes.ResetPartialOnTimeTypeSending, SPTypes.ResetPartialOnTimeTypeReceiving, resetPartialOnTimeHandler, null, false, false);
                    // The six on-time points are created without handlers, using the PartialOnTime
                    // SPTypes pairs named as they stand in SPTypes.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeHours"), SPTypes.PartialOnTimeHoursTypeSending, SPTypes.PartialOnTimeHoursTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeTimespan"), SPTypes.PartialOnTimeTimespanTypeSending, SPTypes.PartialOnTimeTimespanTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimeThresholdReached"), SPTypes.PartialOnTimeThresholdReachedTypeSending, SPTypes.PartialOnTimeThresholdReachedTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialHours"), SPTypes.PartialOnTimePartialHoursTypeSending, SPTypes.PartialOnTimePartialHoursTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialTimespan"), SPTypes.PartialOnTimePartialTimespanTypeSending, SPTypes.PartialOnTimePartialTimespanTypeReceiving, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ctmpc.Name, "DynSpOnTimePartialThresholdReached"), SPTypes.PartialOnTimePartialThresholdReachedTypeSending, SPTypes.PartialOnTimePartialThresholdReachedTypeReceiving, null, null, false, false);

                    // Appending the channel only after its points exist keeps oldList in step with
                    // the bag for the next call, which will find this channel in oldList and
                    // compare it rather than create it.
                    oldList.AddCandidate(c);
                }
            }
        }

        /// <summary>
        /// Keeps two combined-consumption points per group in step with the groups used in newList.
        /// A group gets points when some new channel uses it and no old channel did; its points go
        /// when some old channel used it and no new channel does. Groups used on both sides are
        /// left alone, whatever channels moved in or out of them. Example: old channels in groups G
        /// and G, new ones in G and H, so H gets its two points, G keeps its own and nothing is
        /// deleted.
        /// </summary>
        private static void UpdateConsumptionGroups(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList)
        {
            // Stops the same group from being added twice when several new channels share a group
            // absent from oldList: with new channels X and Y both in group H, only X's pass adds
            // H's points.
            List<String> processedGroups = new List<string>();
            // Cast to EnergyCounterChannelList to reach Values; the foreach cast to
            // EnergyCounterChannel throws for any other element type.
            foreach (EnergyCounterChannel c in ((EnergyCounterChannelList)newList).Values)
            {
                // An empty group string means the channel belongs to no group and needs no group
                // points.
                String group = c.Group.ToString();
                if (group != "")
                {
                    bool foundMatch = false;
                    // A linear scan of oldList for each new channel, so the cost grows with the
                    // product of the two list sizes.
                    foreach (EnergyCounterChannel cOld in ((EnergyCounterChannelList)oldList).Values)
                    {
                        String groupOld = cOld.Group;
                        // String.Equals compares ordinally and case-sensitively, so groups G1 and
                        // g1 count as different: g1 gets new points, and G1's points are deleted
                        // if no new channel still uses G1.
                        if (groupOld.Equals(group))
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    // Both conditions are needed: foundMatch keeps the points of groups that
                    // already existed, and processedGroups keeps a second new channel of a new
                    // group from adding it again.
                    if ((!foundMatch) && (!processedGroups.Contains(group)))
                    {
                        processedGroups.Add(group);
                        // Group points use the overload that takes only a name and typeof(double),
                        // with no handler; their names come from the group, not from any channel
                        // name.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup(c.Group, "DynSpGroupCombined"), typeof(double));
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup(c.Group, "DynSpGroupCombinedPartial"), typeof(double));
                    }
                }
            }
            // The second pass runs in the other direction: a group used by an old channel and by
            // no new channel loses its points.
            foreach (EnergyCounterChannel cOld in ((EnergyCounterChannelList)oldList).Values)
            {
                // Old channels with no group have nothing to delete.
                if (cOld.Group != "")
                {
                    bool foundMatch = false;
                    foreach (EnergyCounterChannel c in ((EnergyCounterChannelList)newList).Values)
                    {
                        // One new channel still using the group is enough to keep both of its
                        // points.
                        if (c.Group.Equals(cOld.Group))
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    // No processed list is kept in this pass; with several old channels in a
                    // dropped group the lookups run once per channel, and the null checks guard
                    // each delete.
                    if (!foundMatch)
                    {
                        // The combined point of the dropped group, deleted with the usual
                        // facade-then-bag pair.
                        SharedProperty sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(cOld.Group, "DynSpGroupCombined"));
                        if (sptmp != null)
                        {
                            cfac.DeleteSPFromNet(sptmp);
                            spbag.RemoveSharedProperty(sptmp);
                        }
                        // The partial combined point is looked up and deleted independently, so
                        // one of the pair can go even if the other is already absent.
                        sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(cOld.Group, "DynSpGroupCombinedPartial"));
                        if (sptmp != null)
                        {
                            cfac.DeleteSPFromNet(sptmp);
                            spbag.RemoveSharedProperty(sptmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks oldList and pairs each entry with its counterpart in newList. For a matched pair
        /// it first adjusts the per-phase points when the power line type changed, then copies the
        /// new data into the old candidate, then renames every point of the channel when the name
        /// changed, queuing renames whose target name is taken. Queued renames are applied together
        /// through SharedPropertyCandidateUtils.SwapNames once all pairs are done, and last every
        /// newList entry that oldList does not contain is appended to NewCandidates for Trim to
        /// create.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL1ReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL2ReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate currentL3ReceiveHandler)
        {
            // Keyed by a point's current name and holding a SwapCandidate with SPID, current name
            // and target name. Hashtable index assignment replaces an earlier entry under the same
            // key, so each current name appears at most once in the queue.
            Hashtable nameSwapperHashtable = new Hashtable();

            // compare existing lists
            IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            // The loop body changes candidates through CopyFrom but adds no entry to oldList and
            // removes none, so the enumeration runs over a list whose membership stays fixed.
            while (oldListEnum.MoveNext())
            {
                // Each entry is read as ISharedPropertyCandidate and cast to EnergyCounterChannel
                // below.
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
                // GetCandidate, not this method, decides which newList entry counts as the same
                // channel; a null result sends the old entry to RemoveCandidates.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

                if (newCandidate != null)
                {

                    // Both names are read before CopyFrom overwrites oldCandidate; oldname is then
                    // the only record of the name under which the channel's points are registered.
                    String oldname = oldCandidate.GetName();
                    String newname = newCandidate.GetName();
                    // oldctmpc is a second reference to oldCandidate, not a copy, so any field
                    // CopyFrom changes is visible through oldctmpc as well.
                    EnergyCounterChannel oldctmpc = (EnergyCounterChannel)oldCandidate;
                    EnergyCounterChannel newctmpc = (EnergyCounterChannel)newCandidate;

                    // handle change of powerline type
                    if (oldctmpc.PowerLineType != newctmpc.PowerLineType)
                    {
                        // unregister whole group for old powerline type
                        String spName = "";
                        // The deletions run before the additions, so a point of the old layout
                        // that the new layout also needs is deleted and then created again.
                        SharedProperty sptmp;
                        // Old single-phase L1 channel: its six phase points (current, power,
                        // maximum and average power, maximum and average current) are deleted
                        // under the old name; the 21 shared points do not depend on the type and
                        // stay.
                        if (oldctmpc.PowerLineType == PowerLineType.L1)
                        {
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL1");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L2)
                        {
                            // The same six deletions for an old L2 channel, with L2 names.
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL2");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L3)
                        {
                            // The same six deletions for an old L3 channel, with L3 names.
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                            spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL3");
                            sptmp = spbag.GetSharedPropertyByInternalName(spName);
                            if (sptmp != null)
                            {
                                cfac.DeleteSPFromNet(sptmp);
                                spbag.RemoveSharedProperty(sptmp);
                            }
                        }
                        else if ((oldctmpc.PowerLineType == PowerLineType.L1L2L3) || (oldctmpc.PowerLineType == PowerLineType.T2))
                        {
                            // An L1L2L3 or T2 channel loses its phase points only when it becomes
                            // single-phase; switching between L1L2L3 and T2 deletes nothing,
                            // because both layouts use the same names.
                            if ((newctmpc.PowerLineType == PowerLineType.L1) ||
                                (newctmpc.PowerLineType == PowerLineType.L2) ||
                                (newctmpc.PowerLineType == PowerLineType.L3))
                            {
                                // All three phase currents and the five statistics of each phase,
                                // 18 points, are deleted in the order currents, power, maximum
                                // power, average power, maximum current, average current.
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpCurrent_L3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpPowerL3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumPowerL3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgPowerL3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpMaximumCurrentL3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL1");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL2");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                                spName = HelperFunctions.GetSpNameFromChannelName(oldctmpc.Name, "DynSpAvgCurrentL3");
                                sptmp = spbag.GetSharedPropertyByInternalName(spName);
                                if (sptmp != null)
                                {
                                    cfac.DeleteSPFromNet(sptmp);
                                    spbag.RemoveSharedProperty(sptmp);
                                }
                            }
                        }
                        // Adds the points of the new layout, each only if no point of that name
                        // exists. Examples: L1 to L2 deletes six L1 points and adds six L2 ones;
                        // T2 to L1L2L3 deletes nothing and finds all 18 present, so nothing is
                        // added; L1 to L1L2L3 deletes the six L1 points and then creates all 18,
                        // the L1 ones anew.
                        if (newctmpc.PowerLineType == PowerLineType.L1)
                        {
                            // Names here are built from newctmpc.Name, while the deletions above
                            // used oldctmpc.Name, both read before CopyFrom.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L1"));
                            if (sptmp == null)
                            {
                                // Current points in this path use the overload without the two
                                // trailing false arguments that Trim's creation loop passes; only
                                // the phase handler is supplied.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L1"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL1ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL1"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL1"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL1"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL1"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL1"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                        }
                        else if (newctmpc.PowerLineType == PowerLineType.L2)
                        {
                            // New L2 layout: the same six checked additions with L2 names, the
                            // current point wired to currentL2ReceiveHandler.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L2"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL2ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL2"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL2"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL2"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL2"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL2"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                        }
                        else if (newctmpc.PowerLineType == PowerLineType.L3)
                        {
                            // New L3 layout: the same six checked additions with L3 names, the
                            // current point wired to currentL3ReceiveHandler.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L3"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL3ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL3"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL3"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL3"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL3"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL3"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                        }
                        else if ((newctmpc.PowerLineType == PowerLineType.L1L2L3) || (newctmpc.PowerLineType == PowerLineType.T2))
                        {
                            // New L1L2L3 or T2 layout: 18 checked additions, six per phase, each
                            // current point with the handler of its own phase.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L1"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL1ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL1"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL1"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL1"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL1"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL1"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL1"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                            // The L2 group of the multi-phase layout, checked and added the same
                            // way as the L1 group before it.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L2"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL2ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL2"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL2"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL2"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL2"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL2"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL2"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                            // The L3 group of the multi-phase layout, completing the 18 phase
                            // points.
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpCurrent_L3"), SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving, currentL3ReceiveHandler, null);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpPowerL3"), SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumPowerL3"), SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgPowerL3"), SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpMaximumCurrentL3"), SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving, null, null, false, false);
                            }
                            sptmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL3"));
                            if (sptmp == null)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newctmpc.Name, "DynSpAvgCurrentL3"), SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving, null, null, false, false);
                            }
                        }
                    }

                    // Copies newCandidate's data into the object oldList already holds, so the
                    // entry in oldList is updated in place instead of being replaced by the
                    // newList object.
                    oldCandidate.CopyFrom(newCandidate);

                    // Rename phase: every point still registered under oldname is moved to the
                    // matching name built from newname.
                    if (oldname != newname)
                    {

                        String newREname = "";
                        // newREname is the suffix of the primary current point; it is chosen from
                        // oldctmpc.PowerLineType, which is read after CopyFrom.
                        if (oldctmpc.PowerLineType == PowerLineType.L1)
                        {
                            newREname = "DynSpCurrent_L1";
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L2)
                        {
                            newREname = "DynSpCurrent_L2";
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L3)
                        {
                            newREname = "DynSpCurrent_L3";
                        }
                        else if ((oldctmpc.PowerLineType == PowerLineType.L1L2L3) || (oldctmpc.PowerLineType == PowerLineType.T2))
                        {
                            newREname = "DynSpCurrent_L1";
                        }

                        // Don't try a immediate rename if the new name exists already, because this might be a cross swap. Queue the swap
                        // for proper handling after the swap phase.
                        if (spbag.ExistSharedProperty(HelperFunctions.GetSpNameFromChannelName(newname, newREname)))
                        {
                            // Example: channels A and B trade names. Renaming A's current point to
                            // B's name would collide with B's point, which still exists at this
                            // moment, so the rename is stored under A's old point name and left to
                            // SwapNames.
                            SwapCandidate swService = SwapCandidate.Create(oldCandidate.GetSPID(), HelperFunctions.GetSpNameFromChannelName(oldname, newREname), HelperFunctions.GetSpNameFromChannelName(newname, newREname));
                            nameSwapperHashtable[HelperFunctions.GetSpNameFromChannelName(oldname, newREname)] = swService;
                        }
                        else
                        {
                            // With the target name free, the rename happens at once, using the
                            // SPID that Trim stored in the candidate when the channel was created.
                            spbag.ChangeSharedPropertyName(oldCandidate.GetSPID(), HelperFunctions.GetSpNameFromChannelName(oldname, newREname), HelperFunctions.GetSpNameFromChannelName(newname, newREname));
                        }
                        

                        // same logic for other SPs
                        

                        // figure out SP names to change
                        StringList sn = new StringList();
                        // sn lists every point name under oldname: 6 phase names for a
                        // single-phase type or 18 for L1L2L3 and T2, then 21 shared names, 27 or
                        // 39 in all. Its first entry is the primary current point handled just
                        // above, so that point passes through the loop below as well.
                        if (oldctmpc.PowerLineType == PowerLineType.L1)
                        { 
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL1"));
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L2)
                        {
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL2"));
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L3)
                        {
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL3"));
                        }
                        else if ((oldctmpc.PowerLineType == PowerLineType.L1L2L3) || (oldctmpc.PowerLineType == PowerLineType.T2))
                        {
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL1"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL2"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCurrent_L3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgPowerL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpMaximumCurrentL3"));
                            sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpAvgCurrentL3"));
                        }
                        // These 21 names are added whatever the line type, since every layout has
                        // the limit, reset, energy, cos phi and on-time points.
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpLowerLimit"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpUpperLimit"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOverload"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpLowerLimitPower"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpUpperLimitPower"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOverloadPower"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetMaxAvgPower"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetMaxAvgCurrent"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpEnergy"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpEnergyPartial"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpCosPhi"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetConsumptionCounter"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetConsumptionPartialCounter"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetOnTime"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpResetPartialOnTime"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimeHours"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimeTimespan"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimeThresholdReached"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimePartialHours"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimePartialTimespan"));
                        sn.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "DynSpOnTimePartialThresholdReached"));

                        // figure out new SP names
                        StringList nsn = new StringList();
                        // nsn is built with the same branch condition and in the same order as sn,
                        // so sn[i] and nsn[i] name the same kind of point under the old and the
                        // new channel name; changing one list without the other would pair the
                        // wrong points.
                        if (oldctmpc.PowerLineType == PowerLineType.L1)
                        {
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL1"));
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L2)
                        {
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL2"));
                        }
                        else if (oldctmpc.PowerLineType == PowerLineType.L3)
                        {
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL3"));
                        }
                        else if ((oldctmpc.PowerLineType == PowerLineType.L1L2L3) || (oldctmpc.PowerLineType == PowerLineType.T2))
                        {
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL1"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL2"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCurrent_L3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgPowerL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpMaximumCurrentL3"));
                            nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpAvgCurrentL3"));
                        }
                        // The 21 shared names under newname, in exactly the order used for sn.
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpLowerLimit"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpUpperLimit"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOverload"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpLowerLimitPower"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpUpperLimitPower"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOverloadPower"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetMaxAvgPower"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetMaxAvgCurrent"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpEnergy"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpEnergyPartial"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpCosPhi"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetConsumptionCounter"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetConsumptionPartialCounter"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetOnTime"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpResetPartialOnTime"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimeHours"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimeTimespan"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimeThresholdReached"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimePartialHours"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimePartialTimespan"));
                        nsn.Add(HelperFunctions.GetSpNameFromChannelName(newname, "DynSpOnTimePartialThresholdReached"));
                        
                        // perform rename
                        for (int i = 0; i < sn.Count; i++)
                        {
                            // Pairs whose names come out equal need no rename and are skipped.
                            if (sn[i] != nsn[i])
                            {
                                // The rename needs the point's SPID and current name, which come
                                // from the point object found under the old name.
                                SharedProperty existingSP = spbag.GetSharedPropertyByInternalName(sn[i]);
                                if (existingSP != null)
                                {
                                    // Dont try a immediate rename if the new name exists already, because this might be a cross swap. Queue the swap
                                    // for proper handling after the swap phase.
                                    if (spbag.ExistSharedProperty(nsn[i]))
                                    {
                                        // Queued under the point's current name; if the primary
                                        // current was already queued above under the same key,
                                        // this entry replaces it with one built from the point
                                        // found in the bag.
                                        SwapCandidate swService = SwapCandidate.Create(existingSP.SPID, existingSP.Name, nsn[i]);
                                        nameSwapperHashtable[existingSP.Name] = swService;
                                    }
                                    else
                                    {
                                        // No point holds the target name, so the rename is applied
                                        // at once and the old name is freed for later pairs in
                                        // this pass.
                                        spbag.ChangeSharedPropertyName(existingSP.SPID, existingSP.Name, nsn[i]);
                                    }
                                }
                                else
                                {
                                    // A point not found under its old name is only reported
                                    // through SimpleTrace.Warning; the loop continues with the
                                    // next name and no exception is raised here.
                                    SimpleTrace.Warning("Shared Property not found: " + sn[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates without a match are only collected here. Trim has already
                    // deleted their points and taken them out of oldList before the comparison.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // process Swaps
            SharedPropertyCandidateUtils.SwapNames(spbag, nameSwapperHashtable);


            // look for new list entries
            IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();
            // Scans newList after all renames and queued swaps of this call; at this point oldList
            // no longer holds the channels Trim removed, and its matched entries already carry the
            // new data.
            while (newListEnum.MoveNext())
            {
                ISharedPropertyCandidate tmp = (ISharedPropertyCandidate)newListEnum.Current;
                // oldList.Contains decides whether an entry is new, using the matching rules of
                // the list class.
                if (!oldList.Contains(tmp))
                {
                    // Entries collected here get all their points from Trim's creation loop;
                    // nothing is created for them in this method.
                    NewCandidates.Add(tmp);
                }
            }
        }
    }
}
