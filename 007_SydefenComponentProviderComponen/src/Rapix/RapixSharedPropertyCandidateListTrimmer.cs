/*
 * Keeps the shared properties in a property bag in step with a newly read list of Rapix channels.
 * One trimmer handles flag channels (bool points) and one handles property channels (byte points).
 * Each Trim compares the new list against the old list, which records the channels that currently
 * own points. Channels missing from the new list have their point deleted from the network and the
 * bag, matched channels take the new data and have their point renamed when their name changes,
 * and channels found only in the new list get a fresh point. The old list is edited in place
 * throughout, and the flag trimmer removes before renaming while the property trimmer renames
 * before removing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Rapix;



namespace Sydefen.ComponentProvider.Components.Rapix
{
    /// <summary>
    /// Static trimmer for flag channels; candidates reaching the casts below are cast to
    /// RapixFlagChannel, so both lists must hold only that type or an InvalidCastException is
    /// thrown.
    /// </summary>
    public class RapixFlagsSharedPropertyCandidateListTrimmer
    {


        /// <summary>
        /// Works in three steps whose order matters: first it removes channels the new list lacks,
        /// then the compare pass updates matched channels and collects new ones, then it registers
        /// a bool point for each new channel with SPHandler_FlagState as its receive handler.
        /// delcompid is only passed through to AddSharedProperty.
        /// </summary>
        public static void Trim(Component.Definitions.Communication.GetComponentIDDelegate delcompid,
            Component.Definitions.Communication.ISharedPropertyBag spbag,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_FlagState,
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
            Component.Definitions.Communication.IComponentCommunicationFacade cfac
            )
        {
            // Filled by the compare pass with channels found only in the new list; each of them
            // gets a point in the add step.
            List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates = new List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();
            // Collects old channels that have no match in the new list.
            List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates = new List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();


            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate removedCandidate = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)removedEnumerator.Current;
                // A null from GetCandidate means no channel in the new list matches this one;
                // matching is up to the list, and as the compare pass shows, a match may carry a
                // different name.
                if (newList.GetCandidate(removedCandidate) == null)
                {
                    // Collected first and removed in a separate loop, so oldList is not changed
                    // while its enumerator is still walking it.
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // Remove
            foreach(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                RapixFlagChannel spc = (RapixFlagChannel)candidate;
                // RemoveSp logs rather than throws, so the channel leaves oldList on the next line
                // even when its point could not be found or deleted.
                RemoveSp(candidate, spbag, cfac);
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);


            // Add
            foreach (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate in NewCandidates)
            {
                RapixFlagChannel spc = (RapixFlagChannel)candidate;         
                try
                {
                    // Point named from the channel by the helper, typed bool with bool as its only
                    // accepted type, and wired to SPHandler_FlagState so values arriving from the
                    // network reach the component.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromFlagChannelName(spc), typeof(bool), new Type[] { typeof(bool) },
                        SPHandler_FlagState, null);

                    // Added to oldList only after the point exists; if AddSharedProperty throws,
                    // the channel stays out of oldList and counts as new again on the next Trim.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex)
                {
                    // Failures are logged per channel and the loop carries on with the rest.
                    SimpleTrace.Error("Rapix Channel SP Trimmer - error adding channel " + spc.FlagName + "/" + spc.FlagId + ": " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Deletes the point derived from the channel's current name: it is looked up by internal
        /// name, deleted from the network through the facade and only then dropped from the bag. A
        /// missing point or any exception is logged and swallowed, so the caller always continues.
        /// </summary>
        private static void RemoveSp(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate, Component.Definitions.Communication.ISharedPropertyBag spbag, Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            RapixFlagChannel spc = (RapixFlagChannel)candidate;
            string spname = HelperFunctions.GetSpNameFromFlagChannelName((RapixFlagChannel)candidate);
            try
            {
                Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Rapix Channel Trimmer - Remove Error for channel " + candidate.GetName() +
                     ". SP not found: " + spname);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Rapix Channel Trimmer - Remove Exception for channel " + candidate.GetName() +
                    ". SP = " + spname + " :" + ex.Message);
            }
        }


        /// <summary>
        /// Walks oldList and, for each channel with a match in newList, copies the new data into
        /// the old entry in place, so the object stays in oldList. When the name changed, the point
        /// is renamed, directly when the target name is free and otherwise through a swap queued
        /// until after the loop. Old channels without a match go to RemoveCandidates, and a final
        /// pass puts each new-list channel that oldList does not contain into NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
    Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
    Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
    List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates,
    List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates,
    Component.Definitions.Communication.ISharedPropertyBag spbag)
        {

            // Maps a point's current name to a SwapCandidate for renames whose target name is
            // still taken; because it is keyed by name, a second entry for the same name replaces
            // the first.
            System.Collections.Hashtable convertList = new System.Collections.Hashtable();


            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf1 = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)enumerator.Current;
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf2 = newList.GetCandidate(sf1);
                if (sf2 != null)
                {
                    string n1 = sf1.GetName();
                    string n2 = sf2.GetName();

                    RapixFlagChannel RapixFlagChannel_old = (RapixFlagChannel)sf1;
                    RapixFlagChannel RapixFlagChannel_new = (RapixFlagChannel)sf2;

                    // Clones are taken before CopyFrom overwrites sf1, so oldClone still yields
                    // the point name the channel had before the update.
                    RapixFlagChannel oldClone = (RapixFlagChannel)RapixFlagChannel_old.Clone();
                    RapixFlagChannel newClone = (RapixFlagChannel)RapixFlagChannel_new.Clone();

                    sf1.CopyFrom(sf2);

                    // Only a changed channel name leads to a rename; matched channels with the
                    // same name keep their point as it is, with only their data refreshed by
                    // CopyFrom.
                    if (n1 != n2)
                    {
                        // One-element lists, so the loop below runs once and compares the old and
                        // new point names at index 0.
                        StringList oldSpNameList = new StringList();
                        oldSpNameList.Add(HelperFunctions.GetSpNameFromFlagChannelName(oldClone));

                        StringList newSpNameList = new StringList();
                        newSpNameList.Add(HelperFunctions.GetSpNameFromFlagChannelName(newClone));

                        for (int i = 0; i < oldSpNameList.Count; i++)
                        {
                            // Channel names can differ while the helper maps both to the same
                            // point name, and in that case no rename is needed.
                            if (oldSpNameList[i] != newSpNameList[i])
                            {
                                Component.Definitions.Communication.SharedProperty sf = spbag.GetSharedPropertyByInternalName(oldSpNameList[i]);
                                if (sf != null)
                                {
                                    // Example: channels A and B trade names, so A's new point name
                                    // is still held by B's point. Renaming now would clash, so the
                                    // rename is queued and left to SwapNames after the loop.
                                    if (spbag.ExistSharedProperty(newSpNameList[i]))
                                    {
                                        Component.Definitions.SwapCandidate swapCandidate = Component.Definitions.SwapCandidate.Create(sf.SPID, sf.Name, newSpNameList[i]);
                                        convertList[sf.Name] = swapCandidate;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point keeps its SPID and
                                        // is renamed at once.
                                        spbag.ChangeSharedPropertyName(sf.SPID, sf.Name, newSpNameList[i]);
                                    }
                                }
                                else
                                {
                                    // No point exists under the old name, so the rename is skipped
                                    // with only a warning.
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpNameList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Collected into the caller's list rather than removed here, since oldList is
                    // still being enumerated.
                    RemoveCandidates.Add(sf1);
                }
            }

            //SP Update durchführen
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, convertList);


            // A second pass over newList; each channel that oldList.Contains does not find is
            // collected for the add step.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf1 = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(sf1))
                {
                    NewCandidates.Add(sf1);
                }
            }

        }
    }




    /// <summary>
    /// The same three-step reconcile for property channels, with byte points and
    /// SPHandler_PropertyValue as receive handler, but here the compare pass runs before removal.
    /// </summary>
    public class RapixPropertiesSharedPropertyCandidateListTrimmer
    {


        public static void Trim(Component.Definitions.Communication.GetComponentIDDelegate delcompid,
            Component.Definitions.Communication.ISharedPropertyBag spbag,
            Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_PropertyValue,
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
            Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                        Component.Definitions.Communication.IComponentCommunicationFacade cfac
            )
        {
            List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates = new List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();
            List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates = new List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();


            // Because compare runs first, renames happen while the points of vanished channels
            // still exist, so a new name held by such a point goes through the swap path. This
            // pass also fills RemoveCandidates for the loop below.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Remove
            foreach (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                RapixPropertyChannel spc = (RapixPropertyChannel)candidate;
                // RemoveSp logs failures and returns, so oldList loses the channel whether or not
                // its point was deleted.
                RemoveSp(candidate, spbag, cfac);
                oldList.RemoveCandidate(candidate);

            }


            // Add
            foreach (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate in NewCandidates)
            {
                RapixPropertyChannel spc = (RapixPropertyChannel)candidate;

                try
                {
                    // Point typed byte with byte as its only accepted type, named by the
                    // property-channel helper and wired to SPHandler_PropertyValue.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromPropertyChannelName(spc), typeof(byte), new Type[] { typeof(byte) },
                        SPHandler_PropertyValue, null);

                    // As with flags, only channels with a registered point enter oldList; a failed
                    // add leaves the channel to be tried again on the next Trim.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex)
                {
                    // Logs RapixName and PropertyId so the failed channel can be identified.
                    SimpleTrace.Error("Rapix Channel SP Trimmer - error adding channel " + spc.RapixName + "/" + spc.PropertyId + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Follows the flag version but derives the point name with the property-channel helper:
        /// lookup by internal name, network delete through the facade, then removal from the bag,
        /// with failures logged and not thrown.
        /// </summary>
        private static void RemoveSp(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate, Component.Definitions.Communication.ISharedPropertyBag spbag, Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            RapixPropertyChannel spc = (RapixPropertyChannel)candidate;
            string spname = HelperFunctions.GetSpNameFromPropertyChannelName((RapixPropertyChannel)candidate);
            try
            {
                Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Rapix Channel Trimmer - Remove Error for channel " + candidate.GetName() +
                     ". SP not found: " + spname);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Rapix Channel Trimmer - Remove Exception for channel " + candidate.GetName() +
                    ". SP = " + spname + " :" + ex.Message);
            }
        }


        /// <summary>
        /// Same compare logic as the flag trimmer, with channels cast to RapixPropertyChannel and
        /// point names taken from the property-channel helper.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
    Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
    Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
    List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates,
    List<Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates,
    Component.Definitions.Communication.ISharedPropertyBag spbag)
        {

            System.Collections.Hashtable convertList = new System.Collections.Hashtable();


            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf1 = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)enumerator.Current;
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf2 = newList.GetCandidate(sf1);
                if (sf2 != null)
                {
                    string n1 = sf1.GetName();
                    string n2 = sf2.GetName();

                    RapixPropertyChannel RapixPropertyChannel_old = (RapixPropertyChannel)sf1;
                    RapixPropertyChannel RapixPropertyChannel_new = (RapixPropertyChannel)sf2;

                    // The clones keep the pre-update state, because CopyFrom on the next line
                    // overwrites sf1 and the old point name must still be derivable.
                    RapixPropertyChannel oldClone = (RapixPropertyChannel)RapixPropertyChannel_old.Clone();
                    RapixPropertyChannel newClone = (RapixPropertyChannel)RapixPropertyChannel_new.Clone();

                    sf1.CopyFrom(sf2);


                    if (n1 != n2)
                    {
                        StringList oldSpNameList = new StringList();
                        oldSpNameList.Add(HelperFunctions.GetSpNameFromPropertyChannelName(oldClone));

                        StringList newSpNameList = new StringList();
                        newSpNameList.Add(HelperFunctions.GetSpNameFromPropertyChannelName(newClone));


                        for (int i = 0; i < oldSpNameList.Count; i++)
                        {
                            if (oldSpNameList[i] != newSpNameList[i])
                            {
                                Component.Definitions.Communication.SharedProperty sf = spbag.GetSharedPropertyByInternalName(oldSpNameList[i]);
                                if (sf != null)
                                {
                                    // The target name is still taken, possibly by the point of a
                                    // channel that will be removed only after this pass, so the
                                    // rename is queued for SwapNames instead of applied.
                                    if (spbag.ExistSharedProperty(newSpNameList[i]))
                                    {
                                        Component.Definitions.SwapCandidate swapCandidate = Component.Definitions.SwapCandidate.Create(sf.SPID, sf.Name, newSpNameList[i]);
                                        convertList[sf.Name] = swapCandidate;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point is renamed in
                                        // place and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(sf.SPID, sf.Name, newSpNameList[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpNameList[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Trim's removal loop handles this entry after the method returns, so it stays
                    // in oldList until the enumeration here has finished.
                    RemoveCandidates.Add(sf1);
                }
            }

            //SP Update durchführen
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, convertList);


            // Collects for the add step every new-list channel that oldList does not contain.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                Definitions.SharedPropertyCandidate.ISharedPropertyCandidate sf1 = (Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(sf1))
                {
                    NewCandidates.Add(sf1);
                }
            }

        }
    }
}
