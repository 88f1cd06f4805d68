/*
 * Keeps the single value shared property of each BACnet server property entry in step with an
 * edited candidate list. Here the comparison runs first and only fills the remove and add lists.
 * Trim then deletes the value point of each listed candidate from the network and the bag, drops
 * the candidate from oldList, and creates a value point for each new candidate. A new candidate is
 * added to oldList only when its point was created. A change of ApplicationTag is handled as a
 * remove followed by an add, since the point's data types come from the candidate.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.BacNetServer;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public class BacNetServerChannelSharedPropertyCandidateListTrimmer_Properties
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
                        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler,
                        ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // This runs before any removal, so the comparison still sees every old candidate in
            // oldList.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // remove shared props of deleted channels
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Removal only succeeds for candidates that are BacNetServerProperty; RemoveSp
                // casts to that type too.
                BacNetServerProperty candidate2 = (BacNetServerProperty)candidate;

                // Each entry owns only its value point. RemoveSp logs and swallows failures, so
                // the removal from oldList still follows.
                RemoveSp(candidate, spbag, cfac, "DynSpValue");

                oldList.RemoveCandidate(candidate);
            }

            // add all SPs that are new channels
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                BacNetServerProperty candidate2 = (BacNetServerProperty)candidate;

                try
                {
                    // The point's sending and receiving types come from the candidate, and
                    // received values go to valueReceiveHandler.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(candidate2.Name, "DynSpValue"), candidate.GetTypeSending(), candidate.GetTypeReceiving(), valueReceiveHandler, null);
                    // This is reached only when the point was added. A candidate that failed stays
                    // out of oldList and is collected as new on the next call.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Bacnet Server Exception adding object " + candidate2.Name + ": " + ex.Message);
                    continue;
                }
            }
        }

        /// <summary>
        /// Deletes the point from the network through cfac before removing it from the bag. An
        /// absent point or an exception is logged, not rethrown.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spSuffix)
        {
            string spName = HelperFunctions.GetSpNameFromChannelName(((BacNetServerProperty)candidate).Name, spSuffix);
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
        /// For each old candidate still in newList, a changed ApplicationTag puts the old candidate
        /// in RemoveCandidates and the new one in NewCandidates. Otherwise, the new settings are
        /// copied in. Old candidates absent from newList are marked for removal, and newList
        /// entries that oldList does not contain are marked as new.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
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
                    string newCandidateProposedName = newCandidate.GetName();
                    string oldCandidateCurrentName = oldCandidate.GetName();
                    BacNetServerProperty bacnetOldcand = (BacNetServerProperty)oldCandidate;
                    BacNetServerProperty bacnetNewcand = (BacNetServerProperty)newCandidate;

                    // Check if the application tag has been modified
                    if (bacnetOldcand.ApplicationTag != bacnetNewcand.ApplicationTag)
                    {
                        RemoveCandidates.Add(oldCandidate);
                        NewCandidates.Add(newCandidate);
                    }
                    else
                    {
                        // The existing value point stays as it is, and only the candidate's
                        // settings are updated.
                        oldCandidate.CopyFrom(newCandidate);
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
                    // Trim creates a value point for each candidate collected here.
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
