/*
 * Keeps a process-wide registry of CYTEZA components and drives two timers over it that re-arm
 * themselves. On each reconnect tick, disconnected tunneling or USB components have their wrapper
 * asked to check the connection, unless the framework reconnects by itself; this check runs while
 * holding the shared CYTEZASynchronizationContext semaphore. On each heartbeat tick, the code
 * counts whole minutes since the heartbeat started and writes an alive test to a component's test
 * group address on minutes that are a multiple of that component's test interval. Each tick stops
 * its timer on entry and restarts it when done unless the matching Stop method was called, so
 * ticks of one timer do not overlap. Components are read from a snapshot of the dictionary taken
 * under its lock.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Linq;

using Sydefen.Utils.Settings;
using Sydefen.Definitions;
using Sydefen.CYTEZA;
using Cyteza.Falcon.Sdk;
namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    /// <summary>
    /// One process-wide instance holds all registered CYTEZA components and runs one reconnect timer
    /// and one heartbeat timer for them.
    /// </summary>
    public class CytezaReconnectSingleton
    {

        /// <summary>
        /// Lazy creates the instance once, on the first read of Instance; that creation reads the
        /// settings and starts both timers.
        /// </summary>
        private static readonly Lazy<CytezaReconnectSingleton> _instance = new Lazy<CytezaReconnectSingleton>(() => new CytezaReconnectSingleton());

        private System.Timers.Timer _Timer;
        private System.Timers.Timer _HeartBeatTimer;
        /// <summary>
        /// Set by StopHeartBeatTimer so that the finally block of a running heartbeat tick does not
        /// restart the timer.
        /// </summary>
        private bool HeartbeatTimerStopped;
        /// <summary>
        /// Set by StopReconnectTimer so that a running reconnect tick does not restart the timer
        /// when it finishes.
        /// </summary>
        private bool _ReconnectTimerStopped = false;
        private double _ElapsedMilliSeconds = 0;
        /// <summary>
        /// Whole minutes since the heartbeat stopwatch started, for example 150000 ms gives 2.
        /// </summary>
        private long _HearBeatMinuteCounter = 0;
        /// <summary>
        /// Registered components keyed by AutoIncrementID; adding, removing and taking snapshots
        /// all lock on this dictionary.
        /// </summary>
        private Dictionary<uint,CYTEZAComponent> dict = new Dictionary<uint,CYTEZAComponent>();

        /// <summary>
        /// Defaults in milliseconds. They stay in effect when reading the server settings in the
        /// constructor throws; settings read before the exception keep the values already read.
        /// </summary>
        public int ReconnectInterval { get; set; } = 30000;

        public int ReconnectDelay { get; set; } = 100;

        public int HeartBeatInterval { get; set; } = 1000;
        public bool ReconnectUseAwait { get; set; } = false;

        public bool ReconnectUseDelay { get; set; } = false;

        public bool HeartBeatUseAwait { get; set; } = true;

        public bool HeartBeatUseDelay { get; set; } = true;

        public int HeartBeatDelay { get; set; } = 2500;

        public bool HeartBeatCalcInterval { get; set; } = false;

        private Stopwatch swHeartBeat = new Stopwatch();

        /// <summary>
        /// Next whole minute to handle. It starts at 1, so nothing is sent during the first minute.
        /// </summary>
        long NextMinute = 1;

        /// <summary>
        /// Private Ctor is used because of Singleton-Pattern.
        /// Use the Instance-Property for getting at the Singleton-Object.
        /// </summary>
        private CytezaReconnectSingleton()
        {
            try
            {
                this.ReconnectInterval = ServerConfigSettingsManager.Singleton.GetCYTEZAReconnectInterval();
                this.ReconnectDelay = ServerConfigSettingsManager.Singleton.GetCYTEZAReconnectDelay();
                this.ReconnectUseAwait = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatUseAwait();
                this.ReconnectUseDelay = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatUseDelay();

                this.HeartBeatInterval = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatInterval();
                this.HeartBeatUseAwait = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatUseAwait();
                this.HeartBeatUseDelay = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatUseDelay();
                this.HeartBeatDelay = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatDelay();
                this.HeartBeatCalcInterval = ServerConfigSettingsManager.Singleton.GetCYTEZAHeartbeatCalcInterval();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            // The timers start even if the settings could not be read, using the defaults above.
            StartReconnectTimer();
            StartHeartBeatTimer();
        }

        /// <summary>
        /// Getter for singleton class.
        /// (Global variation on the Singleton-Pattern that uses a Private Construtor.)
        /// </summary>
        public static CytezaReconnectSingleton Instance
        {
            get
            {
                return _instance.Value;
            }
        }


        public void StartHeartBeatTimer() 
        {
           // The timer is created only once; later calls reset the minute clock and start the
           // timer again.
           if (_HeartBeatTimer == null)
           {
               _HeartBeatTimer = new System.Timers.Timer();
               _HeartBeatTimer.Interval = HeartBeatInterval;
               _HeartBeatTimer.Elapsed -= async (sender, e) => await OnHeartBeatEventAsync();
               _HeartBeatTimer.Elapsed += async (sender, e) => await OnHeartBeatEventAsync();
           }
            
           _ElapsedMilliSeconds = 0;
           // A new stopwatch restarts the minute count from 0.
           swHeartBeat = new Stopwatch();
           swHeartBeat.Start();
           HeartbeatTimerStopped = false;
           _HeartBeatTimer.Start();
        }

        public void StopHeartBeatTimer()
        {
            try
            {
                HeartbeatTimerStopped = true;
                _HeartBeatTimer?.Stop();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public void StartReconnectTimer()
        {
            try {
               if (_Timer == null)
               {
                  _Timer = new System.Timers.Timer();
                  // AutoReset is true, but each tick stops the timer first and restarts it in its
                  // finally block, so ticks do not overlap.
                  _Timer.AutoReset = true;
                  _Timer.Interval = ReconnectInterval;
                  _Timer.Elapsed -= async (sender, e) => await OnTimedEventAsync();
                  _Timer.Elapsed += async (sender, e) => await OnTimedEventAsync();
               }
               _ReconnectTimerStopped = false;
               _Timer.Start();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }
        
        public void StopReconnectTimer()
        {
            try{
                _ReconnectTimerStopped = true;
               _Timer.Stop();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private async Task OnHeartBeatEventAsync()
        {
           // Stopped for the length of the tick so a slow round of alive tests, with
           // HeartBeatDelay per component when awaited, cannot start a second tick.
           _HeartBeatTimer?.Stop();

            _HearBeatMinuteCounter = swHeartBeat.ElapsedMilliseconds / 60000;

            try
            {
                CYTEZAComponent[] values;
                lock (dict)
                    values = dict.Values.ToArray();
                // Runs at most once per minute: after a round NextMinute moves past the current
                // minute, so later ticks in the same minute fail this check.
                if (_HearBeatMinuteCounter >= NextMinute)
                {

                    for (int i = 0; i < values.Length; i++)
                    {
                        // A component is tested only if it has a test address, a positive
                        // interval, a static timer configuration and a connected state, and the
                        // minute is a multiple of its interval; with interval 5, minutes 5, 10 and
                        // 15 qualify.
                        if (!string.IsNullOrEmpty(values[i].GetTestGrpAddr())
                            && values[i].GetTestGrpAddrInterval() > 0
                            && values[i]._IsStaticTimerConfig
                            && NextMinute % values[i].GetTestGrpAddrInterval() == 0
                            && values[i].BCUState == Sydefen.CYTEZA.BCUStates.connected)
                        {
                            // USB and IP connections use different wrappers; a component whose
                            // wrapper for its configuration is null is skipped.
                            if (values[i].IsUsbConfig)
                            {
                                if (values[i].FalconUSBWrapper == null)
                                    continue;

                                if (this.HeartBeatUseAwait)
                                {
                                    await values[i].FalconUSBWrapper.AliveTestWriteAsync(values[i].GetTestGrpAddr()).ConfigureAwait(false);
                                }
                                else
                                {
                                    values[i].FalconUSBWrapper.AliveTestWriteAsync(values[i].GetTestGrpAddr()).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (values[i].FalconWrapper == null)
                                    continue;

                                if (this.HeartBeatUseAwait)
                                {
                                    await values[i].FalconWrapper.AliveTestWriteAsync(values[i].GetTestGrpAddr()).ConfigureAwait(false);
                                }
                                else
                                {
                                    values[i].FalconWrapper.AliveTestWriteAsync(values[i].GetTestGrpAddr()).ConfigureAwait(false);
                                }
                            }

                            // The pause between components is taken only when the writes are
                            // awaited.
                            if (this.HeartBeatUseAwait)
                            {
                                await Task.Delay(this.HeartBeatDelay);
                            }
                        }
                    }
                }

                // Updated on every tick, even when no round ran, so NextMinute is one past the
                // last minute seen: a counter of 3 gives 4.
                NextMinute = _HearBeatMinuteCounter + 1;
            }
            catch(Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                // The timer is restarted only if StopHeartBeatTimer was not called while the tick
                // ran.
                if (!HeartbeatTimerStopped)
                {
                    _HeartBeatTimer.Start();
                }
            }
        }

        public void AddCytezaComponent(CYTEZAComponent component)
        {
            try
            {
                lock (dict)
                {
                    // If a component is already registered under the same AutoIncrementID, it is
                    // not replaced.
                    if (!dict.ContainsKey(component.AutoIncrementID))
                       dict.Add(component.AutoIncrementID,component);
                }
            }
            catch(Exception e)
            {
              SimpleTrace.DebugError(e.ToString());
            }
        }

        public void RemoveCytezaComponent(CYTEZAComponent component)
        {
            try
            {
                lock (dict)
                {
                    if (dict.ContainsKey(component.AutoIncrementID))
                        dict.Remove(component.AutoIncrementID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private async Task OnTimedEventAsync()
        {
            _Timer.Stop();
           
            try 
            {
                // With no components registered, the timer is restarted at once and the round is
                // skipped.
                if (dict.Values.Count == 0)
                {
                    _Timer.Start();
                    return;
                }

                CYTEZAComponent[] values;
                lock (dict)
                    values = dict.Values.ToArray();
                for (int i = 0; i < values.Length; i++)
                {
                    // Only tunneling and USB configurations are handled here, and only when the
                    // wrapper for that configuration exists.
                    if (values[i]._IsFalconTunnelingConfig || values[i].IsUsbConfig)
                    { 
                        if (values[i]._IsFalconTunnelingConfig && values[i].FalconWrapper == null)
                            continue;

                        if (values[i].IsUsbConfig && values[i].FalconUSBWrapper == null)
                            continue;
                    }
                    else
                    {
                        continue;
                    }

                    # region AutoConnect
                    switch (values[i].BCUState)
                    {
                        case BCUStates.disconnected:
                            try
                            {
                                // The semaphore is shared with other CYTEZA code, so a connection
                                // check waits until no other holder is working with the gateway
                                // connections.
                                await CYTEZASynchronizationContext.Semaphore.WaitAsync();

                                // If AutoConnectAvailable, then the framework will connect automatically soon.
                                if (!values[i].AutoConnectAvailable)
                                {
                                    if (this.ReconnectUseAwait)
                                    {
                                        if (values[i].IsUsbConfig)
                                        {
                                            await values[i].FalconUSBWrapper.CheckConnectAsync().ConfigureAwait(false);  // check connect state after the last connect error
                                        }
                                        else
                                        { 
                                            await values[i].FalconWrapper.CheckConnectAsync().ConfigureAwait(false);  // check connect state after the last connect error
                                        }
                                    }
                                    else
                                    { 
                                        if (values[i].IsUsbConfig)
                                        {
                                            await values[i].FalconUSBWrapper.CheckConnectAsync().ConfigureAwait(false);  // check connect state after the last connect error
                                        }
                                        else
                                        {
                                            values[i].FalconWrapper.CheckConnectAsync().ConfigureAwait(false);  // check connect state after the last connect error
                                        
                                        }
                                    }
                                        
                                }
                            }
                            finally
                            {
                                // Released in finally so that an exception during the check does
                                // not leave other waiters blocked.
                                CYTEZASynchronizationContext.Semaphore.Release();
                            }

                            break;

                        // Components that are connecting or already connected need no action on
                        // this tick.
                        case BCUStates.connecting:
                            break;

                        case BCUStates.connected:
                            break;

                        default:
                            // Do nothing
                            break;
                    }

                    // When awaiting is configured, the checks of several components are spread out
                    // by ReconnectDelay.
                    if (this.ReconnectUseAwait)
                    {
                        await Task.Delay(ReconnectDelay).ConfigureAwait(false);
                    }
                    #endregion
                }
            }
            catch(Exception e) 
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                // The timer is restarted only if StopReconnectTimer was not called while the tick
                // ran.
                if(!_ReconnectTimerStopped)
                {
                    _Timer.Start();
                }
            }
        }

        /// <summary>
        /// Stops and releases the reconnect timer.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_Timer != null)
                {
                    _Timer.Stop();
                    _Timer.Elapsed -= async (sender, e) => await OnTimedEventAsync();
                    _Timer.Dispose();
                }
            }
            catch(Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }
    }
}
