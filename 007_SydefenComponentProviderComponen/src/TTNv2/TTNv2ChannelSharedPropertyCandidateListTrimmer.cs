/*
 * Brings the component's shared points in line with an edited list of TTNv2 channels, treating
 * oldList as the record of which channels currently have points. Trim first deletes the fixed and
 * profile points of channels missing from newList and drops them from oldList.
 * CompareListsAndUpdateEqualSharedProperties then walks the channels found in both lists,
 * re-creates profile field points when a channel's profile changed, renames points when its name
 * or device id changed, and collects channels that exist only in newList. Trim finally creates the
 * full set of points for those new channels and adds them to oldList, so oldList, which is changed
 * in place, matches the bag again. Point names are built from a channel plus a suffix or a profile
 * field name, so the suffix lists in the remove, add and rename steps must stay consistent with
 * one another.
 */
using System;
using System.Collections;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.TTNv2;
using SimpleTrace = Sydefen.Definitions.SimpleTrace;

namespace Sydefen.ComponentProvider.Components.TTNv2;

/// <summary>
/// Class that removes a shared property of TTN if it is removed from the List and adds it if added
/// </summary>
public class TTNv2ChannelSharedPropertyCandidateListTrimmer
{
    /// <summary>
    /// Trims a list
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFieldsHandler,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate rawReceivedHandler,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate jsonReceivedHandler,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate loraPortReceivedHandler,
        ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, DeviceProfileList deviceProfiles,
        IComponentCommunicationFacade cfac)
    {
        // Filled by the compare step with channels that are in newList but not in oldList; if both
        // lists hold the same channels it stays empty and the add loop below does nothing.
        var newCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
        // Holds channels that are in oldList but missing from newList; the removal loop below
        // walks this list before the compare step runs.
        var removeCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

        // Profile lookup by id, built once and passed to every
        // DeviceProfiles_GetAllSpNamesForProfileChannel call in this class, including those inside
        // the compare step.
        var profilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(deviceProfiles);
        // Channels gone from the new list lose their points first, before a kept channel can take over their names.
        removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

        //remove the removeCandidates
        foreach (var cHidden in removeCandidates)
        {
            // Candidates in these lists are cast to TTNv2Channel, which throws
            // InvalidCastException for any other type; the concrete type is needed here for
            // ProfileId.
            var c = (TTNv2Channel)cHidden;

            //remove mandatory SPs for receiving
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_Payload"));
            // Points are looked up by internal name, so each suffix here must match the suffix
            // used when the point was added below; a suffix that differs leaves its point in the
            // bag and RemoveSp only logs the miss.
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_Value"));
            // Each RemoveSp call is independent: a missing point or an exception is logged inside
            // RemoveSp and the next call still runs.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_Timestamp"));
            // Last of the receive points; the add loop creates these four points with a single
            // value type and no handler.
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_Qos"));

            //remove the sending
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixSetDownlinkPort"));
            // Downlink points carry handlers in the bag; RemoveSp deletes them from the network
            // before removing them from the bag.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixDataRawDownlink"));
            // The JSON downlink point, paired with jsonReceivedHandler when created.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixDataJsonDownlink"));
            // The trigger-fields downlink point, paired with triggerFieldsHandler when created.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixTriggerFieldsDownlink"));

            //remove all other sps

            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_TTNDeviceId"));
            // TTN identity and metadata points follow; they are removed one by one with the same
            // naming rule as the receive points.
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_TTNAppId"));
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_TTNSerial"));
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_TTNPort"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadRawString"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadRawBytes"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadFields"));
            // Metadata points from here on mirror the add loop's list, suffix for suffix.
            RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaTime"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaFrequency"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaModulation"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaDataRate"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaAirTime"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaCodingRate"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysCount"));
            // Gateway metadata points, again named from the channel plus a fixed suffix.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysId"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTrusted"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTime"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTimestamp"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysChannel"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysRsi"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysSnr"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysRfChain"));

            // Gateway position points, created as float values in the add loop.
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysLatitude"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysLongitude"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTime"));
            RemoveSp(cHidden, spbag, cfac,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTimestamp"));

            // Field points come from device profiles: only non-container profiles whose ProfileId
            // equals the channel's contribute field names.
            foreach (var dp in deviceProfiles.Values)
            {
                // Container profiles are skipped, as is every profile belonging to a different
                // channel type.
                if (dp.IsContainer || !dp.ProfileId.Equals(c.ProfileId))
                    continue;

                // Returns the field names for this profile, resolved through profilesById.
                var spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                foreach (var spName in spNames)
                {
                    // Field points use GetSpNameFromDeviceField rather than GetSpNameFromDevice,
                    // the same rule used when they were added, so the names match.
                    RemoveSp(cHidden, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(c, spName));
                }
            }

            // Dropping the channel from oldList here means the compare step, which iterates
            // oldList, no longer sees it and does not try to rename it.
            oldList.RemoveCandidate(cHidden);
        }

        // Runs after the removals, so renamed points cannot collide with the points of removed channels.
        CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag,
            fieldValueReciveHandler, cfac, delcompid, deviceProfiles, profilesById);

        //add sp for new Candidates
        foreach (var channelHidden in newCandidates)
        {
            // Same TTNv2Channel cast as in the removal loop; c supplies ProfileId for the field
            // points.
            var c = (TTNv2Channel)channelHidden;

            //add mandatory SPs for receiving
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDevice(c, "_Value"),
                typeof(string),
                null, null, null, false);
            // Receive points pass one value type as the third argument and null for the
            // accepted-types array and handler, so no callback is attached to them.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_Payload"),
                typeof(Sydefen.Definitions.DataPoint.DataPointByteArrayValue),
                null, null, null, false);
            // The timestamp point is typed as DateTime.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_Timestamp"), typeof(DateTime), null,
                null, null, false);
            // The Qos point is typed as byte.
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDevice(c, "_Qos"),
                typeof(byte), null, null, null, false);

            //add the send sps
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixSetDownlinkPort"), null,
                new Type[] { typeof(uint) }, loraPortReceivedHandler, null, false);
            // Downlink points pass null as the value type and instead give an array of accepted
            // input types with the handler that runs when a value arrives from the communication
            // framework; this one accepts a byte-array point value.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixDataRawDownlink"), null,
                new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointByteArrayValue) }, rawReceivedHandler,
                null, false);
            // The JSON downlink accepts a string and hands it to jsonReceivedHandler.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixDataJsonDownlink"), null,
                new Type[] { typeof(string) }, jsonReceivedHandler, null, false);
            // Typed as object, so the trigger-fields downlink accepts a value of any type and
            // passes it to triggerFieldsHandler.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_SpNameSuffixTriggerFieldsDownlink"), null,
                new Type[] { typeof(object) }, triggerFieldsHandler, null, false);
            //add all other sps

            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNDeviceId"),
                typeof(string), null, null, null, false);
            // TTN identity points are plain strings with no handler.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNAppId"),
                typeof(string), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNSerial"),
                typeof(string), null, null, null, false);
            // The received port is an int, while the downlink port point above accepts a uint.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPort"),
                typeof(int), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadRawString"),
                typeof(string), null, null, null, false);
            // Raw payload bytes use the same byte-array point type as the _Payload point.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadRawBytes"),
                typeof(Sydefen.Definitions.DataPoint.DataPointByteArrayValue), null, null, null,
                false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNPayloadFields"),
                typeof(string), null, null, null, false);
            // Metadata time is a DateTime here, while the gateway time point further down is a
            // string.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaTime"), typeof(DateTime), null,
                null, null, false);
            // The frequency point is typed as float.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaFrequency"), typeof(float),
                null,
                null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaModulation"),
                typeof(string), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaDataRate"), typeof(string),
                null,
                null, null, false);
            // The air time point is typed as int.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaAirTime"), typeof(int), null,
                null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaCodingRate"),
                typeof(string), null, null, null, false);
            // The gateway count point is typed as int.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysCount"), typeof(int),
                null,
                null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysId"),
                typeof(string), null, null, null, false);
            // The trusted flag is a bool.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTrusted"),
                typeof(bool), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTime"), typeof(string),
                null,
                null, null, false);
            // The gateway timestamp is a long, unlike the DateTime and string time points above.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysTimestamp"),
                typeof(long), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysChannel"),
                typeof(int), null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysRsi"), typeof(int),
                null,
                null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysSnr"), typeof(int),
                null,
                null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysRfChain"), typeof(int),
                null,
                null, null, false);

            // Latitude and longitude are floats and are the last fixed points before the profile
            // field points.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysLatitude"), typeof(float),
                null, null, null, false);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDevice(c, "_TTNMetaGatewaysLongitude"), typeof(float),
                null, null, null, false);

            // Same profile filter as in the removal loop, so the field points created here are the
            // ones that loop would later delete.
            foreach (var dp in deviceProfiles.Values)
            {
                if (dp.IsContainer || !dp.ProfileId.Equals(c.ProfileId))
                    continue;

                // Field names for this profile; each one becomes its own point for the channel.
                var spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                foreach (var spName in spNames)
                {
                    // Field point types come from the profile for both directions, and every field
                    // point shares fieldValueReciveHandler.
                    spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromDeviceField(c, spName),
                        dp.GetTypeSending(),
                        dp.GetTypeReceiving(),
                        fieldValueReciveHandler, null, false);
                }
            }

            // Adding the channel to oldList only after its points exist keeps oldList matching the
            // bag, so the next Trim treats this channel as existing rather than new.
            oldList.AddCandidate(channelHidden);
        }
    }

    /// <summary>
    /// Deletes one point by internal name: first from the network through cfac, then from the bag.
    /// A missing name or any exception is logged and swallowed, so callers can run long removal
    /// sequences without guarding each call.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag,
        IComponentCommunicationFacade cfac, string spName)
    {
        try
        {
            // Returns null when no point has this internal name, which leads to the error log
            // below instead of a deletion.
            var sp = spbag.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                // Network deletion runs first; if it throws, the bag removal on the next line is
                // skipped, the point stays in the bag and the catch block logs it.
                cfac.DeleteSPFromNet(sp);
                spbag.RemoveSharedProperty(sp);
            }
            else
            {
                // A missing point is only logged as an error; nothing is thrown to the caller.
                SimpleTrace.Error("TTNv2 Trimmer - Remove Error for channel " + candidate.GetName() +
                                  ". SP not found: " + spName);
            }
        }
        catch (Exception e)
        {
            // Catches every exception type, so a failure in either the lookup or the deletion
            // never interrupts Trim.
            SimpleTrace.Error("TTNv2 Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " +
                              spName + " :" + e.Message);
        }
    }

    /// <summary>
    /// Walks oldList against newList: for channels present in both, it re-creates field points on a
    /// profile change and renames points when the name or device id changed; channels only in
    /// oldList go to RemoveCandidates, and channels only in newList are appended to NewCandidates.
    /// Renames whose target name is taken are deferred and passed to
    /// SharedPropertyCandidateUtils.SwapNames.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
        ISharedPropertyCandidateList oldList, System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates,
        System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag,
        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler,
        IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, DeviceProfileList deviceProfiles,
        System.Collections.Generic.Dictionary<int, DeviceProfile> profilesById)
    {
        // Keyed by the point's current name; assignment through the indexer replaces an earlier
        // entry with the same key instead of throwing.
        var idHashtable = new Hashtable(); //key = SP, value =SwapCandidate

        // By the time this runs, Trim has removed the deleted channels from oldList, so this pass
        // sees only channels that remain.
        var oldCandIter = oldList.GetSharedPropertyCandidateListEnumerator();
        // Old channels are visited one at a time; every lookup and rename below refers to this
        // single channel.
        while (oldCandIter.MoveNext())
        {
            // The enumerator yields object, so each entry is cast back to the candidate interface.
            var cOldHidden = (ISharedPropertyCandidate)oldCandIter.Current;

            //check if candidate still exists
            var cNewHidden = newList.GetCandidate(cOldHidden);
            // GetCandidate gives the new list's counterpart of this channel; null means it has
            // none and it is treated as removed.
            if (cNewHidden != null)
            {
                //candidate exists!
                //get copies
                var cOldCopy = (TTNv2Channel)((TTNv2Channel)cOldHidden).Clone();
                // Both clones are taken before CopyFrom below overwrites cOldHidden, so cOldCopy
                // still holds the old name, device id and profile needed to rebuild the old point
                // names.
                var cNewCopy = (TTNv2Channel)((TTNv2Channel)cNewHidden).Clone();

                // get the names to compare
                var oldName = cOldHidden.GetName();
                // Names are read from the live objects before CopyFrom, so oldName keeps its
                // pre-update value.
                var newName = cNewHidden.GetName();
                // Device id also feeds into the point names, which is why a change here triggers
                // the rename pass too.
                var oldDeviceId = ((TTNv2Channel)cOldHidden).DeviceId;
                var newDeviceId = ((TTNv2Channel)cNewHidden).DeviceId;
                // Profile ids are compared first because they decide which field points exist at
                // all.
                var oldProfileId = cOldCopy.ProfileId;
                var newProfileId = cNewCopy.ProfileId;
                // Example: if the profile moves from id 3 to id 5, all field points of profile 3
                // are deleted and those of profile 5 are created; the fixed points are not touched
                // by this block.
                if (oldProfileId != newProfileId)
                {
                    // Removal side of the profile change, filtered by the old profile id.
                    foreach (var dp in deviceProfiles.Values)
                    {
                        // Old profile only; container profiles and other ids are skipped.
                        if (dp.IsContainer || !dp.ProfileId.Equals(cOldCopy.ProfileId))
                            continue;

                        // Field names of the old profile, which are the ones currently in the bag.
                        var spNames =
                            CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                        // Names are built from cOldCopy so they match the names under which these
                        // points were created.
                        foreach (var spName in spNames)
                            RemoveSp(cOldCopy, spbag, cfac,
                                HelperFunctions.GetSpNameFromDeviceField(cOldCopy, spName));
                    }

                    // Creation side of the profile change, filtered by the new profile id.
                    foreach (var dp in deviceProfiles.Values)
                    {
                        // New profile only; container profiles and other ids are skipped.
                        if (dp.IsContainer || !dp.ProfileId.Equals(cNewCopy.ProfileId))
                            continue;

                        // Field names of the new profile, each becoming a new point.
                        var spNames =
                            CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                        // The new field points are named from cNewCopy, so they already carry the
                        // new name and device id and need no renaming afterwards.
                        foreach (var spName in spNames)
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromDeviceField(cNewCopy, spName),
                                dp.GetTypeSending(),
                                dp.GetTypeReceiving(),
                                fieldValueReciveHandler, null, false);
                    }
                }

                //copy values to hidden Channel
                cOldHidden.CopyFrom(cNewHidden);

                //check for changes
                if (oldDeviceId != newDeviceId || oldName != newName)
                {
                    //some name was changed

                    var oldSPNames = new StringList();
                    // Old and new names are added in the same order, so index i pairs a point's
                    // old name with its new name; the loop below depends on both lists having the
                    // same count and order.
                    var newSPNames = new StringList();

                    //add the predefined SP Names
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_Payload"));
                    // This predefined order differs from the removal and add loops but is
                    // identical for both lists, which is all the pairing needs.
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_Value"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_Timestamp"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_Qos"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_SpNameSuffixSetDownlinkPort"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_SpNameSuffixDataRawDownlink"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_SpNameSuffixDataJsonDownlink"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_SpNameSuffixTriggerFieldsDownlink"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNDeviceId"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNAppId"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNSerial"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNPort"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNPayloadRawString"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNPayloadRawBytes"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNPayloadFields"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaTime"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaFrequency"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaModulation"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaDataRate"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaAirTime"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaCodingRate"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysCount"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysId"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysTrusted"));

                    // Gateway channel, RSSI, SNR and RF chain names follow in the same order in
                    // both lists.
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysChannel"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysRsi"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysSnr"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysRfChain"));

                    // Position and gateway time names close the fixed part, in the same order as
                    // in newSPNames.
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysLatitude"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysLongitude"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysTime"));
                    oldSPNames.Add(HelperFunctions.GetSpNameFromDevice(cOldCopy,
                        "_TTNMetaGatewaysTimestamp"));

                    // Appends the old channel's field point names for its old profile, each built
                    // from cOldCopy.
                    foreach (var dp in deviceProfiles.Values)
                    {
                        // Filtered by the old profile id, the same filter used for the new names
                        // below.
                        if (dp.IsContainer || !dp.ProfileId.Equals(cOldCopy.ProfileId))
                            continue;

                        // Field names for the old profile, appended after the fixed names.
                        var spNames =
                            CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                        // Old field names come from cOldCopy, so they carry the pre-update name
                        // and device id.
                        foreach (var spName in spNames)
                            oldSPNames.Add(HelperFunctions.GetSpNameFromDeviceField(cOldCopy,
                                spName));
                    }


                    //add the predefined SP Names
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_Payload"));
                    // Same suffix order as oldSPNames, built from cNewCopy.
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_Value"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_Timestamp"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_Qos"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_SpNameSuffixSetDownlinkPort"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_SpNameSuffixDataRawDownlink"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_SpNameSuffixDataJsonDownlink"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_SpNameSuffixTriggerFieldsDownlink"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNDeviceId"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNAppId"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNSerial"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNPort"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNPayloadRawString"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNPayloadRawBytes"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNPayloadFields"));
                    // Metadata names follow in the same order as the old list.
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaTime"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaFrequency"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaModulation"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaDataRate"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaAirTime"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaCodingRate"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysCount"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysId"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysTrusted"));

                    // Gateway names follow in the same order as the old list.
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysChannel"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysRsi"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysSnr"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysRfChain"));

                    // Position and gateway time names close the fixed part, matching oldSPNames
                    // index for index.
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysLatitude"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysLongitude"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysTime"));
                    newSPNames.Add(HelperFunctions.GetSpNameFromDevice(cNewCopy,
                        "_TTNMetaGatewaysTimestamp"));

                    // Appends the new field point names for the channel.
                    foreach (var dp in deviceProfiles.Values)
                    {
                        // Filtered by the old profile id on purpose, so both lists take field
                        // names from the same profiles and stay equal in length for the index
                        // loop.
                        if (dp.IsContainer || !dp.ProfileId.Equals(cOldCopy.ProfileId))
                            continue;

                        // The same field names as for the old list, so both lists stay aligned.
                        var spNames =
                            CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, profilesById);

                        // Names are built from cNewCopy, giving each field its post-update name at
                        // the same index as its old name.
                        foreach (var spName in spNames)
                            newSPNames.Add(HelperFunctions.GetSpNameFromDeviceField(cNewCopy,
                                spName));
                    }


                    //loop through and change the name
                    for (var i = 0; i < ((System.Collections.Generic.List<string>)oldSPNames).Count; i++)
                    {
                        // Pairs whose old and new names are equal are skipped; only names that
                        // actually change are renamed.
                        if (((System.Collections.Generic.List<string>)oldSPNames)[i] !=
                            ((System.Collections.Generic.List<string>)newSPNames)[i])
                        {
                            // Finds the point currently registered under the old name.
                            var sharedProps =
                                spbag.GetSharedPropertyByInternalName(((System.Collections.Generic.List<string>)
                                    oldSPNames)[i]);
                            // A null result leads to the warning below, and the loop moves on to
                            // the next pair.
                            if (sharedProps != null)
                            {
                                // The target name is already in use, for example when two channels
                                // exchange names: while the first channel is handled, the second
                                // still holds the names it wants.
                                if (spbag.ExistSharedProperty(((System.Collections.Generic.List<string>)newSPNames)[
                                        i]))
                                {
                                    //if name is already used, for some reason SPBag does not allow the change
                                    //we have also to change the Name after the change too
                                    //so add it to the hashtable
                                    var swapInfo =
                                        SwapCandidate.Create(sharedProps.SPID, sharedProps.Name,
                                            ((System.Collections.Generic.List<string>)newSPNames)[i]);
                                    // The deferred rename records the point's SPID, its current
                                    // name and the target name, and is applied by SwapNames after
                                    // the whole pass.
                                    idHashtable[sharedProps.Name] = swapInfo;
                                }
                                else
                                {
                                    // The target name is free, so the point is renamed at once,
                                    // identified by its SPID and current name.
                                    spbag.ChangeSharedPropertyName(sharedProps.SPID, sharedProps.Name,
                                        ((System.Collections.Generic.List<string>)newSPNames)[i]);
                                }
                            }
                            else
                            {
                                // A point that is missing under its old name is logged as a
                                // warning and skipped; the other names are still processed.
                                SimpleTrace.Warning(
                                    "Shared Property not found: " +
                                    ((System.Collections.Generic.List<string>)oldSPNames)[i]);
                            }
                        }
                    }
                }
            }
            else
            {
                //candidate removed
                RemoveCandidates.Add(cOldHidden);
            }
        }


        //swap sp names
        SharedPropertyCandidateUtils.SwapNames(spbag, idHashtable);

        // candidate to add
        var enumNew = newList.GetSharedPropertyCandidateListEnumerator();
        // Runs after SwapNames, walking newList to find channels that oldList does not contain
        // yet.
        while (enumNew.MoveNext())
        {
            // The enumerator yields object, so each entry is cast back to the candidate interface.
            var cNewHidden = (ISharedPropertyCandidate)enumNew.Current;

            //candidate for adding found?
            if (oldList.Contains(cNewHidden) == false)
            {
                // The new channel only gets its points when Trim processes NewCandidates after
                // this method returns.
                NewCandidates.Add(cNewHidden);
            }
        }
    }
}
