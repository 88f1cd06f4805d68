/*
 * Keeps the shared data points of Feig card readers in step with a new reader configuration. Trim
 * compares the registered readers in oldList with the configured readers in newList. It deletes
 * all 25 data points of each reader that has no counterpart in newList.
 * CompareListsAndUpdateEqualSharedProperties then updates and renames the data points of readers
 * found in both lists, and Trim registers 25 data points for each reader that is only in newList.
 * Every data point name comes from HelperFunctions.GetScannerSpNameFromChannelName using the
 * reader's name, address and a suffix key, so a change of name or address means a rename. oldList
 * and the property bag spbag are changed in place, and oldList is left as the baseline for the
 * next call.
 */
namespace Sydefen.ComponentProvider.Components.Feig
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Feig;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Static helper with no fields; all state it works on comes in through parameters, so
    /// concurrent calls on the same oldList or spbag would interfere.
    /// </summary>
    public class FeigScannerSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Runs three phases in a fixed order: removal of readers that left, update and rename of
        /// readers that stayed, and creation of new readers. delcompid is passed to every
        /// AddSharedProperty call. The six handlers are attached only to the command-style data
        /// points created below. cfac is used by RemoveSp to delete data points from the network.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForCardUniqueIdReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForInternalUserIdReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerRelaisHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deactivateHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate calendarHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Starts empty and is filled by CompareListsAndUpdateEqualSharedProperties with the
            // readers that have no match in oldList; the creation loop at the end reads it.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Filled by the loop below with readers from oldList that no longer appear in newList.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Readers that left are collected first, so their data points are removed before any
            // rename and a remaining reader can take over a freed name.
            var e = oldList.GetSharedPropertyCandidateListEnumerator();
            // The matches are gathered into a separate list, so oldList is not changed while its
            // enumerator is still in use.
            while (e.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)e.Current;
                // A null result means the reader was dropped from the configuration. Example: with
                // oldList {R1, R2} and newList {R2, R3}, only R1 is collected here; R2 goes
                // through the compare step and R3 is created at the end.
                if (newList.GetCandidate(oldCandidate) == null)
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }
            // Each removed reader loses the same 25 suffixes that the creation loop registers. A
            // suffix added there must also be added here and to both name lists in the compare
            // method, or its data point outlives the reader or never gets renamed.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The cast assumes every candidate is a FeigScanner; any other type throws
                // InvalidCastException and aborts Trim before the remaining readers are handled.
                FeigScanner scanner = (FeigScanner)candidate;
                // Names are built from the reader's current Name and Address, which must match
                // what its data points were created or last renamed with; otherwise RemoveSp finds
                // nothing and only logs an error.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedTrigger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCardDetectedTrigger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCardDetectedCardUniqueId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedTrigger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserName"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAllAccessData"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForInternalUserId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderConnectionState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState1"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState2"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState3"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState4"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderLastErrorCode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStateCode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStateText"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderOutputRelais"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderDeactivate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditor"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditorGroup"));
                // Runs even if some RemoveSp calls failed, because RemoveSp logs and swallows its
                // errors. This keeps the removed reader out of the compare step, which enumerates
                // oldList.
                oldList.RemoveCandidate(candidate);
            }

            // Renames happen in here, after removal and before creation. History and linked actions
            // of readers that stayed then move to their new names instead of being deleted and
            // made again.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Each reader found only in newList gets its full set of 25 data points here, after
            // removal and renaming, so new names cannot collide with names that were just freed or
            // moved.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // Same cast precondition as in the removal loop: a candidate that is not a
                // FeigScanner throws here.
                FeigScanner scanner = (FeigScanner)candidate;
                // Plain value data points, such as triggers, card IDs, user data and status, pass
                // a type in the third argument and null for the argument types and the handler.
                // Command data points do the reverse, and the two calendar ones pass both.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCardDetectedTrigger"), typeof(bool), null, null, null, false, false);
                // The card unique ID is registered as a string, while the internal user ID
                // variants below use int.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCardDetectedCardUniqueId"), typeof(string), null, null, null, false, false);
                //Ausgang - invalid card
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedTrigger"), typeof(bool), null, null, null, false, false);
                // Invalid-card outputs mirror the valid-card group below, with the same four
                // suffix kinds and types.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);
                // Ausgang - valid card
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedTrigger"), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);
                // Ausgang - export all
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAllAccessData"), null, new Type[] { typeof(object) }, exportAllReciveHandler, null, false, false);
                // Takes one string argument and routes it to
                // exportAllForCardUniqueIdReciveHandler; there is no value type, so it acts only
                // as an incoming command.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"), null, new Type[] { typeof(string) }, exportAllForCardUniqueIdReciveHandler, null, false, false);
                // The only data point registered with two argument types, a string followed by an
                // int; the order in the array is the order the handler's arguments are expected
                // in.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForInternalUserId"), null, new Type[] { typeof(string), typeof(int) }, exportAllForInternalUserIdReciveHandler, null, false, false);
                // Status
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderConnectionState"), typeof(bool), null, null, null, false, false);
                // The four input states are separate bool data points, numbered 1 to 4 by suffix.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState1"), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState2"), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState3"), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInputState4"), typeof(bool), null, null, null, false, false);
                // The last error code and state code are int, and the state text beside them is a
                // string.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderLastErrorCode"), typeof(int), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStateCode"), typeof(int), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStateText"), typeof(string), null, null, null, false, false);
                // Eingang - // Im Grunde kann jeder Ausgang alles machen. Daher kann man sich hier schenken ein valides/invalides Tor zu definieren.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderOutputRelais"), null, new Type[] { typeof(object) }, triggerRelaisHandler, null, false, false);
                //Eingang - Deactivate Scanner
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderDeactivate"), null, new Type[] { typeof(bool) }, deactivateHandler, null, false, false);
                //Eingang - Calendar Editor
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditor"), typeof(Sydefen.Definitions.Calendar.CalendarToEditorData), new Type[] { typeof(Sydefen.Definitions.Calendar.CalendarToEditorData) }, calendarHandler, null, false, false);
                // Both calendar data points share calendarHandler, so the handler gets the same
                // CalendarToEditorData type from either one and must tell them apart itself if
                // needed.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderCalendarEditorGroup"), typeof(Sydefen.Definitions.Calendar.CalendarToEditorData), new Type[] { typeof(Sydefen.Definitions.Calendar.CalendarToEditorData) }, calendarHandler, null, false, false);
                // Added only after its data points are registered, so that from the next Trim call
                // on this reader counts as existing and goes through the compare path.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Removes one data point by its internal name. It looks the name up, deletes the data
        /// point from the network through cfac, then removes it from the bag. A missing name or any
        /// exception is only logged, so the caller goes on with the next suffix.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The lookup uses the internal name built by GetScannerSpNameFromChannelName, the
                // same form the creation and rename code use.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The same SharedProperty object is used for the network deletion and the bag
                    // removal. If the network call throws, the catch below runs and the data point
                    // stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing data point is reported but does not stop Trim; the reader is still
                    // removed from oldList afterwards.
                    SimpleTrace.Error("Feig Scanner Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged together with the channel and data point name;
                // the stack trace is not kept.
                SimpleTrace.Error("Feig Scanner Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Handles readers present in both lists. For each one it updates the kept instance from
        /// the configured one and, when name or address changed, renames all 25 data points pair by
        /// pair. Renames whose target name is already taken are held back and done together by
        /// SwapNames. A second pass over newList then collects the readers that still need to be
        /// created.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Maps a data point's current name to a SwapCandidate holding its SPID, current name
            // and target name. Assigning by key means a second entry for the same name replaces
            // the first.
            var swapHashTable = new Hashtable();

            var e = oldList.GetSharedPropertyCandidateListEnumerator();
            while (e.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)e.Current;
                // A non-null result is the configured counterpart of a reader that is already
                // registered; its name and address may differ from the registered ones.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Name and address must be read before CopyFrom below, which updates
                    // oldCandidate from newCandidate; read afterwards they could already be the
                    // new values and hide the rename.
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    // Address is read through a cast to FeigScanner, so both candidates must be of
                    // that type or an InvalidCastException is thrown.
                    string oldAddress = ((FeigScanner)oldCandidate).Address;
                    string newAddress = ((FeigScanner)newCandidate).Address;

                    // Runs for every matched reader, even when name and address are unchanged, so
                    // other settings are taken over without touching any data point.
                    oldCandidate.CopyFrom(newCandidate);
                    //Sollte sich der Name der Scanner geändert haben, so müssen auch die SP umbenannt werden.
                    if (oldName != newName || oldAddress != newAddress)
                    {
                        // Alter SP Name mit altem Scannernamen.
                       var oldSPNames = new Sydefen.Definitions.Common.StringList();
                        // Neuer SP Name mit neuem Scannernamen.
                        var newSPNames = new Sydefen.Definitions.Common.StringList();

                        // oldSPNames and newSPNames are filled with the same 25 suffixes in the
                        // same order, because the loop below pairs them by index. Reordering one
                        // list alone would rename a data point to another suffix's name.
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderCardDetectedTrigger"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderCardDetectedCardUniqueId"));
                        //Ausgang - invalid card
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInvalidCardDetectedTrigger"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
                        // Ausgang - valid card
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderValidCardDetectedTrigger"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderValidCardDetectedInternalUserName"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderValidCardDetectedInternalUserId"));
                        // Ausgang - export all
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderExportAllAccessData"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderExportAccessDataForCardUniqueId"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderExportAccessDataForInternalUserId"));
                        // Status
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderConnectionState"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInputState1"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInputState2"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInputState3"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderInputState4"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderLastErrorCode"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderStateCode"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderStateText"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderOutputRelais"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderDeactivate"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderCalendarEditor"));
                        oldSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(oldName, oldAddress, "SpSuffixReaderCalendarEditorGroup"));

                        // Built from the new name and address in exactly the suffix order of
                        // oldSPNames above.
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderCardDetectedTrigger"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderCardDetectedCardUniqueId"));
                        //Ausgang - invalid card
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInvalidCardDetectedTrigger"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
                        // Ausgang - valid card
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderValidCardDetectedTrigger"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderValidCardDetectedInternalUserName"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderValidCardDetectedInternalUserId"));
                        // Ausgang - export all
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderExportAllAccessData"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderExportAccessDataForCardUniqueId"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderExportAccessDataForInternalUserId"));
                        // Status
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderConnectionState"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInputState1"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInputState2"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInputState3"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderInputState4"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderLastErrorCode"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderStateCode"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderStateText"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderOutputRelais"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderDeactivate"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderCalendarEditor"));
                        newSPNames.Add(HelperFunctions.GetScannerSpNameFromChannelName(newName, newAddress, "SpSuffixReaderCalendarEditorGroup"));

                        // Und natürlich umbenennen, wenn sie nicht schon identisch sind ;-)
                        for (int i = 0; i < oldSPNames.Count; i++)
                        {
                            // Pairs whose names come out equal are skipped. A reader whose name
                            // and address changed but map to the same name for a suffix keeps that
                            // data point untouched.
                            if (oldSPNames[i] != newSPNames[i])
                            {
                                // Found by its old internal name. If it is not found, a warning is
                                // logged and nothing is created under the new name here.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNames[i]);
                                if (sp != null)
                                {
                                    // Check if new SP name already exist. If so create swap candidate.
                                    if (spbag.ExistSharedProperty(newSPNames[i]))
                                    {
                                        // Needed when the target name is still in use. Example:
                                        // readers X and Y swap names; when X's data point is due
                                        // to take Y's name, Y's data point still holds it, so
                                        // ExistSharedProperty is true and the rename is deferred
                                        // instead of done.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSPNames[i]);
                                        // Keyed by the current name, so each data point has at
                                        // most one pending swap in the table.
                                        swapHashTable[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // Direct rename by SPID, current name and new name, used
                                        // when nothing holds the target name. Example: X renamed
                                        // to a name no reader had gets its data points renamed
                                        // right here.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNames[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old data point is only a warning; the remaining
                                    // suffixes of this reader are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldSPNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs once, after every matched reader has been handled, so all deferred renames are
            // applied together rather than one at a time while names are still taken.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapHashTable);
            // Fehlende anlegen
            e = newList.GetSharedPropertyCandidateListEnumerator();
            while (e.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)e.Current;
                // This runs after the renames and after Trim removed the readers that left. Readers
                // that stayed are still in oldList and are not created again. Only readers with no
                // match in oldList become new.
                if (!oldList.Contains(newCandidate))
                {
                    // Only schedules creation; Trim registers the 25 data points afterwards and
                    // adds the reader to oldList.
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
