/*
 * Reconciles a BACnet server channel list with its shared properties: oldList holds the channels
 * whose shared properties exist in spbag, and newList holds the wanted channels. Trim first drops
 * each old channel that is gone from newList or whose object type changed, deleting its points
 * from the network and the bag. CompareListsAndUpdateEqualSharedProperties then copies settings
 * into the kept channels, renames their points and collects the channels that oldList lacks. Trim
 * creates points for those and adds them to oldList. Point names come from
 * GetSpNameFromChannelName with a fixed suffix per point kind, so removal, renaming and creation
 * must use the same suffix set for each object type.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.BacNetServer;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public class BacNetServerChannelSharedPropertyCandidateListTrimmer_Channels
    {
        /// <summary>
        /// oldList is changed in place. On return it has lost the removed channels and gained each
        /// new channel whose points were all created. A channel whose creation threw stays out of
        /// oldList, so a later call with the same newList offers it as new again.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
                        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler,
                        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dateTimeTimeReceiveHandler,
                        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dateTimeDateReceiveHandler,
                        ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // NewCandidates is filled only by the comparison step. RemoveCandidates is filled here
            // and is then passed on to that step.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose object type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // A changed object type counts as a removal because the points differ by type; for
                // example, a Date_Time_Value channel has two extra points. Its new form is no
                // longer in oldList, so the comparison step collects it as new.
                if (keptCandidate == null || ((BacNetServerChannel)keptCandidate).ObjectType != ((BacNetServerChannel)removedCandidate).ObjectType)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                BacNetServerChannel candidate2 = (BacNetServerChannel)candidate;

                // RemoveSp logs and swallows its own failures, so one absent or failing point does
                // not stop the other removals or the RemoveCandidate call below.
                RemoveSp(candidate, spbag, cfac, "DynSpValue");
                RemoveSp(candidate, spbag, cfac, "DynSpUnit");
                RemoveSp(candidate, spbag, cfac, "DynSpTextRepresentation");
                RemoveSp(candidate, spbag, cfac, "DynSpLimitExceeded");
                // Only Date_Time_Value channels own the time and date points, which matches the
                // creation branch below.
                if (candidate2.ObjectType == BacnetObjectTypes.Date_Time_Value)
                {
                    RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixDateTime_Time");
                    RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixDateTime_Date");
                }

                // This runs after the enumeration of oldList has finished, so the list is not
                // changed while its enumerator is in use. It also keeps the comparison step from
                // seeing these channels.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                BacNetServerChannel candidate2 = (BacNetServerChannel)candidate;

                try
                {
                    // Notification_Class channels get no shared properties, but they are still
                    // added to oldList.
                    if (candidate2.ObjectType != BacnetObjectTypes.Notification_Class)
                    {
                        // The value point takes its sending and receiving types from the candidate
                        // and is the only basic point with a receive handler. The unit, text and
                        // limit points have no receiving types and no handler.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpValue"), candidate.GetTypeSending(), candidate.GetTypeReceiving(), valueReceiveHandler, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpUnit"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpTextRepresentation"), typeof(string), null, null, null);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpLimitExceeded"), typeof(DataPointBooleanValue), null, null, null);
                        if (candidate2.ObjectType == BacnetObjectTypes.Date_Time_Value)
                        {
                            // The time and date points each accept only their own value type and
                            // send received values to the separate handlers passed into Trim.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpSpNameSuffixDateTime_Time"), typeof(DataPointTimeValue), new Type[] { typeof(DataPointTimeValue) }, dateTimeTimeReceiveHandler, null);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpSpNameSuffixDateTime_Date"), typeof(DataPointDateValue), new Type[] { typeof(DataPointDateValue) }, dateTimeDateReceiveHandler, null);
                        }
                    }
                    // This is reached only when every AddSharedProperty call above succeeded.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex)
                {
                    // The error is logged and the loop goes on with the next candidate, so one bad
                    // channel does not block the rest.
                    SimpleTrace.Error("Bacnet Server Exception adding object " + candidate2.Name + ": " + ex.Message);
                    continue;
                }
            }
        }

        /// <summary>
        /// Deletes the point from the network through cfac, then removes it from the bag. An absent
        /// point is logged as an error, and any exception is logged and swallowed.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spSuffix)
        {
            string spName = HelperFunctions.GetSpNameFromChannelName(((BacNetServerChannel)candidate).Name, spSuffix);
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
                    SimpleTrace.Error("Bacnet Server Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Bacnet Server Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Here oldList has already lost the channels Trim removed. For each old channel still in
        /// newList with the same object type, the new settings are copied into the old candidate,
        /// and its points are renamed when the name changed. Afterwards every newList channel that
        /// oldList does not contain is appended to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // This table holds renames whose target name is already taken, keyed by the point's
            // current name. SwapNames handles them after all direct renames are done.
            Hashtable SwapCandidateList = new Hashtable();

            // iterate over all old candidates
            IEnumerator oldCandidatesEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldCandidatesEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldCandidatesEnumerator.Current;

                // Check if the channel is still in the new channel list
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // If current name and proposed name differ => mark it to swap it later
                    string newCandidateProposedName = newCandidate.GetName();
                    // Both names are read before CopyFrom, so the comparison below still sees the
                    // name the points were created under.
                    string oldCandidateCurrentName = oldCandidate.GetName();
                    BacNetServerChannel bacnetOldcand = (BacNetServerChannel)oldCandidate;
                    BacNetServerChannel bacnetNewcand = (BacNetServerChannel)newCandidate;

                    // Check if Object type has been modified
                    if (bacnetOldcand.ObjectType != bacnetNewcand.ObjectType)
                    {
                        RemoveCandidates.Add(oldCandidate);
                        NewCandidates.Add(newCandidate);
                    }
                    else
                    {
                        oldCandidate.CopyFrom(newCandidate);
                        if (String.Compare(newCandidateProposedName, oldCandidateCurrentName) != 0)
                        {
                            // Both name lists are built in the same suffix order. This branch
                            // requires equal object types, so the lists have the same length, and
                            // index i pairs each current point name with its new one.
                            StringList currentNames = new StringList();
                            // For Notification_Class both lists stay empty, so the loop below does
                            // nothing.
                            if (bacnetOldcand.ObjectType != BacnetObjectTypes.Notification_Class)
                            {
                                currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpValue"));
                                currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpUnit"));
                                currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpTextRepresentation"));
                                currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpLimitExceeded"));
                                if (bacnetOldcand.ObjectType == BacnetObjectTypes.Date_Time_Value)
                                {
                                    currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpSpNameSuffixDateTime_Date"));
                                    currentNames.Add(HelperFunctions.GetSpNameFromChannelName(oldCandidateCurrentName, "DynSpSpNameSuffixDateTime_Time"));
                                }
                            }

                            StringList newNames = new StringList();
                            if (bacnetNewcand.ObjectType != BacnetObjectTypes.Notification_Class)
                            {
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpValue"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpUnit"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpTextRepresentation"));
                                newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpLimitExceeded"));
                                if (bacnetNewcand.ObjectType == BacnetObjectTypes.Date_Time_Value)
                                {
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpSpNameSuffixDateTime_Date"));
                                    newNames.Add(HelperFunctions.GetSpNameFromChannelName(newCandidateProposedName, "DynSpSpNameSuffixDateTime_Time"));
                                }
                            }
                            for (int i = 0; i < currentNames.Count; i++)
                            {
                                if (currentNames[i] != newNames[i])
                                {
                                    SharedProperty existing = spbag.GetSharedPropertyByInternalName(currentNames[i]);
                                    if (existing != null)
                                    {
                                        // Example: channels A and B trade names. A's value point
                                        // would take a name that B's value point still holds, so
                                        // this rename is queued for SwapNames instead of being
                                        // done here.
                                        if (spbag.ExistSharedProperty(newNames[i]))
                                        {
                                            SwapCandidate sc = SwapCandidate.Create(existing.SPID, existing.Name, newNames[i]);
                                            // Assigning through the indexer, not Add, means a
                                            // second entry for the same current name replaces the
                                            // first instead of throwing.
                                            SwapCandidateList[existing.Name] = sc;
                                        }
                                        else
                                        {
                                            // The target name is free, so the point is renamed
                                            // right away.
                                            spbag.ChangeSharedPropertyName(existing.SPID, existing.Name, newNames[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A point that cannot be found is only warned about, and
                                        // the other points of the channel are still renamed.
                                        SimpleTrace.Warning("Shared Property not found: " + currentNames[i]);
                                    }
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Candidate not found => meaning the channel doesn't exist => mark it to remove it afterwards
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // handle the swap candidate list
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapCandidateList);

            // iterate over all new candidates
            IEnumerator candidateListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (candidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)candidateListEnumerator.Current;

                // Check if the channel already exists => if not => create a new one ...
                if (!oldList.Contains(candidate))
                {
                    // Besides channels added to newList, this picks up the new form of each
                    // channel that Trim removed because its object type changed.
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
