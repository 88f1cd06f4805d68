/*
 * Reconciles an old list of OCPP channel candidates with a new one and keeps the shared property
 * bag in step with the result. For each old channel that still has a match, it copies the new
 * settings onto the old entry, adds or removes the per-connector shared properties when the
 * connector count grew or shrank, and renames every channel-derived property when the channel name
 * changed. Renames whose target name is already taken are collected in one table across all
 * channels and applied together after the first pass. Old entries with no match go into the
 * caller's removal list, and new entries absent from the old list go into its addition list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Works in two passes over the candidate lists and reports its outcome only through side
        /// effects. The property bag is changed in place, and the caller-supplied lists
        /// NewCandidates and RemoveCandidates are appended to but never cleared, so entries already
        /// in them stay. The five handler delegates are wired only into properties created for
        /// added connectors: triggerHandler for most requests, resetHandler for the meter reset,
        /// setMeterHandler for the real meter value, setMaxSpHandler for the current limit and
        /// dlmHandler for the DLMStationData property. delcompid goes to every AddSharedProperty
        /// call, and cfac goes to every RemoveSp call.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setMeterHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setMaxSpHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dlmHandler)
        {
            // Collects deferred renames, keyed by the property's current name, with a
            // SwapCandidate as the value. It lives outside the loop, so entries from every matched
            // channel accumulate and are applied in one SwapNames call after the first pass.
            // Assigning through the indexer replaces an earlier entry with the same key instead of
            // throwing, as Hashtable.Add would.
            Hashtable hashtable = new Hashtable();
            // The first pass walks the old list through a non-generic IEnumerator, whose Current
            // is object, hence the casts on each element below. The bag and the old entries'
            // contents change inside this loop, but no entry is added to or removed from the old
            // list itself.
            IEnumerator sharedPropertyCandidateListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Loops until MoveNext returns false. An empty old list skips straight to SwapNames
            // with an empty table, and the second pass then classifies every new entry as new.
            while (sharedPropertyCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate sharedPropertyCandidate = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator.Current;
                // Looks up the new-list entry that matches this old entry, by whatever matching
                // GetCandidate applies. A null result means the channel is absent from the new
                // list, and the old entry is routed to RemoveCandidates at the bottom of the loop.
                ISharedPropertyCandidate candidate = newList.GetCandidate(sharedPropertyCandidate);
                // A match was found, so the entry stays: it is updated, and its properties are
                // adjusted for connector count and name.
                if (candidate != null)
                {
                    // Snapshot of the old channel, taken before CopyFrom below, so the connector
                    // count and Name read from oCPPChannel afterwards are the pre-update values.
                    // Both casts throw InvalidCastException if an entry in either list is not an
                    // OCPPChannel, so the method assumes lists made only of OCPP channels.
                    OCPPChannel oCPPChannel = (OCPPChannel)((OCPPChannel)sharedPropertyCandidate).Clone();
                    // Snapshot of the matching new channel. Its connector count drives every add
                    // loop and the length of both rename lists, and its Name is the prefix for the
                    // properties created for added connectors.
                    OCPPChannel oCPPChannel2 = (OCPPChannel)((OCPPChannel)candidate).Clone();
                    // Both names are read before CopyFrom, so text keeps the old channel name
                    // whatever CopyFrom does to the old entry. text and text2 are compared further
                    // down to decide whether the rename block runs.
                    string text = sharedPropertyCandidate.GetName();
                    string text2 = candidate.GetName();
                    // Updates the old-list entry from its new counterpart. The clones and names
                    // were captured first, so the add, remove and rename decisions below do not
                    // depend on what this call changes.
                    sharedPropertyCandidate.CopyFrom(candidate);
                    // There are three cases by connector count. Growth adds properties for the new
                    // connectors, shrinkage removes those of the dropped connectors, and an equal
                    // count touches neither. For example, old 2 and new 4 adds connectors 3 and 4,
                    // while old 3 and new 1 removes connectors 2 and 3. Station-level properties
                    // are not added or removed in any of the cases.
                    if (oCPPChannel.NumberOfConenctors < oCPPChannel2.NumberOfConenctors)
                    {
                        // Creates per-connector status properties for each added connector, named
                        // from the new channel name, the connector index and a suffix through
                        // GetStatusSpNameFromChannelName, which takes the index before the suffix.
                        // The same 36 suffixes appear in the removal branch and in both rename
                        // lists. A suffix added in one place must be added in all of them, or add,
                        // remove and rename stop generating the same names.
                        for (int i = oCPPChannel.NumberOfConenctors + 1; i <= oCPPChannel2.NumberOfConenctors; i++)
                        {
                            // These are plain value properties: each has a value type, no accepted
                            // input types and no handler, and neither a receive nor a request
                            // communication element is created. The string, int or bool type is
                            // chosen per suffix.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatus"), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusNumber"), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusNumberOcpp"), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusChargingCombined"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusAvailable"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusCharging"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusFaulted"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusFinishing"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusPreparing"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusReserved"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusSuspendedEV"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusSuspendedEVSE"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusUnavailable"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // PlugState is registered as int, while its two derived flags that
                            // follow are bool.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusPlugState"), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusPlugStateNotConnected"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusPlugStateConnectedAndClosed"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCode"), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorInfo"), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeConnectorLockFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "EVCommunicationError"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeGroundFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeHighTemperature"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeInternalError"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeLocalListConflict"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeNoError"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeOtherError"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeOverCurrentFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeOverVoltage"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodePowerMeterFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodePowerSwitchFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeReaderFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeResetFailure"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeUnderVoltage"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusErrorCodeWeakSignal"), typeof(bool), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusVendorErrorCode"), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel2.Name, i, "SpNameSuffixStatusVendorId"), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                        }
                        // Creates transaction and meter properties for the same added connectors.
                        // This loop runs over the same range as the status loop above; only the
                        // property set differs.
                        for (int j = oCPPChannel.NumberOfConenctors + 1; j <= oCPPChannel2.NumberOfConenctors; j++)
                        {
                            // Connector 0 never gets transaction or total-meter properties, only
                            // the phase meter values below. With a non-negative old count, j
                            // starts at 1 or more here, so the guard matters most in the rename
                            // loops, which start at 0 and repeat the same check.
                            if (j > 0)
                            {
                                // Note the argument order: GetSpNameFromChannelName takes the
                                // suffix before the connector index, the reverse of the status
                                // helper above.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TransactionId", j), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TransactionEnergyAtStart", j), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TransactionEnergyAtEnd", j), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TransactionEnergyTransfered", j), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "LastTransactionTimestamp", j), typeof(DateTime), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "FirstTransactionTimestamp", j), typeof(DateTime), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TotalEnergyMeter", j), typeof(int), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                // This property has a null value type and accepts a single object
                                // argument. Unlike the other connector properties, it is handled
                                // by resetHandler rather than triggerHandler.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TotalEnergyMeterReset", j), null, new Type[1]
                                {
                                    typeof(object)
                                }, resetHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                // Has an int value type and also one int input type routed to
                                // setMeterHandler, so it is the only transaction-group property
                                // with both.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "TotalEnergyMeterReal", j), typeof(int), new Type[1]
                                {
                                    typeof(int)
                                }, setMeterHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                            // The phase list is rebuilt for each connector and reused through
                            // Clear between measurand groups. Per connector this yields 8 import
                            // properties (4 phases × 2), 4 voltages, 1 frequency, 8 current-import
                            // and export-register properties, and 5 N-only properties. That makes
                            // 26 meter properties in total, all typed double.
                            List<SampledValuePhase> list = new List<SampledValuePhase>();
                            list.Add(SampledValuePhase.L1);
                            list.Add(SampledValuePhase.L2);
                            list.Add(SampledValuePhase.L3);
                            list.Add(SampledValuePhase.N);
                            // Each phase's enum name and the measurand's enum name are passed as
                            // strings to GetMeterSpNameFromChannelName. Renaming a
                            // SampledValuePhase or SampledValueMeasurand member therefore changes
                            // the generated property names, and they no longer match properties
                            // already in the bag under the old spelling.
                            foreach (SampledValuePhase sampledValuePhase in list)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                            list.Clear();
                            // Voltage uses the line-to-neutral phases L1N, L2N and L3N plus N,
                            // unlike the other groups, which use L1, L2, L3 and N.
                            list.Add(SampledValuePhase.L1N);
                            list.Add(SampledValuePhase.L2N);
                            list.Add(SampledValuePhase.L3N);
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase2 in list)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase2.ToString(), SampledValueMeasurand.Voltage.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                            list.Clear();
                            // Frequency is registered for N only, giving one property per
                            // connector.
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase3 in list)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase3.ToString(), SampledValueMeasurand.Frequency.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.L1);
                            list.Add(SampledValuePhase.L2);
                            list.Add(SampledValuePhase.L3);
                            list.Add(SampledValuePhase.N);
                            // Current import and the export energy register share the L1, L2, L3,
                            // N phase set, with two properties per phase.
                            foreach (SampledValuePhase sampledValuePhase4 in list)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase4.ToString(), SampledValueMeasurand.Current_Import.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase4.ToString(), SampledValueMeasurand.Energy_Active_Export_Register.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.N);
                            // Export power, export current, both reactive powers and power factor
                            // exist only for N, giving five properties per connector.
                            foreach (SampledValuePhase sampledValuePhase5 in list)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase5.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase5.ToString(), SampledValueMeasurand.Current_Export.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase5.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase5.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel2.Name, j, sampledValuePhase5.ToString(), SampledValueMeasurand.Power_Factor.ToString()), typeof(double), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            }
                        }
                        // Creates request and control properties for the added connectors. Most
                        // are registered with no value type, the input types listed and
                        // triggerHandler. The exceptions are SetMaxCurrent, which uses
                        // setMaxSpHandler; Dlm, which uses dlmHandler; and the two plot
                        // properties, which have no handler. For example, with old 1 and new 3, k
                        // runs over 2 and 3, giving 28 properties.
                        for (int k = oCPPChannel.NumberOfConenctors + 1; k <= oCPPChannel2.NumberOfConenctors; k++)
                        {
                            // Registered with no value type and a single object input on
                            // triggerHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestUnlockConnector", k), null, new Type[1]
                            {
                                typeof(object)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Takes a single bool input on triggerHandler. The suffix is used as
                            // spelled here and in the remove and rename lists, so all three must
                            // stay identical.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequesttSetAvailable", k), null, new Type[1]
                            {
                                typeof(bool)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // CancelReservation and the following ReserveNowSetId each take one
                            // int input. ReserveNow and RemoteStartTransaction each take one
                            // string.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestCancelReservation", k), null, new Type[1]
                            {
                                typeof(int)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestReserveNowSetId", k), null, new Type[1]
                            {
                                typeof(int)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestReserveNow", k), null, new Type[1]
                            {
                                typeof(string)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestRemoteStartTransaction", k), null, new Type[1]
                            {
                                typeof(string)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Registered with two input types, object then int, on triggerHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestRemoteStopTransaction", k), null, new Type[2]
                            {
                                typeof(object),
                                typeof(int)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Accepts a double and is routed to setMaxSpHandler instead of
                            // triggerHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixSetMaxCurrent", k), null, new Type[1]
                            {
                                typeof(double)
                            }, setMaxSpHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // This is the per-connector ClearProfiles. The rename list also uses
                            // the same suffix at station level without an index.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestClearProfiles", k), null, new Type[1]
                            {
                                typeof(object)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // The only request here that also has a value type: DLMStationData is
                            // both its stored type and its accepted input, and it is routed to
                            // dlmHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixDlm", k), typeof(DLMStationData), new Type[1]
                            {
                                typeof(DLMStationData)
                            }, dlmHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Two string value properties per connector, with no input types and
                            // no handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixChargePowerPlot", k), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixChargePowerPlotHttp", k), typeof(string), null, null, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Registered with object and string input types, in that order, on
                            // triggerHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", k), null, new Type[2]
                            {
                                typeof(object),
                                typeof(string)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                            // Last of the 14 per-connector request properties, with one object
                            // input on triggerHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(oCPPChannel2.Name, "SpNameSuffixRequestCompositeSchedule", k), null, new Type[1]
                            {
                                typeof(object)
                            }, triggerHandler, null, createReceiveCommunicationElement: false, createRequestCommunicationElement: false);
                        }
                    }
                    else if (oCPPChannel2.NumberOfConenctors < oCPPChannel.NumberOfConenctors)
                    {
                        // The shrink branch removes, under the old channel name
                        // (oCPPChannel.Name), the properties of every connector above the new
                        // count. It mirrors the three add loops suffix for suffix. For example,
                        // old 4 and new 2 gives l = 3 and 4, removing 36 status, 9 transaction, 26
                        // meter and 14 request properties per connector, 85 each.
                        for (int l = oCPPChannel2.NumberOfConenctors + 1; l <= oCPPChannel.NumberOfConenctors; l++)
                        {
                            // RemoveSp receives the old clone, the bag, the communication facade
                            // and the generated name. The clone passed here was taken before
                            // CopyFrom.
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatus"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusNumber"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusNumberOcpp"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusChargingCombined"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusAvailable"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusCharging"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusFaulted"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusFinishing"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusPreparing"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusReserved"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusSuspendedEV"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusSuspendedEVSE"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusUnavailable"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusPlugState"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusPlugStateNotConnected"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusPlugStateConnectedAndClosed"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCode"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorInfo"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeConnectorLockFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "EVCommunicationError"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeGroundFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeHighTemperature"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeInternalError"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeLocalListConflict"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeNoError"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeOtherError"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeOverCurrentFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeOverVoltage"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodePowerMeterFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodePowerSwitchFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeReaderFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeResetFailure"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeUnderVoltage"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusErrorCodeWeakSignal"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusVendorErrorCode"));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(oCPPChannel.Name, l, "SpNameSuffixStatusVendorId"));
                        }
                        // Transaction and meter removals use the same guard and phase groups as
                        // the add side. The names generated here therefore match those created
                        // there for the same connector and channel name.
                        for (int m = oCPPChannel2.NumberOfConenctors + 1; m <= oCPPChannel.NumberOfConenctors; m++)
                        {
                            // Transaction and total-meter names are generated only for connectors
                            // above 0, matching the add side.
                            if (m > 0)
                            {
                                // The same nine transaction and meter-total suffixes as the add
                                // side, including the reset and real-value properties that were
                                // created with handlers.
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TransactionId", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TransactionEnergyAtStart", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TransactionEnergyAtEnd", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TransactionEnergyTransfered", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "LastTransactionTimestamp", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "FirstTransactionTimestamp", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TotalEnergyMeter", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TotalEnergyMeterReset", m));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "TotalEnergyMeterReal", m));
                            }
                            // The same five phase/measurand groups as the add side, giving the
                            // same 26 meter names per connector, each passed to RemoveSp.
                            List<SampledValuePhase> list = new List<SampledValuePhase>();
                            list.Add(SampledValuePhase.L1);
                            list.Add(SampledValuePhase.L2);
                            list.Add(SampledValuePhase.L3);
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase7 in list)
                            {
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase7.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase7.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()));
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.L1N);
                            list.Add(SampledValuePhase.L2N);
                            list.Add(SampledValuePhase.L3N);
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase8 in list)
                            {
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase8.ToString(), SampledValueMeasurand.Voltage.ToString()));
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase9 in list)
                            {
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase9.ToString(), SampledValueMeasurand.Frequency.ToString()));
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.L1);
                            list.Add(SampledValuePhase.L2);
                            list.Add(SampledValuePhase.L3);
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase10 in list)
                            {
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase10.ToString(), SampledValueMeasurand.Current_Import.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase10.ToString(), SampledValueMeasurand.Energy_Active_Export_Register.ToString()));
                            }
                            list.Clear();
                            list.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase11 in list)
                            {
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase11.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase11.ToString(), SampledValueMeasurand.Current_Export.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase11.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase11.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()));
                                RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(oCPPChannel.Name, m, sampledValuePhase11.ToString(), SampledValueMeasurand.Power_Factor.ToString()));
                            }
                        }
                        // Removes the 14 per-connector request properties, in the same order they
                        // are added above.
                        for (int n = oCPPChannel2.NumberOfConenctors + 1; n <= oCPPChannel.NumberOfConenctors; n++)
                        {
                            // Suffixes must match the add side exactly, spelling included, or
                            // RemoveSp is asked for a name that was never created.
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestUnlockConnector", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequesttSetAvailable", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestCancelReservation", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestReserveNowSetId", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestReserveNow", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestRemoteStartTransaction", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestRemoteStopTransaction", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixSetMaxCurrent", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestClearProfiles", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixDlm", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixChargePowerPlot", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixChargePowerPlotHttp", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", n));
                            RemoveSp(oCPPChannel, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oCPPChannel.Name, "SpNameSuffixRequestCompositeSchedule", n));
                        }
                    }
                    // The rename step runs only when the channel name changed. The comparison is
                    // ordinal and case-sensitive, so a change of letter case alone also triggers
                    // it. It runs after the connector add and remove above, so both name lists are
                    // built for the new connector count.
                    if (text != text2)
                    {
                        // stringList holds every channel-derived property name under the old name
                        // text, and stringList2 holds the same names under the new name text2.
                        // They are built by identical code in identical order, so entry i in each
                        // names the same property before and after the rename.
                        StringList stringList = new StringList();
                        StringList stringList2 = new StringList();
                        // Station-level names without a connector index, 21 of them, using the
                        // two-argument form of GetSpNameFromChannelName.
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixMessages"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixSendMessage"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixDefinedStationId"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixStationOnOff"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixDisableBackend"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixOverrideBackendLocalAuthorization"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixAuthorizationActive"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixHistory"));
                        // NumberOfConnectors is among the station-level names. It is renamed with
                        // the others, but its value is not changed in this method.
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixNumberOfConnectors"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixConnected"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixBackendConnected"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpSuffixCalendarEditor"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixLastIdAccepted"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixLastIdRejected"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixFwVersion"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixMeterType"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixVendor"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixModel"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixSerial"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixHeartbeat"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixDataTransferRequest"));
                        // Status names for connectors 0 through the new count inclusive, so
                        // connector 0 is included even though the add and remove loops start above
                        // the old count. For a new count of 2, this adds 36 × 3 = 108 names.
                        for (int num = 0; num <= oCPPChannel2.NumberOfConenctors; num++)
                        {
                            // The status helper again takes the index before the suffix. The
                            // suffix list is the same 36 used by the add and remove loops.
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatus"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusNumber"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusNumberOcpp"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusChargingCombined"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusAvailable"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusCharging"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusFaulted"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusFinishing"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusPreparing"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusReserved"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusSuspendedEV"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusSuspendedEVSE"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusUnavailable"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusPlugState"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusPlugStateNotConnected"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusPlugStateConnectedAndClosed"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCode"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorInfo"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeConnectorLockFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "EVCommunicationError"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeGroundFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeHighTemperature"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeInternalError"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeLocalListConflict"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeNoError"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeOtherError"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeOverCurrentFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeOverVoltage"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodePowerMeterFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodePowerSwitchFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeReaderFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeResetFailure"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeUnderVoltage"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusErrorCodeWeakSignal"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusVendorErrorCode"));
                            stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, num, "SpNameSuffixStatusVendorId"));
                        }
                        // Two station-wide status aggregates, generated through the status helper
                        // with connector index 0.
                        stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, 0, "SpNameSuffixStatusAtLeastOneCharging"));
                        stringList.Add(HelperFunctions.GetStatusSpNameFromChannelName(text, 0, "SpNameSuffixStatusAtLeastOneError"));
                        // Transaction names are generated for connectors 1 to N and meter names
                        // for 0 to N. For a new count N, each list's length is 32 + 76(N+1) + 9N.
                        // The 21 station names, 2 aggregates and 9 station requests give 32. Each
                        // connector from 0 to N adds 36 status, 26 meter and 14 request names, and
                        // each connector from 1 adds 9 transaction names. For N = 2, that is 278
                        // entries.
                        for (int num2 = 0; num2 <= oCPPChannel2.NumberOfConenctors; num2++)
                        {
                            // Connector 0 gets no transaction names, matching the add side, so for
                            // num2 = 0 only the meter names below are added.
                            if (num2 > 0)
                            {
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TransactionId", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TransactionEnergyAtStart", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TransactionEnergyAtEnd", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TransactionEnergyTransfered", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "LastTransactionTimestamp", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "FirstTransactionTimestamp", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TotalEnergyMeter", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TotalEnergyMeterReset", num2));
                                stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "TotalEnergyMeterReal", num2));
                            }
                            // A fresh phase list per connector, filled and cleared in the same
                            // sequence as in the add loop, so the meter names match the ones
                            // created there.
                            List<SampledValuePhase> list2 = new List<SampledValuePhase>();
                            list2.Add(SampledValuePhase.L1);
                            list2.Add(SampledValuePhase.L2);
                            list2.Add(SampledValuePhase.L3);
                            list2.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase13 in list2)
                            {
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase13.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase13.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()));
                            }
                            list2.Clear();
                            list2.Add(SampledValuePhase.L1N);
                            list2.Add(SampledValuePhase.L2N);
                            list2.Add(SampledValuePhase.L3N);
                            list2.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase14 in list2)
                            {
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase14.ToString(), SampledValueMeasurand.Voltage.ToString()));
                            }
                            list2.Clear();
                            list2.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase15 in list2)
                            {
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase15.ToString(), SampledValueMeasurand.Frequency.ToString()));
                            }
                            list2.Clear();
                            list2.Add(SampledValuePhase.L1);
                            list2.Add(SampledValuePhase.L2);
                            list2.Add(SampledValuePhase.L3);
                            list2.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase16 in list2)
                            {
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase16.ToString(), SampledValueMeasurand.Current_Import.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase16.ToString(), SampledValueMeasurand.Energy_Active_Export_Register.ToString()));
                            }
                            list2.Clear();
                            list2.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase17 in list2)
                            {
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase17.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase17.ToString(), SampledValueMeasurand.Current_Export.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase17.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase17.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()));
                                stringList.Add(HelperFunctions.GetMeterSpNameFromChannelName(text, num2, sampledValuePhase17.ToString(), SampledValueMeasurand.Power_Factor.ToString()));
                            }
                        }
                        // Station-level request names. The RequestClearProfiles suffix appears
                        // here in the two-argument form and again per connector below in the
                        // indexed form.
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestClearCache"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestGetLocalListVersion"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixLocalListVersion"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestResetHard"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestResetSoft"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestClearProfiles"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestSendLocalList"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestFWUpdate"));
                        stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixFWUpdateStatus"));
                        // The 14 per-connector request names, for connectors 0 to N.
                        for (int num3 = 0; num3 <= oCPPChannel2.NumberOfConenctors; num3++)
                        {
                            // The range includes index 0, so connector 0's request names are
                            // renamed too.
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestUnlockConnector", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequesttSetAvailable", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestCancelReservation", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestReserveNowSetId", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestReserveNow", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestRemoteStartTransaction", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestRemoteStopTransaction", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixSetMaxCurrent", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestClearProfiles", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixDlm", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixChargePowerPlot", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixChargePowerPlotHttp", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestTemoraryForceFreeCharge", num3));
                            stringList.Add(HelperFunctions.GetSpNameFromChannelName(text, "SpNameSuffixRequestCompositeSchedule", num3));
                        }
                        // Starts the new-name list. Every step from here to the loop over num6
                        // repeats the old-name list with text2 in place of text. Keep both halves
                        // identical in order and content, or the comparison loop maps properties
                        // to the wrong new names.
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixMessages"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixSendMessage"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixDefinedStationId"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixStationOnOff"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixDisableBackend"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixOverrideBackendLocalAuthorization"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixAuthorizationActive"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixHistory"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixNumberOfConnectors"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixConnected"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixBackendConnected"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpSuffixCalendarEditor"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixLastIdAccepted"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixLastIdRejected"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixFwVersion"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixMeterType"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixVendor"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixModel"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixSerial"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixHeartbeat"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixDataTransferRequest"));
                        // Status names under the new name, over the same range 0 to N as above.
                        for (int num4 = 0; num4 <= oCPPChannel2.NumberOfConenctors; num4++)
                        {
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatus"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusNumber"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusNumberOcpp"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusChargingCombined"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusAvailable"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusCharging"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusFaulted"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusFinishing"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusPreparing"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusReserved"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusSuspendedEV"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusSuspendedEVSE"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusUnavailable"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusPlugState"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusPlugStateNotConnected"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusPlugStateConnectedAndClosed"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCode"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorInfo"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeConnectorLockFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "EVCommunicationError"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeGroundFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeHighTemperature"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeInternalError"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeLocalListConflict"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeNoError"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeOtherError"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeOverCurrentFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeOverVoltage"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodePowerMeterFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodePowerSwitchFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeReaderFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeResetFailure"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeUnderVoltage"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusErrorCodeWeakSignal"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusVendorErrorCode"));
                            stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, num4, "SpNameSuffixStatusVendorId"));
                        }
                        // The same two station-wide aggregates under the new name.
                        stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, 0, "SpNameSuffixStatusAtLeastOneCharging"));
                        stringList2.Add(HelperFunctions.GetStatusSpNameFromChannelName(text2, 0, "SpNameSuffixStatusAtLeastOneError"));
                        // Transaction and meter names under the new name, with the same guard and
                        // phase groups as the old-name list.
                        for (int num5 = 0; num5 <= oCPPChannel2.NumberOfConenctors; num5++)
                        {
                            if (num5 > 0)
                            {
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TransactionId", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TransactionEnergyAtStart", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TransactionEnergyAtEnd", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TransactionEnergyTransfered", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "LastTransactionTimestamp", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "FirstTransactionTimestamp", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TotalEnergyMeter", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TotalEnergyMeterReset", num5));
                                stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "TotalEnergyMeterReal", num5));
                            }
                            // The same phase sequence as list2 above, kept in step entry for
                            // entry.
                            List<SampledValuePhase> list3 = new List<SampledValuePhase>();
                            list3.Add(SampledValuePhase.L1);
                            list3.Add(SampledValuePhase.L2);
                            list3.Add(SampledValuePhase.L3);
                            list3.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase19 in list3)
                            {
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase19.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase19.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()));
                            }
                            list3.Clear();
                            list3.Add(SampledValuePhase.L1N);
                            list3.Add(SampledValuePhase.L2N);
                            list3.Add(SampledValuePhase.L3N);
                            list3.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase20 in list3)
                            {
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase20.ToString(), SampledValueMeasurand.Voltage.ToString()));
                            }
                            list3.Clear();
                            list3.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase21 in list3)
                            {
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase21.ToString(), SampledValueMeasurand.Frequency.ToString()));
                            }
                            list3.Clear();
                            list3.Add(SampledValuePhase.L1);
                            list3.Add(SampledValuePhase.L2);
                            list3.Add(SampledValuePhase.L3);
                            list3.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase22 in list3)
                            {
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase22.ToString(), SampledValueMeasurand.Current_Import.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase22.ToString(), SampledValueMeasurand.Energy_Active_Export_Register.ToString()));
                            }
                            list3.Clear();
                            list3.Add(SampledValuePhase.N);
                            foreach (SampledValuePhase sampledValuePhase23 in list3)
                            {
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase23.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase23.ToString(), SampledValueMeasurand.Current_Export.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase23.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase23.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()));
                                stringList2.Add(HelperFunctions.GetMeterSpNameFromChannelName(text2, num5, sampledValuePhase23.ToString(), SampledValueMeasurand.Power_Factor.ToString()));
                            }
                        }
                        // Station-level request names under the new name: the same nine suffixes
                        // in the same order.
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestClearCache"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestGetLocalListVersion"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixLocalListVersion"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestResetHard"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestResetSoft"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestClearProfiles"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestSendLocalList"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestFWUpdate"));
                        stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixFWUpdateStatus"));
                        // Per-connector request names under the new name; this is the last block
                        // appended to stringList2.
                        for (int num6 = 0; num6 <= oCPPChannel2.NumberOfConenctors; num6++)
                        {
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestUnlockConnector", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequesttSetAvailable", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestCancelReservation", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestReserveNowSetId", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestReserveNow", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestRemoteStartTransaction", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestRemoteStopTransaction", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixSetMaxCurrent", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestClearProfiles", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixDlm", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixChargePowerPlot", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixChargePowerPlotHttp", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestTemoraryForceFreeCharge", num6));
                            stringList2.Add(HelperFunctions.GetSpNameFromChannelName(text2, "SpNameSuffixRequestCompositeSchedule", num6));
                        }
                        // Both lists are built with the new connector count (the connectors
                        // added or removed above are already handled), so they have the same
                        // length and pair up by index.
                        for (int num7 = 0; num7 < stringList.Count; num7++)
                        {
                            // Pairs whose names already match need no change and are skipped.
                            if (stringList[num7] != stringList2[num7])
                            {
                                // Looks up the existing property under its old internal name. A
                                // null result means it is not in the bag under that name, and the
                                // pair is skipped with a warning.
                                SharedProperty sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(stringList[num7]);
                                if (sharedPropertyByInternalName != null)
                                {
                                    // If a property already exists under the target name, renaming
                                    // directly would collide with it, as when two channels
                                    // exchange names (A becomes B while B becomes A). Such renames
                                    // are queued in the shared table and resolved together after
                                    // the loop; otherwise the property is renamed at once.
                                    if (spbag.ExistSharedProperty(stringList2[num7]))
                                    {
                                        // The queued entry records the property's SPID, its
                                        // current Name and the target name, the same three values
                                        // the direct rename uses.
                                        SwapCandidate value = SwapCandidate.Create(sharedPropertyByInternalName.SPID, sharedPropertyByInternalName.Name, stringList2[num7]);
                                        // Keyed by the property's current Name, so a second queued
                                        // rename for the same property replaces the first.
                                        hashtable[sharedPropertyByInternalName.Name] = value;
                                    }
                                    else
                                    {
                                        // Direct rename when the target name is free. Later pairs
                                        // in this loop, and later channels, see the bag with this
                                        // name already changed, which affects their
                                        // ExistSharedProperty checks.
                                        spbag.ChangeSharedPropertyName(sharedPropertyByInternalName.SPID, sharedPropertyByInternalName.Name, stringList2[num7]);
                                    }
                                }
                                else
                                {
                                    // A missing property is reported and skipped. The loop
                                    // continues with the next pair, so one absent name does not
                                    // stop the remaining renames.
                                    SimpleTrace.Warning("Shared Property not found: " + stringList[num7]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No matching new entry exists, so the old channel is handed to the caller
                    // through RemoveCandidates. This method does not touch its properties.
                    RemoveCandidates.Add(sharedPropertyCandidate);
                }
            }
            // Applies every deferred rename from all channels in one call, after the first pass
            // has finished all direct renames, additions and removals. The table is passed even
            // when empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, hashtable);
            // The second pass goes over the new list. Entries the old list does not contain are
            // new channels and are appended to NewCandidates; their properties are not created
            // here.
            sharedPropertyCandidateListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            // The same enumerator pattern as the first pass, reusing the variable from there.
            while (sharedPropertyCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate sharedPropertyCandidate2 = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator.Current;
                // Uses oldList.Contains, a separate check from the GetCandidate lookup of the
                // first pass. The two passes classify an entry consistently only if both apply the
                // same matching.
                if (!oldList.Contains(sharedPropertyCandidate2))
                {
                    // The entry is only appended for the caller; nothing is created for it in this
                    // method.
                    NewCandidates.Add(sharedPropertyCandidate2);
                }
            }
        }
    }
}
