/*
 * Sends JSON commands over a Dgcm connection and reads back JSON replies matched by id. Each
 * command method packs its arguments into a string array and passes it to SendCommand, which
 * builds the request with CreateRequest, sends it as UTF-8 bytes and, if asked, waits for the
 * message whose replyid equals the request id. Open must succeed before anything is sent. Once
 * StartReadThread has run, a background loop takes every incoming message, raises
 * OnRapixMessageReceived and files replies in _responsesAwaited, which SendCommand polls; without
 * that thread, SendCommand reads the connection itself. Zone, scene, flag and property lists are
 * parsed from flat arrays of alternating number and name, taken either from live replies or from
 * files holding one JSON message per line.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Utils;
#endregion

namespace Sydefen.ComponentUtils.Rapix
{
    /// <summary>
    /// An instance holds one connection object, the open flag and the table of awaited replies.
    /// Every command method hands back the JSON it sent and the JSON it received through out
    /// parameters, and reports failure through its bool result plus an error text.
    /// </summary>
    public class RapixWrapper
    {
        /// <summary>
        /// Raised on the reader thread, not the caller's thread, for every received message that
        /// parses, whether or not anyone is waiting for it. It is never raised while no reader
        /// thread runs, because the direct-read path in SendCommand does not touch it.
        /// </summary>
        public event RapixEventDelegate OnRapixMessageReceived;
        #region Private Properties

        /// <summary>
        /// Written as the "ver" field of every request built by CreateRequest.
        /// </summary>
        private const int _version = 1;
        /// <summary>
        /// Created in the constructor and shared by SendCommand, which sends on it and, without a
        /// reader thread, also receives on it, and by the reader thread.
        /// </summary>
        private Dgcm _dgcm;
        /// <summary>
        /// Set only from the result of Open and cleared by Close; SendCommand refuses to send while
        /// it is false.
        /// </summary>
        private bool _isOpen;

        /// <summary>
        /// Static, so all instances draw request ids from one counter; CreateRequest increments it
        /// before each use, so the first id ever issued is 2.
        /// </summary>
        private static uint _id = 0;
        /// <summary>
        /// Milliseconds a waiting SendCommand allows for its reply; the constructor replaces the
        /// 2000 default.
        /// </summary>
        private int _timeout = 2000;


        /// <summary>
        /// Chooses SendCommand's wait strategy: true means replies are taken from _responsesAwaited
        /// as the reader thread fills it, false means SendCommand reads the connection itself.
        /// </summary>
        private bool _readThreadRunning;
        private Thread _receiveThread;
        /// <summary>
        /// Checked by the reader loop once per pass; StopReadThread sets it before it falls back to
        /// Abort.
        /// </summary>
        private bool _stopRequested;


        /// <summary>
        /// Maps a request id to null while its SendCommand waits, and to the reply JSON once the
        /// reader thread stores it. It is also the lock object for both threads. The reader only
        /// writes ids that are already present, so an entry must exist before the request is sent.
        /// </summary>
        Dictionary<long, string> _responsesAwaited = new Dictionary<long, string>();

        #endregion


        #region Constructors

        /// <summary>
        /// Failure does not throw: an exception while creating the connection object comes back as
        /// error with success false, and the instance then has no usable connection.
        /// </summary>
        public RapixWrapper(int timeout, out bool success, out string error)
        {
            error = "";
            success = false;
            try
            {
                _timeout = timeout;
                _dgcm = new Dgcm();
                success = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }

        /// <summary>
        /// Finalizer; stops the reader thread if one was started, which sends requests through
        /// SendCommand as part of the shutdown.
        /// </summary>
        ~RapixWrapper()
        {
            StopReadThread();
        }

        /// <summary>
        /// Clears the stop flag and sets _readThreadRunning before the thread starts, so commands
        /// issued from here on use the polling path of SendCommand. Only the most recently started
        /// thread is kept for StopReadThread.
        /// </summary>
        public void StartReadThread()
        {
            _stopRequested = false;
            _readThreadRunning = true;

            _receiveThread = new Thread(receiveThreadFunction);
            _receiveThread.Priority = ThreadPriority.Lowest;
            _receiveThread.Start();
        }

        /// <summary>
        /// Does nothing when no thread was started. Otherwise it sets the stop flag, then sends two
        /// time requests without waiting, each followed by a 500 ms pause, so the loop gets passes
        /// in which to see the flag before the thread is aborted. The requests go out only while
        /// the connection is open, because SendCommand returns early otherwise.
        /// </summary>
        public void StopReadThread()
        {
            if (_receiveThread != null)
            {
                _stopRequested = true;

                string req, resp, error;

                System_Get_Time(out req, out resp, false, out error);
                Thread.Sleep(500);
                System_Get_Time(out req, out resp, false, out error);
                Thread.Sleep(500);

                // If the thread is still inside its loop, the loop catches the
                // ThreadAbortException, resets it and leaves, so the exception does not escape the
                // thread.
                _receiveThread.Abort();
                // From here on SendCommand reads the connection directly again.
                _readThreadRunning = false;
                SimpleTrace.Info("RapixWrapper: StopReadThread() done.");
            }
        }

        /// <summary>
        /// Reader loop: every 20 ms it takes one message from the connection, decodes it, parses it
        /// as a RapixResponse, raises OnRapixMessageReceived and stores the raw JSON under its
        /// replyid when a SendCommand is waiting for that id. Messages that fail to parse are
        /// dropped without a trace, because GetResponseObject returns null for them.
        /// </summary>
        private void receiveThreadFunction()
        {
            string response = "";
            RapixResponse parsedResponse = new RapixResponse();

            while (!_stopRequested)
            {
                try
                {
                    Thread.Sleep(20);

                    // A null result means there is nothing to process on this pass; the loop
                    // sleeps and tries again.
                    byte[] byteResponse = _dgcm.Receive();
                    if (byteResponse != null)
                    {
                        // The raw text, not the parsed object, is what gets stored for a waiting
                        // SendCommand, which parses it again on its side.
                        response = GetString(byteResponse);
                        parsedResponse = (RapixResponse)GetResponseObject(typeof(RapixResponse), response);

                        if (parsedResponse != null)
                        {
                            // The handler runs here on the reader thread. If it throws, the
                            // general catch below logs the exception and this reply is not stored,
                            // so a SendCommand waiting on it runs into its timeout.
                            if (OnRapixMessageReceived != null)
                            {
                                RapixEventReceivedEventArgs args = new RapixEventReceivedEventArgs();
                                args.parsedResponse = parsedResponse;
                                args.JsonResponse = response;
                                OnRapixMessageReceived(args);
                            }

                            lock (_responsesAwaited)
                            {
                                // replyid 0 is never matched, and replies for ids that nobody
                                // registered, or that were already removed after a timeout, are
                                // discarded. Example: a reply with replyid 7 is stored only while
                                // the SendCommand for id 7 still holds its null entry.
                                if (parsedResponse.replyid != 0 && _responsesAwaited.ContainsKey(parsedResponse.replyid))
                                {
                                    _responsesAwaited[parsedResponse.replyid] = response;
                                }
                            }

                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // ResetAbort cancels the automatic rethrow at the end of the catch block, and
                    // break leaves the loop so the thread ends normally.
                    Thread.ResetAbort();
                    break;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and the loop carries on with the next pass.
                    SimpleTrace.Error("RapixWrapper - receiveThreadFunction Exception: " + ex.Message);
                }
            }
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Stores the outcome, so after a failed Open later commands also fail with "connection not
        /// open".
        /// </summary>
        public bool Open(string ip)
        {
            _isOpen = _dgcm.Open(ip);
            return _isOpen;
        }

        /// <summary>
        /// Clears the flag first; any SendCommand that starts after this returns "connection not
        /// open".
        /// </summary>
        public void Close()
        {
            _isOpen = false;
            _dgcm.Close();
        }

        /// <summary>
        /// Reads a whole file and returns the scene list from the first line that parses as a scene
        /// list reply. Splitting on '\r' and '\n' separately turns each CRLF into an empty entry
        /// between lines; those entries, like any line that is not such a reply, simply fail to
        /// parse. response carries the whole file text, not the matching line. When no line
        /// matches, scenes is the empty list from the last attempt and the method returns false.
        /// </summary>
        public bool GetScenesFromFile(string filename, out string response, out List<RapixScene> scenes)
        {
            // Errors reading the file, such as a missing file, are not caught and propagate to the
            // caller; the same holds for the other file readers.
            response = File.ReadAllText(filename);

            string[] responses = response.Split(new char[] { '\r', '\n' });

            scenes = new List<RapixScene>();
            foreach (string resp in responses)
            {
                if (GetScenesFromJson(resp, out scenes))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same line-by-line search as GetScenesFromFile, but for an operating property list reply.
        /// </summary>
        public bool GetPropeertiesFromFile(string filename, out string response, out List<RapixOperatingProperty> properties)
        {
            response = File.ReadAllText(filename);

            string[] responses = response.Split(new char[] { '\r', '\n' });

            properties = new List<RapixOperatingProperty>();
            foreach (string resp in responses)
            {
                if (GetOperatingPropertiesFromJson(resp, out properties))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes two passes over the file lines. The first finds a flag group list reply and keeps
        /// its id-to-name map. The second, for each group in that map, takes the first flag list
        /// reply whose leading data element equals the group id and appends its flags, each tagged
        /// with that group's id and name. The result is true only if at least one flag was found,
        /// so a file with groups but no matching flag lists gives false.
        /// </summary>
        public bool GetFlagsFromFile(string filename, out string response, out List<RapixFlag> flags)
        {
            response = File.ReadAllText(filename);

            string[] responses = response.Split(new char[] { '\r', '\n' });

            flags = new List<RapixFlag>();

            Dictionary<int, string> groups = new Dictionary<int, string>();

            foreach (string resp in responses)
            {
                if (!string.IsNullOrEmpty(resp))
                {
                    // Stops at the first line that yields a group map; if no line does, groups is
                    // the empty map from the last failed attempt and the second pass adds nothing.
                    if (GetFlagGroupsFromJson(resp, out groups))
                        break;
                }
            }

            foreach (int groupId in groups.Keys)
            {
                foreach (string resp in responses)
                {
                    if (!string.IsNullOrEmpty(resp))
                    {
                        List<RapixFlag> groupFlags;
                        if (GetFlagsFromJson(resp, groupId, groups[groupId], out groupFlags))
                        {
                            flags.AddRange(groupFlags);
                            // Only the first matching flag list per group is used; later lines for
                            // the same group are ignored.
                            break;
                        }
                    }
                }
            }

            return (flags.Count > 0);
        }

        /// <summary>
        /// Same search as GetScenesFromFile for a zone list reply, except that empty lines are
        /// skipped before parsing.
        /// </summary>
        public bool GetZonesFromFile(string filename, out string response, out List<RapixZone> zones)
        {
            response = File.ReadAllText(filename);

            string[] responses = response.Split(new char[] { '\r', '\n' });

            zones = new List<RapixZone>();
            foreach (string resp in responses)
            {
                if (!string.IsNullOrEmpty(resp))
                {
                    if (GetZonesFromJson(resp, out zones))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends a zone list request and parses the reply only if its cmd is the zone list
        /// response. With waitForAnswer false no reply is read and response stays empty, so the
        /// method returns false even though the request went out.
        /// </summary>
        public bool Zone_GetZonesFromDgcm(out string request, out string response, out List<RapixZone> zones, bool waitForAnswer, out string error)
        {
            bool success = false;

            zones = new List<RapixZone>();
            RapixResponse parsedResponse;
            string[] data = null;
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.GET_LIST, data, waitForAnswer, out error))
            {
                // parsedResponse is null when the reply text did not parse, so this check protects
                // the cmd comparison.
                if (parsedResponse != null && parsedResponse.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.LIST))
                {
                    success = GetZonesFromJson(response, out zones);
                }
            }

            return success;
        }

        /// <summary>
        /// Fetches in two steps: one request for the group list, then one flag list request per
        /// group with the group id as the only data element. Flags from every matching reply are
        /// collected. The result reflects only the last group whose reply matched, because each
        /// parse overwrites success, and groups whose request fails are skipped without notice.
        /// request and response end up holding the last exchange, not the group list.
        /// </summary>
        public bool Flags_GetListFromDgcm(out string request, out string response, out List<RapixFlag> flags, bool waitForAnswer, out string error)
        {
            bool success = false;
            flags = new List<RapixFlag>();
            RapixResponse parsedResponse;
            string[] data = null;
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_FLAGS, RapixXiFlagCommands.GET_GROUP_LIST, data, waitForAnswer, out error))
            {
                if (parsedResponse != null && parsedResponse.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.GROUP_LIST))
                {
                    Dictionary<int, string> groups;
                    success = GetFlagGroupsFromJson(response, out groups);

                    if (success)
                    {
                        foreach (int groupId in groups.Keys)
                        {
                            // Reuses data, request and response, so after the loop they describe
                            // the final group's request.
                            data = new string[] { groupId.ToString() };
                            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_FLAGS, RapixXiFlagCommands.GET_FLAG_LIST, data, waitForAnswer, out error))
                            {
                                if (parsedResponse != null && parsedResponse.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.FLAG_LIST))
                                {
                                    List<RapixFlag> groupFlags;
                                    success = GetFlagsFromJson(response, groupId, groups[groupId], out groupFlags);
                                    flags.AddRange(groupFlags);
                                }
                            }
                        }
                    }

                }
            }

            return success;
        }

        /// <summary>
        /// Sends the group id, the flag id and "1" for true or "0" for false. The result is
        /// SendCommand's, so with waitForAnswer false it is true as soon as the request is sent.
        /// </summary>
        public bool Flags_SetState(out string request, out string response, int groupId, int flagId, bool value, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { groupId.ToString(), flagId.ToString(), value ? "1" : "0" };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_FLAGS, RapixXiFlagCommands.SET, data, waitForAnswer, out error);
        }

        /// <summary>
        /// A groupId or flagId of -1 is sent as "all". Status is parsed only for a single flag: for
        /// any "all" request the method returns false even when the command succeeded, and the
        /// caller must read response itself. A single-flag reply counts as success only if its data
        /// has exactly three elements, and Status is true only when the third is exactly "1".
        /// GroupId and FlagId are copied from the arguments, not from the reply.
        /// </summary>
        public bool Flags_GetStatus(out string request, out string response, int groupId, int flagId, out FlagStatus status, bool waitForAnswer, out string error)
        {
            bool success = false;
            status = new FlagStatus();
            RapixResponse parsedResponse;

            string[] data = new string[2];
            if (groupId == -1)
            {
                data[0] = "all";
            }
            else
            {
                data[0] = groupId.ToString();
            }
            if (flagId == -1)
            {
                data[1] = "all";
            }
            else
            {
                data[1] = flagId.ToString();
            }
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_FLAGS, RapixXiFlagCommands.GET_STATUS, data, waitForAnswer, out error))
            {
                if (groupId != -1 && flagId != -1 && parsedResponse.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.STATUS))
                {
                    status.GroupId = groupId;
                    status.FlagId = flagId;
                    if (parsedResponse.data.Count == 3)
                    {
                        status.Status = parsedResponse.data[2] == "1" ? true : false;
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Always sends without waiting, so the result is true as soon as the request is sent and
        /// response stays empty. Without a reader thread the reply stays on the connection until a
        /// later waiting SendCommand reads it and skips it as not its own.
        /// </summary>
        public bool Dali_GetStatus(int daliLine, out string request, out string response, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { daliLine.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.DALI, RapixDaliCommands.GET_STATUS, data, false, out error);
        }

        /// <summary>
        /// Same pattern as Zone_GetZonesFromDgcm, for the operating property list.
        /// </summary>
        public bool OperatingProperties_GetListFromDgcm(out string request, out string response, out List<RapixOperatingProperty> properties, bool waitForAnswer, out string error)
        {
            bool success = false;
            properties = new List<RapixOperatingProperty>();
            RapixResponse parsedResponse;
            string[] data = null;
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_OPERATING_PROPERTIES, RapixXiOperatingPropertiesCommands.GET_LIST, data, waitForAnswer, out error))
            {
                if (parsedResponse != null && parsedResponse.cmd == StringEnum.GetStringValue(RapixXiOperatingPropertiesCommandResponses.LIST))
                {
                    success = GetOperatingPropertiesFromJson(response, out properties);
                }
            }

            return success;
        }

        /// <summary>
        /// Sends the property id and the value as decimal strings; id 12 and value 255 become
        /// ["12","255"].
        /// </summary>
        public bool OperatingProperties_SetValue(out string request, out string response, int propertyId, byte value, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { propertyId.ToString(), value.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_OPERATING_PROPERTIES, RapixXiOperatingPropertiesCommands.SET, data, waitForAnswer, out error);
        }

        /// <summary>
        /// An id of -1 requests "all" and then, as in Flags_GetStatus, returns false without
        /// parsing. For a single property, data[0] is read as the property id and data[1] as its
        /// byte value. A field that does not parse keeps the default of a new
        /// OperatingPropertyStatus, and success is still true.
        /// </summary>
        public bool OperatingProperties_GetStatus(out string request, out string response, int id, out OperatingPropertyStatus status, bool waitForAnswer, out string error)
        {
            bool success = false;
            status = new OperatingPropertyStatus();
            RapixResponse parsedResponse;

            string[] data;
            if (id == -1)
            {
                data = new string[] { "all" };
            }
            else
            {
                data = new string[] { id.ToString() };
            }
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_OPERATING_PROPERTIES, RapixXiOperatingPropertiesCommands.GET_STATUS, data, waitForAnswer, out error))
            {
                if (id != -1 && parsedResponse.cmd == StringEnum.GetStringValue(RapixXiOperatingPropertiesCommandResponses.STATUS))
                {
                    ushort uvalue;
                    if (ushort.TryParse(parsedResponse.data[0], out uvalue))
                    {
                        status.PropertyId = uvalue;
                    }
                    byte bvalue;
                    if (byte.TryParse(parsedResponse.data[1], out bvalue))
                    {
                        status.Status = bvalue;
                    }
                    success = true;                   
                }
            }

            return success;
        }

        /// <summary>
        /// Same pattern as Zone_GetZonesFromDgcm, for the scene list.
        /// </summary>
        public bool Scene_GetScenesFromDgcm(out string request, out string response, out List<RapixScene> scenes, bool waitForAnswer, out string error)
        {
            bool success = false;

            scenes = new List<RapixScene>();
            RapixResponse parsedResponse;
            string[] data = null;
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.GET_LIST, data, waitForAnswer, out error))
            {
                if (parsedResponse != null && parsedResponse.cmd == StringEnum.GetStringValue(RapixXieneCommandResponses.LIST))
                {
                    success = GetScenesFromJson(response, out scenes);
                }
            }

            return success;
        }


        /// <summary>
        /// Sends one data element, "on" or "off". The flag, property and zone event switches below
        /// build the same data; only the category and command differ.
        /// </summary>
        public bool Scene_SetEvents(out string request, out string response, bool activate, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string value = "on";
            if (!activate)
                value = "off";
            string[] data = new string[] { value };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.SET_EVENTS, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same on/off data as Scene_SetEvents, under the flag category.
        /// </summary>
        public bool Flags_SetEvents(out string request, out string response, bool activate, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string value = "on";
            if (!activate)
                value = "off";
            string[] data = new string[] { value };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_FLAGS, RapixXiFlagCommands.SET_EVENTS, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same on/off data as Scene_SetEvents, under the operating property category.
        /// </summary>
        public bool Properties_SetEvents(out string request, out string response, bool activate, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string value = "on";
            if (!activate)
                value = "off";
            string[] data = new string[] { value };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_OPERATING_PROPERTIES, RapixXiOperatingPropertiesCommands.SET_EVENTS, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Sends user and password as the two data elements. CreateRequest escapes backslashes and
        /// quotes in them, so a password containing a quote reaches the JSON as a backslash
        /// followed by the quote.
        /// </summary>
        public bool System_Login(out string request, out string response, string user, string password, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { user, password };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.SYSTEM, RapixSystemCommands.LOGIN, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Takes no data, so the request has no "data" field. StopReadThread also sends it twice,
        /// without waiting, during shutdown.
        /// </summary>
        public bool System_Get_Time(out string request, out string response, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = null;
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.SYSTEM, RapixSystemCommands.GET_TIME, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same on/off data as Scene_SetEvents, under the zone category.
        /// </summary>
        public bool Zone_SetEvents(out string request, out string response, bool activate, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string value = "on";
            if (!activate)
                value = "off";
            string[] data = new string[] { value };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.SET_EVENTS, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same on/off data as Zone_SetEvents, under the extended status command.
        /// </summary>
        public bool Zone_SetExtendedZoneStatus(out string request, out string response, bool activate, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string value = "on";
            if (!activate)
                value = "off";
            string[] data = new string[] { value };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.SET_EXTENDED_STATUS, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Sends the three bytes in the order minimum, maximum, decimal places; 0, 100 and 1 become
        /// ["0","100","1"].
        /// </summary>
        public bool Zone_SetRange(out string request, out string response, byte minVal, byte maxVal, byte decimalPlaces, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { minVal.ToString(), maxVal.ToString(), decimalPlaces.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.SET_ZONE_RANGE, data, waitForAnswer, out error);
        }

        /// <summary>
        /// onOff picks between the ON and OFF commands; the zone id is the only data element.
        /// </summary>
        public bool Zone_SwitchOnOff(out string request, out string response, int zoneId, bool onOff, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            RapixZoneCommands responsecommand = RapixZoneCommands.ON;
            if (!onOff)
                responsecommand = RapixZoneCommands.OFF;
            string[] data = new string[] { zoneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, responsecommand, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Appends the colour temperature to a fixed prefix as four lowercase hex digits, high byte
        /// first. ct 0x1234 gives low "34" and high "12", so colorData is "0x01000000001234"; ct
        /// 4000 (0x0FA0) gives "0x01000000000fa0". The data is zone id, modifier, colour data and
        /// fade time, and a negative fadeTime sends an empty fourth element in place of a number.
        /// </summary>
        public bool Zone_SetColor_ColorTemperature(int zoneId,
            object dimLevel,
            ushort ct,
            sbyte fadeTime,
            bool waitForAnswer,
            out string request, out string response, out string error)
        {
            RapixResponse parsedResponse;
            string low = (ct & 0xFF).ToString("x2");
            string high = ((ct & 0xFF00) >> 8).ToString("x2");
            string colorData = "0x0100000000" + high + low;
            string colorDataModifier = "";
            string[] data;
            if (fadeTime < 0)
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, "" };
            else
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.COLOR, data, waitForAnswer, out error);
        }


        /// <summary>
        /// Same layout as the colour temperature call, with the prefix "0x040000" followed by x and
        /// then y, each as four hex digits with the high byte first. x 0x1A2B and y 0x0304 give
        /// "0x0400001a2b0304".
        /// </summary>
        public bool Zone_SetColor_ColorXy(int zoneId,
            object dimLevel,
            ushort x,
            ushort y,
            sbyte fadeTime,
            bool waitForAnswer,
            out string request, out string response, out string error)
        {
            RapixResponse parsedResponse;
            string colorDataModifier = "";

            string xLow = (x & 0xFF).ToString("x2");
            string xHigh = ((x & 0xFF00) >> 8).ToString("x2");
            string yLow = (y & 0xFF).ToString("x2");
            string yHigh = ((y & 0xFF00) >> 8).ToString("x2");
            string colorData = "0x040000" + xHigh + xLow + yHigh + yLow;
            string[] data;
            if (fadeTime < 0)
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, "" };
            else
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.COLOR, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Each component equal to 0xff is lowered to 0xfe before formatting, so the highest value
        /// sent is fe. Example: r 255, g 16, b 0 gives "0x03fe1000FFFFFF", which is the prefix,
        /// three two-digit lowercase hex values and then the fixed uppercase suffix.
        /// </summary>
        public bool Zone_SetColor_ColorRgb(int zoneId,
            object dimLevel,
            byte r,
            byte g,
            byte b,
            sbyte fadeTime,
            bool waitForAnswer,
            out string request, out string response, out string error)
        {
            RapixResponse parsedResponse;
            string colorDataModifier = "";
            if (r == 0xff)
                r--;
            if (g == 0xff)
                g--;
            if (b == 0xff)
                b--;
            string colorData = "0x03" + r.ToString("x2") + g.ToString("x2") + b.ToString("x2") + "FFFFFF";
            string[] data;
            if (fadeTime < 0)
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, "" };
            else
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.COLOR, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Six bytes in the order r, g, b, w, a, f after the same "0x03" prefix. Unlike the RGB
        /// call, 0xff values are sent unchanged, so six values of 255 give "0x03ffffffffffff".
        /// </summary>
        public bool Zone_SetColor_ColorRgbWaf(int zoneId,
            object dimLevel,
            byte r,
            byte g,
            byte b,
            byte w,
            byte a,
            byte f,
            sbyte fadeTime,
            bool waitForAnswer,
            out string request, out string response, out string error)
        {
            RapixResponse parsedResponse;
            string colorDataModifier = "";
            string colorData = "0x03" + r.ToString("x2") + g.ToString("x2") + b.ToString("x2") + w.ToString("x2") + a.ToString("x2") + f.ToString("x2");
            string[] data;
            if (fadeTime < 0)
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, "" };
            else
                data = new string[] { zoneId.ToString(), colorDataModifier, colorData, fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.COLOR, data, waitForAnswer, out error);
        }

        public bool Zone_SwitchToMinimum(out string request, out string response, int zoneId, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.MIN, data, waitForAnswer, out error);
        }

        /// <summary>
        /// level is sent as a decimal string, and a negative fadeTime sends an empty third element.
        /// Because fadeTime is an sbyte, the fade times that can be sent run from 0 to 127.
        /// </summary>
        public bool Zone_SwitchToLevel(out string request, out string response, int zoneId, byte level, sbyte fadeTime, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data;
            if (fadeTime < 0)
                data = new string[] { zoneId.ToString(), level.ToString(), "" };
            else
                data = new string[] { zoneId.ToString(), level.ToString(), fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.LEVEL, data, waitForAnswer, out error);
        }

        public bool Zone_SwitchLevelUp(out string request, out string response, int zoneId, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.UP, data, waitForAnswer, out error);
        }

        public bool Zone_SwitchLevelDown(out string request, out string response, int zoneId, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.DOWN, data, waitForAnswer, out error);
        }
        /// <summary>
        /// Nudge command with a positive amount and a fixed third element "0"; zone 3 with
        /// nudgeValue 10 sends ["3","10","0"].
        /// </summary>
        public bool Zone_SwitchLevelUpOn(out string request, out string response, int zoneId, byte nudgeValue, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString(), nudgeValue.ToString(), "0" };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.NUDGE, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same nudge command, with a minus sign placed before the amount: nudgeValue 10 sends
        /// "-10", and 0 sends "-0".
        /// </summary>
        public bool Zone_SwitchLevelDownOff(out string request, out string response, int zoneId, byte nudgeValue, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString(), "-" + nudgeValue.ToString(), "0" };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.NUDGE, data, waitForAnswer, out error);
        }

        /// <summary>
        /// fadeTime is a ushort and is always sent, so unlike the level and colour calls there is
        /// no value that leaves it out.
        /// </summary>
        public bool Zone_SetFadeTime(out string request, out string response, int zoneId, ushort fadeTime, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString(), fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.FADE_TIME, data, waitForAnswer, out error);
        }

        /// <summary>
        /// An id of -1 requests "all" and returns false without parsing. For a single zone, data[0]
        /// to data[3] are read as zone id, average, minimum and maximum level. Fields that do not
        /// parse keep their defaults, and success is still true.
        /// </summary>
        public bool Zone_GetStatus(out string request, out string response, int zoneId, out ZoneStatus status, bool waitForAnswer, out string error)
        {
            bool success = false;
            status = new ZoneStatus();
            RapixResponse parsedResponse;

            string[] data;
            if (zoneId == -1)
            {
                data = new string[] { "all" };
            }
            else
            {
                data = new string[] { zoneId.ToString() };
            }
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.GET_STATUS, data, waitForAnswer, out error))
            {
                if (zoneId != -1 && parsedResponse.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.STATUS))
                {
                    ushort uvalue;
                    if (ushort.TryParse(parsedResponse.data[0], out uvalue))
                    {
                        status.ZoneId = uvalue;
                    }
                    if (ushort.TryParse(parsedResponse.data[1], out uvalue))
                    {
                        status.AverageLevel = uvalue;
                    }
                    if (ushort.TryParse(parsedResponse.data[2], out uvalue))
                    {
                        status.MinimumLevel = uvalue;
                    }
                    if (ushort.TryParse(parsedResponse.data[3], out uvalue))
                    {
                        status.MaximumLevel = uvalue;
                    }
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// On a members reply, every data element after the first becomes one ZoneMember holding
        /// the raw string, and data[0] is not added. A reply with only one element gives an empty
        /// list and true.
        /// </summary>
        public bool Zone_GetMembers(out string request, out string response, int zoneId, out List<ZoneMember> zoneMembers, bool waitForAnswer, out string error)
        {
            bool success = false;
            zoneMembers = new List<ZoneMember>();
            RapixResponse parsedResponse;
            string[] data = new string[] { zoneId.ToString() };
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.ZONE, RapixZoneCommands.GET_MEMBERS, data, waitForAnswer, out error))
            {
                if (parsedResponse.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.MEMBERS))
                {
                    for (int i = 1; i < parsedResponse.data.Count; i++)
                    {
                        zoneMembers.Add(new ZoneMember() { memberString = parsedResponse.data[i] });
                    }
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Overload that passes fadeTime -1, which the full overload turns into a "0" third
        /// element.
        /// </summary>
        public bool Xiene_Offset(out string request, out string response, int xieneId, int offset, bool waitForAnswer, out string error)
        {
            return Xiene_Offset(out request, out response, xieneId, offset, -1, waitForAnswer, out error);
        }

        /// <summary>
        /// Any negative fadeTime is sent as "0" instead of being left out. offset is sent as a
        /// signed decimal, so xiene 4 with offset -20 gives ["4","-20","0"].
        /// </summary>
        public bool Xiene_Offset(out string request, out string response, int xieneId, int offset, short fadeTime, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data;
            if (fadeTime < 0)
                data = new string[] { xieneId.ToString(), offset.ToString(), "0" };
            else
                data = new string[] { xieneId.ToString(), offset.ToString(), fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.OFFSET, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Overload that passes fadeTime -1, sent as "0" by the full overload.
        /// </summary>
        public bool Xiene_Nudge(out string request, out string response, int xieneId, int nudge, bool waitForAnswer, out string error)
        {
            return Xiene_Nudge(out request, out response, xieneId, nudge, -1, waitForAnswer, out error);
        }

        /// <summary>
        /// Same data layout as Xiene_Offset, under the nudge command.
        /// </summary>
        public bool Xiene_Nudge(out string request, out string response, int xieneId, int nudge, short fadeTime, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data;
            if (fadeTime < 0)
                data = new string[] { xieneId.ToString(), nudge.ToString(), "0" };
            else
                data = new string[] { xieneId.ToString(), nudge.ToString(), fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.NUDGE, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Overload that passes fadeTime -1, so only the id is sent.
        /// </summary>
        public bool Xiene_Set(out string request, out string response, int xieneId, bool waitForAnswer, out string error)
        {
            return Xiene_Set(out request, out response, xieneId, -1, waitForAnswer, out error);
        }

        /// <summary>
        /// Only exactly -1 leaves out the fade time; other negative values, such as -5, are sent as
        /// "-5" in a second element.
        /// </summary>
        public bool Xiene_Set(out string request, out string response, int xieneId, short fadeTime, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data;
            if (fadeTime == -1)
                data = new string[] { xieneId.ToString() };
            else
                data = new string[] { xieneId.ToString(), fadeTime.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.SET, data, waitForAnswer, out error);
        }

        public bool Xiene_StoreCurrentLevels(out string request, out string response, int xieneId, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { xieneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.STORE, data, waitForAnswer, out error);
        }

        public bool Xiene_Off(out string request, out string response, int xieneId, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { xieneId.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.OFF, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Same shape as Zone_GetStatus: -1 means "all" with no parsing, and otherwise data[0] to
        /// data[2] fill XieneId, Status and Offset. Fields that do not parse keep their defaults.
        /// </summary>
        public bool Xiene_GetStatus(out string request, out string response, int xieneId, out XieneStatus status, bool waitForAnswer, out string error)
        {
            bool success = false;
            status = new XieneStatus();
            RapixResponse parsedResponse;

            string[] data;
            if (xieneId == -1)
            {
                data = new string[] { "all" };
            }
            else
            {
                data = new string[] { xieneId.ToString() };
            }
            if (SendCommand(out request, out response, out parsedResponse, RapixCategories.XI_SCENES, RapixXieneCommands.GET_STATUS, data, waitForAnswer, out error))
            {
                if (xieneId != -1 && parsedResponse.cmd == StringEnum.GetStringValue(RapixXieneCommandResponses.STATUS))
                {
                    ushort uvalue;
                    if (ushort.TryParse(parsedResponse.data[0], out uvalue))
                    {
                        status.XieneId = uvalue;
                    }
                    if (ushort.TryParse(parsedResponse.data[1], out uvalue))
                    {
                        status.Status = uvalue;
                    }
                    if (ushort.TryParse(parsedResponse.data[2], out uvalue))
                    {
                        status.Offset = uvalue;
                    }
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// The enum is cast to byte and sent as its number, followed by minimumInterval as a
        /// decimal string.
        /// </summary>
        public bool Reporting_Setup(out string request, out string response, RapixReportingStates reporting, int minimumInterval, bool waitForAnswer, out string error)
        {
            RapixResponse parsedResponse;
            string[] data = new string[] { ((byte)reporting).ToString(), minimumInterval.ToString() };
            return SendCommand(out request, out response, out parsedResponse, RapixCategories.DEVICE, RapixDeviceCommands.REPORTING, data, waitForAnswer, out error);
        }

        /// <summary>
        /// Every command method sends through here. It builds the request, registers the id when
        /// waiting, sends the bytes, then collects a reply in one of two ways depending on whether
        /// the reader thread runs. success is true only when a reply arrives whose cmd is set and
        /// is not the common error response, or when waitForAnswer is false and Send returned true.
        /// The id is removed from the table before returning, so a late reply is discarded by the
        /// reader.
        /// </summary>
        public bool SendCommand(out string request, out string response, out RapixResponse parsedResponse, RapixCategories category, Enum command, string[] data, bool waitForAnswer, out string error)
        {
            request = "";
            response = "";
            error = "";
            parsedResponse = new RapixResponse();

            // Returns before any request is built, so no id is used up and request stays empty.
            if (!_isOpen)
            {
                error = "connection not open";
                return false;
            }

            bool success = false;

            long id = 0;
            string req = CreateRequest(_version, out id, StringEnum.GetStringValue(category), StringEnum.GetStringValue(command), data);
            request = req;

            // Registration has to come before sending: the reader stores a reply only if its id is
            // already a key, so a fast reply would otherwise be lost. A stale entry with the same
            // id is replaced by a fresh null.
            if (waitForAnswer)
            {
                lock (_responsesAwaited)
                {
                    if (_responsesAwaited.ContainsKey(id))
                    {
                        _responsesAwaited.Remove(id);
                    }
                    _responsesAwaited.Add(id, null);
                }

            }

            try
            {
                // If Send returns false none of the branches below run, and the method returns
                // false with an empty error text.
                if (_dgcm.Send(GetBytes(req)))
                {
                    if (waitForAnswer)
                    {
                        // Without a read thread, messages from Receive are read until one whose
                        // replyid equals id arrives or _timeout ms pass.
                        if (!_readThreadRunning)
                        {
                            // The timeout is checked only after a message that is not the awaited
                            // reply, and a null from Receive ends the wait at once with "null
                            // received". Messages for other ids are consumed and dropped here.
                            // Example with _timeout 2000: while id 7 is awaited, replies for ids 5
                            // and 6 are read and discarded until id 7 arrives or 2000 ms have
                            // passed since waiting began.
                            int receiveTickCount = Environment.TickCount;
                            byte[] byteResponse = _dgcm.Receive();
                            while (byteResponse != null && !IsReplyTo(byteResponse, id))
                            {
                                if (TimeFunctions.IsTimeoutEllapsed(receiveTickCount, _timeout))
                                {
                                    byteResponse = null;
                                    break;
                                }
                                byteResponse = _dgcm.Receive();
                            }
                            if (byteResponse != null)
                            {
                                try
                                {
                                    response = GetString(byteResponse);
                                    // The reply is parsed a second time here; the object parsed
                                    // inside IsReplyTo is not kept.
                                    parsedResponse = (RapixResponse)GetResponseObject(typeof(RapixResponse), response);
                                    success = CheckSuccess(parsedResponse);
                                }
                                catch (Exception ex)
                                {
                                    error = "Error parsing answer: " + ex.Message;
                                }
                            }
                            else
                            {
                                error = "null received";
                            }
                        }
                        else
                        {
                            // Polls the table every 100 ms until the reader has replaced the null
                            // with the reply text. With _timeout 2000 that gives about 20 checks,
                            // and a reply that arrives after the last check is reported as a
                            // timeout.
                            int tickCount = Environment.TickCount;
                            bool timedOut = true;
                            while (!TimeFunctions.IsTimeoutEllapsed(tickCount, _timeout))
                            {
                                string awaited = null;
                                lock (_responsesAwaited)
                                {
                                    _responsesAwaited.TryGetValue(id, out awaited);
                                }
                                if (awaited != null)
                                {
                                    timedOut = false;
                                    response = awaited;
                                    try
                                    {
                                        parsedResponse = (RapixResponse)GetResponseObject(typeof(RapixResponse), response);
                                        success = CheckSuccess(parsedResponse);
                                    }
                                    catch (Exception ex)
                                    {
                                        error = "Error parsing answer: " + ex.Message;
                                    }
                                    break;
                                }

                                Thread.Sleep(100);
                            }
                            if (timedOut)
                            {
                                error = "Timeout sending command";
                            }
                        }
                    }
                    else
                    {
                        // Without waiting, the send alone counts as success; the error text is
                        // only informational and response stays empty.
                        success = true;
                        error = "not waiting for answer";
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception while sending or receiving is logged and leaves success false;
                // error is not set from it.
                SimpleTrace.Error("Rapix Wrapper SendCommand() Exception: " + ex.Message);
            }

            // This cleanup runs on every path after the open check, including timeouts and
            // exceptions.
            lock (_responsesAwaited)
            {
                if (_responsesAwaited.ContainsKey(id))
                {
                    _responsesAwaited.Remove(id);
                }
            }

            return success;
        }

        /// <summary>
        /// Parses a raw message only to compare its replyid; a message that fails to parse counts
        /// as not matching.
        /// </summary>
        private static bool IsReplyTo(byte[] byteResponse, long id)
        {
            RapixResponse parsed = (RapixResponse)GetResponseObject(typeof(RapixResponse), GetString(byteResponse));
            return parsed != null && parsed.replyid == id;
        }

        /// <summary>
        /// A reply counts as success when it parsed, has a cmd and that cmd is not the common error
        /// response; its data is not checked.
        /// </summary>
        private static bool CheckSuccess(RapixResponse parsedResponse)
        {
            bool success = false;
            if (parsedResponse != null && parsedResponse.cmd != null && parsedResponse.cmd != StringEnum.GetStringValue(RapixComonResponses.ERROR))
            {
                success = true;
            }
            return success;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Reads data as alternating number and name: ["1","Hall","2","Office"] gives zone 1 Hall
        /// and zone 2 Office. Even indexes start a zone and odd ones name it and add it, so an
        /// odd-length list drops its last number, and a number that does not parse becomes 0. Any
        /// reply with the right category and command and non-null data gives true, even with an
        /// empty list; text that does not parse or does not match gives false.
        /// </summary>
        private bool GetZonesFromJson(string json, out List<RapixZone> zones)
        {
            bool ret = false;
            zones = new List<RapixZone>();
            try
            {
                RapixResponse response = (RapixResponse)GetResponseObject(typeof(RapixResponse), json);
                if (response != null && response.cat == StringEnum.GetStringValue(RapixCategories.ZONE) && response.cmd == StringEnum.GetStringValue(RapixZoneCommandResponses.LIST))
                {
                    if (response.data != null)
                    {
                        RapixZone zone = null;
                        for (int i = 0; i < response.data.Count; i++)
                        {
                            if (i % 2 != 1)
                            {
                                zone = new RapixZone();
                                int number = 0;
                                int.TryParse(response.data[i], out number);
                                zone.Number = number;
                            }
                            else
                            {
                                zone.Name = response.data[i];
                                zones.Add(zone);
                            }
                        }
                        ret = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same pairing as GetZonesFromJson, with track switching between id and name, collected
        /// into an id-to-name map. A repeated group id makes Dictionary.Add throw, and the catch
        /// then returns false with the groups read so far still in the map. An id that does not
        /// parse becomes 0.
        /// </summary>
        private bool GetFlagGroupsFromJson(string json, out Dictionary<int, string> groups)
        {
            bool ret = false;
            groups = new Dictionary<int, string>();
            try
            {
                RapixResponse response = (RapixResponse)GetResponseObject(typeof(RapixResponse), json);
                if (response != null && response.cat == StringEnum.GetStringValue(RapixCategories.XI_FLAGS) && response.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.GROUP_LIST))
                {
                    if (response.data != null)
                    {
                        int groupId = -1;
                        string name;
                        int track = 0;
                        for (int i = 0; i < response.data.Count; i++)
                        {
                            if (track == 0)
                            {
                                track++;
                                int.TryParse(response.data[i], out groupId);
                            }
                            else if (track == 1)
                            {
                                track = 0;
                                name = response.data[i];
                                groups.Add(groupId, name);                               
                            }
                        }
                        ret = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return ret;
        }

        /// <summary>
        /// Accepts only a flag list reply whose data[0] equals groupId as text, for example "3" for
        /// group 3. It then reads id and name pairs from index 1 and tags each flag with the given
        /// group id and name, so ["3","1","Alarm","2","Door"] gives flags 1 and 2 of group 3. An
        /// empty data list makes data[0] throw, which the catch turns into false, and a trailing id
        /// without a name is dropped.
        /// </summary>
        private bool GetFlagsFromJson(string json, int groupId, string groupName, out List<RapixFlag> flags)
        {
            bool ret = false;
            flags = new List<RapixFlag>();
            try
            {
                RapixResponse response = (RapixResponse)GetResponseObject(typeof(RapixResponse), json);
                if (response != null && response.cat == StringEnum.GetStringValue(RapixCategories.XI_FLAGS) && response.cmd == StringEnum.GetStringValue(RapixXiFlasgsCommandResponses.FLAG_LIST))
                {
                    if (response.data != null)
                    {
                        RapixFlag flag = null;
                        if (response.data[0].Equals(groupId.ToString()))
                        {
                            int track = 0;
                            for (int i = 1; i < response.data.Count; i++)
                            {
                                if (track == 0)
                                {
                                    track++;
                                    flag = new RapixFlag();
                                    flag.GroupId = groupId;
                                    flag.GroupName = groupName;
                                    int id = 0;
                                    int.TryParse(response.data[i], out id);
                                    flag.FlagId = id;
                                }
                                else if (track == 1)
                                {
                                    track = 0;
                                    flag.FlagName = response.data[i];
                                    flags.Add(flag);
                                }
                            }
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same number and name pairing as GetZonesFromJson, for the operating property list;
        /// errors go to the trace log instead of the console.
        /// </summary>
        private bool GetOperatingPropertiesFromJson(string json, out List<RapixOperatingProperty> properties)
        {
            bool ret = false;
            properties = new List<RapixOperatingProperty>();
            try
            {
                RapixResponse response = (RapixResponse)GetResponseObject(typeof(RapixResponse), json);
                if (response != null && response.cat == StringEnum.GetStringValue(RapixCategories.XI_OPERATING_PROPERTIES) && response.cmd == StringEnum.GetStringValue(RapixXiOperatingPropertiesCommandResponses.LIST))
                {
                    if (response.data != null)
                    {
                        RapixOperatingProperty prop = null;
                        for (int i = 0; i < response.data.Count; i++)
                        {
                            if (i % 2 != 1)
                            {
                                prop = new RapixOperatingProperty();
                                int number = 0;
                                int.TryParse(response.data[i], out number);
                                prop.Number = number;
                            }
                            else
                            {
                                prop.Name = response.data[i];
                                properties.Add(prop);
                            }
                        }
                        ret = true;
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("RapixWrapper GetOperatingPropertiesFromJson() Exception: " + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Same number and name pairing as GetZonesFromJson, for the scene list.
        /// </summary>
        private bool GetScenesFromJson(string json, out List<RapixScene> scenes)
        {
            bool ret = false;
            scenes = new List<RapixScene>();
            try
            {
                RapixResponse response = (RapixResponse)GetResponseObject(typeof(RapixResponse), json);
                if (response != null && response.cat == StringEnum.GetStringValue(RapixCategories.XI_SCENES) && response.cmd == StringEnum.GetStringValue(RapixXieneCommandResponses.LIST))
                {
                    if (response.data != null)
                    {
                        RapixScene scene = null;
                        for (int i = 0; i < response.data.Count; i++)
                        {
                            if (i % 2 != 1)
                            {
                                scene = new RapixScene();
                                int number = 0;
                                int.TryParse(response.data[i], out number);
                                scene.Number = number;
                            }
                            else
                            {
                                scene.Name = response.data[i];
                                scenes.Add(scene);
                            }
                        }
                        ret = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return ret;
        }

        /// <summary>
        /// Produces the UTF-8 bytes of str by converting its UTF-16 encoding; these bytes are what
        /// the connection sends.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            return Encoding.Convert(Encoding.Unicode, Encoding.UTF8, bytes);
        }

        /// <summary>
        /// Inverse of GetBytes: reads the received bytes as UTF-8. Invalid sequences are replaced
        /// by the encoding's fallback character instead of throwing.
        /// </summary>
        private static string GetString(byte[] bytes)
        {
            byte[] newbytes = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, bytes);
            return Encoding.Unicode.GetString(newbytes);
        }

        /// <summary>
        /// Deserializes JSON into the given type with DataContractJsonSerializer. Any failure,
        /// including empty or malformed text, gives null, so callers check for null instead of
        /// catching.
        /// </summary>
        private static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer responseObject = new DataContractJsonSerializer(responseobjectType);
            object responseObj = null;
            try
            {
                // The text reaches the serializer as UTF-16 bytes.
                using (MemoryStream responseStream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObj = responseObject.ReadObject(responseStream);
                }

            }
            catch (Exception)
            {
            }
            return responseObj;
        }

        /// <summary>
        /// Builds the request JSON by string concatenation. Example: version 1, counter at 0, data
        /// elements 5, null and a"b give
        /// {"type":"dgcm","ver":1,"id":2,"cat":"&lt;category&gt;","cmd":"&lt;command&gt;","data":["5","","a\"b"]}
        /// and id 2. A null element becomes an empty string, and a null or empty data array leaves
        /// out the data field. category and command are inserted without escaping.
        /// </summary>
        private static string CreateRequest(int version, out long id, string category, string command, string[] data)
        {
            // 0 is treated as unset, so the counter first becomes 1 and the first id issued is 2.
            if (_id == 0)
            {
                _id = 1;
            }
            string request = "{\"type\":\"dgcm\",\"ver\":" + version.ToString() + ",\"id\":" + (++_id).ToString() + ",\"cat\":\"" + category + "\",\"cmd\":\"" + command + "\"";
            if (data != null && data.Length > 0)
            {
                request = request + ",\"data\":[";
                for (int i = 0; i < data.Length; i++)
                {
                    // The order matters: backslashes are doubled before quotes are escaped, so a"b
                    // becomes a\"b. The reverse order would double the backslash just added for
                    // the quote and give a\\"b.
                    request = request + "\"" + (data[i] ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                    if (i != data.Length - 1)
                    {
                        request = request + ",";
                    }
                    else
                    {
                        request = request + "]";
                    }
                }
            }
            request = request + "}";
            // Hands back the counter value that was just written into the request.
            id = _id;
            return request;
        }

        #endregion
    }
}
