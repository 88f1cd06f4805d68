/*
 * Brings the scene shared properties in line with a new scene list, keeping oldList as the
 * persistent list that ends up matching it. Each scene owns one point, named by
 * GetSpNameFromSceneName from the scene name and the SpNameSuffixSceneCall key. Trim first deletes
 * the points of scenes that GetRemovedCandidates reports and drops those scenes from oldList.
 * CompareListsAndUpdateEqualSharedProperties then updates kept scenes and renames a scene's point
 * when its name changed. Last, Trim creates points for scenes new to oldList and adds those scenes
 * to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Tools;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean.DigitalConcepts;


namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public class PhillipsHueScenesSharedPropertyCandidateListTrimmer
    {
        static public void Trim(Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid,
                              Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
                              Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate callSceneReciveHandler,
                              Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                              Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                              Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();


            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            #region new_list_phase1
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The point name must be built the same way as in the add step below, or RemoveSp
                // finds nothing and traces an error.
                PhillipsHueScene chan = (PhillipsHueScene)candidate;

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromSceneName(chan.Name, "SpNameSuffixSceneCall"));

                // RemoveCandidates is a separate list, so removing the candidate from oldList does
                // not disturb this loop.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
            #endregion

            #region new_list_phase1
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                PhillipsHueScene chan = (PhillipsHueScene)candidate;

                // The scene point has no value type and accepts DataPointBooleanValue or bool
                // writes, which go to callSceneReciveHandler. This call has no catch, so an
                // exception from the bag leaves Trim, and later scenes are neither created nor
                // added to oldList.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSceneName(chan.Name, "SpNameSuffixSceneCall"), null, new Type[] { typeof(Definitions.DataPoint.DataPointBooleanValue), typeof(bool) }, callSceneReciveHandler, null, false, false);
                oldList.AddCandidate(candidate);
            }
            #endregion
        }

        /// <summary>
        /// Deletes the named point from the network through cfac, then removes it from the bag. A
        /// missing name is traced as an error, and any exception is traced and swallowed, so the
        /// other scenes are still processed.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var exchange = spbag.GetSharedPropertyByInternalName(spName);
                if (exchange != null)
                {
                    cfac.DeleteSPFromNet(exchange);

                    spbag.RemoveSharedProperty(exchange);

                }
                else
                    SimpleTrace.Error("Philips Hue Scene Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (Exception x)
            {
                SimpleTrace.Error("Philips Hue Scene Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + x.Message);
            }
        }

        /// <summary>
        /// Walks oldList. A candidate that newList.GetCandidate matches takes over the new data
        /// through CopyFrom and keeps its object, and its point is renamed if its name changed. Old
        /// candidates without a match are appended to RemoveCandidates. Then newList entries for
        /// which oldList.Contains returns false go into NewCandidates.
        /// </summary>
        static private void CompareListsAndUpdateEqualSharedProperties(Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                                                                       Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                                                                       List<ISharedPropertyCandidate> NewCandidates,
                                                                       List<ISharedPropertyCandidate> RemoveCandidates,
                                                                       Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag)
        {
            #region findequalities
            Hashtable Swap = new Hashtable();

            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)it.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    PhillipsHueScene oldChan = (PhillipsHueScene)oldCandidate;
                    PhillipsHueScene newChan = (PhillipsHueScene)newCandidate;
                    // Both names are read before CopyFrom overwrites the old scene with the new
                    // one's data.
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    oldCandidate.CopyFrom(newCandidate);

                    if (oldName != newName)
                    {
                        // Each list holds exactly one name, so the loop below runs once.
                        StringList OldSPs = new StringList();
                        OldSPs.Add(HelperFunctions.GetSpNameFromSceneName(oldName, "SpNameSuffixSceneCall"));

                        StringList NewSPs = new StringList();
                        NewSPs.Add(HelperFunctions.GetSpNameFromSceneName(newName, "SpNameSuffixSceneCall"));

                        for (int i = 0; i < OldSPs.Count; i++)
                        {
                            if (OldSPs[i] != NewSPs[i])
                            {
                                Sydefen.Component.Definitions.Communication.SharedProperty spne = spbag.GetSharedPropertyByInternalName(OldSPs[i]);
                                if (spne != null)
                                {
                                    // When the new name is already taken, for example when two
                                    // scenes trade names, a direct rename would clash. In that
                                    // case the pair is recorded in Swap, keyed by the current
                                    // name; otherwise the point is renamed by SPID at once.
                                    if (spbag.ExistSharedProperty(NewSPs[i]))
                                    {
                                        Sydefen.Component.Definitions.SwapCandidate sc = Sydefen.Component.Definitions.SwapCandidate.Create(spne.SPID, spne.Name, (string)NewSPs[i]);

                                        Swap[spne.Name] = sc;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(spne.SPID, spne.Name, (string)NewSPs[i]);
                                }
                                else
                                    SimpleTrace.Warning("Shared Property not found: " + OldSPs[i]);
                            }
                        }
                    }
                }
                else
                    RemoveCandidates.Add(oldCandidate);
            }
            #endregion

            // Runs once, after all direct renames, with every clash collected; it is called even
            // when Swap is empty.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, Swap);

            #region NewCandidates
            // Entries for which oldList.Contains returns false become NewCandidates, which Trim
            // creates and adds to oldList.
            it = newList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)it.Current;

                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
            #endregion
        }

    }
}
