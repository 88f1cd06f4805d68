/*
 * Brings a bag of shared properties (SPs) in line with a fresh list of FrogBlue device candidates,
 * and uses the old list as the record of which SPs already exist. Trim first deletes the SPs of
 * candidates that SharedPropertyCandidateUtils reports as removed.
 * CompareListsAndUpdateEqualSharedProperties then walks the old list, updates matched candidates
 * in place, and adjusts or renames their SPs. Trim finally creates SPs for candidates found only
 * in the new list. Each channel owns an on/off SP plus either a value SP or shutter position and
 * slats SPs, while frogLink entries get none; oldList is changed throughout and carries the
 * result.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.FrogBlue;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.FrogBlue
{
    public class FrogBlueDevicesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// delcompid is passed through to every AddSharedProperty call, and cfac is used only when
        /// an SP is deleted from the network.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the compare step with candidates that oldList does not contain yet.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate rcand in RemoveCandidates)
            {
                var f = (FrogBlueDevice)rcand;

                // remove only channels; frogLink entries are not removed
                if (f.Type != "frogLink")
                {
                    // The same suffixes used when creating SPs rebuild the names here, so a
                    // channel's name and shutter flag decide which SPs are looked up.
                    RemoveSp(rcand.GetName(), spbag, cfac, HelperFunctions.GetSpName(f, "SpSuffixOnOff"));

                    if (f.IsShutter)
                    {
                        RemoveSp(rcand.GetName(), spbag, cfac, HelperFunctions.GetSpName(f, "SpSuffixShutterPos"));
                        RemoveSp(rcand.GetName(), spbag, cfac, HelperFunctions.GetSpName(f, "SpSuffixShutterSlats"));
                    }
                    else
                    {
                        RemoveSp(rcand.GetName(), spbag, cfac, HelperFunctions.GetSpName(f, "SpSuffixValue"));
                    }
                    // Only channels leave oldList; a removed frogLink entry stays in it.
                    oldList.RemoveCandidate(rcand);
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, delcompid, cfac);

            foreach (ISharedPropertyCandidate newcand in NewCandidates)
            {
                try
                {
                    // The cast and every SP creation sit inside the try, so a failure here is
                    // swallowed and the candidate still reaches AddCandidate below.
                    var f = (FrogBlueDevice)newcand;

                    // skip adding SP for frogLink
                    if (f.Type == "frogLink")
                    {
                        // continue also skips the AddCandidate below, so a new frogLink entry is
                        // not added to oldList.
                        continue;
                    }

                    // The on/off SP is bool-typed; value, position and slats SPs are int-typed.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(f, "SpSuffixOnOff"), typeof(bool), null, null, null, false, false);

                    if (f.IsShutter)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(f, "SpSuffixShutterPos"), typeof(int), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(f, "SpSuffixShutterSlats"), typeof(int), null, null, null, false, false);
                    }
                    else
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(f, "SpSuffixValue"), typeof(int), null, null, null, false, false);
                    }
                }
                catch { }

                oldList.AddCandidate(newcand);
            }
        }

        /// <summary>
        /// Looks the SP up by internal name, deletes it from the network through the facade first
        /// and only then drops it from the bag; a missing SP or any exception is traced and never
        /// rethrown.
        /// </summary>
        private static void RemoveSp(string nameOfChannel, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var oldSp = spbag.GetSharedPropertyByInternalName(spName);

                if (oldSp != null)
                {
                    cfac.DeleteSPFromNet(oldSp);
                    spbag.RemoveSharedProperty(oldSp);
                }
                else
                {
                    // A missing SP is not treated as fatal; removal of the channel's other SPs
                    // continues.
                    SimpleTrace.Error("FrogBlue Trimmer - Remove Error for channel " + nameOfChannel + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("FrogBlue - Remove Exception for channel " + nameOfChannel + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Appends old candidates with no counterpart to RemoveCandidates and new ones absent from
        /// oldList to NewCandidates, and updates matched pairs in place.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, GetComponentIDDelegate delcompid, IComponentCommunicationFacade cfac)
        {
            // Maps an SP's current name to a SwapCandidate for renames whose target name is
            // already taken.
            Hashtable NewNames = new Hashtable();

            IEnumerator en = oldList.GetSharedPropertyCandidateListEnumerator();
            while (en.MoveNext())
            {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)en.Current;
                // null means the new list holds no counterpart for this old candidate.
                ISharedPropertyCandidate ncand = newList.GetCandidate(cand);

                if (ncand != null)
                {
                    StringList eqspold = new StringList();
                    StringList eqspnew = new StringList();

                    // Cloned because cand is overwritten by CopyFrom below, and the old name and
                    // shutter flag are still needed to build the old SP names.
                    var CandidateOld = (FrogBlueDevice)((FrogBlueDevice)cand).Clone();
                    var NewCandidate = (FrogBlueDevice)ncand;

                    var nameOld = cand.GetName();
                    var nameNew = ncand.GetName();

                    // A channel that stops being a shutter loses its position and slats SPs and
                    // gains a value SP under its new name; its on/off SP is kept.
                    if (CandidateOld.IsShutter && !NewCandidate.IsShutter)
                    {
                        RemoveSp(CandidateOld.GetName(), spbag, cfac, HelperFunctions.GetSpName(CandidateOld, "SpSuffixShutterPos"));
                        RemoveSp(CandidateOld.GetName(), spbag, cfac, HelperFunctions.GetSpName(CandidateOld, "SpSuffixShutterSlats"));
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(NewCandidate, "SpSuffixValue"), typeof(int), null, null, null, false, false);
                    }
                    else if (NewCandidate.IsShutter && !CandidateOld.IsShutter)
                    {
                        // The reverse switch drops the value SP and creates position and slats
                        // SPs.
                        RemoveSp(CandidateOld.GetName(), spbag, cfac, HelperFunctions.GetSpName(CandidateOld, "SpSuffixValue"));
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(NewCandidate, "SpSuffixShutterPos"), typeof(int), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(NewCandidate, "SpSuffixShutterSlats"), typeof(int), null, null, null, false, false);
                    }
                    

                    // cand stays the object held in oldList, so the later Contains check sees it
                    // as already known.
                    cand.CopyFrom(ncand);

                    // updating SP
                    if (!nameOld.Equals(nameNew))
                    {
                        // Old and new names are listed in the same order, on/off first, so equal
                        // indexes refer to the same role.
                        eqspold.Add(HelperFunctions.GetSpName(CandidateOld, "SpSuffixOnOff"));

                        if (CandidateOld.IsShutter)
                        {
                            eqspold.Add(HelperFunctions.GetSpName(CandidateOld, "SpSuffixShutterPos"));
                            eqspold.Add(HelperFunctions.GetSpName(CandidateOld, "SpSuffixShutterSlats"));
                        }
                        else
                        {
                            eqspold.Add(HelperFunctions.GetSpName(CandidateOld, "SpSuffixValue"));
                        }

                        eqspnew.Add(HelperFunctions.GetSpName(NewCandidate, "SpSuffixOnOff"));

                        if (NewCandidate.IsShutter)
                        {
                            eqspnew.Add(HelperFunctions.GetSpName(NewCandidate, "SpSuffixShutterPos"));
                            eqspnew.Add(HelperFunctions.GetSpName(NewCandidate, "SpSuffixShutterSlats"));
                        }
                        else
                        {
                            eqspnew.Add(HelperFunctions.GetSpName(NewCandidate, "SpSuffixValue"));
                        }

                        // Pairs stop at the shorter list; for example, a shutter with three old
                        // names becoming a plain channel with two new names compares only indexes
                        // 0 and 1.
                        for (int i = 0; i < eqspold.Count && i < eqspnew.Count; i++)
                        {
                            if (eqspold[i] != eqspnew[i])
                            {
                                var sp = spbag.GetSharedPropertyByInternalName(eqspold[i]);

                                if (sp != null)
                                {
                                    // Renaming directly onto a name that is still taken is
                                    // avoided; the rename is queued and keyed by the SP's current
                                    // name instead.
                                    if (spbag.ExistSharedProperty(eqspnew[i]))
                                    {
                                        var sc = SwapCandidate.Create(sp.SPID, sp.Name, eqspnew[i]);
                                        NewNames[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the SP keeps its SPID and
                                        // takes the new name at once.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, eqspnew[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + eqspold[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Old candidates with no match are appended here, after Trim's removal loop
                    // has already run.
                    RemoveCandidates.Add(cand);
                }
            }

            // Runs once, after every pair has been checked, so all queued renames are handed over
            // together.
            SharedPropertyCandidateUtils.SwapNames(spbag, NewNames);

            en = newList.GetSharedPropertyCandidateListEnumerator();
            while (en.MoveNext())
            {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)en.Current;

                // Contains is checked against oldList after the CopyFrom updates, so only
                // candidates without an old counterpart are picked up as new.
                if (!oldList.Contains(cand))
                {
                    NewCandidates.Add(cand);
                }
            }
        }
    }
}
