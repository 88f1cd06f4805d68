using Sydefen.Definitions.DenonHeos;
using Sydefen.Utils;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// Wraps one telnet connection to a device: request methods send a command and block until the
    /// matching reply arrives through the event stream or the configured timeout passes;
    /// unsolicited lines are raised as OnEventReceived.
    /// </summary>
    public class DenonHeosWrapper : IDisposable
    {
        private volatile bool _StopRequested = false;
        public event EventDelegate OnEventReceived;
        public event DebugDelegate OnDebugInfo;
        public event SentMessagesDelegate OnMessageSent;
        private DenonHeosConnectionInfo _ConnectionInfo = null;
        private DenonHeosTelnetConnection _TelnetConnection = null;
        private Dictionary<string, string> _AwaitedResponses = new Dictionary<string, string>();

        /// <summary>
        /// The connection settings are copied into one info object that the telnet connection
        /// receives; Timeout is also the wait used for every request in this class.
        /// </summary>
        public DenonHeosWrapper(string server, int port, int timeout, string user, string password, int eventCheckTimeout)
        {
            this._ConnectionInfo = new DenonHeosConnectionInfo();
            this._ConnectionInfo.Server = server;
            this._ConnectionInfo.Port = port;
            this._ConnectionInfo.Timeout = timeout;
            this._ConnectionInfo.User = user;
            this._ConnectionInfo.Password = password;

            // The connection object is created here but nothing is sent until Open.
            this._TelnetConnection = new DenonHeosTelnetConnection(this._ConnectionInfo);
        }

        /// <summary>
        /// Returns true if the device is connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if ((this._TelnetConnection != null) && (this._TelnetConnection.IsConnected() == true))
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Returns true once the heart beat succeeded, even if event registration then failed; in
        /// that case errorMessage ends with " - could not register for events".
        /// </summary>
        public bool Open(out string errorMessage)
        {
            bool returnValue = false;

            string errorText = "";

            if (this._TelnetConnection != null)
            {
                // errorMessage from the connection is passed through unchanged when opening fails.
                if (this._TelnetConnection.Open(out errorMessage) == true)
                {
                    // Subscribing must happen before the first request: replies only reach
                    // _AwaitedResponses through _Telnet_OnEventReceived, so without these handlers
                    // GetHeartBeat would always run into its timeout.
                    this._TelnetConnection.OnDebugInfo += new DebugDelegate(this._Telnet_OnDebugInfo);
                    this._TelnetConnection.OnEventReceived += new EventDelegate(this._Telnet_OnEventReceived);
                    this._TelnetConnection.OnMessageSent += new SentMessagesDelegate(this._Telnet_OnMessageSent);

                    /* send a heart beat message so the device knows we will listen: */
                    if (this.GetHeartBeat(out errorMessage, out errorText) == true)
                    {
                        // This text replaces whatever message the heart beat call returned.
                        errorMessage = "Connection established.";

                        returnValue = true;

                        // Registration comes after the heart beat, so a device that does not
                        // answer at all is reported as a failed open instead of a failed
                        // registration.
                        if (this.RegisterForEvents(true, out errorMessage, out errorText) == true)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errorMessage += " - could not register for events";
                        }
                    }
                }
            }
            else
            {
                errorMessage = "TelnetConnection is null";
            }
            return returnValue;
        }

        public void Dispose()
        {
            // Dispose only closes; the connection object and handlers are not released in any
            // other way.
            this.Close();
        }

        /// <summary>
        /// Safe to call more than once in the sense that each call repeats the same steps on the
        /// same connection.
        /// </summary>
        public void Close()
        {
            if (this._TelnetConnection != null)
            {
                string responseMessage;
                string retVal;
                // Unregistering happens while the handlers are still attached, because the reply
                // to this request is matched by _Telnet_OnEventReceived; detaching first would
                // make this call wait for the full timeout.
                this.RegisterForEvents(false, out retVal, out responseMessage);

                /* unsubscribe: */
                this._TelnetConnection.OnDebugInfo -= this._Telnet_OnDebugInfo;
                this._TelnetConnection.OnEventReceived -= this._Telnet_OnEventReceived;
                this._TelnetConnection.OnMessageSent -= this._Telnet_OnMessageSent;
                this._TelnetConnection.Close();
            }
        }


        /// <summary>
        /// Creates and sends an event message if the receiver registered for producing debug messages.
        /// </summary>
        /// <param name="message">The message that should be sent.</param>
        private void SendDebugMessage(string message)
        {
            // Nothing is built unless someone listens.
            if (this.OnDebugInfo != null)
            {
                DebugEventArgs Args = new DebugEventArgs();
                Args.info = message;

                this.OnDebugInfo(Args);
            }
        }

        /// <summary>
        /// Eventhandler for incoming sent messages notifications.
        /// </summary>
        /// <param name="Args">The event arguments.</param>
        private void _Telnet_OnMessageSent(SentMessagesEventArgs Args)
        {
            // Forwarded as received, without any filtering.
            if (this.OnMessageSent != null)
            {
                /* we just immediatly forward the args: */
                this.OnMessageSent(Args);
            }
        }

        /// <summary>
        /// Eventhandler for incoming event notifications.
        /// </summary>
        /// <param name="Args">The event arguments.</param>
        private void _Telnet_OnEventReceived(EventReceivedEventArgs Args)
        {
            // Any exception here, including one thrown by an OnEventReceived subscriber, is caught
            // and dropped, so one malformed line never stops later lines from being handled.
            try
            {
                /* we dont know which data we got, so we check for events and responses to messages we sent: */
                DefaultResponse parsedString = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), Args.ReceivedString);
                // Lines that do not parse, or parse without a heos tag, are ignored completely:
                // they neither complete a waiting request nor reach subscribers.
                if ((parsedString != null) && (parsedString.heosTag != null))
                {
                    bool reactionSent = false;

                    // First match by sequence id, which only exists for requests sent with
                    // useSequenceNumberAsKey, where the key is the GUID appended as SEQUENCE.
                    string sequenceId = DenonHeosCommon.GetSequenceId(parsedString);
                    if (string.IsNullOrEmpty(sequenceId) == false)
                    {
                        // Only keys already registered by SendRequest are filled in; a sequence id
                        // nobody waits for is not stored, so the dictionary never grows from
                        // incoming traffic alone.
                        if (this._AwaitedResponses.ContainsKey(sequenceId))
                        {
                            this._AwaitedResponses[sequenceId] = Args.ReceivedString;
                            reactionSent = true;
                        }
                    }

                    if (string.IsNullOrEmpty(parsedString.heosTag.command) == false)
                    {
                        string command = parsedString.heosTag.command;
                        // While a command key is waiting, any line carrying that command fills it,
                        // so a change event with the same command name would also complete the
                        // wait.
                        if (this._AwaitedResponses.ContainsKey(command))
                        {
                            this._AwaitedResponses[command] = Args.ReceivedString;
                            // A line that completed a wait is consumed as a reply and is not
                            // raised as OnEventReceived.
                            reactionSent = true;
                        }
                    }


                    // Events are only built when someone subscribed; otherwise unclaimed lines are
                    // dropped here.
                    if ((reactionSent == false) && (this.OnEventReceived != null))
                    {
                        /* send event notification: */
                        DefaultResponse parsedEvent = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), Args.ReceivedString);

                        // The parsed object is handed on as well, so subscribers can read fields
                        // not copied into Arguments.
                        Args.parsedEvent = parsedEvent;

                        if (parsedEvent != null)
                        {
                            // A fresh dictionary per event; only arguments that are present and
                            // non-empty are added, so subscribers must not assume a key exists
                            // even for a known event type.
                            Args.Arguments = new Dictionary<string, string>();

                            // Commands not listed below are still forwarded, with eventType left
                            // unset by this method and an empty Arguments dictionary.
                            if (parsedEvent.heosTag.command.Equals("event/sources_changed"))
                            {
                                Args.eventType = EventTypes.SourcesChanged;

                                /* we need nothing more in this message for now. */
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/players_changed"))
                            {
                                Args.eventType = EventTypes.PlayersChanged;

                                /* we need nothing more in this message for now. */
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/groups_changed"))
                            {
                                Args.eventType = EventTypes.GroupsChanged;

                                /* we need nothing more in this message for now. */
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/source_data_changed"))
                            {
                                Args.eventType = EventTypes.SourceDataChanged;

                                string sid = DenonHeosCommon.GetArgument(parsedString, "sid");
                                if (string.IsNullOrEmpty(sid) == false)
                                {
                                    Args.Arguments.Add("sid", sid);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_state_changed"))
                            {
                                Args.eventType = EventTypes.PlayerStateChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }


                                string state = DenonHeosCommon.GetArgument(parsedString, "state");
                                if (string.IsNullOrEmpty(state) == false)
                                {
                                    Args.Arguments.Add("state", state);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_now_playing_changed"))
                            {
                                Args.eventType = EventTypes.PlayerNowPlayingChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_now_playing_progress"))
                            {
                                Args.eventType = EventTypes.PlayerNowPlayingProgress;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string cur_pos = DenonHeosCommon.GetArgument(parsedString, "cur_pos");
                                if (string.IsNullOrEmpty(cur_pos) == false)
                                {
                                    Args.Arguments.Add("cur_pos", cur_pos);
                                }

                                string duration = DenonHeosCommon.GetArgument(parsedString, "duration");
                                if (string.IsNullOrEmpty(duration) == false)
                                {
                                    Args.Arguments.Add("duration", duration);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_playback_error"))
                            {
                                Args.eventType = EventTypes.PlayerPlaybackError;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string error = DenonHeosCommon.GetArgument(parsedString, "error");
                                if (string.IsNullOrEmpty(error) == false)
                                {
                                    Args.Arguments.Add("error", error);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_queue_changed"))
                            {
                                Args.eventType = EventTypes.PlayerQueueChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_volume_changed"))
                            {
                                Args.eventType = EventTypes.PlayerVolumeChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string level = DenonHeosCommon.GetArgument(parsedString, "level");
                                if (string.IsNullOrEmpty(level) == false)
                                {
                                    Args.Arguments.Add("level", level);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/player_mute_changed"))
                            {
                                Args.eventType = EventTypes.PlayerMuteChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string state = DenonHeosCommon.GetArgument(parsedString, "state");
                                if (string.IsNullOrEmpty(state) == false)
                                {
                                    Args.Arguments.Add("state", state);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/repeat_mode_changed"))
                            {
                                Args.eventType = EventTypes.RepeatModeChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string repeat = DenonHeosCommon.GetArgument(parsedString, "repeat");
                                if (string.IsNullOrEmpty(repeat) == false)
                                {
                                    Args.Arguments.Add("repeat", repeat);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/shuffle_mode_changed"))
                            {
                                Args.eventType = EventTypes.ShuffleModeChanged;

                                string pid = DenonHeosCommon.GetArgument(parsedString, "pid");
                                if (string.IsNullOrEmpty(pid) == false)
                                {
                                    Args.Arguments.Add("pid", pid);
                                }

                                string shuffle = DenonHeosCommon.GetArgument(parsedString, "shuffle");
                                if (string.IsNullOrEmpty(shuffle) == false)
                                {
                                    Args.Arguments.Add("shuffle", shuffle);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/group_changed"))
                            {
                                Args.eventType = EventTypes.GroupChanged;

                                string gid = DenonHeosCommon.GetArgument(parsedString, "gid");
                                if (string.IsNullOrEmpty(gid) == false)
                                {
                                    Args.Arguments.Add("gid", gid);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/group_volume_changed"))
                            {
                                Args.eventType = EventTypes.GroupVolumeChanged;

                                string gid = DenonHeosCommon.GetArgument(parsedString, "gid");
                                if (string.IsNullOrEmpty(gid) == false)
                                {
                                    Args.Arguments.Add("gid", gid);
                                }

                                string level = DenonHeosCommon.GetArgument(parsedString, "level");
                                if (string.IsNullOrEmpty(level) == false)
                                {
                                    Args.Arguments.Add("level", level);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/group_mute_changed"))
                            {
                                Args.eventType = EventTypes.GroupMuteChanged;

                                string gid = DenonHeosCommon.GetArgument(parsedString, "gid");
                                if (string.IsNullOrEmpty(gid) == false)
                                {
                                    Args.Arguments.Add("gid", gid);
                                }

                                string state = DenonHeosCommon.GetArgument(parsedString, "state");
                                if (string.IsNullOrEmpty(state) == false)
                                {
                                    Args.Arguments.Add("state", state);
                                }
                            }
                            else if (parsedEvent.heosTag.command.Equals("event/user_changed"))
                            {
                                Args.eventType = EventTypes.UserChanged;

                                string signed_out = DenonHeosCommon.GetArgument(parsedString, "signed_out");
                                if (string.IsNullOrEmpty(signed_out) == false)
                                {
                                    Args.Arguments.Add("signed_out", signed_out);
                                }

                                string signed_in = DenonHeosCommon.GetArgument(parsedString, "signed_in");
                                if (string.IsNullOrEmpty(signed_in) == false)
                                {
                                    Args.Arguments.Add("signed_in", signed_in);
                                }

                                // The protocol field "un" is stored under its own short name, not
                                // under the local variable's name.
                                string username = DenonHeosCommon.GetArgument(parsedString, "un");
                                if (string.IsNullOrEmpty(username) == false)
                                {
                                    Args.Arguments.Add("un", username);
                                }
                            }

                            // Raised on the thread that delivered the line from the connection, so
                            // subscribers run there and block further processing until they
                            // return.
                            this.OnEventReceived(Args);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Eventhandler for incoming debug messages notifications.
        /// </summary>
        /// <param name="Args">The event arguments.</param>
        private void _Telnet_OnDebugInfo(DebugEventArgs Args)
        {
            // Connection debug output is forwarded as is, mixed with this class's own debug
            // messages.
            if (this.OnDebugInfo != null)
            {
                /* we just immediatly forward the args: */
                this.OnDebugInfo(Args);
            }
        }

        /// <summary>
        /// Sends a request to the device. 
        /// </summary>
        /// <param name="request">The request that should be sent. The '\r' character is appended automatically.</param>
        /// <param name="addToAwaitResponseList">Adds the response of the receiver to the waiting list. 
        /// You can control this behavour by useSequenceNumberAsKey or not. 
        /// You can pick the usedKey from the out parameter.
        /// Call WaitForResponse after sending the request. If useSequenceNumberAsKey is false, all events
        /// of this kind will be included.</param>
        /// <param name="useSequenceNumberAsKey">True to use the sequence number in the response, which will initiate a huge filter
        /// of every received response messages.</param>
        /// <param name="usedKey">Contains the key that was uses to add the message to the waitlist s.o. 
        /// You should put the sent command here, if useSequenceNumberAsKey is false.</param>
        /// <param name="error">Outputs the error that has occured.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool SendRequest(string request, bool addToAwaitResponseList, bool useSequenceNumberAsKey, out string usedKey, out string error)
        {
            bool returnValue = false;
            usedKey = "";

            if (this._TelnetConnection != null)
            {
                /* add to awaited response list if it was requested to do so: */
                if (addToAwaitResponseList == true)
                {
                    /* check if we should use the numbers: */
                    if (useSequenceNumberAsKey == true)
                    {
                        // A new GUID per call makes the key unique, so concurrent requests of the
                        // same command cannot take each other's reply.
                        usedKey = Guid.NewGuid().ToString();

                        // The separator depends on whether the request already has parameters: "?"
                        // for the first one, "&" after existing ones.
                        if (request.Contains("?") == false)
                        {
                            request += "?";
                        }
                        else
                        {
                            request += "&";
                        }

                        request += "SEQUENCE=" + usedKey;
                    }
                    else
                    {
                        /* remove sequence number if its present: */
                        if (request.Contains("?"))
                        {
                            // Only the path before the first "?" is kept, because replies carry
                            // the bare command and not its parameters.
                            string[] splitString = request.Split('?');
                            usedKey = splitString[0];
                        }
                        else
                        {
                            usedKey = request;
                        }

                        /* removing the protocol is optional, since we just catch the response strings: */
                        if (usedKey.StartsWith("heos://"))
                        {
                            usedKey = usedKey.Replace("heos://", "");
                        }
                    }
                }

                // The wait entry is created before the send, so a reply that arrives at once
                // already finds it.
                if (addToAwaitResponseList == true)
                {
                    if (this._AwaitedResponses.ContainsKey(usedKey) == false)
                    {
                        this._AwaitedResponses.Add(usedKey, null);
                    }
                    else
                    {
                        // Reusing a command key resets it to null, discarding any reply that was
                        // stored for an earlier request of the same command but never collected.
                        this._AwaitedResponses[usedKey] = null;
                    }
                }

                // The second argument is passed as true; according to the parameter description
                // the '\r' line end is appended for us.
                returnValue = this._TelnetConnection.SendMessage(request, true, out error);

                // A failed send leaves nothing behind, so WaitForResponse returns false at once
                // for that key.
                if ((addToAwaitResponseList == true) && (returnValue == false))
                {
                    this._AwaitedResponses.Remove(usedKey);
                }
            }
            else
            {
                // Only this branch sets error explicitly here; on the other path it comes from
                // SendMessage.
                error = "Telnet Connection not established.";

                /* create and send debug message */
                this.SendDebugMessage("Telnet Connection not established.");
            }

            return returnValue;
        }

        /// <summary>
        /// This function will wait until the device has sent a response to request.
        /// </summary>
        /// <param name="sequence">Sequence number of the command.</param>
        /// <param name="timeout">Timeout to wait for the response.</param>
        /// <param name="response">Outputs the received string parameter.</param>
        /// <returns>True on success, false otherwise.</returns>
        private bool WaitForResponse(string sequence, int timeout, out string response)
        {
            bool returnValue = false;
            response = "";

            try
            {
                if (this._AwaitedResponses.ContainsKey(sequence) == true)
                {
                    int timeStamp = System.Environment.TickCount;

                    /* we wait for the awnser to arrive: */
                    while (TimeFunctions.IsTimeoutEllapsed(timeStamp, timeout) == false)
                    {
                        // A non-null value means the reply has arrived; the loop spins without
                        // sleeping until then.
                        if ((this._AwaitedResponses.ContainsKey(sequence) == false) || (this._AwaitedResponses[sequence] != null))
                        {
                            break;
                        }
                    }

                    if (this._AwaitedResponses.ContainsKey(sequence) == true)
                    {
                        // On timeout the entry is still null, so this returns false and response
                        // becomes null rather than empty.
                        returnValue = this._AwaitedResponses[sequence] != null;
                        response = this._AwaitedResponses[sequence];

                        // The entry is always removed after waiting, so the next request with the
                        // same command starts from a clean slot.
                        this._AwaitedResponses.Remove(sequence);
                    }
                }
            }
            catch
            {
                // Even on an exception the key is removed so a stale null entry cannot block a
                // later wait.
                if (this._AwaitedResponses.ContainsKey(sequence) == true)
                {
                    this._AwaitedResponses.Remove(sequence);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Enables or disables the event types to receive to the telnet interface.
        /// Do not use this to get the heart beat message. Use GetHeartBeat() for that purpose.
        /// </summary>
        /// <param name="enable">True to enable, false to disable.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <returns>True on success, false otherwise. If error and responseMessage contain no information, the request has timed out.</returns>
        public bool RegisterForEvents(bool enable, out string error, out string responseMessage)
        {
            bool returnValue = false;

            responseMessage = "";
            string requestSequenceString = "";

            string state = "off";
            if (enable == true)
            {
                state = "on";
            }

            string responseString = "";
            // The wait only starts when sending succeeded; a send failure returns false with error
            // set and no wait.
            if (this.SendRequest("heos://system/register_for_change_events?enable=" + state, true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sends a heart beat message so the device knows we still listen.
        /// </summary>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <returns>True on success, false otherwise. If error and responseMessage contain no information, the request has timed out.</returns>
        public bool GetHeartBeat(out string error, out string responseMessage)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            string responseString = "";
            if (this.SendRequest("heos://system/heart_beat", true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                // Parsed as HeartBeatResponse, unlike the other simple commands which use
                // DefaultResponse.
                HeartBeatResponse response = (HeartBeatResponse)DenonHeosCommon.GetResponseObject(typeof(HeartBeatResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets all players from the device.
        /// </summary>
        /// <param name="players">Returns the list of players.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <returns>True on success, false otherwise. If error and responseMessage contain no information, the request has timed out.</returns>
        public bool GetPlayers(out List<GetPlayersPayload> players, out string error, out string responseMessage)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            /* init struct: */
            players = new List<GetPlayersPayload>();

            string responseString = "";
            if (this.SendRequest("heos://player/get_players", true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                GetPlayersResponse parsedResponse = (GetPlayersResponse)DenonHeosCommon.GetResponseObject(typeof(GetPlayersResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(parsedResponse, out responseMessage) == true)
                {
                    returnValue = true;

                    // Replaces the empty list with whatever the parsed response holds.
                    players = parsedResponse.players;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets all groups from the device.
        /// </summary>
        /// <param name="groups">Returns the list of groups.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <returns>True on success, false otherwise. If error and responseMessage contain no information, the request has timed out.</returns>
        public bool GetGroups(out List<GetGroupsPayload> groups, out string error, out string responseMessage)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            /* init struct: */
            groups = new List<GetGroupsPayload>();

            string responseString = "";
            if (this.SendRequest("heos://group/get_groups", true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                GetGroupsResponse parsedResponse = (GetGroupsResponse)DenonHeosCommon.GetResponseObject(typeof(GetGroupsResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(parsedResponse, out responseMessage) == true)
                {
                    returnValue = true;

                    // Replaces the empty list with whatever the parsed response holds.
                    groups = parsedResponse.groups;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the play state of the given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="playState">The play state that should be used.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_SetPlayState(int pid, PlayStates playState, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            // The enum name is sent as the state word, so PlayStates member names must match the
            // protocol words exactly.
            if (this.SendRequest("heos://player/set_play_state?pid=" + pid.ToString() +
                    "&state=" + playState.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the play state of the given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_GetPlayState(int pid, out PlayStates? playState, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            playState = null;

            string responseString = "";
            if (this.SendRequest("heos://player/get_play_state?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string state = DenonHeosCommon.GetArgument(response, "state");
                    // A successful reply without a state argument returns false with both error
                    // and playState left empty.
                    if (string.IsNullOrEmpty(state) == false)
                    {
                        PlayStates tmpPlayState;
                        // Enum.TryParse is case sensitive here and also accepts numeric strings.
                        if (Enum.TryParse(state, out tmpPlayState) == true)
                        {
                            playState = tmpPlayState;
                            returnValue = true;
                        }
                        else
                        {
                            error = "Can not convert received string to state";
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the volume of the given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="volume">The volume (0-100).</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_SetVolume(int pid, int volume, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://player/set_volume?pid=" + pid.ToString() +
                    "&level=" + volume.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the current volume of the given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_GetVolume(int pid, out int? volume, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            volume = null;

            string responseString = "";
            if (this.SendRequest("heos://player/get_volume?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string level = DenonHeosCommon.GetArgument(response, "level");
                    if (string.IsNullOrEmpty(level) == false)
                    {
                        int tempVolume;
                        if (int.TryParse(level, out tempVolume) == true)
                        {
                            volume = tempVolume;
                            returnValue = true;
                        }
                        else
                        {
                            error = "Can not convert received string to level";
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the song information that is played on the device with given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="nowPlaying">Returns the now playing information of the deivce.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_GetNowPlaying(int pid, out GetNowPlayingPayload nowPlaying, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            nowPlaying = null;

            string responseString = "";
            if (this.SendRequest("heos://player/get_now_playing_media?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                GetNowPlayingResponse response = (GetNowPlayingResponse)DenonHeosCommon.GetResponseObject(typeof(GetNowPlayingResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    nowPlaying = response.nowPlaying;
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Increases or decreases the volume of given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="direction">The direction of volume change.</param>
        /// <param name="step">The steps by which the volume should be decreased.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_SetVolumeUpDown(int pid, VolumeUpDownDirections direction, byte step, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string command = "";
            // Picks the command from the direction; the step is sent as "&step=" after the pid.
            if (direction == VolumeUpDownDirections.Down)
            {
                command = "volume_down";
            }
            else if (direction == VolumeUpDownDirections.Up)
            {
                command = "volume_up";
            }

            string responseString = "";
            if (this.SendRequest("heos://player/" + command + "?pid=" + pid.ToString() +
                    "&step=" + step.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the mute state of the player with given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="mute">True to mute, false to unmute.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_SetMute(int pid, bool mute, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            // The protocol expects "on" and "off" rather than true and false.
            string state = "off";
            if (mute == true)
            {
                state = "on";
            }

            string responseString = "";
            if (this.SendRequest("heos://player/set_mute?pid=" + pid.ToString() +
                    "&state=" + state, true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Toggles the current mute state of the player with given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_ToggleMute(int pid, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://player/toggle_mute?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the play mode a dagiven player id. Set shuffle or repeat to none to not change the mode.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="shuffle">The shuffle mode.</param>
        /// <param name="repeat">The repeat mode.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_SetPlayMode(int pid, ShuffleModes shuffle, RepeatModes repeat, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string message = "heos://player/set_play_mode?pid=" + pid.ToString();

            if (shuffle != ShuffleModes.None)
            {
                // Enum names are sent as the protocol words, so the member names must match them.
                message += "&shuffle=" + shuffle.ToString();
            }

            if (repeat != RepeatModes.None)
            {
                message += "&repeat=" + repeat.ToString();
            }

            string responseString = "";
            if (this.SendRequest(message, true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the current mute state of the given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="mute">Returns the current mute state of the player.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_GetMute(int pid, out bool? mute, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            mute = null;

            string responseString = "";
            if (this.SendRequest("heos://player/get_mute?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string state = DenonHeosCommon.GetArgument(response, "state");
                    if (string.IsNullOrEmpty(state) == false)
                    {
                        // Comparison is exact and case sensitive.
                        if (state == "on")
                        {
                            mute = true;
                        }
                        else if (state == "off")
                        {
                            mute = false;
                        }
                        if (mute != null)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            error = "Can not convert received string to level";
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the play mode at given player id.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="repeat">Outputs the repeat state.</param>
        /// <param name="shuffle">Outputs the shuffle state.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_GetPlayMode(int pid, out RepeatModes repeat, out ShuffleModes shuffle, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            repeat = RepeatModes.None;
            shuffle = ShuffleModes.None;

            string responseString = "";
            if (this.SendRequest("heos://player/get_play_mode?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string _repeat = DenonHeosCommon.GetArgument(response, "repeat");
                    string _shuffle = DenonHeosCommon.GetArgument(response, "shuffle");
                    // Repeat and shuffle are decoded independently; one of them may be missing or
                    // unknown and stay None.
                    if ((string.IsNullOrEmpty(_repeat) == false) || (string.IsNullOrEmpty(_shuffle) == false))
                    {
                        if (string.IsNullOrEmpty(_repeat) == false)
                        {
                            // The reply words are compared with the enum names, so RepeatModes
                            // members must be spelled like the protocol values.
                            if (_repeat == RepeatModes.on_all.ToString())
                            {
                                repeat = RepeatModes.on_all;
                            }
                            else if (_repeat == RepeatModes.on_one.ToString())
                            {
                                repeat = RepeatModes.on_one;
                            }
                            else if (_repeat == RepeatModes.off.ToString())
                            {
                                repeat = RepeatModes.off;
                            }
                        }
                        if (string.IsNullOrEmpty(_shuffle) == false)
                        {
                            if (_shuffle == ShuffleModes.on.ToString())
                            {
                                shuffle = ShuffleModes.on;
                            }
                            else if (_shuffle == ShuffleModes.off.ToString())
                            {
                                shuffle = ShuffleModes.off;
                            }
                        }
                    }

                    // Success means at least one of the two modes was recognised, not necessarily
                    // both.
                    if ((repeat != RepeatModes.None) || (shuffle != ShuffleModes.None))
                    {
                        returnValue = true;
                    }
                    else
                    {
                        error = "Can not convert received string to level";
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Jumps to the next track.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_Next(int pid, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://player/play_next?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Jumps to the previous track.
        /// </summary>
        /// <param name="pid">The player identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Player_Previous(int pid, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://player/play_previous?pid=" + pid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the volume of the given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="volume">The volume (0-100).</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_SetVolume(int gid, int volume, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://group/set_volume?gid=" + gid.ToString() +
                    "&level=" + volume.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Increases or decreases the volume of given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="direction">The direction of volume change.</param>
        /// <param name="step">The steps by which the volume should be decreased.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_SetVolumeUpDown(int gid, VolumeUpDownDirections direction, byte step, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string command = "";
            if (direction == VolumeUpDownDirections.Down)
            {
                command = "volume_down";
            }
            else if (direction == VolumeUpDownDirections.Up)
            {
                command = "volume_up";
            }

            string responseString = "";
            if (this.SendRequest("heos://group/" + command + "?gid=" + gid.ToString() +
                    "&step=" + step.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the mute state of the group with given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="mute">True to mute, false to unmute.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_SetMute(int gid, bool mute, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            // The protocol expects "on" and "off" rather than true and false.
            string state = "off";
            if (mute == true)
            {
                state = "on";
            }

            string responseString = "";
            if (this.SendRequest("heos://group/set_mute?gid=" + gid.ToString() +
                    "&state=" + state, true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Toggles the current mute state of the group with given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_ToggleMute(int gid, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            string responseString = "";
            if (this.SendRequest("heos://group/toggle_mute?gid=" + gid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the current volume of the given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_GetVolume(int gid, out int? volume, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            volume = null;

            string responseString = "";
            if (this.SendRequest("heos://group/get_volume?gid=" + gid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string level = DenonHeosCommon.GetArgument(response, "level");
                    if (string.IsNullOrEmpty(level) == false)
                    {
                        int tempVolume;
                        if (int.TryParse(level, out tempVolume) == true)
                        {
                            volume = tempVolume;
                            returnValue = true;
                        }
                        else
                        {
                            error = "Can not convert received string to level";
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the current mute state of the given group id.
        /// </summary>
        /// <param name="gid">The group identification.</param>
        /// <param name="mute">Returns the current mute state of the group.</param>
        /// <param name="responseMessage">Returns the response message of the device.</param>
        /// <param name="error">Returns the telnet error that could occur.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool Group_GetMute(int gid, out bool? mute, out string responseMessage, out string error)
        {
            bool returnValue = false;

            responseMessage = "";

            string requestSequenceString = "";

            error = "";

            mute = null;

            string responseString = "";
            if (this.SendRequest("heos://group/get_mute?gid=" + gid.ToString(), true, false, out requestSequenceString, out error) &&
                this.WaitForResponse(requestSequenceString, this._ConnectionInfo.Timeout, out responseString))
            {
                DefaultResponse response = (DefaultResponse)DenonHeosCommon.GetResponseObject(typeof(DefaultResponse), responseString);
                if (DenonHeosCommon.CheckSuccsess(response, out responseMessage) == true)
                {
                    string state = DenonHeosCommon.GetArgument(response, "state");
                    if (string.IsNullOrEmpty(state) == false)
                    {
                        // Comparison is exact and case sensitive.
                        if (state == "on")
                        {
                            mute = true;
                        }
                        else if (state == "off")
                        {
                            mute = false;
                        }
                        if (mute != null)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            error = "Can not convert received string to level";
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
