/*
 * Brings a device's shared properties into line with a newly supplied channel list, using the old
 * list as the record of what exists now. Each channel owns twenty points, named after the channel
 * plus a fixed suffix. Each non-empty group owns one combined point named after the group. Trim
 * first adds or deletes group points, then deletes the points of channels dropped from the new
 * list, then renames the points of matched channels whose name changed, and then creates points
 * for channels the old list lacks. The old list is updated along the way, and wherever a point is
 * deleted here it is removed from the network through the facade before it leaves the bag.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CMS;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

#endregion

namespace Sydefen.ComponentProvider.Components.CMS
{
    /// <summary>
    /// Every member is static and keeps no state of its own; all state lives in the bag, the facade
    /// and the two lists passed to Trim.
    /// </summary>
    public class CMSChannelSharedPropertyCandidateListTrimmer
    {
        #region Public Methods and Operators

        /// <summary>
        /// Steps run in a fixed order: group totals first, then deletion of removed channels, then
        /// renames and updates for channels that stay, and creation of new ones last. A removal or
        /// a rename can then free a name before another channel takes it over.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate idSensorReceiveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // This runs before any channel point is touched. The method casts both lists to
            // CMSChannelList, so Trim throws InvalidCastException for any other list type.
            UpdateConsumptionGroups(delcompid, spbag, cfac, newList, oldList);

            // Filled by CompareListsAndUpdateEqualSharedProperties with the channels of the new
            // list that the old list does not contain, and read by the creation loop at the end.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
            // The main point serves as the marker that a channel's points exist. Only when it is
            // found are the nineteen companion points deleted and the candidate dropped from the
            // old list. If it is missing, the candidate stays in the old list and its companions
            // are left untouched.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "_Current [A]");
                if (sp != null)
                {
                    // Each point is first deleted from the network and then removed from the bag;
                    // every deletion below keeps the same order.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                    oldList.RemoveCandidate(candidate);

                    // Each companion is looked up by its own name and deleted only if present, so
                    // a channel that lacks some companions is still cleaned up. These suffixes
                    // must stay in step with the creation block below and with both rename lists
                    // in CompareListsAndUpdateEqualSharedProperties. A suffix added in one place
                    // but not the others leaves points behind or misses them.
                    String name = candidate.GetName() + "_LowerLimit";
                    SharedProperty sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_UpperLimit";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Power [W]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Current TRMS [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Current AC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Current DC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Maximum [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Maximum AC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Maximum DC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Minimum [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Minimum AC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Minimum DC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Hold [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Hold AC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Hold DC [A]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Overload";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Energy [kWh]";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_Info";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                    name = candidate.GetName() + "_IdentifySensor";
                    sp2 = spbag.GetSharedPropertyByInternalName(name);
                    if (sp2 != null)
                    {
                        cfac.DeleteSPFromNet(sp2);
                        spbag.RemoveSharedProperty(sp2);
                    }
                }
            }
            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            // NewCandidates holds only the channels of the new list that oldList.Contains
            // rejected, collected after the removals and renames above.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // The main point is the only one created with the candidate's own sending and
                // receiving types. Its SPID, stored on the candidate, is what a later rename of
                // this channel uses to address the point.
                SharedProperty sp = spbag.AddSharedProperty(
                    delcompid,
                    candidate.GetName() + "_Current [A]",
                    candidate.GetTypeSending(),
                    candidate.GetTypeReceiving(),
                    null,
                    null,
                    false,
                    false);
                // A null result skips the candidate entirely: no companions are created and the
                // candidate is not added to the old list. This loop therefore never records a
                // channel in the old list without its main point.
                if (sp != null)
                {
                    candidate.SetSPID(sp.SPID);

                    // Companion points take fixed types from CMSSPTypes rather than the
                    // candidate's types. Their results are not checked, so a failed companion add
                    // does not stop the candidate from being recorded.
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_LowerLimit",
                        CMSSPTypes.LowerLimitExceededTypeSending,
                        CMSSPTypes.LowerLimitExceededTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_UpperLimit",
                        CMSSPTypes.UpperLimitExceededTypeSending,
                        CMSSPTypes.UpperLimitExceededTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Power [W]",
                        CMSSPTypes.EstimatedPowerTypeSending,
                        CMSSPTypes.EstimatedPowerTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Current TRMS [A]",
                        CMSSPTypes.CurrentTrmsTypeSending,
                        CMSSPTypes.CurrentTrmsTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Current AC [A]",
                        CMSSPTypes.CurrentAcTypeSending,
                        CMSSPTypes.CurrentAcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Current DC [A]",
                        CMSSPTypes.CurrentDcTypeSending,
                        CMSSPTypes.CurrentDcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Maximum [A]",
                        CMSSPTypes.MaxCurrentTrmsTypeSending,
                        CMSSPTypes.MaxCurrentTrmsTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Maximum AC [A]",
                        CMSSPTypes.MaxCurrentAcTypeSending,
                        CMSSPTypes.MaxCurrentAcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Maximum DC [A]",
                        CMSSPTypes.MaxCurrentDcTypeSending,
                        CMSSPTypes.MaxCurrentDcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Minimum [A]",
                        CMSSPTypes.MinCurrentTrmsTypeSending,
                        CMSSPTypes.MinCurrentTrmsTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Minimum AC [A]",
                        CMSSPTypes.MinCurrentAcTypeSending,
                        CMSSPTypes.MinCurrentAcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Minimum DC [A]",
                        CMSSPTypes.MinCurrentDcTypeSending,
                        CMSSPTypes.MinCurrentDcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Hold [A]",
                        CMSSPTypes.HoldCurrentTrmsTypeSending,
                        CMSSPTypes.HoldCurrentTrmsTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Hold AC [A]",
                        CMSSPTypes.HoldCurrentAcTypeSending,
                        CMSSPTypes.HoldCurrentAcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Hold DC [A]",
                        CMSSPTypes.HoldCurrentDcTypeSending,
                        CMSSPTypes.HoldCurrentDcTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Overload",
                        CMSSPTypes.LineOvercurrentTypeSending,
                        CMSSPTypes.LineOvercurrentTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Energy [kWh]",
                        CMSSPTypes.EnergyConsumptionTypeSending,
                        CMSSPTypes.EnergyConsumptionTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_Info",
                        CMSSPTypes.ChannelInfoTypeSending,
                        CMSSPTypes.ChannelInfoTypeReceiving,
                        null,
                        null,
                        false,
                        false);
                    // idSensorReceiveHandler is passed only here, for the sensor identification
                    // point; every other point in this file is created with a null handler.
                    spbag.AddSharedProperty(
                        delcompid,
                        candidate.GetName() + "_IdentifySensor",
                        CMSSPTypes.IdentifySensorTypeSending,
                        CMSSPTypes.IdentifySensorTypeReceiving,
                        idSensorReceiveHandler,
                        null,
                        false,
                        false);
                    // Recording the candidate only after its points exist keeps the old list
                    // matching the bag for the next Trim.
                    oldList.AddCandidate(candidate);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps one double-typed combined point per non-empty group. A group found in the new list
        /// but in no old channel gets a new point. A group found only in old channels loses its
        /// point. A group present in both lists is left alone, even when all of its old channels
        /// are replaced by new ones in the same group.
        /// </summary>
        private static void UpdateConsumptionGroups(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList)
        {
            // Stops a group point from being added twice when several new channels share a group
            // the old list lacks. Example: new channels A and B are both in group G and no old
            // channel is in G. A adds "G_GroupCombined" and records G, so B's pass adds nothing.
            List<string> processedGroups = new List<string>();

            foreach (CMSChannel ch in ((CMSChannelList)newList).Values)
            {
                // The group is compared in its string form. The whole old list is scanned for each
                // new channel, so the cost grows with the product of the two list sizes.
                String newGroup = ch.Group.ToString();
                // A channel with an empty group belongs to no group and gets no combined point.
                if (newGroup != "")
                {
                    bool exist = false;
                    foreach (CMSChannel ch2 in ((CMSChannelList)oldList).Values)
                    {
                        String oldGroup = ch2.Group.ToString();
                        if (oldGroup.Equals(newGroup))
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist && !processedGroups.Contains(newGroup))
                    {
                        processedGroups.Add(ch.Group.ToString());
                        spbag.AddSharedProperty(
                            delcompid,
                            ch.Group.ToString() + "_GroupCombined",
                            typeof(double),
                            null,
                            null,
                            null,
                            false,
                            false);
                    }
                }
            }

            // The removal pass deletes only the points of groups that no channel of the new list
            // has, so points just added for new groups are kept.
            foreach (CMSChannel ch in ((CMSChannelList)oldList).Values)
            {
                // Same rule as on the adding side: an empty group never leads to a lookup or a
                // deletion.
                if (ch.Group != "")
                {
                    bool exist = false;
                    foreach (CMSChannel ch2 in ((CMSChannelList)newList).Values)
                    {
                        if (ch2.Group.Equals(ch.Group))
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        SharedProperty spcombi = spbag.GetSharedPropertyByInternalName(ch.Group.ToString() + "_GroupCombined");
                        if (spcombi != null)
                        {
                            cfac.DeleteSPFromNet(spcombi);
                            spbag.RemoveSharedProperty(spcombi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the old list against the new one. Each old candidate that the new list matches
        /// takes over the new candidate's data through CopyFrom and, if its name changed, has all
        /// twenty points renamed. Each old candidate without a match is appended to
        /// RemoveCandidates. Renames onto a name that is already taken are collected and handed to
        /// SwapNames in one call after the walk. Only then are the new list's candidates that the
        /// old list lacks put into NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag)
        {
            // Keyed by a point's current (old) name, with a SwapCandidate holding its SPID, old
            // name and new name. Setting an existing key through the indexer overwrites the
            // earlier entry.
            Hashtable changedNames = new Hashtable();

            IEnumerator e = oldList.GetSharedPropertyCandidateListEnumerator();
            while (e.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)e.Current;
                // GetCandidate decides which new candidate counts as the same channel; a null
                // result marks the old candidate as gone.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Both names are read before CopyFrom, since afterwards the old candidate may
                    // carry the new name and the change could no longer be seen.
                    string oldname = oldCandidate.GetName();
                    string newname = newCandidate.GetName();
                    oldCandidate.CopyFrom(newCandidate);
                    // Only a name change touches points. A matched candidate with an unchanged
                    // name keeps all its points and just takes over the new data.
                    if (oldname != newname)
                    {
                        // The name checked here is the new name of the main point, with its
                        // suffix. When it already exists, the rename of the main point is only
                        // recorded for the swap pass, not done at once.
                        if (spbag.ExistSharedProperty(newname + "_Current [A]"))
                        {
                            SwapCandidate swapcandidate = SwapCandidate.Create(
                                oldCandidate.GetSPID(),
                                oldname + "_Current [A]",
                                newname + "_Current [A]");
                            changedNames[oldname + "_Current [A]"] = swapcandidate;
                        }
                        else
                        {
                            // With the target name free, the rename happens at once. It is
                            // addressed by the SPID stored on the candidate together with the old
                            // name.
                            spbag.ChangeSharedPropertyName(
                                oldCandidate.GetSPID(),
                                oldname + "_Current [A]",
                                newname + "_Current [A]");
                        }

                        // list1 and list2 run in parallel: index i holds the same suffix under the
                        // old and the new name. Renaming Ch1 to Pump pairs "Ch1_Power [W]" with
                        // "Pump_Power [W]". A new suffix must go into the same position in both
                        // lists.
                        StringList list1 = new StringList();
                        list1.Add(oldname + "_Current [A]");
                        list1.Add(oldname + "_LowerLimit");
                        list1.Add(oldname + "_UpperLimit");
                        list1.Add(oldname + "_Power [W]");
                        list1.Add(oldname + "_Current TRMS [A]");
                        list1.Add(oldname + "_Current AC [A]");
                        list1.Add(oldname + "_Current DC [A]");
                        list1.Add(oldname + "_Maximum [A]");
                        list1.Add(oldname + "_Maximum AC [A]");
                        list1.Add(oldname + "_Maximum DC [A]");
                        list1.Add(oldname + "_Minimum [A]");
                        list1.Add(oldname + "_Minimum AC [A]");
                        list1.Add(oldname + "_Minimum DC [A]");
                        list1.Add(oldname + "_Hold [A]");
                        list1.Add(oldname + "_Hold AC [A]");
                        list1.Add(oldname + "_Hold DC [A]");
                        list1.Add(oldname + "_Overload");
                        list1.Add(oldname + "_Energy [kWh]");
                        list1.Add(oldname + "_Info");
                        list1.Add(oldname + "_IdentifySensor");

                        StringList list2 = new StringList();
                        list2.Add(newname + "_Current [A]");
                        list2.Add(newname + "_LowerLimit");
                        list2.Add(newname + "_UpperLimit");
                        list2.Add(newname + "_Power [W]");
                        list2.Add(newname + "_Current TRMS [A]");
                        list2.Add(newname + "_Current AC [A]");
                        list2.Add(newname + "_Current DC [A]");
                        list2.Add(newname + "_Maximum [A]");
                        list2.Add(newname + "_Maximum AC [A]");
                        list2.Add(newname + "_Maximum DC [A]");
                        list2.Add(newname + "_Minimum [A]");
                        list2.Add(newname + "_Minimum AC [A]");
                        list2.Add(newname + "_Minimum DC [A]");
                        list2.Add(newname + "_Hold [A]");
                        list2.Add(newname + "_Hold AC [A]");
                        list2.Add(newname + "_Hold DC [A]");
                        list2.Add(newname + "_Overload");
                        list2.Add(newname + "_Energy [kWh]");
                        list2.Add(newname + "_Info");
                        list2.Add(newname + "_IdentifySensor");

                        for (int i = 0; i < list1.Count; i++)
                        {
                            if (list1[i] != list2[i])
                            {
                                // Each point is found by its current internal name. The SPID and
                                // name for the rename are taken from the point itself, not from
                                // the candidate.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(list1[i]);
                                if (sp != null)
                                {
                                    // A target name still in use defers this rename to the swap
                                    // pass instead of renaming onto an existing name. Example:
                                    // channels A and B trade names. "A_Info" would become
                                    // "B_Info", which still exists, so an entry keyed "A_Info" is
                                    // stored for SwapNames.
                                    if (spbag.ExistSharedProperty(list2[i]))
                                    {
                                        SwapCandidate swapcandidate = SwapCandidate.Create(sp.SPID, sp.Name, list2[i]);
                                        changedNames[sp.Name] = swapcandidate;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, list2[i]);
                                    }
                                }
                                else
                                {
                                    // A missing point does not stop the loop; it is logged as a
                                    // warning and the remaining suffixes are still renamed.
                                    SimpleTrace.Warning("Shared Property not found: " + list1[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // All deferred renames go to SwapNames together, after every direct rename in the walk
            // has already freed or taken its name.
            SharedPropertyCandidateUtils.SwapNames(spbag, changedNames);

            // The new list is scanned only after the walk, so Contains is checked against old
            // candidates that already hold the new data from CopyFrom.
            e = newList.GetSharedPropertyCandidateListEnumerator();
            while (e.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)e.Current;
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }

        #endregion
    }
}
