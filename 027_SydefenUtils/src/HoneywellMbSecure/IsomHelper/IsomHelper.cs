/*
 * Carries an HTTP-style request and response protocol inside WebSocket frames to a server. Connect
 * opens the socket and logs in with a time request carrying a Basic authorization built from the
 * client name and an MD5 hex hash of the password. Once a 2xx reply arrives, AuthStr is cleared,
 * and cookies gathered from Set-Cookie headers carry the session. ExecSimple and ExecSimpleCmd
 * build header text, send it and wait in GetAnswer, which parses frames through ProcessFrame. POST
 * frames from the server count as out-of-order data: event-stream ones are acknowledged, and each
 * raises OnOutOfOrderData, whether it arrives during GetAnswer or a CheckForAsyncData poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Sydefen.Utils.HoneywellMbSecure.IsomHelper
{
    public class IsomHelper
    {
        /// <summary>
        /// Raised for each incoming POST frame. Content holds its body, or null when the path is
        /// not the event-stream path or no body was copied.
        /// </summary>
        public event EventHandler<OutOfOrderEventArgs> OnOutOfOrderData;

        public bool IsWebSocketActive
        {
            get
            {
                return WebSocket.WebSocketActive;
            }
        }

        public DateTime LastSent
        {
            get
            {
                return WebSocket.LastSent;
            }
        }


        /// <summary>
        /// Updated on connect, on each successful send through ExecSimpleCmd or
        /// SendWebSocketBinary, and when CheckForAsyncData sees out-of-order data.
        /// </summary>
        private DateTime LastOutOfOrderOrSentData = new DateTime();
        private IQWebSocket WebSocket = new IQWebSocket();

        /// <summary>
        /// Base64 of client, a colon and the password hash. It is sent as a Basic Authorization
        /// line only until a 2xx reply clears it; when empty, no Authorization line is written.
        /// </summary>
        private string AuthStr = string.Empty;
        /// <summary>
        /// Session cookies keyed by name. ProcessFrame adds or overwrites entries, every outgoing
        /// header repeats them all, and Disconnect and Login empty it.
        /// </summary>
        private Dictionary<string, string> Cookies = new Dictionary<string, string>();
        /// <summary>
        /// Wait in milliseconds handed to WebSocket.ReadBlock for each frame read while an answer
        /// is expected.
        /// </summary>
        private int AnswerTimeout = 15000;


        public EventHandler<LogEventArgs> OnLogging;
        public object _communicationLock;

        /// <summary>
        /// Serialises frame reading between GetAnswer and CheckForAsyncData so each frame is
        /// consumed by only one of them; ReadBlock does not take it.
        /// </summary>
        private object syncReadObject = new object();

        public IsomHelper()
        {
            _communicationLock = new object();
        }

        public void Log(string p)
        {
            // Copying the delegate to a local first means a handler cleared between the check and
            // the call cannot cause a NullReferenceException.
            var Log = OnLogging;

            if (Log != null)
            {
                Log(this, new LogEventArgs() { Message = p });
            }
        }

        /// <summary>
        /// returnCode is -777 when the socket does not open, and -778 when it opens but the login
        /// request fails, replacing the HTTP code Login produced; otherwise it is Login's code. The
        /// Disconnect call first wipes credentials and cookies from any earlier session.
        /// </summary>
        public bool Connect(string ip, ushort port, string client, string password, out int returnCode)
        {
            returnCode = -1;
            Disconnect();
            Log(string.Format("Try to connect... Timeout:{0}", AnswerTimeout));
            bool ret = this.WebSocket.Connect(ip, port, "honeywell.isom.http", true);

            if (ret == true)
            {
                LastOutOfOrderOrSentData = DateTime.Now;
                ret = Login(client, password, out returnCode);
                if (ret == false)
                {
                    returnCode = -778;
                }
            }
            else
            {
                returnCode = -777;
            }

            return ret;
        }

        /// <summary>
        /// Exceptions from closing the socket are swallowed, and credentials and cookies are reset
        /// only when closing did not throw.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (WebSocket.WebSocketActive)
                {
                    WebSocket.Disconnect();
                }
                AuthStr = string.Empty;
                Cookies.Clear();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds the credentials and proves them with a time request; success means a non-empty
        /// time string came back, which takes a 2xx reply. Example: client "c" gives "c:" followed
        /// by 32 lowercase hex digits, and that text is then Base64-encoded.
        /// </summary>
        private bool Login(string client, string password, out int returnCode)
        {
            string toCode = string.Format("{0}:{1}", client, GetHash(password));
            AuthStr = Convert.ToBase64String(Encoding.ASCII.GetBytes(toCode));
            Cookies.Clear();
            return !string.IsNullOrEmpty(this.GetTime(out returnCode));
        }

        /// <summary>
        /// Arms the socket's close data with the same session DELETE before sending it, then
        /// disconnects whatever the reply was. The result only tells whether the DELETE got a 2xx
        /// answer.
        /// </summary>
        public bool Logout()
        {
            Log("Logout");
            ReqCmd Cmd = ReqCmd.DELETE;
            string URI = IsomUriSession;
            string info = "Logout";
            string ContentType = string.Empty;

            int returnCode2;

            this.WebSocket.WebSocketCloseData = this.BuildReqHeader(Cmd, URI, 0, null);

            byte[] Content;
            bool ret = this.ExecSimple(Cmd, info, URI, null, out ContentType, out Content, true, out returnCode2);

            this.Disconnect();
            return ret;
        }


        private const string IsomUriSession = "/ISOM/System/session/";
        private const string IsomUriSystemtime = "/ISOM/System/time";

        /// <summary>
        /// Returns the reply body as ASCII text, or null when the request did not get a 2xx reply;
        /// Login relies on this to judge the credentials.
        /// </summary>
        public string GetTime(out int returnCode)
        {
            string output = null;

            ReqCmd Cmd = ReqCmd.GET;
            string URI = IsomUriSystemtime;
            string info = "Get Time";
            string ContentType = string.Empty;
            byte[] Content = null;

            bool ret = this.ExecSimple(Cmd, info, URI, null, out ContentType, out Content, true, out returnCode);

            if (ret == true)
            {
                string Answer = Encoding.ASCII.GetString(Content);
                output = Answer;
            }
            return output;
        }

        #region Helper

        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 bytes: BitConverter gives pairs joined by dashes, such as
        /// "AB-CD-...", and dropping the dashes and lowering the case leaves 32 hex characters.
        /// </summary>
        private static string GetHash(string toHash)
        {
            // first do a MD5 hash
            byte[] inputBytes = Encoding.UTF8.GetBytes(toHash);
            byte[] raw_dig = new MD5CryptoServiceProvider().ComputeHash(inputBytes);
            string hash = Encoding.ASCII.GetString(raw_dig);
            hash = BitConverter.ToString(raw_dig);
            // and then remove all dashes as .Net formats it with dashes      
            return hash.Replace("-", "").ToLower();
        }

        /// <summary>
        /// Multiline mode makes ^ match at each line start, and [^\r\n]* stops before the line
        /// break. So "Cookie: a=b" followed by CRLF becomes "Cookie:***" with its CRLF, while other
        /// lines pass through unchanged; the match is case-sensitive.
        /// </summary>
        private static string HideSecrets(string header)
        {
            return Regex.Replace(header, @"^(Authorization:|Cookie:|Set-Cookie:)[^\r\n]*", "$1***", RegexOptions.Multiline);
        }
        #endregion
        #region Receive
        /// <summary>
        /// Parses one frame payload as HTTP text and returns true whenever a blank-line header end
        /// exists, even if the start line was not understood. rc is set true only for a parsed
        /// status code, or to the acknowledgement's send result for an event-stream POST, and is
        /// otherwise left as the caller passed it.
        /// </summary>
        private bool ProcessFrame(out int RetCode, out int ContentLength, out string ContentType, out byte[] Content, ref bool rc, IQWebSocketFrame Frame, out bool OutOfOrderData)
        {
            RetCode = 0;
            ContentLength = 0;
            ContentType = string.Empty;
            Content = null;
            OutOfOrderData = false;
            int endHeaderIndex = FindHeaderEndIndex(Frame.PayLoadData);
            if (endHeaderIndex != -1)
            {
                byte[] RawData = Frame.PayLoadData.ToArray();
                string header = Encoding.ASCII.GetString(RawData, 0, endHeaderIndex);
                Log("<- " + HideSecrets(header));
                // RemoveEmptyEntries drops empty lines, so lines[0] is the start line. For
                // example, "HTTP/1.1 200 OK" splits into HTTP/1.1, 200 and OK, and "POST /path
                // HTTP/1.1" into POST, the path and the version.
                string[] lines = header.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    string[] fields = lines[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    // A start line needs at least three tokens, so "HTTP/1.1 200" with no reason
                    // phrase is ignored, leaving rc untouched and RetCode 0.
                    if (fields.Length > 2)
                    {
                        if (fields[0].StartsWith("HTTP/"))
                        {
                            if (int.TryParse(fields[1], out RetCode))
                            {
                                rc = true;
                                for (int i = 1; i < lines.Length; i++)
                                {
                                    // Splitting on every colon keeps only parts[1], so any text
                                    // after a second colon in a header value is dropped.
                                    string[] parts = lines[i].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (parts.Length > 1)
                                    {
                                        switch (parts[0].Trim())
                                        {
                                            case "Content-Type":
                                                ContentType = parts[1].Trim();
                                                if (ContentType == "text/html")
                                                {
                                                    // For text/html, the body length is taken as all
                                                    // bytes after the header unless a later
                                                    // Content-Length line overwrites it, so header order
                                                    // decides which value applies.
                                                    ContentLength = RawData.Length - endHeaderIndex;
                                                }
                                                break;
                                            case "Content-Length":
                                                int.TryParse(parts[1], out ContentLength);
                                                break;
                                            case "Set-Cookie":
                                                // Every name=value pair on the line is stored,
                                                // attributes included; a pair whose value itself
                                                // contains '=' splits into more than two pieces and
                                                // is skipped.
                                                string[] cookies = parts[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string cookie in cookies)
                                                {
                                                    string[] cookieValues = cookie.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (cookieValues.Length == 2)
                                                    {
                                                        string key = cookieValues[0].Trim();
                                                        string Value = cookieValues[1].Trim();
                                                        if (Cookies.ContainsKey(key))
                                                        {
                                                            Cookies[key] = Value;
                                                        }
                                                        else
                                                        {
                                                            Cookies.Add(key, Value);
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }

                                // Content is copied only when the declared length is positive and
                                // fits in the bytes after the header; otherwise it stays null, so
                                // a truncated frame yields a status with no body.
                                if (ContentLength > 0 && ContentLength <= RawData.Length - endHeaderIndex)
                                {
                                    Content = new byte[ContentLength];
                                    Array.Copy(RawData, endHeaderIndex, Content, 0, ContentLength);

                                    Log("<- " + Encoding.ASCII.GetString(Content, 0, ContentLength));
                                }
                            }
                        }
                        else if (fields[0].StartsWith("POST"))
                        {
                            // Every POST counts as out-of-order data, but only the event-stream
                            // path is parsed and acknowledged; other POSTs leave Content null and
                            // rc untouched.
                            OutOfOrderData = true;
                            if (fields[1].StartsWith("/ISOM/EventMgmt/EventStreams/1/"))
                            {
                                for (int i = 1; i < lines.Length; i++)
                                {
                                    string[] parts = lines[i].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (parts.Length > 1)
                                    {
                                        switch (parts[0].Trim())
                                        {
                                            case "Content-Type":
                                                ContentType = parts[1].Trim();
                                                break;
                                            case "Content-Length":
                                                int.TryParse(parts[1], out ContentLength);
                                                break;
                                            case "Set-Cookie":
                                                string[] cookies = parts[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string cookie in cookies)
                                                {
                                                    string[] cookieValues = cookie.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (cookieValues.Length == 2)
                                                    {
                                                        string key = cookieValues[0].Trim();
                                                        string Value = cookieValues[1].Trim();
                                                        if (Cookies.ContainsKey(key))
                                                        {
                                                            Cookies[key] = Value;
                                                        }
                                                        else
                                                        {
                                                            Cookies.Add(key, Value);
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }

                                if (ContentLength > 0 && ContentLength <= RawData.Length - endHeaderIndex)
                                {
                                    Content = new byte[ContentLength];
                                    Array.Copy(RawData, endHeaderIndex, Content, 0, ContentLength);

                                    string answer = Encoding.ASCII.GetString(Content, 0, ContentLength);
                                    Log("<- " + answer);
                                }

                                // The acknowledgement carries the current Authorization and Cookie
                                // lines; rc then reflects only whether it was sent, and RetCode
                                // stays 0.
                                List<byte> header2 = BuildAckHeader(200);
                                rc = this.WebSocket.SendWebSocketBinary(header2, true);
                                if (rc == false)
                                {
                                    this.Log("Ack sent failed");
                                }
                            }

                        }
                    }
                }
            }

            return endHeaderIndex != -1;
        }

        /// <summary>
        /// Returns the index just past the first CRLF CRLF, where the body starts, or -1. Example:
        /// "HTTP/1.1 200 OK" plus CRLF CRLF is 19 bytes with the terminator at 15 to 18, so 19 is
        /// returned and the body is empty.
        /// </summary>
        private int FindHeaderEndIndex(List<byte> Data)
        {
            int Found = -1;
            if (Data.Count >= 4)
            {
                for (int i = 0; i <= Data.Count - 4; i++)
                {
                    if (Data[i] == '\r' && Data[i + 1] == '\n' && Data[i + 2] == '\r' && Data[i + 3] == '\n')
                    {
                        Found = i + 4;
                        break;
                    }
                }
            }
            return Found;
        }

        /// <summary>
        /// Waits up to WaitMSec per frame and keeps reading while frames are out-of-order POSTs,
        /// raising OnOutOfOrderData for each, until a reply or another frame ends the loop. Returns
        /// false with RetCode 444 when the socket is inactive.
        /// </summary>
        public bool GetAnswer(int WaitMSec, out int RetCode, out int ContentLength, out string ContentType, out byte[] Content)
        {
            bool rc = false;
            RetCode = 444;
            ContentLength = -1;
            ContentType = string.Empty;
            Content = null;
            bool OutOfOrderData = false;
            if (WebSocket.WebSocketActive)
            {
                lock (syncReadObject)
                {
                    do
                    {

                        // A null here ends the wait and drops the connection; the value can come
                        // from ReadBlock itself or from a frame of another type failing the as
                        // cast.
                        IQWebSocketFrame Frame = WebSocket.ReadBlock(WaitMSec) as IQWebSocketFrame;
                        if (Frame != null)
                        {
                            // Frames with other opcodes are not parsed; whether the loop continues
                            // then depends on the OutOfOrderData value left by the previous frame.
                            if (Frame.OpCode == 2 || Frame.OpCode == 1)
                            {
                                string CommandLine = string.Empty;

                                this.ProcessFrame(out RetCode, out ContentLength, out ContentType, out Content, ref rc, Frame, out OutOfOrderData);
                                if (OutOfOrderData == true)
                                {
                                    if (this.OnOutOfOrderData != null)
                                    {
                                        this.OnOutOfOrderData(this, new OutOfOrderEventArgs() { Content = Content });
                                    }
                                }
                                else
                                {
                                    // A 401 reply closes the session and clears credentials, but
                                    // rc stays true because a status was parsed; callers see the
                                    // code in RetCode.
                                    if (RetCode == 401)
                                    {
                                        Disconnect();
                                    }
                                }

                            }
                        }
                        else
                        {
                            OutOfOrderData = false;
                            Disconnect();
                        }
                    } while (OutOfOrderData == true);
                }
            }
            return rc;
        }

        /// <summary>
        /// Builds the response header sent back for an event POST. The reason phrase is "OK"
        /// whatever Result is, and the header ends with the blank line and carries no body.
        /// </summary>
        private List<byte> BuildAckHeader(int Result)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("HTTP/1.1 {0} OK\r\n", Result);
            if (!string.IsNullOrEmpty(this.AuthStr))
            {
                sb.AppendFormat("Authorization:Basic {0}\r\n", this.AuthStr);
            }
            if (this.Cookies.Count > 0)
            {
                StringBuilder sb2 = new StringBuilder();
                foreach (KeyValuePair<string, string> item in this.Cookies)
                {
                    if (!string.IsNullOrEmpty(item.Key))
                    {
                        if (sb2.Length > 0) sb2.Append(";");
                        sb2.AppendFormat("{0}={1}", item.Key, item.Value);
                    }
                }
                sb.AppendFormat("Cookie: {0}\r\n", sb2.ToString());
            }

            sb.Append("\r\n");
            string header = sb.ToString();
            Log(string.Format("[Header:]{0}", HideSecrets(header)));

            byte[] data = Encoding.ASCII.GetBytes(header);

            List<byte> list = data.ToList();

            return list;
        }

        /// <summary>
        /// Public form of the request header, used for the socket's close data: the same text as
        /// BuildReqHeaderString, as ASCII bytes.
        /// </summary>
        public List<byte> BuildReqHeader(ReqCmd Cmd, string URI, int ContentLength, string ContentType)
        {
            string header = BuildReqHeaderString(Cmd, URI, ContentLength, ContentType);
            return StringToListByte(header);
        }

        private List<byte> StringToListByte(string s)
        {
            // ASCII encoding turns any non-ASCII character into '?', one byte per character, so
            // byte counts equal string lengths.
            byte[] data = Encoding.ASCII.GetBytes(s);

            List<byte> list = data.ToList();

            return list;
        }

        /// <summary>
        /// Builds request header text ending in a blank line, such as "GET /path HTTP/1.1" followed
        /// by Host and the fixed lines. Content-Length appears only for a positive length, and
        /// Content-Type only then and when it is non-empty. Cookies are joined with ';' and no
        /// space, and entries with empty names are skipped.
        /// </summary>
        private string BuildReqHeaderString(ReqCmd Cmd, string URI, int ContentLength, string ContentType)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} {1} HTTP/1.1\r\n", Cmd.ToString(), URI);
            sb.AppendFormat("Host:{0}:{1}\r\n", this.WebSocket.Hostname, this.WebSocket.Port);
            sb.Append("Accept:application/json\r\n");
            sb.Append("Connection:Keep-Alive\r\n");
            sb.Append("Pragma:no-cache\r\n");
            sb.Append("Cache-Control:no-cache\r\n");
            if (ContentLength > 0)
            {
                sb.AppendFormat("Content-Length:{0}\r\n", ContentLength);
                if (!string.IsNullOrEmpty(ContentType))
                {
                    sb.AppendFormat("Content-Type:{0}\r\n", ContentType);
                }
            }
            if (!string.IsNullOrEmpty(this.AuthStr))
            {
                sb.AppendFormat("Authorization:Basic {0}\r\n", this.AuthStr);
            }
            if (this.Cookies.Count > 0)
            {
                StringBuilder sb2 = new StringBuilder();
                foreach (KeyValuePair<string, string> item in this.Cookies)
                {
                    if (!string.IsNullOrEmpty(item.Key))
                    {
                        if (sb2.Length > 0) sb2.Append(";");
                        sb2.AppendFormat("{0}={1}", item.Key, item.Value);
                    }
                }
                sb.AppendFormat("Cookie: {0}\r\n", sb2.ToString());
            }

            sb.Append("\r\n");
            string header = sb.ToString();
            return header;
        }

        #endregion


        /// <summary>
        /// Wraps ExecSimpleCmd and logs the reply. Success means a status from 200 to 299: integer
        /// division gives 204 / 100 = 2, while 444, -1 and 500 fail. returnCode is what
        /// ExecSimpleCmd produced, after the adjustment below.
        /// </summary>
        public bool ExecSimple(ReqCmd reqCmd, string info, string URI, string JsonDataOut, out string ContentType, out byte[] Content, bool GetWaitForAnswer, out int returnCode)
        {
            bool rc = false;

            returnCode = -1;
            Content = null;

            ContentType = null;

            returnCode = ExecSimpleCmd(reqCmd, URI, JsonDataOut, out ContentType, out Content, GetWaitForAnswer);

            // A 500 from the storage config path is turned into 200 after a five-second wait, so
            // such calls report success.
            if (URI.StartsWith("/ISOM/StorageMgmt/Files/100/config/") && returnCode == 500)
            {
                System.Threading.Thread.Sleep(5000);
                returnCode = 200;
            }

            bool success = returnCode / 100 == 2;
            if (success)
            {
                rc = true;
                if (Content != null && Content.Length > 0)
                {

                    if (ContentType == "application/json" || ContentType == "File")
                    {
                        string Answer = Content != null ? Encoding.ASCII.GetString(Content) : "";
                        Log(string.Format("'{0}' Answer: {1}", info, Answer));
                    }
                    else
                    {
                        string si = Content != null ? Encoding.ASCII.GetString(Content) : "";
                        Log(string.Format("Unknown ContentType: {0}={1}", ContentType, si));
                    }
                }
            }
            else
            {
                if (Content != null)
                {
                    string Text = Encoding.ASCII.GetString(Content);
                    Log(string.Format("Response: {0}", Text));
                    if (ContentType == "text/html" && returnCode == 401)
                    {
                        // For a 401 HTML body, the text node after the body's first child is
                        // logged. XmlResolver null keeps external references from being resolved,
                        // and malformed markup is ignored through the XmlException catch.
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        try
                        {
                            doc.LoadXml(Text);
                            XmlNode node = doc.SelectSingleNode("html/body");
                            if (node != null && node.FirstChild != null && node.FirstChild.NextSibling != null)
                            {
                                string message = node.FirstChild.NextSibling.Value;
                                Log(message);
                            }
                        }
                        catch (XmlException)
                        {
                        }

                    }
                }
            }
            return rc;
        }





        /// <summary>
        /// Returns 444 when nothing was exchanged: an empty URI, an inactive socket, a failed send,
        /// or WaitForAnswer false; otherwise it returns the status GetAnswer parsed. A JSON body is
        /// ASCII-encoded and appended after the header, and its byte count becomes the
        /// Content-Length.
        /// </summary>
        private int ExecSimpleCmd(ReqCmd reqCmd, string URI, string JsonDataOut, out string ContentType, out byte[] Content, bool WaitForAnswer)
        {
            int RetCode = 444;
            ContentType = string.Empty;
            Content = null;
            byte[] dataOut = null;
            List<byte> listDataOut = null;
            if (!string.IsNullOrEmpty(JsonDataOut))
            {
                dataOut = Encoding.ASCII.GetBytes(JsonDataOut);
                if (dataOut != null)
                {
                    listDataOut = dataOut.ToList();
                }
            }
            if (!string.IsNullOrEmpty(URI))
            {
                if (WebSocket.WebSocketActive)
                {
                    List<byte> dataToSend;

                    if (listDataOut != null && listDataOut.Count > 0)
                    {
                        string headerRequest = BuildReqHeaderString(reqCmd, URI, listDataOut.Count, "application/json");
                        Log("-> " + HideSecrets(headerRequest));
                        Log("-> " + JsonDataOut);
                        dataToSend = StringToListByte(headerRequest);
                        dataToSend.AddRange(listDataOut);
                    }
                    else
                    {
                        string headerRequest = BuildReqHeaderString(reqCmd, URI, 0, null);
                        Log("-> " + HideSecrets(headerRequest));
                        dataToSend = StringToListByte(headerRequest);
                    }

                    this.WebSocket.WebSocketCloseData = this.BuildReqHeader(ReqCmd.DELETE, IsomUriSession, 0, null); //Vorausschauend mitgesendet, falls die Verbindung abnormal endet

                    bool success = this.WebSocket.SendWebSocketBinary(dataToSend, false);
                    if (success)
                    {
                        LastOutOfOrderOrSentData = DateTime.Now;

                        if (WaitForAnswer == true)
                        {
                            int ContentLength;
                            bool rc = this.GetAnswer(AnswerTimeout, out RetCode, out ContentLength, out ContentType, out Content);

                            if (rc == true)
                            {
                                bool success2 = RetCode / 100 == 2;
                                if (success2 == true)
                                {
                                    // After a 2xx reply the Basic credentials are dropped, so
                                    // later requests authenticate only through the stored cookies.
                                    this.AuthStr = string.Empty;
                                    Log(reqCmd.ToString() + ": Ok");
                                }
                                else
                                {
                                    Log(reqCmd.ToString() + ": Error");
                                }
                            }
                            else
                            {
                                Log(reqCmd.ToString() + ": *** No Answer ***");
                            }
                        }
                    }
                }
            }
            return RetCode;
        }

        /// <summary>
        /// Arms the socket with the session DELETE as its close data without sending anything.
        /// </summary>
        public void BuildCloseData()
        {
            WebSocket.WebSocketCloseData = BuildReqHeader(ReqCmd.DELETE, IsomUriSession, 0, null);
        }

        /// <summary>
        /// Sends a caller-built frame without waiting for a reply; the caller reads the answer
        /// through GetAnswer.
        /// </summary>
        public bool SendWebSocketBinary(List<byte> header)
        {
            bool ret = WebSocket.SendWebSocketBinary(header, false);
            if (ret == true) LastOutOfOrderOrSentData = DateTime.Now;
            return ret; ;
        }

        /// <summary>
        /// Reads one answer within AnswerTimeout and only logs it; like ExecSimpleCmd, it clears
        /// AuthStr on a 2xx status. The HttpStatusCode cast prints the enum name for known codes
        /// and the bare number otherwise.
        /// </summary>
        public void GetAnswer(out int RetCode, out int ContentLength, out string ContentType, out byte[] Content)
        {
            bool rc = GetAnswer(AnswerTimeout, out RetCode, out ContentLength, out ContentType, out Content);

            if (rc == true)
            {
                Log(string.Format("Get: RetCode={0} / Length={1} / Type={2} / Content={3}", RetCode, ContentLength, ContentType, Content != null ? Encoding.ASCII.GetString(Content) : ""));

                if (RetCode / 100 == 2)
                {
                    this.AuthStr = string.Empty;
                    Log("Get: Ok");
                }
                else
                {
                    Log(string.Format("Get: Error {0}({1})", RetCode, (HttpStatusCode)RetCode));
                }
            }
            else
            {
                Log("Get: *** No Answer ***");
            }
        }

        /// <summary>
        /// Reads straight from the socket without taking syncReadObject, unlike GetAnswer and
        /// CheckForAsyncData.
        /// </summary>
        public IQWebSocketFrame ReadBlock(int time)
        {
            return WebSocket.ReadBlock(time) as IQWebSocketFrame;
        }

        /// <summary>
        /// Polls for one frame with a 10 ms wait under the read lock. Text frames are logged as
        /// UTF-8, and binary frames go through ProcessFrame. Out-of-order data updates
        /// LastOutOfOrderOrSentData and raises OnOutOfOrderData, while replies parsed here update
        /// cookies but are otherwise dropped. Frames with other opcodes are not logged.
        /// </summary>
        public void CheckForAsyncData()
        {
            lock (syncReadObject)
            {
                IQWebSocketFrame Frame = WebSocket.ReadBlock(10) as IQWebSocketFrame;
                if (Frame != null)
                {
                    string info = string.Empty;
                    switch (Frame.OpCode)
                    {
                        case 0: info = "Continue Frame received"; break;
                        case 1: info = "Text Frame received "; byte[] RawData = Frame.PayLoadData.ToArray(); info += Encoding.UTF8.GetString(RawData, 0, RawData.Length); break;
                        case 2:
                            {
                                info = "Binary Frame received";
                                int RetCode, ContentLength; string ContentType; byte[] Content; bool rc = false; bool OutOfOrderData;
                                bool DataOk = ProcessFrame(out RetCode, out ContentLength, out ContentType, out Content, ref rc, Frame, out OutOfOrderData);
                                if (DataOk == true)
                                {
                                    // Clearing info suppresses the generic log line once the
                                    // header was found; a frame without a header end still logs
                                    // "Binary Frame received".
                                    info = string.Empty;
                                    if (OutOfOrderData == true)
                                    {
                                        LastOutOfOrderOrSentData = DateTime.Now;
                                        if (this.OnOutOfOrderData != null)
                                        {
                                            this.OnOutOfOrderData(this, new OutOfOrderEventArgs() { Content = Content });
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    if (!string.IsNullOrEmpty(info)) Log(info);
                }
            }
        }

    }
    /// <summary>
    /// Carries the body of an incoming POST to OnOutOfOrderData handlers; Content may be null.
    /// </summary>
    public class OutOfOrderEventArgs : EventArgs
    {
        public byte[] Content { get; set; }
    }
}
