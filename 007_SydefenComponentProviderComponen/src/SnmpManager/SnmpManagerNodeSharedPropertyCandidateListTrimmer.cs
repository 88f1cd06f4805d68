/*
 * Reconciles an SNMP manager's stored list of MIB-node candidates with an edited list, keeping the
 * shared-property bag and the network in step. Trim first calls
 * CompareListsAndUpdateEqualSharedProperties, which walks the old list, updates matching nodes in
 * place (resizing tables, renaming properties) and sorts the rest into nodes to remove and nodes
 * to add. Trim then deletes the properties of removed nodes, drops them from the old list, creates
 * properties for added nodes and appends them, so the old list ends as the current state.
 * Properties are found by internal name: a leaf's Fqn, or Fqn plus "#" and index for each table
 * entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Snmp;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions.SharedPropertyCandidate;
using static Sydefen.Component.Definitions.Communication.SharedProperty;

namespace Sydefen.ComponentProvider.Components.SnmpManager
{
    public class SnmpManagerNodeSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Mutates oldList in place; both lists must hold SnmpMibNode items, since every candidate
        /// is cast to that type.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step: nodes needing fresh shared properties, and old nodes
            // whose properties must go.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            //select all candidates, that are equal in both list updating new candidates
            //and find all that are in the new list again
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, receiveHandler, delcompid, cfac, spbag);

            SnmpMibNodeList revertList = new SnmpMibNodeList();
            foreach (SnmpMibNode node in ((SnmpMibNodeList)oldList).Values)
            {
                revertList.AddCandidate(node);
            }

            // Removals run before additions because deletion looks properties up by name; if a
            // type-changed node were re-added first, its new properties would carry the same names
            // and be deleted here.
            foreach (ISharedPropertyCandidate cand in RemoveCandidates)
            {
                // A cast failure here is not caught and aborts the rest of Trim.
                SnmpMibNode node = (SnmpMibNode)cand;
                switch (node.ObjectType)
                {
                    case SnmpObjectType.Table:
                        // A table with Fqn "a.b" and NoOfEntries 3 owns "a.b#0", "a.b#1" and
                        // "a.b#2"; each is deleted from the network and then from the bag.
                        for (int t = 0; t < node.NoOfEntries; t++)
                        {
                            string nameTo = node.Fqn + "#" + t.ToString();
                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(nameTo);
                            if (sp != null)
                            {
                                cfac.DeleteSPFromNet(sp);
                                spbag.RemoveSharedProperty(sp);
                            }
                        }
                        break;

                    case SnmpObjectType.Leaf:
                        string name = node.Fqn;
                        SharedProperty sp2 = spbag.GetSharedPropertyByInternalName(name);
                        if (sp2 != null)
                        {
                            cfac.DeleteSPFromNet(sp2);
                            spbag.RemoveSharedProperty(sp2);
                        }
                        break;
                }
                // Any other object type, such as a module, owns no properties and is only dropped
                // from the list.
                oldList.RemoveCandidate(cand);
            }

            foreach (ISharedPropertyCandidate cand in NewCandidates)
            {
                try
                {

                    SnmpMibNode node = (SnmpMibNode)cand;
                    // Unselected nodes, modules and not-accessible nodes get no properties but
                    // still join the old list below.
                    if (node.Selected && (node.ObjectType != SnmpObjectType.Module) && (node.AccessType != Access.NotAccesible))
                    {
                        SharedProperty sp = null;
                        string name = node.Fqn;
                        switch (node.ObjectType)
                        {
                            case SnmpObjectType.Table:

                                for (int t = 0; t < node.NoOfEntries; t++)
                                {
                                    // Only the last entry's property stays in sp, so a table's
                                    // candidate records that entry's SPID; with zero entries sp
                                    // stays null and no SPID is set.
                                    sp = spbag.AddSharedProperty(delcompid, name + "#" + t.ToString(), cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler, null,false, false);
                                }
                                break;

                            case SnmpObjectType.Leaf:
                                sp = spbag.AddSharedProperty(delcompid, name, cand.GetTypeSending(), cand.GetTypeReceiving(), receiveHandler, null, false,false);
                                break;
                        }
                        if (sp != null)
                        {
                            cand.SetSPID(sp.SPID);
                        }
                    }
                    // Skipped if anything above throws, so a node whose property creation fails is
                    // left out of the stored list.
                    oldList.AddCandidate(cand);
                }
                catch (Exception) //if add fails don't take it
                {

                }
            }
        }

        /// <summary>
        /// Matching nodes with the same type and selection are updated without recreating their
        /// properties; all others are routed into the two output lists for Trim to process.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac, ISharedPropertyBag spbag)
        {
            Hashtable swapCandidates = new Hashtable();

            SnmpMibNodeList revertList = new SnmpMibNodeList();
            foreach (SnmpMibNode node in ((SnmpMibNodeList)oldList).Values)
            {
                revertList.AddCandidate((ISharedPropertyCandidate)node.Clone());
            }


            //update all candidates present in both lists with the new values,
            //but the names and fqn remain the old ones
            IEnumerator e1 = oldList.GetSharedPropertyCandidateListEnumerator();
            while (e1.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)e1.Current;
                // Null means the node no longer exists in the edited list.
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate != null)
                {

                    StringList OldInternalNames = new StringList();
                    StringList NewInternalNames = new StringList();
                    //use fqn to make internal names from new name if names exists and are different for all entries set the fqn and name of the new value
                    SnmpMibNode oldNode = (SnmpMibNode)oldcandidate;
                    SnmpMibNode newNode = (SnmpMibNode)newcandidate;

                    string oldname = oldNode.Fqn;
                    string newname = newNode.Fqn;

                    SnmpValueTypes oldtype = oldNode.Type;
                    SnmpValueTypes newtype = newNode.Type;

                    int oldnoe = oldNode.NoOfEntries;
                    int newnoe = newNode.NoOfEntries;

                    // A changed value type or selection flag cannot be patched in place, so the
                    // old properties are dropped and the node is rebuilt from scratch.
                    if ((oldtype != newtype) || (oldNode.Selected != newNode.Selected))
                    {
                        //different type -> update sp
                        RemoveCandidates.Add(oldcandidate);
                        NewCandidates.Add(newcandidate);
                    }
                    else
                    {
                        // Entry counts and names were read before this call, so the comparisons
                        // below use the pre-update values.
                        oldcandidate.CopyFrom(newcandidate); //type is grayed update other fields

                        if (oldNode.ObjectType == SnmpObjectType.Table)
                        {
                            if (oldnoe > newnoe)
                            {
                                // Shrinking a table from 5 to 3 entries deletes entries #3 and #4;
                                // entries #0 to #2 are kept.
                                for (int t = newnoe; t < oldnoe; t++)
                                {
                                    string nameTo = oldNode.Fqn + "#" + t.ToString();
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(nameTo);
                                    if (sp != null)
                                    {
                                        cfac.DeleteSPFromNet(sp);
                                        spbag.RemoveSharedProperty(sp);
                                    }
                                }
                            }
                            else if (newnoe > oldnoe)
                            {
                                // Growing from 3 to 5 adds #3 and #4 under the new Fqn; existing
                                // entries are renamed below if the Fqn changed.
                                for (int t = oldnoe; t < newnoe; t++)
                                {
                                    SharedProperty sp = null;
                                    string nameTo = newNode.Fqn + "#" + t.ToString();
                                    sp = spbag.AddSharedProperty(delcompid, nameTo, newcandidate.GetTypeSending(), newcandidate.GetTypeReceiving(), receiveHandler, null, false, false);
                                }
                            }
                        }

                        // Builds parallel lists of old and new internal names, one pair per table
                        // entry or a single pair for a leaf.
                        if (oldname != newname)
                        {
                            if (oldNode.ObjectType == SnmpObjectType.Table)
                            {
                                for (int t = 0; t < oldNode.NoOfEntries; t++)
                                {
                                    OldInternalNames.Add(oldname + "#" + t.ToString());
                                    NewInternalNames.Add(newname + "#" + t.ToString());
                                }
                            }
                            else
                            {
                                OldInternalNames.Add(oldname);
                                NewInternalNames.Add(newname);
                            }
                        }

                        for (int t = 0; t < OldInternalNames.Count; t++)
                        {
                            if (OldInternalNames[t] != NewInternalNames[t])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(OldInternalNames[t]);
                                if (sp != null)
                                {
                                    // Renaming onto a name still held by another property would
                                    // overwrite it, so such renames are collected and applied
                                    // together after the loop.
                                    if (spbag.ExistSharedProperty(NewInternalNames[t]))
                                    {
                                        //has to be swapped because an overwrite would loose the sp behind it
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, NewInternalNames[t]);
                                        // Keyed by the current name, so a second rename of the
                                        // same property replaces the earlier entry.
                                        swapCandidates[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        //change name
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NewInternalNames[t]);
                                    }
                                }
                                else
                                {
                                    // The rename is skipped; the node's other fields are still
                                    // updated.
                                    SimpleTrace.Warning("Shared Property not found: " + OldInternalNames[t]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A node missing from the edited list loses its properties in Trim.
                    RemoveCandidates.Add(oldcandidate);
                }
            }

            //swap names in old sps
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);

            //find all new candidates
            IEnumerator e2 = newList.GetSharedPropertyCandidateListEnumerator();
            while (e2.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)e2.Current;
                // Runs before Trim removes anything, so oldList still holds every old node here;
                // only nodes with no counterpart in the old list are added.
                if (!oldList.Contains(newcandidate))
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
