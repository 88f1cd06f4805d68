/*
 * Keeps the shared properties that a REST client's channels expose for response device profiles in
 * step when an old profile candidate list is brought up to date with a new one. Trim first deletes
 * the properties of candidates that the new list no longer has.
 * CompareListsAndUpdateEqualSharedProperties then handles candidates found in both lists: it moves
 * their properties to a new profile id, or renames and resizes them in place, and collects the
 * candidates that exist only in the new list. Trim finally creates properties for those new-only
 * candidates. A property name is built from each channel whose ResultProfile matches a profile,
 * combined with a path built from the profile's parents. Containers get string properties with a
 * JSON suffix, and other profiles get one property per name from their channel name list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RestClient;

namespace Sydefen.ComponentProvider.Components.RestClient
{
	/// <summary>
	/// Stateless: it has only static methods, and all state passes through the arguments. The old
	/// candidate list and the shared property bag are changed in place.
	/// </summary>
	public class ResponseProfilesSharedPropertyCandidateListTrimmer
	{
        /// <summary>
        /// The caller must pass lists that are DeviceProfileList instances, and candidates that are
        /// DeviceProfile objects, because every step casts to those types. The order is fixed:
        /// removals come first, then updates to matched candidates, then additions. After the call,
        /// oldList has lost the removed candidates and has gained the new-only ones.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, ChannelList deviceChannelList, IComponentCommunicationFacade cfac)
		{
            // Maps keyed by the numeric profile Id. They are used to walk parent chains when
            // building hierarchical property names.
            var newProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
            var oldProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);
            // Snapshot, so old names stay old while the candidates take new data.
            oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());
            // Maps keyed by the string ProfileId, the value that channels reference through
            // ResultProfile.
            var newProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)newList);
            var oldProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)oldList);

            // Filled by the comparison step with candidates that appear only in newList.
            List <ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the candidates that GetRemovedCandidates returns. The comparison step
            // may append more, but those are added only after the removal loop below has already
            // run.
            List <ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Each removed candidate is treated as a DeviceProfile. A candidate of any other
                // type makes this cast throw.
                DeviceProfile profile = (DeviceProfile)candidate;

                foreach (Channel channel in deviceChannelList.Values)
                {
                    // Only channels bound to this profile's ProfileId own properties derived from
                    // it. If no channel matches, nothing is deleted, but the candidate is still
                    // dropped from oldList.
                    if (channel.ResultProfile.Equals(profile.ProfileId))
                    {
                        if (profile.IsContainer)
                        {
                            // A profile with ParentId -1 gives an empty segment in place of its
                            // own name. DeviceProfiles_AddParentToNames receives the list by ref,
                            // and only its first entry is used afterwards. The old snapshot map is
                            // passed so the path matches the names under which the properties were
                            // created.
                            List<string> HierarchicalNames = new List<string> { profile.ParentId != -1 ? profile.Name : "" };
                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, oldProfilesById, ref HierarchicalNames);
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                            // An array container also has one property per element, besides the
                            // property for the container itself. For example, a container named
                            // "items" with 3 elements leads to 4 removals: the path for "items"
                            // plus the paths for "items[0]" through "items[2]".
                            if (profile.IsArray)
                            {
                                for (int i = 0; i < profile.NumberOfElements; i++)
                                {
                                    HierarchicalNames = new List<string> { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, oldProfilesById, ref HierarchicalNames);
                                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                }
                            }
                        }
                        else
                        {
                            // A non-container owns one property per name in this list. The old map
                            // is used so the names match what was created earlier.
                            List<string> spnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, oldProfilesById);
                            foreach (string name in spnames)
                            {
                                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, name));
                            }
                        }
                    }
                }
                // Taking the candidate out of oldList keeps the comparison step, which enumerates
                // oldList, from visiting it again.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, deviceChannelList, delcompid, cfac,
                newProfilesById, oldProfilesById, newProfilesByProfileId, oldProfilesByProfileId);

            // These candidates exist only in newList. Their names are resolved against
            // newProfilesById because they have no old counterpart.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                DeviceProfile profile = (DeviceProfile)candidate;

                foreach (Channel channel in deviceChannelList.Values)
                {
                    if (channel.ResultProfile.Equals(profile.ProfileId))
                    {
                        if (profile.IsContainer)
                        {
                            List<string> HierarchicalNames = new List<string> { profile.ParentId != -1 ? profile.Name : "" };
                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, newProfilesById, ref HierarchicalNames);
                            // Container properties are always typed as string and are named with
                            // the same JSON suffix that the removal path uses.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"),
                                typeof(string), null, null, null, false, false);
                            if (profile.IsArray)
                            {
                                for (int i = 0; i < profile.NumberOfElements; i++)
                                {
                                    HierarchicalNames = new List<string> { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, newProfilesById, ref HierarchicalNames);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"),
                                          typeof(string), null, null, null, false, false);
                                }
                            }
                        }
                        else
                        {
                            // Leaf properties take their type from GetTypeSending on the profile,
                            // not a fixed string type.
                            List<string> spnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, newProfilesById);
                            foreach (string name in spnames)
                            {
                                // Each add has its own try block, so one failing name is logged
                                // and the remaining names are still created.
                                try
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, name), profile.GetTypeSending(), null, null, null, false, false);
                                }
                                catch (Exception e)
                                {
                                    SimpleTrace.Error(string.Format("RestClient Profiles Trimmer Exception adding sp {0}:{1}", name, e.Message));
                                }
                            }
                        }
                    }
                }
                // Adding the candidate after its properties exist brings oldList in line with
                // newList for this candidate.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes one property by internal name. It deletes it from the net first, through the
        /// communication facade, and then removes it from the bag. A missing property or any
        /// exception is only traced, so a removal loop always continues with its next name.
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
                    // Finding no property is not treated as fatal. The name may never have been
                    // created, for example when an earlier add for that name failed.
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList and matches each candidate with its counterpart in newList. If the
        /// ProfileId changed, it deletes the old properties and creates new ones. If the ProfileId
        /// is the same but the hierarchical name changed, it renames the existing properties so
        /// their SPIDs are kept. In that case it also reconciles names that appear or disappear
        /// between the two structures. Old candidates with no counterpart go to RemoveCandidates,
        /// and new-only candidates go to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            ChannelList channelList,
			GetComponentIDDelegate delcompid,
			IComponentCommunicationFacade cfac,
            Dictionary<int, DeviceProfile> newProfilesById,
            Dictionary<int, DeviceProfile> oldProfilesById,
            Dictionary<string, DeviceProfile> newProfilesByProfileId,
            Dictionary<string, DeviceProfile> oldProfilesByProfileId)
        {
            // Keyed by the old property name and holding a SwapCandidate. This collects renames
            // whose target name is already taken, so they can be resolved together once all direct
            // renames are done.
            Hashtable swapNamesNeeded = new Hashtable();

            // Clones of the old profiles that carry the new names wherever the Id still exists.
            // Names built from this map follow the old structure but use the new labels, so they
            // line up with the old names index by index.
            Dictionary<int, DeviceProfile> oldProfilesByIdWithNewName = new Dictionary<int, DeviceProfile>();
            foreach(int oldid in oldProfilesById.Keys)
            {
                oldProfilesByIdWithNewName.Add(oldid, (DeviceProfile)oldProfilesById[oldid].Clone());
                if (newProfilesById.ContainsKey(oldid))
                {
                    oldProfilesByIdWithNewName[oldid].Name = newProfilesById[oldid].Name;
                }
            }

            
            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oscandidate = (ISharedPropertyCandidate)enumerator.Current;
                // Looks up the counterpart of the old candidate in newList. Null means the
                // candidate no longer exists.
                ISharedPropertyCandidate nscandidate = newList.GetCandidate(oscandidate);
                if (nscandidate != null)
                {
                    // The work below uses clones, because CopyFrom later overwrites oscandidate,
                    // and oldp.Name is changed further down.
                    DeviceProfile oldp = (DeviceProfile)((DeviceProfile)oscandidate).Clone();
                    DeviceProfile newp = (DeviceProfile)((DeviceProfile)nscandidate).Clone();
                    // A different ProfileId means channels refer to a different profile, so the
                    // properties cannot be renamed. They are deleted and created again.
                    if (!oldp.ProfileId.Equals(newp.ProfileId))
                    {
                        foreach (Channel channel in channelList.Values)
                        {
                            // A channel bound to the old ProfileId has its old properties deleted.
                            // Because this is an if/else-if, a channel that matches the old
                            // ProfileId never reaches the add branch for the new one.
                            if (channel.ResultProfile.Equals(oldp.ProfileId))
                            {
                                if (oldp.IsContainer)
                                {
                                    List<string> HierarchicalNames = new List<string> { oldp.ParentId != -1 ? oldp.Name : "" };
                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(oldp, oldProfilesById, ref HierarchicalNames);
                                    RemoveSp(oscandidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                    if (oldp.IsArray)
                                    {
                                        for (int i = 0; i < oldp.NumberOfElements; i++)
                                        {
                                            HierarchicalNames = new List<string> { oldp.ParentId != -1 ? string.Format("{0}[{1}]", oldp.Name, i) : "" };
                                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(oldp, oldProfilesById, ref HierarchicalNames);
                                            RemoveSp(oscandidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> spnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldp, oldProfilesById);
                                    foreach (string name in spnames)
                                    {
                                        RemoveSp(oscandidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, name));
                                    }
                                }
                            }
                            else if (channel.ResultProfile.Equals(newp.ProfileId))
                            {
                                if (newp.IsContainer)
                                {
                                    List<string> HierarchicalNames = new List<string> { newp.ParentId != -1 ? newp.Name : "" };
                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(newp, newProfilesById, ref HierarchicalNames);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"),
                                            typeof(string), null, null, null, false, false);
                                    if (newp.IsArray)
                                    {
                                        for (int i = 0; i < newp.NumberOfElements; i++)
                                        {
                                            HierarchicalNames = new List<string> { newp.ParentId != -1 ? string.Format("{0}[{1}]", newp.Name, i) : "" };
                                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(newp, newProfilesById, ref HierarchicalNames);
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"),
                                                    typeof(string), null, null, null, false, false);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> spnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newp, newProfilesById);
                                    foreach (string name in spnames)
                                    {
                                        try
                                        {
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, name), newp.GetTypeSending(), null, null, null, false, false);
                                        }
                                        catch (Exception e)
                                        {
                                            SimpleTrace.Error(string.Format("RestClient Profiles Trimmer Exception adding sp {0}:{1}", name, e.Message));
                                        }
                                    }
                                }
                            }
                        }
                        // The copy happens after the property work, because that work reads the
                        // pre-update values from the oldp and newp clones.
                        oscandidate.CopyFrom(nscandidate);
                    }
                    else
                    {
                        // Example: a profile "temp" whose parent is "root", and "root" has a
                        // ParentId that is not a key in the map. This gives "root#temp". A rename
                        // anywhere along the chain therefore changes the full name.
                        string oldFullName = GetHierarchicalName(oldp, oldProfilesById, oldp.Name); 
                        string newFullName = GetHierarchicalName(newp, newProfilesById, newp.Name);
                        
                        // The old candidate takes the new data at this point, while oldp and newp
                        // still hold the state before the update for the name comparison.
                        oscandidate.CopyFrom(nscandidate);
                        if (oldFullName != newFullName)
                        {
                            // The new profile with the old element count gives a new-name list of
                            // the same length as the old-name list, so entry i of each refers to
                            // the same property.
                            DeviceProfile newProfileWithOldNumberOfElements = (DeviceProfile)newp.Clone();
                            newProfileWithOldNumberOfElements.NumberOfElements = oldp.NumberOfElements;

                            // oldList1 and newList1 are filled in step, and entries at the same
                            // index are a rename pair: old name to new name. Names already present
                            // are skipped, so a property shared by several channels is renamed
                            // only once.
                            StringList oldList1 = new StringList();
                            StringList newList1 = new StringList();
                            foreach (Channel channel in channelList.Values)
                            {
                                if (channel.ResultProfile.Equals(oldp.ProfileId))
                                {
                                    if (oldp.IsContainer)
                                    {
                                        List<string> HierarchicalNames = new List<string> { oldp.ParentId != -1 ? oldp.Name : "" };
                                        CommonHelperFunctions.DeviceProfiles_AddParentToNames(oldp, oldProfilesById, ref HierarchicalNames);
                                        if (!oldList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson")))
                                        {
                                            oldList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                        }
                                        HierarchicalNames = new List<string> { newp.ParentId != -1 ? newp.Name : "" };
                                        CommonHelperFunctions.DeviceProfiles_AddParentToNames(newp, newProfilesById, ref HierarchicalNames);
                                        if (!newList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson")))
                                        {
                                            newList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                        }
                                        if (oldp.IsArray)
                                        {
                                            for (int i = 0; i < oldp.NumberOfElements; i++)
                                            {
                                                HierarchicalNames = new List<string> { oldp.ParentId != -1 ? string.Format("{0}[{1}]", oldp.Name, i) : "" };
                                                CommonHelperFunctions.DeviceProfiles_AddParentToNames(oldp, oldProfilesById, ref HierarchicalNames);
                                                if (!oldList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson")))
                                                {
                                                    oldList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                                }
                                                HierarchicalNames = new List<string> { newp.ParentId != -1 ? string.Format("{0}[{1}]", newp.Name, i) : "" };
                                                CommonHelperFunctions.DeviceProfiles_AddParentToNames(newp, newProfilesById, ref HierarchicalNames);
                                                if (!newList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson")))
                                                {
                                                    newList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, HierarchicalNames.First(), "SpNameSuffixJson"));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> HierarchicalNames1 = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldp, oldProfilesById);
                                        // The new names are taken from the old-structure map that
                                        // carries new names. This way a name changes only through
                                        // renaming, not through added or removed elements; those
                                        // are handled further down.
                                        List<string> HierarchicalNames2 = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newProfileWithOldNumberOfElements, oldProfilesByIdWithNewName);
                                        // Names are collected only when both the old and the new
                                        // ProfileId resolve in their maps. Otherwise this channel
                                        // adds nothing to the rename lists.
                                        DeviceProfile oldpRootProfile = oldProfilesByProfileId.ContainsKey(oldp.ProfileId) ? oldProfilesByProfileId[oldp.ProfileId] : null;
                                        DeviceProfile newpRootProfile = newProfilesByProfileId.ContainsKey(newp.ProfileId) ? newProfilesByProfileId[newp.ProfileId] : null;
                                        if (oldpRootProfile != null && newpRootProfile != null)
                                        {
                                            foreach (string name in HierarchicalNames1)
                                            {
                                                if(!oldList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, name)))
                                                {
                                                    oldList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, name));
                                                }
                                            }
                                            foreach (string name in HierarchicalNames2)
                                            {
                                                if(!newList1.Contains(HelperFunctions.GetSpNameFromResponseField(channel, name)))
                                                {
                                                    newList1.Add(HelperFunctions.GetSpNameFromResponseField(channel, name));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            
                            for (int i = 0; i < oldList1.Count; i++)
                            {
                                if(oldList1[i] != newList1[i]) // it could be equal if they are parents profiles and inside the profiles the channels names are different
                                {
                                    SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(oldList1[i]);
                                    if (oldsp != null)
                                    {
                                        // If the target name is already used by another property,
                                        // renaming now would collide, so the rename is deferred to
                                        // the swap step.
                                        if(spbag.ExistSharedProperty(newList1[i]))
                                        {
                                            SwapCandidate swc = SwapCandidate.Create(oldsp.SPID, oldsp.Name, newList1[i]);
                                            swapNamesNeeded[oldsp.Name] = swc;
                                        }
                                        else
                                        {
                                            // A direct rename keeps the property's SPID and
                                            // changes only its name.
                                            spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newList1[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A rename whose source property is missing is only
                                        // logged, and the other pairs continue.
                                        SimpleTrace.Warning("Shared Property not found: " + oldList1[i]);
                                    }
                                }
                            }
                        }

                        // Names for the new structure, under the new names.
                        List<string> spnewallnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newp, newProfilesById);
                        // With the name copied over, spoldallnames below differs from
                        // spnewallnames only where the structure differs, not by renaming. For
                        // example, an old set {a, b, c} against a new set {a, b, d} removes c and
                        // adds d.
                        oldp.Name = newp.Name;
                        List<string> spoldallnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldp, oldProfilesByIdWithNewName);
                        // Names that exist only in the old structure are deleted for every channel
                        // bound to the old ProfileId. The channel itself is passed as the
                        // candidate, but it is used only for logging.
                        foreach (string name in spoldallnames)
                        {
                            if(!spnewallnames.Contains(name))
                            {
                                foreach (Channel channel in channelList.Values)
                                {
                                    if (channel.ResultProfile.Equals(oldp.ProfileId))
                                    {
                                        RemoveSp(channel, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, name));
                                    }
                                }
                            }
                        }
                        // Names that exist only in the new structure are created. Failures are
                        // ignored here, so an existing name or a bad type does not stop the loop.
                        foreach (string name in spnewallnames)
                        {
                            if (!spoldallnames.Contains(name))
                            {
                                foreach (Channel channel in channelList.Values)
                                {
                                    if (channel.ResultProfile.Equals(newp.ProfileId))
                                    {
                                        try
                                        {
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, name), newp.GetTypeSending(), null, null, null, false, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    // An old candidate with no counterpart is queued for removal. Trim's removal
                    // loop has already finished by the time this runs.
                    RemoveCandidates.Add(oscandidate);
                }
            }

            // Deferred renames are applied after every direct rename, so names freed by those
            // renames can be reused.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapNamesNeeded); 

            // Runs after all old candidates are handled. Any newList candidate that oldList does
            // not contain is new, and Trim creates it afterwards.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }
        }

        /// <summary>
        /// Builds the full name by prepending each ancestor's name with "#" and recursing until the
        /// parent Id is no longer a key in the map. A chain of parent ids that loops back on itself
        /// would recurse without end.
        /// </summary>
        private static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name)
        {
            DeviceProfile p = null;
            if (profilesById.ContainsKey(profile.ParentId))
            {
                p = profilesById[profile.ParentId];
            }
            // The top of the chain has been reached, so the name that has built up so far is the
            // result.
            if(p == null)
                return name;
            return GetHierarchicalName(p, profilesById, p.Name + "#" + name);
        }

    }
}
