/*
 * Talks to a device over TCP. Init connects to port 504 of the given address and starts a
 * background thread that reads the byte stream, cuts it into 20-byte frames bracketed by DLE STX
 * and DLE ETX, and passes each complete frame to ProcessFrame. ProcessFrame picks a message group
 * from bits of the frame's CAN id and raises one OnState event per decoded value, tagged with the
 * id's low byte. RelayControl writes command frames on the same connection. Events that come from
 * received data are raised on the receive thread.
 */
using System;
using Sydefen.Utils.TimeTools;
using System.Threading;
using System.Net.Sockets;

namespace Sydefen.ComponentUtils.CommeoCcuHV
{
    public class CommeoCcuHVWrapper
    {
        public event DebugDelegate OnDebug;
        public event ConnectionDelegate OnConnection;
        public event StateDelegate OnState;
        
        private string IpAddress;
       
        /// <summary>
        /// Last connection state reported through OnConnection. It is null until the first check or
        /// receive failure, so the first CheckConnection call always counts as a change.
        /// </summary>
        private bool? _ApiConnected = null;
        
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _updateTimerGuid;

        TcpClient _client = null;
        Thread _rxThread;
        /// <summary>
        /// Checked by the receive loop on every pass and again before a failure is reported. Close
        /// sets it, so the exception caused by closing the socket is not reported as a lost
        /// connection.
        /// </summary>
        bool _StopRequested = false;

        byte? lastAct = null;

        public CommeoCcuHVWrapper(string ip)
        {
            IpAddress = ip;
        }

        /// <summary>
        /// Returns false with the exception message when connecting fails; in that case no receive
        /// thread is started. Clearing _StopRequested first lets a closed wrapper be initialised
        /// again. With cyclicCheck, _updateTimerCallback is registered with an interval of 60000.
        /// </summary>
        public bool Init(bool cyclicCheck, out string error)
        {
            _StopRequested = false;

            bool retVal = true;
            error = "";
            try
            {
                _client = new TcpClient();
                _client.Connect(IpAddress, 504);

                _rxThread = new Thread(ReceiveThreadFunc);
                _rxThread.Priority = ThreadPriority.BelowNormal;
                _rxThread.Start();

                if (cyclicCheck)
                {
                    _cyclicTimerProvider = new CyclicTimerProvider();
                    _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(60000, _updateTimerCallback);
                }

            }
            catch (Exception e)
            {
                retVal = false;
                error = e.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Runs until _StopRequested is set or a read throws. Frame state lives outside the read
        /// loop, so a frame split across two reads is still put together.
        /// </summary>
        private void ReceiveThreadFunc()
        {
            if (_client == null)
                return;

            // A frame is exactly 20 bytes: DLE, STX, 16 payload bytes at indexes 2 to 17, DLE,
            // ETX.
            byte[] frameBuffer = new byte[20];
            bool startSequenceDetected = false;
            bool possibleEndSequenceDetected = false;
            int frameIndex = 0;

            NetworkStream nwStream = _client.GetStream();
            while (!_StopRequested)
            {
                try
                {
                    // Reads only when data is waiting, so Read returns without waiting and the
                    // stop flag is checked again on every pass.
                    if (nwStream.DataAvailable)
                    {
                        byte[] buffer = new byte[512];
                        int bytesRead = nwStream.Read(buffer, 0, buffer.Length);

                        for (int i = 0; i < bytesRead; i++)
                        {
                            byte newByte = buffer[i];

                            if (frameIndex < frameBuffer.Length)
                            {
                                frameBuffer[frameIndex] = newByte;

                                // Each byte is checked against its position: index 0 must be DLE,
                                // index 1 STX, indexes 2 to 17 are taken as they are, 18 must be
                                // DLE and 19 ETX. A mismatch falls through to the else branch,
                                // which drops the partial frame together with the byte that
                                // failed. A byte that fails at index 1 is not tried again as a new
                                // DLE start.
                                if (frameIndex == 0 && newByte == (int)FrameContent.DLE)
                                {
                                    possibleEndSequenceDetected = true;
                                }
                                else if (frameIndex == 1 && possibleEndSequenceDetected && newByte == (int)FrameContent.STX)
                                {
                                    possibleEndSequenceDetected = false;
                                    startSequenceDetected = true;
                                }
                                else if (startSequenceDetected && frameIndex < 18)
                                {
                                    // Do nothing
                                }
                                else if (startSequenceDetected && frameIndex == 18 && newByte == (int)FrameContent.DLE)
                                {
                                    possibleEndSequenceDetected = true;
                                }
                                else if (startSequenceDetected && frameIndex == 19 && newByte == (int)FrameContent.ETX)
                                {
                                    startSequenceDetected = false;
                                    possibleEndSequenceDetected = false;

                                    ProcessFrame(frameBuffer);

                                    // Set to -1 because the increment at the end of the loop body
                                    // brings it to 0 for the next byte.
                                    frameIndex = -1;
                                    frameBuffer = new byte[20];
                                }
                                else
                                {
                                    // The message shows all 20 buffer bytes in hex, including
                                    // zeros beyond the bytes received so far.
                                    OnDebug?.Invoke(new DebugEventArgs { message = "Invalid data received: " + BitConverter.ToString(frameBuffer) });

                                    //Reset
                                    frameIndex = -1;
                                    startSequenceDetected = false;
                                    possibleEndSequenceDetected = false;
                                    frameBuffer = new byte[20];
                                }
                            }
                            else
                            {
                                OnDebug?.Invoke(new DebugEventArgs { message = "Invalid data received: " + BitConverter.ToString(frameBuffer) });

                                //Reset
                                frameIndex = -1;
                                startSequenceDetected = false;
                                possibleEndSequenceDetected = false;
                                frameBuffer = new byte[20];
                            }

                            frameIndex++;
                        }
                    }
                }
                catch (Exception e1)
                {
                    // Only a failure that Close did not cause marks the connection as lost and
                    // raises OnConnection; in both cases the thread ends.
                    if (!_StopRequested)
                    {
                        OnDebug?.Invoke(new DebugEventArgs { message = "Receive failed: " + e1.Message });
                        _ApiConnected = false;
                        OnConnection?.Invoke(new ConnectionEventArgs { Connected = false });
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Bytes 6 to 9 hold the CAN id, most significant byte first; reversing them lets
        /// BitConverter read it on a little-endian host. Bits 8 to 18 select the message group, and
        /// the low byte becomes the device id sent with each event. Example: id 0x00021005 gives
        /// group 0x210 and device id 5. A group other than the eight listed raises nothing.
        /// </summary>
        void ProcessFrame(byte[] singleFrame)
        {
            byte[] canIdBytes = new byte[4];
            Array.Copy(singleFrame, 6, canIdBytes, 0, 4);
            Array.Reverse(canIdBytes);
            uint canId = BitConverter.ToUInt32(canIdBytes, 0);

            uint filteredCanId = (canId & 0x7FF00) >> 8;
            byte ccuHvId = (byte)(canId & 0xFF);

            byte frameType = singleFrame[10];
            byte frameCount = singleFrame[17];

            if (filteredCanId == 0x210)
            {
                // Each value is a big-endian unsigned 16-bit count in tenths: bytes 0x01 0xF4 give
                // 500, which becomes 50.0. The range is 0 to 6553.5, so negative values cannot be
                // expressed.
                float voltage = ((singleFrame[11] << 8) + singleFrame[12]) / 10f;
                float current = ((singleFrame[13] << 8) + singleFrame[14]) / 10f;
                float soc = ((singleFrame[15] << 8) + singleFrame[16]) / 10f;

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Voltage, voltage));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Current, current));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.SoC, soc));
            }
            else if (filteredCanId == 0x220)
            {
                // Power is a signed 32-bit big-endian integer in bytes 11 to 14, read through the
                // reused array. Bytes 15 and 16 are passed on unchanged.
                canIdBytes = new byte[4];
                Array.Copy(singleFrame, 11, canIdBytes, 0, 4);
                Array.Reverse(canIdBytes);
                int power = BitConverter.ToInt32(canIdBytes, 0);

                byte systemstate = singleFrame[15];
                byte relaystate = singleFrame[16];

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Power, power));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.SystemState, systemstate));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.RelayState, relaystate));
            }
            else if (filteredCanId == 0x230)
            {
                // Uses the same tenths encoding as group 0x210.
                float tmin = ((singleFrame[11] << 8) + singleFrame[12]) / 10f;
                float tmax = ((singleFrame[13] << 8) + singleFrame[14]) / 10f;
                float tavg = ((singleFrame[15] << 8) + singleFrame[16]) / 10f;

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.TemperatureMin, tmin));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.TemperatureMax, tmax));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.TemperatureAvg, tavg));
            }
            else if (filteredCanId == 0x240)
            {
                float sopD = ((singleFrame[11] << 8) + singleFrame[12]) / 10f;
                float sopC = ((singleFrame[13] << 8) + singleFrame[14]) / 10f;
                float maxChargeCurrent = ((singleFrame[15] << 8) + singleFrame[16]) / 10f;

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.SopDischarge, sopD));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.SopCharge, sopC));
                OnState?.Invoke(new StateEventArgs(ccuHvId, States.MaxChargeCurrent, maxChargeCurrent));
            }
            else if (filteredCanId == 0x250)

            {
                // Bytes 11-12 go into bits 32-47, bytes 13-14 into bits 16-31 and bytes 15-16 into bits 0-15.
                ulong errCrit = ((ulong)singleFrame[11] << 40) + ((ulong)singleFrame[12] << 32) + ((ulong)(singleFrame[13]) << 24) + ((ulong)(singleFrame[14]) << 16) + ((ulong)singleFrame[15] << 8) + (ulong)singleFrame[16];

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Errors_Crit, errCrit));
            }
            else if (filteredCanId == 0x260)

            {
                // Groups 0x260, 0x270 and 0x280 use the same 48-bit layout as 0x250: bytes 11 to
                // 16, with byte 11 most significant.
                ulong errOp = ((ulong)singleFrame[11] << 40) + ((ulong)singleFrame[12] << 32) + ((ulong)(singleFrame[13]) << 24) + ((ulong)(singleFrame[14]) << 16) + ((ulong)singleFrame[15] << 8) + (ulong)singleFrame[16];

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Errors_Op, errOp));
            }
            else if (filteredCanId == 0x270)

            {
                ulong warn =  ((ulong)singleFrame[11] << 40) + ((ulong)singleFrame[12] << 32) + ((ulong)(singleFrame[13]) << 24) + ((ulong)(singleFrame[14]) << 16) + ((ulong)singleFrame[15] << 8) + (ulong)singleFrame[16];

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Warnings, warn));
            }
            else if (filteredCanId == 0x280)

            {
                ulong nr = ((ulong)singleFrame[11] << 40) + ((ulong)singleFrame[12] << 32) + ((ulong)(singleFrame[13]) << 24) + ((ulong)(singleFrame[14]) << 16) + ((ulong)singleFrame[15] << 8) + (ulong)singleFrame[16];

                OnState?.Invoke(new StateEventArgs(ccuHvId, States.Infos, nr));
            }
        }

        bool CheckInProgress = false;
        private void _updateTimerCallback(string obj)
        {
            
           
            if (CheckInProgress)
                return;


            CheckInProgress = true;



            CheckInProgress = false;
        }
        /// <summary>
        /// Raises OnConnection only when the stored state differs from the result, so repeated
        /// calls with an unchanged state raise nothing.
        /// </summary>
        public bool CheckConnection()
        {
            bool reachable = true;

            bool changed = _ApiConnected != reachable;

            _ApiConnected = reachable;

            if (changed)
                OnConnection?.Invoke(new ConnectionEventArgs { Connected = reachable });


            return reachable;
        }


     

        /// <summary>
        /// Order matters here. The stop flag is set before the socket is closed, so the receive
        /// thread, whose read fails once the socket closes, exits without reporting a lost
        /// connection. The timer provider is null unless Init ran with cyclicCheck, and the client
        /// is null before Init.
        /// </summary>
        public void Close()
        {
            _StopRequested = true;

            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);

            _client?.Close();
        }

        
        /// <summary>
        /// Returns false with an empty error when Init has not created a client, and false with the
        /// exception message when a write fails. Switching on writes two fixed frames in order;
        /// switching off writes one. ccuHvId is written into each frame.
        /// </summary>
        public bool RelayControl(bool on, byte ccuHvId, out string error)
        {
            bool retVal = false;
            error = "";

            if (_client != null)
            {
                try
                {
                    NetworkStream nwStream = _client.GetStream();

                    if (on)
                    {
                        byte[,] data = {{ 0x10, 0x02, 0x00, 0x00, 0x00, 0x08, 0x10, 0x04, 0x40, ccuHvId, ccuHvId, 0xC0, 0x33, 0xE0, 0x10, 0x03 },
                                        { 0x10, 0x02, 0x00, 0x00, 0x00, 0x08, 0x10, 0x04, 0x40, ccuHvId, ccuHvId, 0x42, 0x44, 0x55, 0x10, 0x03 }};

                        // Stream.Write takes a one-dimensional array, so each row of the table is
                        // copied out first.
                        byte[] data1 = new byte[16];
                        for (int i = 0; i < 16; ++i)
                            data1[i] = data[0, i];

                        byte[] data2 = new byte[16];
                        for (int i = 0; i < 16; ++i)
                            data2[i] = data[1, i];


                        nwStream.Write(data1, 0, data1.Length);
                        nwStream.Flush();

                        nwStream.Write(data2, 0, data2.Length);
                        nwStream.Flush();

                        retVal = true;
                    }
                    else
                    {
                        byte[,] data = {{ 0x10, 0x02, 0x00, 0x00, 0x00, 0x08, 0x10, 0x04, 0x40, ccuHvId, ccuHvId, 0x00, 0x00, 0x00, 0x10, 0x03 }};

                        byte[] data1 = new byte[16];
                        for (int i = 0; i < 16; ++i)
                            data1[i] = data[0, i];


                        nwStream.Write(data1, 0, data1.Length);
                        nwStream.Flush();

                        retVal = true;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }

            return retVal;
        }
    }
}
