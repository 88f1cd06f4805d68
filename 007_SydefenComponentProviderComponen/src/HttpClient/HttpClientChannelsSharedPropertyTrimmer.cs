/*
 * Reconciles an edited HTTP client channel list with the list a component already holds and with
 * its shared-property bag. Trim first compares the two lists; this renames the properties of
 * matched channels and collects added, removed and direction-changed channels. It then deletes the
 * properties of removed channels from the network and the bag, and finally registers a property
 * for each new channel and stores the assigned ID on it. The old list is changed in place, so
 * afterwards it holds the kept, updated and added channels. Renames whose target name is still in
 * use are staged and applied together as swaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.HttpClient;

namespace Sydefen.ComponentProvider.Components.HttpClient
{
    public class HttpClientChannelsSharedPropertyTrimmer
    {
        /// <summary>
        /// Order matters here. CompareLists must run first because it fills both work lists and
        /// copies the new settings into the old candidates. Removal runs before registration so
        /// that a direction-changed channel, which lands in both lists, has its old property
        /// deleted before its replacement is added.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
                                SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq,
                                ISharedPropertyBag spbag,
                                ISharedPropertyCandidateList newList,
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {

            // Filled by CompareLists with channels that need a fresh shared property, whether
            // brand new or direction-changed.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Filled by CompareLists with old channels whose property must be deleted: those
            // missing from the new list, plus direction-changed ones.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            RemoveCollectedCandidates(spbag, RemoveCandidates, cfac, oldList);

            foreach (ISharedPropertyCandidate Candidate in NewCandidates)
            {
                // Every registration below passes false here.
                bool bWriteOnly = false;
                SharedProperty sp = null;

                Type sndtype = Candidate.GetTypeSending();
                Type[] rectype = Candidate.GetTypeReceiving();
                // Only HttpClientChannel candidates get a property. The Event, Polling and Inout
                // branches register with identical arguments, and the sending and receiving types
                // come from the candidate itself.
                HttpClientChannel channel = Candidate as HttpClientChannel;
                if (channel != null)
                {
                    if (channel.ChannelType == Definitions.HttpListener.ChannelTypeEnum.Event)
                    {
                        sp = spbag.AddSharedProperty(delcompid, Candidate.GetName(), sndtype, rectype, vrec, vreq, false, bWriteOnly);
                    }
                    else if (channel.ChannelType == Definitions.HttpListener.ChannelTypeEnum.Polling)
                    {
                        sp = spbag.AddSharedProperty(delcompid, Candidate.GetName(), sndtype, rectype, vrec, vreq, false, bWriteOnly);
                    }
                    else if (channel.ChannelType == Definitions.HttpListener.ChannelTypeEnum.Inout)
                    {
                        sp = spbag.AddSharedProperty(delcompid, Candidate.GetName(), sndtype, rectype, vrec, vreq, false, bWriteOnly);
                    }
                }

                // The ID assigned by the bag is stored on the candidate; later renames and
                // removals find the property through GetSPID.
                Candidate.SetSPID(sp.SPID);
                // Adding the candidate to the old list makes it part of the component's live
                // channel list.
                oldList.AddCandidate(Candidate);
            }
        }

        /// <summary>
        /// For each collected candidate, the property is fetched from the bag by its stored ID
        /// before anything is removed, because the network deletion takes the property object
        /// rather than the ID. The property is then dropped from the bag and the candidate from the
        /// old list.
        /// </summary>
        private static void RemoveCollectedCandidates(ISharedPropertyBag spbag,
                                                      List<ISharedPropertyCandidate> RemoveCandidates,
                                                      IComponentCommunicationFacade cfac,
                                                      ISharedPropertyCandidateList oldList)
        {
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                HttpClientChannel channel = (candidate as HttpClientChannel);
                bool bWriteOnly = channel.ChannelType == Definitions.HttpListener.ChannelTypeEnum.Polling;

                SharedProperty sp = (SharedProperty)spbag.GetSharedProperty(candidate.GetSPID());
                cfac.DeleteSPFromNet(sp);

                spbag.RemoveSharedProperty(candidate.GetSPID());
                oldList.RemoveCandidate(candidate);
            }
        }

        /// <summary>
        /// Runs two passes. The first walks the old list and looks for a match in the new list. A
        /// match takes the new settings and may be renamed; an old candidate without a match is
        /// queued for removal. The second walks the new list: candidates absent from the old list
        /// are new, and present ones are checked for a changed direction.
        /// </summary>
        private static void CompareLists(ISharedPropertyCandidateList newList,
                                         ISharedPropertyCandidateList oldList,
                                         List<ISharedPropertyCandidate> NewCandidates,
                                         List<ISharedPropertyCandidate> RemoveCandidates,
                                         ISharedPropertyBag spbag)
        {
            // Falls bei der ersten Suche nach umbenennungden, die alten Name/Namen kollidieren mit neuen Namen, so werden
            // fehlerhaft umbenannt. Erst wenn UND NUR Dann, wenn sicher ist, dass der alte Name/Namen NICHT neu vergeben wird,
            // so ist die Umbenennung korrekt (drum auch nach den umbenennungen der SPs prüfung auf neue eintragungen)
            Hashtable umbenennungenhashtable = new Hashtable();

            IEnumerator oldCandidatesEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();

            while (oldCandidatesEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldCandidatesEnumerator.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

                if (newCandidate != null)
                {
                    // Both names are read before CopyFrom because copying overwrites the old
                    // candidate's name with the new one; afterwards oldCandidate.GetName() returns
                    // the new name.
                    string strOld = oldCandidate.GetName();
                    string strNew = newCandidate.GetName();
                    ((HttpClientChannel)oldCandidate).CopyFrom(newCandidate, ((HttpClientChannel)oldCandidate).ChannelType);

                    if (strOld != strNew)
                    {
                        SharedProperty sp = (SharedProperty)spbag.GetSharedProperty(oldCandidate.GetSPID());
                        if (sp != null)
                        {
                            // If another property already holds the target name, renaming now
                            // would collide, so a swap keyed by the current name is staged.
                            // Example: channels A and B renamed to B and A. A→B finds B taken and
                            // is staged, and B→A finds A still taken and is staged too, so
                            // SwapNames handles both.
                            if (spbag.ExistSharedProperty(oldCandidate.GetName()))
                            {
                                SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, oldCandidate.GetName());
                                umbenennungenhashtable[sp.Name] = swapCandidate;
                            }
                            else
                            {
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, oldCandidate.GetName());
                            }
                        }
                        else
                        {
                            // No property exists under the stored ID. The rename is skipped, and
                            // the candidate stays in the old list.
                            SimpleTrace.Warning("Shared Property not found.");
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Staged swaps are applied only after every old candidate has been visited, so all
            // clashing renames are known before the names are exchanged.
            SharedPropertyCandidateUtils.SwapNames(spbag, umbenennungenhashtable);
            IEnumerator newCandidatesEnumerator = newList.GetSharedPropertyCandidateListEnumerator();

            while (newCandidatesEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newCandidatesEnumerator.Current;

                if (oldList.Contains(newCandidate))
                {
                    ISharedPropertyCandidate oldChannel = oldList.GetCandidate(newCandidate);
                    CheckIfDirectionWasChanged(oldChannel, newCandidate, NewCandidates, RemoveCandidates);
                }
                else
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }

        /// <summary>
        /// Compares the old channel's ChannelType with its OldDirection, both as left after
        /// CopyFrom in the first pass. When they differ, the old channel is queued for removal and
        /// the new one for creation, so its property is rebuilt. New candidates that are not
        /// HttpClientChannel are ignored. A failed cast of the old channel is caught and traced,
        /// and no list is changed for that pair.
        /// </summary>
        private static void CheckIfDirectionWasChanged(ISharedPropertyCandidate oldChannel, ISharedPropertyCandidate NewChannel, List<ISharedPropertyCandidate> NewChannelList, List<ISharedPropertyCandidate> RemoveCandidates)
        {
            try
            {
                HttpClientChannel chan = (NewChannel as HttpClientChannel);
                if (chan == null) return;

                HttpClientChannel oldchan = (HttpClientChannel)oldChannel;
                if (oldchan.ChannelType != oldchan.OldDirection)
                {
                    RemoveCandidates.Add(oldChannel);
                    NewChannelList.Add(NewChannel);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
