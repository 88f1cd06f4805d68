/*
 * Keeps a bag of shared properties in step with a changed list of Homematic programs, where each
 * program owns three points whose names come from the program plus the Active, ActiveState and
 * Trigger suffixes. Trim first deletes the points of candidates reported as removed and drops them
 * from oldList. It then lets CompareListsAndUpdateEqualSharedProperties update matched candidates
 * in place and rename their points. Last, the candidates reported as new get three fresh points
 * and join oldList. oldList and spbag are changed in place throughout, and renames rely on running
 * after the deletions.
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
    public class HomematicProgramsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The two handlers are attached only to points created here; points of existing programs
        /// keep whatever they already had. cfac is used only to delete points from the network.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activeHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
            foreach (ISharedPropertyCandidate item in RemoveCandidates)
            {
                HomematicProgram hmPr = (HomematicProgram)item;
                // Each removal is attempted even if an earlier one failed, because RemoveSp logs
                // instead of throwing.
                RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixActive"));
                RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixActiveState"));
                RemoveSp(item, spbag, cfac, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixTrigger"));
                // The candidate leaves oldList even when some of its points could not be removed.
                oldList.RemoveCandidate(item);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate item in NewCandidates)
            {
                HomematicProgram hmPr = (HomematicProgram)item;
                // Active gets Boolean in the type array with activeHandler, ActiveState gets
                // Boolean in the single-type slot with no handler, and Trigger gets Object in the
                // type array with triggerHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixActive"), null, new Type[] { typeof(System.Boolean) },
                                        activeHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixActiveState"), typeof(System.Boolean), null,
                                        null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromProgram(hmPr, "SpNameSuffixTrigger"), null, new Type[] { typeof(System.Object) },
                                        triggerHandler, null, false, false);
                // The new-list instance itself is added, so oldList and newList then share that
                // object.
                oldList.AddCandidate(item);
            }
        }

        /// <summary>
        /// Looks the point up by internal name, deletes it from the network and then from the bag.
        /// Any exception is caught and logged with the candidate name, so callers never see a
        /// failure; if DeleteSPFromNet throws, the bag removal is skipped.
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
        /// Walks oldList once and matches each entry against newList through GetCandidate. Matched
        /// entries take the new data through CopyFrom. When the name changed, each of the three
        /// point names is renamed at once, or later through SwapNames if the target name is already
        /// taken in the bag. Every newList item that oldList does not contain is then reported in
        /// NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by the current point name; a second entry with the same key replaces the
            // first.
            var DuplicateNamesList = new Hashtable();

            IEnumerator enOld = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enOld.MoveNext())
            {
                ISharedPropertyCandidate itemOld = (ISharedPropertyCandidate)enOld.Current;
                ISharedPropertyCandidate itemNew = newList.GetCandidate(itemOld);
                if (itemNew != null)
                {
                    // Clones are taken before CopyFrom overwrites itemOld, so the old point names
                    // can still be derived from the old state.
                    HomematicProgram oldHmPr = (HomematicProgram)((HomematicProgram)itemOld).Clone();
                    HomematicProgram newHmPr = (HomematicProgram)((HomematicProgram)itemNew).Clone();

                    string oldName = itemOld.GetName();
                    string newName = itemNew.GetName();

                    itemOld.CopyFrom(itemNew);

                    if (oldName != newName)
                    {
                        StringList oldSPNameList = new StringList();
                        StringList newSPNameList = new StringList();

                        oldSPNameList.Add(HelperFunctions.GetSpNameFromProgram(oldHmPr, "SpNameSuffixActive"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromProgram(oldHmPr, "SpNameSuffixActiveState"));
                        oldSPNameList.Add(HelperFunctions.GetSpNameFromProgram(oldHmPr, "SpNameSuffixTrigger"));

                        newSPNameList.Add(HelperFunctions.GetSpNameFromProgram(newHmPr, "SpNameSuffixActive"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromProgram(newHmPr, "SpNameSuffixActiveState"));
                        newSPNameList.Add(HelperFunctions.GetSpNameFromProgram(newHmPr, "SpNameSuffixTrigger"));

                        // Both lists are filled in the same suffix order, so index i pairs the old
                        // and new name of the same point; only names that differ are touched.
                        for (int i = 0; i < oldSPNameList.Count; i++)
                        {
                            if (oldSPNameList[i] != newSPNameList[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNameList[i]);
                                if (sp != null)
                                {
                                    // Example: programs A and B exchange names. A's Active point
                                    // must take a name that B's Active point still holds, so the
                                    // rename is deferred instead of clashing; renames to free
                                    // names happen immediately.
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
            // Runs only after the whole old list is walked, so every conflicting rename is
            // collected before any of them is performed.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, DuplicateNamesList);


            IEnumerator enNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (enNew.MoveNext())
            {
                ISharedPropertyCandidate item = (ISharedPropertyCandidate)enNew.Current;
                // Matched items were copied into oldList's existing entries above; only items that
                // oldList does not report as contained become new candidates.
                if (!oldList.Contains(item))
                {
                    NewCandidates.Add(item);
                }
            }
        }

    }
}
