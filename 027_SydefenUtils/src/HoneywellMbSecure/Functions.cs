/*
 * Wraps ISOM REST calls to the panel as static methods: each builds a resource URI, sends it
 * through SendRequest and, for reads, turns the JSON reply into a typed response object.
 * SendRequest is the only route to the IsomHelper. It holds the helper's communication lock for
 * the whole exchange, so calls from several threads on one helper run one at a time. Set commands
 * go through PerformSetCommand, which PUTs the URI with no body and counts only a "ResponseOk"
 * status as success. The request methods return the raw reply text and the return code through out
 * parameters, and most also return the URI they built, so callers can log failed calls as well as
 * successful ones.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Runtime.Serialization.Json;
using Sydefen.Utils.HoneywellMbSecure.DoorGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.InputGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.IsomHelper;
using Sydefen.Utils.HoneywellMbSecure.OutputGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.PartitionGetStatesResponse;
using Sydefen.Utils.HoneywellMbSecure.PartitionMemberGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.PeripheralGetIdentifiersResponse;
using Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse;
using Sydefen.Utils.HoneywellMbSecure.PirGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.SmokeDetectorGetStateResponse;
using Sydefen.Utils.HoneywellMbSecure.System_GetTime_Response;
using Newtonsoft.Json;

namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// Holds no state of its own; all connection state, including the lock, lives in the IsomHelper
    /// passed to each call.
    /// </summary>
    public static class Functions
    {
        #region ISOM main request functions

        /// <summary>
        /// Deserializes responseString into an instance of responseobjectType with
        /// DataContractJsonSerializer. It returns null instead of throwing, so a malformed reply, a
        /// reply of the wrong shape and a null string all look the same to the caller: a null
        /// result.
        /// </summary>
        static public object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer responseSerializer = new(responseobjectType);
            object responseObject = null;
            try
            {
                // The string is turned into UTF-16 bytes for the stream the serializer reads. A
                // null string throws here, and that exception is swallowed below like any parse
                // error.
                using (MemoryStream ms = new(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = responseSerializer.ReadObject(ms);
                }
            }
            catch (Exception)
            {
            }
            return responseObject;
        }

        /// <summary>
        /// BuildCloseData is called on the helper before the DELETE to the session resource is
        /// sent, so that order must be kept. The result is SendRequest's, true only when the
        /// exchange itself succeeded; the reply body is not examined.
        /// </summary>
        static public bool Logout(IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            ReqCmd reqType = ReqCmd.DELETE;
            uri = "/ISOM/System/session/";//uri as done by ACS
            string info = "Logout";
            string JsonDataOut = string.Empty;
            isom.BuildCloseData();

            bool res = SendRequest(reqType, uri, info, isom, out response, out returnCode);
            return res;
        }

        /// <summary>
        /// Returns true only when the reply parses into a System_GetTimeResponse. After a transport
        /// failure, answerObject stays null and returnCode holds SendRequest's code.
        /// </summary>
        static public bool GetTime(IsomHelper.IsomHelper isom, out System_GetTimeResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;

            ReqCmd reqType = ReqCmd.GET;
            uri = "/ISOM/System/time";
            string info = "Get Time";
            string JsonDataOut = string.Empty;
            byte[] content = null;

            if (SendRequest(reqType, uri, info, isom, out response, out returnCode))
            {
                // analyze answer...
                answerObject = (System_GetTimeResponse)GetResponseObject(typeof(System_GetTimeResponse), response);

                if (answerObject != null)
                {
                    DateTime time = answerObject.LocalTime;
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Every request in this class passes through here. Only Events_Register supplies a body;
        /// the other callers leave it null. returnCode is -666 when isom is null and -1 when the
        /// lock is not obtained in time, in which case response stays null. Otherwise returnCode is
        /// whatever ExecSimple reports.
        /// </summary>
        static private bool SendRequest(ReqCmd reqType, string uri, string info, IsomHelper.IsomHelper isom, out string response, out int returnCode, string body = null)
        {
            returnCode = -1;
            response = null;
            string uriOut = string.Empty;
            byte[] content = null;
            if (isom == null)
            {
                returnCode = -666;
                response = "isom object is null";
                return false;
            }

            bool success = false;

            // Waits at most three seconds for the helper's lock so that only one request at a time
            // uses the connection. On timeout nothing is sent and false is returned.
            if (Monitor.TryEnter(isom._communicationLock, new TimeSpan(0, 0, 3)) == true)
            {
                try
                {
                    success = isom.ExecSimple(reqType, info, uri, body, out uriOut, out content, true, out returnCode);
                    if (success == true)
                    {
                        // The reply bytes are decoded as ASCII, so any byte above 127 shows up as
                        // '?' in response.
                        response = Encoding.ASCII.GetString(content);
                    }
                }
                finally
                {
                    // The release sits in finally so that an exception from ExecSimple cannot
                    // leave the helper locked for every later call. The exception itself still
                    // reaches the caller.
                    Monitor.Exit(isom._communicationLock);
                }
            }
            return success;
        }

        /// <summary>
        /// Registers at the ISOM server as a listener with the given event filters
        /// </summary>
        internal static bool Events_Register(string info, string JsonDataOut, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            // JsonDataOut is the POST body carrying the filters; this is the only request in the
            // class sent with a body.
            uri = "/ISOM/EventMgmt/EventStreams/filters";// uri as done by ACS

            bool res = SendRequest(ReqCmd.POST, uri, info, isom, out response, out returnCode, JsonDataOut);
            return res;
        }


        /// <summary>
        /// Returns true only when the reply parses and carries a deviceSerialNumber. A reply that
        /// parses but has no serial number still yields false, with answerObject set.
        /// </summary>
        static public bool System_GetIdentifiers(IsomHelper.IsomHelper isom, out System_GetIdentifiersResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = null;


            ReqCmd reqType = ReqCmd.GET;
            uri = "/ISOM/System/identifiers";//uri as done by ACS
            string info = "Get Identifiers";
            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                // analyze answer...
                answerObject = (System_GetIdentifiersResponse)GetResponseObject(typeof(System_GetIdentifiersResponse), response);

                if (answerObject != null)
                {
                    if (answerObject.deviceSerialNumber != null)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Parses with GetVersionsResponse.FromJson rather than GetResponseObject. Success also
        /// requires ExecutableVer to be present, so a parsed reply without it yields false with
        /// answerObject set.
        /// </summary>
        static public bool System_GetVersions(IsomHelper.IsomHelper isom, out GetVersionsResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = null;

            ReqCmd reqType = ReqCmd.GET;
            uri = "/ISOM/System/versions";//uri as done by ACS
            string info = "Get Versions";
            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                // analyze answer...
                answerObject = GetVersionsResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.ExecutableVer != null)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Shared tail of every set, clear and start/stop command. The command is sent as a PUT,
        /// and success needs both a successful exchange and a reply whose statusCode is
        /// "ResponseOk". A false return can therefore come with a transport returnCode that looks
        /// fine, when the panel itself rejected the command.
        /// </summary>
        static public bool PerformSetCommand(string uri, string info, IsomHelper.IsomHelper isom, out string response, out int returnCode)
        {
            bool ret = false;
            response = null;

            // No body is sent: the target object and the requested action are carried entirely in
            // the URI.
            if (SendRequest(ReqCmd.PUT, uri, info, isom, out response, out returnCode))
            {
                try
                {
                    // analyze answer...
                    // answer seems to be like this:
                    //{
                    //  "statusCode":"ResponseInvalidValue, -202
                    //  "responseData": {
                    //    "value":"ERROR_VALUE_OUT_OF_RANGE",
                    //    "s":"Refer to SIA DC-09-2012, App:Ann D (i.e. Ann-D)"},
                    //    "operationResults":[]
                    //  }
                    //}
                    CommandResponse resp = (CommandResponse)GetResponseObject(typeof(CommandResponse), response);

                    if (resp != null)
                    {
                        // The comparison is ordinal and case-sensitive. "ResponseOk" gives true,
                        // while "ResponseInvalidValue", a missing statusCode or an unparsable
                        // reply gives false.
                        if ((resp.statusCode != null) && (resp.statusCode.Equals("ResponseOk")))
                        {
                            ret = true;
                        }
                    }
                }
                catch
                {
                    // Marks a reply whose analysis threw, so callers can tell it apart from the
                    // transport codes.
                    returnCode = -555; // not json parsable answer...
                }
            }

            return ret;
        }

        /// <summary>
        /// Maps the enum to the panel's state word; Disarmed is sent as "unSet". For example,
        /// objectId "3" with FullSet gives "/ISOM/AC/Partitions/3/setState/fullSet".
        /// </summary>
        static public bool Partition_SetArmState(string objectId, PartitionStates partitionState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (partitionState)
            {
                case PartitionStates.Disarmed:
                    state = "unSet";
                    break;
                case PartitionStates.FullSet:
                    state = "fullSet";
                    break;
                case PartitionStates.FullSetMax:
                    state = "fullSetMax";
                    break;
                case PartitionStates.PartSet:
                    state = "partSet";
                    break;
                case PartitionStates.PartSetInstant:
                    state = "partSetInstant";
                    break;
                case PartitionStates.PartSetNight:
                    state = "partSetNight";
                    break;
            }
            // objectId is inserted without escaping. A PartitionStates value not handled by the
            // switch leaves state empty, so the URI ends in "/setState/".
            uri = "/ISOM/AC/Partitions/" + objectId + "/setState/" + state;

            string info = "Set Partition State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// With All the alarm segment is empty, so objectId "3" gives
        /// "/ISOM/AC/Partitions/3/alarmState/clear". With Fire the same partition gives
        /// "/ISOM/AC/Partitions/3/alarmState/fire/clear".
        /// </summary>
        static public bool Partition_ClearAlarm(string objectId, AlarmTypes alarm, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string alarmStr = "";
            switch (alarm)
            {
                case AlarmTypes.All:
                    alarmStr = "";
                    break;
                case AlarmTypes.Always:
                    alarmStr = "/always";
                    break;
                case AlarmTypes.Fire:
                    alarmStr = "/fire";
                    break;
                case AlarmTypes.Intruder:
                    alarmStr = "/intruder";
                    break;
                case AlarmTypes.Panic:
                    alarmStr = "/panic";
                    break;
                case AlarmTypes.Tamper:
                    alarmStr = "/tamper";
                    break;
                case AlarmTypes.Technical:
                    alarmStr = "/technical";
                    break;
            }
            uri = "/ISOM/AC/Partitions/" + objectId + "/alarmState" + alarmStr + "/clear";

            string info = "Clear Partition Alarm";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Clears the trouble state of one partition; the outcome follows PerformSetCommand's
        /// rules.
        /// </summary>
        static public bool Partition_ClearTroubles(string objectId, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/AC/Partitions/" + objectId + "/troubleState/clear";

            string info = "Clear Partition Troubles";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Clears the sensor release state of one partition; the outcome follows
        /// PerformSetCommand's rules.
        /// </summary>
        static public bool Partition_ClearReleases(string objectId, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/AC/Partitions/" + objectId + "/releaseState/clear";

            string info = "Clear Partition Sensor Releases";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Normal is sent as "normal" and Bypass as "bypass" under the partition's bypassState
        /// resource. Any other value leaves the last segment empty.
        /// </summary>
        static public bool Partition_SetBypassState(string objectId, BypassState bypassState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (bypassState)
            {
                case BypassState.Normal:
                    state = "normal";
                    break;
                case BypassState.Bypass:
                    state = "bypass";
                    break;
            }
            uri = "/ISOM/AC/Partitions/" + objectId + "/bypassState/" + state;

            string info = "Set Partition Bypass-State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Only Omit and Unomit are mapped here; other OmitState values send an empty segment.
        /// PartitionMember_SetOmitState maps the wider set used for members.
        /// </summary>
        static public bool Partition_SetOmitState(string objectId, OmitState omitState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (omitState)
            {
                case OmitState.Omit:
                    state = "omit";
                    break;
                case OmitState.Unomit:
                    state = "unOmit";
                    break;
            }
            uri = "/ISOM/AC/Partitions/" + objectId + "/omitState/" + state;

            string info = "Set Partition Omit-State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Silences the alarm of one partition through the alarmState/silence resource, without
        /// clearing it.
        /// </summary>
        static public bool Partition_SetAlarmSilence(string objectId, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/AC/Partitions/" + objectId + "/alarmState/silence";

            string info = "Set Partition Alarm to silence";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// The bool selects the last segment. For example, objectId "2" with enable true gives
        /// "/ISOM/AC/Partitions/2/tests/walk/start", and with false it gives ".../walk/stop".
        /// </summary>
        static public bool Partition_SetWalkTest(string objectId, bool enable, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/AC/Partitions/" + objectId + "/tests/walk/";

            string info = "Set Partition Walk Test";
            if (enable == true)
            {
                uri += "start";
            }
            else
            {
                uri += "stop";
            }

            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Reads the arm state of one partition and maps the panel's word back to PartitionStates.
        /// This is the reverse of Partition_SetArmState.
        /// </summary>
        static public bool Partition_GetSetState(string objectId, IsomHelper.IsomHelper isom, out PartitionStates state, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            response = null;
            // This default is also what comes back on any failure, so Disarmed means something
            // only when the method returns true.
            state = PartitionStates.Disarmed;


            uri = "/ISOM/AC/Partitions/" + objectId + "/setState";
            string info = "Get Partition Set-State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                // analyze answer...
                // answer seems to be like this:
                //{
                //  "state":"unSet"
                //}
                Partition_GetSetStateResponse resp = (Partition_GetSetStateResponse)GetResponseObject(typeof(Partition_GetSetStateResponse), response);

                // "unSet" maps to Disarmed; other names are matched to PartitionStates members
                // ignoring case.
                if ((resp != null) && (!string.IsNullOrEmpty(resp.state)))
                {
                    // "unSet" is checked first because it does not match the member name Disarmed.
                    // Other words such as "partSetNight" parse by name, ignoring case, to
                    // PartSetNight.
                    if (string.Equals(resp.state, "unSet", StringComparison.OrdinalIgnoreCase))
                    {
                        state = PartitionStates.Disarmed;
                        ret = true;
                    }
                    else if (Enum.TryParse(resp.state, true, out state))
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Queries the state collection filtered by id instead of addressing a single resource.
        /// True needs a parsed reply whose State is not null.
        /// </summary>
        static public bool Partition_GetState(string objectId, IsomHelper.IsomHelper isom, out Partition_GetStatesResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            // For example, objectId "5" gives "/ISOM/AC/Partitions/state?q=(id=LIST(5))". objectId
            // is inserted into the query unescaped.
            uri = "/ISOM/AC/Partitions/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Partition Set-State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Partition_GetStatesResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the same Normal and Bypass mapping as the partition version, but addresses a
        /// partition member under /ISOM/AC/PMs/.
        /// </summary>
        static public bool PartitionMemeber_SetBypassState(string objectId, BypassState bypassState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (bypassState)
            {
                case BypassState.Normal:
                    state = "normal";
                    break;
                case BypassState.Bypass:
                    state = "bypass";
                    break;
            }
            uri = "/ISOM/AC/PMs/" + objectId + "/bypassState/" + state;

            string info = "Set PartitionMember Bypass-State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Maps seven OmitState values to the member's omitState resource; for example,
        /// OmitWhenPartSet is sent as "omitWhenUnsetOrPartSet". An unmapped value leaves the last
        /// segment empty.
        /// </summary>
        static public bool PartitionMember_SetOmitState(string objectId, OmitState omitState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (omitState)
            {
                case OmitState.Omit:
                    state = "omit";
                    break;
                case OmitState.Unomit:
                    state = "unOmit";
                    break;
                case OmitState.OmitNoOverride:
                    state = "noOverride";
                    break;
                case OmitState.OmitOverride:
                    state = "override";
                    break;
                case OmitState.OmitWhenFullSet:
                    state = "omitWhenFullSet";
                    break;
                case OmitState.OmitWhenPartSet:
                    state = "omitWhenUnsetOrPartSet";
                    break;
                case OmitState.OmitWhenUnset:
                    state = "omitWhenUnset";
                    break;
            }
            uri = "/ISOM/AC/PMs/" + objectId + "/omitState/" + state;

            string info = "Set PartitionMember Omit-State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }
        /// <summary>
        /// Same filtered state query as Partition_GetState, applied to the PMs collection. True
        /// needs State to be non-null.
        /// </summary>
        static public bool PartitionMember_GetState(string objectId, IsomHelper.IsomHelper isom, out PartitionMember_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/AC/PMs/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Partition Member State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = PartitionMember_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Starts or stops the range test of one access point. For example, enable false on "4"
        /// gives "/ISOM/AC/AccessPoints/4/tests/range/stop".
        /// </summary>
        static public bool AccessPoint_SetRangeTest(string objectId, bool enable, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/AC/AccessPoints/" + objectId + "/tests/range/";

            string info = "Set AccessPoints Range Test";
            if (enable == true)
            {
                uri += "start";
            }
            else
            {
                uri += "stop";
            }

            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Puts the segment chosen by the switch under the door's blockState resource. A value
        /// outside the two cases sends an empty segment.
        /// </summary>
        static public bool Door_SetBlockState(string objectId, BlockState blockState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (blockState)
            {
                case BlockState.Block:
                    state = "normal";
                    break;
                case BlockState.Unblock:
                    state = "bypass";
                    break;
            }
            uri = "/ISOM/DeviceMgmt/Doors/" + objectId + "/blockState/" + state;

            string info = "Set Door Block State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// For example, PermanentUnlatch on door "7" gives
        /// "/ISOM/DeviceMgmt/Doors/7/latchState/permanentUnLatch". An unmapped value leaves the
        /// segment empty.
        /// </summary>
        static public bool Door_SetLatchState(string objectId, LatchState latchState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (latchState)
            {
                case LatchState.Latch:
                    state = "latch";
                    break;
                case LatchState.PermanentLatch:
                    state = "permanentLatch";
                    break;
                case LatchState.PermanentUnlatch:
                    state = "permanentUnLatch";
                    break;
                case LatchState.Unlatch:
                    state = "unlatch";
                    break;
            }
            uri = "/ISOM/DeviceMgmt/Doors/" + objectId + "/latchState/" + state;

            string info = "Set Door Latch State";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Filtered state query on the Doors collection. True needs a parsed reply with State
        /// non-null.
        /// </summary>
        static public bool Door_GetState(string objectId, IsomHelper.IsomHelper isom, out Door_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Doors/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Door State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Door_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Starts or stops the LED test of one peripheral. Unlike the partition walk test, isom
        /// comes before enable in the parameter list.
        /// </summary>
        static public bool Peripheral_SetLedTest(string objectId, IsomHelper.IsomHelper isom, bool enable, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/DeviceMgmt/Peripherals/" + objectId + "/tests/led/";

            string info = "Set Partition Walk Test";
            if (enable == true)
            {
                uri += "start";
            }
            else
            {
                uri += "stop";
            }

            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Starts or stops a walk test on one peripheral through its tests/walk resource. Here too
        /// isom comes before enable.
        /// </summary>
        static public bool Peripheral_SetWalkTest(string objectId, IsomHelper.IsomHelper isom, bool enable, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/DeviceMgmt/Peripherals/" + objectId + "/tests/walk/";

            string info = "Set Partition Walk Test";
            if (enable == true)
            {
                uri += "start";
            }
            else
            {
                uri += "stop";
            }

            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Returns true whenever FromJson produces an object. Unlike System_GetVersions, no field
        /// is checked.
        /// </summary>
        static public bool Peripheral_GetVersions(string objectId, IsomHelper.IsomHelper isom, out GetVersionsResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Peripherals/" + objectId + "/versions";
            string info = "Get Peripheral Versions";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = GetVersionsResponse.FromJson(response);

                if (answerObject != null)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true whenever the reply parses, with no check on any field of the result.
        /// </summary>
        static public bool Peripheral_GetIdentifiers(string objectId, IsomHelper.IsomHelper isom, out Peripheral_GetIdentifiersResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Peripherals/" + objectId + "/identifiers";
            string info = "Get Peripheral identifiers State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Peripheral_GetIdentifiersResponse.FromJson(response);

                if (answerObject != null)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Filtered state query on the Peripherals collection. True needs State to be non-null.
        /// </summary>
        static public bool Peripheral_GetState(string objectId, IsomHelper.IsomHelper isom, out Peripheral_GetStatusResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Peripherals/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Peripheral State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Peripheral_GetStatusResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Clears the release state of one input through a bodyless PUT. Input_SetReleaseState sets
        /// a chosen state instead.
        /// </summary>
        static public bool Input_ClearReleases(string objectId, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            // The segment sent is "clear", as in the smoke-detector version.
            uri = "/ISOM/DeviceMgmt/Inputs/" + objectId + "/releaseState/clear";

            string info = "Clear input releases";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Normal is sent as "normal" and Release as "release" under the input's releaseState
        /// resource. Any other value sends an empty segment.
        /// </summary>
        static public bool Input_SetReleaseState(string objectId, ReleaseState releaseState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (releaseState)
            {
                case ReleaseState.Normal:
                    state = "normal";
                    break;
                case ReleaseState.Release:
                    state = "release";
                    break;
            }
            uri = "/ISOM/DeviceMgmt/Inputs/" + objectId + "/releaseState/" + state;

            string info = "Set Input Relese state";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Filtered state query on the Inputs collection. True needs a parsed reply with State
        /// non-null.
        /// </summary>
        static internal bool Input_GetState(string objectId, IsomHelper.IsomHelper isom, out Input_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Inputs/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Input State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Input_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Filtered state query on the Outputs collection, parsed with Output_GetStateResponse.
        /// True needs State to be non-null.
        /// </summary>
        static internal bool Output_GetState(string objectId, IsomHelper.IsomHelper isom, out Output_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/Outputs/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Input State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Output_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same Normal and Release mapping as Input_SetReleaseState, applied to an output's
        /// releaseState resource.
        /// </summary>
        static internal bool Output_SetReleaseState(string objectId, ReleaseState releaseState, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (releaseState)
            {
                case ReleaseState.Normal:
                    state = "normal";
                    break;
                case ReleaseState.Release:
                    state = "release";
                    break;
            }
            uri = "/ISOM/DeviceMgmt/Outputs/" + objectId + "/releaseState/" + state;

            string info = "Set Output Relese state";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// Filtered state query on the PIRs collection. True needs State to be non-null.
        /// </summary>
        static internal bool Pir_GetState(string objectId, IsomHelper.IsomHelper isom, out Pir_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/PIRs/state?q=(id=LIST(" + objectId + "))";
            string info = "Get PIR State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = Pir_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Clears the release state of one smoke detector; the outcome follows PerformSetCommand's
        /// rules.
        /// </summary>
        static internal bool SmokeDetector_ClearReleases(string objectId, IsomHelper.IsomHelper isom, out string uri, out string response, out int returnCode)
        {
            uri = "/ISOM/DeviceMgmt/SmokeDetectors/" + objectId + "/releaseState/clear";

            string info = "Clear smoke detector releases";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }
        /// <summary>
        /// Filtered state query on the SmokeDetectors collection. True needs State to be non-null.
        /// </summary>
        static internal bool SmokeDetector_GetState(string objectId, IsomHelper.IsomHelper isom, out SmokeDetector_GetStateResponse answerObject, out string uri, out string response, out int returnCode)
        {
            bool ret = false;
            answerObject = null;
            response = "";

            uri = "/ISOM/DeviceMgmt/SmokeDetectors/state?q=(id=LIST(" + objectId + "))";
            string info = "Get Smoke detectors State";

            if (SendRequest(ReqCmd.GET, uri, info, isom, out response, out returnCode))
            {
                answerObject = SmokeDetector_GetStateResponse.FromJson(response);

                if (answerObject != null)
                {
                    if (answerObject.State != null)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Disable is sent as "disable", EnableUser as "manual" and EnableUserAndPRocesses as
        /// "auto" under the macro's mode resource. An unmapped value leaves the segment empty.
        /// </summary>
        static internal bool Macro_SetMode(string objectId, IsomHelper.IsomHelper isom, MacroState mode, out string uri, out string response, out int returnCode)
        {
            string state = "";
            switch (mode)
            {
                case MacroState.Disable:
                    state = "disable";
                    break;
                case MacroState.EnableUser:
                    state = "manual";
                    break;
                case MacroState.EnableUserAndPRocesses:
                    state = "auto";
                    break;
            }
            uri = "/ISOM/LogicMgmt/Macros/" + objectId + "/mode/" + state;

            string info = "Set Macro Mode";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        /// <summary>
        /// The bool picks "start" or "stop" under the macro's trigger resource. For example, start
        /// true on "9" gives "/ISOM/LogicMgmt/Macros/9/trigger/start".
        /// </summary>
        static internal bool Macro_StartStop(string objectId, IsomHelper.IsomHelper isom, bool start, out string uri, out string response, out int returnCode)
        {
            string state = "";
            if (start == true)
            {
                state = "start";
            }
            else
            {
                state = "stop";
            }
            uri = "/ISOM/LogicMgmt/Macros/" + objectId + "/trigger/" + state;

            string info = "Start/Stop Macro";
            return PerformSetCommand(uri, info, isom, out response, out returnCode);
        }

        #endregion
    }
}
