/*
 * Keeps a plotter component's shared properties in step with an edited channel list, so that
 * oldList ends up describing the same channels as newList. Trim first deletes the main point and
 * the eight prefixed companion points (Visible#, Selected#, SeriesStyle#, Count#, Maximum#,
 * Minimum#, Mean#, StandardDeviation#) of each removed channel whose main point is found, both
 * through the network facade and from the property bag. It then lets the helper match the
 * remaining old candidates against the new list, copy their settings and rename their points.
 * Finally it registers a full set of points for each channel that the helper found only in the new
 * list. The bag, the facade and oldList are all changed in place.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using System;

namespace Sydefen.ComponentProvider.Components.Plotter
{
    /// <summary>
    /// Diese Klasse hilft dabei die Liste im Plotter zu kürzen. 
    /// Dabei werden aus dem Componenten die Communication-Variablen (Channel) entfernt, welche nicht mehr gebraucht werden.
    /// 
    /// Hier muss natürlich auch festgestellt werden, welche Communication-Variablen schon vorhanden sind, damit man nicht irrtümlich auch die entfernt, 
    /// welche gleich bleiben
    /// </summary>
    public class PlotterChannelListTrimmer
    {
        /// <summary>
        /// Candidates are expected to be PlotterChannel instances, because removed and new ones are
        /// cast without a check and any other type throws InvalidCastException. valueReceiveHandler
        /// serves the main point of each added channel, and the next three handlers serve its
        /// Visible#, Selected# and SeriesStyle# points.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelVisibleReceivedHandler, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelSelectedHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate channelSeriesStyleHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade cfac)
        {
            // The helper fills this with the candidates of newList that oldList does not contain,
            // and only these get fresh points below.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // The helper also appends unmatched old candidates to this list, but by then the
            // removal loop below has already run.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate oldCandidate in RemoveCandidates)
            {
				// pc.Name is the internal name under which the main point was registered when the
				// channel was added.
				PlotterChannel pc = (PlotterChannel)oldCandidate;
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(pc.Name);
                // If no main point exists under that name, nothing is deleted for this channel:
                // its companion points stay in the bag, and the candidate stays in oldList.
                if (sp != null)
                {
                    // Each point is first withdrawn through the facade and then dropped from the
                    // bag, and the same pair of calls is repeated for every companion below.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                    // Taking the candidate out of oldList here means the helper below walks only
                    // channels that have not been removed.
                    oldList.RemoveCandidate(oldCandidate);

                    // Die über die Extra-Properties hinzugefügten Eigenschaften entfernen
                    string internalName = "Visible#" + pc.Name;
                    // A companion name is the prefix, a '#' and the channel name, so for a channel
                    // named Temp this looks up Visible#Temp. The blocks that follow do the same
                    // for the other seven prefixes, and a missing companion is simply skipped.
                    SharedProperty subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "Selected#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "SeriesStyle#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "Count#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "Maximum#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "Minimum#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "Mean#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }

                    internalName = "StandardDeviation#" + pc.Name;
                    subProp = spbag.GetSharedPropertyByInternalName(internalName);
                    if (subProp != null)
                    {
                        cfac.DeleteSPFromNet(subProp);
                        spbag.RemoveSharedProperty(subProp);
                    }
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Each new channel gets a main point with the candidate's own send and receive types
            // and three receive-only bool points wired to the passed handlers. It also gets five
            // double points, registered through a shorter overload without any handler.
            foreach (ISharedPropertyCandidate newCandidate in NewCandidates)
            {
                PlotterChannel pc = (PlotterChannel)newCandidate;

                spbag.AddSharedProperty(delcompid, pc.Name, newCandidate.GetTypeSending(), newCandidate.GetTypeReceiving(), valueReceiveHandler, null, false, false);

                // Die über die Extra-Properties hinzugefügten Eigenschaften hinzufügen
                spbag.AddSharedProperty(delcompid, "Visible#" + pc.Name, null, new System.Type[] { typeof(bool) }, channelVisibleReceivedHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, "Selected#" + pc.Name, null, new System.Type[] { typeof(bool) }, channelSelectedHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, "SeriesStyle#" + pc.Name, null, new System.Type[] { typeof(bool) }, channelSeriesStyleHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, "Count#" + pc.Name, typeof(double), null, false);
                spbag.AddSharedProperty(delcompid, "Maximum#" + pc.Name, typeof(double), null, false);
                spbag.AddSharedProperty(delcompid, "Minimum#" + pc.Name, typeof(double), null, false);
                spbag.AddSharedProperty(delcompid, "Mean#" + pc.Name, typeof(double), null, false);
                spbag.AddSharedProperty(delcompid, "StandardDeviation#" + pc.Name, typeof(double), null, false);

                // Adding the candidate to oldList is what makes oldList mirror newList, so the
                // next call matches this channel instead of adding it again.
                oldList.AddCandidate(newCandidate);
            }
        }

        #region Helper Methods

        /// <summary>
        /// Walks oldList against newList and sorts each old candidate. A matched candidate takes
        /// over the new settings and, if its name changed, has its main point and companions
        /// renamed; an unmatched one goes to RemoveCandidates; candidates found only in newList go
        /// to NewCandidates. A rename whose target name is already taken in the bag is queued in
        /// swapTable instead of applied, and the queue goes to SwapNames only after the whole walk.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
			// Maps the current internal name of a point to the SwapCandidate that will move it. It
			// is keyed by the old name, so a second entry for the same name replaces the first.
			Hashtable swapTable = new Hashtable();

            IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();

            while (oldListEnum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
                // GetCandidate decides how an old candidate is matched in newList, and a null
                // result means the channel has no counterpart.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // The old name is captured before CopyFrom, so it still names the points
                    // currently registered in the bag.
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();
                    oldCandidate.CopyFrom(newCandidate);
                    if (oldName != newName)
                    {
                        // A direct rename onto a name that still exists would collide. For
                        // example, when channels A and B exchange names, A's rename to B finds B
                        // present and is queued, and the queue is resolved once B's own rename has
                        // been recorded too.
                        if (spbag.ExistSharedProperty(newName))
                        {
                            SwapCandidate swap = SwapCandidate.Create(oldCandidate.GetSPID(), oldName, newName);
                            swapTable[oldName] = swap;
                        }
                        else
                        {
                            spbag.ChangeSharedPropertyName(oldCandidate.GetSPID(), oldName, newName);
                        }

                        // Both lists are built in the same order, so index i pairs each old point
                        // name with its new one. For example, when Temp is renamed to Temp2,
                        // Mean#Temp is paired with Mean#Temp2.
                        StringList oldCandidateSPListOfManangedSPs = new StringList();
                        oldCandidateSPListOfManangedSPs.Add(oldName);
                        oldCandidateSPListOfManangedSPs.Add("Visible#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("Selected#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("SeriesStyle#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("Count#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("Maximum#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("Minimum#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("Mean#" + oldName);
                        oldCandidateSPListOfManangedSPs.Add("StandardDeviation#" + oldName);

                        StringList newCandidateSPListOfManangedSPs = new StringList();
                        newCandidateSPListOfManangedSPs.Add(newName);
                        newCandidateSPListOfManangedSPs.Add("Visible#" + newName);
                        newCandidateSPListOfManangedSPs.Add("Selected#" + newName);
                        newCandidateSPListOfManangedSPs.Add("SeriesStyle#" + newName);
                        newCandidateSPListOfManangedSPs.Add("Count#" + newName);
                        newCandidateSPListOfManangedSPs.Add("Maximum#" + newName);
                        newCandidateSPListOfManangedSPs.Add("Minimum#" + newName);
                        newCandidateSPListOfManangedSPs.Add("Mean#" + newName);
                        newCandidateSPListOfManangedSPs.Add("StandardDeviation#" + newName);

                        for (int i = 0; i < oldCandidateSPListOfManangedSPs.Count; i++)
                        {
                            if (oldCandidateSPListOfManangedSPs[i] != newCandidateSPListOfManangedSPs[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldCandidateSPListOfManangedSPs[i]);
                                // A point missing from the bag is reported with a warning and
                                // skipped, and the remaining pairs are still renamed.
                                if (sp != null)
                                {
                                    // This follows the same rule as the main name: a free name is
                                    // taken over at once, and a taken one is queued.
                                    if (spbag.ExistSharedProperty(newCandidateSPListOfManangedSPs[i]))
                                    {
                                        SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newCandidateSPListOfManangedSPs[i]);
                                        swapTable[sp.Name] = swap;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newCandidateSPListOfManangedSPs[i]);
                                    }
                                } 
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldCandidateSPListOfManangedSPs[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An old candidate with no counterpart is appended to the caller's list, and
                    // Trim's removal loop has already run by this point.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs only after the walk, when all direct renames have been applied.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapTable);

            IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();

            while (newListEnum.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;
                // Contains is checked against oldList as it stands after the walk, and anything
                // not found there counts as new and receives its points in Trim.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
        }

        #endregion
    }
}
