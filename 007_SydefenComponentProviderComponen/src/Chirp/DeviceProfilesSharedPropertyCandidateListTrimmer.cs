/*
 * Brings the shared properties of Chirp devices in line with a changed device profile list. Trim
 * first deletes the properties of profiles that vanished from the new list.
 * CompareListsAndUpdateEqualSharedProperties then walks the remaining old candidates: it swaps
 * property sets when a matched candidate changes ProfileId, renames properties when a profile's
 * hierarchical name changes, and adds or deletes per-field properties. Finally, Trim creates
 * properties for new-list candidates still absent from the old list. Per device that lists its
 * ProfileId, a profile owns three downlink properties when it is top-level and one property per
 * field when it is not a container. oldList is edited in place, and matched old candidates copy
 * the new data.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Sydefen.ComponentModel.ComponentList;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    /// <summary>
    /// Holds no state; all work is done by static methods on the arguments passed in.
    /// </summary>
    public class DeviceProfilesSharedPropertyCandidateListTrimmer
    {


        /// <summary>
        /// Order matters: vanished profiles are removed first, then matching profiles are updated
        /// and renamed, then new ones added; afterwards oldList holds the same candidates as
        /// newList.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, ChirpDeviceList deviceChannelList, IComponentCommunicationFacade cfac)
        {

            // Both lists must be DeviceProfileList instances, or the casts throw. Profiles are
            // indexed twice: by the integer id used for ParentId links, and by the string
            // ProfileId that devices list.
            Dictionary<int, DeviceProfile> newProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
            Dictionary<int, DeviceProfile> oldProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);

            Dictionary<string, DeviceProfile> newProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)newList);
            Dictionary<string, DeviceProfile> oldProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)oldList);
            // Snapshots of the old profiles, so names built from them stay old while candidates
            // take new data during the comparison, and removals still find the old names.
            oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());
            oldProfilesByProfileId = oldProfilesByProfileId.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());

            //modified candidates for creating new SPs
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();

            //modified candidates for removing SPs
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Profiles gone from the new list lose their properties first, before a kept profile can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Iterates the separate RemoveCandidates list, so removing each candidate from oldList
            // at the end of the loop does not disturb the enumeration.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                DeviceProfile oldProfile = (DeviceProfile)candidate;

                foreach (ChirpDevice device in deviceChannelList.Values)
                {
                    // Only devices whose ProfileIds contain this profile own properties for it.
                    if (device.ProfileIds.Contains(oldProfile.ProfileId))
                    {
                        // A ParentId of -1 marks a top-level profile, which alone carries the
                        // trigger, current JSON and last-sent JSON downlink properties.
                        if (oldProfile.ParentId == -1)
                        {
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(device, oldProfile, "SpNameSuffixTriggerFieldsDownlink"));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(device, oldProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(device, oldProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
                        }
                        if (!oldProfile.IsContainer)
                        {
                            // Field names come from the cloned old snapshot. The profile used to
                            // build each property name is looked up again by ProfileId in that
                            // same snapshot, so the names match the ones created under the old
                            // configuration.
                            List<string> fields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldProfile, oldProfilesById, null);
                            DeviceProfile newProfile = oldProfilesByProfileId.ContainsKey(oldProfile.ProfileId) ? oldProfilesByProfileId[oldProfile.ProfileId] : null;
                            if (newProfile != null)
                                foreach (string field in fields)
                                {
                                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(device, newProfile, field));
                                }
                        }
                    }
                }

                // The candidate leaves oldList only after its properties have been removed.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed properties cannot collide with the properties of removed profiles.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, deviceChannelList, setValueReceiveHandler, triggerHandler, delcompid, cfac, newProfilesById, oldProfilesById, newProfilesByProfileId, oldProfilesByProfileId);

            // The comparison fills NewCandidates with every new-list candidate that oldList does
            // not contain after it has run.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                DeviceProfile newProfile = (DeviceProfile)candidate;
                foreach (ChirpDevice device in deviceChannelList.Values)
                {
                    if (device.ProfileIds.Contains(newProfile.ProfileId))
                    {
                        if (newProfile.ParentId == -1)
                        {
                            // The trigger property is registered with a null first type, an object
                            // type array and the trigger handler; the two JSON properties get a
                            // string type and no handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(device, newProfile, "SpNameSuffixTriggerFieldsDownlink"), null, new Type[] { typeof(object) }, triggerHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(device, newProfile, "SpNameSuffixFieldsDownlinkCurrentJson"), typeof(string), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(device, newProfile, "SpNameSuffixFieldsDownlinkLastSentJson"), typeof(string), null, null, null, false, false);
                        }

                        if (!newProfile.IsContainer)
                        {
                            List<string> fields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newProfile, newProfilesById, null);
                            // Here the profile used for property names is looked up by ProfileId
                            // in the new map. Each field is added in its own try block, so one
                            // failing name does not stop the rest.
                            DeviceProfile oldProfile = newProfilesByProfileId.ContainsKey(newProfile.ProfileId) ? newProfilesByProfileId[newProfile.ProfileId] : null;
                            if (oldProfile != null)
                                foreach (string field in fields)
                                {
                                    try
                                    {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(device, oldProfile, field), newProfile.GetTypeSending(), newProfile.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
                                    }
                                    catch { }

                                }
                        }
                    }
                }
                // Adding the candidate to oldList last keeps it out of oldList until its
                // properties exist.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Looks the property up by internal name, then deletes it from the network through cfac
        /// and afterwards from the bag. A missing property is only logged, and an exception is
        /// logged with its message and swallowed, so one failed removal never stops a caller's
        /// loop. The candidate is used only for its name in the log.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty removeSp = spbag.GetSharedPropertyByInternalName(spName);
                if (removeSp != null)
                {
                    cfac.DeleteSPFromNet(removeSp);
                    spbag.RemoveSharedProperty(removeSp);
                }
                else
                {
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate>
           NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, ChirpDeviceList deviceChannelList, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
           setValueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler, GetComponentIDDelegate delcompid,
           IComponentCommunicationFacade cfac, Dictionary<int, DeviceProfile> newProfilesById, Dictionary<int, DeviceProfile> oldProfilesById, Dictionary<string, DeviceProfile> newProfilesByProfileId, Dictionary<string, DeviceProfile> oldProfilesByProfileId)
        {
            #region Handling der Namensänderung

            // swapCandidateTable collects renames whose target name is already taken; SwapNames
            // applies them together after the loop. tmpOldProfilesById holds clones of the old
            // profiles, each carrying its new name when its id is still in the new list. Field
            // names computed from it therefore follow the old structure with the new naming.
            Hashtable swapCandidateTable = new Hashtable();
            Dictionary<int, DeviceProfile> tmpOldProfilesById = new Dictionary<int, DeviceProfile>();
            foreach (int p in oldProfilesById.Keys)
            {
                tmpOldProfilesById.Add(p, (DeviceProfile)oldProfilesById[p].Clone());
                if (newProfilesById.ContainsKey(p))
                    tmpOldProfilesById[p].Name = newProfilesById[p].Name;
            }
            IEnumerator EnumeratorCp = oldList.GetSharedPropertyCandidateListEnumerator();

            while (EnumeratorCp.MoveNext())
            {
                ISharedPropertyCandidate candOldCp = (ISharedPropertyCandidate)EnumeratorCp.Current;
                // The matching candidate from the new list, or null when the old one has no
                // counterpart.
                ISharedPropertyCandidate candNewCp = newList.GetCandidate(candOldCp);

                if (candNewCp != null)
                {
                    //Kanal gefunden. Backup Tauschen. Felder vergleichen. Wenn gleich, dann backup austauschen. Gucken ob Name geändert wurde. Den Namen wenn geändert, dann den neuen übernehmen

                    DeviceProfile oldProfile = (DeviceProfile)((DeviceProfile)candOldCp).Clone();
                    // Working on clones keeps these comparisons independent of the CopyFrom calls
                    // below, which overwrite the live old candidate.
                    DeviceProfile newProfile = (DeviceProfile)((DeviceProfile)candNewCp).Clone();

                    // A matched candidate with a different ProfileId is handled as a replacement.
                    // Devices listing the old ProfileId lose the old property set, and devices
                    // listing the new one gain a new set. Because of the else-if, a device listing
                    // both ids only loses properties in this pass.
                    if (!oldProfile.ProfileId.Equals(newProfile.ProfileId))
                    {
                        foreach (ChirpDevice channel in deviceChannelList.Values)
                        {
                            if (channel.ProfileIds.Contains(oldProfile.ProfileId))
                            {
                                //Device hat altes Profile

                                if (oldProfile.ParentId == -1)
                                {
                                    RemoveSp(candOldCp, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixTriggerFieldsDownlink"));
                                    RemoveSp(candOldCp, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                                    RemoveSp(candOldCp, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
                                }

                                if (!oldProfile.IsContainer)
                                {
                                    List<string> oldFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldProfile, oldProfilesById, null);

                                    // As in Trim, the naming profile is the old snapshot of the
                                    // same ProfileId.
                                    DeviceProfile newProfile2 = oldProfilesByProfileId.ContainsKey(oldProfile.ProfileId) ? oldProfilesByProfileId[oldProfile.ProfileId] : null;
                                    if (newProfile2 != null)
                                        foreach (string field in oldFields)
                                        {
                                            RemoveSp(candOldCp, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, newProfile2, field));
                                        }
                                }
                            }
                            else if (channel.ProfileIds.Contains(newProfile.ProfileId))
                            {
                                //Device hat neues Profil

                                if (newProfile.ParentId == -1)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixTriggerFieldsDownlink"), null, new Type[] { typeof(object) }, triggerHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixFieldsDownlinkCurrentJson"), typeof(string), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixFieldsDownlinkLastSentJson"), typeof(string), null, null, null, false, false);
                                }

                                if (!newProfile.IsContainer)
                                {
                                    List<string> newFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newProfile, newProfilesById, null);

                                    // Field properties are named from the new map's profile for
                                    // this ProfileId; failed additions are skipped.
                                    DeviceProfile oldProfile2 = newProfilesByProfileId.ContainsKey(newProfile.ProfileId) ? newProfilesByProfileId[newProfile.ProfileId] : null;
                                    if (oldProfile2 != null)
                                        foreach (string field in newFields)
                                        {
                                            try
                                            {
                                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile2, field), newProfile.GetTypeSending(), newProfile.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
                                            }
                                            catch { }
                                        }
                                }
                            }
                        }
                        // The old candidate takes the new data only after the property changes,
                        // which were computed from the clones.
                        candOldCp.CopyFrom(candNewCp);
                    }
                    else
                    {
                        // Hierarchical names join ancestor names with '#', so renaming a parent
                        // also counts as renaming each of its descendants. With parent "Room" and
                        // child "Temp", renaming the parent to "Hall" turns "Room#Temp" into
                        // "Hall#Temp".
                        string oldHierarchicalName = GetHierarchicalName(oldProfile, oldProfilesById, oldProfile.Name);
                        string newHierarchicalName = GetHierarchicalName(newProfile, newProfilesById, newProfile.Name);
                        candOldCp.CopyFrom(candNewCp);
                        if (oldHierarchicalName != newHierarchicalName)
                        {
                            //Profil wurde umbenannt. 

                            DeviceProfile newOldProfile = (DeviceProfile)newProfile.Clone();
                            newOldProfile.NumberOfElements = oldProfile.NumberOfElements;

                            StringList exist = new StringList();
                            StringList newlist = new StringList();

                            // exist and newlist are built in step: entry i of exist is a current
                            // property name, and entry i of newlist is the name it should get.
                            foreach (ChirpDevice channel in deviceChannelList.Values)
                            {
                                if (channel.ProfileIds.Contains(oldProfile.ProfileId))
                                {
                                    //Device hat altes Profil

                                    if (oldProfile.ParentId == -1)
                                    {
                                        exist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixTriggerFieldsDownlink"));
                                        newlist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixTriggerFieldsDownlink"));
                                        exist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                                        newlist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                                        exist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
                                        newlist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, newProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
                                    }

                                    if (!oldProfile.IsContainer)
                                    {
                                        List<string> oldProfileFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldProfile, oldProfilesById, null);

                                        List<string> newProfileFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newOldProfile, tmpOldProfilesById, null);

                                        DeviceProfile oldProfile2 = oldProfilesByProfileId.ContainsKey(oldProfile.ProfileId) ? oldProfilesByProfileId[oldProfile.ProfileId] : null;

                                        DeviceProfile newProfile2 = newProfilesByProfileId.ContainsKey(newProfile.ProfileId) ? newProfilesByProfileId[newProfile.ProfileId] : null;
                                        // Both lists skip names already present, and no field
                                        // names are added for a device when either ProfileId
                                        // lookup fails.
                                        if (oldProfile2 != null && newProfile2 != null)
                                            foreach (string field in oldProfileFields)
                                            {
                                                if (!exist.Contains(HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile2, field)))
                                                {
                                                    exist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, oldProfile2, field));
                                                }
                                            }
                                        if (oldProfile2 != null && newProfile2 != null)
                                            foreach (string field in newProfileFields)
                                            {
                                                if (!newlist.Contains(HelperFunctions.GetSpNameFromDeviceField(channel, newProfile2, field)))
                                                {
                                                    newlist.Add(HelperFunctions.GetSpNameFromDeviceField(channel, newProfile2, field));
                                                }
                                            }
                                    }
                                }
                            }

                            // Pairs are processed up to the length of the shorter list, and
                            // unchanged names are skipped. If the target name is free, the
                            // property is renamed at once. If another property already holds it,
                            // the rename is deferred as a swap keyed by the old name, so a later
                            // entry with the same old name replaces an earlier one.
                            for (int i = 0; i < exist.Count && i < newlist.Count; i++)
                            {
                                if (exist[i] != newlist[i])
                                {
                                    SharedProperty oldSp = spbag.GetSharedPropertyByInternalName(exist[i]);
                                    if (oldSp != null)
                                    {
                                        if (spbag.ExistSharedProperty(newlist[i]))
                                        {
                                            SwapCandidate swapCandidate = SwapCandidate.Create(oldSp.SPID, oldSp.Name, newlist[i]);
                                            swapCandidateTable[oldSp.Name] = swapCandidate;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(oldSp.SPID, oldSp.Name, newlist[i]);
                                        }
                                    }
                                    else
                                    {
                                        SimpleTrace.Warning("Shared Property not found: " + exist[i]);
                                    }
                                }
                            }
                        }

                        #region Kanal ist gleich geblieben. Properties vergleichen

                        // Field lists are compared after any renames. Giving the old clone the new
                        // name and using tmpOldProfilesById makes a pure rename produce identical
                        // lists, so only fields actually dropped or added show up.
                        List<string> newFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(newProfile, newProfilesById, null);

                        //Kanaleigenschaften vergleichen
                        oldProfile.Name = newProfile.Name;

                        List<string> oldFields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(oldProfile, tmpOldProfilesById, null);
                        foreach (string oldField in oldFields)
                        {
                            if (!(newFields.Contains(oldField)))
                            {
                                //Diese Kanaleigenschaft gibt es nicht mehr und muss gelöscht werden.
                                foreach (ChirpDevice channelLoop in deviceChannelList.Values)
                                {
                                    if (channelLoop.ProfileIds.Contains(oldProfile.ProfileId))
                                    {
                                        // The removal name is built from the old clone carrying
                                        // the new name, matching the properties as renamed above;
                                        // the device itself is passed only for the log message.
                                        string spNameToRemove = HelperFunctions.GetSpNameFromDeviceField(channelLoop, oldProfile, oldField);

                                        RemoveSp(channelLoop, spbag, cfac, spNameToRemove);
                                    }
                                }
                            }
                        }




                        // Each field that exists only in the new profile gets a property on every
                        // device listing the ProfileId, typed from the new profile; failures are
                        // skipped.
                        foreach (string newField in newFields)
                        {
                            if (!oldFields.Contains(newField))
                            {
                                //Diese Kanaleigenschaft ist neu und wird hinzugefügt.
                                foreach (ChirpDevice channelLoop in deviceChannelList.Values)
                                {
                                    if (channelLoop.ProfileIds.Contains(newProfile.ProfileId))
                                    {
                                        try
                                        {
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channelLoop, newProfile, newField), newProfile.GetTypeSending(), newProfile.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }

                        #endregion Kanal ist gleich geblieben. Properties vergleichen
                    }
                }
                else
                {
                    //Channel existiert nicht mehr in neuer Config und muss entfernt werden.
                    RemoveCandidates.Add(candOldCp);
                }
            }

            // Deferred swaps are applied only after every direct rename in the loop.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidateTable);

            //zu erstellende SP durchlaufen
            IEnumerator EnumeratorItem = newList.GetSharedPropertyCandidateListEnumerator();

            while (EnumeratorItem.MoveNext())
            {
                ISharedPropertyCandidate candItem = (ISharedPropertyCandidate)EnumeratorItem.Current;
                if (!oldList.Contains(candItem))
                {
                    NewCandidates.Add(candItem);
                }
            }
        }

        /// <summary>
        /// Builds the name by prefixing each ancestor's name, walking ParentId links until a
        /// ParentId is not found in profilesById. For Temp under Sensor under Room, the result is
        /// Room#Sensor#Temp.
        /// </summary>
        private static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name)
        {
            DeviceProfile parent = null;
            if (profilesById.ContainsKey(profile.ParentId))
            {
                parent = profilesById[profile.ParentId];
            }
            if (parent == null)
            {
                return name;
            }
            else
            {
                return GetHierarchicalName(parent, profilesById, parent.Name + "#" + name);
            }
        }
    }
}
#endregion
