/*
 * Keeps a shared-property bag in step with a changed list of mower channels. Trim deletes the
 * points of channels that left, renames the points of kept channels whose name changed, and
 * creates a full point set for channels that are new. Each channel owns 20 fixed points plus 9 per
 * calendar task, all named by HelperFunctions from the channel and a suffix key, and every block
 * here lists them in the same order. oldList is the working state: removed channels leave it, kept
 * ones are overwritten with their new data, and new ones are appended, so afterwards it holds the
 * same channels as newList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Husqvarna;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.Husqvarna
{
    /// <summary>
    /// Stateless holder for the trimming logic; every member is static, and all state lives in the
    /// bag and the two candidate lists passed in.
    /// </summary>
    public class HusqvarnaChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each handler is wired to exactly one command point when a channel is created. delcompid
        /// is forwarded to every AddSharedProperty call, and cfac is used only when deleting
        /// points. Every candidate in both lists is cast to HusqvarnaChannel, so a candidate of
        /// another type throws InvalidCastException part way through.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerStart,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerPause,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerResume,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerPark,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerParkUntilNextTask,
          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerParkUntilFurtherNotice,
          ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with channels of newList that
            // oldList does not contain; the last loop creates their points.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the channels that must lose their points; it is also passed on to the
            // comparison step, which can append to it.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For a channel with 2 calendar tasks this loop body tries 4 + 2×9 + 16 = 38
            // deletions, the same set the creation loop below builds.
            foreach (ISharedPropertyCandidate rcandidate in RemoveCandidates)
            {

                // The cast is needed because the name helpers and NumberOfCalendarTasks work on
                // HusqvarnaChannel, not on the interface.
                HusqvarnaChannel candidate = (HusqvarnaChannel)rcandidate;

                // RemoveSp swallows its own failures, so a point that is missing or fails to
                // delete is logged and the remaining points of this channel are still tried.
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Model"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Name"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Serial"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Battery"));
                // The task count is read from the channel being removed, so the calendar points
                // that go are exactly those created for its count, indexed 0 to count minus one.
                for (int i = 0; i < candidate.NumberOfCalendarTasks; ++i)
                {
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Duration", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Start", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Monday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thuesday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Wednesday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thursday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Friday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Saturday", i));
                    RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Sunday", i));
                }
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Activity"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Errorcode"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_ErrorcodeTimestamp"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Mode"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_State"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_NextStartTimestamp"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_Override"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_RestrictedReason"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_Connected"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_StatusTimestamp"));
                // The six command points are removed like the attribute points, by name, and their
                // handlers leave with them.
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Park"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilFurtherNotice"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilNextSchedule"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Pause"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ResumeSchedule"));
                RemoveSp(rcandidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Start"));

                // Taking the channel out of oldList here keeps it from being matched, renamed or
                // counted as present in the comparison that follows.
                oldList.RemoveCandidate(rcandidate);

            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Only channels found in newList but not in oldList reach this loop, so channels that
            // were kept are never created a second time.
            foreach (ISharedPropertyCandidate ncandidate in NewCandidates)
            {
                // The same cast as in the removal loop; a candidate that is not a HusqvarnaChannel
                // throws here, before any of its points are added.
                HusqvarnaChannel candidate = (HusqvarnaChannel)ncandidate;
              
                // Value points are given a value type and null for the parameter types, the
                // handler and the last argument; command points further down reverse this.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Model"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Name"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Serial"), typeof(string), null, null, null);
                // The battery point is typed as byte, unlike the int, string and bool types of the
                // other value points.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Battery"), typeof(byte), null, null, null);
                // Creates 9 points per calendar task: duration and start as int, then one bool for
                // each weekday, all carrying the task index i in their name.
                for (int i = 0; i < candidate.NumberOfCalendarTasks; ++i)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Duration", i), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Start", i), typeof(int), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Monday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thuesday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Wednesday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thursday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Friday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Saturday", i), typeof(bool), null, null, null);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCalendarSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Sunday", i), typeof(bool), null, null, null);


                }
                // The remaining ten value points: activity, mode, state, the planner values and
                // restricted reason are strings, error code and both timestamps are int, and
                // connected is bool.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Activity"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Errorcode"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_ErrorcodeTimestamp"), typeof(int), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Mode"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_State"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_NextStartTimestamp"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_Override"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_RestrictedReason"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_Connected"), typeof(bool), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_StatusTimestamp"), typeof(int), null, null, null);
                // Command points have no value type; each gets one parameter type and its own
                // handler delegate. Park and Start take an int, while the other four take an
                // object.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Park"), null, new Type[] { typeof(int) }, spHandlerPark, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilFurtherNotice"), null, new Type[] { typeof(object) }, spHandlerParkUntilFurtherNotice, null);
                // This point is bound to spHandlerParkUntilNextTask, the handler whose name
                // differs from its suffix key.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilNextSchedule"), null, new Type[] { typeof(object) }, spHandlerParkUntilNextTask, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Pause"), null, new Type[] { typeof(object) }, spHandlerPause, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_ResumeSchedule"), null, new Type[] { typeof(object) }, spHandlerResume, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate, Services.GardenaSmartMower, "SpSuffix_Command_Start"), null, new Type[] { typeof(int) }, spHandlerStart, null);
                
                // Appending the channel to oldList after its points exist lets a later Trim see it
                // as present and match it against the next list.
                oldList.AddCandidate(ncandidate);

            }

        }
        /// <summary>
        /// Deletes one point by its internal name. A missing point or an exception is only traced,
        /// never thrown, so callers can loop over every name of a channel without guarding each
        /// call.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {

                // The lookup uses the internal name that the helpers build, the same kind of name
                // used when the point was added.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The point is deleted from the network first and then removed from the bag;
                    // if the network delete throws, the point stays in the bag and only the
                    // exception is traced.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // Reached when the point is already gone, for example after an earlier partial
                    // delete; the channel name in the trace identifies which channel it belongs
                    // to.
                    SimpleTrace.Error("Husqvarna Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // Catching every exception keeps one bad point from aborting the removal of the
                // channel's other points or of later channels.
                SimpleTrace.Error("Husqvarna Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList, pairs each old channel with its match in newList, copies the new data
        /// into the old candidate and, when the channel name changed, renames its points. Old
        /// channels without a match are appended to RemoveCandidates. Afterwards it collects the
        /// channels of newList that oldList lacks into NewCandidates. Both lists are shared with
        /// Trim and only appended to.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {

            // Holds renames that cannot happen at once because the target name is already taken in
            // the bag, keyed by the point's current Name and applied together once all channels
            // are scanned.
            Hashtable swaplist = new Hashtable();


            // oldList is only read while this enumerator runs; candidates are updated in place,
            // and none are added or removed until the loop is done.
            IEnumerator oldcandidates = oldList.GetSharedPropertyCandidateListEnumerator();

            while (oldcandidates.MoveNext())
            {

                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)oldcandidates.Current;
                // How the match is found is up to newList; a null result means the old channel has
                // no counterpart.
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate != null)
                {

                    // Both names are read before CopyFrom, since afterwards the old candidate
                    // carries the new name.
                    string nameold = oldcandidate.GetName();
                    string namenew = newcandidate.GetName();

                    StringList oldnames = new StringList();
                    StringList newnames = new StringList();

                    // Both clones are made before CopyFrom overwrites oldcandidate, so oldchannel
                    // still yields the old point names and newchannel the new ones.
                    HusqvarnaChannel oldchannel = (HusqvarnaChannel)((HusqvarnaChannel)oldcandidate).Clone();
                    HusqvarnaChannel newchannel = (HusqvarnaChannel)((HusqvarnaChannel)newcandidate).Clone();

                    // Runs for every matched channel, renamed or not. When the names are equal,
                    // only the candidate data is refreshed and the bag is not touched.
                    oldcandidate.CopyFrom(newcandidate);
                  

                    // Point names come from the channel name, so a rename of the channel means all
                    // of its points need renaming.
                    if (nameold != namenew)
                    {
                        // The old names are listed in the same order as the new names below, which
                        // lets index j pair an old point with its renamed form.
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Model"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Name"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Serial"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Battery"));
                        for (int j = 0; j < oldchannel.NumberOfCalendarTasks; ++j)
                        {
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Duration", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Start", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Monday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thuesday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Wednesday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thursday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Friday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Saturday", j));
                            oldnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Sunday", j));

                        }
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Activity"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Errorcode"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_ErrorcodeTimestamp"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Mode"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_State"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_NextStartTimestamp"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_Override"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_RestrictedReason"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_Connected"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_StatusTimestamp"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_Park"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilFurtherNotice"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilNextSchedule"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_Pause"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_ResumeSchedule"));
                        oldnames.Add(HelperFunctions.GetSpNameFromChannelName(oldchannel, Services.GardenaSmartMower, "SpSuffix_Command_Start"));

                        // Builds the target names from the cloned new channel, entry for entry in
                        // the same order as oldnames.
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Model"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Name"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_System_Serial"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Battery"));
                        // The count comes from oldchannel, as in the loop above, so both lists
                        // always have the same length and newnames[j] can be read for every j of
                        // oldnames.
                        for (int j = 0; j < oldchannel.NumberOfCalendarTasks; ++j)
                        {
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Duration", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Start", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Monday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thuesday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Wednesday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Thursday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Friday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Saturday", j));
                            newnames.Add(HelperFunctions.GetCalendarSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Calendar_Sunday", j));

                        }
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Activity"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Errorcode"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_ErrorcodeTimestamp"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_Mode"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Mower_State"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_NextStartTimestamp"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_Override"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Planer_RestrictedReason"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_Connected"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Attribute_Meta_StatusTimestamp"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_Park"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilFurtherNotice"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_ParkUntilNextSchedule"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_Pause"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_ResumeSchedule"));
                        newnames.Add(HelperFunctions.GetSpNameFromChannelName(newchannel, Services.GardenaSmartMower, "SpSuffix_Command_Start"));


                        // For a channel with 1 calendar task both lists hold 29 names, so each of
                        // the 29 pairs is checked.
                        for (int j = 0; j < oldnames.Count; ++j)
                        {

                            // A pair whose names already agree needs no change and is skipped.
                            if (oldnames[j] != newnames[j])
                            {
                                // The point is looked up under its old name; its SPID and Name are
                                // what the rename and the swap entry need.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldnames[j]);
                                if (sp != null)
                                {
                                    // If the target name already belongs to a point, for example
                                    // when two channels exchange names, renaming now would clash,
                                    // so the rename is queued for the swap step instead.
                                    if (spbag.ExistSharedProperty(newnames[j]))
                                    {
                                         // Records the point's SPID, current Name and target name
                                         // for SwapNames to apply later.
                                         SwapCandidate sw = SwapCandidate.Create(sp.SPID, sp.Name, newnames[j]);
                                        swaplist[sp.Name] = sw;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point is renamed right
                                        // away and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newnames[j]);
                                 
                                    }
                                }
                                else
                                {
                                    // A point missing under its old name is only logged, and the
                                    // pairs that follow are still renamed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldnames[j]);
                                }
                            }



                        }
                    }

                }
                else
                {
                    // The old channel is not in newList; its points stay in the bag, and the
                    // channel is only appended to the list shared with Trim.
                    RemoveCandidates.Add(oldcandidate);
                }
            }
            
            // Applies the queued renames after all direct renames are done, so names freed during
            // the scan are already free when the swaps run.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swaplist);

            // This second pass runs after oldList has its removed channels taken out and its kept
            // channels refreshed, so the membership test below reflects the current state.
            IEnumerator newcandidates = newList.GetSharedPropertyCandidateListEnumerator();

            while (newcandidates.MoveNext())
            {
                
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)newcandidates.Current;
                // Any channel of newList that oldList does not contain is treated as new, and Trim
                // creates its full point set and then appends it to oldList.
                if (oldList.Contains(newcandidate) == false)
                {
                    NewCandidates.Add(newcandidate);
                }
            }

            
        }

    }
}
