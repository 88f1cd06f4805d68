/*
 * Registers the full set of door shared properties for one channel in a shared-property bag, finds
 * a channel by object id, and deletes a single named shared property from both the network and the
 * bag. AddDoorSps builds every property name from the channel, its access point and the access
 * point's owner plus a suffix identifier, so all properties of one door share the same name inputs
 * and differ only in the suffix. GetChannel returns null rather than throwing for an unknown id,
 * so callers can test for absence. RemoveSp contains its failures: a missing property or an
 * exception is written to the trace and the method returns normally.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Layer.Communication.Definitions;

/// <summary>
/// Verschlankung der von AttributeBased angelegten Shared-Properties.
/// Löschen, auf die nicht zugegriffen wird, und wenn der Kanal in der Kanalliste nicht
/// für diese Komponente ist.
/// </summary>
namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Zusammenfassung aus den übergebenen Parametern, damit zentral eine Anpassung
        /// vorgenommen werden kann, wenn sich die Suffixe ändern.
        /// Es werden Tuples aus als Sharedproperties angelegt.
        /// Die Funktionen werden nicht selbst mit Suffixen aufgerufen,
        /// damit das in einer Klasse kapselbar ist.
        /// </summary>
        private static void AddDoorSps(
            HoneywellMbSecureChannel ch, 
            HoneywellMbSecureChannel accessPoint, 
            HoneywellMbSecureChannel accessPointOwner,
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate doorSetBlock,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate doorSetLatch
            )
        {
            // The first six properties are command entries. Each is added with a null second
            // argument, a one-element parameter type array of Object and a receive callback. The
            // 36 state properties further down are added with only a type and no callback.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateBlock"),
                null,
                new Type[] { typeof(Object) },
                doorSetBlock);
            // Block and UnBlock both pass their received values to the same doorSetBlock callback,
            // so that one callback receives both commands.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateUnBlock"),
                null,
                new Type[] { typeof(Object) },
                doorSetBlock);
            // The four latch commands Latch, PermanentLatch, UnLatch and PermanentUnLatch all
            // share the doorSetLatch callback.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateLatch"),
                null,
                new Type[] { typeof(Object) },
                doorSetLatch);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentLatch"),
                null,
                new Type[] { typeof(Object) },
                doorSetLatch);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateUnLatch"),
                null,
                new Type[] { typeof(Object) },
                doorSetLatch);
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch"),
                null,
                new Type[] { typeof(Object) },
                doorSetLatch);
            // From here on the properties carry state: 30 are typed bool and six are typed string,
            // and none of them gets a callback.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_OmitState"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BypassState"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TamperState"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockState"),
                typeof(bool));
            // Latch state is registered as one string property followed by one bool per named
            // state. The same pattern of a string parent plus bool companions repeats for the
            // physical latch, block sense, bolt sense, door sense and latch sense groups. The
            // command suffixes above spell UnLatch with a capital L, while these state suffixes
            // use Unlatch. The strings are passed exactly as written, so keep each spelling when
            // editing them.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch"),
                typeof(bool));
            // The physical latch group has only two bool companions, Normal and Release.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease"),
                typeof(bool));
            // Block sense has four bool companions: Block, Fault, Unblock and Unknown.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown"),
                typeof(bool));
            // Bolt sense has four bool companions: Bolt, BoltRestore, Fault and Unknown.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown"),
                typeof(bool));
            // Door sense has four bool companions: Closed, Fault, Open and Unknown.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown"),
                typeof(bool));
            // Latch sense has four bool companions: Fault, Latch, Unknown and Unlatch.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState"),
                typeof(string));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch"),
                typeof(bool));
            // The three trouble flags are standalone bools with no string parent property.
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn"),
                typeof(bool));
            spbag.AddSharedProperty(delcompid,
                HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError"),
                typeof(bool));
        }
        /// <summary>
        /// Looks up a channel by object id in the given map and returns null when the id is not a
        /// key. A null objectId makes ContainsKey throw ArgumentNullException, and this method does
        /// not catch it.
        /// </summary>
        private static HoneywellMbSecureChannel GetChannel(string objectId, Dictionary<string, HoneywellMbSecureChannel> idsToNames)
        {
            HoneywellMbSecureChannel result = null;
            // Checking the key first keeps the indexer from throwing KeyNotFoundException for an
            // unknown id.
            if (idsToNames.ContainsKey(objectId))
            {
                result = idsToNames[objectId];
            }
            return result;
        }
        /// <summary>
        /// Removes one shared property, found by its internal name, first from the network through
        /// cfac and then from spbag. The candidate is used only to name the channel in trace
        /// messages.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                // The cast to object makes this a plain reference comparison, so any == operator
                // that SharedProperty may overload is bypassed.
                if ((object)sp != null)
                {
                    // The network deletion runs first. If it throws, control jumps to the catch
                    // block and RemoveSharedProperty is never reached, so the property stays in
                    // the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A name with no matching property in the bag is only traced. Nothing is
                    // removed, and the caller gets no return value or exception to signal it.
                    Sydefen.Definitions.SimpleTrace.Error("HoneywellMbSecure Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the network deletion or the bag removal is
                // swallowed here after its message is traced. A failure for one name therefore
                // never propagates to the caller.
                Sydefen.Definitions.SimpleTrace.Error("HoneywellMbSecure Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }

        }
    }
}
