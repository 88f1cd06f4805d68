/*
 * Brings a component's OPC DA client channels and their shared properties in line with a new
 * candidate list, using the old candidate list as the record of what currently exists. Trim first
 * picks old channels that are gone or whose direction, data type or bit coding changed. For each,
 * it deletes the value point, six status points and any per-bit points from both the network and
 * the bag. CompareListsAndUpdateEqualSharedProperties then copies settings into matching old
 * candidates, renames their points when the name changed, and collects channels still to be
 * created. Trim finally creates those points and adds each channel to the old list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OpcDaClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.OpcDaClient;

namespace Sydefen.ComponentProvider.Components.OpcDaClient
{
    /// <summary>
    /// Holds no state; the static Trim changes only the lists, the bag and the communication facade
    /// passed to it.
    /// </summary>
    public class OpcDaClientNodeSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// Static trim method that not depend upon any implementation detail / state of the component it is called for.
        /// </summary>
        /// <param name="delcompid">Delegate to determine ID of component available for the shared property database.</param>
        /// <param name="spbag">Component's shared property bag.</param>
        /// <param name="receiveHandler">Delegate that used to handle shared property value changes for shared properties that would be added.</param>
        /// <param name="newList">A list of new shared property candidates, which are determined not only by unit definition and configuration element.</param>
        /// <param name="oldList">A list of old shared property candidates, which has been determined at former times.</param>
        /// <param name="cfac">Access to the communication framework, that is the shared property database of a component.</param>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Channels whose points Trim creates in its last pass; only the compare step fills it.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Channels whose points the deletion loop removes; the first scan below fills it
            // before that loop runs.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose direction, data type or bit coding changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // GetCandidate finds the new list's entry matching this old one; null means the
                // channel is gone, while a match may still carry a different name.
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // The casts assume every candidate is an OpcDaClientNode. A difference in any of
                // these three attributes forces delete and re-create, because data type and bit
                // coding decide which per-bit points exist.
                if (keptCandidate == null || ((OpcDaClientNode)keptCandidate).DataDirection != ((OpcDaClientNode)removedCandidate).DataDirection || ((OpcDaClientNode)keptCandidate).DataType != ((OpcDaClientNode)removedCandidate).DataType || ((OpcDaClientNode)keptCandidate).BitCoding != ((OpcDaClientNode)removedCandidate).BitCoding)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // Handle remove / changed shared properties.
            // These 
            //	- would be removed from the shared property bag,
            //	- and bag of shared properties dependent on the first ones (transitively included in removing), and
            //	- the communication framework.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                OpcDaClientNode n = (OpcDaClientNode)candidate;

                // Points are looked up by internal name, which is the channel name plus a fixed
                // suffix: channel "Tank1" owns "Tank1.Value", "Tank1.Bad" and so on.
                SharedProperty spTemp = spbag.GetSharedPropertyByInternalName(candidate.GetName() + ".Value");
                if (spTemp != null)
                {
                    // Each point leaves the network first, then the bag; a point that is not found
                    // is skipped, so a partly created channel still has its other points removed.
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                    // The candidate leaves the old list here only when its value point existed, or
                    // further down for bit-coded channels; otherwise it stays and the compare step
                    // visits it again.
                    oldList.RemoveCandidate(candidate);
                }

                // The status points are removed whether or not the value point was found.
                string otherSP = candidate.GetName() + ".Bad";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                otherSP = candidate.GetName() + ".Good";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                otherSP = candidate.GetName() + ".StatusInfo";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                otherSP = candidate.GetName() + ".StatusString";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                otherSP = candidate.GetName() + ".Timestamp";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                otherSP = candidate.GetName() + ".Uncertain";
                spTemp = spbag.GetSharedPropertyByInternalName(otherSP);
                if (spTemp != null)
                {
                    cfac.DeleteSPFromNet(spTemp);
                    spbag.RemoveSharedProperty(spTemp);
                }

                if (n.BitCoding)
                {
                    // Bit count from the data type: Byte gives 8, word 16, doubleword 32. Any
                    // other type leaves 0, so a bit-coded channel of that type has no per-bit
                    // points.
                    int bitLength = 0;
                    if (n.DataType == OpcDaNodeDataTypes.Byte)
                    {
                        bitLength = 8;
                    }
                    else if (n.DataType == OpcDaNodeDataTypes.word)
                    {
                        bitLength = 16;
                    }
                    else if (n.DataType == OpcDaNodeDataTypes.doubleword)
                    {
                        bitLength = 32;
                    }

                    // For a word channel "Tank1" this looks up "Tank1.Value<0>" through
                    // "Tank1.Value<15>".
                    for (int i = 0; i < bitLength; i++)
                    {
                        spTemp = spbag.GetSharedPropertyByInternalName(candidate.GetName() + ".Value<" + i.ToString() + ">");
                        if (spTemp != null)
                        {
                            cfac.DeleteSPFromNet(spTemp);
                            spbag.RemoveSharedProperty(spTemp);
                        }
                    }

                    // A bit-coded channel is dropped from the old list even when its value point
                    // was missing.
                    oldList.RemoveCandidate(candidate);
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Handle add shared properties.
            // These 
            //	- would be add to the shared property bag,
            //	- and bag of shared properties dependent on the first ones (transitively included in adding), and
            //	- the communication framework.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                OpcDaClientNode n = (OpcDaClientNode)candidate;

                // Everything else for this channel depends on this call. If AddSharedProperty
                // returns null, no status or bit points are created and the candidate is not added
                // to the old list.
                SharedProperty spTemp = spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Value", candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                if (spTemp != null)
                {
                    // The candidate keeps the SPID of its value point.
                    candidate.SetSPID(spTemp.SPID);

                    // Setup of other shared properties for the more complex data node structure with direction output.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Bad", typeof(System.Boolean), null, null, null, false, false);
                    // Status points get fixed types and no receive handler, unlike the value
                    // point, whose types and handler come from the candidate and the caller.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Good", typeof(System.Boolean), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".StatusInfo", typeof(System.Byte), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".StatusString", typeof(System.String), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Timestamp", typeof(System.DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Uncertain", typeof(System.Boolean), null, null, null, false, false);

                    // set up additional shared property for bit coding value
                    if (n.BitCoding)
                    {
                        // Same bit count rule as in the deletion loop, so creation and deletion
                        // cover the same "Value<i>" names.
                        int bitLength = 0;
                        if (n.DataType == OpcDaNodeDataTypes.Byte)
                        {
                            bitLength = 8;
                        }
                        else if (n.DataType == OpcDaNodeDataTypes.word)
                        {
                            bitLength = 16;
                        }
                        else if (n.DataType == OpcDaNodeDataTypes.doubleword)
                        {
                            bitLength = 32;
                        }

                        for (int i = 0; i < bitLength; i++)
                        {
                            // Each bit point uses the same sending and receiving types and handler
                            // as the value point.
                            spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Value<" + i.ToString() + ">", candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                        }
                    }

                    // Recording the channel in the old list makes the next Trim treat it as
                    // existing, so it is compared instead of created again.
                    oldList.AddCandidate(candidate);
                }
            }
        }


        /// <summary>
        /// Walks the old list, which has already lost the candidates Trim removed, and then the new
        /// list. It appends to the two passed lists, updates matching old candidates in place and
        /// renames their points in the bag. It creates and deletes no points itself.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Compare old and new shared property collection.
            // candidates in xml [to delete | already in network | to add]
            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                // Same lookup as Trim's first scan; a null result sends the old candidate to the
                // removal list at the end.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(candidate);
                if (newCandidate != null)
                {
                    string oldName = candidate.GetName();
                    string newName = newCandidate.GetName();

                    OpcDaClientNode oldCandiate = (OpcDaClientNode)candidate;
                    OpcDaClientNode newCandidiate = (OpcDaClientNode)newCandidate;

                    OpcNodeDataDirection oldDir = oldCandiate.DataDirection;
                    OpcNodeDataDirection newDir = newCandidiate.DataDirection;
                    OpcDaNodeDataTypes oldType = oldCandiate.DataType;
                    OpcDaNodeDataTypes newType = newCandidiate.DataType;
                    bool oldBit = oldCandiate.BitCoding;
                    bool newBit = newCandidiate.BitCoding;

                    // A match that differs in direction, type or bit coding goes on both lists, so
                    // its points can be rebuilt from the new candidate.
                    if ((oldDir != newDir) || (oldType != newType) || (oldBit != newBit))
                    {
                        RemoveCandidates.Add(candidate);
                        NewCandidates.Add(newCandidate);
                    }
                    else
                    {
                        // oldName and newName were read before this copy, so the rename below
                        // still has the names from before the copy.
                        candidate.CopyFrom(newCandidate);

                        //Rename shared property
                        if (oldName != newName)
                        {
                            // Both lists are built in the same order, so index i pairs an old
                            // point name with its new one. Renaming "Tank1" to "Tank2" pairs
                            // "Tank1.Value" with "Tank2.Value" and "Tank1.Value<3>" with
                            // "Tank2.Value<3>".
                            StringList oldSharedPropertyNames = new StringList();
                            StringList newSharedPropertyNames = new StringList();

                            OpcDaClientNode onaux = (OpcDaClientNode)candidate;

                            oldSharedPropertyNames.Add(oldName + ".Value");
                            oldSharedPropertyNames.Add(oldName + ".Bad");
                            oldSharedPropertyNames.Add(oldName + ".Good");
                            oldSharedPropertyNames.Add(oldName + ".StatusInfo");
                            oldSharedPropertyNames.Add(oldName + ".StatusString");
                            oldSharedPropertyNames.Add(oldName + ".Timestamp");
                            oldSharedPropertyNames.Add(oldName + ".Uncertain");
                            newSharedPropertyNames.Add(newName + ".Value");
                            newSharedPropertyNames.Add(newName + ".Bad");
                            newSharedPropertyNames.Add(newName + ".Good");
                            newSharedPropertyNames.Add(newName + ".StatusInfo");
                            newSharedPropertyNames.Add(newName + ".StatusString");
                            newSharedPropertyNames.Add(newName + ".Timestamp");
                            newSharedPropertyNames.Add(newName + ".Uncertain");



                            // onaux is the old candidate after CopyFrom; its bit coding and data
                            // type equal the new ones, since any difference took the branch above.
                            if (onaux.BitCoding)
                            {
                                int bitLength = 0;
                                if (onaux.DataType == OpcDaNodeDataTypes.Byte)
                                {
                                    bitLength = 8;
                                }
                                else if (onaux.DataType == OpcDaNodeDataTypes.word)
                                {
                                    bitLength = 16;
                                }
                                else if (onaux.DataType == OpcDaNodeDataTypes.doubleword)
                                {
                                    bitLength = 32;
                                }

                                for (int i = 0; i < bitLength; i++)
                                {
                                    oldSharedPropertyNames.Add(oldName + ".Value<" + i.ToString() + ">");
                                    newSharedPropertyNames.Add(newName + ".Value<" + i.ToString() + ">");
                                }
                            }



                            // Walks both lists by index; both always hold the same count, seven
                            // plus the bit count.
                            for (int i = 0; i < oldSharedPropertyNames.Count; i++)
                            {
                                if (oldSharedPropertyNames[i] != newSharedPropertyNames[i])
                                {
                                    SharedProperty spTemp = spbag.GetSharedPropertyByInternalName(oldSharedPropertyNames[i]);
                                    if (spTemp != null)
                                    {
                                        // The existing point is renamed in place rather than
                                        // deleted and added again.
                                        spbag.ChangeSharedPropertyName(spTemp.SPID, spTemp.Name, newSharedPropertyNames[i]);
                                    }
                                    else
                                    {
                                        // A missing point only produces a trace warning, and the
                                        // remaining pairs are still renamed.
                                        SimpleTrace.Warning("Shared Property not found: " + oldSharedPropertyNames[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates with no match in the new list are queued for removal.
                    RemoveCandidates.Add(candidate);
                }
            }

            // Every new-list entry that Contains does not find in the old list becomes a channel
            // to create. This includes channels whose old version Trim removed from the old list.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
