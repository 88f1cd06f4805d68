/*
 * Keeps a calendar component's channel outputs and their shared properties in step with a new
 * channel candidate list. Trim first deletes each removed channel's main property and 21 companion
 * properties from the network and from the property bag.
 * CompareListsAndUpdateEqualSharedProperties then copies the new settings into channels that
 * appear in both lists, renames their properties when a channel's name changed, and collects the
 * channels found only in the new list. Trim finally creates the main property and companions for
 * each of those new channels. The old list is updated along the way: removed channels leave it and
 * created channels join it. The same 21 name suffixes appear in the removal, rename and creation
 * code, and all three places must be kept identical.
 */
using System.Collections.Generic;
using System;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Calendar
{
    // Calendar channel management extension to shared property candidate list trimmer
    public class CalendarChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The five handler delegates are attached to the writable companions of each new channel:
        /// disable, disable with trigger, start offset, end offset and visibility. Candidates are
        /// cast to CalendarOutput when reported in newOutputs and removedOutputs. In the removal
        /// loop a failed cast is caught and logged, but in the creation loop it is not caught.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelDisableHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelDisableWithTriggerHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelOffsetStartHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelOffsetEndHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelHideHandler,
            ISharedPropertyBag spbag,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac,
            out List<CalendarOutput> newOutputs, out List<CalendarOutput> removedOutputs)
        {
            // Filled only by CompareListsAndUpdateEqualSharedProperties; it then drives the
            // creation loop further down.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded from GetRemovedCandidates before the removal loop below iterates it.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // The out lists are assigned before any removal work, so a caller with no changes gets
            // empty lists rather than unassigned ones.
            newOutputs = new List<CalendarOutput>();
            removedOutputs = new List<CalendarOutput>();

            // Remove first to avoid name clashes
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The try wraps one channel, so an exception for one channel is logged and the
                // loop moves on to the next; this includes a candidate that is not a
                // CalendarOutput.
                try
                {
                    // Reported before the property lookup, so a channel whose main property is
                    // missing still appears in removedOutputs, while its companions and its
                    // oldList entry are left untouched.
                    removedOutputs.Add((CalendarOutput)candidate);

                    // The main property's internal name equals the candidate name, which is how
                    // the creation loop in this method registers it.
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(candidate.GetName());
                    if (sp != null)
                    {
                        // The property is deleted from the network first and then dropped from the
                        // bag; RemoveSp uses the same order for every companion.
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                        // Taking the candidate out of oldList keeps the compare step from matching
                        // it again.
                        oldList.RemoveCandidate(candidate);

                        // Remove disable
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_disable");
                        // Each RemoveSp call absorbs its own failure, so one missing companion is
                        // logged without stopping the rest. For channel "Ch1" this call looks up
                        // "Ch1_DisableState".
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_DisableState");

                        // Remove disable with trigger
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_disableWithTrigger");
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_disableWithTriggerState");

                        // Remove offset
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_offset");

                        // remove subject
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_subject");

                        // Remove Start and End offsets
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_startOffset");
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_endOffset");

                        // Remove hide spid
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_VisibleWithTrigger");
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_VisibleWithTriggerState");

                        // Output name
                        RemoveSp(candidate, spbag, cfac, candidate.GetName() + "_outputName");

                        // Appointment info names are built by HelperFunctions from the channel
                        // name, a folder part and a field part: five fields for the current folder
                        // here, and the same five for the next folder below.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"));

                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoSubject"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoDescription"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoStart"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoEnd"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoCombined"));
                    }
                }
                catch (Exception exception)
                {
                    // The exception is logged and swallowed; Trim does not rethrow, so the caller
                    // sees the outcome only through removedOutputs and the bag.
                    SimpleTrace.Error("Calendar Channel Trimmer - Exception removing output " + candidate.GetName() + exception.Message);
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Create new outputs
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // Create a calendar output
                newOutputs.Add((CalendarOutput)candidate);

                // The main property uses the candidate's own sending and receiving types and gets
                // no handlers. The trailing pair of false flags is passed unchanged to every
                // property this method creates.
                SharedProperty newSp = spbag.AddSharedProperty(delcompid, candidate.GetName(), candidate.GetTypeSending(), candidate.GetTypeReceiving(),
                    null, // Handeled in comoponent implementation
                    null, // Handeled in comoponent implementation
                    false, false);

                // When the bag returns null, no companions are created and the candidate is not
                // added to oldList, although it has already been added to newOutputs.
                if (newSp != null)
                {
                    // Don't trigger ComponentProvider.CreateNewCandidates recursively
                    candidate.SetSPID(newSp.SPID);

                    // Disable switches
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_disable", null, new Type[] { typeof(bool), typeof(DataPointBooleanValue)}, 
                        channelDisableHandler,
                        null, false, false);

                    // State properties such as this one have bool as sending type and no receiving
                    // type, so they only publish. The command property above only receives and is
                    // served by channelDisableHandler.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_DisableState", typeof(bool), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Accepts only bool, unlike _disable, which also takes a
                    // DataPointBooleanValue.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_disableWithTrigger", null, new Type[] { typeof(bool) },
                        channelDisableWithTriggerHandler,
                        null, false, false);

                    // Publishes the state that belongs to the disable-with-trigger command above,
                    // following the same send-only pattern.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_disableWithTriggerState", typeof(bool), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Adjust offset
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_offset", typeof(DataPointValue), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Send-only string; no handler is registered because nothing is received on
                    // it.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_subject", typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Start and end offsets both send and receive, using the types defined in
                    // CalendarSPTypes, and incoming values go to separate handlers.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_startOffset", CalendarSPTypes.OffsetTypeSending, CalendarSPTypes.OffsetTypeReceiving,
                        channelOffsetStartHandler,
                        null, false, false);

                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_endOffset", CalendarSPTypes.OffsetTypeSending, CalendarSPTypes.OffsetTypeReceiving,
                        channelOffsetEndHandler,
                        null, false, false);

                    // Visibility
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_VisibleWithTrigger", null, new Type[] { typeof(bool) },
                        channelHideHandler,
                        null, false, false);

                    // Send-only counterpart of the visibility command above, which
                    // channelHideHandler serves.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_VisibleWithTriggerState", typeof(bool), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Channel Output Name
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "_outputName", typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // AppointmentInfo
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Every appointment info property is send-only and registered without
                    // handlers.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // Start and End fields are DateTime; Subject, Description and Combined are
                    // strings, both here and in the next-folder group.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"), typeof(DateTime), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"), typeof(DateTime), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // The next-folder group repeats the current-folder fields with the same types,
                    // differing only in the folder part of the name.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoSubject"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoDescription"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoStart"), typeof(DateTime), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoEnd"), typeof(DateTime), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetAppointmentInfoSpName(candidate.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoCombined"), typeof(string), null,
                        null, // Handeled in comoponent implementation
                        null, // Handeled in comoponent implementation
                        false, false);

                    // The candidate is added only after its main property was created and all
                    // companions were requested. From the next Trim on, oldList.Contains treats
                    // this channel as existing.
                    oldList.AddCandidate(candidate);                    
                }
            }
        }

        /// <summary>
        /// Removes one companion by internal name. A name that is not found is logged as an error
        /// rather than thrown, and exceptions are logged too, so callers can call it for every
        /// suffix unconditionally.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if(sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing companion only leaves a trace; nothing else changes.
                    SimpleTrace.Error("Calendar Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch(Exception exception)
            {
                // Logged and swallowed so the caller's sequence of removals continues.
                SimpleTrace.Error("Calendar Channel Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exception.Message);
            }
        }

        /*
		 * Compares the old list of shared property candidates to a new one and first the differences in the new and old list.
		 * Then update all shared property candidates and the shared property bag.
		 */
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps a property's previous name to a SwapCandidate for each rename whose target name
            // is already taken; these are applied together after the loop. Example: when Ch1 and
            // Ch2 swap names, renaming Ch1 to Ch2 finds Ch2 occupied and is deferred.
            var SwapCandatesHashtable = new System.Collections.Hashtable();

            // Rename first

            // first find candidates which already exist in the old list
            var myEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Every old candidate is visited once; those without a counterpart in the new list are
            // appended to RemoveCandidates.
            while (myEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)myEnumerator.Current;
                // The new list decides which new candidate corresponds to an old one, and their
                // names may differ, which the rename branch handles.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // The previous name is read before CopyFrom so it is still available for the
                    // comparison and for building the old property names.
                    var prevName = oldCandidate.GetName();
                    var newName = newCandidate.GetName();

                    // The old candidate object stays in oldList and keeps its SPID, now carrying
                    // the new settings.
                    oldCandidate.CopyFrom(newCandidate);

                    if (prevName != newName)
                    {
                        // rename
                        if (spbag.ExistSharedProperty(newName))
                        {
                            // The deferred rename records the property's SPID together with its
                            // old and new names.
                            var SwapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(oldCandidate.GetSPID(), prevName, newName);
                            SwapCandatesHashtable[prevName] = SwapCandidate;
                        }
                        else
                        {
                            // When the target name is free, the main property is renamed directly
                            // in the bag.
                            spbag.ChangeSharedPropertyName(oldCandidate.GetSPID(), prevName, newName);
                        }

                        // prevNames and newNames must list the same suffixes in the same order,
                        // because the loop below pairs them by index. A missing or reordered entry
                        // would rename a companion to another companion's name.
                        var prevNames = new Sydefen.Definitions.Common.StringList();
                        prevNames.Add(prevName + "_disable");
                        prevNames.Add(prevName + "_DisableState");
                        prevNames.Add(prevName + "_disableWithTrigger");
                        prevNames.Add(prevName + "_disableWithTriggerState");
                        prevNames.Add(prevName + "_offset");
                        prevNames.Add(prevName + "_subject");
                        prevNames.Add(prevName + "_startOffset");
                        prevNames.Add(prevName + "_endOffset");
                        prevNames.Add(prevName + "_outputName");
                        prevNames.Add(prevName + "_VisibleWithTrigger");
                        prevNames.Add(prevName + "_VisibleWithTriggerState");

                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"));

                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderNext", "_AppointmentInfoSubject"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderNext", "_AppointmentInfoDescription"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderNext", "_AppointmentInfoStart"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderNext", "_AppointmentInfoEnd"));
                        prevNames.Add(HelperFunctions.GetAppointmentInfoSpName(prevName, "_AppointmentInfoFolderNext", "_AppointmentInfoCombined"));

                        // Built from newName in the same order as prevNames, giving 21 entries
                        // each.
                        var newNames = new Sydefen.Definitions.Common.StringList();
                        newNames.Add(newName + "_disable");
                        newNames.Add(newName + "_DisableState");
                        newNames.Add(newName + "_disableWithTrigger");
                        newNames.Add(newName + "_disableWithTriggerState");
                        newNames.Add(newName + "_offset");
                        newNames.Add(newName + "_subject");
                        newNames.Add(newName + "_startOffset");
                        newNames.Add(newName + "_endOffset");
                        newNames.Add(newName + "_outputName");
                        newNames.Add(newName + "_VisibleWithTrigger");
                        newNames.Add(newName + "_VisibleWithTriggerState");

                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"));

                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderNext", "_AppointmentInfoSubject"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderNext", "_AppointmentInfoDescription"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderNext", "_AppointmentInfoStart"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderNext", "_AppointmentInfoEnd"));
                        newNames.Add(HelperFunctions.GetAppointmentInfoSpName(newName, "_AppointmentInfoFolderNext", "_AppointmentInfoCombined"));

                        // Walks the companion pairs by index. Example: with Ch1 renamed to Ch2,
                        // "Ch1_offset" pairs with "Ch2_offset".
                        for (var i = 0; i < prevNames.Count; ++i)
                        {
                            // Only pairs whose names actually differ are renamed.
                            if (prevNames[i] != newNames[i])
                            {
                                // The companion is looked up by its current internal name, and its
                                // SPID and Name are taken from the bag entry.
                                var prevSP = spbag.GetSharedPropertyByInternalName(prevNames[i]);
                                if (prevSP != null)
                                {
                                    // Same clash handling as the main property: an occupied target
                                    // is deferred into the swap table, keyed by the companion's
                                    // current name.
                                    if (spbag.ExistSharedProperty(newNames[i]))
                                    {
                                        var SwapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(prevSP.SPID, prevSP.Name, newNames[i]);
                                        SwapCandatesHashtable[prevSP.Name] = SwapCandidate;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(prevSP.SPID, prevSP.Name, newNames[i]);
                                    }
                                }
                                else
                                {
                                    // A companion missing from the bag is reported as a warning,
                                    // and the remaining pairs are still processed.
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + prevNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // old candidate no longer exist
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Deferred renames are handed to SwapNames only after every old candidate has been
            // visited, so all name clashes from one update are resolved in a single call after the
            // direct renames.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, SwapCandatesHashtable);

            // then find candidates which are added to the new list
            myEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            // The new list is scanned after the renames, so only candidates with no counterpart in
            // oldList reach NewCandidates.
            while (myEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)myEnumerator.Current;
                // Contains uses the list's own matching rule, the same relation that GetCandidate
                // applied above.
                if (!oldList.Contains(newCandidate))
                {
                    // Properties for these candidates are created by Trim after this method
                    // returns.
                    NewCandidates.Add(newCandidate);
                }
            } // while (myEnumerator.MoveNext()) 

        }
    }

}
