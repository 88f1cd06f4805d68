using System.Collections;
using Sydefen.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.TTNv2;
using Sydefen.Definitions;
using System;

namespace Sydefen.ComponentProvider.Components.TTNv2
{
    /// <summary>
    /// Removes and adds only the diferent DeviceProfiles,generated from a modification of the selected ones.
    /// </summary>
    public class TTNv2DeviceProfilesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Trims the newList and oldList, modifying them, and deleting the set Shared Properties that are already known. Removes from the Shared Property bag the ones that don't appear in the new list.
        /// </summary>
        /// <param name="delcompid"></param>
        /// <param name="spbag">The Shared Property bag to modify</param>
        /// <param name="setValueReceiveHandler"></param>
        /// <param name="newList">The list which imposes the modifications</param>
        /// <param name="oldList">The list where the programm "thinks there are" the candidates. Should contain the non modified ones</param>
        /// <param name="deviceChannelList"></param>
        /// <param name="cfac"></param>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            TTNv2ChannelList deviceChannelList ,IComponentCommunicationFacade cfac)
        {
            Dictionary<int,DeviceProfile> newProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
            Dictionary<int, DeviceProfile> oldProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);
            // Snapshot, so old names stay old while the candidates take new data.
            oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removedCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removedCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // Candidates with ParentId -1 are type entries and own no properties; they are only
            // removed from the list.
            foreach (ISharedPropertyCandidate rc in removedCandidates) {
                DeviceProfile dp = (DeviceProfile)rc;
                if (dp.ParentId != -1) {
                    foreach (TTNv2Channel channel in deviceChannelList.Values) {
                        if (channel.ProfileId.Equals(dp.ProfileId)) {
                            List<string> spsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp,oldProfilesById);
                            foreach (string spsname in spsnames) {
                                // The property name is built from the channel and the field name,
                                // so one property is removed for each field of each channel using
                                // this profile.
                                RemoveSp(rc,spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, spsname));
                            }
                        }
                    }
                }
                // The candidate is dropped from oldList even when removing a property failed,
                // because RemoveSp only logs its errors.
                oldList.RemoveCandidate(rc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removedCandidates, spbag,
                deviceChannelList, setValueReceiveHandler, delcompid, cfac, newProfilesById, oldProfilesById);

            foreach (ISharedPropertyCandidate nc in newCandidates) {
                DeviceProfile dp = (DeviceProfile)nc;
                if (dp.ParentId!=-1) {
                    foreach (TTNv2Channel channel in deviceChannelList.Values) {
                        if (channel.ProfileId.Equals(dp.ProfileId)) {
                            List<string> spsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp,newProfilesById);
                            foreach (string spsname in spsnames) {
                                try {
                                    // A failed add is logged and skipped, so the other fields and
                                    // channels are still processed.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, spsname), dp.GetTypeSending(), dp.GetTypeReceiving(), setValueReceiveHandler);
                                }catch(Exception e) {
                                    SimpleTrace.Error("TTNV2 Profiles Trimmer Exception adding sp " + spsname + ":" + e.Message);
                                }
                            }
                        }
                    }
                }
                // Added to oldList so it matches newList once the trim is done.
                oldList.AddCandidate(nc);
            }
        }

        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
            try {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null) {
                    // The property is deleted from the network before it leaves the bag, while the
                    // SharedProperty object is still held.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                } else {
                    // A missing property is only logged; no exception is thrown.
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e) {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }
        /// <summary>
        /// Compares two lists.
        /// </summary>
        /// <param name="newList">The list which imposes the modifications</param>
        /// <param name="oldList">The list where the programm "thinks there are" the candidates. Should contain the non modified ones</param>
        /// <param name="NewCandidates">A list to save the candidates that have not been previously saved. Functions passes them with out modification. ISharedPropertyCandidate type instead of DeviceProfile</param>
        /// <param name="RemoveCandidates">A list to save all the candidates that need to be removed from the shared propety bag cause they are not present on the new list. Functions passes them with out modification. ISharedPropertyCandidate type instead of DeviceProfile</param>
        /// <param name="spbag">The Shared Property bag to modify. </param>
        /// <param name="channelList">The phisical device list. Needed to actualize the names.</param>
        /// <param name="setValueReceiveHandler">Required when adding new SharedProperties</param>
        /// <param name="newProfilesById"></param>
        /// <param name="oldProfilesById"></param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, 
            ISharedPropertyBag spbag, TTNv2ChannelList channelList, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler, GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac,
            Dictionary<int, DeviceProfile> newProfilesById, Dictionary<int,DeviceProfile> oldProfilesById) {
            
            // Keyed by the current property name. A later entry for the same name replaces the
            // earlier one.
            Hashtable swaps = new Hashtable();

            //!!!Make a copy of the old profiles actualized with new names

            Dictionary<int, DeviceProfile> oldProfileClonesWithNewNames = new Dictionary<int, DeviceProfile>();
            // Clones of the old profiles get the new names wherever the id still exists. Ids that
            // were dropped keep their old names. The originals in oldProfilesById are left
            // unchanged, so old names can still be rebuilt.
            foreach (int id in oldProfilesById.Keys) {
                oldProfileClonesWithNewNames.Add(id, (DeviceProfile)oldProfilesById[id].Clone());
                if (newProfilesById.ContainsKey(id)) {
                    oldProfileClonesWithNewNames[id].Name = newProfilesById[id].Name;
                }
            }

            foreach (ISharedPropertyCandidate cOld in oldList.GetSharedPropertyCandidateListEnumerator()) {
                // A match is looked up by the old candidate. A null result means the candidate was
                // dropped and goes to RemoveCandidates.
                ISharedPropertyCandidate cNew = newList.GetCandidate(cOld);
                if (cNew != null) {
                    // Clones keep a copy of the pre-edit state, because CopyFrom below overwrites
                    // cOld while the old values are still needed.
                    DeviceProfile cOld_DP = (DeviceProfile)((DeviceProfile)cOld).Clone();
                    DeviceProfile cNew_DP = (DeviceProfile)((DeviceProfile)cNew).Clone();
                    //there is                    
                    if (cOld_DP.ParentId == -1) {
                        //type candidates can be copied directly
                        cOld.CopyFrom(cNew);
                    } else {
                        //There is and its a element

                        if(cOld_DP.ProfileId!=cNew_DP.ProfileId) {
                            //changed Profile
                            foreach (TTNv2Channel channel in channelList.Values) {
                                // When the profile id changes, channels on the old id lose the old
                                // profile's properties and channels on the new id gain the new
                                // profile's. A channel on neither id is not touched.
                                if (channel.ProfileId.Equals(cOld_DP.ProfileId)) {
                                    if (cOld_DP.ParentId != -1) {
                                        List<string> spsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(cOld_DP, oldProfilesById);
                                        foreach (string spsname in spsnames) {
                                            RemoveSp(channel, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, spsname));
                                        }
                                    }
                                }else if(channel.ProfileId.Equals(cNew_DP.ProfileId)) {
                                    if (cNew_DP.ParentId != -1) {
                                        List<string> spsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(cNew_DP, newProfilesById);
                                        foreach (string spsname in spsnames) {
                                            try {
                                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, spsname), cNew_DP.GetTypeSending(), cNew_DP.GetTypeReceiving(), setValueReceiveHandler);
                                            }catch(Exception e) {
                                                SimpleTrace.Error("TTNV2 Profiles Trimmer Exception adding sp " + spsname + ":" + e.Message);
                                            }
                                        }
                                    }
                                }
                            }
                            // The candidate in oldList only takes the new data after its old
                            // properties have been handled.
                            cOld.CopyFrom(cNew);
                        }else {
                            //OldProfile and new Profile have same Id.

                            //Check name changed

                            string hk_old = GetHierarchicalName(cOld_DP, oldProfilesById, cOld_DP.Name);
                            // Full paths are compared, parent names joined with "#". For example,
                            // parent "Sensor" and child "Temp" give "Sensor#Temp", so renaming
                            // only the parent still counts as a change.
                            string hk_new = GetHierarchicalName(cNew_DP, newProfilesById, cNew_DP.Name);
                            //construct it recursive on parents
                            cOld.CopyFrom(cNew);

                            if (hk_old != hk_new) {
                                //Name propaedute detected. We need to change sp names
                                DeviceProfile np_clone = (DeviceProfile)cNew_DP.Clone();
                                // Element count is copied from the old profile so both name lists
                                // are built from the same structure and differ only in names; the
                                // index-by-index pairing below relies on that.
                                np_clone.NumberOfElements = cOld_DP.NumberOfElements; //node names do not consider structure only name
                                List<string> oldspsnames = new StringList();
                                List<string> newspsnames = new StringList();

                                foreach (TTNv2Channel channel in channelList.Values) {
                                    if (cOld_DP.ParentId != -1) {
                                        //ask this channel for each device
                                        if (channel.ProfileId.Equals(cOld_DP.ProfileId)) {
                                            List<string> ospsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(cOld_DP, oldProfilesById);
                                            foreach (string spsname in ospsnames) {
                                                oldspsnames.Add(HelperFunctions.GetSpNameFromDeviceField(channel, spsname));
                                            }
                                        }
                                        if (cNew_DP.ParentId != -1 && channel.ProfileId.Equals(cNew_DP.ProfileId)) {
                                            // Names are built from the old profiles with new names
                                            // applied, so the parent path reflects the renames
                                            // while the structure stays as it was.
                                            List<string> ospsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(np_clone, oldProfileClonesWithNewNames);
                                            foreach (string spsname in ospsnames) {
                                                newspsnames.Add(HelperFunctions.GetSpNameFromDeviceField(channel, spsname));
                                            }
                                        }
                                    }
                                }

                                //go both lists and replace old name with the new name
                                int checkcount = oldspsnames.Count;
                                // oldspsnames and newspsnames are filled in the same channel order
                                // from the same structure, so entry i of one is the new name for
                                // entry i of the other.
                                for (int i = 0; i < checkcount; i++) {
                                    if (oldspsnames[i] != newspsnames[i]) {

                                        //ask if the sp is in the propertyBag. If it is, then it's a repeated property for this channel i.e "humidv2.express", then we
                                        //we should wait until the propertybag removes the old name, to assign the old name the new name.

                                        SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldspsnames[i]); //old name, we know the CHANNEL with the correct naming schem, but the old values
                                        // A missing old name is only logged as a warning; the
                                        // rename for that entry is skipped and the loop goes on.
                                        if (sp != null) { //the old name might be the only one for that property, and then we are simply renaming it
                                            // cant be done by name. Performce includes swapping. Need a ID X name.

                                            if (spbag.ExistSharedProperty(newspsnames[i])) { //ok if exists in property then, when queried is has a different ID and then we need to swap
                                                // The target name is still held by another property,
                                                // so renaming now would clash. The rename is
                                                // recorded by SPID and current name and applied
                                                // later in one pass by SwapNames.
                                                SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newspsnames[i]);
                                                swaps[sp.Name] = sc;
                                            } else { //if doesn't exist in property then, when queried, first time is going to exist in bag and second time, its not going to exist. We ask always for the same name.
                                                // The target name is free, so the property is
                                                // renamed in place by SPID, keeping its current
                                                // value instead of deleting and re-adding it.
                                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspsnames[i]); //we need to retain the value.
                                            }
                                        } else {
                                            SimpleTrace.Warning("Shared Property not found: " + oldspsnames[i]);
                                        }
                                    }
                                }
                            }

                            // Feature names are compared using the new names on both sides, so a
                            // rename alone adds or removes nothing. Only features present on one
                            // side cause a property to be removed or added.
                            List<string> cnspsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(cNew_DP, newProfilesById);

                            //copy even if nev versions is same name as oldversion because intercambiability of parts. We need to copy because of is now equal or names weren't updates.
                            cOld_DP.Name = cNew_DP.Name;

                            // cOld_DP now has the new name and is resolved against the renamed
                            // clones, putting its names in the same naming scheme as cnspsnames.
                            List<string> csonspsnames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(cOld_DP, oldProfileClonesWithNewNames);
                            //check removed features
                            foreach (string cson in csonspsnames) {
                                if (cnspsnames.Contains(cson) == false) {
                                    //lets delete it everywhere.....
                                    foreach (TTNv2Channel channel in channelList.Values) {
                                        if (channel.ProfileId.Equals(cOld_DP.ProfileId)) {
                                            //ask this channel for each device

                                            RemoveSp(channel, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(channel, cson));
                                        }
                                    }
                                }
                            }

                            //check added features
                            foreach (string cnson in cnspsnames) {
                                if (csonspsnames.Contains(cnson) == false) {
                                    //lets add it evrywhere
                                    foreach (TTNv2Channel channel in channelList.Values) {
                                        // As in the other add paths, a failed add is logged and
                                        // the trim goes on.
                                        if (channel.ProfileId.Equals(cOld_DP.ProfileId)) {
                                            //ask this channel for each device
                                            try {
                                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(channel, cnson), cNew_DP.GetTypeSending(), cNew_DP.GetTypeReceiving(), setValueReceiveHandler);
                                            }catch(Exception e) {
                                                SimpleTrace.Error("TTNV2 Profiles Trimmer Exception adding sp " + cnson + ":" + e.Message);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                } else {
                    RemoveCandidates.Add(cOld);
                }
            }
            // Renames that collide with a name still held by another property were deferred into
            // swaps during the loop; they are resolved here, once every old name has been
            // collected, and before any new candidate adds properties that could take those names.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps); //sort this out before the channels are added
            foreach (ISharedPropertyCandidate cNew in newList.GetSharedPropertyCandidateListEnumerator()) {
                // Candidates in newList that oldList does not contain are new. They are handled by
                // the caller after the removals.
                if (!oldList.Contains(cNew)) {
                    NewCandidates.Add(cNew);
                }
            }
        }

        /// <summary>
        /// Gets a path based on the profiles parent names without reverse and with # as delimiter
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="profilesById"></param>
        /// <returns></returns>
        private static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name) {
            DeviceProfile parent = null;
            // A ParentId that is not in the map, such as -1, ends the recursion. The name built so
            // far is returned, with the root name first.
            if ((profilesById.ContainsKey(profile.ParentId))) {
                parent = profilesById[profile.ParentId];
            }
            if(parent == null) {
                return name;
            }else {
                // The parent name is put in front, so the path is built from the root down to this
                // profile.
                return GetHierarchicalName(parent, profilesById, parent.Name + "#" + name);
            }
        }
    }
}
