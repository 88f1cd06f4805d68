/*
 * Sends and receives DMX channel data as Art-Net packets over UDP. UDPConnect must be called
 * first: it sets the remote endpoint that SendDMXData targets. When a receiver and a local address
 * are given, it also binds a new UdpClient and starts a low-priority read thread. That thread
 * blocks in Receive and hands each datagram to ProcessData, which raises OnDmxPacketReceived for
 * output packets or OnMessage for errors and other opcodes, so handlers run on the read thread.
 * The UdpClient field and the stop flags are shared between caller and thread; Dispose requests
 * the stop, waits up to two seconds, then closes the client.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using Sydefen.Definitions;

namespace Sydefen.DMX
{
    public class DmxArtNetInterface
    {
        /// <summary>
        /// Carries diagnostic text raised through OnMessage, mostly from the read thread.
        /// </summary>
        public class MessageEventArgs : EventArgs
        {
            //Message
            public string Meassage = "";
        }
        public delegate void MessageEventDelegate(MessageEventArgs Args);
        public event MessageEventDelegate OnMessage;

        /// <summary>
        /// Describes one received output packet: its opcode, the 16-bit universe taken from bytes
        /// 14 (low) and 15 (high), and a copy of the channel data.
        /// </summary>
        public class DmxPacketEventReceivedEventArgs : EventArgs
        {
            public UInt16 AddressUniverse = 0x0000;
            public UInt16 OpCode = 0x0000;
            public byte[] Data = new byte[0];
        }
        public delegate void DmxPacketReceivedEventDelegate(DmxPacketEventReceivedEventArgs Args);
        public event DmxPacketReceivedEventDelegate OnDmxPacketReceived;

        /* Packet Definitions */
	    UdpClient UDPClient = new UdpClient();
        /// <summary>
        /// Fixed eight-byte packet ID copied to offsets 0 to 7 of every outgoing packet.
        /// </summary>
        byte[] ArtNetHeadr = { 0x41, 0x72, 0x74, 0x2D, 0x4E, 0x65, 0x74, 0x00 };
        const byte ProtocolVersion = 14;
        /// <summary>
        /// Opcodes are 16-bit values; only OpOutput is sent or recognised, and it is placed low
        /// byte first at offset 8.
        /// </summary>
        const Int16 OpPoll = (Int16)0x2000;
        const Int16 OpPollReply = (Int16)0x2100;
        const Int16 OpPollFpReply = (Int16)0x2200;
        const Int16 OpOutput = (Int16)0x5000;
        const Int16 OpAddress = (Int16)0x6000;
        const Int16 OpInput = (Int16)0x7000;

        /// <summary>
        /// _StopRequested is written by the caller and polled by the read thread, while
        /// _ReadThreadWorking is set by the thread and polled by Dispose, so both are volatile.
        /// </summary>
        private volatile bool _StopRequested = false;
        private IPEndPoint _RemoteEndpoint = null;
        private Thread _ReadThread = null;
        private volatile bool _ReadThreadWorking = false;

        public DmxArtNetInterface()
        {
        }

        /// <summary>
        /// Builds an 18-byte header plus the data and sends it to the endpoint stored by
        /// UDPConnect. Only 1 to 512 data bytes are accepted; otherwise nothing is sent and false
        /// is returned. Exceptions from building or sending are traced and also give false.
        /// </summary>
        public bool SendDMXData(Int16 Universe, byte[] data)
        {
            bool retVal = false;

            if ((data.Length <= 512) && (data.Length > 0))
            {
                try
                {
                    // 17 + length + 1 is the 18-byte header plus the payload, so a full
                    // 512-channel frame gives 530 bytes.
                    byte[] pack = new byte[17 + data.Length + 1];
                    Buffer.BlockCopy(ArtNetHeadr, 0, pack, 0, ArtNetHeadr.Length);
                    pack[8] = LoByte(OpOutput);
                    pack[9] = HiByte(OpOutput);
                    pack[10] = 0;
                    pack[11] = ProtocolVersion;
                    pack[12] = 0; //Sequence
                    pack[13] = 0; //Physical
                    // The universe goes low byte first, while the length at offsets 16 and 17 goes
                    // high byte first, so 512 becomes 0x02 then 0x00.
                    pack[14] = LoByte(Universe);
                    pack[15] = HiByte(Universe);
                    pack[16] = HiByte(data.Length);
                    pack[17] = LoByte(data.Length);
                    Buffer.BlockCopy(data, 0, pack, 18, data.Length);

                    UDPClient.Send(pack, pack.Length, _RemoteEndpoint);
                    retVal = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }

            return retVal;
        }

        /// <summary>
        /// Stores the remote endpoint and sets up receiving. If either address fails to parse or
        /// the local port cannot be bound, the exception is traced and false is returned. The local
        /// endpoint reuses the remote port number.
        /// </summary>
        public bool UDPConnect(string remoteIp, int Port, bool enableReceiver, string localIp)
        {
            bool retVal = true;

            try
            {
                _RemoteEndpoint = new IPEndPoint(IPAddress.Parse(remoteIp), Port);

                if (enableReceiver && !string.IsNullOrEmpty(localIp))
                {
                    IPEndPoint _LocalEndpoint = new IPEndPoint(IPAddress.Parse(localIp), Port);
                    this.UDPClient = new UdpClient(_LocalEndpoint);

                    //start listening for messages and copy the messages back to the client
                    if (_ReadThread == null)
                    {
                        _StopRequested = false;
                        // A thread is started only when none is recorded, so repeated calls with a
                        // receiver keep the existing thread, which reads from whatever UdpClient
                        // the field holds at that moment.
                        _ReadThread = new Thread(ReadThreadFunction);
                        _ReadThread.Priority = ThreadPriority.Lowest;
                        _ReadThread.Start();
                    }
                }
                else
                {
                    // No receiver on this connection: let a running read thread leave its loop.
                    _StopRequested = true;
                    _ReadThread = null;
                    // Closing the old client wakes a Receive blocked on it, so the thread ends.
                    this.UDPClient.Close();
                    this.UDPClient = new UdpClient();
                }
            }
            catch (Exception ex)
            {
                retVal = false;
                SimpleTrace.Error(ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Compares TickCount-style millisecond values. For example, start 1000, now 3100 and delay
        /// 2000 give 2100 elapsed, so the result is true. A negative difference, as when the
        /// counter wraps, also counts as elapsed, which ends a wait early instead of letting it
        /// hang.
        /// </summary>
        public static bool IsTimeoutEllapsed(int startTicksMs, int nowTicksMs, int delayMs)
        {
            int elapsedMs = nowTicksMs - startTicksMs;

            if (elapsedMs > delayMs)
                return true;

            if (elapsedMs < 0)
                return true; //  Environment.TickCount -> counts up from 0 until int.MaxValue == 24.9 days

            return false;
        }

        public void Dispose()
        {
            try
            {
                _StopRequested = true;

                // Polls every 100 ms for about two seconds for the read thread to leave its loop;
                // Receive may keep it blocked until a datagram arrives.
                int start = System.Environment.TickCount;
                while (_ReadThreadWorking && !IsTimeoutEllapsed(start, System.Environment.TickCount, 2000))
                {
                    System.Threading.Thread.Sleep(100);
                }

                if(_ReadThreadWorking == true)
                {
                    // Abort, because not finished in time
                    _ReadThread.Abort();
                }

                _ReadThread = null;
            }
            catch (Exception)
            {
            }

            // Runs after the wait, and exceptions from stopping the thread are swallowed, so the
            // close still happens.
            this.UDPClient.Close();
        }

        /// <summary>
        /// Helpers for header fields: HiByte(512) is 2 and LoByte(512) is 0. Masking with 0xFF
        /// keeps the value inside byte range before Convert.ToByte.
        /// </summary>
        private byte HiByte(int wParam)
        {
            byte retval = 0x00;

            try
            {
                retval = System.Convert.ToByte((wParam / 256) & 0xFF);
            }
            catch { }

            return retval;
        }

        private byte LoByte(int wParam)
        {
            byte retval = 0x00;

            try
            {
                retval = System.Convert.ToByte(wParam & 0xFF);
            }
            catch { }

            return retval;
        }

        public void ReadThreadFunction()
        {
            // Receive overwrites this with the sender's address, which is not used afterwards.
            IPEndPoint _LocalEndpoint = new IPEndPoint(IPAddress.Any, 0);

            while (!_StopRequested)
            {
                // Set on each pass, so Dispose sees the thread as busy until the loop exits.
                _ReadThreadWorking = true;
                try
                {
                    //blocks until a message returns on this socket from a remote host.
                    Byte[] receiveBytes = UDPClient.Receive(ref _LocalEndpoint);

                    ProcessData(receiveBytes);
                }
                catch (Exception)
                {
                    SendMessage("Error reading client data");
                }
            }
            _ReadThreadWorking = false;
        }

        /// <summary>
        /// Decodes one datagram. The opcode comes from bytes 8 (low) and 9 (high), and only
        /// OpOutput is handled. A datagram shorter than 18 bytes throws on indexing, and the read
        /// loop reports that exception.
        /// </summary>
        private void ProcessData(byte[] receiveBytes)
        {
            DmxPacketEventReceivedEventArgs packet = new DmxPacketEventReceivedEventArgs();

            // OpDMX
            UInt16 opCode = (UInt16) ((receiveBytes[9] << 8) | receiveBytes[8]);
            if(opCode == OpOutput)
            {
                int universe = (receiveBytes[15] << 8) | (receiveBytes[14]);
                // The declared length is big-endian. Data is copied only if the datagram holds at
                // least 18 + length bytes, for example 530 for 512 channels; otherwise the size
                // mismatch is reported.
                int length = (receiveBytes[16] << 8) | (receiveBytes[17]);

                packet.Data = new byte[length];
                if (receiveBytes.Length >= (length + 18))
                {
                    Buffer.BlockCopy(receiveBytes, 18, packet.Data, 0, length);
                    
                    // The event is raised only if a handler is attached; without one the decoded
                    // packet is dropped.
                    if (OnDmxPacketReceived != null)
                    {
                        packet.OpCode = opCode;
                        packet.AddressUniverse = (UInt16)universe;
                        this.OnDmxPacketReceived(packet);
                    }
                }
                else
                {
                    SendMessage("data length error. received " + (receiveBytes.Length - 18) + " bytes (+ 18 byte header) and reported " + length.ToString() + " bytes." );
                }
            }
            else
            {
                SendMessage("not implemented opcode received: 0x" + opCode.ToString("x4"));
            }
        }

        /// <summary>
        /// Raises OnMessage only if a handler is attached; otherwise the text is discarded.
        /// </summary>
        private void SendMessage(string message)
        {
            if (OnMessage != null)
            {
                MessageEventArgs Args = new MessageEventArgs();
                Args.Meassage = message;
                this.OnMessage(Args);
            }

        }
    }
}
