/*
 * Reconciles a component's DMX channel shared properties with an updated channel list, using the
 * old list as the live record of what the bag currently holds.
 * CompareListsAndUpdateEqualSharedProperties sorts the channels into two lists: channels to drop
 * and channels to create. Channels kept with an unchanged direction are updated in place. Trim
 * then deletes the dropped channels' properties from the network and the bag before it registers
 * the new ones. The old list is edited along the way so that afterwards it describes the bag's new
 * state.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using Sydefen.Definitions;

using Sydefen.Definitions.Common;

using Sydefen.Definitions.Dmx;

using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Dmx
{
    /// <summary>
    /// Class, that removes all DMX Channels from the sharedPropertyBag, that are
    /// not referenced in a given DmxComponentProperties Instance if they
    /// are belonging to this component.
    /// </summary>
    public class DmxChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each channel owns exactly one shared property, named "Channel" plus its number. Every
        /// created property uses the single valueReceiveHandler passed in. oldList is changed in
        /// place, so callers must pass the list that matches the current bag contents.
        /// </summary>
        public static void Trim(Component.Definitions.Communication.GetComponentIDDelegate delcompid, 
                                Component.Definitions.Communication.ISharedPropertyBag spbag, 
                                Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler,
                                ISharedPropertyCandidateList newList, 
                                ISharedPropertyCandidateList oldList,
                                Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            foreach(ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // A candidate whose direction changed is in both lists under the same number, so
                // its old property is removed here before the next loop re-adds the same name.
                DmxChannel dmc = candidate as DmxChannel;
                // The "d3" format pads to at least three digits: Number 7 gives "007" and the name
                // "Channel007", while 1234 stays "1234".
                string spname = dmc.Number.ToString("d3");
                RemoveSp(candidate, spbag, cfac, "Channel" + spname);
                // Dropping the candidate keeps oldList in step with the bag, because its property
                // was just requested for removal.
                oldList.RemoveCandidate(candidate);
            }

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                DmxChannel dmc = candidate as DmxChannel;
                string spname = dmc.Number.ToString("d3");
                // Sending and receiving types come from the candidate itself, so a direction
                // change shows up here as a property with different types.
                spbag.AddSharedProperty(delcompid, "Channel" + spname,
                                        candidate.GetTypeSending(),
                                        candidate.GetTypeReceiving(),
                                        valueReceiveHandler,
                                        null);
                oldList.AddCandidate(candidate);
            }
                   
        }

        /// <summary>
        /// Failures are logged and swallowed, so one missing or failing channel does not stop the
        /// loop over the remaining removals. When the property is found, it is first deleted from
        /// the network through the facade and then removed from the local bag.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Component.Definitions.Communication.ISharedPropertyBag spbag, Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spname)
        {
            try
            {
                Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if(sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                } else
			    {
                    SimpleTrace.Error("DMX Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("DMX Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + e.Message);
            }
        }

        /// <summary>
        /// Fills the two caller-owned lists rather than returning them, and does not touch the bag
        /// or the network except through SwapNames.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, Component.Definitions.Communication.ISharedPropertyBag spbag)
        {
            Hashtable swapnames = new Hashtable();
            

            // this loop generates for old list a new list with only the new DMX channels
            // all channels in the old list, that have changed without adding new will be in the RemoveCandidates
            IEnumerator OldCandidateListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (OldCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)OldCandidateListEnumerator.Current;
                // Matching is done by newList.GetCandidate, so what counts as "the same channel"
                // depends on that lookup and not on reference equality.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(candidate);
                
				if (newCandidate != null)
                {
                    // candiate exists in new list, so check direction
                    DmxChannel oldChannel = candidate as DmxChannel;
                    DmxChannel newChannel = newCandidate as DmxChannel;
                    
                    DmxConnectionDef.DmxDirection oldDir = oldChannel.Direction;
                    DmxConnectionDef.DmxDirection newDir = newChannel.Direction;

                    // A direction change cannot be patched in place because the property's types
                    // depend on it, so the old property is scheduled for removal and the new
                    // candidate for creation.
                    if ( oldDir != newDir)
                    {
                        RemoveCandidates.Add(candidate);
                        NewCandidates.Add(newCandidate);
                    }
                    else
                    {
                        // Same channel and same direction: the existing candidate takes the new
                        // settings and its shared property is left as it is.
                        candidate.CopyFrom(newCandidate);
                    }
                } 
                else
                {
                    // The channel no longer appears in the new list, so its property goes.
                    RemoveCandidates.Add(candidate);
                }
            }

            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swapnames);

            IEnumerator InputCandidateListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (InputCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)InputCandidateListEnumerator.Current;
                // Any new-list channel the old list does not contain has no property yet and is
                // queued for creation.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
