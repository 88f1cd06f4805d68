/*
 * Keeps a bag of shared properties in step with a changed list of Homematic system variables, each
 * of which owns a single point named from the variable plus the Value suffix. Trim deletes the
 * point of each candidate reported as removed, then lets the compare step update matched
 * candidates in place and rename their point, and finally gives each reported new candidate a
 * point typed by its GetTypeSending and adds it to oldList. oldList and spbag are changed in place
 * throughout.
 */
using System;
using System.Collections;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Base;
using Sydefen.Definitions.Homematic;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.BasicDataTypes;
using System.Collections.Generic;
using Sydefen.Definitions.Common;


namespace Sydefen.ComponentProvider.Components.Homematic
{
    public class HomematicSystemVariablesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// No handler is attached to the points created here. cfac is used only to delete points
        /// from the network.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
            foreach (ISharedPropertyCandidate item in RemoveCandidates)
            {
                HomematicSystemVariable hsv = (HomematicSystemVariable)item;
                // A failed removal is logged inside RemoveSp, and the candidate still leaves
                // oldList.
                RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromSystemVariables(hsv, "SpNameSuffixValue"));
                oldList.RemoveCandidate(item);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate item in NewCandidates)
            {
                HomematicSystemVariable hsv = (HomematicSystemVariable)item;
                // The point's type comes from the variable's own GetTypeSending, so variables of
                // different kinds get differently typed points.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSystemVariables(hsv, "SpNameSuffixValue"),
                                        hsv.GetTypeSending(), null, null, null, false, false);
                // The new-list instance itself joins oldList.
                oldList.AddCandidate(item);
            }

        }

        /// <summary>
        /// Deletes the named point from the network and then from the bag. A missing point or any
        /// exception is only logged, so the caller continues with the next candidate; if
        /// DeleteSPFromNet throws, the bag removal is skipped.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Homematic Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Homematic Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Matches each oldList entry against newList, copies new data into matched entries and
        /// renames their Value point when the name changed. A rename whose target name already
        /// exists in the bag is deferred to SwapNames. Every newList item that oldList does not
        /// contain is then reported in NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            var DuplicateNamesList = new Hashtable();

            IEnumerator enOld = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enOld.MoveNext())
            {
                ISharedPropertyCandidate itemOld = (ISharedPropertyCandidate)enOld.Current;
                ISharedPropertyCandidate itemNew = newList.GetCandidate(itemOld);
                if (itemNew != null)
                {
                    // The clones are taken before CopyFrom overwrites itemOld, so the old point
                    // name can still be derived.
                    HomematicSystemVariable oldHmVar = (HomematicSystemVariable)((HomematicSystemVariable)itemOld).Clone();
                    HomematicSystemVariable newHmVar = (HomematicSystemVariable)((HomematicSystemVariable)itemNew).Clone();

                    string oldName = itemOld.GetName();
                    string newName = itemNew.GetName();

                    itemOld.CopyFrom(itemNew);

                    if (oldName != newName)
                    {
                        StringList oldSPNameList = new StringList();
                        StringList newSPNameList = new StringList();

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromSystemVariables(oldHmVar, "SpNameSuffixValue"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromSystemVariables(newHmVar, "SpNameSuffixValue"));

                        // Each list holds one name, so the loop body runs at most once.
                        for (int i = 0; i < oldSPNameList.Count; i++)
                        {
                            if (oldSPNameList[i] != newSPNameList[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNameList[i]);
                                if (sp != null)
                                {
                                    // Example: two variables exchange names; the target name is
                                    // still held by the other variable's point, so the rename is
                                    // deferred to avoid a clash.
                                    if (spbag.ExistSharedProperty(newSPNameList[i]))
                                    {
                                        SwapCandidate dd = SwapCandidate.Create(sp.SPID, sp.Name, newSPNameList[i]);
                                        DuplicateNamesList[sp.Name] = dd;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNameList[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldSPNameList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(itemOld);
                }
            }

            // Runs after all direct renames, with every deferred pair collected.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, DuplicateNamesList);


            IEnumerator enNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (enNew.MoveNext())
            {
                ISharedPropertyCandidate item = (ISharedPropertyCandidate)enNew.Current;
                // Items that oldList does not report as contained become new candidates.
                if (!oldList.Contains(item))
                {
                    NewCandidates.Add(item);
                }
            }
        }
    }
}
