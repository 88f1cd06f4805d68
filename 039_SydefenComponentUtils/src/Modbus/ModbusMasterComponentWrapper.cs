/*
 * Runs a Modbus master connection for one component instance. The constructor copies the options
 * and builds the grouped read blocks from the channel list. Init opens the link on a background
 * task and starts a low-priority update thread. That thread wakes every 50 ms; when a cyclic delay
 * has passed, a manual flag is set or writes are queued, it reconnects if needed, reads blocks
 * through UpdateChannels and drains the write queue. Values, traffic, processing times and
 * connection, ping and per-device states go out through the public delegates. A static map of
 * instance ids per component lets a newer instance make an older update thread stop itself.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Holds at most one ModbusMasterWrapper at a time in _Modbus; ModbusOpen always disposes the
    /// previous one before creating a new one, and ModbusClose nulls it.
    /// </summary>
    public class ModbusMasterComponentWrapper
    {
        #region "Varaiables and constants"
        /// <summary>
        /// The delegates below are set by the owner. Every raise in this class goes through a
        /// null-conditional call, so a delegate left null just drops those notifications.
        /// </summary>
        public DebugEventReceivedDelegate OnDebug = null;

        public ModbusConnectionEventArgsEventReceivedDelegate OnConnection = null;

        public ProcessingFlagsEventReceivedDelegate OnProcessing = null;

        public TrafficEventReceivedDelegate OnTraffic = null;

        public UpdateRegisterEventReceivedDelegate OnUpdateRegister = null;

        public SendDataToDriverConnectionEventReceivedDelegate OnSendDataToDriverConnection;

        // General variables
        private Sydefen.Definitions.Modbus.Connection _Connection;
        /// <summary>
        /// Overwritten by options.Timeout in the constructor and passed to every new
        /// ModbusMasterWrapper in ModbusOpen.
        /// </summary>
        private int Timeout = 1000;
        private bool UseLegacy = false;

        /// <summary>
        /// Replaced on each ModbusOpen and set to null by ModbusClose. Read and write calls
        /// elsewhere use it without ModbusLock, and some of them check it for null first.
        /// </summary>
        private ModbusMasterWrapper _Modbus = null;
        /// <summary>
        /// Held while the wrapper is created, opened, closed, disposed or asked for serial port
        /// names, so these steps never overlap.
        /// </summary>
        private object ModbusLock = new object();
        /// <summary>
        /// Set from the Open result, cleared when the initial read fails, updated by the wrapper's
        /// connection events and forced to false at the end of every ModbusClose.
        /// </summary>
        private bool _Connected = false;
        private string Name = "";

        // update thread variables
        private System.Collections.Generic.List<ModbusChannel> Channels = null;
        /// <summary>
        /// Filled by SendAllValidChannels, WriteBlock and the helper HandleWriteRequest (passed by
        /// ref), and drained by PerformAssynchronousWriteRequests. Each enqueue and dequeue locks
        /// the queue itself.
        /// </summary>
        private Queue<ModbusWriteRequest> _WriteRequests = new Queue<ModbusWriteRequest>();

        private Thread _UpdateThread = null;
        /// <summary>
        /// Set by Close, or by the update thread itself when its instance id is no longer the
        /// current one for the component. The read, write and ping loops check it to stop early.
        /// </summary>
        private volatile bool _StopRequested = false;
        /// <summary>
        /// True only while UpdateThreadFunction is running; Close polls it to decide whether to
        /// wait or abort.
        /// </summary>
        private volatile bool _UpdateThreadWorking = false;
        /// <summary>
        /// AutoDisconnect state: true after the link was closed at the end of an active pass, so
        /// the next pass opens it again before any traffic.
        /// </summary>
        private bool _TemporaryDisconnected = false;

        /// <summary>
        /// The delay fields are in seconds: the update thread multiplies them by 1000 before
        /// comparing them with Environment.TickCount values.
        /// </summary>
        public volatile bool CyclicUpdate = false;
        public volatile bool CyclicSend = false;
        public volatile int CyclicUpdateDelay;
        public volatile int CyclicSendDelay;
        /// <summary>
        /// One-shot requests cleared by the update thread. DelayTimer_Elapsed sets
        /// ManualChannelSendRequested, and the owner can set either flag.
        /// </summary>
        public volatile bool ManualChannelReadRequested = false;
        public volatile bool ManualChannelSendRequested = false;
        /// <summary>
        /// Serializes whole passes over the write queue. The lock is re-entrant, so the nested
        /// calls from UpdateChannels and WriteBlock on the same thread do not block.
        /// </summary>
        private object lockWrite = new object();

        /// <summary>
        /// The constructor replaces this with the caller's list reference. Only device ids in it
        /// are read or written; queued requests for other devices are dequeued and dropped.
        /// </summary>
        public List<int> ActivatedDevices = new List<int>();

        /// <summary>
        /// List of all devices (for device states)
        /// </summary>
        public List<int> AllDevices = new List<int>();

        /// <summary>
        /// All errorneous devices (devices where one or more registers where not successfully red)
        /// </summary>
        private List<int> ErrorneousDevices = new List<int>();

        /// <summary>
        /// Set when a device enters or leaves the active error state; it makes UpdateDeviceStates
        /// send the erroneous-devices summary once.
        /// </summary>
        private bool errorInfoUpdateRequired = false;
        /// <summary>
        /// Holds each device for which at least one block read was attempted. Ids are only ever
        /// added in this class. While it is still empty, a ping change can trigger a reopen.
        /// </summary>
        private List<int> AtLeastOneRegisterShouldBeRead = new List<int>();
        /// <summary>
        /// Per device, the number of consecutive update passes without any successful block. It is
        /// capped at the failure threshold and removed after a pass with a success.
        /// </summary>
        private Dictionary<int, int> DeviceErrorCounters = new Dictionary<int, int>();
        /// <summary>
        /// True after every ModbusOpen; the next UpdateDeviceStates then uses a threshold of 1 and
        /// reports the state and warning of every device.
        /// </summary>
        private bool initDeviceStates = true;
        /// <summary>
        /// Devices whose error counter reached the threshold; they have been reported with
        /// DeviceState false and, where configured, their outputs set to null.
        /// </summary>
        private List<int> DevicesInActiveErrorState = new List<int>();

        // options
        private bool _AutoDisconnect = false;
        private bool _UseBlockWrite = false;
        private bool _UseBlockRead = false;
        /// <summary>
        /// Upper limit handed to the block builder for both read and write blocks.
        /// </summary>
        private int _MaxBlockSize;
        private bool _GatewayConnectionUsed = false;
        private bool _OnlyConnectedRegisters = false;
        private bool _ImmediateSendOnChange = false;
        /// <summary>
        /// Number of consecutive failed update passes before a device is put into the error state.
        /// It is replaced by 1 on the first pass after each open.
        /// </summary>
        private int _NumberOfErrorsBeforeFailure = 1;
        /// <summary>
        /// When true, each block read gets one extra attempt after a failure (see
        /// RequestBlockWithRetry).
        /// </summary>
        private bool _RetryRead = false;

        /// <summary>
        /// this is used to ping the the modbus server ip address and send a status message as channel with ping result
        /// </summary>
        private Ping Pinger;

        /// <summary>
        /// this is the timer that triggers the ping every in defined intervalls (inf option)
        /// </summary>
        private System.Timers.Timer PingCheckTimer;

        /// <summary>
        /// this is the id of the component - needed to stop threads of disposed component instances
        /// </summary>
        private uint ComponentId;

        /// <summary>
        /// All data blocks for each device for reading (initial and update reading)
        /// </summary>
        private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> ReadBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();
        /// <summary>
        /// Built like ReadBlocks but with the last builder argument false. It is used for the read
        /// right after each connect, while ReadBlocks is used for cyclic and manual reads.
        /// </summary>
        private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> ReadBlocks_WithStatic = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();

        /// <summary>
        /// All data blocks for each device for writing
        /// </summary>
        private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> WriteBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();

        /// <summary>
        /// the id of a specific component instance (can change over script control / restart)
        /// used to handle ping timer and update task of dispecifc restarts of the modbus driver component
        /// </summary>
        private int InstanceID = -1;

        /// <summary>
        /// the id of a specific modbus wrapper instance used to prevend that a restart of component / connection results in double reaction o the component
        /// </summary>
        private int ModbusWrapperInstanceId = -1;
        /// <summary>
        /// Set true by ModbusOpen and cleared after the first activated device has been processed
        /// in UpdateChannels. Its value is passed on as firstUpdate to UpdateRegisterValue.
        /// </summary>
        private bool FirstUpdate = true;
        /// <summary>
        /// Snapshot of ErrorneousDevices taken at the start of each read pass, used to send a
        /// warning only for devices whose erroneous flag changed.
        /// </summary>
        private List<int> OldErrorDevices = new List<int>();

        /// <summary>
        /// One-shot after Init sets AutoReset to false: each Start fires once after 100 ms and sets
        /// ManualChannelSendRequested.
        /// </summary>
        private System.Timers.Timer delayTimer = new System.Timers.Timer(100);

        /// <summary>
        /// this is used to handle instance id known by all instances per component id
        /// </summary>
        public static Dictionary<uint, int> CurrentInstanceIdPerComponent = new Dictionary<uint, int>();

        /// <summary>
        /// Last reported ping outcome. It starts false, so a first ping that fails raises no event.
        /// </summary>
        private bool LastPingResult = false;
        /// <summary>
        /// Set after the disconnected state has been reported, so repeated failed reopens do not
        /// resend it; a successful connect clears it.
        /// </summary>
        private bool ErrorSend = false;

        #endregion

        #region "Constructor, InitAndOpen, CloseAndCleanup Functions"

        /// <summary>
        /// ctor of wrapper (called from Parse functions of connection objects)
        /// notes: 
        /// 	- definition name of connection was handdled in configuration or old channel list parse function
        /// 	- always parsed options are retrieved by connection object
        /// </summary>
        public ModbusMasterComponentWrapper(Connection connection, Options options, System.Collections.Generic.List<ModbusChannel> channels, ref System.Collections.Generic.List<int> activatedDevices, bool gatewayConnectionUsed, uint componentId, string componentName, int instanceId)
        {
            // The constructor neither opens the link nor starts threads; Init must be called for
            // that.
            this._Connection = connection;
            Name = componentName;
            ComponentId = componentId;
            InstanceID = instanceId;

            // The list is kept by reference, so channel objects changed by the owner are seen by
            // later reads and writes.
            this.Channels = channels;
            ActivatedDevices = activatedDevices;

            // Registers this instance as the current one for its component. A later constructor
            // with the same componentId overwrites the entry, and the older instance's update
            // thread then stops itself on its next pass.
            lock (CurrentInstanceIdPerComponent)
            {
                try
                {
                    if (!CurrentInstanceIdPerComponent.ContainsKey(componentId))
                    {
                        CurrentInstanceIdPerComponent.Add(componentId, instanceId);
                    }
                    else
                    {
                        CurrentInstanceIdPerComponent[componentId] = instanceId;
                    }
                }
                catch { }
            }

            System.Collections.Generic.List<ModbusChannel> tempChannels;

            // Clears stored values and collects each distinct DeviceID once. Example: channels on
            // devices 1, 1 and 3 give AllDevices {1, 3}.
            foreach (ModbusChannel channel in channels)
            {
                channel.LastValue = null;
                if (!AllDevices.Contains((int)channel.DeviceID))
                {
                    AllDevices.Add((int)channel.DeviceID);
                }
            }
            
            // Options are copied once; changing the Options object later has no effect on this
            // instance.
            this.UseLegacy = options.UseLegacy;
            this.Timeout = options.Timeout;
            this._ImmediateSendOnChange = options.ImmediateSendOnChange;
            this._NumberOfErrorsBeforeFailure = options.NumberOfErrorsBeforeFailure;
            this._UseBlockWrite = options.UseBlockWrite;
            this._AutoDisconnect = options.AutoDisconnect;
            this._UseBlockRead = options.UseBlockRead;
            this._OnlyConnectedRegisters = options.OnlyConnected;
            this._MaxBlockSize = options.MaxBlockSize;
            this._RetryRead = options.RetryRead;

            this._GatewayConnectionUsed = gatewayConnectionUsed;

            // The pauses are in seconds; for example, CyclicUpdatePause 5 makes the thread read
            // about every 5000 ms.
            this.CyclicUpdate = options.CyclicUpdate;
            this.CyclicUpdateDelay = options.CyclicUpdatePause;
            this.CyclicSend = options.CyclicWrite;
            this.CyclicSendDelay = options.CyclicWritePause;

            // Selects channels with the second argument true; PrepareWriteBlocks selects with
            // false for the write side.
            tempChannels = ModbusWrapperHelperFunctions.GetChannelList(Channels, true);
            // Both read block sets come from the same channels and settings and differ only in the
            // final argument.
            this.ReadBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(tempChannels, true, _OnlyConnectedRegisters, _UseBlockRead, this._MaxBlockSize, gatewayConnectionUsed, true);
            this.ReadBlocks_WithStatic = ModbusWrapperHelperFunctions.PrepareBlockRequests(tempChannels, true, _OnlyConnectedRegisters, _UseBlockRead, this._MaxBlockSize, gatewayConnectionUsed, false);
        }

        /// <summary>
        /// opens and prepare modbus master wrapper (called from component cleanup())
        /// notes: 
        /// 	- definition name of connection was handdled in configuration or old channel list parse function
        /// 	- always parsed options are retrieved by connection object
        /// </summary>
        public void Init()
        {
            // Resets each channel so a restart does not reuse values from an earlier run.
            foreach (ModbusChannel channel in Channels)
            {
                channel.LastValue = null;

                // reset field used for bit access read access
                channel.bitAccessWriteMasks = null;
                channel.bitAccessWriteValues = null;
                // One slot per register index, so WriteHoldingRegisterBits requests can read
                // bitAccessWriteMasks[i] and bitAccessWriteValues[i] for i below channel.Count.
                channel.bitAccessWriteMasks = new ushort[channel.Count];
                channel.bitAccessWriteValues = new ushort[channel.Count];
            }

            // Drops writes left over from a previous run before the thread starts again.
            _WriteRequests.Clear();

            // Ping checks exist only for TCP connections with TcpUdp_PingCheck enabled. One ping
            // is sent at once, then the timer repeats it.
            if (this._Connection.ConnectionType == ConnectionTypes.TCP)
            {
                // start pin timer for tcp connections
                if (this._Connection.TcpUdp_PingCheck)
                {
                    // The Ping object is created once and reused across Init calls until Close
                    // disposes it.
                    if (Pinger == null)
                    {
                        Pinger = new Ping();
                        Pinger.PingCompleted += _Pinger_PingCompleted;
                        Pinger.SendAsync(this._Connection.TcpUdp_IpAddress, null);
                    }

                    if (PingCheckTimer == null)
                    {
                        // The interval is in seconds; for example, 5 gives a 5000 ms timer.
                        PingCheckTimer = new System.Timers.Timer(this._Connection.TcpUdp_PingCheckInterval * 1000);
                        PingCheckTimer.Elapsed += PingCheckTimer_Elapsed;
                        PingCheckTimer.Start();
                    }
                }
            }

            // Opening includes a close with a 500 ms wait and the initial read, so it runs on a
            // pool task and Init returns at once.
            Task task = Task.Factory.StartNew(() =>
            {
                ModbusOpen("InitModbus()");

                // A thread is created only if none exists; Close sets the field back to null so a
                // later Init can start a new one.
                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction);
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }

                // The handler is attached here, after the open, so a delayed send cannot fire
                // before the thread exists.
                delayTimer.AutoReset = false;
                delayTimer.Elapsed += DelayTimer_Elapsed;
                // Reports the state reached after the open and the initial read.
                OnConnection?.Invoke(new ModbusConnectionEventArgs() { Connected = _Connected });
            });
        }

        /// <summary>
        /// send ping to modbus server ip address
        /// </summary>
        private void PingCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Once stop is requested, the timer stops itself on its next tick instead of pinging.
            if (_StopRequested)
            {
                PingCheckTimer?.Stop();
                return;
            }

            try
            {
                if (Pinger != null)
                {
                    // Ping allows only one asynchronous request at a time, so any pending request
                    // is cancelled before a new one is sent.
                    Pinger.SendAsyncCancel();
                    Pinger.SendAsync(this._Connection.TcpUdp_IpAddress, null);
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error("ModbusMasterWrapper_PingCheckTimer_Elapsed() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// handles the result received after async ping to modbus server
        /// </summary>
        private void _Pinger_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            // A failed, cancelled or missing reply, or an exception while reading it, counts as a
            // failed ping.
            bool currentPing = false;

            try
            {
                if (e != null && e.Reply != null)
                {
                    if (e.Reply.Status == System.Net.NetworkInformation.IPStatus.Success) currentPing = true;
                    string state = e.Reply.Status.ToString();
                }
            }
            catch (Exception ex)
            {
            }

            // Only changes are reported. Example: results true, true, false raise events on the
            // first true and on the false only.
            if (currentPing != LastPingResult)
            {
                LastPingResult = currentPing;
                OnConnection?.Invoke(new ModbusConnectionEventArgs() { Ping = currentPing });
            }
        }

        /// <summary>
        /// stops and closes the running modbus master wrapper thread, timers and objects (called from component cleanup())
        /// </summary>
        public void Close(int maxWait, out string error)
        {
            // Set first so the update thread, the ping timer and the read and write loops begin to
            // wind down while the rest of Close runs.
            _StopRequested = true;

            // Releases the instance slot only if it still belongs to this instance, so closing an
            // older instance does not clear the id of a newer one.
            lock (CurrentInstanceIdPerComponent)
            {
                try
                {
                    if (CurrentInstanceIdPerComponent.ContainsKey(ComponentId) && CurrentInstanceIdPerComponent[ComponentId] == InstanceID)
                    {
                        CurrentInstanceIdPerComponent[ComponentId] = 0;
                    }
                }
                catch { }
            }

            error = "";

            // Start of the maxWait budget for the thread wait below.
            int startTick = Environment.TickCount;

            // The handler is detached before Dispose so a tick already queued does not reach this
            // instance.
            if (PingCheckTimer != null)
            {
                try
                {
                    PingCheckTimer.Stop();
                    PingCheckTimer.Elapsed -= PingCheckTimer_Elapsed;
                    PingCheckTimer.Dispose();
                }
                catch
                { }

                PingCheckTimer = null;
            }

            if (Pinger != null)
            {
                try
                {
                    Pinger.PingCompleted -= _Pinger_PingCompleted;
                    Pinger.Dispose();
                }
                catch
                { }

                Pinger = null;
            }

            // Polls every 100 ms until the thread reports it has finished or IsTimeoutEllapsed
            // says maxWait has passed since startTick; for example, maxWait 2000 allows about 20
            // polls.
            while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(startTick, maxWait))
            {
                Thread.Sleep(100);
            }

            // Runs only when the thread is still busy after the wait. Any failure text is returned
            // in error and traced.
            if (_UpdateThreadWorking && _UpdateThread != null)
            {
                try
                {
                    _UpdateThread.Abort();
                }
                catch (Exception ex)
                {
                    error = "Exception aborting still running update thread: " + ex.Message;
                    SimpleTrace.Error("Component CleanUp (" + this.Name + ") " + error);
                }
            }

            // Cleared so a later Init starts a new thread.
            _UpdateThread = null;

            // ModbusLock is already held here, so ModbusClose is called with doNotLock true. That
            // path sends no state events.
            lock (ModbusLock)
            {
                try
                {
                    ModbusClose("CleanUp", true);
                    _Modbus?.Dispose();
                    _Modbus = null;
                }
                catch
                {

                }
            }
        }
        #endregion

        #region "Tools"

        /// <summary>
        /// Call to send a debug message to the DebugEvent
        /// </summary>
        /// <param name="message">Message to send</param>
        /// <param name="trace">Also write the message to debug trace</param>
        /// <param name="verboseOnly">This message requires to enable Verbose</param>
        private void PrintMessageToDebugSp(string message, bool trace = false, bool verboseOnly = false)
        {
            // Only forwards to OnDebug; the Trace and VerboseOnly flags are handled by the
            // receiver.
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, Trace = trace, VerboseOnly = verboseOnly });
        }

        #endregion

        #region "Connect/Disconnect(Control) functions"

        /// <summary>
        /// Handles real opening & state handling of modbus server (modbus layzer) 
        /// </summary>
        private void ModbusOpen(string source)
        {
            string error = "";
            
            // Always tears down the previous wrapper first. doNotSendState keeps the reopen from
            // reporting a disconnect and device failures.
            ModbusClose("ModbusOpen() by " + source, false, true);

            // Makes the next UpdateDeviceStates report all devices again and marks the values read
            // next as first updates.
            this.initDeviceStates = true;
            this.FirstUpdate = true;

            try
            {
                // prepare modbus instance
                lock (ModbusLock)
                {
                    try
                    {
                        // Each wrapper returns a new instance id. _Modbus_OnConnection compares
                        // events against it, so events from wrappers already replaced are ignored.
                        // An exception leaves _Connected false from the ModbusClose above.
                        _Modbus = new ModbusMasterWrapper(this._Connection, this.Timeout, out ModbusWrapperInstanceId, this.UseLegacy, this.Name);
                        _Modbus.OnConnection += _Modbus_OnConnection;
                        _Connected = _Modbus.Open(out error);
                    }
                    catch
                    {
                        
                    }
                }

                // The address text is used only in debug messages.
                string adr = "";
                if (this._Connection.ConnectionType == ConnectionTypes.Serial)
                {
                    adr = this._Connection.Serial_ComPort;
                }
                else
                {
                    adr = this._Connection.TcpUdp_IpAddress + ":" + this._Connection.TcpUdp_Port;
                }

                if (_Connected)
                {
                    ErrorSend = false;
                    OnDebug?.Invoke(new DebugEventArgs() { Message = "Connected to modbus slave/gateway ... try to read registers." });

                    // The initial read uses the blocks with static registers. A true result means
                    // data arrived, and null means no block returned data. UpdateChannels may
                    // itself close the link when every device is in error, which clears _Connected
                    // before the check below.
                    bool? updateChannelResult = UpdateChannels(ReadBlocks_WithStatic, this.FirstUpdate);

                    if (updateChannelResult == true) error = "Initial update succeeded.";
                    else if (updateChannelResult == false) 
                    { 
                        error = "Initial update failed.";
                        _Connected = false; // set connected state -> fire disconnect and prevend write and assinc update
                    }
                    else if (updateChannelResult == null) error = "Initial update unknown (no register was read - check if at least register is connected to a net if using the option \"only read connected registers\").";
                }

                // A successful open is reported every time. A failed one is reported, with every
                // device set to false, only once until the next successful connect.
                if (this._Connected)
                {
                    PrintMessageToDebugSp("Open(" + adr + ") -> " + error);
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { Connected = true });
                }
                else if (!ErrorSend)
                {
                    // Reached on every failed open until the next success, because
                    // CheckAndReenableConnection retries on every active pass of the update
                    // thread.
                    PrintMessageToDebugSp("Open(" + adr + ") -> " + error);
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { Connected = false });

                    foreach (int devId in this.AllDevices)
                    {
                        OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = devId, SetDeviceState = true, DeviceState = false });
                    }

                    this.ErrorSend = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles real closing & state handling of modbus server (modbus layzer) 
        /// </summary>
        private void ModbusClose(string source, bool doNotLock = false, bool doNotSendState = false)
        {
            // doNotLock is for callers that already hold ModbusLock (Close). That branch only
            // disposes the wrapper and sends no events.
            if (doNotLock)
            {
                try
                {
                    if (_Modbus != null)
                    {
                        // The handler is removed before Close so the closing wrapper's own
                        // disconnect event does not reach _Modbus_OnConnection.
                        _Modbus.OnConnection -= _Modbus_OnConnection;
                        _Modbus.Close(true);

                        // Wait for thread to be closed
                        Thread.Sleep(500);

                        _Modbus.Dispose();
                        _Modbus = null;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else { 
                // Normal path: the wrapper is released under the lock, then the state events
                // follow outside it.
                lock (ModbusLock)
                {
                    try
                    {
                        if (_Modbus != null)
                        {
                            _Modbus.OnConnection -= _Modbus_OnConnection;
                            _Modbus.Close(true);

                            // Wait for thread to be closed
                            Thread.Sleep(500);

                            _Modbus.Dispose();
                            _Modbus = null;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // Suppressed when ModbusOpen closes before reopening, so a reconnect does not
                // briefly show a disconnect.
                if (!doNotSendState)
                {
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { Connected = false });
                }

                // Device states are sent as failed for every known device, not just the activated
                // ones, unless doNotSendState is set.
                foreach (int devId in this.AllDevices)
                {
                    if(!doNotSendState) OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = devId, SetDeviceState = true, DeviceState = false });
                    if (!this.ErrorneousDevices.Contains(devId)) this.ErrorneousDevices.Add(devId);
                }
            }

            // All error tracking starts from zero after any close, so failure counts never carry
            // over into the next connection.
            this.DevicesInActiveErrorState.Clear();
            this.ErrorneousDevices.Clear();
            this.DeviceErrorCounters.Clear();

            // Every path ends disconnected, including the doNotLock path and paths where closing
            // threw.
            _Connected = false;
        }

        /// <summary>
        /// handle connect/disconnect state of modbus server from modbus master wrapper
        /// (e.g set by UpdateThreadFunction() if channel update returns error)
        /// </summary>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            // Events from a wrapper other than the current one are dropped. Example: after a
            // reopen the id changes, so a late event from the old wrapper is ignored.
            if(Args.Id != this.ModbusWrapperInstanceId) { 
                return; 
            } // prevend action on actual inactive modbus instance

            // Only a change from connected to disconnected is forwarded. A connect report is just
            // stored: if _Connected is false and Args says true, no event is raised and _Connected
            // becomes true.
            if (Args.Connected != null)
            {
                if (_Connected && !(bool)Args.Connected)
                {
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { Connected = (bool)Args.Connected });
                }

                _Connected = (bool)Args.Connected;
            }

            // Ping states from the wrapper are always forwarded, unlike the edge-only reporting of
            // this class's own Ping.
            if (Args.PingState != null)
            {
                OnConnection?.Invoke(new ModbusConnectionEventArgs() { Ping = (bool)Args.PingState });

                // Reopens when the ping state differs from _Connected, but only while no block
                // read has been attempted yet. Example: ping true, _Connected false and an empty
                // list lead to ModbusOpen on a pool task.
                if (_Connected != Args.PingState && this.AtLeastOneRegisterShouldBeRead.Count == 0)
                {
                    Task task = Task.Factory.StartNew(() =>
                    {
                        ModbusOpen("PingStateChange");
                    });
                }
            }
        }
        #endregion

        #region "Update thread"

        /// <summary>
        /// Main thread function (doing update & write cyclically)
        /// </summary>
        public void UpdateThreadFunction()
        {
            // Close waits on this flag. It is reset only after the loop ends.
            _UpdateThreadWorking = true;

            DateTime lastClockTime = System.DateTime.Now;
            // The local firstUpdate flag starts true, so the first pass reads at once. firstSend
            // starts false, so the first cyclic send waits a full CyclicSendDelay.
            bool firstUpdate = true;
            bool firstSend = false;
            int ticksLastUpdate = Environment.TickCount;
            int ticksLastSend = Environment.TickCount;
            // True only until the first pass without a connection. That pass nulls outputs even if
            // their last value is already null; later passes skip channels whose value is already
            // null.
            bool sendForced = true;

            while (!_StopRequested)
            {
                try
                {
                    int startTick = Environment.TickCount;

                    if(((this._Connected == false) && (this._TemporaryDisconnected == false)) && _StopRequested == true)
                    {
                        break;
                    }

                    // Marks a read or send as due once its delay has passed; the flag stays set
                    // until a pass performs the action. Example: CyclicUpdateDelay 2 makes a read
                    // due 2000 ms after the previous one finished; a delay of 0 makes it due on
                    // every pass.
                    if (TimeFunctions.IsTimeoutEllapsed(ticksLastUpdate, this.CyclicUpdateDelay * 1000)) firstUpdate = true;
                    if (TimeFunctions.IsTimeoutEllapsed(ticksLastSend, this.CyclicSendDelay * 1000)) firstSend = true;

                    #region "CyclicDataAccess"
                    // && binds tighter than ||, so this is: manual read, or manual send, or a due
                    // cyclic read, or a due cyclic send, or pending writes.
                    if (this.ManualChannelReadRequested || this.ManualChannelSendRequested ||  this.CyclicUpdate && firstUpdate || this.CyclicSend && firstSend || _WriteRequests.Count > 0)
                    {
                        // start connection (reconnection it is used...) if in manual connection mode
                        TemporaryDisconnection_Connect();

                        // Reopens when needed. A reopen performs its own initial read before the
                        // cyclic read below.
                        if (CheckAndReenableConnection())
                        {
                            #region "Update active channels"
                            // Same grouping as above: a due cyclic read or a manual read request.
                            if (this.CyclicUpdate && firstUpdate || this.ManualChannelReadRequested)
                            {
                                try
                                {
                                    // The manual flag is cleared before reading, so a request set
                                    // during the read triggers another read on the next pass.
                                    this.ManualChannelReadRequested = false;
                                    // Passes the field FirstUpdate, which ModbusOpen resets, not
                                    // the local firstUpdate that only tracks the cyclic schedule.
                                    UpdateChannels(this.ReadBlocks, FirstUpdate);
                                    // The timestamp is taken after the read, so the delay counts
                                    // from the end of one read to the start of the next.
                                    ticksLastUpdate = Environment.TickCount;
                                    firstUpdate = false;
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("Modbus UpdateThreadFunction() Exception receiving all channels: " + ex.Message);
                                }
                            }
                            #endregion
                            #region "Send channel data (not async if requires)"
                            // When a full send runs, the else-if below is skipped for this pass;
                            // the non-block send drains the queue itself.
                            if (this.CyclicSend && firstSend || this.ManualChannelSendRequested)
                            {
                                try
                                {
                                    SendAllValidChannels();
                                    // Unlike the read flag, the send flag is cleared after the
                                    // send, so a request set during the send is absorbed by it.
                                    this.ManualChannelSendRequested = false;
                                    ticksLastSend = Environment.TickCount;
                                    firstSend = false;
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("Modbus UpdateThreadFunction() Exception sending all channels: " + ex.Message);
                                    PrintMessageToDebugSp("Error sending all channels");
                                }
                            }
                            #endregion
                            #region "Send channel write requests"
                            else if (_WriteRequests.Count > 0)
                            {
                                try
                                {
                                    // Queued writes are only sent on a pass without a full send.
                                    PerformAssynchronousWriteRequests();
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("Modbus UpdateThreadFunction() Exception sending assync write requests: " + ex.Message);
                                    PrintMessageToDebugSp("Error sending  assync write requests.");
                                }
                            }

                            #endregion
                            // stop connection (reconnection) here if in manual connection mode
                            TemporaryDisconnection_Disconnect();
                        }
                        else
                        {
                            // With no connection, pending manual requests are dropped. Queued
                            // writes stay queued, so every following pass tries to connect again.
                            this.ManualChannelReadRequested = false;
                            this.ManualChannelSendRequested = false;
                            foreach (ModbusChannel channel in Channels)
                            {
                                SetNullToOutput(channel, sendForced);
                            }
                            // Only the first failure of this thread forces nulls onto outputs that
                            // are already null.
                            sendForced = false;
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Modbus UpdateThreadFunction() Exception: " + ex.Message);
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message);
                }

                // Note: update/read, write and method run syncronized in that thread!!!
                System.Threading.Thread.Sleep(50);

                // Ownership check on every pass: if another instance registered for ComponentId,
                // or Close set the entry to 0, this thread stops. Example: this instance has id 3
                // and a new constructor stores 4, so 4 differs from 3 and the loop ends.
                lock (CurrentInstanceIdPerComponent)
                {
                    try
                    {
                        if (!_StopRequested)
                        {
                            // A missing entry also stops the thread.
                            if (!CurrentInstanceIdPerComponent.ContainsKey(ComponentId) || CurrentInstanceIdPerComponent[ComponentId] != InstanceID)
                            {
                                _StopRequested = true;
                            }
                        }
                    }
                    catch { }
                }
            }

            // Lets Close's wait loop finish early.
            _UpdateThreadWorking = false;
        }
        #endregion

        #region "Write functions"

        /// <summary>
        /// write all requests added by cyclic update flag or manual request
        /// </summary>
        private void PerformAssynchronousWriteRequests()
        {
            int startTicks = Environment.TickCount;
            int writeTime;

            // Ret is changed only by an actual write call. While _Modbus is null no call is made,
            // and Ret keeps its previous value, which starts as ISCLOSED.
            Result Ret = Result.ISCLOSED;

            // One pass at a time over the queue; the lock is held until the queue is empty, a
            // write fails or stop is requested.
            lock(lockWrite)
            {
                try
                {
                    ModbusWriteRequest request = null;

                    // An empty queue returns here, before any processing event is raised.
                    if (_WriteRequests.Count == 0)
                    {
                        return;
                    }

                    // Raised only when at least one request is pending.
                    OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = true });

                    // Runs until the queue is empty, stop is requested or a write fails. Requests
                    // left after a failure stay queued for the next pass.
                    while (_WriteRequests.Count > 0 && !_StopRequested)
                    {
                        lock (_WriteRequests)
                        {
                            try
                            {
                                // Each request is taken under the queue lock, so other threads can
                                // enqueue at the same time.
                                request = _WriteRequests.Dequeue();
                            }
                            catch { }
                        }
                        // Requests for devices that are not activated are discarded without any
                        // message.
                        if (this.ActivatedDevices.Contains((int)request.channel.DeviceID))
                        {
                            // count stays 1 for every function except multiple registers, where it
                            // becomes the encoded length.
                            ushort startAddress = 0;
                            ushort count = 1;
                            string hexadecimalValue = "";

                            // Set when no write call was made (failed encoding or unsupported
                            // function), so no traffic lines or result handling follow.
                            bool tcpComposerWriteIgnoreResult = false;
                            bool writeFailed = false;

                            // The value goes through Convert.ToBoolean. Example: Address 100 with
                            // registerNumber 2 writes coil 102.
                            if (request.channel.Function == ModbusFunction.WriteSingleCoil || request.channel.Function == ModbusFunction.InvertedWriteSingleCoil)
                            {
                                try
                                {
                                    startAddress = (ushort)(request.channel.Address + request.registerNumber); 
                                    hexadecimalValue = request.value.ToString();
                                    if (_Modbus != null) Ret = _Modbus.WriteSingleCoil(request.channel.DeviceID, startAddress, (bool)System.Convert.ToBoolean(request.value));
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing single coil value " + request.value + " of channel " + request.channel.Name + " (close component): " + System.Environment.NewLine + ex.Message);
                                    ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                    writeFailed = true;
                                }
                            }
                            else if (request.channel.Function == ModbusFunction.WriteSingleRegister || request.channel.Function == ModbusFunction.TcpComposer)
                            {
                                // Only convertedValue[0] is written, so just the first 16-bit word
                                // of the encoding goes out.
                                short[] convertedValue = ModbusWrapperHelperFunctions.EncodeValue(request.value, request.channel.ValueType);

                                if (convertedValue != null)
                                {
                                    try
                                    {
                                        startAddress = (ushort)(request.channel.Address + request.registerNumber);
                                        hexadecimalValue = "0x" + convertedValue[0].ToString("x4") + " (" + request.value + ")";
                                        if (_Modbus != null) Ret = _Modbus.WriteSingleRegister(request.channel.DeviceID, startAddress, convertedValue[0]);
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp("PerformWriteRequests() Exception while writing single register value " + request.value + " of channel " + request.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                        ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                        writeFailed = true;
                                    }
                                }
                                else
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Error (no encoding) while writing single register value " + request.value + " of channel " + request.channel.Name + " (close component): " + Environment.NewLine);
                                    tcpComposerWriteIgnoreResult = true;
                                }
                            }
                            else if (request.channel.Function == ModbusFunction.WriteMultipleCoils || request.channel.Function == ModbusFunction.InvertedWriteMulitpleCoils)
                            {
                                // One coil per request, sent through the multiple-coil function
                                // with count 1.
                                bool[] values = new bool[1] { System.Convert.ToBoolean(request.value) };

                                try
                                {
                                    startAddress = (ushort)(request.channel.Address + request.registerNumber);
                                    count = 1;
                                    hexadecimalValue = values[0].ToString();
                                    if (_Modbus != null) Ret = _Modbus.WriteMultipleCoils(request.channel.DeviceID, startAddress, count, values);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing multi coil value " + request.value + " of channel " + request.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                    writeFailed = true;
                                }
                            }
                            else if (request.channel.Function == ModbusFunction.WriteMultipleRegisters || request.channel.Function == ModbusFunction.TcpComposerStrict)
                            {
                                // registerNumber is scaled by the encoded word count. Example: a
                                // value encoded as 2 words, Address 200 and registerNumber 3 give
                                // start 206 and count 2.
                                short[] values = ModbusWrapperHelperFunctions.EncodeValue(request.value, request.channel.ValueType);

                                if (values != null)
                                {
                                    try
                                    {
                                        startAddress = (ushort)(request.channel.Address + request.registerNumber * values.Length);
                                        count = (ushort)values.Length;
                                        hexadecimalValue = ModbusWrapperHelperFunctions.GetArrayString(values) + " (" + request.value + ")";
                                        if (_Modbus != null) Ret = _Modbus.WriteMultipleRegisters(request.channel.DeviceID, startAddress, count, values);
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp("PerformWriteRequests() Exception while writing multi register value " + request.value + " of channel " + request.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                        ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                        writeFailed = true;
                                    }
                                }
                                else
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Error (no encoding) while writing multi register value " + request.value + " of channel " + request.channel.Name + " (close component): " + Environment.NewLine);
                                    tcpComposerWriteIgnoreResult = true;
                                }
                            }
                            else if (request.channel.Function == ModbusFunction.WriteHoldingRegisterBits)
                            {
                                // Bit writes use a mask write with the AND and OR masks the
                                // producer stored in the request; request.value is not used.
                                try
                                {
                                    startAddress = (ushort)(request.channel.Address + request.registerNumber);
                                    hexadecimalValue = "AND-Mask=0x" + request.bitAccessAndMask.ToString("x4") + " OR-Mask=0x" + request.bitAccessOrMask.ToString("x4");
                                    if (_Modbus != null) Ret = _Modbus.MaskWriteRegister(request.channel.DeviceID, startAddress, request.bitAccessAndMask, request.bitAccessOrMask);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing value " + request.value + " of channel " + request.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                    writeFailed = true;
                                }
                            }
                            else if (request.channel.Function == ModbusFunction.TcpComposerOk)
                            {
                                // This function always writes the channel's
                                // bitAccessWriteValues[0]; request.value only appears in messages.
                                try
                                {
                                    startAddress = (ushort)(request.channel.Address + request.registerNumber);
                                    hexadecimalValue = "0x" + request.channel.bitAccessWriteValues[0].ToString("x4");
                                    if (_Modbus != null) Ret = _Modbus.WriteSingleRegister(request.channel.DeviceID, startAddress, (short)request.channel.bitAccessWriteValues[0]);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing value " + request.value + " of channel " + request.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose("PerformAssynchronousWriteRequests - Exception");
                                    writeFailed = true;
                                }
                            }
                            else
                            {
                                // Unsupported functions are logged and skipped; the loop goes on
                                // with the next request.
                                tcpComposerWriteIgnoreResult = true;
                                PrintMessageToDebugSp("PerformWriteRequests() Error - invalid request. Channel " + request.channel.Name + " with function " + request.channel.Function.ToString());
                            }

                            // An exception in a write already closed the link, so the loop stops
                            // and the remaining requests stay queued.
                            if (writeFailed)
                            {
                                break;
                            }

                            if (!tcpComposerWriteIgnoreResult) // is used to prevent fake "timeout" results
                            {
                                // Two traffic lines per request: the protocol view (function,
                                // address, count, encoded value) and the channel view with the
                                // result.
                                OnTraffic?.Invoke(new TrafficEventArgs() { Message = string.Format(">>> {0} (startAddress={1}, count={2}) -> {3}", request.channel.Function, startAddress, count, hexadecimalValue) });
                                OnTraffic?.Invoke(new TrafficEventArgs() { Message = string.Format("Channel {0}[{1}] --> {2} (ComResult= {3})", request.channel.Name, request.registerNumber, request.value, Ret) });

                                string ValueText = "";
                                if (request.channel.Function == ModbusFunction.WriteHoldingRegisterBits)
                                {
                                    ValueText = "AndMask=0x" + request.bitAccessAndMask.ToString("x4") + " / OrMask=0x" + request.bitAccessOrMask.ToString("x4");
                                }
                                else if (request.value != null) ValueText = request.value.ToString();

                                // Only closed or demo-timeout results close the link. A response
                                // timeout or other error is logged and the loop moves on to the
                                // next request.
                                switch (Ret)
                                {
                                    case Result.ISCLOSED:
                                    case Result.DEMO_TIMEOUT:
                                        SimpleTrace.DebugError("Modbus  - PerformWriteRequests() Error (device=" + request.channel.DeviceID.ToString() + " address=" + request.channel.Address.ToString() + " value=" + ValueText + "): " + Ret.ToString());
                                        PrintMessageToDebugSp("PerformWriteRequests() Error writing channel (device=" + request.channel.DeviceID.ToString() + " address=" + request.channel.Address.ToString() + " value=" + ValueText + "): " + Ret.ToString());
                                        // A closed or demo-timeout result closes the connection.
                                        // The loop then stops, and the remaining requests stay
                                        // queued for the next cycle.
                                        ModbusClose("PerformAssynchronousWriteRequests - ISCLOSED");
                                        writeFailed = true;
                                        break;
                                    // A timeout does not close the link; the next queued request
                                    // is still tried.
                                    case Result.RESPONSE_TIMEOUT:
                                        SimpleTrace.DebugError("Modbus PerformWriteRequests() ResponseTimeout writing register (device=" + request.channel.DeviceID.ToString() + " address=" + request.channel.Address.ToString() + " value=" + ValueText + " (maybe register with the given address does not exist)");
                                        PrintMessageToDebugSp("PerformWriteRequests() ResponseTimeout writing register (device=" + request.channel.DeviceID.ToString() + " address=" + request.channel.Address.ToString() + " value=" + ValueText + " (maybe register with the given address does not exist)");
                                        break;
                                    // Success is reported as a verbose-only debug message.
                                    case Result.SUCCESS:
                                        PrintMessageToDebugSp("PerformWriteRequests() Succeed writing register (device=" + request.channel.DeviceID.ToString() + " address=" + (request.channel.Address + request.registerNumber).ToString() + " value=" + ValueText + ")", false, true);
                                        break;
                                    default:
                                        PrintMessageToDebugSp("PerformWriteRequests() other error writing register (device=" + request.channel.DeviceID.ToString() + " address=" + request.channel.Address.ToString() + " value=" + ValueText + ")");
                                        break;
                                }

                                if (writeFailed)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError("Unknown Modbus PerformWriteRequests() Exception. " + ex.Message);
                    PrintMessageToDebugSp("Unknown PerformWriteRequests() Exception: " + ex.Message);
                    ModbusClose("PerformAssynchronousWriteRequests - Exception");
                }
            }

            // Duration in milliseconds from the TickCount difference; the end event is raised even
            // after a failure or an exception.
            writeTime = Environment.TickCount - startTicks;
            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = false, WriteAllTime = writeTime });
        }

        /// <summary>
        /// Used to check if connection is charged and if needed reopen it... (called before update and send operations)
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            // TCP: reopen only when not connected. A reopen also runs an initial read.
            if (this._Connection.ConnectionType == ConnectionTypes.TCP)
            {
                if (!_Connected)
                {
                    ModbusOpen("CheckAndReenableConnection");
                }
            }
            else
            {
                // Serial: the configured port is checked against the current port names, so a
                // removed or re-plugged adapter is detected.
                if (_Modbus != null)
                {
                    bool portFound = false;
                    try
                    {
                        lock (ModbusLock)
                        { 
                            // If the lookup throws, portFound stays false, which counts as a
                            // missing port.
                            try { portFound = _Modbus.GetPortNames().Contains(this._Connection.Serial_ComPort); }
                            catch { }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Connected but port gone: close. Not connected but port present: open.
                    // Neither: wait 1 s to slow down retries. Connected with the port present
                    // needs no action.
                    if (_Connected && !portFound)
                    {
                        ModbusClose("CheckAndReenableConnection");
                    }
                    else if (!_Connected & portFound)
                    {
                        ModbusOpen("CheckAndReenableConnection");
                    }
                    else if (!_Connected && !portFound)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                else
                {
                    // No wrapper exists yet on a serial connection, so one is created and opened.
                    ModbusOpen("CheckAndReenableConnection");
                }

            }

            // The caller goes ahead with reads and writes only when this is true after any reopen
            // or close.
            return _Connected;
        }

        /// <summary>
        /// used to disconnect modbus master wrapper (only if active?)(if manual open/close)
        /// </summary>
        private void TemporaryDisconnection_Disconnect()
        {
            // With AutoDisconnect, the link is closed after each active pass. The wrapper object
            // is kept so TemporaryDisconnection_Connect can open it again.
            if (_AutoDisconnect && _TemporaryDisconnected == false)
            {
                    if (_Modbus != null)
                {
                    lock (ModbusLock)
                    {
                        try
                        {
                            // Close(false) is used here, unlike the Close(true) in ModbusClose
                            // before disposal.
                            _Modbus?.Close(false);
                        }
                        catch { }
                    }
                    PrintMessageToDebugSp("AutoDisconnect: Close()", false, true);
                }
                // The flag is set even when no wrapper exists, so the next Connect call only acts
                // once a wrapper is present.
                _TemporaryDisconnected = true;
            }
        }

        /// <summary>
        /// used to connect modbus master wrapper (if manual open/close)
        /// </summary>
        private void TemporaryDisconnection_Connect()
        {
            // Reopens the same wrapper only after an AutoDisconnect close; otherwise it does
            // nothing.
            if (_AutoDisconnect && _TemporaryDisconnected && _Modbus != null)
            {
                bool open = false;
                string error = "";

                lock (ModbusLock)
                {
                    try
                    {
                        // The Open result is only logged; CheckAndReenableConnection then decides
                        // from _Connected whether to go ahead.
                        open = _Modbus.Open(out error);
                    }
                    catch { }
                }
                PrintMessageToDebugSp("AutoDisconnect: Open() -> " + open.ToString() + " / " + error, false, true);
                // Cleared even if Open failed, so the next Disconnect call closes again.
                _TemporaryDisconnected = false;
            }
        }

        /// <summary>
        /// Send device all registers
        /// </summary>
        private void SendAllValidChannels()
        {
            // Marks the start of a full send; the matching end event carries the elapsed
            // milliseconds.
            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = true });
            int startTicks = Environment.TickCount;
            int writeTime;

            // Block mode sends through WriteBlocks, which stays empty until PrepareWriteBlocks has
            // run at least once.
            if (_UseBlockWrite)
            {
                // Held for the whole pass so PrepareWriteBlocks cannot rebuild the blocks in the
                // middle of a send.
                lock (WriteBlocks)
                {
                    try
                    {
                        foreach (byte deviceId in this.WriteBlocks.Keys)
                        {
                            // Devices that are not activated are skipped entirely.
                            if (this.ActivatedDevices.Contains(deviceId))
                            {
                                foreach (ModbusFunction function in this.WriteBlocks[deviceId].Keys)
                                {
                                    foreach (RegisterBlock block in this.WriteBlocks[deviceId][function].RegisterBlocks)
                                    {
                                        try
                                        {
                                            // WriteBlock either sends the block in one request or
                                            // queues single requests and drains them at once.
                                            WriteBlock(deviceId, block, this.WriteBlocks[deviceId][function].Channels);
                                        }
                                        catch (Exception ex)
                                        {
                                            SimpleTrace.Error("Modbus Error writing block.");
                                        }

                                        // After each block, every channel of that device and
                                        // function group is unlocked, whether or not it fell
                                        // inside the block.
                                        foreach (ModbusChannel channel in this.WriteBlocks[deviceId][function].Channels)
                                        {
                                            channel.UnlockValue();
                                        }

                                        // Stop is checked after each block; returning here reports
                                        // WriteAllInProgress false without a time.
                                        if (_StopRequested)
                                        {
                                            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = false });
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                writeTime = Environment.TickCount - startTicks;
                OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = false, WriteAllTime = writeTime });
            }
            else
            {
                // Non-block mode queues single requests for every write channel and drains them at
                // the end.
                if (Channels != null)
                {
                    foreach (ModbusChannel channel in Channels)
                    {
                        // Plain write functions are handled here; bit-mask and TcpComposerOk
                        // channels have their own branches below.
                        if (channel.Function == ModbusFunction.WriteSingleCoil
                               || channel.Function == ModbusFunction.WriteSingleRegister
                               || channel.Function == ModbusFunction.WriteMultipleCoils
                               || channel.Function == ModbusFunction.WriteMultipleRegisters
                               || channel.Function == ModbusFunction.InvertedWriteSingleCoil
                               || channel.Function == ModbusFunction.InvertedWriteMulitpleCoils
                               || channel.Function == ModbusFunction.TcpComposer
                               || channel.Function == ModbusFunction.TcpComposerStrict)
                        {
                            try
                            {
                                // A single-value channel uses GetLastValue(-1) and the default
                                // registerNumber. A channel with more values queues one request
                                // per index with registerNumber set to that index.
                                if (channel.Count == 1)
                                {
                                    ModbusWriteRequest request = new ModbusWriteRequest();

                                    request.channel = channel;
                                    // Null values are not queued, so registers that never received
                                    // a value are not written.
                                    request.value = channel.GetLastValue(-1);

                                    if (request.value != null)
                                    {
                                        lock (_WriteRequests)
                                        {
                                            try
                                            {
                                                _WriteRequests.Enqueue(request);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                else
                                {
                                    // Example: a channel with Count 3 and values at indexes 0 and
                                    // 2 only queues two requests.
                                    for (int i = 0; i < channel.Count; i++)
                                    {
                                        ModbusWriteRequest request = new ModbusWriteRequest();

                                        request.channel = channel;
                                        request.value = channel.GetLastValue(i);
                                        request.registerNumber = (byte)i;

                                        if (request.value != null)
                                        {
                                            lock (_WriteRequests)
                                            {
                                                try
                                                {
                                                    _WriteRequests.Enqueue(request);
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }

                                // Stop is checked after each write channel; the queue is still
                                // drained below.
                                if (_StopRequested)
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("Modbus: SendChannels() Esception: " + ex.Message);
                            }
                        }
                        else if (channel.Function == ModbusFunction.WriteHoldingRegisterBits)
                        {
                            // One mask write per register, whatever its value. Example: write mask
                            // 0x00F0 and values 0x0050 give AND 0xFF0F and OR 0x0050; a mask write
                            // then sets bits 4 to 7 to 0101 and keeps the other bits.
                            for (int i = 0; i < channel.Count; i++)
                            {
                                ModbusWriteRequest request = new ModbusWriteRequest();

                                request.channel = channel;
                                request.registerNumber = (byte)i;
                                // The AND mask is the complement of the write mask, so the bits
                                // being written are cleared and every other bit is kept.
                                request.bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[i];
                                request.bitAccessOrMask = channel.bitAccessWriteValues[i];

                                lock (_WriteRequests)
                                {
                                    try
                                    {
                                        _WriteRequests.Enqueue(request);
                                    }
                                    catch { }
                                }
                            }
                        }
                        else if (channel.Function == ModbusFunction.TcpComposerOk)
                        {
                            // No value is stored; the writer takes bitAccessWriteValues[0] from
                            // the channel.
                            ModbusWriteRequest request = new ModbusWriteRequest();

                            request.channel = channel;
                            request.registerNumber = 0;

                            lock (_WriteRequests)
                            {
                                try
                                {
                                    _WriteRequests.Enqueue(request);
                                }
                                catch { }
                            }
                        }

                        // Every channel is unlocked, including read-only channels that queued
                        // nothing.
                        channel.UnlockValue();
                    }
                }

                // The queue is drained now instead of waiting for the next thread pass.
                PerformAssynchronousWriteRequests();
            }

            writeTime = Environment.TickCount - startTicks;
            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { WriteAllInProgress = false, WriteAllTime = writeTime });
        }


        /// <summary>
        /// Write a register block
        /// </summary>
        /// <param name="deviceId">Device that should be written</param>
        /// <param name="block">Block information</param>
        private void WriteBlock(byte deviceId, RegisterBlock block, List<ModbusChannel> channels)
        {
            // Word offset of the current value inside the block buffer; used only by the
            // multiple-register and multiple-coil cases.
            int posInChannel = 0;

            // Stays null for the cases that go through the queue, so the result switch at the end
            // covers only whole-block writes.
            Result? comResult = null;

            switch (block.Function)
            {
                // Single-value functions have no block request. Each value inside the block range
                // becomes its own queued request, and the queue is drained right away.
                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteSingleRegister:
                case ModbusFunction.TcpComposer:
                case ModbusFunction.InvertedWriteSingleCoil:
                    foreach (ModbusChannel channel in channels)
                    {
                        for (int posChannelValue = 0; posChannelValue < channel.Count; posChannelValue++)
                        {
                            // Address range of one value. Example: Address 10, 2 words per value
                            // and position 3 give words 16 to 17; they are taken only if the block
                            // covers both.
                            int contRegisterLow = channel.Address + posChannelValue * HelperFunctions.GetWordCountOfOneValue(channel);
                            int contRegisterHigh = contRegisterLow + HelperFunctions.GetWordCountOfOneValue(channel) - 1;

                            if (contRegisterLow >= block.StartAddress && contRegisterHigh < block.StartAddress + block.Count)
                            {
                                ModbusWriteRequest request = new ModbusWriteRequest();

                                request.channel = channel;
                                request.value = channel.GetLastValue(posChannelValue);
                                // The offset in words. Single-register and single-coil writes add
                                // it back to channel.Address, so the example above writes to 16.
                                request.registerNumber = (ushort)(contRegisterLow - channel.Address);

                                if (request.value != null)
                                {
                                    lock (_WriteRequests)
                                    {
                                        try
                                        {
                                            _WriteRequests.Enqueue(request);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }

                    // Runs on the calling thread; when called from SendAllValidChannels that is
                    // the update thread.
                    PerformAssynchronousWriteRequests();

                    break;
                // Bit-mask channels queue every register, whatever the block range.
                case ModbusFunction.WriteHoldingRegisterBits:
                    foreach (ModbusChannel channel in channels)
                    {
                        for (ushort i = 0; i < channel.Count; i++)
                        {
                            ModbusWriteRequest request = new ModbusWriteRequest();

                            request.channel = channel;
                            request.registerNumber = i;
                            request.bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[i];
                            request.bitAccessOrMask = channel.bitAccessWriteValues[i];

                            lock (_WriteRequests)
                            {
                                try
                                {
                                    _WriteRequests.Enqueue(request);
                                }
                                catch { }
                            }
                        }
                    }

                    PerformAssynchronousWriteRequests();
                    break;
                // One request per channel; the writer takes the value from
                // bitAccessWriteValues[0].
                case ModbusFunction.TcpComposerOk:
                    foreach (ModbusChannel channel in channels)
                    {
                        ModbusWriteRequest request = new ModbusWriteRequest();

                        request.channel = channel;
                        request.registerNumber = 0;

                        lock (_WriteRequests)
                        {
                            try
                            {
                                _WriteRequests.Enqueue(request);
                            }
                            catch { }
                        }
                    }

                    PerformAssynchronousWriteRequests();
                    break;
                case ModbusFunction.WriteMultipleRegisters: // 0x10
                case ModbusFunction.TcpComposerStrict:
                   
                    {
                        // One word per block register. Positions that no channel covers stay 0 and
                        // are written as 0. Example: block start 100, count 4 and a one-word
                        // channel at 102 fill only value[2].
                        short[] value = new short[block.Count];

                        foreach (ModbusChannel channel in channels)
                        {
                            for (int posChannelValue = 0; posChannelValue < channel.Count; posChannelValue++)
                            {
                                int startAddressChannel = channel.Address + posChannelValue * HelperFunctions.GetWordCountOfOneValue(channel);
                                int endAddressChannel = startAddressChannel + HelperFunctions.GetWordCountOfOneValue(channel) - 1;

                                if (startAddressChannel >= block.StartAddress && endAddressChannel < block.StartAddress + block.Count)
                                {
                                    short[] helperValue = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(posChannelValue), channel.ValueType);
                                    
                                    // Any value that fails to encode cancels the whole block, so
                                    // no partial block is written.
                                    if (helperValue == null)
                                    {
                                        PrintMessageToDebugSp("WriteBlock() Error encoding the value of channel " + channel.Name + " [" + posChannelValue + "] - Don't write the block at all.");
                                        return;
                                    }

                                    // Offset of the value inside the buffer, measured from the
                                    // block start.
                                    posInChannel = startAddressChannel - block.StartAddress;
                                    Array.Copy(helperValue, 0, value, posInChannel, helperValue.Length);

                                    this.OnTraffic?.Invoke(new TrafficEventArgs() { Message = string.Format("Channel {0}[{1}] --> {2}", channel.Name, posChannelValue, channel.GetLastValue(posChannelValue)) });
                                }
                            }
                        }

                        try
                        {
                            // The whole block goes out in one request. An exception closes the
                            // link and skips the result handling.
                            comResult = _Modbus.WriteMultipleRegisters(deviceId, (ushort)block.StartAddress, (ushort)value.Length, value);
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("WriteBlock() Exception while writing multiple (" + value.Length + ") register values to start address " + block.StartAddress + " -> (close component): " + System.Environment.NewLine + ex.Message);
                            ModbusClose("WriteBlock - Exception");
                            return;
                        }
                    }

                    break;
                case ModbusFunction.InvertedWriteMulitpleCoils:
                case ModbusFunction.WriteMultipleCoils: // 0x0F
                    {
                        // One flag per coil. Positions use the same word-count helper as
                        // registers, and each encoded word greater than 0 becomes true, so 0 and
                        // negative values become false.
                        bool[] value = new bool[block.Count];

                        foreach (ModbusChannel channel in channels)
                        {
                            for (int posChannelValue = 0; posChannelValue < channel.Count; posChannelValue++)
                            {
                                int startAddressChannel = channel.Address + posChannelValue * HelperFunctions.GetWordCountOfOneValue(channel);
                                int endAddressChannel = startAddressChannel + HelperFunctions.GetWordCountOfOneValue(channel) - 1;

                                if (startAddressChannel >= block.StartAddress && endAddressChannel < block.StartAddress + block.Count)
                                {
                                    short[] helperValue = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(posChannelValue), channel.ValueType);

                                    if (helperValue == null)
                                    {
                                        PrintMessageToDebugSp("WriteBlock() Error encoding the value of channel " + channel.Name + " [" + posChannelValue + "] - Don't write the block at all.");
                                        return;
                                    }

                                    posInChannel = startAddressChannel - block.StartAddress;

                                    for (int i = 0; i < helperValue.Length; i++)
                                    {
                                        // Example: a channel at coil 5 in a block starting at 3
                                        // sets value[2].
                                        value[posInChannel + i] = (helperValue[i] > 0);
                                    }

                                    OnTraffic?.Invoke(new TrafficEventArgs() { Message = string.Format("Channel {0}[{1}] --> {2}", channel.Name, posChannelValue, channel.GetLastValue(posChannelValue)) });
                                }
                            }
                        }

                        try
                        {
                            // One request for the whole coil range; an exception closes the link.
                            comResult = _Modbus.WriteMultipleCoils(deviceId, (ushort)block.StartAddress, (ushort)value.Length, value);
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("WriteBlock() Exception while writing multiple (" + value.Length + ") coil values to start address " + block.StartAddress + " -> (close component): " + System.Environment.NewLine + ex.Message);
                            ModbusClose("WriteBlock - Exception");
                            return;
                        }
                    }
                    break;
            }


            // Only a closed or demo-timeout result closes the link; timeouts and other errors are
            // only logged.
            if (comResult != null)
            {
                switch (comResult)
                {
                    case Result.ISCLOSED:
                    case Result.DEMO_TIMEOUT:
                        PrintMessageToDebugSp("WriteBlock() Error writing register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " - " + (block.StartAddress + block.Count) + "): " + comResult, true);
                        ModbusClose("WriteBlock - ISCLOSED");
                        break;
                    case Result.RESPONSE_TIMEOUT:
                        PrintMessageToDebugSp("WriteBlock() ResponseTimeout writing register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " - " + (block.StartAddress + block.Count) + "). Maybe register with the given address does not exist.", true);
                        break;
                    case Result.SUCCESS:
                        PrintMessageToDebugSp("WriteBlock() Succeed writing register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " - " + (block.StartAddress + block.Count) + ").", false, true);
                        break;
                    default:
                        PrintMessageToDebugSp("WriteBlock() other error writing register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " - " + (block.StartAddress + block.Count) + ").", true);
                        break;
                } 
            }
        }

        #endregion

        #region "Read functions"

        /// <summary>
        /// Update all active channels
        /// </summary>
        private bool? UpdateChannels(SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> readBlocks, bool firstUpdate)
        {
            // The previous pass's erroneous devices are kept for comparison, and the list is
            // rebuilt during this pass.
            OldErrorDevices = new List<int>(ErrorneousDevices);
            ErrorneousDevices.Clear();

            // The matching end event carries the elapsed milliseconds and whether all processed
            // channels were valid.
            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { UpdateInProgress = true });
            int startTicks = Environment.TickCount;
            int readTimes;

            // Set if any block of any device returned data; it decides between a true and a null
            // result.
            bool atLeastOneUpdatedByThisProcess = false;
            bool allValid = true;
            bool first = true;
            

            // SortedDictionary keys come in ascending order, so devices are read lowest id first
            // with a 100 ms pause between devices but none before the first.
            foreach (byte deviceId in readBlocks.Keys)
            {
                if (!first) Thread.Sleep(100);
                first = false;

                bool atLeastOneRegisterReadForDevice = false;
                bool doAtLeastOneRegisterShouldBeRead = false;

                // Devices that are not activated are neither read nor marked erroneous.
                if (this.ActivatedDevices.Contains(deviceId))
                {
                    foreach (ModbusFunction function in readBlocks[deviceId].Keys)
                    {
                        bool closed = false;

                        // Maps register address to value for this device and function across all
                        // its blocks; where blocks overlap, the first block to supply an address
                        // wins.
                        Dictionary<int, object> readRegisters = new Dictionary<int, object>();

                        foreach (RegisterBlock block in readBlocks[deviceId][function].RegisterBlocks)
                        {
                            try
                            {
                                // Queued writes are sent before every block read, so a write waits
                                // at most one block and not a whole read cycle.
                                PerformAssynchronousWriteRequests();
                                doAtLeastOneRegisterShouldBeRead = true;

                                // Records that a read was attempted for this device; device
                                // warnings and states report null for devices never listed here.
                                if (!this.AtLeastOneRegisterShouldBeRead.Contains(deviceId)) this.AtLeastOneRegisterShouldBeRead.Add(deviceId);

                                object blockResponse;
                                // _RetryRead gives retries 1, so up to two attempts per block.
                                if (RequestBlockWithRetry(deviceId, block, _RetryRead ? 1 : 0, out blockResponse, out closed))
                                {
                                    if (blockResponse != null)
                                    {
                                        atLeastOneUpdatedByThisProcess = true;
                                        atLeastOneRegisterReadForDevice = true;

                                        int blockPos = 0;

                                        // Unpacks the response by its array type into absolute
                                        // addresses. Example: start 40 and count 3 fill keys 40,
                                        // 41 and 42 from positions 0 to 2.
                                        for (int i = block.StartAddress; i < block.StartAddress + block.Count; i++)
                                        {
                                            object value = null;
                                            if (blockResponse.GetType() == typeof(bool[]))
                                            {
                                                value = ((bool[])blockResponse)[blockPos];
                                            }
                                            else if (blockResponse.GetType() == typeof(short[]))
                                            {
                                                value = ((short[])blockResponse)[blockPos];
                                            }
                                            blockPos++;

                                            // An address already filled by an earlier block keeps
                                            // its first value.
                                            if (!readRegisters.ContainsKey(i))
                                            {
                                                readRegisters.Add(i, value);
                                            }
                                        }
                                    }
                                }

                                // Once the link is closed or stop is requested, the remaining
                                // blocks of this function are skipped.
                                if (_StopRequested || closed)
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("Modbus Error updating block.");
                            }
                        }

                        // Close when exception occured
                        if (_StopRequested || closed)
                        {
                            // Also skips the remaining functions of this device. The device loop
                            // still goes on, and those reads fail at once while the link is
                            // closed.
                            break;
                        }


                        #region Update the single register values

                        // Hands each value of each channel in this function group to the channel
                        // through UpdateRegisterValue.
                        foreach (ModbusChannel channel in readBlocks[deviceId][function].Channels)
                        {
                            if (_StopRequested)
                            {
                                break;
                            }

                            for (int channelPos = 0; channelPos < channel.Count; channelPos++)
                            {
                                try
                                {
                                    // Number of words one value occupies; multiplied by the
                                    // position to find that value's start address.
                                    int lengthOneChannel = HelperFunctions.GetWordCountOfOneValue(channel);
                                    int addressChannel = channel.Address + channelPos * lengthOneChannel;

                                    string debugMessage;
                                    // Returns null when the needed addresses were not read. A
                                    // non-empty debugMessage is then traced and the channel keeps
                                    // its old value.
                                    object data = ModbusWrapperHelperFunctions.GetRegisterDataFromBlock(channel, readRegisters, addressChannel, out debugMessage);
                                    if (data != null)
                                    {
                                        UpdateRegisterValue(channel, channelPos, data, true, firstUpdate);
                                    }
                                    else if (!string.IsNullOrEmpty(debugMessage))
                                    {
                                        PrintMessageToDebugSp(debugMessage, trace: true);
                                    }

                                    // After the first position a string channel leaves the loop,
                                    // before the validity check.
                                    if (channel.ValueType == ModbusValueTypes.StringUTF16 || channel.ValueType == ModbusValueTypes.StringASCII) break;

                                    // A single invalid channel makes the whole pass report
                                    // AllChannelValid false.
                                    if (!channel.IsValid)
                                    {
                                        allValid = false;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }

                    // Cleared after the first activated device, so later devices in the same pass
                    // are no longer treated as a first update.
                    this.FirstUpdate = false;

                    // A device counts as erroneous only if blocks were attempted and none returned
                    // data; one good block keeps it healthy.
                    if (doAtLeastOneRegisterShouldBeRead && !atLeastOneRegisterReadForDevice)
                    {
                        //Mark device as errorneous when there is no single correct result from the slave
                        if (!this.ErrorneousDevices.Contains(deviceId)) this.ErrorneousDevices.Add(deviceId);
                    }
                }
            }

            // Duration of the whole pass in milliseconds, including the pauses between devices and
            // the writes drained in between.
            readTimes = Environment.TickCount - startTicks;
            OnProcessing?.Invoke(new ProcessingFlagsEventArgs() { UpdateInProgress = false, UpdateTime = readTimes, AllChannelValid = allValid });

            // Device states are updated before initDeviceStates is cleared, so the first pass
            // after an open uses threshold 1.
            UpdateDeviceStates();
            this.initDeviceStates = false;

            // If every known device is in the error state, the link is closed and the update
            // thread reopens it on its next active pass; otherwise writes left over are drained.
            if (this.AllDevices.Count == this.DevicesInActiveErrorState.Count)
            {
                this.PrintMessageToDebugSp("No register could be read - closing modbus.");
                this.ModbusClose("UpdateChannels - no register succeeded");
            }
            else
            {
                PerformAssynchronousWriteRequests();
            }

            // Returns null when no block returned data, including when there was nothing to read,
            // and true otherwise.
            if (!atLeastOneUpdatedByThisProcess) return null;

            return true;
        }

        /// <summary>
        /// Request a value block (comm wrapper)
        /// </summary>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="block">Register section</param>
        /// <param name="data">Return object with data - bool[]/short[]</param>
        /// <returns>true on success</returns>
        private bool RequestBlockWithRetry(byte deviceId, RegisterBlock block, int retries, out object data, out bool modbusClosed)
        {
            // Counts failed attempts; the loop allows retries plus one attempts in all.
            int retryCnt = 0;
            bool status;

            bool deviceErrorneous = this.ErrorneousDevices.Contains(deviceId);

            // Stops early on success or for a device already listed as erroneous. Example with
            // retries 1: a failure raises retryCnt to 1, which is not above 1, so a second attempt
            // runs; a second failure raises it to 2 and ends the loop.
            do
            {
                status = RequestBlock(deviceId, block, out data, out modbusClosed);
                if (deviceErrorneous || status) break;
                retryCnt++;
            }
            while (retryCnt <= retries);

            // data and modbusClosed come from the last attempt.
            return status;
        }

        /// <summary>
        /// Request a value block (comm wrapper)
        /// </summary>
        /// <param name="deviceId">ID of the device</param>
        /// <param name="block">Register section</param>
        /// <param name="res">Return object with data - bool[]/short[]</param>
        /// <returns>true on success</returns>
        private bool RequestBlock(byte deviceId, RegisterBlock block, out object res, out bool modbusClosed)
        {
            // res stays null for functions without a read, and comResult stays SUCCESS for them.
            res = null;
            Result comResult = Result.SUCCESS;
            modbusClosed = false;

            // Both buffers are sized to the block; the wrapper fills the one matching the
            // function.
            int count = block.Count;
            bool[] boolRes = new bool[count];
            short[] intRes = new short[count];

            // Get values from device
            try
            {
                // Chooses the read request for the block's function; write-type functions read
                // their current state back.
                switch (block.Function)
                {
                    case ModbusFunction.ReadDiscreteInputs:		// 0x02
                        comResult = _Modbus.ReadDiscreteInputs(deviceId, (ushort)block.StartAddress, (ushort)block.Count, boolRes);
                        if (count == 1)
                        {
                            res = boolRes[0];
                        }
                        else
                        {
                            res = boolRes;
                        }
                        res = boolRes;
                        break;
                    // Coil write functions, including the inverted ones, are read back as coils.
                    case ModbusFunction.ReadCoils:			// 0x01
                    case ModbusFunction.InvertedWriteSingleCoil:
                    case ModbusFunction.InvertedWriteMulitpleCoils:
                        comResult = _Modbus.ReadCoils(deviceId, (ushort)block.StartAddress, (ushort)block.Count, boolRes);
                        res = boolRes;
                        break;
                    case ModbusFunction.ReadInputRegisters:	// 0x04
                    case ModbusFunction.InvertedReadInputRegisters:	// 0x65
                        comResult = _Modbus.ReadInputRegisters(deviceId, (ushort)block.StartAddress, (ushort)block.Count, intRes);
                        res = intRes;
                        break;
                    // Holding-register bit writes and the composer functions are read back as
                    // holding registers.
                    case ModbusFunction.ReadHoldingRegisters:	// 0x03
                    case ModbusFunction.WriteHoldingRegisterBits:
                    case ModbusFunction.TcpComposer:			// 0x66
                    case ModbusFunction.TcpComposerStrict:		// 0x67
                    case ModbusFunction.TcpComposerInput: // 0x6B
                        comResult = _Modbus.ReadHoldingRegisters(deviceId, (ushort)block.StartAddress, (ushort)block.Count, intRes);
                        res = intRes;
                        break;
                    // Returns true with a null res; UpdateChannels then ignores the block.
                    case ModbusFunction.TcpComposerOk:
                        // No read function for this function
                        break;
                    default:
                        break;
                }

                // The traffic text is only built when someone listens.
                if (OnTraffic != null)
                {
                    string msg = string.Format("<<< {0} (startAddress={1}, count={2}) -> {3}", block.Function, block.StartAddress, count, ModbusWrapperHelperFunctions.GetArrayString(res));
                    OnTraffic?.Invoke(new TrafficEventArgs() { Message = msg });
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " Exception: " + ex.Message);
                // Any exception closes the link and reports it as closed, so UpdateChannels stops
                // reading this device.
                ModbusClose("RequestBlock - Exception");

                modbusClosed = true;
                return false;
            }


            // Handle error
            switch (comResult)
            {
                // Connection-level failures close the link and set modbusClosed, which makes
                // UpdateChannels skip the rest of the device.
                case Result.TCP_UDP_CONNECT_ERROR:
                case Result.TCP_UDP_CONNECT_TIMEOUT:
                case Result.ISCLOSED:
                case Result.DEMO_TIMEOUT:
                    SimpleTrace.DebugError("RequestBlock() " + block.Function.ToString() + " Error (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + "): " + comResult);
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " Error reading channel (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + "): " + comResult);
                    ModbusClose("WriteBlock - ISCLOSED");
                    modbusClosed = true;
                    return false;

                // A response timeout fails the block but keeps the link open; the next block is
                // still tried.
                case Result.RESPONSE_TIMEOUT:
                    SimpleTrace.DebugError("RequestBlock() " + block.Function.ToString() + " ResponseTimeout reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + " (maybe register with the given address does not exist)");
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " ResponseTimeout reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + " (maybe register with the given address does not exist)");
                    return false;

                // Success is reported as a verbose-only debug message.
                case Result.SUCCESS:
                    PrintMessageToDebugSp(string.Format("RequestBlock() succeed: {0} Address={1} Count={2}", block.Function, block.StartAddress, block.Count), false, true);
                    break;

                // An internal error fails the block without closing the link.
                case Result.INTERNAL_ERROR:
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " internal error reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + ")");
                    return false;

                default:
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " other error (" + _Modbus?.GetLastErrorString() + ") reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + ")");
                    return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Entry point for new output values from the owner.
        /// </summary>
        public void HandleWriteRequest(ModbusChannel channel, object value, string spName)
        {
            // Starts from the immediate-send option.
            bool performSendToChannelImmediatelly = _ImmediateSendOnChange;

                // Create send thread when cyclic sending is not required and performing send to channel immediatelly ist not aktive
            if (!performSendToChannelImmediatelly && !channel.TriggerWriteAll && !CyclicSend)
            {
                // If nothing would ever send the value (no immediate send, no write-all trigger,
                // no cyclic send), it is sent immediately.
                performSendToChannelImmediatelly = true;
            }

            // Values not sent immediately are left for a regular full send.
            bool regularUpdate = !performSendToChannelImmediatelly;

            // The helper queues or stores the value; a true result makes the write blocks rebuild
            // from the current channels.
            if (ModbusWrapperHelperFunctions.HandleWriteRequest(channel, value, spName, ref _WriteRequests, performSendToChannelImmediatelly, regularUpdate))
            {
                PrepareWriteBlocks();
            }

            // TriggerWriteAll channels, and values that no cyclic send will pick up, get a full
            // send about 100 ms later via delayTimer.
            if (channel.TriggerWriteAll || !performSendToChannelImmediatelly && !CyclicSend)
            {
                StartBlockWriteDelayed();
            }
        }

        /// <summary>
        /// Only starts the one-shot timer; the send itself runs later on the update thread.
        /// </summary>
        private void StartBlockWriteDelayed()
        {
            delayTimer.Start();
        }

        private void DelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Only sets the flag; the update thread's next pass does the send.
            ManualChannelSendRequested = true;
        }

        /// <summary>
        /// Pushes null values to a channel's outputs after read failures or a lost connection.
        /// </summary>
        private void SetNullToOutput(ModbusChannel channel, bool forceNull)
        {
            // Channels without NullOnReadError keep their last value.
            if (channel.NullOnReadError == false)
            {
                return;
            }

            // Skips channels that are already null unless forced, so repeated failures do not
            // resend nulls.
            if (channel.GetLastValue() == null && !forceNull)
            {
                return;
            }

            if (channel.ValueType == ModbusValueTypes.StringASCII || channel.ValueType == ModbusValueTypes.StringUTF16)
            {
                // Strings take their whole value from position 0, as in UpdateChannels.
                UpdateRegisterValue(channel, 0, null);
                return;
            }

            // Single-value channels get one null at index 0, others one null per index.
            if (channel.Count == 1)
            {
                UpdateRegisterValue(channel, 0, null);
            }
            else
            {
                for (int i = 0; i < channel.Count; i++)
                {
                    UpdateRegisterValue(channel, i, null);
                }
            }
        }

        /// <summary>
        /// Only reports the value; storing it is left to the OnUpdateRegister receiver.
        /// </summary>
        private void UpdateRegisterValue(ModbusChannel channel, int channelNumber, object registerData, bool sendToGateways = false, bool firstUpdate = false)
        {
            string trafficEventValueString = "";

            // A null value is reported with empty text.
            if (registerData != null)
            { 
                trafficEventValueString = registerData.ToString();

                // Arrays are shown one element per item. Null elements are skipped, and elements
                // that do not convert to a byte are left out of the byte list.
                if (registerData.GetType() == typeof(Object[]))
                {
                    List<string> values = new List<string>();
                    List<byte> bValues = new List<byte>();
                    foreach (var v in (Object[])registerData)
                    {
                        if (v != null)
                        {
                            values.Add(v.ToString());
                            if (channel.ValueType == ModbusValueTypes.StringUTF16 || channel.ValueType == ModbusValueTypes.StringASCII)
                            {
                                try
                                {
                                    bValues.Add(Convert.ToByte(v));
                                }
                                catch { }
                            }
                        }
                    }

                    // String channels show the byte values joined with " | " followed by the
                    // element texts run together in quotes; other arrays show only the joined
                    // texts.
                    if (channel.ValueType == ModbusValueTypes.StringUTF16 || channel.ValueType == ModbusValueTypes.StringASCII)
                        trafficEventValueString = String.Join(" | ", bValues) + " (\"" + string.Join("", values) + "\")";
                    else
                        trafficEventValueString = string.Join(" | ", values);
                }
            }

            OnTraffic?.Invoke(new TrafficEventArgs() { Message = string.Format("Channel {0}[{1}] <-- {2}", channel.Name, channelNumber, trafficEventValueString) });

            // sendToGateways is true only when called from UpdateChannels; the null updates from
            // SetNullToOutput use the default false.
            OnUpdateRegister?.Invoke(new UpdateRegisterEventArgs() { channel = channel, channelNumber=channelNumber, registerData=registerData, firstUpdate = firstUpdate, sendToGateways = sendToGateways});
        }

        /// <summary>
        /// Rebuilds WriteBlocks from the current channel list; WriteBlocks is filled only by this
        /// method.
        /// </summary>
        public void PrepareWriteBlocks()
        {
            List<ModbusChannel> channels = new List<ModbusChannel>();
            foreach (ModbusChannel channel in this.Channels)
            {
                channels.Add(channel);
            }

            // Selects channels with false, the write-side counterpart to the constructor's
            // selection with true.
            List<ModbusChannel> sendList = ModbusWrapperHelperFunctions.GetChannelList(channels, false);

            // Takes the same lock as the block-mode send, so a rebuild never happens in the middle
            // of a send. If building fails, the previous blocks stay and the error is logged.
            lock (WriteBlocks)
            {
                try
                {
                    WriteBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(sendList, false, _OnlyConnectedRegisters, _UseBlockWrite, this._MaxBlockSize, this._GatewayConnectionUsed, false);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("error preparing blocks: " + ex.Message);
                }
            }
        }

        #region "Device state handling"
        /// <summary>
        /// Turns this pass's erroneous devices into counters, error-state transitions, warnings and
        /// a summary, all reported through OnConnection.
        /// </summary>
        private void UpdateDeviceStates()
        {
            int numberOfErrorsBeforeFailure = this._NumberOfErrorsBeforeFailure;

            // The first pass after an open uses 1, so a device that fails there is reported at
            // once whatever the configured threshold.
            if (initDeviceStates) numberOfErrorsBeforeFailure = 1;

            // Counters rise by one per failed pass, capped at the threshold. Example with
            // threshold 3: three failed passes give 1, 2, 3; further failures keep 3.
            foreach (int deviceId in ErrorneousDevices)
            {
                if (!this.DeviceErrorCounters.ContainsKey(deviceId)) this.DeviceErrorCounters.Add(deviceId, 1);
                else
                {
                    if (this.DeviceErrorCounters[deviceId] < numberOfErrorsBeforeFailure)
                    {
                        this.DeviceErrorCounters[deviceId]++;
                    }
                }
            }

            // A device with any successful block this pass loses its counter, so only consecutive
            // failures count.
            foreach (int deviceId in new List<int>(this.DeviceErrorCounters.Keys))
            {
                if (!this.ErrorneousDevices.Contains(deviceId))
                {
                    this.DeviceErrorCounters.Remove(deviceId);
                }
            }

            // A counter at the threshold puts the device into the error state once: DeviceState
            // false and, where configured, outputs set to null.
            foreach (int deviceId in DeviceErrorCounters.Keys)
            {
                if (DeviceErrorCounters[deviceId] == numberOfErrorsBeforeFailure && !DevicesInActiveErrorState.Contains(deviceId))
                {
                    errorInfoUpdateRequired = true;

                    DevicesInActiveErrorState.Add(deviceId);
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = deviceId, SetDeviceState = true, DeviceState = false });

                    // Every channel of the failed device is forced to null, whether or not it was
                    // read this pass.
                    foreach (ModbusChannel c in Channels)
                    {
                        if (c.DeviceID == deviceId)
                        {
                            SetNullToOutput(c, true);
                        }
                    }
                }
            }

            // A device leaves the error state as soon as its counter is gone or below the
            // threshold, which in practice means one successful pass.
            foreach (int deviceId in new List<int>(DevicesInActiveErrorState))
            {
                if (!DeviceErrorCounters.ContainsKey(deviceId) || DeviceErrorCounters[deviceId] < numberOfErrorsBeforeFailure)
                {
                    errorInfoUpdateRequired = true;

                    DevicesInActiveErrorState.Remove(deviceId);
                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = deviceId, SetDeviceState = true, DeviceState = true });
                }
            }

            // Warnings are sent for devices whose erroneous membership changed since the last
            // pass, and for all devices on the first pass after an open.
            foreach (int devId in AllDevices)
            {
                if (initDeviceStates || OldErrorDevices.Contains(devId) != ErrorneousDevices.Contains(devId))
                {
                    // Null warning for devices never read, true for erroneous devices, false
                    // otherwise.
                    bool? warning = null;
                    if (this.AtLeastOneRegisterShouldBeRead.Contains(devId))
                    {
                        warning = ErrorneousDevices.Contains(devId);
                    }

                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = devId, SetDeviceWarning = true, DeviceWarning = warning });
                }

                // On the first pass after an open every device gets an explicit state: null if
                // never read, otherwise true unless it is in the error state.
                if (initDeviceStates)
                {
                    bool? state = null;
                    if (this.AtLeastOneRegisterShouldBeRead.Contains(devId))
                    {
                        state = !DevicesInActiveErrorState.Contains(devId);
                    }

                    OnConnection?.Invoke(new ModbusConnectionEventArgs() { DeviceId = devId, SetDeviceState = true, DeviceState = state });
                }
            }

            // The summary is sent only when the error state changed or on the first pass after an
            // open.
            if (initDeviceStates || errorInfoUpdateRequired)
            {
                errorInfoUpdateRequired = false;
                OldErrorDevices = new List<int>(ErrorneousDevices);
                string mess = "";
                // Example: Name "M1" with erroneous devices 2 and 5 gives "M1: 2; 5"; with none it
                // gives "M1: none".
                if (ErrorneousDevices.Count == 0) mess = Name + ": none";
                else mess = Name + ": " + string.Join("; ", ErrorneousDevices);

                OnConnection?.Invoke(new ModbusConnectionEventArgs() { ErrorneousDevices = mess });
            }
        }
        #endregion
    }
}
