/*
 * Brings the shared properties of an alarm-receiver channel configuration in line with a newly
 * received candidate list, and turns oldList into the live copy of that list. Trim works in a
 * fixed order. First UpdateGroups handles the group points. Then channels gone from the new list
 * are removed. Then CompareListsAndUpdateEqualSharedProperties copies content and renames the
 * points of matched channels and collects the new channels. Last, Trim creates points for those
 * new channels. Each channel and each group owns three points, named by HelperFunctions from a
 * channel name or group number plus a message, active or alarm-ended suffix.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Espa444;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.EspaSlave
{
    /// <summary>
    /// Holds only static methods, so all state lives in the bag, the communication facade and the
    /// two lists passed in.
    /// </summary>
    public class EspaChannelReceiverSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// oldList is changed in place to mirror newList, so callers go on using oldList
        /// afterwards.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate PagedReceiveHandler,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate TerminatedReceiveHandler,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ConfirmedReceiveHandler,
                                ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Group points are handled apart from channels and are matched only by group number.
            UpdateGroups(delcompid, spbag, cfac, newList, oldList);
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // The foreach casts each candidate to the channel type, so a candidate of another type
            // throws InvalidCastException.
            foreach (EspaAlarmReceiverChannel removecandidate in RemoveCandidates)
            {
                // Each of the three points is looked up separately and skipped if absent, so a
                // channel whose points are already partly gone is still taken out of oldList.
                SharedProperty tmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(removecandidate.Name, "SpSuffixMessage"));
                if (tmp != null)
                {
                    cfac.DeleteSPFromNet(tmp);
                    spbag.RemoveSharedProperty(tmp);
                }
                tmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(removecandidate.Name, "SpSuffixActive"));
                if (tmp != null)
                {
                    cfac.DeleteSPFromNet(tmp);
                    spbag.RemoveSharedProperty(tmp);
                }
                tmp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(removecandidate.Name, "SpSuffixAlarmEnded"));
                if (tmp != null)
                {
                    cfac.DeleteSPFromNet(tmp);
                    spbag.RemoveSharedProperty(tmp);
                }
                // Without this, the comparison below would meet the channel again while walking
                // oldList.
                oldList.RemoveCandidate(removecandidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);
            // NewCandidates holds only those channels from newList that oldList did not contain,
            // as filled by the comparison step.
            foreach (EspaAlarmReceiverChannel newcandidate in NewCandidates)
            {
                // The message point carries a string and the other two carry a
                // DataPointBooleanValue. The names follow the same pattern as the ones deleted
                // above, so a channel's points can be found again by name alone.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newcandidate.Name, "SpSuffixMessage"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newcandidate.Name, "SpSuffixActive"), typeof(DataPointBooleanValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newcandidate.Name, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue), null, null, null, false, false);
                // Adding to oldList last makes it match newList for the next Trim call.
                oldList.AddCandidate(newcandidate);
            }
        }
        /// <summary>
        /// Creates the three points for each group number that appears in newList but in no channel
        /// of oldList, and deletes them for each old group missing from newList. Both lists are
        /// cast to the channel list type, and the nested scans make the cost grow with the product
        /// of the two list sizes.
        /// </summary>
        private static void UpdateGroups(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList)
        {
            List<int> handledGroups = new List<int>();
            foreach (EspaAlarmReceiverChannel ch in ((EspaAlarmReceiverChannelList)newList).Values)
            {
                int group = ch.Group;
                bool equalGroupFound = false;
                foreach (EspaAlarmReceiverChannel oldch in ((EspaAlarmReceiverChannelList)oldList).Values)
                {
                    int oldGroup = oldch.Group;
                    if (oldGroup.Equals(group))
                    {
                        equalGroupFound = true;
                        break;
                    }
                }
                if (!equalGroupFound)
                {
                    // handledGroups stops a group shared by several new channels from being added
                    // twice. For example, new groups 3, 3, 5 against old group 5 add group 3's
                    // points once and group 5's not at all.
                    if (!handledGroups.Contains(group))
                    {
                        handledGroups.Add(ch.Group);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ch.Group, "SpSuffixMessage"), typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ch.Group, "SpSuffixActive"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ch.Group, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                }
            }
            // This loop visits each old channel, so an old group used by two channels is seen
            // twice. The null checks make the repeat visit do nothing once the points are gone.
            foreach (EspaAlarmReceiverChannel oldch in ((EspaAlarmReceiverChannelList)oldList).Values)
            {
                bool newGroupFound = false;
                foreach (EspaAlarmReceiverChannel newch in ((EspaAlarmReceiverChannelList)newList).Values)
                {
                    if (newch.Group.Equals(oldch.Group))
                    {
                        newGroupFound = true;
                        break;
                    }
                }
                if (!newGroupFound)
                {
                    //Group not exist anymore -> delete this group from net
                    SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(oldch.Group, "SpSuffixMessage"));
                    if (oldsp != null)
                    {
                        cfac.DeleteSPFromNet(oldsp);
                        spbag.RemoveSharedProperty(oldsp);
                    }
                    oldsp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(oldch.Group, "SpSuffixActive"));
                    if (oldsp != null)
                    {
                        cfac.DeleteSPFromNet(oldsp);
                        spbag.RemoveSharedProperty(oldsp);
                    }
                    oldsp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(oldch.Group, "SpSuffixAlarmEnded"));
                    if (oldsp != null)
                    {
                        cfac.DeleteSPFromNet(oldsp);
                        spbag.RemoveSharedProperty(oldsp);
                    }
                }
            }
        }
        /// <summary>
        /// Pairs each old candidate with its counterpart from newList.GetCandidate, copies the new
        /// content into the old object and renames its points when the name changed. Old candidates
        /// without a counterpart go to RemoveCandidates. Afterwards, new candidates not in oldList
        /// go to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {

            // Maps an old point name to a SwapCandidate for a rename whose target name is still
            // taken. These are resolved together after the scan.
            Hashtable NamesToSwap = new Hashtable();

            IEnumerator en = oldList.GetSharedPropertyCandidateListEnumerator();
            while (en.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)en.Current;
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate != null)
                {
                    //copy content
                    string oldname = oldcandidate.GetName();
                    // Both names are read before CopyFrom, since the copy can replace the old
                    // candidate's name.
                    string newname = newcandidate.GetName();
                    oldcandidate.CopyFrom(newcandidate);
                    if (oldname != newname)
                    {
                        //Names changed -> also sp names changed (type of candidate attributes does not contain names)
                        StringList oldsps = new StringList();
                        StringList newsps = new StringList();

                        // Both lists are built in the same suffix order, so index i pairs the old
                        // and new name of the same point.
                        oldsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldname, "SpSuffixMessage"));
                        oldsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldname, "SpSuffixActive"));
                        oldsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldname, "SpSuffixAlarmEnded"));

                        newsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newname, "SpSuffixMessage"));
                        newsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newname, "SpSuffixActive"));
                        newsps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newname, "SpSuffixAlarmEnded"));

                        for (int i = 0; i < oldsps.Count; i++)
                        {
                            // A point is only renamed when its derived name actually differs.
                            if (oldsps[i] != newsps[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldsps[i]);
                                if (sp != null)
                                {
                                    // A direct rename would collide while another channel still
                                    // holds the target name. When channel A is renamed to B and B
                                    // to A, each finds the other's names taken, so all six points
                                    // go into the swap table. A rename to a free name happens at
                                    // once.
                                    if (spbag.ExistSharedProperty(newsps[i]))
                                    {
                                        //Create Swap-Entry for old sp
                                        SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newsps[i]);
                                        // Keyed by the current name, so a later entry for the same
                                        // point replaces the earlier one.
                                        NamesToSwap[sp.Name] = swap;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newsps[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old point is only traced. The candidate keeps its
                                    // new content and the loop goes on.
                                    SimpleTrace.Warning("Shared Property not found: " + oldsps[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldcandidate);
                }
            }

            // All deferred renames are applied in one step, after every direct rename is done.
            SharedPropertyCandidateUtils.SwapNames(spbag, NamesToSwap);

            // Contains on oldList decides what counts as new. Matched channels are already in
            // oldList, so they are not added.
            en = newList.GetSharedPropertyCandidateListEnumerator();
            while (en.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)en.Current;
                if (!oldList.Contains(newcandidate))
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
