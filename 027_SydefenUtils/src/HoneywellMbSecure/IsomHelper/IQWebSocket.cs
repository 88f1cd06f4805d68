/*
 * Implements a client WebSocket over TCP, with optional TLS, plus a frame type and an incremental
 * frame parser. Connect resolves the host to an IPv4 address, and BasicConnect opens the socket,
 * wraps it in a NetworkStream or SslStream and starts an asynchronous read loop in EndRead that
 * keeps re-arming itself. Before the upgrade, EndRead gathers ASCII text until a full HTTP
 * response has arrived and queues it as a string. After the server answers 101, EndRead passes the
 * bytes to IQWebSocketRxDataHandler and queues each parsed frame. Callers take items with
 * ReadBlock, which waits on m_RxWait, while sends go through WriteFrame, CreateTxPacket and a
 * locked WriteBlock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.IO.Compression;


namespace Sydefen.Utils.HoneywellMbSecure.IsomHelper
{
    /// <summary>
    /// Instances can connect again: each RawConnect clears the receive queue, the frame parser and
    /// the header text before it opens a new socket.
    /// </summary>
    class IQWebSocket
    {
        /// <summary>
        /// Updated after each successful WriteBlock unless the caller passes DontSetLastSent; holds
        /// local time from DateTime.Now.
        /// </summary>
        private System.DateTime _LastSent;
        public DateTime LastSent
        {
            get { return _LastSent;}
        }
        /// <summary>
        /// Used only to bound the wait for the TCP connect, as m_TimeOutSecs * 1000 milliseconds.
        /// </summary>
        private int m_TimeOutSecs = 10;
        /// <summary>
        /// Becomes true only after BasicConnect has a connected socket and a working stream. It is
        /// cleared by Disconnect and by EndRead when a read returns zero bytes or throws.
        /// </summary>
        private bool m_Connected;
        private String m_HostName = string.Empty;
        private ushort m_Port = 443;
        /// <summary>
        /// EndConnect sets this whether the connect succeeded or threw, so BasicConnect's wait ends
        /// early on a failure too.
        /// </summary>
        private ManualResetEvent m_ConWait = new ManualResetEvent(false);
        /// <summary>
        /// Auto-reset, so one signal releases one wait. It is set whenever an item is queued, and
        /// by Disconnect so that a blocked ReadBlock wakes up.
        /// </summary>
        private AutoResetEvent m_RxWait = new AutoResetEvent(false);

        /// <summary>
        /// These flags are volatile because the I/O callback thread writes them and caller threads
        /// read them.
        /// </summary>
        private  volatile bool m_WebSocketActive;
        private volatile bool m_WebSocketCloseReceived;
        private volatile bool m_WebSocketCloseSent;

        private Socket m_Socket;
        private Stream m_WorkStream;
        /// <summary>
        /// Serializes writes, because EndRead's pong reply on the callback thread and sends from
        /// callers could otherwise interleave the bytes of two frames.
        /// </summary>
        private readonly object m_WriteLock = new object();

        public const string ContentLengthStr = "Content-Length:";
        public const string HeaderLineEndStr = "\r\n";
        public const string HeaderEndStr = "\r\n\r\n";

        // _ Read/Write Data
        private const int MaxBufSize = 65535;
        /// <summary>
        /// Receive buffer for every BeginRead; EndRead consumes its content before it starts the
        /// next read into the same array.
        /// </summary>
        private byte[] m_RxBuf = new byte[MaxBufSize];
        /// <summary>
        /// Holds either string items (the handshake response) or IQWebSocketFrame items, which is
        /// why ReadBlock returns object. It is guarded by its SyncRoot.
        /// </summary>
        private Queue m_RxQueue = new Queue();
        /// <summary>
        /// Offset for the next read. It is only ever assigned 0, so each read starts at the front
        /// of m_RxBuf.
        /// </summary>
        private int m_LastRxSize;
        /// <summary>
        /// ASCII text received before the upgrade, kept until the header and any Content-Length
        /// body are complete.
        /// </summary>
        private string m_LastStr = string.Empty;
        /// <summary>
        /// Null while disconnected. BeginRead checks it, so clearing it in Disconnect stops the
        /// read loop from re-arming.
        /// </summary>
        private AsyncCallback m_EndRead;
        /// <summary>
        /// Keeps undecoded bytes between reads, so a frame split across several reads is completed
        /// by later data.
        /// </summary>
        private IQWebSocketRxDataHandler RxDataFrame = new IQWebSocketRxDataHandler();

        public string Hostname
        {
            get { return m_HostName; }
        }

        public ushort Port
        {
            get { return m_Port; }
        }

        public int TimeOutSecs
        {
            get { return m_TimeOutSecs; }
            set { m_TimeOutSecs = value; }
        }

        public IQWebSocket()
        {
        }

        /// <summary>
        /// Calls IsConnected, so reading this property can send a zero-byte probe and can call
        /// Disconnect if the probe fails.
        /// </summary>
        public bool WebSocketActive
        {
            get { return m_WebSocketActive && IsConnected(); }
            
        }

        /// <summary>
        /// Reset to null at the start of each RawConnect.
        /// </summary>
        public List<byte> WebSocketCloseData
        {
            get; set;
        }
        /// <summary>
        /// Probes the socket by sending zero bytes. A successful send, or WSAEWOULDBLOCK (Winsock
        /// error 10035), counts as connected. When m_Connected is already false, it returns false
        /// without touching anything.
        /// </summary>
        public bool IsConnected()
        {
            bool IsConn = false;
            if(m_Connected)
            {
                if(m_WorkStream != null && m_Socket != null && m_Socket.Connected)
                {
                    // The socket's blocking mode is saved here and restored in the finally block
                    // around the probe.
                    bool OldBlocking = m_Socket.Blocking;
                    try
                    {
                        byte[] TestBuf = new byte[1];
                        m_Socket.Send(TestBuf, 0, SocketFlags.None);
                        IsConn = true;
                    }
                    catch (Exception ex)
                    {
                        if (ex is SocketException)
                        {
                            var ExSock = ex as SocketException;
                            if (ExSock != null && ExSock.NativeErrorCode.Equals(10035))
                            {
                                IsConn = true;
                            }
                            else
                            {
                                string d = "IQWebSocket::IsConnected: SOCKET EXCEPTION " + ex.ToString();
                            }
                        }
                        else
                        {
                            string d = "IQWebSocket::IsConnected: EXCEPTION " + ex.ToString();
                        }
                    }
                    finally
                    {
                        m_Socket.Blocking = OldBlocking;
                    }
                }
                // A failed probe, or a missing stream or socket while m_Connected was true, tears
                // the whole connection down.
                if(!IsConn)
                {
                    Disconnect();
                }
            }
            return IsConn;
        }

        /// <summary>
        /// Closes the connection in order. If the WebSocket is active and connected, it sends a
        /// close frame unless one was already sent, then waits up to 10 × 200 ms = 2 s for EndRead
        /// to see the server's close. After that it clears the flags and closes the stream, then
        /// the socket, swallowing errors. Repeated calls find nulls and skip each step.
        /// </summary>
        public void Disconnect()
        {
            if(m_WebSocketActive)
            {
                if(m_Connected)
                {
                    if(!m_WebSocketCloseSent)
                    {
                        SendWebSocketClose();
                    }
                    // The loop ends as soon as EndRead has flagged a received close frame;
                    // otherwise it gives up after about two seconds.
                    for(int i = 0; i < 10; i++)
                    {
                        // m_WebSocketCloseReceived wird in EndRead() gesetzt
                        if (m_WebSocketCloseReceived) break;
                        Thread.Sleep(200);
                    }
                }
                m_WebSocketActive = false;
            }
            // Clearing these flags lets the next connect start with a fresh close handshake state.
            m_WebSocketCloseReceived = false;
            m_WebSocketCloseSent = false;
            m_Connected = false;
            if(m_WorkStream != null)
            {
                try
                {
                    m_WorkStream.Close();
                }
                catch
                {
                }
                m_WorkStream = null;
                // With m_EndRead null, a pending EndRead that still runs cannot start another
                // read.
                m_EndRead = null;
            }
            if (m_Socket != null)
            {
                try
                {
                    if(m_Socket.Connected)
                        m_Socket.Shutdown(SocketShutdown.Both);
                    m_Socket.Close();
                }
                catch
                {
                }
                m_Socket = null;
            }
            m_LastRxSize = 0;
            // m_RxWait is set so that a thread blocked in ReadBlock returns, possibly with null if
            // nothing is queued.
            m_ConWait.Reset();
            m_RxWait.Set();
        }

        /// <summary>
        /// Completes the asynchronous connect and swallows its exceptions. The finally block always
        /// releases BasicConnect, which then checks m_Socket.Connected to see whether the connect
        /// worked.
        /// </summary>
        private void EndConnect(IAsyncResult ar)
        {
            try
            {
                Socket s = ar.AsyncState as Socket;
                if (s != null)
                {
                    s.EndConnect(ar);
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                m_ConWait.Set();
            }
        }

        /// <summary>
        /// Makes up to three attempts, pausing 2 s before the second and third, and each attempt
        /// begins with Disconnect to drop the previous socket. A connect timeout sets Count to 3,
        /// so a timeout is not retried. Retries happen only when the connect completed but left the
        /// socket unconnected, or the stream setup failed.
        /// </summary>
        private bool BasicConnect(IPAddress IP, ushort Port, bool SSL)
        {
            String strInit;
            int Count = 0;

            do
            {
                strInit = "IQWebSocket::Connect() to " + IP.ToString() + " --> initial call to IQWebSocket::Disconnect()";
                Disconnect();
                Count++;
                if (Count > 1)
                {
                    Thread.Sleep(2000);
                }
                IPEndPoint RemoteEP = new IPEndPoint(IP, Port);
                // IPv4 only, matching the InterNetwork address that RawConnect picks.
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                if (m_Socket != null)
                {
                    m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.OutOfBandInline, true);
                    m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 5);
                    m_Socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);

                    // Reset before BeginConnect, so a signal left over from an earlier attempt is
                    // not taken as this attempt's completion.
                    m_ConWait.Reset();
                    m_Socket.BeginConnect(RemoteEP, new AsyncCallback(EndConnect), m_Socket);
                    if (m_ConWait.WaitOne(m_TimeOutSecs * 1000, false))
                    {
                        if (m_Socket.Connected)
                        {
                            bool ok = false;
                            if (SSL)
                            {
                                ok = StartSSL();
                            }
                            else
                            {
                                ok = Start();
                            }
                            if (ok)
                            {
                                // Order matters: BeginRead starts a read only when m_Connected is
                                // true and m_EndRead is set. m_RxWait is reset to drop the signal
                                // left by the Disconnect at the top of the loop.
                                m_Connected = true;
                                m_RxWait.Reset();
                                m_EndRead = new AsyncCallback(EndRead);
                                BeginRead(0, MaxBufSize);
                            }
                        }
                    }
                    else
                    {
                        Count = 3;
                    }
                }
            } while (!m_Connected && Count < 3);
            // A failed final attempt may leave a half-set-up socket, which this Disconnect closes.
            if (!m_Connected)
            {
                Disconnect();
            }
            return m_Connected;
        }

        /// <summary>
        /// ownsSocket is false, so closing the stream leaves the socket open; Disconnect closes the
        /// socket separately.
        /// </summary>
        private bool Start()
        {
            bool ret = true;
            m_WorkStream = new NetworkStream(m_Socket, false);
            return ret;
        }

        /// <summary>
        /// Resets receive state, resolves the host and connects, then sends the HTTP upgrade
        /// request and waits for the reply. Dns.GetHostEntry throws when resolution fails, which
        /// Connect absorbs. When the host has no IPv4 address, IP stays null and the method returns
        /// false.
        /// </summary>
        public bool RawConnect(String HostName, ushort port, String SubProtocol, bool SSL)
        {
            bool ret = false;

            m_HostName = HostName;
            m_Port = port;
            WebSocketCloseData = null;
            m_RxQueue.Clear();
            RxDataFrame = new IQWebSocketRxDataHandler();
            m_LastStr = string.Empty;

            IPAddress IP = null;
            if(!IPAddress.TryParse(HostName, out IP))
            {
                IP = null;
                IPHostEntry host = Dns.GetHostEntry(HostName);
                foreach(var i in host.AddressList)
                {
                    if(i.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IP = i;
                        break;
                    }
                }
            }
            // Port returns m_Port, which was just set from the port argument.
            if (IP != null && BasicConnect(IP, Port, SSL))
            {
                String GetRequest = String.Format("GET / HTTP/1.1\r\n" +
                      "Host: {0}:{1}\r\n" +
                      "Pragma: no-cache\r\n" +
                      "Cache-Control: no-cache\r\n" +
                      "Upgrade: websocket\r\n" +
                      "Connection: Upgrade\r\n" +
                      "Sec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\n" +    // base64 of a fixed 16 byte nonce
                      "Sec-WebSocket-Version: 13\r\n" +
                      "Sec-WebSocket-Protocol: {2}\r\n" +
                      "\r\n", m_HostName, m_Port, SubProtocol);

                byte[] request = Encoding.ASCII.GetBytes(GetRequest);

                // While m_WebSocketActive is still false, EndRead assembles the reply as text and
                // queues it as a string.
                if (WriteBlock(request))
                {
                    String strHandshake;
		            while (true)
                    {
                        // Waits up to 2000 ms. On timeout ReadBlock returns null, the cast yields
                        // a null string, and the IsNullOrEmpty check below rejects it.
                        object rb = ReadBlock(2000);
                        if (rb is byte[])
                        {
                            // Byte arrays are treated as gzip data and decoded to text by
                            // DecodeBlock.
                            strHandshake = IQWebSocket.DecodeBlock(rb);
                            break;
                        }
                        else
                        {
                            strHandshake = (string)rb;
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(strHandshake))
                    {
                        string[] Lines = strHandshake.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        if (Lines.Length > 0)
                        {
                            string[] CmdParts = Lines[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            // For example, "HTTP/1.1 101 Switching Protocols" splits into four
                            // parts, the first starts with "HTTP/" and the second is "101", so the
                            // WebSocket becomes active. Any other status leaves it inactive.
                            if (CmdParts.Length > 2 && CmdParts[0].StartsWith("HTTP/") && CmdParts[1] == "101")
                            {
                                m_WebSocketActive = true;
                                ret =  true;
                            }
                        }
                    }
                }
                {
                    ret = true;
                }
            }
            // The result depends only on m_WebSocketActive: anything short of a 101 reply
            // disconnects and returns false.
            if (!m_WebSocketActive)
            {
                ret = false;
                Disconnect();
            }
            return ret;
        }

        /// <summary>
        /// Any exception from RawConnect, such as a DNS failure, is swallowed and reported as
        /// false.
        /// </summary>
        public bool Connect(String HostName, ushort port, String SubProtocol, bool SSL)
        {
            bool ret = false;

            try
            {
                ret = RawConnect(HostName, port, SubProtocol, SSL);
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Gzip-decompresses the byte array in Answer into a MemoryStream and returns the result as
        /// ASCII text. Answer must be a byte[], or the cast throws. On NotSupportedException it
        /// starts over with a new MemoryStream and decompresses again from the start of the input.
        /// </summary>
        public static string DecodeBlock(Object Answer)
        {
            string RspStr;
            // this creates a blob from the receive buffer of our response
            MemoryStream ms = new MemoryStream();
            ArraySegment<byte> blob;
            ArraySegment<byte> seg = new ArraySegment<byte>((byte[])Answer);
            int BufLen = 4096;
            byte[] buffer = new byte[BufLen];
            // now open a decompressionstream over our blob stream
            // and write out the result via the memorystream
            while (true)
            {
                MemoryStream segStm = null;
                GZipStream stream = null;
                try
                {
                    // make a memorystream out of our blob
                    segStm = new MemoryStream(seg.Array, seg.Offset, seg.Count);
                    // open a decompressionstream over it
                    stream = new GZipStream(segStm, CompressionMode.Decompress);
                    // try to get count bytes from the decompressionstream and write those into our memorystream
                    int totalCount = 0;
                    while (true)
                    {
                        int readCount = stream.Read(buffer, 0, BufLen);
                        if (readCount == 0)
                        {
                            break;  // end of decompression stream
                        }
                        ms.Write(buffer, 0, readCount);
                        totalCount += readCount;
                    }
                    // derive a new blob from our memorystreams result
                    blob = new ArraySegment<byte>(ms.ToArray(), 0, totalCount);
                    ms.Close();
                    break;  // successfull
                }
                catch (NotSupportedException)
                {
                    // if this happens we start over with a fresh memorystream and read again
                    ms = new MemoryStream(seg.Count);
                    continue;   // retry
                }                
                finally
                {
                    if (stream != null)
                        stream.Dispose();
                    if (segStm != null)
                        segStm.Dispose();
                }
            }
            // Encoding.ASCII turns bytes above 0x7F into '?'.
            RspStr = Encoding.ASCII.GetString(ms.ToArray());
            return RspStr;
        }

        /// <summary>
        /// Accepts the server certificate only when there are no policy errors, so a name mismatch
        /// or an untrusted chain makes AuthenticateAsClient throw.
        /// </summary>
        private bool CheckCert(object Sender, X509Certificate Cert, X509Chain Chain, SslPolicyErrors CertErrs)
        {
            return CertErrs == SslPolicyErrors.None;
        }

        /// <summary>
        /// Runs the TLS client handshake with m_HostName as the target name. m_WorkStream is
        /// assigned only on success; on failure it returns false and BasicConnect's attempt fails.
        /// </summary>
        private bool StartSSL()
        {
            bool ret = false;

            NetworkStream ns = new NetworkStream(m_Socket, false);
            SslStream ss = new SslStream(ns,false, new RemoteCertificateValidationCallback(CheckCert), null);
            try
            {
                ss.AuthenticateAsClient(m_HostName, null, SslProtocols.Tls12 | SslProtocols.Default, false);
                ret = true;
                m_WorkStream = ss;
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Does nothing once Disconnect has cleared the stream, the connected flag or the callback,
        /// which is what ends the read loop.
        /// </summary>
        private void BeginRead(int Offset, int Size)
        {
            if(m_WorkStream != null && m_Connected && m_EndRead != null)
            {
                m_WorkStream.BeginRead(m_RxBuf, Offset, Size, m_EndRead, null);
            }
        }

        /// <summary>
        /// Runs on the callback thread for each finished read, handling the bytes as WebSocket
        /// frames once active or as handshake text before that, and then starts the next read. A
        /// zero-byte read means the peer closed; it clears the flags without closing anything and
        /// does not re-arm.
        /// </summary>
        private void EndRead(IAsyncResult ar)
        {
            if (m_WorkStream != null && m_Connected)
            {
                try
                {
                    int RxSize = m_WorkStream.EndRead(ar);
                    if (RxSize > 0)
                    {
                        if (m_WebSocketActive)
	                    {
                            // Once a close frame has been received, later bytes are no longer
                            // parsed.
                            if (!m_WebSocketCloseReceived)
                            {
                                RxDataFrame.AddRxData(m_RxBuf, RxSize);
                                IQWebSocketFrame PackRx;

                                // One read can complete several frames, or none, so the loop
                                // drains every complete frame now buffered.
                                while((PackRx = RxDataFrame.GetWebSocketFrame()) != null)
                                {
                                    switch(PackRx.OpCode)
                                    {
                                    // Each data or continuation frame is queued on its own;
                                    // fragments are not joined here.
                                    case 0x00:	// Continue
                                    case 0x01:	// text
                                    case 0x02:	// binary
                                        lock (m_RxQueue.SyncRoot)
                                        {
                                            m_RxQueue.Enqueue(PackRx);
                                            m_RxWait.Set();
                                        }
                                        break;
                                    case 0x08:	// close packet
                                        // The flag is set before queuing, so Disconnect's wait
                                        // loop can stop.
                                        m_WebSocketCloseReceived = true;
                                        lock (m_RxQueue.SyncRoot)
                                        {
                                            m_RxQueue.Enqueue(PackRx);
                                            m_RxWait.Set();
                                        }
                                        break;
                                    case 0x09:	// Ping (mit automatischer Antwort Pong)
                                        // A ping is answered with an empty pong and is not queued.
                                        SendWebSocketPong();
                                        break;
                                    case 0x0A:	// Pong (Anwort Pong)
                                        lock (m_RxQueue.SyncRoot)
                                        {
                                            m_RxQueue.Enqueue(PackRx);
                                            m_RxWait.Set();
                                        }
                                        break;
                                    default:
                                        // Any other opcode (3–7 or 0xB–0xF) triggers a close
                                        // frame, and the frame is dropped.
                                        SendWebSocketClose();
                                        break;
                                    }
                                }
                            }
		                    m_LastRxSize=0;
	                    }
	                    else
	                    {
		                    m_LastStr += Encoding.ASCII.GetString(m_RxBuf, 0, RxSize);
		                    // Nothing is parsed until the blank line that ends the HTTP header has
		                    // arrived.
		                    int EndPos =  m_LastStr.IndexOf(HeaderEndStr);
		                    if (EndPos != -1)
		                    {
			                    long NextSize = 0;
			                    // Scans header lines up to the first empty one for a
			                    // case-sensitive "Content-Length:" prefix. long.TryParse accepts
			                    // the leading space after the colon.
			                    string[] Lines = m_LastStr.Split(new string[] {HeaderLineEndStr}, StringSplitOptions.None);
			                    foreach(string l in Lines)
			                    {
				                    if (l == string.Empty)
					                    break;
				                    if (l.StartsWith(ContentLengthStr))
				                    {
                                        long.TryParse(l.Substring(ContentLengthStr.Length), out NextSize);
					                    break;
				                    }
			                    }
			                    // Example: the header ends at EndPos 100, so CutOff is 104; with
			                    // m_LastStr length 110, HaveSize is 6. A Content-Length of 20
			                    // leaves NextSize 14, so the text is kept. Once the string reaches
			                    // length 124, HaveSize is 20, NextSize becomes 0 and the response
			                    // is queued.
			                    if (NextSize > 0)
			                    {
				                    int CutOff = EndPos + HeaderEndStr.Length;
				                    long HaveSize = m_LastStr.Length - CutOff;
				                    if (HaveSize <= NextSize)
				                    {
					                    NextSize -= HaveSize;
				                    }
				                    else
				                    {
					                    NextSize = 0;
				                    }
			                    }
			                    if (NextSize == 0)
			                    {
                                    lock (m_RxQueue.SyncRoot)
                                    {
                                        // The whole response, header and body together, is queued
                                        // as one string.
                                        m_RxQueue.Enqueue(m_LastStr);
                                        m_RxWait.Set();
                                    }
				                    m_LastStr = string.Empty;
				                    m_LastRxSize = 0;
			                    }
		                    }
	                    }
                        BeginRead(m_LastRxSize, MaxBufSize - m_LastRxSize);
                    }
                    else
                    {
                        m_Connected = false;
                        m_WebSocketActive = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure stops the read loop the same way a zero-byte read does; the
                    // socket stays open until Disconnect.
                    String strExcept = "IQWebSocket::EndRead() Exception " + ex.ToString() + " --> set m_Connected to false";
                    m_Connected = false;
                    m_WebSocketActive = false;
                }
            }
        }
        /// <summary>
        /// Returns the next queued item (a string or an IQWebSocketFrame), or null if nothing
        /// arrives within WaitMSecs. When disconnected it does not wait, so it returns only an item
        /// that was already signaled.
        /// </summary>
        public Object ReadBlock(int WaitMSecs)
        {
            Object ReadBuf = null;

            if (!m_Connected)
                WaitMSecs = 0;
            if (m_RxWait.WaitOne(WaitMSecs, false))
            {
                lock (m_RxQueue.SyncRoot)
                {
                    if (m_RxQueue.Count > 0)
                    {
                        ReadBuf = m_RxQueue.Dequeue();
                        if (m_RxQueue.Count > 0)
                        {
                            // The auto-reset event consumed its signal on this wait, so it is set
                            // again to let the next call take the remaining items without
                            // blocking.
                            m_RxWait.Set();
                        }
                    }
                }
            }
            return ReadBuf;
        }

        /// <summary>
        /// Writes the bytes under m_WriteLock and returns false without writing when not connected.
        /// A failed write calls Disconnect.
        /// </summary>
        private bool WriteBlock(byte[] bData, bool DontSetLastSent = false)
        {
            bool ret = false;

            if (m_WorkStream != null && m_Connected)
            {
                try
                {
                    lock (m_WriteLock)
                    {
                        m_WorkStream.Write(bData, 0, bData.Length);
                    }
                    if(!DontSetLastSent)
                        _LastSent = System.DateTime.Now;
                    ret = true;
                }
                catch (Exception ex)
                {

                    String strExcept = "IQWebSocket::WriteBlock A: EXCEPTION " + ex.ToString();
                    Disconnect();
                }
            }
            return ret;
        }

        /// <summary>
        /// Refuses to send unless the WebSocket is active and no close frame has been sent yet, so
        /// nothing at all goes out after a close.
        /// </summary>
        public bool WriteFrame(IQWebSocketFrame Frame, bool DontSetLastSent = false)
        {
            bool ret = false;
            if(Frame != null)
            {
                if(m_WebSocketActive && !m_WebSocketCloseSent)
                {
                    // The flag is set before the write, so if the write fails and WriteBlock calls
                    // Disconnect, Disconnect does not try to send a second close.
                    if(Frame.OpCode == 0x08)
                        m_WebSocketCloseSent = true;
                    ret = WriteBlock(Frame.CreateTxPacket(), DontSetLastSent);
                }
            }
            return ret;
        }

        /// <summary>
        /// This guard returns early only when the socket is inactive and a close was already sent;
        /// otherwise WriteFrame's own checks decide. The close frame carries no payload.
        /// </summary>
        private bool SendWebSocketClose()
        {
            if(!m_WebSocketActive && m_WebSocketCloseSent)
                return false;

            IQWebSocketFrame Frame = new IQWebSocketFrame();
            Frame.FIN = true;
            Frame.OpCode = 0x08;
            return WriteFrame(Frame);
        }
        /// <summary>
        /// Sent from EndRead in reply to a ping, with an empty payload.
        /// </summary>
        private bool SendWebSocketPong()
        {
            if(!m_WebSocketActive && m_WebSocketCloseSent)
                return false;
            IQWebSocketFrame Frame = new IQWebSocketFrame();
            Frame.FIN = true;
            Frame.OpCode = 0x0A;
            return WriteFrame(Frame);
        }


        /// <summary>
        /// Sends an empty ping; the server's pong shows up through ReadBlock as a frame with OpCode
        /// 0x0A.
        /// </summary>
        public bool SendWebSocketPing()
        {
            if(!m_WebSocketActive && m_WebSocketCloseSent)
                return false;
            IQWebSocketFrame Frame = new IQWebSocketFrame();
            Frame.FIN = true;
            Frame.OpCode = 0x09;
            return WriteFrame(Frame);
        }

        /// <summary>
        /// The text is encoded as UTF-8 and sent as one final text frame.
        /// </summary>
        public bool SendWebSocketText(string Text)
        {
            if(!m_WebSocketActive && m_WebSocketCloseSent)
                return false;

            IQWebSocketFrame Frame = new IQWebSocketFrame();
            Frame.FIN = true;
            Frame.OpCode = 0x01;
            byte[] data = Encoding.UTF8.GetBytes(Text);
            Frame.PayLoadData = data.ToList();
            return WriteFrame(Frame);
        }
        /// <summary>
        /// The list is stored as the frame's payload without being copied, and PayLoadlength is
        /// taken from its Count.
        /// </summary>
        public bool SendWebSocketBinary(List<byte> Data, bool DontSetLastSent = false)
        {
            if (!m_WebSocketActive && m_WebSocketCloseSent)
                return false;

            IQWebSocketFrame Frame = new IQWebSocketFrame();
            Frame.FIN = true;
            Frame.OpCode = 0x02;
            Frame.PayLoadData = Data;
            return WriteFrame(Frame, DontSetLastSent);
        }
    }

    /// <summary>
    /// Holds one frame's header fields and payload; it serves both for frames parsed by
    /// IQWebSocketRxDataHandler and for frames being sent.
    /// </summary>
    public class IQWebSocketFrame
    {
        // 0x01: Text
        // 0x02: Binary
        // 0x08: Connection Close
        // 0x9: Ping
        // 0xA: Pong
        // 0x0: Continue

        public bool FIN
        {
            get { return m_FIN; }
            set { m_FIN = value; }
        }
        private bool m_FIN;
        public bool RSV1
        {
            get { return m_RSV1; }
            set { m_RSV1 = value; }
        }
        private bool m_RSV1;
        public bool RSV2
        {
            get { return m_RSV2; }
            set { m_RSV2 = value; }
        }
        private bool m_RSV2;
        public bool RSV3
        {
            get { return m_RSV3; }
            set { m_RSV3 = value; }
        }
        private bool m_RSV3;
        public sbyte OpCode
        {
            get { return m_OpCode; }
            set { m_OpCode = value; }
        }
        private sbyte m_OpCode;
        public bool MASK
        {
            get { return m_MASK; }
            set { m_MASK = value; }
        }
        private bool m_MASK;
        public long PayLoadlength
        {
            get { return m_PayLoadlength; }
            set { m_PayLoadlength = value; }
        }
        private long m_PayLoadlength;
        /// <summary>
        /// Assigning a key also turns on MASK.
        /// </summary>
        public List<byte> MaskKey
        {
            get { return m_MaskKey; }
            set
            {
                MASK = true;
                m_MaskKey = value; 
            }
        }
        private List<byte> m_MaskKey;
        /// <summary>
        /// Keeps PayLoadlength in step with the data. Setting PayLoadlength directly, as the parser
        /// does, leaves the data untouched.
        /// </summary>
        public List<byte> PayLoadData
        {
            get { return m_PayLoadData; }
            set
            {
                m_PayLoadData = value;
                if (m_PayLoadData != null)
                {
                    PayLoadlength = m_PayLoadData.Count();
                }
                else
                {
                    PayLoadlength = 0;
                }
            }
        }
        private List<byte> m_PayLoadData;

        public IQWebSocketFrame()
        {
        }

        /// <summary>
        /// Serializes the frame for sending and always masks it. If no key is set, it generates 4
        /// random bytes and stores them on the frame, so a second call reuses the same key. A
        /// nonzero PayLoadlength requires PayLoadData to be set.
        /// </summary>
        public byte[] CreateTxPacket()
        {
            byte[] RetBuffer;
            int ExtraPayLoadLength;
            byte[] KeyBuf;
            if (!MASK)
            {
                MASK = true;
                RandomNumberGenerator rnd = RandomNumberGenerator.Create();
                byte[] KeyBuf2 = new byte[4];
                rnd.GetBytes(KeyBuf2);
                MaskKey = KeyBuf2.ToList<byte>();
            }
            KeyBuf = MaskKey.ToArray();
            ExtraPayLoadLength = 0;
            // Lengths up to 125 fit in byte 1; 126–65535 use marker 126 plus 2 bytes; larger
            // lengths use marker 127 plus 8 bytes. Example: a 300-byte payload gives a buffer of
            // 2+2+4+300 = 308 bytes, byte 1 = 126|0x80, bytes 2–3 = 0x01, 0x2C.
            if (PayLoadlength > 125)
            {
                if (PayLoadlength > 65535)
                {
                    ExtraPayLoadLength = 8;
                }
                else
                {
                    ExtraPayLoadLength = 2;
                }
            }
            // The 4 key bytes are always reserved, which matches MASK being forced true above.
            RetBuffer = new byte[2 + ExtraPayLoadLength + 4 + PayLoadlength];
            if (this.FIN) RetBuffer[0] |= 0x80;    //- FIN
            if (this.RSV1)  RetBuffer[0] |= 0x40;    //- RSV1
            if (this.RSV2)  RetBuffer[0] |= 0x20;    //- RSV2
            if (this.RSV3)  RetBuffer[0] |= 0x10;    //- RSV3
            RetBuffer[0] |= (byte)(this.OpCode & 0x0F);    //- OpCode

            switch (ExtraPayLoadLength)
            {
            case 0:
                RetBuffer[1] = (byte)(PayLoadlength & 0x7F);
                break;
            case 2:
                {
                    RetBuffer[1] = 126;
                    ushort l16Size = (ushort)PayLoadlength;
                    RetBuffer[2] = (byte)(l16Size / 256);
                    RetBuffer[3] = (byte)(l16Size % 256);
                }
                    break;
            case 8:
                {
                    RetBuffer[1] = 127;
                    // HostToNetworkOrder swaps bytes on a little-endian machine, so BitConverter's
                    // memory-order bytes come out big-endian, as the frame format needs.
                    ulong Size = (ulong)IPAddress.HostToNetworkOrder(PayLoadlength);

                    byte[] buf = BitConverter.GetBytes(Size);
                    for (int i = 0; i < 8; i++)
                    {
                        RetBuffer[2 + i] = buf[i];
                    }
                }
                break;
            }
            if (MASK)
            {
                RetBuffer[1] |= 0x80;
                for (int i = 0; i < KeyBuf.Length; i++)
                {
                    RetBuffer[2 + ExtraPayLoadLength + i] = KeyBuf[i];
                }
            }
            if (PayLoadlength > 0)
            {
                byte[] DataBuf = PayLoadData.ToArray();
                for (int i = 0; i < DataBuf.Length; i++)
                {
                    // Each payload byte is XORed with key byte i % 4, after the 2 header bytes,
                    // the extended length and the 4 key bytes.
                    RetBuffer[2 + ExtraPayLoadLength + 4 + i] = (byte)(DataBuf[i] ^ KeyBuf[i % 4]);
                }
            }
            return RetBuffer;
        }
    }

    /// <summary>
    /// Buffers raw received bytes; the header properties below decode the frame at the head of this
    /// buffer.
    /// </summary>
    public class IQWebSocketRxDataHandler
    {
        private List<byte> m_RxBuf = new List<byte>();

        public IQWebSocketRxDataHandler()
        {
        }

        public void AddRxData(byte[] RxBuf, int RxLength)
        {
            m_RxBuf.AddRange(RxBuf.Take(RxLength));
        }

        /// <summary>
        /// Returns null until the whole frame at the head of the buffer has arrived. Otherwise it
        /// builds the frame, unmasks the payload and removes those bytes. Example: 0x81 0x05
        /// followed by 5 unmasked bytes gives SizeOfData = 2+0+0+5 = 7.
        /// </summary>
        public IQWebSocketFrame GetWebSocketFrame()
        {
            IQWebSocketFrame WSFrame = null;

            if(m_RxBuf.Count >= 2)
            {
                int HeaderLength = ExtraPayLoadHeaderSize;
                int MaskFieldLength = (MASK)? 4: 0;
                long PayLoadSize = PayLoadLenght;
                long SizeOfData = 2+HeaderLength+MaskFieldLength+PayLoadSize;
                // PayLoadLenght is -1 while the extended length bytes are still missing, so this
                // check also waits for more data.
                if(PayLoadSize >= 0 && m_RxBuf.Count >= SizeOfData)
                {
                    WSFrame = new IQWebSocketFrame();
                    WSFrame.FIN = FIN;
                    WSFrame.RSV1 = RSV1;
                    WSFrame.RSV2 = RSV2;
                    WSFrame.RSV3 = RSV3;
                    WSFrame.OpCode = OpCode;
                    WSFrame.MASK = MASK;
                    WSFrame.PayLoadlength = PayLoadSize;
                    if(MASK)
                    {
                        WSFrame.MaskKey = m_RxBuf.GetRange(2+HeaderLength, 4);
                    }
                    if(PayLoadSize > 0)
                    {
                        if(WSFrame.MASK)
                        {
                            // GetRange returns a new list, so unmasking in place does not alter
                            // m_RxBuf.
                            WSFrame.PayLoadData = m_RxBuf.GetRange(2+HeaderLength+4, (int)PayLoadSize);
                            for(int i = 0; i < WSFrame.PayLoadData.Count; i++)
                            {
                                WSFrame.PayLoadData[i] = (byte)(WSFrame.PayLoadData[i] ^ WSFrame.MaskKey[i%4]);
                            }
                        }
                        else
                        {
                            WSFrame.PayLoadData = m_RxBuf.GetRange(2+HeaderLength, (int)PayLoadSize);
                        }
                    }
                    // Dropping the consumed bytes puts the next frame at the head for the
                    // following call.
                    m_RxBuf.RemoveRange(0, (int)(SizeOfData));
                }
            }
            return WSFrame;
        }
        public bool FIN
        {
            get { return (m_RxBuf.Count == 0) ? false : (m_RxBuf[0] & 0x80) != 0; }
        }
        public bool RSV1
        {
            get { return (m_RxBuf.Count == 0) ? false : (m_RxBuf[0] & 0x40) != 0; }
        }
        public bool RSV2
        {
            get { return (m_RxBuf.Count == 0) ? false : (m_RxBuf[0] & 0x20) != 0; }
        }
        public bool RSV3
        {
            get { return (m_RxBuf.Count == 0) ? false : (m_RxBuf[0] & 0x10) != 0; }
        }
        public sbyte OpCode {
            // Returns -1 when the buffer is empty.
            get { return (m_RxBuf.Count == 0) ? (sbyte)-1 : (sbyte)(m_RxBuf[0] & 0x0F); }
        }
        public bool MASK
        {
            get { return (m_RxBuf.Count < 2) ? false : (m_RxBuf[1] & 0x80) != 0; }
        }
        /// <summary>
        /// Returns the number of extended length bytes: 2 for marker 126, 8 for 127, 0 otherwise,
        /// and -1 when fewer than 2 bytes are buffered.
        /// </summary>
        public int ExtraPayLoadHeaderSize
        {
            get
            {
                int RetVal = -1;
                if (m_RxBuf.Count >= 2)
                {
                    switch (m_RxBuf[1] & 0x7f)
                    { 
                    case 126:
                        RetVal = 2;
                        break;
                    case 127:
                        RetVal = 8;
                    break;
                    default:
                            RetVal = 0;
                            break;
                    }
                }
                return RetVal;
            }
        }
        /// <summary>
        /// Decodes the payload length as big-endian from byte 1 or the extended bytes, returning -1
        /// when not enough bytes are buffered.
        /// </summary>
        public long PayLoadLenght
        {
            get
            {
                long RetVal = -1;
                switch (ExtraPayLoadHeaderSize)
                {
                case 0:
                    if (m_RxBuf.Count >= 2)
                        RetVal = m_RxBuf[1] & 0x7f;
                    break;
                case 2:
                    if (m_RxBuf.Count >= 4)
                        RetVal = (m_RxBuf[2] << 8) | m_RxBuf[3];
                    break;
                case 8:
                    if (m_RxBuf.Count >= 10)
                    {
                        RetVal = 0;
                        for (int i = 0; i < 8; i++)
                        {
                            RetVal <<= 8;
	                        RetVal |= m_RxBuf[2+i];
                        }
                    }
                    break;
                }
                return RetVal;
            }
        }
    }
}
