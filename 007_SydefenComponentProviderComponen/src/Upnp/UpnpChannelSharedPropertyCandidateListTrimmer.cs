/*
 * Brings a component's shared properties in line with a new list of UPnP channels, using the old
 * list as the record of what is registered and changing that old list in place. Trim first indexes
 * the model channels of both lists by hierarchical name. It then deletes the properties of removed
 * channels and drops those channels from the old list. Next,
 * CompareListsAndUpdateEqualSharedProperties copies data into matching old candidates, renames
 * their properties and collects the new candidates. Finally Trim registers properties for those
 * new candidates and adds them to the old list. A channel whose service URN contains
 * ":RenderingControl:" maps to one property per instance and audio channel name, while other
 * channels map to one name each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Upnp;

namespace Sydefen.ComponentProvider.Components.Upnp
{

    /// <summary>
    /// Holds no state; all work goes through the static Trim, so calls share nothing but the lists
    /// and bag passed in.
    /// </summary>
    public class UpnpChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Both lists must be UpnpChannelList instances holding UpnpChannel candidates, or the
        /// casts throw. oldList is changed in place. delcompid and the three handlers are only
        /// passed on to AddSharedProperty for new action, action and argument properties.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate actionTriggerWithAllArgumentsGivenHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate actionTriggerHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate actionArgumentTriggerHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the new-list candidates
            // that oldList does not contain.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the removed candidates and is also handed to the compare step, which
            // appends old candidates that have no counterpart.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Built before any removal, so a removed action or variable can still find its service
            // when that service is removed in the same pass.
            Dictionary<string, UpnpChannel> gemoeptListe = new Dictionary<string, UpnpChannel>();
            Dictionary<string, UpnpChannel> neueListe = new Dictionary<string, UpnpChannel>();

            //Collect all model channels of the new list by hierarchical name.
            foreach (UpnpChannel uc in ((UpnpChannelList)newList).Values)
            {
                if (uc.ChannelType == ChannelTypes.ModelChannel)
                {
                    // Only the first model channel with a given hierarchical name is kept; later
                    // duplicates are skipped instead of making Add throw.
                    if (!neueListe.ContainsKey(uc.HierarchicalName))
                    {
                        neueListe.Add(uc.HierarchicalName, uc);
                    }
                }
            }

            //Collect all model channels of the old list by hierarchical name.
            foreach (UpnpChannel uc in ((UpnpChannelList)oldList).Values)
            {
                if (uc.ChannelType == ChannelTypes.ModelChannel)
                {
                    if (!gemoeptListe.ContainsKey(uc.HierarchicalName))
                    {
                        gemoeptListe.Add(uc.HierarchicalName, uc);
                    }
                }
            }

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
            
            //Removes not equal SPs.
            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                UpnpChannel channel = (UpnpChannel)rc;
                UpnpChannel service = null;
                // Only actions, arguments and state variables are looked up by their Service name.
                // For other types nothing below matches, so no property is removed but the
                // candidate still leaves oldList.
                if ((channel.ChannelType == ChannelTypes.Action || channel.ChannelType == ChannelTypes.ActionArgument || channel.ChannelType == ChannelTypes.StateVariable) && gemoeptListe.ContainsKey(channel.Service))
                {
                    service = gemoeptListe[channel.Service];
                }
                // A service missing from the old index leaves service null, and the plain naming
                // branches below apply.
                if (service != null && service.Urn.Contains(":RenderingControl:"))
                {
                    // Rendering control channels own one property per instance and audio channel.
                    string[] channelnames = service.Channels.Split(';');
                    // For example, InstanceCount 2 and Channels "Master;LF" give 4 instance and
                    // channel pairs. A removed action then loses 8 properties, and an argument or
                    // state variable loses 4.
                    for (byte i = 0; i < service.InstanceCount; i++)
                    {
                        foreach (string channelname in channelnames)
                        {
                            if (channel.ChannelType == ChannelTypes.Action)
                            {
                                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromRenderingControlChannelName(channel.HierarchicalName, service.HierarchicalName, i, channelname, "SpNameSuffixActionTriggerWithAllArgumentsGiven"));
                                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromRenderingControlChannelName(channel.HierarchicalName, service.HierarchicalName, i, channelname, "SpNameSuffixActionTrigger"));
                            }
                            else if (channel.ChannelType == ChannelTypes.ActionArgument)
                            {
                                // Arguments named InstanceID or Channel are never given
                                // per-instance properties when added, so none is looked up here.
                                // Otherwise RemoveSp would trace a not-found error for every pair.
                                if (!channel.Name.Equals("InstanceID") && !channel.Name.Equals("Channel"))
                                {
                                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromRenderingControlChannelName(channel.HierarchicalName, service.HierarchicalName, i, channelname, ""));
                                }
                            }
                            else if (channel.ChannelType == ChannelTypes.StateVariable)
                            {
                                RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromRenderingControlChannelName(channel.HierarchicalName, service.HierarchicalName, i, channelname, ""));
                            }
                        }
                    }
                }
                else if (channel.ChannelType == ChannelTypes.Action)
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, "SpNameSuffixActionTriggerWithAllArgumentsGiven"));
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, "SpNameSuffixActionTrigger"));
                }
                else if (channel.ChannelType == ChannelTypes.ActionArgument)
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, ""));
                }
                else if (channel.ChannelType == ChannelTypes.StateVariable)
                {
                    RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.HierarchicalName, ""));
                }
                // The candidate leaves oldList even when its properties could not be removed,
                // because RemoveSp only traces failures.
                oldList.RemoveCandidate(rc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            //Adds not equal SPs

            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // An exception here skips the rest of this candidate, including adding it to
                // oldList; properties added before the exception are not taken back.
                try
                {
                    UpnpChannel tmp = (UpnpChannel)candidate;
                    //Get Service or ServiceInstance
                    UpnpChannel service = null;
                    // Only these three channel types get properties; other types, such as model
                    // channels, go straight to oldList.
                    if (tmp.ChannelType == ChannelTypes.Action || tmp.ChannelType == ChannelTypes.ActionArgument || tmp.ChannelType == ChannelTypes.StateVariable)
                    {
                        // The service is resolved in the new list, because a new channel's service
                        // may not exist in the old one. With no match, the channel gets no
                        // property but is still added to oldList.
                        if (neueListe.ContainsKey(tmp.Service))
                        {
                            service = neueListe[tmp.Service];
                        }

                        if (service != null)
                        {
                            if (service.Urn.Contains(":RenderingControl:"))
                            {
                                //Create var for each instance.
                                string[] channelnames = service.Channels.Split(';');
                                // As in the removal loop, InstanceCount 2 with two channel names
                                // gives 4 pairs, and each pair gets its own property name from the
                                // instance index and channel name.
                                for (byte i = 0; i < service.InstanceCount; i++)
                                {
                                    
                                    foreach (string channelname in channelnames)
                                    {
                                        if (tmp.ChannelType == ChannelTypes.Action)
                                        {
                                            // Each action gets two trigger properties per pair.
                                            // One receives a String handled by
                                            // actionTriggerWithAllArgumentsGivenHandler, and the
                                            // other receives an Object handled by
                                            // actionTriggerHandler. Neither has a sending type.
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRenderingControlChannelName(tmp.HierarchicalName, service.HierarchicalName, i, channelname, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), null, new Type[] { typeof(String) }, actionTriggerWithAllArgumentsGivenHandler, null, false, false);
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRenderingControlChannelName(tmp.HierarchicalName, service.HierarchicalName, i, channelname, "SpNameSuffixActionTrigger"), null, new Type[] { typeof(Object) }, actionTriggerHandler, null, false, false);
                                            
                                        }
                                        else if (tmp.ChannelType == ChannelTypes.ActionArgument)
                                        {
                                            // This is the same exclusion as in the removal loop,
                                            // so added and removed names stay in step.
                                            if (!tmp.Name.Equals("InstanceID") && !tmp.Name.Equals("Channel"))
                                            {
                                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRenderingControlChannelName(tmp.HierarchicalName, service.HierarchicalName, i, channelname, ""), tmp.GetTypeSending(), tmp.GetTypeReceiving(), actionArgumentTriggerHandler, null, false, false);
                                            }
                                        }
                                        else if (tmp.ChannelType == ChannelTypes.StateVariable)
                                        {
                                            // State variables carry the channel's sending and
                                            // receiving types but get no receive handler.
                                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromRenderingControlChannelName(tmp.HierarchicalName, service.HierarchicalName, i, channelname, ""), tmp.GetTypeSending(), tmp.GetTypeReceiving(), null, null, false, false);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // These names match the ones the removal loop passes to RemoveSp
                                // for non-rendering-control channels.
                                if (tmp.ChannelType == ChannelTypes.Action)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(tmp.HierarchicalName, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), null, new Type[] { typeof(String) }, actionTriggerWithAllArgumentsGivenHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(tmp.HierarchicalName, "SpNameSuffixActionTrigger"), null, new Type[] { typeof(Object) }, actionTriggerHandler, null, false, false);
                                }
                                else if (tmp.ChannelType == ChannelTypes.ActionArgument)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(tmp.HierarchicalName, ""), tmp.GetTypeSending(), tmp.GetTypeReceiving(), actionArgumentTriggerHandler, null, false, false);
                                }
                                else if (tmp.ChannelType == ChannelTypes.StateVariable)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(tmp.HierarchicalName, ""), tmp.GetTypeSending(), tmp.GetTypeReceiving(), null, null, false, false);
                                }
                            }
                        }
                    }
                    // Once recorded in oldList, the candidate counts as existing in the next Trim
                    // call.
                    oldList.AddCandidate(candidate);

                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Removes one property by internal name and never throws, so one failing name does not
        /// stop the remaining removals of a channel.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The property is deleted from the network through the facade before it leaves
                    // the bag, while sp is still registered there.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing property is only traced, and the caller goes on as if it had been
                    // removed.
                    SimpleTrace.Error("Upnp Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // The exception is traced with its message and swallowed.
                SimpleTrace.Error("Upnp Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }

        }

        /// <summary>
        /// Walks oldList to update candidates that also exist in newList, then walks newList to
        /// collect candidates missing from oldList. Name changes are applied to the bag either
        /// directly or through a batched swap.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
                    List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        {

            // Maps a property's current name to its pending rename for targets that are already
            // taken. A second entry for the same name replaces the first.
            Hashtable SwapList = new Hashtable();

            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)enumerator.Current;
                // A null result means the old candidate has no counterpart in the new list.
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate != null)
                {
                    // The old name is read before CopyFrom, which can overwrite it with the new
                    // candidate's data.
                    String oldname = oldcandidate.GetName();
                    String newname = newcandidate.GetName();
                    // The old candidate takes over the new data in place, so oldList keeps its
                    // objects while their content follows the new list.
                    oldcandidate.CopyFrom(newcandidate);
                    if (oldname != newname)
                    {
                        StringList oldnames = new StringList();
                        StringList newnames = new StringList();
                        oldnames.Add(oldname);
                        newnames.Add(newname);
                        // Pairs old and new names by index; with the single pair added above, it
                        // runs once.
                        for (int i = 0; i < oldnames.Count; i++)
                        {
                            if (oldnames[i] != newnames[i])
                            {
                                // The property is looked up by the candidate's old name. If none
                                // exists, only a warning is traced, and the candidate keeps its
                                // copied data.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldnames[i]);
                                if (sp != null)
                                {
                                    // If the target name is already in use, renaming now would
                                    // clash, for example when two properties trade names. Such
                                    // renames are queued for SwapNames instead.
                                    if (spbag.ExistSharedProperty(newnames[i]))
                                    {
                                        SwapCandidate swapcandidate = SwapCandidate.Create(sp.SPID, sp.Name, newnames[i]);
                                        SwapList[sp.Name] = swapcandidate;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once, keeping its SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newnames[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldnames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An old candidate without a counterpart is appended to the caller's removal
                    // list.
                    RemoveCandidates.Add(oldcandidate);
                }
            }

            // Runs after the whole old list is walked, so every queued rename is known before any
            // of them is applied.
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapList);

            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate newcandidate = (ISharedPropertyCandidate)enumerator.Current;
                // Candidates that oldList does not contain become NewCandidates, which Trim
                // registers and adds to oldList afterwards.
                if (!oldList.Contains(newcandidate))
                {
                    NewCandidates.Add(newcandidate);
                }
            }
        }
    }
}
