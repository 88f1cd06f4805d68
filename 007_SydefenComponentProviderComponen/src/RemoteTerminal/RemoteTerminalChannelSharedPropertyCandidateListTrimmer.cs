/*
 * Reconciles a remote terminal component's per-channel shared points with a replacement channel
 * list, updating the old list in place. Trim first takes the channels that are missing from the
 * new list, deletes their trigger and response points from the network and from the bag, and drops
 * them from the old list. CompareListsAndUpdateEqualSharedProperties then copies the new settings
 * into each kept channel. When a kept channel is renamed, it renames that channel's points,
 * deferring any name already in use to one batched swap, and it collects the new-list channels the
 * old list still lacks. Trim finally creates both points for each collected channel and adds it to
 * the old list.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RemoteTerminal;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.RemoteTerminal
{
    /// <summary>
    /// Each channel is tied to two points, trigger and response, whose names are built from the
    /// channel name and a fixed suffix.
    /// </summary>
    public class RemoteTerminalChannelSharedPropertyCandidateListTrimmer
    {
        #region STATIC

        /// <summary>
        /// The oldList argument is the component's live channel list and is changed here. The
        /// triggerReciveHandler is attached to every trigger point created for an added channel.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
                                ISharedPropertyBag spbag, 
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerReciveHandler,
                                ISharedPropertyCandidateList newList,
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step with new-list entries that the old list does not
            // contain.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Every candidate is cast to RemoteTerminalChannel, so a list holding any other
                // candidate type throws here and the caller's catch ends the trim.
                RemoteTerminalChannel channel = (RemoteTerminalChannel)candidate;

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandTrigger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandResponse"));

                // Removing the channel from the old list here means the comparison pass that
                // follows no longer visits it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                RemoteTerminalChannel channel = (RemoteTerminalChannel)candidate;

                // The trigger point has no output type and accepts any object as input. The
                // response point sends strings and takes no input.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandTrigger"), null, new Type[] { typeof(object) }, triggerReciveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandResponse"), typeof(string), null, null, null, false, false);
                // The channel joins the old list only after both of its points exist.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// A missing point or a thrown error is only traced, so one failed removal does not stop
        /// the rest of the trim.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate,
                                      ISharedPropertyBag spbag,
                                      IComponentCommunicationFacade cfac,
                                      string spName)
        {
            try
            {
                SharedProperty sptorem = spbag.GetSharedPropertyByInternalName(spName);

                if (sptorem != null)
                {
                    // The point is deleted from the network before it leaves the bag, while it can
                    // still be looked up there.
                    cfac.DeleteSPFromNet(sptorem);
                    spbag.RemoveSharedProperty(sptorem);
                }
                else
                {
                    SimpleTrace.Error("RemoteTerminal Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: "
                        + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("RemoteTerminal Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Matches each old channel to its new counterpart and applies the changes. Renames that
        /// would clash with an existing name are held back and handed to SwapNames in one batch.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
                                        ISharedPropertyCandidateList newList,
                                        ISharedPropertyCandidateList oldList,
                                        List<ISharedPropertyCandidate> NewCandidates,
                                        List<ISharedPropertyCandidate> RemoveCandidates,
                                        ISharedPropertyBag spbag,
                                        IComponentCommunicationFacade cfac,
                                        GetComponentIDDelegate delcompid)
        {
            // Keyed by each point's current name, with a SwapCandidate for the rename as the
            // value. A second entry for the same name overwrites the first.
            Hashtable swapNames = new Hashtable();

            IEnumerator oldCandidatesEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldCandidatesEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldCandidatesEnumerator.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    string oldCandidateName = oldCandidate.GetName();
                    string newCandidateName = newCandidate.GetName();

                    // A clone is taken before CopyFrom so that the old channel name is still
                    // available to build the old point names.
                    RemoteTerminalChannel oldChannel = (RemoteTerminalChannel)((RemoteTerminalChannel)oldCandidate).Clone();
                    RemoteTerminalChannel newChannel = (RemoteTerminalChannel)newCandidate;
                        oldCandidate.CopyFrom(newCandidate);

                    // The points are renamed only when the channel name has changed; other changed
                    // settings are already carried over by CopyFrom.
                    if (oldCandidateName != newCandidateName)
                    {
                        StringList oldSPNames = new StringList();
                        StringList newSPNames = new StringList();

                        oldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.Name, "SpNameSuffixCommandTrigger"));
                        oldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChannel.Name, "SpNameSuffixCommandResponse"));

                        newSPNames.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpNameSuffixCommandTrigger"));
                        newSPNames.Add(HelperFunctions.GetSpNameFromChannelName(newChannel.Name, "SpNameSuffixCommandResponse"));

                        // Both lists hold the trigger name at index 0 and the response name at
                        // index 1, so the same index pairs each old name with its replacement.
                        for (int j = 0; j < oldSPNames.Count; j++)
                        {
                            if (oldSPNames[j] != newSPNames[j])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNames[j]);
                                if (sp != null)
                                {
                                    // When the target name already exists, for example because two
                                    // channels swapped names, renaming now would clash, so the
                                    // rename is queued for SwapNames.
                                    if (spbag.ExistSharedProperty(newSPNames[j]) == true)
                                    {
                                        #region Collision: Name in use
                                        SwapCandidate cand = SwapCandidate.Create(sp.SPID, sp.Name, newSPNames[j]);
                                        swapNames[sp.Name] = cand;
                                        #endregion
                                    }else
                                    {
                                        #region No Collision: Name not in use
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNames[j]);
                                        #endregion
                                    }
                                }else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldSPNames[j]);
                                }
                            }
                        }
                    }
                } 
                else
                {
                    // This collects old channels with no match in the new list; Trim has already
                    // removed such channels from the old list before this pass.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            //Process swaps so not to lose the old ones
            SharedPropertyCandidateUtils.SwapNames(spbag, swapNames);

            // This runs after every rename, so it sees the old list with the updated names.
            IEnumerator newCandidatesEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newCandidatesEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newCandidatesEnumerator.Current;
                // Whatever the old list does not contain at this point becomes a new channel, and
                // Trim creates its points.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }

        #endregion
    }
}
