/*
 * Brings a stored list of WAGO PFC channel candidates in line with a newly read list, and keeps
 * the shared-property bag's points in step with it. Trim first drops old channels that are missing
 * from the new list or whose bit-access count changed, deleting their points from the network and
 * the bag. It then matches the remaining old channels to new ones, copies the new data into the
 * old objects, and renames their points when a channel name changed. Renames whose target name is
 * already taken are collected and applied together as a swap. Channels found only in the new list
 * get fresh points and join the old list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.WagoPfc
{
    /// <summary>
    /// Holds no state; all work goes through static methods acting on the lists and bag passed in.
    /// </summary>
    public class WagoPfcChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists must be a WagoPfcChannel, since the code casts without
        /// checking. The old list is changed in place, while the new list is only read.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list, or whose bit-access count changed, lose their points first, before a kept channel can take over their names.
            IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Removing channels whose bit-access count changed means the later rename step
                // never has to handle a change in the number of points a channel owns.
                if (keptCandidate == null || ((WagoPfcChannel)keptCandidate).GetBitAccessCount() != ((WagoPfcChannel)removedCandidate).GetBitAccessCount())
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // Removal runs in its own loop after enumeration ends, so oldList is not changed while
            // its enumerator is active.
            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                WagoPfcChannel ch = (WagoPfcChannel)rc;
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetMainChannelName(rc.GetName()));
                // A channel owns one main point plus one point per bit access, indexed from 0 to
                // count-1; a count of 2 gives three points.
                for (int i = 0; i < ch.GetBitAccessCount(); i++)
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetBitAccessChannelName(rc.GetName(), i));
                }
                oldList.RemoveCandidate(rc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            foreach (ISharedPropertyCandidate c in NewCandidates)
            {
                WagoPfcChannel ch = (WagoPfcChannel)c;

                // Only the main point gets a receiving type and the receive handler.
                spbag.AddSharedProperty(
                    delcompid,
                    HelperFunctions.GetMainChannelName(c.GetName()),
                    c.GetTypeSending(),
                    c.GetTypeReceiving(),
                    receiveHandler,
                    null,
                    false,
                    false);

                for (int i = 0; i < ch.GetBitAccessCount(); i++)
                {
                    // Bit-access points carry only a sending type, with no receiving type or
                    // handler.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetBitAccessChannelName(c.GetName(), i),
                        c.GetTypeSending(),
                        null,
                        null,
                        null,
                        false,
                        false);
                }

                // Adding the channel to oldList makes the next Trim compare against it.
                oldList.AddCandidate(c);
            }
        }

        /// <summary>
        /// The point is deleted from the network before it is removed from the bag. A missing point
        /// or an exception is only traced, so trimming carries on with the remaining points.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("WagoPfc Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("WagoPfc Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + e.Message);
            }
        }

        /// <summary>
        /// Fills NewCandidates with channels that oldList lacks, and renames the points of matched
        /// channels whose names changed.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Keyed by old point name, so a later entry for the same name replaces an earlier one.
            Hashtable Swapper = new Hashtable();

            IEnumerator enu = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enu.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enu.Current;
                ISharedPropertyCandidate currentCandidate = newList.GetCandidate(candidate);

                if (currentCandidate != null)
                {
                    // old_name is read before CopyFrom, which may overwrite the name with the new
                    // one.
                    string old_name = candidate.GetName();
                    string current_name = currentCandidate.GetName();

                    StringList namesOld = new StringList();
                    StringList namesNew = new StringList();

                    WagoPfcChannel oldChannel = (WagoPfcChannel)candidate;
                    WagoPfcChannel newChannel = (WagoPfcChannel)currentCandidate;

                    candidate.CopyFrom(currentCandidate);

                    if (old_name != current_name)
                    {
                        WagoPfcChannel tempCandidate = (WagoPfcChannel)candidate;

                        namesOld.Add(HelperFunctions.GetMainChannelName(old_name));
                        namesNew.Add(HelperFunctions.GetMainChannelName(current_name));

                        // After the copy this count equals both the old and the new count, because
                        // channels whose counts differed were already removed.
                        for (int i = 0; i < tempCandidate.GetBitAccessCount(); i++)
                        {
                            namesOld.Add(HelperFunctions.GetBitAccessChannelName(old_name, i));
                            namesNew.Add(HelperFunctions.GetBitAccessChannelName(current_name, i));
                        }
                    }

                    // When the name is unchanged, both lists stay empty and this loop does
                    // nothing.
                    for (int i = 0; i < namesOld.Count; i++)
                    {
                        if (namesOld[i] != namesNew[i])
                        {
                            SharedProperty oldProp = spbag.GetSharedPropertyByInternalName(namesOld[i]);
                            if (oldProp != null)
                            {
                                // If the target name is already held, for example when two
                                // channels exchange names, a direct rename would clash, so it is
                                // deferred to the swap.
                                if (spbag.ExistSharedProperty(namesNew[i]))
                                {
                                    SwapCandidate swapCandidate = SwapCandidate.Create(oldProp.SPID, oldProp.Name, namesNew[i]);
                                    Swapper[oldProp.Name] = swapCandidate;
                                }
                                else
                                {
                                    spbag.ChangeSharedPropertyName(oldProp.SPID, oldProp.Name, namesNew[i]);
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("Shared Property not found: " + namesOld[i]);
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(candidate);
                }
            }

            // Runs only after every channel has been checked, so all deferred renames are applied
            // together.
            SharedPropertyCandidateUtils.SwapNames(spbag, Swapper);

            IEnumerator enu2 = newList.GetSharedPropertyCandidateListEnumerator();
            while (enu2.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enu2.Current;
                // Runs after the matching loop, so a channel counts as new only if oldList still
                // lacks it at this point.
                if (!oldList.Contains(candidate))
                    NewCandidates.Add(candidate);
            }
        }
    }
}
