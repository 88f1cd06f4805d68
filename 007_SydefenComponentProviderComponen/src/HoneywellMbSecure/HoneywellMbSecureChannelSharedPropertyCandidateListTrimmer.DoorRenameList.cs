/*
 * Builds two position-matched lists of names for renaming a door's shared properties. It walks one
 * fixed sequence of 42 suffix keys twice: first it derives each name from the old channel, then
 * from the new channel. Every call resolves against the same access point and access point owner.
 * So position i in the old list and position i in the new list come from the same suffix key. The
 * single static method only appends to lists the caller owns and returns nothing, so any use of
 * the pairs happens in the caller.
 */
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Appends exactly 42 names to slOld and then 42 to slNew, without clearing or
        /// deduplicating first. For example, if both lists arrive holding 5 entries each, they
        /// leave with 47 each, and entry 5+k in either list stems from the k-th suffix key. Lists
        /// that start at different lengths lose that pairing. The only argument that changes
        /// between the two calls of a pair is the channel; accessPoint and accessPointOwner are
        /// passed unchanged to all 84 calls.
        /// </summary>
        private static void AddToRenameList(HoneywellMbSecureChannel newChannel, HoneywellMbSecureChannel oldChannel, HoneywellMbSecureChannel accessPoint, HoneywellMbSecureChannel accessPointOwner, StringList slOld, StringList slNew)
        {
            // First group, positions 0 to 9: ten keys for set commands and single-state flags. Key
            // casing is not uniform across groups (UnBlock and UnLatch here, Unblock and Unlatch
            // further down). Each spelling is repeated exactly in the new-list half, so edit a key
            // in both halves together.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateBlock"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateUnBlock"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateUnLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_OmitState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BypassState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_TamperState"));

            // Positions 10 to 18 hold the block, latch and physical-latch keys. Their order must
            // match the new-list half, because the two lists are paired by position, not by key.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease"));

            // Block-sense group, positions 19 to 23: the base key followed by its values. Each
            // sense group below uses the same shape, one base key plus its values, and the
            // new-list half mirrors each one.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown"));

            // Bolt-sense group, positions 24 to 28. BoltRestore sits between Bolt and Fault, and
            // the new half keeps that same slot.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown"));

            // Door-sense group, positions 29 to 33. Adding a key to only one half shifts every
            // later pair. For example, an extra old-list key at position 34 would pair the old
            // latch-sense base name with the new latch-sense Fault name.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown"));


            // Latch-sense group, positions 34 to 38, in the same base-then-values layout.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch"));

            // Three trouble keys at positions 39 to 41 close the old half with 42 names in total.
            // slNew is not touched until every old name has been appended.
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn"));
            slOld.Add(HelperFunctions.GetSpNameFromDoorChannelName(oldChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError"));

            // New-list half: the same 42 keys in the same order, now derived from newChannel. If a
            // helper call throws partway through, slOld already holds all 42 old names while slNew
            // is only partly filled, and the lists stay unequal.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateBlock"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateUnBlock"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateUnLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_OmitState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BypassState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_TamperState"));

            // Mirrors old positions 10 to 18: the block, latch and physical-latch keys.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease"));

            // Mirrors old positions 19 to 23: the block-sense base key and its values.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown"));

            // Mirrors old positions 24 to 28, including BoltRestore in the same slot.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown"));

            // Mirrors old positions 29 to 33, the door-sense keys.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown"));


            // Mirrors old positions 34 to 38, the latch-sense keys.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch"));

            // Mirrors old positions 39 to 41. These are the last three names, which bring slNew to
            // the same 42 additions as slOld.
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn"));
            slNew.Add(HelperFunctions.GetSpNameFromDoorChannelName(newChannel, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError"));
        }
    }
}
