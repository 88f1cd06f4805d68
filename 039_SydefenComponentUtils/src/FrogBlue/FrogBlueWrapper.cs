/*
 * Drives a serial-attached stick that exchanges newline-terminated JSON text. Commands go out
 * through SendCommand, and replies come back through the port's DataReceived handler, which passes
 * them over in shared fields. SendCommand sets _responseAwaited and _responseAwaitedHeader under
 * awaitedLock, writes the command, then polls _receivedData until the handler fills it or the
 * configured timeout passes. The handler treats lines starting with the armed header as the reply
 * and gathers them until one ends with "}"; every other line is raised through OnMessageReceived
 * as a possible status message. Init must succeed before any send, and Close detaches and releases
 * the port.
 */
using Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response_Old;
using Sydefen.ComponentUtils.FrogBlue.Responses.Messages_Response;
using Sydefen.ComponentUtils.FrogBlue.Responses.Project_Response;
using Sydefen.ComponentUtils.FrogBlue.Responses.Rooms_Response;
using Sydefen.ComponentUtils.FrogBlue.Responses.StatusMessage;
using Sydefen.ComponentUtils.FrogBlue.Responses.Types_Response;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Sydefen.ComponentUtils.FrogBlue
{
    public class FrogBlueWrapper
    {
        /// <summary>
        /// Raised from the SerialPort DataReceived handler, which runs on a secondary thread, so
        /// subscribers are not called on the thread that sent the command; it carries unsolicited
        /// lines and also the final line of each completed reply.
        /// </summary>
        public event FrogBlueMessageReceivedDelegate OnMessageReceived;

        /// <summary>
        /// Supplies the port name, baud rate, stop bits and parity used by Init, plus AnswerTimeout
        /// and WaitForCommandResponse, which are read on every send.
        /// </summary>
        Definitions.FrogBlue.ConnectionConfig Connection;
        private bool _waitForCommandResponse = true;
        /// <summary>
        /// True while SendCommand waits for a reply; the handler clears it once a reply line ending
        /// in "}" arrives, and SendCommand clears it again when it stops waiting.
        /// </summary>
        private bool _responseAwaited = false;
        /// <summary>
        /// Prefix that marks the awaited reply, compared case-insensitively against each trimmed
        /// line; when empty, any line starting with "{" counts.
        /// </summary>
        private string _responseAwaitedHeader = "";
        /// <summary>
        /// Completed reply handed from the handler to the polling loop in SendCommand; an empty
        /// string means nothing has arrived yet.
        /// </summary>
        private string _receivedData = "";

        /// <summary>
        /// Held for the whole of SendCommand, so only one command at a time arms the shared reply
        /// fields and waits.
        /// </summary>
        object awaitedLock = new object();

        public FrogBlueWrapper(Definitions.FrogBlue.ConnectionConfig connection)
        {
            Connection = connection;
        }

        
        SerialPort _communicationPort;

        /// <summary>
        /// Detaches the handler before closing so no late events fire, and sets the field to null
        /// so SendCommand then reports the port as not open and a second Close does nothing.
        /// </summary>
        public void Close()
        {
            if (_communicationPort != null)
            {
                _communicationPort.DataReceived -= _communicationPort_DataReceived;
                _communicationPort.Close();
                _communicationPort = null;
            }
        }

        /// <summary>
        /// Opens the port, then runs three commands in order: EnableMessages(true), CheckStick to
        /// confirm the stick answers a project query, and finally EnableStatusMessages with the
        /// caller's choice. Returns false with error set by the first step that fails; an exception
        /// while building or opening the port becomes "Error opening Port: " plus its message.
        /// </summary>
        public bool Init(bool enableStatusMessages, out string error)
        {
            bool result = false;
            error = "";

            try
            {
                _communicationPort = new SerialPort(Connection.Serial_ComPort);
                _communicationPort.BaudRate = GetBaudRate(Connection.Serial_BaudRate);
                _communicationPort.StopBits = GetStopBits(Connection.Serial_StopBits);
                // DataBits and Handshake are not set, so the SerialPort defaults apply to them.
                _communicationPort.Parity = GetParityString(Connection.Serial_Parity);
                // Attached before Open, so data the stick sends straight after opening already
                // reaches the handler.
                _communicationPort.DataReceived += _communicationPort_DataReceived;
                _communicationPort.Open();
                if (_communicationPort.IsOpen == true)
                {
                    //enable message for check command
                    if (EnableMessages(true, out error))
                    {
                        //now check the plugin for command response
                        if (CheckStick(out error))
                        {
                            //ok so set it back to user input
                            result = EnableStatusMessages(enableStatusMessages, out error);
                        }
                    }
                }
                else
                {
                    error = "com port not open.";
                }
            }
            catch (Exception ex)
            {
                error = "Error opening Port: " + ex.Message;
            }
            // Any failed step closes the port again and swallows errors from Close; the field
            // still refers to the closed port, so later sends report it as not open.
            if (result == false)
            {
                if (_communicationPort != null)
                {
                    try
                    {
                        _communicationPort.Close();
                    }
                    catch { }
                }
            }

            return result;
        }

        /// <summary>
        /// Drains everything currently readable, splits it into lines on '\n', and routes each
        /// non-empty line either into the awaited reply or out as a status message.
        /// </summary>
        private void _communicationPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string responseData = "";
            SerialPort port = (SerialPort)sender;
            try
            {
                // Keeps reading while bytes remain, pausing 50 ms between reads so the rest of a
                // reply still in transit can join this batch; a read error ends the loop and keeps
                // what was already read.
                while (port.BytesToRead > 0)
                {
                    responseData += port.ReadExisting();
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch { }
            string[] lines = responseData.Split('\n');
            
            // Declared outside the loop, so once a line matches the header every later line of
            // this batch is appended as well, until one ends with "}". This lets a reply span
            // several lines.
            bool responseHeaderIdentified = false;
            string buildUpReceivedData = "";

            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    try
                    {
                        // Used only for matching, which is therefore case-insensitive and ignores
                        // surrounding whitespace; the untrimmed line is what gets stored and
                        // raised.
                        var trimmedString = line.Trim().ToLower();
                        bool processed = false;
                        if (_responseAwaited)
                        {
                            if (!string.IsNullOrEmpty(_responseAwaitedHeader))
                            {
                                if (trimmedString.StartsWith(_responseAwaitedHeader.ToLower()))
                                {
                                    responseHeaderIdentified = true;
                                }
                            }
                            else
                            {
                                if (trimmedString.StartsWith("{"))
                                {
                                    responseHeaderIdentified = true;
                                }
                            }
                            if (responseHeaderIdentified)
                            {
                                processed = true;
                                // Only the trailing '\r' of a CRLF line is dropped, and the pieces
                                // are joined with no separator: the lines {"rooms":[ and "a"]}
                                // become {"rooms":["a"]}.
                                buildUpReceivedData += line.TrimEnd('\r');
                                if (trimmedString.EndsWith("}"))
                                {
                                    // Publishing the reply and clearing _responseAwaited ends
                                    // matching, so any later lines in the same batch fall through
                                    // to status handling.
                                    _receivedData = buildUpReceivedData;
                                    _responseAwaited = false;
                                    OnMessageReceived?.Invoke(new FrogBlueMessageReceivedEventArgs(){Message = line});
                                }
                            }
                        }
                        // Reached for every line not taken as part of a reply, which means every
                        // line when no reply is awaited.
                        if (!processed)
                        {
                            //status message
                            StatusMessage statusMessageObject = null;
                            try
                            {
                                // A line that does not parse leaves statusMessageObject null, but
                                // the event is still raised with the raw line.
                                statusMessageObject = StatusMessage.FromJson(line);
                            }
                            catch { }
                            OnMessageReceived?.Invoke(new FrogBlueMessageReceivedEventArgs(){Message = line, statusMessageObject = statusMessageObject});
                        }
                    }
                    catch { }
                }
            }
        }


        //*** sending functions
        public bool SendShutterMessage(string message, string room, int? pos, int? slats, out string sentMessage, out string error)
        {
            bool result = false;
            error = "";

            // Builds the JSON by hand. The message text replaces the placeholder verbatim, and
            // room, pos and slats are added only when given: "up", "Office", 50, null gives
            // {"Msg":"up","room":"Office","pos":50}.
            sentMessage = "{\"Msg\":\"###MESSAGE###\"".Replace("###MESSAGE###", message);
            if (!string.IsNullOrEmpty(room))
            {
                sentMessage += ",\"room\":\"" + room + "\"";
            }
            if (pos != null)
            {
                sentMessage += ",\"pos\":" + pos.Value.ToString();
            }
            if (slats != null)
            {
                sentMessage += ",\"slats\":" + slats.Value.ToString();
            }
            sentMessage += "}";


            string response;
            // When no wait is configured, there is no reply to check, so the written command
            // counts as success.
            if (SendCommand(sentMessage, Connection.WaitForCommandResponse, "{\"msg\"", out response, out error))
            {
                result = !Connection.WaitForCommandResponse;
                try
                {
                    // Without waiting, response is the text "not waiting for answer". It fails to
                    // parse, the catch keeps the preset true, and error still holds that text. A
                    // waited reply that fails to parse leaves false with error empty.
                    CommandResponse_Old answer = CommandResponse_Old.FromJson(response);
                    // A reply counts as success only when its message equals "ok" ignoring case;
                    // an error field in the reply is copied to error either way.
                    if (answer?.Message != null && answer.Message.ToLower() == "ok")
                    {
                        result = true;
                    }
                    if (answer?.Error != null)
                    {
                        error = answer.Error;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// Builds and sends a switching command the same way SendShutterMessage does, with on and
        /// bright in place of pos and slats, and judges the reply by the same "ok" rule.
        /// </summary>
        public bool SendMessage(string message, string room, bool? on, int? val, out string sentMessage, out string error)
        {
            bool result = false;
            error = "";

            sentMessage = "{\"Msg\":\"###MESSAGE###\"".Replace("###MESSAGE###", message);
            if (!string.IsNullOrEmpty(room))
            {
                sentMessage += ",\"room\":\"" + room + "\"";
            }
            // A given on adds "on":true or "on":false. A given val adds "on":true followed by
            // "bright": "dim", "Hall", null, 80 gives
            // {"Msg":"dim","room":"Hall","on":true,"bright":80}.
            if (on != null)
            {
                if (on.Value == true)
                {
                    sentMessage += ",\"on\":true";
                }
                else
                {
                    sentMessage += ",\"on\":false";
                }
            }
            if (val != null)
            {
                // val is cast to byte before formatting; values from 0 to 255 are sent as given.
                sentMessage += ",\"on\":true,\"bright\":" + ((byte)val.Value).ToString();
            }
            sentMessage += "}";


            string response;
            if (SendCommand(sentMessage, Connection.WaitForCommandResponse, "{\"msg\"", out response, out error))
            {
                result = !Connection.WaitForCommandResponse;
                try
                {
                    CommandResponse_Old answer = CommandResponse_Old.FromJson(response);
                    if (answer?.Message != null && answer.Message.ToLower() == "ok")
                    {
                        result = true;
                    }
                    if (answer?.Error != null)
                    {
                        error = answer.Error;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// enables event messages for 433
        /// </summary>
        /// <param name="enable">enable event messages for 433 messages</param>
        /// <param name="error">error</param>
        /// <returns>true if OK</returns>
        public bool EnableMessages(bool enable, out string error)
        {
            bool result = false;
            error = "";

            string enableString = enable ? "true" : "false";
            string response;

            // Sends {"cmd":"msgenable","enable":true} or false, and waits for a line starting with
            // {"msgEnabled" only when the config asks for waiting.
            if (SendCommand("{\"cmd\":\"msgenable\",\"enable\":" + enableString + "}", Connection.WaitForCommandResponse, "{\"msgEnabled\"", out response, out error))
            {
                // Without waiting, any written command is success. With waiting, the reply must
                // equal {"msgEnabled":true} or false exactly, so extra spaces or different casing
                // fail.
                result = !Connection.WaitForCommandResponse || response.Equals("{\"msgEnabled\":" + enableString + "}");
            }

            if (!result)
            {
                // The prefix goes in front of whatever error SendCommand left, which is empty when
                // a reply arrived but did not match.
                error = "Error setting messages: " + error;
            }

            return result;
        }

        /// <summary>
        /// enables status messages for frog light state messages
        /// </summary>
        /// <param name="enable">enable status messages</param>
        /// <param name="error">error</param>
        /// <returns>true if OK</returns>
        public bool EnableStatusMessages(bool enable, out string error)
        {
            bool result = false;
            error = "";

            string enableString = enable ? "true" : "false";
            string response;

            // Same handshake as EnableMessages, using statusenable and requiring the reply
            // {"statusEnabled":true} or false.
            if (SendCommand("{\"cmd\":\"statusenable\",\"enable\":" + enableString + "}", Connection.WaitForCommandResponse, "{\"statusEnabled\"", out response, out error))
            {
                result = !Connection.WaitForCommandResponse || response.Equals("{\"statusEnabled\":" + enableString + "}");
            }

            if (!result)
            {
                error = "Error setting status messages: " + error;
            }

            return result;
        }

        /// <summary>
        /// get general information about the FrogLink
        /// </summary>
        /// <param name="project">project containing the device information</param>
        /// <param name="error">error</param>
        /// <returns>true if OK</returns>
        public bool GetProject(out ProjectResponse project, out string error)
        {
            bool result = false;
            error = "";
            project = null;

            string response;
            // Always waits for the reply, whatever WaitForCommandResponse says. Success needs a
            // parsed reply with a non-null project field; otherwise project stays null.
            if (SendCommand("{\"cmd\":\"project\"}", true, "{\"project\"", out response, out error))
            {
                try
                {
                    ProjectResponse answer = ProjectResponse.FromJson(response);
                    if (answer?.Project != null)
                    {
                        project = answer;
                        result = true;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// get configured rooms
        /// </summary>
        /// <param name="rooms">output rooms list</param>
        /// <param name="error">error</param>
        /// <returns>true if OK</returns>
        public bool GetRooms(out List<string> rooms, out string error)
        {
            bool result = false;
            error = "";
            // Starts as an empty list, so callers get an empty list rather than null on failure.
            rooms = new List<string>();

            string response;
            // Always waits; the header {"rooms" matches the reply case-insensitively.
            if (SendCommand("{\"cmd\":\"rooms\"}", true, "{\"rooms\"", out response, out error))
            {
                try
                {
                    RoomsResponse answer = RoomsResponse.FromJson(response);
                    if (answer?.Rooms != null)
                    {
                        rooms = answer.Rooms.ToList();
                        result = true;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// get messages from room
        /// </summary>
        /// <param name="messages">output messages list</param>
        /// <param name="error">error</param>
        /// <returns>true if okay</returns>
        public bool GetMessages(out List<string> messages, out string error)
        {
            bool result = false;
            error = "";
            messages = new List<string>();

            string response;
            // The header {"message matches replies starting with either {"message" or {"messages".
            if (SendCommand("{\"cmd\":\"messages\"}", true, "{\"message", out response, out error))
            {
                try
                {
                    // Strips carriage returns, newlines and the literal text <\n>, then renames
                    // {"message" to {"messages" so the reply maps onto Messages:
                    // {"message":["a<\n>"]} becomes {"messages":["a"]}. Replace changes every
                    // occurrence, not only the leading one.
                    response = response.Replace("\r", "").Replace("\n", "").Replace("<\\n>", "");
                    if (response.StartsWith("{\"message\""))
                    {
                        response = response.Replace("{\"message\"", "{\"messages\"");
                    }

                    MessagesResponse answer = MessagesResponse.FromJson(response);
                    if (answer?.Messages != null)
                    {
                        messages = answer.Messages.ToList();
                        result = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// get known device types of the stick or from defined room
        /// </summary>
        /// <param name="types">output types list</param>
        /// <param name="error">error</param>
        /// <param name="room">if room is defined, only types of the rooms will be populated</param>
        /// <returns>true if okay</returns>
        public bool GetTypes(out List<string> types, out string error, string room = "")
        {
            bool result = false;
            error = "";
            types = new List<string>();

            // room is inserted verbatim, so "Kitchen" gives {"cmd":"types","room":"Kitchen"}; an
            // empty room sends the command without a room key.
            string command = "{\"cmd\":\"types\"";
            if (!string.IsNullOrEmpty(room))
            {
                command += ",\"room\":\"" + room + "\"";
            }
            command += "}";

            string response;
            // Always waits; the header {"type matches a reply starting with {"types".
            if (SendCommand(command, true, "{\"type", out response, out error))
            {
                try
                {
                    TypesResponse answer = TypesResponse.FromJson(response);
                    if (answer?.Types != null)
                    {
                        types = answer.Types.ToList();
                        result = true;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// sends a single text string command to the frog light and waits depending on _waitForCommandResponse (adjustable in xml config) either for physical answered data or not
        /// </summary>
        /// <param name="command">command string</param>
        /// <param name="waitForAnswer">true, if waiting till timeout and function waits for line returned else function writes data and returns true</param>
        /// <param name="response">response message</param>
        /// <param name="error">error</param>
        /// <returns>true if okay</returns>
        private bool SendCommand(string command, bool waitForAnswer, string responseHeader, out string response, out string error)
        {
            bool result = false;
            response = error = "";

            // Nothing is written when the port is missing or closed; result stays false and error
            // says the port is not open.
            if (_communicationPort != null && _communicationPort.IsOpen)
            {
                // Emptied before the write, so the polling loop below only sees data the handler
                // stores after this point.
                _receivedData = "";
                lock (awaitedLock)
                {
                    try
                    {
                        // Setting the flags before the write means the handler already expects the
                        // reply when it arrives. With waitForAnswer false, every incoming line is
                        // treated as a status message.
                        _responseAwaited = waitForAnswer;
                        _responseAwaitedHeader = responseHeader;
                        // Each command ends with a single '\n'.
                        _communicationPort.Write(command + "\n");

                        if (waitForAnswer)
                        {
                            // Environment.TickCount counts milliseconds. The loop polls every 50
                            // ms until _receivedData is filled or Utils.TimeFunctions reports that
                            // the configured AnswerTimeout has elapsed.
                            int startTimeOut = Environment.TickCount;
                            bool isTimeout = true;
                            // wait till max timeout if line is not exicted
                            while (Utils.TimeFunctions.IsTimeoutEllapsed(startTimeOut, Connection.AnswerTimeout) == false)
                            {
                                if (!string.IsNullOrEmpty(_receivedData))
                                {
                                    isTimeout = false;
                                    response = _receivedData;
                                    // Cleared after reading, so the next command starts without a
                                    // stale reply.
                                    _receivedData = "";
                                    result = true;
                                    break;
                                }
                                System.Threading.Thread.Sleep(50);
                            }
                            if (isTimeout)
                            {
                                error = "Timeout sending command";
                            }
                        }
                        else
                        {
                            // Not waiting counts as success at once. Both response and error carry
                            // the text "not waiting for answer", which callers either ignore or
                            // fail to parse.
                            result = true;
                            response = "not waiting for answer";
                            error = "not waiting for answer";
                        }
                    }
                    catch { }

                    // Reset after every attempt, including timeouts and exceptions, so unsolicited
                    // lines go back to status handling. An exception from Write leaves result
                    // false and error empty.
                    _responseAwaited = false;
                }
            }
            else
            {
                error = "communication port is not open.";
            }
            return result;
        }

        /// <summary>
        /// connects to the stick and checks whether the FrogPlugin responds
        /// </summary>
        /// <param name="error">error</param>
        /// <returns>true if stick is plugged in correctly</returns>
        public bool CheckStick(out string error)
        {
            // Uses a project query as the presence test: it passes only if a project reply with a
            // non-null project field arrives within the timeout, and the returned data is
            // discarded.
            bool result = GetProject(out ProjectResponse projectInfo, out error);
            if (!result)
            {
                error = "Error checking stick: " + error;
            }

            return result;
        }

        private int GetBaudRate(Definitions.FrogBlue.BaudRates baudRate)
        {
            // Any unmatched value falls back to 19200.
            int baudRateInt = 19200;
            switch (baudRate)
            {
                case Definitions.FrogBlue.BaudRates.baud_2400:
                    baudRateInt = 2400;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_4800:
                    baudRateInt = 4800;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_9600:
                    baudRateInt = 9600;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_19200:
                    baudRateInt = 19200;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_38400:
                    baudRateInt = 38400;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_57600:
                    baudRateInt = 57600;
                    break;
                case Definitions.FrogBlue.BaudRates.baud_115200:
                    baudRateInt = 115200;
                    break;
                default:
                    break;
            }
            return baudRateInt;
        }

        private StopBits GetStopBits(Definitions.FrogBlue.StopBits stopBits)
        {
            // Any value other than Two maps to StopBits.One.
            var stopBit = StopBits.One;
            switch (stopBits)
            {
                case Definitions.FrogBlue.StopBits.One:
                    stopBit = StopBits.One;
                    break;
                case Definitions.FrogBlue.StopBits.Two:
                    stopBit = StopBits.Two;
                    break;
                default:
                    break;
            }
            return stopBit;
        }

        private Parity GetParityString(Definitions.FrogBlue.Parity parity)
        {
            // Any value other than Even or Odd maps to Parity.None.
            Parity parityEnum = Parity.None;

            switch (parity)
            {
                case Definitions.FrogBlue.Parity.Even:
                    parityEnum = Parity.Even;
                    break;
                case Definitions.FrogBlue.Parity.None:
                    parityEnum = Parity.None;
                    break;
                case Definitions.FrogBlue.Parity.Odd:
                    parityEnum = Parity.Odd;
                    break;
                default:
                    break;
            }

            return parityEnum;
        }
    }


    /// <summary>
    /// statusMessageObject is set only for lines outside an awaited reply that parse as a status
    /// message; for a completed reply, Message holds only its last line.
    /// </summary>
    public class FrogBlueMessageReceivedEventArgs : EventArgs
    {
        public string Message;
        public StatusMessage statusMessageObject;
    }
}
