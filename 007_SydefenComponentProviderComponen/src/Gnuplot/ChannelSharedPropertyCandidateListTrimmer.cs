/*
 * Reconciles a Gnuplot component's channel list with a newly supplied one, keeping in step the
 * shared properties that expose each channel. Trim first deletes the properties of channels
 * reported as removed. CompareListsAndUpdateEqualSharedProperties then copies settings onto
 * matching old channels, renames their properties when a channel's name changed, and collects
 * channels found only in the new list. Trim finally registers a property set for each new channel,
 * wiring the supplied receive handlers, and adds the channel to oldList, which is changed in
 * place. Each property name is built from a channel name plus a fixed suffix, and which properties
 * a channel gets depends on whether it has a Function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;
using Sydefen.Definitions.Common;
using Sydefen.ComponentProvider.Components.Gnuplot;

namespace Sydefen.ComponentProvider.Components.Gnuplot
{
    /// <summary>
    /// Has only static members, so all state passes through the arguments of each call.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each handler argument is attached to one kind of point when a channel is added.
        /// plotTypeReceivedHandler serves all three plot-type points. oldList and spbag are changed
        /// in place, and delcompid is passed to every AddSharedProperty call.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate clearReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate hideReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate timeFunctionParameterReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate replotReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate plotTypeReceivedHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate importCsvReceivedHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate showAverageHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate averageWindowHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with new-list channels that
            // oldList does not contain, so it is read only after that call.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();

            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // Remove obsolote Candidates
            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                // Every candidate is treated as a Channel, so any other candidate type makes this
                // cast throw InvalidCastException.
                Channel cnl=(Channel)rc;
                // The eight points that every channel has are removed first. RemoveSp traces a
                // missing point and carries on, so one failed lookup does not stop the rest.
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixNumberOfDataPoints"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixShowAverage"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixAverageWindow"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixClear"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixHide"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpLine"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpBarchart"));
                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpFilledCurves"));

                // A channel with a non-empty Function owns a replot point and one point per
                // Parameter key; otherwise it owns the CSV import and value points. The test must
                // match the one used when the channel was added, or these lookups miss and only
                // trace errors.
                if ((cnl.Function != null) && (cnl.Function != ""))
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixReplotFromNow"));
                    foreach (string k in cnl.Parameter.Keys)
                    {
                        RemoveSp(rc, spbag, cfac, HelperFunctions.GetParamSpNameFromChannelName(cnl.Name, k));
                    }
                }
                else
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpImportCsv"));
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixValue"));
                }

                // Dropping the channel from oldList keeps the comparison below from walking over
                // it.
                oldList.RemoveCandidate(rc);

            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Add new Candidates
            foreach (ISharedPropertyCandidate nc in NewCandidates)
            {
                Channel cnl = (Channel)nc;
                // NumberOfDataPoints is the only point added with no accepted input types and no
                // receive handler; the others take incoming values through the handler given
                // beside them.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixNumberOfDataPoints"), typeof(int), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixShowAverage"), typeof(bool), new Type[] { typeof(bool) }, showAverageHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixAverageWindow"), typeof(int), new Type[] { typeof(int) }, averageWindowHandler, null, false, false);
                // Clear and hide are registered with a null value type, accepting object and bool
                // input respectively through their handlers.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixClear"), null, new Type[] { typeof(object) }, clearReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixHide"), null, new Type[] { typeof(bool) }, hideReceiveHandler, null, false, false);
                // All three plot-type points share plotTypeReceivedHandler and accept any object.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpLine"), typeof(bool), new Type[] { typeof(object) }, plotTypeReceivedHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpBarchart"), typeof(bool), new Type[] { typeof(object) }, plotTypeReceivedHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpFilledCurves"), typeof(bool), new Type[] { typeof(object) }, plotTypeReceivedHandler, null, false, false);

                // Same Function test as in the removal loop. For example, a channel with a
                // Function and Parameter keys a and b gets two parameter points plus the replot
                // point, and no CSV or value point.
                if ((cnl.Function!=null)&&(cnl.Function!=""))
                {
                    foreach (string k in cnl.Parameter.Keys)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetParamSpNameFromChannelName(cnl.Name, k), null, new Type[] { typeof(double) }, timeFunctionParameterReciveHandler, null, false, false);
                    }
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixReplotFromNow"), null, new Type[] { typeof(double) }, replotReciveHandler, null, false, false);
                }
                else
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "SpImportCsv"), null, new Type[] { typeof(string) }, importCsvReceivedHandler, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(cnl.Name, "_SpNameSuffixValue"), null, new Type[] { typeof(double) }, valueReceiveHandler, null, false, false);
                }
                // Adding the channel to oldList records it as live, so a later Trim treats it as
                // existing rather than new.
                oldList.AddCandidate(nc);
            }
        }

        /// <summary>
        /// Deletes one point from the network through cfac, then from the bag. A missing point or
        /// any exception is only traced, so Trim continues with the remaining points and channels.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate,ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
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
                    SimpleTrace.Error("Gnuplot Trimmer - Remove Error for channel "+candidate.GetName()+". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Gnuplot Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList, copying data from each matching new candidate and renaming the matched
        /// channel's points when its name differs. It then collects into NewCandidates every
        /// new-list candidate that oldList does not contain. Renames whose target name is already
        /// taken are deferred and applied together through SwapNames.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {
            // Maps an old point name to a SwapCandidate for a rename whose target is taken; a
            // later entry for the same name overwrites an earlier one.
            Hashtable swapHash = new Hashtable();
            IEnumerator oldlistIt = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldlistIt.MoveNext())
            {
                //check if old candidate has equal name as new one and replace. else candidate is obsolote
                ISharedPropertyCandidate ocand = (ISharedPropertyCandidate)oldlistIt.Current;

                ISharedPropertyCandidate ncand = newList.GetCandidate(ocand);
                if (ncand == null)
                {
                    RemoveCandidates.Add(ocand);
                }
                else
                {

                    // Both names are read before CopyFrom, so the rename step below uses the name
                    // the old channel had before the copy.
                    string OldName = ocand.GetName();
                    string NewName = ncand.GetName();
                    Channel oldChannel = (Channel)ocand;
                    Channel newChannel = (Channel)ncand;

                    //keep properties of old candidate, but copy unequal properties from new equal candidate
                    ocand.CopyFrom(ncand);
                    
                    if (OldName != NewName)
                    {
                        // The two lists are built in the same suffix order, so index i names the
                        // same kind of point under the old and the new channel name. They hold
                        // both the function-only and the value-only suffixes, so some entries name
                        // points this channel never had.
                        StringList oldList2 = new StringList();
                        StringList newList2 = new StringList();

                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixNumberOfDataPoints"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixValue"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixShowAverage"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixAverageWindow"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixClear"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixHide"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "_SpNameSuffixReplotFromNow"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "SpLine"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "SpBarchart"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "SpFilledCurves"));
                        oldList2.Add(HelperFunctions.GetSpNameFromChannelName(OldName, "SpImportCsv"));
                        foreach (String str in oldChannel.Parameter.Keys)
                        {
                            oldList2.Add(HelperFunctions.GetParamSpNameFromChannelName(OldName, str));
                        }

                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixNumberOfDataPoints"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixValue"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixShowAverage"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixAverageWindow"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixClear"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixHide"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "_SpNameSuffixReplotFromNow"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "SpLine"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "SpBarchart"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "SpFilledCurves"));
                        newList2.Add(HelperFunctions.GetSpNameFromChannelName(NewName, "SpImportCsv"));
                        foreach (String str in newChannel.Parameter.Keys)
                        {
                            newList2.Add(HelperFunctions.GetParamSpNameFromChannelName(NewName, str));
                        }

                        // Iterates by the old list's length. The parameter entries pair up only
                        // when both channels enumerate the same keys in the same order.
                        for(int i=0;i< oldList2.Count; i++)
                        {
                            if (oldList2[i]!=newList2[i])
                            { 
                                SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(oldList2[i]);
                                if(oldsp!=null)
                                {
                                    // A taken target name would clash if renamed now. Example:
                                    // channels A and B renamed to B and A. When A is processed,
                                    // B's points still hold the target names, so A's points are
                                    // queued here; B's are queued too, because A's points are not
                                    // renamed yet.
                                    if (spbag.ExistSharedProperty(newList2[i]))
                                    {
                                        SwapCandidate swapCand=SwapCandidate.Create(oldsp.SPID, oldsp.Name, newList2[i]);
                                        swapHash[oldsp.Name] = swapCand;
                                    }
                                    else
                                    {
                                        // A free target name is applied at once, identifying the
                                        // point by its SPID and current name.
                                        spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newList2[i]);
                                    }
                                }
                                else
                                {
                                    // Expected for suffixes the channel never had, such as
                                    // SpImportCsv on a channel with a Function, or the replot
                                    // point on one without.
                                    SimpleTrace.Warning("Shared Property not found: "+ oldList2[i]);
                                }
                            }
                        }
                    }
                }
            }

            // Runs once, after every old candidate is processed, so all queued renames are
            // resolved together rather than one at a time.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapHash);

            //find new candidates to be added
            IEnumerator newlistIt = newList.GetSharedPropertyCandidateListEnumerator();
            while (newlistIt.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newlistIt.Current;
                // Matched candidates are still in oldList, so only channels present just in the
                // new list reach NewCandidates; Contains decides what counts as the same channel.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }

        }
    }
}
