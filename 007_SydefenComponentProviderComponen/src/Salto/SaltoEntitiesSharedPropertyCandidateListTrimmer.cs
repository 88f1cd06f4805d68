/*
 * Brings the shared properties of Salto entities in line with a freshly scanned candidate list.
 * Trim first drops candidates the new list no longer holds, deleting fifteen named properties of
 * each enterable entity from the network and the bag. CompareListsAndUpdateEqualSharedProperties
 * then refreshes matched candidates, renames their properties when a channel name changed, and
 * collects candidates found only in the new list. Trim registers the fifteen properties of each
 * new enterable entity and adds it to the old list, which ends up holding the current state.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Salto;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.Salto
{

    /// <summary>
    /// Stateless: all work is done in static methods, and every list, bag and facade comes in as a
    /// parameter.
    /// </summary>
    public class SaltoEntitiesSharedPropertyCandidateListTrimmer
    {
        // -----------------------------------------------------------------------------------------------------------
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForKeyReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForUserReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step with candidates that exist only in newList, and
            // consumed by the add loop at the end of Trim.
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the candidates GetRemovedCandidates reports for newList against oldList;
            // the comparison step can append further candidates to this same list.
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Remove candidates from OldList that are not on the NewList
            // Remove corresponding Shared Property from ECB
            foreach (ISharedPropertyCandidate c in removeCandidates)
            {
                // The cast requires every candidate in these lists to be a SaltoEntity; any other
                // type throws InvalidCastException.
                SaltoEntity entity = (SaltoEntity)c;
                // Only enterable object types own shared properties; other entities are just
                // dropped from oldList below.
                if (entity.IsEnterableObjectType())
                {
                    // Each RemoveSp call catches and logs its own failures, so a missing or
                    // failing property does not stop the remaining removals.
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventDebug"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventId"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixTimestamp"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationCode"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationDescription"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventIsExit"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectType"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectId"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUser"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUsedKey"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventAccepted"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventRejected"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAllAccessData"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAccessDataForKey"));
                    RemoveSp(c, spbag, cfac, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAccessDataForUser"));
                }
                // The candidate leaves oldList even when some of its properties could not be found
                // or removed.
                oldList.RemoveCandidate(c);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            // Add new candidates to OldList with handler for receiving
            // Add SP to ECB
            foreach (ISharedPropertyCandidate c in newCandidates)
            {
                SaltoEntity entity = (SaltoEntity)c;
                // Entities that are not enterable are added to oldList without any shared
                // properties.
                if (entity.IsEnterableObjectType())
                {
                    // The first twelve are value points with a fixed value type (string, int,
                    // DateTime, bool or byte), no parameter types and no receive handler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventDebug"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventId"), typeof(int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixTimestamp"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationCode"), typeof(int), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationDescription"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventIsExit"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectType"), typeof(byte), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectId"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUser"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUsedKey"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventAccepted"), typeof(bool), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventRejected"), typeof(bool), null, null, null, false, false);
                    // The three export points take a null value type, a one-element parameter type
                    // array (object, or string for key and user) and the matching receive handler
                    // passed into Trim.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAllAccessData"), null, new Type[] { typeof(object) }, exportAllReciveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAccessDataForKey"), null, new Type[] { typeof(string) }, exportAllForKeyReciveHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEntityExportAccessDataForUser"), null, new Type[] { typeof(string) }, exportAllForUserReciveHandler, null, false, false);
                }
                // Adding to oldList after registering the properties means a later Trim sees this
                // entity as existing and compares it instead of creating its properties again.
                oldList.AddCandidate(c);
            }
        }

        // -----------------------------------------------------------------------------------------------------------
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // A found property is first deleted from the network through the facade and then
            // removed from the bag. A name that is not in the bag is only logged.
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
                    SimpleTrace.Error("Salto Scanner Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with channel and property name and never reach the caller.
                SimpleTrace.Error("Salto Scanner Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }


        /// <summary>
        /// Walks oldList once. Each candidate with a counterpart in newList takes over that
        /// counterpart's data and, if its channel name changed, has its shared properties renamed.
        /// Candidates without a counterpart are appended to RemoveCandidates. Renames whose target
        /// name already exists are collected and applied together by SwapNames. A second pass over
        /// newList then appends to NewCandidates every candidate oldList does not contain.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by the old property name and holding a SwapCandidate with SPID, old name and
            // new name; a second entry for the same old name overwrites the first.
            Hashtable sharedPropertySuffixSwap = new Hashtable();

            IEnumerator oldEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldEnumerator.Current;
                // A matched candidate can carry a different channel name than the old one, which
                // is what the rename logic below handles.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Names are read before CopyFrom below overwrites the old candidate with the
                    // new data.
                    string oldChannelName = oldCandidate.GetName();
                    string newChannelName = newCandidate.GetName();
                    string oldEcbChannelId = ((SaltoEntity)oldCandidate).EntityId;
                    string newEcbChannelId = ((SaltoEntity)newCandidate).EntityId;

                    // The clones keep the pre-copy state, so property names derived from oldEntity
                    // still use the old channel name after CopyFrom changes oldCandidate.
                    SaltoEntity oldEntity = (SaltoEntity)((SaltoEntity)oldCandidate).Clone();
                    SaltoEntity newEntity = (SaltoEntity)((SaltoEntity)newCandidate).Clone();

                    oldCandidate.CopyFrom(newCandidate);

                    // Equal channel names leave all property names unchanged, so the bag is not
                    // touched.
                    if (oldChannelName != newChannelName)
                    {
                        // Checked on the old entity, whose properties are the ones that exist in
                        // the bag.
                        if (oldEntity.IsEnterableObjectType())
                        {
                            //this is a special workaround, by updating SPs in the ECB, so that the system is faster done with it
                            StringList oldListOfSpNames = new StringList();
                            StringList newListOfSpNames = new StringList();

                            // Both lists are filled with the same fifteen suffixes in the same
                            // order, so index i pairs the old and new name of the same point.
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventDebug"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventId"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixTimestamp"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventOperationCode"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventOperationDescription"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventIsExit"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventSubjectType"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventSubjectId"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventUser"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventUsedKey"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventAccepted"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEventRejected"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEntityExportAllAccessData"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEntityExportAccessDataForKey"));
                            oldListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(oldEntity, "SpSuffixEntityExportAccessDataForUser"));

                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventDebug"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventId"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixTimestamp"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventOperationCode"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventOperationDescription"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventIsExit"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventSubjectType"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventSubjectId"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventUser"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventUsedKey"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventAccepted"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEventRejected"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEntityExportAllAccessData"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEntityExportAccessDataForKey"));
                            newListOfSpNames.Add(HelperFunctions.GetEntitySpNameFromChannelName(newEntity, "SpSuffixEntityExportAccessDataForUser"));

                            // Example: renaming channel A to B gives, at each index, an old name
                            // built from A and a new name built from B; pairs that come out equal
                            // are skipped.
                            for (int i = 0; i < oldListOfSpNames.Count; i++)
                            {
                                if (oldListOfSpNames[i] != newListOfSpNames[i])
                                {
                                    SharedProperty spOld = spbag.GetSharedPropertyByInternalName(oldListOfSpNames[i]);
                                    if (spOld != null)
                                    {
                                        // If another property already holds the target name, for
                                        // example when two channels trade names, a direct rename
                                        // would collide, so the change is deferred to the batch
                                        // swap.
                                        if (spbag.ExistSharedProperty(newListOfSpNames[i]))
                                        {
                                            //we have to do a swap, because the new name already exists, we will do a batch swap at the end
                                            SwapCandidate swapCandidate = SwapCandidate.Create(spOld.SPID, spOld.Name, newListOfSpNames[i]);
                                            sharedPropertySuffixSwap[spOld.Name] = swapCandidate;
                                        }
                                        else
                                        {
                                            //we can do an update
                                            spbag.ChangeSharedPropertyName(spOld.SPID, spOld.Name, newListOfSpNames[i]);
                                        }
                                    }
                                    else
                                    {
                                        // A missing old property is only logged; no property is
                                        // created under the new name.
                                        SimpleTrace.Warning("Shared Property not found: " + oldListOfSpNames[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Appended to the caller's list; this method does not remove the candidate
                    // from oldList or delete its properties.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs once after every matched candidate has been handled, so all deferred renames
            // are applied together.
            SharedPropertyCandidateUtils.SwapNames(spbag, sharedPropertySuffixSwap);
            

            // Create new Candidates
            IEnumerator newEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnumerator.Current;
                // Candidates that oldList does not contain after the loop above are handed back to
                // Trim to be registered.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
