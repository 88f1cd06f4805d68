/*
 * Reconciles the device profiles in an MQTT broker's old candidate list with a new list, and keeps
 * the shared properties created per channel in step with them. Trim handles the lists in a fixed
 * order. Profiles that disappeared lose their properties first.
 * CompareListsAndUpdateEqualSharedProperties then updates the profiles found in both lists: it
 * rebuilds properties when a profile id changes, renames them when a hierarchical name changes,
 * and adds or removes the difference in property names. Finally, profiles that are new get their
 * properties. Property names are always built per channel from the profile's field names, so only
 * channels whose ProfileId matches a profile are touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;


namespace Sydefen.ComponentProvider.Components.MqttBroker {

    /// <summary>
    /// Stateless; every call passes in the bag, the lists and the facade it works on, and oldList
    /// is mutated in place so it ends up holding the new candidates.
    /// </summary>
    public class ProfilesSharedPropertyCandidateListTrimmer {

        /// <summary>
        /// Removal, then update and rename, then addition: this order frees property names before
        /// any renamed or new property may claim them.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, MqttBrokerChannelList deviceChannelList, IComponentCommunicationFacade cfac) {
            // The maps by numeric id feed the parent-chain lookups that build hierarchical
            // property names; the old map is read from oldList before anything is removed from it.
            Dictionary<int, DeviceProfile> newProfilesById = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
            Dictionary<int, DeviceProfile> oldProfilesById = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);
            // Snapshot, so old names stay old while the candidates take new data.
            oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());
            // The maps by ProfileId are only used to decide whether a renamed profile's properties
            // take part in the name swap.
            Dictionary<string, DeviceProfile> newProfilesByProfileId = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)newList);
            Dictionary<string, DeviceProfile> oldProfilesByProfileId = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)oldList);

            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // A removed profile with ParentId -1 gets no property removal here, but it is still
            // taken out of oldList.
            foreach (ISharedPropertyCandidate pc in RemoveCandidates) {

                DeviceProfile dev = (DeviceProfile)pc;
                if (dev.ParentId != -1) {
                    foreach (MqttBrokerChannel ch in deviceChannelList.Values) {
                        if (ch.ProfileId.Equals(dev.ProfileId)) {
                            // The names come from the cloned old map, so the names deleted are the
                            // ones under which the properties were created.
                            List<string> spnames = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dev, oldProfilesById);
                            foreach (string spname in spnames) {
                            RemoveSp(pc, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(ch, spname));

                            }

                        }

                    }

                }
                oldList.RemoveCandidate(pc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, deviceChannelList, setValueReceiveHandler, delcompid, cfac, newProfilesById, oldProfilesById, newProfilesByProfileId, oldProfilesByProfileId);


            // NewCandidates is filled at the end of the comparison with every candidate of newList
            // that oldList does not contain.
            foreach (ISharedPropertyCandidate pc in NewCandidates) {
                DeviceProfile dev = (DeviceProfile)pc;
                if (dev.ParentId != -1) {


                    foreach (MqttBrokerChannel ch in deviceChannelList.Values) {
                        if (ch.ProfileId.Equals(dev.ProfileId)) {
                            List<string> spnames = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dev, newProfilesById);
                            foreach (string spname in spnames) {

                                // Each add is guarded on its own, so one failing name is logged
                                // and the remaining names and candidates are still processed.
                                try {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(ch, spname), dev.GetTypeSending(), dev.GetTypeReceiving(), setValueReceiveHandler, null, false, false);

                                } catch (Exception exsp) {
                                    SimpleTrace.Error("MqttBroker Profiles Trimmer Exception adding sp " + spname + ":" + exsp.Message);
                                }
                            }
                        }

                    }

                }
                // Adding the candidate to oldList makes oldList hold everything newList holds once
                // Trim returns.
                oldList.AddCandidate(pc);
            }



        }



        /// <summary>
        /// Deletes the property from the network before removing it from the bag. A missing
        /// property or a thrown exception is only traced, so the calling loops always continue. The
        /// candidate is used only for its name in the trace.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
            try {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null) {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                } else {
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            } catch (Exception exr) {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exr.Message);
            }
        }




        /// <summary>
        /// compares the two shared property candidate lists
        /// NewCandidates contains all candidates from newList that are not existent in oldList
        /// RemoveCandidates contains all candiadtes from oldList that are not existent in newList
        /// Candidates that are existent in both lists are updated from newList.
        /// The method also handles moving and renaming of devices
        /// </summary>
        /// <param name="newList">the new shared property candidate list</param>
        /// <param name="oldList">the old shared property candidate list</param>
        /// <param name="NewCandidates">output parameter. will contain all new candidates not existent in oldList</param>
        /// <param name="RemoveCandidates">output parameter. will contain all candidates to remove</param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, MqttBrokerChannelList channelList, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler, GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac, Dictionary<int, DeviceProfile> newProfilesById, Dictionary<int, DeviceProfile> oldProfilesById, Dictionary<string, DeviceProfile> newProfilesByProfileId, Dictionary<string, DeviceProfile> oldProfilesByProfileId) {
            // Collects renames whose target name is already taken, keyed by the current property
            // name; they are applied together after all candidates are visited.
            Hashtable SpRenameHashtable = new Hashtable();
            //oldFridgeProfilesById will be the original values as in oldProfilesById, but will be
            //overwritten by changed names from NewProfilesById. Those name changes are important for
            //shared property renaming due to relocated channels.

            Dictionary<int, DeviceProfile> oldFridgeProfilesById = new Dictionary<int, DeviceProfile>();
            // Example: old id 5 named "Pump" and new id 5 named "Pump2" gives a clone of old
            // profile 5 named "Pump2". Ids found only in the old map keep their old name.
            foreach (int id in oldProfilesById.Keys) {
                oldFridgeProfilesById.Add(id, (DeviceProfile)oldProfilesById[id].Clone());
                if (newProfilesById.ContainsKey(id)) {
                    oldFridgeProfilesById[id].Name = newProfilesById[id].Name;
                }
            }

            IEnumerator cles = oldList.GetSharedPropertyCandidateListEnumerator();
            while (cles.MoveNext()) {
                ISharedPropertyCandidate pco = (ISharedPropertyCandidate)cles.Current;
                // A null result means the old candidate has no counterpart and goes to
                // RemoveCandidates.
                ISharedPropertyCandidate pcn = newList.GetCandidate(pco);
                if (pcn != null) {
                    // DevNew clones the old candidate pco and DevOld clones the new candidate pcn.
                    // Cloning keeps both states readable after CopyFrom overwrites pco.
                    DeviceProfile DevNew = (DeviceProfile)((DeviceProfile)((ISharedPropertyCandidate)pco)).Clone();
                    DeviceProfile DevOld = (DeviceProfile)((DeviceProfile)((ISharedPropertyCandidate)pcn)).Clone();

                    // A changed ProfileId rebinds the profile to other channels, so properties are
                    // removed from channels of the old id and created on channels of the new id
                    // rather than renamed.
                    if (!DevNew.ProfileId.Equals(DevOld.ProfileId)) {
                        //handle shared properties
                        //remove old sps
                        //create new sps

                        foreach (MqttBrokerChannel ch in channelList.Values) {
                            if (ch.ProfileId.Equals(DevNew.ProfileId)) {
                                List<string> spnames = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(DevNew, oldProfilesById);
                                foreach (string spname in spnames) {
                                    RemoveSp(pco, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(ch, spname));
                                }

                                // Skips the new-id check for a channel already handled under the
                                // old id.
                                continue;
                            }
                            if (ch.ProfileId.Equals(DevOld.ProfileId)) {
                                List<string> spnames = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(DevOld, newProfilesById);
                                foreach (string spname in spnames) {
                                    try {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(ch, spname), DevOld.GetTypeSending(), DevOld.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
                                    } catch (Exception exsp) {
                                        SimpleTrace.Error("MqttBroker Profiles Trimmer Exception adding sp " + spname + ":" + exsp.Message);
                                    }
                                }

                            }

                        }



                        //copyFrom copies _all_ fields from the new profile to the old one. 
                        ((ISharedPropertyCandidate)pco).CopyFrom(pcn);
                        // After a profile id change, no rename or name-diff step runs for this
                        // candidate.
                        continue;
                    }
                    string nameOld = GetHierarchicalName(DevNew, oldProfilesById, DevNew.Name);//nur die names für die spname computations
                    // Both names are built the same way from different maps, so a rename of any
                    // ancestor also changes the result and triggers a rename.
                    string nameNew = GetHierarchicalName(DevOld, newProfilesById, DevOld.Name);

                    ((ISharedPropertyCandidate)pco).CopyFrom(pcn);



                    //Perform SwapNames

                    if (nameOld != nameNew) {
                        // The adjusted clone carries the old element count, so the new-name list
                        // is derived with the same element count as the old one; the two lists are
                        // then paired by index.
                        DeviceProfile devOldCloneAdjusted = (DeviceProfile)DevOld.Clone();
                        devOldCloneAdjusted.NumberOfElements = DevNew.NumberOfElements;

                        List<string> swapOlds = new List<string>();
                        List<string> swapNews = new List<string>();

                        foreach (MqttBrokerChannel ch in channelList.Values) {
                            // Container profiles take no part in the rename.
                            if (ch.ProfileId.Equals(DevNew.ProfileId) && !DevNew.IsContainer) {

                                List<string> spNamesOldProt = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(DevNew, oldProfilesById);
                                // This uses the old hierarchy with the new names, so only the
                                // rename shows up in the names, not a structural change.
                                List<string> spNamesNewProt = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(devOldCloneAdjusted, oldFridgeProfilesById);
                                DeviceProfile oldComplexProfile = (oldProfilesByProfileId.ContainsKey(DevNew.ProfileId) ? oldProfilesByProfileId[DevNew.ProfileId] : null);
                                DeviceProfile newComplexProfile = (newProfilesByProfileId.ContainsKey(DevOld.ProfileId) ? newProfilesByProfileId[DevOld.ProfileId] : null);

                                // A channel's names go into the swap lists only when its ProfileId
                                // is found in both the old and the new ProfileId maps.
                                if ((oldComplexProfile != null) && (newComplexProfile != null)) {
                                    foreach (string basicSpname in spNamesOldProt) {
                                        swapOlds.Add(HelperFunctions.GetSpNameFromDeviceField(ch, basicSpname));
                                    }
                                    foreach (string basicSpname in spNamesNewProt) {
                                        swapNews.Add(HelperFunctions.GetSpNameFromDeviceField(ch, basicSpname));
                                    }
                                }

                            }
                        }

                        // Pairs are matched by position, so swapOlds[i] is renamed to swapNews[i];
                        // equal names are left alone.
                        for (int i = 0; i < swapOlds.Count; i++) {
                            if (swapOlds[i] != swapNews[i]) {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(swapOlds[i]);
                                if (sp != null) {

                                    if (spbag.ExistSharedProperty(swapNews[i])) {
                                        //bist im swapping modus --> wichtig für eventuelle Referenzen
                                        SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, swapNews[i]);
                                        // Deferring the rename avoids giving a property a name
                                        // that another property still holds at this point.
                                        SpRenameHashtable[sp.Name] = swapCandidate;
                                    } else {
                                        //kein swapping --> direkt umbenennen
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, swapNews[i]);
                                    }


                                } else {
                                    // A missing property is only warned about, and the remaining
                                    // pairs are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + swapOlds[i]);
                                }

                            }
                        }
                    }


                    {
                        //adding/removing device - prepare ports

                        List<string> newSpNamesForProfileBasic = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(DevOld, newProfilesById);

                        // Copying the new name onto the old clone and using the map with the new
                        // names makes both lists differ only in structure. What remains is the set
                        // of names to remove or add.
                        DevNew.Name = DevOld.Name;
                        List<string> oldSpNamesForProfileBasic = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(DevNew, oldFridgeProfilesById);


                        // A name that is only in the old list is removed on every channel bound to
                        // this profile id.
                        foreach (string rem in oldSpNamesForProfileBasic) {
                            if (!newSpNamesForProfileBasic.Contains(rem)) {
                                foreach (MqttBrokerChannel ch in channelList.Values) {
                                    if (ch.ProfileId.Equals(DevNew.ProfileId)) {
                                        RemoveSp(ch, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(ch, rem));
                                    }
                                }
                            }
                        }

                        foreach (string add in newSpNamesForProfileBasic) {
                            if (!oldSpNamesForProfileBasic.Contains(add)) {
                                foreach (MqttBrokerChannel ch in channelList.Values) {
                                    if (ch.ProfileId.Equals(DevOld.ProfileId)) {
                                        // Unlike the other adds, this call has no try block, so an
                                        // exception here leaves the comparison and Trim.
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(ch, add), DevOld.GetTypeSending(), DevOld.GetTypeReceiving(), setValueReceiveHandler, null, false, false);

                                    }

                                }

                            }
                        }


                    }

                } else {

                    // Old candidates without a counterpart are appended here, after the removal
                    // loop in Trim has already run.
                    RemoveCandidates.Add(pco);
                }



            }

            // Renames that had to wait are applied only after every candidate has been visited, so
            // names freed by other renames are available to them.
            SharedPropertyCandidateUtils.SwapNames(spbag, SpRenameHashtable);





            IEnumerator cleo = newList.GetSharedPropertyCandidateListEnumerator();
            while (cleo.MoveNext()) {
                ISharedPropertyCandidate pc = (ISharedPropertyCandidate)cleo.Current;
                // Any candidate of newList that oldList does not contain counts as new; it is
                // added in Trim.
                if(!oldList.Contains(pc)) {
                    NewCandidates.Add(pc);
                }
            }
        }

        /// <summary>
        /// Prefixes the name with each ancestor's name, separated by "#", until no parent is found
        /// in the map. Example: "Temp" with parent "Room", whose parent "Floor" has no parent in
        /// the map, gives "Floor#Room#Temp".
        /// </summary>
        private static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name) {
            DeviceProfile parent = null;
            if (profilesById.ContainsKey(profile.ParentId)) {
                parent = profilesById[profile.ParentId];
            }
            if (parent == null) {
                return name;
            } else {
                // The growing name is passed down, so each level's name ends up before the names
                // of its descendants.
                return GetHierarchicalName(parent, profilesById, parent.Name + "#" + name);
            }
        }
    }
}
