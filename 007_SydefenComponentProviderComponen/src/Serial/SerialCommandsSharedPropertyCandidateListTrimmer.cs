/*
 * Brings a component's registered serial command channels in line with a newly supplied channel
 * list, creating, renaming and deleting the matching shared properties. Trim first drops channels
 * that are gone from the new list. It then has CompareListsAndUpdateEqualSharedProperties update
 * matched channels in place and collect the unmatched new ones. Last, it registers those new ones.
 * Each channel owns a command property and, when it has an answer, a second property built with
 * the "Suffix_Response" suffix. oldList is mutated throughout and ends up mirroring newList.
 */
namespace Sydefen.ComponentProvider.Components.Serial
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Sydefen.Definitions.Common;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Definitions.Serial;
    using System.Linq;

    public class SerialCommandsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// oldList is the live list and is edited in place; newList is only read, apart from
        /// candidates moved over from it, which are added to oldList by reference at the end.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
                    SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate serialCrTriggerHandler,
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
                // Every candidate is assumed to be a SerialCommand; any other candidate type makes
                // this cast throw and aborts the whole trim.
                SerialCommand serialCmd = (SerialCommand)candidate;

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetCommandSpNameFromChannelName(serialCmd.Name, true, ""));
                if (serialCmd.HasAnswer)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetCommandSpNameFromChannelName(serialCmd.Name, true, "Suffix_Response"));
                }
                // The candidate leaves oldList here, so the comparison pass below no longer walks
                // it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, delcompid, cfac);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                SerialCommand serialCmd = (SerialCommand)candidate;
                // The command property accepts any object and routes received values to
                // serialCrTriggerHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetCommandSpNameFromChannelName(serialCmd.Name, true, ""), null, new Type[] { typeof(object) }, serialCrTriggerHandler, null, false, false);
                if (serialCmd.HasAnswer)
                {
                    // The response property carries no trigger handler and is typed by what the
                    // command sends.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetCommandSpNameFromChannelName(serialCmd.Name, true, "Suffix_Response"), serialCmd.GetTypeSending(), null, null, null, false, false);
                }
                // Adding it to oldList here means a later Trim call treats this channel as
                // existing.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes the property from the network before removing it from the bag. A missing
        /// property or a thrown exception is only traced, so one bad channel does not stop the rest
        /// of the trim.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                } else
                {
                    SimpleTrace.Error("Serial Endpoint Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            } catch (Exception e)
            {
                SimpleTrace.Error("Serial Endpoint Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Compare both candidate lists
        /// - if the candidate is equal to our own (based on ID), we copy the fields from the new to our own one
        /// - if the candidate is not present in the own, mark as request to add
        /// - If the own is not present in the new list, mark as request to remove
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
                                                        ISharedPropertyCandidateList oldList,
                                                        List<ISharedPropertyCandidate> NewCandidates,
                                                        List<ISharedPropertyCandidate> RemoveCandidates,
                                                        ISharedPropertyBag spbag,
                                                        GetComponentIDDelegate delcompid,
                                                        IComponentCommunicationFacade cfac)
        {
            // Collects renames whose target name is already taken, keyed by the property's current
            // Name; a second entry for the same name replaces the first.
            Hashtable swapcandidates = new Hashtable();

            // Loop over existing 
            IEnumerator oldEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)oldEnumerator.Current;
                ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidate);
                // Both sides are cloned before CopyFrom mutates candidate, so the old HasAnswer
                // value stays available for the comparisons below.
                SerialCommand serialCmdCandidate = (SerialCommand)((SerialCommand)candidate).Clone();
                SerialCommand serialCmdCandidateNew = candidateNew != null ? (SerialCommand)((SerialCommand)candidateNew).Clone() : null;
                if (candidateNew != null)
                {
                    string oldName = candidate.GetName();
                    string newName = candidateNew.GetName();
                    StringList NamesSpOld = new StringList();
                    StringList NamesSpNew = new StringList();

                    // The existing candidate object is kept and refreshed, which preserves its
                    // identity in oldList.
                    candidate.CopyFrom(candidateNew);

                    // The response removal uses the old channel name and the addition uses the new
                    // one. This matches the rename loop below, which never touches an index that
                    // exists on one side only.
                    if (serialCmdCandidate.HasAnswer && !serialCmdCandidateNew.HasAnswer)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetCommandSpNameFromChannelName(serialCmdCandidate.Name, true, "Suffix_Response"));
                    } else if (!serialCmdCandidate.HasAnswer && serialCmdCandidateNew.HasAnswer)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetCommandSpNameFromChannelName(serialCmdCandidateNew.Name, true, "Suffix_Response"), serialCmdCandidateNew.GetTypeSending(), null, null, null, false, false);
                    }

                    // With an unchanged name both lists stay empty and the loop below does
                    // nothing.
                    if (oldName != newName)
                    {
                        NamesSpOld.Add(HelperFunctions.GetCommandSpNameFromChannelName(oldName, true, ""));
                        if (serialCmdCandidate.HasAnswer)
                        {
                            NamesSpOld.Add(HelperFunctions.GetCommandSpNameFromChannelName(oldName, true, "Suffix_Response"));
                        }

                        NamesSpNew.Add(HelperFunctions.GetCommandSpNameFromChannelName(newName, true, ""));
                        if (serialCmdCandidateNew.HasAnswer)
                        {
                            NamesSpNew.Add(HelperFunctions.GetCommandSpNameFromChannelName(newName, true, "Suffix_Response"));
                        }
                    }

                    // The lists are index-aligned: 0 is the command property and 1 the response.
                    // For example, renaming channel A to B when only B has an answer gives one old
                    // and two new names, so only the command property is renamed; the response was
                    // already added under B above.
                    for (int ctr = 0; ctr < NamesSpOld.Count && ctr < NamesSpNew.Count; ctr++)
                    {
                        if (NamesSpOld[ctr] != NamesSpNew[ctr])
                        {
                            SharedProperty SharedPropertyToChange = spbag.GetSharedPropertyByInternalName(NamesSpOld[ctr]);
                            if (SharedPropertyToChange != null)
                            {
                                // SharedProperty to overwrite name of still exists. We have no option to overwrite it. We use the swap command to fix this
                                if (spbag.ExistSharedProperty(NamesSpNew[ctr]))
                                {
                                    SwapCandidate SharedPropertySwapCandidate = SwapCandidate.Create(SharedPropertyToChange.SPID, SharedPropertyToChange.Name, NamesSpNew[ctr]);
                                    swapcandidates[SharedPropertyToChange.Name] = SharedPropertySwapCandidate;
                                }
                                else
                                {
                                    spbag.ChangeSharedPropertyName(SharedPropertyToChange.SPID, SharedPropertyToChange.Name, NamesSpNew[ctr]);
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("Shared Property not found: " + NamesSpOld[ctr]);
                            }
                        }
                    }
                }
                else
                {
                    // Only this local list is appended to here, after Trim's own removal pass has
                    // already run.
                    RemoveCandidates.Add(candidate);
                }
            }

            // Swap names that should swap but overwrite values
            SharedPropertyCandidateUtils.SwapNames(spbag, swapcandidates);

            // Find new elements that do not exist in the existing commands, mark for registration
            IEnumerator newEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidateNew = (ISharedPropertyCandidate)newEnumerator.Current;
                // New candidates that matched an existing entry were already merged above; only
                // the unmatched ones are returned for registration.
                if (!oldList.Contains(candidateNew))
                {
                    NewCandidates.Add(candidateNew);
                }
            }
        }
    }
}
