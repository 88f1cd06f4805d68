using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Debugger;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Debugger
{
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Brings oldList and the shared property bag in line with newList: matched candidates are
        /// updated and renamed, missing ones are deleted from the network and the bag, and new ones
        /// get a string-typed shared property.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            CompareListsAndUpdateEqualSharedProperties(
                newList,
                oldList,
                NewCandidates,
                RemoveCandidates,
                spbag,
                cfac,
                delcompid);

            // Removals run before additions, so a new channel reusing a removed channel's name
            // finds the old shared property already gone.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Every candidate here is expected to be a Channel; any other candidate type
                // throws InvalidCastException.
                Channel ch = (Channel)candidate;

                oldList.RemoveCandidate(candidate);
            }

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                Channel ch = (Channel)candidate;

                spbag.AddSharedProperty(delcompid, ch.Name, (Type)null, new Type[] { typeof(System.String) }, valueReciveHandler, (RequestValueFromCommunicationFrameworkDelegate)null, false, false);
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Failures are only traced, so one channel that cannot be removed does not stop the
        /// remaining removals and additions.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, String spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                if (sp != null)
                {
                    // The property is deleted from the network while it is still in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Debugger Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error("Debugger Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Compares two ISharedPropertyCandidateLis of ISharedPropertyCandidate and adds objetcs that are not yet
        /// in oldList on the NewCandidates List. Objects that are in both lists are updated in oldList, and
        /// objects that are in oldList but not in newList are placed into the RemoveCandidates List.
        /// </summary>
        /// <param name="newList">The List with the new or upgraded candidates</param>
        /// <param name="oldList">The List with the old candidates</param>
        /// <param name="NewCandidates">The list with the new candides to add to oldlist</param>
        /// <param name="RemoveCandidates">The list with candidates that are no longer existing in the new list. Those candidates must be removed from oldlist.</param>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid)
        {
            Hashtable toChange = new Hashtable();

            // Channels missing from newList lose their shared properties first, so their names are
            // free before any kept channel is renamed.
            IEnumerator enGoneList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enGoneList.MoveNext())
            {
                ISharedPropertyCandidate goneCandidate = (ISharedPropertyCandidate)enGoneList.Current;
                if (newList.GetCandidate(goneCandidate) == null)
                {
                    RemoveSp(goneCandidate, spbag, cfac, ((Channel)goneCandidate).Name);
                }
            }

            //Look for those candidates on the oldList which are already on the newList.
            //On this stage they will be updated from the newlist.
            IEnumerator enOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enOldList.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)enOldList.Current;
                // Matching is done by GetCandidate, not by name, so a renamed channel still pairs
                // with its old entry.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

                if (newCandidate != null)
                {
                    String oldName = oldCandidate.GetName();
                    String newName = newCandidate.GetName();

                    // Names are read before CopyFrom because the copy overwrites the old
                    // candidate's name, and the rename check needs both.
                    oldCandidate.CopyFrom(newCandidate);

                    if (oldName != newName)
                    {
                        //check if old shared property still exist
                        StringList oldNameList = new StringList();
                        StringList newNameList = new StringList();

                        oldNameList.Add(oldName);
                        newNameList.Add(newName);

                        // Each list holds a single name here, so the loop runs exactly once.
                        for (int i = 0; i < oldNameList.Count; i++)
                        {
                            if (oldNameList[i] != newNameList[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldNameList[i]);

                                if (sp != null)
                                {
                                    // The new name is already taken by another shared property, so
                                    // the rename is deferred as a swap instead of applied
                                    // directly.
                                    if (spbag.ExistSharedProperty(newNameList[i]))
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newNameList[i]);
                                        toChange[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The property keeps its SPID and value under the new
                                        // name, so a renamed channel does not lose its value.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newNameList[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldNameList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // on the newlist there is no equal candidate.
                    RemoveCandidates.Add(oldCandidate);
                }
            }
            // Renames that would collide with an existing shared property are collected first and
            // applied together here, so two channels that swap names never overwrite each other.
            SharedPropertyCandidateUtils.SwapNames(spbag, toChange);

            //Whatever on the newlist is not yet on the oldlist is new and should be added to the oldlist
            IEnumerator enNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enNewList.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)enNewList.Current;

                // Runs after the rename pass, so candidates matched above are already in oldList
                // and are not added again.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
