/*
 * Polls a device server over HTTP through the static Functions helpers and reports results through
 * public delegate fields. Init checks the root endpoint, runs each update once, then registers up
 * to three cyclic timers: a slow one that refreshes the device list, the consumption logs and a
 * forced state poll on background tasks, a fast one that polls state only for devices marked
 * ready, and one with period 60 that fetches device setup. _knownDeviceIds is the shared state:
 * UpdateDevices sets each id's ready flag and UpdateDeviceStates reads it. Each update method has
 * its own volatile in-progress flag, so an overlapping call returns without doing anything. Close
 * ends the long-poll loop and unregisters the timers, and Init restarts everything.
 */
using Sydefen.Definitions.Clage;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.TimeTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sydefen.ComponentUtils.Clage.DevicesResponse;

namespace Sydefen.ComponentUtils.Clage
{
    public class ClageWrapper
    {
        private ConnectionConfig Connection;

        public DebugEventDelegate OnDebug;
        public ConnectionChanedEEventDelegate OnConnectionChaned;
        public StateEventDelegate OnState;
        public ConsumptionEventDelegate OnConsumption;
        public SetupEventDelegate OnSetup;

        #region private fields
        private bool _connected = false;
        private int _updateInterval;
        private int _updateIntervalFast;
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _updateTimerGuid = System.Guid.Empty;
        private Guid _updateFastTimerGuid = System.Guid.Empty;
        private Guid _updateMinuteTimerGuid = System.Guid.Empty;

        /// <summary>
        /// When true, Init starts a loop that calls UpdateDevices with the stored long-poll id, and
        /// the slow timer no longer fetches the device list.
        /// </summary>
        private bool _useLongPolling = false;
        /// <summary>
        /// The long-poll id sent by the loop. It starts at 1 and is replaced by the top-level rev
        /// of each successful device-list reply.
        /// </summary>
        private long lastLpRef = 1;

        /// <summary>
        /// Maps each configured device id to its ready flag. The flag is true only after a
        /// device-list reply showed that device connected with Flags equal to 0. Keys are fixed at
        /// construction, and only values change later.
        /// </summary>
        private Dictionary<string, bool> _knownDeviceIds = new Dictionary<string, bool>();
        private bool _stopRequestd = false;
        #endregion private fields

        /// <summary>
        /// Ids repeated in knownDeviceIds are added only once, and every id starts as not ready. A
        /// null list leaves the map empty, so the state and setup polls have nothing to request.
        /// </summary>
        public ClageWrapper(ConnectionConfig connection, bool longPolling = false, List<string> knownDeviceIds = null)
        {
            _useLongPolling = longPolling;
            if (knownDeviceIds != null)
            {
                foreach (string knownId in knownDeviceIds)
                {
                    if (!_knownDeviceIds.ContainsKey(knownId))
                    {
                        _knownDeviceIds.Add(knownId, false);
                    }
                }
            }

            Connection = connection;
            // The device server's IP is passed to WebRequests.AddHostToWhiteList before any
            // request goes to it.
            WebRequests.AddHostToWhiteList(Connection.Ip);
        }

        /// <summary>
        /// Returns true only when the root request succeeds and its reply carries Server.Name,
        /// which is returned in name. Timers and the long-poll loop are set up even when this
        /// fails, so polling goes on and UpdateDevices can later report the connection as up.
        /// </summary>
        public bool Init(int updateInterval, int updateIntervalFast, out string response, out string name)
        {
            _stopRequestd = false;
            _updateInterval = updateInterval;
            _updateIntervalFast = updateIntervalFast;

            response = name = "";
            bool success = false;

            // The HTTP status code is discarded; only the boolean result and the parsed
            // Server.Name decide success.
            if (Functions.GetRoot(Connection, out response, out RootResponse.RootResponse answerObject, out HttpStatusCode _))
            {
                if (answerObject != null && answerObject.Server != null && answerObject.Server.Name != null)
                {
                    name = answerObject.Server.Name;
                    success = true;
                    UpdateDevices(longPolling: false); //update devices once + longPolling loop
                    UpdateDeviceStates(true); // get states once
                    UpdateConsumptions(); //update once on init
                    UpdateDeviceSetup(); //update once - timer calls it again periodically
                }
            }

            // Timers from an earlier Init are unregistered by their stored Guids before a new
            // provider is created. On the first call the provider is null, and the
            // null-conditional skips these calls.
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateFastTimerGuid);
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateMinuteTimerGuid);
            _cyclicTimerProvider = new CyclicTimerProvider();
            // An updateInterval of 0 or less disables both the slow timer and the period-60 setup
            // timer, so setup is fetched only by the Init call above.
            if (_updateInterval > 0)
            {
                _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(_updateInterval, _updateTimerCallback);
                _updateMinuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _updateMinuteCallback);
            }
            // An updateIntervalFast of 0 or less disables the fast state poll. Only the forced
            // polls from Init and the slow timer remain.
            if (_updateIntervalFast > 0) {
                _updateFastTimerGuid = _cyclicTimerProvider.RegisterTimer(_updateIntervalFast, _updateFastTimerCallback);
            }

            if (_useLongPolling)
            {
                // The loop runs until Close sets _stopRequestd. Each pass blocks in one long-poll
                // request. A failed pass sleeps 10000 ms inside UpdateDevices, which paces the
                // retries.
                System.Threading.Tasks.Task.Factory.StartNew(
                    ()=>
                    {
                        while (!_stopRequestd)
                        {
                            UpdateDevices(longPolling:true);
                        }
                    });
            }

            // The event fires only on a change. The first successful Init raises it with connected
            // true, while a failing first Init raises nothing because _connected already starts
            // false.
            if (_connected != success) { OnConnectionChaned?.Invoke(new ConnectionChanedEventArgs() {connected = success }); }
            _connected = success;
            return success;
        }

        /// <summary>
        /// Requests already in progress are not interrupted. The long-poll loop exits only after
        /// its current UpdateDevices call returns.
        /// </summary>
        public void Close()
        {
            _stopRequestd = true;
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateFastTimerGuid);
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateMinuteTimerGuid);
        }

        /// <summary>
        /// Runs on the timer's callback thread without starting a task. Because force is false,
        /// only ready devices are queried.
        /// </summary>
        private void _updateFastTimerCallback(string obj)
        {
            UpdateDeviceStates(force: false);
        }

        /// <summary>
        /// Each update gets its own task, so a slow request does not hold back the others.
        /// Overlapping ticks are dropped by each method's in-progress flag.
        /// </summary>
        private void _updateTimerCallback(string obj)
        {
            if (!_useLongPolling)
                System.Threading.Tasks.Task.Factory.StartNew(() => { UpdateDevices(longPolling: false); });
            System.Threading.Tasks.Task.Factory.StartNew(() => { UpdateConsumptions(); });
            System.Threading.Tasks.Task.Factory.StartNew(() => { UpdateDeviceStates(force:true); });
        }
        private void _updateMinuteCallback(string obj)
        {
            UpdateDeviceSetup();
        }
        /// <summary>
        /// These flags are checked and set without a lock. A call that finds its flag already set
        /// returns at once, so a skipped tick is not queued for later.
        /// </summary>
        private volatile bool deviceUpdateInProgress;
        private volatile bool consumptionUpdateInProgress;
        private volatile bool deviceStateUpdateInProgress;
        private volatile bool deviceSetupUpdateInProgress;
        private string deviceIdForConnectioncheck = "";

        /// <summary>
        /// Requests the setup of every known id, whether or not it is ready, and raises OnSetup
        /// with the id for each request that succeeds. Failed requests are skipped silently.
        /// </summary>
        private void UpdateDeviceSetup()
        {
            if (deviceSetupUpdateInProgress)
            {
                return;
            }

            deviceSetupUpdateInProgress = true;

            try
            {
                foreach (var KnDevId in _knownDeviceIds.Keys)
                {
                    string response2;
                    if (GetDeviceSetup(out response2, KnDevId, out Sydefen.ComponentUtils.Clage.DeviceSetupResponse.DeviceSetupResponse answerObject2, out var httpStatusCode2))
                    {
                        OnSetup?.Invoke(new SetupEventArgs()
                        {
                            deviceId = KnDevId,
                            setup = answerObject2,
                            response = response2
                        });
                    }
                }
            }
            catch
            {
            }

            // The flag is cleared after the catch, so an exception inside the loop does not block
            // later setup polls.
            deviceSetupUpdateInProgress = false;
        }

        /// <summary>
        /// With force false only ready ids are requested. With ids A ready and B not, a fast tick
        /// queries A only, while a slow tick or Init queries both. The &amp;&amp; short-circuits,
        /// so a skipped id causes no request.
        /// </summary>
        private void UpdateDeviceStates(bool force)
        {
            if (deviceStateUpdateInProgress)
            {
                return;
            }

            deviceStateUpdateInProgress = true;

            try
            {
                foreach (var KnDevId in _knownDeviceIds.Keys)
                {
                    string response2;
                    if ((_knownDeviceIds[KnDevId] || force) && GetDeviceState(out response2, KnDevId, out Sydefen.ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse answerObject2, out var httpStatusCode3))
                    {
                        // Unlike OnSetup, this event carries no device id. The receiver has to
                        // take it from the state object or the raw response.
                        OnState?.Invoke(new StateEventArgs
                        {
                            state = answerObject2,
                            response = response2
                        });
                    }
                }
            }
            catch
            {
            }

            deviceStateUpdateInProgress = false;
        }

        /// <summary>
        /// Makes two requests in order: the total log first, then, after a 500 ms pause, the
        /// last-usage log. The second is tried only if the first succeeds. Each success raises
        /// OnConsumption, with total telling the two apart, and each failure raises a non-verbose
        /// OnDebug message.
        /// </summary>
        private void UpdateConsumptions()
        {
            if (consumptionUpdateInProgress)
            {
                return;
            }

            try
            {
                consumptionUpdateInProgress = true;
                bool full = true;
                if (Functions.GetConsumption(Connection, null, full, out string response2, out LogsResponse.LogsResponse answerObject2, out HttpStatusCode httpStatusCode))
                {
                    OnConsumption?.Invoke(new ConsumptionEventArgs()
                    {
                        log = answerObject2,
                        total = full,
                        response = response2
                    });
                    System.Threading.Thread.Sleep(500);

                    full = false;

                    if (Functions.GetConsumption(Connection, null, full, out response2, out answerObject2, out httpStatusCode))
                    {
                        OnConsumption?.Invoke(new ConsumptionEventArgs()
                        {
                            log = answerObject2,
                            total = full,
                            response = response2
                        });
                    }
                    else
                    {
                        OnDebug?.Invoke(new DebugEventArgs()
                        {
                            message = "Error polling (last usage) consumption values: " + response2,
                            verbose = false
                        });
                    }
                }
                else
                {
                    OnDebug?.Invoke(new DebugEventArgs()
                    {
                        message = "Error polling (total) consumption values: " + response2,
                        verbose = false
                    });
                }
            }
            catch
            {
            }

            consumptionUpdateInProgress = false;
        }

        /// <summary>
        /// Fetches the device list, blocking in long-poll mode, and updates the ready flag of each
        /// known id found in it. Ids missing from the reply, or whose Connected, Info or Flags is
        /// null, keep their previous flag. The full reply is also raised through OnState.
        /// </summary>
        private void UpdateDevices(bool longPolling)
        {
            if (deviceUpdateInProgress){ 
                return;
            }
            deviceUpdateInProgress = true;
            try
            {
                long? longpollid = null;
                // In normal mode the id is null, so the request returns the current list at once.
                if (longPolling)
                {
                    longpollid = lastLpRef;
                }
                bool success = Functions.GetDevices(Connection,longpollid,  out string response, out DevicesResponse.DevicesResponse answerObject, out HttpStatusCode httpStatusCode);
                if (success && answerObject?.Devices != null) {
                    // The keys are copied with ToList so that values can be assigned inside the
                    // loop. For each known id, the inner loop stops at the first device with a
                    // matching Id.
                    foreach (var KnDevId in _knownDeviceIds.Keys.ToList())
                    {
                        foreach (DevicesResponse.Device device in answerObject.Devices)
                        {
                            if (device.Id.Equals(KnDevId)) {
                                if (device.Connected == null || device.Info == null || device.Info.Flags == null) { break; }
                                // For example, Connected true with Flags 0 gives ready, while
                                // Connected false or Flags 4 gives not ready.
                                _knownDeviceIds[KnDevId] = device.Connected.Value && device.Info.Flags == 0;
                                break;
                            }
                        }
                    }
                    // The device list is read before the rev is stored, so the next long-poll
                    // request names the revision this reply describes.
                    if (answerObject.rev != null) {
                        lastLpRef = (long)answerObject.rev;
                    }
                    OnState?.Invoke(new StateEventArgs()
                    {
                        state = answerObject,
                        response = response
                    });
                }
                else
                {
                    OnDebug?.Invoke(new DebugEventArgs() { verbose = false, message = "UpdateDevices failed -> Set Disconnected" });
                    // Blocks the calling thread for 10 seconds while deviceUpdateInProgress stays
                    // set, so any other UpdateDevices call in that time is skipped.
                    System.Threading.Thread.Sleep(10000);
                }
                // The connection state follows only the request's boolean result. A successful
                // request whose Devices is null still counts as connected.
                if (_connected != success) { OnConnectionChaned?.Invoke(new ConnectionChanedEventArgs() { connected = success }); _connected = success; }
            }
            catch (Exception)
            {

            }
            deviceUpdateInProgress = false;
        }

        #region Functions

        /// <summary>
        /// Each public member below passes the stored Connection to the matching Functions method.
        /// These calls need no Init and are not guarded by the in-progress flags, so they can run
        /// alongside the timers.
        /// </summary>
        public bool GetDevices(out string response, long? longPollId, out DevicesResponse.DevicesResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetDevices(Connection, longPollId, out response, out answerObject, out statusCode);
        }

        public bool GetDeviceState(out string response, string deviceId, out Sydefen.ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetDeviceState(Connection, deviceId, out response, out answerObject, out statusCode);
        }

        public bool GetDeviceSetup(out string response, string deviceId, out Sydefen.ComponentUtils.Clage.DeviceSetupResponse.DeviceSetupResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetDeviceSetup(Connection, deviceId, out response, out answerObject, out statusCode);
        }

        public bool GetConsumption(out string response, long? longPollId, bool total, out LogsResponse.LogsResponse answerObject, out HttpStatusCode statusCode)
        {
            return Functions.GetConsumption(Connection, longPollId, total, out response, out answerObject, out statusCode);
        }

        public bool SearchDevices(out string response, out HttpStatusCode statusCode)
        {
            return Functions.SearchDevices(Connection, out response, out statusCode);
        }



        /// <summary>
        /// Setters that forward to Functions. They do not update the ready flags or raise events;
        /// changes show up only on a later poll.
        /// </summary>
        public bool SetSetpoint(string deviceId, int value, int customerId, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetSetpoint(Connection, deviceId, value, customerId, out response, out statusCode);
        }

        public bool SetConfiguration(string deviceId, string key, int value, out string response, out HttpStatusCode statusCode)
        {
            return Functions.SetConfiguration(Connection, deviceId, key, value, out response, out statusCode);
        }

        #endregion Functions
    }
}
