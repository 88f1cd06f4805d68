/*
 * Keeps an MQTT broker component's shared properties in step with its channel list when a new
 * candidate list replaces the old one. Trim first deletes the points of channels that
 * GetRemovedCandidates reports as gone and drops those channels from oldList. It then has
 * CompareListsAndUpdateEqualSharedProperties update matched channels in place: the field points
 * are re-created on a profile change, and the points are renamed when the name or topic changed.
 * That comparison hands back the unmatched new channels, and Trim creates their points and adds
 * them to oldList. Every point name comes from the same naming helpers, so the add, remove and
 * rename paths must build names the same way.
 */
#region Using Directives

#region Using System

using System;
using System.Collections;
using System.Collections.Generic;

#endregion


#region Using Sydefen

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.SharedPropertyCandidate;
#endregion
#endregion

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    /// <summary>
    /// Vergleicht Shared Properties aus einer neuen Kandidatenliste als auch vorhandenen ShaerdProperties der alten Kandidatenlist und parst die SharedProperties
    /// und die SharedPropertyListe entsprechend
    /// </summary>
    public class MqttBrokerChannelSharedPropertyCandidateListTrimmer
    {


        #region Static Methods

        #region Trim

        /// <summary>
        /// Vergleicht Shared Properties aus einer neuen Kandidatenliste als auch vorhandenen ShaerdProperties der alten Kandidatenlist und parst die SharedProperties
        /// und die SharedPropertyListe entsprechend
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ReceivedValueFromCommunicationFrameworkDelegate encodedValueReciveHandler, ReceivedValueFromCommunicationFrameworkDelegate rawPayloadReciveHandler, ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler, ReceivedValueFromCommunicationFrameworkDelegate triggerFieldDownlink, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, DeviceProfileList deviceProfiles, IComponentCommunicationFacade cfac)
        {
            // Filled only by the comparison step with channels that oldList does not yet contain;
            // Trim creates their points afterwards.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded with the removed channels. The comparison may append more, but the removal
            // loop below has already run by then.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Lookup of all profiles by numeric id, passed to every call that lists the point
            // names of a profile channel.
            Dictionary<int, DeviceProfile> profilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(deviceProfiles);

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Each entry must be an MqttBrokerChannel; any other candidate type throws an
            // InvalidCastException that nothing here catches, and Trim stops.
            foreach (ISharedPropertyCandidate DelCandidate in RemoveCandidates)
            {
                MqttBrokerChannel mqbbl = (MqttBrokerChannel)DelCandidate;
                // Each RemoveSp call logs and swallows its own failure, so a missing point never
                // stops the remaining removals for this channel.
                RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name,mqbbl.Topic, "_Payload"));
                RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Value"));
                RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Timestamp"));
                RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Qos"));
                // Field, trigger and JSON points are looked for only when the channel had a
                // profile. A channel without a profile owns just the four fixed points.
                if (!string.IsNullOrEmpty(mqbbl.ProfileId))
                {
                    // All non-container profiles whose ProfileId matches are walked, so more than
                    // one matching profile contributes field names; container profiles are
                    // skipped.
                    foreach(DeviceProfile p in deviceProfiles.Values)
                    {
                        if (!p.IsContainer && p.ProfileId.Equals(mqbbl.ProfileId))
                        {
                            List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                            foreach (string s in spNames)
                            {
                                // Field point names are built from the channel and the field name,
                                // which is the same helper used when the points were added.
                                RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(mqbbl, s));
                            }
                        }
                    }
                    RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_TriggerPayloadFileds"));
                    RemoveSp(DelCandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_FieldsCurrentJson"));

                }
                // Taking the channel out of oldList here keeps the comparison loop from treating
                // it as a matched or unmatched old channel.
                oldList.RemoveCandidate(DelCandidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, fieldValueReciveHandler, triggerFieldDownlink, deviceProfiles, profilesById);

            // The comparison has already dealt with renames and profile changes, so these are
            // channels with no counterpart in oldList.
            foreach (ISharedPropertyCandidate NewCandidate in NewCandidates)
            {
                MqttBrokerChannel mqbbl = (MqttBrokerChannel)NewCandidate;
                // Only _Value uses the channel's own send and receive types and the encoded-value
                // handler; the other fixed points have fixed types.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name,mqbbl.Topic, "_Value"), mqbbl.GetTypeSending(), mqbbl.GetTypeReceiving(), encodedValueReciveHandler, null, false, false);
                // _Payload sends and accepts raw bytes as DataPointByteArrayValue and routes
                // incoming values to the raw payload handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Payload"), typeof(DataPointByteArrayValue), new Type[] { typeof(DataPointByteArrayValue) }, rawPayloadReciveHandler, null, false, false);
                // _Timestamp and _Qos are registered with no receive types and no handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Timestamp"), typeof(DateTime), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_Qos"), typeof(byte), null, null, null, false, false);

                // Field, trigger and JSON points are created only for Automatic or Json coding
                // with a profile set. A channel with any other coding gets only the four fixed
                // points, even when it names a profile.
                if (mqbbl.CodingType == CodingTypes.Automatic || mqbbl.CodingType == CodingTypes.Json)
                {
                    if (!string.IsNullOrEmpty(mqbbl.ProfileId))
                    {
                        foreach (DeviceProfile p in deviceProfiles.Values)
                        {
                            if (!p.IsContainer && p.ProfileId.Equals(mqbbl.ProfileId))
                            {
                                List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                                foreach (string s in spNames)
                                {
                                    // A failed add skips only that one field; the remaining fields
                                    // and the trigger and JSON points are still created.
                                    try
                                    {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(mqbbl, s), p.GetTypeSending(), p.GetTypeReceiving(), fieldValueReciveHandler, null, false, false);
                                    }
                                    catch { }
                                }
                            }
                        }
                        // The trigger point has no sending type, accepts any object and passes
                        // incoming values to triggerFieldDownlink.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_TriggerPayloadFileds"), null, new[] { typeof(object) }, triggerFieldDownlink, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(mqbbl.Name, mqbbl.Topic, "_FieldsCurrentJson"), typeof(string), null, null, null, false, false);
                    }
                }
                // Adding the channel after its points exist leaves oldList holding the updated
                // matched channels plus the new ones for the next call.
                oldList.AddCandidate(NewCandidate);
            }
        }

        /// <summary>
        /// Deletes one point by internal name, first from the network through the facade and then
        /// from the bag. A missing point or an exception is only traced, so the callers' loops keep
        /// going.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // A null result means the point was never created or was already removed, for
                // example by an earlier profile change.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("MqttBroker Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch(Exception e)
            {
                SimpleTrace.Error("MqttBroker Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }

        }

        /// <summary>
        /// Vergleicht die neue Kandidatenliste mit denen aus der letzten Revsion des Konfigurationsdaten
        /// Dabei werden das SP-Name der Kandidatenliste (letzte Konfig) an die aktuellen Properties angeglichen
        /// </summary>
        /// <param name="NewCandidates">In dieser Liste werden die neuen Kandidaten verfügbar gemacht</param>
        /// <param name="RemoveCandidates">Die nicht mehr vorhandenen alten Kandidaten werden hier verfügbar gemacht</param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler, ReceivedValueFromCommunicationFrameworkDelegate triggerFieldDownlink, DeviceProfileList deviceProfiles, Dictionary<int, DeviceProfile> profilesById)
        {
            // Collects renames whose target name is already taken in the bag, keyed by the point's
            // current name. A second rename with the same key overwrites the first.
            var swapList = new Hashtable();
            IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            // oldList no longer holds the channels Trim removed, so every entry here is either
            // matched or left over.
            while (oldEnum.MoveNext())
            {
                ISharedPropertyCandidate oldIS = (ISharedPropertyCandidate)oldEnum.Current;

                // A match can still differ in name and topic, because both are compared further
                // down.
                ISharedPropertyCandidate newcand = newList.GetCandidate(oldIS);
                if (newcand != null)
                {
                    // The clones keep the pre-update settings apart from oldIS. The old-side field
                    // names below are built from the old clone after CopyFrom has changed oldIS.
                    var newMqttBrokerChannel = (MqttBrokerChannel)((MqttBrokerChannel)newcand).Clone();
                    var oldMqttBrokerChannel = (MqttBrokerChannel)((MqttBrokerChannel)oldIS).Clone();
                    // Name kann geändert sein
                    var oldCandName = oldIS.GetName();
                    var newCandName = newcand.GetName();
                    var oldTopic = ((MqttBrokerChannel)oldIS).Topic;
                    var newTopic = ((MqttBrokerChannel)newcand).Topic;
                    var oldProfileId = oldMqttBrokerChannel.ProfileId;
                    var newProfileId = newMqttBrokerChannel.ProfileId;
                    // A profile change swaps the device-field data points, and gaining or losing a
                    // profile adds or removes the trigger and JSON points; the fixed channel points
                    // (_Payload, _Value, _Timestamp, _Qos) are untouched here and only renamed
                    // further down if name or topic changed.
                    if (oldProfileId != newProfileId)
                    {
                        // Example: a profile change from P1 to P2 deletes the field points of
                        // every non-container P1 profile and then creates the P2 field points
                        // under the new channel name. The trigger and JSON points stay, because
                        // both ids are set.
                        foreach (DeviceProfile p in deviceProfiles.Values)
                        {
                            if (!p.IsContainer && p.ProfileId.Equals(oldMqttBrokerChannel.ProfileId))
                            {
                                List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                                foreach (string s in spNames)
                                {
                                    RemoveSp(oldMqttBrokerChannel, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(oldMqttBrokerChannel, s));
                                }
                            }
                        }
                        // This creation runs whether or not the new profile id is empty. With an
                        // empty id no non-container profile is expected to match, so nothing is
                        // added.
                        foreach (DeviceProfile p in deviceProfiles.Values)
                        {
                            if (!p.IsContainer && p.ProfileId.Equals(newMqttBrokerChannel.ProfileId))
                            {
                                List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                                foreach (string s in spNames)
                                {
                                    // As in Trim, a failed add is ignored for that one field only.
                                    try
                                    {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(newMqttBrokerChannel, s), p.GetTypeSending(), p.GetTypeReceiving(), fieldValueReciveHandler, null, false, false);
                                    }
                                    catch { }
                                }
                            }
                        }

                        // Losing or gaining a profile removes or creates the trigger and json points.
                        if (!string.IsNullOrEmpty(oldProfileId) && string.IsNullOrEmpty(newProfileId))
                        {
                            RemoveSp(oldMqttBrokerChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_TriggerPayloadFileds"));
                            RemoveSp(oldMqttBrokerChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_FieldsCurrentJson"));
                        }
                        else if (string.IsNullOrEmpty(oldProfileId) && !string.IsNullOrEmpty(newProfileId))
                        {
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_TriggerPayloadFileds"), null, new[] { typeof(object) }, triggerFieldDownlink, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_FieldsCurrentJson"), typeof(string), null, null, null, false, false);
                        }
                    }
                    // oldIS takes the new settings before the renaming. The old name and topic
                    // survive only in the locals read above.
                    oldIS.CopyFrom(newcand);

                    // A change of profile only needs no renaming; the fixed points keep their
                    // names.
                    if ((oldTopic != newTopic) || (oldCandName != newCandName))
                    {
                        // Attributsnamen gleichschalten
                        StringList swaplistOld = new StringList();
                        StringList swaplistNew = new StringList();

                        // The order of the old names must match the order of the new names below,
                        // because the loop pairs them by index.
                        swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_Payload"));
                        swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_Value"));
                        swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_Timestamp"));
                        swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_Qos"));

                        // On a profile change the field points were already removed and created
                        // under the new name above, so the field names go into both lists only
                        // when the profile stayed the same; the two lists then pair the same fields.
                        if (!string.IsNullOrEmpty(oldMqttBrokerChannel.ProfileId))
                        {
                            // The trigger and JSON names are added whenever the old channel had a
                            // profile, even when the profile changed. Only the field names depend
                            // on the profile staying the same.
                            foreach (DeviceProfile p in deviceProfiles.Values)
                            {
                                if (oldProfileId == newProfileId && !p.IsContainer && p.ProfileId.Equals(oldMqttBrokerChannel.ProfileId))
                                {
                                    List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                                    foreach (string s in spNames)
                                    {
                                        swaplistOld.Add(HelperFunctions.GetSpNameFromDeviceField(oldMqttBrokerChannel, s));
                                    }
                                }
                            }
                            swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_TriggerPayloadFileds"));
                            swaplistOld.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldTopic, "_FieldsCurrentJson"));

                        }


                        // Same four suffixes in the same order as the old list, so index 0 pairs
                        // _Payload with _Payload, and so on.
                        swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_Payload"));
                        swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_Value"));
                        swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_Timestamp"));
                        swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_Qos"));
                        if (!string.IsNullOrEmpty(newMqttBrokerChannel.ProfileId))
                        {
                            foreach (DeviceProfile p in deviceProfiles.Values)
                            {
                                if (oldProfileId == newProfileId && !p.IsContainer && p.ProfileId.Equals(newMqttBrokerChannel.ProfileId))
                                {
                                    List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, profilesById);
                                    foreach (string s in spNames)
                                    {
                                        swaplistNew.Add(HelperFunctions.GetSpNameFromDeviceField(newMqttBrokerChannel, s));
                                    }
                                }
                            }
                            swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_TriggerPayloadFileds"));
                            swaplistNew.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newTopic, "_FieldsCurrentJson"));

                        }


                        // Example: channel A renamed to B with profile P and fields f1, f2 gives
                        // the old names A-Payload, A-Value, A-Timestamp, A-Qos, A-f1, A-f2,
                        // A-Trigger, A-Json. Each one is paired with the B name at the same index.
                        for (int i = 0; i < swaplistOld.Count; i++)
                        {
                            try
                            {
                                // String != compares content, so a pair whose name comes out the
                                // same is left untouched.
                                if (swaplistOld[i] != swaplistNew[i])
                                {
                                    // Manchmal sind Attribute doppelt vorhenden
                                    // Lösung Default-Attribute können umbenannt werden
                                    // ist der neue attributname in Konfiguration nicht vorhanden, kann man direkt umbenennen
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(swaplistOld[i]);
                                    // An old name with no point in the bag is only warned about,
                                    // and the next pair is processed.
                                    if(sp != null)
                                    {
                                        // If the target name is already taken, for example by a
                                        // channel whose old name it is, the rename is deferred to
                                        // the swap step. Otherwise the point is renamed at once
                                        // under the same SPID.
                                        if (spbag.ExistSharedProperty(swaplistNew[i]))
                                        {
                                            SwapCandidate scand = SwapCandidate.Create(sp.SPID, sp.Name, swaplistNew[i]);
                                            swapList[sp.Name] = scand;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, swaplistNew[i]);
                                        }
                                    }
                                    else
                                    {
                                        SimpleTrace.Warning("Shared Property not found: " + swaplistOld[i]);
                                    }

                                }
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    // An old channel with no match in the new list is recorded as removed.
                    RemoveCandidates.Add(oldIS);
                }
            }
            
            // The swaps run once after every matched channel has been processed, so a name freed
            // by another channel's rename in this pass is already free.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapList);

            // Anything in newList that oldList does not contain becomes a new candidate. Matched
            // channels were already updated in place through CopyFrom.
            IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnum.MoveNext())
            {
                ISharedPropertyCandidate newIS = (ISharedPropertyCandidate)newEnum.Current;
                if (!oldList.Contains(newIS))
                {
                    NewCandidates.Add(newIS);
                }
            }

        }

        #endregion

        #endregion
    }
}
