/*
 * Connects the configured bus devices to shared properties. Each device gets a shared property:
 * writes to it become group telegrams, reads become read requests, and telegrams the driver
 * receives are converted back into datapoint values and published. The driver in _SelectedDriver
 * is built from _CurrentConfigurationData, which selects routing, tunnelling, fallback tunnelling
 * or USB, each with a Falcon or Cyvelix backend; lifecycle calls, activation changes and
 * configuration changes wire, open, close and replace it. On the server, writes wait in a queue
 * until the bus first accepts one or a one-shot loop timer ends the queue phase, after which they
 * go straight to the bus. Heartbeat timers, an automatic switch to the fallback tunnel after a
 * disconnect, read-based device initialization, a per-second telegram counter and optional
 * telegram archiving run beside this, and status, debug and monitor text goes out through further
 * shared properties.
 */
using System;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Drawing.Design;
using SydefenSELDATRO.CodeGeneration;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils.Timer;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Conversion;

using Sydefen.Resources;
using Sydefen.CYTEZA.Configuration;
using Sydefen.CYTEZA;
using Sydefen.Utils.Cyteza;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Layer.Communication.TelnetClient;
using Sydefen.Utils.Threads;
using System.Collections.Concurrent;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Component.Definitions.Exceptions;
using Sydefen.Utils.Settings;
using System.Linq;
using Cyteza.Falcon;
using System.Threading.Tasks;
using Sydefen.Utils.TaskManagment;
using Sydefen.CYTEZA.USB;
using Sydefen.CYTEZA.Backend;
using Sydefen.ComponentUtils;
using NLog;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    /// <summary>
    /// State lives in three places: component properties read and written through
    /// GetValue/SetValue, the working configuration copy in _CurrentConfigurationData, and the
    /// driver in _SelectedDriver. Most runtime decisions read the last two, so anything that
    /// replaces either must also re-wire the driver events and refresh the published configuration
    /// flags.
    /// </summary>
    public class CYTEZAComponent : SydefenComponent, EIBRequestable2
    {
        /// <summary>
        /// Guards StartTelegramTimer and StopTelegramCounter so the counter timer's Change is
        /// issued only on a real start or stop transition, never twice in a row.
        /// </summary>
        private bool _TelegramCounterTimerRunning;
        /// <summary>
        /// Passed with a fixed secondary id of 1 to CytezaBus.Unlock each time TurnOn runs.
        /// </summary>
        private const ushort u_manufacturerId = 504;
        /// <summary>
        /// One-shot timer created by InitAndStartLoopTimer; its Elapsed handler ends the
        /// server-side queue phase.
        /// </summary>
        private System.Timers.Timer _LoopTimer;
        /// <summary>
        /// Set to DateTime.Now when the driver reports a disconnect and reset to null by
        /// DisposeAutoTunnelSwitchTimer; it is only read to print how long the connection has been
        /// down before the fallback switch.
        /// </summary>
        private DateTime? _LastDisconnectTime;
        /// <summary>
        /// Created by InitAutoTunnelSwitchTimer with an interval of AutoTunnelingSwitch seconds
        /// times 1000, so a setting of 30 gives a 30000 ms wait. It is started after start-up and
        /// on every disconnect while the driver is open, and stopped again when the driver reports
        /// a connection.
        /// </summary>
        private System.Timers.Timer _AutoTunnelConfigSwitchTimer;
        /// <summary>
        /// The active driver. Every path that replaces it first disconnects the old instance from
        /// this component's event handlers and then connects the new one through
        /// CYTEZADriverCreator, so only one driver at a time feeds _SelectedDriver_eisDataEvent and
        /// the BCU state handler.
        /// </summary>
        private EIBComponentBackend _SelectedDriver;

        /// <summary>
        /// All of these are assigned in InitStaticProperties and stay null until it has run, so any
        /// method that sends on them, including the driver event handlers, depends on that call
        /// having happened first.
        /// </summary>
        private SharedProperty _SPMonitor;
        private SharedProperty _SPInitializeDevices;
        private SharedProperty _SPBCUState;
        private SharedProperty _SPInitializing;
        private SharedProperty _SPInitializeOnActivate;
        private SharedProperty _SPActive;
        private SharedProperty _SPSendActive;
        private SharedProperty _SpConnectionInfo;
        private SharedProperty _SpDriverConnectMqtt;
        private SharedProperty _SpDriverConnectBacnet;
        private SharedProperty _SpIpTunnelingConfigDefaultActive;
        private SharedProperty _SpIpTunnelingConfigFallBackActive;
        private SharedProperty _SpIpRoutingConfigActive;
        private SharedProperty _SpUsbConfigActive;
        private SharedProperty _SpIpRoutingConfig;
        private SharedProperty _SpIpTunnelingConfigDefault;
        private SharedProperty _SpIpTunnelingConfigFallback;
        private SharedProperty _SpGenericConfig;
        private SharedProperty _SpDebug;
        private SharedProperty _SpUnknownAddressDetected;
        private SharedProperty _SpUnkownAddressTelegram;
        private SharedProperty _SpUnknownDeviceSignal;
        private SharedProperty _SpUnkownDeviceTelegram;
        private SharedProperty _SpTelegramTraffic;

        /// <summary>
        /// Name-to-device lookup used by the driver-connect handler. It is built once, on the first
        /// packet, from the device list as it stands at that moment.
        /// </summary>
        private Dictionary<string, EIBDevice> _channelMap;
        /// <summary>
        /// Local heartbeat timer. InitHeartBeatII creates it in a stopped state,
        /// StartHeartbeatTimerII arms it, OpenDriver(false) stops it and DisposeTimer releases it
        /// under _threadLock.
        /// </summary>
        private System.Threading.Timer _Timer;
        /// <summary>
        /// Heartbeat intervals in the configuration are in minutes; multiplying by 60000 gives
        /// milliseconds, so an interval of 5 becomes 300000 ms.
        /// </summary>
        private const int _IntervalFactor = 60000;
        /// <summary>
        /// Copied from the configuration by InitHeartBeatII only when the text passes
        /// GAUtils.CheckGrpAddress. While it is empty, the heartbeat and SendTestGroupAddress fall
        /// back to the literal "31/7/255".
        /// </summary>
        private string testGrpAddress;
        /// <summary>
        /// Runtime activity flag. It starts as a copy of the Active property, but ActivateReceived
        /// can change it without writing Active. Sends, reads for initialization and driver opening
        /// all test this field, not the property.
        /// </summary>
        public bool _IsActive;
        /// <summary>
        /// Mirrors the last argument passed to OpenDriver. The auto-tunnel switch only acts, and is
        /// only restarted on disconnect, while this is true.
        /// </summary>
        private bool _IsOpened;
        /// <summary>
        /// Set on every connect: true for Falcon tunnelling configurations and false otherwise.
        /// Through AutoConnectAvailable it makes the local heartbeat tick do nothing.
        /// </summary>
        private bool _AutoConnectAvailable;
        /// <summary>
        /// Counts telegrams sent, read and received. It is changed only with Interlocked and is
        /// swapped back to zero each time the value is published.
        /// </summary>
        private int _TelegramCounter;
        private System.Threading.Timer _TelegramCountTimer;
        private object _Lock = new object();
        /// <summary>
        /// Publishing period in ms. With 1000 the value sent on _SpTelegramTraffic is the number of
        /// telegrams seen in roughly the last second.
        /// </summary>
        private int _TelegramCounterPeriod = 1000;
        protected TelegramArchiverManager _ArchiverManager = new TelegramArchiverManager();
        /// <summary>
        /// Guards _LastSPGuid, which is written by the send paths and read by the receive handler
        /// on another thread.
        /// </summary>
        private object _LockLastGuid = new object();
        /// <summary>
        /// Shared property ID of the last value written to the bus. The receive handler snapshots
        /// it to recognise the internal echo of that write and not publish it back to the same
        /// property.
        /// </summary>
        private Guid _LastSPGuid = Guid.Empty;
        /// <summary>
        /// Held by a heartbeat tick while it runs and by DisposeTimer, so the timer is never
        /// disposed in the middle of a tick.
        /// </summary>
        private readonly object _threadLock = new object();
        /// <summary>
        /// Working clone of the persisted ConfigurationData. Runtime changes such as
        /// connection-string parsing or backend switches change this copy only, not the stored
        /// property.
        /// </summary>
        private CYTEZAInterfaceConfigurationData _CurrentConfigurationData = new CYTEZAInterfaceConfigurationData();
        private CYTEZAInterfaceConfigurationData _GenericConfigurationData = new CYTEZAInterfaceConfigurationData();
        /// <summary>
        /// Cache of the last value per group address. It is filled from received telegrams and read
        /// results, and requestEISValue answers from it when the entry is young enough.
        /// </summary>
        private EISStateTable StateTable = new EISStateTable();
        /// <summary>
        /// Snapshot of _LastSPGuid taken under _LockLastGuid at the start of each received
        /// telegram, so the whole device loop compares against one consistent value.
        /// </summary>
        private Guid _CopyOfSPGuid = Guid.Empty;
        private bool _DoHeartbeat = true;
        /// <summary>
        /// Starts disconnected, so SendValueToBus and driver-connect writes are refused until the
        /// driver reports a connection through _SelectedDriver_BCUStateChangedEvent.
        /// </summary>
        private BCUStates _BCUState = BCUStates.BCUDisconnected;
        private bool _InitializeAllDevices = true;

        /// <summary>
        /// Each new instance raises the static NoOfInstances, which StartHeartbeatTimerII uses as
        /// the upper bound of the random start offset for Falcon tunnelling heartbeats.
        /// </summary>
        public CYTEZAComponent()
        {
            NoOfInstances++;
        }

        /// <summary>
        /// Runs after the stored properties are loaded: it builds the working configuration copy,
        /// links every device to its shared property ID, registers the archiver if logging is on,
        /// and copies Active into _IsActive.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Cloning means later runtime changes to the configuration never write back into the
            // stored ConfigurationData property; only TriggerInterfaceConfigurationData replaces
            // both.
            _CurrentConfigurationData = ConfigurationData.Clone() as CYTEZAInterfaceConfigurationData;
            _CurrentConfigurationData.CytezaComponentName = this.Name;

            // Devices find their shared property by name here. device.SPID is what
            // HandleDriverConnectValue, SendNullToEisDevices and the receive handler later use to
            // look the property up again, so a device without a matching property keeps its old
            // SPID.
            foreach (EIBDevice device in DeviceList.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(device.Name);
                if (sp != null)
                {
                    device.SPID = sp.SPID;
                }
            }

            // Only registers an archiver. Archiving itself starts later in
            // SendValuesAfterAllComponentsAreTurnedOn with the configured LogInterval.
            if (ETS4Log)
            {
                InitializeArchiver();
            }

            _IsActive = Active;
        }

        #region Queue

        /// <summary>
        /// Queue aller asynchronen CYTEZA-Telegramme
        /// </summary>
        ConcurrentQueue<QueueValuePacket> QueueValuesToBus;
        /// <summary>
        /// Upper bound on queued packets. When a send fails and the queue holds more than 5000
        /// entries, the oldest one is dropped; SendValuesAfterAllComponentsAreTurnedOn also uses
        /// the same value as a 5000 ms delay.
        /// </summary>
        const int QueueMax = 5000;

        /// <summary>
        /// Handle of the background loop started by InitQueue. DeInitQueue waits on it for at most
        /// one second.
        /// </summary>
        Task OutputTask = null;

        /// <summary>
        /// Serves two roles: it keeps the output loop running, and it tells
        /// SendValueToCYTEZAAndPropagateACK to enqueue instead of sending. The loop clears it after
        /// its first successful send, the loop timer clears it on timeout, and
        /// TriggerUseValueToBusQueue sets it directly.
        /// </summary>
        public bool bRunQueue { get; set; } = true;

        /// <summary>
        /// The queue object is created only once, so packets that stayed queued after a stop are
        /// still there when the loop starts again; each call starts a new loop task.
        /// </summary>
        private void InitQueue()
        {
            try
            {
                if (QueueValuesToBus == null)
                {
                    QueueValuesToBus = new ConcurrentQueue<QueueValuePacket>();
                }
                OutputTask = RunOutputQueue();
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

        }

        /// <summary>
        /// Waits up to 1000 ms for the loop task to return and then forgets the handle; it does not
        /// clear bRunQueue, so callers stop the loop first.
        /// </summary>
        private void DeInitQueue()
        {
            if (OutputTask != null)
            {
                OutputTask.Wait(1000);
                OutputTask = null;
            }
        }

        /// <summary>
        /// Background loop that polls every 50 ms and only ever tries the packet at the head. A
        /// head that fails to send stays in place and is retried on the next pass, which keeps the
        /// order in which values were written.
        /// </summary>
        private Task RunOutputQueue()
        {
            return Task.Run(() =>
            {
                while (true)
                {
                    if (!bRunQueue)
                    {
                        break;
                    }

                    try
                    {
                        QueueValuePacket item;
                        // Peek rather than dequeue, so a write that fails because the bus is still
                        // disconnected is retried on the next pass instead of being lost.
                        if (QueueValuesToBus.TryPeek(out item))
                        {
                            if (item.Value == null || !DeviceList.Contains(item.sp.Name))
                            {
                                // A read request is executed here and a value for an unknown
                                // device is dropped. Neither can succeed as a write, so keeping
                                // it at the head would hold back all later packets.
                                QueueValuesToBus.TryDequeue(out item);
                                if (item.Value == null)
                                {
                                    RequestValueFromCYTEZA(item.sp);
                                }
                                continue;
                            }

                            // Returns true only when the driver confirmed the telegram. It returns
                            // false while the BCU state is disconnected, when the device or its
                            // address is missing, or when the address bytes sum to zero.
                            var success = SendValueToBus(item.Value, item.TimeStamp, item.sp);
                            if (success)
                            {
                                // Clearing the flag here ends this loop after the drain. It also
                                // makes SendValueToCYTEZAAndPropagateACK send directly from now on
                                // instead of enqueueing.
                                bRunQueue = false;
                                QueueValuesToBus.TryDequeue(out item);
                                // Everything left is sent once in order and removed whatever the
                                // result; a packet that fails here is not retried.
                                while (QueueValuesToBus.TryDequeue(out item))
                                {
                                    success = SendValueToBus(item.Value, item.TimeStamp, item.sp);
                                }
                            }
                            else
                            {
                                // Each failed pass drops at most one packet, so a queue of 5001
                                // entries shrinks to 5000 on the next failure and the size stays
                                // bounded even while the bus is down.
                                if (QueueValuesToBus.Count > QueueMax)
                                {
                                    QueueValuesToBus.TryDequeue(out item);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Paces retries to about 20 per second while the bus refuses values.
                    Thread.Sleep(50);
                }
            });
        }

        /// <summary>
        /// The flag must be set before InitQueue, or the new task would see false on its first
        /// check and end immediately.
        /// </summary>
        private void StartOutputQueue()
        {
            bRunQueue = true; InitQueue();
        }

        /// <summary>
        /// Only clears the flag; the loop ends at its next check, and any packets still queued stay
        /// in the queue.
        /// </summary>
        private void StopOutputQueue()
        {
            bRunQueue = false;
        }

        #endregion Queue

        #region falcon usb
        /// <summary>
        /// Returns null unless the driver is both an EIBFalconBackEndUSB and an
        /// EIBComponentBackendGeneric whose wrapper is an EIBFalconUSBWrapper.
        /// </summary>
        public EIBFalconUSBWrapper FalconUSBWrapper
        {
            get
            {
                var fb = _SelectedDriver as EIBFalconBackEndUSB;
                if (fb != null)
                {
                    var fbe = fb as EIBComponentBackendGeneric;
                    if (fbe != null)
                    {
                        return fbe.EIBWrapper as EIBFalconUSBWrapper;
                    }
                }

                return null;
            }
        }
        #endregion

        /// <summary>
        /// Same pattern for the EibNet backend: null unless all three casts succeed.
        /// </summary>
        public EIBFalconEibnetWrapper FalconWrapper
        {
            get
            {
                var fb = _SelectedDriver as EIBFalconBackendEibNet;
                if (fb != null)
                {
                    var fbe = fb as EIBComponentBackendGeneric;
                    if (fbe != null)
                    {
                        return fbe.EIBWrapper as EIBFalconEibnetWrapper;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The SDK unlock runs on every TurnOn. The driver, the output queue and the counter timer
        /// are created only when no driver exists yet, so a TurnOn after TurnOff, which closes but
        /// keeps the driver, reuses the existing driver.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            UnlockCytezaBus();

            if (_SelectedDriver == null)
            {
                _SelectedDriver = CYTEZADriverCreator.CreateDriver(this, _CurrentConfigurationData);
                if (_SelectedDriver != null)
                {
                    CYTEZADriverCreator.ConnectToDriverEvents(this, _SelectedDriver);
                }

                // The queue exists only on the server and only while bRunQueue is true, which
                // follows the UseValueToBusQueue setting.
                if (AppFunctions.IsServer() && bRunQueue)
                {
                    StartOutputQueue();
                }

                // Created with infinite due time and period, so nothing is published until
                // StartTelegramTimer arms it.
                _TelegramCountTimer = new System.Threading.Timer(ResetTelegramCounter, null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Interlocked.Exchange reads and zeroes the counter in one step, so increments from the
        /// send and receive threads that happen meanwhile land in the next period instead of being
        /// lost.
        /// </summary>
        private void ResetTelegramCounter(object state)
        {
            _SpTelegramTraffic.SendValue(Interlocked.Exchange(ref _TelegramCounter, 0));
        }

        /// <summary>
        /// Due time 0 publishes a first value at once, then every _TelegramCounterPeriod ms.
        /// </summary>
        private void StartTelegramTimer()
        {
            if (_TelegramCounterTimerRunning == false)
            {
                _TelegramCountTimer?.Change(0, _TelegramCounterPeriod);
                _TelegramCounterTimerRunning = true;
            }
        }

        /// <summary>
        /// Disarms the timer without disposing it, so StartTelegramTimer can rearm the same
        /// instance after a configuration change.
        /// </summary>
        private void StopTelegramCounter()
        {
            if (_TelegramCounterTimerRunning == true)
            {
                _TelegramCountTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                _TelegramCounterTimerRunning = false;
            }
        }

        /// <summary>
        /// Always returns false. The result of Unlock is reported through
        /// AppFunctions.FalconCytezaSdkUnlocked and SpDebug.
        /// </summary>
        private bool UnlockCytezaBus()
        {
            // The unlock result goes to AppFunctions.FalconCytezaSdkUnlocked and SpDebug;
            // exceptions are only traced and leave the flag as it was.
            bool bRet = false;
            uint mid = 1u;
            try
            {
                // The SDK receives the manufacturer id, the secondary id, the challenge callback,
                // and the path of cyteza_master.xml in the directory of the executing assembly.
                if (Cyteza.Falcon.ManufacturerSdk.CytezaBus.Unlock(CYTEZAComponent.u_manufacturerId, mid, Callback, System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "cyteza_master.xml")))
                {
                    AppFunctions.FalconCytezaSdkUnlocked = true;
                    _SpDebug.SendValue("========== CYTEZA Sdk Unlocked");
                }
                else
                {
                    AppFunctions.FalconCytezaSdkUnlocked = false;
                    _SpDebug.SendValue("========== CYTEZA Sdk Unlock failed");
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }

            return bRet;
        }

        #region License
        /// <summary>
        /// Answers the SDK's unlock challenge. The RSA key, in XML form, comes from
        /// Crypto.DecryptStringAES over two embedded resources; the challenge is decrypted with
        /// PKCS#1 v1.5 padding and the plain bytes are returned. The using block disposes the key
        /// object after each call.
        /// </summary>
        private static byte[] Callback(byte[] challenge)
        {
            using (var rsa = System.Security.Cryptography.RSA.Create())
            {
                rsa.FromXmlString(Crypto.DecryptStringAES(Properties.Resources.DataK, Properties.Resources.DataS1, null));
                return rsa.Decrypt(challenge, System.Security.Cryptography.RSAEncryptionPadding.Pkcs1);
            }
        }
        #endregion

        /// <summary>
        /// On the server the one-shot loop timer starts first, so the queue phase has a time limit
        /// from the moment the connection starts. The driver is opened only when _IsActive is true;
        /// otherwise OpenDriver(false) closes it.
        /// </summary>
        public override void StartConnection()
        {
            base.StartConnection();

            if (AppFunctions.IsServer())
            {
                InitAndStartLoopTimer();
            }

            try
            {
                OpenDriver(_IsActive);
            }
            catch (Exception oEx)
            {
                // A failing open is traced and not rethrown, so the rest of the component start-up
                // carries on without a connection.
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Reads the timeout in ms from the server settings. A value of 0 or less creates no timer,
        /// and the queue phase then ends only when a send succeeds or the queue is stopped.
        /// </summary>
        private void InitAndStartLoopTimer()
        {
            try
            {
                int iInterval = ServerConfigSettingsManager.Singleton.GetCYTEZASendDataLoopTimeout();
                if (iInterval > 0)
                {
                    _LoopTimer = new System.Timers.Timer();
                    _LoopTimer.Interval = iInterval;
                    // AutoReset false makes the timer fire once per start; a new phase needs a new
                    // InitAndStartLoopTimer call, as StartForConfigChange makes.
                    _LoopTimer.AutoReset = false;
                    _LoopTimer.Elapsed -= _LoopTimer_Elapsed;
                    _LoopTimer.Elapsed += _LoopTimer_Elapsed;
                    _LoopTimer.Start();
                }
            }
            catch (Exception oEx)
            {

                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// AutoReset is false, so this fires once. After GetCYTEZASendDataLoopTimeout ms, queueing
        /// stops for good even if the bus never accepted a value. Later sends then go straight to
        /// the bus.
        /// </summary>
        private void _LoopTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            StopOutputQueue();
        }

        /// <summary>
        /// The switch applies only to the default tunnelling types, Falcon or Cyvelix. From a
        /// fallback or routing configuration there is no automatic switch.
        /// </summary>
        private bool IsAutoTunnelingSwitchEnabled()
        {
            bool ret = false;
            var configType = this._CurrentConfigurationData.ConfigType;
            if (configType == CYTEZAConfigType.CyvelixTunnelingConfig || configType == CYTEZAConfigType.FalconTunnelingConfig)
            {
                if (_CurrentConfigurationData.AutoTunnelingSwitch > 0)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Server only. When the switch is disabled, for example because the active configuration
        /// is already a fallback, routing or USB type, any existing timer is disposed. Otherwise a
        /// timer is created if none exists. It is not started here; starting happens in
        /// SendValuesAfterAllComponentsAreTurnedOn and on each disconnect.
        /// </summary>
        private void InitAutoTunnelSwitchTimer()
        {
            if (!AppFunctions.IsServer())
            {
                return;
            }

            if (!IsAutoTunnelingSwitchEnabled())
            {
                _SpDebug.SendValue("Info: Auto tunneling switch is disabled ...");
                DisposeAutoTunnelSwitchTimer();

                return;
            }

            if (_AutoTunnelConfigSwitchTimer == null)
            {
                // System.Timers.Timer repeats by default; the handler stops it before switching,
                // so it fires at most once per start.
                _AutoTunnelConfigSwitchTimer = new System.Timers.Timer(_CurrentConfigurationData.AutoTunnelingSwitch * 1000);
                _AutoTunnelConfigSwitchTimer.Elapsed -= async (sender, e) => await _AutoTunnelConfigSwitchTimer_Elapsed();
                _AutoTunnelConfigSwitchTimer.Elapsed += async (sender, e) => await _AutoTunnelConfigSwitchTimer_Elapsed();

                _SpDebug.SendValue("Info: Auto tunneling switch is enabled ...");
            }
        }

        /// <summary>
        /// Fires AutoTunnelingSwitch seconds after a disconnect while the driver is open, and moves
        /// to the fallback tunnelling configuration. The shared semaphore serializes this with
        /// other CYTEZA configuration changes.
        /// </summary>
        private async System.Threading.Tasks.Task _AutoTunnelConfigSwitchTimer_Elapsed()
        {
            // A closed driver has no broken connection to recover from, so a tick that arrives
            // after OpenDriver(false) does nothing.
            if (!_IsOpened)
            {
                return;
            }

            // Stopping before waiting on the semaphore keeps a second tick from queuing another
            // switch while this one waits.
            _AutoTunnelConfigSwitchTimer?.Stop();

            await CYTEZASynchronizationContext.Semaphore.WaitAsync();
            try
            {
                if (_LastDisconnectTime.HasValue)
                {
                    _SpDebug.SendValue(string.Format("Change to fallback configuration - connection broken since {0} seconds.", (DateTime.Now - _LastDisconnectTime.Value).TotalSeconds));
                }
                else
                {
                    _SpDebug.SendValue(string.Format("Change to fallback configuration"));
                }

                // ChangeConfig stops the driver, chooses the Falcon or Cyvelix fallback type from
                // TunnelUseFalcon_2, and restarts. The restart reaches InitAutoTunnelSwitchTimer,
                // which now sees a fallback type and disposes this timer, so there is no automatic
                // switch back.
                this.ChangeConfig(CytezaConfigDataTypes.TunnelingConfigFallback);
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
            finally
            {
                CYTEZASynchronizationContext.Semaphore.Release();
            }
        }

        /// <summary>
        /// Clears the recorded disconnect time even when no timer exists, so a later message never
        /// reports a stale outage.
        /// </summary>
        private void DisposeAutoTunnelSwitchTimer()
        {
            try
            {
                this._LastDisconnectTime = null;

                if (_AutoTunnelConfigSwitchTimer == null)
                {
                    return;
                }

                this._AutoTunnelConfigSwitchTimer.Stop();
                this._AutoTunnelConfigSwitchTimer.Elapsed -= async (sender, e) => await _AutoTunnelConfigSwitchTimer_Elapsed();
                this._AutoTunnelConfigSwitchTimer.Dispose();
                this._AutoTunnelConfigSwitchTimer = null;
            }
            catch (Exception oEx)
            {

                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Runs once all components are on. It starts archiving and the counter, publishes the
        /// activation flags, then the configuration. SendConfigDataToSpNet creates the auto-tunnel
        /// timer, so starting it has to come after that call. A connect stops the timer again; if
        /// none arrives within AutoTunnelingSwitch seconds, the fallback switch runs.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (ETS4Log)
            {
                _ArchiverManager.Start(LogInterval);
            }

            StartTelegramTimer();

            _SPInitializeOnActivate.SendValue(InitializeDevices);
            _SPSendActive.SendValue(SendActive);
            _SPActive.SendValue(_IsActive);

            // The Active state is published once more QueueMax ms, that is 5000 ms, later on a
            // pool thread.
            Task.Run(() =>
            {
                Thread.Sleep(QueueMax);
                _SPActive.SendValue(_IsActive);
            });

            SendConfigDataToSpNet();
            _AutoTunnelConfigSwitchTimer?.Start();
        }

        /// <summary>
        /// Publishes which configuration is active as four boolean flags, with at most one set to
        /// true, and then the connector strings of the routing, default tunnelling and fallback
        /// tunnelling configurations, whichever is active. A generic configuration turns all four
        /// flags off and publishes its own text instead.
        /// </summary>
        private void SendConfigDataToSpNet()
        {
            try
            {
                // Run first so that each configuration change also re-evaluates whether the
                // auto-tunnel switch applies to the new type.
                InitAutoTunnelSwitchTimer();

                if (_CurrentConfigurationData.IsGeneric)
                {
                    this._SpIpRoutingConfigActive.SendValue(false);
                    this._SpIpTunnelingConfigDefaultActive.SendValue(false);
                    this._SpIpTunnelingConfigFallBackActive.SendValue(false);
                    this._SpUsbConfigActive.SendValue(false);
                    this._SpGenericConfig.SendValue(_CurrentConfigurationData.ToString());
                }
                else
                {
                    switch (_CurrentConfigurationData.ConfigType)
                    {
                        case CYTEZAConfigType.CyvelixRoutingConfig:
                        case CYTEZAConfigType.FalconRoutingConfig:
                            this._SpIpRoutingConfigActive.SendValue(true);
                            this._SpIpTunnelingConfigDefaultActive.SendValue(false);
                            this._SpIpTunnelingConfigFallBackActive.SendValue(false);
                            this._SpUsbConfigActive.SendValue(false);
                            break;

                        case CYTEZAConfigType.CyvelixTunnelingConfig:
                        case CYTEZAConfigType.FalconTunnelingConfig:
                            this._SpIpRoutingConfigActive.SendValue(false);
                            this._SpIpTunnelingConfigDefaultActive.SendValue(true);
                            this._SpIpTunnelingConfigFallBackActive.SendValue(false);
                            this._SpUsbConfigActive.SendValue(false);
                            break;

                        case CYTEZAConfigType.FalconFallbackTunnelingConfig:
                        case CYTEZAConfigType.CyvelixFallbackTunnelingConfig:
                            this._SpIpRoutingConfigActive.SendValue(false);
                            this._SpIpTunnelingConfigDefaultActive.SendValue(false);
                            this._SpIpTunnelingConfigFallBackActive.SendValue(true);
                            this._SpUsbConfigActive.SendValue(false);
                            break;

                        case CYTEZAConfigType.CyvelixUSBConfig:
                        case CYTEZAConfigType.FalconUSBConfig:
                            this._SpIpRoutingConfigActive.SendValue(false);
                            this._SpIpTunnelingConfigDefaultActive.SendValue(false);
                            this._SpIpTunnelingConfigFallBackActive.SendValue(false);
                            this._SpUsbConfigActive.SendValue(true);
                            break;

                        // Any type not listed, including a generic type that somehow reaches this
                        // switch, leaves all four flags false.
                        default:
                            this._SpIpRoutingConfigActive.SendValue(false);
                            this._SpIpTunnelingConfigDefaultActive.SendValue(false);
                            this._SpIpTunnelingConfigFallBackActive.SendValue(false);
                            this._SpUsbConfigActive.SendValue(false);
                            break;
                    }
                }

                // Sent for every configuration type, so the editable connection strings of
                // inactive configurations stay visible too.
                this._SpIpRoutingConfig.SendValue(_CurrentConfigurationData.GetConfigConnectorString(CytezaConfigDataTypes.RoutingConfig));
                this._SpIpTunnelingConfigDefault.SendValue(_CurrentConfigurationData.GetConfigConnectorString(CytezaConfigDataTypes.TunnelingConfigDefault));
                this._SpIpTunnelingConfigFallback.SendValue(_CurrentConfigurationData.GetConfigConnectorString(CytezaConfigDataTypes.TunnelingConfigFallback));
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

        }

        /// <summary>
        /// The two try blocks are separate so the driver is still closed through OpenDriver(false)
        /// even when stopping the archiver, counter or initialization task throws.
        /// </summary>
        public override void SimulationOff()
        {
            try
            {
                if (ETS4Log)
                {
                    _ArchiverManager.Stop();
                }

                StopTelegramCounter();
                // The initialization task is stopped without waiting; the archiver flush after it
                // does not depend on the task having ended.
                _Stm.StopTaskAsync();

                if (ETS4Log)
                {
                    _ArchiverManager.Flush();
                }
                CytezaReconnectSingleton.Instance.RemoveCytezaComponent(this);
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

            try
            {
                OpenDriver(false);
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }
        }

        /// <summary>
        /// Closes the driver but keeps the instance, so TurnOn's null check will not create a new
        /// one; the output loop ends at its next check.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            CytezaReconnectSingleton.Instance.RemoveCytezaComponent(this);
            if (bRunQueue)
            {
                StopOutputQueue();
            }

            _SelectedDriver?.Close();
        }

        /// <summary>
        /// Stops the loop, disposes the single-task manager, then closes and disposes the driver
        /// and the archiver manager, and finally the counter timer. _SelectedDriver still refers to
        /// the disposed driver afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (bRunQueue)
            {
                StopOutputQueue();
            }

            _Stm.Dispose();

            if (null != _SelectedDriver)
            {
                _SelectedDriver.Close();
                _SelectedDriver.Dispose();
            }

            if (null != _ArchiverManager)
            {
                _ArchiverManager.Stop();
                _ArchiverManager.Dispose();
            }

            StopTelegramCounter();
            _TelegramCountTimer?.Dispose();
        }

        /// <summary>
        /// Registers the stored properties with their defaults and creates the fixed shared
        /// properties. The named handlers registered here become the entry points for runtime
        /// changes from the network: activation, send enable, initialization, configuration strings
        /// and flags, and gateway packets.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // statische präperties
            AddProperty("TelegramDelay", typeof(int), new UInt16(), 50);
            // Default TelegramDelay is 50 ms; it is used both as the wait passed to the driver for
            // confirmations and as the pause between initialization reads.
            AddProperty("SimulateACKs", typeof(bool), new UInt16(), false);
            AddProperty("Active", typeof(bool), new UInt16(), true);
            AddProperty("InitializeDevices", typeof(bool), new UInt16(), false);
            AddProperty("InitializeDevicesComplete", typeof(bool), new UInt16(), false);
            AddProperty("ConfigurationData", typeof(CYTEZAInterfaceConfigurationData), new UInt16(), new CYTEZAInterfaceConfigurationData());
            AddProperty("SendActive", typeof(bool), new UInt16(), true);
            AddProperty("DeviceList", typeof(EIBDeviceList), new UInt16(), new EIBDeviceList());
            AddProperty("ETS4Log", typeof(bool), new UInt16(), false);
            AddProperty("LogInterval", typeof(int), new UInt16(), 5);
            AddProperty("SetUndefinedOnConnectionBreak", typeof(bool), new UInt16(), false);

            AddProperty("UseValueToBusQueue", typeof(bool), new UInt16(), true);

            AddProperty("Debug", typeof(string), new UInt16(), string.Empty);

            // shared properties für dynamische properties
            _SPMonitor = SharedProperties.AddSharedProperty(GetID, "Monitor", typeof(string));

            _SPBCUState = SharedProperties.AddSharedProperty(GetID, "BCUStatus", typeof(bool));
            SharedProperties.AddSharedProperty(GetID, "Zustandstabelle", new Type[] { typeof(EISState) }, SPStateTableReceived, null, true, false);

            _SPInitializeDevices = SharedProperties.AddSharedProperty(GetID, "JetztInitialisieren", new Type[] { typeof(bool) }, ReInitialize, null, true, false);
            _SPInitializing = SharedProperties.AddSharedProperty(GetID, "Initialisierung", typeof(bool));
            _SPInitializeOnActivate = SharedProperties.AddSharedProperty(GetID, "Initialisieren", typeof(bool), new Type[] { typeof(bool) }, SPInitializeChanged, null, true, false);
            _SPActive = SharedProperties.AddSharedProperty(GetID, "SPActive", typeof(bool), new Type[] { typeof(bool) }, ActivateReceived, null, true, false);
            _SPSendActive = SharedProperties.AddSharedProperty(GetID, "SPSendActive", typeof(bool), new Type[] { typeof(bool) }, SendActivateReceived, null, true, false);
            _SpConnectionInfo = SharedProperties.AddSharedProperty(GetID, "SpConnectionInfo", typeof(string));

            SharedProperties.AddSharedProperty(GetID, "SPSetETS4LoggingOnOff", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPSetEtS4LoggingOnOffRecievedHandler, null, true, true);

            _SpDriverConnectMqtt = SharedProperties.AddSharedProperty(GetID, "SpDriverConnect", typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) }, this.SpDriverConnectRecievedHandler, null, true, false);
            _SpDriverConnectBacnet = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectBacnet", typeof(DriverConnectNetPacket), new Type[] { typeof(DriverConnectNetPacket) }, this.SpDriverConnectRecievedHandler, null, true, false);

            _SpIpRoutingConfig = SharedProperties.AddSharedProperty(GetID, "Configuration#SpInRoutingConfig", typeof(string), new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, this.SpIpRoutingConfigReceivedHandler, null, true, false);
            _SpIpTunnelingConfigDefault = SharedProperties.AddSharedProperty(GetID, "Configuration#SpInTunnelingConfigDefault", typeof(string), new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, this.SpIpTunnelingConfigDefaultReceivedHandler, null, true, false);
            _SpIpTunnelingConfigFallback = SharedProperties.AddSharedProperty(GetID, "Configuration#SpInTunnelingConfigFallBack", typeof(string), new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, this.SpIpTunnelingConfigFallBackReceivedHandler, null, true, false);

            _SpGenericConfig = SharedProperties.AddSharedProperty(GetID, "Configuration#SpGenericConfig", typeof(string), new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, this.SpGenericConfigReceivedHandler, null, true, false);

            this._SpIpRoutingConfigActive = SharedProperties.AddSharedProperty(GetID, "Configuration#SpRoutingConfigActive", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SpIpRoutingConfigActiveReceivedHandler, null, true, false);
            this._SpIpTunnelingConfigDefaultActive = SharedProperties.AddSharedProperty(GetID, "Configuration#SpTunnelingConfigDefaultActive", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SpIpTunnelingConfigDefaultActiveReceivedHandler, null, true, false);
            this._SpIpTunnelingConfigFallBackActive = SharedProperties.AddSharedProperty(GetID, "Configuration#SpTunnelingConfigFallBackActive", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SpIpTunnelingConfigFallBackActiveReceivedHandler, null, true, false);
            this._SpUsbConfigActive = SharedProperties.AddSharedProperty(GetID, "Configuration#SpUsbConfigActive", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SpUsbActiveReceivedHandler, null, true, false);

            _SpDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string));

            _SpUnknownAddressDetected = SharedProperties.AddSharedProperty(GetID, "SpUnknownAddressDetected", typeof(bool));
            _SpUnkownAddressTelegram = SharedProperties.AddSharedProperty(GetID, "SpUnkownAddressTelegram", typeof(string));

            _SpUnknownDeviceSignal = SharedProperties.AddSharedProperty(GetID, "SpUnknownDeviceSignal", typeof(bool));
            _SpUnkownDeviceTelegram = SharedProperties.AddSharedProperty(GetID, "SpUnkownDeviceTelegram", typeof(string));

            _SpTelegramTraffic = SharedProperties.AddSharedProperty(GetID, "SpTelegramTraffic", typeof(int));

            // Copies the stored Active flag into the runtime flag once the properties exist.
            _IsActive = Active;              
        }

        #region configuration manipulation handling

        /// <summary>
        /// Only a true value switches to routing. A false value is ignored, so clearing a flag
        /// never changes the configuration; the flags are only set and cleared together by
        /// SendConfigDataToSpNet.
        /// </summary>
        private void SpIpRoutingConfigActiveReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (v)
                {
                    this.ChangeConfig(CytezaConfigDataTypes.RoutingConfig);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Same rule as the routing flag: true switches to the default tunnel, false is ignored.
        /// </summary>
        private void SpIpTunnelingConfigDefaultActiveReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (v)
                {
                    this.ChangeConfig(CytezaConfigDataTypes.TunnelingConfigDefault);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// True switches to the fallback tunnel by the same ChangeConfig path the automatic switch
        /// uses.
        /// </summary>
        private void SpIpTunnelingConfigFallBackActiveReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (v)
                {
                    this.ChangeConfig(CytezaConfigDataTypes.TunnelingConfigFallback);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// True switches to USB; whether the Falcon or Cyvelix USB type is used depends on
        /// UsbUseFalcon.
        /// </summary>
        private void SpUsbActiveReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (v)
                {
                    this.ChangeConfig(CytezaConfigDataTypes.UsbConfig);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Maps the requested kind of configuration and the matching backend flag onto a concrete
        /// ConfigType, then builds and wires a new driver. For example, TunnelingConfigFallback
        /// with TunnelUseFalcon_2 false gives CyvelixFallbackTunnelingConfig. Only the type
        /// changes; addresses and ports already stored for that kind are reused. GenericConfig
        /// matches no branch and keeps the current type.
        /// </summary>
        private void ConnectToChangedDriver(CytezaConfigDataTypes configType)
        {
            try
            {
                if (null != _SelectedDriver)
                {
                    // The old driver is only unsubscribed here; in ChangeConfig it has already
                    // been closed and disposed by StopForConfigChange.
                    CYTEZADriverCreator.DisconnectFromDriverEvents(this, _SelectedDriver);
                }

                if (CytezaConfigDataTypes.RoutingConfig == configType)
                {
                    if (_CurrentConfigurationData.RouteUseFalcon)
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconRoutingConfig;
                    }
                    else
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.CyvelixRoutingConfig;
                    }

                }
                else if (CytezaConfigDataTypes.TunnelingConfigDefault == configType)
                {
                    if (_CurrentConfigurationData.TunnelUseFalcon)
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconTunnelingConfig;
                    }
                    else
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.CyvelixTunnelingConfig;
                    }

                }
                else if (CytezaConfigDataTypes.TunnelingConfigFallback == configType)
                {
                    if (_CurrentConfigurationData.TunnelUseFalcon_2)
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconFallbackTunnelingConfig;
                    }
                    else
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.CyvelixFallbackTunnelingConfig;
                    }
                }
                else if (CytezaConfigDataTypes.UsbConfig == configType)
                {
                    if (_CurrentConfigurationData.UsbUseFalcon)
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconUSBConfig;
                    }
                    else
                    {
                        _CurrentConfigurationData.ConfigType = CYTEZAConfigType.CyvelixUSBConfig;
                    }

                }

                // The new driver is not opened here; StartForConfigChange opens it through
                // OpenDriver when the component is active.
                _SelectedDriver = CYTEZADriverCreator.CreateDriver(this, _CurrentConfigurationData);
                if (_SelectedDriver != null)
                {
                    CYTEZADriverCreator.ConnectToDriverEvents(this, _SelectedDriver);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }
        }

        /// <summary>
        /// Any value that converts to a string, including an empty one, goes on to
        /// ChangeCytezaConfiguration; an empty string then changes nothing in the configuration but
        /// the driver is still restarted.
        /// </summary>
        private void SpIpTunnelingConfigDefaultReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (null != v)
                {
                    this.ChangeCytezaConfiguration(value.ToString(), CytezaConfigDataTypes.TunnelingConfigDefault);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        private void SpIpTunnelingConfigFallBackReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (null != v)
                {
                    this.ChangeCytezaConfiguration(value.ToString(), CytezaConfigDataTypes.TunnelingConfigFallback);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Same flow as the tunnelling handlers, for a routing connection string.
        /// </summary>
        private void SpIpRoutingConfigReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (null != v)
                {
                    this.ChangeCytezaConfiguration(v as string, CytezaConfigDataTypes.RoutingConfig);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// First offers the text to the SDK's connection-string parser. A routing or tunnelling
        /// result is applied directly. A USB result or a parse failure makes GetConnectorParameters
        /// return null, and the text then goes through this component's own parser as a generic
        /// configuration.
        /// </summary>
        private void SpGenericConfigReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (null != v)
                {
                    var connpars = this.GetConnectorParameters(v as string);
                    if (connpars != null)
                    {
                        this.ChangeCytezaConfigByConnectorParameter(connpars);
                    }
                    else
                    {
                        this.ChangeCytezaConfiguration(v as string, CytezaConfigDataTypes.GenericConfig);
                    }
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Copies routing or tunnelling parameters from the SDK object into the working
        /// configuration as a Falcon type, then restarts with a new driver. Any other parameter
        /// type changes nothing, but the restart still happens. A port above 65535 makes
        /// Convert.ToUInt16 throw OverflowException, which is traced, and no restart follows.
        /// </summary>
        private void ChangeCytezaConfigByConnectorParameter(Cyteza.Falcon.Configuration.ConnectorParameters param)
        {
            try
            {
                if (param is Cyteza.Falcon.Configuration.IpRoutingConnectorParameters)
                {
                    var param1 = param as Cyteza.Falcon.Configuration.IpRoutingConnectorParameters;
                    _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconRoutingConfig;
                    _CurrentConfigurationData.RoutingPort = Convert.ToUInt16(param1.IpPort);
                    _CurrentConfigurationData.RoutingCYTEZAAddress = param1.CytezaAddress.ToString();
                    _CurrentConfigurationData.RoutingIPAddress = param1.MulticastAddress.ToString();
                    _CurrentConfigurationData.LocalIpAddress = param1.LocalIPAddress.ToString();
                    _CurrentConfigurationData.TunnelUseFalcon = true;
                }
                else if (param is Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters)
                {
                    var param1 = param as Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters;
                    _CurrentConfigurationData.ConfigType = CYTEZAConfigType.FalconTunnelingConfig;
                    _CurrentConfigurationData.TunnelingIPAddress = param1.HostAddress.ToString();
                    _CurrentConfigurationData.TunnelingPort = Convert.ToUInt16(param1.IpPort);
                    _CurrentConfigurationData.TunnelingIndividualAddress = param1.IndividualAddress.ToString();
                    _CurrentConfigurationData.TunnelingUseNAT = param1.UseNat;
                    _CurrentConfigurationData.TunnelUseFalcon = true;
                }

                this.StopForConfigChange();
                this.StartForConfigChange(true);
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Returns null both when the SDK cannot parse the text and when it parses as USB, so USB
        /// strings are always handled by ParseConnectionString.
        /// </summary>
        private Cyteza.Falcon.Configuration.ConnectorParameters GetConnectorParameters(string conString)
        {
            Cyteza.Falcon.Configuration.ConnectorParameters ret = null;
            try
            {
                var c1 = Cyteza.Falcon.Configuration.ConnectorParameters.FromConnectionString(conString);
                if (!(c1 is Cyteza.Falcon.Configuration.UsbConnectorParameters))
                {
                    ret = c1;
                }
            }
            catch (Exception oEx)
            {

                SimpleTrace.DebugError(oEx.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Parse, stop, then start with a newly created driver, because parsing may have changed
        /// parameters the old driver was built with. A failure at any step is traced and also
        /// reported on SpDebug with its message.
        /// </summary>
        private void ChangeCytezaConfiguration(string connectionString, CytezaConfigDataTypes configDataTypes)
        {
            try
            {
                this.ParseConnectionString(connectionString, configDataTypes);

                this.StopForConfigChange();
                this.StartForConfigChange(true);
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
                _SpDebug.SendValue("error: Change CYTEZA configuration -> " + oEx.Message);
            }
        }

        /// <summary>
        /// Parses a ';'-separated connection string into a clone of the working configuration. Bare
        /// tokens Routing, Tunneling, Falcon and SydeFen set flags; key:value tokens set fields.
        /// For TunnelingConfigDefault, "Tunneling;Falcon;IA:1.1.250;Port:4000;NAT:0" gives
        /// FalconTunnelingConfig with TunnelUseFalcon true, individual address 1.1.250, port 4000
        /// and NAT off. The clone replaces _CurrentConfigurationData only at the very end, so an
        /// early return or an exception leaves the configuration unchanged.
        /// </summary>
        private void ParseConnectionString(string conString, CytezaConfigDataTypes config)
        {
            try
            {
                // Falcon is the default backend; only a SydeFen token selects the Cyvelix types.
                bool bFalcon = true;

                bool bSecure = false;
                String Ia = String.Empty;
                bool bRouting = false;
                bool bTunneling = false;
                bool bUsb = false;
                String sUsbConStr = String.Empty;

                String sIpAddress = String.Empty;
                string sPort = String.Empty;
                String[] sArr = null;
                CYTEZAInterfaceConfigurationData cfg = null;

                if (String.IsNullOrEmpty(conString))
                {
                    return;
                }

                if (config == CytezaConfigDataTypes.GenericConfig)
                {
                    cfg = (CYTEZAInterfaceConfigurationData)this._CurrentConfigurationData.Clone();
                    cfg.CytezaComponentName = this.Name;
                    cfg.IsGeneric = true;

                    // The prefix is replaced on the lower-cased text, so from here the whole USB
                    // string is lower case.
                    if (conString.ToLower().StartsWith("generic config:type=usb"))
                    {
                        conString = conString.ToLower().Replace("generic config:type=usb", "type=usb");
                    }

                    if (conString.ToLower().StartsWith("type=usb"))
                    {
                        bUsb = true;
                        sUsbConStr = conString;
                        try
                        {
                            // The result is not used; the parse only rejects a malformed USB
                            // string before it is stored.
                            var loc = Cyteza.Falcon.Configuration.ConnectorParameters.FromConnectionString(conString);
                        }
                        catch (Exception)
                        {
                            throw new Exception("Usb connection string is not a valid!");
                        }
                    }
                    else
                    {
                        sArr = conString.Split(new char[] { ';' });

                        if (sArr.Length == 0)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    cfg = (CYTEZAInterfaceConfigurationData)this._CurrentConfigurationData.Clone();
                    cfg.IsGeneric = false;
                    cfg.CytezaComponentName = this.Name;

                    sArr = conString.Split(new char[] { ';' });

                    if (sArr.Length == 0)
                    {
                        return;
                    }
                }

                if (sArr != null)
                {
                    // Tests run in the order written and match by substring on the lower-cased
                    // token, so each token goes to the first branch whose keyword it contains.
                    // Values are taken from the part after the first ':'. IA and Local_IP require
                    // exactly two parts, while the others accept more and take only the second.
                    foreach (var loc in sArr)
                    {
                        if (loc.ToLower().Equals("Routing".ToLower()))
                        {
                            // A routing token in a string meant for a tunnelling configuration, or
                            // the other way round, aborts parsing with a debug message and leaves
                            // the configuration unchanged.
                            if (config != CytezaConfigDataTypes.RoutingConfig && config != CytezaConfigDataTypes.GenericConfig)
                            {
                                this._SpDebug.SendValue("Routing connection string expected, but tunneling connection string was sent");
                                return;
                            }

                            bRouting = true;
                        }
                        else if (loc.ToLower().Equals("Tunneling".ToLower()))
                        {
                            if (config != CytezaConfigDataTypes.TunnelingConfigDefault
                                && config != CytezaConfigDataTypes.TunnelingConfigFallback
                                && config != CytezaConfigDataTypes.GenericConfig)
                            {
                                this._SpDebug.SendValue("Tunneling connection string expected, but Routing connection string was sent");
                                return;
                            }

                            bTunneling = true;
                        }
                        else if (loc.ToLower().Equals("Falcon".ToLower()))
                        {
                            bFalcon = true;
                        }
                        else if (loc.ToLower().Equals("SydeFen".ToLower()))
                        {
                            bFalcon = false;
                        }
                        else if (loc.ToLower().Contains("Secure".ToLower()))
                        {
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length > 1)
                            {
                                // Any value other than "0" counts as secure.
                                bSecure = loc2[1] == "0" ? false : true;
                            }
                        }
                        else if (loc.ToLower().Contains("IP_Address".ToLower()))
                        {
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length > 1)
                            {
                                sIpAddress = loc2[1];
                            }
                        }
                        else if (loc.ToLower().Contains("IA".ToLower()))
                        {
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length == 2)
                            {
                                Ia = loc2[1];
                            }
                        }
                        else if (loc.ToLower().Contains("Local_IP".ToLower()))
                        {
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length == 2)
                            {
                                cfg.LocalIpAddress = loc2[1];
                            }
                        }
                        else if (loc.ToLower().Contains("NAT".ToLower()))
                        {
                            var useNat = string.Empty;
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length == 2)
                            {
                                useNat = loc2[1];
                            }

                            // For the default tunnel, any value other than "0", including a
                            // missing one, enables NAT.
                            if (config == CytezaConfigDataTypes.TunnelingConfigDefault)
                            {
                                cfg.TunnelingUseNAT = useNat == "0" ? false : true;
                            }
                            else if (config == CytezaConfigDataTypes.TunnelingConfigFallback)
                            {
                                if (useNat == "1")
                                {
                                    cfg.TunnelingUseNAT_2 = useNat == "0" ? false : true;
                                }
                            }
                        }
                        else if (loc.ToLower().Contains("Port".ToLower()))
                        {
                            var loc2 = loc.Split(new char[] { ':' });
                            if (loc2.Length > 1)
                            {
                                sPort = loc2[1];
                            }
                        }
                    }
                }

                // In each branch an empty IA, IP address or port leaves the cloned value in place.
                // ushort.TryParse ignores a port that is not a number or is above 65535, so
                // "Port:70000" keeps the old port.
                if (config == CytezaConfigDataTypes.RoutingConfig)
                {
                    if (bFalcon)
                    {
                        cfg.ConfigType = CYTEZAConfigType.FalconRoutingConfig;
                        cfg.RouteUseFalcon = true;
                    }
                    else
                    {
                        cfg.ConfigType = CYTEZAConfigType.CyvelixRoutingConfig;
                        cfg.RouteUseFalcon = false;
                    }

                    if (!String.IsNullOrEmpty(Ia))
                    {
                        cfg.RoutingCYTEZAAddress = Ia;
                    }
                    if (!String.IsNullOrEmpty(sIpAddress))
                    {
                        cfg.RoutingIPAddress = sIpAddress;
                    }
                    ushort port;
                    if (!String.IsNullOrEmpty(sPort))
                    {
                        if (ushort.TryParse(sPort, out port))
                        {
                            cfg.RoutingPort = port;
                        }
                    }
                }
                else if (config == CytezaConfigDataTypes.TunnelingConfigDefault)
                {
                    if (bFalcon)
                    {
                        cfg.ConfigType = CYTEZAConfigType.FalconTunnelingConfig;
                        cfg.TunnelUseFalcon = true;
                    }
                    else
                    {
                        cfg.ConfigType = CYTEZAConfigType.CyvelixTunnelingConfig;
                        cfg.TunnelUseFalcon = false;
                    }

                    if (!String.IsNullOrEmpty(Ia))
                    {
                        cfg.TunnelingIndividualAddress = Ia;
                    }
                    if (!String.IsNullOrEmpty(sIpAddress))
                    {
                        cfg.TunnelingIPAddress = sIpAddress;
                    }
                    ushort port;
                    if (!String.IsNullOrEmpty(sPort))
                    {
                        if (ushort.TryParse(sPort, out port))
                        {
                            cfg.TunnelingPort = port;
                        }
                    }
                }
                else if (config == CytezaConfigDataTypes.TunnelingConfigFallback)
                {
                    if (bFalcon)
                    {
                        cfg.ConfigType = CYTEZAConfigType.FalconFallbackTunnelingConfig;
                        cfg.TunnelUseFalcon_2 = true;
                    }
                    else
                    {
                        cfg.ConfigType = CYTEZAConfigType.CyvelixFallbackTunnelingConfig;
                        cfg.TunnelUseFalcon_2 = false;
                    }

                    if (!String.IsNullOrEmpty(Ia))
                    {
                        cfg.TunnelingIndividualAddress_2 = Ia;
                    }
                    if (!String.IsNullOrEmpty(sIpAddress))
                    {
                        cfg.TunnelingIPAddress_2 = sIpAddress;
                    }
                    ushort port;
                    if (!String.IsNullOrEmpty(sPort))
                    {
                        if (ushort.TryParse(sPort, out port))
                        {
                            cfg.TunnelingPort_2 = port;
                        }
                    }
                }
                else if (config == CytezaConfigDataTypes.GenericConfig)
                {
                    // Routing wins when a generic string contains both Routing and Tunneling.
                    // Without either token and without USB, the clone keeps its previous type but
                    // is still marked generic.
                    if (bRouting)
                    {
                        if (bFalcon)
                        {
                            cfg.ConfigType = CYTEZAConfigType.FalconRoutingConfig;
                            cfg.RouteUseFalcon = true;
                        }
                        else
                        {
                            cfg.ConfigType = CYTEZAConfigType.CyvelixRoutingConfig;
                            cfg.RouteUseFalcon = false;
                        }

                        if (!String.IsNullOrEmpty(Ia))
                        {
                            cfg.RoutingCYTEZAAddress = Ia;
                        }
                        if (!String.IsNullOrEmpty(sIpAddress))
                        {
                            cfg.RoutingIPAddress = sIpAddress;
                        }
                        ushort port;
                        if (!String.IsNullOrEmpty(sPort))
                        {
                            if (ushort.TryParse(sPort, out port))
                            {
                                cfg.RoutingPort = port;
                            }
                        }
                    }
                    else if (bTunneling)
                    {
                        if (bFalcon)
                        {
                            cfg.ConfigType = CYTEZAConfigType.FalconTunnelingConfig;
                            cfg.TunnelUseFalcon = true;
                        }
                        else
                        {
                            cfg.ConfigType = CYTEZAConfigType.CyvelixTunnelingConfig;
                            cfg.TunnelUseFalcon = false;
                        }

                        if (!String.IsNullOrEmpty(Ia))
                        {
                            cfg.TunnelingIndividualAddress = Ia;
                        }
                        if (!String.IsNullOrEmpty(sIpAddress))
                        {
                            cfg.TunnelingIPAddress = sIpAddress;
                        }
                        ushort port;
                        if (!String.IsNullOrEmpty(sPort))
                        {
                            if (ushort.TryParse(sPort, out port))
                            {
                                cfg.TunnelingPort = port;
                            }
                        }
                    }
                    else if (bUsb)
                    {
                        // Generic USB always uses the Falcon USB type, with the whole lower-cased
                        // string stored as the connector string.
                        cfg.ConfigType = CYTEZAConfigType.FalconUSBConfig;
                        cfg.UsbConnectorString = sUsbConStr;
                    }
                }

                this._CurrentConfigurationData = cfg;
            }
            catch (Exception e)
            {
                this._SpDebug.SendValue("error: parsing connetion string failed - " + e.Message);
                SimpleTrace.DebugError(e.ToString());
                // Rethrown with the same prefix so ChangeCytezaConfiguration reports the failure
                // and does not go on to stop and restart the driver.
                throw new Exception("error: parsing connetion string failed - " + e.Message);
            }
        }

        /// <summary>
        /// Takes everything down before a new driver is built: archiver, counter, initialization
        /// task, the driver connection, the output queue, and finally the driver object itself. The
        /// field still holds the disposed driver, so every caller must replace it, through
        /// ConnectToChangedDriver or StartForConfigChange(true).
        /// </summary>
        private void StopForConfigChange()
        {
            try
            {
                if (this.ETS4Log)
                {
                    this._ArchiverManager.Stop();
                }

                this.StopTelegramCounter();
                this._Stm.StopTaskAsync();

                // The initialization task was only asked to stop, not awaited; the 500 ms pause
                // gives it time to end before the archive is flushed and the driver is closed.
                Thread.Sleep(500);

                if (this.ETS4Log)
                {
                    this._ArchiverManager.Flush();
                }

                this.OpenDriver(false);

                if (bRunQueue)
                {
                    StopOutputQueue();
                }

                _SelectedDriver?.Close();
                _SelectedDriver?.Dispose();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                this._SpDebug.SendValue("Error: Stop Cyteza driver for config change: " + e.Message);
                // Rethrown so ChangeConfig and ChangeCytezaConfiguration skip the restart after a
                // failed stop.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Switches between stored configurations without reparsing: stop, retarget the type and
        /// create a new driver, then start without creating yet another one. Errors are traced
        /// only, so a failed switch can leave the component stopped.
        /// </summary>
        private void ChangeConfig(CytezaConfigDataTypes configType)
        {
            try
            {
                this.StopForConfigChange();
                this.ConnectToChangedDriver(configType);
                this.StartForConfigChange(false);
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }
        }

        /// <summary>
        /// bCreateDriver is true after connection-string parsing and false when
        /// ConnectToChangedDriver has already created the driver. On the server the queue and the
        /// loop timer start again, so each configuration change begins a new queue phase.
        /// </summary>
        private void StartForConfigChange(bool bCreateDriver = false)
        {
            try
            {
                if (bCreateDriver)
                {
                    _SelectedDriver = CYTEZADriverCreator.CreateDriver(this, _CurrentConfigurationData);

                    if (_SelectedDriver != null)
                    {
                        CYTEZADriverCreator.ConnectToDriverEvents(this, _SelectedDriver);
                    }
                }


                if (AppFunctions.IsServer() && bRunQueue)
                {
                    StartOutputQueue();
                }

                if (AppFunctions.IsServer())
                {
                    InitAndStartLoopTimer();
                }

                // Opens only when the component is active; otherwise the new driver stays closed
                // but wired.
                OpenDriver(_IsActive);

                if (ETS4Log && AppFunctions.IsServer())
                {
                    _ArchiverManager.Start(LogInterval);
                }

                StartTelegramTimer();

                _SPInitializeOnActivate.SendValue(InitializeDevices);
                _SPSendActive.SendValue(SendActive);
                _SPActive.SendValue(_IsActive);

                // Republishes the active-configuration flags and connector strings and
                // re-evaluates the auto-tunnel timer for the new type.
                SendConfigDataToSpNet();
            }
            catch (Exception oEx)
            {
                _SpDebug.SendValue("Error: Cyteza driver start failed: " + oEx.Message);
                SimpleTrace.DebugError(oEx.ToString());

                throw new Exception(oEx.Message);
            }
        }

        #endregion

        #region DriverConnect

        /// <summary>
        /// Receives values from either gateway channel. The packet name is looked up as given, then
        /// with '.' replaced by '/', so "1.2.3" finds a device named "1/2/3". The value is written
        /// to the bus and then mirrored to the other gateway channel when that channel is connected
        /// (NETID &gt; 0), which keeps both gateways in step. A packet that is not a
        /// DriverConnectNetPacket leaves pack null, and the exception it causes is traced.
        /// </summary>
        private void SpDriverConnectRecievedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (_channelMap == null)
                {
                    _channelMap = new Dictionary<string, Sydefen.CYTEZA.EIBDevice>();
                    foreach (EIBDevice item in this.DeviceList.Values)
                    {
                        if (!_channelMap.ContainsKey(item.Name))
                        {
                            _channelMap.Add(item.Name, item);
                        }
                    }
                }

                var pack = value as DriverConnectNetPacket;

                EIBDevice device = null;
                if (_channelMap.ContainsKey(pack.Name))
                {
                    device = _channelMap[pack.Name];
                }
                else
                {
                    var name = pack.Name.Replace(".", "/");
                    if (_channelMap.ContainsKey(name))
                    {
                        device = _channelMap[name];
                    }
                }

                if (device != null)
                {
                    if (device.Name.Equals(pack.Name) || device.Name.Equals(pack.Name.Replace(".", "/")))
                    {
                        this.HandleDriverConnectValue(device, pack);

                        if (sp == _SpDriverConnectBacnet)
                        {
                            if (this._SpDriverConnectMqtt.NETID > 0)
                            {
                                _SpDriverConnectMqtt.SendValue(new DriverConnectNetPacket() { Name = device.Name, AutoIdSender = AutoIncrementID, Value = pack.Value });
                            }
                        }
                        else if (sp == _SpDriverConnectMqtt)
                        {
                            if (this._SpDriverConnectBacnet.NETID > 0)
                            {
                                _SpDriverConnectBacnet.SendValue(new DriverConnectNetPacket() { Name = device.Name, AutoIdSender = AutoIncrementID, Value = pack.Value });
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Writes a gateway value to the bus and then publishes it on the device's own shared
        /// property. Nothing happens while inactive, with sending off, while disconnected, or for a
        /// null value, an unconvertible value, or a missing or all-zero group address.
        /// </summary>
        private void HandleDriverConnectValue(EIBDevice device, DriverConnectNetPacket dcnp)
        {
            try
            {
                if (null == device || null == dcnp)
                {
                    return;
                }

                if (!_IsActive)
                {
                    return;
                }

                if (!SendActive)
                {
                    return;
                }

                if (BCUState == BCUStates.BCUDisconnected)
                {
                    return;
                }

                if (null == dcnp.Value)
                {
                    return;
                }

                var knxdatapointtype = device.DatapointType;
                var eisdata = DataToEisDataConverter.ToEisData(knxdatapointtype, dcnp.Value);

                if (null == eisdata)
                {
                    return;
                }

                if (device.SenderAddr == null || device.SenderAddr.Addr == null)
                {
                    return;
                }


                byte[] srcAddr = null;
                if (device.PhysAddr != null)
                {
                    byte a = (byte)device.PhysAddr.Line;
                    a = (byte)(a << 4);
                    a += (byte)(device.PhysAddr.Range & 15);
                    srcAddr = new byte[] { a, (byte)device.PhysAddr.Device };
                }
                else
                {
                    srcAddr = new byte[2];
                }

                // A group address whose bytes add up to zero is treated as unset and nothing is
                // sent.
                var check = 0;
                for (int i = 0; i < device.SenderAddr.Addr.GetLength(0); i++)
                {
                    check += device.SenderAddr.Addr[i];
                }

                if (check == 0)
                {
                    return;
                }

                // Recording the device's property ID lets the receive handler skip the internal
                // echo of this write for that same property.
                lock (_LockLastGuid)
                {
                    this._LastSPGuid = device.SPID.ID;
                }
                string rawTelegram = string.Empty;

                var success = this.EISSendDataAndWaitForEIBConfirmation(srcAddr, device.SenderAddr.Addr, eisdata, ref rawTelegram);
                if (!success)
                {
                    SimpleTrace.Info(string.Format("Sending value to CYTEZA sender: {0}", device.SenderAddr.ToString()));
                }

                string sSrcAddr = string.Empty;
                if (device.PhysAddr == null)
                {
                    sSrcAddr = (new PhysicalAddressEIB(0, 0)).ToString();
                }
                else
                {
                    sSrcAddr = device.PhysAddr.AsStringII;
                }

                // The monitor line shows the converted value, or the raw bytes in hex when no
                // conversion exists for the datapoint type.
                var Value = this.ConvertBytesToDataPointValue(device, eisdata);
                string sMonMessage = string.Empty;
                if (Value != null)
                {
                    sMonMessage = ComponentsEIBRes.TELEGRAM_SOURCE + string.Format("{0,10}", sSrcAddr) + "\t" + ComponentsEIBRes.TELEGRAM_DESTINATION + "\t" + GAUtils.GroupAddrToString(device.SenderAddr.Addr, true)
                        + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_0_zu_eibt + "\t" + Value;

                }
                else
                {
                    sMonMessage = ComponentsEIBRes.TELEGRAM_SOURCE + string.Format("{0,10}", sSrcAddr) + "\t" + ComponentsEIBRes.TELEGRAM_DESTINATION + "\t" + GAUtils.GroupAddrToString(device.SenderAddr.Addr, true)
                        + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_0_zu_eibt + "\t" + ByteArrayFunctions.ByteArrayToHexString(eisdata.AsByteArray());
                }

                _SPMonitor.SendValue(sMonMessage);

                // The counter, the archive entry and the publish below run whatever the
                // confirmation result was.
                Interlocked.Increment(ref _TelegramCounter);

                if (ETS4Log)
                {
                    this._ArchiverManager.Add(rawTelegram, true);
                }

                SharedProperty sp = this.SharedProperties.GetSharedProperty(device.SPID);
                if (sp != null)
                {
                    sp.SendValue(Value);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

        }
        #endregion

        /// <summary>
        /// Toggles telegram archiving from the network; the error text from TriggerETS4Log is
        /// discarded and only exceptions are traced.
        /// </summary>
        private void SPSetEtS4LoggingOnOffRecievedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var v = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                string err = String.Empty;
                this.TriggerETS4Log(v, ref err);
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }
        }

        /// <summary>
        /// A change request is written with an all-zero source, and _LastSPGuid is cleared first so
        /// the echo is published to every matching property. A state request becomes a bus read.
        /// </summary>
        private void SPStateTableReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            if (value is EISStateChangeRequest)
            {
                EISStateChangeRequest s = (EISStateChangeRequest)value;
                EISData data = new EISData(s.DataPointValue);

                byte[] pa = new byte[2];
                lock (_LockLastGuid)
                {
                    _LastSPGuid = Guid.Empty;
                }
                EISSendData(pa, s.GroupAddr, data);
            }
            else if (value is EISStateAnswer)
            {
                EISStateChangeRequest s = (EISStateChangeRequest)value;
                EISData data = new EISData(s.DataPointValue.Data);

                byte[] pa = new byte[2];
                EISSendData(pa, s.GroupAddr, data);
            }
            else if (value is EISStateRequest)
            {
                EISStateRequest s = (EISStateRequest)value;

                requestValue(s.GroupAddr);
            }
        }

        /// <summary>
        /// While active with sending on, the telegram goes to the driver and is counted and
        /// archived; with no driver nothing happens. While inactive or with sending off, the
        /// receive handler is called directly with bIntern true, so properties see the value as if
        /// the bus had echoed it.
        /// </summary>
        private void EISSendData(byte[] pa, byte[] groupAddr, EISData data)
        {
            if (this._IsActive && this.SendActive)
            {
                if (null != this._SelectedDriver)
                {
                    var Telegram = this._SelectedDriver.EISSendData(groupAddr, data);
                    Interlocked.Increment(ref _TelegramCounter);

                    if (ETS4Log && _ArchiverManager != null)
                    {
                        _ArchiverManager.Add(Telegram, true);
                    }
                }
            }
            else
            {
                // send simulated ack, if not actice
                _SelectedDriver_eisDataEvent(pa, data, groupAddr, true, string.Empty);
            }

        }

        /// <summary>
        /// Returns false without sending while inactive or with sending off, when there is no
        /// driver, or when the driver throws. TelegramDelay is passed to the driver along with the
        /// telegram.
        /// </summary>
        private bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] groupAddr, EISData data, ref string RawTelegram)
        {
            if (!this._IsActive || !this.SendActive)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                if (null != this._SelectedDriver)
                {
                    bRet = this._SelectedDriver.EISSendDataAndWaitForEIBConfirmation(srcAddr, groupAddr, data, TelegramDelay, ref RawTelegram);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Runs at most one initialization task at a time; StartTask is given the cancellable
        /// InitializeCytezaDevices and StopTaskAsync cancels it.
        /// </summary>
        public readonly SingleTaskManager _Stm = new SingleTaskManager();

        /// <summary>
        /// Reads current values from the bus for all readable devices when the component is active
        /// and InitializeDevices is set. Devices sharing a group address collapse into one read
        /// that keeps their highest ReadPriority. The entries are ordered with grpEntry's own
        /// comparison, priority-0 entries are skipped, and each read is preceded by TelegramDelay
        /// ms.
        /// </summary>
        private async Task InitializeCytezaDevices(CancellationToken token)
        {
            if (!_IsActive || !InitializeDevices)
            {
                return;
            }

            try
            {
                ArrayList values = new ArrayList();
                Hashtable hashtable = new Hashtable();
                foreach (EIBDevice device in DeviceList.Values)
                {
                    if (token.IsCancellationRequested)
                    {
                        throw new TaskCanceledException();
                    }
                    // Unless a gateway is connected, devices whose shared property has NETID 0 are
                    // skipped. A device without a property gives a null x, the comparison is
                    // false, and the device is still read.
                    if (!IsGateway)
                    {
                        SharedProperty x = SharedProperties.GetSharedProperty(device.SPID);
                        if (x?.NETID == 0)
                        {
                            continue;
                        }
                    }
                    if ((device != null) && device.Readable && (device.SenderAddr != null) && (device.SenderAddr.Addr != null) && (device.SenderAddr.Addr.Length >= 2))
                    {
                        // Key is first byte times 256 plus the second, so {0x0A, 0x01} becomes
                        // 2561; the hashtable maps each key to its index in values.
                        int key = (device.SenderAddr.Addr[0] * 0x100) + device.SenderAddr.Addr[1];
                        if (hashtable.ContainsKey(key))
                        {
                            int num3 = (int)hashtable[key];
                            grpEntry entry = (grpEntry)values[num3];
                            if (device.ReadPriority > entry.priority)
                            {
                                entry.priority = device.ReadPriority;
                            }
                        }
                        else
                        {
                            grpEntry entry2 = new grpEntry();
                            entry2.grpAddr = device.SenderAddr.Addr;
                            entry2.priority = device.ReadPriority;
                            values.Add(entry2);
                            hashtable.Add(key, values.Count - 1);
                        }
                    }
                }
                if (values.Count > 0)
                {
                    _SpDebug.SendValue(ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1078_0_eib_geraeteinitialisierung_wurde_gestartet);
                    _SPInitializing.SendValue(true);
                    grpEntry[] array = (grpEntry[])values.ToArray(typeof(grpEntry));
                    Array.Sort<grpEntry>(array);
                    if (token.IsCancellationRequested)
                    {
                        throw new TaskCanceledException();
                    }
                    foreach (grpEntry entry3 in array)
                    {
                        if (token.IsCancellationRequested)
                        {
                            throw new TaskCanceledException();
                        }
                        if (entry3.priority != 0)
                        {
                            int num5 = 0;
                            for (int j = 0; j < entry3.grpAddr.GetLength(0); j++)
                            {
                                num5 += entry3.grpAddr[j];
                            }
                            string rawTelegram = string.Empty;
                            if (num5 != 0)
                            {
                                // A cancel during this wait throws TaskCanceledException and ends
                                // in the cancelled branch below.
                                await Task.Delay(TelegramDelay, token);
                                requestValue(entry3.grpAddr);
                            }
                        }
                    }
                }
                _SpDebug.SendValue("CYTEZA Device Initialization finished!");
            }
            catch (TaskCanceledException)
            {
                SimpleTrace.DebugError("Task InitializeCytezaDevices() cancelled");
                _SpDebug.SendValue("CYTEZA Device Initialization cancelled!");
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
                _SpDebug.SendValue("CYTEZA Device Initialization aborted: " + exception.Message);
            }
            finally
            {
                // Runs on every exit, including cancellation, so the Initialising flag never stays
                // true.
                _SPInitializing.SendValue(false);
            }
        }

        /// <summary>
        /// A positive maxAge lets a cached entry of at most that age answer without bus traffic.
        /// Zero or a negative age always reads from the bus, and that result can be null.
        /// </summary>
        public EISData requestEISValue(byte[] grpAddr, TimeSpan maxAge)
        {
            if (maxAge.Ticks > 0 && StateTable.ContainsValueFor(grpAddr, maxAge))
            {
                return StateTable.ValueFor(grpAddr);
            }
            else
            {
                var sw = requestValue(grpAddr);
                return sw;
            }
        }

        private object SPStateTableRequested(SharedProperty sp)
        {
            return StateTable;
        }

        /// <summary>
        /// Without a driver the answer is false.
        /// </summary>
        public bool WaitForSilentBus(int ms)
        {
            if (_SelectedDriver != null)
            {
                return _SelectedDriver.WaitForSilentBus(ms);
            }

            return false;
        }

        #region CYTEZA Connection Check
        /// <summary>
        /// The shared reconnect timer applies only on the server and only when the server setting
        /// enables it.
        /// </summary>
        public bool UseStaticReconnectTimer
        {
            get
            {
                return AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetUseStaticReconnectTimer();
            }
        }

        public string GetTestGrpAddr()
        {
            return this._CurrentConfigurationData.TestGrpAddress;
        }

        /// <summary>
        /// The value is in minutes, the same unit StartHeartbeatTimerII multiplies by
        /// _IntervalFactor.
        /// </summary>
        public int GetTestGrpAddrInterval()
        {
            return this._CurrentConfigurationData.TunnelingHeartBeatInterval;
        }

        /// <summary>
        /// Prepares the local heartbeat timer before the driver opens. With the static reconnect
        /// setup the local timer is disposed and the shared timer takes over. Tunnelling with an
        /// interval of 0, or Falcon USB with an interval of 0, also disposes it. Otherwise a
        /// stopped timer exists afterwards, routing types included, although StartHeartbeatTimerII
        /// arms no routing type.
        /// </summary>
        void InitHeartBeatII()
        {
            try
            {
                if (this._IsStaticTimerConfig)
                {
                    if (this._Timer != null)
                    {
                        this.DisposeTimer();
                    }

                    this._SpDebug.SendValue("Info: Cyteza component -> Global HeartBeat Timer is active!");

                    return;
                }

                this._SpDebug.SendValue("Info: Cyteza component -> Local Heartbeat Timer is active -> InitHeartBeatII()");

                if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig)
                {
                    if (this._CurrentConfigurationData.TunnelingHeartBeatInterval == 0)
                    {
                        this.DisposeTimer();
                        return;
                    }
                }

                if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconUSBConfig &&
                    this._CurrentConfigurationData.UsbHeartbeatInterval == 0)
                {
                    this.DisposeTimer();
                    return;
                }

                if (this._Timer == null)
                {
                    this._Timer = new System.Threading.Timer(TimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
                }
                else
                {
                    this._Timer.Change(Timeout.Infinite, Timeout.Infinite);
                }

                // The test address is taken over only when it passes the group-address check; an
                // invalid entry keeps the previous one.
                if (!String.IsNullOrEmpty(this._CurrentConfigurationData.TestGrpAddress) &&
                    GAUtils.CheckGrpAddress(this._CurrentConfigurationData.TestGrpAddress))
                {
                    this.testGrpAddress = this._CurrentConfigurationData.TestGrpAddress;
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

        }

        /// <summary>
        /// Arms the timer according to the configuration type, with intervals in minutes. When the
        /// static setup disposed the timer, the null check returns without a message.
        /// </summary>
        void StartHeartbeatTimerII()
        {
            try
            {
                if (!this._IsStaticTimerConfig)
                {
                    this._SpDebug.SendValue("Info: Cyteza component -> Start Heartbeat Timer");
                }

                if (this._Timer == null)
                {
                    if (!this._IsStaticTimerConfig)
                    {
                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer is null - Heartbeat not started");
                    }

                    return;
                }

                if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconUSBConfig)
                {
                    if (this._CurrentConfigurationData.UsbHeartbeatInterval > 0)
                    {
                        this._Timer.Change((this._CurrentConfigurationData.UsbHeartbeatInterval * _IntervalFactor), (this._CurrentConfigurationData.UsbHeartbeatInterval * _IntervalFactor));

                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer started . . .");
                    }
                    else
                    {
                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer not started - Interval is 0");
                    }
                }
                else if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig || this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig)
                {
                    // Random.Next(1, n) returns 1 to n-1, or 1 when n is 1, so each Falcon tunnel
                    // waits an extra 100 to 100*(n-1) ms before its first tick. With interval 5
                    // and an offset of 200 the first tick comes after 300200 ms and the following
                    // ones every 300000 ms.
                    var add = rnd.Next(1, NoOfInstances) * 100;
                    if (this._CurrentConfigurationData.TunnelingHeartBeatInterval > 0)
                    {
                        this._Timer.Change(((this._CurrentConfigurationData.TunnelingHeartBeatInterval * _IntervalFactor) + add), (this._CurrentConfigurationData.TunnelingHeartBeatInterval * _IntervalFactor));

                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer started . . .");
                    }
                    else
                    {
                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer not started - Interval is 0");
                    }
                }
                else if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig || _CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig)
                {
                    if (this._CurrentConfigurationData.TunnelingHeartBeatInterval > 0)
                    {
                        this._Timer.Change((this._CurrentConfigurationData.TunnelingHeartBeatInterval * _IntervalFactor), (this._CurrentConfigurationData.TunnelingHeartBeatInterval * _IntervalFactor));

                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer started . . .");
                    }
                    else
                    {
                        this._SpDebug.SendValue("Info: Cyteza component -> Heartbeat Timer not started - Interval is 0");
                    }
                }
            }
            catch (Exception oEx)
            {
                this._SpDebug.SendValue("Error: Cyteza component -> Start Heartbeat Timer " + oEx.Message);
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// True for the Falcon default and fallback tunnelling types.
        /// </summary>
        public bool _IsFalconTunnelingConfig
        {
            get
            {
                return this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig;
            }
        }

        /// <summary>
        /// True for the Cyvelix default and fallback tunnelling types.
        /// </summary>
        public bool _IsCyvelixTunnelingConfig
        {
            get
            {
                return this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig;
            }
        }

        public bool _IsTunnelingConfig
        {
            get
            {
                return this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig ||
                    this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig;
            }
        }

        /// <summary>
        /// Falcon USB always uses the shared reconnect timer. Falcon tunnelling and Falcon routing
        /// use it only when UseStaticReconnectTimer is on, and Cyvelix types never do.
        /// </summary>
        public bool _IsStaticTimerConfig
        {
            get
            {
                return (UseStaticReconnectTimer && (_IsFalconTunnelingConfig || (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconRoutingConfig))) || (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconUSBConfig);
            }
        }

        public bool IsUsbConfig
        {
            get
            {
                return this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconUSBConfig;
            }
        }

        /// <summary>
        /// Local heartbeat tick. It is skipped entirely while auto-reconnect is available.
        /// Otherwise it runs the connection check for tunnelling and USB types; routing types do
        /// nothing.
        /// </summary>
        private void TimerElapsed(Object state)
        {
            try
            {
                if (AutoConnectAvailable)
                {
                    return;
                }

                this._SpDebug.SendValue("Heartbeat Timer elapsed . . .");

                // TryEnter makes a tick that overlaps a still-running tick, or a DisposeTimer call
                // in progress, return at once instead of queuing behind it.
                if (Monitor.TryEnter(_threadLock))
                {
                    try
                    {
                        if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig ||
                         this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconUSBConfig ||
                         this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig ||
                         this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig ||
                         this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig)
                        {
                            // Cyvelix tunnels are kept alive by a read request to the test group.
                            // The driver's CheckConnect is then also called with null.
                            if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixTunnelingConfig ||
                                this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.CyvelixFallbackTunnelingConfig)
                            {
                                this.requestValue(GAUtils.StringToGroupAddr(string.IsNullOrEmpty(this.testGrpAddress) ? "31/7/255" : this.testGrpAddress));
                            }

                            if (this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconTunnelingConfig ||
                                this._CurrentConfigurationData.ConfigType == CYTEZAConfigType.FalconFallbackTunnelingConfig)
                            {
                                if (_SelectedDriver != null)
                                {
                                    // Falcon tunnels check with the configured test address, which
                                    // is null when none was configured. USB falls through to the
                                    // else branch and checks with null.
                                    _SelectedDriver.CheckConnect(this.testGrpAddress);
                                }
                            }
                            else
                            {
                                if (_SelectedDriver != null)
                                {
                                    _SelectedDriver.CheckConnect(null);
                                }
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(_threadLock);
                    }
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }

        /// <summary>
        /// Cyvelix tunnels send a read to the test address. Falcon tunnels write a boolean true to
        /// the fixed group "31/7/001" with a one-byte source and log a monitor line naming the test
        /// address. Routing and USB send nothing.
        /// </summary>
        public void SendTestGroupAddress()
        {
            if (this._IsCyvelixTunnelingConfig)
            {
                this.requestValue(GAUtils.StringToGroupAddr(string.IsNullOrEmpty(this.testGrpAddress) ? "31/7/255" : this.testGrpAddress));
            }
            else if (this._IsFalconTunnelingConfig)
            {
                if (this._SelectedDriver != null)
                {
                    var tga = string.IsNullOrEmpty(this.testGrpAddress) ? "31/7/255" : this.testGrpAddress;
                    var sa = GAUtils.StringToGroupAddr("31/7/001");
                    var eisdata = DataToEisDataConverter.ToEisData(DatapointType.DataType1, true);
                    String tel = string.Empty;
                    var success = _SelectedDriver.EISSendDataAndWaitForEIBConfirmation(new byte[] { 1 }, sa, eisdata, TelegramDelay, ref tel);

                    this.SendMonitorMessageAfterSend(this.GetCurrentIndividualAddress, tga, true);
                }
            }
        }

        /// <summary>
        /// Taking _threadLock waits for a running heartbeat tick to leave its locked section before
        /// the timer is disposed.
        /// </summary>
        void DisposeTimer()
        {
            try
            {
                lock (_threadLock)
                {
                    if (_Timer != null)
                    {
                        _Timer.Dispose();
                        _Timer = null;
                    }
                }

                this._SpDebug.SendValue("Info: CYTEZA component -> Heartbeat Timer disposed");
            }
            catch (Exception oEx)
            {
                this._SpDebug.SendValue("Error: CYTEZA component -> DisposeTimer " + oEx.Message);
                SimpleTrace.DebugError(oEx.ToString());
            }
        }
        #endregion

        /// <summary>
        /// The monitor line is sent before the driver is asked, even when no driver exists.
        /// Counting and archiving happen only with a driver, and the return value is the driver's
        /// answer, which may be null.
        /// </summary>
        public EISData requestValue(byte[] grpAddr)
        {
            String telegram = String.Empty;

            String sTel = string.Format("{0}{1}{2}", "\t\t\t\t", GAUtils.GroupAddrToString(grpAddr, true), "\t read");
            _SPMonitor.SendValue(sTel);

            EISData ret = null;
            if (null != _SelectedDriver)
            {
                ret = _SelectedDriver.requestValue(grpAddr, ref telegram);

                Interlocked.Increment(ref _TelegramCounter);

                if (this.ETS4Log && null != this._ArchiverManager)
                {
                    this._ArchiverManager.Add(telegram, true);
                }
            }
            return ret;
        }

        /// <summary>
        /// Read handler for the device properties. It reads the device's group address, caches the
        /// result in StateTable, and returns a value shaped by datapoint type. Types 16, 2, 3, 4, 7
        /// and 17 return the raw EISData, the listed numeric, date and time types return .NET
        /// values, and any other type, a missing device or an exception returns null.
        /// </summary>
        private object RequestValueFromCYTEZA(SharedProperty sp)
        {
            try
            {
                String spname = sp.Name;

                if (DeviceList.Contains(spname) && (DeviceList[spname].SenderAddr != null) && (DeviceList[spname].SenderAddr.Addr != null))
                {
                    var device = DeviceList[spname];
                    var eisdata = requestValue(DeviceList[spname].SenderAddr.Addr);
                    if (eisdata != null)
                    {
                        DataPointValue datapointvalue = null;
                        // For DataType1 the converter returns a bool, so the cast gives null and
                        // the cache entry carries no datapoint value.
                        datapointvalue = ConvertBytesToDataPointValue(device, eisdata) as DataPointValue;
                        StateTable.UpdateValue(DeviceList[spname].SenderAddr.Addr, eisdata, datapointvalue);
                    }

                    if (null != eisdata)
                    {
                        if (device.DatapointType == DatapointType.DataType16
                            || device.DatapointType == DatapointType.DataType2
                            || device.DatapointType == DatapointType.DataType3
                            || device.DatapointType == DatapointType.DataType4
                            || device.DatapointType == DatapointType.DataType7
                            || device.DatapointType == DatapointType.DataType17
                            )
                        {
                            return eisdata;
                        }
                        else if (device.DatapointType == DatapointType.DataType1)
                        {
                            return eisdata.AsBool();
                        }
                        else if (device.DatapointType == DatapointType.DataType12)
                        {
                            return eisdata.AsDate();
                        }
                        else if (device.DatapointType == DatapointType.DataType6)	// 8bit signed
                        {
                            return eisdata.AsSByte();
                        }
                        else if (device.DatapointType == DatapointType.DataType5)	// 8bit unsigned
                        {
                            return eisdata.AsByte();
                        }
                        else if (device.DatapointType == DatapointType.DataType10)	// 2 x 8 bit float
                        {
                            return eisdata.AsFloat();
                        }
                        else if (device.DatapointType == DatapointType.DataType9)	// 2 x 8 bit signed
                        {
                            return eisdata.AsInt16();
                        }
                        else if (device.DatapointType == DatapointType.DataType8)	// 2 x 8 bit unsigned
                        {
                            return eisdata.AsUInt16();
                        }
                        else if (device.DatapointType == DatapointType.DataType15)	// 4 x 8 bit float
                        {
                            return eisdata.AsFloat();
                        }
                        else if (device.DatapointType == DatapointType.DataType14)	// 4 x 8 bit signed
                        {
                            return eisdata.AsInt();
                        }
                        else if (device.DatapointType == DatapointType.DataType13)	// 4 x 8 bit unsigned
                        {
                            return eisdata.AsUInt32();
                        }
                        else if (device.DatapointType == DatapointType.DataType11)  // 3 x 8 bit (time)
                        {
                            return eisdata.AsTime();
                        }
                        else if (device.DatapointType == DatapointType.DataType19)  // 8 x 8 bit signed
                        {
                            return eisdata.AsInt64();
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

            return null;
        }
        private void SendValueToCYTEZAAndPropagateACK(Object val, DateTime dt, SharedProperty sp)
        {
            // Values written while inactive or with sending off are dropped, not queued.
            if (!_IsActive)
            {
                return;
            }

            if (!SendActive)
            {
                return;
            }

            // On the server, while the queue runs, even a null value is enqueued. The queue task
            // executes it as a read request when it reaches the head.
            if (AppFunctions.IsServer() && bRunQueue)
            {
                if (this.QueueValuesToBus != null)
                {
                    QueueValuesToBus.Enqueue(new QueueValuePacket() { sp = sp, TimeStamp = dt, Value = val });
                }
            }
            else
            {
                if (val == null)
                {
                    RequestValueFromCYTEZA(sp);
                    return;
                }

                SendValueToBus(val, dt, sp);
            }
        }

        /// <summary>
        /// Sends one value as a group write and reports whether the driver confirmed it. On success
        /// the value is mirrored to the connected gateway channels. The monitor line, the counter
        /// and the archive entry follow whenever a telegram was attempted, confirmed or not.
        /// </summary>
        private bool SendValueToBus(Object val, DateTime dt, SharedProperty sp)
        {
            bool success = false;

            try
            {
                if (BCUState == BCUStates.BCUDisconnected)
                {
                    return false;
                }

                if (val != null)
                {
                    if (DeviceList.Contains(sp.Name))
                    {
                        EIBDevice device;
                        device = DeviceList[sp.Name];
                        var knxdatapointtype = device.DatapointType;
                        // The conversion follows the device's datapoint type, not the runtime type
                        // of val.
                        var eisdata = DataToEisDataConverter.ToEisData(knxdatapointtype, val);

                        if (device.SenderAddr != null)
                        {
                            if (device.SenderAddr.Addr != null)
                            {
                                byte[] srcAddr = null;
                                if (device.PhysAddr != null)
                                {
                                    byte a = (byte)device.PhysAddr.Line;
                                    a = (byte)(a << 4);
                                    a += (byte)(device.PhysAddr.Range & 15);
                                    srcAddr = new byte[] { a, (byte)device.PhysAddr.Device };
                                }
                                else
                                {
                                    srcAddr = new byte[2];
                                }

                                var check = 0;
                                for (int i = 0; i < device.SenderAddr.Addr.GetLength(0); i++)
                                {
                                    check += device.SenderAddr.Addr[i];
                                }


                                // An all-zero group address is treated as unset: nothing is sent
                                // and the result stays false.
                                if (check != 0)
                                {
                                    lock (_LockLastGuid)
                                    {
                                        this._LastSPGuid = sp.SPID.ID;
                                    }
                                    string rawTelegram = string.Empty;
                                    success = this.EISSendDataAndWaitForEIBConfirmation(srcAddr, device.SenderAddr.Addr, eisdata, ref rawTelegram);
                                    if (!success)
                                    {
                                        SimpleTrace.Info(string.Format("Error sending value to CYTEZA sender: {0}", device.SenderAddr.ToString()));
                                    }
                                    else
                                    {
                                        if (_SpDriverConnectMqtt.NETID > 0)
                                        {
                                            _SpDriverConnectMqtt.SendValue(new DriverConnectNetPacket() { Name = device.Name, AutoIdSender = AutoIncrementID, Value = val });
                                        }
                                        if (_SpDriverConnectBacnet.NETID > 0)
                                        {
                                            _SpDriverConnectBacnet.SendValue(new DriverConnectNetPacket() { Name = device.Name, AutoIdSender = AutoIncrementID, Value = val });
                                        }
                                    }

                                    // The monitor's source column shows the interface's own
                                    // individual address for the current configuration type, not
                                    // the device's physical address; USB and unknown types fall
                                    // back to PhysicalAddressEIB(0, 0).
                                    string sTelDestIndividualAddr = null;
                                    switch (_CurrentConfigurationData.ConfigType)
                                    {
                                        case CYTEZAConfigType.CyvelixRoutingConfig:
                                        case CYTEZAConfigType.FalconRoutingConfig:
                                            sTelDestIndividualAddr = _CurrentConfigurationData.RoutingCYTEZAAddress;
                                            break;
                                        case CYTEZAConfigType.FalconUSBConfig:
                                            sTelDestIndividualAddr = null;
                                            break;
                                        case CYTEZAConfigType.CyvelixTunnelingConfig:
                                        case CYTEZAConfigType.FalconTunnelingConfig:
                                            sTelDestIndividualAddr = _CurrentConfigurationData.TunnelingIndividualAddress;
                                            break;
                                        case CYTEZAConfigType.FalconFallbackTunnelingConfig:
                                        case CYTEZAConfigType.CyvelixFallbackTunnelingConfig:
                                            sTelDestIndividualAddr = _CurrentConfigurationData.TunnelingIndividualAddress_2;
                                            break;
                                        default:
                                            sTelDestIndividualAddr = null;
                                            break;
                                    }

                                    sTelDestIndividualAddr = sTelDestIndividualAddr ?? (new PhysicalAddressEIB(0, 0)).ToString();

                                    var sValue = this.ConvertBytesToDataPointValue(device, eisdata);
                                    sValue = sValue ?? ByteArrayFunctions.ByteArrayToHexString(eisdata.AsByteArray());

                                    var sMonMessage = ComponentsEIBRes.TELEGRAM_SOURCE + string.Format("{0,10}", sTelDestIndividualAddr) + "\t" + ComponentsEIBRes.TELEGRAM_DESTINATION + "\t" + GAUtils.GroupAddrToString(device.SenderAddr.Addr, true)
                                        + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_0_zu_eibt + "\t" + string.Format("{0}", sValue);

                                    _SPMonitor.SendValue(sMonMessage);

                                    Interlocked.Increment(ref _TelegramCounter);

                                    if (ETS4Log)
                                    {
                                        this._ArchiverManager.Add(rawTelegram, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }

            return success;
        }
        /// <summary>
        /// Resolves the interface's individual address in the same way SendValueToBus does. For
        /// Falcon USB it returns null, which string.Format renders as blank padding; any exception
        /// leaves the (0, 0) default.
        /// </summary>
        private string GetCurrentIndividualAddress
        {
            get
            {
                string sTelDestIndividualAddr = (new PhysicalAddressEIB(0, 0)).ToString();
                try
                {
                    if (this._CurrentConfigurationData != null)
                    {
                        switch (this._CurrentConfigurationData.ConfigType)
                        {
                            case CYTEZAConfigType.CyvelixRoutingConfig:
                            case CYTEZAConfigType.FalconRoutingConfig:
                                sTelDestIndividualAddr = _CurrentConfigurationData.RoutingCYTEZAAddress;
                                break;
                            case CYTEZAConfigType.FalconUSBConfig:
                                sTelDestIndividualAddr = null;
                                break;
                            case CYTEZAConfigType.CyvelixTunnelingConfig:
                            case CYTEZAConfigType.FalconTunnelingConfig:
                                sTelDestIndividualAddr = _CurrentConfigurationData.TunnelingIndividualAddress;
                                break;
                            case CYTEZAConfigType.FalconFallbackTunnelingConfig:
                            case CYTEZAConfigType.CyvelixFallbackTunnelingConfig:
                                sTelDestIndividualAddr = _CurrentConfigurationData.TunnelingIndividualAddress_2;
                                break;
                            default:
                                sTelDestIndividualAddr = (new PhysicalAddressEIB(0, 0)).ToString();
                                break;
                        }
                    }
                }
                catch (Exception oEx)
                {
                    SimpleTrace.DebugError(oEx.ToString()); ;
                }

                return sTelDestIndividualAddr;
            }
        }
        #region sending messages from Monitor window
        /// <summary>
        /// The source column always comes from GetCurrentIndividualAddress; telDest and newValue
        /// are inserted as given.
        /// </summary>
        public void SendMonitorMessageAfterSend(string telSrcstring, string telDest, object newValue)
        {
            try
            {
                var sMonMessage = ComponentsEIBRes.TELEGRAM_SOURCE + string.Format("{0,10}", GetCurrentIndividualAddress) + "\t" + ComponentsEIBRes.TELEGRAM_DESTINATION + "\t" + telDest
                        + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt + "\t" + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_0_zu_eibt + "\t" + string.Format("{0}", newValue);
                _SPMonitor.SendValue(sMonMessage);
            }
            catch (Exception oEx)
            {
                SimpleTrace.DebugError(oEx.ToString());
            }
        }
        #endregion

        /// <summary>
        /// One shared property is created per device, named after the device. Writes go to
        /// SendValueToCYTEZAAndPropagateACK and reads to RequestValueFromCYTEZA.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (EIBDevice device in DeviceList.Values)
            {
                SharedProperties.AddSharedProperty(GetID, device.Name, device.GetTypeSending(), device.GetTypeReceiving(), SendValueToCYTEZAAndPropagateACK, RequestValueFromCYTEZA, false, false);
            }
        }

        /// <summary>
        /// Each of these wrappers reads or writes the stored property of the same name registered
        /// in InitStaticProperties; the casts throw if the stored value has another type.
        /// </summary>
        public int TelegramDelay
        {
            get { return (int)GetValue("TelegramDelay"); }
            set { SetValue("TelegramDelay", value); }
        }

        public bool SimulateACKs
        {
            get { return (bool)GetValue("SimulateACKs"); }
            set { SetValue("SimulateACKs", value); }
        }

        public bool Active
        {
            get { return (bool)GetValue("Active"); }
            set { SetValue("Active", value); }
        }

        public bool InitializeDevices
        {
            get { return (bool)GetValue("InitializeDevices"); }
            set { SetValue("InitializeDevices", value); }
        }

        public bool InitializeDevicesComplete
        {
            get { return (bool)GetValue("InitializeDevicesComplete"); }
            set { SetValue("InitializeDevicesComplete", value); }
        }

        public bool UseValueToBusQueue
        {
            get { return (bool)GetValue("UseValueToBusQueue"); }
            set { SetValue("UseValueToBusQueue", value); }
        }

        /// <summary>
        /// The stored, persisted configuration. Runtime code works on the clone in
        /// _CurrentConfigurationData.
        /// </summary>
        public CYTEZAInterfaceConfigurationData ConfigurationData
        {
            get { return (CYTEZAInterfaceConfigurationData)GetValue("ConfigurationData"); }
            set { SetValue("ConfigurationData", value); }
        }

        public bool SendActive
        {
            get { return (bool)GetValue("SendActive"); }
            set { SetValue("SendActive", value); }
        }

        public EIBDeviceList DeviceList
        {
            get { return (EIBDeviceList)GetValue("DeviceList"); }
            set { SetValue("DeviceList", value); }
        }

        public bool ETS4Log
        {
            get { return (bool)GetValue("ETS4Log"); }
            set { SetValue("ETS4Log", value); }
        }

        public int LogInterval
        {
            get { return (int)GetValue("LogInterval"); }
            set { SetValue("LogInterval", value); }
        }

        public bool SetUndefinedOnConnectionBreak
        {
            get { return (bool)GetValue("SetUndefinedOnConnectionBreak"); }
            set { SetValue("SetUndefinedOnConnectionBreak", value); }
        }

        /// <summary>
        /// Names the base class does not handle are dispatched to the matching Trigger method
        /// below; a name matching neither returns the base result, false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // if the base class (SydefenComponent) implements this property internally it sets bRet to true
            if (!bRet)
            {
                // this triggers only the check method
                // (sets the value to the check result if check was successful, otherwise returns an error message)

                switch (sInternalPropertyName)
                {
                    case "TelegramDelay":
                        bRet = TriggerTelegramDelay(value, ref errorMessage);
                        break;

                    case "Active":
                        bRet = TriggerActive(value, ref errorMessage);
                        break;

                    case "InitializeDevices":
                        bRet = TriggerInitializeDevices(value, ref errorMessage);
                        break;

                    case "InitializeDevicesComplete":
                        bRet = TriggerInitializeDevicesComplete(value, ref errorMessage);
                        break;

                    case "ConfigurationData":
                        bRet = TriggerInterfaceConfigurationData(value, ref errorMessage);
                        break;

                    case "SendActive":
                        bRet = TriggerSendActive(value, ref errorMessage);
                        break;

                    case "DeviceList":
                        bRet = TriggerDeviceList(value, ref errorMessage);
                        break;

                    case "ETS4Log":
                        bRet = TriggerETS4Log(value, ref errorMessage);
                        break;

                    case "LogInterval":
                        bRet = TriggerLogInterval(value, ref errorMessage);
                        break;

                    case "SetUndefinedOnConnectionBreak":
                        bRet = TriggerSetUndefinedOnConnectionBreak(value, ref errorMessage);
                        break;

                    case "UseValueToBusQueue":
                        bRet = TriggerUseValueToBusQueue(value, ref errorMessage);
                        break;
                }
            }

            return bRet;
        }
        
        /// <summary>
        /// All three must hold: running on the server, auto-reconnect enabled in the server
        /// settings, and a Falcon tunnel having connected.
        /// </summary>
        public bool AutoConnectAvailable
        {
            get
            {
                return AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetUseAutoReconnect() && this._AutoConnectAvailable;
            }
        }

        /// <summary>
        /// _IsOpened is updated first so the auto-tunnel handler sees the new state at once.
        /// Opening publishes the connection text and prepares the heartbeat timer before the driver
        /// opens, arms it afterwards, and joins the shared reconnect timer for static setups.
        /// Closing closes the driver, stops but keeps the heartbeat timer, and leaves the shared
        /// reconnect timer.
        /// </summary>
        private void OpenDriver(bool bOpen)
        {
            _IsOpened = bOpen;

            if (bOpen)
            {
                _SpConnectionInfo.SendValue(_CurrentConfigurationData.ToString());

                InitHeartBeatII();

                if (_SelectedDriver != null)
                {
                    _SelectedDriver.Open(_CurrentConfigurationData, SimulateACKs);
                }

                StartHeartbeatTimerII();

                log?.Trace(this.Name + " open");

                if (_IsStaticTimerConfig)
                {
                    CytezaReconnectSingleton.Instance.AddCytezaComponent(this);
                }
            }
            else
            {
                _SelectedDriver?.Close();
                _Timer?.Change(Timeout.Infinite, Timeout.Infinite);

                if (_IsStaticTimerConfig)
                {
                    CytezaReconnectSingleton.Instance.RemoveCytezaComponent(this);
                }
            }
        }

        /// <summary>
        /// Setting true does not start the loop by itself; it starts at the next TurnOn that
        /// creates a driver or at the next configuration restart. Setting false ends a running loop
        /// at its next check, and later writes then go straight to the bus. A non-bool value makes
        /// the cast throw, and the method returns false.
        /// </summary>
        public bool TriggerUseValueToBusQueue(object value, ref string errMsg)
        {
            bool bRet = true;

            try
            {
                var v = (bool)value;
                UseValueToBusQueue = v;
                bRunQueue = v;
            }
            catch (Exception oEx)
            {
                bRet = false;
                errMsg = oEx.Message;
                SimpleTrace.DebugError(oEx.ToString());
            }

            return bRet;
        }

        public bool TriggerSetUndefinedOnConnectionBreak(object Value, ref string errMsg)
        {
            bool bRet = true;

            try
            {
                var v = (bool)Value;
                SetUndefinedOnConnectionBreak = v;
            }
            catch (Exception oEx)
            {
                bRet = false;
                errMsg = oEx.Message;
                SimpleTrace.DebugError(oEx.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// Changes the stored and runtime flags only. The driver is opened or closed by
        /// ActivateReceived, not here. Exceptions other than format and cast errors propagate to
        /// the caller.
        /// </summary>
        public bool TriggerActive(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                Active = Convert.ToBoolean(Value);
                _IsActive = Active;

                bret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }


        /// <summary>
        /// The new value also goes to an existing driver; OpenDriver passes the stored value again
        /// on the next open.
        /// </summary>
        public bool TriggerSimulateACKs(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                SimulateACKs = (bool)Value;

                if (null != _SelectedDriver)
                {
                    _SelectedDriver.SimulateACKs = (bool)Value;
                }

                bret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// Marking initialization complete also turns InitializeDevices on, and the flag is
        /// published only when it was off before. Setting complete to false leaves
        /// InitializeDevices as it is.
        /// </summary>
        public bool TriggerInitializeDevicesComplete(object Value, ref string ErrorMessage)
        {
            bool bret = true;

            try
            {
                bool complete = Convert.ToBoolean(Value);
                InitializeDevicesComplete = complete;

                if (complete)
                {
                    var oldInitialize = InitializeDevices;
                    InitializeDevices = complete;
                    if (oldInitialize == false)
                    {
                        _SPInitializeOnActivate.SendValue(InitializeDevices);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                bret = false;
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// Turning initialization off also clears the complete flag. The resulting value is
        /// published on every call.
        /// </summary>
        public bool TriggerInitializeDevices(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                bool init = Convert.ToBoolean(Value);
                InitializeDevices = init;
                if (init == false)
                {
                    InitializeDevicesComplete = init;
                }
                _SPInitializeOnActivate.SendValue(InitializeDevices);
                bret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }
        /// <summary>
        /// Negative values are ignored, yet the call still reports success; "75" becomes 75 ms.
        /// </summary>
        public bool TriggerTelegramDelay(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                int newTelegramDelay = Convert.ToInt32(Value);
                if (newTelegramDelay >= 0)
                {
                    TelegramDelay = newTelegramDelay;
                }
                bret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            catch (OverflowException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// Replaces both the stored configuration and its working clone, then builds and wires a
        /// new driver. The new driver is not opened here; OpenDriver does that on the next start or
        /// activation. A value of another type leads to an exception that is traced, and false is
        /// returned.
        /// </summary>
        public bool TriggerInterfaceConfigurationData(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                this.ConfigurationData = Value as CYTEZAInterfaceConfigurationData;
                _CurrentConfigurationData = (CYTEZAInterfaceConfigurationData)this.ConfigurationData.Clone();
                _CurrentConfigurationData.CytezaComponentName = this.Name;

                // if the driver object was already created -> disconnect from events
                if (null != _SelectedDriver)
                {
                    CYTEZADriverCreator.DisconnectFromDriverEvents(this, _SelectedDriver);
                }

                _SelectedDriver = CYTEZADriverCreator.CreateDriver(this, _CurrentConfigurationData);
                if (_SelectedDriver != null)
                {
                    CYTEZADriverCreator.ConnectToDriverEvents(this, _SelectedDriver);
                }

                bret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// This method is invoked when the property "SendActive" is changed.
        /// </summary>
        /// <param name="Value">This contains the new value of the property "SendActive".</param>
        /// <param name="ErrorMessage">The error message.</param>
        /// <returns>True, if new value is OK and the property was changed.</returns>
        public bool TriggerSendActive(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                this.SendActive = Convert.ToBoolean(Value);
                // The change is published only while the component is active.
                if (this._IsActive)
                {
                    this._SPSendActive.SendValue(this.SendActive);
                }

                bret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// SharedPropertyCandidateListTrimmer reconciles the per-device shared properties with the
        /// new list, then the group address nodes, building nodes and address structure are taken
        /// over. When the group-address structure differs from the configuration's, the driver is
        /// closed and rebuilt with the new structure, wired but not opened.
        /// </summary>
        public bool TriggerDeviceList(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                EIBDeviceList newDeviceList = (EIBDeviceList)Value;
                SharedPropertyCandidateListTrimmer.Trim(GetID, SendValueToCYTEZAAndPropagateACK, RequestValueFromCYTEZA, SharedProperties, newDeviceList, DeviceList, ComponentCommunicationFacade.Singleton);

                DeviceList.ImportGroupAddressNodes(newDeviceList.GroupAddrNodes);
                DeviceList.BuildingNodes.Clear();
                DeviceList.BuildingNodes.AddRange(newDeviceList.BuildingNodes);
                DeviceList.AddressStructure = newDeviceList.AddressStructure;

                var cfg = this._CurrentConfigurationData;
                if (cfg.GrpAddrStructure != newDeviceList.AddressStructure)
                {
                    if (null != _SelectedDriver)
                    {
                        _SelectedDriver.Close();
                    }
                    _SelectedDriver = null;

                    this._CurrentConfigurationData.GrpAddrStructure = newDeviceList.AddressStructure;

                    _SelectedDriver = CYTEZADriverCreator.CreateDriver(this, _CurrentConfigurationData);
                    if (_SelectedDriver != null)
                    {
                        if (null != _SelectedDriver)
                        {
                            CYTEZADriverCreator.ConnectToDriverEvents(this, _SelectedDriver);
                        }
                    }
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRet;
        }

        /// <summary>
        /// Enabling registers an archiver and starts it on the server. Disabling clears the
        /// registered archivers and stops the manager except in client and editor sessions.
        /// </summary>
        private bool TriggerETS4Log(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                ETS4Log = Convert.ToBoolean(Value);

                if (ETS4Log)
                {
                    InitializeArchiver();

                    if (AppFunctions.IsServer())
                    {
                        _ArchiverManager.Start(LogInterval);
                    }
                }
                else
                {
                    UninitializeArchiver();

                    if (!AppFunctions.IsClient() && !AppFunctions.IsEditor())
                    {
                        _ArchiverManager.Stop();
                    }
                }

                bret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        /// <summary>
        /// Archive files go to an EtsLogging folder under the loaded solution path, which is
        /// created when missing.
        /// </summary>
        private void InitializeArchiver()
        {
            Sydefen.Definitions.CYTEZA.ITelegramArchiver archiver = new ETS4XmlLogTelegramArchiver();
            ETS4XmlLogTelegramArchiverParameter archiverParameter = new ETS4XmlLogTelegramArchiverParameter();
            archiverParameter.ID = ID;
            archiverParameter.Name = Name;
            archiverParameter.Directory = Path.Combine(LoadedSolutionProperties.Singleton.SolutionPath, @"EtsLogging");

            if (!Directory.Exists(archiverParameter.Directory))
            {
                Directory.CreateDirectory(archiverParameter.Directory);
            }

            archiver.Initialize(archiverParameter);

            _ArchiverManager.Register(archiver);
        }

        private void UninitializeArchiver()
        {
            _ArchiverManager.Clear();
        }

        /// <summary>
        /// No range check is made; the interval takes effect at the next _ArchiverManager.Start.
        /// </summary>
        private bool TriggerLogInterval(object Value, ref string ErrorMessage)
        {
            bool bret = false;

            try
            {
                int i = Convert.ToInt32(Value);
                LogInterval = i;
                bret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bret;
        }

        protected bool _IsLoadingFinished = false;

        NLog.Logger log = NLog.LogManager.GetLogger("CytezaComponent");

        /// <summary>
        /// True starts initialization only while active and connected. False cancels a running
        /// initialization. A value that is not a bool makes the cast throw.
        /// </summary>
        private void ReInitialize(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool reinit = (bool)value;

            if (reinit)
            {
                if (_IsActive && _BCUState == BCUStates.BCUConnected)
                {
                    _Stm.StartTask(InitializeCytezaDevices);
                }
            }
            else
            {
                _Stm.StopTaskAsync();
            }
        }

        #region CYTEZA Driver Manipulation
        /// <summary>
        /// True when either gateway channel has a network connection.
        /// </summary>
        public bool IsGateway
        {
            get
            {
                return this._SpDriverConnectMqtt.NETID > 0 || this._SpDriverConnectBacnet.NETID != 0;
            }
        }

        /// <summary>
        /// Handles every telegram the driver reports, and the simulated acknowledgements from
        /// EISSendData with bIntern true. It updates the state cache, publishes the converted value
        /// to each device whose group address matches, flags unknown groups and unknown sources,
        /// writes a monitor line, and counts and archives only external telegrams, since sends
        /// count themselves.
        /// </summary>
        public void _SelectedDriver_eisDataEvent(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram, string eventType = null)
        {
            this._DoHeartbeat = false;

            if (data != null && data.IsNullValue == false)
            {
                this.StateTable.UpdateValue(destGroupAddr, data, new DataPointValue(data.AsByteArray()));
            }

            lock (_LockLastGuid)
            {
                this._CopyOfSPGuid = this._LastSPGuid;
            }

            Object Value = null;
            bool bFoundGroup = false;
            bool bFoundSrc = false;
            foreach (EIBDevice device in DeviceList.Values)
            {
                if (null != pa && pa.Length > 1)
                {
                    String sPa = PhysicalAddressEIB.GetPAAsString(pa[0], pa[1]);
                    String leadSpa = PhysicalAddressEIB.GetPAAsStringLeadingZeros(pa[0], pa[1]);
                    // A source counts as known when some device name starts with the physical
                    // address in its leading-zero form.
                    if (device.Name.StartsWith(leadSpa))
                    {
                        bFoundSrc = true;
                    }
                }

                if (device.GroupAddr.ContainsHWAddr(destGroupAddr) == true)
                {
                    bFoundGroup = true;

                    // Read requests seen on the bus carry no value for the devices, so nothing is
                    // published for them.
                    if (eventType == null || !eventType.Equals("ValueRead")) //do not send notification for input value requests 
                    {
                        if (SharedProperties.ExistSharedProperty(device.Name))
                        {
                            Value = null;

                            try
                            {
                                Value = this.ConvertBytesToDataPointValue(device, data);
                            }
                            catch (Exception ex)
                            {
                                Value = null;
                                SimpleTrace.DebugError(ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1392_0_eibdaten_konnten_nicht_in_eistyp_ + device.DatapointType.ToString() + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1392_1__konvertiert_werden);
                                SimpleTrace.DebugError(ex.ToString());
                            }

                            if (Value != null)
                            {
                                SharedProperty sp = SharedProperties.GetSharedProperty(device.SPID);
                                // The echo rule: a property that just wrote this value is skipped
                                // when the event is internal. Example: property X writes and sets
                                // _LastSPGuid to X; the internal echo updates every other device
                                // on that group but not X, while an external telegram to the same
                                // group still updates X.
                                if (this._CopyOfSPGuid != sp.SPID.ID)
                                {
                                    sp.SendValue(Value);
                                    // Mqtt
                                    this._SpDriverConnectMqtt.SendValue(new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = device.Name, Value = Value });
                                    this._SpDriverConnectBacnet.SendValue(new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = device.Name, Value = Value });
                                }
                                else
                                {
                                    if (!bIntern)
                                    {
                                        sp.SendValue(Value);
                                        // Mqtt
                                        this._SpDriverConnectMqtt.SendValue(new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = device.Name, Value = Value });
                                        this._SpDriverConnectBacnet.SendValue(new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = device.Name, Value = Value });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Testadresse ?
            if (!bFoundGroup)
            {
                if (!String.IsNullOrEmpty(this._CurrentConfigurationData.TestGrpAddress))
                {
                    // The test address is compared in three-level form regardless of the device
                    // list's address structure, and a match counts as a known group.
                    if (GAUtils.GroupAddressToString(destGroupAddr, Sydefen.CYTEZA.ETSImport.ETSDef.GroupAddressStructure.ThreeLevel).Equals(this._CurrentConfigurationData.TestGrpAddress))
                    {
                        bFoundGroup = true;
                    }
                }
            }

            var val = String.Empty;
            try
            {
                // Value holds the result for the last matching device; when nothing matched or
                // converted, the monitor shows the raw bytes in hex.
                val = Value == null ? ByteArrayFunctions.ByteArrayToHexString(data.AsByteArray()) : Value.ToString();
            }
            catch (Exception x)
            {
                SimpleTrace.DebugError(x.ToString());
            }

            if (!bFoundGroup)
            {
                // Pulses the flag true and back to false after one second on a pool thread, so
                // each unknown telegram produces a visible edge.
                Task.Run(async () =>
                {
                    _SpUnknownAddressDetected.SendValue(true);
                    await Task.Delay(1000);
                    _SpUnknownAddressDetected.SendValue(false);
                });
            }

            if (!bFoundSrc)
            {
                Task.Run(async () =>
                {
                    _SpUnknownDeviceSignal.SendValue(true);
                    await Task.Delay(1000);
                    _SpUnknownDeviceSignal.SendValue(false);
                });
            }

            SendTelegramInfo(PhysicalAddressEIB.GetPAAsString(pa[0], pa[1]), GAUtils.GroupAddrToString(destGroupAddr, true), val, eventType, !bFoundGroup); // sending to Monitor window

            // Internal events come from this component's own sends, which were already counted and
            // archived there.
            if (!bIntern)
            {
                Interlocked.Increment(ref _TelegramCounter);

                if (ETS4Log)
                {
                    this._ArchiverManager.Add(RawTelegram, false);
                }
            }
        }

        /// <summary>
        /// Read events produce a compact monitor line. Other events produce eight comma-joined
        /// fields, with ValueWrite, ValueResponse and ValueRead shortened to write, resp and read
        /// and any other event name passed through. The unknown flags copy the same line to their
        /// own properties.
        /// </summary>
        private void SendTelegramInfo(string sPhysAddress, string sDestGroupAddr, string Value, string eventType, bool IsUnknownSender = false, bool IsUnknownDevice = false)
        {
            string format = "{0},{1},{2},{3},{4},{5},{6}, {7}";
            try
            {
                string sMonMessage = string.Empty;
                if (eventType != null && eventType.Equals("ValueRead"))  //special case for 'value read' events
                {
                    sMonMessage = ComponentsEIBRes.TELEGRAM_SOURCE
                        + sPhysAddress + ComponentsEIBRes.TELEGRAM_DESTINATION + sDestGroupAddr
                        + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1309_0_von_eibt + "read" + Value;
                }
                else
                {
                    string sEvtType = (eventType == null) ? string.Empty : eventType;
                    switch (sEvtType)
                    {
                        case "ValueWrite": sEvtType = "write"; break;
                        case "ValueResponse": sEvtType = "resp"; break;
                        case "ValueRead": sEvtType = "read"; break;
                    }

                    sMonMessage = string.Format(format, ComponentsEIBRes.TELEGRAM_SOURCE, sPhysAddress, ComponentsEIBRes.TELEGRAM_DESTINATION, sDestGroupAddr,
                        ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt, ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1309_0_von_eibt, sEvtType, Value);
                }

                _SPMonitor.SendValue(sMonMessage);

                if (IsUnknownSender)
                {
                    this._SpUnkownAddressTelegram.SendValue(sMonMessage);
                }

                if (IsUnknownDevice)
                {
                    this._SpUnkownDeviceTelegram.SendValue(sMonMessage);
                }
            }
            catch (Exception oEx)
            {
                SimpleTrace.Error(oEx.ToString());
            }
        }

        /// <summary>
        /// Wraps the payload in the value class of the device's datapoint type; DataType1 yields a
        /// plain bool. A type not listed returns null, and a conversion that throws is traced and
        /// also returns null.
        /// </summary>
        private Object ConvertBytesToDataPointValue(EIBDevice device, EISData data)
        {
            object ret = null;
            try
            {
                if (device.DatapointType == DatapointType.DataType1)
                {
                    ret = data.AsBool();
                }
                else if (device.DatapointType == DatapointType.DataType2)
                {
                    ret = new DataPoint1BitControlledValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType3)
                {
                    ret = new DataPoint3BitControlledValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType4)
                {
                    ret = new DataPointCharacterSetValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType5)
                {
                    var ba = data.AsByteArray();
                    // One-byte payloads of the 8-bit types are padded with a leading zero, so
                    // {0x7F} becomes {0x00, 0x7F} before construction.
                    if (ba.Length == 1)
                    {
                        var lba = new byte[] { 0x00, ba[0] };
                        ret = new DataPoint8BitUnsignedValue(lba);
                    }
                    else
                    {
                        ret = new DataPoint8BitUnsignedValue(data.AsByteArray());
                    }
                }
                else if (device.DatapointType == DatapointType.DataType6)
                {
                    var ba = data.AsByteArray();
                    if (ba.Length == 1)
                    {
                        var lba = new byte[] { 0x00, ba[0] };
                        ret = new DataPoint8BitSignedValue(lba);
                    }
                    else
                    {
                        ret = new DataPoint8BitSignedValue(data.AsByteArray());
                    }
                }
                else if (device.DatapointType == DatapointType.DataType7)
                {
                    ret = new DataPointStatusWithModeValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType8)
                {
                    ret = new DataPoint2OctetUnsignedValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType9)
                {
                    ret = new DataPoint2OctetSignedValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType10)
                {
                    ret = new DataPoint2OctetFloatValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType11)
                {
                    ret = new DataPointTimeValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType12)
                {
                    ret = new DataPointDateValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType13)
                {
                    ret = new DataPoint4OctetUnsignedValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType14)
                {
                    ret = new DataPoint4OctetSignedValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType15)
                {
                    ret = new DataPoint4OctetFloatValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType16)
                {
                    ret = new DataPointAccessValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType17)
                {
                    ret = new DataPointStringValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType18)
                {
                    ret = new DataPoint3x16BitSignedFloatValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType19)
                {
                    ret = new DataPoint8OctetSignedValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType20)
                {
                    ret = new DataPointPSCValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType21)
                {
                    ret = new DataPoint3OctetRGBValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType27)
                {
                    ret = new DataPoint1OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType28)
                {
                    ret = new DataPoint2OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType22)
                {
                    ret = new DataPoint3OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType29)
                {
                    ret = new DataPoint4OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType30)
                {
                    ret = new DataPoint5OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType23)
                {
                    ret = new DataPoint6OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType31)
                {
                    ret = new DataPoint7OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType32)
                {
                    ret = new DataPoint8OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType24)
                {
                    ret = new DataPoint9OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType33)
                {
                    ret = new DataPoint10OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType34)
                {
                    ret = new DataPoint11OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType25)
                {
                    ret = new DataPoint12OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType26)
                {
                    ret = new DataPoint13OctetGenericValue(data.AsByteArray());
                }
                else if (device.DatapointType == DatapointType.DataType35)
                {
                    ret = new DataPoint14OctetGenericValue(data.AsByteArray());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1392_0_eibdaten_konnten_nicht_in_eistyp_ + device.DatapointType.ToString() + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1392_1__konvertiert_werden);
                SimpleTrace.DebugError(ex.ToString());
            }

            return ret;
        }

        public void _SelectedDriver_RequestValueExecutedEvent(byte[] grpAddr)
        {
        }

        public void _SelectedDriver_OnEIBDeviceDisconnected()
        {
        }

        /// <summary>
        /// Driver debug text is forwarded unchanged to SpDebug.
        /// </summary>
        public void _SelectedDriver_OnDebugMessage(string msg)
        {
            this._SpDebug.SendValue(msg);
        }

        #endregion


        /// <summary>
        /// Stores the flag only; it neither republishes it nor starts initialization.
        /// </summary>
        private void SPInitializeChanged(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool init = (bool)value;

            InitializeDevices = init;
        }

        private static int NoOfInstances = 0;
        private static Dictionary<uint, CYTEZAComponent> dict = new Dictionary<uint, CYTEZAComponent>();
        private static System.Timers.Timer staticTimer = new System.Timers.Timer();
        private static Random rnd = new Random();

        #region ComponentDefinition
        /// <summary>
        /// The change handler runs only when the state actually changes, so a repeated report of
        /// the same state sends nothing.
        /// </summary>
        public BCUStates BCUState
        {
            get { return this._BCUState; }
            set
            {
                if (value != this._BCUState)
                {
                    this._BCUState = value;
                    BCUStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Publishes the connection state as a boolean. On connect it also decides whether
        /// auto-reconnect applies: true for Falcon tunnels, false otherwise; on disconnect the
        /// earlier choice stays.
        /// </summary>
        private void BCUStateChanged(BCUStates newBCUState)
        {
            if (newBCUState == BCUStates.BCUDisconnected)
            {
                this._SPBCUState.SendValue(false);
                SimpleTrace.Verbose(ComponentsEIBRes.ELT_EIBComponent_EIBComponent_347_0_bcu_connection_not_ok);
            }
            else if (newBCUState == BCUStates.BCUConnected)
            {
                if (this._IsFalconTunnelingConfig)
                {
                    this._AutoConnectAvailable = true;
                }
                else
                {
                    this._AutoConnectAvailable = false;
                }

                this._SPBCUState.SendValue(true);
                SimpleTrace.Verbose(ComponentsEIBRes.ELT_EIBComponent_EIBComponent_352_0_bcu_connection_gained);
            }
        }

        /// <summary>
        /// Sends null on every shared property the component owns.
        /// </summary>
        private void UninitializeSPs()
        {
            IEnumerator ienum;

            ienum = this.SharedProperties.GetSharedProperties();

            while (ienum.MoveNext())
            {
                SharedProperty sp = (SharedProperty)ienum.Current;

                if (null != sp)
                {
                    sp.SendValue(null);
                }
            }
        }

        /// <summary>
        /// On connect, initialization starts when sending is enabled, and InitializeCytezaDevices
        /// itself also checks activity and InitializeDevices; the fallback timer is stopped. Any
        /// other state counts as a disconnect: initialization is cancelled, values may be set
        /// undefined, the time is recorded, and the fallback timer starts if the driver is open.
        /// </summary>
        public void _SelectedDriver_BCUStateChangedEvent(BCUStates state)
        {
            this.BCUState = state;
            this._SpDebug.SendValue($"CYTEZAComponent BCUStateChangedEvent -> changed to: {state}");

            if (state == BCUStates.BCUConnected)
            {
                if (SendActive)
                {
                    this._Stm.StartTask(InitializeCytezaDevices);
                }

                _AutoTunnelConfigSwitchTimer?.Stop();
            }
            else
            {
                _Stm.StopTaskAsync();

                this.SendNullToEisDevices();

                this._LastDisconnectTime = DateTime.Now;

                if (_IsOpened)
                {
                    _AutoTunnelConfigSwitchTimer?.Start();
                }
            }
        }

        /// <summary>
        /// Only when SetUndefinedOnConnectionBreak is on, and only for properties with a network
        /// connection (NETID not 0). A device without a property throws, which ends the loop for
        /// the remaining devices.
        /// </summary>
        private void SendNullToEisDevices()
        {
            try
            {
                if (!SetUndefinedOnConnectionBreak)
                {
                    return;
                }

                foreach (EIBDevice device in DeviceList.Values)
                {
                    SharedProperty sp = SharedProperties.GetSharedProperty(device.SPID);

                    if (0 != sp.NETID)
                    {
                        sp.SendValue(null);
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public SharedProperty SPBCUState
        {
            get { return this._SPBCUState; }
            set { this._SPBCUState = value; }
        }

        public SharedProperty SPInitializing
        {
            get { return this._SPInitializing; }
            set { this._SPInitializing = value; }
        }

        public SharedProperty SPInitializeDevices
        {
            get { return this._SPInitializeDevices; }
            set { this._SPInitializeDevices = value; }
        }

        public SharedProperty SPInitializeOnActivate
        {
            get { return this._SPInitializeOnActivate; }
            set { this._SPInitializeOnActivate = value; }
        }

        public bool CallInitializeAllDevices
        {
            get { return this._InitializeAllDevices; }
            set { this._InitializeAllDevices = value; }
        }

        /// <summary>
        /// Runtime activation from the network; the stored Active property is not changed.
        /// Activation opens an existing driver and republishes the initialization and send flags.
        /// Deactivation cancels initialization, closes the driver and publishes null as the BCU
        /// state. A null value is ignored.
        /// </summary>
        private void ActivateReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (null != value)
                {
                    this._IsActive = Convert.ToBoolean(value);

                    if (this._IsActive)
                    {
                        if (this._SelectedDriver != null)
                        {
                            try
                            {
                                this.OpenDriver(true);
                            }
                            catch (Exception oEx)
                            {
                                SimpleTrace.DebugError(oEx.ToString());
                            }

                            this._SPInitializeOnActivate.SendValue(InitializeDevices);
                            this._SPSendActive.SendValue(SendActive);
                        }
                        else
                        {
                            SimpleTrace.Error("CYTEZA Open -> SelectedDriver is null");
                        }
                    }
                    else
                    {
                        this._Stm.StopTaskAsync();
                        this.OpenDriver(false);
                        this._SPBCUState.SendValue(null);
                    }
                }
            }
            catch (FormatException e)
            {
                SimpleTrace.Warning(e.ToString());
            }
            catch (InvalidCastException e)
            {
                SimpleTrace.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Delegates to TriggerSendActive; the error text is discarded.
        /// </summary>
        private void SendActivateReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (null != value)
            {
                String err = null;
                this.TriggerSendActive(value, ref err);
            }
        }

        public override bool IsConnection()
        {
            return true;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Building the connection info is left entirely to CYTEZAConnectionComponentInfoCreator.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return CYTEZAConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Fills in the device's group addresses, in the device list's own address structure, and
        /// the group address name, and sets the property's display name to its internal name. Empty
        /// names or a null info object return without changes.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            var device = this.DeviceList[spName];
            if (null != device)
            {
                spinf.GroupAddress = device.GroupAddr.GetGroupAddressesAsString(DeviceList.AddressStructure);
                spinf.GroupAddressName = DeviceList.GetGroupAddressName(device);
            }

            if (sp != null)
            {
                sp.DisplayName = spName;
            }
        }

        /// <summary>
        /// The output strings are set only when a device of that name exists; otherwise they keep
        /// their incoming values.
        /// </summary>
        public override void GetAdditionalInfo(string spName, ref string s1, ref string s2)
        {
            var device = this.DeviceList[spName];
            if (null != device)
            {
                s1 = device.GroupAddr.GetGroupAddressesAsString(DeviceList.AddressStructure);
                s2 = DeviceList.GetGroupAddressName(device);
            }
        }
        #endregion ComponentDefinition
    }
}
