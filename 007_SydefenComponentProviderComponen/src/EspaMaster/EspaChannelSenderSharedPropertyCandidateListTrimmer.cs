using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.EspaMaster
{
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions.SharedPropertyCandidate;
    
    /// <summary>
    /// Takes the channel list read from the configuration and the saved list, and reconciles them.
    /// Afterwards the saved list holds exactly the matched and new channels, each with three data
    /// points: start call as defined, start call with value, and cancel call.
    /// </summary>
    public class EspaChannelSenderSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Updates the provided saved SharedProperty-Candidate list, setting and updating handlers to all shared properties.
        /// </summary>
        /// <param name="delcompid">Delegate for retrieving Component-ID</param>
        /// <param name="spbag">Shared Property Bag</param>
        /// <param name="cfac">ComponentCommunicationFacade</param>
        /// <param name="spHandlerInitiateCallAsDefined">Handler for shared property to initiate call as defined</param>
        /// <param name="spHandlerInitiateCallAndAddValueToMessage">Handler for shared property to initiate call and add value to message</param>
        /// <param name="spHandlerCancelCall">Handler for shared property to cancel call</param>
        /// <param name="newList">The list read from the application</param>
        /// <param name="oldList">The list which shall be taken ( and will be updated )</param>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerInitiateCallAsDefined,
                                                                                          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerInitiateCallAndAddValueToMessage,
                                                                                          SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerCancelCall,
                                                                                          ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
                                                                                          IComponentCommunicationFacade cfac)
        {
            // Additions and removals are collected first and applied after the comparison. This
            // keeps both lists unchanged while they are being enumerated.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Remove all old SP-Candidates which are not existing anymore
            foreach (ISharedPropertyCandidate curCandidate in RemoveCandidates)
            {
                // The cast assumes every candidate in these lists is an ESPA alarm sender channel.
                // Any other candidate type throws an InvalidCastException here and stops the trim.
                Sydefen.Definitions.Espa444.EspaAlarmSenderChannel channel = (Sydefen.Definitions.Espa444.EspaAlarmSenderChannel)curCandidate;

                // The three suffixes must match the ones used when the data points were created
                // and renamed. Otherwise the lookup by name finds nothing and only a trace error
                // is written.
                RemoveSp(curCandidate, spbag, cfac, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixInitiateCallDefined"));
                RemoveSp(curCandidate, spbag, cfac, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixInitiateCallWithValue"));
                RemoveSp(curCandidate, spbag, cfac, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixCancelCall"));

                //Remove this candidate from the list which will be saved.
                oldList.RemoveCandidate(curCandidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);
           
            // Set shared properties and subscribe needed Handlers to the new candidates
            foreach (ISharedPropertyCandidate curCandidate in NewCandidates)
            {
                Sydefen.Definitions.Espa444.EspaAlarmSenderChannel channel = (Sydefen.Definitions.Espa444.EspaAlarmSenderChannel)curCandidate;

                // The start-call and cancel-call points accept a boolean data point value or any
                // object. The start-with-value point accepts any object.
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixInitiateCallDefined"), null, new[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(object) }, spHandlerInitiateCallAsDefined, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixInitiateCallWithValue"), null, new[] { typeof(object) }, spHandlerInitiateCallAndAddValueToMessage, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(channel.Name, "SpSuffixCancelCall"), null, new[] { typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), typeof(object) }, spHandlerCancelCall, null, false, false);

                //Add this candidate to the list which will be saved.
                oldList.AddCandidate(curCandidate);
            }
        }

        /// <summary>
        /// A missing data point or a failure is only traced, never thrown. The caller still drops
        /// the candidate from the saved list, so one bad channel cannot stop the others from being
        /// removed.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);

                // The data point is withdrawn from the network before it leaves the local bag, so
                // no later update goes out for it.
                if (sp != null)
                {
                    // Delete the SP from registry list to prevent an individual update after the list changes.
                    cfac.DeleteSPFromNet(sp);

                    // Remove the sp even from the local list.
                    // Handling and Unsubscribing is done at removing in Shared property bag. No danger of dead references or later events.
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    Sydefen.Definitions.SimpleTrace.Error("ESPA Master Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
                }

            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("ESPA Master Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Compares the provided two lists and update the new found candidates into the NewCandidates List and the removed ones into the RemoveCandidates List.
        /// The other candidates which are equal will be updated to the new State.
        /// </summary>
        /// <param name="newList">The new list which was read from the application</param>
        /// <param name="oldList">The saved list</param>
        /// <param name="NewCandidates">List of candidates which shall be added</param>
        /// <param name="RemoveCandidates">List of outdated candidates which shall be removed</param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                                                                       List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
                                                                       ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Entries are removed from the old list only later, in Trim, so enumerating it here is
            // not disturbed.
            System.Collections.IEnumerator enumOld = oldList.GetSharedPropertyCandidateListEnumerator();
            System.Collections.Hashtable swaptable = new System.Collections.Hashtable();

            while (enumOld.MoveNext())
            {
                ISharedPropertyCandidate curOldcand = (ISharedPropertyCandidate)enumOld.Current;

                // search for the old candidate in the new list
                // if found proceed with update of it
                // otherwise remove the candidate
                ISharedPropertyCandidate newcand = newList.GetCandidate(curOldcand);
                // A match keeps the saved candidate object and its existing data points. The new
                // candidate is only used as a source of field values.
                if (newcand != null)
                {                   
                    string oldname = curOldcand.GetName();
                    string newname = newcand.GetName();

                    // copy the needed fields over to keep the same shared properties
                    curOldcand.CopyFrom(newcand);

                    // The names are captured before CopyFrom, because after the copy the old
                    // candidate already reports the new name.
                    if (oldname != newname)
                    {
                        Sydefen.Definitions.Common.StringList oldsplist = new Sydefen.Definitions.Common.StringList();
                        Sydefen.Definitions.Common.StringList newsplist = new Sydefen.Definitions.Common.StringList();

                        // build old shared property list
                        oldsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(oldname, "SpSuffixInitiateCallDefined"));
                        oldsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(oldname, "SpSuffixInitiateCallWithValue"));
                        oldsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(oldname, "SpSuffixCancelCall"));

                        // build new shared property list
                        newsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(newname, "SpSuffixInitiateCallDefined"));
                        newsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(newname, "SpSuffixInitiateCallWithValue"));
                        newsplist.Add(Sydefen.Definitions.Espa444.HelperFunctions.GetSpNameFromChannelName_AlarmSender(newname, "SpSuffixCancelCall"));
                        
                        // use the empty sharedproperty and set the name newly
                        for (int n0 = 0; n0 < oldsplist.Count; n0++)
                        {
                            // Only the names whose derived value differs are touched. If the
                            // channel name changes but a suffix yields the same data point name,
                            // that data point keeps its current name.
                            if (oldsplist[n0] != newsplist[n0])
                            {                                
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldsplist[n0]);
                                // If the old data point is gone, this one name is skipped with a
                                // warning. The other suffixes of the channel are still renamed.
                                if (sp != null)
                                {
                                    // The target name is already used by another data point, often
                                    // from a channel being renamed in the same pass. A direct
                                    // rename would collide, so the rename is deferred to the swap
                                    // step.
                                    if (spbag.ExistSharedProperty(newsplist[n0]))
                                    {
                                        // if a sharedproperty with this name exists
                                        // swap names by setting it into the hashtable for the later swapping loop

                                        // keep in mind: while swapping name also the referenced components will be replaced to new component IDs. So we don't need to play with CIDRef in this component.
                                        Sydefen.Component.Definitions.SwapCandidate swc = Sydefen.Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, newsplist[n0]);
                                        // The table is keyed by the current data point name, so a
                                        // second entry for the same name replaces the first.
                                        swaptable[sp.Name] = swc;
                                    }
                                    else
                                    {
                                        // just change the name of the shared property
                                        // keep in mind: while modifying name also the referenced components will be replaced to new component IDs. So we don't need to play with CIDRef in this component.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newsplist[n0]);
                                    }
                                }
                                else
                                {
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldsplist[n0]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // old candidate not found in new list, so we have to remember it to remove it later
                    RemoveCandidates.Add(curOldcand);
                }
            }
            // Swaps run only after the whole old list has been compared. Renames whose target name
            // is already taken wait until every conflicting pair is known, so two channels can
            // exchange names without either data point being deleted.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);                            

            // search for new candidates and if found add them into the NewCandidates List.
            // just add it to the old list which will be stored later after it was trimmed.
            System.Collections.IEnumerator enumNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNew.MoveNext())
            {
                ISharedPropertyCandidate curNewCand = (ISharedPropertyCandidate)enumNew.Current;
                // This runs after the rename pass and the swap, so the old list already holds the
                // copied-over state. Only channels that have no match in the saved list get fresh
                // data points.
                if (!oldList.Contains(curNewCand))
                {
                    NewCandidates.Add(curNewCand);
                }
            }
        }
    }
}
