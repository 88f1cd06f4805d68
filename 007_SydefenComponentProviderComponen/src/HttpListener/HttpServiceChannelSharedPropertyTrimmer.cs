using System;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.ComponentProvider.Components.HttpListener
{
    /// <summary>
    /// Keeps the shared properties of HTTP service channels in step with an edited channel list;
    /// the old list is updated in place and ends up holding the current candidates.
    /// </summary>
    public class HttpServiceChannelSharedPropertyTrimmer
    {
        //Trims a SP List by comparing an old list with a new list and applies all candidates which are new and all candidates which must be removed.
        public static void Trim
        (
            GetComponentIDDelegate delcompid,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq,
            ISharedPropertyBag spbag,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac
        )
        {
            // first compare the new list with the old list and get the new and the removed candidates in two lists
            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

            // Removals run before additions so that a re-typed channel, which lands in both lists,
            // gives up its old shared property before it is registered again under the same name.
            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            //remove all removecandidates from shared property bag
            RemoveCollectedCandidates(spbag, RemoveCandidates, cfac, oldList);


            //update the sharedpropertyBag with the new candidates
            foreach (ISharedPropertyCandidate cand in NewCandidates)
            {
                // Stays null when the candidate is not an HttpServiceChannel or has some other
                // channel type, and then the SPID read below throws.
                SharedProperty spdescription = null;
                Type t = cand.GetTypeSending();
                Type[] rt = cand.GetTypeReceiving();

                HttpServiceChannel channel = cand as HttpServiceChannel;
                if (channel != null)
                {
                    if (channel.ChannelType == ChannelTypeEnum.HttpListenDataChannel)
                    {
                        // All three channel types register the same way; the direction is carried
                        // only by the send and receive types the candidate reports.
                        spdescription = spbag.AddSharedProperty(delcompid, cand.GetName(), t, rt, vrec, vreq, false, false);
                    }
                    else if (channel.ChannelType == ChannelTypeEnum.HttpSenderChannel)
                    {
                        spdescription = spbag.AddSharedProperty(delcompid, cand.GetName(), t, rt, vrec, vreq, false, false);
                    }
                    else if (channel.ChannelType == ChannelTypeEnum.HttpListenChannel)
                    {
                        spdescription = spbag.AddSharedProperty(delcompid, cand.GetName(), t, rt, vrec, vreq, false, false);
                    }

                }
                cand.SetSPID(spdescription.SPID);
                // The candidate now carries the SPID of its new shared property, which later
                // removals and renames look up.
                oldList.AddCandidate(cand);
            }
        }


        private static void RemoveCollectedCandidates(ISharedPropertyBag spbag, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, IComponentCommunicationFacade cfac, ISharedPropertyCandidateList oldList)
        {
            foreach (ISharedPropertyCandidate cand in RemoveCandidates)
            {
                // find the sp of the candidate - should exist, because the candidate has an internal reference on it.(stored during input parsing)
                SharedProperty spdescription = spbag.GetSharedProperty(cand.GetSPID());

                // unregister shared property from communication framework
                cfac.DeleteSPFromNet(spdescription);

                //delete shared property in shared property bag
                spbag.RemoveSharedProperty(cand.GetSPID());
                // Taking the candidate out of the old list keeps it from being removed a second
                // time on the next trim.
                oldList.RemoveCandidate(cand);
            }
        }

        private static void CompareLists(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            //Hashtable for Renaming Pairs
            System.Collections.Hashtable Renames = new System.Collections.Hashtable();

            System.Collections.IEnumerator iter = oldList.GetSharedPropertyCandidateListEnumerator();
            while (iter.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)iter.Current;
                ISharedPropertyCandidate NewCandidate = newList.GetCandidate(oldCandidate);

                if (NewCandidate != null)
                {
                    // still in list
                    string oldname = oldCandidate.GetName();
                    string newname = NewCandidate.GetName();

                    ((HttpServiceChannel)oldCandidate).CopyFrom(NewCandidate, ((HttpServiceChannel)oldCandidate).ChannelType);

                    // A rename keeps the SPID, so points bound to it stay connected.
                    if (oldname != newname)
                    {
                        // the sp name has be changed
                        SharedProperty spdef = spbag.GetSharedProperty(oldCandidate.GetSPID());
                        if (spdef != null)
                        {
                            // there is an sp -> update the name
                            if (spbag.ExistSharedProperty(oldCandidate.GetName()))
                            {
                                // Swap because we directly replace a sp
                                SwapCandidate swap = SwapCandidate.Create(spdef.SPID, spdef.Name, oldCandidate.GetName());
                                // The target name is still held by another shared property in the
                                // bag, so the rename is postponed and done by SwapNames once all
                                // renames are collected; renaming directly here would give two
                                // properties the same name.
                                Renames[spdef.Name] = swap;
                            }
                            else
                            {
                                spbag.ChangeSharedPropertyName(spdef.SPID, spdef.Name, oldCandidate.GetName());
                            }
                        }
                        else
                        {
                            // Only the name change is skipped; the candidate stays in the old
                            // list.
                            SimpleTrace.Warning("Shared Property not found.");
                        }
                    }
                }
                else
                {
                    // the old candidate could not found -> add candidate to list of removed
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            //Rename all Doubles
            SharedPropertyCandidateUtils.SwapNames(spbag, Renames);

            // iterate over the new list. look, if there are new candidates
            iter = newList.GetSharedPropertyCandidateListEnumerator();
            while (iter.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)iter.Current;
                if (oldList.Contains(newCandidate))
                {
                    // element is still in list; check if channel direction was switched
                    ISharedPropertyCandidate oldCandidate = oldList.GetCandidate(newCandidate);
                    // Runs after the first pass, which has already copied the new settings into
                    // the old candidate, so the old candidate's ChannelType is the edited one.
                    CheckIfDirectionWasChanged(oldCandidate, newCandidate, NewCandidates, RemoveCandidates);
                }
                else
                {
                    // new ones; add to the list
                    NewCandidates.Add(newCandidate);
                }
            }
        }

        private static void CheckIfDirectionWasChanged(ISharedPropertyCandidate oldChannel, ISharedPropertyCandidate NewChannel, System.Collections.Generic.List<ISharedPropertyCandidate> NewChannelList, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates)
        {
            try
            {
                HttpServiceChannel httpNewChannel = NewChannel as HttpServiceChannel;
                if (httpNewChannel == null)
                {
                    return;
                }

                // The old candidate's current type is compared with the direction it had before;
                // when they differ, the point is dropped and registered again with send and
                // receive types that match the new direction.
                if (((HttpServiceChannel)oldChannel).ChannelType != ((HttpServiceChannel)oldChannel).OldDirection)
                {
                    // readd it to the newlist, the create method will recognize the old's channel type!!
                    RemoveCandidates.Add(oldChannel);
                    NewChannelList.Add(NewChannel);
                }
            }
            catch (Exception e)
            {
                // Any failure here is only traced, so a channel whose type changed may keep its
                // old shared property.
                SimpleTrace.Error(e.ToString());
            }

        }

    }
}
