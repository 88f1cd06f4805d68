/*
 * Reconciles the shared properties (data points) of MQTT client channels when a new channel list
 * replaces the old one. Trim first calls CompareListsAndUpdateEqualSharedProperties, which walks
 * the old list. A channel found in both lists is updated in place: its points are renamed or its
 * profile field points exchanged. A channel that disappeared, or whose coding type moved into or
 * out of TheThingsNetworkV3 or Raw, goes to a remove list, and new or rebuilt channels go to an
 * add list. Trim then deletes each removed channel's points through RemoveSp, creates each added
 * channel's points, and updates the old list to match. Every point name comes from the channel's
 * name, topic and a suffix, or from the channel and a device profile field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Client;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.MqttClient;

/// <summary>
/// Stateless helper: all work happens in static methods that act on the shared property bag and
/// candidate lists passed in by the caller.
/// </summary>
public class MqttClientChannelSharedPropertyCandidateListTrimmer
{
    /// <summary>
    /// The handler delegates are attached to the points that accept values:
    /// encodedValueReciveHandler to _Value, rawPayloadReciveHandler to _Payload,
    /// fieldValueReciveHandler to each profile field point, and triggerFieldDownlink to
    /// _TriggerPayloadFileds. oldList is changed in place and afterwards holds the current
    /// channels.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate encodedValueReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate rawPayloadReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFieldDownlink,
        ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, DeviceProfileList deviceProfiles,
        IComponentCommunicationFacade cfac)
    {
        // Filled by the compare step with channels whose points must be created from scratch, both
        // brand new and recreated ones.
        List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
        // Filled by the compare step with channels whose points must all be deleted, both vanished
        // and recreated ones.
        List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

        // Lookup from profile id number to profile, passed along so the helper that lists a
        // profile channel's field point names can resolve profiles by id.
        var profilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(deviceProfiles);
        // This must run first: it decides which channels go on the two lists and already renames
        // or updates every channel that stays.
        CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac,
            delcompid, fieldValueReciveHandler, triggerFieldDownlink, deviceProfiles, profilesById);

        // Removals run before additions. A recreated channel with the same name and topic
        // therefore frees its old point names before the same names are added again.
        IEnumerator removeCandidateListIter = removeCandidates.GetEnumerator();
        while (removeCandidateListIter.MoveNext())
        {
            // Every candidate on these lists is assumed to be an MqttClientChannel; any other type
            // makes this cast throw.
            MqttClientChannel candidate = (MqttClientChannel)(ISharedPropertyCandidate)removeCandidateListIter.Current;

            // The set of basic points depends on the coding type: Raw channels only own _Payload
            // and _Value, while TheThingsNetworkV3 and all other types also own _Timestamp and
            // _Qos.
            if (candidate.CodingType == CodingTypes.TheThingsNetworkV3)
            {
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Timestamp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Qos"));
            }
            else if (candidate.CodingType == CodingTypes.Raw)
            {
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"));
            }
            else
            {
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Timestamp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Qos"));
            }

            // TheThingsNetworkV3 channels additionally own one point for each device, payload,
            // metadata and gateway value; these are deleted by the same name derivation used when
            // they were created.
            if (candidate.CodingType == CodingTypes.TheThingsNetworkV3)
            {
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnDeviceId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnAppId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnSerial"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPort"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadRawString"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadRawBytes"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadFields"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaTime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaFrequency"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaModulation"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaDataRate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaAirTime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaCodingRate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysCount"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTrusted"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTimestamp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysChannel"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysRsi"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysSnr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysRfChain"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysLatitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysLongitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTimestamp"));
            }

            // A channel with a profile id owns one point per field of each non-container profile
            // with that id, plus the trigger and current-json points. Without a profile id none of
            // these exist, so none are removed.
            if (!string.IsNullOrEmpty(candidate.ProfileId))
            {
                // Container profiles are skipped here, as they are in every profile loop in this
                // file, so only leaf profiles contribute field points.
                foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                {
                    if (!profile.ProfileId.Equals(candidate.ProfileId)) continue;
                    var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                    foreach (var fieldSpName in allFieldsSpNames)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(candidate, fieldSpName));
                    }
                }
                // The trigger and json points belong to the channel, not to a profile field, so
                // they are removed once even if no profile matched.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TriggerPayloadFileds"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_FieldsCurrentJson"));
            }

            // Takes the channel off the old list only after its points are gone, so the list never
            // names a channel whose points were already dropped.
            oldList.RemoveCandidate(candidate);
        }

        // Second pass: creates the points of channels that are new or recreated and registers each
        // one in the old list.
        IEnumerator newCandidateListIter = newCandidates.GetEnumerator();
        while (newCandidateListIter.MoveNext())
        {
            // Same cast rule as in the removal loop: the new list must hold only MqttClientChannel
            // instances.
            MqttClientChannel candidate = (MqttClientChannel)(ISharedPropertyCandidate)newCandidateListIter.Current;
            // One try covers all points of a channel. The first failure logs an error and skips
            // that channel's remaining points, but the channel is still added to the old list
            // below.
            try
            {

                // TheThingsNetworkV3 points are created with only the single-type slot set and no
                // handler. Unlike the other coding types, their _Value is not given
                // encodedValueReciveHandler and their _Payload is not given
                // rawPayloadReciveHandler.
                if (candidate.CodingType == CodingTypes.TheThingsNetworkV3)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"), typeof(DataPointByteArrayValue), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Timestamp"), typeof(DateTime), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Qos"), typeof(byte), null, null, null);
                }
                else if (candidate.CodingType == CodingTypes.Raw)
                {
                    // Raw points fill only the type-array slot and get a receive handler; no
                    // _Timestamp or _Qos is created, which matches the removal code above.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"), null, new[] { typeof(string) }, encodedValueReciveHandler, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"), null, new[] { typeof(DataPointByteArrayValue) }, rawPayloadReciveHandler, null);
                }
                else
                {
                    // For other coding types the channel itself supplies both types of _Value:
                    // GetTypeSending goes in the single-type slot and GetTypeReceiving in the
                    // type-array slot. _Payload is always a byte array value in both slots.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Value"), candidate.GetTypeSending(), candidate.GetTypeReceiving(), encodedValueReciveHandler, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Payload"), typeof(DataPointByteArrayValue), new[] { typeof(DataPointByteArrayValue) }, rawPayloadReciveHandler, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Timestamp"), typeof(DateTime), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_Qos"), typeof(byte), null, null, null);
                }

                // Creates the extra TheThingsNetworkV3 points with fixed value types, for example
                // int for _TtnPort and float for the gateway latitude and longitude.
                if (candidate.CodingType == CodingTypes.TheThingsNetworkV3)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnDeviceId"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnAppId"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnSerial"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPort"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadRawString"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadRawBytes"), typeof(DataPointByteArrayValue), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnPayloadFields"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaTime"), typeof(DateTime), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaFrequency"), typeof(float), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaModulation"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaDataRate"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaAirTime"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaCodingRate"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysCount"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysId"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTrusted"), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTime"), typeof(string), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysTimestamp"), typeof(long), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysChannel"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysRsi"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysSnr"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysRfChain"), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysLatitude"), typeof(float), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TtnMetaGatewaysLongitude"), typeof(float), null, null, null);
                }

                // Profile field points are created only when the channel names a profile; each
                // field point takes its types from the profile, not from the channel.
                if (!string.IsNullOrEmpty(candidate.ProfileId))
                {
                    foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                    {
                        if (!profile.ProfileId.Equals(candidate.ProfileId)) continue;
                        var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                        foreach (var fieldSpName in allFieldsSpNames)
                        {
                            // Each field has its own try, so one field that fails to be added, for
                            // example because its name already exists, does not stop the remaining
                            // fields or the trigger and json points.
                            try
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(candidate, fieldSpName), profile.GetTypeSending(),
                                    profile.GetTypeReceiving(), fieldValueReciveHandler, null);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The trigger point fills only the type-array slot, with object, and is wired
                    // to triggerFieldDownlink.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_TriggerPayloadFileds"),
                        null, new Type[] { typeof(object) }, triggerFieldDownlink, null); 
                    // The json point fills only the single-type slot with string and has no
                    // handler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate.Name, candidate.Topic, "_FieldsCurrentJson"),
                        typeof(string), null, null, null);
                }
            }
            catch(Exception exp)
            {
                // Logs the channel name and message only; the exception itself is not rethrown.
                Sydefen.Definitions.SimpleTrace.Error("Error creatring datapoints for channel " + candidate.Name + ": " + exp.Message);
            }

            // Runs whether or not point creation succeeded, so a channel whose points were only
            // partly created still appears in the old list.
            oldList.AddCandidate(candidate);
        }
    }

    /// <summary>
    /// Deletes one point by its internal name. The point is taken off the network through the
    /// facade before it is removed from the bag, so both calls still see the same point object. A
    /// missing point or any exception is logged and swallowed, so a removal loop always goes on to
    /// the next name.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
    {
        try
        {
            // The lookup returns null rather than throwing when no point has that name, which
            // leads to the not-found branch.
            var sp = spbag.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                cfac.DeleteSPFromNet(sp);
                spbag.RemoveSharedProperty(sp);
            }
            else
            {
                // Reached whenever a derived name has no point in the bag, for example when the
                // point was never created because point creation for that channel failed earlier.
                SimpleTrace.Error(
                    "MqttClient Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " +
                    spName);
            }
        }
        catch(Exception exp)
        {
            // Catches failures from the lookup, the network delete or the bag removal, so the
            // caller's loop continues.
            SimpleTrace.Error(
                "MqttClient Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exp.Message);
        }
    }

    /// <summary>
    /// Sorts old channels into kept, recreated and removed ones. Kept channels are updated right
    /// away: old takes new's settings, profile field points are exchanged when the profile changes,
    /// and points are renamed when name or topic change. Renames that would collide with an
    /// existing name are collected and applied together at the end, after which every new-list
    /// channel not yet in the old list is queued for creation.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
        List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
        ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFieldDownlink,
        DeviceProfileList deviceProfiles, Dictionary<int, DeviceProfile> profilesById)
    {

        // Collects renames whose target name is already taken, keyed by the old point's name; a
        // later entry for the same key replaces an earlier one.
        Hashtable swapCandidates = new();

        // Only the old list is walked here; channels that exist only in the new list are found by
        // the loop at the end.
        var oldListIter = oldList.GetSharedPropertyCandidateListEnumerator();
        while (oldListIter.MoveNext())
        {
            ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListIter.Current;

            // How a new channel is matched to an old one is up to GetCandidate; a null result
            // means the channel is gone.
            ISharedPropertyCandidate? newCandidate = newList.GetCandidate(oldCandidate);
            if (newCandidate != null)
            {
                // The clones keep the pre-update state. oldCandidate is overwritten by CopyFrom
                // further down, but the later code still needs the old profile id and the old
                // device field names, which it reads from oldMCC.
                MqttClientChannel oldMCC = (MqttClientChannel)((MqttClientChannel)oldCandidate).Clone();
                MqttClientChannel newMCC = (MqttClientChannel)((MqttClientChannel)newCandidate).Clone();
                // Name, topic, coding type and profile id are captured up front for the same
                // reason: after CopyFrom, oldCandidate would report the new values.
                string oldCandidateName = oldCandidate.GetName();
                string newCandidateName = newCandidate.GetName();
                string oldCandidateTopic = ((MqttClientChannel)oldCandidate).Topic;
                string AnewCandidateTopic = ((MqttClientChannel)newCandidate).Topic;
                CodingTypes oldCodingType = ((MqttClientChannel)oldCandidate).CodingType;
                CodingTypes newCodingType = ((MqttClientChannel)newCandidate).CodingType;
                string oldProfileId = oldMCC.ProfileId;
                string newProfileId = newMCC.ProfileId;

                Boolean recreate = false;

                // Entering or leaving TheThingsNetworkV3 or Raw changes which points exist, so the
                // channel is fully rebuilt rather than renamed.
                if ((oldCodingType == CodingTypes.TheThingsNetworkV3) != (newCodingType == CodingTypes.TheThingsNetworkV3) ||
                    (oldCodingType == CodingTypes.Raw) != (newCodingType == CodingTypes.Raw))
                {
                    // Example: Raw to TheThingsNetworkV3 flips both tests and recreates, while a
                    // change between two other coding types flips neither and keeps the channel.
                    recreate = true;
                }

                // A recreated channel is handled entirely by Trim's removal and creation passes;
                // the continue skips the in-place update, so oldCandidate keeps its old settings
                // until Trim removes it.
                if (recreate)
                {
                    RemoveCandidates.Add(oldCandidate);
                    NewCandidates.Add(newCandidate);
                    continue;
                }

                // A profile change replaces field points instead of renaming them, because the two
                // profiles can have different fields.
                if (oldProfileId != newProfileId)
                {
                    // Removes the old profile's field points under names derived from oldMCC, i.e.
                    // the old channel name and topic.
                    foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                    {
                        if (!profile.ProfileId.Equals(oldMCC.ProfileId)) continue;
                        var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                        foreach (var fieldSpName in allFieldsSpNames)
                        {
                            RemoveSp(oldMCC, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(oldMCC, fieldSpName));
                        }
                    }

                    // Adds the new profile's field points under names derived from newMCC. They
                    // already carry the new channel name and topic, which is why the rename step
                    // below leaves field points out when the profile changed.
                    foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                    {
                        if (!profile.ProfileId.Equals(newMCC.ProfileId)) continue;
                        var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                        foreach (var fieldSpName in allFieldsSpNames)
                        {
                            // As in Trim, a field that fails to be added is skipped without a log
                            // entry.
                            try
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(newMCC, fieldSpName), profile.GetTypeSending(),
                                    profile.GetTypeReceiving(), fieldValueReciveHandler, null);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Losing or gaining a profile removes or creates the trigger and json points.
                    if (!string.IsNullOrEmpty(oldProfileId) && string.IsNullOrEmpty(newProfileId))
                    {
                        // The profile was dropped, so the channel-level trigger and json points go
                        // too, under the old name and topic.
                        RemoveSp(oldMCC, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TriggerPayloadFileds"));
                        RemoveSp(oldMCC, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_FieldsCurrentJson"));
                    }
                    else if (string.IsNullOrEmpty(oldProfileId) && !string.IsNullOrEmpty(newProfileId))
                    {
                        // A profile was gained, so the trigger and json points are created
                        // directly under the new name and topic. When both the old and new profile
                        // ids are set, these points are kept and later renamed with the rest.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TriggerPayloadFileds"),
                            null, new Type[] { typeof(object) }, triggerFieldDownlink, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_FieldsCurrentJson"),
                            typeof(string), null, null, null);
                    }
                }

                // From here on oldCandidate holds the new settings; anything about the old state
                // must come from the captured locals or oldMCC.
                oldCandidate.CopyFrom(newCandidate);
                // Point names are derived from name and topic only, so a rename is needed only
                // when one of them changed. A change of coding type alone, without recreation,
                // keeps all names.
                if (oldCandidateTopic != AnewCandidateTopic || oldCandidateName != newCandidateName)
                {
                    // Built as two index-aligned lists: entry i of oldSpNames is renamed to entry
                    // i of newSpNames. Both must therefore be filled in the same order and with
                    // the same count.
                    var oldSpNames = new StringList();
                    var newSpNames = new StringList();

                    // The four basic names are listed for every coding type, including Raw, which
                    // has no _Timestamp or _Qos point. A name with no point only produces the
                    // warning below.
                    oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_Payload"));
                    oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_Value"));
                    oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_Timestamp"));
                    oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_Qos"));
                    // The TheThingsNetworkV3 names are appended in the same order as in newSpNames
                    // so that the indexes stay paired.
                    if (oldCodingType == CodingTypes.TheThingsNetworkV3)
                    {
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnDeviceId"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnAppId"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnSerial"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnPort"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnPayloadRawString"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnPayloadRawBytes"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnPayloadFields"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaTime"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaFrequency"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaModulation"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaDataRate"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaAirTime"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaCodingRate"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysCount"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysId"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysTrusted"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysChannel"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysRsi"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysSnr"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysRfChain"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysLatitude"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysLongitude"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysTime"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic, "_TtnMetaGatewaysTimestamp"));
                    }

                    // Field names are read from oldMCC because oldCandidate already carries the
                    // new profile id.
                    if (!string.IsNullOrEmpty(oldMCC.ProfileId))
                    {
                        foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                        {
                            // Field points are listed only when the profile stayed the same. When
                            // it changed, the new field points were already created under their
                            // final names above.
                            if (oldProfileId != newProfileId || !profile.ProfileId.Equals(oldMCC.ProfileId)) continue;
                            var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                            foreach (var fieldSpName in allFieldsSpNames)
                            {
                                // Duplicate field names are skipped so that each point appears
                                // once and the pairing with newSpNames does not shift.
                                if(!oldSpNames.Contains(HelperFunctions.GetSpNameFromDeviceField(oldMCC, fieldSpName)))
                                    oldSpNames.Add(HelperFunctions.GetSpNameFromDeviceField(oldMCC, fieldSpName));
                            }
                        }
                        // Trigger and json names come last, after the field names, in both lists.
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic,
                            "_TriggerPayloadFileds"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateName, oldCandidateTopic,
                            "_FieldsCurrentJson"));
                    }

                    // Same suffixes in the same order as oldSpNames, now derived from the new name
                    // and topic.
                    newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_Payload"));
                    newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_Value"));
                    newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_Timestamp"));
                    newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_Qos"));
                    // Testing oldCodingType here is enough because a channel that entered or left
                    // TheThingsNetworkV3 was sent to recreation above, so old and new agree on
                    // this.
                    if (oldCodingType == CodingTypes.TheThingsNetworkV3)
                    {
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnDeviceId"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnAppId"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnSerial"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnPort"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnPayloadRawString"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnPayloadRawBytes"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnPayloadFields"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaTime"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaFrequency"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaModulation"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaDataRate"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaAirTime"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaCodingRate"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysCount"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysId"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysTrusted"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysChannel"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysRsi"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysSnr"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysRfChain"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysLatitude"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysLongitude"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysTime"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TtnMetaGatewaysTimestamp"));
                    }

                    // Mirrors the old-side profile block: field names are added only for an
                    // unchanged profile, followed by the trigger and json names.
                    if (!string.IsNullOrEmpty(newMCC.ProfileId))
                    {
                        foreach (var profile in deviceProfiles.Values.Where(profile => !profile.IsContainer))
                        {
                            // Same guard as on the old side, so both lists get field entries only
                            // when the profile is unchanged.
                            if (oldProfileId != newProfileId || !profile.ProfileId.Equals(newMCC.ProfileId)) continue;
                            var allFieldsSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesById);
                            foreach (var fieldSpName in allFieldsSpNames)
                            {
                                if(!newSpNames.Contains(HelperFunctions.GetSpNameFromDeviceField(newMCC,fieldSpName)))
                                    newSpNames.Add(HelperFunctions.GetSpNameFromDeviceField(newMCC, fieldSpName));
                            }
                        }

                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_TriggerPayloadFileds"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateName, AnewCandidateTopic, "_FieldsCurrentJson"));
                    }



                    // Walks the paired names. Any exception at one index, including a missing
                    // entry in newSpNames, is swallowed and the loop moves on to the next index.
                    for (int i = 0; i < oldSpNames.Count; i++)
                    {
                        try
                        {
                            // Identical names need no work. This happens, for example, when the
                            // name derivation does not change a particular suffix's result.
                            if ((string)oldSpNames[i] != (string)newSpNames[i])
                            {
                                var oldSp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                                if (oldSp != null)
                                {
                                    // Renaming onto a name that still exists would clash; such a
                                    // case is deferred to the swap step. Example: two channels
                                    // exchange names A and B. Renaming A's points finds B's points
                                    // still present under the target names, so these renames are
                                    // recorded for SwapNames.
                                    if (spbag.ExistSharedProperty(newSpNames[i]))
                                    {

                                        // The swap entry keeps the point's id, its current name
                                        // and the target name, which SwapNames needs once all
                                        // candidates have been processed.
                                        var ns = SwapCandidate.Create(oldSp.SPID, oldSp.Name, newSpNames[i]);
                                        swapCandidates[oldSp.Name] = ns;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point is renamed at once
                                        // by id and current name.
                                        spbag.ChangeSharedPropertyName(oldSp.SPID, oldSp.Name, newSpNames[i]);
                                    }
                                }
                                else
                                {
                                    // A warning rather than an error: a missing point here does
                                    // not stop the remaining renames.
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                }
            }
            else
            {
                // No match in the new list means the channel was deleted; Trim will remove all its
                // points.
                RemoveCandidates.Add(oldCandidate);
            }
        }

        // Applies all deferred renames at once, after every channel has been processed.
        SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);
        // Every new-list channel that Contains does not find in the old list is queued for
        // creation. Matched channels normally are found, since CopyFrom has already given the old
        // entries their new settings.
        var newListIter = newList.GetSharedPropertyCandidateListEnumerator();
        while (newListIter.MoveNext())
        {
            ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListIter.Current;
            if (!oldList.Contains(newCandidate))
            {
                NewCandidates.Add(newCandidate);
            }
        }
    }


}
