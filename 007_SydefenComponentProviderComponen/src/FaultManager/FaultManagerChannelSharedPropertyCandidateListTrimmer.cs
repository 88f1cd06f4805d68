/*
 * Keeps the fault manager's shared properties in step with an edited channel list, where each
 * channel owns four shared properties whose names are built from the channel name and a folder
 * key. Trim is the entry point: it deletes the points of dropped channels and removes those
 * channels from the old list. It then calls CompareListsAndUpdateEqualSharedProperties to refresh
 * kept channels, rename their points and collect added channels. Finally it creates the four
 * points for each added channel and records it in the old list, which afterwards mirrors the new
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.FaultManager
{
    public class FaultManagerChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate passed in through newList or oldList is cast to
        /// FaultManagerMessageDefinition, so a candidate of another type throws
        /// InvalidCastException here.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate confirmReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate disableReceiveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // Filled only by CompareListsAndUpdateEqualSharedProperties and read afterwards by the
            // creation loop.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Each dropped channel can own up to four points; each one found is withdrawn from the
            // network through cfac before the bag removes it, and a missing one is skipped without
            // a warning.
            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                FaultManagerMessageDefinition fmmd = (FaultManagerMessageDefinition)rc;
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(
                    HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderAlarminput"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(
                    HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderViewNotifications"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(fmmd.Name,
                    "SpFolderConfirmations"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(fmmd.Name,
                    "SpFolderDisable"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                // This loop reads RemoveCandidates and changes only oldList, so removing from
                // oldList here does not disturb the loop.
                oldList.RemoveCandidate(rc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // NewCandidates holds only channels the old list did not contain, so each of them gets
            // its four points exactly once.
            foreach (ISharedPropertyCandidate nc in NewCandidates)
            {
                FaultManagerMessageDefinition mid = (FaultManagerMessageDefinition)nc;
                // The alarm input point takes its send and receive types from the channel and
                // passes incoming values to valueReceiveHandler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(mid.Name, "SpFolderAlarminput"),
                    nc.GetTypeSending(),
                    nc.GetTypeReceiving(),
                    valueReceiveHandler, null);

                // The view notification point only sends a bool and has no receive type or
                // handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(mid.Name, "SpFolderViewNotifications"),
                    typeof(bool), null, null, null);

                // The confirmation and disable points only receive, accepting either a
                // DataPointBooleanValue or a plain bool, and each passes values to its own
                // handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(mid.Name, "SpFolderConfirmations"), null,
                    new[] { typeof(DataPointBooleanValue), typeof(bool) }, confirmReceiveHandler,
                    null);

                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromChannelName(mid.Name, "SpFolderDisable"), null,
                    new[] { typeof(DataPointBooleanValue), typeof(bool) }, disableReceiveHandler, null);

                // Adding the channel to oldList here means the next Trim call sees it as an
                // existing channel.
                oldList.AddCandidate(nc);
            }
        }

        /// <summary>
        /// In Case DataPoint gets renamed only the Datapoint name has to be changed not
        /// the complete channel, so the LogValue and other configurations stay.
        /// - Isolates DatapointCandidates from eachother and checks if they have only
        /// a name change => A renames to B an B renames to A
        /// They get switched, LogValues stay
        /// - if a DatapointCandidate is in the oldlist but not in the newlist it will
        /// be put to the removelist and removed later
        /// - if a DatapointCandidate is in the newlist and not in the oldlist it will
        /// be put to the newlist and will be created in other function
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties
        (ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate>
                NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Collects renames whose target name is already taken, keyed by the point's current
            // name; assigning through the indexer means a repeated key replaces the earlier entry
            // instead of throwing.
            Hashtable SwapNames = new Hashtable();

            IEnumerator oEn = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oEn.MoveNext())
            {
                ISharedPropertyCandidate ocandidate = (ISharedPropertyCandidate)oEn.Current;
                // GetCandidate can return a new-list candidate whose name differs from
                // ocandidate's name, and that difference is the rename case handled below.
                ISharedPropertyCandidate ncandidate = newList.GetCandidate(ocandidate);
                if (ncandidate != null)
                {
                    //check if Name switched, log value can stay but Datapoint Name
                    //has to be switched
                    string CandidateOldName = ocandidate.GetName();
                    string CandidateNewName = ncandidate.GetName();

                    // Both names are read before CopyFrom, because afterwards ocandidate may
                    // already carry the new name.
                    ocandidate.CopyFrom(ncandidate);

                    // The four old and four new point names are built in the same folder order, so
                    // the same index in both lists refers to the same point of the channel.
                    if (CandidateOldName != CandidateNewName)
                    {
                        //because newlist does not give the old channel name
                        //all SpNames have to be reproduced
                        StringList oldname = new StringList();
                        StringList newname = new StringList();

                        oldname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateOldName, "SpFolderAlarminput"));
                        oldname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateOldName, "SpFolderViewNotifications"));
                        oldname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateOldName, "SpFolderConfirmations"));
                        oldname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateOldName, "SpFolderDisable"));

                        newname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateNewName, "SpFolderAlarminput"));
                        newname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateNewName, "SpFolderViewNotifications"));
                        newname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateNewName, "SpFolderConfirmations"));
                        newname.Add(HelperFunctions.GetSpNameFromChannelName(CandidateNewName, "SpFolderDisable"));

                        for (int i = 0; i < oldname.Count; i++)
                        {
                            if (oldname[i] != newname[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldname[i]);
                                if (sp != null)
                                {
                                    // A direct rename would clash if the target name still belongs
                                    // to another point. For example, if channel A becomes B while
                                    // channel B becomes A, then each target still exists at this
                                    // point, so both renames wait for the swap step.
                                    if (spbag.ExistSharedProperty(newname[i]))
                                    {
                                        SwapCandidate cand =
                                            SwapCandidate.Create(sp.SPID, sp.Name, newname[i]);

                                        SwapNames[sp.Name] = cand;
                                    }
                                    else
                                    {
                                        // When the target name is free, the point is renamed at
                                        // once and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newname[i]);
                                    }
                                }
                                else
                                {
                                    // A point that is missing under its old name is only traced;
                                    // the loop goes on with the remaining points.
                                    SimpleTrace.Warning("Shared Property not found: " + oldname[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates with no match in the new list are added to RemoveCandidates;
                    // Trim has already finished its removal loop by the time this method runs.
                    RemoveCandidates.Add(ocandidate);
                }
            }

            // Runs after every old candidate has been visited, so all points whose renames clash
            // are collected before any of them is renamed.
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapNames);

            IEnumerator nEn = newList.GetSharedPropertyCandidateListEnumerator();
            while (nEn.MoveNext())
            {
                ISharedPropertyCandidate ncandidate = (ISharedPropertyCandidate)nEn.Current;
                // Decided against oldList before Trim adds the new candidates to it, so a channel
                // is counted as new only if the old list does not contain it.
                if (!oldList.Contains(ncandidate))
                {
                    NewCandidates.Add(ncandidate);
                }
            }
        }
    }
}
