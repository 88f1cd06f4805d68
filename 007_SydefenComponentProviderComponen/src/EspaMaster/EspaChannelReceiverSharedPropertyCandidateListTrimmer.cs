/*
 * Brings the alarm-receiver channel list held in oldList into line with newList, and keeps each
 * channel's three shared properties (message, active, alarm ended) and each group's three matching
 * properties in step in the shared property bag. Trim runs its steps in a fixed order: group
 * properties first, then deletion of removed channels' properties, then copying and renaming for
 * channels found in both lists, then creation for new channels. Properties of removed channels and
 * groups are deleted from the network through the communication facade and also from the bag. When
 * Trim returns, oldList has lost the removed candidates and gained the new ones.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Espa444;
using Sydefen.Definitions.SharedPropertyCandidate;
#endregion

namespace Sydefen.ComponentProvider.Components.EspaMaster
{
    public class EspaChannelReceiverSharedPropertyCandidateListTrimmer
    {

        #region Public Static Methods

        /// <summary>
        /// Candidates are cast to EspaAlarmReceiverChannel and the lists to
        /// EspaAlarmReceiverChannelList further down, so any other candidate or list type throws an
        /// InvalidCastException part way through the update.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Group properties are settled before any channel change, because they depend only on
            // which group numbers appear in each list and not on which channel carries them.
            UpdateGroups(delcompid, spbag, cfac, newList, oldList);

            var NewCandidates = new List<ISharedPropertyCandidate>();
            var RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Each of the three lookups is null-checked, so a channel whose properties were never
            // created or are already gone is passed over without an error.
            foreach (ISharedPropertyCandidate rcand in RemoveCandidates)
            {
                EspaAlarmReceiverChannel chan = (EspaAlarmReceiverChannel)rcand;
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixMessage"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixActive"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);                   
                }
                sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixAlarmEnded"));
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                // Dropping the candidate from oldList here keeps the comparison below from seeing
                // it again.
                oldList.RemoveCandidate(rcand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Only candidates that oldList did not contain reach this loop. Each one gets its
            // three properties created in the bag and is then added to oldList.
            foreach (ISharedPropertyCandidate ncand in NewCandidates)
            {
                EspaAlarmReceiverChannel chan = (EspaAlarmReceiverChannel)ncand;
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixMessage"),
                    typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixActive"),
                    typeof(DataPointBooleanValue), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixAlarmEnded"),
                    typeof(DataPointBooleanValue), null, null, null, false, false);

                oldList.AddCandidate(ncand);
            }

        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Compares the sets of group numbers. A group used by some new channel but by no old
        /// channel gets its three group properties added. A group used by old channels but by no
        /// new channel has them deleted from the network and the bag. For example, old groups {1,
        /// 2} and new groups {2, 4} add the properties of group 4, remove those of group 1 and
        /// leave group 2 alone.
        /// </summary>
        private static void UpdateGroups(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList)
        {
            List<int> addedGroups = new List<int>();

            foreach (EspaAlarmReceiverChannel nchan in ((EspaAlarmReceiverChannelList)newList).Values)
            {
                int ng = nchan.Group;
                bool match = false;
                foreach (EspaAlarmReceiverChannel ochan in ((EspaAlarmReceiverChannelList)oldList).Values)
                {
                    int og = ochan.Group;
                    if (og.Equals(ng))
                    {
                        match = true;
                        break;
                    }
                }

                if (match == false)
                {
                    // addedGroups stops a new group shared by several new channels, say three
                    // channels in group 4, from having its properties added three times.
                    if (addedGroups.Contains(ng) == false)
                    {
                        addedGroups.Add(nchan.Group);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(nchan.Group, "SpSuffixMessage"),
                            typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(nchan.Group, "SpSuffixActive"),
                            typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(nchan.Group, "SpSuffixAlarmEnded"),
                            typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                }
            }

            foreach (EspaAlarmReceiverChannel ochan in ((EspaAlarmReceiverChannelList)oldList).Values)
            {
                bool match = false;
                foreach (EspaAlarmReceiverChannel nchan in ((EspaAlarmReceiverChannelList)newList).Values)
                {
                    if (nchan.Group.Equals(ochan.Group))
                    {
                        match = true;
                        break;
                    }
                }

                // There is no de-duplication here. When several old channels share a dropped
                // group, the first one deletes the properties, and the later lookups return null,
                // which the checks below absorb.
                if (match == false)
                {
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ochan.Group, "SpSuffixMessage"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);                        
                    }
                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ochan.Group, "SpSuffixActive"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);                        
                    }
                    sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(ochan.Group, "SpSuffixAlarmEnded"));
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                }
            }
        }

        /// <summary>
        /// Walks oldList, which no longer holds the removed channels. When newList also holds a
        /// candidate, as matched by GetCandidate, the new settings are copied into it, and a
        /// changed name renames its three properties. Old candidates with no counterpart are
        /// appended to RemoveCandidates. New ones that oldList lacks are appended to NewCandidates
        /// for the caller.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                                                                        List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
                                                                        ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by each property's current name, this holds renames whose target name is
            // already taken in the bag, so they can be applied together after the loop.
            Hashtable swapListSharedProperty = new Hashtable();
            
            IEnumerator eOld = oldList.GetSharedPropertyCandidateListEnumerator();
            
            while (eOld.MoveNext())
            {
                var candOld = (ISharedPropertyCandidate)eOld.Current;                
                var candNew = newList.GetCandidate(candOld);
                
                if (candNew != null)
                {
                    // Both names are read before CopyFrom, so the old name is still at hand after
                    // the candidate takes over the new settings.
                    string oldName = candOld.GetName();
                    string newName = candNew.GetName();

                    candOld.CopyFrom(candNew);

                    if (oldName != newName)
                    {
                        StringList oldSPNames = new StringList();
                        StringList newSPNames = new StringList();

                        oldSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldName, "SpSuffixMessage"));
                        oldSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldName, "SpSuffixActive"));
                        oldSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(oldName, "SpSuffixAlarmEnded"));

                        newSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newName, "SpSuffixMessage"));
                        newSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newName, "SpSuffixActive"));
                        newSPNames.Add(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(newName, "SpSuffixAlarmEnded"));

                        // Index i pairs the same suffix in both lists (message, active, alarm
                        // ended), so only suffixes whose derived names differ are touched.
                        for (int i = 0; i < oldSPNames.Count; i++)
                        {
                            if (oldSPNames[i] != newSPNames[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNames[i]);
                                if (sp != null)
                                {
                                    // A direct rename would clash when the target name still
                                    // belongs to another property, as when two channels exchange
                                    // the names A and B. Such renames are deferred to the swap
                                    // list instead.
                                    if (spbag.ExistSharedProperty(newSPNames[i]))
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSPNames[i]);
                                        swapListSharedProperty[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNames[i]);
                                    }
                                }
                                else
                                {
                                    // The rename for this suffix is skipped, and the loop goes on
                                    // with the next suffix.
                                    SimpleTrace.Warning("Shared Property not found: " + oldSPNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(candOld);
                }
            }
            // All deferred renames go to SwapNames in one call, after every matched candidate has
            // been processed.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapListSharedProperty);

            // Runs against oldList as changed above. The candidates that oldList does not contain,
            // as judged by its Contains, are the ones Trim must create.
            IEnumerator eNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (eNew.MoveNext())
            {
                var candNew = (ISharedPropertyCandidate)eNew.Current;
                if (oldList.Contains(candNew) == false)
                {
                    NewCandidates.Add(candNew);
                }
            }
        }

        #endregion

    }
}
