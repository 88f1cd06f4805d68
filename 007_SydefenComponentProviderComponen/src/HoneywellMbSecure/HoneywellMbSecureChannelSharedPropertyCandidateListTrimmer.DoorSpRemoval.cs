/*
 * Removes a fixed set of door-related shared property names from a shared property candidate. The
 * single private static method builds each name by passing a door channel, its access point, the
 * access point's owner and a suffix key string to HelperFunctions.GetSpNameFromDoorChannelName. It
 * then hands that name to RemoveSp, always with the same candidate, property bag and communication
 * facade. The calls run strictly one after another in source order, and nothing is stored or
 * shared between them apart from those arguments.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The three channel arguments are used only to build names and are never read directly
        /// here, while candidate, spbag and cfac are passed through unchanged to every RemoveSp
        /// call. There is no list or loop behind the calls, so adding or dropping a door property
        /// means adding or deleting one line with its suffix key.
        /// </summary>
        private static void RemoveDoorSps(
            HoneywellMbSecureChannel ch,
            HoneywellMbSecureChannel accessPoint,
            HoneywellMbSecureChannel accessPointOwner,
            ISharedPropertyCandidate candidate,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac)
        {
            // The first ten calls use the suffix keys whose names start with DoorSet, covering
            // block and latch, followed by the release, omit, bypass and tamper keys. Each call
            // recomputes its name from scratch, so the order of these lines changes only the order
            // in which RemoveSp sees the names.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateBlock"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateUnBlock"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateUnLatch"));
            // The suffix key is passed as a literal string, so a misspelled key is not caught at
            // compile time and simply produces a different name for RemoveSp.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_OmitState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BypassState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TamperState"));

            // From here the keys follow their name roots. BlockState stands alone, while
            // LatchState is followed directly by its latch, permanent latch, permanent unlatch and
            // unlatch variants, so a state and its values are removed in adjacent calls.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease"));
            // Each sense-state group, block sense here and then bolt, door and latch sense, starts
            // with its general key and continues with that group's value keys, such as fault and
            // unknown.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown"));
            // The door sense keys come in the same shape: the general state key first, then the
            // closed, fault, open and unknown value keys.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch"));
            // The last three calls handle the trouble keys for a door held open, its pre-warning,
            // and a lock error.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen"));
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn"));
            // The method returns nothing, so its only effect is whatever RemoveSp does with each
            // name. If any earlier call throws, this name and any names after it are not passed to
            // RemoveSp.
            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError"));
        }
    }
}
