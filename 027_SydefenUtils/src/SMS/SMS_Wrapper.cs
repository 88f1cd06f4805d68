/*
 * Drives a GSM modem over a serial port with AT commands. Init opens the port, hooks the
 * DataReceived handler and switches the modem to text format. The handler only signals an
 * AutoResetEvent. ExecCommandAndReadResponse writes a command and relies on ReadResponse, which
 * waits on that event and gathers text until a final OK, a "> " prompt, an ERROR line or a
 * timeout. The public operations lock smsBlock, so one command sequence runs at a time. Monitor
 * locks are re-entrant, which lets SendSMS and ReadAllSMS call SetMessageFormat while already
 * holding the lock. smsBlock is created in Init, so Init must run before any locking method;
 * locking a null object throws.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using Sydefen.Utils.SMS.SMSPDULib;

namespace Sydefen.Utils.SMS
{
    /// <summary>
    /// Holds one port at a time. Calling Init again closes the previous port and replaces the port,
    /// the event and the lock object.
    /// </summary>
    public class SMS_Wrapper
    {
        /// <summary>
        /// Null before Init and after Close. ExecCommandAndReadResponse checks it and fails with an
        /// error text instead of writing.
        /// </summary>
        private SerialPort _Port;

        /// <summary>
        /// Set by the DataReceived handler on the port's event thread and waited on by ReadResponse
        /// on the caller's thread. Several arrivals before a wait collapse into one signal, which
        /// is why ReadResponse takes everything buffered with ReadExisting.
        /// </summary>
        private AutoResetEvent autoResetEventDataReceived;

        /// <summary>
        /// Default number of tries per command, used when ExecCommandAndReadResponse gets
        /// sendAttempts 0. It is also the outer loop bound in CheckHW.
        /// </summary>
        int _SEND_ATTEMPTS = 2;

        /// <summary>
        /// Per-wait timeout in milliseconds, used by ReadResponse when it is passed -1.
        /// </summary>
        int _Timeout = 1000;

        /// <summary>
        /// Lock object shared by all modem operations except ExecCommandAndReadResponse,
        /// ReadResponse and ParseMessages, which expect their callers to hold it when needed.
        /// </summary>
        private object smsBlock;

        /// <summary>
        /// Raised with a null argument when a command throws and the port is then found missing or
        /// closed.
        /// </summary>
        public event PortClosedDelegate OnPortClosed;

        // initialize SerialPort
        public bool Init(string port, int baud, int timeout, int sendAttempts, out String error)
        {
            // set property settings
            if (sendAttempts > 0)
            {
                // Only positive values replace the current count; 0 or a negative value keeps the
                // previous one, which is 2 initially.
                _SEND_ATTEMPTS = sendAttempts;
            }

            // init mutex
            smsBlock = new object();

            // A timeout of 0 becomes 500 ms. Other values, including -1, are passed on unchanged.
            if (timeout == 0)
            {
                timeout = 500;
            }

            // Stays false unless Open succeeds. A failure to set text format later does not change
            // it; it only extends the error text.
            bool result = false;
            error = "";

            // save timeout
            _Timeout = timeout;

            // Re-initialising first closes the old port and event and unsubscribes the handler, so
            // no handler is left attached to a stale port.
            if (_Port != null)
            {
                Close();
            }
            // A fresh SerialPort is built on every call rather than reconfiguring the old one.
            _Port = new SerialPort();

            // register port events
            _Port.DataReceived += _Port_DataReceived;

            // set serial port configurations
            _Port.PortName = port;
            // 8 data bits, no parity and one stop bit are fixed; only the port name and baud rate
            // come from the caller.
            _Port.BaudRate = baud;
            _Port.StopBits = StopBits.One;
            _Port.DataBits = 8;
            _Port.Parity = Parity.None;
            // ISO-8859-1 maps each byte 0 to 255 to the character with the same code, so raw GSM
            // alphabet bytes survive as single characters for the replacements in ReadAllSMS.
            _Port.Encoding = Encoding.GetEncoding("iso-8859-1");

            // These timeouts bound blocking reads and writes on the port. ReadResponse's waits use
            // the separate timeout stored in _Timeout.
            _Port.ReadTimeout = timeout;
            _Port.WriteTimeout = timeout;

            try
            {
                // The event is created before Open, so data arriving right after the port opens
                // already has an event to signal.
                autoResetEventDataReceived = new AutoResetEvent(false);
                _Port.Open();

                // DTR and RTS are raised only after Open succeeds; setting them earlier would not
                // reach the line.
                _Port.DtrEnable = true;
                _Port.RtsEnable = true;

                // The method's success is taken from IsOpen at this point, before any modem
                // command has been tried.
                result = _Port.IsOpen;

                string answer;
                // SetMessageFormat locks smsBlock, which is why smsBlock is assigned earlier in
                // this method. Its error output replaces the empty error set above.
                if (!(SetMessageFormat(MessageFormat.Text, out answer, out error)))
                {
                    error += " -> Error setting text message format to text mode.";
                }
            }
            catch(Exception e)
            {
                // If Open throws, result is still false and the exception text is the only error
                // returned.
                error = e.Message;
            }

            return result;
        }

        // close port again
        public void Close()
        {
            try
            {
                // Closing the event disposes it, but the field keeps the reference. The next Init
                // creates a new event.
                if (autoResetEventDataReceived != null)
                {
                    autoResetEventDataReceived.Close();
                }

                if (_Port != null)
                {
                    // The handler is detached before closing, so no further signals reach the
                    // closed event.
                    _Port.DataReceived -= _Port_DataReceived;
                    _Port.Close();
                    // With the field null, later commands fail at once with "port is not
                    // initialized" until Init runs again.
                    _Port = null;
                }
            }
            catch (Exception e)
            {
                // Any failure while closing reaches the caller. This includes the call made from
                // ExecCommandAndReadResponse's catch block.
                throw e;
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread. It only signals the waiting reader; all reading
        /// happens in ReadResponse on the caller's thread.
        /// </summary>
        void _Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Only character arrivals count; end-of-file notifications do not wake
                // ReadResponse.
                if (e.EventType == SerialData.Chars)
                {
                    if (autoResetEventDataReceived != null)
                    {
                        autoResetEventDataReceived.Set();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here because nothing on the event thread could handle
                // them.
                Definitions.SimpleTrace.Error("SMS_Wrapper _Port_DataReceived() Exception: " + ex.Message);
            }
        }

        // executed the actual command
        public bool ExecCommandAndReadResponse(string command, out string response, bool okExpected, out string error, int timeout = -1, bool addCR = true, int sendAttempts = 0)
        {
            // A value of 0 means the instance default. Because the loop below is a do-while, any
            // value of 1 or less gives exactly one write.
            if (sendAttempts == 0)
            {
                sendAttempts = this._SEND_ATTEMPTS;
            }

            response = "";
            error = "";
            // Reassigned at the start of every attempt. The initial true matters only if the port
            // is null, and in that case the method returns false anyway.
            bool result = true;    // optimistic as we are
            // make sure the port is open before writing to it
            if (_Port == null)
            {
                error = "port is not initialized (null).";
                return false;
            }

            try
            {
                // Counts writes. The loop runs at least once and stops at the first good reply or
                // after sendAttempts tries; for example, the default 2 gives at most two writes
                // with one 500 ms pause between them.
                int attempt = 0;

                do
                {
                    if (attempt != 0)
                    {
                        // The pause comes only before a retry, never before the first write.
                        Thread.Sleep(500);
                    }
                    attempt++;
                    // Each attempt is judged only on its own reply, so a failure in an earlier
                    // attempt does not stick.
                    result = true;    // each attempt is judged on its own reply


                    // Both buffers are cleared, so leftover bytes from an earlier command are
                    // neither sent nor counted as part of this reply.
                    _Port.DiscardOutBuffer();
                    _Port.DiscardInBuffer();


                    // set to false first (we are waiting for a data received event) - the event will set it to true:
                    autoResetEventDataReceived.Reset();

                    // sending the command is done synchronously:
                    if (addCR)
                    {
                        // A carriage return ends a normal AT command line. Message bodies are sent
                        // with addCR false because they end with Ctrl-Z instead.
                        _Port.Write(command + "\r");
                    }
                    else
                    {
                        _Port.Write(command);
                    }

                    // ReadResponse may return partial text. Any error it reports is replaced below
                    // if the attempt is judged a failure.
                    response = this.ReadResponse(out error, timeout);

                    // An empty reply, or one containing ERROR anywhere, fails the attempt whatever
                    // okExpected says.
                    if (response.Length == 0 || response.Contains("ERROR"))
                    {
                        result = false;
                    }

                    // With okExpected false, any non-empty reply without ERROR passes. For
                    // example, the "\r\n> " prompt after AT+CMGS passes, while with okExpected
                    // true only a reply containing "\r\nOK\r\n" passes.
                    if (okExpected)
                    {
                        if (!(response.Contains("\r\nOK\r\n")))
                        {
                            result = false;
                        }
                    }
                } while (!result && attempt < sendAttempts);

                if (!result)
                {
                    // This replaces any message from ReadResponse, so a timeout and an ERROR reply
                    // produce the same error text.
                    error = "None or no valid OK response received";

                    Definitions.SimpleTrace.Error("SMS_Wrapper ExecCommandAndReadResponse() Command " + command + " failed -> attempt number " + attempt.ToString() + " of " + sendAttempts.ToString());
                }
            }
            catch (Exception e)
            {
                // Write timeouts and I/O failures from the port end all retries at once and land
                // here with result false.
                error = e.Message;
                result = false;

                // The port is torn down only when it is already gone or closed. After this,
                // commands fail fast until Init is called again.
                if (this._Port == null || this._Port.IsOpen == false)
                {
                    if (OnPortClosed != null)
                    {
                        // Subscribers get null as the argument and must not rely on it.
                        OnPortClosed(null);
                    }

                    this.Close();
                }
            }

            return result;
        }

        // reads the modem response after the command was executed
        public string ReadResponse(out string error, int timeout = -1)
        {
            // -1 selects the stored default. The timeout applies to each wait, not to the whole
            // reply: every arriving chunk starts a fresh wait, so a slow, steady stream can take
            // longer than the timeout in total.
            if (timeout == -1)
            {
                timeout = _Timeout;
            }
            error = "";

            string response = string.Empty;
            try
            {
                // Loops until one of three stops: the text ends with the OK line or the "> "
                // prompt; it contains ERROR and ends with CRLF; or a wait times out. For example,
                // "AT\r\r\nOK\r\n" stops on the first chunk that completes it.
                do
                {
                    // False means no data arrived within the timeout since the last chunk.
                    if (autoResetEventDataReceived.WaitOne(timeout, false))
                    {
                        // ReadExisting drains everything buffered, so chunks that arrived together
                        // under one signal are all appended here.
                        string tempResponse = _Port.ReadExisting();
                        response += tempResponse;
                        if (response.EndsWith("\r\nOK\r\n") || response.EndsWith("\r\n> "))
                        {
                            break;
                        }
                        else if (response.Contains("ERROR"))
                        {
                            // Once ERROR has been seen, reading goes on until the line ends, so
                            // error text after the word is read in full.
                            if (response.EndsWith("\r\n"))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A timeout after some data was received returns that partial text with no
                        // error. The caller decides whether it is good enough.
                        if (response.Length == 0)
                        {
                            error = "no data received";
                        }
                        break;
                    }
                } while (true);
            }
            catch (Exception e)
            {
                // Failures such as waiting on a disposed event are reported as error text, and
                // whatever was read so far is still returned.
                error = e.Message;
            }

            return response;
        }



        // check if interface is available
        public bool CheckHW(out String error)
        {
            bool result = false;
            error = "";

            // The lock is taken outside the try block, so calling this before Init throws to the
            // caller instead of being logged.
            lock (this.smsBlock)
            {
            
                try
                {
                    string response;

                    // The retries nest. Each of the up to _SEND_ATTEMPTS outer rounds calls
                    // ExecCommandAndReadResponse, which itself tries up to _SEND_ATTEMPTS times,
                    // so the default of 2 gives up to four "AT" writes.
                    int attempt = 0;
                    
                    do
                    {
                        if (attempt > 0)
                        {
                            Thread.Sleep(500);
                        }

                        attempt++;

                        // Timeout -1 uses _Timeout and sendAttempts 0 uses the instance default.
                        // okExpected true requires the full OK line.
                        result = this.ExecCommandAndReadResponse("AT", out response, true, out error, -1, true, 0);
                        if (!(response.Contains("OK")))
                        {
                            result = false;
                        }

                        if (result == false)
                        {
                            // Failed rounds are reported on the console, not through SimpleTrace.
                            Console.WriteLine("SMS CheckHW() failed -> attempt number " + attempt.ToString());
                        }

                    } while (!result && attempt < this._SEND_ATTEMPTS);
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper CheckHW() Exception: " + e.Message);
                }
                
            }

            return result;
        }

        // check if interface is available and GSM Service connected
        public NetworkState NetworkState()
        {
            // Stays Unknown when the command fails, when the reply has no CREG field, or when the
            // status number is outside 0 to 5.
            NetworkState nwState = Utils.SMS.NetworkState.Unknown;

            lock (this.smsBlock)
            {

                try
                {
                    string errorOut, statusOut;
                    // A typical reply is "\r\n+CREG: 0,1\r\n\r\nOK\r\n". Taking the text from
                    // "CREG:" to the first '\r' gives "CREG: 0,1". Splitting on ',' gives "1" as
                    // the second field, which maps to ConnectedHomeNetwork. Extra fields after the
                    // status do not change the second field.
                    bool result = this.ExecCommandAndReadResponse("AT+CREG?", out statusOut, true, out errorOut, -1, true, 0);
                    if (result)
                    {
                        result = false;
                        if (statusOut.Contains("CREG:"))
                        {
                            int start = statusOut.IndexOf("CREG:");
                            string newReturn = statusOut.Substring(start, statusOut.Length - start);
                            string[] splitRet = newReturn.Split(new char[] { '\r' });
                            string[] splitLine = splitRet[0].Split(new char[] { ',' });
                            if (splitLine.Length >= 2)
                            {
                                int nw;
                                // The parsed number only selects the enum value; result is
                                // otherwise unused after this point.
                                result = int.TryParse(splitLine[1], out nw);
                                if (result)
                                {
                                    switch(nw)
                                    {
                                        case 0: nwState = Utils.SMS.NetworkState.NotConnectedNoSearch; break;
                                        case 1: nwState = Utils.SMS.NetworkState.ConnectedHomeNetwork; break;
                                        case 2: nwState = Utils.SMS.NetworkState.NotConnectedSearchInProgress; break;
                                        case 3: nwState = Utils.SMS.NetworkState.NotConnectedRefues; break;
                                        // Status 4 is mapped back to Unknown, the same as the
                                        // default.
                                        case 4: nwState = Utils.SMS.NetworkState.Unknown; break;
                                        case 5: nwState = Utils.SMS.NetworkState.ConnectedForeignNetwork; break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper NetworkState() Exception: " + e.Message);
                }

            }

            return nwState;
        }


        // check if interface is available
        public bool PinOk(out String answer, out String error)
        {
            error = answer = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {

                    // The command's success flag is ignored; only the reply text decides. "SIM
                    // PIN" is checked first, so a reply asking for the PIN is false, READY is
                    // true, and anything else, including no reply, is false.
                    this.ExecCommandAndReadResponse("AT+CPIN?", out answer, true, out error, -1, true, 0);
                    if (answer.Contains("SIM PIN"))
                    {
                        result = false;
                    }
                    else if (answer.Contains("READY"))
                    {
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper PinOk() Exception: " + e.Message);
                }
            }

            return result;
        }


        // check SIM pin
        public bool EnterPin(string pin, ref string answer, ref String error)
        {
            error = answer = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    // okExpected is false and each wait is 2000 ms, so success means a non-empty
                    // reply without ERROR. The PIN is appended unquoted.
                    result = this.ExecCommandAndReadResponse("AT+CPIN=" + pin, out answer, false, out error, 2000, true, 0);
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper EnterPin() Exception: " + e.Message);
                }
            }

            return result;
        }


        // set message format
        public bool SetMessageFormat(MessageFormat format, out string answer, out String error)
        {
            error = answer = "";
            bool result = false;

            lock (this.smsBlock)
            {
                try
                {
                    // The numeric value of the format enum is sent, for example AT+CMGF=1. The
                    // text depends on how MessageFormat numbers its members.
                    result = this.ExecCommandAndReadResponse("AT+CMGF=" + ((byte)format).ToString(), out answer, true, out error, -1, true, 0);
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper SetMessageFormat() Exception: " + e.Message);
                }
            }
            
            return result;
        }


        // set char set for test messages
        public bool SetCharacterSet(string charset, out string answer, out String error)
        {
            error = answer = "";
            bool result = false;

            lock (this.smsBlock)
            {
                try
                {
                    // The character set name is sent in double quotes, for example AT+CSCS="GSM"
                    // as ReadAllSMS uses.
                    result = this.ExecCommandAndReadResponse("AT+CSCS=\"" + charset + "\"", out answer, true, out error, -1, true, 0);
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper SetCharacterSet() Exception: " + e.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends a SMS.
        /// </summary>
        /// <param name="number">Receiver number.</param>
        /// <param name="text">Text to send as message.</param>
        /// <param name="messageFormat">Message format to use. Text or PDU.</param>
        /// <param name="retries">Number of retries when transmission fails.</param>
        /// <param name="answer">Answer of the device (response).</param>
        /// <param name="error">Error message if error occured.</param>
        /// <returns>Success of transmission.</returns>
        public bool SendSMS(string number, string text, MessageFormat messageFormat, int retries, ref string answer, ref String error)
        {
            bool result = false;
            answer = error = "";

            // Each round makes a full send, so retries 2 allows up to 3 rounds with 500 ms pauses.
            // Text mode also passes the default sendAttempts to each command, which can repeat
            // writes inside a round.
            int attempt = 0;

            lock (this.smsBlock)
            {
                try
                {
                    do
                    {
                        attempt++;

                        if (messageFormat == MessageFormat.Text)
                        {
                            string error2 = "";

                            // A failure to set the format is noted in error2 but does not stop the
                            // send.
                            if (!(this.SetMessageFormat(messageFormat, out answer, out error)))
                            {
                                error2 = "Error setting text message format to text mode. Continue to try to send SMS. ";
                            }

                            // -----------
                            // sending
                            result = this.ExecCommandAndReadResponse("AT+CMGS=\"" + number + "\"", out answer, false, out error, -1);
                            // AT+CMGS with the quoted number uses okExpected false, so the "> "
                            // prompt counts as success.
                            if (result)
                            {
                                // The body ends with Ctrl-Z (code 26) and no carriage return. Each
                                // wait is 10000 ms here instead of the default.
                                result = this.ExecCommandAndReadResponse(text + Char.ConvertFromUtf32(26), out answer, false, out error, 10000, false);
                                // The reply text overrides the command result: a final OK line
                                // means success, and an ERROR reply means failure, with the reply
                                // used as the error text if none was set.
                                if (answer.EndsWith("\r\nOK\r\n"))
                                {
                                    result = true;
                                }
                                else if (answer.Contains("ERROR"))
                                {
                                    result = false;
                                    if (String.IsNullOrEmpty(error))
                                    {
                                        error = answer;
                                    }
                                }
                            }
                            else
                            {
                                error += " -> Error setting receiver number.";
                            }

                            // The format warning, if any, is put in front of the final error text.
                            error = error2 + error;
                        }
                        // Sending in PDU mode
                        else if (messageFormat == Utils.SMS.MessageFormat.PDU)
                        {
                            string error2 = "";

                            if (!(this.SetMessageFormat(messageFormat, out answer, out error)))
                            {
                                error2 = "Error setting text message format to PDU mode. Continue to try to send SMS. ";
                            }

                            // Long texts are split by GetPDUList into several PDUs, each sent with
                            // its own AT+CMGS exchange below.
                            var smsMessage = new TextMessage();
                            smsMessage.DataEncoding = DataEncoding.Data7BitUmlautPatchForGSMCodepage;
                            smsMessage.Text = text;

                            var sendPdu = new SMSSubmit();
                            sendPdu.MessageToSend = smsMessage;
                            // With CreateValidityPeriod, five days is sent as the relative
                            // validity byte 5 + 166 = 171.
                            sendPdu.ValidityPeriod = new TimeSpan(5, 0, 0, 0);   // 5 days
                            sendPdu.PhoneNumber = number;

                            List<byte[]> messagesToSend = sendPdu.GetPDUList();

                            foreach (var itemToSend in messagesToSend)
                            {
                                // In PDU mode AT+CMGS takes the length without the service centre
                                // part. No SourceGatewayAddress is set, so that part is the single
                                // byte 0x00 and Length - 1 is exact. sendAttempts 1 gives a single
                                // write.
                                result = this.ExecCommandAndReadResponse("AT+CMGS=" + (itemToSend.Length - 1).ToString(), out answer, false, out error, -1, true, 1);
                                if (result)
                                {
                                    // Each byte becomes two uppercase hex digits, for example
                                    // {0x00, 0x31} becomes "0031".
                                    string item2 = this.BytesToHexString(itemToSend);
                                    // The loop goes on after a failed part. After the loop,
                                    // result, answer and error are those of the last part.
                                    result = this.ExecCommandAndReadResponse(item2 + Char.ConvertFromUtf32(26), out answer, false, out error, 10000, false, 1);
                                    if (answer.EndsWith("\r\nOK\r\n"))
                                    {
                                        result = true;
                                    }
                                    else if (answer.Contains("ERROR"))
                                    {
                                        result = false;
                                        if (String.IsNullOrEmpty(error))
                                        {
                                            error = answer;
                                        }
                                    }
                                }
                                else
                                {
                                    error += " -> Error setting receiver number.";
                                }

                                error = error2 + error;
                            }
                        }

                        // The pause comes only when another round will follow.
                        if (!result && attempt < retries + 1)
                        {
                            Thread.Sleep(500);
                        }
                    } while (!result && attempt < retries + 1);

                }
                catch (Exception e)
                {
                    // Exceptions are logged, and result keeps the value from the last step that
                    // completed.
                    Definitions.SimpleTrace.Error("SMS_Wrapper SendSMS() Exception: " + e.Message);
                }
            }

            return result;
        }


        /// <summary>
        /// Hex text of the bytes in order with no separators. An empty array gives an empty string.
        /// </summary>
        private string BytesToHexString(byte[] srcArray)
        {
            string result = string.Empty;
            foreach (var itemByte in srcArray)
            {
                result += itemByte.ToString("X2");
            }
            return result;
        }


        /// <summary>
        /// Reads all SMS from the device.
        /// </summary>
        /// <param name="messageFormat">The message format. Text or PDU.</param>
        /// <param name="messages">Received short messages.</param>
        /// <param name="answer">The answer of the device (response).</param>
        /// <param name="error">Error message is an error occured.</param>
        /// <returns>Success of the data reading.</returns>
        public bool ReadAllSMS(MessageFormat messageFormat, ref List<ShortMessage> messages, ref string answer, ref String error, SmsStorrage storage = SmsStorrage.AllMessages)
        {
            answer = error = "";
            // The caller's list is always replaced, so on failure it comes back empty rather than
            // unchanged.
            messages = new List<ShortMessage>();
            bool result = false;

            lock (this.smsBlock)
            {
                try
                {
                    // The port is set back to ISO-8859-1 so each received byte stays a single
                    // character for the GSM replacements below.
                    this._Port.Encoding = Encoding.GetEncoding("iso-8859-1");

                    string error2 = "";

                    if (!(this.SetMessageFormat(messageFormat, out answer, out error)))
                    {
                        error2 = "Error setting text message format to text mode. Continue to try to send SMS. ";
                    }

                    if (!(this.SetCharacterSet("GSM", out answer, out error)))
                    {
                        error2 = "Error setting char set. Continue to try to send SMS. ";
                    }

                    // AT+CPMS="SM" selects SIM storage before listing, with 2000 ms per wait.
                    if (!(this.ExecCommandAndReadResponse("AT+CPMS=\"SM\"", out answer, true, out error, 2000)))
                    {
                        error2 = "Error setting SIM storrage. Continue to try to send SMS. ";
                    }

                    // Text mode sends these quoted status names. PDU mode below sends the numeric
                    // enum value instead, for example AT+CMGL=4 if the chosen member has the value
                    // 4.
                    string storrage = "ALL";
                    switch (storage)
                    {
                        case SmsStorrage.AllMessages: storrage = "ALL"; break;
                        case SmsStorrage.ReceivedRead: storrage = "REC READ"; break;
                        case SmsStorrage.ReceivedUnread: storrage = "REC UNREAD"; break;
                        case SmsStorrage.StoredSent: storrage = "STO SENT"; break;
                        case SmsStorrage.StoredUnsent: storrage = "STO UNSENT"; break;
                    }

                    if (messageFormat == MessageFormat.Text)
                    {
                        // okExpected is false, so any non-empty reply without ERROR counts as a
                        // successful listing.
                        result = this.ExecCommandAndReadResponse("AT+CMGL=\"" + storrage + "\"", out answer, false, out error);
                    }
                    else if (messageFormat == Utils.SMS.MessageFormat.PDU)
                    {
                        result = this.ExecCommandAndReadResponse("AT+CMGL=" + ((byte)storage).ToString(), out answer, false, out error);
                    }
                    if (result)
                    {
                        // ParseMessages rethrows any exception. That exception is caught below, so
                        // messages then stays the empty list.
                        messages = this.ParseMessages(messageFormat, answer);

                        // convert GSM characters
                        foreach (var item in messages)
                        {
                            // Characters of the GSM default alphabet arrive as their raw code
                            // values and are mapped back; for example, code 0 becomes '@' and '['
                            // becomes 'Ä'.
                            char rs80 = (char)30;
                            char esc = (char)27;

                            item.Message = item.Message.Replace("" + (char)17, "_");
                            item.Message = item.Message.Replace("" + (char)2, "$");
                            item.Message = item.Message.Replace("\0", "@");
                            // The single-character mappings must run before the escape pairs. The
                            // escape pairs produce '[', ']', '{' and '}', and running them first
                            // would let the bracket and brace mappings turn those into umlauts.
                            item.Message = item.Message.Replace("[", "Ä");
                            item.Message = item.Message.Replace("\\", "Ö");
                            item.Message = item.Message.Replace("^", "Ü");
                            item.Message = item.Message.Replace("{", "ä");
                            item.Message = item.Message.Replace("|", "ö");
                            item.Message = item.Message.Replace("~", "ü");
                            item.Message = item.Message.Replace(rs80.ToString(), "ß");
                            // ESC (code 27) followed by a character marks the GSM extension table,
                            // so "ESC <" becomes '[' and the other pairs follow the same pattern.
                            item.Message = item.Message.Replace(esc + "<", "[");
                            item.Message = item.Message.Replace(esc + ">", "]");
                            item.Message = item.Message.Replace(esc + "(", "{");
                            item.Message = item.Message.Replace(esc + ")", "}");
                        }
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper ReadAllSMS() Exception: " + e.Message);
                }
            }

            return result;
        }

        // parse messages
        public List<ShortMessage> ParseMessages(MessageFormat messageFormat, string input)
        {
            List<ShortMessage> messages = new List<ShortMessage>();
            try
            {
                if (messageFormat == MessageFormat.Text)
                {
                    // Each match fills a ShortMessage from the +CMGL header fields in order:
                    // index, status, sender, the field stored as Alphabet, the timestamp, and the
                    // text after the CRLF.
                    var _Regex = new Regex("\\+CMGL: (\\d+),\"(.+)\",\"(.+)\",(.*),\"(.+)\"\\r\\n(.*)", RegexOptions.Singleline);
                    Match _Match = _Regex.Match(input);
                    while (_Match.Success)
                    {
                        ShortMessage message = new ShortMessage();
                        message.Index = _Match.Groups[1].Value;
                        message.Status = _Match.Groups[2].Value;
                        message.Sender = _Match.Groups[3].Value;
                        message.Alphabet = _Match.Groups[4].Value;
                        message.Sent = _Match.Groups[5].Value;
                        message.Message = _Match.Groups[6].Value;

                        messages.Add(message);

                        _Match = _Match.NextMatch();
                        Thread.Sleep(20);
                    }
                }
                else if (messageFormat == Utils.SMS.MessageFormat.PDU)
                {
                    // Splitting on "+CMGL" leaves each entry starting with ':', for example ":
                    // 1,0,,23\r\n<hex>\r\n". Any text before the first header does not start with
                    // ':' and is skipped.
                    string[] remove_cmgl = { "+CMGL" };
                    string[] lines = input.Split(remove_cmgl, StringSplitOptions.None);
                    foreach (var item in lines)
                    {
                        // maybe rubbish
                        if (item.StartsWith(":"))
                        {
                            string[] split_type = { "\r\n" };
                            string[] buffer = item.Split(split_type, StringSplitOptions.None);
                            if (buffer.Length >= 2)
                            {
                                // The PDU hex is the line after the header, which is the second
                                // element after splitting on CRLF.
                                string pdu = buffer[1];

                                // Only the first two hex digits decide the type. An unknown value
                                // throws UnknownSMSTypeException, which ends parsing of all
                                // remaining entries.
                                SMSType type = SMSBase.GetSMSType(pdu);
                                // Only entries of type SMS produce a ShortMessage; the other types
                                // are dropped.
                                if (type == SMSType.SMS)
                                {
                                    SMSPDULib.SMS sms = new SMSPDULib.SMS();
                                    SMSPDULib.SMS.Fetch(sms, ref pdu);

                                    ShortMessage message = new ShortMessage();
                                    message.Sender = sms.PhoneNumber;
                                    message.Message = sms.Message;

                                    messages.Add(message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any parse failure is passed on to the caller.
                throw e;
            }

            return messages;
        }

        // deletes all SMS from the device
        public bool ClearAllSMS(ref string answer, ref string error)
        {
            answer = error = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    // With delete flag 4 in AT+CMGD, all messages in the current storage are
                    // removed and the index 1 is ignored.
                    result = this.ExecCommandAndReadResponse("AT+CMGD=1,4", out answer, false, out error);
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper ClearAllSMS() Exception: " + e.Message);
                }
            }

            return result;
        }


        // returns the manufacturer
        public bool GetManufacturer(ref string manufacturer, ref string answer, ref string error)
        {
            answer = error = manufacturer = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    result = this.ExecCommandAndReadResponse("AT+CGMI", out answer, true, out error);
                    manufacturer = "";
                    if (result)
                    {
                        // Strips the echoed command, the CR and LF characters and the OK, so
                        // "AT+CGMI\r\r\nName\r\n\r\nOK\r\n" becomes "Name". Any "OK" inside the
                        // value itself would be removed too.
                        manufacturer = answer.Replace("AT+CGMI", "").Replace("\r", "").Replace("\n", "").Replace("OK", "");
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper GetManufacturer() Exception: " + e.Message);
                }
            }

            return result;
        }
                

        // returns the model
        public bool GetModel(ref string model, ref string answer, ref string error)
        {
            answer = error = model = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    result = this.ExecCommandAndReadResponse("AT+CGMM", out answer, true, out error);
                    model = "";
                    if (result)
                    {
                        // Same clean-up as GetManufacturer: echo, line breaks and OK are removed
                        // from the reply.
                        model = answer.Replace("AT+CGMM", "").Replace("\r", "").Replace("\n", "").Replace("OK", "");
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper GetModel() Exception: " + e.Message);
                }
            }

            return result;
        }


        // returns the serial
        public bool GetSerial(ref string serial, ref string answer, ref string error)
        {
            answer = error = serial = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    result = this.ExecCommandAndReadResponse("AT+CGSN", out answer, true, out error);
                    serial = "";
                    if (result)
                    {
                        // Same clean-up as GetManufacturer, applied to the AT+CGSN reply.
                        serial = answer.Replace("AT+CGSN", "").Replace("\r", "").Replace("\n", "").Replace("OK", "");
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper GetSerial() Exception: " + e.Message);
                }
            }

            return result;
        }


        // returns the IMEI code
        public bool GetImei(ref string imei, ref string answer, ref string error)
        {
            answer = error = imei = "";
            bool result = false;
            lock (this.smsBlock)
            {
                try
                {
                    result = this.ExecCommandAndReadResponse("AT+CIMI", out answer, true, out error);
                    imei = "";
                    if (result)
                    {
                        // The AT+CIMI reply, cleaned in the same way, is what this method returns.
                        imei = answer.Replace("AT+CIMI", "").Replace("\r", "").Replace("\n", "").Replace("OK", "");
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper GetImei() Exception: " + e.Message);
                }
            }

            return result;
        }


        // returns the signal quality
        public bool GetSignalQuality(out int pegel, out int secondaryParameter, out string answer, out string error)
        {
            bool result = false;
            answer = error = "";
            // -1001 marks a value that was never parsed. After the command runs, pegel is set to
            // 0, which stays if the reply cannot be parsed.
            pegel = -1001;
            secondaryParameter = -1001;

            lock (this.smsBlock)
            {
                try
                {
                    result = this.ExecCommandAndReadResponse("AT+CSQ", out answer, true, out error);
                    pegel = 0;

                    if (result)
                    {
                        // Parsing requires exactly one ':' in the reply. For "\r\n+CSQ:
                        // 15,99\r\n\r\nOK\r\n" this gives "15" as the first value and "99" as the
                        // second.
                        string[] splitOne = answer.Split(new char[] { ':' });
                        if (splitOne.Length == 2)
                        {
                            string[] splitTwo = splitOne[1].Trim().Split(new char[] { ',' });
                            if(splitTwo.Length >= 2)
                            {
                                int value;
                                if (int.TryParse(splitTwo[0], out value))
                                {
                                    result = true;
                                    // calculate signal strength
                                    if (value == 0) 
                                    { 
                                        pegel = -113; 
                                    }
                                    else if (value == 31) 
                                    {
                                        pegel = -51;    
                                    }
                                    else if (value > 0 && value < 31)
                                    {
                                        pegel = ((2 * value) - 113);
                                    }
                                    else if (value == 99)
                                    {
                                        pegel = -1000;  // not know or not detecable
                                    }
                                    else 
                                    { 
                                        pegel = -1001; // abnormal
                                    }
                                }// else -> no value information

                                string[] splitThree = splitTwo[1].Split(new char[] { '\r' });
                                // The text before the first '\r' is the second value. If it does
                                // not parse, TryParse sets secondaryParameter to 0.
                                int.TryParse(splitThree[0], out secondaryParameter);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Definitions.SimpleTrace.Error("SMS_Wrapper GetSignalQuality() Exception: " + e.Message);
                }
            }

            return result;
        }

        
    }
}
