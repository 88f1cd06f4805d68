/*
 * Keeps the shared properties of solar-forecast channels in step with a fresh channel list. Trim
 * first deletes the properties of channels that have vanished, both from the network and from the
 * bag. It then lets CompareListsAndUpdateEqualSharedProperties refresh the surviving channels,
 * rename their properties when a channel name changed, and collect the channels that are new.
 * Last, it registers the full property set for each new channel. oldList is the shared state: it
 * is pruned and extended here so that later calls compare against it. Each channel's names come
 * from ten fixed suffixes plus two forecast names per day.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SunForecast;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    /// <summary>
    /// Stateless helper: all its work goes through the bag, the communication facade and the two
    /// candidate lists passed to Trim.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The seven delegates become the receive callbacks of the writable points of each new
        /// channel. NumberOfForecastDays controls how many per-day forecast points exist. With 3,
        /// the day loops run i = 0..3, so each channel owns 10 fixed names plus 8 forecast names,
        /// 18 in total.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deactivate, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate forcePlacement, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate priority, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate clearAppointments, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate power, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate duration, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate canUseMains, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac, int NumberOfForecastDays)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with channels found in newList
            // but not in oldList.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the channels SharedPropertyCandidateUtils reports as removed, and the
            // comparison step may append to it.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The cast assumes every candidate in these lists is a Channel, and throws
                // InvalidCastException otherwise.
                Channel channel = (Channel)candidate;

                // Each RemoveSp call handles its own failure, so a missing or failing point does
                // not stop the rest of this channel's points from being removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPriority"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDeactivate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixForcePlacement"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStartCountDown"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCalendarEditor"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixClearAppointments"));

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPower"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDuration"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCanUseMains"));

                // The bound is inclusive of NumberOfForecastDays, so day 0 ("in 0 days") is
                // covered too. This must match the loops that create and rename these points, or
                // some names would be left behind.
                for (int i = 0; i < NumberOfForecastDays + 1; ++i)
                {
                    // For i = 2 the suffix passed is "#DaylyForcastUrlBase#in 2 days".
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, string.Format("#{0}#in {1} days", "DaylyForcastUrlBase", i)));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, string.Format("#{0}#in {1} days", "DaylyForcastHttpUrlBase", i)));
                }




                // Dropping the channel from oldList keeps the comparison step from treating it as
                // a surviving channel.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, NumberOfForecastDays);


            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                Channel channel = (Channel)candidate;

                // A point gets a receive delegate together with an accepted-type array when it
                // takes incoming values. The points created with null for both, such as Available,
                // StartCountDown, CalendarEditor and the forecast URLs, only carry a value of
                // their declared type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPriority"), typeof(int), new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(priority), null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"), typeof(bool), null, null, null, false, false);

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDeactivate"), typeof(bool), new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(deactivate), null, false, false);
                // ForcePlacement declares no value type but accepts UInt16 input.
                // ClearAppointments below follows the same pattern with Object input.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixForcePlacement"), null, new Type[] { typeof(UInt16) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(forcePlacement), null, false, false);

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStartCountDown"), typeof(TimeSpan), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCalendarEditor"), typeof(CalendarToEditorData), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixClearAppointments"), null, new Type[] { typeof(Object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(clearAppointments), null, false, false);


                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPower"), typeof(int), new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(power), null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDuration"), typeof(int), new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(duration), null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCanUseMains"), typeof(bool), new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(canUseMains), null, false, false);


                // Uses the same inclusive day range as the removal and rename loops, so names
                // created here match the names those loops look up.
                for (int i = 0; i < NumberOfForecastDays + 1; ++i)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, string.Format("#{0}#in {1} days", "DaylyForcastUrlBase", i)), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, string.Format("#{0}#in {1} days", "DaylyForcastHttpUrlBase", i)), typeof(string), null, null, null, false, false);
                }

                // Recording the channel in oldList lets the next Trim call recognise it as
                // existing instead of creating its points again.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// The point is deleted from the network while it is still held by the bag, and only then
        /// removed from the bag. A name with no point is logged, not thrown, and any exception is
        /// caught and logged with the channel and point name.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("SunForecast Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("SunForecast Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }


        }

        /// <summary>
        /// Walks oldList to refresh the surviving channels and rename their points. Renames whose
        /// target name is already taken are collected and applied together at the end. It then
        /// walks newList to report the channels oldList lacks. It writes into NewCandidates and
        /// RemoveCandidates supplied by Trim.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, int NumberOfForecastDays)
        {
            // Maps an old point name to a SwapCandidate for every rename whose target name is
            // already in use. A later rename from the same old name overwrites the earlier entry.
            Hashtable hashtab = new Hashtable();

            IEnumerator oldEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = ((ISharedPropertyCandidate)oldEnumerator.Current);
                // The match does not depend on the name, since a match may carry a different name.
                // That case is handled below.
                ISharedPropertyCandidate newvalue = newList.GetCandidate(candidate);

                if (newvalue != null)
                {
                    // The old name is read before CopyFrom, so the previous name survives even if
                    // the copy changes it.
                    string oldname = candidate.GetName();
                    string newname = newvalue.GetName();

                    candidate.CopyFrom(newvalue); //Update Data


                    if (oldname != newname)
                    {
                        // Both lists are built in the same suffix order and with the same day
                        // range, so they have equal length. Index i in one therefore names the
                        // same role as index i in the other.
                        StringList oldSpList = new StringList();
                        StringList newSpList = new StringList();

                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixPriority"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixAvailable"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixDeactivate"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixForcePlacement"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStartCountDown"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpSuffixCalendarEditor"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixClearAppointments"));


                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixPower"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixDuration"));
                        oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixCanUseMains"));

                        for (int i = 0; i < NumberOfForecastDays + 1; ++i)
                        {
                            oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, string.Format("#{0}#in {1} days", "DaylyForcastUrlBase", i)));
                            oldSpList.Add(HelperFunctions.GetSpNameFromChannelName(oldname, string.Format("#{0}#in {1} days", "DaylyForcastHttpUrlBase", i)));
                        }




                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixPriority"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixAvailable"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixDeactivate"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixForcePlacement"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStartCountDown"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpSuffixCalendarEditor"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixClearAppointments"));

                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixPower"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixDuration"));
                        newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixCanUseMains"));

                        for (int i = 0; i < NumberOfForecastDays + 1; ++i)
                        {
                            newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, string.Format("#{0}#in {1} days", "DaylyForcastUrlBase", i)));
                            newSpList.Add(HelperFunctions.GetSpNameFromChannelName(newname, string.Format("#{0}#in {1} days", "DaylyForcastHttpUrlBase", i)));
                        }


                        for (int i = 0; i < oldSpList.Count; ++i)
                        {
                            // Pairs whose derived names are identical need no rename and are
                            // skipped.
                            if (oldSpList[i] != newSpList[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpList[i]);
                                if (sp != null)
                                {
                                    // A direct rename would clash with an existing point, so the
                                    // change is deferred to SwapNames. That point may belong to
                                    // another channel that is being renamed in the same pass.
                                    if (spbag.ExistSharedProperty(newSpList[i]))
                                    {
                                        SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newSpList[i]);
                                        hashtab[sp.Name] = swap;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpList[i]);
                                }
                                else
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpList[i]);
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(candidate); //Candidate in oldList not found in newList
                }
            }

            // Applied only after every old candidate has been compared, so all clashing renames
            // are known at once.
            SharedPropertyCandidateUtils.SwapNames(spbag, hashtab);

            IEnumerator newEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = ((ISharedPropertyCandidate)newEnumerator.Current);
                // oldList no longer holds the channels Trim removed, and it has been refreshed by
                // CopyFrom above. Anything newList holds that oldList does not contain is treated
                // as new.
                if (!oldList.Contains(candidate))
                {
                    //This candidate is in newList but not found in oldList
                    NewCandidates.Add(candidate);

                }
            }
        }
    }
}
