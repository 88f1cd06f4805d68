/*
 * Brings an existing list of EVIS user candidates in line with a freshly built one, keeping the
 * old list object and updating it in place. Trim drives the work in a fixed order: it drops
 * candidates the utility reports as removed, then CompareListsAndUpdateEqualSharedProperties
 * copies fresh data into matching candidates and collects candidates that are not yet present, and
 * finally Trim appends those. Shared property names tied to a renamed candidate are changed in the
 * bag, and names that already exist are routed through the utility's swap step. RemoveSp deletes a
 * single shared property from the network and then from the bag.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EVIS;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.EVIS
{
    public class EVISUserSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists is cast to EVISUser along the way, so any other candidate
        /// type makes the cast throw.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
            ISharedPropertyBag spbag,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade cfac,
            EVISScannerList readerList)
        {
            // Filled by the comparison step and applied only after it returns, so oldList is not
            // enlarged while its own enumerator is running.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate can in RemoveCandidates)
            {
                EVISUser user = (EVISUser)can;
                oldList.RemoveCandidate(can);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, readerList);

            // These are the new-list candidates for which oldList.Contains was false after the
            // matching candidates had been updated.
            foreach (ISharedPropertyCandidate can in NewCandidates) // jetzt die neuen zu hinzufügenden Kanäle holen
            {
                EVISUser user = (EVISUser)can;
                oldList.AddCandidate(can);
            }
        }

        /// <summary>
        /// Deletes from the network before removing from the bag. An unknown name, or any exception
        /// from either call, is only traced, so the caller never sees a failure.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp); // remove from component
                }
                else
                {
                    SimpleTrace.Error("EVIS Scanner Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("EVIS Scanner Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// For example, if old holds B and new holds a renamed B' that GetCandidate matches to B,
        /// plus C, then B takes B's new data and C goes into NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag, 
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid,
            EVISScannerList readerList)
        {
            // Keyed by the current shared property name. A second rename from the same name would
            // overwrite the earlier entry.
            Hashtable spNameSwapTable = new Hashtable();

            IEnumerator ol = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ol.MoveNext())
            {
                // vergleiche alle alten mit den neuen Kanälen
                // ist der alte Kanal nicht im New List enthalten, kommt er in die Löschliste
                ISharedPropertyCandidate oldcan = (ISharedPropertyCandidate)ol.Current; 
                // The match decides identity, so a candidate whose name changed is still paired
                // with its old entry here.
                ISharedPropertyCandidate newcan = newList.GetCandidate(oldcan);
                if (newcan != null)
                {
                    string oldCanName = oldcan.GetName();
                    string newCanName = newcan.GetName();

                    string oldUserId = ((EVISUser)oldcan).UserId;
                    string newUserId= ((EVISUser)newcan).UserId;

                    int oldReaderId = ((EVISUser)oldcan).ReaderId;
                    int newReaderId = ((EVISUser)newcan).ReaderId;

                    // Names are read before this copy because afterwards oldcan would report the
                    // new name and the rename check could never fire.
                    oldcan.CopyFrom(newcan);

                    if (oldCanName != newCanName)
                    {
                        StringList oldSpNameList = new StringList();
                        StringList newSpNameList = new StringList();

                                // SPs umbenennen?
                                for (int i1 = 0; i1 < oldSpNameList.Count; i1++)
                                {
                                    // Both lists are indexed in step, so each entry must have a
                                    // partner at the same position in the other list.
                                    if (oldSpNameList[i1] != newSpNameList[i1])
                                    {
                                        // i1 ist der gleiche Index von Old und New - also entsprechen sich direkt die Elemente
                                        SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNameList[i1]);
                                        if (sp != null)
                                        {
                                            // Renaming straight onto a name that is still in use
                                            // would clash, so the change is deferred to the swap
                                            // table.
                                            if (spbag.ExistSharedProperty(newSpNameList[i1]))
                                            {
                                                SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSpNameList[i1]);
                                                spNameSwapTable[sp.Name] = sc;
                                            }
                                            else
                                            {
                                                // Safe to rename at once because no shared property
                                                // in the bag holds the target name yet.
                                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNameList[i1]);
                                            }
                                        }
                                        else
                                        {
                                            SimpleTrace.Warning("Shared Property not found: " + oldSpNameList[i1]);
                                        }
                                    }
                                }
                    }
                }
                else
                {
                    // newList does not contain the candidate - remove it
                    RemoveCandidates.Add(oldcan);
                }
            }

            // swap all sp-names with temporary generated names (because of conflicts)
            SharedPropertyCandidateUtils.SwapNames(spbag, spNameSwapTable);



            // search for new channels
            // jetzt die neuen Kanäle holen
            IEnumerator nl = newList.GetSharedPropertyCandidateListEnumerator();
            while (nl.MoveNext())
            {
                ISharedPropertyCandidate newcan = (ISharedPropertyCandidate)nl.Current; 
                // Checked against oldList after its candidates took their new data, so an updated
                // candidate is not counted as new.
                if (!oldList.Contains(newcan))
                {
                    NewCandidates.Add(newcan); 
                  }
            }
        }
    }
}
