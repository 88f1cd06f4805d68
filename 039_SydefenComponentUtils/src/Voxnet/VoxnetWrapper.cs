/*
 * Keeps one TCP connection to a Voxnet server, sending ASCII text commands that each end in a
 * carriage return and turning each received line into an event. Open connects, starts a background
 * read thread, sends an empty sign-in line and then calls RequestAllInfo, which waits up to two
 * seconds for the read thread to capture a client menu id before it selects each configured user.
 * The read thread strips braces, splits the line on commas and pulls quoted key/value pairs out
 * with GetKvpValue. It decodes window and opcode into user, room, source or sound-setting info and
 * raises OnEventReceived on that thread. The command methods only build colon-separated strings
 * and hand them to SendMessage, and Close flags the thread to stop, closes the socket and waits
 * for the thread to end.
 */
using System;
using System.Threading;
using System.IO;

using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Voxnet;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Sydefen.ComponentUtils.Voxnet
{
    public class VoxnetWrapper
    {
        #region "Private Variable"
        /// <summary>
        /// The socket shared by the caller's thread, which sends, and the read thread. Open
        /// replaces it and Close sets it to null, and SendMessage drops messages without error
        /// while it is null.
        /// </summary>
        private TcpClient _Client;

        private Thread _ReadThread;
        /// <summary>
        /// _ReadThreadRunning is written only by the read thread, at entry and at exit, and Close
        /// polls it. _StopRequested is written by Open and Close and checked once per loop pass.
        /// Both are volatile because they are written on one thread and read on another.
        /// </summary>
        private volatile bool _ReadThreadRunning;
        private volatile bool _StopRequested;
        /// <summary>
        /// Environment.TickCount at the most recently received line, written on the read thread.
        /// </summary>
        private volatile int _LastCommunicationTimestamp;
        private VoxnetConnection _Connection;
        /// <summary>
        /// Null until the read thread sees an action whose ClientMenuId starts with #M. Each later
        /// matching action overwrites it. It is the prefix of the Menu_SelectUser and
        /// Menu_SelectRoom commands.
        /// </summary>
        private string _ClientId;
        /// <summary>
        /// User ids that RequestAllInfo selects one by one. The constructor replaces this empty
        /// list with the caller's own reference, which may be null.
        /// </summary>
        private List<string> _Users = new List<string>();
        #endregion END VARIABLES

        #region EVENTS
        /// <summary>
        /// Raised on the read thread for every received line, decoded or not, so handlers do not
        /// run on the thread that called Open.
        /// </summary>
        public event VoxnetEventDelegate OnEventReceived;
        /// <summary>
        /// Raised on the read thread when the server closes the stream or when reading or handling
        /// a line throws.
        /// </summary>
        public event VoxnetDebugDelegate OnDebugInfo;
        /// <summary>
        /// Raised on the sending thread after each flush; sentMessage includes the trailing
        /// carriage return.
        /// </summary>
        public event VoxnetSentMessagesDelegate OnMessageSent;
        #endregion END EVENTS

        /// <summary>
        /// Only records the connection settings; nothing connects until Open. timeout later becomes
        /// the socket SendTimeout in milliseconds and has no effect on Connect itself.
        /// </summary>
        public VoxnetWrapper(string server, int port, int timeout, List<string> users)
        {
            _Connection = new VoxnetConnection();
            _Connection.Server = server;
            _Connection.Port = port;
            _Connection.Timeout = timeout;

            _Users = users;
        }

        /// <summary>
        /// Stops the read thread and drops the socket. Closing the client before the wait makes the
        /// thread's blocked ReadLine return or throw, after which it sees _StopRequested and
        /// leaves. It is polled every 100 ms for about 2000 ms and aborted if it has still not
        /// cleared _ReadThreadRunning. Any exception is logged through SimpleTrace and not
        /// rethrown.
        /// </summary>
        public void Close()
        {
            try
            {
                // Set before the socket is closed so that the read failure this causes ends the
                // loop instead of leading to another read.
                _StopRequested = true;

                int a = Environment.TickCount;
                _Client.Close();
                while (_ReadThreadRunning && !TimeFunctions.IsTimeoutEllapsed(a, 2000))
                    Thread.Sleep(100);

                if (_ReadThreadRunning)
                    _ReadThread.Abort();

                _Client.Close();
                _Client = null;
                _ReadThread = null;
            }
            catch (Exception ex) { SimpleTrace.Error("VoxnetWrapper - Close() Error: " + ex.Message); }
        }

        /// <summary>
        /// Closes any existing connection first, so calling Open again reconnects. It returns the
        /// socket's Connected state and puts the exception text in errorMessage when a step throws.
        /// opened is set before the sign-in and RequestAllInfo run, so an exception thrown there
        /// still returns true with errorMessage filled. The call can block for the connect plus
        /// about 100 ms of pause and up to 2000 ms of waiting for the client id.
        /// </summary>
        public bool Open(out string errorMessage)
        {
            errorMessage = "";
            bool opened = false;
            if (_Client != null)
                Close();
            _Client = new TcpClient();
            try
            {
                _Client.Connect(_Connection.Server, _Connection.Port);
                // Applies to later writes in SendMessage, and is set only after Connect has
                // succeeded.
                _Client.SendTimeout = _Connection.Timeout;

                opened = _Client.Connected;
                if (opened)
                {
                    // start read thread
                    _StopRequested = false;
                    // A background thread at below-normal priority; being background, it does not
                    // keep the process alive once the foreground threads have ended.
                    _ReadThread = new Thread(ReadThreadFunction);
                    _ReadThread.Priority = ThreadPriority.BelowNormal;
                    _ReadThread.IsBackground = true;
                    _ReadThread.Start();
                    // The pause lets the reader start, and set _ReadThreadRunning, before the
                    // sign-in line below draws replies from the server.
                    Thread.Sleep(100);
                    // signin to voxnet server
                    SendMessage("");

                    RequestAllInfo();
                }
            }
            catch (Exception ex) { errorMessage = ex.Message; }
            return opened;
        }

        #region "Send Messages"
        /// <summary>
        /// Appends a carriage return, writes the text as ASCII and flushes at once, so each call is
        /// one command on the wire; characters outside ASCII go out as '?'. A new StreamWriter is
        /// made on each call over the same network stream. A write failure, such as SendTimeout
        /// running out, throws to the caller before OnMessageSent is raised. Example:
        /// Room_VolumePlus("r1") sends r1:room:volume:plus and a carriage return.
        /// </summary>
        private void SendMessage(string message)
        {
            if (_Client != null)
            {
                StreamWriter wr = new StreamWriter(_Client.GetStream(), System.Text.Encoding.ASCII);
                message += "\r";
                wr.Write(message);
                wr.Flush();

                if (OnMessageSent != null)
                {
                    VoxnetSentMessagesEventArgs args = new VoxnetSentMessagesEventArgs();
                    args.sentMessage = message;

                    OnMessageSent(args);
                }
            }
        }
        #endregion

        #region "CommunicationThread"
        /// <summary>
        /// Runs on the thread started by Open and reads one line at a time. It stops when Close
        /// sets _StopRequested, when the client is gone or not connected, or when the server ends
        /// the stream. An exception while reading or decoding a line is logged and reported through
        /// OnDebugInfo, and the loop then goes on to the next line. Incoming text is decoded with
        /// StreamReader's default UTF-8, while SendMessage writes ASCII.
        /// </summary>
        public void ReadThreadFunction()
        {
            _ReadThreadRunning = true;
            if (_Client != null)
            {
                StreamReader sr = new StreamReader(_Client.GetStream());

                while (!_StopRequested)
                {
                    if (_Client == null || !_Client.Connected)
                        break;
                    try
                    {
                        // read available TCP data
                        string receivedString = sr.ReadLine();
                        // A null line means the server closed its side, so the loop ends without
                        // raising OnEventReceived.
                        if (receivedString == null)
                        {
                            if (OnDebugInfo != null)
                            {
                                VoxnetDebugEventArgs arg = new VoxnetDebugEventArgs();
                                arg.info = "Event Check Thread exited ... Server closed connection.";
                                OnDebugInfo(arg);
                            }
                            // remote server has closed down
                            break;
                        }
                        else
                        {
                            _LastCommunicationTimestamp = Environment.TickCount;

                            // Braces are removed anywhere in the line before it is split on
                            // commas, so a value holding a comma spans two entries. Example:
                            // {"window":"2","opcode":"action"} becomes the entries "window":"2"
                            // and "opcode":"action".
                            string[] receivedvalues = receivedString.Replace("{", "").Replace("}", "").Split(',');

                            #region "Decode window"
                            string strWindow = GetKvpValue(receivedvalues, "window");
                            VoxnetWindows voxWindow = VoxnetWindows.Undefined;
                            if (!string.IsNullOrEmpty(strWindow))
                            {
                                int tempwindow = -1;
                                // Only 0 through 7 are cast to VoxnetWindows. A missing,
                                // non-numeric or out-of-range window stays Undefined, so "8" or
                                // "-1" stays Undefined while "3" becomes (VoxnetWindows)3.
                                if (int.TryParse(strWindow, out tempwindow) && tempwindow > -1 && tempwindow < 8)
                                    voxWindow = (VoxnetWindows)tempwindow;
                            }
                            #endregion

                            #region "Decode Opcode"
                            string opcode = GetKvpValue(receivedvalues, "opcode");
                            #endregion

                            #region "Decode value"
                            // The args always carry the raw line, the window and the opcode.
                            // Below, only the info object for the decoded window is created.
                            VoxnetEventReceivedEventArgs receivedArgs = new VoxnetEventReceivedEventArgs();
                            receivedArgs.ReceivedString = receivedString;
                            receivedArgs.Window = voxWindow;
                            receivedArgs.Opcode = opcode;

                            // A line with an Undefined window or no opcode skips decoding but is
                            // still raised through OnEventReceived below.
                            if (voxWindow != VoxnetWindows.Undefined && !string.IsNullOrEmpty(opcode))
                            {
                                switch (voxWindow)
                                {
                                    #region "users"
                                    case VoxnetWindows.Users:
                                        // A User is attached for every users-window line. The
                                        // action opcode fills its display fields, publish only
                                        // sets published, and any other opcode leaves it empty.
                                        receivedArgs.UserInfo = new User();
                                        if (opcode == "action")
                                        {
                                            receivedArgs.UserInfo.Text = GetKvpValue(receivedvalues, "text");
                                            receivedArgs.UserInfo.Action.FullActionString = GetKvpValue(receivedvalues, "action");
                                            string tempstate = GetKvpValue(receivedvalues, "state");
                                            // TryParse writes 0 into State when the text is not an
                                            // integer; when state is absent, State is not touched.
                                            if (!string.IsNullOrEmpty(tempstate))
                                                int.TryParse(tempstate, out receivedArgs.UserInfo.State);
                                            receivedArgs.UserInfo.Image = GetKvpValue(receivedvalues, "image");
                                            receivedArgs.UserInfo.Info = GetKvpValue(receivedvalues, "info");
                                            receivedArgs.UserInfo.Icon = GetKvpValue(receivedvalues, "icon");
                                            receivedArgs.UserInfo.IconAction = GetKvpValue(receivedvalues, "icon_action");
                                            receivedArgs.UserInfo.PopupAction = GetKvpValue(receivedvalues, "popup_action");

                                            // ClientMenuId is read from the Action only after
                                            // FullActionString has been assigned above.
                                            if (!string.IsNullOrEmpty(receivedArgs.UserInfo.Action.ClientMenuId)
                                                && receivedArgs.UserInfo.Action.ClientMenuId.StartsWith("#M"))
                                                _ClientId = receivedArgs.UserInfo.Action.ClientMenuId;
                                        }
                                        else if (opcode == "publish")
                                            receivedArgs.UserInfo.published = true;
                                        break;
                                    #endregion
                                    #region "rooms"
                                    case VoxnetWindows.Rooms:
                                        // Same handling as the users window, field for field,
                                        // including the #M client id capture.
                                        receivedArgs.RoomInfo = new Rooms();
                                        if (opcode == "action")
                                        {
                                            receivedArgs.RoomInfo.Text = GetKvpValue(receivedvalues, "text");
                                            receivedArgs.RoomInfo.Action.FullActionString = GetKvpValue(receivedvalues, "action");
                                            string tempstate = GetKvpValue(receivedvalues, "state");
                                            if (!string.IsNullOrEmpty(tempstate))
                                                int.TryParse(tempstate, out receivedArgs.RoomInfo.State);
                                            receivedArgs.RoomInfo.Image = GetKvpValue(receivedvalues, "image");
                                            receivedArgs.RoomInfo.Info = GetKvpValue(receivedvalues, "info");
                                            receivedArgs.RoomInfo.Icon = GetKvpValue(receivedvalues, "icon");
                                            receivedArgs.RoomInfo.IconAction = GetKvpValue(receivedvalues, "icon_action");
                                            receivedArgs.RoomInfo.PopupAction = GetKvpValue(receivedvalues, "popup_action");

                                            if (!string.IsNullOrEmpty(receivedArgs.RoomInfo.Action.ClientMenuId)
                                                && receivedArgs.RoomInfo.Action.ClientMenuId.StartsWith("#M"))
                                                _ClientId = receivedArgs.RoomInfo.Action.ClientMenuId;
                                        }
                                        else if (opcode == "publish")
                                            receivedArgs.RoomInfo.published = true;
                                        break;
                                    #endregion
                                    #region "sound settings"
                                    case VoxnetWindows.SoundSettingsCurrentRoom:
                                    case VoxnetWindows.SoundSettingsGroup:
                                        // Both sound-setting windows decode into one
                                        // SoundSettings, which only the slider opcode fills. Min,
                                        // Max and Pos become 0 on non-numeric text and keep their
                                        // initial values when the key is absent.
                                        receivedArgs.SoundSettingsInfo = new SoundSettings();
                                        if (opcode == "slider")
                                        {
                                            receivedArgs.SoundSettingsInfo.Action = GetKvpValue(receivedvalues, "action");
                                            string minmaxposstr = GetKvpValue(receivedvalues, "min");
                                            if (!string.IsNullOrEmpty(minmaxposstr))
                                                int.TryParse(minmaxposstr, out receivedArgs.SoundSettingsInfo.Min);
                                            minmaxposstr = GetKvpValue(receivedvalues, "max");
                                            if (!string.IsNullOrEmpty(minmaxposstr))
                                                int.TryParse(minmaxposstr, out receivedArgs.SoundSettingsInfo.Max);
                                            minmaxposstr = GetKvpValue(receivedvalues, "pos");
                                            if (!string.IsNullOrEmpty(minmaxposstr))
                                                int.TryParse(minmaxposstr, out receivedArgs.SoundSettingsInfo.Pos);
                                            receivedArgs.SoundSettingsInfo.Unit = GetKvpValue(receivedvalues, "unit");
                                        }
                                        break;
                                    #endregion
                                    #region "sources"
                                    case VoxnetWindows.Sources:
                                        // Same handling as the users window, field for field,
                                        // including the #M client id capture.
                                        receivedArgs.SourceInfo = new Sources();
                                        if (opcode == "action")
                                        {
                                            receivedArgs.SourceInfo.Text = GetKvpValue(receivedvalues, "text");
                                            receivedArgs.SourceInfo.Action.FullActionString = GetKvpValue(receivedvalues, "action");
                                            string tempstate = GetKvpValue(receivedvalues, "state");
                                            if (!string.IsNullOrEmpty(tempstate))
                                                int.TryParse(tempstate, out receivedArgs.SourceInfo.State);
                                            receivedArgs.SourceInfo.Image = GetKvpValue(receivedvalues, "image");
                                            receivedArgs.SourceInfo.Info = GetKvpValue(receivedvalues, "info");
                                            receivedArgs.SourceInfo.Icon = GetKvpValue(receivedvalues, "icon");
                                            receivedArgs.SourceInfo.IconAction = GetKvpValue(receivedvalues, "icon_action");
                                            receivedArgs.SourceInfo.PopupAction = GetKvpValue(receivedvalues, "popup_action");

                                            if (!string.IsNullOrEmpty(receivedArgs.SourceInfo.Action.ClientMenuId)
                                                && receivedArgs.SourceInfo.Action.ClientMenuId.StartsWith("#M"))
                                                _ClientId = receivedArgs.SourceInfo.Action.ClientMenuId;
                                        }
                                        else if (opcode == "publish")
                                            receivedArgs.SourceInfo.published = true;
                                        break;
                                        #endregion
                                }
                            }

                            // A handler exception lands in the catch below, where it is logged and
                            // reported, and the loop goes on.
                            if (OnEventReceived != null)
                                OnEventReceived(receivedArgs);
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Voxnet CommunicationThreadFunction() Exception: " + ex.Message);
                        if (OnDebugInfo != null)
                        {
                            VoxnetDebugEventArgs arg = new VoxnetDebugEventArgs();
                            arg.info = "Event Check Thread Exception -> " + ex.Message;
                            OnDebugInfo(arg);
                        }
                    }
                }
            }
            _ReadThreadRunning = false;
        }

        /// <summary>
        /// Returns the value of the first entry whose key matches exactly, case-sensitive, or null
        /// when none does. Each entry is split on double quotes and must give exactly five parts.
        /// "opcode":"slider" gives an empty string, opcode, a colon, slider and an empty string, so
        /// part 1 is the key and part 3 the value. An unquoted value such as "pos":42 gives three
        /// parts, and a value holding a quote gives more, so neither is found.
        /// </summary>
        private string GetKvpValue(string[] kvps, string key)
        {
            string ret = null;
            foreach(string tKVPs in kvps)
            {
                string[] splitKVPs = tKVPs.Split('"');
                if(splitKVPs.Length==5 && splitKVPs[1]==key)
                {
                    ret = splitKVPs[3];
                    break;
                }
            }
            
            return ret;
        }
        #endregion

        /// <summary>
        /// Sends an empty line, then loops until the read thread has set _ClientId or 2000 ms have
        /// passed, and then selects each user in _Users, each one followed by another empty line.
        /// If the wait runs out, _ClientId is still null, and because concatenating null yields an
        /// empty string the menu commands then begin with a colon. Once a client id has been
        /// captured, later calls skip the wait.
        /// </summary>
        public void RequestAllInfo()
        {
            SendMessage("");

            //get clientId, wait max 2 seconds
            int start = Environment.TickCount;
            while (_ClientId == null)
                if (TimeFunctions.IsTimeoutEllapsed(start, 2000))
                    break;

            if (_Users != null)
            {
                foreach (string user in _Users)
                {
                    Menu_SelectUser(user);
                    SendMessage("");
                }
            }
        }

        /// <summary>
        /// Example: with _ClientId #M5 and userId u1 this sends #M5:menu:user:u1.
        /// </summary>
        public void Menu_SelectUser(string userId)
        {
            SendMessage(_ClientId + ":menu:user:" + userId);
        }
        public void Menu_SelectRoom(string roomId)
        {
            // Built the same way as Menu_SelectUser, with the room token in place of user.
            SendMessage(_ClientId + ":menu:room:" + roomId);
        }

        #region "Room Commands"
        /// <summary>
        /// Room commands take the form roomId:room:verb:argument; Room_Select("r1", "s2") sends
        /// r1:room:select:s2.
        /// </summary>
        public void Room_Select(string roomId, string resourceId)
        {
            SendMessage(roomId + ":room:select:" + resourceId);
        }
        public void Room_SelectLocalSource(string roomId, string sourceString)
        {
            // The @local;stream: prefix selects by stream string rather than by resource id.
            SendMessage(roomId + ":room:select:@local;stream:" + sourceString);
        }
        public void Room_SelectCurrentUserLocalSource(string roomId, string sourceString)
        {
            // The CurrentUser forms keep the room id as target but send the user domain token.
            SendMessage(roomId + ":user:select:@local;stream:" + sourceString);
        }
        public void Room_SelectCurrentUserSource(string roomId, string sourceId)
        {
            SendMessage(roomId + ":user:select:" + sourceId);
        }
        #endregion

        #region "User Commands"
        public void User_Select(string userId, string resourceId)
        {
            // Same shape as Room_Select with the user token: User_Select("u1", "s2") sends
            // u1:user:select:s2.
            SendMessage(userId + ":user:select:" + resourceId);
        }
        #endregion

        #region "Play"
        public void Room_PlayStream(string roomId, string sourceId, string streamName, int playNumber)
        {
            // Extra fields follow the resource, joined with semicolons: Room_PlayStream("r1",
            // "s2", "radio", 3) sends r1:room:select:s2;stream:radio;play:3.
            SendMessage(roomId + ":room:select:" + sourceId + ";stream:" + streamName + ";play:" + playNumber.ToString());
        }

        public void Room_CurrentUserPlayStream(string roomId, string sourceId, string streamName, int playNumber)
        {
            // Same fields as Room_PlayStream, but with the user domain token after the room id.
            SendMessage(roomId + ":user:select:" + sourceId + ";stream:" + streamName + ";play:" + playNumber.ToString());
        }

        public void User_PlayStream(string userId, string sourceId, string streamName, int playNumber)
        {
            SendMessage(userId + ":user:select:" + sourceId + ";stream:" + streamName + ";play:" + playNumber.ToString());
        }
        #endregion

        #region "Favorite"
        public void Room_SelectFavoriteStream(string roomId, string playNumber)
        {
            // playNumber is sent as the text given, unlike the int in the Play methods;
            // Room_SelectFavoriteStream("r1", "4") sends
            // r1:room:select:@server.stream:favorite;play:4.
            SendMessage(roomId + ":room:select:@server.stream:favorite;play:" + playNumber);
        }
        public void Room_SelectCurrentUserFavoriteStream(string roomId, string playNumber)
        {
            // This form puts both the room and the user token after the room id.
            SendMessage(roomId + ":room:user:select:@server.stream:favorite;play:" + playNumber);
        }
        public void User_SelectFavoriteStream(string userId, string playNumber)
        {
            SendMessage(userId + ":user:select:@server.stream:favorite;play:" + playNumber);
        }
        #endregion

        #region "Revert"
        public void Room_RevertSource(string roomId)
        {
            // The plain revert sends no argument; the Conditioned forms add revertText as a last
            // colon-separated field.
            SendMessage(roomId + ":room:revert");
        }
        public void Room_RevertSourceConditioned(string roomId, string revertText)
        {
            SendMessage(roomId + ":room:revert:" + revertText);
        }

        public void User_RevertSource(string userId)
        {
            SendMessage(userId + ":user:revert");
        }
        public void User_RevertSourceConditioned(string userId, string revertText)
        {
            SendMessage(userId + ":user:revert:" + revertText);
        }
        #endregion

        #region "Solo"
        public void Room_ReferToRoom(string roomId, string referId)
        {
            // Room_ReferToRoom("r1", "r2") sends r1:room:refer:r2; Room_ReferToUser sends the user
            // token instead, with the room still as target.
            SendMessage(roomId + ":room:refer:" + referId);
        }
        public void Room_ReferToUser(string roomId, string referId)
        {
            SendMessage(roomId + ":user:refer:" + referId);
        }
        public void User_ReferTo(string userId, string referId)
        {
            SendMessage(userId + ":user:refer:" + referId);
        }
        #endregion
        #region "Play Controls"
        public void PlayCtrl_Play(string resId, int number)
        {
            // Play controls address a resource directly, with no domain token: PlayCtrl_Play("s2",
            // 5) sends s2:play:5.
            SendMessage(resId + ":play:" + number.ToString());
        }

        public void PlayCtrl_Next(string resId)
        {
            SendMessage(resId + ":next");
        }
        public void PlayCtrl_Previous(string resId)
        {
            SendMessage(resId + ":previous");
        }
        #endregion

        #region "Switch On/Off"
        public void Room_SwitchOnOff(string roomId, bool on)
        {
            // true maps to on and false to off, so Room_SwitchOnOff("r1", false) sends
            // r1:room:off.
            string onOffText = "on";
            if (!on)
                onOffText = "off";

            SendMessage(roomId + ":room:" + onOffText);
        }

        /// <summary>
        /// SystemOff and UserOff send to whatever resource id is passed, adding only the system or
        /// user token and off.
        /// </summary>
        public void SystemOff(string resourceId)
        {
            SendMessage(resourceId + ":system:off");
        }
        public void UserOff(string resourceId)
        {
            SendMessage(resourceId + ":user:off");
        }

        public void Zone_SwitchOnOff(int zoneNumber, bool on)
        {
            string onOffText = "on";
            if (!on)
                onOffText = "off";

            // Zones are addressed by number through the @zone. prefix: Zone_SwitchOnOff(2, true)
            // sends @zone.2:room:on.
            SendMessage("@zone." + zoneNumber.ToString() + ":room:" + onOffText);
        }
        #endregion

        #region "Volume"
        public void Room_VolumeSet(string roomId, int volume)
        {
            // The int is sent as is, with no range check here; Room_VolumeSet("r1", 30) sends
            // r1:room:volume:set:30.
            SendMessage(roomId + ":room:volume:set:" + volume.ToString());
        }
        public void Room_VolumeSave(string roomId, byte pos)
        {
            // Save and Load take a byte slot, so only 0 to 255 can be sent: Room_VolumeSave("r1",
            // 2) sends r1:room:volume:save:2.
            SendMessage(roomId + ":room:volume:save:" + pos.ToString());
        }
        public void Room_VolumeLoad(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:volume:load:" + pos.ToString());
        }
        public void Room_VolumePlus(string roomId)
        {
            // Plus and minus carry no step size, only the direction token.
            SendMessage(roomId + ":room:volume:plus");
        }
        public void Room_VolumeMinus(string roomId)
        {
            SendMessage(roomId + ":room:volume:minus");
        }
        #endregion
        #region "Balance"
        public void Room_BalanceSet(string roomId, int balance)
        {
            // Balance, bass and treble follow the volume commands exactly, differing only in the
            // setting token.
            SendMessage(roomId + ":room:balance:set:" + balance.ToString());
        }
        public void Room_BalanceSave(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:balance:save:" + pos.ToString());
        }
        public void Room_BalanceLoad(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:balance:load:" + pos.ToString());
        }
        public void Room_BalancePlus(string roomId)
        {
            SendMessage(roomId + ":room:balance:plus");
        }
        public void Room_BalanceMinus(string roomId)
        {
            SendMessage(roomId + ":room:balance:minus");
        }
        #endregion
        #region "Bass"
        public void Room_BassSet(string roomId, int bass)
        {
            SendMessage(roomId + ":room:bass:set:" + bass.ToString());
        }
        public void Room_BassSave(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:bass:save:" + pos.ToString());
        }
        public void Room_BassLoad(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:bass:load:" + pos.ToString());
        }
        public void Room_BassPlus(string roomId)
        {
            SendMessage(roomId + ":room:bass:plus");
        }
        public void Room_BassMinus(string roomId)
        {
            SendMessage(roomId + ":room:bass:minus");
        }
        #endregion
        #region "Treble"
        public void Room_TrebleSet(string roomId, int treble)
        {
            SendMessage(roomId + ":room:treble:set:" + treble.ToString());
        }
        public void Room_TrebleSave(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:treble:save:" + pos.ToString());
        }
        public void Room_TrebleLoad(string roomId, byte pos)
        {
            SendMessage(roomId + ":room:treble:load:" + pos.ToString());
        }
        public void Room_TreblePlus(string roomId)
        {
            SendMessage(roomId + ":room:treble:plus");
        }
        public void Room_TrebleMinus(string roomId)
        {
            SendMessage(roomId + ":room:treble:minus");
        }
        #endregion
        #region "Mute"
        public void Room_Mute(string roomId, bool mute)
        {
            string muteText = "on";
            if (!mute)
                muteText = "off";

            // Room_Mute("r1", true) sends r1:room:mute:on; Room_MuteToggle sends toggle instead of
            // an explicit state.
            SendMessage(roomId + ":room:mute:" + muteText);
        }
        public void Room_MuteToggle(string roomId)
        {
            SendMessage(roomId + ":room:mute:toggle");
        }
        #endregion

        #region "Zone Controls"
        #region "Volume"
        public void Zone_VolumeSet(int zoneNumber, int volume)
        {
            // The zone controls repeat the room commands with @zone.N as target: Zone_VolumeSet(3,
            // 40) sends @zone.3:room:volume:set:40. zoneNumber is not checked, so -1 is sent as
            // @zone.-1.
            SendMessage("@zone." + zoneNumber.ToString() + ":room:volume:set:" + volume.ToString());
        }
        public void Zone_VolumeSave(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:volume:save:" + pos.ToString());
        }
        public void Zone_VolumeLoad(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:volume:load:" + pos.ToString());
        }
        public void Zone_VolumePlus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:volume:plus");
        }
        public void Zone_VolumeMinus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:volume:minus");
        }
        #endregion
        #region "Balance"
        public void Zone_BalanceSet(int zoneNumber, int balance)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:balance:set:" + balance.ToString());
        }
        public void Zone_BalanceSave(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:balance:save:" + pos.ToString());
        }
        public void Zone_BalanceLoad(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:balance:load:" + pos.ToString());
        }
        public void Zone_BalancePlus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:balance:plus");
        }
        public void Zone_BalanceMinus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:balance:minus");
        }
        #endregion
        #region "Bass"
        public void Zone_BassSet(int zoneNumber, int bass)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:bass:set:" + bass.ToString());
        }
        public void Zone_BassSave(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:bass:save:" + pos.ToString());
        }
        public void Zone_BassLoad(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:bass:load:" + pos.ToString());
        }
        public void Zone_BassPlus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:bass:plus");
        }
        public void Zone_BassMinus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:bass:minus");
        }
        #endregion
        #region "Treble"
        public void Zone_TrebleSet(int zoneNumber, int treble)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:treble:set:" + treble.ToString());
        }
        public void Zone_TrebleSave(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:treble:save:" + pos.ToString());
        }
        public void Zone_TrebleLoad(int zoneNumber, byte pos)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:treble:load:" + pos.ToString());
        }
        public void Zone_TreblePlus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:treble:plus");
        }
        public void Zone_TrebleMinus(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:treble:minus");
        }
        #endregion
        #region "Mute"
        public void Zone_Mute(int zoneNumber, bool mute)
        {
            string muteText = "on";
            if (!mute)
                muteText = "off";

            // Zone_Mute(4, false) sends @zone.4:room:mute:off.
            SendMessage("@zone." + zoneNumber.ToString() + ":room:mute:" + muteText);
        }
        public void Zone_MuteToggle(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:mute:toggle");
        }
        #endregion
        #region "Solo"
        public void Zone_ReferToRoom(int zoneNumber, string referId)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:refer:" + referId);
        }
        public void Zone_ReferToUser(int zoneNumber, string referId)
        {
            // The zone stays the target while the user token is sent, as in Room_ReferToUser.
            SendMessage("@zone." + zoneNumber.ToString() + ":user:refer:" + referId);
        }
        #endregion
        #region "Selection"
        public void Zone_Select(int zoneNumber, string resourceId)
        {
            // Selection and revert for a zone match the room forms: Zone_Select(1, "s2") sends
            // @zone.1:room:select:s2.
            SendMessage("@zone." + zoneNumber.ToString() + ":room:select:" + resourceId);
        }
        public void Zone_RevertSource(int zoneNumber)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:revert");
        }
        public void Zone_RevertSourceConditioned(int zoneNumber, string revertText)
        {
            SendMessage("@zone." + zoneNumber.ToString() + ":room:revert:" + revertText);
        }
        public void Zone_SelectCurrentUserSource(int zoneNumber, string sourceId)
        {
            // Uses the user token with the zone as target, as Room_SelectCurrentUserSource does
            // for a room id.
            SendMessage("@zone." + zoneNumber.ToString() + ":user:select:" + sourceId);
        }
        #endregion
        #endregion

        #region "User Controls"
        #region "Volume"
        public void User_VolumeSet(string userId, int volume)
        {
            // The user controls address the userId as target but still send the room token:
            // User_VolumeSet("u1", 25) sends u1:room:volume:set:25. User_Select and the user
            // revert, play and refer methods send the user token instead.
            SendMessage(userId + ":room:volume:set:" + volume.ToString());
        }
        public void User_VolumeSave(string userId, byte pos)
        {
            SendMessage(userId + ":room:volume:save:" + pos.ToString());
        }
        public void User_VolumeLoad(string userId, byte pos)
        {
            SendMessage(userId + ":room:volume:load:" + pos.ToString());
        }
        public void User_VolumePlus(string userId)
        {
            SendMessage(userId + ":room:volume:plus");
        }
        public void User_VolumeMinus(string userId)
        {
            SendMessage(userId + ":room:volume:minus");
        }
        #endregion
        #region "Balance"
        public void User_BalanceSet(string userId, int balance)
        {
            // Balance follows the user volume form: User_BalanceSet("u1", -5) sends
            // u1:room:balance:set:-5.
            SendMessage(userId + ":room:balance:set:" + balance.ToString());
        }
        public void User_BalanceSave(string userId, byte pos)
        {
            SendMessage(userId + ":room:balance:save:" + pos.ToString());
        }
        public void User_BalanceLoad(string userId, byte pos)
        {
            SendMessage(userId + ":room:balance:load:" + pos.ToString());
        }
        public void User_BalancePlus(string userId)
        {
            SendMessage(userId + ":room:balance:plus");
        }
        public void User_BalanceMinus(string userId)
        {
            SendMessage(userId + ":room:balance:minus");
        }
        #endregion
        #region "Bass"
        public void User_BassSet(string userId, int bass)
        {
            // Bass follows the same user form, with the room token after the userId.
            SendMessage(userId + ":room:bass:set:" + bass.ToString());
        }
        public void User_BassSave(string userId, byte pos)
        {
            SendMessage(userId + ":room:bass:save:" + pos.ToString());
        }
        public void User_BassLoad(string userId, byte pos)
        {
            SendMessage(userId + ":room:bass:load:" + pos.ToString());
        }
        public void User_BassPlus(string userId)
        {
            SendMessage(userId + ":room:bass:plus");
        }
        public void User_BassMinus(string userId)
        {
            SendMessage(userId + ":room:bass:minus");
        }
        #endregion
        #region "Treble"
        public void User_TrebleSet(string userId, int treble)
        {
            // Treble follows the same user form, with the room token after the userId.
            SendMessage(userId + ":room:treble:set:" + treble.ToString());
        }
        public void User_TrebleSave(string userId, byte pos)
        {
            SendMessage(userId + ":room:treble:save:" + pos.ToString());
        }
        public void User_TrebleLoad(string userId, byte pos)
        {
            SendMessage(userId + ":room:treble:load:" + pos.ToString());
        }
        public void User_TreblePlus(string userId)
        {
            SendMessage(userId + ":room:treble:plus");
        }
        public void User_TrebleMinus(string userId)
        {
            SendMessage(userId + ":room:treble:minus");
        }
        #endregion
        #region "Mute"
        public void User_Mute(string userId, bool mute)
        {
            string muteText = "on";
            if (!mute)
                muteText = "off";

            // User_Mute("u1", true) sends u1:room:mute:on; User_MuteToggle sends toggle instead of
            // an explicit state.
            SendMessage(userId + ":room:mute:" + muteText);
        }
        public void User_MuteToggle(string userId)
        {
            SendMessage(userId + ":room:mute:toggle");
        }
        #endregion
        #endregion
    }
}
