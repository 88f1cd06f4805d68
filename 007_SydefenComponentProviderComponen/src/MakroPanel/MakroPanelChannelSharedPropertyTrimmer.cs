using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MakroPanel
{
    public class MakroPanelChannelSharedPropertyTrimmer
    {
        /// <summary>
        /// Brings the registered shared properties in line with the edited channel list: it deletes
        /// properties for removed channels, renames changed ones, and creates properties for added
        /// channels or ones whose direction changed. oldList is updated in place.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec, SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            // Removal runs before creation, so a channel whose direction changed has its old
            // property deleted before it is added again under the same name.
            RemoveCollectedCandidates(spbag, RemoveCandidates, cfac, oldList);

            foreach (ISharedPropertyCandidate spc in NewCandidates)
            {
                bool delta = false;                             // Was sent every time a value was changed.
                SharedProperty p = null;                        // We need a SharedProperty which we will register (send a created property to communication system).
                Type TypeSending = spc.GetTypeSending();     // We have to extract the type from the candidate object.
                Type[] TypeReceiving = spc.GetTypeReceiving(); // We have to extract the type from the candidate object.

                var mpc = spc as MakroPanelChannel;
                // normal channel
                if (mpc != null)
                {
                    if (mpc.ChannelType == Definitions.HttpListener.ChannelTypeEnum.ClientToComponent)
                    {
                        // Receiving directions register with the types taken from the candidate
                        // itself; a component-to-client channel registers send-only.
                        p = spbag.AddSharedProperty(delcompid, spc.GetName(), TypeSending, TypeReceiving, vrec, vreq, delta, false);
                    }
                    else if (mpc.ChannelType == Definitions.HttpListener.ChannelTypeEnum.ComponentToClient)
                    {
                        p = spbag.AddSharedProperty(delcompid, spc.GetName(), TypeSending, null, null, vreq, delta, false);
                    }
                    else if (mpc.ChannelType == Definitions.HttpListener.ChannelTypeEnum.ClientComponentBidirectional)
                    {
                        p = spbag.AddSharedProperty(delcompid, spc.GetName(), TypeSending, TypeReceiving, vrec, vreq, delta, false);
                    }
                }

                // p is still null if the candidate is not a MakroPanelChannel or has some other
                // ChannelType, and this line would then throw.
                spc.SetSPID(p.SPID);

                // A candidate that was removed for a direction change is added again here, so
                // oldList keeps one entry per channel.
                oldList.AddCandidate(spc); // Add the new candidate to the old list ()

            }
        }

        private static void RemoveCollectedCandidates(ISharedPropertyBag spbag, List<ISharedPropertyCandidate> RemoveCandidates, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList oldList)
        {
            foreach (var spc in RemoveCandidates) // iterate through channels
            {
                SharedProperty pp = spbag.GetSharedProperty(spc.GetSPID());
                // The property is removed from the network before it is removed from the bag,
                // while it can still be looked up.
                cfac.DeleteSPFromNet(pp);

                spbag.RemoveSharedProperty(spc.GetSPID());
                oldList.RemoveCandidate(spc);
            }
        }

        private static void CompareLists(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            Hashtable ht = new Hashtable();

            // Go through all entries of the old list
            IEnumerator myEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (myEnumerator.MoveNext())
            {
                var CurrentCandidateInOldList = (ISharedPropertyCandidate)myEnumerator.Current;
                var CurrentCandidateInNewList = newList.GetCandidate(CurrentCandidateInOldList); // Get the entry with the same internalname like the name of the current value of the old list.

                if (CurrentCandidateInNewList != null) // If an candidate with the same reference is existing we need to check if the name is different.
                {
                    string oldname = CurrentCandidateInOldList.GetName();
                    string newname = CurrentCandidateInNewList.GetName();

                    ((MakroPanelChannel)CurrentCandidateInOldList).CopyFrom(CurrentCandidateInNewList, ((MakroPanelChannel)CurrentCandidateInOldList).ChannelType); // Update the parameters of the existing entry in the OldList with the parameters from the NewList.

                    if (oldname != newname) // The names are different -> there needs to be an update of the existing candidate.
                    {
                        SharedProperty shp = spbag.GetSharedProperty(CurrentCandidateInOldList.GetSPID());

                        if (shp != null) 
                        {
                            if (spbag.ExistSharedProperty(CurrentCandidateInOldList.GetName())) // a shared property with the new name already exists
                            {
                                // If the new name is already taken, the rename is put in ht and
                                // done later by SwapNames together with the others, so two
                                // channels can trade names.
                                var sc = SwapCandidate.Create(shp.SPID, shp.Name, CurrentCandidateInOldList.GetName());
                                ht[shp.Name] = sc;
                            }
                            else
                            {
                                spbag.ChangeSharedPropertyName(shp.SPID, shp.Name, CurrentCandidateInOldList.GetName());
                            }
                        }
                        else
                        {
                            SimpleTrace.Warning("Shared Property not found.");
                        }
                    }
                }
                else // if no item was found with the same reference, the entry was deleted
                {
                    RemoveCandidates.Add(CurrentCandidateInOldList); // Add the candidate to the remove list.
                }
            }

            SharedPropertyCandidateUtils.SwapNames(spbag, ht);


            var myenu = newList.GetSharedPropertyCandidateListEnumerator();

            while (myenu.MoveNext())
            {
                ISharedPropertyCandidate CurrentCandidateInNewList = (ISharedPropertyCandidate)myenu.Current;

                // Every remaining entry is matched against oldList after all renames have been
                // applied.
                if (oldList.Contains(CurrentCandidateInNewList)) // If the element already exists in the old list, we check for changes
                {
                    var oldChannel = oldList.GetCandidate(CurrentCandidateInNewList);

                    CheckIfDirectionWasChanged(oldChannel, CurrentCandidateInNewList, NewCandidates, RemoveCandidates);
                }
                else // If the element doesnt exist in the old list, it has to be added, because its new.
                {
                    NewCandidates.Add(CurrentCandidateInNewList);
                }
            }
        }

        private static void CheckIfDirectionWasChanged(ISharedPropertyCandidate oldChannel, ISharedPropertyCandidate NewChannel, List<ISharedPropertyCandidate> NewChannelList, List<ISharedPropertyCandidate> RemoveCandidates)
        {
            try
            {
                MakroPanelChannel newChan = NewChannel as MakroPanelChannel;
                if (newChan == null)
                {
                    return;
                }

                // Compares the old channel's ChannelType with its OldDirection, after CopyFrom has
                // run on it.
                if (((MakroPanelChannel)oldChannel).ChannelType != ((MakroPanelChannel)oldChannel).OldDirection)
                {
                    RemoveCandidates.Add(oldChannel);
                    NewChannelList.Add(NewChannel); // Add the candidate to the correct communication framework
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            
        }
    }

}
