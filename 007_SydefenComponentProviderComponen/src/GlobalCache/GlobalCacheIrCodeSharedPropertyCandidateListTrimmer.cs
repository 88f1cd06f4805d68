/*
 * Keeps the shared properties behind IR code channels in step with a new candidate list. Trim
 * first deletes, from the network and from the bag, the properties of channels that are in oldList
 * but not in newList. It then renames the properties of matched channels whose names changed and
 * collects the channels still missing from oldList, and finally creates properties for those
 * channels. oldList is changed in place throughout. Each channel has one property per IR
 * connector, named from the connector and the channel.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.GlobalCache
{
    public class GlobalCacheIrCodeSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists must be a GlobalCacheIRCode; otherwise the casts below
        /// throw InvalidCastException. triggerHandler is attached to each property created here.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler, 
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, GlobalCacheConnectorList connectorList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the candidates of newList
            // that oldList does not contain.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                GlobalCacheIRCode ir = (GlobalCacheIRCode)candidate;
                foreach (GlobalCacheConnector connector in connectorList.Values)
                {
                    // Connectors of other types have no IR code property, so they are skipped both
                    // when deleting and when creating.
                    if (HelperFunctions.IsIr(connector.ConnectorType))
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetIrCodeSpNameFromChannelName(connector, ir));
                }
                // oldList is changed only here, after the loop above
                // has finished enumerating it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, connectorList, spbag);

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                GlobalCacheIRCode ir = (GlobalCacheIRCode)candidate;

                foreach (GlobalCacheConnector connector in connectorList.Values)
                {
                    // A new property starts with a null value and accepts object values.
                    if (HelperFunctions.IsIr(connector.ConnectorType))
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetIrCodeSpNameFromChannelName(connector, ir), null, new Type[] { typeof(object) }, triggerHandler, null, false, false);
                }
                // The candidate joins oldList only after its properties exist, so later lookups by
                // name find them.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Removes the property from the network before removing it from the bag. A missing
        /// property or an exception is only traced and never rethrown, so one failure does not stop
        /// the rest of Trim.
        /// </summary>
        static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sptodelete = spbag.GetSharedPropertyByInternalName(spName);
                if (sptodelete != null)
                {
                    cfac.DeleteSPFromNet(sptodelete);
                    spbag.RemoveSharedProperty(sptodelete);
                }
                else
                    SimpleTrace.Error("GlobalCache Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("GlobalCache Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Old candidates with a counterpart in newList are renamed and overwritten in place. Those
        /// without one are appended to RemoveCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, GlobalCacheConnectorList connectorList, ISharedPropertyBag spbag)
        {
            // Keyed by the property's current name, so a second swap for the same property
            // overwrites the first.
            Hashtable hsSwapNameList = new Hashtable(); // Liste aller zu swappenden Namen für später im Netz.
            // erst alle alten durchgehen
            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)it.Current;
                // Null when newList holds no counterpart for this old candidate.
                ISharedPropertyCandidate updatecandidate = newList.GetCandidate(candidate);
                if (updatecandidate != null)
                {
                    // Liste der SP-Namen erstellen die geändert oder gelöscht werden müssen.
                    string OldName = candidate.GetName();
                    string NewName = updatecandidate.GetName();
                    StringList OldSPNameList = new StringList();
                    StringList NewSPNameList = new StringList();
                    GlobalCacheIRCode OldIr = (GlobalCacheIRCode)candidate;
                    GlobalCacheIRCode NewIr = (GlobalCacheIRCode)updatecandidate;

                    // erstmal umbenennen
                    if (OldName != NewName)
                    {
                        GlobalCacheIRCode UpdateIr = (GlobalCacheIRCode)candidate;
                        foreach (GlobalCacheConnector connector in connectorList.Values)
                        {
                            if (HelperFunctions.IsIr(connector.ConnectorType))
                            {
                                OldSPNameList.Add(HelperFunctions.GetIrCodeSpNameFromChannelName(connector, OldIr));
                                NewSPNameList.Add(HelperFunctions.GetIrCodeSpNameFromChannelName(connector, NewIr));
                            }
                        }
                    }
                    // Both lists were filled in the same pass over the connectors, so index i
                    // refers to the same connector in each.
                    for (int i = 0; i < OldSPNameList.Count; i++)
                    {
                        if (OldSPNameList[i] != NewSPNameList[i])
                        {
                            // muss geändert werden.
                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(OldSPNameList[i]);
                            if (sp != null)
                            {
                                // Example: channels A and B trade names. A direct rename of A's
                                // property to B's name would clash with B's property, which still
                                // exists, so the change is recorded and applied later by
                                // SwapNames.
                                if (spbag.ExistSharedProperty(NewSPNameList[i]) == true) // Neuer Name existiert schon, weil es swapping gibt. Also erst Beide umbenennen, und danach neu setzen.
                                {
                                    SwapCandidate SwapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, NewSPNameList[i]);
                                    hsSwapNameList[sp.Name] = SwapCandidate; // hinten Gesammelt im Netz austauschen.
                                }
                                else
                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NewSPNameList[i]); // Einfach nur umbenennen
                            }
                            else
                                SimpleTrace.Warning("Shared Property not found: " + OldSPNameList[i]);
                        }
                    }

                    // The old candidate takes over the new data in place, so it stays in oldList;
                    // this comes after the renames, which build the old property names from it.
                    candidate.CopyFrom(updatecandidate);
                }
                else
                    RemoveCandidates.Add(candidate);
            }
            // The recorded swaps are applied only after every direct rename, once all clashing
            // names are known.
            SharedPropertyCandidateUtils.SwapNames(spbag, hsSwapNameList);
            // dann alle neuen die übrig bleiben
            IEnumerator it2 = newList.GetSharedPropertyCandidateListEnumerator();
            while (it2.MoveNext())
            {
                ISharedPropertyCandidate ncandidate = ((ISharedPropertyCandidate)it2.Current);
                // Candidates that are not in oldList are handed back to Trim, which creates their
                // properties and adds them to oldList.
                if (oldList.Contains(ncandidate) == false)
                {
                    NewCandidates.Add(ncandidate);
                }
            }
        }
    }
}
