/*
 * Turns device events and connection changes from the Masterbus link into shared-property values,
 * subscribes to device events, and drives periodic status polling. A connection change that goes
 * from down to up publishes the system details and queues DoEventRegistration on the thread pool.
 * That work item registers every event type in batches of at most 30 ids, starts the state-request
 * timer, and requests a full status update with static data. Each timer tick can request another
 * status update, but only when cyclic requests are enabled and no update is flagged as running.
 * The shared state is _connected, _explicitStateRequestTimer and the in-progress flag, which is
 * mirrored to a shared property.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Utils;
using Sydefen.Definitions.Info;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.HoneywellMbSecure;
using Sydefen.Definitions.HoneywellMbSecure;
using System.Timers;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        #region Event handling

        /// <summary>
        /// Handle door events
        /// </summary>
        /// <param name="channel">Masterbus channel</param>
        /// <param name="accessPoint">Masterbus channel of the access point / card reader</param>
        /// <param name="accessPointOwner">Masterbus channel of corresponding partition</param>
        /// <param name="eventType">Masterbus event type</param>
        /// <param name="eventSubType">Masterbus event subtype</param>
        private Boolean HandleDoorEvent(HoneywellMbSecureChannel channel, HoneywellMbSecureChannel accessPoint, HoneywellMbSecureChannel accessPointOwner, String eventType, String eventSubType)
        {
            // The return value tells the caller whether this handler recognised the event; it
            // stays false for any event type other than ccEVAPPVirtualDoor and for any door
            // subtype not listed below.
            Boolean hit = false;
            // String.Equals(string) is an ordinal, case-sensitive comparison, so the event and
            // subtype names must match exactly, and both arguments must be non-null or the call
            // throws.
            if (eventType.Equals("ccEVAPPVirtualDoor"))
            {
                SharedProperty sp;
                // Each paired subtype drives one boolean property: the first name of the pair
                // sends true and its counterpart sends false, so estOmit gives true and estUnOmit
                // gives false.
                if (eventSubType.Equals("estOmit") || eventSubType.Equals("estUnOmit"))
                {
                    hit = true;
                    // The property name is built from the door channel, access point, partition
                    // and suffix key; when no property with that internal name exists, null comes
                    // back and the update is skipped without any message.
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                        "SpNameSuffix_OmitState"));
                    if (sp != null) {
                        sp.SendValue(eventSubType.Equals("estOmit"));
                    }
                }
                else if (eventSubType.Equals("estReleaseOn") || eventSubType.Equals("estReleaseOff"))
                {
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_ReleasesStateSingle"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estReleaseOn"));
                    }
                }
                else if (eventSubType.Equals("estOpen") || eventSubType.Equals("estClosed"))
                {
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_DoorSenseStateOpen"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estOpen"));
                    }
                }
                else if (eventSubType.Equals("estNotOpened"))
                {
                    // estNotOpened counts as handled so it is not passed on elsewhere, but it only
                    // writes a verbose debug line and changes no property.
                    hit = true;
                    // nothing to do
                    this.PrintMessageToDebugSp("Ignoring event " + eventType + "/" + eventSubType, false, true, true);
                }
                else if (eventSubType.Equals("estLocked"))
                {
                    // A lock event sends the text state "block" and then sets the boolean flags
                    // one-hot: Block true, and Fault, Unblock and Unknown false, so a display
                    // bound to the flags sees exactly one of them set.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseState"));
                    if (sp != null)
                    {
                        // The string and the boolean flags are separate properties; each is looked
                        // up on its own, so a missing one does not stop the others from being
                        // updated.
                        sp.SendValue("block");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateBlock"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateFault"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateUnblock"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateUnknown"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estUnlocked"))
                {
                    // The unlock event mirrors the lock case: text "unblock", with Unblock true
                    // and Block, Fault and Unknown false; this handler never sets Fault or Unknown
                    // to true.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue("unblock");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateBlock"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateFault"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateUnblock"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BlockSenseStateUnknown"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estBolt"))
                {
                    // The bolt event sends the text "bolt" and sets the one-hot bolt flags: Bolt
                    // true, and BoltRestore, Fault and Unknown false.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue("bolt");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateBolt"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateBoltRestore"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateFault"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateUnknown"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estBoltRestore"))
                {
                    // The bolt-restore event is the counterpart: text "boltRestore", BoltRestore
                    // true, and the other three bolt flags false.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseState"));
                    if (sp != null)
                    {
                        sp.SendValue("boltRestore");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateBolt"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateBoltRestore"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateFault"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_BoltSenseStateUnknown"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estLatch"))
                {
                    // The physical latch state is a separate group from the latch mode below:
                    // estLatch sends "release" with Release true and Normal false.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_LatchPhysicalState"));
                    if (sp != null)
                    {
                        sp.SendValue("release");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchPhysicalStateNormal"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchPhysicalStateRelease"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                }
                else if (eventSubType.Equals("estLatchRestore"))
                {
                    // The latch-restore event returns the physical latch group to "normal", with
                    // Normal true and Release false.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_LatchPhysicalState"));
                    if (sp != null)
                    {
                        sp.SendValue("normal");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchPhysicalStateNormal"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchPhysicalStateRelease"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estNormalOperation"))
                {
                    // Three subtypes set the latch-mode group of one text value and four flags;
                    // normal operation sends "latch" with only the Latch flag true.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_LatchState"));
                    // The four latch-mode flags are always written together so that the previous
                    // mode's flag is cleared; the Unlatch flag is sent false by all three mode
                    // events.
                    if (sp != null)
                    {
                        sp.SendValue("latch");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStateLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                        "SpNameSuffix_LatchStateUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estPermanentReleased"))
                {
                    // A permanent release maps to the text "permanentUnlatch" and sets only the
                    // PermanentUnlatch flag.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_LatchState"));
                    if (sp != null)
                    {
                        sp.SendValue("permanentUnlatch");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStateLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                        "SpNameSuffix_LatchStateUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estPermanentBlocked"))
                {
                    // A permanent block maps to the text "permanentLatch" and sets only the
                    // PermanentLatch flag.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_LatchState"));
                    if (sp != null)
                    {
                        sp.SendValue("permanentLatch");
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStateLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentLatch"));
                    if (sp != null)
                    {
                        sp.SendValue(true);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner, 
                        "SpNameSuffix_LatchStatePermanentUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                        "SpNameSuffix_LatchStateUnlatch"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                }
                else if (eventSubType.Equals("estOpenPreWarn") || eventSubType.Equals("estOpenPreWarnRestore"))
                {
                    // The trouble and tamper pairs below follow the same scheme as the omit pair:
                    // the alarm subtype sends true and its Restore subtype sends false, so
                    // estOpenPreWarnRestore clears the pre-warning flag.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_TroubleDoorHeldOpenPreWarn"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estOpenPreWarn"));
                    }
                }
                else if (eventSubType.Equals("estOpenAlarm") || eventSubType.Equals("estOpenAlarmRestore"))
                {
                    // The held-open alarm drives a different property from the pre-warning above,
                    // so the two conditions can be set and cleared independently.
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_TroubleDoorHeldOpen"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estOpenAlarm"));
                    }
                }
                else if (eventSubType.Equals("estLockingError") || eventSubType.Equals("estLockingErrorRestore"))
                {
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_TroubleLockError"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estLockingError"));
                    }
                }
                else if (eventSubType.Equals("estTamper") || eventSubType.Equals("estTamperRestore"))
                {
                    hit = true;
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDoorChannelName(channel, accessPoint, accessPointOwner,
                          "SpNameSuffix_TamperState"));
                    if (sp != null)
                    {
                        sp.SendValue(eventSubType.Equals("estTamper"));
                    }
                }
            }
            // Returns true whenever a branch matched, even if none of its properties exist.
            return hit;
        }

        private void MbSecureOnOnDebugMessage(HoneywellMbSecureDebugMessageReceivedEventArgs args)
        {
            // Forwards driver debug text to the debug output, passing the message's own verbose
            // flag through as the third argument.
            PrintMessageToDebugSp(args.Message, false, args.Verbose, false);
        }

        /// <summary>
        /// Called by the driver when the connection state changes; it compares the new state with
        /// _connected, which still holds the previous state at this point.
        /// </summary>
        private void _mbSecure_OnConnection(HoneywellMbSecureConnectionStateReceivedEventArgs Args)
        {
            // send connection state
            if (this._spOutDriverState != null)
            {
                // The raw state is forwarded on every call, including repeated reports of the same
                // state and disconnects.
                this._spOutDriverState.SendValue(Args.Connected);
            }
            this.PrintMessageToDebugSp("Connection state changed to " + Args.Connected.ToString(), false, true, false);
            // Only a transition from not connected to connected publishes the system details and
            // starts registration, so a second "connected" report does not register the events
            // twice.
            if (!_connected && Args.Connected)
            {
                // connection established
                if (this._spOutDriverState != null) this._spOutDriverState.SendValue(true);
                // The description, serial and both version strings come with the connection event
                // and are published only on that transition; any of these properties that does not
                // exist is skipped.
                if (this._spOutSystemDescription != null) this._spOutSystemDescription.SendValue(Args.Description);
                if (this._spOutSystemSerial != null) this._spOutSystemSerial.SendValue(Args.Serial);
                if (this._spOutSystemVersionBootloader != null) this._spOutSystemVersionBootloader.SendValue(Args.BootloaderVersion);
                if (this._spOutSystemVersionExecutable != null) this._spOutSystemVersionExecutable.SendValue(Args.ExecutableVersion);
                this.PrintMessageToDebugSp("Connection established. Registering events now ... ", false, false, false);
                // Pauses the thread that delivered the connection event for 100 ms before the
                // registration work is queued.
                Thread.Sleep(100);
                this.InitiateEventRegistration();
            }
            // Stored after the transition check; a disconnect sets it to false, so the next
            // successful connection registers the events again.
            this._connected = Args.Connected;
        }

        /// <summary>
        /// Subscribes to every event type with all subtypes, choosing the id list that matches the
        /// object kind; partition member events are registered twice, once for detector groups and
        /// once for access points.
        /// </summary>
        private void RegisterEvents()
        {
            // Each call handles its own errors and logs them, so a failing event type does not
            // stop the calls after it.
            RegisterEvents("ccEVAPPPartitionAlarm", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmAlways", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmFire", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmFull", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmIntruder", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmLocal", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmPanic", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmSilent", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmTamper", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionAlarmTechnical", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionFault", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionOmit", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionRelease", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionSetState", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionSignalling", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionTest", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionTimer", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionReadySetState", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionReadyUnsetState", "estAllSubTypes", this._partitionIds);
            RegisterEvents("ccEVAPPPartitionMemberOmit", "estAllSubTypes", this._detectorGroupIds);
            RegisterEvents("ccEVAPPPartitionMemberOmit", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPPartitionMemberState", "estAllSubTypes", this._detectorGroupIds);
            RegisterEvents("ccEVAPPPartitionMemberState", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPDetectorGroupAlarm", "estAllSubTypes", this._detectorGroupIds);
            RegisterEvents("ccEVAPPAccessPoint", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointAccessDenied", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointAccessGranted", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointAuthentication", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointFullSetDenied", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointFullSetGranted", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointMacroDenied", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointMacroGranted", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointPartSetDenied", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointPartSetGranted", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointUnsetDenied", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointUnsetGranted", "estAllSubTypes", this._accessPointIds);
            RegisterEvents("ccEVAPPAccessPointUser", "estAllSubTypes", this._accessPointIds);
            // Door event registration uses _doorIds; the events it produces are the ones that
            // HandleDoorEvent above interprets.
            RegisterEvents("ccEVAPPVirtualDoor", "estAllSubTypes", this._doorIds);
            RegisterEvents("ccEVAPPVirtualInput", "estAllSubTypes", this._inputIds);
            RegisterEvents("ccEVAPPVirtualOutput", "estAllSubTypes", this._outputIds);
            RegisterEvents("ccEVAPPVirtualPeripheral", "estAllSubTypes", this._peripheralIds);
            RegisterEvents("ccEVAPPVirtualPeripheralPower", "estAllSubTypes", this._peripheralIds);
            RegisterEvents("ccEVAPPVirtualPIR", "estAllSubTypes", this._pirIds);
            RegisterEvents("ccEVAPPVirtualSmokeDetector", "estAllSubTypes", this._smokeDetectorIds);
            // The message is logged whether or not individual registrations failed; failures show
            // only as separate error lines.
            this.PrintMessageToDebugSp("Event registration finished.", false, false, false);
        }

        /// <summary>
        /// Splits the id list into batches of at most 30 and sends one registration request per
        /// batch. For example, 65 ids give requests of 30, 30 and 5, while an empty list sends
        /// nothing.
        /// </summary>
        private void RegisterEvents(String eventType, String eventSubType, List<String> idList)
        {
            List<String> idsToRegister;
            String uri = null, reqStr = null;
            // The outputs of Events_Register are kept only for the error message; uri is reused
            // for every full batch.
            int timeOut = 0;
            // An exception from any batch ends the loop, so the batches after it for this event
            // type are not registered; it is logged without the exception's details.
            try
            {
                idsToRegister = new List<String>();
                foreach (String id in idList)
                {
                    idsToRegister.Add(id);

                    // A batch is sent as soon as it reaches 30 ids and is then cleared, so the
                    // next id starts a new batch.
                    if (idsToRegister.Count == 30)
                    {
                        // GetRegistration builds the request from the event type, the subtype and
                        // the comma-joined ids, and Events_Register sends it; a false result is
                        // logged as an error together with the returned uri.
                        if (!this._mbSecure.Events_Register("Register for events: " + eventType + " (" + eventSubType + ")", this._mbSecure.GetRegistration(eventType, eventSubType, GetIdList(idsToRegister)), out uri, out reqStr, out timeOut))
                        {
                            this.PrintMessageToDebugSp("Error registering for events: " + eventType + " (" + eventSubType + "): uri = " + uri, true, false, false);
                        }
                        idsToRegister.Clear();
                    }
                }
                // Sends the remaining ids after the loop; this covers lists shorter than 30 and
                // the remainder of longer lists.
                if (idsToRegister.Count > 0)
                {
                    String lastUri = null;
                    if (!this._mbSecure.Events_Register("Register for events: " + eventType + " (" + eventSubType + ")", this._mbSecure.GetRegistration(eventType, eventSubType, GetIdList(idsToRegister)), out lastUri, out reqStr, out timeOut))
                    {
                        this.PrintMessageToDebugSp("Error registering for events: " + eventType + " (" + eventSubType + "): uri = " + lastUri, true, false, false);
                    }
                }
            }
            catch (Exception)
            {
                this.PrintMessageToDebugSp("Exception registering for events: " + eventType + " (" + eventSubType + ").", true, false, false);
            }
        }

        /// <summary>
        /// Joins the ids with commas, for example ["4", "7", "9"] gives "4,7,9"; an empty list
        /// gives an empty string.
        /// </summary>
        private String GetIdList(List<String> idList)
        {
            String idlistString = "";
            foreach (String id in idList)
            {
                // A comma is written only once the string already holds text, so there is no
                // leading comma; a leading empty id adds nothing, so ["", "7"] gives "7".
                if (!String.IsNullOrEmpty(idlistString))
                {
                    idlistString += ",";
                }
                idlistString += id.ToString();
            }
            return idlistString;
        }
        #endregion

        /// <summary>
        /// Always returns true.
        /// </summary>
        public override Boolean ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Builds the connection data-point description through the creator class, passing the
        /// component and the lazily created property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return HoneywellMbSecureConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Status updates

        /// <summary>
        /// Creates or replaces the periodic state-request timer, and is called on every new
        /// connection by DoEventRegistration.
        /// </summary>
        private void StartStateRequestTimer()
        {
            // An existing timer is stopped and disposed first, so repeated connections leave at
            // most one timer running.
            if (_explicitStateRequestTimer != null)
            {
                StopStateRequestTimer();
            }
            // The interval property is in seconds; zero or a negative value means no timer, and so
            // no cyclic state requests.
            if (_Property_StateRequestInterval > 0)
            {
                _explicitStateRequestTimer = new System.Timers.Timer();
                // Converts seconds to milliseconds, so an interval of 30 gives 30000 ms;
                // System.Timers.Timer fires repeatedly by default and raises Elapsed on a
                // thread-pool thread.
                _explicitStateRequestTimer.Interval = _Property_StateRequestInterval * 1000;
                _explicitStateRequestTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this._explicitStateRequestTimer_Elapsed);
                _explicitStateRequestTimer.Elapsed += new System.Timers.ElapsedEventHandler(this._explicitStateRequestTimer_Elapsed);
                _explicitStateRequestTimer.Start();
            }
        }

        /// <summary>
        /// Detaches the handler, stops and disposes the timer, and clears the field so the next
        /// start creates a new one; calling it again with no timer does nothing.
        /// </summary>
        private void StopStateRequestTimer()
        {
            if (_explicitStateRequestTimer != null)
            {
                this._explicitStateRequestTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this._explicitStateRequestTimer_Elapsed);
                this._explicitStateRequestTimer.Stop();
                this._explicitStateRequestTimer.Dispose();
                this._explicitStateRequestTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread at each interval; CyclicStateRequests is checked on every
        /// tick, so polling can be turned off without stopping the timer.
        /// </summary>
        private void _explicitStateRequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.CyclicStateRequests)
            {
                // Passes false so periodic updates do not refresh static data; the request is
                // dropped if an update is already flagged as running.
                this.InitiateStatusUpdate(false);
            }
        }

        /// <summary>
        /// Converts the numeric id to its decimal text, for example 42 gives "42", and looks it up
        /// like a string id.
        /// </summary>
        private HoneywellMbSecureChannel GetChannel(long objectId)
        {
            return GetChannel(objectId.ToString());
        }

        /// <summary>
        /// Looks up the channel for an object id in _idsToNames and returns null for an unknown id,
        /// so callers must handle null.
        /// </summary>
        private HoneywellMbSecureChannel GetChannel(String objectId)
        {
            HoneywellMbSecureChannel channel = null;
            if (_idsToNames.ContainsKey(objectId))
            {
                channel = _idsToNames[objectId];
            }
            return channel;

        }

        private void InitiateEventRegistration()
        {
            // Registration is queued even while a status update is flagged as running, so a
            // connection made during a poll still registers events and starts the timer.
            WaitCallback doRegisterEventsCb = new WaitCallback(this.DoEventRegistration);
            // Queued on the thread pool so the connection callback returns without waiting for all
            // the registration requests.
            ThreadPool.QueueUserWorkItem(doRegisterEventsCb);
        }

        /// <summary>
        /// The order is registration first, then the polling timer, then a one-off full update with
        /// static data, so the first poll runs after the subscriptions have been sent.
        /// </summary>
        private void DoEventRegistration(Object state)
        {
            this.RegisterEvents();
            this.StartStateRequestTimer();
            // true asks for static data to be refreshed as well, as is needed after a new
            // connection.
            this.InitiateStatusUpdate(true);
        }

        /// <summary>
        /// Initiates status updates for channels
        /// </summary>
        /// <param name="updateStaticData">If set to <c>true</c> static data will be updated (e.g. after the connection is established).</param>
        private void InitiateStatusUpdate(Boolean updateStaticData)
        {
            // Only reads the flag; a request made while an update is flagged as running is
            // dropped, not queued, and this method never sets the flag itself.
            if (!this.StatusUpdateInProgress)
            {
                WaitCallback getAllStatusCb = new WaitCallback(this.DoStatusUpdate);

                // The boolean is boxed as the work item's state object and passed on to
                // DoStatusUpdate.
                ThreadPool.QueueUserWorkItem(getAllStatusCb, updateStaticData);
            }
        }

        /// <summary>
        /// Wraps the in-progress flag so that every change is also published to the "request all
        /// states running" shared property, when that property exists.
        /// </summary>
        private Boolean StatusUpdateInProgress
        {
            get
            {
                return this._StatusUpdateInProgress;
            }
            set
            {
                // The field is set before the value is published, so a read made during the send
                // already sees the new state.
                this._StatusUpdateInProgress = value;
                if (this._spOutRequestAllStatesRunning != null)
                {
                    this._spOutRequestAllStatesRunning.SendValue(value);
                }
            }
        }
        #endregion
    }
}
