/*
 * Keeps the shared properties (points) that CBus channels expose in a property bag in step with a
 * new channel list. Trim first scans the old list for channels that are gone or whose group type
 * or tag set changed. It deletes their points from the network and the bag through RemoveSp and
 * drops them from the old list. CompareListsAndUpdateEqualSharedProperties then copies each
 * matched new channel onto its old entry, renames its points when the channel name changed, and
 * collects the channels the old list does not contain. Trim finally creates the points for each
 * collected channel, with receive handlers chosen by group type, and adds the channel to the old
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.CBus;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using System.Collections;

namespace Sydefen.ComponentProvider.Components.CBus
{
    public class CBusChannelSharedPropertyCandidateListTrimmer
    {

        /// <summary>
        /// Changes oldList and spbag in place and only reads newList. Each handler is attached to
        /// one kind of point, e.g. lightingDimmReceiveHandler to a lighting channel's #DIMM point.
        /// lightingOnOffReceiveHandler serves the #ON/OFF point of both Switching and Lighting
        /// channels, and triggerTagReciveHandler serves the per-tag points of both network-variable
        /// and trigger channels. delcompid goes only to AddSharedProperty and cfac only to
        /// RemoveSp.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingOnOffReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingRampReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingStopRampReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingDimmReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingShutterPositionReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingShutterAngleReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingShutterUpDownReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            lightingShutterStopAngleReceiveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            setNetworkVariableReciveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            triggerGroupReciveHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate
            triggerTagReciveHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {

            // NewCandidates is filled by CompareListsAndUpdateEqualSharedProperties, RemoveCandidates by the scan below; that call
            // also renames the points of channels present in both the old and the new list.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose group type or tags changed, lose their points first, before a kept channel can take over their names.
            IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Every entry is cast to CBusChannel, and the scan has no catch, so an entry of
            // another type makes Trim throw before anything is removed.
            while (removedEnumerator.MoveNext())
            {
                CBusChannel removedChannel = (CBusChannel)removedEnumerator.Current;
                // A null result means the channel has no counterpart in the new list.
                CBusChannel keptChannel = (CBusChannel)newList.GetCandidate(removedChannel);
                // Tags is compared by count and then by Except over its key/value pairs, so both
                // must hold the same tag ids with the same values. For example, old {1:X} and new
                // {1:Y} have equal counts, but Except yields (1,Y), so the channel is removed.
                if (keptChannel == null || keptChannel.GroupType != removedChannel.GroupType || keptChannel.Tags.Count != removedChannel.Tags.Count || keptChannel.Tags.Except(removedChannel.Tags).Any())
                {
                    RemoveCandidates.Add(removedChannel);
                }
            }

            // Removal runs in a separate loop, so oldList is not changed while its own enumerator
            // is still walking it.
            foreach (ISharedPropertyCandidate removeCandidate in RemoveCandidates)
            {
                CBusChannel chanel = (CBusChannel)removeCandidate;
                // The suffixes removed for each group type are the ones the add loop below uses
                // when it creates that group's points.
                if (chanel.GroupType == GroupTypes.Switching)
                {
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#ON/OFF"));
                }
                else if (chanel.GroupType == GroupTypes.Shutter)
                {
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#POSITION"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#ANGLE"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#UP/DOWN"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#STOP/ANGLE"));
                }
                else if (chanel.GroupType == GroupTypes.Lighting)
                {
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#ON/OFF"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#RAMP"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#RAMP_STOP"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#DIMM"));
                }
                else if (chanel.GroupType == GroupTypes.NetworkVariable)
                {
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#SetNetworkVariable"));
                    // A network-variable channel also owns one point per tag, named from the tag
                    // id and value with the false variant of GetTagSpName.
                    foreach (byte tagId in chanel.Tags.Keys)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetTagSpName(removeCandidate.GetName(), tagId, chanel.Tags[tagId], false));
                    }
                }
                else if (chanel.GroupType == GroupTypes.Trigger)
                {
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#TriggerGroupAction"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#TriggerGroupMin"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#TriggerGroupMax"));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpName(removeCandidate.GetName(), "#TriggerGroupIndicatorKill"));
                    // Trigger channels own two points per tag, the false and true variants, so a
                    // trigger channel with three tags loses 4 + 6 = 10 points.
                    foreach (byte tagId in chanel.Tags.Keys)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetTagSpName(removeCandidate.GetName(), tagId, chanel.Tags[tagId], false));
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetTagSpName(removeCandidate.GetName(), tagId, chanel.Tags[tagId], true));
                    }
                }

                // Once the channel is out of oldList, the matching pass below never sees it, and
                // the later Contains check runs against an oldList without it.
                oldList.RemoveCandidate(removeCandidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            CBusChannel tchannel = new CBusChannel();
            foreach (ISharedPropertyCandidate addCandidate in NewCandidates)
            {
                // Each channel has its own try, so a failure is traced and the loop goes on with
                // the next channel. The failed channel is not added to oldList, and points already
                // created for it are not taken back here.
                try
                {
                    tchannel = (CBusChannel)addCandidate;


                    // Only Switching, Shutter and Lighting are handled under
                    // IsLightingApplication, and only NetworkVariable and Trigger outside it. A
                    // channel whose group type has no branch on its side gets no points but is
                    // still added to oldList.
                    if (tchannel.IsLightingApplication())
                    {
                        if (tchannel.GroupType == GroupTypes.Switching)
                        {
                            SharedProperty del_lightingOnOff = spbag.AddSharedProperty(
                                delcompid,
                                addCandidate.GetName() + "#ON/OFF", typeof(bool),
                                new Type[] { typeof(bool) }, lightingOnOffReceiveHandler, null, false, false);
                        }
                        else if (tchannel.GroupType == GroupTypes.Shutter)
                        {
                            // Position and angle points carry a byte, and up/down and stop/angle
                            // points carry a bool, each with its own handler.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpName(addCandidate.GetName(), "#POSITION"),
                                typeof(byte), new Type[] { typeof(byte) }, lightingShutterPositionReceiveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpName(addCandidate.GetName(), "#ANGLE"),
                                typeof(byte), new Type[] { typeof(byte) }, lightingShutterAngleReceiveHandler, null, false, false);

                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#UP/DOWN"),
                                typeof(bool), new Type[] { typeof(bool) }, lightingShutterUpDownReceiveHandler, null, false, false);

                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#STOP/ANGLE"),
                                typeof(bool), new Type[] { typeof(bool) }, lightingShutterStopAngleReceiveHandler, null, false, false);


                        }
                        else if (tchannel.GroupType == GroupTypes.Lighting)
                        {
                            // Lighting channels get a bool on/off point plus three byte points for
                            // ramp, ramp stop and dimming.
                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#ON/OFF"),
                            typeof(bool), new Type[] { typeof(bool) }, lightingOnOffReceiveHandler, null, false, false);

                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#RAMP"),
                            typeof(byte), new Type[] { typeof(byte) }, lightingRampReceiveHandler, null, false, false);

                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#RAMP_STOP"),
                            typeof(byte), new Type[] { typeof(byte) }, lightingStopRampReceiveHandler, null, false, false);

                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#DIMM"),
                            typeof(byte), new Type[] { typeof(byte) }, lightingDimmReceiveHandler, null, false, false);
                        }

                    }
                    else
                    {
                        if (tchannel.GroupType == GroupTypes.NetworkVariable)
                        {
                            // The network-variable point takes a byte. Each tag point below has a
                            // null value type, accepts any object and goes to
                            // triggerTagReciveHandler.
                            spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpName(addCandidate.GetName(), "#SetNetworkVariable"),
                            typeof(byte), new Type[] { typeof(byte) }, setNetworkVariableReciveHandler, null, false, false);
                            // One point per tag, named from the tag id and tag value.
                            foreach (byte tagId in tchannel.Tags.Keys)
                            {
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetTagSpName(addCandidate.GetName(), tagId, tchannel.Tags[tagId], false),
                                null, new Type[] { typeof(object) }, triggerTagReciveHandler, null, false, false);
                            }
                        }
                        else if (tchannel.GroupType == GroupTypes.Trigger)
                        {
                            // Action takes a byte, Min and Max are bool points that accept any
                            // object, and IndicatorKill has a null value type; all four share
                            // triggerGroupReciveHandler.
                            spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpName(addCandidate.GetName(), "#TriggerGroupAction"),
                            typeof(byte), new Type[] { typeof(byte) }, triggerGroupReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#TriggerGroupMin"),
                           typeof(bool), new Type[] { typeof(object) }, triggerGroupReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#TriggerGroupMax"),
                          typeof(bool), new Type[] { typeof(object) }, triggerGroupReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid,
                            HelperFunctions.GetSpName(addCandidate.GetName(), "#TriggerGroupIndicatorKill"),
                         null, new Type[] { typeof(object) }, triggerGroupReciveHandler, null, false, false);

                            foreach (byte tagId in tchannel.Tags.Keys)
                            {
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetTagSpName(addCandidate.GetName(), tagId, tchannel.Tags[tagId], false),
                                null, new Type[] { typeof(object) }, triggerTagReciveHandler, null, false, false);

                                // tchannel is the same object as addCandidate, so this true
                                // variant gets the same channel name as the false variant above.
                                // It has no accepted types and no receive handler.
                                spbag.AddSharedProperty(delcompid,
                                    HelperFunctions.GetTagSpName(tchannel.GetName(), tagId, tchannel.Tags[tagId], true),
                                    typeof(bool), null, null, null, false, false);
                            }
                        }
                    }
                    // The channel joins oldList only after all its points were created, so the
                    // next Trim treats it as existing.
                    oldList.AddCandidate(addCandidate);
                }
                catch (Exception exc)
                {
                    Definitions.SimpleTrace.Error("CBus SP Trimmer - error adding channel:" + exc.Message);
                }
            }

        }

        /// <summary>
        /// Looks the point up by internal name and, if it is there, deletes it from the network
        /// while it is still registered in the bag, then removes it from the bag. A missing point
        /// or any exception is only traced and never thrown, so one bad name does not stop the
        /// remaining removals for a channel in Trim.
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
                    Definitions.SimpleTrace.Error("CBUS Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                Definitions.SimpleTrace.Error("CBUS Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }
        /// <summary>
        /// Walks oldList and copies each matched new channel onto its old entry. When the channel
        /// name changed, it renames every point from its old name to its new name, pairing the two
        /// by index. A rename whose target name is already taken is queued in swaps and applied
        /// with the rest by SwapNames after the walk. For example, when channels A and B trade
        /// names, A#ON/OFF cannot become B#ON/OFF while B still owns it. Finally it fills
        /// NewCandidates with the new-list channels that oldList does not contain.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
         List<ISharedPropertyCandidate>NewCandidates, List<ISharedPropertyCandidate>RemoveCandidates, ISharedPropertyBag spbag)
        {
            // swaps is keyed by the point's current name, so a second queued rename of the same
            // point replaces the first.
            Hashtable swaps = new Hashtable();
            IEnumerator oldEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnumerator.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldEnumerator.Current;
                // The match may carry a different channel name, which is the case the rename below
                // handles.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();

                    StringList spNamesOldList = new StringList();
                    StringList spNamesNewList = new StringList();


                   // Channels that reach here passed Trim's first scan, so old and new have the
                   // same group type and the same tag entries. That keeps spNamesOldList and
                   // spNamesNewList the same length for the index loop below.
                   CBusChannel oldChannel = (CBusChannel)oldCandidate;
                   CBusChannel newChannel = (CBusChannel)newCandidate;

                    //update old list and compare old and new sp names
                    oldCandidate.CopyFrom(newCandidate);
                    //old name must be used after this point
                    //spNameList new name must be used after this point

                      
                    if (oldName != newName)
                    {
                        //Sp Lists must contain the same number of entries -> if not rething design

                        if (oldChannel.GroupType == GroupTypes.Switching)
                        {  
                            // Old and new names are built with the same suffixes in the same
                            // order, so entry i of both lists names the same point before and
                            // after the rename.
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#ON/OFF"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#ON/OFF"));
                        }
                        else if (oldChannel.GroupType == GroupTypes.Shutter)
                        {
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#POSITION"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#ANGLE"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#UP/DOWN"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#STOP/ANGLE"));

                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#POSITION"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#ANGLE"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#UP/DOWN"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#STOP/ANGLE"));
                        }

                        else if (oldChannel.GroupType == GroupTypes.Lighting)
                        {
                          
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#ON/OFF"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#RAMP"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#RAMP_STOP"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#DIMM"));

                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#ON/OFF"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#RAMP"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#RAMP_STOP"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#DIMM"));
                        }
                        else if (oldChannel.GroupType == GroupTypes.NetworkVariable)
                        {
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#SetNetworkVariable"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#SetNetworkVariable"));

                            // Tag names come from each channel's own tags; because the tag entries
                            // match, only the channel-name part of each pair differs.
                            foreach (byte tagId in oldChannel.Tags.Keys)
                            {
                                spNamesOldList.Add(HelperFunctions.GetTagSpName(oldName, tagId, oldChannel.Tags[tagId], false));
                            }

                            foreach (byte tagId in newChannel.Tags.Keys)
                            {
                                spNamesNewList.Add(HelperFunctions.GetTagSpName(newName, tagId, newChannel.Tags[tagId], false));
                            }
                        }
                        else if (oldChannel.GroupType == GroupTypes.Trigger)
                        {
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#TriggerGroupAction"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#TriggerGroupMin"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#TriggerGroupMax"));
                            spNamesOldList.Add(HelperFunctions.GetSpName(oldName, "#TriggerGroupIndicatorKill"));

                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#TriggerGroupAction"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#TriggerGroupMin"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#TriggerGroupMax"));
                            spNamesNewList.Add(HelperFunctions.GetSpName(newName, "#TriggerGroupIndicatorKill"));

                            // Two names per tag, false then true, in the same order in which
                            // trigger tag points are created.
                            foreach (byte tagId in oldChannel.Tags.Keys)
                            {
                                spNamesOldList.Add(HelperFunctions.GetTagSpName(oldName, tagId, oldChannel.Tags[tagId], false));
                                spNamesOldList.Add(HelperFunctions.GetTagSpName(oldName, tagId, oldChannel.Tags[tagId], true));
                            }

                            foreach (byte tagId in newChannel.Tags.Keys)
                            {
                                spNamesNewList.Add(HelperFunctions.GetTagSpName(newName, tagId, newChannel.Tags[tagId], false));
                                spNamesNewList.Add(HelperFunctions.GetTagSpName(newName, tagId, newChannel.Tags[tagId], true));
                            }
                        }

                        // For example, a Lighting channel renamed from Hall to Lobby gives four
                        // pairs, and Hall's #DIMM point is renamed to Lobby's #DIMM name at the
                        // same index.
                        for (int i = 0; i < spNamesOldList.Count; i++)
                        {
                            if (spNamesOldList[i] != spNamesNewList[i])
                            {
                                SharedProperty propToChange = spbag.GetSharedPropertyByInternalName(spNamesOldList[i]);
                                if (propToChange != null)
                                {
                                    // If another point already has the target name, renaming now
                                    // would clash, so the rename is queued; otherwise it is
                                    // applied at once through the point's SPID.
                                    if (spbag.ExistSharedProperty(spNamesNewList[i]))
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(propToChange.SPID, propToChange.Name, spNamesNewList[i]);
                                        swaps[propToChange.Name] = sc;
                                    }
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(propToChange.SPID, propToChange.Name, spNamesNewList[i]);
                                    }
                                }
                                else
                                {
                                    // A point missing from the bag only produces a warning, and
                                    // its pair is skipped.
                                    Definitions.SimpleTrace.Warning("Shared Property not found: " + spNamesOldList[i]);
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

            // All queued renames are handed to SwapNames in one call, after every direct rename of
            // the walk has been made.
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

            IEnumerator newEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (newEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newEnumerator.Current;
                // Matched entries were already updated by CopyFrom, so Contains on oldList decides
                // whether a channel is new. Channels removed in Trim's first scan are no longer in
                // oldList and can be listed here again.
                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }


        }

    }
}
