/*
 * Keeps a channel list and its shared properties in step with a newly supplied channel list. Trim
 * first deletes the value point of each channel that GetRemovedCandidates reports. It then matches
 * the remaining old channels against the new ones, copying their data and renaming points whose
 * channel name changed. Last, it creates a double-valued point for each channel that is not yet
 * present. oldList is changed in place and ends up holding the current candidates, so it carries
 * the state into the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Gnuplot2;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Gnuplot2
{
    /// <summary>
    /// Holds no state of its own; all changes go to the lists, bag and facade passed to Trim.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate handled here must be a Channel, because both loops cast without a check
        /// and any other type throws InvalidCastException.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            //Veraltete Shared Properties entfernen
            foreach (ISharedPropertyCandidate c in removeCandidates)
            {
                Channel n = (Channel)c;
                // The point name is the channel name plus the value suffix, the same rule used for
                // renaming and creation, so a channel can always find its point again.
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(n.Name, "_SpNameSuffixValue"));
                // The candidate leaves oldList even when no point was found or deletion failed,
                // since RemoveSp only traces those cases.
                oldList.RemoveCandidate(c);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, cfac, delcompid);

            //Neue Shared Properies anlegen
            foreach (ISharedPropertyCandidate c in newCandidates)
            {
                Channel n = (Channel)c;
                // The point starts with no value, accepts only double and passes received values
                // to valueReciveHandler. Adding the candidate to oldList makes later calls treat
                // the channel as existing.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(n.Name, "_SpNameSuffixValue"), null, new Type[] { typeof(double) }, valueReciveHandler, null, false, false);
                oldList.AddCandidate(c);
            }
        }

        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // Errors are traced instead of thrown, so one failing channel does not stop the
            // removal loop in Trim.
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The point is deleted from the network before it is dropped from the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Gnuplot2 Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Gnuplot2 Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Keyed by the point's current name with a SwapCandidate as value, so a second entry
            // for the same name replaces the first.
            Hashtable swapCandidatesHT = new Hashtable();
            var enu = oldList.GetSharedPropertyCandidateListEnumerator();

            //Namen der vorhandenen Candidaten abgleichen und bei Bedarf veraendern
            while (enu.MoveNext())
            {
                ISharedPropertyCandidate oldCandidat = (ISharedPropertyCandidate)enu.Current;
                ISharedPropertyCandidate newCandidat = newList.GetCandidate(oldCandidat);

                // If an old channel has no counterpart, it is queued for removal and gets neither
                // a copy nor a rename.
                if (newCandidat == null)
                {
                    RemoveCandidates.Add(oldCandidat);
                    continue;
                }

                // Both names are read before CopyFrom, so the comparison still sees the previous
                // name even if CopyFrom overwrites it.
                String oldName = oldCandidat.GetName();
                String newName = newCandidat.GetName();

                oldCandidat.CopyFrom(newCandidat);

                if (oldName == newName) continue;

                //müssen auch alle Shared Properties innerhalb des Objekte umbenannt werden?
                String oldSpName = HelperFunctions.GetSpNameFromChannelName(oldName, "_SpNameSuffixValue");
                String newSpName = HelperFunctions.GetSpNameFromChannelName(newName, "_SpNameSuffixValue");

                StringList oldSpNames = new StringList();
                StringList newSpNames = new StringList();

                oldSpNames.Add(oldSpName);
                newSpNames.Add(newSpName);

                // Old and new names are paired by index. Here each list holds only the value
                // point's name.
                for (int i = 0; i < oldSpNames.Count; i++)
                {
                    if (oldSpNames[i] != newSpNames[i])
                    {
                        SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                        if (sp != null)
                        {
                            // Example: channel X renamed from A to B while channel Y goes from B
                            // to A. X's target B is still held by Y's point, so X's point is
                            // queued. Y's point then finds A taken and is queued too. A direct
                            // rename would clash in both cases.
                            if (spbag.ExistSharedProperty(newSpNames[i]))
                            {
                                //umbenannte Shared Property existiert bereits
                                SwapCandidate c = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                swapCandidatesHT[sp.Name] = c;
                            }
                            else
                            {
                                //neuer Name existiert noch nicht, die Shared Property kann somit direkt neu benannt werden.
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                            }
                        }
                        else
                        {
                            SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                        }
                    }
                }
            }

            //Shared Properties die umbenannt werden, koennen mit Zwischenschritt umbenannt werden.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidatesHT);

            var enunew = newList.GetSharedPropertyCandidateListEnumerator();
            //Alle Candidaten, welche in der ISharedPropertyCandidatList vorhanden sind, aber noch neu hinzugefuegt werden muessen.
            while (enunew.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)enunew.Current;

                // A new candidate that oldList does not contain has no old counterpart, so it gets
                // a fresh point in Trim. Matched ones already share their data through CopyFrom.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
