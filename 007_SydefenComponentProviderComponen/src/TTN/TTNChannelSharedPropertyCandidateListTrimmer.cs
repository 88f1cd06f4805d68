/*
 * Brings the shared properties of TTN channels into line with an edited channel list. Trim first
 * deletes the points of channels that are missing from newList or whose coding type changed, and
 * drops those channels from oldList. CompareListsAndUpdateEqualSharedProperties then copies
 * settings into the channels found in both lists and renames their points, applying clashing
 * renames as a batch of swaps. Last, the channels not yet in oldList get their points and are
 * added to it. Each point name comes from GetSpNameFromChannelName with a channel's name, topic
 * and a fixed suffix, and the coding type decides which suffixes the channel owns.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.TTN;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.TTN {
    /// <summary>
    /// Stateless holder of static methods: all state lives in the lists and bag handed to Trim, and
    /// oldList is changed in place.
    /// </summary>
    public class TTNChannelSharedPropertyCandidateListTrimmer {

        /// <summary>
        /// On return oldList holds the kept channels, updated through CopyFrom, plus the newly
        /// created ones, and spbag holds their points. delcompid goes to every AddSharedProperty
        /// call. The two delegates are attached only to the _Value point
        /// (encodedValueReciveHandler) and the _Payload point (rawPayloadReciveHandler) of RawOnly
        /// and encoded channels, never to Base64Only ones. Every candidate in both lists must be a
        /// TTNChannel, because the casts below throw otherwise. An empty oldList skips removal and
        /// renaming, so every newList channel is created; an empty newList removes every old
        /// channel.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate encodedValueReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate rawPayloadReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) {

            // Filled only by CompareListsAndUpdateEqualSharedProperties, and read by the last loop
            // here, which creates points.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Collected first instead of removing on the spot, so oldList is not changed while its
            // enumerator is in use; the removal loop below works from this separate list.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose coding type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext()) {
                // The enumerator yields object, so each entry is cast back to the candidate
                // interface.
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // The matched newList entry may carry a different name or topic, since the
                // comparison step treats such a match as kept and renames its points.
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Direct casts: a candidate that is not a TTNChannel throws InvalidCastException
                // here. Example: an old channel is Base64Only and its match in newList is RawOnly,
                // so the old one is queued for removal with all of its Base64Only points.
                if (keptCandidate == null || ((TTNChannel)keptCandidate).CodingType != ((TTNChannel)removedCandidate).CodingType) {
                    // Only old candidates are queued; a newList entry without an old match is not
                    // seen in this pass.
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // alles was im Alter nur der Alte kannte, weg damit
            foreach(ISharedPropertyCandidate cand in RemoveCandidates) {
                // as yields null for a non-TTNChannel, and the CodingType read below would then
                // throw NullReferenceException.
                TTNChannel ttnC = cand as TTNChannel;

                // The suffixes removed per coding type mirror the ones created in the last loop:
                // Base64Only and encoded channels own _Payload, _Value, _Timestamp and _Qos, and
                // RawOnly owns only _Payload and _Value. Base64Only channels also lose their _Ttn…
                // points. Names are rebuilt from the channel's current Name and Topic, which is
                // how its points are found.
                if(ttnC.CodingType == CodingTypes.Base64Only) {
                    // Payload
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"));

                    // Value
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"));

                    // Timestamp
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Timestamp"));

                    // Qos
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Qos"));
                } else if(ttnC.CodingType == CodingTypes.RawOnly) {
                    // Payload
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"));

                    // Value
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"));
                } else {
                    // Payload
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"));
                    // Value
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"));
                    // Timestamp
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Timestamp"));
                    // Qos
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Qos"));
                }

                // Additionals
                if(ttnC.CodingType == CodingTypes.Base64Only) {
                    // DeviceId
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnDeviceId"));

                    // AppId
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnAppId"));

                    // Serial
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnSerial"));

                    // Port
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPort"));

                    // PayloadRawString
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadRawString"));

                    // PayloadRawBytes
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadRawBytes"));

                    // PayloadFields
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadFields"));

                    // MetaTime
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaTime"));

                    // MetaFrequency
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaFrequency"));

                    // MetaModulation
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaModulation"));

                    // MetaDataRate
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaDataRate"));

                    // MetaAirTime
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaAirTime"));

                    // MetaCodingRate
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaCodingRate"));

                    // MetaGatewaysCount
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysCount"));

                    // MetaGatewaysId
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysId"));

                    // MetaGatewaysTrusted
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTrusted"));

                    // MetaGatewaysTime
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTime"));

                    // MetaGatewaysTimestamp
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTimestamp"));

                    // MetaGatewaysChannel
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysChannel"));

                    // MetaGatewaysRsi
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysRsi"));

                    // MetaGatewaysSnr
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysSnr"));

                    // MetaGatewaysRfChain
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysRfChain"));

                    // MetaGatewaysLatitude
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysLatitude"));

                    // MetaGatewaysLongitude
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysLongitude"));

                    // MetaGatewaysTime
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTime"));

                    // MetaGatewaysTimestamp
                    RemoveSp(cand, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTimestamp"));
                }

                // The channel leaves oldList only after its point removals have run, so the
                // comparison step no longer sees it. RemoveSp swallows failures, so this line is
                // reached even when a point could not be deleted.
                oldList.RemoveCandidate(cand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // alles was im Alten noch nicht bekannt war, wird hinzugefuegt
            foreach(ISharedPropertyCandidate candidate in NewCandidates) {

                // Creates the bag entries for a channel that oldList does not hold yet. Names use
                // the same GetSpNameFromChannelName scheme that RemoveSp and the rename step look
                // up, so the suffix strings must stay identical in all three places.
                TTNChannel ttnC = candidate as TTNChannel;
                // Base64-Encoded reception
                if(ttnC.CodingType == CodingTypes.Base64Only) {
                    // Base64Only: each of the four base points gets only a type in the slot after
                    // the name, with a null type array and no handler, so neither delegate is
                    // attached to this channel.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"), typeof(string), null, null, null, false, false);
                    // This way the type ByteArray of sending_type is converted to ByteArrayValue.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"), typeof(DataPointByteArrayValue), null, null, null, false, false);
                    // _Timestamp is DateTime and _Qos is byte, the same for Base64Only and encoded
                    // channels.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Timestamp"), typeof(System.DateTime), null, null, null, false, false);
                    // With _Value, _Payload and _Timestamp, this completes the four base points of
                    // a Base64Only channel.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Qos"), typeof(byte), null, null, null, false, false);
                    // Raw-only reception
                } else if(ttnC.CodingType == CodingTypes.RawOnly) {
                    // RawOnly leaves the first type slot null and fills only the type array plus a
                    // handler: _Value takes string and is routed to encodedValueReciveHandler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"), null, new[] { typeof(string) }, encodedValueReciveHandler, null, false, false);
                    // _Payload takes DataPointByteArrayValue and is routed to
                    // rawPayloadReciveHandler. No _Timestamp or _Qos is created, which matches the
                    // two removals for RawOnly above.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"), null, new[] { typeof(DataPointByteArrayValue) }, rawPayloadReciveHandler, null, false, false);
                } else {
                    // Encoded publishing and reception
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Value"), ttnC.GetTypeSending(), ttnC.GetTypeReceiving(), encodedValueReciveHandler, null, false, false);
                    // This way the type ByteArray of sending_type is converted to ByteArrayValue.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Payload"), typeof(DataPointByteArrayValue), new[] { typeof(DataPointByteArrayValue) }, rawPayloadReciveHandler, null, false, false);

                    // In the encoded branch, the _Value types come from the channel itself
                    // (GetTypeSending, GetTypeReceiving), and _Payload is DataPointByteArrayValue
                    // in both slots. The branch ends with the same _Timestamp and _Qos points as
                    // Base64Only, giving four points.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Timestamp"), typeof(System.DateTime), null, null, null, false, false);
                    // After this branch, a Base64Only channel gets 24 more _Ttn… points, each with
                    // a fixed type and no handler, so it owns 28 points in all. The rename step
                    // must list the same suffixes.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_Qos"), typeof(byte), null, null, null, false, false);
                }

                // Additionals
                if(ttnC.CodingType == CodingTypes.Base64Only) {

                    // DeviceId
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnDeviceId"), typeof(string), null, null, null, false, false);
                    // AppId
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnAppId"), typeof(string), null, null, null, false, false);
                    // Serial
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnSerial"), typeof(string), null, null, null, false, false);
                    // Port
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPort"), typeof(int), null, null, null, false, false);
                    // PayloadRawString
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadRawString"), typeof(string), null, null, null, false, false);
                    // PayloadRawBytes
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadRawBytes"), typeof(DataPointByteArrayValue), null, null, null, false, false);
                    // PayloadFields
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnPayloadFields"), typeof(string), null, null, null, false, false);
                    // MetaTime
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaTime"), typeof(System.DateTime), null, null, null, false, false);
                    // MetaFrequency
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaFrequency"), typeof(float), null, null, null, false, false);
                    // MetaModulation
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaModulation"), typeof(string), null, null, null, false, false);
                    // MetaDataRate
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaDataRate"), typeof(string), null, null, null, false, false);
                    // MetaAirTime
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaAirTime"), typeof(int), null, null, null, false, false);
                    // MetaCodingRate
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaCodingRate"), typeof(string), null, null, null, false, false);
                    // MetaGatewaysCount
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysCount"), typeof(int), null, null, null, false, false);
                    // MetaGatewaysId
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysId"), typeof(string), null, null, null, false, false);
                    // MetaGatewaysTrusted
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTrusted"), typeof(bool), null, null, null, false, false);
                    // MetaGatewaysTime
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTime"), typeof(string), null, null, null, false, false);
                    // MetaGatewaysTimestamp
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysTimestamp"), typeof(long), null, null, null, false, false);
                    // MetaGatewaysChannel
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysChannel"), typeof(int), null, null, null, false, false);
                    // MetaGatewaysRsi
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysRsi"), typeof(int), null, null, null, false, false);
                    // MetaGatewaysSnr
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysSnr"), typeof(int), null, null, null, false, false);
                    // MetaGatewaysRfChain
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysRfChain"), typeof(int), null, null, null, false, false);
                    // MetaGatewaysLatitude
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysLatitude"), typeof(float), null, null, null, false, false);
                    // MetaGatewaysLongitude
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ttnC.Name, ttnC.Topic, "_TtnMetaGatewaysLongitude"), typeof(float), null, null, null, false, false);
                }

                // The channel is added only after its points exist, so oldList matches the bag: a
                // later comparison treats it as kept and finds its points by the same names.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes one point by name, first from the network through cfac and then from the bag. A
        /// missing point or any exception is only written to SimpleTrace and never rethrown, so one
        /// failing name does not stop the channel's other removals or its removal from oldList.
        /// candidate is used only for its name in the log text.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
            try {
                // Looked up by the internal name the caller built from the channel's name, topic
                // and suffix.
                SharedProperty Value_SP = spbag.GetSharedPropertyByInternalName(spName);
                if(Value_SP != null) {
                    // DeleteSPFromNet runs while the point is still in the bag. If it throws,
                    // RemoveSharedProperty is skipped and the point stays in the bag.
                    cfac.DeleteSPFromNet(Value_SP);
                    spbag.RemoveSharedProperty(Value_SP);
                } else {
                    // A name with no point is logged as an error and otherwise ignored.
                    SimpleTrace.Error("TTN Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            } catch(System.Exception e) {
                // The exception message is appended to the log line; the exception itself goes no
                // further.
                SimpleTrace.Error("TTN Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks the channels still in oldList; those removed by Trim are already gone. It copies
        /// newList settings into each matched channel and renames its points if the name or topic
        /// changed. It then records in NewCandidates every newList channel that oldList does not
        /// contain. Renames whose target name is taken are collected and applied together by
        /// SharedPropertyCandidateUtils.SwapNames after the loop, once all of them are known.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid) {
            // Maps a point's current name to its SwapCandidate; a second entry for the same name
            // replaces the first.
            Hashtable changedCandidates = new Hashtable();

            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while(it.MoveNext()) {
                ISharedPropertyCandidate oldCand = (ISharedPropertyCandidate)it.Current;
                // Same lookup as Trim's first pass, so a match may differ in name and topic.
                ISharedPropertyCandidate newCand = newList.GetCandidate(oldCand);

                // Element ist in beiden Listen vorhanden?
                if(newCand != null) {
                    // Name, topic and coding type of both sides are read before CopyFrom below,
                    // because the old name and topic are needed to rebuild the names the points
                    // carry now.
                    string oldCandName = oldCand.GetName();
                    string newCandName = newCand.GetName();
                    string oldCandTopic = (oldCand as TTNChannel).Topic;
                    string newCandTopic = (newCand as TTNChannel).Topic;
                    CodingTypes oldCandCodingType = (oldCand as TTNChannel).CodingType;
                    CodingTypes newCandCodingType = (newCand as TTNChannel).CodingType;

                    // A coding-type change is handled as removing the old channel and creating the
                    // new one, not as a rename, because the set of points depends on the type.
                    if(oldCandCodingType != newCandCodingType) {
                        RemoveCandidates.Add(oldCand);
                        NewCandidates.Add(newCand);
                        continue;
                    }

                    // in beiden da - also muss die Configuration aktualisiert werden
                    oldCand.CopyFrom(newCand);

                    // Ggf Namen ändern
                    if((oldCandTopic != newCandTopic) || (oldCandName != newCandName)) {
                        StringList oldNameList = new StringList();
                        StringList newNameList = new StringList();
                        // The old names come from the values saved before CopyFrom, so they
                        // address the points as they are named now.
                        oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_Payload"));
                        oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_Value"));
                        oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_Timestamp"));
                        oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_Qos"));

                        // Base64Only channels add their 24 _Ttn… names. This order must match the
                        // new list below index for index.
                        if(oldCandCodingType == CodingTypes.Base64Only) {
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnDeviceId"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnAppId"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnSerial"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnPort"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnPayloadRawString"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnPayloadRawBytes"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnPayloadFields"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaTime"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaFrequency"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaModulation"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaDataRate"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaAirTime"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaCodingRate"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysCount"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysId"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysTrusted"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysChannel"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysRsi"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysSnr"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysRfChain"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysLatitude"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysLongitude"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysTime"));
                            oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldCandName, oldCandTopic, "_TtnMetaGatewaysTimestamp"));
                        }

                        // New names use the same suffixes in the same order as oldNameList, so
                        // index i in both lists refers to the same point.
                        newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_Payload"));
                        newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_Value"));
                        newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_Timestamp"));
                        newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_Qos"));

                        // oldCandCodingType is used for both lists. It equals newCandCodingType
                        // here, because differing types left through continue above, and it keeps
                        // the two lists the same length.
                        if(oldCandCodingType == CodingTypes.Base64Only) {
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnDeviceId"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnAppId"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnSerial"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnPort"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnPayloadRawString"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnPayloadRawBytes"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnPayloadFields"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaTime"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaFrequency"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaModulation"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaDataRate"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaAirTime"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaCodingRate"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysCount"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysId"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysTrusted"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysChannel"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysRsi"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysSnr"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysRfChain"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysLatitude"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysLongitude"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysTime"));
                            newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newCandName, newCandTopic, "_TtnMetaGatewaysTimestamp"));
                        }

                        // Example: a channel is renamed from A to B on the same topic. At each
                        // index the name built from A differs from the one built from B, so every
                        // existing point of A is moved. An index whose derived name did not change
                        // is skipped.
                        for(int i = 0; i < oldNameList.Count; ++i) {
                            if(oldNameList[i] != newNameList[i]) {
                                // Found by its old name; its SPID and Name are what the rename and
                                // swap calls below take.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldNameList[i]);
                                if(sp != null) {
                                    // If another point already holds the target name, a direct
                                    // rename would clash. Example: two channels exchange the names
                                    // A and B. When A is processed, B's points still hold the
                                    // names A wants, and the reverse holds for B, so both renames
                                    // become swap entries.
                                    if(spbag.ExistSharedProperty(newNameList[i]) == true) {
                                        // two sharedproperties can not have the same name, swap-candidate
                                        SwapCandidate candidate = SwapCandidate.Create(sp.SPID, sp.Name, newNameList[i]);
                                        // Keyed by sp.Name, so a later entry for the same point
                                        // replaces an earlier one.
                                        changedCandidates[sp.Name] = candidate;
                                    } else {
                                        // The target is free, so the point is renamed at once.
                                        // Later iterations then see the new name as taken and the
                                        // old one as free.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newNameList[i]);
                                    }
                                } else {
                                    // A point missing under its old name is only logged as a
                                    // warning; the remaining indices are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldNameList[i]);
                                }
                            }
                        }
                    }
                } else {

                    // vorhanden in alt aber nicht in neu -> muss raus
                    RemoveCandidates.Add(oldCand);
                }
            }

            // Runs once, after every channel has been compared, so all collected conflicting
            // renames are handed over together.
            SharedPropertyCandidateUtils.SwapNames(spbag, changedCandidates);

            // Second pass over newList: any channel that oldList does not Contain goes to
            // NewCandidates, and Trim then creates its points and adds it to oldList. A channel
            // removed earlier for a coding-type change is no longer in oldList, so it is rebuilt
            // through this list when Contains finds no match for it.
            it = newList.GetSharedPropertyCandidateListEnumerator();
            while(it.MoveNext()) {
                ISharedPropertyCandidate newCand = (ISharedPropertyCandidate)it.Current;
                if(oldList.Contains(newCand) != true) {
                    NewCandidates.Add(newCand);
                }
            }
        }
    }
}
