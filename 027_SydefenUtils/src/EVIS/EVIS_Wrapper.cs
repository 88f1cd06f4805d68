/*
 * Drives EVIS readers over a serial line with a framed request-response protocol. Each command is
 * built from address, a zero byte, command code and arguments, protected by a CRC-16, and
 * byte-stuffed between SOF 0x11 and EOF 0x12; each reply is collected up to EOF, destuffed,
 * CRC-checked and cut down to its payload. The public Command_ methods all go through
 * SendCommandAndReadAnswer, and every port exchange runs under one lock. A background loop started
 * by StartPolling reads each address's status and, on a change, on the first pass or on a key
 * press, reads card data and keys, assembles a PIN and raises OnStateReceived. Init must succeed
 * before any command, and Close stops polling and releases the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Security.Cryptography;
using System.IO.Ports;
using System.Timers;
using System.Threading.Tasks;

namespace Sydefen.Utils.EVIS
{
    public class EVIS_Wrapper
    {
        /// <summary>
        /// PIN digits collected from keypad presses during polling. One buffer is shared by all
        /// polled addresses, and it is cleared by '*', by the confirm key and by the pin timer.
        /// </summary>
        private string _Pin = "";
        /// <summary>
        /// Per-wait timeout in milliseconds that ReadResponse uses when no explicit timeout is
        /// passed. Init overwrites it and maps 0 to 500.
        /// </summary>
        private int _ComTimeout = 500;
        private int _PollingDelay = 200;
        /// <summary>
        /// Fires pinTimeout ms after its last start and clears _Pin. DoPolling restarts it after
        /// every key batch that does not end with the confirm key.
        /// </summary>
        private System.Timers.Timer _TimeoutTimerForPin;

        /// <summary>
        /// Lock that serializes every write/read exchange on the port, so that the polling task and
        /// direct Command_ calls from other threads cannot interleave frames. Init creates it only
        /// after the port opened.
        /// </summary>
        private object blockPort;
        private SerialPort _Port;
        /// <summary>
        /// Set by the DataReceived handler when characters arrive. ReadResponse waits on it before
        /// each read of the available bytes.
        /// </summary>
        private AutoResetEvent autoResetEventDataReceived;

        /// <summary>
        /// Selects the frame layout in BuildCommand. Only the false branch adds the zero byte, the
        /// command code, the arguments and the CRC.
        /// </summary>
        private bool UseEncryption = false;

        /// <summary>
        /// Cancellation source of the polling loop. StartPolling creates a new one each time, and
        /// StopPolling cancels it.
        /// </summary>
        private CancellationTokenSource wtoken;
        /// <summary>
        /// Polling task that StopPolling waits on for at most one second.
        /// </summary>
        private Task task;
        /// <summary>
        /// Addresses read by each DoPolling pass. StartPolling stores the caller's list reference
        /// as it is, without copying it.
        /// </summary>
        private List<byte> AddressesToPoll = new List<byte>();
        /// <summary>
        /// Pending replacement list set by UpdatePollingList. DoPolling copies it into
        /// AddressesToPoll at the start of its next pass and then clears it.
        /// </summary>
        private List<byte> AddressesToPoll_Update;
        /// <summary>
        /// Last status read for each address. DoPolling compares a new reading against it to decide
        /// whether to fetch more data.
        /// </summary>
        private Dictionary<byte, Status> _Stati = new Dictionary<byte, Status>();
        /// <summary>
        /// True until the first complete polling pass, which forces every address to report its
        /// state once. Init sets it again.
        /// </summary>
        private bool _FirstStatus = true;

        /// <summary>
        /// Environment.TickCount value in milliseconds of the last successful polled status read
        /// per address. CheckConnection uses it to skip a serial exchange.
        /// </summary>
        private Dictionary<byte, int> LastReceivedTimestamps = new Dictionary<byte, int>();


        /// <summary>
        /// Raised on the polling task with the assembled status of one address.
        /// </summary>
        public event StateDelegate OnStateReceived;

        /// <summary>
        /// Raised with a null argument when an exchange throws and the port is then found closed,
        /// just before Close runs.
        /// </summary>
        public event PortClosedDelegate OnPortClosed;

        /// <summary>
        /// Receives polling errors as text. Address is 0 when an exception aborted a whole pass.
        /// </summary>
        public event DebugDelegate OnDebug;


        #region Public Methods
        /// <summary>
        /// Configures the port for 8 data bits, no parity and one stop bit, opens it, and returns
        /// whether it is open. On failure, error holds the exception message and the result is
        /// false. A pin timer is created only on the first call, so its pinTimeout interval is
        /// fixed then and later calls ignore pinTimeout.
        /// </summary>
        public bool Init(string port, int baud, int comTimeout, int pinTimeout, out string error)
        {
            _FirstStatus = true;

            if(comTimeout == 0)
            {
                comTimeout = 500;
            }

            bool res = false;
            error = "";

            _ComTimeout = comTimeout;

            // Close stops any polling and detaches the old handler before the new port object
            // replaces this one.
            if (_Port != null)
            {
                Close();
            }

            _Port = new System.IO.Ports.SerialPort();
            _Port.DataReceived += new SerialDataReceivedEventHandler(_Port_DataReceived);
            _Port.PortName = port;
            _Port.BaudRate = baud;
            _Port.StopBits = StopBits.One;
            _Port.DataBits = 8;
            _Port.Parity = Parity.None;
            _Port.ReadTimeout = comTimeout;
            _Port.WriteTimeout = comTimeout;

            if (_TimeoutTimerForPin == null)
            {
                _TimeoutTimerForPin = new System.Timers.Timer();
                _TimeoutTimerForPin.Interval = pinTimeout;
                _TimeoutTimerForPin.Elapsed += _TimeoutTimerForPin_Elapsed;
            }

            try
            {
                _Port.Open();

                // The event and the lock are created only after Open succeeded.
                // ExecCommandAndReadResponse uses both.
                autoResetEventDataReceived = new AutoResetEvent(false);
                res = _Port.IsOpen;

                blockPort = new object();
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }


            return res;
        }

        /// <summary>
        /// Runs on a thread-pool thread when no key batch restarted the timer within the interval.
        /// It clears the partial PIN and stops the auto-resetting timer, so it fires once per
        /// start.
        /// </summary>
        private void _TimeoutTimerForPin_Elapsed(object sender, ElapsedEventArgs e)
        {
            ResetPin();
            _TimeoutTimerForPin.Stop();
        }

        private void ResetPin()
        {
            _Pin = "";
        }

        /// <summary>
        /// Only SerialData.Chars sets the event. The Eof event type, raised for byte 0x1A, does
        /// not, but ReadResponse reads all BytesToRead on the next signal anyway.
        /// </summary>
        private void _Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (e.EventType == SerialData.Chars)
                {
                    autoResetEventDataReceived.Set();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reports whether the reader at address answers, without returning its status. Only
        /// DoPolling writes the timestamps, so for an address outside the polling list every call
        /// sends a ReadStatus frame.
        /// </summary>
        public bool CheckConnection(byte address)
        {
            bool res = false;

            bool sendCommand = true;

            if (LastReceivedTimestamps.ContainsKey(address))
            {
                if (!TimeFunctions.IsTimeoutEllapsed(LastReceivedTimestamps[address], 5000)) // last received from polling not older than 5 seconds -> no send of command check, OK
                {
                    res = true;
                    sendCommand = false;
                }
            }

            if (sendCommand)
            {
                Status status;
                string error;

                res = Command_ReadStatus(address, out status, out error);
            }

            return res;
        }

        /// <summary>
        /// Requests cancellation and waits up to one second for the loop to end. A DoPolling pass
        /// that is already running finishes its exchanges first, because only Task.Delay observes
        /// the token. The canceled task makes Wait throw an AggregateException, which is swallowed
        /// here. Does nothing when polling never started.
        /// </summary>
        public void StopPolling()
        {
            if(wtoken != null)
            {
                wtoken.Cancel();
            }

            try
            {
                if(task != null)
                {
                    task.Wait(1000);
                }
                
            }
            catch (System.AggregateException) { }
        }

        /// <summary>
        /// Starts a thread-pool loop that runs one DoPolling pass and then waits delay ms, until
        /// the token is cancelled. For example, with three addresses and a 200 ms delay, each
        /// address is read every 200 ms plus the duration of three exchanges, each of which
        /// includes at least one 50 ms sleep.
        /// </summary>
        public void StartPolling(List<byte> addresses, int delay)
        {
            AddressesToPoll = addresses;


            wtoken = new CancellationTokenSource();

            task = Task.Run(async () =>
            {
                while (true)
                {
                    DoPolling();

                    // Because the token is passed here, cancellation ends the wait immediately
                    // with an exception, and the task ends in the canceled state.
                    await Task.Delay(delay, wtoken.Token);
                }
            }, wtoken.Token);
        }

        /// <summary>
        /// Hands over a new address list without touching the list being enumerated. The next
        /// DoPolling pass copies it before its loop starts.
        /// </summary>
        public void UpdatePollingList(List<byte> addresses)
        {
            AddressesToPoll_Update = addresses;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Runs one pass over AddressesToPoll. For each address it reads the status and stamps the
        /// time. When a report is due, it reads the card ID and user number if bit 7 is set, and
        /// the pressed keys if bit 2 is set, then feeds digits into _Pin and raises
        /// OnStateReceived. Failed reads are reported through OnDebug and do not stop the pass. Any
        /// exception ends the pass and is reported with address 0.
        /// </summary>
        private void DoPolling()
        {
            try
            {
                // The swap happens here, before the foreach begins. The copy also detaches the
                // polled list from the caller's list.
                if (AddressesToPoll_Update != null)
                {
                    AddressesToPoll = new List<byte>(AddressesToPoll_Update);
                    AddressesToPoll_Update = null;
                }

                foreach (byte address in AddressesToPoll)
                {
                    Status status;
                    string error;

                    if (Command_ReadStatus(address, out status, out error))
                    {
                        // Records the time only after a successful status read. CheckConnection
                        // measures freshness from this value.
                        if (!LastReceivedTimestamps.ContainsKey(address))
                        {
                            LastReceivedTimestamps.Add(address, Environment.TickCount);
                        }
                        else
                        {
                            LastReceivedTimestamps[address] = Environment.TickCount;
                        }
                        

                        // The first successful read for an address only seeds _Stati, so the
                        // change test below compares the status with itself. Reports for new
                        // addresses therefore come from _FirstStatus or a key press.
                        if (!_Stati.ContainsKey(address))
                        {
                            _Stati.Add(address, status);
                        }

                        // Any key press forces a report even when Equals finds the status bits
                        // unchanged, so repeated presses are all read.
                        if (!_Stati[address].Equals(status) || _FirstStatus || status.Bit2_ButtonPressed) // status has changed -> get more information
                        {
                            Status statusReadFromCard = status;

                            // Card data is read only when bit 7 is set. The user number is
                            // requested only after the unique ID read succeeded.
                            if (status.Bit7_TimeAccessDataAvailable)
                            {
                                byte[] response;

                                if (ReadValue(address, ValueTypes.UniqueIdAdvant, out response, out error))
                                {
                                    // Each ID byte is appended as two upper-case hex digits to
                                    // whatever UniqueCardId already holds. For example, bytes 04
                                    // A1 3F add "04A13F".
                                    foreach (byte b in response)
                                    {
                                        statusReadFromCard.UniqueCardId += b.ToString("X2"); ;
                                    }

                                    if (ReadValue(address, ValueTypes.UserNumber, out response, out error)) // Y B W X, payload 4 bytes, 32 bit integer -> read as int32
                                    {
                                        // Convert.ToInt32 throws OverflowException for values
                                        // above int.MaxValue. That exception reaches the pass-wide
                                        // catch.
                                        uint number = ((uint)response[0] << 24 | (uint)response[1] << 8 | (uint)response[2] << 16 | (uint)response[3]);

                                        statusReadFromCard.UserId = Convert.ToInt32(number);
                                    }
                                    else
                                    {
                                        DebugEventArgs args = new DebugEventArgs();
                                        args.Address = address;
                                        args.Message = "DoPolling() - Bit7_TimeAccessDataAvailable -> Error during ReadValue(UserNumber): " + error;

                                        if (OnDebug != null) OnDebug(args);
                                    }
                                }
                                else
                                {
                                    DebugEventArgs args = new DebugEventArgs();
                                    args.Address = address;
                                    args.Message = "DoPolling() - Bit7_TimeAccessDataAvailable -> Error during ReadValue(UniqueIdAdvant): " + error;

                                    if (OnDebug != null) OnDebug(args);
                                }
                            }

                            if (status.Bit2_ButtonPressed)
                            {
                                // The key codes are written straight into the report's
                                // ButtonsPressed. A reply with no keys returns false and lands in
                                // the else branch below.
                                if (ReadReaderData(address, ReaderDataMode.PressedButtons_3, out statusReadFromCard.ButtonsPressed, out error))
                                {
                                    bool stopTimerForPin = true;

                                    // Code 10 is '*', code 11 is the confirm key, and any other
                                    // code is taken as a digit. stopTimerForPin is reset for every
                                    // key, so only the last key of the batch decides whether the
                                    // timer restarts.
                                    foreach (byte b in statusReadFromCard.ButtonsPressed)
                                    {
                                        stopTimerForPin = true;

                                        if (b == 10) // *
                                        {
                                            ResetPin();

                                            Command_SummerControl(address, 1, out error); // short Beep, aka digit confirm
                                        }
                                        else if (b == 11) // confirm key
                                        {
                                            stopTimerForPin = false;

                                            // Clone returns the same string instance. ResetPin
                                            // assigns a new string instead of changing this one,
                                            // so the PIN in the report stays intact.
                                            statusReadFromCard.Pin = (string)_Pin.Clone();
                                            ResetPin();

                                            Command_SummerControl(address, 5, out error); // beep OK
                                        }
                                        else // other digit entered -> add to _Pin; stop releasing timer; restart releasing timer (to count from last key pressed)
                                        {
                                            // Adding 48 gives the ASCII digit. For example, code 7
                                            // becomes '7' and is appended to _Pin.
                                            _Pin += ((char)(b + 48)).ToString();
                                            Command_SummerControl(address, 5, out error);
                                        }
                                    }

                                    // Stopping and then starting restarts the countdown from this
                                    // batch. For example, keys {1,2,11} hand out PIN "12" and
                                    // leave the timer stopped, while keys {11,3} hand out the
                                    // earlier PIN and restart the timer for the new "3".
                                    _TimeoutTimerForPin.Stop();
                                    if (stopTimerForPin)
                                    {
                                        _TimeoutTimerForPin.Start();
                                    }
                                }
                                else
                                {
                                    DebugEventArgs args = new DebugEventArgs();
                                    args.Address = address;
                                    args.Message = "DoPolling() - Bit2_ButtonPressed -> Error during ReadReaderData(PressedButtons_3): " + error;

                                    if (OnDebug != null) OnDebug(args);
                                }
                            }

                            // The report is raised even when a card or key read failed. Those
                            // failures were already sent through OnDebug.
                            if (statusReadFromCard != null)
                            {
                                StateEventArgs args = new StateEventArgs();
                                args.Address = address;
                                args.Status = statusReadFromCard;

                                if (OnStateReceived != null) OnStateReceived(args);
                            }
                            
                        }

                        // Stored even when no report was raised, so the next pass compares against
                        // the latest reading.
                        _Stati[address] = status;
                    }
                    else
                    {
                        DebugEventArgs args = new DebugEventArgs();
                        args.Address = address;
                        args.Message = "DoPolling() - Bit2_ButtonPressed -> Error during ReadReaderData(PressedButtons_3): " + error;

                        if (OnDebug != null) OnDebug(args);
                    }
                }

                // Reached only when the whole list finished without an exception. After an
                // exception the remaining addresses are skipped and _FirstStatus stays set for the
                // next pass.
                _FirstStatus = false;
            }
            catch(Exception ex)
            {
                // The exception message is the only detail kept. Address 0 marks a pass-wide
                // failure rather than a particular reader.
                DebugEventArgs args = new DebugEventArgs();
                args.Address = 0;
                args.Message = "DoPolling() - Exception: " + ex.Message;

                if (OnDebug != null) OnDebug(args);
            }
        }

        /// <summary>
        /// The reply must start with 0x5D and echo the requested type. For UniqueIdAdvant, byte 3
        /// is an ID length n and the reply must be exactly n+4 bytes; for example, n=7 needs 11
        /// bytes and yields bytes 4-10. Info yields bytes 2-3 of a reply of at least 4 bytes. Every
        /// other type needs exactly 6 bytes and yields bytes 2-5. Any other shape, or an exception
        /// such as indexing an empty reply, returns false with data left empty.
        /// </summary>
        private bool ReadValue(byte address, ValueTypes valueTypes, out byte[] data, out string error)
        {
            bool success = false;

            error = "";
            data = new byte[0];

            try
            {
                byte[] response;

                if (Command_ReadValues(address, valueTypes, out response, out error))
                {
                    if (response[0] == 0x5D && response[1] == (byte)valueTypes)
                    {
                        if (valueTypes == ValueTypes.UniqueIdAdvant)
                        {
                            if (response.Length >= 4)
                            {
                                byte uniqueIdLengh = (byte)response[3];

                                if (response.Length == uniqueIdLengh + 4)
                                {
                                    data = response.ToList().GetRange(4, uniqueIdLengh).ToArray();
                                    success = true;
                                }
                            }
                        }
                        else if (valueTypes == ValueTypes.Info)
                        {
                            if (response.Length >= 4)
                            {
                                data = response.ToList().GetRange(2, 2).ToArray();
                                success = true;
                            }
                        }
                        else
                        {
                            if (response.Length == 6) // YB WFX
                            {
                                data = response.ToList().GetRange(2, 4).ToArray();
                                success = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return success;
        }

        /// <summary>
        /// The reply must start with 0x63 and echo the mode. ReaderId_0 needs exactly 5 bytes and
        /// yields bytes 2-4. The two statistics modes need exactly 10 bytes and yield bytes 2-9.
        /// For PressedButtons_3, 3 bytes means no key; a longer reply yields one key code per byte
        /// from index 3, so 6 bytes give 3 keys. Other shapes return false, and exceptions are
        /// swallowed with error left as Command_ReadReaderData set it.
        /// </summary>
        private bool ReadReaderData(byte address, ReaderDataMode mode, out byte[] data, out string error)
        {
            bool success = false;

            error = "";
            data = new byte[0];

            try
            {
                byte[] response;

                if (Command_ReadReaderData(address, mode, out response, out error))
                {
                    if (response[0] == 0x63 && response[1] == (byte)mode)
                    {
                        if (mode == ReaderDataMode.ReaderId_0) // 5 bytes
                        {
                            if (response.Length == 5)
                            {
                                data = response.ToList().GetRange(2, 3).ToArray();
                                success = true;
                            }
                        }
                        else if (mode == ReaderDataMode.SellStatistics_1 || mode == ReaderDataMode.BalanceStatistics_2) // 10 bytes
                        {
                            if (response.Length == 10)
                            {
                                data = response.ToList().GetRange(2, 8).ToArray();
                                success = true;
                            }
                        }
                        else if (mode == ReaderDataMode.PressedButtons_3)
                        {
                            if (response.Length == 3)
                            {
                                success = false;
                                error = "Read succeed, but no key received.";
                            }
                            else if (response.Length > 3) // 4+ bytes
                            {
                                byte buttonLength = (byte)(response.Length - 3);
                                data = response.ToList().GetRange(3, buttonLength).ToArray();
                                success = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return success;
        }

        /// <summary>
        /// Stops polling first so the loop starts no new exchange on the port. The -= with a new
        /// delegate instance works because delegates compare equal by target and method. Setting
        /// _Port to null makes later commands fail with the "not initialized" message. Exceptions
        /// are passed on to the caller.
        /// </summary>
        public void Close()
        {
            try
            {
                StopPolling();

                if (_Port != null)
                {
                    _Port.DataReceived -= new SerialDataReceivedEventHandler(_Port_DataReceived);
                    _Port.Close();
                    _Port = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Computes the common byte-wise CCITT CRC-16 update (polynomial 0x1021), starting from 0,
        /// and returns the high byte first. It covers the bytes from address to the last argument,
        /// both when building frames and when checking replies.
        /// </summary>
        private byte[] GetCrc(List<byte> data)
        {
            UInt16 crc = 0;
            for (int i = 0; i < data.Count; i++)
            {
                byte c = data[i];

                // Swaps the two bytes of crc before the next input byte is mixed in.
                crc = (UInt16)(((byte)(crc >> 8)) | (crc << 8));
                crc ^= c;
                crc ^= (UInt16)(((byte)(crc & 0xFF)) >> 4);
                // The cast after the first shift keeps the value 16-bit, so this equals crc << 12
                // truncated to 16 bits.
                crc ^= (UInt16)((UInt16)(crc << 8) << 4);
                crc ^= (UInt16)((crc & 0xFF) << 4 << 1);
            }

            byte[] res = new byte[2];
            res[0] = (byte)((crc & 0xFF00) >> 8);
            res[1] = (byte)(crc & 0x00FF);

            return res;
        }

        /// <summary>
        /// Drops the first and last byte of a complete frame and rebuilds it with fresh SOF and
        /// EOF. Inside, every 0x10, 0x11 or 0x12 becomes 0x10 followed by that byte XOR 0x80, so
        /// SOF and EOF can only appear at the ends. For example, a CRC byte 0x12 is sent as 0x10
        /// 0x92. The input needs at least two bytes.
        /// </summary>
        private List<byte> CharacterStuffing(List<byte> command)
        {
            List<byte> cmd = command.GetRange(1, command.Count - 2);

            List<byte> res = new List<byte>();
            res.Add(0x11); // SOF

            foreach (byte c in cmd)
            {
                if (c == 0x11 || c == 0x12 || c == 0x10)
                {
                    res.Add(0x10);
                    res.Add((byte)(c ^ 0x80));
                }
                else
                {
                    res.Add(c);
                }
            }
            res.Add(0x12); // EOF

            return res;
        }

        /// <summary>
        /// Reverses the stuffing between the end bytes. Each 0x10 is dropped and marks the next
        /// byte to be XORed with 0x80, so 0x10 0x91 yields 0x11. A 0x10 directly before EOF
        /// produces no output.
        /// </summary>
        private List<byte> CharacterDestuffing(List<byte> response)
        {
            List<byte> resp = response.GetRange(1, response.Count - 2);
            List<byte> res = new List<byte>();
            res.Add(0x11); // SOF

            bool starteded = false;
            foreach (byte c in resp)
            {
                if (c == 0x10)
                {
                    starteded = true;
                }
                else
                {
                    if (starteded)
                    {
                        res.Add((byte)(c ^ 0x80));
                    }
                    else
                    {
                        res.Add(c);
                    }
                    starteded = false;
                }
            }
            res.Add(0x12); // EOF

            return res;
        }

        /// <summary>
        /// Before stuffing, the frame is SOF, address, 0x00, command code, arguments, two CRC bytes
        /// and EOF. For example, address 5 with no arguments gives SOF 05 00 cmd crcHi crcLo EOF,
        /// which is then stuffed.
        /// </summary>
        private byte[] BuildCommand(Commands cmd, byte address, byte[] arguments)
        {
            List<byte> data = new List<byte>();
            byte[] crc = new byte[2] { 0, 0 };

            data.Add(address);

            if (!UseEncryption)
            {
                data.Add(0x00);
                data.Add((byte)cmd);
                if (arguments != null) data.AddRange(arguments);
                crc = GetCrc(data);
            }

            List<byte> command = new List<byte>();
            command.Add(0x11); // SOF
            command.AddRange(data);
            command.AddRange(crc);
            command.Add(0x12); // EOF

            return CharacterStuffing(command).ToArray();
        }

        /// <summary>
        /// Drops the reply's address byte and the byte after it, leaving the reply code and its
        /// data. Fewer than two bytes make GetRange throw.
        /// </summary>
        private byte[] GetPayload(byte[] response)
        {
            byte[] responsePayload = response.ToList().GetRange(2, response.Length - 2).ToArray();

            return responsePayload;
        }

        /// <summary>
        /// Replies carry the expected address with bit 7 set, so address 1 requires first byte
        /// 0x81. An empty reply throws here.
        /// </summary>
        private bool CheckAddress(byte[] response, byte address)
        {
            if (response[0] == (address | 0x80))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the payload starts with 0x7E or 0x7F, whether or not a text is
        /// found. The text depends on the length: one byte uses byte 0, two bytes use byte 1, three
        /// bytes use byte 2. For example, {0x7F, x, 0xFD} gives "Datenträger verschwunden". Other
        /// lengths, or a one- or two-byte code without a case, leave error empty.
        /// </summary>
        private bool CheckError(byte[] response, out string error)
        {
            error = "";
            bool res = false;

            if (response[0] == 0x7E || response[0] == 0x7F)
            {
                res = true;
                if (response.Length == 1)
                {
                    if (response[0] == 0x7F)
                    {
                        error = "Kommunikationsfehler";
                    }
                }
                else if (response.Length == 2)
                {
                    if (response[1] == 0x7E)
                    {
                        error = "unbekannter Befehl";
                    }
                    else if (response[1] == 0x7C)
                    {
                        error = "Fehler in der Verschlüsselung";
                    }
                }
                else if (response.Length == 3)
                {
                    switch (response[2])
                    {
                        case 0xFF:
                            error = "Leser defekt";
                            break;
                        case 0xFE:
                            error = "Leser passiv";
                            break;
                        case 0xFD:
                            error = "Datenträger verschwunden";
                            break;
                        case 0xFC:
                            error = "Fehler beim Schreiben";
                            break;
                        case 0xFB:
                            error = "Betrag noch nicht gelesen";
                            break;
                        case 0xFA:
                            error = "Applikation nicht vorhanden oder defekt";
                            break;
                        case 0xF9:
                            error = "Bereichsüberschreitung";
                            break;
                        case 0xF8:
                            error = "Datenträger hat gewechselt";
                            break;
                        case 0xF7:
                            error = "Adresse konnte nicht geändert werden";
                            break;
                        case 0xF6:
                            error = "Die gewünschte Nummer oder Wert ist nicht verfügbar";
                            break;
                        case 0xF5:
                            error = "Ungültiger Port gewählt";
                            break;
                        case 0xF4:
                            error = "Port/Bit kann nicht als Input/Output verwendet werden";
                            break;
                        case 0xF3:
                            error = "A/D Wandler Busy";
                            break;
                        case 0xF2:
                            error = "Parameterfunktion nicht verfügbar";
                            break;
                        case 0xF1:
                            error = "Parameternummer nicht verfügbar";
                            break;
                        case 0xF0:
                            error = "Keine Berechtigung für diesen Parameter";
                            break;
                        case 0xEF:
                            error = "Bereichsverletzung für gewünschten Parameter";
                            break;
                        case 0xEE:
                            error = "Fehler beim Parameter lesen/schreiben";
                            break;
                        case 0xED:
                            error = "Wichtige interne Anzeige im Gange";
                            break;
                        case 0xEC:
                            error = "Checksummenfehler";
                            break;
                        case 0xEB:
                            error = "Befehl gesperrt oder im Moment gesperrt";
                            break;
                        default:
                            error = "-unbekannter Fehlercode-";
                            break;
                    }
                }
            }

            return res;
        }

        #region direkt ans HW gebundene Kommandos
        /// <summary>
        /// A reply of 'G' plus four bytes becomes eight hex digits; for example, 01 02 0A FF gives
        /// "01020AFF". Any other reply shape keeps the result true and fwVersion empty, and only
        /// error reports the mismatch.
        /// </summary>
        public bool Command_SyncReader(byte address, out string fwVersion, out string error)
        {
            fwVersion = "";

            byte[] response;
            bool res = SendCommandAndReadAnswer(Commands.Sync, address, null, out response, out error);

            if (res)
            {
                if(response.Length == 5 && response[0] == 'G')
                {
                    fwVersion = response[1].ToString("X2") + response[2].ToString("X2") + response[3].ToString("X2") + response[4].ToString("X2");
                }
                else
                {
                    error = "Command was OK - but unexpected length of response.";
                }
            }

            return res;
        }

        /// <summary>
        /// Sends the tone number as the only argument. Success requires the single-byte reply '@'.
        /// Polling uses tones 1 and 5.
        /// </summary>
        public bool Command_SummerControl(byte address, byte toneNumber, out string error)
        {
            byte[] response;
            byte[] arguments = new byte[] { toneNumber };

            bool res = SendCommandAndReadAnswer(Commands.SummerControl, address, arguments, out response, out error);
            if(res == true)
            {
                if(response.Length != 1 || response[0] != '@')
                {
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Lower-case letters select r/o/g, upper-case letters the Only variants, and 'C' is used
        /// for Off and for any value not listed. The arguments go out through DisplayControl as
        /// 0x5C, 'l', letter, repetitions, on time and off time. Success requires the single-byte
        /// reply '?'.
        /// </summary>
        public bool Command_LEDControl(byte address, LED led, byte repetitions, byte tOn, byte tOff, out string error)
        {
            byte[] response;

            char c = 'C';
            switch (led)
            {
                case LED.Red: c = 'r'; break;
                case LED.Orange: c = 'o'; break;
                case LED.Green: c = 'g'; break;

                case LED.RedOnly: c = 'R'; break;
                case LED.OrangeOnly: c = 'O'; break;
                case LED.GreenOnly: c = 'G'; break;

                case LED.Off: c = 'C'; break;
            }

            byte[] arguments = new byte[] { 0x5C, (byte)'l', (byte)c, repetitions, tOn, tOff };
            bool res = SendCommandAndReadAnswer(Commands.DisplayControl, address, arguments, out response, out error);

            if (res == true)
            {
                if (response.Length != 1 || response[0] != '?')
                {
                    res = false;
                }
            }

            return res;

        }

        /// <summary>
        /// Writes a single data byte, 1 or 0, through Command_WriteParameter with p1 12, p2 37 and
        /// control 1.
        /// </summary>
        public bool Command_SetAutoConfirmLedAndBeep(byte address, bool enable, out string error)
        {
            byte[] control = { 0x01 }; // 1=enable; 0=disable

            if (!enable)
            {
                control[0] = 0x00;
            }

            return Command_WriteParameter(address, 12, 37, 1, control, out error);
        }

        /// <summary>
        /// Arguments are p1, p2 and control followed by the data bytes, so data {1} gives four
        /// argument bytes. Success requires the single-byte reply '`'. A null data array throws at
        /// data.Length.
        /// </summary>
        public bool Command_WriteParameter(byte address, byte p1, byte p2, byte control, byte[] data, out string error)
        {
            byte[] response;
            byte[] arguments = new byte[data.Length + 3];
            arguments[0] = p1;
            arguments[1] = p2;
            arguments[2] = control;

            for (int i = 0; i < data.Length; i++)
            {
                arguments[i + 3] = data[i];
            }

            bool res = SendCommandAndReadAnswer(Commands.SetParameter, address, arguments, out response, out error);

            if (res == true)
            {
                if (response.Length != 1 || response[0] != '`')
                {
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Sends the control value as one byte. Success requires the single-byte reply 'V'.
        /// </summary>
        public bool Command_ControllReader(byte address, ControlValues controlValue, out string error)
        {
            byte[] response;

            byte[] arguments = new byte[] { (byte)controlValue };

            bool res = SendCommandAndReadAnswer(Commands.Control, address, arguments, out response, out error);

            if (res == true)
            {
                if (response.Length != 1 || response[0] != 'V')
                {
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// ReadStatus
        /// </summary>
        /// <param name="address"></param>
        /// <param name="status">
        /// status bits:
        /// 7=TimeAccessDataAvailable
        /// 6=DataCarrierMoveOk
        /// 5=SpecificApplicationAvailable
        /// 4=DataCarrierStuck
        /// 3=DataCarrierAvailable
        /// 2=ButtonPressed
        /// 1=CashDataAvailable
        /// 0=EvisPassive</param>
        /// <param name="error"></param>
        /// <returns>true if the status was read successfully</returns>
        public bool Command_ReadStatus(byte address, out Status status, out string error)
        {
            // A reply of 'U' plus two bytes sets one flag per bit of byte 1; for example, 0x0C
            // sets Bit3 and Bit2. Byte 2 is stored as it is. Any other shape keeps the result true
            // with all flags false, and only error reports it, which DoPolling does not check.
            status = new Status();

            byte[] response;

            bool res = SendCommandAndReadAnswer(Commands.ReadStatus, address, null, out response, out error);

            if (res == true)
            {
                if(response.Length == 3 && response[0] == 'U')
                {
                    if((response[1] & 0x80) != 0) // 128
                    {
                        status.Bit7_TimeAccessDataAvailable = true;
                    }

                    if ((response[1] & 0x40) != 0) // 64
                    {
                        status.Bit6_DataCarrierMoveOk = true;
                    }

                    if ((response[1] & 0x20) != 0) // 32
                    {
                        status.Bit5_SpecificApplicationAvailable = true;
                    }

                    if ((response[1] & 0x10) != 0) // 16
                    {
                        status.Bit4_DataCarrierStuck = true;
                    }

                    if ((response[1] & 0x08) != 0) // 8
                    {
                        status.Bit3_DataCarrierAvalable = true;
                    }

                    if ((response[1] & 0x04) != 0) // 4
                    {
                        status.Bit2_ButtonPressed = true;
                    }

                    if ((response[1] & 0x02) != 0) // 2
                    {
                        status.Bit1_CashDataAvailable = true;
                    }

                    if ((response[1] & 0x01) != 0) // 1
                    {
                        status.Bit0_EvisPassive = true;
                    }

                    status.StatusInfo = response[2]; // Bit 0-3: what evis generation: EVIS-5=0; EVIS-5L=1; EVIS-Adamant=2; EVIS-8=3; EVIS-9=4
                }
                else
                {
                    error = "Command was OK - but unexpected length of response.";
                }
            }

            return res;
        }

        /// <summary>
        /// ReadValues - Value 0xF2, 0xF0, 0xF1 together with 0x5D (official 0x5B - stuffed by class).
        /// </summary>
        /// <param name="address"></param>
        /// <param name="type">ValueTypes</param>
        /// <param name="data"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool Command_ReadValues(byte address, ValueTypes type, out byte[] data, out string error)
        {
            // The type byte is the only argument. The raw payload, beginning with the reply code,
            // is returned for ReadValue to parse.
            byte[] parameters = new byte[] { (byte)type };

            return SendCommandAndReadAnswer(Commands.ReadValues, address, parameters, out data, out error);
        }

        public bool Command_ReadReaderData(byte address, ReaderDataMode mode, out byte[] data, out string error)
        {
            // The mode byte is the only argument. The raw payload, beginning with the reply code,
            // is returned for ReadReaderData to parse.
            byte[] arguments = new byte[] { (byte)mode };

            return SendCommandAndReadAnswer(Commands.ReadReaderData, address, arguments, out data, out error);
        }
        #endregion

        #region Protokoll-Methoden
        /// <summary>
        /// Builds the frame, runs the exchange, requires reply address 0x81, strips the first two
        /// bytes and rejects error replies. The payload is returned even when CheckError flags it,
        /// but the result is then false.
        /// </summary>
        private bool SendCommandAndReadAnswer(Commands command, byte address, byte[] arguments, out byte[] responsePayload, out string error)
        {
            bool res = false;

            error = "";
            responsePayload = new byte[0];

            byte[] response;
            byte[] cmd = BuildCommand(command, address, arguments);

            if (ExecCommandAndReadResponse(cmd, out response, out error))
            {
                if (CheckAddress(response, 1)) // answers must arrive with original sender address (HI4 = 1)
                {
                    responsePayload = GetPayload(response);

                    if (!CheckError(responsePayload, out error))
                    {
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Runs one exchange under the port lock. A timeout of -1 means _ComTimeout. If the
        /// exchange throws and the port is then null or closed, OnPortClosed is raised and Close
        /// runs.
        /// </summary>
        private bool ExecCommandAndReadResponse(byte[] command, out byte[] response, out string error, int timeout = -1)
        {
            error = "";
            response = new byte[0];

            bool res = true;


            if (_Port == null)
            {
                error = "port is not initialized (null).";
                return false;
            }

            lock (blockPort)
            {
                try
                {
                    try
                    {
                        // Clearing both buffers keeps leftover bytes from an earlier exchange from
                        // being read as this reply.
                        _Port.DiscardOutBuffer();
                        _Port.DiscardInBuffer();

                        // Resetting the event drops a signal left from earlier data, so the first
                        // wait really waits for this reply.
                        autoResetEventDataReceived.Reset();

                        _Port.Write(command, 0, command.Length);

                        res = ReadResponse(out response, out error, timeout);
                        if (res)
                        {
                            List<byte> charaterMatched = CharacterDestuffing(response.ToList());
                            // The destuffed frame is SOF, data, crcHi, crcLo, EOF. For example, 8
                            // bytes give data at indexes 1-4 and CRC at 5-6. On a CRC mismatch the
                            // result is false, but response still holds the data.
                            List<byte> cmd = charaterMatched.GetRange(1, charaterMatched.Count - 4);
                            byte[] readcrc = charaterMatched.GetRange(charaterMatched.Count - 3, 2).ToArray();

                            byte[] crc = GetCrc(cmd);

                            if (readcrc[0] != crc[0] || readcrc[1] != crc[1])
                            {
                                res = false;
                                error += " ... CRC error.";
                            }

                            response = cmd.ToArray();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;

                        res = false;
                        // Only an exception while the port is gone or closed triggers the close
                        // path. Other I/O errors just fail this exchange.
                        if(_Port == null || !_Port.IsOpen)
                        {
                            if (OnPortClosed != null)
                            {
                                OnPortClosed(null);
                            }

                            Close();
                        }
                    }
                }
                catch (Exception exOuter)
                {
                    error = exOuter.Message;
                }
            }

            return res;
        }

        /// <summary>
        /// Waits up to timeout for each data signal and appends every available byte. It sleeps 50
        /// ms so that more bytes can collect, and loops until the last byte is 0x12; stuffing keeps
        /// 0x12 out of a frame's inside, so that byte marks its end. A wait that times out ends
        /// with "no data received." if nothing arrived, or the EOF message otherwise. Afterwards a
        /// missing SOF or EOF adds a note and makes the result false.
        /// </summary>
        private bool ReadResponse(out byte[] response, out string error, int timeout = -1)
        {
            if (timeout == -1)
            {
                timeout = _ComTimeout;
            }

            bool res = true;

            error = "";
            response = new byte[0];

            try
            {
                do
                {
                    if (autoResetEventDataReceived.WaitOne(timeout, false))
                    {
                        int availableData = _Port.BytesToRead;

                        int old = response.Length;
                        Array.Resize(ref response, response.Length + availableData);

                        _Port.Read(response, old, availableData);
                    }
                    else
                    {
                        res = false;
                        if (response.Length == 0)
                        {
                            error = "no data received.";
                            break;
                        }
                        else
                        {
                            error = "last byte received is not EOF.";
                            break;
                        }
                    }

                    Thread.Sleep(50);

                } while (response[response.Length - 1] != 0x12); // wait for EOF
            }
            catch (Exception ex)
            {
                res = false;
                error = ex.Message;
            }

            // Checked after the loop as well, because the loop also ends on timeouts and
            // exceptions with partial data.
            if (response.Length != 0)
            {
                if (response[0] != 0x11) // no SOF
                {
                    res = false;
                    error += " ... no SOF found at first position.";
                }

                if (response[response.Length - 1] != 0x12) // no EOF
                {
                    res = false;
                    error += " ... no EOF found at last position.";
                }
            }

            return res;
        }
        #endregion


        #endregion

    }
}
