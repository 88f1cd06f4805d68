/*
 * Runs one end of a serial paging link over a SerialPort, either as master or as slave. As master,
 * a low-priority thread sends queued calls (address digit plus ENQ selection, ACK, data block,
 * EOT) and then polls enabled slaves, spinning until the receive side returns _state to IDLE.
 * Every received byte goes from the DataReceived handler through ProcessByte's state machine. Once
 * this device is selected as slave, ProcessDataBlockByte parses the block and ProcessDataBlock
 * answers ACK or NAK. The send helpers and the parser share _bcc, an XOR checksum, and
 * _lastValidTransmission, which a one-second timer uses to force IDLE.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Timers;

namespace Sydefen.Utils.ESPA444
{
    public class Espa444MasterDebugMessagesEventArgs : EventArgs
    {
        public bool isError;
        public string message = "";

    }

    /// <summary>
    /// Payload of OnPolling, raised once per polled slave. isAvailable is false when the poll ended
    /// through the no-data timeout rather than by the receive side returning to IDLE.
    /// </summary>
    public class Espa444MasterPollingEventArgs : EventArgs
    {
        public int address;
        public bool isAvailable;
        public DateTime timestamp;
    }

    /// <summary>
    /// Payload of OnMessageReceived. receivedData is the block text with control bytes shown as
    /// &lt;NAME&gt;, and BccOk compares the received check byte with the XOR computed while
    /// parsing.
    /// </summary>
    public class Espa444MessageReceivedEventArgs : EventArgs
    {
        public string receivedData = "";
        public byte BccReceived;
        public byte BccCalculated;
        public bool BccOk;
        public DataBlock DataBlock;
    }

    public class Espa444SetToIdleEventArgs : EventArgs
    {
        public string receivedData = "";
    }

    public class Espa444Wrapper : IDisposable
    {
        public event Espa444MessageReceivedDelegate OnMessageReceived;
        public event Espa444SetToIdleReceivedDelegate OnSetToIdle;
        public event Espa444MasterDebugMessagesDelegate OnDebugMessage;
        public event Espa444MasterPollingDelegate OnPolling;

        #region Member Variables

        /// <summary>
        /// Created by Open, then disposed and set to null by CleanUp. Every send helper checks it
        /// for null and IsOpen, so writes while closed are dropped without error.
        /// </summary>
        private SerialPort _port;
        /// <summary>
        /// Block being filled by ProcessDataBlockByte; replaced on each SOH and by SetIdle.
        /// </summary>
        private DataBlock _dataBlock = new DataBlock();
        private bool _IsMaster = true;
        /// <summary>
        /// Milliseconds WaitForAck waits for the one-byte reply; set only by the constructor.
        /// </summary>
        private int _Timeout = 1000;
        private int _pollingDelay = 10000;
        /// <summary>
        /// Milliseconds without any sent or received byte before the timer forces IDLE. PollSlave
        /// waits this plus 1000 ms for a slave's reply.
        /// </summary>
        private int _noDataTimeout = 10000;

        /// <summary>
        /// Written by the serial event thread and the timer, and read by PollSlave's wait loop on
        /// the send thread, hence volatile.
        /// </summary>
        private volatile MainStates _state;
        private volatile BlockStates _blockState;
        /// <summary>
        /// Own address, sent and compared as the single character '0' + address, so address 3
        /// travels as '3' (0x33). Values above 9 produce non-digit characters, e.g. 12 gives
        /// '&lt;'.
        /// </summary>
        private byte _Address;

        /// <summary>
        /// Received block text for OnMessageReceived. It is cleared only by SetIdle, so several
        /// blocks in one session accumulate.
        /// </summary>
        private string _receivedFullDataPacketString = "";
        /// <summary>
        /// Every received byte since the last reset, handed to OnSetToIdle.
        /// </summary>
        private string _receivedFullCommunicationString = "";
        /// <summary>
        /// TickCount when the last full polling round finished; starts at 0.
        /// </summary>
        private int _lastPolling;

        private System.Threading.Thread _EspaSendCallThread;
        private volatile bool _EspaThreadWorking;
        private volatile bool _StopRequested;

        /// <summary>
        /// Filled by InitiateCall from any thread. It is drained by the send thread as master, or
        /// inside ProcessByte when a master polls this slave.
        /// </summary>
        private ConcurrentQueue<CallInfo> _Calls = new ConcurrentQueue<CallInfo>();
        /// <summary>
        /// Maps a slave address to its polling flag; only entries with true are polled. Holds the
        /// caller's dictionary itself, not a copy.
        /// </summary>
        private Dictionary<int, bool> Slaves = new Dictionary<int, bool>();

        private System.Timers.Timer _TerminateTimer = new System.Timers.Timer();
        private int _lastValidTransmission;
        /// <summary>
        /// Set when the timer or PollSlave's own limit ends a session; PollSlave reports it as
        /// slave unavailable.
        /// </summary>
        private volatile bool _communicationTerminatedByTimeout;


        private Record _newRecord = new Record();
        /// <summary>
        /// Running XOR checksum shared by the send helpers and the parser. It is reset after SOH on
        /// both sides, so only one block can be built or checked at a time.
        /// </summary>
        private byte _bcc;
        private volatile bool _enqued = false;
        private volatile bool _acknowledged = false;


        #endregion Member Variables

        #region Public Methods + Constructor + Desctructor



        /// <summary>
        /// Only stores settings; no port, thread or timer exists until OpenAsSlave or OpenAsMaster.
        /// </summary>
        public Espa444Wrapper(byte address, int timeout)
        {
            _Timeout = timeout;
            _Address = address;
        }

        /// <summary>
        /// Dispose(false) does no cleanup, so the port and send thread are released only through
        /// Dispose or Close.
        /// </summary>
        ~Espa444Wrapper()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Slave mode gets an empty slave list and zero polling and no-data times. Open starts
        /// neither the send thread nor the terminate timer for it.
        /// </summary>
        public bool OpenAsSlave(string comPort, int baudRate, int dataBits, StopBits stopBits, Parity parity, out String error)
        {
            _IsMaster = false;
            return Open(comPort, baudRate, dataBits, stopBits, parity, new Dictionary<int, bool>(), 0, 0, out error);
        }
        public bool OpenAsMaster(string comPort, int baudRate, int dataBits, StopBits stopBits, Parity parity, Dictionary<int, bool> slaves, int pollingDelay, int noDataTimeout, out String error)
        {
            _IsMaster = true;
            return Open(comPort, baudRate, dataBits, stopBits, parity, slaves, pollingDelay, noDataTimeout, out error);
        }

        /// <summary>
        /// Stores the settings, closes any previous session, then opens the port. On an exception,
        /// error holds its message and false is returned.
        /// </summary>
        private bool Open(string comPort, int baudRate, int dataBits, StopBits stopBits, Parity parity, Dictionary<int, bool> slaves, int pollingDelay, int noDataTimeout, out String error)
        {
            bool retVal = false;
            error = "";

            _pollingDelay = pollingDelay;
            _noDataTimeout = noDataTimeout;
            Slaves = slaves;
            // CleanUp sets _StopRequested and nulls _EspaSendCallThread, which is why a fresh
            // thread is started below and the flag is cleared first.
            Close();

            try
            {
                _port = new SerialPort();
                _port.DataReceived += new SerialDataReceivedEventHandler(_port_DataReceived);
                _port.DataBits = dataBits;
                _port.Parity = parity;
                _port.StopBits = stopBits;
                _port.PortName = comPort;
                _port.BaudRate = baudRate;
                _port.Open();
                retVal = _port.IsOpen;
                _lastValidTransmission = Environment.TickCount;
                if (_IsMaster)
                {
                    if (_EspaSendCallThread == null)
                    {
                        _StopRequested = false;
                        _EspaSendCallThread = new System.Threading.Thread(_EspaSendCallsThreadFunction);
                        _EspaSendCallThread.Priority = System.Threading.ThreadPriority.Lowest;
                        _EspaSendCallThread.Start();
                    }

                    _TerminateTimer = new Timer();
                    _TerminateTimer.Interval = 1000;
                    _TerminateTimer.Elapsed += new ElapsedEventHandler(_TerminateTimer_Elapsed);
                    _TerminateTimer.Start();
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Runs on a thread-pool thread each second, in master mode only. Example: with
        /// _noDataTimeout 10000 and the last byte at tick 5000, a non-IDLE state is reset on the
        /// first tick after about 15000. SetIdle runs before EOT is sent.
        /// </summary>
        private void _TerminateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_state != MainStates.IDLE && TimeFunctions.IsTimeoutEllapsed(_lastValidTransmission, _noDataTimeout))
            {
                _communicationTerminatedByTimeout = true;
                SetIdle();
                SendControlChar(ControlSignals.EOT);
            }
        }

        /// <summary>
        /// Makes one pass every 100 ms until _StopRequested: queued calls go out first, then a
        /// polling round if _pollingDelay has passed. Exceptions are reported as debug messages and
        /// the loop continues.
        /// </summary>
        private void _EspaSendCallsThreadFunction()
        {
            _EspaThreadWorking = true;

            while (!_StopRequested)
            {
                try
                {
                    if (_IsMaster)
                    {
                        //  send call:
                        while (_Calls.Count > 0)
                        {
                            CallInfo call = null;
                            if (_Calls.TryDequeue(out call))
                            {
                                if (call != null)
                                {
                                    if (_port != null)
                                    {
                                        if (_port.IsOpen)
                                        {
                                            // Discards pending input so WaitForAck sees only the
                                            // reply to this selection. Example: master 1 calling
                                            // slave 4 sends '1' ENQ '4' ENQ.
                                            _port.ReadExisting();
                                            SendChar((Char)(_Address + '0'));
                                            SendControlChar(ControlSignals.ENQ);
                                            SendChar((Char)(call.Slave + '0'));
                                            SendControlChar(ControlSignals.ENQ);

                                            if (WaitForAck(_Timeout))
                                            {
                                                SendCallInfo(call);
                                            }
                                            // EOT ends the session whether or not the slave
                                            // acknowledged; an unacknowledged call is not
                                            // requeued.
                                            SendControlChar(ControlSignals.EOT);
                                        }
                                    }
                                }
                            }
                        }


                        //  polling
                        if (TimeFunctions.IsTimeoutEllapsed(_lastPolling, _pollingDelay))
                        {
                            bool morePollingAfterCall = true;
                            foreach (int slave in Slaves.Keys)
                            {
                                if (Slaves[slave])
                                {
                                    PollSlave(slave);
                                }
                                if (_Calls.Count > 0)
                                {
                                    //  polling ist stattdessen abgelagert, vorher ist noch ein call notwendig.
                                    morePollingAfterCall = false;
                                    //  stop sending after call has occured
                                    break;
                                }
                            }
                            // When a call interrupted the round, _lastPolling stays old, so the
                            // next pass sends the call and restarts polling from the first slave.
                            if (morePollingAfterCall)
                            {
                                _lastPolling = Environment.TickCount;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SendDebugMessage("Call Send-Thread Error: " + ex.Message, true);
                }
                System.Threading.Thread.Sleep(100);
            }
            _EspaThreadWorking = false;
        }

        /// <summary>
        /// Polls one slave and blocks the send thread until the receive side returns to IDLE or the
        /// wait limit passes, then raises OnPolling. The own address is skipped.
        /// </summary>
        private void PollSlave(int slaveAddress)
        {
            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    _port.ReadExisting();
                    if (slaveAddress != _Address)
                    {
                        SendChar((Char)(slaveAddress + '0'));
                        SendControlChar(ControlSignals.ENQ);

                        // _enqued is set because this device sent the ENQ itself. ProcessByte
                        // therefore reads the slave's first reply byte as the destination address
                        // digit, or as EOT if the slave has nothing to send.
                        _state = MainStates.POLLING_OTHER_DEVICE_ADDRESSED;
                        _enqued = true;
                        _communicationTerminatedByTimeout = false;
                        int lastTick = Environment.TickCount;
                        // Spins without sleeping, for at most _noDataTimeout + 1000 ms from the
                        // poll. The terminate timer may reset the state earlier after the same
                        // silence. Both paths set _communicationTerminatedByTimeout, so OnPolling
                        // reports the slave unavailable.
                        while (_state != MainStates.IDLE)
                        {
                            if (TimeFunctions.IsTimeoutEllapsed(lastTick, _noDataTimeout + 1000))
                            {
                                _communicationTerminatedByTimeout = true;
                                break;
                            }
                        }
                        if (OnPolling != null)
                        {
                            Espa444MasterPollingEventArgs packet = new Espa444MasterPollingEventArgs();
                            packet.isAvailable = !_communicationTerminatedByTimeout;
                            packet.timestamp = DateTime.Now;
                            packet.address = slaveAddress;
                            OnPolling.Invoke(packet);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Sends one call as a data block and waits for ACK. The frame is SOH, header '1', STX,
        /// then records '1' to '6', each as identifier, US and value, separated by RS, then ETX and
        /// the BCC byte.
        /// </summary>
        private void SendCallInfo(CallInfo call)
        {
            bool success = false;
            string errorMessage = "";
            // three times to deliver to device
            int transmissionAttempt = 0;      // attempts to communicate with slave device (id)

            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    // The counter is pre-incremented after each failure: sends happen at counts 0,
                    // 1 and 2, so three sends in all.
                    do
                    {
                        SendControlChar(ControlSignals.SOH);
                        // Reset after SOH, so the checksum covers the header byte through ETX,
                        // matching what ProcessDataBlockByte computes on receipt.
                        _bcc = 0;         //  init bcc
                        SendChar('1');
                        SendControlChar(ControlSignals.STX);
                        SendChar('1');
                        SendControlChar(ControlSignals.US);
                        SendString(call.CallAddress);
                        SendControlChar(ControlSignals.RS);
                        SendChar('2');
                        SendControlChar(ControlSignals.US);
                        SendString(call.Message);
                        SendControlChar(ControlSignals.RS);
                        SendChar('3');
                        SendControlChar(ControlSignals.US);
                        // Single-digit values go as value + '0': beep code 3 becomes '3', while 12
                        // would become '<'. Only NoOfTransmissions is sent as a decimal string, so
                        // 12 stays "12".
                        SendChar((Char)(call.BeepCode + '0'));
                        SendControlChar(ControlSignals.RS);
                        SendChar('4');
                        SendControlChar(ControlSignals.US);
                        SendChar((Char)(call.CallType + '0'));
                        SendControlChar(ControlSignals.RS);
                        SendChar('5');
                        SendControlChar(ControlSignals.US);
                        SendString(call.NoOfTransmissions.ToString());
                        SendControlChar(ControlSignals.RS);
                        SendChar('6');
                        SendControlChar(ControlSignals.US);
                        SendChar((Char)(call.Priority + '0'));
                        SendControlChar(ControlSignals.ETX);
                        SendByte(_bcc);
                        // A NAK, a burst of several bytes or silence all count as failure and
                        // resend the whole block.
                        if (!WaitForAck(_Timeout))
                        {
                            errorMessage = "Slave packet reveived ack timeout";
                        }
                        else
                        {
                            success = true;
                        }
                        if (success)
                        {
                            break;
                        }
                    }
                    while (++transmissionAttempt < 3);
                }
                else
                {
                    errorMessage = "COM port not open";
                }
            }
            if (!success)
            {
                SendDebugMessage("Error initiating call: " + errorMessage, true);
            }
        }
        /// <summary>
        /// Spins without sleeping until exactly one byte is pending, then reads it. Two or more
        /// pending bytes end the wait at once with false. Returns true only for 0x06, the ASCII
        /// ACK; any exception, such as a null port, gives false.
        /// </summary>
        private bool WaitForAck(int timeout)
        {
            bool retVal = false;
            try
            {
                //  get a response from slave
                int lastTick = Environment.TickCount;
                bool success = false;
                byte response = 0;
                while (!success && !TimeFunctions.IsTimeoutEllapsed(lastTick, timeout))
                {
                    if (_port.BytesToRead == 1)
                    {
                        success = true;
                        response = (byte)_port.ReadByte();
                    }
                    else if (_port.BytesToRead > 1)
                    {
                        break;
                    }
                }
                if (success)
                {
                    retVal = (response == (byte)0x06);
                }
            }
            catch (Exception)
            {

            }
            return retVal;
        }

        /// <summary>
        /// Raises OnDebugMessage synchronously on the calling thread: the send thread or, in slave
        /// mode, the serial event thread.
        /// </summary>
        private void SendDebugMessage(String message, bool isError)
        {
            if (OnDebugMessage != null)
            {
                Espa444MasterDebugMessagesEventArgs packet = new Espa444MasterDebugMessagesEventArgs();
                packet.message = message;
                packet.isError = isError;
                OnDebugMessage.Invoke(packet);
            }
        }

        /// <summary>
        /// Raises OnSetToIdle with the session text before clearing it, then resets both state
        /// machines, the block and the selection flags. Called for EOT, for unexpected bytes and by
        /// the terminate timer; _bcc and _newRecord are left unchanged.
        /// </summary>
        private void SetIdle()
        {
            if (OnSetToIdle != null)
            {
                Espa444SetToIdleEventArgs packet = new Espa444SetToIdleEventArgs();
                packet.receivedData = _receivedFullCommunicationString;
                OnSetToIdle.Invoke(packet);
            }
            _state = MainStates.IDLE;
            _blockState = BlockStates.Idle;
            _dataBlock = new DataBlock();
            _enqued = false;
            _acknowledged = false;

            _receivedFullDataPacketString = "";
            _receivedFullCommunicationString = "";
        }

        /// <summary>
        /// Only queues the call. As master, the send thread picks it up within about one 100 ms
        /// pass; as slave, it waits until a master polls this device. noOfRetransmissions is stored
        /// as NoOfTransmissions.
        /// </summary>
        public void InitiateCall(byte master, byte slave, string callAddress, string message, byte beepCode, byte callType, byte noOfRetransmissions, byte priority)
        {
            CallInfo call = new CallInfo(slave, callAddress, message, beepCode, callType, noOfRetransmissions, priority);
            _Calls.Enqueue(call);
        }

        /// <summary>
        /// _lastValidTransmission and _bcc change even when the port is null or closed, before any
        /// write is attempted.
        /// </summary>
        private void SendControlChar(ControlSignals signal)
        {
            _lastValidTransmission = Environment.TickCount;
            _bcc = (byte)(_bcc ^ (byte)signal);
            byte[] sendData = new byte[1] { (byte)signal };
            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    _port.Write(sendData, 0, 1);
                }
            }
        }

        private void SendChar(char charToSend)
        {
            SendByte((byte)charToSend);
        }

        private void SendByte(byte byteToSend)
        {
            _lastValidTransmission = Environment.TickCount;
            _bcc = (byte)(byteToSend ^ (byte)_bcc);
            byte[] sendData = new byte[1] { byteToSend };
            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    _port.Write(sendData, 0, 1);
                }
            }
        }

        /// <summary>
        /// Each char keeps only its low byte, e.g. U+20AC becomes 0xAC. A null string throws at
        /// Length, which the send thread's catch reports.
        /// </summary>
        private void SendString(string stringToSend)
        {
            _lastValidTransmission = Environment.TickCount;
            byte[] sendData = new byte[stringToSend.Length];
            for (int i = 0; i < stringToSend.Length; i++)
            {
                _bcc = (byte)((byte)(stringToSend[i]) ^ (byte)_bcc);
                sendData[i] = (byte)stringToSend[i];
            }

            if (_port != null)
            {
                if (_port.IsOpen)
                {
                    _port.Write(sendData, 0, stringToSend.Length);
                }
            }
        }


        /// <summary>
        /// Stops the timer, waits for the send thread, then closes and releases the port;
        /// exceptions are traced, not thrown. Open also calls this before the first port exists,
        /// where the thread and port steps are skipped.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: ESPA444");

            _StopRequested = true;
            try
            {
                int tick = Environment.TickCount;

                if (_TerminateTimer != null)
                {
                    _TerminateTimer.Elapsed -= new ElapsedEventHandler(_TerminateTimer_Elapsed);
                    _TerminateTimer.Stop();
                }

                if (_EspaSendCallThread != null)
                {
                    // Waits at most 2000 ms in 100 ms steps. A PollSlave wait can last
                    // _noDataTimeout + 1000 ms (11000 ms with a no-data time of 10000), so the
                    // thread may be aborted mid-poll.
                    while (_EspaThreadWorking && !TimeFunctions.IsTimeoutEllapsed(tick, 2000))       //  sleepinterval foreach call+pollinginterval
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    if (_EspaThreadWorking)
                    {
                        _EspaSendCallThread.Abort();
                    }
                    _EspaSendCallThread = null;
                }

                if (_port != null)
                {
                    try
                    {
                        //  no warning for disposed port
                        _port.DataReceived -= new SerialDataReceivedEventHandler(_port_DataReceived);
                        if (_port.IsOpen)
                        {
                            _port.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _port.Dispose();
                    _port = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: ESPA444 -> " + ex.Message);
            }

            SimpleTrace.Info("Component CleanUp done: ESPA444");

        }

        public void Close()
        {
            CleanUp();
        }

        #endregion Public Methods + Constructor + Desctructor

        #region Serial Port Functions (callback)

        /// <summary>
        /// Runs on a secondary thread raised by SerialPort and feeds every pending byte, one at a
        /// time, to ProcessByte until none remain. Exceptions are swallowed.
        /// </summary>
        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (_port != null)
                {
                    System.Threading.Thread.Sleep(50);      //  let controller build a complete packet to receive it fully and still be able to sort between send and received data
                    while (_port.BytesToRead > 0)
                    {
                        ProcessByte(_port.ReadByte());
                    }
                }
            }
            catch
            {
            }
        }


        #endregion Serial Port Functions (callback)

        /// <summary>
        /// Turns the nine listed control bytes into their enum name in angle brackets, e.g. the ENQ
        /// byte into "&lt;ENQ&gt;". Any other byte becomes the char with that code.
        /// </summary>
        private string ReplaceControlChars(byte data)
        {
            string sChar = "";
            if (data == (byte)ControlSignals.SOH ||
                data == (byte)ControlSignals.STX ||
                data == (byte)ControlSignals.ETX ||
                data == (byte)ControlSignals.EOT ||
                data == (byte)ControlSignals.ENQ ||
                data == (byte)ControlSignals.ACK ||
                data == (byte)ControlSignals.NAK ||
                data == (byte)ControlSignals.US ||
                data == (byte)ControlSignals.RS)
            {
                sChar = "<" + (ControlSignals)data + ">";
            }
            else
            {
                sChar = "" + (char)data;
            }
            return sChar;
        }
        /// <summary>
        /// Receive state machine for the selection phase. EOT resets to IDLE from any state, even
        /// in the middle of a block, which is then dropped without ACK, NAK or OnMessageReceived.
        /// </summary>
        private void ProcessByte(Int32 data)
        {
            _receivedFullCommunicationString = _receivedFullCommunicationString + ReplaceControlChars((byte)data);

            if (data < 0 || data > 255)
            {
                return;
            }

            _lastValidTransmission = Environment.TickCount;

            byte bData = (byte)data;

            if (bData == (byte)ControlSignals.EOT)
            {
                //  someone set the line to idle, that's our command to make the same
                SetIdle();
                return;
            }

            switch (_state)
            {
                case MainStates.IDLE:
                    {
                        if (_IsMaster)
                        {
                            //  master searches for waiting slaves
                            //  will never be here as we are sending only and never listening
                        }
                        else
                        {
                            // A byte whose value minus '0' equals the own address selects this
                            // device: with address 2, '2' (0x32 - 0x30 = 2) leads to
                            // POLLING_DEVICE_ADDRESSED. Any other byte, digit or not, leads to
                            // POLLING_OTHER_DEVICE_ADDRESSED.
                            if ((bData - '0') == _Address)
                            {
                                _state = MainStates.POLLING_DEVICE_ADDRESSED;
                            }
                            else
                            {
                                _state = MainStates.POLLING_OTHER_DEVICE_ADDRESSED;
                            }
                        }
                        break;
                    }
                case MainStates.POLLING_DEVICE_ADDRESSED:
                    {
                        if (_IsMaster)
                        {
                            //  will never be here as we are sending only and never listening
                        }
                        else
                        {
                            // The master is polling this slave. With calls queued, the first
                            // call's Slave digit plus ENQ selects its destination, and after ACK
                            // all leading calls for that same address are sent in a row. Example
                            // with queue 4, 4, 7: two blocks go to 4, and the call to 7 waits for
                            // a later poll.
                            if (bData == (byte)ControlSignals.ENQ)
                            {
                                if (_Calls.Count > 0)
                                {
                                    CallInfo call = _Calls.ElementAt(0);

                                    byte masterOfCall = call.Slave;

                                    if (_port != null)
                                    {
                                        if (_port.IsOpen)
                                        {
                                            _port.ReadExisting();
                                            SendChar((Char)(masterOfCall + '0'));
                                            SendControlChar(ControlSignals.ENQ);

                                            if (WaitForAck(_Timeout))
                                            {
                                                while (_Calls.Count > 0)
                                                {
                                                    call = _Calls.ElementAt(0);
                                                    if (call != null)
                                                    {
                                                        if (call.Slave == masterOfCall)
                                                        {
                                                            _Calls.TryDequeue(out call);
                                                            SendCallInfo(call);
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // EOT ends the session whether or not calls were sent; a polled
                                // slave with nothing queued answers with EOT alone.
                                SendControlChar(ControlSignals.EOT);
                                SetIdle();
                                return;
                            }
                            SetIdle();
                        }
                        break;
                    }
                case MainStates.POLLING_OTHER_DEVICE_ADDRESSED:
                    {
                        // For a slave, the ENQ following another device's digit is expected first.
                        // The master arrives here with _enqued already set by PollSlave.
                        if (!_enqued)
                        {
                            if (bData == (byte)ControlSignals.ENQ)
                            {
                                _enqued = true;
                            }
                            else
                            {
                                SetIdle();
                            }
                        }
                        else
                        {
                            // The next digit names the destination the polled device chose: this
                            // device or another one. _enqued is cleared so the following ENQ is
                            // awaited again.
                            if ((bData - '0') == _Address)
                            {
                                _state = MainStates.DEVICE_ADDRESSED_AS_SLAVE;
                            }
                            else
                            {
                                _state = MainStates.OTHER_DEVICE_ADDRESSED_AS_SLAVE;
                            }
                            _enqued = false;
                        }
                        break;
                    }
                case MainStates.DEVICE_ADDRESSED_AS_SLAVE:
                    {
                        // ENQ completes the selection of this device; ACK is returned and later
                        // bytes go to ProcessDataBlockByte.
                        if (bData == (byte)ControlSignals.ENQ)
                        {
                            _enqued = true;
                            _state = MainStates.DEVICE_IS_SLAVE;
                            SendControlChar(ControlSignals.ACK);
                        }
                        else
                        {
                            SetIdle();
                        }
                        break;
                    }
                case MainStates.OTHER_DEVICE_ADDRESSED_AS_SLAVE:
                    {
                        // A slave watching another pair waits for their ENQ and then the
                        // receiver's ACK. OTHER_DEVICE_IS_SLAVE has no case below, so later bytes
                        // are ignored until EOT.
                        if (!_IsMaster)
                        {
                            //  master has to wait even more for own call

                            if (!_enqued)
                            {
                                if (bData == (byte)ControlSignals.ENQ)
                                {
                                    _enqued = true;
                                }
                                else
                                {
                                    SetIdle();
                                }
                            }
                            else
                            {
                                if (!_acknowledged)
                                {
                                    if (bData == (byte)ControlSignals.ACK)
                                    {
                                        _state = MainStates.OTHER_DEVICE_IS_SLAVE;
                                    }
                                    else if (bData == (byte)ControlSignals.EOT)
                                    {
                                        SetIdle();
                                    }
                                    else
                                    {
                                        SetIdle();
                                    }

                                }
                            }
                            break;
                        }
                        else
                        {
                            if (bData == (byte)ControlSignals.EOT)
                            {
                                //  next slave to poll
                                SetIdle();
                                break;
                            }
                        }
                        break;
                    }
                case MainStates.DEVICE_IS_SLAVE:
                    ProcessDataBlockByte(bData);
                    break;
                case MainStates.DEVICE_IS_TEMPORARRY_MASTER:
                    break;
                case MainStates.OTHER_DEVICE_IS_TEMPORARRY_MASTER:
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Parses a block: SOH, header digit, STX, then records of identifier digit, US and text,
        /// separated by RS and closed by ETX, then one BCC byte. _bcc XORs every byte after SOH up
        /// to and including ETX.
        /// </summary>
        private void ProcessDataBlockByte(byte bData)
        {
            _receivedFullDataPacketString = _receivedFullDataPacketString + ReplaceControlChars(bData);
            switch (_blockState)
            {
                case BlockStates.Idle:
                    {
                        if (bData == (byte)ControlSignals.SOH)
                        {
                            _bcc = 0;
                            _dataBlock = new DataBlock();
                            _blockState = BlockStates.ReceivingHeader;
                        }
                        break;
                    }

                case BlockStates.ReceivingHeader:
                    {
                        _bcc ^= bData;
                        // Subtracting '0' in byte arithmetic wraps for bytes below '0' ('/' gives
                        // 255), so control bytes never pass as header digits. Digits 1 to 5 set
                        // the header and the last one wins; other bytes are only checksummed.
                        byte nHeader = (byte)(bData - '0');

                        if (nHeader > 0 && nHeader < 6)
                        {
                            try
                            {
                                _dataBlock.Header = (HeaderTypes)nHeader;
                            }
                            catch
                            {
                            }
                        }
                        else if (bData == (byte)ControlSignals.STX)            // switch to data state
                        {
                            _blockState = BlockStates.ReceivingDataIdentifier;
                            _newRecord = new Record();
                        }
                        break;
                    }

                case BlockStates.ReceivingDataIdentifier:
                    {
                        _bcc ^= bData;
                        byte nDataIdentifier = (byte)(bData - '0');
                        // Digits 1 to 8 set the record type, the last one winning; US starts the
                        // record text.
                        if (nDataIdentifier > 0 && nDataIdentifier < 9)
                        {
                            try
                            {
                                _newRecord.RecordType = (RecordTypesDataIdentifier)nDataIdentifier;
                            }
                            catch
                            {
                            }
                        }
                        else if (bData == (byte)ControlSignals.US)            // switch to data state
                        {
                            _blockState = BlockStates.ReceivingData;
                        }
                        break;
                    }

                case BlockStates.ReceivingData:
                    {
                        _bcc ^= bData;
                        // RS closes the record and expects the next identifier; ETX closes the
                        // last record and expects the BCC. Every other byte is appended as the
                        // char with that code.
                        if (bData == (byte)ControlSignals.RS)
                        {
                            _dataBlock.Records.Add(_newRecord);
                            _newRecord = new Record();
                            _blockState = BlockStates.ReceivingDataIdentifier;
                        }
                        else if (bData == (byte)ControlSignals.ETX)            // switch to data state
                        {
                            _dataBlock.Records.Add(_newRecord);
                            _blockState = BlockStates.WaitForBCC;
                        }
                        else
                        {
                            _newRecord.Data = _newRecord.Data + ((char)bData).ToString();
                        }
                        break;
                    }

                // The check is a plain XOR, so bytes 0x31 and 0x32 alone would give 0x03. The
                // parser returns to Idle, so after a NAK the sender's repeat with a new SOH is
                // parsed afresh.
                case BlockStates.WaitForBCC:
                    {
                        ProcessDataBlock(_dataBlock, bData, _bcc);
                        _blockState = BlockStates.Idle;
                        break;
                    }
            }
        }
        /// <summary>
        /// Answers ACK when the received BCC equals the computed one and NAK otherwise, then raises
        /// OnMessageReceived in both cases, so subscribers must check BccOk. The parameter shadows
        /// the field of the same name.
        /// </summary>
        private void ProcessDataBlock(DataBlock _dataBlock, byte bccReceived, byte bccCalculated)
        {
            if (bccReceived == bccCalculated)
            {
                SendControlChar(ControlSignals.ACK);
            }
            else
            {
                SendControlChar(ControlSignals.NAK);
            }
            if (OnMessageReceived != null)
            {
                Espa444MessageReceivedEventArgs packet = new Espa444MessageReceivedEventArgs();
                packet.receivedData = _receivedFullDataPacketString;
                packet.DataBlock = _dataBlock;
                packet.BccOk = bccCalculated == bccReceived;
                packet.BccCalculated = bccCalculated;
                packet.BccReceived = bccReceived;
                OnMessageReceived.Invoke(packet);
            }
        }
    }
}
