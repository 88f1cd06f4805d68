/*
 * Exposes a set of configured channels as an IEC 60870-5 controlled station through the lib60870
 * library, either as a serial CS101 slave or as a CS104 TCP server. The constructor indexes the
 * channels by type, sequence group and IOA. Init must then run to build the slave, register the
 * protocol handlers, queue an end-of-initialization ASDU and start a cyclic timer, and Close tears
 * these down again. Outgoing data flows from channels through SendOrEnqueueObjects and
 * AddAsduObject into ASDUs, which TrySendAdsu either writes straight to a master connection or
 * puts in the slave's queues. Interrogations are answered here and other requests are passed to
 * the host through the public delegates, while a shared last-communication timestamp, refreshed by
 * the request handlers and the timer, drives a communication warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO.Ports;
using System.Net;
using System.Threading;

using Sydefen.Definitions.IEC60870Server;
using Sydefen.Utils;
using Sydefen.Utils.IEC60870;
using Sydefen.Definitions.Serial;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.Conversion;

using lib60870;
using lib60870.linklayer;
using lib60870.CS101;
using lib60870.CS104;

using Connection = Sydefen.Definitions.IEC60870Server.Connection;
using HelperFunctions = Sydefen.Definitions.IEC60870Server.HelperFunctions;
using TypeID = Sydefen.Definitions.IEC60870Server.TypeID;

namespace Sydefen.ComponentUtils.IEC60870
{
    // ------------------------------------------------------------------------
    public class IEC60870_SlaveWrapper : IDisposable
    {
        #region Private vars

        /// <summary>
        /// Named values for the sendDirect parameter: DIRECT_SEND writes to the requesting
        /// connection when one is given, and ENQUEUE hands the ASDU to the slave's queue instead.
        /// </summary>
        private const bool DIRECT_SEND = true;
        private const bool ENQUEUE = false;

        /// <summary>
        /// Named values compared against Channel.HighPriority. On a CS101 slave, high-priority
        /// ASDUs go to the class 1 queue and normal ones to class 2, while the CS104 server uses
        /// its single queue for both.
        /// </summary>
        private const bool PRIO_HIGH = true;
        private const bool PRIO_NORM = false;

        // Serial port communication
        private SerialPort _SerialPort = null;

        // IEC 60870-5-101/104 slave
        private Slave _IecSlave = null;

        private global::System.Threading.Thread _ProcessThread = null;
        /// <summary>
        /// Set by Close and read by the serial processing loop; together with a null _IecSlave it
        /// ends that loop.
        /// </summary>
        private bool _StopRequested = false;
        private Connection _Connection;

        /// <summary>
        /// Latches the communication warning, so the timer raises the OnConnection failure and
        /// recovery events only once per transition instead of on every tick.
        /// </summary>
        bool CommunicationTimeoutWarningSet = false;

        /// <summary>
        /// Time of the last known traffic. Every request handler sets it to now, an accepted TCP
        /// connection resets it, and for the CS104 server the timer also advances it from the
        /// library's per-connection timestamps.
        /// </summary>
        private DateTime LastCommincationTimeStamp = DateTime.Now;

        /// <summary>
        /// Passed to the CS104 server as MaxOpenConnections.
        /// </summary>
        private int MaxClientConnections = 1;
        /// <summary>
        /// Compared as strings with IPAddress.ToString() in the connection request handler, so
        /// entries must match that text form exactly.
        /// </summary>
        private List<string> AllowedClientIps = new List<string>(); // No Limitation if empty

        /// <summary>
        /// Taken from the created slave in Init and shared by every ASDU built afterwards, so ASDUs
        /// can only be built correctly after Init has set it.
        /// </summary>
        private global::lib60870.CS101.ApplicationLayerParameters _AppLayerParams = null;

        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _updateTimerGuid;
        /// <summary>
        /// Re-entrancy guard for the timer callback: a tick that arrives while an earlier one is
        /// still running returns without doing anything.
        /// </summary>
        private bool periodiclyRunning = false;

        /// <summary>
        /// Index of channels by type ID, then sequence group, then IOA. The innermost
        /// SortedDictionary keeps IOAs ascending, so objects are always packed in increasing IOA
        /// order.
        /// </summary>
        private Dictionary<TypeID, Dictionary<int, SortedDictionary<uint, Channel>>> _GroupedAsduObjects = new Dictionary<TypeID, Dictionary<int, SortedDictionary<uint, Channel>>>();

        #endregion Private vars

        // ------------------------------------------------------------------------
        #region Public vats

        // Callbacks for some events
        public bool FreezeCounters = false;

        /// <summary>
        /// These host callbacks and the ones below are all invoked with the null-conditional
        /// operator, so any of them may be left null.
        /// </summary>
        public ConnectionEventDelegate OnConnection = null;
        public DebugEventDelegate OnDebug = null;
        public CommandEventDelegate OnCommand = null;

        /// <summary>
        /// OnAsdu and OnRead forward master ASDUs and read requests as received. OnRawData gets a
        /// copy of each frame, flagged true for received ones.
        /// </summary>
        public AsduEventDelegate OnAsdu = null;
        public ReadEventDelegate OnRead = null;
        public RawDataEventDelegate OnRawData = null;

        #endregion Public vats

        // ------------------------------------------------------------------------
        #region Constructors/Destructors -related functions

        public IEC60870_SlaveWrapper(Connection connection, ChannelList channels)
        {
            // Each channel is filed under its type and sequence group. When two channels share
            // type, group and IOA, only the first is kept and later ones are skipped without
            // notice.
            _Connection = connection;

            // Group asdu objects by asdu type and sequence group for faster handling
            foreach (Channel channel in channels.Values)
            {
                // Group by TypeId
                if (!_GroupedAsduObjects.ContainsKey(channel.TypeId))
                    _GroupedAsduObjects.Add(channel.TypeId, new Dictionary<int, SortedDictionary<uint, Channel>>());

                // Group by SequenceId
                if (!_GroupedAsduObjects[channel.TypeId].ContainsKey(channel.SequenceId))
                    _GroupedAsduObjects[channel.TypeId].Add(channel.SequenceId, new SortedDictionary<uint, Channel>());

                // The key check avoids the exception that Add would throw on a repeated IOA.
                if (!_GroupedAsduObjects[channel.TypeId][channel.SequenceId].ContainsKey(channel.IOA))
                    _GroupedAsduObjects[channel.TypeId][channel.SequenceId].Add(channel.IOA, channel);
            }
        }

        #endregion Constructors/Destructors -related functions

        // ------------------------------------------------------------------------
        #region Operation related functions

        public bool Init(out string error)
        {
            // Returns true only when every step for the chosen subtype succeeded. Any exception is
            // caught, reported through OnDebug and OnConnection, and its message is returned in
            // error. A subtype that is neither Slave101 nor Slave104 leaves _IecSlave null, so the
            // shared handler setup below throws and the method returns false.
            bool rv = false;
            error = "";

            try
            {
                if (_Connection.Subtype == IEC60870SubType.Slave101)
                {
                    // The serial port is opened before the CS101 slave is created. SerialPort.Open
                    // throws when the port cannot be opened, which lands in the catch with the
                    // port object still assigned.
                    _SerialPort = new SerialPort();
                    _SerialPort.PortName = _Connection.st101_ComPort;
                    _SerialPort.BaudRate = HelperFunctions.GetBaudRate(_Connection.st101_BaudRate);
                    _SerialPort.Parity = _Connection.st101_Parity;
                    _SerialPort.StopBits = _Connection.st101_StopBits;
                    _SerialPort.Handshake = Handshake.None;

                    _SerialPort.Open();

                    // Link layer settings for the serial framing: address field length,
                    // acknowledgement timeout, and whether a single-character ACK may be used.
                    LinkLayerParameters linkLayerParameters = new LinkLayerParameters();
                    linkLayerParameters.AddressLength = _Connection.st101_LinkLayerAddressLength;
                    linkLayerParameters.TimeoutForACK = _Connection.st101_LinkLayerTimeoutForAck;
                    linkLayerParameters.UseSingleCharACK = _Connection.st101_LinkLayerUseSingleCharACK;

                    // The CS101 slave queues user data in class 1 and class 2 buffers whose sizes
                    // come from the connection; TrySendAdsu chooses between them by priority.
                    _IecSlave = new CS101Slave(_SerialPort, linkLayerParameters);
                    _IecSlave.DebugOutput = true;

                    ((CS101Slave)_IecSlave).SetUserDataQueueSizes(_Connection.st101_Class1QueueSize, _Connection.st101_Class2QueueSize);

                    ((CS101Slave)_IecSlave).Parameters.SizeOfCA  = _Connection.SizeOfCA;
                    ((CS101Slave)_IecSlave).Parameters.SizeOfIOA = _Connection.SizeOfIOA;
                    ((CS101Slave)_IecSlave).Parameters.MaxAsduLength = _Connection.MaxAsduLength;

                    // (optional) set link layer address
                    ((CS101Slave)_IecSlave).LinkLayerAddress = _Connection.st101_LinkLayerAddress;
                    ((CS101Slave)_IecSlave).LinkLayerAddressOtherStation = _Connection.st101_LinkLayerAddressOtherStation;
                    ((CS101Slave)_IecSlave).LinkLayerMode = (_Connection.st101_BalancedMode ? LinkLayerMode.BALANCED : LinkLayerMode.UNBALANCED);
                    
                    // Kept as the parameter object for all ASDUs this wrapper builds later.
                    _AppLayerParams = ((CS101Slave)_IecSlave).Parameters;

                    // Set handler for receiving raw messages and for sending raw messages
                    ((CS101Slave)_IecSlave).SetReceivedRawMessageHandler(iec60870Handler_ReceivedRawMessageHandler, null);
                    ((CS101Slave)_IecSlave).SetSentRawMessageHandler(iec60870Handler_SentRawMessageHandler, null);

                    // start main loop
                    if (_ProcessThread == null)
                    {
                        // The loop thread is created only when none exists. Close clears the
                        // field, so a later Init starts a new thread.
                        _StopRequested = false;

                        // A lowest-priority thread that repeatedly runs the CS101 slave; see
                        // ProcessThreadFunction.
                        _ProcessThread = new System.Threading.Thread(ProcessThreadFunction);
                        _ProcessThread.Priority = System.Threading.ThreadPriority.Lowest;
                        _ProcessThread.Start();
                    }
                }
                else if (_Connection.Subtype == IEC60870SubType.Slave104)
                {
                    // CS104 path: a TCP server with the same CA, IOA and ASDU length sizing as the
                    // serial path.
                    ApplicationLayerParameters alp = new ApplicationLayerParameters();
                    alp.SizeOfCA = _Connection.SizeOfCA;
                    alp.SizeOfIOA = _Connection.SizeOfIOA;
                    alp.MaxAsduLength = _Connection.MaxAsduLength;

                    // The APCI settings are fixed here rather than taken from the connection. K
                    // and W bound the unacknowledged and unconfirmed I-frames, and T0 to T3 are
                    // the protocol timers, as defined for IEC 60870-5-104.
                    APCIParameters alcp = new APCIParameters();
                    alcp.K = 12;
                    alcp.W = 8;
                    alcp.T0 = 10;
                    alcp.T1 = 15;
                    alcp.T2 = 10;
                    alcp.T3 = 20;

                    // Each client connection forms its own redundancy group, with at most
                    // MaxClientConnections open at once. When the queue of MaxQueueSize ASDUs is
                    // full, the oldest entry is dropped.
                    _IecSlave = new Server(alcp, alp);
                    _IecSlave.DebugOutput = true;

                    ((Server)_IecSlave).ServerMode = ServerMode.CONNECTION_IS_REDUNDANCY_GROUP;
                    ((Server)_IecSlave).MaxOpenConnections = MaxClientConnections;

                    ((Server)_IecSlave).SetLocalAddress(_Connection.st104_LocalIp);
                    ((Server)_IecSlave).SetLocalPort(_Connection.st104_Port);
                    ((Server)_IecSlave).MaxQueueSize = _Connection.st104_QueueSize;
                    ((Server)_IecSlave).EnqueueMode = EnqueueMode.REMOVE_OLDEST;

                    // The server accepts clients once Start is called, so the connection filter is
                    // installed just before it.
                    _AppLayerParams = ((Server)_IecSlave).GetApplicationLayerParameters();
                    ((Server)_IecSlave).SetConnectionRequestHandler(iec60870Handler_ConnectionRequest, null);
                    ((Server)_IecSlave).Start();
                }

                // From here on both subtypes share the setup; success is reported to the host
                // before the remaining handlers are registered.
                rv = true;
                OnConnection?.Invoke(new ConnectionEventArgs() { ConnectionInitialized = true, CommunicationOk = true, Reason="Init" });
                CommunicationTimeoutWarningSet = false;

                // A two-octet cause of transmission carries the originator address; with CotHasOa
                // false the COT is one octet and no OA is transmitted.
                _AppLayerParams.SizeOfCOT = (_Connection.CotHasOa ? 2 : 1);

                // set handler for other message types
                _IecSlave.SetClockSynchronizationHandler(iec60870Handler_ClockSync, null);
                // Interrogation requests are answered inside this class, while plain ASDUs, reads,
                // clock sync and reset are mainly forwarded to the host through callbacks.
                _IecSlave.SetInterrogationHandler(iec60870Handler_Interrogation, null);
                _IecSlave.SetCounterInterrogationHandler(iec60870Handler_CounterInterrogation, null);

                _IecSlave.SetASDUHandler(iec60870Handler_Asdu, null);
                _IecSlave.SetReadHandler(iec60870Handler_Read, null);
                _IecSlave.SetDelayAcquisitionHandler(iec60870Handler_DelayAcquisition, null);
                _IecSlave.SetResetProcessHandler(iec60870Handler_ResetProcess, null);

                // set data to periodically send
                ASDU initAsdu = new ASDU(_AppLayerParams, CauseOfTransmission.INITIALIZED, false, false, 0, 1, false);
                EndOfInitialization eoi = new EndOfInitialization(0);  // 0 = Local switch on
                initAsdu.AddInformationObject(eoi);
                // End of initialization goes out through the queue with high priority, so on CS101
                // it is placed in the class 1 queue.
                TrySendAdsu(initAsdu, ENQUEUE, null, PRIO_HIGH);

                // The cyclic timer drives periodic sending and the communication watchdog in
                // _updateTimerCallback. Its Guid is kept so Close can unregister it.
                _cyclicTimerProvider = new CyclicTimerProvider();
                _updateTimerGuid = this._cyclicTimerProvider.RegisterTimer(1, _updateTimerCallback);
           }
            catch (Exception ex)
            {
                error = ex.Message;
                rv = false;
                SendDebugEvent("Error initializing: " + ex.Message, false);
                OnConnection?.Invoke(new ConnectionEventArgs() { ConnectionInitialized = false, CommunicationOk = false, Reason = "Init catch" });
            }

            return rv;
        }

        /// <summary>
        /// Runs the CS101 slave in a polling loop until Close sets _StopRequested or clears
        /// _IecSlave, pausing for st104_ProcessingDelay between passes. Exceptions are swallowed so
        /// that a missing or disconnected serial port does not end the thread.
        /// </summary>
        private void ProcessThreadFunction()
        {
            while ((!_StopRequested) && (_IecSlave != null))
            {
                try
                {
                    ((CS101Slave)_IecSlave).Run();

                    // Wait until next execution
                    global::System.Threading.Thread.Sleep(_Connection.st104_ProcessingDelay);
                }
                catch (Exception)
                {
                    // Unify, so no diferent messages for forseen serial port disconnect / doesn't exist
                }
            }
        }

        // Stops the process and sets memebers to null to guarantee re-initialization
        public void Close()
        {
            // The stop flag is set first, so the processing loop exits once the slave has been
            // stopped and released.
            _StopRequested = true;

            // The timer is removed before the slave is stopped, so later ticks no longer build or
            // queue periodic ASDUs.
            this._cyclicTimerProvider?.UnregisterRegisterTimer(this._updateTimerGuid);

            // The slave is stopped according to its concrete type and then released. A wrapper
            // that was never initialized skips this.
            if (_IecSlave != null)
            {
                if (_IecSlave is CS101Slave)
                {
                    ((CS101Slave)_IecSlave).Stop();
                }
                else if (_IecSlave is Server)
                {
                    ((Server)_IecSlave).Stop();
                }

                _IecSlave = null;
            }

            // The serial port is closed after the CS101 slave has stopped using it.
            if (_SerialPort != null)
            {
                _SerialPort.Close();
                _SerialPort = null;
            }

            // Joining last waits for the loop to notice the cleared slave or stop flag; it blocks
            // until the current Run pass and sleep have finished.
            if (_ProcessThread != null)
            {
                _ProcessThread.Join();
                _ProcessThread = null;
            }
        }

        /// <summary>
        /// Dispose simply delegates to Close, so a using-block and an explicit Close have the same
        /// effect.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Builds a one-object ASDU from the channel's current info, with the configured common
        /// address, no originator address and no test or negative flag, and queues it. On CS101 it
        /// always goes to class 1, whatever the channel's priority.
        /// </summary>
        public void EnqueueObject(Channel channel, CauseOfTransmission cot)
        {
            ASDU asdu = new ASDU(_AppLayerParams, cot, false, false, 0, _Connection.CommonAddress, false);

            // AddAsduObject picks the information object class from the info's type ID and
            // converts the value to fit it.
            AddAsduObject(asdu, channel.GetIoInfo());

            // Before Init or after Close the slave is null and nothing is queued.
            if (_IecSlave != null)
            {
                if (_IecSlave is CS101Slave)
                {
                    ((CS101Slave)_IecSlave).EnqueueUserDataClass1(asdu);
                }
                else if (_IecSlave is Server)
                {
                    ((Server)_IecSlave).EnqueueASDU(asdu);
                }
            }
        }

        /// <summary>
        /// Same as the channel overload, except that the test, negative and originator address
        /// fields come from the caller's info instead of defaults.
        /// </summary>
        public void EnqueueObject(InformationObjectInfo info, CauseOfTransmission cot)
        {
            ASDU asdu = new ASDU(_AppLayerParams, cot, info.isTest, info.isNegative, info.oa, _Connection.CommonAddress, false);

            AddAsduObject(asdu, info);

            if (_IecSlave != null)
            {
                if (_IecSlave is CS101Slave)
                {
                    ((CS101Slave)_IecSlave).EnqueueUserDataClass1(asdu);
                }
                else if (_IecSlave is Server)
                {
                    ((Server)_IecSlave).EnqueueASDU(asdu);
                }
            }
        }

        #endregion Operation related functions

        // ------------------------------------------------------------------------
        #region Additional functions

        private void _updateTimerCallback(string obj)
        {
            // Each tick first queues every periodic channel that is due, then updates the
            // communication watchdog. Any exception is swallowed so the timer keeps running, and
            // the guard is released afterwards.
            if (!this.periodiclyRunning)
            {
                this.periodiclyRunning = true;

                try
                {
                    byte oa = 0; // 0 = no origin address
                    int ca = _Connection.CommonAddress;
                    CauseOfTransmission cot = CauseOfTransmission.PERIODIC;
                    bool sendDirect = ENQUEUE;  // Periodic update, has to be enqueued. Otherwise IEC destination may reply with timout, because answer takes too long

                    // Sequence groups are walked in ascending order for each type. High-priority
                    // channels are packed before normal ones, so within a group they are queued
                    // first.
                    foreach (TypeID type in this._GroupedAsduObjects.Keys)
                    {
                        foreach (int sequenceId in from key in this._GroupedAsduObjects[type].Keys orderby key select key)
                        {
                            SendOrEnqueueObjects(cot, oa, ca, type, sequenceId, PRIO_HIGH, sendDirect, null);
                            SendOrEnqueueObjects(cot, oa, ca, type, sequenceId, PRIO_NORM, sendDirect, null);
                        }
                    }

                    // The watchdog compares against the time taken here, after the sending above.
                    DateTime now = DateTime.Now;

                    // For the CS104 server, the newest successful exchange of any open connection
                    // or redundancy-group member moves the timestamp forward; the timer only moves
                    // it forward. The CS101 slave has no such source, so there only the request
                    // handlers refresh it.
                    if (_IecSlave is Server)
                    {
                        foreach (ClientConnection actConnection in ((Server)_IecSlave).allOpenConnections) // Mark connection as open, as long as on connection is still sending data
                        {
                            if (actConnection.LastSucessfullCommunicationTimeStamp > LastCommincationTimeStamp)
                            {
                                LastCommincationTimeStamp = actConnection.LastSucessfullCommunicationTimeStamp;
                            }
                        }

                        foreach (RedundancyGroup group in ((Server)_IecSlave).redGroups) // Mark connection as open, as long as on connection is still sending data
                        {
                            foreach (ClientConnection actConnection in group.connections)
                            {
                                if (actConnection.LastSucessfullCommunicationTimeStamp > LastCommincationTimeStamp)
                                {
                                    LastCommincationTimeStamp = actConnection.LastSucessfullCommunicationTimeStamp;
                                }
                            }
                        }
                    }
                    
                    // Example: with CommunicationCheckTimeout 30 and the last traffic at T, a tick
                    // at T+31 s sets the warning once. A tick after new traffic has pushed the
                    // limit past now clears it again, and no event repeats while the state is
                    // unchanged.
                    if ((now > LastCommincationTimeStamp.AddSeconds(_Connection.CommunicationCheckTimeout)) && (CommunicationTimeoutWarningSet == false))
                    {
                        CommunicationTimeoutWarningSet  = true;
                        SendDebugEvent(string.Format("No communication since {0}s -> Set CommunicationWarning", _Connection.CommunicationCheckTimeout), false);
                        OnConnection?.Invoke(new ConnectionEventArgs() { CommunicationOk = false, Reason = "UpdateTimer - last timestamp" });
                    }
                    else if ((now < LastCommincationTimeStamp.AddSeconds(_Connection.CommunicationCheckTimeout)) && (CommunicationTimeoutWarningSet == true))
                    {
                        CommunicationTimeoutWarningSet = false;
                        SendDebugEvent(string.Format("Communication re-established -> Clear CommunicationWarning"), false);
                        OnConnection?.Invoke(new ConnectionEventArgs() { CommunicationOk = true, Reason = "UpdateTimer - last timestamp" });
                    }
                }
                catch
                {
                }

                // Released outside the try, so the guard cannot stay set after an exception.
                this.periodiclyRunning = false;

            }
        }

        /// <summary>
        /// Packs the channels of one type, one sequence group and one priority into as many ASDUs
        /// as needed, and sends or queues them via TrySendAdsu. A channel is skipped when it has no
        /// receiving type, when counterOnly excludes a non-counter, when a positive group does not
        /// match its interrogation or counter group, or when its period has not elapsed for
        /// PERIODIC. A group of -1 or 0 means no group filter.
        /// </summary>
        private void SendOrEnqueueObjects(CauseOfTransmission cot, byte oa, int ca, TypeID type, int sequenceId, bool priorizedObjects, bool sendDirect, IMasterConnection connection, int group = -1, bool counterOnly = false)
        {
            // The type and sequence keys come from the caller's iteration over the index, so this
            // lookup finds an entry.
            SortedDictionary<uint, Channel> asduIoObjects = _GroupedAsduObjects[type][sequenceId];

            // A non-negative sequence group builds an SQ ASDU, where the objects are sent as a
            // sequence of consecutive IOAs. A negative group gives individually addressed objects.
            bool asduHasSqInfoObject = (sequenceId >= 0);
            ASDU asdu = new ASDU(_AppLayerParams, cot, false, false, oa, ca, asduHasSqInfoObject);

            // One timestamp serves the whole pass, both for the due check and as the new _LastSend
            // value.
            DateTime actTimestamp = DateTime.Now;

            foreach (uint ioa in asduIoObjects.Keys)
            {
                Channel channel = asduIoObjects[ioa];

                // Do not send, if PubSend is not set
                if (channel.GetTypeReceiving() == null)
                    continue;

                // Skip non Counter Type, if only Counters are allowed
                if (counterOnly && !(channel.IsCounterObject()))
                    continue;

                // check group
                if ((!counterOnly) && (group > 0) && ((long)channel.InterrogationGroup != group))
                    continue;

                // check group
                if ((counterOnly) && (group > 0) && ((long)channel.CounterGroup != group))
                    continue;

                // check update condition
                bool timeToUpdate = ((channel.PeriodicSend) && (channel.Periodicity > 0) && (channel._LastSend.AddSeconds(channel.Periodicity) < actTimestamp));
                // Example: with Periodicity 10 and _LastSend at T, the channel is skipped at T+9 s
                // and packed at T+11 s. Interrogations send regardless of this check.
                if ((cot == CauseOfTransmission.PERIODIC) && (!(timeToUpdate)))
                    continue;

                // Only channels whose HighPriority equals the requested priority are taken, which
                // is why callers run this twice per group.
                if (priorizedObjects != channel.HighPriority)
                    continue;

                // _LastSend is updated for every channel that passes the filters, including during
                // interrogations, so an interrogation also restarts the channel's periodic
                // interval.
                channel._LastSend = actTimestamp;

                // A false result means either the ASDU is full or the value could not be built.
                // The current ASDU is flushed and the object retried in a fresh one; for an
                // unconvertible value the retry also fails, so the only effect is an earlier
                // split.
                if (!AddAsduObject(asdu, channel.GetIoInfo()))
                {
                    TrySendAdsu(asdu, sendDirect, connection, priorizedObjects);

                    // Create new ASDU and try to add it once again.
                    asdu = new ASDU(_AppLayerParams, cot, false, false, oa, ca, asduHasSqInfoObject);
                    _ = AddAsduObject(asdu, channel.GetIoInfo());
             }
                
            }

            // Send data from last asdu, if there are some
            TrySendAdsu(asdu, sendDirect, connection, priorizedObjects);
        }

        /// <summary>
        /// Ignores empty ASDUs. With DIRECT_SEND and a connection, the ASDU is written straight to
        /// that master and a send exception is only reported to OnDebug. Otherwise it is queued on
        /// the slave: to class 1 or class 2 by priority on CS101, or to the server queue on CS104.
        /// When there is no connection to send on and the slave is null, it is dropped.
        /// </summary>
        private void TrySendAdsu(ASDU asdu, bool sendDirect, IMasterConnection connection, bool priorizedObjects)
        {
            if (asdu.NumberOfElements > 0)
            {
                if ((sendDirect == DIRECT_SEND) && (connection != null))
                {
                    try
                    {
                        connection.SendASDU(asdu);
                    }
                    catch (Exception ex)
                    {
                        OnDebug?.Invoke(new DebugEventArgs() { message = "Exception direct sending ASDU: " + ex.Message });
                    }
                }
                else if ((_IecSlave != null))
                {
                    if (_IecSlave is CS101Slave)
                    {
                        if (priorizedObjects == PRIO_HIGH)
                            ((CS101Slave)_IecSlave).EnqueueUserDataClass1(asdu);
                            else
                            ((CS101Slave)_IecSlave).EnqueueUserDataClass2(asdu);
                    }
                    else if (_IecSlave is Server)
                    {
                        ((Server)_IecSlave).EnqueueASDU(asdu);
                    }
                }
            }
        }

        /// <summary>
        /// Add value to provided ASDU based on the type of the asdu object.
        /// </summary>
        /// <returns>bool</returns>
        private bool AddAsduObject(ASDU asdu, InformationObjectInfo info)
        {
            // Returns true only when an information object was built and the ASDU accepted it. A
            // null ASDU, a null value, a failed type check or conversion, or an unlisted type ID
            // all return false.
            bool rv = false;

            if (asdu != null)
            {
                InformationObject io = null;
                // Both time tags are built from info.timeStamp for every type, whether or not the
                // chosen type carries one; the short tag keeps only minute, second and
                // millisecond.
                CP24Time2a timeStamp1 = new CP24Time2a(info.timeStamp.Minute, info.timeStamp.Second, info.timeStamp.Millisecond);
                CP56Time2a timeStamp2 = new CP56Time2a(info.timeStamp);
                // The quality descriptor is built from qualityValue and passed to every
                // quality-bearing type.
                QualityDescriptor quality = new QualityDescriptor(info.qualityValue);

                switch (info.typeId)
                {
                    // SIQ - single-point information with quality discriptor
                    case TypeID.M_SP_NA_1: // packed single-point information
                    case TypeID.M_SP_TA_1: // single-point information with CP24Time2a time tag
                    case TypeID.M_SP_TB_1: // single-point information with CP56Time2a time tag
                    {
                        if (info.value != null)
                        {
                            // Only values the checker accepts as boolean are used; any other value
                            // leaves io null.
                            if (SydefenValueChecker.IsBoolean(info.value))
                            {
                                bool? value = SydefenValueConverter.ConvertToBoolean(info.value);

                                if (value != null)
                                {
                                    if (info.typeId == TypeID.M_SP_NA_1)
                                        io = new SinglePointInformation(info.ioa, (bool)value, quality);

                                    else if (info.typeId == TypeID.M_SP_TA_1)
                                        io = new SinglePointWithCP24Time2a(info.ioa, (bool)value, quality, timeStamp1);

                                    else if (info.typeId == TypeID.M_SP_TB_1)
                                        io = new SinglePointWithCP56Time2a(info.ioa, (bool)value, quality, timeStamp2);
                                }
                            }
                        }
                        break;
                    }



                    // DIQ - double-point information with quality discriptor
                    case TypeID.M_DP_NA_1: // double point information
                    case TypeID.M_DP_TA_1: // double point information with CP24Time2a time tag
                    case TypeID.M_DP_TB_1: // double point information with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsUnsignedInteger(info.value))
                                {
                                    // The unsigned value is widened to UInt64 for the range check.
                                    // The value must be 0..3 to map to a DoublePointValue.
                                    if (Convert.ToUInt64(info.value) <= 3)
                                    {
                                        // Example: a value of 2 passes the range check and becomes
                                        // DoublePointValue 2 through the int cast.
                                        byte? value = SydefenValueConverter.ConvertToByteDotNetType(info.value);

                                        if (value.HasValue)
                                        {
                                            if (info.typeId == TypeID.M_DP_NA_1)
                                                io = new DoublePointInformation(info.ioa, (DoublePointValue)(int)value.Value, quality);

                                            else if (info.typeId == TypeID.M_DP_TA_1)
                                                io = new DoublePointWithCP24Time2a(info.ioa, (DoublePointValue)(int)value.Value, quality, timeStamp1);

                                            else if (info.typeId == TypeID.M_DP_TB_1)
                                                io = new DoublePointWithCP56Time2a(info.ioa, (DoublePointValue)(int)value.Value, quality, timeStamp2);
                                        }
                                    }
                                }
                            }
                            break;
                        }



                    // VTI - value with transient state indication
                    case TypeID.M_ST_NA_1: // step position information
                    case TypeID.M_ST_TA_1: // step position information with CP24Time2a time tag
                    case TypeID.M_ST_TB_1: // step position information with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    int? value = SydefenValueConverter.ConvertToInt32(info.value);

                                    if (value != null)
                                    {
                                        // Step position is always sent with the transient flag
                                        // false.
                                        if (info.typeId == TypeID.M_ST_NA_1)
                                            io = new StepPositionInformation(info.ioa, (int)value, false, quality);

                                        else if (info.typeId == TypeID.M_ST_TA_1)
                                            io = new StepPositionWithCP24Time2a(info.ioa, (int)value, false, quality, timeStamp1);

                                        else if (info.typeId == TypeID.M_ST_TB_1)
                                            io = new StepPositionWithCP56Time2a(info.ioa, (int)value, false, quality, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }



                    // NVA - normalized value
                    case TypeID.M_ME_NA_1: // normalized value
                    case TypeID.M_ME_TA_1: // normalized value with CP24Time2a time tag
                    case TypeID.M_ME_TD_1:  //// measured value, normalized value with CP56Time2a time tag
                    case TypeID.M_ME_ND_1:  // measured value, normalized value without quality descriptor
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    double? value = SydefenValueConverter.ConvertToDoubleDotNetType(info.value);

                                    if (value != null)
                                    {
                                        // The converted double is narrowed to float. M_ME_ND_1
                                        // carries no quality descriptor, so quality is not passed
                                        // for it.
                                        if (info.typeId == TypeID.M_ME_NA_1)
                                            io = new MeasuredValueNormalized(info.ioa, (float)(double)value, quality);

                                        else if (info.typeId == TypeID.M_ME_ND_1)
                                            io = new MeasuredValueNormalizedWithoutQuality(info.ioa, (float)(double)value);

                                        else if (info.typeId == TypeID.M_ME_TA_1)
                                            io = new MeasuredValueNormalizedWithCP24Time2a(info.ioa, (float)(double)value, quality, timeStamp1);

                                        else if (info.typeId == TypeID.M_ME_TD_1)
                                            io = new MeasuredValueNormalizedWithCP56Time2a(info.ioa, (float)(double)value, quality, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }


                    // SVA - scaled value
                    case TypeID.M_ME_NB_1: // scaled value
                    case TypeID.M_ME_TB_1: // scaled value with CP24Time2a time tag
                    case TypeID.M_ME_TE_1: // scaled measured value with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    int? value = SydefenValueConverter.ConvertToInt32(info.value);

                                    if (value != null)
                                    {
                                        if (info.typeId == TypeID.M_ME_NB_1)
                                            io = new MeasuredValueScaled(info.ioa, (int)value, quality);

                                        else if (info.typeId == TypeID.M_ME_TB_1)
                                            io = new MeasuredValueScaledWithCP24Time2a(info.ioa, (int)value, quality, timeStamp1);

                                        else if (info.typeId == TypeID.M_ME_TE_1)
                                            io = new MeasuredValueScaledWithCP56Time2a(info.ioa, (int)value, quality, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }



                    // R - value with reference to 100 %
                    case TypeID.M_ME_NC_1: // short floating-point number
                    case TypeID.M_ME_TC_1: // short floating-point number with CP24Time2a time tag
                    case TypeID.M_ME_TF_1: // short floating-point number with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    double? value = SydefenValueConverter.ConvertToDouble(info.value);

                                    if (value != null)
                                    {
                                        if (info.typeId == TypeID.M_ME_NC_1)
                                            io = new MeasuredValueShort(info.ioa, (float)(double)value, quality);

                                        else if (info.typeId == TypeID.M_ME_TC_1)
                                            io = new MeasuredValueShortWithCP24Time2a(info.ioa, (float)(double)value, quality, timeStamp1);

                                        else if (info.typeId == TypeID.M_ME_TF_1)
                                            io = new MeasuredValueShortWithCP56Time2a(info.ioa, (float)(double)value, quality, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }


                    // BCR - binary counter reading
                    case TypeID.M_IT_NA_1: // integrated totals
                    case TypeID.M_IT_TA_1: // integrated totals with CP24Time2a time tag
                    case TypeID.M_IT_TB_1: // integrated totals with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    // Counter readings are converted to Int32 before being stored
                                    // in the binary counter reading.
                                    int? value = SydefenValueConverter.ConvertToInt32(info.value);

                                    if (value != null)
                                    {
                                        BinaryCounterReading bcr =  new BinaryCounterReading();
                                        bcr.Value = (int)value;
                                        // Post-increment: the current seqNr goes into the reading
                                        // and the field on info is then advanced, after which the
                                        // host is asked through OnCommand to save sequence
                                        // numbers. This happens for every counter object built,
                                        // even if the ASDU later rejects it.
                                        bcr.SequenceNumber = info.seqNr++;
                                        OnCommand?.Invoke(new CommandEventArgs(Commands.SaveSequenceNumbers));

                                        if (info.typeId == TypeID.M_IT_NA_1)
                                            io = new IntegratedTotals(info.ioa, bcr); 
                                        else if (info.typeId == TypeID.M_IT_TA_1)
                                            io = new IntegratedTotalsWithCP24Time2a(info.ioa, bcr, timeStamp1);
                                        else if (info.typeId == TypeID.M_IT_TB_1)
                                            io = new IntegratedTotalsWithCP56Time2a(info.ioa, bcr, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }


                    // BSI - bit string
                    case TypeID.M_BO_NA_1: // bit string of 32 bit
                    case TypeID.M_BO_TA_1: // bit string of 32 bit with CP24Time2a time tag
                    case TypeID.M_BO_TB_1: // bit string of 32 bit with CP56Time2a time tag
                        {
                            if (info.value != null)
                            {
                                if (SydefenValueChecker.IsNumeric(info.value))
                                {
                                    int? value = SydefenValueConverter.ConvertToInt32(info.value);

                                    if (value != null)
                                    {
                                        // The Int32 is reinterpreted as unsigned, keeping the bit
                                        // pattern: -1 becomes 0xFFFFFFFF.
                                        if (info.typeId == TypeID.M_BO_NA_1)
                                            io = new Bitstring32(info.ioa, (uint)(int)value, quality);

                                        else if (info.typeId == TypeID.M_BO_TA_1)
                                            io = new Bitstring32WithCP24Time2a(info.ioa, (uint)(int)value, quality, timeStamp1);

                                        else if (info.typeId == TypeID.M_BO_TB_1)
                                            io = new Bitstring32WithCP56Time2a(info.ioa, (uint)(int)value, quality, timeStamp2);
                                    }
                                }
                            }
                            break;
                        }


                    // A read command object carries only the IOA; the value is not checked.
                    case TypeID.C_RD_NA_1: // read command
                        {
                            io = new ReadCommand(info.ioa);
                        }
                        break;

    
                    // Types not listed here produce no object, so AddAsduObject returns false for
                    // them.
                    default: // add other / unknown TypeId
                        break;
                }

                if(io != null)
                {
                    rv = asdu.AddInformationObject(io);
                }
            }

            return rv;
        }

        #endregion Additional functions

        // ------------------------------------------------------------------------
        #region IEC60870 handler

        private bool iec60870Handler_ConnectionRequest(object parameter, IPAddress ipAddress)
        {
            // Accepts or refuses a TCP client. An empty or null allow list admits everyone;
            // otherwise the address text must appear in the list. An accepted client clears the
            // warning latch and resets the communication timestamp, so the next timer tick
            // measures from now.
            if ((AllowedClientIps == null) || (AllowedClientIps.Count == 0))    // If no list of allowed ips is set, allow all clients
            {
                CommunicationTimeoutWarningSet = false;
                LastCommincationTimeStamp = DateTime.Now;                
                OnConnection?.Invoke(new ConnectionEventArgs() { CommunicationOk = true, Reason = "ConnectionRequest" });
                OnDebug?.Invoke(new DebugEventArgs() { message = string.Format("Connection from ip {0}", ipAddress) });
                return true;
            }
            else if (AllowedClientIps.Contains(ipAddress.ToString()))
            {
                CommunicationTimeoutWarningSet = false;
                LastCommincationTimeStamp = DateTime.Now;
                OnConnection?.Invoke(new ConnectionEventArgs() { CommunicationOk = true, Reason = "ConnectionRequest" });
                OnDebug?.Invoke(new DebugEventArgs() { message = string.Format("Connection from ip {0}", ipAddress) });
                return true;
            }
            else
            {
                // A refused client only produces a debug message; no OnConnection event is raised.
                OnDebug?.Invoke(new DebugEventArgs() { message = string.Format("Connection refused for ip {0}", ipAddress) });
                return false;
            }
        }

        /// <summary>
        /// Logs the request, forwards qrp and the ASDU to the host as a ResetProcess command, and
        /// returns true to the library as handled.
        /// </summary>
        private bool iec60870Handler_ResetProcess(object parameter, IMasterConnection connection, ASDU asdu, byte qrp)
        {
            LastCommincationTimeStamp = DateTime.Now;

            // The ASDU's bytes are formatted as space-separated hex for the debug message, or as
            // null when no encoding is available.
            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";
            SendDebugEvent(string.Format("Reset Process command received. COT={0} Type={1} qrp={2}, data={3}", asdu.Cot, asdu.TypeId, qrp, data), false);
            
            OnCommand?.Invoke(new CommandEventArgs(Commands.ResetProcess, asdu, qrp));

            return true;
        }

        /// <summary>
        /// Only logs the request. Returning false reports it to the library as not handled, and no
        /// command reaches the host.
        /// </summary>
        private bool iec60870Handler_DelayAcquisition(object parameter, IMasterConnection connection, ASDU asdu, CP16Time2a delayTime)
        {
            LastCommincationTimeStamp = DateTime.Now;

            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";
            SendDebugEvent(string.Format("Delay Acquisition command received (ignored in the moment). COT={0} Type={1} delay={2}, data={3}", asdu.Cot, asdu.TypeId, delayTime, data), true);

            return false;
        }

        /// <summary>
        /// The new time is not applied here; it is passed to the host as a ClockSync command, and
        /// true is returned to the library.
        /// </summary>
        private bool iec60870Handler_ClockSync(object parameter, IMasterConnection connection, ASDU asdu, CP56Time2a newTime)
        {
            LastCommincationTimeStamp = DateTime.Now;

            String data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";
            SendDebugEvent(string.Format("Clock Sync command received. COT={0} Type={1} time={2}, data={3}", asdu.Cot, asdu.TypeId, newTime, data), false);

            OnCommand?.Invoke(new CommandEventArgs(Commands.ClockSync, asdu, newTime));

            return true;
        }

        /// <summary>
        /// Answers a counter interrogation in this order: confirm if activated, send the matching
        /// counter objects directly to the requester, terminate if activated, then notify the host
        /// about freeze or reset.
        /// </summary>
        private bool iec60870Handler_CounterInterrogation(object parameter, IMasterConnection connection, ASDU asdu, byte qoi)
        {
            LastCommincationTimeStamp = DateTime.Now;

            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";
            SendDebugEvent(string.Format("Counter Interrogation request for group {0}. COT was {1}, data={2}", qoi, asdu.Cot, data), true);

            // The top two bits of qoi select the freeze mode. Example: qoi 0x45 gives qcc_rqt 1,
            // so freeze is true and request_only false; qoi 0xC5 gives 3, so only the reset branch
            // applies.
            byte qcc_rqt = (byte)((qoi & 0xC0) >> 6);
            bool freeze = ((qcc_rqt == 0x01) || (qcc_rqt == 0x02));
            bool request_only = ((qcc_rqt == 0x02) || (qcc_rqt == 0x03));

            // FreezeCounters is set while the counters are sent and cleared again below, whatever
            // the outcome.
            if (freeze)
                FreezeCounters = true;

            {
                // Confirmation and termination are only sent for ACTIVATION requests; other causes
                // get just the data.
                bool asduActive = (asdu.Cot == CauseOfTransmission.ACTIVATION);

                if (asduActive)
                    connection.SendACT_CON(asdu, false);

                if (asdu.TypeId == lib60870.CS101.TypeID.C_CI_NA_1)
                {
                    // The test uses the whole qoi byte. 5 means all counter groups (group -1), 1
                    // to 4 and 6 to 63 select that group number, and any value of 64 or more, with
                    // either top bit set, sends no counter objects.
                    if (((qoi >= 1) && (qoi <= 4)) || (qoi == 5) || ((qoi >= 6) && (qoi <= 63)))
                    {
                        int group = ((qoi == 5) ? -1 : qoi);

                        // Unlike the periodic pass, sequence groups are walked in dictionary order
                        // here. counterOnly limits the objects to counters filtered by
                        // CounterGroup.
                        foreach (TypeID type in this._GroupedAsduObjects.Keys)
                        {
                            foreach (int sequenceId in this._GroupedAsduObjects[type].Keys)
                            {
                                SendOrEnqueueObjects(CauseOfTransmission.INTERROGATED_BY_STATION, asdu.Oa, _Connection.CommonAddress, type, sequenceId, PRIO_HIGH, DIRECT_SEND, connection, group, true);
                                SendOrEnqueueObjects(CauseOfTransmission.INTERROGATED_BY_STATION, asdu.Oa, _Connection.CommonAddress, type, sequenceId, PRIO_NORM, DIRECT_SEND, connection, group, true);
                            }
                        }
                    }
                }

                if (asduActive)
                    connection.SendACT_TERM(asdu);      // Have to be send even when interrogation failed

                // Cleared unconditionally after the response, before the host is told.
                FreezeCounters = false;
                if (freeze)
                    OnCommand?.Invoke(new CommandEventArgs(Commands.UnfreezeCounters, asdu));
                // request_only passes the low six bits of qoi with the ResetCounters command; for
                // example, qoi 0xC5 passes 5.
                if (request_only)
                    OnCommand?.Invoke(new CommandEventArgs(Commands.ResetCounters, asdu, (byte)(qoi & 0x3F)));
            }

            return true;
        }

        /// <summary>
        /// Answers a station or group interrogation in the same confirm, send-directly, terminate
        /// order as the counter handler. It does not set counterOnly, so every channel type is
        /// included.
        /// </summary>
        private bool iec60870Handler_Interrogation(object parameter, IMasterConnection connection, ASDU asdu, byte qoi)
        {
            LastCommincationTimeStamp = DateTime.Now;

            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";
            SendDebugEvent(string.Format("Interrogation request for group {0}. COT was {1}, data={2}", qoi, asdu.Cot, data), true);

            bool asduActive = (asdu.Cot == CauseOfTransmission.ACTIVATION);

            if (asduActive)
                connection.SendACT_CON(asdu, false);

            if (asdu.TypeId == lib60870.CS101.TypeID.C_IC_NA_1)
            {
                // qoi 20 is the station interrogation and becomes group -1, meaning no group
                // filter. 21 to 36 map to groups 1 to 16, so qoi 23 selects channels with
                // InterrogationGroup 3. Any other qoi gets only confirmation and termination.
                if ((qoi == 20) || ((qoi >= 21) && (qoi <= 36)))
                {
                    int group = ((qoi == 20) ? -1 : qoi - 20);

                    foreach (TypeID type in this._GroupedAsduObjects.Keys)
                    {
                        foreach (int sequenceId in this._GroupedAsduObjects[type].Keys)
                        {
                            SendOrEnqueueObjects(CauseOfTransmission.INTERROGATED_BY_STATION, asdu.Oa, _Connection.CommonAddress, type, sequenceId, PRIO_HIGH, DIRECT_SEND, connection, group);
                            SendOrEnqueueObjects(CauseOfTransmission.INTERROGATED_BY_STATION, asdu.Oa, _Connection.CommonAddress, type, sequenceId, PRIO_NORM, DIRECT_SEND, connection, group);
                        }
                    }
                }
            }

            if (asduActive)
                connection.SendACT_TERM(asdu);      // Have to be send even when interrogation failed

            return true;
        }

        /// <summary>
        /// Copies messageSize bytes of an outgoing frame into a fresh array for OnRawData. Any
        /// exception, including one from the host callback, is swallowed, and true is returned.
        /// </summary>
        private bool iec60870Handler_SentRawMessageHandler(object parameter, byte[] message, int messageSize)
        {
            try
            {
                byte[] byteMsg = new byte[messageSize];

                // When the size is zero or larger than the buffer, no bytes are copied and the
                // array stays zero-filled.
                if ((messageSize > 0) && (messageSize <= message.Length))
                    Array.Copy(message, byteMsg, messageSize);

                OnRawData?.Invoke(new RawDataEventArgs(byteMsg));
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Same copy for received frames, with the received flag set in the event. This handler has
        /// no try block, so an exception from OnRawData reaches the library.
        /// </summary>
        private bool iec60870Handler_ReceivedRawMessageHandler(object parameter, byte[] message, int messageSize)
        {
            byte[] byteMsg = new byte[messageSize];

            if (messageSize <= message.Length)
            {
                Array.Copy(message, byteMsg, messageSize);
            }

            OnRawData?.Invoke(new RawDataEventArgs(byteMsg, true));

            return true;
        }

        /// <summary>
        /// Refreshes the timestamp, logs the read request and forwards it with its IOA to OnRead.
        /// No reply is sent here; the host can answer through the passed connection.
        /// </summary>
        private bool iec60870Handler_Read(object parameter, IMasterConnection connection, ASDU asdu, int ioa)
        {
            LastCommincationTimeStamp = DateTime.Now;

            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";

            SendDebugEvent(string.Format("Read command received. COT={0} Type={1} IOA={2}, data={3}", asdu.Cot, asdu.TypeId, ioa, data), true);
            SendReadEvent(connection, asdu, ioa);

            return true;
        }

        /// <summary>
        /// Catch-all for ASDUs without a dedicated handler. It always returns true, reporting each
        /// one as handled, so the host confirms or rejects commands itself, for example with
        /// SendActivationConfirmation.
        /// </summary>
        private bool iec60870Handler_Asdu(object parameter, IMasterConnection connection, ASDU asdu)
        {
            LastCommincationTimeStamp = DateTime.Now;

            string data = (asdu.AsByteArray() != null) ? string.Join(" ", asdu.AsByteArray().Select(b => string.Format("0x{0:X2}", b))) : "null";

            SendDebugEvent(string.Format("ASDU received. COT={0} Type={1}, data={2}", asdu.Cot, asdu.TypeId, data), true);
            SendAsduEvent(connection, asdu);

            return true;
        }

        private void SendAsduEvent(IMasterConnection connection, ASDU asdu)
        {
            OnAsdu?.Invoke(new AsduEventArgs() { asdu = asdu, conenction = connection });
        }

        private void SendReadEvent(IMasterConnection connection, ASDU asdu, int ioa)
        {
            OnRead?.Invoke(new ReadEventArgs() { asdu = asdu, conenction = connection, ioa = ioa });
        }

        /// <summary>
        /// verboseOnly reaches the host as the verbose flag: request dumps use true, while errors
        /// and state changes use false.
        /// </summary>
        private void SendDebugEvent(string message, bool verboseOnly)
        {
            OnDebug?.Invoke(new DebugEventArgs() { message = message, verbose = verboseOnly });
        }

        /// <summary>
        /// Sends a positive or negative activation confirmation for a command the host handled. A
        /// null connection does nothing, and an exception is only logged.
        /// </summary>
        public void SendActivationConfirmation(IMasterConnection connection, ASDU asdu, bool negative)
        {
            try
            {
                if (connection != null)
                {
                    connection.SendACT_CON(asdu, negative);
                }
            }
            catch (Exception ex)
            {
                SendDebugEvent("SendAsduConfirmation() Exception: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Builds a new ACTIVATION_TERMINATION ASDU with the original OA and CA and the given
        /// object. It is sent only if the object was accepted and a connection is present;
        /// exceptions are logged, not thrown.
        /// </summary>
        public void SendActivationTermination(IMasterConnection connection, ASDU originalAsdu, InformationObject informationObject, bool negative)
        {
            try
            {
                ASDU commandAsdu = new ASDU(_AppLayerParams, CauseOfTransmission.ACTIVATION_TERMINATION, false, negative, originalAsdu.Oa, originalAsdu.Ca, false);

                if (commandAsdu.AddInformationObject(informationObject))
                {
                    if (connection != null)
                    {
                        connection.SendACT_TERM(commandAsdu);
                    }
                }
            }
            catch (Exception ex)
            {
                SendDebugEvent("SendAsduTermination() Exception: " + ex.Message, false);
            }
        }

        #endregion IEC60870 handler
    }
}
