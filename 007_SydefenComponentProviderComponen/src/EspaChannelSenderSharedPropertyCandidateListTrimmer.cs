/*
 * Brings the shared properties of ESPA alarm-sender channels in line with an edited channel list.
 * Trim first deletes the three points of each channel that GetRemovedCandidates reports. It then
 * lets CompareListsAndUpdateEqualSharedProperties copy settings into matched channels and rename
 * their points. Finally it registers three points for each channel that the comparison found to be
 * new. The old list is edited in place throughout, so after a run it holds the current channel
 * objects and serves as the baseline for the next call. Each channel owns three points, named from
 * its channel name plus one of three suffix keys.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Espa444;
using System.Collections;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using DataPoint = Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components
{
    namespace EspaSlave
    {

        /// <summary>
        /// Stateless: all members are static, and every list, bag and facade it works on is passed
        /// in by the caller.
        /// </summary>
        public class EspaChannelSenderSharedPropertyCandidateListTrimmer
        {
            /// <summary>
            /// The order matters: removals, then renames, then additions. Removed and new
            /// candidates are cast to EspaAlarmSenderChannel, so a candidate of any other type
            /// makes the cast throw InvalidCastException, which is not caught here.
            /// </summary>
            public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerInitiateCallAsDefined, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerInitiateCallAndAddValueToMessage, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerCancelCall, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
            {
                // Filled by the comparison step with channels in the new list that the old list
                // does not contain after removals and renames.
                List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
                List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();


                // Channels gone from the new list lose their points first, before a kept channel can take over their names.
                RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

                //
                //  Removing no longer used shared property's
                //
                foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
                {
                    EspaAlarmSenderChannel c = (EspaAlarmSenderChannel)candidate;
                    // Each point is removed on its own and catches its own errors, so a missing or
                    // failing point does not stop the other two or the removal of the candidate
                    // from the old list.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixInitiateCallDefined"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixInitiateCallWithValue"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixCancelCall"));

                    // Dropping the candidate here means the comparison below no longer walks over
                    // it when it enumerates the old list.
                    oldList.RemoveCandidate(candidate);
                }

                // Runs after the removals, so renamed points cannot collide with the points of removed channels.
                CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

                //
                //  Adding new shared property's
                //
                foreach (ISharedPropertyCandidate candidate in NewCandidates)
                {
                    EspaAlarmSenderChannel c = (EspaAlarmSenderChannel)candidate;
                    // The call-as-defined and cancel points accept a DataPointBooleanValue or any
                    // object, while the with-value point accepts any object; each point is bound
                    // to the matching handler passed into Trim.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixInitiateCallDefined"), null, new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(Object) }, spHandlerInitiateCallAsDefined, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixInitiateCallWithValue"), null, new Type[] { typeof(Object) }, spHandlerInitiateCallAndAddValueToMessage, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmSender(c.Name, "SpSuffixCancelCall"), null, new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(Object) }, spHandlerCancelCall, null, false, false);

                    // Adding the candidate to the old list makes it part of the baseline, so the
                    // next Trim call treats it as existing rather than new.
                    oldList.AddCandidate(candidate);
                }
            }

            private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname)
            {
                try
                {
                    // Looks the point up by internal name, which is the same name Trim derived
                    // from the channel name and suffix.
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                    if (sp != null)
                    {
                        // Network deletion comes first; if it throws, the catch below is reached
                        // and the point stays in the bag.
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    else
                    {
                        // A missing point is only traced, so removing a channel whose points are
                        // already gone still goes on to drop the candidate.
                        SimpleTrace.Error("ESPA Master Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("ESPA Master Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + e.Message);
                }
            }

            private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
            {
                // Collects renames whose target name is already taken, keyed by the point's
                // current name, and hands them all to SwapNames after the loop. Example: channels
                // A and B exchange names, so A's points must take names that B's points still
                // hold, and renaming them one by one would clash. Assigning through the indexer
                // replaces an earlier entry for the same name instead of throwing.
                Hashtable swap = new Hashtable();
                IEnumerator alte = oldList.GetSharedPropertyCandidateListEnumerator();

                //
                //  erst die bisherigen, die nicht (mehr) vorhanden sind.
                //
                while (alte.MoveNext())
                {
                    ISharedPropertyCandidate old_c = (ISharedPropertyCandidate)alte.Current;
                    // Matching is left to newList.GetCandidate, so a channel whose name changed
                    // can still match its old entry; a null result marks the old candidate as
                    // removed.
                    ISharedPropertyCandidate new_c = newList.GetCandidate(old_c);

                    if (new_c != null)
                    {
                        //
                        // Gleich
                        //

                        string old_name = old_c.GetName();
                        string new_name = new_c.GetName();

                        // The old object is updated rather than replaced, so the old list keeps
                        // its own instances.
                        old_c.CopyFrom(new_c);

                        //
                        //  Names changed? rename SP-Names and/or SP-InternalNames
                        //
                        if (old_name != new_name)
                        {
                            // sps holds the current point names and spt the wanted ones, in the
                            // same suffix order, so index i pairs each point with its new name.
                            StringList sps = new StringList();
                            StringList spt = new StringList();

                            sps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(old_name, "SpSuffixInitiateCallDefined"));
                            sps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(old_name, "SpSuffixInitiateCallWithValue"));
                            sps.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(old_name, "SpSuffixCancelCall"));

                            spt.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(new_name, "SpSuffixInitiateCallDefined"));
                            spt.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(new_name, "SpSuffixInitiateCallWithValue"));
                            spt.Add(HelperFunctions.GetSpNameFromChannelName_AlarmSender(new_name, "SpSuffixCancelCall"));

                            for (int i = 0; i < sps.Count; ++i)
                            {
                                // Skipped when the name mapping yields the same point name for
                                // both channel names.
                                if ((string)sps[i] != (string)spt[i])
                                {
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName((string)sps[i]);

                                    if (sp != null)
                                    {
                                        // If the target name is already in the bag, renaming now
                                        // would clash with another point, so the rename is
                                        // deferred to the swap step.
                                        if (spbag.ExistSharedProperty((string)spt[i]))
                                        {
                                            SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, (string)spt[i]);
                                            swap[sp.Name] = sc;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, (string)spt[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A missing point is logged as a warning and skipped, and
                                        // the remaining points of the channel are still renamed.
                                        SimpleTrace.Warning("Shared Property not found: " + (string)sps[i]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //
                        //  old, but removed
                        //
                        RemoveCandidates.Add(old_c);
                    }
                }

                // Runs after all direct renames, once every clashing rename has been collected.
                SharedPropertyCandidateUtils.SwapNames(spbag, swap);

                alte = newList.GetSharedPropertyCandidateListEnumerator();
                while (alte.MoveNext())
                {
                    ISharedPropertyCandidate neu_c = (ISharedPropertyCandidate)alte.Current;

                    // Checked against the old list after removals and renames, so only channels
                    // with no counterpart there are passed back for point creation.
                    if (!oldList.Contains(neu_c))
                    {
                        NewCandidates.Add(neu_c);
                    }
                }
            }
        }
    }
}
