/*
 * Keeps a persisted list of gateway candidates and their shared properties in the property bag in
 * step with a freshly produced candidate list. Trim first hands both lists to
 * CompareListsAndUpdateEqualSharedProperties. That step copies new data onto matching old entries,
 * renames the 61 points of each gateway whose name changed, and sorts the remaining entries into
 * candidates to remove and candidates to add. Trim then deletes the points of vanished gateways
 * from the network and the bag, creates 61 typed points for each new gateway, and edits oldList in
 * place so it ends up holding the current gateways. RemoveSp and FindOtherCandidateByName are
 * helpers used by both the compare side and the trim side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Chirp;

/// <summary>
/// Holds no state; every method is static and works only on the lists, bag and facade passed in.
/// </summary>
public class ChirpGatewaysSharedPropertyCandidateListTrimmer
{
    /// <summary>
    /// oldList is both input and output: matched entries are updated in place, vanished entries are
    /// removed and new ones appended, so after the call it reflects newList. spbag receives the
    /// matching point renames, deletions and additions, and cfac is used only to delete points from
    /// the network. The three phases must run in this order: compare and rename, then remove, then
    /// add.
    /// </summary>
    public static void Trim(
        GetComponentIDDelegate delcompid,
        ISharedPropertyBag spbag,
        ISharedPropertyCandidateList newList,
        ISharedPropertyCandidateList oldList,
        IComponentCommunicationFacade cfac)
    {
        // wenn einer in der liste vorhanden ist, dann die eigenschaften übernehmen
        // wenn einer nicht da ist, dann die eigenschaften löschen

        List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
        // Both lists are filled only by the compare step; Trim reads them afterwards and does not
        // change them.
        List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
        // This call must come first. It copies new data, including new names, onto the matching
        // oldList entries, and the name check in the removal loop below relies on those updated
        // names.
        CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac,delcompid);

        // Removal runs before addition. If a new gateway yields the same internal point names as a
        // removed one, the adds below create points under names this loop has already cleared. In
        // the opposite order, RemoveSp would look those names up and delete the freshly added
        // points.
        foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
        {
            // Every entry of oldList must be a ChirpGateway, and this cast requires it. Any other
            // candidate type throws InvalidCastException here, and nothing in Trim catches it, so
            // the trim stops part way through.
            ChirpGateway chirp = (ChirpGateway)candidate;

            // If a renamed gateway took over this name, the points under this name now belong to
            // it, so only the list entry is removed.
            if (FindOtherCandidateByName(oldList, candidate.GetName(), candidate) != null)
            {
                // Example: old entries are A named x and C named y, and the new list holds only A,
                // now named y. The compare step deleted C's points under y and renamed A's points
                // from x to y. Here the lookup finds A, so C leaves the list and the points now
                // owned by A stay untouched.
                oldList.RemoveCandidate(candidate);
                // continue skips both the point removals and the RemoveCandidate call at the end
                // of the loop body, so the entry is removed exactly once.
                continue;
            }

            // Each call derives an internal point name from the gateway's current name plus a
            // suffix key and deletes that point. RemoveSp only logs a missing point or a failing
            // delete, so the remaining points are still processed.
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayName"));
            // The suffix keys here must match the keys used for adding and renaming further down.
            // Otherwise points are left behind in the bag, or removal logs not-found errors for
            // names that were never created.
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayId"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayDescription"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLongitude"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLatitude"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayAltitude"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayFirstSeen"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeen"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeenAgo"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayCreated"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayUpdated"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayNetworkServer"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayOrganization"));
            // The statistics block starts here. It covers four counter families, each with minute,
            // hour, day, week, month and year variants: first the Last periods, then, from the
            // CurrentMinute line, the Current periods. That makes 48 points on top of the 13
            // descriptive ones.
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"));
            // Current-period counterparts of the 24 Last-period keys above, in the same family
            // order.
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"));
            RemoveSp(candidate, spbag, cfac, chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"));
            // The list entry is removed only after all 61 points were tried. Because RemoveSp
            // swallows its failures, a failed point deletion never keeps the gateway in oldList.
            oldList.RemoveCandidate(candidate);
        }

        // Holds the entries of newList that oldList did not contain during the compare step. Each
        // one gets a full set of fresh points and then joins oldList.
        foreach (ISharedPropertyCandidate candidate in NewCandidates)
        {
            // Same cast precondition as in the removal loop, here for entries that come from
            // newList.
            ChirpGateway chirp = (ChirpGateway)candidate;

            // Every point is created with the id delegate, its internal name, its value type and
            // the same remaining arguments; only the name and the type vary between the 61 calls.
            // The first three are text points.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayName"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayId"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayDescription"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            // Longitude, latitude and altitude are the only points typed as double.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLongitude"),
                typeof(double),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLatitude"),
                typeof(double),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayAltitude"),
                typeof(double),
                null,
                null,
                null,
                false,
                false);
            // FirstSeen and LastSeen are typed as DateTime, while the LastSeenAgo point right
            // after them is a string, not a time span or a number.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayFirstSeen"),
                typeof(DateTime),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeen"),
                typeof(DateTime),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeenAgo"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            // Created and Updated are DateTime too, which gives four DateTime points in total.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayCreated"),
                typeof(DateTime),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayUpdated"),
                typeof(DateTime),
                null,
                null,
                null,
                false,
                false);
            // NetworkServer and Organization are the last two of the 13 descriptive points; every
            // point after them is an int counter.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayNetworkServer"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayOrganization"),
                typeof(string),
                null,
                null,
                null,
                false,
                false);
            // All 48 statistics points are int and appear in the same order as in the removal and
            // rename lists, with the Last periods first.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            // From here on come the Current-period counters, again in minute to year order within
            // each family.
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            spbag.AddSharedProperty(
                delcompid,
                chirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"),
                typeof(int),
                null,
                null,
                null,
                false,
                false);
            // The entry is appended only after its points exist. On the next Trim it is therefore
            // part of oldList, and the rename and remove paths find its points under the names
            // derived here.
            oldList.AddCandidate(candidate);
        }
    }


    /// <summary>
    /// Returns the first candidate in the list, other than exclude, that has the given name.
    /// </summary>
    private static ISharedPropertyCandidate FindOtherCandidateByName(ISharedPropertyCandidateList list, string name, ISharedPropertyCandidate exclude)
    {
        // Linear scan over the whole list on each call, so the cost grows with the list length.
        // Callers run it once per removed candidate and once per renamed point.
        IEnumerator enu = list.GetSharedPropertyCandidateListEnumerator();
        while (enu.MoveNext())
        {
            ISharedPropertyCandidate c = (ISharedPropertyCandidate)enu.Current;
            // exclude is compared by reference, so the candidate itself is skipped even though it
            // carries the name. Names are compared with ordinal, case-sensitive string equality.
            // Example: for the list [A named x, B named y] and name y, excluding A returns B,
            // while excluding B returns null.
            if (c != exclude && c.GetName() == name)
                return c;
        }
        // Returns null on an empty list or when no other entry has the name; both callers treat
        // null as meaning the name is not held by another gateway.
        return null;
    }

    /// <summary>
    /// Deletes one point by its internal name, first from the network through the facade and then
    /// from the bag. Every failure is swallowed and traced together with the candidate's name, so
    /// callers can run it for many names in a row without guarding each call.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
    {
        try
        {
            SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                // The network deletion comes before the bag removal. If DeleteSPFromNet throws,
                // the catch below runs and the point stays in the bag, where a later lookup by the
                // same name still finds it.
                cfac.DeleteSPFromNet(sp);
                spbag.RemoveSharedProperty(sp);
            }
            else
            {
                // A missing point produces an error trace, not an exception. This also covers a
                // name that was never created or was already removed earlier.
                SimpleTrace.Error("Chirp Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is logged; the method then returns normally, so the
            // caller carries on with its next point.
            SimpleTrace.Error("Chirp Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
        }
    }

    /// <summary>
    /// Walks oldList once, updating matched entries and renaming their points, and collects
    /// colliding renames for one batch swap. It then walks newList to find additions.
    /// RemoveCandidates receives the unmatched old entries and NewCandidates the new entries that
    /// oldList does not contain. Trim passes both in empty, and this method only appends to them.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(
        ISharedPropertyCandidateList newList
        , ISharedPropertyCandidateList oldList
        , List<ISharedPropertyCandidate> NewCandidates
        , List<ISharedPropertyCandidate> RemoveCandidates
        , ISharedPropertyBag spbag
        , IComponentCommunicationFacade cfac
        , GetComponentIDDelegate delcompid)
    {
        // Maps a point's current internal name to its pending SwapCandidate. Because the key is
        // the old name, a point queued twice keeps only its last target.
        Hashtable swaps = new Hashtable();

        // oldList gets no additions or removals while this loop runs: removals are deferred
        // through RemoveCandidates and additions through NewCandidates. Only the entries' contents
        // change, through CopyFrom.
        IEnumerator oldenu = oldList.GetSharedPropertyCandidateListEnumerator();
        while (oldenu.MoveNext())
        {
            ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldenu.Current;
            // GetCandidate decides what counts as the same gateway. The name cannot be the only
            // key, since a match with a different name is handled below as a rename.
            ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
            if (newCandidate != null)
            {
                // These snapshots are taken before CopyFrom. Afterwards oldCandidate carries the
                // new data, and only the clone still yields the old point names.
                ChirpGateway oldChirp = (ChirpGateway)((ChirpGateway)oldCandidate).Clone();
                ChirpGateway newChirp = (ChirpGateway)((ChirpGateway)newCandidate).Clone();

                // Both names are read before CopyFrom, so oldName is the name the existing points
                // are still derived from.
                string oldName = oldCandidate.GetName();
                string newName = newCandidate.GetName();

                // From here on the oldList entry holds the new gateway data, including its new
                // name. Later FindOtherCandidateByName calls, in this loop and in Trim, see that
                // new name.
                oldCandidate.CopyFrom(newCandidate);

                // Points are touched only when the name changed; when the names are equal, the
                // entry update above is the only effect.
                if (oldName != newName)
                {
                    // Two parallel lists of internal point names, old and new, built from the same
                    // 61 suffix keys in the same order. The loop below pairs them by index, so
                    // both blocks must stay in step with each other and with the key lists in
                    // Trim.
                    StringList oldspn = new StringList();
                    StringList newspn = new StringList();
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayName"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayId"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayDescription"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLongitude"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLatitude"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayAltitude"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayFirstSeen"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeen"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeenAgo"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayCreated"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayUpdated"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayNetworkServer"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayOrganization"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"));
                    oldspn.Add(oldChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"));

                    // Same key order as the old list above. Inserting or moving a key in only one
                    // block would pair unrelated points and give them the wrong names.
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayName"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayId"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayDescription"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLongitude"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLatitude"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayAltitude"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayFirstSeen"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeen"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayLastSeenAgo"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayCreated"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayUpdated"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayNetworkServer"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayOrganization"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"));
                    newspn.Add(newChirp.GetSpNameFromGatewayName("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"));

                    // Pairing by index: entry i of oldspn is the current name of a point, and
                    // entry i of newspn is its target name.
                    for (int i = 0; i < oldspn.Count; i++)
                    {
                        // Pairs whose names come out equal are skipped, and those points keep
                        // their names.
                        if (oldspn[i] != newspn[i])
                        {
                            // persistentes sp
                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldspn[i]);
                            if (sp != null)
                            {
                                // If the target name already belongs to a point, for example when
                                // two gateways swap names, a direct rename would collide. Such
                                // renames are collected and carried out together after the loop.
                                // All other renames happen at once.
                                // A target point of a gateway that is being removed is deleted
                                // first, so the rename does not swap with it.
                                ISharedPropertyCandidate owner = FindOtherCandidateByName(oldList, newName, oldCandidate);
                                // The owner is looked up by the new gateway name, not the point
                                // name. Its target point is deleted only when that owner has no
                                // match in newList and is about to be removed anyway. A target
                                // point of a gateway that stays is never deleted here.
                                if (owner != null && newList.GetCandidate(owner) == null && spbag.ExistSharedProperty(newspn[i]))
                                {
                                    // The deletion is recorded against the owner, so any trace
                                    // names the gateway that is being removed.
                                    RemoveSp(owner, spbag, cfac, newspn[i]);
                                }
                                // This is checked again after the possible deletion. If RemoveSp
                                // cleared the target, the rename can happen at once. If the target
                                // still exists, because its owner stays or because the deletion
                                // failed, the rename is queued.
                                if (spbag.ExistSharedProperty(newspn[i]))
                                {
                                    // Example: A named x and B named y swap names. Processing A
                                    // finds B's point under y, so A's point is queued. Processing
                                    // B then finds A's point still under x, because A's rename was
                                    // deferred, and queues it too. SwapNames receives both.
                                    SwapCandidate swapspc = SwapCandidate.Create(sp.SPID, sp.Name, newspn[i]);
                                    swaps[sp.Name] = swapspc;
                                }
                                else
                                {
                                    // The point is addressed by its SPID and current name and gets
                                    // the target name now, before the later entries of the loop
                                    // are processed.
                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspn[i]);
                                }
                            }
                            else
                            {
                                // A missing source point is only a warning, and the gateway's
                                // other points are still renamed.
                                SimpleTrace.Warning("Shared Property not found: " + oldspn[i]);
                            }
                        }
                    }
                }

            }
            else
            {
                // Unmatched entries stay in oldList for now and are removed by Trim after this
                // method returns. This is why the owner lookups in the rest of this loop still see
                // them.
                RemoveCandidates.Add(oldCandidate);
            }


        }

        // Runs once, after every direct rename, so the queued renames are applied to the bag as
        // the loop left it. The table is passed even when it is empty because nothing collided.
        SharedPropertyCandidateUtils.SwapNames(spbag, swaps);



        // Second pass, over newList. At this point oldList still holds only its former entries,
        // updated in place, because nothing was appended during the first pass.
        IEnumerator newEnu = newList.GetSharedPropertyCandidateListEnumerator();
        while (newEnu.MoveNext())
        {
            // Entries of newList are only read here; they reach oldList later, in Trim.
            ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnu.Current;
            if (!oldList.Contains(newCandidate)) // nur adden, wenn es noch nicht drin ist
                NewCandidates.Add(newCandidate);
        }
    }
}
