/*
 * Brings the shared properties (data points) of the device channels in line with a replaced list
 * of parameter profiles. Trim first deletes the points of profiles that are gone and drops those
 * candidates from the old list. CompareListsAndUpdateEqualSharedProperties then updates profiles
 * found in both lists by re-creating, renaming, swapping, adding or removing points, and it
 * collects profiles that exist only in the new list. Trim then creates points for those and
 * appends them to the old list. A channel is affected only when its ParameterProfile equals a
 * profile's ProfileId, and each point name is built from the channel and a field name derived from
 * the profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.RestClient;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Layer.Communication.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;


namespace Sydefen.ComponentProvider.Components.RestClient
{
    /// <summary>
    /// Stateless helper; everything it changes (old candidate list, shared property bag, network
    /// registration) comes in through the parameters.
    /// </summary>
    public class ParameterProfilesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists must really be DeviceProfileList instances holding DeviceProfile candidates,
        /// or the casts throw. The old list is modified in place, and requestFieldValueRecived is
        /// attached to every point this pass creates for new profiles.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, 
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate requestFieldValueRecived, 
                                ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
                                ChannelList deviceChannelList, IComponentCommunicationFacade cfac)
        {
            // Keyed by numeric Id; these maps resolve ParentId links when point names and
            // hierarchical names are built.
            Dictionary<int, DeviceProfile> newProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
            Dictionary<int, DeviceProfile> oldProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);
            // Snapshot, so old names stay old while the candidates take new data.
            oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());

            // Keyed by the ProfileId string that channels refer to through ParameterProfile.
            Dictionary<string, DeviceProfile> newProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)newList);
            Dictionary<string, DeviceProfile> oldProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)oldList);


            // Filled by CompareListsAndUpdateEqualSharedProperties with new-list candidates that
            // the old list does not contain.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Remove redundant shared properties
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Each removed candidate is a profile from the old list, so its names are resolved
                // against the old Id map.
                DeviceProfile oldDevProf = (DeviceProfile)candidate;
                // Remove all sp properties resulting from device profiles
                if (oldDevProf.ParentId != -1) // no root element
                {
                    // Every channel whose ParameterProfile matches loses all points the profile
                    // produced for it.
                    foreach (Channel chl in deviceChannelList.Values) // for all devices to be subscribed
                    {
                        if (chl.ParameterProfile.Equals(oldDevProf.ProfileId)) // device is concerned
                        {
                            // The names come from the cloned old map, so they are the names under
                            // which the points were created.
                            List<string> relevantSps = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldDevProf, oldProfilesById);
                            foreach(string relSn in relevantSps)
                            {
                                // RemoveSp logs a missing point or a failing delete and continues,
                                // so one bad name does not stop the rest.
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromParameterField(chl, relSn));
                            }
                        }
                    }
                }
                // Runs for root profiles too (ParentId -1). Those never own points, but they still
                // leave the list.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, deviceChannelList, requestFieldValueRecived, delcompid, cfac, newProfilesById, oldProfilesById, newProfilesByProfileId, oldProfilesByProfileId);

            // Add new shared properties
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // Point creation mirrors the removal loop above, using the new Id map and the
                // profile's send/receive types.
                DeviceProfile newDevProfile = (DeviceProfile)candidate;
                if (newDevProfile.ParentId != -1) // no root element
                {
                    foreach (Channel chl in deviceChannelList.Values) // for all devices to be subscribed
                    {
                        if (chl.ParameterProfile.Equals(newDevProfile.ProfileId)) // device is concerned
                        {
                            List<string> relevantSps = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newDevProfile, newProfilesById);
                            foreach (string relSn in relevantSps)
                            {
                                try
                                {
                                    // A failing add, for example a name that already exists, is
                                    // only logged; the remaining names are still tried.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromParameterField(chl, relSn), newDevProfile.GetTypeSending(), newDevProfile.GetTypeReceiving(), requestFieldValueRecived);
                                }
                                catch(Exception exc)
                                {
                                    SimpleTrace.Error("RestClient Profiles Trimmer Exception adding sp " + relSn + ":" + exc.Message);
                                }
                            }
                        }
                    }
                }
                // The candidate joins the old list after its points exist, so the next Trim call
                // sees it as old.
                oldList.AddCandidate(candidate);
            }
        } // Trim()

        /// <summary>
        /// Deletes one point from the network first and then from the bag. A name not found in the
        /// bag, or an exception, is logged and swallowed. The candidate is used only for its name
        /// in the log text; callers also pass a Channel here.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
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
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
            }
        } // RemoveSp

        /// <summary>
        /// Walks the old list and handles each candidate that has a match in the new list, in one
        /// of two ways. A changed ProfileId re-creates all points. An unchanged ProfileId renames
        /// or swaps points whose hierarchical name moved, then adds or removes the names that
        /// differ structurally. Old candidates without a match are appended to RemoveCandidates,
        /// and new-list candidates that the old list lacks go into NewCandidates.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
                                                               ISharedPropertyBag spbag, ChannelList channelList, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler,
                                                               GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac,
                                                               Dictionary<int, DeviceProfile> newProfilesById, Dictionary<int, DeviceProfile> oldProfilesById, Dictionary<string, DeviceProfile> newProfilesByProfileId, Dictionary<string, DeviceProfile> oldProfilesByProfileId)
        {
            // Holds renames whose target name is still taken. SwapNames applies them together
            // after the loop, because a direct rename would collide with a point that has not
            // moved yet.
            Hashtable swapList = new Hashtable();
            // Old structure under new names. Example: old Id 5 "Temp" and new Id 5 "Temperature"
            // give a clone of the old profile named "Temperature". Name generation against this
            // map therefore shows pure renames without structural changes.
            Dictionary<int, DeviceProfile> oldProfilesByIdNewNames = new Dictionary<int, DeviceProfile>(); // if only change of names
            foreach (int profileId in oldProfilesById.Keys)
            {
                oldProfilesByIdNewNames.Add(profileId, (DeviceProfile)oldProfilesById[profileId].Clone());
                if (newProfilesById.ContainsKey(profileId))
                {
                    oldProfilesByIdNewNames[profileId].Name = newProfilesById[profileId].Name;
                }
            }

            // The loop changes candidates in place through CopyFrom but never adds to or removes
            // from the old list while enumerating it.
            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)it.Current;
                // Null when the new list holds no match for this old candidate.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Cloned because CopyFrom below overwrites oldCandidate; the clones keep the
                    // old and new states for comparison.
                    DeviceProfile oldDeviceProfile = (DeviceProfile)((DeviceProfile)oldCandidate).Clone();
                    DeviceProfile newDeviceProfile = (DeviceProfile)((DeviceProfile)newCandidate).Clone();

                    // A different ProfileId means other channels refer to the profile, so points
                    // are removed and created instead of renamed.
                    if (!oldDeviceProfile.ProfileId.Equals(newDeviceProfile.ProfileId)) // the profile has a new id and a new family member candidate
                    {
                        // parameter profile restructured
                        foreach(Channel chl in channelList.Values)
                        {
                            // Channels on the old id lose their points and channels on the new id
                            // gain them; channels on neither stay untouched.
                            if (chl.ParameterProfile.Equals(oldDeviceProfile.ProfileId)) // device is concerned -> remove all sps
                            {
                                List<string> relevantSps = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldDeviceProfile, oldProfilesById);
                                foreach (string relSn in relevantSps)
                                {
                                    RemoveSp(oldCandidate, spbag, cfac, HelperFunctions.GetSpNameFromParameterField(chl, relSn));
                                }
                            }
                            else if (chl.ParameterProfile.Equals(newDeviceProfile.ProfileId)) // device is concerned -> add all sps
                            {
                                List<string> relevantSps = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newDeviceProfile, newProfilesById);
                                foreach (string relSn in relevantSps)
                                {
                                    try
                                    {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromParameterField(chl, relSn), newDeviceProfile.GetTypeSending(), newDeviceProfile.GetTypeReceiving(), setValueReceiveHandler);
                                    }
                                    catch (Exception exc)
                                    {
                                        SimpleTrace.Error("RestClient Profiles Trimmer Exception adding sp " + relSn + ":" + exc.Message);
                                    }
                                }
                            }
                        }

                        // After this the old list entry carries the new data.
                        oldCandidate.CopyFrom(newCandidate); // swap SharedPropertyCandidates in list

                    }
                    else // profile id remains the same - check for structural changes
                    {
                        // Any change to this profile's name, an ancestor's name or its parent
                        // chain makes the two strings differ and starts the rename pass.
                        string oldHierchicalName = GetHierarchicalName(oldDeviceProfile, oldProfilesById, oldDeviceProfile.Name); // compute hierarchical name for old profile
                        string newHierchicalName = GetHierarchicalName(newDeviceProfile, newProfilesById, newDeviceProfile.Name); // compute hierarchical name for new profile

                        oldCandidate.CopyFrom(newCandidate); // swap SharedPropertyCandidates in list
                        if (oldHierchicalName != newHierchicalName) // hierachical structural changed -> swap only changed sp names
                        {
                            // New names and data, but the old element count, resolved below
                            // against the old structure.
                            DeviceProfile swappSpProfile = (DeviceProfile)newDeviceProfile.Clone();
                            // Keeps the old element count, so this profile yields as many names as
                            // the old one for the positional pairing below.
                            swappSpProfile.NumberOfElements = oldDeviceProfile.NumberOfElements;

                            StringList oldSpNames = new StringList();
                            StringList newSpNames = new StringList();

                            // calculate old sp names
                            foreach (Channel chl in channelList.Values)
                            {
                                // Containers are skipped; only leaf profiles contribute names to
                                // the rename pairing.
                                if (chl.ParameterProfile.Equals(oldDeviceProfile.ProfileId) && !oldDeviceProfile.IsContainer)
                                {
                                    List<string> oldSpNamesOfProfile = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldDeviceProfile, oldProfilesById);
                                    List<string> newSpNamesOfProfile = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(swappSpProfile, oldProfilesByIdNewNames);

                                    // Names are collected only when the ProfileId is present in
                                    // both lookup maps.
                                    DeviceProfile oldProf = oldProfilesByProfileId.ContainsKey(oldDeviceProfile.ProfileId) ? oldProfilesByProfileId[oldDeviceProfile.ProfileId] : null;
                                    DeviceProfile newProf = newProfilesByProfileId.ContainsKey(newDeviceProfile.ProfileId) ? newProfilesByProfileId[newDeviceProfile.ProfileId] : null;

                                    if (oldProf != null && newProf != null) 
                                    {
                                        foreach (string spName in oldSpNamesOfProfile)
                                        {
                                            // Duplicates are dropped while first-seen order is
                                            // kept, which the positional pairing below depends on.
                                            if (!oldSpNames.Contains(HelperFunctions.GetSpNameFromParameterField(chl, spName)))
                                            {
                                                oldSpNames.Add(HelperFunctions.GetSpNameFromParameterField(chl, spName));
                                            }
                                        }
                                        foreach (string spName in newSpNamesOfProfile)
                                        {
                                            if (!newSpNames.Contains(HelperFunctions.GetSpNameFromParameterField(chl, spName)))
                                            {
                                                newSpNames.Add(HelperFunctions.GetSpNameFromParameterField(chl, spName));
                                            }
                                        }
                                    }
                                }
                            }

                            // Pairs old and new data point names by position, so a channel's names
                            // must come out in matching order in both lists. Both are built from
                            // the old structure, so they have the same length.
                            for (int idx = 0; idx < oldSpNames.Count; idx++)
                            {
                                // Only differing pairs are touched. Example: old "Ch1.Temp" paired
                                // with new "Ch1.Temperature" renames that point, and equal pairs
                                // are skipped.
                                if (oldSpNames[idx] != newSpNames[idx])
                                {
                                    // The point is still under its old name here, because renames
                                    // in this pass are not applied until this pair.
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[idx]);
                                    if (sp != null)
                                    {
                                        // The target name is still taken, possibly by a point that
                                        // is itself about to be renamed, so the move is queued for
                                        // SwapNames.
                                        if (spbag.ExistSharedProperty(newSpNames[idx])) // exist target name
                                        {
                                            SwapCandidate swapCan = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[idx]);
                                            // Keyed by the current name, so a second queue entry
                                            // for the same point replaces the first.
                                            swapList[sp.Name] = swapCan;
                                            // will be swapped in short time - no action here
                                        }
                                        else // target name does not exist -> rename
                                        {
                                            // A free target name is renamed at once, keeping the
                                            // point's SPID.
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[idx]);
                                        }
                                    }
                                    else
                                    {
                                        // A missing point is only logged; its new name is not
                                        // created here.
                                        SimpleTrace.Warning("Shared Property not found: " + oldSpNames[idx]);
                                    }
                                }
                            }
                        }

                        // New names under the new structure are compared with old-structure names
                        // under new names. Pure renames cancel out, and only structural
                        // differences remain. Example: an element count going from 2 to 3 leaves
                        // one extra name to add.
                        List<string> newSpNamesAllAvail = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newDeviceProfile, newProfilesById);
                        // Safe to change because oldDeviceProfile is a clone, not the list entry.
                        oldDeviceProfile.Name = newDeviceProfile.Name; // switch name for comparison with old profile

                        List<string> oldSpNamesAllAvail = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldDeviceProfile, oldProfilesByIdNewNames);

                        // get all sps that need to be removed
                        foreach (string str in oldSpNamesAllAvail)
                        {
                            if (!newSpNamesAllAvail.Contains(str))
                            {
                                foreach (Channel chl in channelList.Values)
                                {
                                    if (chl.ParameterProfile.Equals(oldDeviceProfile.ProfileId))
                                    {
                                        // Removed for every channel on this profile; the channel
                                        // itself serves as the log label.
                                        RemoveSp(chl, spbag, cfac, HelperFunctions.GetSpNameFromParameterField(chl, str));
                                    }
                                }
                            }
                        }

                        // add all sps that need to be added
                        foreach (string str in newSpNamesAllAvail)
                        {
                            if (!oldSpNamesAllAvail.Contains(str))
                            {
                                foreach (Channel chl in channelList.Values)
                                {
                                    if (chl.ParameterProfile.Equals(newDeviceProfile.ProfileId))
                                    {
                                        // Add failures are ignored silently here, unlike the
                                        // logged failures elsewhere.
                                        try
                                        {
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromParameterField(chl, str), newDeviceProfile.GetTypeSending(), newDeviceProfile.GetTypeReceiving(), setValueReceiveHandler);
                                        }
                                        catch
                                        {
                                            // if the same namen appears twice - do not handle it
                                            // case there is an identical request and an identical responce - we drop the later one
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else // the old candidate does not exist anymore
                {
                    // Collected for the caller; the point deletion for these candidates happens in
                    // Trim's removal loop.
                    RemoveCandidates.Add(oldCandidate);
                }
            }
            // Runs once after every candidate is handled, so all queued swaps see the final
            // renamed state.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapList);



            // insert new candidates
            it = newList.GetSharedPropertyCandidateListEnumerator();
            // Anything in the new list that oldList.Contains does not report counts as new; Trim
            // creates its points and appends it.
            while (it.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)it.Current;
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        } // CompareListsAndUpdateEqualSharedProperties

        /// <summary>
        /// Builds "ancestor#...#parent#name" by recursing up the ParentId links, prepending each
        /// parent's name. It stops when the parent id is not in the map. Example: "Level" under
        /// "Tank", whose parent is missing, gives "Tank#Level".
        /// </summary>
        static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name)
        {
            DeviceProfile candidate = null;
            if (profilesById.ContainsKey(profile.ParentId))
            {
                candidate = profilesById[profile.ParentId];
            }
            // Registration Data is root node -> name is hierarchical name
            if (candidate == null)
            {
                return name;
            }
            return GetHierarchicalName(candidate, profilesById, candidate.Name + "#" + name);
        } // GetHierarchicalName()

        
    } // ParameterProfilesSharedPropertyCandidateListTrimmer
} // namespace
