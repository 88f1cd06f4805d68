/*
 * Brings the shared properties of a Profibus component in line with an edited channel list:
 * oldList is the current state and newList is the target. Trim first deletes the properties of old
 * channels that are missing from the new list or whose count, data type or bit access differ.
 * CompareListsAndUpdateEqualSharedProperties then copies the new settings into the channels that
 * stay, renames their properties when the channel name changed, and collects the channels that
 * oldList does not yet contain. Trim then creates properties for those channels and adds them to
 * oldList, so oldList is updated in place. Property names are derived from the channel name
 * through HelperFunctions, so the remove, rename and add passes must build the same names for the
 * same layout.
 */
namespace Sydefen.ComponentProvider.Components.Profibus
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.DataPoint;
    using Sydefen.Definitions.Profibus;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Every member is static, and all state is passed in on each call.
    /// </summary>
    public class ProfibusChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists is cast to ProfibusChannel, so a candidate of another type
        /// throws InvalidCastException. ValueReceiveHandler is attached to every value property.
        /// BitAccessValueReceiveHandler is attached to the bit properties of channels that can
        /// receive. cfac is used only to take deleted properties off the network.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ValueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate BitAccessValueReceiveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {

            // Filled by CompareListsAndUpdateEqualSharedProperties with the candidates that need
            // properties created; Trim only reads it after that call.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Collects old candidates whose properties must be deleted before anything is renamed
            // or added.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose count, data type or bit access changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Candidates are only collected here and removed in the next loop, so oldList is not
            // changed while its enumerator runs.
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // The counterpart is looked up in newList with the old candidate itself, so the
                // check below compares the old and new settings of whatever channel GetCandidate
                // pairs with it.
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Example: an old Byte channel with Count 2 that the new list gives as Word with
                // Count 2 differs in DataType. It is removed here and later re-created from the
                // new list with Word-sized bit properties.
                if (keptCandidate == null || ((ProfibusChannel)keptCandidate).Count != ((ProfibusChannel)removedCandidate).Count || ((ProfibusChannel)keptCandidate).DataType != ((ProfibusChannel)removedCandidate).DataType || ((ProfibusChannel)keptCandidate).BitAccess != ((ProfibusChannel)removedCandidate).BitAccess)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // Remove old SharedProperties
            foreach (ISharedPropertyCandidate ispc in RemoveCandidates)
            {
                // Names are derived from the old candidate's name, count and bit access, the same
                // inputs used when Trim created them.
                ProfibusChannel ch = (ProfibusChannel)ispc;

                // Naming pattern: Count 1 uses one unindexed value name, and a larger Count uses
                // indexed names 1 to Count. Count 0 matches neither branch and removes nothing.
                if (!(ch.BitAccess))
                {
                    // Normale Aktion (ohne Bit-Access)
                    if (ch.Count == 1)
                    {
                        // simple remove value-access
                        RemoveSp(ispc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ispc.GetName(), "SpSuffixValue"));
                    }
                    else
                    {
                        // complex. remove val for all entries
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            // Indexes run from 1 to Count inclusive, matching the indexes used
                            // when the properties were created.
                            RemoveSp(ispc, spbag, cfac, HelperFunctions.GetMultiByteChannelName(ispc.GetName(), i, "SpSuffixValue"));
                        }
                    }
                }
                else
                {
                    // mit BitAccess
                    byte bits = GetBitCount(ch);
                    // Example: a Word channel with bit access and Count 1 removes one value
                    // property and bit properties 0 to 15, which is 17 deletions in all.
                    if (ch.Count == 1)
                    {
                        // simple remove value-access
                        RemoveSp(ispc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ispc.GetName(), "SpSuffixValue"));

                        // and the bits...
                        for (int b = 0; b < bits; b++)
                        {
                            RemoveSp(ispc, spbag, cfac, HelperFunctions.GetBitAccessChannelName(ispc.GetName(), b));
                        }
                    }
                    else
                    {
                        // complex. remove val and bitaccess for all entries
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            // Example: a Byte channel with bit access and Count 3 removes one
                            // value property and 8 bit properties for each index 1 to 3, which is
                            // 27 deletions in all.
                            RemoveSp(ispc, spbag, cfac, HelperFunctions.GetMultiByteChannelName(ispc.GetName(), i, "SpSuffixValue"));

                            // and the bits...
                            for (int b = 0; b < bits; b++)
                            {
                                RemoveSp(ispc, spbag, cfac, HelperFunctions.GetMultiByteBitAccessChannelName(ispc.GetName(), i, b));
                            }
                        }
                    }
                }
                // Dropped from oldList only after its properties are gone. The compare step that
                // follows no longer sees it.
                oldList.RemoveCandidate(ispc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Add New ShareProperties
            foreach (ISharedPropertyCandidate ispc in NewCandidates)
            {
                // Creation mirrors the removal naming exactly, so a later Trim can find and delete
                // these properties under the same names.
                ProfibusChannel ch = (ProfibusChannel)ispc;

                // Value properties take their sending and receiving types from the candidate
                // itself; only bit properties use the fixed boolean types set up below.
                if (!(ch.BitAccess))
                {
                    //normale Kanäle ohne BitAccess

                    // add single shared properties
                    if (ch.Count == 1)
                    {
                        // simply added for value access
                        spbag.AddSharedProperty(
                            delcompid,
                            HelperFunctions.GetSpNameFromChannelName(ispc.GetName(), "SpSuffixValue"),
                            ispc.GetTypeSending(),
                            ispc.GetTypeReceiving(),
                            ValueReceiveHandler,
                            null,
                            false,
                            false);
                    }
                    else
                    {
                        // complex more entries

                        // for values
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            // Example: Count 4 gives four value properties named with indexes 1 to
                            // 4, all sharing the same types and handler.
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiByteChannelName(ispc.GetName(), i, "SpSuffixValue"),
                                ispc.GetTypeSending(),
                                ispc.GetTypeReceiving(),
                                ValueReceiveHandler,
                                null,
                                false,
                                false);
                        }
                    }
                }
                else
                {
                    //mit BitAccess
                    // add single shared properties
                    byte bits = GetBitCount(ch);

                    // These three bit settings stay null for a direction that does not apply. A
                    // FromSlave channel's bits get no sending type, and a ToSlave channel's bits
                    // get no receiving types and no handler.
                    Type bitSendingType = null;
                    Type[] bitReceivingType = null;
                    SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate bitDelegate = null;

                    // Any direction other than FromSlave and ToSlave passes both checks, so its
                    // bits get both sending and receiving types.
                    if (ch.Direction != Directions.FromSlave)
                    {
                        bitSendingType = typeof(DataPointBooleanValue);
                    }
                    if (ch.Direction != Directions.ToSlave)
                    {
                        // Received bit values are accepted either as DataPointBooleanValue or as
                        // bool.
                        bitReceivingType = new Type[] {typeof(DataPointBooleanValue), typeof(bool)};
                        bitDelegate = BitAccessValueReceiveHandler;
                    }

                    // Example: a Byte channel with Count 1 and bit access gets one value property
                    // plus bit properties 0 to 7. A DataType outside Byte, Word and DWord gives 0
                    // bits, so only value properties are made.
                    if (ch.Count == 1)
                    {
                        // simply added for value access
                        spbag.AddSharedProperty(
                            delcompid,
                            HelperFunctions.GetSpNameFromChannelName(ispc.GetName(), "SpSuffixValue"),
                            ispc.GetTypeSending(),
                            ispc.GetTypeReceiving(),
                            ValueReceiveHandler,
                            null,
                            false,
                            false);

                        // and the bits...
                        for (int b = 0; b < bits; b++)
                        {
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetBitAccessChannelName(ispc.GetName(), b),
                                bitSendingType,
                                bitReceivingType,
                                bitDelegate,
                                null,
                                false,
                                false);
                        }
                    }
                    else
                    {
                        // complex more entries
                        for (int i = 1; i <= ch.Count; i++)
                        {
                            // for values
                            spbag.AddSharedProperty(
                                delcompid,
                                HelperFunctions.GetMultiByteChannelName(ispc.GetName(), i, "SpSuffixValue"),
                                ispc.GetTypeSending(),
                                ispc.GetTypeReceiving(),
                                ValueReceiveHandler,
                                null,
                                false,
                                false);

                            // and the bits...
                            for (int b = 0; b < bits; b++)
                            {
                                // Example: a DWord channel with Count 2 and bit access gets 2
                                // value properties and 64 bit properties.
                                spbag.AddSharedProperty(
                                    delcompid,
                                    HelperFunctions.GetMultiByteBitAccessChannelName(ispc.GetName(), i, b),
                                    bitSendingType,
                                    bitReceivingType,
                                    bitDelegate,
                                    null,
                                    false,
                                    false);
                            }
                        }
                    }
                }
                // Added only after its properties exist. After this loop, oldList holds the kept
                // candidates (already updated by CopyFrom) plus every newly created one.
                oldList.AddCandidate(ispc);
            }
        }

        /// <summary>
        /// Returns the number of addressable bits for the DataType: Byte gives 8, Word gives 16,
        /// DWord gives 32 (as the component counts them), and any other type gives 0, which means no bit properties.
        /// </summary>
        private static byte GetBitCount(ProfibusChannel ch)
        {
            byte bits = 0;
            switch (ch.DataType)
            {
                case ValueTypes.Byte:
                    {
                        bits = 8;
                        break;
                    }
                case ValueTypes.Word:
                    {
                        bits = 16;
                        break;
                    }
                case ValueTypes.DWord:
                    {
                        bits = 32;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return bits;
        }

        /// <summary>
        /// Failures are logged through SimpleTrace and swallowed. One missing or failing property
        /// does not stop the removal of the channel's other properties or of other channels.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (sp != null)
                {
                    // The property is deleted from the network through the facade before it leaves
                    // the bag, using the object just looked up.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing property is only traced; nothing is deleted, and the caller
                    // carries on with the next name.
                    SimpleTrace.Error("Profibus Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);

                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from the lookup, the network delete and the bag removal
                // alike.
                SimpleTrace.Error("Profibus Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + ex.Message);
            }
        }

        /// <summary>
        /// For each old candidate that newList still holds, this method does one of two things. If
        /// count or bit access differ, it queues the candidate for removal and re-creation.
        /// Otherwise it copies the new settings into it and renames its properties if the channel
        /// name changed. Old candidates missing from newList go to RemoveCandidates, and each
        /// newList candidate that oldList does not contain goes to NewCandidates. Renames whose
        /// target name is taken are collected in a table and done together by
        /// SharedPropertyCandidateUtils.SwapNames after the loop.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag)
        {

            // Swap names between ...
            Hashtable Swap = new Hashtable();

            // find all ShearedProperties in original list which exist also in new list
            IEnumerator ien = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ien.MoveNext())
            {
                ISharedPropertyCandidate spc = (ISharedPropertyCandidate)ien.Current;

                // find candidate for same ID in new list
                ISharedPropertyCandidate newspc = newList.GetCandidate(spc);

                // A null result means newList has no counterpart, which sends the old candidate to
                // the else branch.
                if (newspc != null)
                {
                    // found -> get old parameters
                    string spnameold = spc.GetName();
                    // Both names are read before CopyFrom below, so spnameold still holds the name
                    // the existing properties were created under.
                    string spnamenew = newspc.GetName();

                    // The two lists are filled in step, so index i in both refers to the same
                    // property under its old and new name. They stay empty when the channel name
                    // did not change.
                    StringList spnamelistold = new StringList();
                    StringList spnamelistnew = new StringList();

                    ProfibusChannel oldchannel = (ProfibusChannel)spc;
                    ProfibusChannel newchannel = (ProfibusChannel)newspc;

                    // affected values
                    ushort oldc = oldchannel.Count;
                    ushort newc = newchannel.Count;

                    ValueTypes oldv = oldchannel.DataType;
                    ValueTypes newv = newchannel.DataType;

                    bool oldb = oldchannel.BitAccess;
                    bool newb = newchannel.BitAccess;

                    // count or bit access changed
                    if (oldc != newc || oldb != newb)
                    {
                        // changed...remove shared property and add new
                        RemoveCandidates.Add(spc);
                        NewCandidates.Add(newspc);
                    }
                    else
                    {
                        // no changes - copy to old candidates
                        spc.CopyFrom(newspc);

                        // Names are built from the old channel's count and bit access, which equal
                        // the new ones in this branch.
                        if (spnameold != spnamenew)
                        {
                            if (!(oldchannel.BitAccess))
                            {
                                // Example: renaming a Count 1 channel without bit access yields
                                // one old/new pair; with Count 3 it yields three indexed pairs.
                                if (oldchannel.Count == 1)
                                {
                                    // one shared property for value-access
                                    spnamelistold.Add(HelperFunctions.GetSpNameFromChannelName(spnameold, "SpSuffixValue"));
                                    spnamelistnew.Add(HelperFunctions.GetSpNameFromChannelName(spnamenew, "SpSuffixValue"));
                                }
                                else
                                {
                                    // more value-access
                                    for (int i = 1; i <= oldchannel.Count; i++)
                                    {
                                        spnamelistold.Add(HelperFunctions.GetMultiByteChannelName(spnameold, i, "SpSuffixValue"));
                                        spnamelistnew.Add(HelperFunctions.GetMultiByteChannelName(spnamenew, i, "SpSuffixValue"));
                                    }
                                }
                            }
                            else
                            {
                                // one shared property for value-access
                                spnamelistold.Add(HelperFunctions.GetSpNameFromChannelName(spnameold, "SpSuffixValue"));
                                spnamelistnew.Add(HelperFunctions.GetSpNameFromChannelName(spnamenew, "SpSuffixValue"));

                                // Example: a Word channel with Count 1 and bit access yields one
                                // value pair and 16 bit pairs.
                                byte bits = GetBitCount(oldchannel);
                                if (oldchannel.Count == 1)
                                {
                                    // all names for bitAccess
                                    for (int b = 0; b < bits; b++)
                                    {
                                        spnamelistold.Add(HelperFunctions.GetBitAccessChannelName(spnameold, b));
                                        spnamelistnew.Add(HelperFunctions.GetBitAccessChannelName(spnamenew, b));
                                    }
                                }
                                else
                                {
                                    // all names for value and bitAccess
                                    for (int i = 1; i <= oldchannel.Count; i++)
                                    {
                                        // value-access
                                        spnamelistold.Add(HelperFunctions.GetMultiByteChannelName(spnameold, i, "SpSuffixValue"));
                                        // Example: with Count 2 and a Byte type, this adds one
                                        // value pair and 8 bit pairs per index, after the
                                        // unindexed value pair added above.
                                        spnamelistnew.Add(HelperFunctions.GetMultiByteChannelName(spnamenew, i, "SpSuffixValue"));
                                        // bitAccess
                                        for (int b = 0; b < bits; b++)
                                        {
                                            spnamelistold.Add(HelperFunctions.GetMultiByteBitAccessChannelName(spnameold, i, b));
                                            spnamelistnew.Add(HelperFunctions.GetMultiByteBitAccessChannelName(spnamenew, i, b));
                                        }
                                    }
                                }
                            }
                        }

                        // changed only names - so update ShareProperties
                        for (int i = 0; i < spnamelistold.Count; i++)
                        {
                            // Pairs whose names come out equal need no change and are skipped.
                            if (spnamelistold[i] != spnamelistnew[i])
                            {
                                // copy shared property names
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spnamelistold[i]);
                                // A property that cannot be found under its old name is only
                                // warned about, and nothing is created under its new name.
                                if (sp != null)
                                {
                                    // wenn sp gefunden korrigieren
                                    if (spbag.ExistSharedProperty(spnamelistnew[i]))
                                    {
                                        // target name already exists - make swap candidate
                                        SwapCandidate candidate = SwapCandidate.Create(
                                            sp.SPID,
                                            sp.Name,
                                            spnamelistnew[i]);

                                        // Keyed by the current name, so one property holds at most
                                        // one pending swap, and the rename waits until every
                                        // channel is processed. Example: if channels are renamed A
                                        // to B and B to A, both find their target taken. Both
                                        // become swap candidates, and SwapNames handles them
                                        // together.
                                        Swap[sp.Name] = candidate;
                                    }
                                    else
                                    {
                                        // ...do a simple rename
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, spnamelistnew[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + spnamelistold[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // not found - so remove from old list
                    RemoveCandidates.Add(spc);
                }
            }

            // Swap names ...
            SharedPropertyCandidateUtils.SwapNames(spbag, Swap);

            // for new items
            IEnumerator ien2 = newList.GetSharedPropertyCandidateListEnumerator();
            // Runs after the swaps and checks against oldList as it stands now, after Trim has
            // already removed the deleted and changed channels from it.
            while (ien2.MoveNext())
            {
                ISharedPropertyCandidate spc = (ISharedPropertyCandidate)ien2.Current;
                // Only candidates that oldList does not contain are queued; kept channels were
                // already updated through CopyFrom.
                if (!(oldList.Contains(spc)))
                {
                    // add candidaten which not exist already
                    NewCandidates.Add(spc);
                }
            }
        }
    }
}
