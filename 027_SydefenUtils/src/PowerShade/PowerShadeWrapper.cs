/*
 * Drives shade motors through a UDP gateway: it builds PowerShadeFrame.WB_MSG commands, stamps
 * each with a sequence number and CRC, and sends them. A receive loop started in Connect decodes
 * every incoming datagram. If a command is waiting on that sequence number, the loop puts the
 * reply in a shared dictionary, and the spinning WaitForReply picks it up; otherwise the loop
 * raises OnPacket. A timer started by Connect polls the status of each known shade and re-checks
 * the gateway with GetSerial when no packet has arrived for two intervals, raising OnConnection
 * when the gateway state changes. The constructor must be called first, then Connect; Close stops
 * the timer and the socket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace Sydefen.Utils.PowerShade
{
    public class PowerShadeWrapper : IDisposable
    {
        public event DebugMessageReceivedDelegate OnDebugMessage;
        public event ConnectionStateReceivedDelegate OnConnection;
        public event PacketReceivedDelegate OnPacket;

        /// <summary>
        /// Remote address given to the constructor; Connect and Receive both parse it.
        /// </summary>
        private string _ipRemote = "";
		private int _portRemote = 42;
        private System.Timers.Timer _cyclicTimer = null;
        /// <summary>
        /// Environment.TickCount of the most recent datagram of any kind, used by the timer's
        /// liveness check.
        /// </summary>
        private int _lastReplyTimestamp = 0;
        /// <summary>
        /// Polling period in seconds; zero or less means the timer runs every 10 seconds but does
        /// not poll shade status.
        /// </summary>
        private int _cyclicStatusCheckInterval = 0;
        /// <summary>
        /// Minimum gap in milliseconds between two outgoing commands, enforced by busy-waiting in
        /// SendCommand.
        /// </summary>
        private int _commandDelay = 0;
        /// <summary>
        /// Keyed by request sequence number; a null value marks a slot that is still waiting, and
        /// Receive replaces it with the matching reply.
        /// </summary>
        private ConcurrentDictionary<byte, PowerShadeFrame.WB_MSG> _awaitedReplies = new ConcurrentDictionary<byte, PowerShadeFrame.WB_MSG>();
        /// <summary>
        /// The keys are the shade indexes given to the constructor; the timer polls each key, and
        /// Receive only updates indexes already present.
        /// </summary>
        private ConcurrentDictionary<byte, int> _knownShadesLastReplyTimestamps = new ConcurrentDictionary<byte, int>();
        private ConcurrentDictionary<byte, bool> _knownShadesConnectionStates = new ConcurrentDictionary<byte, bool>();
        /// <summary>
        /// Byte counter, so after 255 the next sequence is 0; the lock keeps concurrent senders
        /// from taking the same value.
        /// </summary>
        private byte _sequenceNumber = 0;
        private readonly object _sequenceLock = new object();

        private UdpClient _udpClient = null;
        private bool _isConnected = false;
        /// <summary>
        /// Volatile because Close sets it on the caller's thread while the timer handler reads it
        /// on a pool thread.
        /// </summary>
        private volatile bool _stopRequested = false;

        /// <summary>
        /// TickCount of the last send, paired with _commandDelay to space out commands.
        /// </summary>
        private int _lastCommandTimestamp = 0;

		/// <summary>
		/// Seeds both per-shade dictionaries, with timestamp 0 and state false for each distinct
		/// index, and binds the socket to localIp on an OS-chosen port. If localIp cannot be parsed
		/// or bound, the exception is swallowed and _udpClient stays null, which Connect then
		/// reports as an error.
		/// </summary>
		public PowerShadeWrapper(string localIp, string remoteIp, int remotePort, int cyclicStatusCheckInterval, int commandDelay, List<byte> knownShades)
        {
            if (knownShades != null)
            {
                foreach (byte shadeIndex in knownShades)
                    {
                    if (!_knownShadesLastReplyTimestamps.ContainsKey(shadeIndex))
                        _knownShadesLastReplyTimestamps.TryAdd(shadeIndex, 0);
                    if (!_knownShadesConnectionStates.ContainsKey(shadeIndex))
                        _knownShadesConnectionStates.TryAdd(shadeIndex, false);
                    }
                }

            _cyclicStatusCheckInterval = cyclicStatusCheckInterval;
            _commandDelay = commandDelay;

			_ipRemote = remoteIp;
			_portRemote = remotePort;

            try
            {
                IPAddress ip = IPAddress.Parse(localIp);
                IPEndPoint localEndPoint = new IPEndPoint(ip, 0);
                _udpClient = new UdpClient(localEndPoint); // <- local address/port
                }
            catch
            {
            }
        }
		
		/// <summary>
		/// Fixes the remote endpoint, starts the receive loop, asks the gateway (index 0) for its
		/// serial and, if that succeeds, probes every known shade the same way to set its initial
		/// connection state. Starts the polling timer unless disableCyclicCheck is set.
		/// OnConnection is raised whether or not the attempt succeeded.
		/// </summary>
		public bool Connect(out string gatewaySerial, out string error, bool disableCyclicCheck = false)
		{
            gatewaySerial = error = "";
            _stopRequested = false;

            if (_udpClient == null)
            {
                error = "udp client not created.";
                return false;
            }

			bool retVal = false;
			try
			{
				// After this, Send needs no endpoint, and only datagrams from this remote endpoint
				// are delivered.
				_udpClient.Connect(this._ipRemote, _portRemote);		// <- remote address/port

                // per UDP receive NEU starten
                _udpClient.BeginReceive(new AsyncCallback(Receive), null);

                // The receive loop must already be running at this point, or the gateway's reply
                // would never reach _awaitedReplies.
                retVal = GetSerial(0, out gatewaySerial, out error);

                if (retVal)
                    {
                    foreach (byte shadeIndex in _knownShadesConnectionStates.Keys)
                        {
                        string shadeSerial, myError;
                        _knownShadesConnectionStates[shadeIndex] = GetSerial(shadeIndex, out shadeSerial, out myError);
                        }
                    }

                if (!disableCyclicCheck)
                    {
                    _cyclicTimer = new System.Timers.Timer();
                    // The setting is in seconds, so a value of 5 gives 5000 ms.
                    if (_cyclicStatusCheckInterval > 0)
                        _cyclicTimer.Interval = _cyclicStatusCheckInterval * 1000;
                    else
                        _cyclicTimer.Interval = 10000;

                    _cyclicTimer.Elapsed += _cyclicTimer_Elapsed;
                    _cyclicTimer.Start();
                    }
            }
			catch (Exception ex)
			{
				error = "KebaWrapper Connect() Exception: " + ex.Message;
			    }

            _isConnected = retVal;
            OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { gatewayConnected = _isConnected, shadesConnectionStates = _knownShadesConnectionStates });

            return retVal;
		    }

     /// <summary>
     /// Stops its own timer first, so that a slow pass, with each GetSerial waiting up to 2
     /// seconds, cannot overlap the next tick. It restarts the timer at the end unless Close has
     /// been called.
     /// </summary>
     private void _cyclicTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
	    {
        _cyclicTimer.Stop();

        bool connectionExists = _isConnected;

        // request cyclic status for all shades
        if (_cyclicStatusCheckInterval > 0 && _knownShadesLastReplyTimestamps != null)
            {
            foreach (byte shadeIndex in _knownShadesLastReplyTimestamps.Keys)
                {
                string error;
                PowerShadeFrame.WB_MSG reply;

                // Does not wait for the reply; the answer arrives through Receive, which updates
                // the shade's timestamp and state and raises OnPacket.
                RequestStatus(shadeIndex, out error, out reply, false);
                }
            }

         string dummy, error2;
        // short checkup if gateway connection is still alive by issuing a GetSerial
        if (_lastReplyTimestamp < Environment.TickCount - 2 * _cyclicTimer.Interval)
            _isConnected = GetSerial(0, out dummy, out error2);

        bool connectionChanged = _isConnected != connectionExists;

        if (_isConnected != connectionExists || connectionChanged)
            OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { gatewayConnected = _isConnected, shadesConnectionStates = _knownShadesConnectionStates });

        if (!_stopRequested)
            _cyclicTimer.Start();
    }

     /// <summary>
     /// Completes one asynchronous receive, marks the gateway and the sending shade as alive, hands
     /// the frame either to a waiting command or to OnPacket, and then queues the next receive.
     /// </summary>
     private void Receive(IAsyncResult res)
        {
        // EndReceive overwrites this endpoint with the actual sender, so the port given here is
        // only an initial value.
        IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(this._ipRemote), 8000); // <- remote address/port

        try
            {
            byte[] packet = _udpClient.EndReceive(res, ref remoteEndPoint);
            
            _lastReplyTimestamp = Environment.TickCount;

            if (!_isConnected)
                {
                _isConnected = true;
                OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { gatewayConnected = _isConnected, shadesConnectionStates = _knownShadesConnectionStates });
                }

            try
                {
                // A frame that fails to decode is dropped by the inner catch; the loop still
                // reaches BeginReceive below and keeps listening.
                PowerShadeFrame.WB_MSG packetStruct = (PowerShadeFrame.WB_MSG)PowerShadeFrame.RawDeserialize(packet, 0, typeof(PowerShadeFrame.WB_MSG));

                if (_knownShadesLastReplyTimestamps.ContainsKey(packetStruct.DeviceIndex))
                    _knownShadesLastReplyTimestamps[packetStruct.DeviceIndex] = Environment.TickCount;
                if (_knownShadesConnectionStates.ContainsKey(packetStruct.DeviceIndex))
                    _knownShadesConnectionStates[packetStruct.DeviceIndex] = true;

                // Only sequence numbers that SendCommand has registered for waiting count as
                // replies; any other frame, including one whose waiter already timed out, goes to
                // subscribers instead.
                if (_awaitedReplies.ContainsKey(packetStruct.Sequence))
                    {
                    _awaitedReplies[packetStruct.Sequence] = packetStruct;
                    }
                else
                    {
                    // notify event subscriber
                    OnPacket?.Invoke(new PacketReceivedEventArgs() { message = packetStruct });
                    }
                }
            catch
                {
                }

            // per UDP receive NEU starten
            _udpClient.BeginReceive(new AsyncCallback(Receive), null);
            }
        catch (Exception ex)
            {
            // Reached when EndReceive or BeginReceive throws, for example once Close has disposed
            // the client; no new receive is queued, so the loop ends here.
            Console.WriteLine(ex.Source.ToString());
            }
        }

        /// <summary>
        /// Setting _stopRequested before stopping the timer keeps a tick that is already running
        /// from restarting it.
        /// </summary>
        public void Close()
		    {
            _stopRequested = true;

            _cyclicTimer?.Stop();
			
			if (_udpClient != null)
			    {
				_udpClient.Close();
			    }			
		    }

        #region IDisposable Members

        public void Dispose()
		    {
            Close();
		    }

        #endregion

        // ################################################
        // ####### Send Commands ##########################
        // ################################################

        public bool RequestStatus(byte index, out string error, out PowerShadeFrame.WB_MSG reply, bool waitForReply)
	        {
            // Sends a GET_STATUS request to one device. With waitForReply the result is true only
            // when a reply arrives within 2 s and carries the same opcode and device index;
            // without it, true only means the send did not throw, and reply stays null.
            error = "";
            bool retVal = false;

			PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
				{
				Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GET_STATUS,
				DeviceIndex = index
				};

            retVal = SendCommand(packet, out reply, waitForReply);
            if (retVal && (waitForReply))
                {
                if (reply != null)
                    retVal = reply.Op == (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GET_STATUS && index == reply.DeviceIndex;
                    }

            return retVal;
            }

        public bool GetSerial(byte index, out string serial, out string error)
	        {
            // Asks device index for its identity and waits up to 2 s. Index 0 is treated as the
            // gateway: its 64-bit serial is built from two 32-bit halves. Any other index returns
            // its DeviceId_RF and counts as success only when that value is non-zero.
            error = serial = "";

            bool retVal = false;

        	PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
				{
				Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GET_SERIAL_NUMBER,
				DeviceIndex = index
				};

            PowerShadeFrame.WB_MSG reply;

            if ((SendCommand(packet, out reply, true) && (reply != null)))
                {
                if (reply.Op == (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GET_SERIAL_NUMBER && index == reply.DeviceIndex)
                    {
                    if (index == 0)
                    {
                    UInt64 serialNumber = reply.updGetSerialNumberReply.SerialNumberLOW;
                    // For example, HIGH = 1 and LOW = 2 give 1 << 32 | 2 = 4294967298.
                    serialNumber |= ((UInt64)(reply.updGetSerialNumberReply.SerialNumberHIGH)) << 32;

                    serial = serialNumber.ToString();

					retVal = true;
                    }
                    else
                    {
                    UInt32 deviceId_RF = reply.updGetSerialNumberReply.DeviceId_RF;

                    serial = deviceId_RF.ToString();

                    if (deviceId_RF != 0)
                        retVal = true;
                        }

                    }
                                    }

            return retVal;
	        }

        /// <summary>
        /// can be used to check the wireless link-connection of a shade.
        /// </summary>
        public bool LinkFeedback(byte index)
	        {
            // Waits up to 5000 ms; any reply on this sequence counts as success, and neither its
            // opcode nor its device index is checked.
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
                Op = (byte)PowerShadeFrame.ModelPowerShade.WB_MSG_ID_WIRELESS_LINK_FEEDBACK_REQ,
                DeviceIndex = index
                };

            PowerShadeFrame.WB_MSG reply;

            return SendCommand(packet, out reply, true, 5000);
            }

        public bool Pair(byte index)
	        {
            // Uses a 5000 ms reply timeout instead of the default 2000 ms; any reply counts as
            // success.
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_SET_PAIRING,
                    DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply, true, 5000);
            }

        public bool UnPair(byte index)
	        {
            // Waits the default 2000 ms; any reply counts as success.
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
                Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_SET_UNPAIRING,
                    DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply, true);
		    }

        public bool JogUp(byte index)
            {
            // Does not wait for a reply, so true only means the datagram was handed to the socket
            // without an exception; the other jog, limit and identify commands below behave the
            // same way.
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
                Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_JOG_UP,
                DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
            }

        public bool JogDown(byte index)
            {
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
                Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_JOG_DOWN,
                DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
            }

        public bool JogStop(byte index)
            {
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_JOG_STOP,
                DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
            }

        public bool SetEndStop(byte index)
            {
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_SET_LIMIT,
                DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
            }

        public bool MoveToEndStop(byte index)
            {
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
                {
                Len = 0,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GOTO_LIMIT,
                DeviceIndex = index
                };

			PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
            }

        /// <summary>
        /// blinks shade to identify it
        /// </summary>
        public bool Identify(byte index)
        {
            PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
            {
                Len = 0,
                Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_IDENTIFY,
                DeviceIndex = index
            };

            PowerShadeFrame.WB_MSG reply;
            return SendCommand(packet, out reply);
        }

        public bool SetPosition(byte index, byte percentage, UInt32 channelMask)
	    {
		// Len is 10 to match the packed SetPositionQuery, so 18 bytes are sent; Mask and Tilt are
		// always 1, and the byte percentage is widened to ushort.
		PowerShadeFrame.WB_MSG packet = new PowerShadeFrame.WB_MSG()
			    {
			    Len = 10,
				Op = (byte)PowerShadeFrame.ModelPowerShade.UART_UDP_SET_POSITION,
			    DeviceIndex = index,
                udpSetPositionQuery = new PowerShadeFrame.SetPositionQuery() { Mask=1, Percent=percentage, Tilt = 1, ChannelMask = channelMask }
			    };

		PowerShadeFrame.WB_MSG reply;
		return SendCommand(packet, out reply);
	    }


     /// <summary>
     /// Busy-waits until _commandDelay has passed since the previous send, takes the next sequence
     /// number, and serializes the frame twice: first to compute the CRC, then again with the CRC
     /// filled in. It then sends only the header plus Len payload bytes. Any exception is swallowed
     /// and yields false.
     /// </summary>
     private bool SendCommand(PowerShadeFrame.WB_MSG packet, out PowerShadeFrame.WB_MSG reply, bool waitForReply = false, int waitTimeout = 2000)
	        {
            bool retVal = false;
            reply = null;

            // Spins without sleeping, so the calling thread stays busy for up to _commandDelay ms.
            while (!TimeFunctions.IsTimeoutEllapsed(_lastCommandTimestamp, _commandDelay))
                { }
            _lastCommandTimestamp = Environment.TickCount;

            try
                {
                byte sequence;
                lock (_sequenceLock)
                    sequence = ++_sequenceNumber;
				packet.Sequence = sequence;

                byte[] packetBytes = PowerShadeFrame.RawSerializeWBM(packet);
                // The checksum covers Len + 4 bytes of the first serialization, whose CRC field is
                // still zero.
                packet.CRC = Crc.CRC16((UInt16)0x4, packetBytes, (UInt16)(packet.Len + 4));

                byte[] packetBytes2 = PowerShadeFrame.RawSerializeWBM(packet);
                // Trims the 128-byte buffer to the real frame: a zero-length command sends 8
                // bytes.
                _udpClient?.Send(packetBytes2, packet.Len + 8);
                retVal = true;

                if (waitForReply)
                    {
                    // Registers a null slot so that Receive recognizes the reply by its sequence
                    // number and stores it instead of raising OnPacket.
                    if (_awaitedReplies.ContainsKey(sequence))
                        _awaitedReplies[sequence] = null;
                    else
                        _awaitedReplies.TryAdd(sequence, null);

                    reply = WaitForReply(sequence, waitTimeout);
                    if (reply == null)
                        retVal = false;
                    }
                }
            catch (Exception)
                {
                }

            return retVal;
	        }

        /// <summary>
        /// Spins without sleeping until the slot holds a reply or the timeout elapses. It returns
        /// null on timeout, and the slot is then removed from the dictionary.
        /// </summary>
        private PowerShadeFrame.WB_MSG WaitForReply(byte sequenceNumber, int timeout)
            {
            PowerShadeFrame.WB_MSG msg = null;

            int finishTimestamp = Environment.TickCount + timeout;

            while (Environment.TickCount < finishTimestamp)
                {
                if (_awaitedReplies.ContainsKey(sequenceNumber))
                    {
                    if (_awaitedReplies[sequenceNumber] != null)
                        {
                        if (_awaitedReplies.TryRemove(sequenceNumber, out msg))
                            break;
                        }
                    }
                }

            // On timeout this drops the waiting slot; if a reply lands between the loop's last
            // check and this removal, it is returned here rather than lost.
            if (msg == null)
                _awaitedReplies.TryRemove(sequenceNumber, out msg);

            return msg;
            }

        #region event definitions

        public class DebugMessageReceivedEventArgs : EventArgs
	        {
            public string message;
	        }

        public delegate void DebugMessageReceivedDelegate(DebugMessageReceivedEventArgs Args);

        /// <summary>
        /// shadesConnectionStates is the wrapper's live dictionary rather than a snapshot, so
        /// subscribers see later updates and can change the wrapper's state.
        /// </summary>
        public class ConnectionStateReceivedEventArgs : EventArgs
            {
            public bool gatewayConnected;
            public ConcurrentDictionary<byte, bool> shadesConnectionStates;
            }

        public delegate void ConnectionStateReceivedDelegate(ConnectionStateReceivedEventArgs Args);

        public class PacketReceivedEventArgs : EventArgs
            {
            /// <summary>
            /// The decoded frame; which payload view is meaningful depends on message.Op.
            /// </summary>
            public PowerShadeFrame.WB_MSG message;
            }

        public delegate void PacketReceivedDelegate(PacketReceivedEventArgs Args);
        #endregion
	    }
}
