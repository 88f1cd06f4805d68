/*
 * Brings the shared properties of separate OCPP meters in line with a new candidate list. Trim
 * runs CompareListsAndUpdateEqualSharedProperties first; it copies new settings onto each matched
 * meter in oldList, renames the meter's four shared properties when its name changed, and fills
 * the lists of unmatched and new meters. Trim then deletes the four properties of each unmatched
 * meter and removes it from oldList. Last, it registers four Int64-based properties for each new
 * meter and adds the meter to oldList, which is changed in place throughout.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Linq;
using Sydefen.Definitions.Common;
using System.Collections;
using System.Collections.Generic;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// Holds no state: every call gets the bag, both lists, the handlers and the facade as
    /// arguments.
    /// </summary>
    public class OCPPMeterSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Comparison runs before removal here, so removeCandidates holds exactly the meters left
        /// unmatched. Their properties still exist while renames run, so a rename onto one of their
        /// names is treated as taken and goes through the swap table. Both foreach loops cast to
        /// OCPPMeter, so the lists must hold only that type.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate meterValueTriggerHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate meterTriggerSetLastPeriodValueHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Both lists are filled only by the comparison call below; Trim reads them afterwards.
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            //Update/Rename SharedProperties with equal Names (sp renamed)
            OCPPMeterSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            //Remove SharedProperties no more needed
            foreach (OCPPMeter candidate in removeCandidates)
            {
                // Each of the four deletions stands alone: RemoveSp traces and swallows its own
                // failures, so the remaining deletions and the removal from oldList still happen.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterValue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterSetLastPeriodValue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterConsumptionLastPeriod"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterConsumptionCurrentPeriod"));

                // The meter leaves oldList in the same step that deletes its properties, which
                // keeps oldList and spbag in agreement.
                oldList.RemoveCandidate(candidate);
            }

            //Create SharedProperties for new meters
            foreach (OCPPMeter candidate in newCandidates)
            {
                // No value type is given, but Int64 writes are accepted and handed to
                // meterValueTriggerHandler, so this property serves as a write trigger.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterValue"), null, new Type[] { typeof(Int64) }, meterValueTriggerHandler, null, false, false);
                // Holds an Int64 value and accepts Int64 writes through
                // meterTriggerSetLastPeriodValueHandler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterSetLastPeriodValue"), typeof(Int64), new Type[] { typeof(Int64) }, meterTriggerSetLastPeriodValueHandler, null, false, false);
                // Holds an Int64 value with no write types and no handler, so nothing written from
                // the communication framework reaches a handler here; the same holds for the
                // current-period property below.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterConsumptionLastPeriod"), typeof(Int64), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSeperateMeterSpNameFromChannelName(candidate.Name, "SpNameSuffixMeterConsumptionCurrentPeriod"), typeof(Int64), null, null, null, false, false);

                // Added only after its properties exist; on the next Trim, oldList.Contains finds
                // this meter, so it is treated as kept rather than created a second time.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Looks the property up by internal name, deletes it from the network through cfac, then
        /// takes it out of spbag. A missing name or any exception is only traced and never
        /// rethrown, so the caller cannot tell whether the deletion succeeded.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // Deleted from the network while the bag still holds it; if DeleteSPFromNet
                    // throws, RemoveSharedProperty is skipped and the property stays in spbag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else { SimpleTrace.Error("OCPP Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName); }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("OCPP Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Pairs each oldList meter with newList.GetCandidate and overwrites the old entry with
        /// CopyFrom. When the name differs, each of the four properties moves to the name built
        /// from the new meter name, and renames onto a name already taken are deferred to a swap
        /// table. Unmatched old meters go to RemoveCandidates, and newList meters still absent from
        /// oldList go to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by the current property name, so a later entry for the same name replaces an
            // earlier one; the SwapCandidate values are resolved after the loop.
            Hashtable htbSwapping = new Hashtable();
            IEnumerator enumerator;

            enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate sp = (ISharedPropertyCandidate)enumerator.Current;
                // A match may carry a different name than sp, and the rename branch below relies
                // on that.
                ISharedPropertyCandidate newsp = newList.GetCandidate(sp);
                if (newsp != null)
                {
                    //Aktualisierung
                    //Falls der Name sich geändert hat, muss der zugehörige SP aktualisiert werden
                    OCPPMeter old = (OCPPMeter)((OCPPMeter)sp).Clone();
                    OCPPMeter newer = (OCPPMeter)((OCPPMeter)newsp).Clone();

                    // Read before CopyFrom so that it reflects sp as it was before the update.
                    string OldChannelName = sp.GetName();
                    // Index n means the same suffix in both lists (0 Value, 1 SetLastPeriodValue,
                    // 2 ConsumptionLastPeriod, 3 ConsumptionCurrentPeriod). The rename loop pairs
                    // the lists by index, so both must be filled in this order.
                    IStringList OldSharedPropertyNames = new StringList();
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(OldChannelName, "SpNameSuffixMeterValue"));
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(OldChannelName, "SpNameSuffixMeterSetLastPeriodValue"));
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(OldChannelName, "SpNameSuffixMeterConsumptionLastPeriod"));
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(OldChannelName, "SpNameSuffixMeterConsumptionCurrentPeriod"));

                    string NewChannelName = newsp.GetName();
                    IStringList NewSharedPropertyNames = new StringList();
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(NewChannelName, "SpNameSuffixMeterValue"));
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(NewChannelName, "SpNameSuffixMeterSetLastPeriodValue"));
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(NewChannelName, "SpNameSuffixMeterConsumptionLastPeriod"));
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetSeperateMeterSpNameFromChannelName(NewChannelName, "SpNameSuffixMeterConsumptionCurrentPeriod"));
                    
                    sp.CopyFrom(newsp);

                    // With equal names no property changes; only the settings copied above differ.
                    if (OldChannelName != NewChannelName)
                    {
                        for (int n = 0; n < ((List<String>)OldSharedPropertyNames).Count; n++)
                        {
                            if (((List<String>)OldSharedPropertyNames)[n] != ((List<String>)NewSharedPropertyNames)[n])
                            {
                                SharedProperty spChannel = spbag.GetSharedPropertyByInternalName(((List<String>)OldSharedPropertyNames)[n]);
                                if (spChannel != null)
                                {
                                    // The target name is held by another property, for example one
                                    // of a meter that is removed later or one that exchanges names
                                    // with this meter, so the rename is queued for SwapNames
                                    // instead of being done now.
                                    if (spbag.ExistSharedProperty(((List<String>)NewSharedPropertyNames)[n]))
                                    {
                                        SwapCandidate c = SwapCandidate.Create(spChannel.SPID, spChannel.Name, ((List<String>)NewSharedPropertyNames)[n]);
                                        htbSwapping[spChannel.Name] = c;
                                    }
                                    else
                                    {
                                        // Renamed by SPID in place, so the property keeps its
                                        // identity and only its name changes.
                                        spbag.ChangeSharedPropertyName(spChannel.SPID, spChannel.Name, ((List<String>)NewSharedPropertyNames)[n]);
                                    }
                                }
                                else
                                {
                                    // A missing old property is only traced; nothing is created
                                    // under the new name here.
                                    SimpleTrace.Warning("Shared Property not found: " + ((List<String>)OldSharedPropertyNames)[n]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Unmatched old meters are deleted by Trim right after this method returns.
                    RemoveCandidates.Add(sp);
                }
            }

            // Runs only after every direct rename, so the queued swaps see the names that are
            // final after this pass.
            SharedPropertyCandidateUtils.SwapNames(spbag, htbSwapping);

            // Second pass after all updates: a newList meter counts as new only if oldList does
            // not Contain it at this point.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate sp = (ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(sp)) { NewCandidates.Add(sp); }
            }
        }
    }
}
