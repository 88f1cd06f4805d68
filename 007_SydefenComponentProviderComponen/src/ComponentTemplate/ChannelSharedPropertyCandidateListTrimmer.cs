using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ComponentTemplate;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Template;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;


namespace Sydefen.ComponentProvider.Components.ComponentTemplate
{
    /// <summary>
    /// Keeps the stored channel list and its shared properties in step with a newly configured
    /// channel list.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Removals happen first, then renames, then additions. Removed candidates must be deleted
        /// from the network and the bag before they leave oldList, and new candidates get a shared
        /// property before they join oldList.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                Channel tmpChannel = (Channel)candidate;

                // The shared property name is built from the channel name, so this runs before a
                // kept channel can be renamed to it in the compare step.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(tmpChannel.Name, "SpNameSuffixValue"));

                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                Channel tmpChannel = (Channel)candidate;

                // Added with the last two flags false, unlike the component's static properties.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(tmpChannel.Name, "SpNameSuffixValue"), tmpChannel.GetTypeSending(), tmpChannel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                oldList.AddCandidate(candidate);
            }
        }

        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // Deleted from the network before being removed from the bag. A failure is
                    // logged and the candidate is still dropped from oldList.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("ComponentTemplate Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ComponentTemplate Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Matched candidates take on the new metadata and are renamed in place. Unmatched old ones
        /// go to RemoveCandidates, and new ones not in oldList go to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
                                                                        ISharedPropertyCandidateList oldList,
                                                                        List<ISharedPropertyCandidate> NewCandidates,
                                                                        List<ISharedPropertyCandidate> RemoveCandidates,
                                                                        ISharedPropertyBag spbag,
                                                                        IComponentCommunicationFacade cfac,
                                                                        GetComponentIDDelegate delcompid)
        {
            Hashtable swapTable = new Hashtable();

            IEnumerator oldListIter = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldListIter.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListIter.Current;

                //Try to find old candiate in new list
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    //Candidate is still in new list, so we have to update name, and other meta info (copyfrom)
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    // Copied before the rename check; oldName was captured first so that a change
                    // can still be detected.
                    oldCandidate.CopyFrom(newCandidate);

                    if (oldName != newName)
                    {
                        //Name has changed, so update official configuration data and name of SP too
                        StringList spNamesToUpdateOld = new StringList();
                        StringList spNamesToUpdateNew = new StringList();

                        spNamesToUpdateOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixValue"));
                        spNamesToUpdateNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixValue"));

                        for (int i = 0; i < spNamesToUpdateOld.Count; i++)
                        {
                            if (spNamesToUpdateOld[i] != spNamesToUpdateNew[i])
                            {
                                SharedProperty sharedProperty = spbag.GetSharedPropertyByInternalName(spNamesToUpdateOld[i]);

                                if (sharedProperty != null)
                                {
                                    // The target name is already taken, for example when two
                                    // channels trade names. The rename is therefore deferred and
                                    // done in one pass by SwapNames.
                                    if (spbag.ExistSharedProperty(spNamesToUpdateNew[i]) == true)
                                    {
                                        SwapCandidate candidate = SwapCandidate.Create(sharedProperty.SPID, sharedProperty.Name, spNamesToUpdateNew[i]);
                                        // Keyed by the old name, so a later entry for the same
                                        // name replaces the earlier one.
                                        swapTable[sharedProperty.Name] = candidate;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sharedProperty.SPID, sharedProperty.Name, spNamesToUpdateNew[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + spNamesToUpdateOld[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Candidate is not in new list any more, so remove from internal data structure and SPBag
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Must run after every pair has been collected, so that mutual renames are resolved
            // together.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapTable);

            IEnumerator newListIter = newList.GetSharedPropertyCandidateListEnumerator();
            while (newListIter.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListIter.Current;

                // Compared against oldList, from which Trim has already removed the candidates
                // that are gone.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
