/*
 * Keeps four shared properties per panel, for red, green, blue and blink, in step with a changed
 * list of panel candidates. Trim first takes out the old panels that the helper reports as
 * removed, deleting their points and dropping them from the old list. The comparison then walks
 * the remaining old panels and copies data from each matching new panel. It renames the points of
 * renamed panels directly or through one swap pass and collects the new panels the old list lacks.
 * Trim finally registers four points for each new panel and adds it to the old list, which serves
 * as the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Nanoleaf;
using Sydefen.Definitions;
using System.Collections;

namespace Sydefen.ComponentProvider.Components.Nanoleaf
{
    // The panel of the definitions, not the namespace of the Panel component beside this one.
    using Panel = Sydefen.Definitions.Nanoleaf.Panel;

    /// <summary>
    /// The class holds no state; every call works only on the lists, bag and facade passed to Trim,
    /// and oldList is changed in place.
    /// </summary>
    public class PanelsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each colour channel gets its own callback; which callback a point receives depends only
        /// on the channel suffix used for its name.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RedTrigger,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate GreenTrigger,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate BlueTrigger,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate BlinkTrigger,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // NewCandidates is filled by the comparison, while RemoveCandidates is filled here
            // before the comparison runs.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                // The cast assumes every removed candidate is a Panel; any other type throws
                // InvalidCastException.
                Panel p = (Panel)rc;

                // Names come from the panel's name as stored in the old list. Because RemoveSp
                // logs and continues when a point is missing, a panel with only some of its four
                // points is still dropped from the list.
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Red"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Green"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Blue"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Blink"));

                // Once the panel is out of oldList, the comparison below does not walk it, so its
                // old names play no part in renaming.
                oldList.RemoveCandidate(rc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            foreach (ISharedPropertyCandidate nc in NewCandidates)
            {
                Panel p = (Panel)nc;

                // All four points are declared with a type array holding byte and have no own
                // value type; they differ only in name suffix and callback.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Red"), null, new Type[] { typeof(byte) }, RedTrigger, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Green"), null, new Type[] { typeof(byte) }, GreenTrigger, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Blue"), null, new Type[] { typeof(byte) }, BlueTrigger, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromPanelChannel(p.Name, "Blink"), null, new Type[] { typeof(byte) }, BlinkTrigger, null, false, false);

                // The instance from newList itself joins oldList, so the next Trim call compares
                // against it.
                oldList.AddCandidate(nc);
            }

        }

        /// <summary>
        /// Looks the point up by internal name; a missing point or any exception is written to the
        /// error trace with the channel and point name and is not rethrown, so the remaining
        /// channels are still processed.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                if (sp != null)
                {
                    // The point is deleted from the network while the bag still holds it, and only
                    // then removed from the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Nanoleaf Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Nanoleaf Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Decides for each panel still in oldList whether it is kept and possibly renamed. Pending
        /// swaps are applied before new panels are collected, so the names they need are settled
        /// first.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid)
        {
            /*
             * Das was hier passiert im Detail:
             * 
             * Prinzipiell werden alle alten Candidate Listen abgelaufen. Zu jedem Candiadte muss nun entschieden werden ob:
             *  - der Candidate noch in der neunen enthalten ist (und damit aktualisiert wird)
             *  - der Candidate dann nicht mehr vorhanden ist (in der neuen List)
             */

            Hashtable swapPropertyTable = new Hashtable();
            // oldList is only read during this loop; CopyFrom changes the candidates, not the
            // list.
            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();

            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)enumerator.Current;

                //Look for identic Candidate in New list
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newList.GetCandidate(oldCandidate);

                if (newCandidate != null)
                {
                    //Copy and trim Candidates from preset and new
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    // The names are read before the copy so the existing points can still be found
                    // under the old name afterwards.
                    oldCandidate.CopyFrom(newCandidate);

                    if (oldName != newName)
                    {
                        // Both lists line up by index: entry i of each belongs to the same
                        // channel, in the order Red, Green, Blue, Blink.
                        StringList stdSpNames = new StringList();
                        StringList newSpNames = new StringList();
                        stdSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(oldName, "Red"));
                        stdSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(oldName, "Green"));
                        stdSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(oldName, "Blue"));
                        stdSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(oldName, "Blink"));

                        newSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(newName, "Red"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(newName, "Green"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(newName, "Blue"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromPanelChannel(newName, "Blink"));

                        for (int i = 0; i < stdSpNames.Count; i++)
                        {
                            // A channel whose derived name is unchanged needs no rename.
                            if (stdSpNames[i] != newSpNames[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(stdSpNames[i]);

                                if (sp != null)
                                {
                                    // If panels "P1" and "P2" trade names, the name derived from
                                    // "P2" and "Red" is still held by P2's point when P1 is
                                    // handled, so a direct rename would clash. The change is
                                    // parked in the table and done by SwapNames once all panels
                                    // were seen; otherwise the point is renamed at once.
                                    if (spbag.ExistSharedProperty(newSpNames[i]))
                                    {
                                        //Swap Name
                                        SwapCandidate swapTemp = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                        // Keyed by the current point name, so each point has at
                                        // most one pending swap; a later entry under the same name
                                        // replaces the earlier one.
                                        swapPropertyTable[sp.Name] = swapTemp;
                                    }
                                    else
                                    {
                                        //Directly Rename, new not present
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                                    }
                                }
                                else
                                {
                                    // Only logged: the panel keeps its new data but gets no point
                                    // under the new name for this channel.
                                    SimpleTrace.Warning("Shared Property not found: " + stdSpNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Not identical, because not present in both lists --> remove
                    RemoveCandidates.Add(oldCandidate);
                }               
            }

            // Runs once, after every direct rename of the loop above.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapPropertyTable);

            //Final loop AFTER the swap procesing has ended, thus the timing is proper and new sp candidates may be created
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();

            while(enumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)enumerator.Current;

                // A panel counts as new when oldList.Contains finds no match for it; kept panels
                // were already updated above.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }           
        }
    }
}
