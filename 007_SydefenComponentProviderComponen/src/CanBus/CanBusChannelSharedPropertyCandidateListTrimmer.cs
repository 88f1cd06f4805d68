using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.CanBus;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using DataPoint = Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.CanBus
{
    public class CanBusChannelSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ValueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ByteArrayValueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate BitAccessValueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RequestValueReceiveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // If a shared property has a new channel count or bit-access mode, the shared property is removed from the internal shared property
            // list, and replaced with other shared properties using the new layout.
            // The removed shared property must be removed from the framework as well.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose layout changed, lose their shared properties first, before a kept channel can take over their names.
            IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                CanBusChannel removedChannel = (CanBusChannel)removedEnumerator.Current;
                CanBusChannel keptChannel = (CanBusChannel)newList.GetCandidate(removedChannel);
                if (keptChannel == null || removedChannel.Count != keptChannel.Count || removedChannel.BitAccess != keptChannel.BitAccess
                    || removedChannel.Direction != keptChannel.Direction || (keptChannel.BitAccess && removedChannel.DataType != keptChannel.DataType))
                {
                    RemoveCandidates.Add(removedChannel);
                }
            }
            //
            // All shared properties for removed candidates are created in the framework, when the component is started
            // so the command DeleteSPFromNet(sp) is called to remove the shared property from the framework.
            //
            foreach (ISharedPropertyCandidate candi in RemoveCandidates)
            {
                CanBusChannel canCandi = (CanBusChannel)candi;
                if (!canCandi.BitAccess)
                {   // BitAccess = false
                    if (canCandi.Count == 1)
                    {   // Normally one value for the shared property
                        SharedProperty sp_Value =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValue"));
                        if (sp_Value != null)
                        {
                            // The property is deleted from the framework before it leaves the bag,
                            // while it is still registered in both.
                            cfac.DeleteSPFromNet(sp_Value);
                            spbag.RemoveSharedProperty(sp_Value);
                        }
                        SharedProperty sp_Request =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"));
                        if (sp_Request != null)
                        {
                            cfac.DeleteSPFromNet(sp_Request);
                            spbag.RemoveSharedProperty(sp_Request);
                        }
                        // Each removed channel is also taken out of oldList, so oldList keeps
                        // matching the shared properties that still exist.
                        oldList.RemoveCandidate(candi);
                    }
                    else
                    {   // For sending and receiving multibyte telegrams, every byte is a singe one Canbus Channel
                        SharedProperty sp_ValueRequest =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"));
                        if (sp_ValueRequest != null)
                        {
                            cfac.DeleteSPFromNet(sp_ValueRequest);
                            spbag.RemoveSharedProperty(sp_ValueRequest);
                        }
                        // Channel numbers start at 1 and run up to Count inclusive. The names
                        // built here must use the same numbering as the names built when adding.
                        for (int ch = 1; ch <= canCandi.Count; ch++)
                        {
                            SharedProperty sp =
                                spbag.GetSharedPropertyByInternalName(HelperFunctions.GetMultiByteChannelName(candi.GetName(), ch, "SpSuffixMessageValue"));
                            if (sp != null)
                            {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                            }
                        }
                        oldList.RemoveCandidate(candi);
                    }
                }
                else
                {   // BitAccess = true
                    // The bit count depends on DataType. For example, _ushort gives 16 bits per
                    // channel, so Count 3 means 1 request, 3 values and 48 bit properties.
                    byte iBitCount = GetBitCount(canCandi);
                    if (canCandi.Count == 1)
                    {   // For 1 channels single shared properties are created for bit access
                        SharedProperty sp_Value =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValue"));
                        if (sp_Value != null)
                        {
                            cfac.DeleteSPFromNet(sp_Value);
                            spbag.RemoveSharedProperty(sp_Value);
                        }
                        SharedProperty sp_Request =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"));
                        if (sp_Request != null)
                        {
                            cfac.DeleteSPFromNet(sp_Request);
                            spbag.RemoveSharedProperty(sp_Request);
                        }
                        // Bit numbers run from 0 to bit count minus one, so a _byte channel has
                        // bits 0 to 7.
                        for (int bit = 0; bit < iBitCount; bit++)
                        {
                            SharedProperty sp =
                                spbag.GetSharedPropertyByInternalName(HelperFunctions.GetBitAccessChannelName(candi.GetName(), bit));
                            if (sp != null)
                            {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                            }
                        }
                        oldList.RemoveCandidate(candi);
                    }
                    else
                    {   // For 2+ channels the shared property for normal value and value request is created
                        SharedProperty sp_ValueRequest =
                            spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"));
                        if (sp_ValueRequest != null)
                        {
                            cfac.DeleteSPFromNet(sp_ValueRequest);
                            spbag.RemoveSharedProperty(sp_ValueRequest);
                        }
                        for (int ch = 1; ch <= canCandi.Count; ch++)
                        {   // For every channel the normal shared property is defined
                            SharedProperty spVal =
                                spbag.GetSharedPropertyByInternalName(HelperFunctions.GetMultiByteChannelName(candi.GetName(), ch, "SpSuffixMessageValue"));
                            if (spVal != null)
                            {
                                cfac.DeleteSPFromNet(spVal);
                                spbag.RemoveSharedProperty(spVal);
                            }
                            for (int bit = 0; bit < iBitCount; bit++)
                            {
                                SharedProperty spBitAccess =
                                    spbag.GetSharedPropertyByInternalName(HelperFunctions.GetMultiByteBitAccessChannelName(candi.GetName(), ch, bit));
                                if (spBitAccess != null)
                                {
                                    cfac.DeleteSPFromNet(spBitAccess);
                                    spbag.RemoveSharedProperty(spBitAccess);
                                }
                            }
                        }
                        oldList.RemoveCandidate(candi);
                    }
                }
            }

            // Runs after the removals, so renamed shared properties cannot collide with those of removed channels.
            // It fills NewCandidates and, for channels whose layout is unchanged, renames their shared properties in place.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            //
            // SharedProperties are added by calling the method AddSharedProperty in a number of combinations
            //
            foreach (ISharedPropertyCandidate candi in NewCandidates)
            {
                CanBusChannel canCandi = (CanBusChannel)candi;
                if (!canCandi.BitAccess)
                {   // BitAccess == false
                    if (canCandi.Count == 1)
                    {   // Normally there is one value only
                        spbag.AddSharedProperty(
                            delcompid,
                            HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValue"),
                            candi.GetTypeSending(),
                            candi.GetTypeReceiving(),
                            ValueReceiveHandler,
                            null,
                            false,
                            false);
                        // A Tx channel gets no request property, so a missing request on removal
                        // or rename is expected for Tx channels.
                        if (canCandi.Direction != CanBusDirections.Write)
                        {   // Add a request channel to trigger sending messages out of the normal send interval
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"),
                                null,
                                new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(bool) },
                                RequestValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                    }
                    else
                    {   // Do not define a normal value proxy which can be triggered automatically
                        // because the value of a multi byte message cannot be interpreted correctly
                        if (canCandi.Direction != CanBusDirections.Write)
                        {   // Add a request channel to trigger sending messages out of the normal send interval
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"),
                                null,
                                new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(bool) },
                                RequestValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                        // Define a byte array or number array for every CAN-Channel
                        for (int ch = 1; ch <= canCandi.Count; ch++)
                        {
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiByteChannelName(candi.GetName(), ch, "SpSuffixMessageValue"),
                                candi.GetTypeSending(),
                                candi.GetTypeReceiving(),
                                ByteArrayValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                    }
                }
                else
                {   // BitAccess = true
                    byte iBitCount = GetBitCount(canCandi);
                    // A null send type or handler leaves that direction out of the bit properties.
                    // Rx channels get no receive types, and Tx channels get no send type.
                    Type ListSendTypeBit = null;
                    Type[] ListReceiveTypesBit = null;
                    SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ValueReceiveHandlerBit = null;
                    // Direction is checked separately for sending and receiving, so a channel that
                    // is neither Tx nor Rx gets both.
                    if (canCandi.Direction != CanBusDirections.Write)
                    {   // Definieren senden proxy bit accessors
                        ListSendTypeBit = typeof(DataPoint.DataPointBooleanValue);
                    }
                    if (canCandi.Direction != CanBusDirections.Read)
                    {   // Definieren empfang proxy single bit channels
                        ListReceiveTypesBit = new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(bool) };
                        ValueReceiveHandlerBit = BitAccessValueReceiveHandler;
                    }
                    // A single channel with bit access gets a normal value property and bit
                    // properties named without a channel number.
                    if (canCandi.Count == 1)
                    {   // Normal value and request value proxies for the Canbus-channel
                        spbag.AddSharedProperty(
                            delcompid,
                            HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValue"),
                            candi.GetTypeSending(),
                            candi.GetTypeReceiving(),
                            ValueReceiveHandler,
                            null,
                            false,
                            false);
                        if (canCandi.Direction != CanBusDirections.Write)
                        {   // Request value proxy
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"),
                                null,
                                new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(bool) },
                                RequestValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                        for (int bit = 0; bit < iBitCount; bit++)
                        {   // Bit access proxies for the Canbus-channel
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetBitAccessChannelName(candi.GetName(), bit),
                                ListSendTypeBit,
                                ListReceiveTypesBit,
                                ValueReceiveHandlerBit,
                                null,
                                false,
                                false);
                        }
                    }
                    else
                    {   // For 2+ channels the shared property for normal value and value request is created
                        if (canCandi.Direction != CanBusDirections.Write)
                        {   // Add a request channel to trigger sending messages out of the normal send interval
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetSpNameFromChannelName(candi.GetName(), "SpSuffixMessageValueRequest"),
                                null,
                                new Type[] { typeof(DataPoint.DataPointBooleanValue), typeof(bool) },
                                RequestValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                        // Define a byte array or number array proxy for every Canbus-channel with and its bit access proxies
                        for (int ch = 1; ch <= canCandi.Count; ch++)
                        {   // Channel value
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiByteChannelName(candi.GetName(), ch, "SpSuffixMessageValue"),
                                candi.GetTypeSending(),
                                candi.GetTypeReceiving(),
                                ByteArrayValueReceiveHandler,
                                null,
                                false,
                                false);
                            for (int bit = 0; bit < iBitCount; bit++)
                            {   // Bit access for each channel
                                spbag.AddSharedProperty(
                                    delcompid,
                                    HelperFunctions.GetMultiByteBitAccessChannelName(candi.GetName(), ch, bit),
                                    ListSendTypeBit,
                                    ListReceiveTypesBit,
                                    ValueReceiveHandlerBit,
                                    null,
                                    false,
                                    false);
                            }
                        }
                    }
                }
                // This runs for every new candidate, whatever its layout, after all its properties
                // have been added.
                oldList.AddCandidate(candi);
            }
        }

        /// <summary>
        /// Return the number of bits of this Canbus-channel
        /// </summary>
        /// <param name="ch">Canbus-channel to count the bits from</param>
        /// <returns>Number of bits</returns>
        static byte GetBitCount(CanBusChannel ch)
        {
            byte iBitCount = 8;
            // The bit counts follow the size of the matching .NET type, for example 4 bytes × 8 =
            // 32 for _int and _float.
            switch (ch.DataType)
            {   // Byte to bit count
                case CanBusValueTypes.Byte:
                    iBitCount = 8;
                    break;
                case CanBusValueTypes.UInt16:
                case CanBusValueTypes.Int16:
                    iBitCount = 16;
                    break;
                case CanBusValueTypes.Uint32:
                case CanBusValueTypes.Int32:
                case CanBusValueTypes.Float:
                    iBitCount = 32;
                    break;
                case CanBusValueTypes.Uint64:
                case CanBusValueTypes.Int64:
                case CanBusValueTypes.Double:
                    iBitCount = 64;
                    break;
                default:
                    break;
            }
            return iBitCount;
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
                    ISharedPropertyCandidateList oldList,
                    List<ISharedPropertyCandidate> NewCandidates,
                    List<ISharedPropertyCandidate> RemoveCandidates,
                    ISharedPropertyBag spbag)
        {
            // Maps each shared property's current name to a pending rename whose target was still
            // in use.
            Hashtable swapCandidatesByOldName = new Hashtable();
            // First check the already existing shared properties
            IEnumerator ie = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ie.MoveNext())
            {
                ISharedPropertyCandidate old_candidate = (ISharedPropertyCandidate)ie.Current;
                // Matching is done by the candidate list, not by name, so a renamed channel can
                // still be paired with its old entry.
                ISharedPropertyCandidate new_candidate = newList.GetCandidate(old_candidate);
                if (new_candidate != null)
                {   // Update the shread property without creating new one
                    string oldName = old_candidate.GetName();
                    string newName = new_candidate.GetName();
                    StringList listCbiOldNames = new StringList();
                    StringList listCbiNewNames = new StringList();
                    // Check channel count and bit access, if different RemoveSharedProperty and add new one
                    CanBusChannel ccOld = (CanBusChannel)old_candidate;
                    CanBusChannel ccNew = (CanBusChannel)new_candidate;
                    int iOldChannelCount = ccOld.Count;
                    int iNewChannelCount = ccNew.Count;
                    CanBusValueTypes oldtype = ccOld.DataType;
                    CanBusValueTypes newtype = ccNew.DataType;
                    bool oldBitAccess = ccOld.BitAccess;
                    bool newBitAccess = ccNew.BitAccess;
                    // A different count or bit-access mode changes how many shared properties
                    // exist and how they are named, so the channel is handled as a removal plus an
                    // addition. A change of Direction (request property, bit types) and, for a
                    // bit-access channel, of DataType (bit count) is handled the same way; otherwise
                    // a DataType change takes the rename path below.
                    if (iOldChannelCount != iNewChannelCount || oldBitAccess != newBitAccess
                        || ccOld.Direction != ccNew.Direction || (newBitAccess && oldtype != newtype))
                    {   // Bit-access mode or count of installed bytes is different, which means removing the old CanBus-channel with all shared property and add a new one
                        RemoveCandidates.Add(old_candidate);
                        NewCandidates.Add(new_candidate);
                        continue;
                    }
                    // Update Canbus-channel
                    old_candidate.CopyFrom(new_candidate);
                    // Shared property names are built from the channel name, so only a rename
                    // makes the existing properties need new names. If the name is the same,
                    // nothing else is done here.
                    if (oldName != newName)
                    {   // Change shared properties related to this Canbus-channel from "OldCandiName-RxValueProxy"
                        // to "NewCandiName-RxValueProxy" and from "OldCandiName-SendValueRequestProxy" to
                        // "NewCandiName-SendValueRequestProxy".
                        CanBusChannel canCandi = (CanBusChannel)old_candidate;
                        if (!canCandi.BitAccess)
                        {   // BitAccess = false
                            if (canCandi.Count == 1)
                            {   // Normal value proxy plus request proxy
                                listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValue"));
                                listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValueRequest"));
                                listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValue"));
                                listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValueRequest"));
                            }
                            else
                            {   // Number or array proxy for every channel plus one request proxy for all channels
                                listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValueRequest"));
                                listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValueRequest"));
                                for (int ch = 1; ch <= canCandi.Count; ch++)
                                {
                                    listCbiOldNames.Add(HelperFunctions.GetMultiByteChannelName(oldName, ch, "SpSuffixMessageValue"));
                                    listCbiNewNames.Add(HelperFunctions.GetMultiByteChannelName(newName, ch, "SpSuffixMessageValue"));
                                }
                            }
                        }
                        else
                        {   // BitAccess = true
                            // For a single channel with bit access, the names are the value, the
                            // request and bit 0 to bit count minus one. For a _byte channel that
                            // is 2 + 8 = 10 names.
                            listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValue"));
                            listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValue"));
                            listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValueRequest"));
                            listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValueRequest"));
                            byte iBitCount = GetBitCount(canCandi);
                            if (canCandi.Count == 1)
                            {   // Bit access proxies for one channel
                                for (int bit = 0; bit < iBitCount; bit++)
                                {
                                    listCbiOldNames.Add(HelperFunctions.GetBitAccessChannelName(oldName, bit));
                                    listCbiNewNames.Add(HelperFunctions.GetBitAccessChannelName(newName, bit));
                                }
                            }
                            else
                            {   // Bit access proxies for every bit of more than one channel
                                listCbiOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffixMessageValueRequest"));
                                listCbiNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffixMessageValueRequest"));
                                for (int ch = 1; ch <= canCandi.Count; ch++)
                                {   // Value proxy for every channel
                                    listCbiOldNames.Add(HelperFunctions.GetMultiByteChannelName(oldName, ch, "SpSuffixMessageValue"));
                                    listCbiNewNames.Add(HelperFunctions.GetMultiByteChannelName(newName, ch, "SpSuffixMessageValue"));
                                    for (int bit = 0; bit < iBitCount; bit++)
                                    {   // Bit access for every channel
                                        listCbiOldNames.Add(HelperFunctions.GetMultiByteBitAccessChannelName(oldName, ch, bit));
                                        listCbiNewNames.Add(HelperFunctions.GetMultiByteBitAccessChannelName(newName, ch, bit));
                                    }
                                }
                            }
                        }
                        // Note: The same count of identifier must exist in listCbiOldNames and listCbiNewNames
                        for (int i = 0; i < listCbiOldNames.Count; i++)
                        {
                            if (listCbiOldNames[i] != listCbiNewNames[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(listCbiOldNames[i]);
                                if (sp != null)
                                {
                                    // The target name may still belong to another channel that has
                                    // not been renamed yet. Renaming now would give two shared
                                    // properties the same name, so the change is recorded in the
                                    // swap table and done later.
                                    if (spbag.ExistSharedProperty(listCbiNewNames[i]))
                                    {   // This name is already used, use a different one and swap the name back in the SharedPropertyCandidateUtils.SwapNames later
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, listCbiNewNames[i]);
                                        // The table is keyed by the current name, so if the same
                                        // old name were recorded twice, only the last target would
                                        // be kept.
                                        swapCandidatesByOldName[sp.Name] = sc;
                                    }
                                    else
                                    {   // This name ist still free (first shared property is renamed), use and finally allocate it with its new name
                                        // The shared property keeps its SPID and only its name
                                        // changes, so links to it stay valid without deleting and
                                        // recreating it.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, listCbiNewNames[i]);
                                    }
                                }
                                else
                                {
                                    // A missing shared property is only logged, and the remaining
                                    // renames go on.
                                    SimpleTrace.Warning("Shared Property not found: " + listCbiOldNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An old channel with no match in the new list loses all of its shared
                    // properties in Trim.
                    RemoveCandidates.Add(old_candidate);
                }
            }
            // The name swaps are resolved only after every old candidate has been visited, so
            // renames that collide with a name still held by another channel, such as two channels
            // trading names, can be finished once all direct renames are done.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidatesByOldName);
            // Copy new SharedPropertyCandies which don't exist already
            ie = newList.GetSharedPropertyCandidateListEnumerator();
            // This second pass finds channels that exist only in the new list. Changed-layout
            // channels were already added to NewCandidates above.
            while (ie.MoveNext())
            {
                ISharedPropertyCandidate newcandi = (ISharedPropertyCandidate)ie.Current;
                if (!oldList.Contains(newcandi))
                {
                    NewCandidates.Add(newcandi);
                }
            }
        }
    }
}
