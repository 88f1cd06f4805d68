using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using CommonHelperFunctions = Sydefen.Definitions.BacNet.CommonHelperFunctions;
using System.Runtime.CompilerServices;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.BacNetClient.HelperFunctions;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
    /// <summary>
    /// Reconciles the shared properties (SPs) of a BACnet client component with an edited channel
    /// list. The old list is updated in place and ends up holding the active set of channels. Each
    /// channel owns a fixed family of SPs, chosen by its object type. Each device referenced by at
    /// least one channel owns five device SPs.
    /// </summary>
    public class BacNetClientChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// The steps run in a fixed order: snapshot the device IDs, diff the lists (which also
        /// renames SPs), remove the SPs of dropped channels, create the SPs of new channels, then
        /// add or remove device SPs. The device step relies on the snapshot taken before any change
        /// to the old list. Each handler is attached only to the SP whose suffix matches it, so
        /// passing two handlers in swapped positions would not be detected here.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dateTimeTimeReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dateTimeDateReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dateTimeReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate calendarReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate scheduleDefaultValueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate suffixScheduleStartDateReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate scheduleEndDateReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate relinquischHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate relinquishDeviceHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fileBufferReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate filePositionReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fileReadTriggerReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate trendLogClearHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // storage for those candidates, that are new or modified and need an SP
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
 
            // storage for those candidates, that are to be removed and needs their respective SP removed
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // list of all the devices, that were in the list prior to the start of the trimming procedure
            List<uint> oldDeviceIDs = new List<uint>();


            // detecting all those devices, that were left without any channels and thus there are no device spaces left
            IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            // This must run before the diff, because the diff and the removal loop change the old
            // list. The device cleanup at the end compares against this pre-change snapshot.
            while (oldEnum.MoveNext()) {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)(oldEnum.Current);
                BacNetClientChannel deviceCandidate = (BacNetClientChannel)candidate;

                // first, collecting all device IDs currently referenced in the list of channel candidates
                if(!oldDeviceIDs.Contains(deviceCandidate.DeviceID))
                {
                    // The list is kept free of duplicates, so several channels on one device yield
                    // one entry. For example, channels on devices 5, 5 and 7 give the snapshot [5,
                    // 7].
                    oldDeviceIDs.Add(deviceCandidate.DeviceID);
                }
            }

            // Channels gone from the new list, or whose object type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext()) {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                if (keptCandidate == null || ((BacNetClientChannel)keptCandidate).ObjectType != ((BacNetClientChannel)removedCandidate).ObjectType) {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // now handle all the candidates, that are inside the old list, but not (or differently) in the new list - these need to be removed
            // and their corresponding shared proeprties need to be removed as well
            foreach(ISharedPropertyCandidate candidate in RemoveCandidates) {

                // remove the existing shared props
                BacNetClientChannel channelcandidate = (BacNetClientChannel)candidate;
                // Each channel has its own try block, so an exception for one channel is logged
                // and the loop moves on to the rest. The candidate below is still removed from the
                // list, even if its SPs were only partly deleted.
                try
                {
                    // removing all SPs under a file
                    if(channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_FILE) 
                    {
                        // These suffix sets must match the sets created in the add loop and
                        // renamed in the diff. An SP whose suffix is left out of this removal
                        // would stay on the net after its channel is gone. The type tested here is
                        // the old candidate's type, so after a type change the SPs of the previous
                        // type are the ones deleted.
                        RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixFile_Buffer");
                        RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixFile_Position");
                        RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixFile_ReadTrigger");

                    }
                    // removing all SPs under a schedule
                    else if (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_SCHEDULE)
                    {
                        // remove as well the SPs developed by browsing and registered in the channel
                        RemoveSp(candidate, spbag, cfac, "DynSpTextRepresentation");

                        // remove all the "official" SPs for a schedule
                        RemoveSp(candidate, spbag, cfac, "SpSuffixCalendarEditor");
                        // The present value SP is created without a receive handler, but it is
                        // still part of the schedule family and has to be removed with it.
                        RemoveSp(candidate, spbag, cfac, "SpSuffixSchedulePresentValue");
                        RemoveSp(candidate, spbag, cfac, "SpSuffixScheduleDefaultValue");
                        RemoveSp(candidate, spbag, cfac, "SpSuffixScheduleStartDate");
                        RemoveSp(candidate, spbag, cfac, "SpSuffixScheduleEndDate");
                    }
                    // removing all SPs under a trendlog
                    else if (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
                    {
                        // The trendlog family has three SPs: the log text, the clear trigger and
                        // the entry count.
                        RemoveSp(candidate, spbag, cfac, "SpNameSuffixTrendlog");
                        RemoveSp(candidate, spbag, cfac, "SpNameSuffixTrendlogClear");
                        RemoveSp(candidate, spbag, cfac, "SpNameSuffixTrendlogCount");
                    }
                    // all remaining SPs
                    else
                    {
                        // remove the general SP types for a normal channel
                        RemoveSp(candidate, spbag, cfac, "DynSpValue");
                        // The text representation SP exists for every non-file channel type, so it
                        // also appears in the schedule branch above.
                        RemoveSp(candidate, spbag, cfac, "DynSpTextRepresentation");
                        // The relinquish SP is created only for commandable types. This test must
                        // stay the same as the one in the add loop, or RemoveSp would log "SP not
                        // found" for channels that never had one.
                        if(CommonHelperFunctions.ObjectTypeCommandable(channelcandidate.ObjectType)) {
                            RemoveSp(candidate, spbag, cfac, "DynSpRelinquish");
                        }

                        // remove the SPs special for date/time types
                        if ((channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE) || (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE))
                        {
                            // Date/time types carry separate time, date and combined value SPs
                            // instead of unit and limit SPs. The two branches are exclusive, and
                            // this split matches the add loop.
                            RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixDateTime_Time");
                            RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixDateTime_Date");
                            RemoveSp(candidate, spbag, cfac, "DynSpSpNameSuffixDateTime_DateTime");
                        }
                        else
                        {
                            RemoveSp(candidate, spbag, cfac, "DynSpUnit");
                            RemoveSp(candidate, spbag, cfac, "DynSpLimitExceeded");
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The message names the channel, so a failed removal can be traced to a
                    // specific channel.
                    SimpleTrace.Error("Bacnet client Trimmer - Exception removing SPs for channel " + channelcandidate.Name + ": " + exc.Message);
                }

                // finally remove the candidate: it is not part of the active list anymore (and thus removed once the new list has been assigned)
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // now handle all the new candidates: build the corresponding SPs for these
            foreach(ISharedPropertyCandidate candidate in NewCandidates)
            {
                // The cast assumes every candidate in both lists is a BacNetClientChannel. Any
                // other candidate type throws outside the try block and aborts the whole trim.
                BacNetClientChannel channelcandidate = (BacNetClientChannel)candidate;
                try
                {
                    // An unsupported object type gets no SPs. The candidate is still added to the
                    // list below, so it stays configured but has no values on the net.
                    if (channelcandidate.ObjectTypeSupported())
                    {
                        // dynamically building the new SPs for this candidate

                        // for file objects
                        if (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_FILE)
                        {
                            // The buffer and position SPs both send and receive. The read trigger
                            // SP has a null sending type and is only written from outside to start
                            // a file read.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixFile_Buffer"), typeof(Byte[]), new Type[] { typeof(Byte[]) }, fileBufferReceiveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixFile_Position"), typeof(Int32), new Type[] { typeof(Int32) }, filePositionReceiveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixFile_ReadTrigger"), null, new Type[] { typeof(Int32) }, fileReadTriggerReceiveHandler, null, false, false);
                        }
                        // special SPs for schedule objects
                        else if (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_SCHEDULE)
                        {
                            // build the general SPs registered in earlier procedures
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpTextRepresentation"), typeof(string), null, null, null, false, false);

                            // build the "official" SPs for a schedule
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpSuffixCalendarEditor"), typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, calendarReceiveHandler, null, false, false);
                            // The schedule value types are Object because the schedule's value
                            // type is not fixed here. The present value SP is send-only, since it
                            // has no receiving types and no handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpSuffixSchedulePresentValue"), typeof(Object), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpSuffixScheduleDefaultValue"), typeof(Object), new Type[] { typeof(Object) }, scheduleDefaultValueReceiveHandler, null, false, false);
                            // The start and end date SPs accept either a DateTime or a string.
                            // Their handlers must cope with both argument types.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpSuffixScheduleStartDate"), typeof(System.DateTime), new Type[] { typeof(System.DateTime), typeof(string) }, suffixScheduleStartDateReceiveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpSuffixScheduleEndDate"), typeof(System.DateTime), new Type[] { typeof(System.DateTime), typeof(string) }, scheduleEndDateReceiveHandler, null, false, false);

                        } 
                        // for trendlog objects
                        else if (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
                        {
                            // The log text SP and the count SP are send-only. The clear SP is
                            // receive-only and triggers the trend log clear handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpNameSuffixTrendlog"), typeof(string), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpNameSuffixTrendlogCount"), typeof(int), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "SpNameSuffixTrendlogClear"), null, new Type[] { typeof(Object) }, trendLogClearHandler, null, false, false);
                        }
                        // building a generic channel
                        else
                        {
                            // build all the SPs that are required for a standard channel
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpValue"), candidate.GetTypeSending(), candidate.GetTypeReceiving(), valueReceiveHandler, null, false, false);
                            // The value SP takes its sending and receiving types from the channel
                            // itself, so they follow the configured object type. All the other SPs
                            // use fixed types.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpTextRepresentation"), typeof(string), null, null, null, false, false);
                            if(CommonHelperFunctions.ObjectTypeCommandable(channelcandidate.ObjectType))
                            {
                                // The relinquish SP has no sending type. Writing any object to it
                                // calls the relinquish handler for this channel.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpRelinquish"), null, new Type[] { typeof(object) }, relinquischHandler, null, false, false);
                            }
                            // special types - no units - for example dateTime!
                            if ((channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE) || (channelcandidate.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE))
                            {
                                // These three SPs expose one date/time object as separate views.
                                // Each one has its own receive handler.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixDateTime_Time"), typeof(DataPointTimeValue), new Type[] { typeof(DataPointTimeValue) }, dateTimeTimeReceiveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixDateTime_Date"), typeof(DataPointDateValue), new Type[] { typeof(DataPointDateValue) }, dateTimeDateReceiveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpSpNameSuffixDateTime_DateTime"), typeof(DateTime), new Type[] { typeof(DateTime) }, dateTimeReceiveHandler, null, false, false);
                            }
                            // normal types - have units
                            else
                            {
                                // The unit SP and the limit-exceeded SP are send-only status
                                // values for numeric channel types.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpUnit"), typeof(string), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelcandidate, "DynSpLimitExceeded"), typeof(DataPointBooleanValue), null, null, null, false, false);
                            }
                        }
                        
                    }
                }
                catch (Exception exc)
                {
                    // An exception while adding stops the remaining SPs of this channel, but the
                    // candidate is still added to the list.
                    SimpleTrace.Error("Bacnet client Trimmer - Exception removing SPs for channel " + channelcandidate.Name + ": " + exc.Message);
                } 

                // finally add the new candidate to the list
                oldList.AddCandidate(candidate);
            }


            // now the channel SPs are complete; time to handle the device list
            IEnumerator deviceEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            // Holds the devices whose SPs were created in this pass. A device shared by several
            // new channels gets its SPs created once.
            List<uint> created = new List<uint>();
            // Collects every device still referenced after the update. Any device in the snapshot
            // that is missing from this list has lost all of its channels.
            List<uint> oldDevs = new List<uint>();
            // go through all the channels in the correct (and updated) list and add device SPs for the device the channel is connected to
            while(deviceEnum.MoveNext()) {
                // This enumerates the updated old list, which now holds the active channels.
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)(deviceEnum.Current);
                BacNetClientChannel deviceCandidate = (BacNetClientChannel)candidate;
                // A failure for one device is logged, and the loop continues with the other
                // channels.
                try
                {
                    // This runs before the creation check, so devices that already had SPs are
                    // also recorded as still in use.
                    if(!oldDevs.Contains(deviceCandidate.DeviceID)) {
                        oldDevs.Add(deviceCandidate.DeviceID);
                    }
                    // check if the device exists in the device candidate list
                    if(!oldDeviceIDs.Contains(deviceCandidate.DeviceID) && !created.Contains(deviceCandidate.DeviceID))
                    {
                        // lets create new device SPs

                        //device status SP for disconnection alarm handling, orange symbols and device connection handling
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceName(deviceCandidate.DeviceID, "SpNameSuffixDeviceStatus"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        // relinquish device will initiate a polling of this device and trigger a disconnection determination click
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceName(deviceCandidate.DeviceID, "SpNameSuffixDeviceRelinquisch"), null, new Type[] { typeof(DataPointBooleanValue) }, relinquishDeviceHandler, null, false, false);
                        // reports the status of polling the device: timesliced --> familiy of SPs
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceName(deviceCandidate.DeviceID, "SpNameSuffixDevicePollingInProgress"), typeof(bool), null, null, null, false, false);
                        // The polling time SP is a ushort, so its range is 0 to 65535.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceName(deviceCandidate.DeviceID, "SpNameSuffixDevicePollingTime"), typeof(ushort), null, null, null, false, false);
                        // The five device SPs are named from the device ID alone, not from a
                        // channel name. Renaming a channel therefore never affects them.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceName(deviceCandidate.DeviceID, "SpNameSuffixDevicePollingResult"), typeof(bool), null, null, null, false, false);

                        // remember that for this device the SPs have been generated
                        created.Add(deviceCandidate.DeviceID);
                    }
                }
                catch (Exception exc)
                {
                    // If creation fails here, the device is not added to the created list. A later
                    // channel on the same device will try to create its SPs again.
                    SimpleTrace.Error("BACNET Client SP Trimmer - error adding device status SP for device " + deviceCandidate.DeviceID.ToString() + ": " + exc.Message);
                }
            }
            // now compare the new device candidate list (from which SPs have been added: created) to the old device candidate list
            // all devices in the old lists that are not in the new list, that have removed SPs boils down to channel candidates, that have been deleted
            foreach(uint id in oldDeviceIDs)
            {
                // Each device cleanup has its own try block, so an exception while removing one
                // device does not stop cleanup of the others.
                try
                {
                    // A device loses its SPs only when no remaining channel references it. Devices
                    // that appear only in the new list are handled by the creation loop above.
                    if(!oldDevs.Contains(id)) {
                        // remove the connection status SP
                        SharedProperty sp;
                        // Each device SP is looked up separately, so a single missing SP does not
                        // stop the removal of the others.
                        sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDeviceStatus"));
                        if(sp != null)
                        {
                            // The SP is deleted from the net first and then dropped from the bag.
                            // This is the same order that RemoveSp uses.
                            cfac.DeleteSPFromNet(sp);
                            spbag.RemoveSharedProperty(sp);
                        }
                        // remove the device relinquish SP
                        sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDeviceRelinquisch"));
                        if(sp != null)
                        {
                            cfac.DeleteSPFromNet(sp);
                            spbag.RemoveSharedProperty(sp);
                        }

                        // remove the polling SP(s)
                        sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDevicePollingInProgress"));
                        if(sp != null)
                        {
                            cfac.DeleteSPFromNet(sp);
                            spbag.RemoveSharedProperty(sp);
                        }
                        sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDevicePollingTime"));
                        if(sp != null)
                        {
                            cfac.DeleteSPFromNet(sp);
                            spbag.RemoveSharedProperty(sp);
                        }
                        sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDevicePollingResult"));
                        if(sp != null)
                        {
                            cfac.DeleteSPFromNet(sp);
                            spbag.RemoveSharedProperty(sp);
                        }
                        else
                        {
                            // A not-found error is logged only for the last SP of the family. The
                            // other four are skipped silently when they are absent.
                            SimpleTrace.Error("Bacnet Client Channel Trimmer - Remove Error for device " + id.ToString() + ". SP not found: " + HelperFunctions.GetSpNameFromDeviceName(id, "SpNameSuffixDeviceStatus"));
                        }
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error("Bacnet client SP Trimmer - error removing device " + id.ToString() + ": " + exc.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the channel SP named by the channel plus the given suffix, first from the net
        /// and then from the bag. A missing SP is logged rather than thrown, and any exception is
        /// caught here, so callers can list suffixes that may not exist.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, String spSuffix)
        {
            // attention: this works only because this possibility is guaranteed by the BACnet device channel provider interface class
            String spName = HelperFunctions.GetSpNameFromChannelName((BacNetClientChannel)candidate, spSuffix);
            // The name is built outside the try block, so a cast failure from a
            // non-BacNetClientChannel candidate propagates to the caller.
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
                    SimpleTrace.Error("Bacnet Client Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch(Exception exc)
            {
                SimpleTrace.Error("Bacnet Client Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName +  " :" + exc.Message);
            }
        }

        /// <summary>
        /// Sorts candidates into three groups. A channel in both lists with a changed object type
        /// is removed and re-created. A channel in both lists with the same type is updated in
        /// place, and its SPs are renamed if its name changed. A channel only in the old list is
        /// removed, and a channel only in the new list is added. The old list itself is not shrunk
        /// or extended here.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {

            // for rename or name change we want to swap all shared property names first and parse the channel configurationlist again
            Hashtable swapSpList = new Hashtable();

            // Renames whose target name is already taken are collected in swapSpList. They are
            // applied together after the loop, so two channels that exchange names do not collide
            // midway.
            IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();

            while(oldEnum.MoveNext()) {
                ISharedPropertyCandidate Oldcandidate = (ISharedPropertyCandidate)(oldEnum.Current);
                // GetCandidate matches a candidate across the two lists. A rename is only detected
                // when the match succeeds even though the names differ.
                ISharedPropertyCandidate NewCandidate = newList.GetCandidate(Oldcandidate);
                if(NewCandidate != null)
                {
                    // get the channel name
                    String OldName = Oldcandidate.GetName();
                    String NewName = NewCandidate.GetName();
                    // fixed type down cast
                    BacNetClientChannel Oldcandidatedown = (BacNetClientChannel)Oldcandidate;
                    // Clones are taken before CopyFrom below overwrites the old candidate. Without
                    // the clone, the old SP names would be computed from the new name, and nothing
                    // would be renamed.
                    BacNetClientChannel Newcandidatedown = (BacNetClientChannel)NewCandidate;
                    // make a copy of the old candidate, that is needed for the swap and update procedure
                    BacNetClientChannel CopyOldcandidate = (BacNetClientChannel)Oldcandidatedown.Clone();
                    // make a copy of the new candidate, that is needed for the swap and update procedure
                    BacNetClientChannel CopyNewcandidate = (BacNetClientChannel)Newcandidatedown.Clone();


                    // check for type change (which then is obliged to trigger a remove and new setup procedure)
                    BacnetObjectTypes ObjectTypeOld, ObjectTypeNew;
                    ObjectTypeOld = Oldcandidatedown.ObjectType;
                    ObjectTypeNew = Newcandidatedown.ObjectType;
                    // The SP set depends on the object type, so a type change cannot be handled by
                    // renaming. The old SPs are deleted and a new set is created.
                    if(ObjectTypeOld != ObjectTypeNew) {
                        // remove the old candidate
                        RemoveCandidates.Add(Oldcandidate);
                        // make sure: add the new candidate for channel setup procedure
                        NewCandidates.Add(NewCandidate);
                    }
                    else {
                        // just copy over the new configuration to the old candidate so that everything else is handled (like update)
                        Oldcandidate.CopyFrom(NewCandidate);


                        // now check if the names differ and build the corresponding swap lists
                        if(OldName != NewName)
                        {
                            // Both name lists are filled in the same suffix order, so the same
                            // index refers to the same SP. Both are built from the old object
                            // type, so they always have the same length.
                            StringList OldSPNames = new StringList();
                            StringList NewSPNames = new StringList();

                            // fill the variables for Currently Present SP names with the BACnet channel names
                            if(Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_FILE) 
                            {
                                // The suffix sets in this method have to mirror the sets in the
                                // create and remove loops of Trim.
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixFile_Buffer"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixFile_Position"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixFile_ReadTrigger"));

                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixFile_Buffer"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixFile_Position"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixFile_ReadTrigger"));

                            }
                            else if (Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_SCHEDULE)
                            {
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpTextRepresentation"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpSuffixCalendarEditor"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpSuffixSchedulePresentValue"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpSuffixScheduleDefaultValue"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpSuffixScheduleStartDate"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpSuffixScheduleEndDate"));

                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpTextRepresentation"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpSuffixCalendarEditor"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpSuffixSchedulePresentValue"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpSuffixScheduleDefaultValue"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpSuffixScheduleStartDate"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpSuffixScheduleEndDate"));
                                
                            }
                            else if (Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
                            {
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpNameSuffixTrendlog"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpNameSuffixTrendlogClear"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "SpNameSuffixTrendlogCount"));

                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpNameSuffixTrendlog"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpNameSuffixTrendlogClear"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "SpNameSuffixTrendlogCount"));
                            }
                            else {
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpValue"));
                                OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpTextRepresentation"));
                                if(CommonHelperFunctions.ObjectTypeCommandable(Oldcandidatedown.ObjectType)) {
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpRelinquish"));
                                }
                                if ((Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE) || (Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE))
                                {
                                    // The order here is date, time, datetime, unlike the create
                                    // order. Only the pairing between the old and new lists
                                    // matters for renaming.
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixDateTime_Date"));
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixDateTime_Time"));
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpSpNameSuffixDateTime_DateTime"));
                                }
                                else
                                {
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpUnit"));
                                    OldSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyOldcandidate, "DynSpLimitExceeded"));
                                }


                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpValue"));
                                NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpTextRepresentation"));
                                // The old type is tested on purpose, because in this branch the
                                // old and new types are equal.
                                if(CommonHelperFunctions.ObjectTypeCommandable(Oldcandidatedown.ObjectType)) {
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpRelinquish"));
                                }
                                if ((Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE) || (Oldcandidatedown.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE))
                                {
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixDateTime_Date"));
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixDateTime_Time"));
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpSpNameSuffixDateTime_DateTime"));
                                }
                                else
                                {
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpUnit"));
                                    NewSPNames.Add(HelperFunctions.GetSpNameFromChannelName(CopyNewcandidate, "DynSpLimitExceeded"));
                                }
                            }

                            // Only suffixes whose full names differ are touched.
                            for(int i = 0; i < OldSPNames.Count; i++ ) {
                                if(OldSPNames[i] != NewSPNames[i]) {
                                    // find the SP by reference
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(OldSPNames[i]);
                                    if (sp != null)
                                    {
                                        // the new name is already in use: swap later
                                        if (spbag.ExistSharedProperty(NewSPNames[i]))
                                        {
                                            // add to the swap list
                                            SwapCandidate cand = SwapCandidate.Create(sp.SPID, sp.Name, NewSPNames[i]);
                                            // The swap list is keyed by the current SP name, so a
                                            // second entry for the same name replaces the first.
                                            swapSpList[sp.Name] = cand;
                                        }
                                        else
                                        {
                                            // perform the name change directly
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NewSPNames[i]);
                                        }

                                    }
                                    else
                                    {
                                        // A missing SP is logged and skipped. The rest of the
                                        // family is still renamed.
                                        SimpleTrace.Warning("Shared Property not found: " + OldSPNames[i]);
                                    }
                                }   
                            }
                        }

                        
                    }
                }
                else {
                    // The candidate was not found in the new list, so its channel was deleted.
                    RemoveCandidates.Add(Oldcandidate);
                }
            }
            // apply the swaps
            SharedPropertyCandidateUtils.SwapNames(spbag, swapSpList);


            // This picks up channels that exist only in the new list. Contains checks the old list
            // after the diff, so candidates already matched above are not added again here.
            IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
            while(newEnum.MoveNext()) {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)(newEnum.Current);
                if(!(oldList.Contains(candidate))) {
                    // put on the new candidates list
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
