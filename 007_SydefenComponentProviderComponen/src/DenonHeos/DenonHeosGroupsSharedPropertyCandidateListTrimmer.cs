/*
 * Keeps the shared properties of Denon HEOS groups in step with a freshly read group list. Trim
 * takes the new list and the list already published and deletes the volume points of each group it
 * finds removed. CompareListsAndUpdateEqualSharedProperties then refreshes groups present in both
 * lists and renames their points when a group's name changed. Last, Trim registers points for each
 * group not seen before. oldList is edited in place as groups are removed and added, so it tracks
 * the groups that have points. RemoveSp deletes a single point and logs failures instead of
 * throwing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DenonHeos;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.DenonHeos
{
    public class DenonHeosGroupsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each group owns five points whose names are built from the group name plus a suffix:
        /// volume level, volume up, volume down, mute and mute toggle. The four handlers are wired
        /// to these points, with up and down sharing one handler.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, 
            ReceivedValueFromCommunicationFrameworkDelegate volumeReceiveHandler,
            ReceivedValueFromCommunicationFrameworkDelegate volumeUpDownReceiveHandler,
            ReceivedValueFromCommunicationFrameworkDelegate volumeMuteReceiveHandler,
            ReceivedValueFromCommunicationFrameworkDelegate volumeMuteToggleReceiveHandler, 
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with groups in newList that
            // oldList does not contain.
            List<ISharedPropertyCandidate> addCandidateList = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidateList = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidateList.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in removeCandidateList)
            {
                DenonHeosGroup izone = (DenonHeosGroup)candidate;
                // These suffixes must match the ones used when points are added below and renamed
                // in CompareListsAndUpdateEqualSharedProperties, or the lookup by internal name
                // fails and only a trace entry is left.
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "GroupVolume"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeUp"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeDown"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeMute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeMuteToggle"));
                // Dropping the group from oldList keeps the comparison that follows from treating
                // it as a matched group.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, addCandidateList, removeCandidateList, spbag);

            foreach (ISharedPropertyCandidate candidate in addCandidateList)
            {
                DenonHeosGroup izone = (DenonHeosGroup)candidate;
                // The level point carries a byte value and accepts a byte. Up, down and mute
                // toggle have no value type and accept only a bool, while mute both holds and
                // accepts a bool.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "GroupVolume"),
                    typeof(byte), new[] { typeof(byte) }, volumeReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeUp"), null,
                    new[] { typeof(bool)}, volumeUpDownReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeDown"), null,
                    new[] { typeof(bool)}, volumeUpDownReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeMute"),
                    typeof(bool), new[] { typeof(bool)}, volumeMuteReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetSpNameFromGroupName(izone.Name, "SpSuffix_GroupVolumeMuteToggle"), null,
                    new[] { typeof(bool) }, volumeMuteToggleReceiveHandler, null, false, false);
                // Recording the group in oldList makes it count as existing on the next call, so
                // its points are not added a second time.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Removes one point, looked up by internal name, from the network and from the bag. A
        /// missing point or an exception is only traced, so the caller's remaining removals still
        /// run.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The network deletion gets the SharedProperty object while it is still held
                    // in the bag, ahead of the local removal.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                    SimpleTrace.Error("Denon HEOS Group Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Denon HEOS Group Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
            }
        }

        /// <summary>
        /// Walks oldList and matches each entry against newList. Matched groups get the new data
        /// copied in and, if renamed, have their five points renamed pair by pair; unmatched ones
        /// are appended to RemoveCandidates. Groups new in newList are then collected into
        /// NewCandidates.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Holds renames whose target name is already taken, keyed by the current point name; a
            // second entry with the same key overwrites the first.
            Hashtable swapCandidates = new Hashtable();
            IEnumerator enu = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enu.MoveNext())
            {
                ISharedPropertyCandidate oldcand = (ISharedPropertyCandidate)enu.Current;
                ISharedPropertyCandidate newcand = newList.GetCandidate(oldcand);
                if (newcand != null)
                {
                    // vorhandenen Candidaten anpassen
                    DenonHeosGroup oldgr = (DenonHeosGroup)oldcand;
                    DenonHeosGroup newgr = (DenonHeosGroup)newcand;
                    
                    // Both names are read before CopyFrom, so oldname still holds the name the
                    // existing points were created with.
                    string oldname = oldcand.GetName();
                    string newname = newcand.GetName();
                    oldcand.CopyFrom(newcand);
                    
                    if (oldname != newname)
                    {
                        StringList oldnames = new StringList();
                        oldnames.Add(HelperFunctions.GetSpNameFromGroupName(oldname, "GroupVolume"));
                        oldnames.Add(HelperFunctions.GetSpNameFromGroupName(oldname, "SpSuffix_GroupVolumeUp"));
                        oldnames.Add(HelperFunctions.GetSpNameFromGroupName(oldname, "SpSuffix_GroupVolumeDown"));
                        oldnames.Add(HelperFunctions.GetSpNameFromGroupName(oldname, "SpSuffix_GroupVolumeMute"));
                        oldnames.Add(HelperFunctions.GetSpNameFromGroupName(oldname, "SpSuffix_GroupVolumeMuteToggle"));

                        StringList newnames = new StringList();
                        newnames.Add(HelperFunctions.GetSpNameFromGroupName(newname, "GroupVolume"));
                        newnames.Add(HelperFunctions.GetSpNameFromGroupName(newname, "SpSuffix_GroupVolumeUp"));
                        newnames.Add(HelperFunctions.GetSpNameFromGroupName(newname, "SpSuffix_GroupVolumeDown"));
                        newnames.Add(HelperFunctions.GetSpNameFromGroupName(newname, "SpSuffix_GroupVolumeMute"));
                        newnames.Add(HelperFunctions.GetSpNameFromGroupName(newname, "SpSuffix_GroupVolumeMuteToggle"));

                        // Index i pairs the same suffix in both lists, so point i built from the
                        // old name becomes point i built from the new name.
                        for (int i = 0; i < oldnames.Count; i++)
                        {
                            if (oldnames[i] != newnames[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldnames[i]);
                                if (sp != null)
                                {
                                    // Renaming at once would clash with a point that still has
                                    // that name. Example: groups A named X and B named Y come back
                                    // with their names swapped. When A is handled, the Y names
                                    // still belong to B; when B is handled, the X names still
                                    // belong to A. So both are recorded here and exchanged
                                    // together after the loop.
                                    if ( spbag.ExistSharedProperty(newnames[i])) // Name schon belegt, daher später tauschen
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newnames[i]);
                                        swapCandidates[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point, identified by its
                                        // SPID, is given the new name straight away.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newnames[i]);
                                    }
                                }
                                else
                                    SimpleTrace.Warning("Shared Property not found: " + oldnames[i]);
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldcand);    // alten candidaten austragen
                }
            }

            // vertauschungen durchführen
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);

            // Anything newList holds that oldList lacks at this point, after the removals made by
            // Trim, is a new group for which Trim will create points.
            enu = newList.GetSharedPropertyCandidateListEnumerator();
            while (enu.MoveNext())
            {
                ISharedPropertyCandidate newcand = (ISharedPropertyCandidate)enu.Current;
                // Matching here goes through oldList.Contains, whereas the first loop matched
                // through newList.GetCandidate.
                if (!oldList.Contains(newcand))
                    NewCandidates.Add(newcand);
            }
        }
    }
}
