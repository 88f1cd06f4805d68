/*
 * Brings the shared properties of OCPP backend channels in line with a new candidate list. Trim
 * first deletes the three boolean shared properties of every channel that
 * SharedPropertyCandidateUtils.GetRemovedCandidates reports, and drops that channel from oldList.
 * CompareListsAndUpdateEqualSharedProperties then copies new settings onto each matched entry of
 * oldList, renames its shared properties when the channel name changed, and collects the newList
 * entries that oldList does not contain. Trim finally registers three boolean shared properties
 * with the caller's handlers for each of those entries and adds the entry to oldList, which is
 * changed in place throughout.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// Holds no state: every call gets the bag, both lists, the handlers and the facade as
    /// arguments.
    /// </summary>
    public class OCPPBackendSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both foreach loops cast each candidate to OCPPProxyConfig, so the lists must hold only
        /// that type or an InvalidCastException is thrown. The three handlers map one to one onto
        /// the Required, Transparent and LocalAuthorization suffixes, so passing them in another
        /// order routes incoming values to the wrong handler.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate requiredHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate transparentHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate localAuthHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by the comparison step with the newList entries that oldList does not contain
            // once matching is done.
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            //Remove SharedProperties no more needed
            foreach (OCPPProxyConfig candidate in removeCandidates)
            {
                // Each of the three deletions stands alone: RemoveSp traces and swallows its own
                // failures, so a missing or failing property stops neither the other two nor the
                // removal of the channel from oldList.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendRequired"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendTransparent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendLocalAuthorization"));

                // The channel leaves oldList in the same step that deletes its shared properties,
                // which keeps oldList and spbag in agreement.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            OCPPBackendSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            //Create SharedProperties for new channels
            foreach (OCPPProxyConfig candidate in newCandidates)
            {
                // Value type and accepted write type are both bool, and requiredHandler gets the
                // values that arrive from the communication framework for this property.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendRequired"), typeof(bool), new Type[] { typeof(bool) }, requiredHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendTransparent"), typeof(bool), new Type[] { typeof(bool) }, transparentHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetProxySpNameFromChannelName(candidate.Name, "SpNameSuffixBackendLocalAuthorization"), typeof(bool), new Type[] { typeof(bool) }, localAuthHandler, null, false, false);

                // Added only after its properties exist; on the next Trim, oldList.Contains finds
                // this channel, so it is treated as kept rather than created a second time.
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
        /// Pairs each oldList entry with newList.GetCandidate and overwrites the old entry with
        /// CopyFrom. When the channel name differs, each of its three shared properties moves to
        /// the name built from the new channel name. A rename whose target name is already taken is
        /// deferred to a table and applied by SharedPropertyCandidateUtils.SwapNames. Unmatched old
        /// entries go to RemoveCandidates, and newList entries still absent from oldList go to
        /// NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by the current property name, so a later entry for the same name replaces an
            // earlier one; each value is a SwapCandidate that is resolved after the loop.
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
                    OCPPProxyConfig old = (OCPPProxyConfig)((OCPPProxyConfig)sp).Clone();
                    OCPPProxyConfig newer = (OCPPProxyConfig)((OCPPProxyConfig)newsp).Clone();

                    // Read before CopyFrom so that it reflects sp as it was before the update.
                    string OldChannelName = sp.GetName();
                    // Index n means the same suffix in both lists (0 Required, 1 Transparent, 2
                    // LocalAuthorization). The rename loop pairs the lists by index, so both must
                    // be filled in this order.
                    IStringList OldSharedPropertyNames = new StringList();
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(OldChannelName, "SpNameSuffixBackendRequired"));
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(OldChannelName, "SpNameSuffixBackendTransparent"));
                    ((List<String>)OldSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(OldChannelName, "SpNameSuffixBackendLocalAuthorization"));

                    string NewChannelName = newsp.GetName();
                    IStringList NewSharedPropertyNames = new StringList();
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(NewChannelName, "SpNameSuffixBackendRequired"));
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(NewChannelName, "SpNameSuffixBackendTransparent"));
                    ((List<String>)NewSharedPropertyNames).Add(HelperFunctions.GetProxySpNameFromChannelName(NewChannelName, "SpNameSuffixBackendLocalAuthorization"));
                   
                    sp.CopyFrom(newsp);

                    // With equal names no shared property changes; only the settings copied above
                    // differ.
                    if (OldChannelName != NewChannelName)
                    {
                        for (int n = 0; n < ((List<String>)OldSharedPropertyNames).Count; n++)
                        {
                            // Example: renaming channel A to B gives three index pairs, and each
                            // pair whose built names differ is handled on its own.
                            if (((List<String>)OldSharedPropertyNames)[n] != ((List<String>)NewSharedPropertyNames)[n])
                            {
                                SharedProperty spChannel = spbag.GetSharedPropertyByInternalName(((List<String>)OldSharedPropertyNames)[n]);
                                if (spChannel != null)
                                {
                                    // The target name is already in use, for instance when two
                                    // channels exchange names, so renaming at once would clash;
                                    // the rename is queued so that SwapNames can settle all such
                                    // cases together.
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
                    RemoveCandidates.Add(sp);
                }
            }

            // Runs only after every direct rename, so the queued swaps see the names that are
            // final after this pass.
            SharedPropertyCandidateUtils.SwapNames(spbag, htbSwapping);

            // Second pass after all updates: a newList entry counts as new only if oldList does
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
