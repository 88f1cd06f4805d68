/*
 * Brings an amplifier component's per-channel shared properties in line with an edited channel
 * list. Trim first deletes the fourteen points of each channel with no counterpart in the new
 * list, removing each from the network and from the bag.
 * CompareListsAndUpdateEqualSharedProperties then copies new data onto kept channels and renames
 * their points when a channel's name changed. Last, Trim creates the fourteen points for each
 * channel that oldList lacks. oldList changes along the way: removed channels leave it, kept ones
 * take on the new data, and added ones join it. Every point name is built from a channel name plus
 * a suffix key, so all three phases must use the same suffix set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using Sydefen.Definitions.AudacAmp;

namespace Sydefen.ComponentProvider.Components.AudacAmp
{ 
    /// <summary>
    /// Holds no state; every call works only on the lists, bag and facade it is given.
    /// </summary>
    public class AudacAmpChannelSharedPropertyCandidateListTrimmer 
    {
        /// <summary>
        /// Each of the nine handlers is wired to one of the nine command points of every added
        /// channel, and the five status points get none. delcompid is passed through to every
        /// AddSharedProperty call, and cfac is used only when points are deleted.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_volume,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_volumeDown,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_volumeUp,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_Bass,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_Trebble,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_Mute,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_Routing,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_RoutingUp,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_RoutingDown,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the compare step with new-list channels that oldList does not contain;
            // only these get fresh points.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the candidates the utility reports as removed; the compare step may
            // append old candidates that have no match.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels without a counterpart in the new list lose their points first, before any
            // kept channel takes over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Remove no longer needed shared properties
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // The cast assumes every candidate is an AudacAmpChannel; any other type throws
                // InvalidCastException, which nothing here catches.
                AudacAmpChannel ch = (AudacAmpChannel)candidate;

                // Names are rebuilt from the channel's current name, so they only match points
                // created or last renamed under that name. RemoveSp traces a missing point and the
                // remaining names are still tried.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_DecreaseVolume"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_IncreaseVolume"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingUp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingDown"));

                // The status suffix keys carry a trailing space exactly as in the add and rename
                // steps; a point is only found if all three steps spell the key the same.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume_Status "));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass_Status "));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble_Status "));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute_Status "));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting_Status "));

                // Dropping the channel here keeps the compare step, which walks oldList, from
                // treating it as a kept channel.
                oldList.RemoveCandidate(candidate);
            }

            // Must run after the remove loop and before the add loop. It fills the new list and
            // renames the points of kept channels while oldList still holds them.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Add new shared properties
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // Same cast assumption as in the remove loop.
                AudacAmpChannel ch = (AudacAmpChannel)candidate;

                // define volume shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume"), null, new Type[] { typeof(byte) },
                    spHandler_volume, null, false, false);

                // define Decrease Volume shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_DecreaseVolume"), null, new Type[] { typeof(object) },
                    spHandler_volumeDown, null, false, false);

                // define Increase Volume shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_IncreaseVolume"), null, new Type[] { typeof(object) },
                    spHandler_volumeUp, null, false, false);

                // define Bass shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass"), null, new Type[] { typeof(byte) },
                    spHandler_Bass, null, false, false);

                // define Trebble shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble"), null, new Type[] { typeof(byte) },
                    spHandler_Trebble, null, false, false);

                // define Mute shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute"), null, new Type[] { typeof(bool) },
                    spHandler_Mute, null, false, false);

                // define Routing shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting"), null, new Type[] { typeof(byte) },
                    spHandler_Routing, null, false, false);

                // define Routing Up shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingUp"), null, new Type[] { typeof(object) },
                    spHandler_RoutingUp, null, false, false);

               // define Routing Down shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingDown"), null, new Type[] { typeof(object) },
                    spHandler_RoutingDown, null, false, false);

                // define Volume Status shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume_Status "), typeof(byte),
                    null, null, null, false, false);

                // define Bass Status shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass_Status "), typeof(byte),
                    null, null, null, false, false);

                // define Trebble Status shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble_Status "), typeof(byte),
                    null, null, null, false, false);

                // define Mute Status shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute_Status "), typeof(bool),
                    null, null, null, false, false);

                // define Routing Status shared property
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting_Status "), typeof(byte),
                    null, null, null, false, false);

                // Joining oldList makes the channel part of the known list, so a later Trim
                // compares against it instead of adding its points again.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes one point from the network through cfac and then from the bag, so the network
        /// delete runs while the bag still holds the point. A missing point or any exception is
        /// only traced, so one failure does not stop the remaining removals.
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
                    SimpleTrace.Error(string.Concat("Audac Trimmer - Remove Error for channel ", candidate.GetName(), ". SP not found: ", spName));
                }
            }
#pragma warning disable CATCH_BASE_EXCEPTION // Do not catch base exception types
            catch (Exception exc2)
            {
                SimpleTrace.Error(string.Concat("Audac - Remove Exception for channel ", candidate.GetName(), ". SP = " + spName + " :", exc2.Message));
            }
#pragma warning restore CATCH_BASE_EXCEPTION // Do not catch base exception types
        }

        /// <summary>
        /// This method compares two candidate lists and classifies them to equal, to be deleted and to be added
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // get all shared properties that are no longer at the same place
            Hashtable oldToNewSPName = new Hashtable();

            // Each remaining old candidate is either matched in newList and updated in place, or
            // appended to RemoveCandidates.
            System.Collections.IEnumerator lenuOldCandidates = oldList.GetSharedPropertyCandidateListEnumerator();
            while (lenuOldCandidates.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)lenuOldCandidates.Current;

                // null means newList has no counterpart for this old channel.
                ISharedPropertyCandidate equalCandidate = newList.GetCandidate(oldCandidate);
                if (equalCandidate != null)
                {
                    // Both names are read before CopyFrom, which may overwrite the old candidate's
                    // name; the rename below needs the old name to find the existing points.
                    string oldName = oldCandidate.GetName();
                    string newName = equalCandidate.GetName();
                    int identifierOld = (int)oldCandidate.GetIdentifier();
                    int identifierNew = (int)equalCandidate.GetIdentifier();
                    AudacAmpChannel ch1 = (AudacAmpChannel)oldCandidate;
                    AudacAmpChannel ch2 = (AudacAmpChannel)equalCandidate;

                    // The old object stays in oldList but takes on the new channel's data.
                    oldCandidate.CopyFrom(equalCandidate);

                    // When the name is unchanged, the points already carry the right names and
                    // nothing is renamed.
                    if (oldName != newName)
                    {
                        // Both lists are filled with the same fourteen suffixes in the same order,
                        // so index i pairs each old point name with its new one.
                        StringList spNamesOld = new StringList();
                        StringList spNamesNew = new StringList();
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Volume"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_DecreaseVolume"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_IncreaseVolume"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Bass"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Trebble"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Mute"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_SetRouting"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_SetRoutingUp"));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_SetRoutingDown"));

                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Volume_Status "));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Bass_Status "));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Trebble_Status "));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_Mute_Status "));
                        spNamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffix_SetRouting_Status "));

                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Volume"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_DecreaseVolume"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_IncreaseVolume"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Bass"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Trebble"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Mute"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_SetRouting"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_SetRoutingUp"));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_SetRoutingDown"));

                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Volume_Status "));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Bass_Status "));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Trebble_Status "));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_Mute_Status "));
                        spNamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffix_SetRouting_Status "));

                        for (int i = 0; i < spNamesOld.Count; i++)
                        {
                            // A suffix whose old and new names come out equal needs no rename.
                            if (spNamesOld[i] != spNamesNew[i])
                            {
                                SharedProperty speq = spbag.GetSharedPropertyByInternalName(spNamesOld[i]);
                                if (speq != null)
                                {
                                    // If another point still holds the target name, a direct
                                    // rename would clash. Example: channels A and B trade names;
                                    // A's volume point wants B's volume name, which B's point
                                    // still holds, so the rename is stored for later.
                                    if (spbag.ExistSharedProperty(spNamesNew[i]) == true)
                                    {
                                        SwapCandidate swap = SwapCandidate.Create(speq.SPID, speq.Name, spNamesNew[i]); ;
                                        // Keyed by the point's current name, so a second entry for
                                        // the same point replaces the first.
                                        oldToNewSPName[speq.Name] = swap;
                                    }
                                    else
                                    {
                                        // The target name is free, so the point is renamed at once
                                        // and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(speq.SPID, speq.Name, spNamesNew[i]);
                                    }
                                }
                                else
                                {
                                    // A missing point is only warned about; the channel's other
                                    // points are still renamed.
                                    SimpleTrace.Warning("Shared Property not found: " + spNamesOld[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs after every kept channel has been visited, so all pending clashes are known
            // before SwapNames resolves them.
            SharedPropertyCandidateUtils.SwapNames(spbag, oldToNewSPName);

            // Every newList entry that oldList does not contain gets fresh points in Trim's add
            // loop.
            System.Collections.IEnumerator lenuNewCandidates = newList.GetSharedPropertyCandidateListEnumerator();
            while (lenuNewCandidates.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)lenuNewCandidates.Current;
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
