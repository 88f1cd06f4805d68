/*
 * Samples machine, process, uptime, licence, update and helper-process state and publishes each
 * reading as a shared property of this component. InitStaticProperties registers the configurable
 * thresholds and all shared properties. When all components are on and the driver is active,
 * InitSystemInfo starts a one-unit cyclic timer whose callback refreshes uptime and resource usage
 * on every tick, version and Windows update state when the local hour changes, and licence and
 * connector state when the minute changes. CleanUp stops that timer and closes the metrics helper;
 * it runs on turn-off, disposal, simulation-off and when the driver switch goes false. The
 * DriverActivated flag and the in-progress flags are shared by these background tasks and the
 * timer callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel.License;
using Sydefen.Definitions;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Enums;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Parameter;
using Sydefen.Definitions.Serializable;
using Sydefen.Definitions.Serializable.Version2;
using Sydefen.Definitions.Serializable.Version3;
using Sydefen.Definitions.Setup;
using Sydefen.Definitions.Syntax;
using Sydefen.Layer.Communication.Definitions.Connector;
using Sydefen.Layer.Communication.Definitions.MessageBus;
using Sydefen.Main.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ExtensionMethods;
using Sydefen.Utils.FileTools;
using Sydefen.Utils.Helper;
using Sydefen.Utils.ProtocolTools.SNMP;
using Sydefen.Utils.TimeTools;
using Microsoft.Win32;

namespace Sydefen.ComponentProvider.Components.SystemInfo
{
    public class SystemInfoComponent : SydefenComponent
    {
        private bool? _lastResult;

        /// <summary>
        /// Starts true but is overwritten from the stored DriverOnOff property in AfterLoad and
        /// TurnOn, then gates the timer callback, uptime and update checks.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Set true by CleanUp and false by InitSystemInfo.
        /// </summary>
        private bool StopRequested;
        /// <summary>
        /// When false, PrintMessageToDebugSp drops messages flagged as verbose-only; it is toggled
        /// through the DebugVerbose shared property.
        /// </summary>
        private bool Verbose;

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        private CyclicTimerProvider _cyclicTimerProvider;
        /// <summary>
        /// Identifies the registration made in InitSystemInfo, so CleanUp can unregister that exact
        /// timer.
        /// </summary>
        private Guid _secondTimerGuid;

        
        /// <summary>
        /// Created in InitSystemInfo and closed in CleanUp; every measurement path checks it for
        /// null, so readings stay silent until initialisation has succeeded.
        /// </summary>
        private PerformanceMetricsHelper PerformanceMeter;

        #region Shared properties

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutWindowsUpdates;
        private SharedProperty _spOutInstalledSydefenVersion;
        private SharedProperty _spOutAvailableSydefenVersion;
        private SharedProperty _spOutNewSydefenVersionAvailable;
        private SharedProperty _spOutLicenseValid;
        private SharedProperty _spOutPortalConnectorRunning;
        private SharedProperty _spOutRamUsageService;
        private SharedProperty _spOutCpuUsageService;
        private SharedProperty _spOutCpuUsageServiceMean;
        private SharedProperty _spOutRamUsageClient;
        private SharedProperty _spOutCpuUsageClient;
        private SharedProperty _spOutCpuUsageClientMean;
        private SharedProperty _spOutCpuUsageTotal;
        private SharedProperty _spOutCpuUsageTotalMean;
        private SharedProperty _spOutServiceThreadCount;
        private SharedProperty _spOutMongoDbServiceCpuUsage;
        private SharedProperty _spOutMongoDbServiceRamUsage;
        private SharedProperty _spOutMongoDbServiceRamWarning;
        private SharedProperty _spOutMemTotal;
        private SharedProperty _spOutMemUsed;
        private SharedProperty _spOutMemFree;
        private SharedProperty _spOutMemUsedPercentage;
        private SharedProperty _spOutMemFreePErcentage;
        private SharedProperty _spOutUptimeSeconds;
        private SharedProperty _spOutUptime;
        private SharedProperty _spOutCpuTotalWarning;
        private SharedProperty _spOutRamTotalWarning;
        private SharedProperty _spOutRamServiceWarning;


        #endregion Shared properties

        #region properties

        /// <summary>
        /// Each _Property_ accessor unboxes the stored value with a direct cast, so a stored value
        /// of another type throws InvalidCastException instead of being converted.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get => (bool)GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        /// <summary>
        /// Length in seconds of the sliding window GetAvg uses for the CPU means: entries older
        /// than this many seconds are dropped.
        /// </summary>
        public int _Property_CpuWindow
        {
            get => (int)GetValue("CpuWindow");
            set => SetValue("CpuWindow", value);
        }

        public int _Property_CpuTotalThreshold
        {
            get => (int)GetValue("CpuTotalThreshold");
            set => SetValue("CpuTotalThreshold", value);
        }

        public int _Property_RamTotalThreshold
        {
            get => (int)GetValue("RamTotalThreshold");
            set => SetValue("RamTotalThreshold", value);
        }

        public int _Property_RamServiceThreshold
        {
            get => (int)GetValue("RamServiceThreshold");
            set => SetValue("RamServiceThreshold", value);
        }

        public int _Property_RamMongoDbServiceThreshold
        {
            get => (int)GetValue("RamMongoDbServiceThreshold");
            set => SetValue("RamMongoDbServiceThreshold", value);
        }

        #endregion

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Registers the runtime properties with defaults: driver off, a 60-second CPU window,
            // a 40 CPU threshold, and 3000, 800 and 800 for the total, service and
            // database-process RAM thresholds. The RAM thresholds are compared directly against
            // the helper's memory figures.
            AddProperty("DriverOnOff", typeof(bool), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY,false);
            AddProperty("CpuWindow", typeof(int), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY, 60);
            AddProperty("CpuTotalThreshold", typeof(int), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY, 40);
            AddProperty("RamTotalThreshold", typeof(int), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY, 3000);
            AddProperty("RamServiceThreshold", typeof(int), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY, 800);
            AddProperty("RamMongoDbServiceThreshold", typeof(int), (ushort)Sydefen.Definitions.Enums.ePropertyOptions.ERUNTIMEPROPERTY, 800);

           
            _spOutWindowsUpdates = SharedProperties.AddSharedProperty(GetID, "WindowsUpdates", typeof(string));

            // Only the driver switch and verbose flag take input, each with a handler and
            // accepting bool or DataPointBooleanValue; every other shared property is output-only.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);

          
            _spOutLicenseValid = SharedProperties.AddSharedProperty(GetID, "LicenseValid", typeof(bool));
            _spOutPortalConnectorRunning = SharedProperties.AddSharedProperty(GetID, "PortalConnectorRunning", typeof(bool));
            _spOutInstalledSydefenVersion = SharedProperties.AddSharedProperty(GetID, "InstalledSydefenVersion", typeof(string));
            _spOutAvailableSydefenVersion = SharedProperties.AddSharedProperty(GetID, "AvailableSydefenVersion", typeof(string));
            _spOutNewSydefenVersionAvailable = SharedProperties.AddSharedProperty(GetID, "NewSydefenVersionAvailable", typeof(bool));
            _spOutCpuUsageTotal = SharedProperties.AddSharedProperty(GetID, "CpuUsageTotal", typeof(double));
            _spOutCpuUsageTotalMean = SharedProperties.AddSharedProperty(GetID, "CpuUsageTotalMean", typeof(double));
            _spOutCpuUsageService = SharedProperties.AddSharedProperty(GetID, "ServiceCpuUsage", typeof(double));
            _spOutCpuUsageServiceMean = SharedProperties.AddSharedProperty(GetID, "ServiceCpuUsageMean", typeof(double));
            _spOutServiceThreadCount = SharedProperties.AddSharedProperty(GetID, "ServiceThreadCount", typeof(int));
            _spOutRamUsageService = SharedProperties.AddSharedProperty(GetID, "ServiceRamUsage", typeof(int));
            _spOutCpuUsageClient = SharedProperties.AddSharedProperty(GetID, "ClientCpuUsage", typeof(double));
            _spOutCpuUsageClientMean = SharedProperties.AddSharedProperty(GetID, "ClientCpuUsageMean", typeof(double));
            _spOutRamUsageClient = SharedProperties.AddSharedProperty(GetID, "ClientRamUsage", typeof(int));
            _spOutMongoDbServiceRamUsage = SharedProperties.AddSharedProperty(GetID, "MongoDbServiceRamUsage", typeof(int));
            _spOutMongoDbServiceCpuUsage = SharedProperties.AddSharedProperty(GetID, "MongoDbServiceCpuUsage", typeof(double));
            _spOutUptimeSeconds = SharedProperties.AddSharedProperty(GetID, "UptimeSeconds", typeof(int));
            _spOutUptime = SharedProperties.AddSharedProperty(GetID, "Uptime", typeof(string));
            _spOutMemTotal = SharedProperties.AddSharedProperty(GetID, "MemTotal", typeof(int));
            _spOutMemUsed = SharedProperties.AddSharedProperty(GetID, "MemUsed", typeof(int));
            _spOutMemFree = SharedProperties.AddSharedProperty(GetID, "MemFree", typeof(int));
            _spOutMemUsedPercentage = SharedProperties.AddSharedProperty(GetID, "MemUsedPercentage", typeof(double));
            _spOutMemFreePErcentage = SharedProperties.AddSharedProperty(GetID, "MemFreePercentage", typeof(double));
            _spOutCpuTotalWarning = SharedProperties.AddSharedProperty(GetID, "CpuTotalWarning", typeof(bool));
            _spOutRamTotalWarning = SharedProperties.AddSharedProperty(GetID, "RamTotalWarning", typeof(bool));
            _spOutRamServiceWarning = SharedProperties.AddSharedProperty(GetID, "RamServiceWarning", typeof(bool));
            _spOutMongoDbServiceRamWarning = SharedProperties.AddSharedProperty(GetID, "MongoDbServiceRamWarning", typeof(bool));
            
        }

        /// <summary>
        /// Publishes the effective driver state and, if active, starts sampling on a background
        /// task so component start-up is not held up by timer and performance-counter setup.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if(DriverActivated) {
                Task.Factory.StartNew(InitSystemInfo);
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Copies a non-empty display name from the supplied info onto the matching shared
        /// property; empty names, null info or unknown properties leave everything unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null) return;

            var receivingSp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (receivingSp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                receivingSp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Replaces the part after the last underscore with "#" plus the resource text for
        /// resKeySuffix, e.g. "Temp_3" with a suffix resolving to "Temperature" gives
        /// "Temp#Temperature". With no underscore, Substring(0, -1) throws and the catch returns
        /// spName; an empty resource also returns spName.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                var index = spName.LastIndexOf("_", StringComparison.Ordinal);
                result = spName.Substring(0, index) + "#";
                var res = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(res))
                {
                    result += res;
                } else
                {
                    result = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }

            return result;
        }


        /// <summary>
        /// CleanUp is queued on a task before the base call, so it runs concurrently with base
        /// shutdown rather than before it; TurnOff and Dispose follow the same pattern.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(CleanUp);
            base.SimulationOff();
        }

        /// <summary>
        /// Stops timer callbacks and releases the metrics helper, logging elapsed milliseconds;
        /// exceptions are traced and swallowed so the caller's shutdown path continues.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTick = Environment.TickCount;
            
            try
            {
                StopRequested = true;
                // The null-conditional calls let CleanUp run safely when InitSystemInfo never ran,
                // e.g. when the driver was off from the start.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
                PerformanceMeter?.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }


            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - startTick}ms");

            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            FillChannelMap();
        }

        /// <summary>
        /// Loads the persisted switch into DriverActivated before
        /// SendValuesAfterAllComponentsAreTurnedOn decides whether to start sampling.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(CleanUp);
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(CleanUp);
            base.TurnOff();
        }

        /// <summary>
        /// Only names the base class did not handle are dispatched here; a base result of true
        /// skips the local handlers entirely.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            //Always call base method, if no handling is needed, return the base.TriggerValue(...) method
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!result)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    result = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CpuWindow")
                {
                    result = TriggerCpuWindow(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CpuTotalThreshold")
                {
                    result = TriggerCpuTotalThreshold(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RamMongoDbServiceThreshold")
                {
                    result = TriggerMongoDbServiceRamThreshold(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RamTotalThreshold")
                {
                    result = TriggerRamTotalThreshold(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RamServiceThreshold")
                {
                    result = TriggerRamServiceThreshold(value, ref errorMessage);
                }
            }

            return result;
        }

        /// <summary>
        /// Convert.ToInt32 accepts numbers and numeric strings; a value like "abc" throws
        /// FormatException, which is traced, copied to ErrorMessage and reported as false with the
        /// property unchanged. A double such as 2.5 is rounded to the nearest even integer, giving
        /// 2. The threshold triggers below follow the same pattern.
        /// </summary>
        bool TriggerCpuWindow(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_CpuWindow = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        bool TriggerCpuTotalThreshold(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_CpuTotalThreshold = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        bool TriggerRamTotalThreshold(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_RamTotalThreshold = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }


        bool TriggerMongoDbServiceRamThreshold(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_RamMongoDbServiceThreshold = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        bool TriggerRamServiceThreshold(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_RamServiceThreshold = Convert.ToInt32(Value);

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Unlike SPHandler_DriverOnOff, this only updates the stored property and the flag; it
        /// does not start or stop the timer, so a running timer keeps ticking and its callback just
        /// returns early while the flag is false.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);

                DriverActivated = _Property_DriverOnOff;

                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Returns immediately whether or not the driver is active, so it has no effect on state.
        /// </summary>
        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;
        }

        /// <summary>
        /// Non-boolean values are ignored, leaving the current verbose setting in place.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on transitions: false to true starts InitSystemInfo and true to false starts
        /// CleanUp, both on background tasks; repeating the current state does nothing besides
        /// storing it.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool driverStatus = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (driverStatus && !DriverActivated)
                {
                    Task.Factory.StartNew(InitSystemInfo);
                }
                else if (!driverStatus && DriverActivated)
                {
                    Task.Factory.StartNew(CleanUp);
                }

                DriverActivated = driverStatus;
            }
        }
        
        /// <summary>
        /// Builds a fresh timer provider on every call, so a re-activation after CleanUp starts
        /// from a new timer rather than reusing the unregistered one.
        /// </summary>
        private void InitSystemInfo()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;
            // Clearing the in-progress flag ensures a callback interrupted by an earlier stop
            // cannot block the new timer.
            updateInProgress = false;

            StopRequested = false;

            try
            {
                _cyclicTimerProvider = new CyclicTimerProvider();
                // Registers the callback with an interval of 1; the callback's own hour and minute
                // checks rely on it firing at least once per minute.
                _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

                _spOutInstalledSydefenVersion?.SendValue(SydefenVersionHelper.GetCurrentVersion());

                PerformanceMeter = new PerformanceMetricsHelper(out var errors);
                // Constructor problems are reported through the errors list rather than thrown;
                // they are joined one per line and published, which sends an empty string when
                // there are none.
                PrintMessageToDebugSp(string.Join("\r\n", errors), false, false);
                
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing SystemInfo: " + e.Message, true, false);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - startTick}ms");
        }

        /// <summary>
        /// Reentrancy guard for _secondTimerCallback: a tick arriving while the previous one still
        /// runs is skipped, not queued.
        /// </summary>
        private bool updateInProgress = false;
        /// <summary>
        /// Both start at 0, so the first tick runs the hourly and per-minute checks unless the
        /// local hour or minute is 0, in which case they wait for the next change.
        /// </summary>
        private int lastHour;
        private int lastMinute;
        /// <summary>
        /// Runs once per tick in a fixed order: uptime first, then a process refresh so the
        /// following resource readings use current process data, then resource usage, then the
        /// hourly and per-minute checks.
        /// </summary>
        private void _secondTimerCallback(string obj)
        {
            if (!DriverActivated || updateInProgress)
                return;

            

            updateInProgress = true;

            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                sw.Start();
                
                UpdateUptime();

                if (PerformanceMeter != null)
                {
                    PerformanceMeter.RefreshAllProcesses(out var errors);
                    if (errors.Count > 0)
                        PrintMessageToDebugSp("RefreshAllProcesses(): " + string.Join("\r\n", errors),false,false);
                }
                
                UpdateResourceUsage();



                int currentHour = DateTime.Now.Hour;
                // Compares hour numbers, not elapsed time, so the version and Windows update
                // checks run whenever the local hour changes, including after a clock adjustment.
                if (lastHour != currentHour)
                {
                    lastHour = currentHour;

                    UpdateVersionAvailable();
                    UpdateWindowsUpdates();
                }

                int currentMinute = DateTime.Now.Minute;
                if (lastMinute != currentMinute)
                {
                    lastMinute = currentMinute;

                    UpdateLicenseState();
                    UpdatePortalConnectorState();
                }

                sw.Stop();
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp("_secondTimerCallback() Exception:" + exc.Message, true, false);
            }

            // Placed after the catch so an exception in any step still releases the guard and the
            // next tick can run.
            updateInProgress = false;
        }

        /// <summary>
        /// Any licence result other than LicenseNOTOK counts as valid. If the active project object
        /// is null, the resulting exception propagates to _secondTimerCallback, which reports it to
        /// the debug property.
        /// </summary>
        private void UpdateLicenseState()
        {
            bool licensOk = true;
            SolutionInfo solInfo = ComponentModelFacade.Singleton.SolutionInfo;

            List<ProjectInfo> cp = solInfo.Projects;

            PPCID activeProject = ComponentModelFacade.Singleton.GetActiveProject();
            var project = ComponentModelFacade.Singleton.GetActiveProjectObject(activeProject);


            var result = project.IsLicenseOk(solInfo.ID, activeProject, solInfo.Name);
            licensOk = result != LicenseType.LicenseNOTOK;

            _spOutLicenseValid?.SendValue(licensOk);
        }

        /// <summary>
        /// Publishes true when at least one process has that name, false when none does, and null
        /// when the process query itself throws.
        /// </summary>
        private void UpdatePortalConnectorState()
        {
            bool? running = null;
            try
            {
                running = Process.GetProcessesByName("SydeFen Portal Connector").Length > 0;
            }
            catch { }
            _spOutPortalConnectorRunning?.SendValue(running);
        }

       
        /// <summary>
        /// Publishes both whether a newer version exists and the available version string returned
        /// through the out parameter.
        /// </summary>
        private void UpdateVersionAvailable()
        {
            var newVersionAvailable = SydefenVersionHelper.CheckForUpdate(out var availableVersion);
            _spOutNewSydefenVersionAvailable?.SendValue(newVersionAvailable);

            _spOutAvailableSydefenVersion?.SendValue(availableVersion);
        }

        private bool performanceCountersInProgress;
        /// <summary>
        /// Each group of readings is measured only when at least one of its shared properties has a
        /// NETID above zero; a null property yields a null comparison, which counts as false. This
        /// skips measurement work for groups nobody uses.
        /// </summary>
        private void UpdateResourceUsage()
        {
            double avg = 0;
            // Guards against overlapping runs; the flag is reset after the empty catch, so a
            // failing measurement does not block later ticks.
            if (performanceCountersInProgress == false)
            {
                performanceCountersInProgress = true;
                try
                {
                    if (PerformanceMeter != null)
                    {
                        var owner = "";
                        if (_spOutMemTotal?.NETID > 0 || _spOutMemUsed?.NETID > 0 || _spOutMemFree?.NETID > 0 ||
                            _spOutMemUsedPercentage?.NETID > 0 || _spOutMemFreePErcentage?.NETID > 0 || _spOutRamTotalWarning?.NETID > 0)
                        {
                            PerformanceMeter.GetTotalMemoryUsage(out var total, out var used, out var free, out var usedPerc, out var freePerc);
                            _spOutMemTotal?.SendValue(total);
                            _spOutMemUsed?.SendValue(used);
                            _spOutMemFree?.SendValue(free);
                            _spOutMemUsedPercentage?.SendValue((double)usedPerc);
                            _spOutMemFreePErcentage?.SendValue((double)freePerc);
                            // RAM warnings compare the current reading with the threshold, while
                            // the CPU warning below uses the windowed mean.
                            _spOutRamTotalWarning?.SendValue(used > _Property_RamTotalThreshold);
                        }

                        if (_spOutCpuUsageTotal?.NETID > 0 || _spOutCpuUsageTotalMean?.NETID > 0 || _spOutCpuTotalWarning?.NETID > 0)
                        {
                            var single = PerformanceMeter.GetCpuUsageProcessor();
                            // The mean over the CpuWindow seconds feeds the warning, so a short
                            // spike does not trip it: with threshold 40 and mean 41.2 the warning
                            // is true even if the current sample is 10.
                            avg = GetAvg(ref CpuTotalByTimestamp, single);
                            _spOutCpuUsageTotal?.SendValue(single);
                            _spOutCpuUsageTotalMean?.SendValue(avg);
                            _spOutCpuTotalWarning.SendValue(avg > _Property_CpuTotalThreshold);
                        }

                        if (_spOutRamUsageClient.NETID > 0)
                        {
                            _spOutRamUsageClient?.SendValue(PerformanceMeter.GetMemoryUsageSydefenClient());
                        }

                        if (_spOutCpuUsageClient?.NETID > 0 || _spOutCpuUsageClientMean?.NETID > 0)
                        {
                            var single = PerformanceMeter.GetCpuUsageSydefenClientProcess();
                            _spOutCpuUsageClient?.SendValue(single);
                            _spOutCpuUsageClientMean?.SendValue(GetAvg(ref CpuClientByTimestamp, single));
                        }
                        if (_spOutServiceThreadCount?.NETID > 0)
                        {
                            _spOutServiceThreadCount?.SendValue(PerformanceMeter.GetThreadCount());
                        }
                        if (_spOutRamUsageService?.NETID > 0 || _spOutRamServiceWarning?.NETID > 0)
                        {
                            var memUsageService = PerformanceMeter.GetMemoryUsageSydefenService();
                            _spOutRamUsageService?.SendValue(memUsageService);
                            _spOutRamServiceWarning?.SendValue(memUsageService > _Property_RamServiceThreshold);
                        }
                        if (_spOutCpuUsageService?.NETID > 0 || _spOutCpuUsageServiceMean?.NETID > 0)
                        {
                            var single = PerformanceMeter.GetCpuUsageSydefenServerProcess();
                            _spOutCpuUsageService?.SendValue(single);
                            _spOutCpuUsageServiceMean?.SendValue(GetAvg(ref CpuServiceByTimestamp, single));
                        }

                        if (_spOutMongoDbServiceCpuUsage?.NETID > 0)
                        {
                            _spOutMongoDbServiceCpuUsage?.SendValue(PerformanceMeter.GetCpuUsageMongoDbProcess());
                        }

                        if (_spOutMongoDbServiceRamUsage?.NETID > 0  || _spOutMongoDbServiceRamWarning?.NETID > 0)
                        {
                            var memUsageMongoDbService = PerformanceMeter.GetMemoryUsageMongoDbService();
                            _spOutMongoDbServiceRamUsage?.SendValue(memUsageMongoDbService);
                            _spOutMongoDbServiceRamWarning?.SendValue(memUsageMongoDbService > _Property_RamMongoDbServiceThreshold);
                        }
                    }
                }
                catch (Exception)
                {           
                    
                }
                performanceCountersInProgress = false;
            }
        }

        /// <summary>
        /// Summarizes all given values within the last cpu usage window
        /// </summary>
        /// <returns>cpu usage average result</returns>
        private double GetAvg(ref Dictionary<DateTime, double> data, double newValue)
        {
            // Falls back to the new sample alone if anything inside the try throws, such as a
            // duplicate timestamp key.
            double result = newValue;
            lock (data)
            {

                try
                {
                    var now = DateTime.Now;
                    Dictionary<DateTime, double> keepData = new Dictionary<DateTime, double>();
                    foreach (DateTime key in data.Keys)
                    {
                        if (key.AddSeconds(_Property_CpuWindow) > now)
                            keepData.Add(key, data[key]);
                    }

                    keepData.Add(now, newValue);
                    // Replaces the caller's dictionary with the pruned copy, so old entries are
                    // released instead of accumulating.
                    data = keepData;

                    result = data.Values.Average();
                }
                catch
                {
                }
            }
            return result;
        }
        /// <summary>
        /// One sliding window per CPU mean; each is passed by ref into GetAvg and replaced there on
        /// every sample.
        /// </summary>
        Dictionary<DateTime, double> CpuTotalByTimestamp = new Dictionary<DateTime, double>();
        Dictionary<DateTime, double> CpuServiceByTimestamp = new Dictionary<DateTime, double>();
        Dictionary<DateTime, double> CpuClientByTimestamp = new Dictionary<DateTime, double>();



        /// <summary>
        /// Captured when the component object is created, so uptime counts from construction rather
        /// than from InitSystemInfo.
        /// </summary>
        private int _uptimeStart = Environment.TickCount;
        private int _uptimeSeconds = 0;
        private int? lastUptimeSent = null;

        /// <summary>
        /// Counts one second per tick and, on every 60th count, resyncs from Environment.TickCount
        /// so timer drift does not accumulate; e.g. a count of 60 with 61234 ms elapsed becomes 61.
        /// </summary>
        private void UpdateUptime()
        {
            if (DriverActivated)
            { 
                int? uptime = null;
                _uptimeSeconds++;

                if (_uptimeSeconds % 60 == 0)
                {
                    _uptimeSeconds = (int)((Environment.TickCount - _uptimeStart) / 1000);
                }

                uptime = _uptimeSeconds;

                // Sends only when the value changed; the text form multiplies seconds by
                // 10,000,000 TimeSpan ticks, so 90061 seconds becomes "01.01:01:01".
                if (lastUptimeSent != uptime)
                {
                    _spOutUptimeSeconds.SendValue(uptime);
                    var ts = new TimeSpan((long)uptime.Value * 10000000);
                    _spOutUptime.SendValue(ts.ToString(@"dd\.hh\:mm\:ss"));
                }

                lastUptimeSent = uptime;

            }
        }

       

        

        /// <summary>
        /// Prevents a second PowerShell query from starting while one is still running; it is
        /// cleared at the end of the task.
        /// </summary>
        private bool WindowsUpdateRunning = false;
        /// <summary>
        /// Returns at once and does the slow query on a separate task, so the timer callback is not
        /// blocked while Windows Update is searched.
        /// </summary>
        void UpdateWindowsUpdates()
        {
            if (!DriverActivated || WindowsUpdateRunning)
                return;

            WindowsUpdateRunning = true;
            
            Task.Factory.StartNew(() => {
                try
                {
                    using (PowerShell PowerShellInstance = PowerShell.Create())
                    {
                        // Uses the Windows Update COM session to search for updates that are not
                        // installed and emit their titles.
                        PowerShellInstance.AddScript("$u = New-Object -ComObject Microsoft.Update.Session");
                        PowerShellInstance.AddScript("$u.ClientApplicationID = 'MSDN Sample Script'");
                        PowerShellInstance.AddScript("$s = $u.CreateUpdateSearcher()");
                        PowerShellInstance.AddScript("$r = $s.Search('IsInstalled=0')");
                        PowerShellInstance.AddScript("$r.updates|select -ExpandProperty Title");

                        Collection<PSObject> PSOutput = PowerShellInstance.Invoke();
                        // Found titles are published one per line; an empty result publishes the
                        // fixed text "NO UPDATES AVAILABLE", and an exception publishes null.
                        if (PSOutput != null && PSOutput.Count > 0)
                        {
                            _spOutWindowsUpdates?.SendValue(String.Join(Environment.NewLine, PSOutput));
                        } 
                        else
                        {
                            _spOutWindowsUpdates?.SendValue("NO UPDATES AVAILABLE");
                        }

                        if (PSOutput.Count == 0)
                        {
                            PrintMessageToDebugSp("No windows updates available", false, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Exception checking for windows updates: " + ex.Message, false, false);
                    _spOutWindowsUpdates?.SendValue(null);
                }

                WindowsUpdateRunning = false;
            });
        }

        /// <summary>
        /// Returning false keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// A message is published when it is not verbose-only or when Verbose is on; traceLog
        /// additionally writes it to the error trace with a "SystemInfo: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string sendMessage = message;
                if (_spOutDebug != null) _spOutDebug.SendValue(sendMessage);
                if (traceLog) SimpleTrace.Error("SystemInfo: " + message);
            }
        }

        #region Store/Load Runtime Values

        private void RuntimeValuesStore()
        {
            
        }

        private void RuntimeValuesLoad()
        {
          
        }

        #endregion Store/Load Runtime Values

        private void FillChannelMap()
        {
          
        }
    }
}
