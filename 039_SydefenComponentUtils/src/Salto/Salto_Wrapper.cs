/*
 * Talks to an access-control host over a TCP text protocol in which each request is an XML
 * document behind an "STP/02/<length>/" header, and rebuilds paged list replies into dictionaries
 * keyed by ID. Salto_Wrapper owns one STPClient for request/reply traffic. On Init it can also
 * start a background loop that pulls audit-trail events after the last known event ID, and an
 * EventServer that accepts inbound TCP connections carrying pushed JSON event arrays. Both event
 * paths end in the wrapper's OnEvent, and diagnostics from every part go out through OnDebug.
 * Every SendCommand_ method reports an error while no STPClient exists, so Init must run first;
 * Init calls Close before anything else, so it can be repeated.
 */
using Sydefen.Definitions.Salto;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Salto.SaltoDBAuditTrailReadResponse;

namespace Sydefen.ComponentUtils.Salto
{
    public class Salto_Wrapper
    {
        /// <summary>
        /// Cancellation source for the loop started by StartPolling; StopPolling cancels it, which
        /// interrupts the pending Task.Delay and with it the loop.
        /// </summary>
        private System.Threading.CancellationTokenSource wtoken;
        /// <summary>
        /// The polling loop's task, kept so StopPolling can wait briefly for it to end.
        /// </summary>
        private System.Threading.Tasks.Task task;
        ConnectionConfig _connection = null;
        STPClient _stpClient = null;
        EventServer _eventServer = null;
        /// <summary>
        /// Highest audit-trail event ID already delivered; seeded by Init and raised by DoPolling,
        /// so each poll asks only for events after it.
        /// </summary>
        long _lastEventId = 0;

        public event EventReceivedDelegate OnEvent;
        public event ConnectionDelegate OnConnection;
        public event DebugDelegate OnDebug;

        /// <summary>
        /// Page size sent as MaxCount in every paged request; SendCommand_GetEvents also treats a
        /// page shorter than this as the last one.
        /// </summary>
        int numberOfElementsPerRequest = 256;

        public Salto_Wrapper(ConnectionConfig config)
        {
            _connection = config;
        }

        /// <summary>
        /// Returns true only when the connect succeeds and the GetInfo reply parses. Polling and
        /// the event server are still set up when Connect returns false. An exception, for example
        /// one thrown by STPClient.Connect, skips that setup, ends up in error and leaves ret
        /// false.
        /// </summary>
        public bool Init(bool enableEvents, long lastEventId, out GetInfoResponse.RequestResponse response, out string error)
        {
            _lastEventId = lastEventId;

            bool ret = false;
            error = "";
            response = null;
            // Drops any earlier client, polling loop and event server, so a repeated Init does not
            // leave a second loop running or the listening port still open.
            Close();

            try
            {
                _stpClient = new STPClient(_connection);
                if(_stpClient.Connect() && _stpClient.IsConnected())
                {
                    ret = SendCommand_GetInfo(out response, out error);
                }

                if (enableEvents)
                {
                    // The interval is in seconds, since StartPolling multiplies it by 1000; zero
                    // or less disables polling.
                    if (_connection.EventPollInterval > 0)
                    {
                        StartPolling(_connection.EventPollInterval);
                    }

                    if (_connection.EnableEventStream)
                    {
                        // The EventServer constructor already starts listening; Start only
                        // launches the accept thread, so handlers are attached before any
                        // connection is served.
                        _eventServer = new EventServer(_connection);
                        _eventServer.OnEvent += _eventServer_OnEvent;
                        _eventServer.OnDebug += _eventServer_OnDebug;
                        _eventServer.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return ret;
        }

        private void _eventServer_OnDebug(DebugEventArgs Args)
        {
            // Rewrites the text in place, so the args object the server raised now carries the
            // tagged message.
            Args.Message = $"Local Event Server Debug Message: {Args.Message}";

            OnDebug?.Invoke(Args);
        }

        private void _eventServer_OnEvent(EventReceivedEventArgs Args)
        {
            OnEvent?.Invoke(Args);
        }

        /// <summary>
        /// Same tagging as _eventServer_OnDebug, with an STP server prefix instead.
        /// </summary>
        private void _stpServer_OnDebug(DebugEventArgs Args)
        {
            Args.Message = $"Local STP Server Debug Message: {Args.Message}";

            OnDebug?.Invoke(Args);
        }

        /// <summary>
        /// Logs the raw message, strips the STP header and loads the rest as XML to find its
        /// RequestName element. LoadXml throws on the empty string that GetXmlFromAnswer returns
        /// for text without a valid header.
        /// </summary>
        private void _stpServer_OnMessage(MessageFromSaltoReceivedEventArgs Args)
        {
            OnDebug?.Invoke(new DebugEventArgs() { Message = $"Request recived from SALTO {Args.RemoteEndpoint}: {Args.Message}" });
            System.Xml.XmlDocument responseRoot = new System.Xml.XmlDocument();
            responseRoot.LoadXml(GetXmlFromAnswer(Args.Message));
            var requestName = responseRoot.GetElementsByTagName("RequestName");

            if (requestName.Count > 0)
            {
                if (requestName[0].InnerText == "GetInfo")
                {

                }
                else if (requestName[0].InnerText == "GetKeyData")
                {
                    var poram = responseRoot.GetElementsByTagName("Params");
                }
            }
        }

        /// <summary>
        /// Cancels the loop and waits at most one second for it. Wait on a cancelled task throws
        /// AggregateException, which is expected here and swallowed. When polling was never
        /// started, both fields are null and nothing is done.
        /// </summary>
        public void StopPolling()
        {
            if (wtoken != null)
            {
                wtoken.Cancel();
            }
            try
            {
                if (task != null)
                {
                    task.Wait(1000);
                }
            }
            catch (AggregateException)
            {
            }
        }

        /// <summary>
        /// Runs DoPolling at once, then again after each delay; a delay of 5 waits 5000 ms between
        /// polls. The loop has no exit condition of its own: cancelling wtoken makes Task.Delay
        /// throw, and that ends the task.
        /// </summary>
        public void StartPolling(int delay)
        {
            wtoken = new System.Threading.CancellationTokenSource();

            task = System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    // Runs on a pool thread, so its requests can overlap calls from other threads;
                    // STPClient's lock makes them take turns on the socket.
                    DoPolling();
                    await System.Threading.Tasks.Task.Delay(delay * 1000, wtoken.Token);
                }
            }, wtoken.Token);
           
        }

        /// <summary>
        /// Fetches every event after _lastEventId, moves _lastEventId to the highest ID returned
        /// and raises OnEvent once with the whole batch. On failure the partial batch is dropped
        /// and _lastEventId is left as it was, so the next poll asks for the same range again.
        /// </summary>
        private void DoPolling()
        {
            if (SendCommand_GetEvents(_lastEventId, out List<SaltoDBAuditTrailEvent> events, out string error))
            {                
                if (events != null)
                {
                    if (events.Count > 0)
                    {
                        foreach (var eve in events)
                        {
                            // IDs are compared instead of taking the last entry, so the cursor
                            // ends at the maximum even if the reply is not in ascending order.
                            if (_lastEventId < eve.EventID)
                                _lastEventId = eve.EventID;
                        }
                        OnEvent?.Invoke(new EventReceivedEventArgs(events));
                    }
                    else
                    {
                        //No new Events.
                    }
                }
            }
            else
            {
                OnDebug?.Invoke(new DebugEventArgs() { Message = $"Error polling events: {error}" });
            }
        }

        /// <summary>
        /// Polling is cancelled first, then the client and the event server are closed; errors from
        /// either close are ignored and both references are cleared either way.
        /// </summary>
        public void Close()
        {
            try
            {
                StopPolling();

            }
            catch (Exception ex)
            {
                throw ex;
            }

            if (_stpClient != null)
            {
                try
                {
                    _stpClient.Close();
                }
                catch { }
                _stpClient = null;
            }

            if(_eventServer != null)
            {
                try
                {
                    _eventServer.Close();
                }
                catch { }
                _eventServer = null;
            }
        }

        /// <summary>
        /// Returns everything after the third '/', which is the XML behind
        /// "STP/&lt;version&gt;/&lt;length&gt;/". For "STP/02/12/&lt;a&gt;x&lt;/a&gt;" the slashes
        /// sit at 3, 6 and 9, so the result starts at index 10; later slashes inside the XML do not
        /// matter. Text that does not start with "STP", or has fewer than three slashes, gives an
        /// empty string.
        /// </summary>
        string GetXmlFromAnswer(string answer)
        {
            if (!String.IsNullOrEmpty(answer))
            {
                if (answer.StartsWith("STP"))
                {
                    List<int> pos = new List<int>();
                    for (int index = answer.IndexOf('/'); index > -1; index = answer.IndexOf('/', index + 1))
                        pos.Add(index);

                    if (pos.Count >= 3)
                    {
                        int start = pos[2] + 1;
                        return answer.Substring(start, answer.Length - start);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Builds an XML declaration naming the configured encoding, then a RequestCall root
        /// holding a RequestName and a Params element with one child per dictionary entry. Each key
        /// becomes an element name and each value is written with ToString. A key that is not a
        /// valid XML name, or a null value, throws. Any exception is traced and leaves input empty.
        /// </summary>
        string GetRequest(Commands request, Dictionary<string, object> parameter = null)
        {
            string input = "";
            try
            {
                String encoding = "UTF-8";
                if (_connection.ShipEncoding == Encoding.ISO_8859_1) { encoding = "ISO-8859-1"; }


                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // (1) the xml declaration is recommended, but not mandatory
                System.Xml.XmlNode docNode = doc.CreateXmlDeclaration("1.0", encoding, null);
                doc.AppendChild(docNode);

                System.Xml.XmlElement nodeRequestCall = doc.CreateElement("RequestCall");
                doc.AppendChild(nodeRequestCall);

                System.Xml.XmlElement nodeRequestName = doc.CreateElement("RequestName");
                // The request name is the command's Description text where one is set.
                nodeRequestName.InnerText = Salto_Wrapper.ToStringEnums(request);
                nodeRequestCall.AppendChild(nodeRequestName);

                System.Xml.XmlElement nodeParams = doc.CreateElement("Params");
                nodeRequestCall.AppendChild(nodeParams);

                if (parameter != null)
                {

                    foreach (string key in parameter.Keys)
                    {
                        System.Xml.XmlElement nodeParam = doc.CreateElement(key);
                        nodeParam.InnerText = parameter[key].ToString();
                        nodeParams.AppendChild(nodeParam);
                    }
                }

                input = doc.OuterXml;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("SaltoWrapper - GetRequest() Exception: " + ex.Message);
            }

            // The header length is the character count of the XML string; after a failure it is 0
            // and the message is just "STP/02/0/".
            int length = input.Length;

            return $"STP/02/{length}/{input}";
        }

        /// <summary>
        /// Returns the DescriptionAttribute text of an enum member, or its name when there is none.
        /// A value that matches no single named member, such as combined flags, yields no
        /// MemberInfo and falls back to ToString.
        /// </summary>
        public static string ToStringEnums(Enum en)
        {
            MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                }

            }

            return en.ToString();
        }

        /// <summary>
        /// Reads a list as SendCommand_ReadEntities does, giving the entries of type T (the list's entry
        /// type) by their ID.
        /// </summary>
        public bool SendCommand_ReadEntities<T>(Commands cmd, out Dictionary<string, T> entities, out string error)
        {
            // The non-generic call fills all even when it fails, so entries read before an error
            // are still filtered and returned alongside false.
            bool ret = SendCommand_ReadEntities(cmd, out Dictionary<string, object> all, out error);
            entities = new Dictionary<string, T>();
            foreach (KeyValuePair<string, object> entry in all)
            {
                // Entries that are not a T are left out without notice, so a T that does not match
                // cmd's entity type gives an empty dictionary while ret may still be true.
                if (entry.Value is T value)
                {
                    entities.Add(entry.Key, value);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads a whole list page by page. Each request asks for up to MaxCount entries, starting
        /// from the last ID of the previous page, and the loop ends when a reply sets EOF to "1".
        /// Values are the deserialized entity objects, keyed by ExtDoorID or ExtZoneID, or by
        /// LocationID or FunctionID for locations and functions. A failed send or parse returns
        /// false with error set and keeps the entries read so far. A command without a case below
        /// sends one request and then returns false without an error text.
        /// </summary>
        public bool SendCommand_ReadEntities(Commands cmd, out Dictionary<string, object> entities, out string error)
        {
            entities = new Dictionary<string, object>();
            error = "";
            string ID = "";
            bool ret = false;
            string key = "";

            Dictionary<string, object> request = new Dictionary<string, object>() { { "MaxCount", numberOfElementsPerRequest } };            
            switch (cmd)
            {
                case Commands.DoorListRead:
                    key = "StartingFromExtDoorID";
                    request.Add("ReturnMembership_Door_Zone", 1);
                    request.Add("ReturnMembership_Door_Location", 1);
                    request.Add("ReturnMembership_Door_Function", 1);
                    break;
                case Commands.LockerListRead:
                case Commands.HotelRoomListRead:
                case Commands.HotelSuiteListRead:
                    key = "StartingFromExtDoorID";
                    request.Add("ReturnMembership_Door_Zone", 1);
                    break;
                case Commands.ZoneListRead:
                    key = "StartingFromExtZoneID";
                    request.Add("ReturnMembership_Door_Zone", 1);
                    break;
                case Commands.LocationListRead:
                    key = "StartingFromExtLocationID";
                    request.Add("ReturnMembership_Door_Location", 1);
                    request.Add("ReturnAccessPermission_User_Location", 0);
                    break;
                case Commands.FunctionListRead:
                    key = "StartingFromExtFunctionID";
                    request.Add("ReturnMembership_Door_Function", 1);
                    request.Add("ReturnAccessPermission_User_Function", 0);
                    break;

            }
            do
            {
                // The first page is sent without a starting ID; each later page adds or overwrites
                // the paging key with the last ID seen.
                if (!string.IsNullOrEmpty(ID))
                {
                    if (!request.ContainsKey(key))
                    {
                        request.Add(key, ID);
                    }
                    else
                    {
                        request[key] = ID;
                    }
                }

                if (_stpClient != null && _stpClient.SendCommand(GetRequest(cmd, request), true, out string respone))
                {
                    try
                    {
                        string xml = GetXmlFromAnswer(respone);


                        if (cmd == Commands.DoorListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBDoorListReadResponse.RequestResponse>(xml);


                            foreach (var door in response.Params.SaltoDBDoorList.SaltoDBDoor)
                            {
                                // A repeated ID keeps its first copy; Dictionary.Add would throw
                                // on the duplicate otherwise.
                                if (!entities.ContainsKey(door.ExtDoorID))
                                    entities.Add(door.ExtDoorID, door);

                                // After the loop, ID holds the page's last entity, which becomes
                                // the start of the next request.
                                ID = door.ExtDoorID;
                            }
                            // Any EOF value other than "1" sends another request.
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.LockerListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBLockerListReadResponse.RequestResponse>(xml);


                            foreach (var locker in response.Params.SaltoDBLockerList.SaltoDBLocker)
                            {
                                if (!entities.ContainsKey(locker.ExtDoorID))
                                    entities.Add(locker.ExtDoorID, locker);

                                ID = locker.ExtDoorID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.HotelRoomListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBRoomListReadResponse.RequestResponse>(xml);


                            foreach (var room in response.Params.SaltoDBHotelRoomList.SaltoDBRoom)
                            {
                                if (!entities.ContainsKey(room.ExtDoorID))
                                    entities.Add(room.ExtDoorID, room);

                                ID = room.ExtDoorID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.HotelSuiteListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBSuiteListReadResponse.RequestResponse>(xml);


                            foreach (var suite in response.Params.SaltoDBHotelSuiteList.SaltoDBSuite)
                            {
                                if (!entities.ContainsKey(suite.ExtDoorID))
                                    entities.Add(suite.ExtDoorID, suite);

                                ID = suite.ExtDoorID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.ZoneListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBZoneListReadResponse.RequestResponse>(xml);


                            foreach (var zone in response.Params.SaltoDBZoneList.SaltoDBZone)
                            {
                                if (!entities.ContainsKey(zone.ExtZoneID))
                                    entities.Add(zone.ExtZoneID, zone);

                                ID = zone.ExtZoneID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.LocationListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBLocationListReadResponse.RequestResponse>(xml);


                            foreach (var locationswhatever in response.Params.SaltoDBLocationList.SaltoDBLocation)
                            {
                                if (!entities.ContainsKey(locationswhatever.LocationID))
                                    entities.Add(locationswhatever.LocationID, locationswhatever);

                                ID = locationswhatever.LocationID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else if (cmd == Commands.FunctionListRead)
                        {
                            var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.SaltoDBFunctionListReadResponse.RequestResponse>(xml);


                            foreach (var function in response.Params.SaltoDBFunctionList.SaltoDBFunction)
                            {
                                if (!entities.ContainsKey(function.FunctionID))
                                    entities.Add(function.FunctionID, function);

                                ID = function.FunctionID;
                            }
                            ret = response.Params.EOF == "1";
                        }
                        else
                        {
                            return false;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Only the raw reply text is kept in error; the exception itself is
                        // discarded.
                        error = $"Error parsing {cmd} response: {respone}";
                        break;
                    }
                }
                else
                {
                    error = $"Error sending/reciving {cmd} command.";
                    break;
                }
            } while (!ret);

            return ret;
        }

        /// <summary>
        /// Sends one GetInfo request without parameters and deserializes the reply; response stays
        /// null when sending or parsing fails.
        /// </summary>
        public bool SendCommand_GetInfo(out GetInfoResponse.RequestResponse response, out string error)
        {
            bool ret = false;
            error = "";
            response = null;

            Commands cmd = Commands.GetInfo;

            if (_stpClient != null && _stpClient.SendCommand(GetRequest(cmd, null), true, out string respone))
            {
                try
                {
                    string xml = GetXmlFromAnswer(respone);

                    response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<Sydefen.ComponentUtils.Salto.GetInfoResponse.RequestResponse>(xml);

                    ret = true;

                }
                catch (Exception ex)
                {
                    error = $"Error parsing {cmd} response: {respone}";
                }
            }
            else
            {
                error = $"Error sending/reciving {cmd} command.";
            }

            return ret;
        }

        /// <summary>
        /// Collects every audit-trail event after lastId, paging with StartingFromEventID set to
        /// the highest ID so far plus one; page length, not an EOF flag, decides the end. With 300
        /// new events numbered 1001 to 1300, the first page returns 256, the next asks from 1257
        /// and returns 44, and 44 &lt; 256 stops the loop. lastId is a local copy, so the caller
        /// must advance its own cursor, as DoPolling does.
        /// </summary>
        public bool SendCommand_GetEvents(long lastId, out List<Sydefen.ComponentUtils.Salto.SaltoDBAuditTrailReadResponse.SaltoDBAuditTrailEvent> events, out string error)
        {
            events = new List<SaltoDBAuditTrailReadResponse.SaltoDBAuditTrailEvent>();
            error = "";

            Dictionary<string, object> request = new Dictionary<string, object>() { { "MaxCount", numberOfElementsPerRequest }, { "StartingFromEventID", lastId + 1 }, { "ShowDoorIDAs", 1 }, { "ShowUserIDAs", 1 } };
            Commands cmd = Commands.AuditTrailRead;
            bool ret = false;
            do
            {
                // Set again on each pass because lastId moves forward inside the loop.
                request["StartingFromEventID"] = lastId + 1;
                if (_stpClient != null && _stpClient.SendCommand(GetRequest(cmd, request), true, out string respone))
                {
                    try
                    {
                        string xml = GetXmlFromAnswer(respone);
                        var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<SaltoDBAuditTrailReadResponse.RequestResponse>(xml);

                        foreach (var eve in response.Params.SaltoDBAuditTrail.SaltoDBAuditTrailEvent)
                        {

                            if (lastId < eve.EventID)
                                lastId = eve.EventID;

                            events.Add(eve);
                        }

                        // A full page means more may follow; when exactly 256 events remain, one
                        // extra request comes back empty and ends the loop.
                        ret = response.Params.SaltoDBAuditTrail.SaltoDBAuditTrailEvent.Count < numberOfElementsPerRequest;




                    }
                    catch (Exception ex)
                    {
                        error = $"Error parsing {cmd} response: {respone}";
                        break;
                    }
                }
                else
                {
                    error = $"Error sending/reciving {cmd} command.";
                    break;
                }
            } while (!ret);

            return ret;
        }

        /// <summary>
        /// Pages through users the same way as SendCommand_ReadEntities, keyed by ExtUserID, with
        /// the last ExtUserID of each page as the next start and EOF "1" as the end.
        /// </summary>
        public bool SendCommand_GetUsers(out Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser> users, out string error)
        {
            error = "";
            string ID = "";
            users = new Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser>();

            Dictionary<string, object> request = new Dictionary<string, object>() { { "MaxCount", numberOfElementsPerRequest }, {"ReturnMembership_User_Group",1 } };
            Commands cmd = Commands.UsersRead;
            bool ret = false;
            do
            {
                // Only later pages carry StartingFromExtUserID; the first request omits it.
                if (!string.IsNullOrEmpty(ID))
                {
                    if (!request.ContainsKey("StartingFromExtUserID"))
                    {
                        request.Add("StartingFromExtUserID", ID);
                    }
                    else
                    {
                        request["StartingFromExtUserID"] = ID;
                    }
                }

                if (_stpClient != null && _stpClient.SendCommand(GetRequest(cmd, request), true, out string respone))
                {
                    try
                    {
                        string xml = GetXmlFromAnswer(respone);
                        var response = Sydefen.ComponentUtils.Salto.Serializer.Deserialize<SaltoDBUserListReadResponse.RequestResponse>(xml);

                        foreach (var user in response.Params.SaltoDBUserList.SaltoDBUser)
                        {
                            if (!users.ContainsKey(user.ExtUserID))
                            {
                                users.Add(user.ExtUserID, user);
                            }
                            ID = user.ExtUserID;
                        }
                        ret = response.Params.EOF == "1";


                    }
                    catch (Exception ex)
                    {
                        error = $"Error parsing {cmd} response: {respone}";
                        break;
                    }
                }
                else
                {
                    error = $"Error sending/reciving {cmd} command.";
                    break;
                }
            } while (!ret);

            return ret;
        }
    }

    /// <summary>
    /// Holds one TCP connection to the configured server and exchanges request and reply text over
    /// it.
    /// </summary>
    public class STPClient
    {
        ConnectionConfig _connection = null;
        System.Net.Sockets.TcpClient _tcpClient = null;
        /// <summary>
        /// Makes SendCommand calls take turns, so replies for concurrent callers, such as the
        /// polling task and a foreground read, are not mixed on the one stream.
        /// </summary>
        private object tcpLock = new object();

        public STPClient(ConnectionConfig connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Starts an asynchronous connect and waits up to five seconds; on timeout it returns false
        /// and leaves the pending attempt in _tcpClient. When the attempt finished but failed,
        /// EndConnect throws to the caller. Returns false when no IP is configured.
        /// </summary>
        internal bool Connect()
        {
            if (_connection != null && !string.IsNullOrEmpty(_connection.ShipServerIp))
            {
                _tcpClient = new System.Net.Sockets.TcpClient();

                var result = _tcpClient.BeginConnect(_connection.ShipServerIp, (int)_connection.ShipServerPort, null, null);
                bool success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(5)); //5 sollten eigentlich immer ausreichen. 

                if (!success)
                {
                    return false;
                }

                // we have connected
                _tcpClient.EndConnect(result);

                return true;
            }
            return false;
        }

        /// <summary>
        /// TcpClient.Connected reflects the last socket operation, not a fresh check of the link.
        /// </summary>
        internal bool IsConnected()
        {
            if (_tcpClient == null)
                return false;
            return _tcpClient.Connected;
        }

        /// <summary>
        /// Writes the encoded command, then collects bytes until the decoded text contains
        /// "&lt;/RequestResponse&gt;" or the configured timeout, counted from after the write, has
        /// passed. Returns true on that closing tag, or right after writing when waitForAnswer is
        /// false. On timeout, answer keeps the partial text and the result is false; an exception
        /// also gives false.
        /// </summary>
        internal bool SendCommand(string command, bool waitForAnswer, out string answer)
        {
            answer = "";
            bool ret = false;
            if (_tcpClient != null && _tcpClient.Connected)
            {
                lock (tcpLock)
                {
                    try
                    {
                        // Uses the same encoding that GetRequest names in the XML declaration, so
                        // the bytes match the declared charset.
                        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                        if (_connection.ShipEncoding == Encoding.ISO_8859_1) { encoding = System.Text.Encoding.GetEncoding("iso-8859-1"); }

                        System.Net.Sockets.NetworkStream stream = _tcpClient.GetStream();

                        stream.Flush();
                        byte[] Buffer = encoding.GetBytes(command);
                        stream.Write(Buffer, 0, Buffer.Length);

                        if (waitForAnswer)
                        {
                            byte[] mem = new byte[0];

                            int tickCount = System.Environment.TickCount;
                            do
                            {
                                try
                                {
                                    if (_tcpClient == null)
                                        return false;

                                    // wait for recived Data
                                    while (_tcpClient.Available == 0 && !TimeFunctions.IsTimeoutEllapsed(tickCount, (int) _connection.Timeout))
                                    { }

                                    int size = _tcpClient.Available;
                                    if (size > 0)
                                    {
                                        byte[] _buffer = new byte[size];
                                        // Read may return fewer bytes than were available, so only
                                        // size_read bytes are appended.
                                        int size_read = stream.Read(_buffer, 0, size);

                                        int size_memory = mem.Length;
                                        System.Array.Resize(ref mem, mem.Length + size_read);
                                        System.Array.Copy(_buffer, 0, mem, size_memory, size_read);
                                    }
                                }
                                catch { }

                                // The whole buffer is decoded on each pass instead of chunk by
                                // chunk, so a multi-byte UTF-8 character split across two reads
                                // decodes correctly once both halves are in.
                                answer = encoding.GetString(mem, 0, mem.Length);

                                if (answer.Contains("</RequestResponse>"))
                                {
                                    ret = true;
                                    break;
                                }

                                if (TimeFunctions.IsTimeoutEllapsed(tickCount, (int)_connection.Timeout))
                                {
                                    break;
                                }

                                System.Threading.Thread.Sleep(50);
                            } while (!ret);
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            return ret;
        }

        internal void Close()
        {
            if (_tcpClient != null)
            {
                _tcpClient.Close();
                _tcpClient = null;
            }
        }
    }

    /// <summary>
    /// Listens for inbound TCP connections, runs one thread per connection, and turns each complete
    /// pushed message into an OnEvent call.
    /// </summary>
    public class EventServer
    {
        /// <summary>
        /// Public delegate fields rather than events, so the wrapper attaches with += and any
        /// holder can also replace them.
        /// </summary>
        public DebugDelegate OnDebug;
        public EventReceivedDelegate OnEvent;

        System.Net.Sockets.TcpListener _tcpListener = null;
        ConnectionConfig _connection = null;
        bool _isRunning = false;
        /// <summary>
        /// Open connections, guarded by locking the list itself, so Close can shut them.
        /// </summary>
        List<System.Net.Sockets.TcpClient> _clients = new List<System.Net.Sockets.TcpClient>();

        /// <summary>
        /// Binds to LocalIp, or to every interface when LocalIp is empty, and starts listening at
        /// once; an unparsable IP or a port in use throws from here.
        /// </summary>
        public EventServer(ConnectionConfig connection)
        {
            _connection = connection;

            if (string.IsNullOrEmpty(_connection.LocalIp))
            {
                _tcpListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, (int)_connection.LocalEventPort);

            }
            else
            {
                _tcpListener = new System.Net.Sockets.TcpListener(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(_connection.LocalIp), (int)_connection.LocalEventPort));
                
            }
            _tcpListener.Start();
        }

        public void Start()
        {
            _isRunning = true;

            System.Threading.Thread ClientThread = new System.Threading.Thread(WaitForClients);
            ClientThread.Start();

        }

        /// <summary>
        /// Blocks in AcceptTcpClient and hands each connection to its own HandleClient thread. When
        /// Close stops the listener, the pending accept throws; that is reported through OnDebug,
        /// and the loop exits because _isRunning is now false.
        /// </summary>
        public void WaitForClients(object obj)
        {
            while (_isRunning)
            {
                System.Net.Sockets.TcpClient tcpClient = null;

                try
                {
                    tcpClient = _tcpListener.AcceptTcpClient();

                    System.Threading.Thread ClientThread = new System.Threading.Thread(HandleClient);
                    ClientThread.Start(tcpClient);
                }
                catch (Exception ex)
                {
                    var args = new DebugEventArgs() { Message = $"WaitForClients() Exception: {ex.Message}" };
                    if (tcpClient != null && tcpClient.Client != null)
                        args.EndPoint = tcpClient.Client.RemoteEndPoint;

                    OnDebug?.Invoke(args);
                }
            }
        }

        /// <summary>
        /// Collects bytes across reads until the text ends with "\r\n]", then patches the text,
        /// parses it as JSON and raises OnEvent with both the parsed events and the raw text. Text
        /// that is not yet complete stays in accumulatedData across outer iterations. The loop ends
        /// when the peer closes or _isRunning is cleared, and the client is then taken off
        /// _clients.
        /// </summary>
        public void HandleClient(object obj)
        {
            System.Net.Sockets.TcpClient client = (System.Net.Sockets.TcpClient)obj;

            lock (_clients)
            {
                _clients.Add(client);
            }

            var args = new DebugEventArgs() { Message = "Client connected. " };
            if (client != null && client.Client != null)
                args.EndPoint = client.Client.RemoteEndPoint;

            OnDebug?.Invoke(args);


            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            if (_connection.ShipEncoding == Encoding.ISO_8859_1) { encoding = System.Text.Encoding.GetEncoding("iso-8859-1"); }


            System.IO.StreamWriter Writer = new System.IO.StreamWriter(client.GetStream(), encoding);
            System.IO.StreamReader Reader = new System.IO.StreamReader(client.GetStream(), encoding);

            bool clientConnected = true;
            byte[] accumulatedData = new byte[0];  // Declare accumulatedData outside the do-while loop to accumulate data over multiple reads
            using (System.Net.Sockets.NetworkStream stream = client.GetStream())
            {
                while (client != null && clientConnected && _isRunning)
                {
                    string message = "";

                    try
                    {
                        do
                        {
                            int size = client.Available;
                            // A socket that polls as readable while nothing is available has been
                            // closed by the peer, which ends this client's loop.
                            if (size == 0 && client.Client.Poll(0, System.Net.Sockets.SelectMode.SelectRead) && client.Available == 0)
                            {
                                clientConnected = false;
                                break;
                            }
                            if (size > 0)  // Proceed only if there is data available
                            {
                                byte[] newData = new byte[size];
                                int bytesRead = stream.Read(newData, 0, size);  // Read new data from the network stream

                                // Append new data to accumulatedData
                                int oldSize = accumulatedData.Length;
                                System.Array.Resize(ref accumulatedData, accumulatedData.Length + bytesRead);
                                System.Array.Copy(newData, 0, accumulatedData, oldSize, bytesRead);
                            }

                            // Attempt to decode the accumulated data into a complete string
                            message = encoding.GetString(accumulatedData, 0, accumulatedData.Length);

                            if (message.EndsWith("\r\n]")) //events is terminated with this so wee will return this event immediatly without waiting until client is disconnected
                            {
                                break; // Exit loop if complete message is detected
                            }

                            System.Threading.Thread.Sleep(50);  // Sleep to wait for more data
                        } while (client.Available > 0);  // Continue reading if more data is available

                        // The buffer is cleared before parsing, so a message that fails to parse
                        // is dropped rather than retried; its exception is reported below.
                        if (!String.IsNullOrEmpty(message) && message.EndsWith("\r\n]"))
                        {
                            

                            accumulatedData = new byte[0];
                            string patchedRequest = PatchJson(message);
                            OnEvent?.Invoke(new EventReceivedEventArgs(EventStream.EventStream.FromJson(patchedRequest))
                            {
                                eventsMessage = message,
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reuses the args from the connect message, so exception reports still
                        // carry the client's endpoint.
                        args.Message = $"HandleClient() Exception: {ex.Message}";
                        OnDebug?.Invoke(args);
                    }
                }
            }
            

            // Removed after the loop so Close does not close it again; List.Remove of an absent
            // entry just returns false.
            lock (_clients)
                {
                    try
                    {
                        _clients.Remove(client);
                    }
                    catch { }
                }
        }

        /// <summary>
        /// Joins back-to-back JSON arrays into one object. "[{a},{b}][{c}]" becomes "[{a},{b},{c}]"
        /// after the first Replace, "{a},{b},{c}" once every '[' and ']' character anywhere in the
        /// text is removed, and finally {"events":[{a},{b},{c}]}.
        /// </summary>
        private string PatchJson(string request)
        {
            string patchedRequest = request.Replace("][", ",");
            patchedRequest = patchedRequest.Replace("[", "").Replace("]", "");
            patchedRequest = "{\"events\":[" + patchedRequest + "]}";

            return patchedRequest;
        }

        /// <summary>
        /// Clears _isRunning first so the accept and client loops exit, stops the listener to
        /// unblock AcceptTcpClient, then closes each open connection under the list lock.
        /// </summary>
        internal void Close()
        {
            _isRunning = false;
            _tcpListener.Stop();

            lock (_clients)
            {
                foreach (var client in _clients) { client.Close(); }
                _clients.Clear();
            }
        }
    }




    /// <summary>
    /// Carries one received message with its sender's endpoint and a writer for replying on that
    /// connection.
    /// </summary>
    public class MessageFromSaltoReceivedEventArgs : EventArgs
    {
        public System.Net.EndPoint RemoteEndpoint;
        public string Message;
        public System.IO.StreamWriter StreamWriter;
    }
}
