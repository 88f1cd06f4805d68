/*
 * Reconciles an edited list of HbbTV channel candidates with the shared properties already
 * registered for the old list, keeping the old list in step. A comparison pass sorts each channel
 * into one of four cases. Matched channels with an unchanged Count take the new data and have
 * their shared properties renamed in place, or queued for a swap when the target name already
 * exists. Matched channels whose Count changed are queued for both removal and addition, and
 * unmatched old channels are queued for removal. The queued removals then delete shared properties
 * from the network and the bag, after which the additions create them. A channel with Count above
 * one owns one shared property per index plus a trigger property, and any other channel owns a
 * single one named after itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.PanasonicTv;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.PanasonicTv
{
    public class PanasonicHbbtvChannelSharedPropertyCandidateListTrimmer
    {

        public static void Trim(GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {

            // The comparison only fills these two lists, and the changes are applied afterwards so
            // that oldList is not modified while it is being enumerated.
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            CompareListsAndUpdateEqualSharedProperties(newList,
                oldList,
                newCandidates,
                removeCandidates,
                spbag,
                cfac,
                delcompid);

            // Removals run before additions, so a channel whose Count changed has its old shared
            // properties deleted before new ones are created under what may be the same names.
            foreach (ISharedPropertyCandidate candidate in removeCandidates)
            {
                PanasonicHbbtvChannel panHbbtvChannel = (PanasonicHbbtvChannel)candidate;

                // Example: a channel named "A" with Count 3 loses the properties for indexes 1, 2
                // and 3 plus "A" followed by the trigger suffix, four in all. A channel with Count
                // 1 or 0 loses only "A".
                if (panHbbtvChannel.Count > 1)
                {
                    for (int index = 1; index <= panHbbtvChannel.Count; index++)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(panHbbtvChannel.Name, index));
                    }

                    RemoveSp(candidate, spbag, cfac, panHbbtvChannel.Name + "SpNameSuffix_Trigger");
                }
                else
                {
                    RemoveSp(candidate, spbag, cfac, panHbbtvChannel.Name);
                }

                // For a channel whose Count changed, the old candidate object leaves oldList here
                // and the new object is added below.
                oldList.RemoveCandidate(candidate);
            }




            foreach (ISharedPropertyCandidate candidate in newCandidates)
            {
                PanasonicHbbtvChannel panHbbtvChannel = (PanasonicHbbtvChannel)candidate;

                if (panHbbtvChannel.Count > 1)
                {
                    for (int index = 1; index <= panHbbtvChannel.Count; index++)
                    {
                        // Every added shared property has no sending type, an object receiving
                        // type and the same handler, whichever branch creates it.
                        spbag.AddSharedProperty(delcompid,
                        HelperFunctions.GetSpNameFromChannelName(panHbbtvChannel.Name, index),
                        null,
                        new Type[] { typeof(object) },
                        valueReciveHandler,
                        null,
                        false,
                        false);
                    }

                    spbag.AddSharedProperty(delcompid,
                      panHbbtvChannel.Name + "SpNameSuffix_Trigger",
                      null,
                      new Type[] { typeof(object) },
                      valueReciveHandler,
                      null,
                      false,
                      false);
                }
                else
                {
                    spbag.AddSharedProperty(delcompid,
                      panHbbtvChannel.Name,
                      null,
                      new Type[] { typeof(object) },
                      valueReciveHandler,
                      null,
                      false,
                      false);
                }

                oldList.AddCandidate(candidate);

            }
        }

        /// <summary>
        /// Failures are only logged and never rethrown, so one missing or failing shared property
        /// does not stop the remaining removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac, string spName)
        {
            {
                try
                {
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                    if (sp != null)
                    {
                        // The property is deleted from the network first and then dropped from the
                        // bag, using the instance found in the bag.
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    else
                    {
                        SimpleTrace.Error("PanasonicHbbtv Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                    }
                }
                catch (Exception Ex)
                {
                    SimpleTrace.Error("PanasonicHbbtv Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + Ex.Message);
                }
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid)
        {
            Hashtable hsSwapChannels = new Hashtable();
            IEnumerator oldlistEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldlistEnum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldlistEnum.Current;
                // GetCandidate does the matching, and the matched pair may carry different names,
                // which is handled below as a rename.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    string sOldName = oldCandidate.GetName();
                    string sNewName = newCandidate.GetName();

                    // The old channel is cloned because CopyFrom below overwrites it, and the old
                    // Name and Count are still needed to build the old shared-property names.
                    PanasonicHbbtvChannel oldPanHbbtvChannel = (PanasonicHbbtvChannel)((PanasonicHbbtvChannel)oldCandidate).Clone();
                    PanasonicHbbtvChannel newPanHbbtvChannel = (PanasonicHbbtvChannel)newCandidate;


                    // A changed Count changes how many shared properties the channel owns, so it
                    // cannot be handled as a rename and is removed and re-added instead.
                    if (oldPanHbbtvChannel.Count != newPanHbbtvChannel.Count)
                    {
                        RemoveCandidates.Add(oldCandidate);
                        NewCandidates.Add(newCandidate);
                    }
                    else
                    {
                        // With an equal Count, the old object stays in oldList and takes the new
                        // data, so its shared properties and their SPIDs are kept.
                        oldCandidate.CopyFrom(newCandidate);

                        if (sOldName != sNewName)
                        {
                            StringList slOldSPNames = new StringList();
                            StringList slNewSPNames = new StringList();

                            // Alte SP ermitteln
                            if (oldPanHbbtvChannel.Count > 1)
                            {
                                for (int index = 1; index <= oldPanHbbtvChannel.Count; index++)
                                {
                                    slOldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(oldPanHbbtvChannel.Name, index));
                                }
                                slOldSPNames.Add(sOldName + "SpNameSuffix_Trigger");
                            }
                            else
                            {
                                slOldSPNames.Add(sOldName);
                            }

                            // Neue SP ermitteln
                            if (newPanHbbtvChannel.Count > 1)
                            {
                                for (int index = 1; index <= newPanHbbtvChannel.Count; index++)
                                {
                                    slNewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(newPanHbbtvChannel.Name, index));
                                }
                                slNewSPNames.Add(sNewName + "SpNameSuffix_Trigger");
                            }
                            else
                            {
                                slNewSPNames.Add(sNewName);
                            }

                            // Equal counts make both name lists the same length, so names are
                            // paired by index and only pairs that differ are touched.
                            for (int index = 0; index < slOldSPNames.Count; index++)
                            {
                                if (slOldSPNames[index] != slNewSPNames[index])
                                {
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(slOldSPNames[index]);
                                    if (sp != null)
                                    {
                                        // If the new name is already in use, for example when two
                                        // channels exchange names, a direct rename would collide.
                                        // The change is therefore queued under the old name and
                                        // applied in one go after the loop.
                                        if (spbag.ExistSharedProperty(slNewSPNames[index]))
                                        {
                                            SwapCandidate newSwapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, slNewSPNames[index]);
                                            hsSwapChannels[sp.Name] = newSwapCandidate;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, slNewSPNames[index]);
                                        }
                                    }
                                    else
                                    {
                                        SimpleTrace.Warning("Shared Property not found: " + slOldSPNames[index]);
                                    }
                                }
                            }
                        }
                    }
                }
                // No matched Candidate = remove
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // All queued swaps are applied together, once every rename pair has been examined.
            SharedPropertyCandidateUtils.SwapNames(spbag, hsSwapChannels);

            // Search new channels
            IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newListEnum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;
                // Any candidate that oldList does not contain is queued for creation.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }

    }
}
