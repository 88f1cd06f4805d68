/*
 * Brings a bag of shared properties for additional MQTT connection channels in line with a new
 * channel list, using the old list as the record of what the bag currently holds. Trim first
 * deletes the 34 per-channel properties of each channel that is missing from the new list and
 * drops that channel from the old list. CompareListsAndUpdateEqualSharedProperties then copies
 * settings onto matched channels, renames the properties of channels whose name changed, and
 * collects the channels found only in the new list. Trim finally creates 34 properties for each of
 * those and adds them to the old list. Every step builds property names with
 * HelperFunctions.GetAdditionalConnectionsSpName from a channel name and the same suffixes, so the
 * four suffix lists must stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    /// <summary>
    /// Holds no state of its own; the old list and the property bag passed into Trim are the state,
    /// and both are changed in place.
    /// </summary>
    public class AdditionalConnectionsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Makes spbag and oldList match newList; oldList must describe what spbag holds, so
        /// callers pass the same oldList on every call. Every candidate in either list must be an
        /// MqttConnectionChannel, because removal and creation cast to it. delcompid and the two
        /// handlers are used only when properties are created, and cfac only when they are deleted.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate connectHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac
        )
        {
            // Starts empty and is filled only by CompareListsAndUpdateEqualSharedProperties with
            // channels that have no match in oldList; if none are new, the creation loop below
            // does nothing.
            var NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded here with the channels that are no longer wanted; only these seeded entries
            // are processed by the removal loop that follows.
            var RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Each removed channel loses its 34 properties one call at a time; RemoveSp logs a
            // missing or failing property and returns, so one failure does not stop the remaining
            // calls.
            foreach (var candidate in RemoveCandidates)
            {
                // The cast is outside any try: a candidate of another type throws
                // InvalidCastException and aborts Trim, leaving this and every later channel with
                // its properties in place.
                var myCandidate = (MqttConnectionChannel) candidate;

                // For a channel named X, each call removes the property named
                // GetAdditionalConnectionsSpName(X, suffix); the first six suffixes are the
                // control and status properties.
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixEnable"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffixUptime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffixUptimeFormatted"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffixIsMasterBroker"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixReset"));
                // From here the 28 statistics properties follow in a fixed order: published, then
                // received, counts and bytes, per day, hour, minute and total, then last day, hour
                // and minute.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedCountDay"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedCountHour"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedCountMinute"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedCountTotal"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedBytesDay"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedBytesHour"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedBytesMinute"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                    "SpNameSuffix_publishedBytesTotal"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedCountMinute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedCountTotal"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesMinute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesTotal"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedCountLastDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedCountLastHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedCountLastMinute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedBytesLastDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedBytesLastHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedBytesLastMinute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedCountLastDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedCountLastHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedCountLastMinute"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesLastDay"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesLastHour"));
                RemoveSp(candidate, spbag, cfac,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesLastMinute"));
                // Dropped from oldList after its property calls and before the comparison, so the
                // comparison walks only surviving channels; the channel is dropped even if some of
                // its properties could not be removed.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // NewCandidates now holds the channels of newList that oldList did not contain, and
            // each gets a full set of properties.
            foreach (var candidate in NewCandidates)
            {
                // Same cast as in the removal loop; a candidate of another type throws here and
                // stops creation for it and for all later ones.
                var myCandidate = (MqttConnectionChannel) candidate;

                // Enable is created with bool as its value type, a bool-only array of accepted
                // types and connectHandler; it is the only property created with that handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixEnable"), typeof(bool),
                    new System.Type[] {typeof(bool)}, connectHandler);
                // State, Uptime, UptimeFormatted and IsMasterBroker get only a value type (bool,
                // long, string, bool) and no handler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixState"),
                    typeof(bool));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixUptime"),
                    typeof(long));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixUptimeFormatted"),
                    typeof(string));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixIsMasterBroker"),
                    typeof(bool));
                // Reset passes null where the others pass a value type, and, like Enable, a
                // bool-only type array and a handler, here resetHandler.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffixReset"), null,
                    new System.Type[] {typeof(bool)}, resetHandler);
                // The remaining 28 statistics properties are all typed int with no handler,
                // created in the same order as in the removal loop.
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountMinute"), typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountTotal"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesDay"), typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesMinute"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesTotal"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountDay"), typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountMinute"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountTotal"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesMinute"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesTotal"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountLastDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountLastHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedCountLastMinute"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesLastDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_publishedBytesLastHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_publishedBytesLastMinute"), typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountLastDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountLastHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedCountLastMinute"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesLastDay"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name, "SpNameSuffix_receivedBytesLastHour"),
                    typeof(int));
                spbag.AddSharedProperty(delcompid,
                    HelperFunctions.GetAdditionalConnectionsSpName(myCandidate.Name,
                        "SpNameSuffix_receivedBytesLastMinute"), typeof(int));
                // Added to oldList only after its 34 properties are created, so on the next call
                // the channel is matched in the comparison instead of being created a second time.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Looks up the property by its internal name; when found it is deleted from the network
        /// through cfac and then removed from the bag, and when not found an error is logged.
        /// Exceptions inside the try are caught and logged with the channel name and property name
        /// instead of reaching Trim. candidate is used only for the log text.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // If DeleteSPFromNet throws, the catch skips RemoveSharedProperty, so the
                    // property stays in the bag and only the log line records it.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " +
                                      candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (System.Exception fEx)
            {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " +
                                  candidate.GetName() + ". SP = " + spName + " :" + fEx.Message);
            }
        }

        /// <summary>
        /// Walks oldList, which by now holds only channels still wanted: matched channels take the
        /// new settings and get their properties renamed if their name changed, and unmatched ones
        /// are appended to RemoveCandidates. It then appends every newList channel that oldList
        /// does not contain to NewCandidates. It must run after removed channels have left oldList
        /// and their properties have left the bag.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps an old property name to a SwapCandidate for renames whose target name is
            // already taken; assigning the same key again keeps only the last entry.
            var swapableCandidates = new Hashtable();
            var oldListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldListEnumerator.MoveNext())
            {
                var oldCandidate = (ISharedPropertyCandidate) oldListEnumerator.Current;
                // null means the old channel has no counterpart; a match may carry a different
                // name, which is the rename case handled below.
                var newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Both names are read before CopyFrom changes oldCandidate, so nameOld still
                    // holds the name the existing properties were built from.
                    var nameOld = oldCandidate.GetName();
                    var nameNew = newCandidate.GetName();
                    // The old candidate object stays in oldList and takes over the new settings,
                    // so the list keeps its objects while their values follow newList.
                    oldCandidate.CopyFrom(newCandidate);
                    // Only a changed name touches the property bag; with equal names the existing
                    // properties already carry the right names.
                    if (nameOld != nameNew)
                    {
                        // Two parallel lists: entry i of each is built from the same suffix, and
                        // the loop below pairs them by index, so a suffix added to only one list
                        // would rename properties to the wrong names.
                        var oldSpPartOfChangedPairList = new StringList();
                        var newSpPartOfChangedPairList = new StringList();

                        // Example: with nameOld A and nameNew B, entry 0 here is the Enable name
                        // built from A and entry 0 of the new list is the Enable name built from
                        // B.
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixEnable"));
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixState"));
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixUptime"));
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixUptimeFormatted"));
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixIsMasterBroker"));
                        oldSpPartOfChangedPairList.Add(
                            HelperFunctions.GetAdditionalConnectionsSpName(nameOld, "SpNameSuffixReset"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountTotal"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesTotal"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountTotal"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesTotal"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountLastDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountLastHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedCountLastMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesLastDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesLastHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_publishedBytesLastMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountLastDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountLastHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedCountLastMinute"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesLastDay"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesLastHour"));
                        oldSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameOld,
                            "SpNameSuffix_receivedBytesLastMinute"));


                        // Same 34 suffixes in the same order as the old-name list, built from the
                        // new name.
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixEnable"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixState"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixUptime"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixUptimeFormatted"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixIsMasterBroker"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffixReset"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountTotal"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesTotal"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountTotal"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesTotal"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountLastDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountLastHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedCountLastMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesLastDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesLastHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_publishedBytesLastMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountLastDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountLastHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedCountLastMinute"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesLastDay"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesLastHour"));
                        newSpPartOfChangedPairList.Add(HelperFunctions.GetAdditionalConnectionsSpName(nameNew,
                            "SpNameSuffix_receivedBytesLastMinute"));

                        // The bound is the old list's count; both lists hold 34 entries, so the
                        // new list is indexed in range.
                        for (int i = 0; i < oldSpPartOfChangedPairList.Count; i++)
                        {
                            // A pair whose generated names are equal needs no change and is
                            // skipped.
                            if (oldSpPartOfChangedPairList[i] != newSpPartOfChangedPairList[i])
                            {
                                // The existing property is found by its old name; its SPID is kept
                                // through either rename path below.
                                var spOld = spbag.GetSharedPropertyByInternalName(oldSpPartOfChangedPairList[i]);
                                if (spOld != null)
                                {
                                    // A taken target name would clash with a direct rename, e.g.
                                    // when channels A and B exchange names, A's Enable target is
                                    // B's Enable, which still exists; such pairs are deferred to
                                    // the swap table.
                                    if (spbag.ExistSharedProperty(newSpPartOfChangedPairList[i]))
                                    {
                                        var swap = SwapCandidate.Create(spOld.SPID, spOld.Name,
                                            newSpPartOfChangedPairList[i]);
                                        swapableCandidates[spOld.Name] = swap;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(spOld.SPID, spOld.Name,
                                            newSpPartOfChangedPairList[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old property is only logged; nothing is created
                                    // under the new name, and the channel stays in oldList, so
                                    // Trim does not create it either.
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpPartOfChangedPairList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs once after all channels are handled, so every direct rename is done and every
            // clashing pair is in the table before any swap is applied.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapableCandidates);

            // Second pass over newList: oldList now holds only matched channels, so every channel
            // left unmatched is collected here for creation in Trim.
            var enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                var candidate = (ISharedPropertyCandidate) enumerator.Current;
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
