using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.JsonXmlNodes;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.JsonXmlNodes
{
    public class JsonXmlNodesChannelSharedPropertyCandidateListTrimmer
    {
        #region Methods

        /// <summary>
        /// Reconciles the stored channel list with a new one: channels that are unchanged or
        /// renamed keep their data point, channels that are dropped or whose send type changed are
        /// deleted, and new channels get a data point.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList,
                                                                            ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose sending type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                if (keptCandidate == null || keptCandidate.GetTypeSending() != removedCandidate.GetTypeSending())
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            //Create RemoveList und LinkedList
            foreach (ISharedPropertyCandidate c in RemoveCandidates)
            {
                JsonXmlNodesChannel channel = (JsonXmlNodesChannel)c;

                // Only channels with a send type have an out data point in the bag; channels
                // without one are passed over in both loops.
                if (channel.SpTypeSending != null)
                {
                    SharedProperty child = spbag.GetSharedPropertyByInternalName(c.GetName());
                    if (child != null)
                    {
                        // The net registration is removed before the bag entry, while the data
                        // point object is still held.
                        cfac.DeleteSPFromNet(child);
                        spbag.RemoveSharedProperty(child);
                        // The old candidate leaves the old list only when its data point was
                        // found; otherwise it stays in the list.
                        oldList.RemoveCandidate(c);
                    }
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            //Create NewList
            foreach (ISharedPropertyCandidate c in NewCandidates)
            {
                JsonXmlNodesChannel channel = (JsonXmlNodesChannel)c;

                if (channel.SpTypeSending != null)
                {
                    // Only Out-SharedProperties are managed here
                    SharedProperty sp = spbag.AddSharedProperty(delcompid, c.GetName(), c.GetTypeSending(), c.GetTypeReceiving(),
                                                                        null, null, false, false);
                    if (sp != null)
                    {
                        // The old list takes the new candidate object, and the SPID it stores ties
                        // the channel to the data point just created.
                        c.SetSPID(sp.SPID);
                        oldList.AddCandidate(c);
                    }
                }
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList NewList,
            ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            Hashtable NameSwapHashTable = new Hashtable();
            // Prepare candidate names to be later replaced
            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)enumerator.Current;
                // The New List can never contain a different Mapping to the same SenderName, so it's save to use it in this way:
                ISharedPropertyCandidate newcandidate = NewList.GetCandidate(oldcandidate);
                // check if the candidate exists in the New List
                if ((newcandidate != null))
                {
                    // A changed send type cannot be carried over in place, so the channel is
                    // handled as a removal plus an addition.
                    if (newcandidate.GetTypeSending() != oldcandidate.GetTypeSending())
                    {
                        // add this candidate to the remove list
                        RemoveCandidates.Add(oldcandidate);
                        // add the candidate to the new list
                        NewCandidates.Add(newcandidate);
                    }
                    else
                    {
                        string SenderNameOld = oldcandidate.GetName();

                        string SenderNameNew = newcandidate.GetName();

                        // Set New Properties on old Candidate
                        oldcandidate.CopyFrom(newcandidate);

                        if (SenderNameOld != SenderNameNew)
                        {
                            // If the new name is still held by another data point, renaming
                            // straight away would clash; such renames are gathered and swapped
                            // together after the loop.
                            if (spbag.ExistSharedProperty(oldcandidate.GetName()))
                            {
                                // Add it to swapping
                                SwapCandidate Swap = SwapCandidate.Create(oldcandidate.GetSPID(), SenderNameOld, SenderNameNew);
                                // Keyed by the old name, so a second entry for the same old name
                                // overwrites the first.
                                NameSwapHashTable[SenderNameOld] = Swap;
                            }
                            else
                            {
                                // Change Shared-Property Name
                                spbag.ChangeSharedPropertyName(oldcandidate.GetSPID(), SenderNameOld, SenderNameNew);
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldcandidate);
                }
            }
            // Swap SharedProperties
            SharedPropertyCandidateUtils.SwapNames(spbag, NameSwapHashTable);

            // New candidates is detected with a list comparison
            enumerator = NewList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)enumerator.Current;
                // Runs after the renames and copies, so a new candidate that matched an old one is
                // taken to be already in the old list and is not added twice.
                if (!oldList.Contains(newcandidate))
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
        #endregion //Methods
    }
}
