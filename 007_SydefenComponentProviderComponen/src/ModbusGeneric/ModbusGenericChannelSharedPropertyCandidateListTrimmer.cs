/*
 * Reconciles a bag of shared properties with a new list of Modbus channel candidates. A comparison
 * pass puts every candidate of the old list into a removal list, and queues for creation both each
 * new-list match of an old candidate and each new candidate the old list lacks. Trim then deletes
 * every shared property derived from each removal candidate, from the network and the bag, and
 * drops that candidate from oldList. After that it creates the derived properties of each creation
 * candidate and adds it to oldList. Every candidate must be a ModbusChannel, since both loops cast
 * to it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.ModbusGeneric
{
    public class ModbusGenericChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Removal runs fully before creation, so a matched channel whose properties carry the same
        /// names is taken out of the bag before it is added again. The factor handler serves factor
        /// properties and the receive handler serves value and bit properties. Unit properties get
        /// no handler.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
                                ISharedPropertyBag spbag, 
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, 
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate factorReceiveHandler,
                                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activateHandler,
                                ISharedPropertyCandidateList newList, 
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Fills both working lists; oldList itself is only changed further down, after
            // enumeration is finished.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // erst bestehende löschen
            foreach (ISharedPropertyCandidate c in RemoveCandidates)
            {
                // verknüpften Kanal finden
                var channel = (ModbusChannel)c;
                // A boolean channel maps to exactly one property, named after the channel itself,
                // whatever its Count is.
                if (channel.ValueType == ModbusValueTypes.BOOLEAN || channel.ValueType == ModbusValueTypes.BOOLEAN)
                {
                    RemoveSp(c, spbag, cfac, c.GetName());
                }
                else if (!channel.IsBitAccess())
                {
                    // 1-Kanal-Fall?
                    if (channel.Count == 1)
                    {
                        // A single-count channel keeps its plain name for the value property,
                        // while its factor and unit names are built with index 0.
                        RemoveSp(c, spbag, cfac, c.GetName());
                        // Ausgabe?
                        if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                        {
                            RemoveSp(c, spbag, cfac, HelperFunctions.GetFactorValueSpName(c.GetName(), 0));
                        }
                        RemoveSp(c, spbag, cfac, HelperFunctions.GetUnitSpName(c.GetName(), 0));
                    }
                    else
                    {
                        // Multi-count channels use indices 1 to Count for value, factor and unit
                        // names. For example, a Count 2 output channel whose type supports a
                        // factor owns six properties: two values, two factors and two units.
                        for (int cnt = 1; cnt <= channel.Count; cnt++)
                        {
                            RemoveSp(c, spbag, cfac, HelperFunctions.GetMultiCountChannelName(channel.GetName(), cnt));
                            // Ausgabe?
                            if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                            {
                                RemoveSp(c, spbag, cfac, HelperFunctions.GetFactorValueSpName(c.GetName(), cnt));
                            }
                            RemoveSp(c, spbag, cfac, HelperFunctions.GetUnitSpName(c.GetName(), cnt));
                        }
                    }
                }
                else
                {
                    if (channel.Count == 1)
                    {
                        // A bit-access register is split into 16 bit properties, numbered 0 to 15.
                        for (int bitCnt = 0; bitCnt < 16; bitCnt++)
                        {
                            RemoveSp(c, spbag, cfac, HelperFunctions.GetBitAccessChannelName(c.GetName(), bitCnt));
                        }
                    }
                    else
                    {
                        // With several registers, every register index from 1 to Count gets its
                        // own 16 bits, so a Count 3 channel owns 48 bit properties.
                        for (int cnt = 1; cnt <= channel.Count; cnt++)
                        {
                            for (int bitCnt = 0; bitCnt < 16; bitCnt++)
                            {
                                RemoveSp(c, spbag, cfac, HelperFunctions.GetMultiCountBitAccessChannelName(c.GetName(), cnt, bitCnt));
                            }
                        }
                    }
                }
                // Safe here because the loop enumerates RemoveCandidates, not oldList.
                oldList.RemoveCandidate(c);
            }

            // dann neue erzeugen
            foreach (ISharedPropertyCandidate c in NewCandidates)
            {
                // verknüpften Kanal finden
                var channel = (ModbusChannel)c;
                if (channel.ValueType == ModbusValueTypes.BOOLEAN || channel.ValueType == ModbusValueTypes.BOOLEAN)
                {
                    // The naming here mirrors the removal branch above, so that a later trim finds
                    // and deletes exactly these names.
                    SharedProperty sp = spbag.AddSharedProperty(delcompid, c.GetName(), c.GetTypeSending(), c.GetTypeReceiving(), receiveHandler, null, false, false);
                }
                else if (!channel.IsBitAccess())
                {
                    // 1-Kanal-Fall?
                    if (channel.Count == 1)
                    {
                        spbag.AddSharedProperty(delcompid, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
                        // Ausgabe?
                        if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                        {
                            // The factor property uses the channel's own send and receive types
                            // but routes received values to factorReceiveHandler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), channel.GetTypeSending(), channel.GetTypeReceiving(), factorReceiveHandler, null, false, false);
                        }
                        // The unit property is send-only text, with no receive type and no
                        // handler.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(channel.GetName(), 0), typeof(string), null, null, null, false, false);
                    }
                    else
                    {
                        for (int cnt = 1; cnt <= channel.Count; cnt++)
                        {
                            // Eingabe
                            SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountChannelName(channel.GetName(), cnt), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
                            // Ausgabe?
                            if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(channel.GetName(), cnt), channel.GetTypeSending(), channel.GetTypeReceiving(), factorReceiveHandler, null, false, false);
                            }
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(channel.GetName(), cnt), typeof(string), null, null, null, false, false);

                        }
                    }
                }
                else
                {
                    // BitAccess
                    if (channel.Count == 1)
                    {
                        for (int bitCnt = 0; bitCnt < 16; bitCnt++)
                        {
                            // Each bit property takes the channel's send and receive types and
                            // shares the ordinary receive handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(channel.GetName(), bitCnt), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
                        }
                    }
                    else
                    {
                        for (int cnt = 1; cnt <= channel.Count; cnt++)
                        {
                            for (int bitCnt = 0; bitCnt < 16; bitCnt++)
                            {
                                // Names combine the register index (1 to Count) with the bit index
                                // (0 to 15), matching the removal loop.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), cnt, bitCnt), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
                            }
                        }
                    }
                }
                // Re-adds matched candidates as well, so oldList holds the new version of each
                // channel that was recreated.
                oldList.AddCandidate(c);
            }
        }

        /// <summary>
        /// Deletes one named property. If the name is missing or a call throws, it only writes a
        /// trace entry, so the caller keeps going through the remaining names of the channel.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag bag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = bag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The property is withdrawn from the network before it leaves the bag, while
                    // the bag still holds it.
                    cfac.DeleteSPFromNet(sp);
                    bag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("ModbusGeneric Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ModbusGeneric Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }
        
        /// <summary>
        /// Builds the two work lists without changing either candidate list.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag bag)
        {
            Hashtable ht = new Hashtable();

            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate c1 = (ISharedPropertyCandidate)enumerator.Current;
                // When the new list holds a match, the old candidate is still queued for removal
                // and its match is queued for creation, so that channel is rebuilt in full.
                ISharedPropertyCandidate c2 = newList.GetCandidate(c1);
                if (c2 != null)
                {
                    RemoveCandidates.Add(c1);
                    NewCandidates.Add(c2);
                }
                else
                {
                    // An old candidate without a match in the new list is only removed.
                    RemoveCandidates.Add(c1);
                }
            }
            SharedPropertyCandidateUtils.SwapNames(bag, ht);

            IEnumerator enumerator2 = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator2.MoveNext())
            {
                ISharedPropertyCandidate c = (ISharedPropertyCandidate)enumerator2.Current;

                // New candidates that the old list does not contain are queued for creation as
                // well.
                if (!oldList.Contains(c))
                {
                    NewCandidates.Add(c);
                }
            }

        }


    }
}
