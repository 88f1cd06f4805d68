/*
 * Brings the shared properties of a component's channels in line with a new channel list and
 * updates the old list to match. Trim hands both lists to the compare step, which walks the old
 * list, updates matched channels in place and renames or adds and removes their measurement
 * properties. It also deletes the properties of channels that vanished or changed type, then
 * applies the deferred swap renames and collects the candidates found only in the new list. Trim
 * then drops the removed candidates from the old list, creates properties for the new ones and
 * adds them to it. The two candidate lists Trim creates are the only state passed between the
 * steps.
 */
using Sydefen.Definitions.SharedPropertyCandidate;
using Common = Sydefen.Definitions.Common;
namespace Sydefen.ComponentProvider.Components.DLMv2
{
    // Inside the namespace, so that the alias is found before the namespace Sydefen.Communication.
    using Communication = Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.DLMv2;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no state: every call works only on the bag, facade, lists and name maps the caller
    /// passes in.
    /// </summary>
    public class DLMv2ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Order matters: in-place updates and direct renames run first, then removals, then deferred
        /// renames and additions, so a removed name is free again before another property claims it.
        /// </summary>
        public static void Trim(
            Communication.GetComponentIDDelegate delcompid,
            Communication.ISharedPropertyBag spbag,
            Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_meassuredCurrent,
            Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_meassuredCurrentValid,
        ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList, Communication.IComponentCommunicationFacade cfac, Dictionary<int, string> oldFullHirarchiecalNames, Dictionary<int, string> newFullHirarchiecalNames,
            DLMv2Component component)
        {

            // Filled by the compare step with candidates whose type changed and candidates present
            // only in newList; Trim creates their properties.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Filled by the compare step with old candidates that have no match in newList or
            // whose type changed; their properties are already deleted when Trim reads this list.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, spHandler_meassuredCurrent, spHandler_meassuredCurrentValid, oldFullHirarchiecalNames, newFullHirarchiecalNames, component);

            foreach (ISharedPropertyCandidate item in RemoveCandidates)
            {
                // The properties of these channels were already removed inside the compare step.
                // Removing from oldList here is allowed because the enumeration over oldList has
                // already finished inside the compare step.
                oldList.RemoveCandidate(item);
            }

            foreach (ISharedPropertyCandidate item in NewCandidates)
            {
                // Every candidate is cast to Channel, so the lists must hold only Channel
                // instances or this cast throws InvalidCastException.
                Channel newChannel = (Channel)item;

                Dictionary<string, DLMv2Component.SpInfos> dictionaryOfSp = component.GetSpInfos(newChannel);

                // The default base name is ParentId#Name, e.g. parent 5 and name Pump give
                // "5#Pump"; an entry for the channel ID in newFullHirarchiecalNames replaces it.
                string name = $"{newChannel.ParentId}#{newChannel.Name}";
                if (newFullHirarchiecalNames.ContainsKey(newChannel.ID) == true)
                {
                    name = newFullHirarchiecalNames[newChannel.ID];
                }

                // One property is created per suffix whose SpInfos lists this channel's type,
                // named base name plus suffix.
                foreach (var suffix in dictionaryOfSp.Keys)
                {
                    DLMv2Component.SpInfos spInfo = dictionaryOfSp[suffix];
                    if (spInfo.ChannelTypes.Contains(newChannel.Type) == true)
                    {
                        spbag.AddSharedProperty(delcompid, name + suffix, spInfo.TypeSending, spInfo.TypeReciving, spInfo.Handler, null, false, false);
                    }
                }
                // The old list now also holds this candidate, including the replacement for a
                // type-changed channel whose old entry was removed above.
                oldList.AddCandidate(item);
            }

        }
        /// <summary>
        /// Looks the property up by internal name, deletes it from the net through the facade and
        /// then from the bag. A missing property or any exception is only traced, so one failed
        /// removal never stops the remaining ones.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Communication.ISharedPropertyBag spbag, Communication.IComponentCommunicationFacade cfac, string spName)
        {
            try
            {

                Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);

                }
                else
                {
                    SimpleTrace.Error("DLM Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("DLM Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList, matching each entry against newList; it fills NewCandidates and
        /// RemoveCandidates, deletes removed properties and runs renames, but leaves oldList's
        /// membership unchanged.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, Communication.ISharedPropertyBag spbag, Communication.IComponentCommunicationFacade cfac, Communication.GetComponentIDDelegate delcompid, Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_meassuredCurrent, Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_meassuredCurrentValid, Dictionary<int, string> oldFullHirarchiecalNames, Dictionary<int, string> newFullHirarchiecalNames, DLMv2Component component)
        {

            // Maps a property's current name to a SwapCandidate for each rename whose target name
            // is still taken; these are applied only after all removals.
            Hashtable swappedSpNames = new Hashtable();

            System.Collections.IEnumerator enu2 = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enu2.MoveNext())
            {
                ISharedPropertyCandidate candidateOld = (ISharedPropertyCandidate)enu2.Current;
                // A null result means the channel is absent from the new list.
                ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidateOld);

                // A clone is taken because CopyFrom below overwrites candidateOld, and the old
                // type, names and measurement type are still needed afterwards.
                Channel channelOldTemp = (Channel)((Channel)candidateOld).Clone();
                Channel channelNew = (Channel)candidateNew;


                if (candidateNew != null)
                {

                    // Wenn der Typ verändert wird, muss der sp gelöscht und neu erzeugt werden!
                    if (channelOldTemp.Type != channelNew.Type)
                    {
                        // A type change alters the set of properties, so the old candidate is torn
                        // down and the new one rebuilt instead of being updated in place.
                        RemoveCandidates.Add(candidateOld);
                        NewCandidates.Add(candidateNew);
                        continue;
                    }

                    // The old name comes from the snapshot and the old name map, the new name from
                    // the new channel and the new map; both fall back to ParentId#Name.
                    string oldName = $"{channelOldTemp.ParentId}#{channelOldTemp.Name}";
                    if (oldFullHirarchiecalNames.ContainsKey(channelOldTemp.ID) == true)
                    {
                        oldName = oldFullHirarchiecalNames[channelOldTemp.ID];
                    }
                    string newName = $"{channelNew.ParentId}#{channelNew.Name}";
                    if (newFullHirarchiecalNames.ContainsKey(channelNew.ID) == true)
                    {
                        newName = newFullHirarchiecalNames[channelNew.ID];
                    }




                    // The old candidate object stays in oldList and takes over the new candidate's
                    // data.
                    candidateOld.CopyFrom(candidateNew);

                    // Turning measurement on adds three current properties (indices 1 to 3) plus
                    // one validity property (index 0) under the new name. Turning it off removes
                    // the same four under the old name.
                    if (channelOldTemp.MeassurementType == MeassurementType.NoMeassurement && channelNew.MeassurementType != MeassurementType.NoMeassurement)
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_CurrentInMeassured", i), null, new Type[] { typeof(double) }, spHandler_meassuredCurrent, null, false, false);
                        }

                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(newName, "SpSuffix_CurrentInMeasurementValid", 0), null, new Type[] { typeof(bool) }, spHandler_meassuredCurrentValid, null, false, false);
                    }
                    else if (channelOldTemp.MeassurementType != MeassurementType.NoMeassurement && channelNew.MeassurementType == MeassurementType.NoMeassurement)
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            RemoveSp(candidateOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_CurrentInMeassured", i));
                        }
                        RemoveSp(candidateOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(oldName, "SpSuffix_CurrentInMeasurementValid", 0));
                    }

                    // The suffixes come from the new channel's SpInfos filtered by the old type,
                    // which equals the new type at this point, so oldSPNames and newSPNames stay
                    // aligned index by index.
                    if (oldName != newName)
                    {
                        // Update all SharedProperties 
                        Common.StringList oldSPNames = new Common.StringList();
                        Common.StringList newSPNames = new Common.StringList();

                        Dictionary<string, DLMv2Component.SpInfos> dictionaryOfSp = component.GetSpInfos(channelNew);

                        foreach (var suffix in dictionaryOfSp.Keys)
                        {
                            DLMv2Component.SpInfos spInfo = dictionaryOfSp[suffix];
                            if (spInfo.ChannelTypes.Contains(channelOldTemp.Type) == true)
                            {
                                oldSPNames.Add(oldName + suffix);
                                newSPNames.Add(newName + suffix);
                            }
                        }



                        for (int i = 0; i < oldSPNames.Count; i++)
                        {
                            if (oldSPNames[i] != newSPNames[i])
                            {
                                Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNames[i]);

                                if (sp != null)
                                {
                                    // The target name may still belong to another property that is
                                    // renamed or removed later in this pass, so the rename is
                                    // deferred into the swap table instead of colliding now.
                                    if (spbag.ExistSharedProperty(newSPNames[i]) == true)
                                    {
                                        // Diese SP muss gewechselt werden ... temporär umbenennen
                                        Component.Definitions.SwapCandidate sc = Component.Definitions.SwapCandidate.Create(sp.SPID, sp.Name, newSPNames[i]);
                                        swappedSpNames[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSPNames[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldSPNames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The channel vanished, so only removal is needed.
                    RemoveCandidates.Add(candidateOld);
                }
            }

            // Removed and type-changed candidates never went through CopyFrom, so their own name
            // and type still describe the properties that exist, e.g. base "5#Pump" plus each
            // suffix valid for the old type.
            foreach (ISharedPropertyCandidate item in RemoveCandidates)
            {
                Channel oldChannel = (Channel)item;

                Dictionary<string, DLMv2Component.SpInfos> dictionaryOfSp = component.GetSpInfos(oldChannel);

                string name = $"{oldChannel.ParentId}#{oldChannel.Name}";
                if (oldFullHirarchiecalNames.ContainsKey(oldChannel.ID) == true)
                {
                    name = oldFullHirarchiecalNames[oldChannel.ID];
                }

                foreach (var suffix in dictionaryOfSp.Keys)
                {
                    DLMv2Component.SpInfos spInfo = dictionaryOfSp[suffix];
                    if (spInfo.ChannelTypes.Contains(oldChannel.Type) == true)
                    {
                        RemoveSp(item, spbag, cfac, name + suffix);
                    }
                }
            }

            // Runs after the removals above, so names freed by deleted channels are available to
            // the deferred renames.
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swappedSpNames);

            // Any candidate of newList that oldList does not contain is treated as a new channel.
            System.Collections.IEnumerator enu = newList.GetSharedPropertyCandidateListEnumerator();
            while (enu.MoveNext())
            {
                ISharedPropertyCandidate candidateNew = (ISharedPropertyCandidate)enu.Current;
                if (oldList.Contains(candidateNew) == false)
                {
                    NewCandidates.Add(candidateNew);
                }

            }
        }
    }

}
