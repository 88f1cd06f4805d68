/*
 * Reconciles a stored list of free@home channel candidates with a newly supplied list and keeps
 * the shared-property bag and the communication net in step with it. Trim first drops channels
 * that are missing from the new list, deleting their properties from the net and the bag.
 * CompareListsAndUpdateEqualSharedProperties then copies the new settings onto channels found in
 * both lists, adding, removing or renaming their properties as the datapoint flag or the
 * hierarchical name changes, and collects candidates that appear only in the new list. Trim then
 * creates properties for those candidates and adds them to the old list. Switch and dimm channels
 * own one property named by the hierarchical name, device channels own a bool property named by
 * that name plus a fixed suffix, and other channel types get none.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.FreeAtHome;
using Sydefen.VoIP;

namespace Sydefen.ComponentProvider.Components.FreeAtHome
{
    public class FreeAtHomeChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists must be a FreeAtHomeChannel, because each one is cast
        /// without a check and another type throws InvalidCastException. The old list is changed in
        /// place, so that it ends up holding the new state for the next call.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {

            // Filled by the compare step with the entries of the new list that the old list does
            // not contain.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each removed channel, the property name is rebuilt from its current hierarchical
            // name, so this name has to match the one used when the property was created.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                FreeAtHomeChannel fhaChannel = (FreeAtHomeChannel)candidate;

                if (fhaChannel.ChannelType == ChannelType.SydefenChannelTypeSwitch || fhaChannel.ChannelType == ChannelType.SydefenChannelTypeDimm)
                {
                    if (fhaChannel.UseAsDatapoint)
                        RemoveSp(candidate, spbag, cfac, fhaChannel.HierarchicalName);
                }
                else if (fhaChannel.ChannelType == ChannelType.SydefenChannelTypeDevice)
                {
                    if (fhaChannel.UseAsDatapoint)
                        RemoveSp(candidate, spbag, cfac, fhaChannel.HierarchicalName + "#SpNameSuffixOnline");
                }

                // Taken out of the old list here so that the compare step's walk over the old list
                // does not visit this channel again.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, valueReciveHandler);

            // Properties are created only for new channels that have UseAsDatapoint set; if the
            // flag is turned on later, the compare step creates them.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                FreeAtHomeChannel fhaChannel = (FreeAtHomeChannel)candidate;
                if (fhaChannel.ChannelType == ChannelType.SydefenChannelTypeSwitch || fhaChannel.ChannelType == ChannelType.SydefenChannelTypeDimm)
                {
                    if (fhaChannel.UseAsDatapoint)
                        spbag.AddSharedProperty(delcompid, fhaChannel.HierarchicalName, fhaChannel.GetTypeSending(), fhaChannel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                }
                else if (fhaChannel.ChannelType == ChannelType.SydefenChannelTypeDevice)
                {
                    // Device channels get a bool property with a null receiving type and no
                    // receive handler, unlike switch and dimm channels, which pass their own types
                    // and valueReciveHandler.
                    if (fhaChannel.UseAsDatapoint)
                        spbag.AddSharedProperty(delcompid, fhaChannel.HierarchicalName + "#SpNameSuffixOnline", typeof(bool), null, null, null, false, false);
                }

                // Added after its property, so that the next Trim call sees this channel as
                // already present.
                oldList.AddCandidate(candidate);
            }

        }

        /// <summary>
        /// Deletes the property first from the net and then from the bag, looking it up by internal
        /// name. A missing name or any exception is only traced, so the caller goes on with the
        /// next channel.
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
                    SimpleTrace.Error("FreeAtHome Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("FreeAtHome Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks the old list and, for each candidate that the new list also holds, works out the
        /// property changes from clones of both versions. Old candidates with no match are appended
        /// to RemoveCandidates. Renames that would clash with an existing name are collected and
        /// run together by SwapNames. Last, every entry of the new list that the old list does not
        /// contain is added to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler)
        {
            // Keyed by the property's current name; the value is a SwapCandidate holding the SPID,
            // the current name and the target name.
            Hashtable NeedSwap = new Hashtable();

            IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldListEnum.MoveNext())
            {
                try
                {
                    // nachgucken, ob die alte candidate in der neuen net mehr vorhanden ist
                    ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;

                    // A null result means the channel is no longer in the new list and goes to the
                    // else branch below.
                    ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

                    // gibt es die alte auch in der neuen list???
                    if (newCandidate != null)
                    {
                        // namen sind gleich -> updaten und die sp bemühen
                        FreeAtHomeChannel Oldfhach = null;
                        FreeAtHomeChannel Newfhach = null;

                        // The clones are taken before CopyFrom, so the old flag, type and name are
                        // still available after the old instance has been overwritten with the new
                        // data.
                        if (oldCandidate != null)
                            Oldfhach = (FreeAtHomeChannel)((FreeAtHomeChannel)oldCandidate).Clone();
                        if (newCandidate != null)
                            Newfhach = (FreeAtHomeChannel)((FreeAtHomeChannel)newCandidate).Clone();

                        string oldAddress = Oldfhach.HierarchicalName;
                        string newAddress = Newfhach.HierarchicalName;

                        // The old instance stays in the list and from here on carries the new
                        // settings.
                        oldCandidate.CopyFrom(newCandidate);

                        // When the flag turns from off to on, properties are created under the new
                        // name, just as Trim creates them for new channels.
                        if (Oldfhach.UseAsDatapoint == false && Newfhach.UseAsDatapoint == true)
                        {
                            // zugehörige Shared Properties erzeugen
                            if (Newfhach.ChannelType == ChannelType.SydefenChannelTypeSwitch || Newfhach.ChannelType == ChannelType.SydefenChannelTypeDimm)
                            {
                                spbag.AddSharedProperty(delcompid, Newfhach.HierarchicalName, Newfhach.GetTypeSending(), Newfhach.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            }
                            else if (Newfhach.ChannelType == ChannelType.SydefenChannelTypeDevice)
                            {
                                spbag.AddSharedProperty(delcompid, Newfhach.HierarchicalName + "#SpNameSuffixOnline", typeof(bool), null, null, null, false, false);
                            }
                        }
                        else if (Oldfhach.UseAsDatapoint == true && Newfhach.UseAsDatapoint == false)
                        {
                            // zugehörige Shared Properties entfernen
                            if (Oldfhach.ChannelType == ChannelType.SydefenChannelTypeSwitch || Oldfhach.ChannelType == ChannelType.SydefenChannelTypeDimm)
                            {
                                // Removal uses the old name, which is the one the existing
                                // property still carries.
                                RemoveSp(oldCandidate, spbag, cfac, Oldfhach.HierarchicalName);
                            }
                            else if (Newfhach.ChannelType == ChannelType.SydefenChannelTypeDevice)
                            {
                                RemoveSp(oldCandidate, spbag, cfac, Oldfhach.HierarchicalName + "#SpNameSuffixOnline");
                            }
                        }
                        else if (Oldfhach.UseAsDatapoint == true && Newfhach.UseAsDatapoint == true)
                        {
                            // With the flag on in both versions and the same name, the bag is left
                            // as it is.
                            if (oldAddress != newAddress)
                            {
                                // es ist mindestens die hierarchische Adresse auf dem Kanal geändert worden, also sind auch die sp's anzupassen
                                if (Oldfhach.ChannelType == ChannelType.SydefenChannelTypeSwitch || Oldfhach.ChannelType == ChannelType.SydefenChannelTypeDimm || Oldfhach.ChannelType == ChannelType.SydefenChannelTypeDevice)
                                {
                                    // Parallel lists in which index i pairs an existing property
                                    // name with its target name; one pair is added per channel.
                                    StringList ExitingSPs = new StringList();
                                    StringList SPsToCreate = new StringList();

                                    if (Oldfhach.ChannelType == ChannelType.SydefenChannelTypeSwitch || Oldfhach.ChannelType == ChannelType.SydefenChannelTypeDimm)
                                    {
                                        // Example: a switch renamed from "Floor/Lamp" to
                                        // "Floor/Light" gives ExitingSPs ["Floor/Lamp"] and
                                        // SPsToCreate ["Floor/Light"].
                                        ExitingSPs.Add(oldAddress);
                                        SPsToCreate.Add(newAddress);
                                    }
                                    else if (Oldfhach.ChannelType == ChannelType.SydefenChannelTypeDevice)
                                    {
                                        ExitingSPs.Add(Oldfhach.HierarchicalName + "#SpNameSuffixOnline");
                                        SPsToCreate.Add(Newfhach.HierarchicalName + "#SpNameSuffixOnline");
                                    }

                                    for (int i = 0; i < ExitingSPs.Count; i++)
                                    {
                                        if (ExitingSPs[i] != SPsToCreate[i])
                                        {
                                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(ExitingSPs[i]);
                                            if (sp != null)
                                            {
                                                // If the target name is taken, for instance when two
                                                // channels exchange names, renaming now would clash,
                                                // so the rename is deferred to SwapNames.
                                                if (spbag.ExistSharedProperty(SPsToCreate[i]))
                                                {
                                                    // sp exisitiert schon, das heißt der Name wird später belegt, deshalb erstmal umbenennen
                                                    SwapCandidate candidate = SwapCandidate.Create(sp.SPID, sp.Name, SPsToCreate[i]);
                                                    NeedSwap[sp.Name] = candidate;
                                                }
                                                else
                                                {
                                                    // The name is free, so the property is renamed in
                                                    // place and keeps its SPID.
                                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, SPsToCreate[i]);
                                                }
                                            }
                                            else
                                            {
                                                SimpleTrace.Warning("Shared Property not found: " + ExitingSPs[i]);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // No match in the new list, so the candidate is recorded for removal.
                        RemoveCandidates.Add(oldCandidate);
                    }
                }
                catch (Exception)
                {
                }
            }

            // ggf. noch namen vertauschen
            SharedPropertyCandidateUtils.SwapNames(spbag, NeedSwap);

            // alle neuen candidates hinzufügen
            IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnum.Current;
                // Because of the CopyFrom above, entries that matched an old candidate are not
                // listed again here.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
