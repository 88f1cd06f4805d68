/*
 * Brings the shared properties published for DALI channels, and for the gateways they sit on, into
 * line with a freshly built channel list, changing the old candidate list in place to match. Trim
 * is the single entry point: it deletes properties of dropped channels, hands matched channels to
 * CompareListsAndUpdateEqualSharedProperties for rename and gateway-type handling, adds properties
 * for new channels, then adds or deletes the per-gateway properties. Every property name is a
 * channel or gateway name followed by a '#' suffix, so names alone link bag entries to channels.
 * RemoveSp is the shared deletion helper, taking a property off the network through the facade
 * before dropping it from the bag.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Dali
{
    /// <summary>
    /// Stateless helper: all state lives in the bag, the two candidate lists and the facade passed
    /// to Trim, so nothing carries over between calls.
    /// </summary>
    public class DaliChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Runs in a fixed order. First it notes the gateways that are already published. Then it
        /// removes dropped channels. Then it matches old and new channels, which handles renames
        /// and gateway type swaps and fills the add list. Next it adds new channels, then adds
        /// gateways that have just appeared, and last removes gateways no channel uses any more.
        /// oldList is changed in place and ends up holding the current state.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFunctionalTest,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerDurationTest,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerPartialDurationTest,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerBatStateCheck,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerStop,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerDeviceTaskFromDisplay,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate gatewayTestTriggerReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate gatewayTestResultReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate gatewayTestStateReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestTriggerReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestResultReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestStateReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceBatteryInfoReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerTestLog,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setOperatingHours,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // Filled by the compare step with new-list candidates that have no counterpart in
            // oldList; only these get the full set of channel properties.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the channels that have no match in the new list; each one loses its
            // properties and leaves oldList.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Gateway names that already had properties before this run, used later to decide
            // which gateways are new and which have disappeared.
            List<string> gateways = new List<string>();

            // oldList still holds the previous state here, so this scan records the gateways as
            // they were before any change.
            IEnumerator alten = oldList.GetSharedPropertyCandidateListEnumerator();
            while (alten.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_old_list = (ISharedPropertyCandidate)alten.Current;
                DaliChannel candidate_in_old_list_cast = (DaliChannel)candidate_in_old_list;
                // Each name is taken once, and only from channels with
                // NeedsDeviceSpecificCommunicationSPs false; gateways whose channels all have it
                // true never appear here.
                if (!gateways.Contains(candidate_in_old_list_cast.GatewayName) && candidate_in_old_list_cast.NeedsDeviceSpecificCommunicationSPs == false)
                {
                    gateways.Add(candidate_in_old_list_cast.GatewayName);
                }
            }
            // Channels gone from the new list lose their properties first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Any exception for one channel is logged and the loop moves on to the next, so a
            // single bad channel does not stop the cleanup of the others.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                try
                {
                    // The cast is inside the try, so a candidate of another type is logged rather
                    // than aborting Trim.
                    DaliChannel candidate_cast = (DaliChannel)candidate;

                    // These four suffixes exist for every channel; the ones below depend on what
                    // the channel supports and on its gateway type, matching what was added for
                    // it.
                    RemoveSp(candidate, spbag, cfac, "#DeviceLastTestOk");
                    RemoveSp(candidate, spbag, cfac, "#DeviceTestLog");
                    RemoveSp(candidate, spbag, cfac, "#DevicePrintTestLog");
                    RemoveSp(candidate, spbag, cfac, "#DeviceUi");

                    // The Supports flags are read from the candidate as it was published, so the
                    // removed set matches the set that was added for it.
                    if (candidate_cast.SupportsBatteryTestTrigger()) RemoveSp(candidate, spbag, cfac, "#DeviceTriggerBattCheck");
                    if (candidate_cast.SupportsDurationTestTrigger()) RemoveSp(candidate, spbag, cfac, "#DeviceTriggerDurationTest");
                    if (candidate_cast.SupportsFunctionTestTrigger()) RemoveSp(candidate, spbag, cfac, "#DeviceTriggerFunctionalTest");
                    if (candidate_cast.SupportsPartialDurationTestTrigger()) RemoveSp(candidate, spbag, cfac, "#DeviceTriggerPartialDurationTest");
                    if (candidate_cast.SupportsStopTestTrigger()) RemoveSp(candidate, spbag, cfac, "#DeviceTriggerStop");
                    if (candidate_cast.SupportsOperationTime()) RemoveSp(candidate, spbag, cfac, "#DeviceOperatingTime");

                    // The gateway-type suffix sets (five for Helvar910, two for NotifierDigiDali,
                    // one for FigaroDaliBalanced, none for other types) must stay the same here,
                    // in the add loop below and in both branches of the compare method, or
                    // properties are left behind or looked up under the wrong name.
                    if (candidate_cast.GatewayType == DaliGatewayType.Helvar910)
                    {
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestTrigger");
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestState");
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestResult");
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceBatteryInfo");
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceConverterDataRequest");
                    }
                    else if (candidate_cast.GatewayType == DaliGatewayType.NotifierDigiDali)
                    {
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestTrigger");
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestResult");
                    }
                    else if (candidate_cast.GatewayType == DaliGatewayType.FigaroDaliBalanced)
                    {
                        RemoveSp(candidate, spbag, cfac, "#SpSuffixDeviceTestResult");
                    }
                }
                catch (Exception ex_remove)
                {
                    // Per-suffix failures are already caught inside RemoveSp, so this mainly
                    // catches the cast or a failing Supports check.
                    SimpleTrace.Error("Dali Channel Trimmer - Remove Error for channel " + candidate.GetName() + ": " + ex_remove.Message);
                }
                // Outside the try, so the candidate leaves oldList even when deleting its
                // properties threw.
                oldList.RemoveCandidate(candidate);
            }
            // Runs after the removals, so renamed properties cannot collide with the properties of
            // removed channels. It fills NewCandidates and copies new data into the matching old
            // candidates, so oldList reflects the new list for the rest of the method.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates,
                spbag, cfac,  delcompid,deviceTestTriggerReceived,
           deviceTestResultReceived,
            deviceTestStateReceived,
            deviceBatteryInfoReceived);
            // These are the new-list objects themselves, so after AddCandidate below oldList holds
            // references to them.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                DaliChannel candidate_cast = (DaliChannel)candidate;

                try
                {
                    // Property names are the channel name plus a suffix; for example a channel
                    // named "Ch3" gets "Ch3#DeviceLastTestOk" and "Ch3#DeviceTestLog".
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceLastTestOk", typeof(bool));
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTestLog", typeof(string));
                    // Properties registered with a callback route values arriving from the
                    // communication side to the delegate passed in for that suffix; those given
                    // only a type have no handler.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DevicePrintTestLog", null, new Type[] { typeof(object) }, triggerTestLog, null);
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceUi", typeof(DaliDeviceToDisplayData), new Type[] { typeof(Sydefen.DataPackets.DaliEmergency.DaliCommandType) }, triggerDeviceTaskFromDisplay, null);

                    // Each trigger is published only when the channel reports support for it, and
                    // RemoveSp and the rename lists use the same checks to find them again.
                    if (candidate_cast.SupportsFunctionTestTrigger()) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTriggerFunctionalTest", null, new Type[] { typeof(bool) }, triggerFunctionalTest, null);
                    if (candidate_cast.SupportsDurationTestTrigger()) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTriggerDurationTest", null, new Type[] { typeof(bool) }, triggerDurationTest, null);
                    if (candidate_cast.SupportsPartialDurationTestTrigger()) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTriggerPartialDurationTest", null, new Type[] { typeof(bool) }, triggerPartialDurationTest, null);
                    if (candidate_cast.SupportsBatteryTestTrigger()) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTriggerBattCheck", null, new Type[] { typeof(bool) }, triggerBatStateCheck, null);
                    if (candidate_cast.SupportsStopTestTrigger()) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceTriggerStop", null, new Type[] { typeof(bool) }, triggerStop, null);
                    // The operating time property holds a TimeSpan and accepts a ulong, which goes
                    // to setOperatingHours.
                    if (candidate_cast.SupportsOperationTime() == true) spbag.AddSharedProperty(delcompid, candidate.GetName() + "#DeviceOperatingTime", typeof(TimeSpan), new Type[] { typeof(ulong) }, setOperatingHours, null);

                    // The test result property takes a different data point type per gateway: 6
                    // octets for Helvar910, 3 octets for NotifierDigiDali and 2 octets for
                    // FigaroDaliBalanced.
                    if (candidate_cast.GatewayType == DaliGatewayType.Helvar910)
                    {
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, deviceTestTriggerReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestState", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceTestStateReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint6OctetGenericValue) }, deviceTestResultReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceConverterDataRequest", typeof(DataPoint8BitUnsignedValue));
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceBatteryInfo", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceBatteryInfoReceived, null);
                    }
                    else if (candidate_cast.GatewayType == DaliGatewayType.NotifierDigiDali)
                    {
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, deviceTestTriggerReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint3OctetGenericValue) }, deviceTestResultReceived, null);
                    }
                    else if (candidate_cast.GatewayType == DaliGatewayType.FigaroDaliBalanced)
                    {
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceTestResultReceived, null);
                    }
                    // Reached only if every add above succeeded, so a channel whose setup threw is
                    // not put into oldList.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex_remove)
                {
                    // Logs by gateway name and address rather than channel name to identify the
                    // failing channel.
                    SimpleTrace.Error("DALI SP Trimmer - error adding channel " + candidate_cast.GatewayName + "/" + candidate_cast.Address.ToString() + ": " + ex_remove.Message);
                }
            }
            // Names of gateways whose properties were added during this run, so a gateway shared
            // by several new channels is added only once.
            List<string> DeletedGateways = new List<string>();
            // Every gateway still in use after the update, again counting only channels with
            // NeedsDeviceSpecificCommunicationSPs false.
            List<string> AllGateways = new List<string>();
            // oldList now holds the current state, with removals, in-place updates and additions
            // applied, so this pass sees the channel set Trim ends with.
            IEnumerator newn = oldList.GetSharedPropertyCandidateListEnumerator();
            while (newn.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_new_list = (ISharedPropertyCandidate)newn.Current;
                DaliChannel candidate_in_new_list_cast = (DaliChannel)candidate_in_new_list;
                try
                {
                    // Gateways used only by channels with NeedsDeviceSpecificCommunicationSPs true
                    // are left out here, so they get no gateway properties.
                    if (!AllGateways.Contains(candidate_in_new_list_cast.GatewayName) && candidate_in_new_list_cast.NeedsDeviceSpecificCommunicationSPs == false)
                    {
                        AllGateways.Add(candidate_in_new_list_cast.GatewayName);
                    }
                    // A gateway gets its three properties only if it had none before this run and
                    // none were added earlier in this loop.
                    if (!gateways.Contains(candidate_in_new_list_cast.GatewayName) && !DeletedGateways.Contains(candidate_in_new_list_cast.GatewayName) && candidate_in_new_list_cast.NeedsDeviceSpecificCommunicationSPs == false)
                    {
                        spbag.AddSharedProperty(delcompid, candidate_in_new_list_cast.GatewayName + "#GatewaySendCmdToGateway", typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, gatewayTestTriggerReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate_in_new_list_cast.GatewayName + "#GatewayTestState", typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, gatewayTestStateReceived, null);
                        spbag.AddSharedProperty(delcompid, candidate_in_new_list_cast.GatewayName + "#GatewayResponseFromGateway", typeof(DataPoint4OctetUnsignedValue), new Type[] { typeof(DataPoint4OctetUnsignedValue) }, gatewayTestResultReceived, null);
                        // Recorded only after all three adds succeed; if one throws, a later
                        // channel on the same gateway tries the adds again.
                        DeletedGateways.Add(candidate_in_new_list_cast.GatewayName);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DALI SP Trimmer - error adding gateway " + candidate_in_new_list_cast.GatewayName + ": " + ex.Message);
                }
            }
            // Example: old channels on "GW1" and "GW2", new ones on "GW2" and "GW3"; "GW3" was
            // added above, and here "GW1" loses its three properties because no current channel
            // uses it.
            foreach (string gw in gateways)
            {
                try
                {
                    // A gateway that is still in AllGateways keeps its properties untouched.
                    if (!AllGateways.Contains(gw))
                    {
                        // Each of the three gateway properties is looked up separately, so one
                        // that is already missing does not stop the other two being removed.
                        SharedProperty to_remove = spbag.GetSharedPropertyByInternalName(gw + "#GatewaySendCmdToGateway");
                        if (to_remove != null)
                        {
                            // Deleted from the network first, while the property is still in the
                            // bag, then dropped from the bag, the same order RemoveSp uses.
                            cfac.DeleteSPFromNet(to_remove);
                            spbag.RemoveSharedProperty(to_remove);
                        }
                        to_remove = spbag.GetSharedPropertyByInternalName(gw + "#GatewayResponseFromGateway");
                        if (to_remove != null)
                        {
                            cfac.DeleteSPFromNet(to_remove);
                            spbag.RemoveSharedProperty(to_remove);
                        }
                        to_remove = spbag.GetSharedPropertyByInternalName(gw + "#GatewayTestState");
                        if (to_remove != null)
                        {
                            cfac.DeleteSPFromNet(to_remove);
                            spbag.RemoveSharedProperty(to_remove);
                        }
                    }
                }
                catch (Exception ex_rem)
                {
                    SimpleTrace.Error("DALI SP Trimmer - error removing gateway " + gw + ": " + ex_rem.Message);
                }
            }
        }

        /// <summary>
        /// Deletes one channel property named by the candidate's name plus the suffix; a property
        /// that is not in the bag is skipped quietly.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag  spbag, IComponentCommunicationFacade cfac, string spSuffix)
        {
            // The name comes from the candidate passed in, so callers pass a clone taken before
            // the update when they need the old name.
            string oldname = candidate.GetName()+spSuffix;
            try
            {
                // A null result means nothing was published under this name, for example a trigger
                // the channel never supported.
                SharedProperty to_remove = spbag.GetSharedPropertyByInternalName(oldname);
                if (to_remove != null)
                {
                    // Network deletion comes before bag removal, so the facade still receives the
                    // property as it was.
                    cfac.DeleteSPFromNet(to_remove);
                    spbag.RemoveSharedProperty(to_remove);
                }
            }
            catch (Exception ex_rem)
            {
                // Errors are logged and swallowed so callers can remove a whole list of suffixes
                // even if some fail.
                SimpleTrace.Error("DALITrimmer - Remove Exception for channel " + candidate.GetName() + ". SP = "+ oldname + " :" + ex_rem.Message);
            }
        }

        /// <summary>
        /// Walks oldList, pairing each entry with its counterpart in newList; matched entries take
        /// the new data and keep their properties under the new name and gateway type, unmatched
        /// ones go into RemoveCandidates. Renames that would collide are collected in swaps and
        /// applied together at the end, and new-list entries missing from oldList go into
        /// NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestTriggerReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestResultReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceTestStateReceived,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate deviceBatteryInfoReceived)
        {
            // Maps a property's current name to a SwapCandidate; used when the rename target is
            // already taken, for example when two channels exchange names, so that such renames
            // run together after the loop.
            Hashtable swaps = new Hashtable();
            IEnumerator alten = oldList.GetSharedPropertyCandidateListEnumerator();
            while (alten.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_old_list = (ISharedPropertyCandidate)alten.Current;
                // A null result means the old channel has no counterpart in the new list.
                ISharedPropertyCandidate candidate_in_new_list = newList.GetCandidate(candidate_in_old_list);

                if (candidate_in_new_list != null)
                {
                    string OldName = candidate_in_old_list.GetName();
                    string NewName = candidate_in_new_list.GetName();

                    // Clones are taken before CopyFrom below changes the old candidate, so the old
                    // name, gateway type and Supports flags stay readable for removals and rename
                    // lists.
                    DaliChannel candidate_in_old_list_cast = (DaliChannel)((DaliChannel)candidate_in_old_list).Clone();
                    DaliChannel candidate_in_new_list_cast = (DaliChannel)((DaliChannel)candidate_in_new_list).Clone();

                    DaliGatewayType old_type = candidate_in_old_list_cast.GatewayType;
                    DaliGatewayType new_type = candidate_in_new_list_cast.GatewayType;

                    StringList OldSpsToDelete = new StringList();
                    StringList NewSpsToDelete = new StringList();
                    // Updates the object held in oldList in place, so it carries the new name and
                    // settings from here on.
                    candidate_in_old_list.CopyFrom(candidate_in_new_list);
                    // A gateway type change only swaps the type-specific properties; the common
                    // channel properties are kept and handled by the rename step below.
                    if (old_type != new_type)
                    {

                            // Uses the clone, so the properties are removed under the old name
                            // even when the channel is also being renamed.
                            if (old_type == DaliGatewayType.Helvar910)
                            {
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestTrigger");
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestState");
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestResult");
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceConverterDataRequest");
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceBatteryInfo");
                            }
                            else if (old_type == DaliGatewayType.NotifierDigiDali)
                            {
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestTrigger");
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestResult");
                            }
                            else if (old_type == DaliGatewayType.FigaroDaliBalanced)
                            {
                                RemoveSp(candidate_in_old_list_cast, spbag, cfac, "#SpSuffixDeviceTestResult");
                            }
                            // add new

                        if (new_type == DaliGatewayType.Helvar910)
                        {
                            // Added under the new name, so after a rename plus type change these
                            // properties already carry their final names.
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, deviceTestTriggerReceived, null);
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestState", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceTestStateReceived, null);
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint6OctetGenericValue) }, deviceTestResultReceived, null);
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceConverterDataRequest", typeof(DataPoint8BitUnsignedValue));
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceBatteryInfo", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceBatteryInfoReceived, null);
                        }
                        else if (new_type == DaliGatewayType.NotifierDigiDali)
                        {
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, deviceTestTriggerReceived, null);
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint3OctetGenericValue) }, deviceTestResultReceived, null);
                        }
                        else if (new_type == DaliGatewayType.FigaroDaliBalanced)
                        {
                            spbag.AddSharedProperty(delcompid, candidate_in_new_list.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, deviceTestResultReceived, null);
                        }

                    }

                    // A rename builds two lists of property names, for the old name and the new
                    // name. An old entry is paired with the new entry that has the same suffix.
                    // For example, "Ch1#DeviceUi" pairs with "Ch2#DeviceUi".
                    if (OldName != NewName)
                    {
                        // Built from the clone's old settings, so these are the names the
                        // channel's properties currently have.
                        OldSpsToDelete.Add(OldName + "#DeviceLastTestOk");
                        OldSpsToDelete.Add(OldName + "#DeviceTestLog");
                        OldSpsToDelete.Add(OldName + "#DevicePrintTestLog");
                        OldSpsToDelete.Add(OldName + "#DeviceUi");

                        // A suffix only gets into a list when the matching Supports check holds on
                        // that side, so a trigger supported on only one side has no pair.
                        if (candidate_in_old_list_cast.SupportsBatteryTestTrigger()) OldSpsToDelete.Add(OldName + "#DeviceTriggerBattCheck");
                        if (candidate_in_old_list_cast.SupportsDurationTestTrigger()) OldSpsToDelete.Add(OldName + "#DeviceTriggerDurationTest");
                        if (candidate_in_old_list_cast.SupportsFunctionTestTrigger()) OldSpsToDelete.Add(OldName + "#DeviceTriggerFunctionalTest");
                        if (candidate_in_old_list_cast.SupportsPartialDurationTestTrigger()) OldSpsToDelete.Add(OldName + "#DeviceTriggerPartialDurationTest");
                        if (candidate_in_old_list_cast.SupportsStopTestTrigger()) OldSpsToDelete.Add(OldName + "#DeviceTriggerStop");
                        if (candidate_in_old_list_cast.SupportsOperationTime()) OldSpsToDelete.Add(OldName + "#DeviceOperatingTime");

                        // Reads the old gateway type, so after a type change these names are the
                        // ones RemoveSp above has just deleted.
                        if (candidate_in_old_list_cast.GatewayType == DaliGatewayType.Helvar910)
                        {
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestTrigger");
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestState");
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestResult");
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceConverterDataRequest");
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceBatteryInfo");
                        }
                        else if (candidate_in_old_list_cast.GatewayType == DaliGatewayType.NotifierDigiDali)
                        {
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestTrigger");
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestResult");
                        }
                        else if (candidate_in_old_list_cast.GatewayType == DaliGatewayType.FigaroDaliBalanced)
                        {
                            OldSpsToDelete.Add(OldName + "#SpSuffixDeviceTestResult");
                        }
                        // Built from the new settings: the names the properties should carry after
                        // the update.
                        NewSpsToDelete.Add(NewName + "#DeviceLastTestOk");
                        NewSpsToDelete.Add(NewName + "#DeviceTestLog");
                        NewSpsToDelete.Add(NewName + "#DevicePrintTestLog");
                        NewSpsToDelete.Add(NewName + "#DeviceUi");

                        if (candidate_in_new_list_cast.SupportsBatteryTestTrigger()) NewSpsToDelete.Add(NewName + "#DeviceTriggerBattCheck");
                        if (candidate_in_new_list_cast.SupportsDurationTestTrigger()) NewSpsToDelete.Add(NewName + "#DeviceTriggerDurationTest");
                        if (candidate_in_new_list_cast.SupportsFunctionTestTrigger()) NewSpsToDelete.Add(NewName + "#DeviceTriggerFunctionalTest");
                        if (candidate_in_new_list_cast.SupportsPartialDurationTestTrigger()) NewSpsToDelete.Add(NewName + "#DeviceTriggerPartialDurationTest");
                        if (candidate_in_new_list_cast.SupportsStopTestTrigger()) NewSpsToDelete.Add(NewName + "#DeviceTriggerStop");
                        if (candidate_in_new_list_cast.SupportsOperationTime()) NewSpsToDelete.Add(NewName + "#DeviceOperatingTime");

                        if (candidate_in_new_list_cast.GatewayType == DaliGatewayType.Helvar910)
                        {
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestTrigger");
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestState");
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestResult");
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceConverterDataRequest");
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceBatteryInfo");
                        }
                        else if (candidate_in_new_list_cast.GatewayType == DaliGatewayType.NotifierDigiDali)
                        {
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestTrigger");
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestResult");
                        }
                        else if (candidate_in_new_list_cast.GatewayType == DaliGatewayType.FigaroDaliBalanced)
                        {
                            NewSpsToDelete.Add(NewName + "#SpSuffixDeviceTestResult");
                        }
                        // Only suffixes present in both lists are renamed; an old entry without a
                        // new counterpart is neither renamed nor deleted here.
                        for (int n = 0; n < OldSpsToDelete.Count; n++)
                        {
                            // Swaps the old prefix for the new one; for OldName "Ch1" and NewName
                            // "Ch12", "Ch1#DeviceTestLog" loses its first 3 characters and becomes
                            // "Ch12#DeviceTestLog".
                            string target = NewName + OldSpsToDelete[n].Substring(OldName.Length);
                            bool paired = false;
                            // A plain linear scan; paired ends up true if any new entry equals
                            // target.
                            for (int m = 0; m < NewSpsToDelete.Count; m++) if (NewSpsToDelete[m] == target) paired = true;
                            if (paired && OldSpsToDelete[n] != target)
                            {
                                // The property is looked up under its current, old name; a missing
                                // one is only logged below.
                                SharedProperty to_rename = spbag.GetSharedPropertyByInternalName(OldSpsToDelete[n]);
                                if (to_rename != null)
                                {
                                    // If the target name is already in use, renaming now would
                                    // clash, so the rename is put off into swaps.
                                    if (spbag.ExistSharedProperty(target) == true)
                                    {
                                        // Keyed by the current name, so a second entry for the
                                        // same property replaces the first.
                                        SwapCandidate swap_candidate = SwapCandidate.Create(to_rename.SPID, to_rename.Name, target);
                                        swaps[to_rename.Name] = swap_candidate;
                                    }
                                    else
                                    {
                                        // No clash, so the property is renamed at once and keeps
                                        // its SPID.
                                        spbag.ChangeSharedPropertyName(to_rename.SPID, to_rename.Name, target);
                                    }
                                }
                                else
                                {
                                    // Logged as a warning only; the loop goes on with the
                                    // remaining suffixes.
                                    SimpleTrace.Warning("Shared Property not found: " + OldSpsToDelete[n]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Adds the unmatched old candidate to the caller's RemoveCandidates list.
                    RemoveCandidates.Add(candidate_in_old_list);
                }
            }

            // Runs after every pair is handled, so properties that trade names within one update
            // are renamed as a group.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

            // Second pass, over the new list: anything oldList now lacks is a brand new channel.
            IEnumerator newn = newList.GetSharedPropertyCandidateListEnumerator();
            while (newn.MoveNext())
            {
                ISharedPropertyCandidate candidate_in_new_list = (ISharedPropertyCandidate)newn.Current;
                // Matched channels were already updated in place above, so only entries with no
                // counterpart in oldList are passed back for adding.
                if (oldList.Contains(candidate_in_new_list) == false)
                {
                    NewCandidates.Add(candidate_in_new_list);
                }
            }
        }

    }
}
