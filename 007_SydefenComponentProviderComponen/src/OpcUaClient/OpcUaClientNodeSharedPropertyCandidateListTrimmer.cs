/*
 * Reconciles a stored list of OPC UA client node candidates with a newly supplied list and keeps
 * the shared property bag in step. Trim first calls CompareListsAndUpdateEqualSharedProperties,
 * which sorts candidates into removals and additions. For a matched candidate whose direction,
 * data type and bit coding are unchanged, it copies the new settings into the old candidate in
 * place and renames that candidate's shared properties if its name changed. Trim then deletes each
 * removed candidate's properties through RemoveSp and drops it from the old list, then creates the
 * property group for each new candidate and adds it to the old list. The old list is updated in
 * place and becomes the current list. Each candidate owns a group named after it: Value,
 * StatusInfo, StatusString, Bad, Good, Uncertain, ServerTimestamp and SourceTimestamp, plus one
 * Value<i> per bit when bit coding is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.OpcUaClient
{
    public class OpcUaClientNodeSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists must be OpcUaClientNodeList instances, or the casts in the count logging
        /// throw before anything is changed. Removals run before additions. A candidate whose type
        /// changed is in both work lists, and its old property group, whose names the new group may
        /// reuse, is therefore deleted before the new group is created.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // List below, which will receive Candidates, that must be added to shared properties
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();

            // List below, which will receive Candidates, which must be removed from the old list
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();


            SimpleTrace.Error(string.Format("OPC UA Trimmer: OldListCount = {0}", ((OpcUaClientNodeList)oldList).Count));
            SimpleTrace.Error(string.Format("OPC UA Trimmer: NewListCount = {0}", ((OpcUaClientNodeList)newList).Count));

            // compare shared property candidate lists, remove or find new candidates
            OpcUaClientNodeSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            SimpleTrace.Error(string.Format("OPC UA Trimmer: RemoveCandidatesCount = {0}", RemoveCandidates.Count));
            SimpleTrace.Error(string.Format("OPC UA Trimmer: NewCandidatesCount = {0}", NewCandidates.Count));

            // Remove SPs
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Any exception here, such as a candidate that is not an OpcUaClientNode, is
                // swallowed by the empty catch. The candidate then stays in the old list. RemoveSp
                // handles its own failures, so these do not reach this catch.
                try
                {
                    // The cast is needed only for BitCoding and DataType, but it runs first, so a
                    // non-node candidate is skipped before any of its properties are removed.
                    OpcUaClientNode node = (OpcUaClientNode)candidate;
                    // These eight suffixes must match the names created in the add loop and
                    // renamed in the compare method. A name that is not in the bag is only logged
                    // by RemoveSp, and the remaining names are still removed.
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".Value");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".Bad");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".Good");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".ServerTimestamp");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".SourceTimestamp");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".StatusInfo");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".StatusString");
                    RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".Uncertain");

                    // The bit count follows the data type: BYTE 8, UINT16 16, UINT32 32, UINT64
                    // 64. Any other type leaves 0, so no per-bit properties are touched. For
                    // example, a UINT16 node named Pump removes Pump.Value<0> through
                    // Pump.Value<15>.
                    if (node.BitCoding)
                    {

                        int BitCount = 0;

                        if (node.DataType == OpcUaNodeDataTypes.BYTE)
                        {
                            BitCount = 8;
                        }
                        else
                        if (node.DataType == OpcUaNodeDataTypes.UINT16)
                        {
                            BitCount = 16;
                        }
                        else
                        if (node.DataType == OpcUaNodeDataTypes.UINT32)
                        {
                            BitCount = 32;
                        }
                        else
                        if (node.DataType == OpcUaNodeDataTypes.UINT64)
                        {
                            BitCount = 64;
                        }

                        // Removing the candidate from the old list comes after all its properties
                        // have been removed. It is skipped if an exception escaped earlier in this
                        // block.
                        for (int i = 0; i < BitCount; i++)
                        {
                            RemoveSp(candidate, spbag, cfac, candidate.GetName() + ".Value<" + i.ToString() + ">");
                        }
                    }
                    
                    // remove candidate from tag source candidate list
                    oldList.RemoveCandidate(candidate);
                }
                catch { }
            }
            SimpleTrace.Error(string.Format("OPC UA Trimmer: OldListCount after removing removed candidates = {0}", ((OpcUaClientNodeList)oldList).Count));

            // Additions. Only the Value property's result decides success. If AddSharedProperty
            // returns null, no other property is created and the candidate is not added to the old
            // list. It is then reported as new again by the next Trim, because the old list does
            // not contain it.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                try
                {
                    var node = (OpcUaClientNode)candidate;

                    // Value is the only fixed property given the candidate's receiving type and
                    // the receive handler. Its SPID is stored on the candidate.
                    var sp = spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Value", candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                    if (sp != null)
                    {
                        // put SPID to candidate
                        candidate.SetSPID(sp.SPID);

                        // The status and timestamp properties get fixed types, a null receiving
                        // type and no handler. Their return values are not checked.
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".StatusInfo", typeof(byte), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".StatusString", typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Bad", typeof(Boolean), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Good", typeof(Boolean), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Uncertain", typeof(Boolean), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".ServerTimestamp", typeof(DateTime), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + ".SourceTimestamp", typeof(DateTime), null, null, null, false, false);

                        // Same data-type-to-bit-count mapping as in the removal loop. Each bit
                        // property gets the candidate's sending and receiving types and the same
                        // handler as Value. A null result only writes to debug output, and the
                        // loop goes on to the next bit.
                        if (node.BitCoding)
                        {

                            int BitCount = 0;

                            if (node.DataType == OpcUaNodeDataTypes.BYTE)
                            {
                                BitCount = 8;
                            }
                            else
                            if (node.DataType == OpcUaNodeDataTypes.UINT16)
                            {
                                BitCount = 16;
                            }
                            else
                            if (node.DataType == OpcUaNodeDataTypes.UINT32)
                            {
                                BitCount = 32;
                            }
                            else
                            if (node.DataType == OpcUaNodeDataTypes.UINT64)
                            {
                                BitCount = 64;
                            }

                            for (int i = 0; i < BitCount; i++)
                            {
                                var spBit = spbag.AddSharedProperty(delcompid, candidate.GetName() + ".Value<" + i.ToString() + ">", candidate.GetTypeSending(), candidate.GetTypeReceiving(), receiveHandler, null, false, false);
                                if (spBit == null)
                                {
                                    System.Diagnostics.Debug.WriteLine("SP Bit == NULL....");
                                }
                            }
                        }

                        // add new candidate to the tag source candidate list
                        oldList.AddCandidate(candidate);
                    }
                }
                catch (Exception e)
                {
                    // An exception after Value was created leaves the properties made so far in
                    // the bag. The candidate is not added to the old list.
                    SimpleTrace.Error("OPC UA Client SP Trimmer: Error adding SPs - " + e.Message);
                }
            }
            SimpleTrace.Error(string.Format("OPC UA Trimmer: OldListCount after adding new candidates = {0}", ((OpcUaClientNodeList)oldList).Count));
        }

        /// <summary>
        /// Looks up one property by its internal name and deletes it first from the network, then
        /// from the bag. A missing name or an exception is only logged and never rethrown, so the
        /// caller can remove the rest of a group regardless.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // remove SP
                var sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }


        /// <summary>
        /// This function compares Candidates in the newlist with the equal candidate in the oldlist
        /// if the name of the shared property candidate is diffrent the 
        /// name of the shared property must also changed
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                                                                                     List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {

            // First pass, over the old list. A match in the new list is either updated in place or
            // marked for replacement. An old candidate with no match is marked for removal.
            IEnumerator itor = oldList.GetSharedPropertyCandidateListEnumerator();

            int IdenticalObjectsCount = 0;
            while (itor.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)itor.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    OpcUaClientNode newNode = null;
                    OpcUaClientNode oldNode = null;
                    try
                    {
                        // Counted before the casts, so a matched pair that later throws is still
                        // included in the logged count.
                        IdenticalObjectsCount++;

                        string oldName = oldCandidate.GetName();
                        string newName = newCandidate.GetName();

                        newNode = (OpcUaClientNode)newCandidate;
                        oldNode = (OpcUaClientNode)oldCandidate;

                        OpcNodeDataDirection newDataDirection = newNode.DataDirection;
                        OpcNodeDataDirection oldDataDirection = oldNode.DataDirection;

                        OpcUaNodeDataTypes newdt = newNode.DataType;
                        OpcUaNodeDataTypes oldDt = oldNode.DataType;

                        bool newBitCoding = newNode.BitCoding;
                        bool oldBitCoding = oldNode.BitCoding;

                        // A change in direction, data type or bit coding means the existing
                        // property group cannot be kept. The old candidate is scheduled for
                        // removal and the new one for creation.
                        if (newDataDirection != oldDataDirection
                            || newdt != oldDt
                            || newBitCoding != oldBitCoding)
                        {

                            // Remove items with different property types
                            RemoveCandidates.Add(oldCandidate);
                            NewCandidates.Add(newCandidate);
                        }
                        else
                        {

                            // property types are equal - copy from new candidate
                            oldCandidate.CopyFrom(newCandidate);

                            // After CopyFrom, the old node's bit coding and data type equal the
                            // new node's, so one bit count serves both name lists.
                            OpcUaClientNode oldMitNode = (OpcUaClientNode)oldCandidate;

                            if (oldName != newName)
                            {

                                // must rename shared properties
                                StringList oldnames = new StringList();
                                // Both lists are filled in the same order, so index i pairs an old
                                // name with its new name. For example, renaming Tank1 to Tank2
                                // with BYTE bit coding gives 16 pairs: eight fixed suffixes plus
                                // Tank1.Value<0> to Tank1.Value<7> mapped to Tank2.Value<0> to
                                // Tank2.Value<7>.
                                StringList newnames = new StringList();

                                oldnames.Add(oldName + ".Value");
                                oldnames.Add(oldName + ".Bad");
                                oldnames.Add(oldName + ".Good");
                                oldnames.Add(oldName + ".ServerTimestamp");
                                oldnames.Add(oldName + ".SourceTimestamp");
                                oldnames.Add(oldName + ".StatusInfo");
                                oldnames.Add(oldName + ".StatusString");
                                oldnames.Add(oldName + ".Uncertain");
                                newnames.Add(newName + ".Value");
                                newnames.Add(newName + ".Bad");
                                newnames.Add(newName + ".Good");
                                newnames.Add(newName + ".ServerTimestamp");
                                newnames.Add(newName + ".SourceTimestamp");
                                newnames.Add(newName + ".StatusInfo");
                                newnames.Add(newName + ".StatusString");
                                newnames.Add(newName + ".Uncertain");

                                if (oldMitNode.BitCoding)
                                {
                                    int BitCount = 0;

                                    if (oldMitNode.DataType == OpcUaNodeDataTypes.BYTE)
                                    {
                                        BitCount = 8;
                                    }
                                    else
                                    if (oldMitNode.DataType == OpcUaNodeDataTypes.UINT16)
                                    {
                                        BitCount = 16;
                                    }
                                    else
                                    if (oldMitNode.DataType == OpcUaNodeDataTypes.UINT32)
                                    {
                                        BitCount = 32;
                                    }
                                    else
                                    if (oldMitNode.DataType == OpcUaNodeDataTypes.UINT64)
                                    {
                                        BitCount = 64;
                                    }

                                    for (int i = 0; i < BitCount; i++)
                                    {
                                        oldnames.Add(oldName + ".Value<" + i.ToString() + ">");
                                        newnames.Add(newName + ".Value<" + i.ToString() + ">");
                                    }
                                }

                                for (int i = 0; i < oldnames.Count; i++)
                                {
                                    if (oldnames[i] != newnames[i])
                                    {
                                        string oldsname = oldnames[i];
                                        string newsname = newnames[i];
                                        // Each property is found by its old internal name and
                                        // renamed through the bag by SPID. A missing property only
                                        // produces a warning, and the remaining pairs are still
                                        // renamed.
                                        SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldsname);
                                        if (sp != null)
                                        {
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newsname);
                                        }
                                        else
                                        {
                                            SimpleTrace.Warning("Shared Property not found: " + oldsname);
                                        }
                                    }
                                }
                            }

                        }


                    }
                    catch (Exception e) 
                    {
                        // A failure here leaves the old candidate in the old list without
                        // scheduling it for removal or adding its replacement. Any CopyFrom or
                        // renames already done are kept.
                        SimpleTrace.Error("OPC UA Trimmer - Exception comparing old node " + oldNode.Name + " (" + oldNode.ExpandedNodeIdString + "): " + e.Message);
                    }
                }
                else
                {
                    // No matching candidate exists in the new list, so this node's properties are
                    // deleted in Trim.
                    RemoveCandidates.Add(oldCandidate);
                }
            }
            SimpleTrace.Error(string.Format("OPC UA Trimmer: IDenticalObjectsCount = {0}", IdenticalObjectsCount));
            // Second pass, over the new list. Every new candidate that the old list does not
            // contain is an addition. The first pass only changes candidates in place and never
            // adds or removes them from the old list, so these checks see the old list's original
            // membership.
            itor = newList.GetSharedPropertyCandidateListEnumerator();
            while (itor.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)itor.Current;
                // Contains decides membership by its own rules on the old list. Matched
                // candidates, including renamed ones updated by CopyFrom above, are not added
                // here.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
