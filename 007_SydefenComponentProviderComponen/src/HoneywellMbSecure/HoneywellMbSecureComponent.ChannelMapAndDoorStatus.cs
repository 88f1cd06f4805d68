/*
 * Builds lookup collections that index the configured channels by object ID and by class, and
 * turns one door-state response into values on the component's shared properties. FillChannelMap
 * walks every configured channel once. It clears and refills the ID collections so that later
 * handlers can test membership or fetch a channel by ID without scanning all channels.
 * SetStatus_Door takes a door channel with its access point and owner, builds each target shared
 * property name from those three plus a suffix key, and sends a raw state string, a boolean flag
 * or null. Failures along that path are reported through PrintMessageToDebugSp. Depending on the
 * Verbose and EventDebug switches, it writes to the debug shared property and, on request, to the
 * trace file.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Enumerations;
using Sydefen.Component.Communication.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Resources;
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Serialization;
using Sydefen.ComponentUtils;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        /// <summary>
        /// Handling of the output (Debug / System / Trace) 
        /// </summary>
        /// <param name="message">value</param>
        /// <param name="traceLog">true = the message is written also in to the trace file</param>
        /// <param name="verboseOnly">true = message has a small priority and does not need to be displayed as long as the "(global) Verbose" is switched off - set false to force the output always</param>
        /// <param name="isEvent">true = event messages only shown if "EventDebug" is enabled</param>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly, bool isEvent = false)
        {
            // Starts false. Each of the two checks below can only turn it on, never off, so the
            // conditions combine as an OR.
            bool printMessage = false;

            //Standard
            if (!verboseOnly || Verbose) printMessage = true;
            // Gives event messages a second route. With verboseOnly true and Verbose off, a
            // message still prints if isEvent and EventDebug are both true. A message with
            // verboseOnly false prints whatever isEvent is, so EventDebug only matters for
            // verbose-only events.
            if (isEvent && EventDebug) printMessage = true;

            //Print the value e.g. shared property to show it in designer or grafana or...
            if (printMessage)
            {
                string messageToDebugSp = message;
                // The debug shared property gets the bare message, without the prefix that the
                // trace line adds. If _spOutDebug is null, only this output is skipped and the
                // trace write below still runs.
                if (_spOutDebug != null) _spOutDebug.SendValue(messageToDebugSp);
                // Every traced message is written at error level, including ones that are not
                // errors. This line is also gated by printMessage, so a verbose-only message with
                // Verbose off reaches neither output, even when traceLog is true.
                if (traceLog)  SimpleTrace.Error("HoneywellMbSecure: " + message);
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
            
        }

        /// <summary>
        /// Map the objectids from modulbus to controller internal names and checks what classification a channel has.
        /// </summary>
        private void FillChannelMap()
        {
            // clear these to also support config changes during runtime
            _partitionIds.Clear();
            // Each collection must be emptied before the loop, because the loop only ever adds.
            // Without this, a channel that was removed or reclassified would stay in its old set
            // and still match incoming events.
            _idsToNames.Clear();
            _detectorGroupIds.Clear();
            _partitionMemberIds.Clear();
            _accessPointIds.Clear();
            _doorIds.Clear();
            _peripheralIds.Clear();
            _inputIds.Clear();
            _outputIds.Clear();
            _pirIds.Clear();
            _smokeDetectorIds.Clear();

            // just fill all relevant maps as indexed dictonaries, so that we don't need to iterate all channels on each event
            foreach (HoneywellMbSecureChannel channel in _Property_Channels.Values)
            {
                // When two channels share an ObjectID, the first one met in
                // _Property_Channels.Values keeps the entry and later ones are ignored. A lookup
                // by that ID then returns the first channel.
                if (!_idsToNames.ContainsKey(channel.ObjectID))
                    _idsToNames.Add(channel.ObjectID, channel);

                // Partition membership is tested on ClassType, while every other set below is
                // tested on ClassName. The two checks are independent, so nothing here stops one
                // channel from landing in _partitionIds and in a ClassName set at once.
                if (channel.ClassType == ClassTypes.Partition && !_partitionIds.Contains(channel.ObjectID))
                    _partitionIds.Add(channel.ObjectID);
                // Detector groups go into two collections: their own set and _partitionMemberIds,
                // which gathers detector groups and access points together.
                if (channel.ClassName == ClassNames.DetectorGroup)
                {
                    // The Contains guards keep each collection free of duplicates when several
                    // channels carry the same ObjectID. Without them, Add on a list would store
                    // the ID twice.
                    if (!_detectorGroupIds.Contains(channel.ObjectID))
                        _detectorGroupIds.Add(channel.ObjectID);

                    if (!_partitionMemberIds.Contains(channel.ObjectID))
                        _partitionMemberIds.Add(channel.ObjectID);
                }
                // Access points, like detector groups, also go into _partitionMemberIds. Because
                // ClassName holds a single value, a channel takes at most one of these two
                // branches.
                if (channel.ClassName == ClassNames.AccessPoint)
                {
                    if (!_accessPointIds.Contains(channel.ObjectID))
                        _accessPointIds.Add(channel.ObjectID);
                    if (!_partitionMemberIds.Contains(channel.ObjectID))
                        _partitionMemberIds.Add(channel.ObjectID);
                }
                // Each remaining class maps to exactly one set. A channel whose ClassName matches
                // none of the tested classes is still reachable by ID through _idsToNames.
                if (channel.ClassName == ClassNames.Door && !_doorIds.Contains(channel.ObjectID))
                    _doorIds.Add(channel.ObjectID);

                if (channel.ClassName == ClassNames.Peripheral && !_peripheralIds.Contains(channel.ObjectID))
                    _peripheralIds.Add(channel.ObjectID);

                if (channel.ClassName == ClassNames.Input && !_inputIds.Contains(channel.ObjectID))
                    _inputIds.Add(channel.ObjectID);

                if (channel.ClassName == ClassNames.Output && !_outputIds.Contains(channel.ObjectID))
                    _outputIds.Add(channel.ObjectID);

                if (channel.ClassName == ClassNames.Pir && !_pirIds.Contains(channel.ObjectID))
                    _pirIds.Add(channel.ObjectID);

                if (channel.ClassName == ClassNames.SmokeDetector && !_smokeDetectorIds.Contains(channel.ObjectID))
                    _smokeDetectorIds.Add(channel.ObjectID);
            }
        }



        /// <summary>
        /// Set the status values dependent to the door state
        /// </summary>        
        private void SetStatus_Door(HoneywellMbSecureChannel channel, HoneywellMbSecureChannel accessPoint, HoneywellMbSecureChannel accessPointOwner, global::Sydefen.Utils.HoneywellMbSecure.DoorGetStateResponse.State doorState)
        {
            // A null response returns before any shared property is touched, so every door value
            // keeps what it last showed.
            if (doorState == null)
            {
                // verboseOnly is false and traceLog is true, so this error is always printed and
                // also written to the trace file, whatever the Verbose setting. The same holds for
                // every message in this method.
                PrintMessageToDebugSp("Error setting states of door " + channel.Name + "(" + channel.ObjectID + ") - doorState object is null", true, false);
                return;
            }

            // state and sp are reused by every section below. Each section assigns sp before using
            // it, so a failed lookup in one section never writes into another section's property.
            string state;
            SharedProperty sp;

            // ***** ***** ***** ***** *****
            // Standard state values
            try
            {
                // Release Status
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle"));
                // A lookup that finds no shared property with the built name skips that value. A
                // configuration that defines no property for a given status therefore never
                // receives it, and this is not treated as an error.
                if (sp != null)
                {
                    // Standard states have three outcomes. A missing sub-object or an empty state
                    // string sends null, the neutral token sends false, and any other text sends
                    // true. For release the neutral token is "normal", so "normal" gives false, ""
                    // gives null and any other word gives true.
                    if (doorState.ReleaseState == null)
                    {
                        sp.SendValue(null);
                    }
                    else
                    {
                        state = doorState.ReleaseState.State;

                        // The string == comparison is exact and case-sensitive, so "Normal" does
                        // not equal the neutral token and sends true.
                        if (string.IsNullOrEmpty(state))
                            sp.SendValue(null);
                        else if (state == "normal")
                            sp.SendValue(false);
                        else
                            sp.SendValue(true);
                    }
                }

                // Omit Status
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_OmitState"));
                if (sp != null)
                {
                    // Omit uses "unOmit" as its neutral token instead of "normal". For example,
                    // "unOmit" sends false and "omit" sends true.
                    if (doorState.OmitState == null)
                    {
                        sp.SendValue(null);
                    }
                    else
                    {
                        state = doorState.OmitState.State;

                        if (string.IsNullOrEmpty(state))
                            sp.SendValue(null);
                        else if (state == "unOmit")
                            sp.SendValue(false);
                        else
                            sp.SendValue(true);
                    }
                }

                // Bypass Status
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BypassState"));
                if (sp != null)
                {
                    // Bypass follows the release pattern, with "normal" as the neutral token.
                    if (doorState.BypassState == null)
                    {
                        sp.SendValue(null);
                    }
                    else
                    {
                        state = doorState.BypassState.State;

                        if (string.IsNullOrEmpty(state))
                            sp.SendValue(null);
                        else if (state == "normal")
                            sp.SendValue(false);
                        else
                            sp.SendValue(true);
                    }
                }

                // Tamper Status
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_TamperState"));
                if (sp != null)
                {
                    // Tamper also uses "normal" as its neutral token, so any other reported tamper
                    // text sends true.
                    if (doorState.TamperState == null)
                    {
                        sp.SendValue(null);
                    }
                    else
                    {
                        state = doorState.TamperState.State;

                        if (string.IsNullOrEmpty(state))
                            sp.SendValue(null);
                        else if (state == "normal")
                            sp.SendValue(false);
                        else
                            sp.SendValue(true);
                    }
                }

                // Block Status
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockState"));
                if (sp != null)
                {
                    // Block uses "unblock" as its neutral token. This single boolean is separate
                    // from the block-sense flags set further down, which split the same kind of
                    // value into several properties.
                    if (doorState.BlockState == null)
                    {
                        sp.SendValue(null);
                    }
                    else
                    {
                        state = doorState.BlockState.State;

                        if (string.IsNullOrEmpty(state))
                            sp.SendValue(null);
                        else if (state == "unblock")
                            sp.SendValue(false);
                        else
                            sp.SendValue(true);
                    }
                }

            }
            catch
            {
                // All five standard states share this one try. An exception partway through, for
                // example during the Bypass lookup, leaves Tamper and Block unsent for this
                // update. The later sections still run because each has its own try.
                PrintMessageToDebugSp("Exception setting standard values of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }

            // ***** ***** ***** ***** *****
            // Latch
            try
            {
                // From here on, a missing sub-object is only logged, and an empty state string
                // sends nothing at all. The related properties then keep their previous values
                // instead of being cleared to null as the standard states are.
                if (doorState.LatchState == null)
                {
                    PrintMessageToDebugSp("Error setting latch state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.LatchState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.LatchState.State))
                {
                    // The raw state text goes to one property. Each flag property below is then
                    // set true only when the text equals its token exactly.
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.LatchState.State);
                    }

                    // The latch flags are one-hot. "permanentLatch" sends true to PermanentLatch
                    // and false to Latch, PermanentUnlatch and Unlatch. A token that matches none
                    // of the four sends false to all of them, while the raw property still shows
                    // the text.
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchState.State == "latch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchState.State == "permanentLatch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchState.State == "permanentUnlatch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchState.State == "unlatch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }

            }
            catch
            {
                PrintMessageToDebugSp("Exception setting latch state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }


            // ***** ***** ***** ***** *****
            // Latch Physical
            try
            {
                // Only "normal" and "release" have flags here. Any other physical latch value
                // shows up only in the raw LatchPhysicalState property, with both flags false.
                if (doorState.LatchPhysicalState == null)
                {
                    PrintMessageToDebugSp("Error setting latch physical state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.LatchPhysicalState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.LatchPhysicalState.State))
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.LatchPhysicalState.State);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal"));
                    if (sp != null)
                    {
                        if (doorState.LatchPhysicalState.State == "normal")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease"));
                    if (sp != null)
                    {
                        if (doorState.LatchPhysicalState.State == "release")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }
            }
            catch
            {
                PrintMessageToDebugSp("Exception setting latch physical state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }


            // ***** ***** ***** ***** *****
            // blockSense
            try
            {
                // The log text here speaks of the block state, but it concerns BlockSenseState.
                // That makes it distinct from the standard Block status handled in the first
                // section.
                if (doorState.BlockSenseState == null)
                {
                    PrintMessageToDebugSp("Error setting block state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.BlockSenseState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.BlockSenseState.State))
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.BlockSenseState.State);
                    }

                    // Block sense has four flags: "block", "fault", "unblock" and "unknown". A
                    // reported "fault" therefore sends true to the Fault flag and false to the
                    // other three.
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock"));
                    if (sp != null)
                    {
                        if (doorState.BlockSenseState.State == "block")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault"));
                    if (sp != null)
                    {
                        if (doorState.BlockSenseState.State == "fault")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock"));
                    if (sp != null)
                    {
                        if (doorState.BlockSenseState.State == "unblock")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown"));
                    if (sp != null)
                    {
                        if (doorState.BlockSenseState.State == "unknown")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }
            }
            catch
            {
                PrintMessageToDebugSp("Exception setting block sense state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }

            // ***** ***** ***** ***** *****
            // boltSense
            try
            {
                // Bolt sense is mapped the same way. A BoltSenseState of "boltRestore" sends that
                // text to the raw property, true to BoltRestore, and false to Bolt, Fault and
                // Unknown.
                if (doorState.BoltSenseState == null)
                {
                    PrintMessageToDebugSp("Error setting bolt state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.BoltSenseState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.BoltSenseState.State))
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.BoltSenseState.State);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt"));
                    if (sp != null)
                    {
                        if (doorState.BoltSenseState.State == "bolt")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore"));
                    if (sp != null)
                    {
                        if (doorState.BoltSenseState.State == "boltRestore")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault"));
                    if (sp != null)
                    {
                        if (doorState.BoltSenseState.State == "fault")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown"));
                    if (sp != null)
                    {
                        if (doorState.BoltSenseState.State == "unknown")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }
            }
            catch
            {
                PrintMessageToDebugSp("Exception setting bolt sense state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }

            // ***** ***** ***** ***** *****
            // DoorSense
            try
            {
                // Door sense flags cover "closed", "fault", "open" and "unknown". Because the
                // match is exact, a reported "Open" would set all four flags false and appear only
                // in the raw property.
                if (doorState.DoorSenseState == null)
                {
                    PrintMessageToDebugSp("Error setting door sense state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.DoorSenseState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.DoorSenseState.State))
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.DoorSenseState.State);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed"));
                    if (sp != null)
                    {
                        if (doorState.DoorSenseState.State == "closed")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault"));
                    if (sp != null)
                    {
                        if (doorState.DoorSenseState.State == "fault")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen"));
                    if (sp != null)
                    {
                        if (doorState.DoorSenseState.State == "open")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown"));
                    if (sp != null)
                    {
                        if (doorState.DoorSenseState.State == "unknown")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }
            }
            catch
            {
                PrintMessageToDebugSp("Exception setting door sense state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }


            // ***** ***** ***** ***** *****
            // LatchSense
            try
            {
                // Latch sense uses the same "latch" and "unlatch" tokens as the latch state above.
                // Its flags, however, are looked up with their own suffix keys, and it adds
                // "fault" and "unknown", which the latch state does not have.
                if (doorState.LatchSenseState == null)
                {
                    PrintMessageToDebugSp("Error setting latch sense state of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.LatchSenseState is null", true, false);
                }
                else if (!string.IsNullOrEmpty(doorState.LatchSenseState.State))
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.LatchSenseState.State);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault"));
                    if (sp != null)
                    {
                        if (doorState.LatchSenseState.State == "fault")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchSenseState.State == "latch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown"));
                    if (sp != null)
                    {
                        if (doorState.LatchSenseState.State == "unknown")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                    // The Unlatch flag is written last, after Unknown. So for the value "unlatch",
                    // Fault, Latch and Unknown have already been sent false before this one is
                    // sent true.
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch"));
                    if (sp != null)
                    {
                        if (doorState.LatchSenseState.State == "unlatch")
                            sp.SendValue(true);
                        else
                            sp.SendValue(false);
                    }
                }
            }
            catch
            {
                PrintMessageToDebugSp("Exception setting latch sense state of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }


            // ***** ***** ***** ***** *****
            // Active Troubles
            try
            {
                // When ActiveTroubles is present, all three troubles are passed through unchanged,
                // with no empty check or token mapping. When it is null, nothing is sent and the
                // previous trouble values remain.
                if (doorState.ActiveTroubles == null)
                {
                    PrintMessageToDebugSp("Error setting active troubles  of door " + channel.Name + "(" + channel.ObjectID + ") as doorState.ActiveTroubles is null", true, false);
                }
                else
                {
                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.ActiveTroubles.DoorHeldOpen);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.ActiveTroubles.DoorHeldOpenPreWarn);
                    }

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError"));
                    if (sp != null)
                    {
                        sp.SendValue(doorState.ActiveTroubles.LockError);
                    }
                }
            }
            catch
            {
                // This catch only covers the troubles section. An exception here cannot undo the
                // values the earlier sections have already sent for this door.
                PrintMessageToDebugSp("Exception setting active troubles of door " + channel.Name + "(" + channel.ObjectID + ")", true, false);
            }
        }

        /// <summary>
        /// Returns true unconditionally and ignores configuration and connection state.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Returns a fixed value. Nothing in the shown code derives it from the configuration or
        /// the number of channels.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            return 2500;
        }

    }

}
