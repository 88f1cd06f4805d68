/*
 * Fetches an energy price series through EnergyPricesWrapper and publishes it as CSV text, as a
 * current value and as a grid of quarter-hour forecast shared properties for today and tomorrow.
 * InitEnergyPrices runs on a background task, started after all components are on or when the
 * driver is switched on. It builds the wrapper and a cyclic timer, then fetches once. Each timer
 * tick refetches when the update interval has passed or the date has changed, then recomputes the
 * current value from the shared `today` dictionary. CleanUp unregisters the timer on turn-off,
 * dispose, simulation off or driver off. InitStaticProperties must build `_ForcastSps` before any
 * fetch, because SetForecastSps looks its entries up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.EnergyPrices;
using Sydefen.ComponentUtils.EnergyPrices.Smard.DataResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.EnergyPrices;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;

namespace Sydefen.ComponentProvider.Components.EnergyPrices
{
    public class EnergyPricesComponent : SydefenComponent
    {
        #region INTERNAL

        /// <summary>
        /// Starts true but is overwritten from the stored DriverOnOff property in AfterLoad and
        /// TurnOn. SPHandler_DriverOnOff compares against it to tell a real on/off change from a
        /// repeat.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Set to true by CleanUp and back to false at the start of InitEnergyPrices.
        /// </summary>
        private bool StopRequested = false;
        /// <summary>
        /// When false, PrintMessageToDebugSp drops messages flagged verboseOnly. It is set through
        /// the DebugVerbose shared property.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// The forecast loop runs from 0 to this value inclusive. With 1 it builds two day blocks
        /// (today and tomorrow) of 24 hours × 4 quarter hours, which is 192 forecast shared
        /// properties.
        /// </summary>
        private const int NumberOfForecastDays = 1;

        #region Members

        /// <summary>
        /// Created in InitEnergyPrices only, so it stays null until the driver has been initialised
        /// once. CleanUp therefore reaches it with a null-conditional call.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _minuteTimerGuid;

        #region SharedProperties

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;

        private SharedProperty _spOutDataAllCsv;
        private SharedProperty _spOutDataTodayCsv;
        private SharedProperty _spOutDataTomorrowCsv;

        private SharedProperty _spInUpdate;
        private SharedProperty _spOutCurrentValue;
        /// <summary>
        /// Indexed as day offset from today, then hour 0–23, then minute 0, 15, 30 or 45.
        /// SetForecastSps probes every level with ContainsKey, so times off the quarter-hour grid
        /// are simply skipped.
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, SharedProperty>>> _ForcastSps;

        #endregion

        #endregion

        #endregion

        #region PROPERTIES

        private EnergyPricesWrapper _energyPrices;
        /// <summary>
        /// Holds DateTime.MinValue until the first successful fetch, so the first timer tick always
        /// satisfies the refetch condition.
        /// </summary>
        private DateTime lastUpdate;
        /// <summary>
        /// Null until a current value has been sent. UpdateCurrentValue sends only when the value
        /// differs from this, so unchanged prices are not republished every minute.
        /// </summary>
        private double? lastCurrentVal;
        /// <summary>
        /// Sorted by timestamp, so UpdateCurrentValue can walk it in time order and stop at the
        /// first future entry. UpdateData refills it and UpdateCurrentValue reads it.
        /// </summary>
        private SortedDictionary<DateTime, double> today = new SortedDictionary<DateTime, double>();

        /// <summary>
        /// Each wrapper property casts the value that GetValue returns for its key. The keys, types
        /// and defaults are registered in InitStaticProperties, so a key must be added there before
        /// these getters are used.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get => (bool) GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        public SmardFilter _Property_Filter
        {
            get => (SmardFilter) GetValue("Filter");
            set => SetValue("Filter", value);
        }

        public SmardRegions _Property_Region
        {
            get => (SmardRegions) GetValue("Region");
            set => SetValue("Region", value);
        }

        public SmardResolutions _Property_Resolution
        {
            get => (SmardResolutions) GetValue("Resolution");
            set => SetValue("Resolution", value);
        }

        public int _Property_UpdateInterval
        {
            get => (int) GetValue("UpdateInterval");
            set => SetValue("UpdateInterval", value);
        }

        public double _Property_Factor
        {
            get => (double) GetValue("Factor");
            set => SetValue("Factor", value);
        }

        /// <summary>
        /// Registers the persisted settings and every shared property: control inputs, debug
        /// output, the three CSV outputs, the current value and the forecast grid.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("Filter", typeof(SmardFilter), 0, SmardFilter.Elektrizitaet);
            AddProperty("Region", typeof(SmardRegions), 0, SmardRegions.DE_LU);
            AddProperty("Resolution", typeof(SmardResolutions), 0, SmardResolutions.Hourly);
            // Read in hours by _minuteTimerCallback through lastUpdate.AddHours. The default of 1
            // means a refetch at most about once an hour, plus one on each change of date.
            AddProperty("UpdateInterval", typeof(int), 0, 1);
            // Multiplies every value of the series in UpdateData before it is stored or published.
            // With the default 1, values pass through unchanged.
            AddProperty("Factor", typeof(double), 0, 1d);

            // Accepts a plain bool or a DataPointBooleanValue. SPHandler_DriverOnOff reacts to it,
            // and SendValuesAfterAllComponentsAreTurnedOn echoes the current state back through
            // it.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(
                GetID,
                "Sp_DriverOnOff",
                typeof(DataPointBooleanValue),
                new Type[]
                {
                    typeof(bool),
                    typeof(DataPointBooleanValue),
                },
                SPHandler_DriverOnOff,
                null,
                true,
                false
            );

            #region SharedPropertyInfo

            _spOutDebug =
                SharedProperties.AddSharedProperty(
                    GetID,
                    "Debug",
                    typeof(string),
                    null,
                    true
                );
            _spInVerbose =
                SharedProperties.AddSharedProperty(
                    GetID,
                    "DebugVerbose",
                    new Type[] {typeof(bool), typeof(DataPointBooleanValue)},
                    SPHandler_DebugVerbose,
                    null,
                    true,
                    false
                );
            // Accepts any object type because SPHandler_Update ignores the value. Any write
            // triggers an immediate fetch.
            _spInUpdate =
                SharedProperties.AddSharedProperty(
                    GetID,
                    "Update",
                    new Type[] {typeof(object)},
                    SPHandler_Update,
                    null,
                    true,
                    false
                );

            _spOutDataAllCsv = SharedProperties.AddSharedProperty(GetID, "DataCsvAll", typeof(string),
                null,
                true);
            _spOutDataTodayCsv = SharedProperties.AddSharedProperty(GetID, "DataCsvToday", typeof(string), null,
                true);
            _spOutDataTomorrowCsv = SharedProperties.AddSharedProperty(GetID, "DataCsvTomorrow", typeof(string),
                null,
                true);
            _spOutCurrentValue = SharedProperties.AddSharedProperty(GetID, "CurrentValue", typeof(double),
                null,
                true);
            // The quarter-hour minutes that get their own forecast shared property in every hour.
            List<int> fcSpMinutes = new List<int>()
            {
                0,
                15,
                30,
                45
            };
            _ForcastSps = new Dictionary<int, Dictionary<int, Dictionary<int, SharedProperty>>>();
            for (int fcDayIndex = 0; fcDayIndex <= NumberOfForecastDays; fcDayIndex++)
            {
                string fcDayName = "";
                if (fcDayIndex == 0)
                {
                    fcDayName = "today";
                }
                else if (fcDayIndex == 1)
                {
                    // GetAdditionalInfo looks for this exact token when it localises display
                    // names. The two strings have to stay identical.
                    fcDayName = "tomorow";
                }
                else
                {
                    fcDayName = $"in {fcDayIndex} days";
                }

                _ForcastSps.Add(fcDayIndex, new Dictionary<int, Dictionary<int, SharedProperty>>());
                for (int fcHour = 0; fcHour < 24; fcHour++)
                {
                    _ForcastSps[fcDayIndex].Add(fcHour, new Dictionary<int, SharedProperty>());
                    foreach (var fcMinute in fcSpMinutes)
                    {
                        // Internal names take the form "Forecast#today#07:15", with the hour and
                        // minute padded to two digits by the "d2" format.
                        _ForcastSps[fcDayIndex][fcHour].Add(fcMinute, SharedProperties.AddSharedProperty(
                            GetID,
                            "Forecast#" +
                            fcDayName + "#" +
                            fcHour.ToString("d2") + ":" + fcMinute.ToString("d2"), typeof(double),
                            null,
                            true));
                    }
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Starts the fetch on a background task only if the driver was active when the component
        /// loaded. It then publishes the on/off state whether or not a fetch was started.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
            {
                Task.Factory.StartNew(() => InitEnergyPrices());
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated)
            );
        }

        /// <summary>
        /// Builds display names by replacing the "Forecast", "today" and "tomorow" tokens with
        /// localised resource strings. For example, "Forecast#tomorow#13:30" gets both tokens
        /// replaced. Any exception during the replacements is swallowed. The shared property's own
        /// DisplayName is updated only when a non-empty name results.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                if (spName.Contains("Forecast"))
                {
                    spinf.DisplayName = spName.Replace("Forecast", PDRes.GetString("Smard.Forecast"));
                }

                if (spName.Contains("today"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("today", PDRes.GetString("Smard.today"));
                }

                if (spName.Contains("tomorow"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("tomorow", PDRes.GetString("Smard.tomorow"));
                }
            }
            catch (Exception e)
            {
            }

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything before the last underscore, then appends "#" and the localised suffix.
        /// For example, "Price_Max" becomes "Price#" plus the text for resKeySuffix. If the suffix
        /// resolves to empty, or if an exception occurs (for instance no underscore, so the index
        /// is -1 and Substring throws), the original name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string rv;
            try
            {
                int index = spName.LastIndexOf("_", StringComparison.Ordinal);
                rv = spName.Substring(0, index) + "#";

                string tSuffix = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(tSuffix))
                {
                    rv += tSuffix;
                }
                else
                {
                    rv = spName;
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                rv = spName;
            }

            return rv;
        }

        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp()
            );

            base.SimulationOff();
        }

        /// <summary>
        /// Stops the driver: it sets StopRequested and unregisters the minute timer. The elapsed
        /// time in TickCount milliseconds is traced, and completion is reported on the Debug
        /// output.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
            try
            {
                StopRequested = true;
                // Null-conditional because the timer provider exists only after InitEnergyPrices
                // has run.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - start) + "ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            FillChannelMap();
        }

        /// <summary>
        /// Restores the driver state from the persisted DriverOnOff property before
        /// SendValuesAfterAllComponentsAreTurnedOn decides whether to start fetching.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp()
            );
            base.Dispose();
        }

        /// <summary>
        /// Only refreshes the activation flag. Fetching itself starts later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp()
            );

            base.TurnOff();
        }

        #region TriggerValue

        /// <summary>
        /// Lets the base class handle the property first. It dispatches by name only when the base
        /// returned false, and an unknown name keeps that false result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool rv = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!rv)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    rv = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Filter")
                {
                    rv = TriggerFilter(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Region")
                {
                    rv = TriggerRegion(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Resolution")
                {
                    rv = TriggerResolution(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    rv = TriggerUpdateInterval(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Factor")
                {
                    rv = TriggerFactor(value, ref errorMessage);
                }
            }

            return rv;
        }

        /// <summary>
        /// An unbox cast, so the value must be a boxed int exactly; a boxed long, for example,
        /// throws InvalidCastException. The exception is traced, its message is returned through
        /// ErrorMessage, and the method reports false. The Factor, Resolution, Region and Filter
        /// triggers below follow the same pattern with their own types.
        /// </summary>
        private bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_UpdateInterval = (int) Value;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        private bool TriggerFactor(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_Factor = (double) Value;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        private bool TriggerResolution(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_Resolution = (SmardResolutions) Value;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        private bool TriggerRegion(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_Region = (SmardRegions) Value;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        private bool TriggerFilter(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_Filter = (SmardFilter) Value;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        /// <summary>
        /// Uses Convert.ToBoolean, so besides bool it also accepts convertible values such as
        /// "true" or a number. It updates DriverActivated but does not start or stop fetching
        /// itself.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                rv = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }

            return rv;
        }

        #endregion

        #region SharedPropertyHandler

        /// <summary>
        /// Non-boolean inputs are ignored and Verbose keeps its previous value.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            UpdateData();
        }

        /// <summary>
        /// Acts only on a change of state. Switching on starts InitEnergyPrices and switching off
        /// starts CleanUp, each on a background task. Writing the value the driver already has only
        /// stores it again.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newVal && !DriverActivated)
                {
                    Task.Factory.StartNew(() => InitEnergyPrices()
                    );
                }
                else if (!newVal && DriverActivated)
                {
                    Task.Factory.StartNew(() => CleanUp()
                    );
                }

                DriverActivated = newVal;
            }
        }

        #endregion

        #region EnergyPricesInit

        /// <summary>
        /// Clears StopRequested and creates a new wrapper from the current Filter, Region and
        /// Resolution settings, so changed settings take effect on the next start. It then
        /// registers the minute timer and fetches once. Any failure is reported on the Debug output
        /// and traced as an error.
        /// </summary>
        private void InitEnergyPrices()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            StopRequested = false;

            try
            {
                _energyPrices = new EnergyPricesWrapper(_Property_Filter, _Property_Region, _Property_Resolution);

                _cyclicTimerProvider = new CyclicTimerProvider();
                // Registered with 60, and the returned Guid is kept so that CleanUp can unregister
                // this timer.
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);
                UpdateData();
            }
            catch (Exception exception)
            {
                PrintMessageToDebugSp("Error initializing EnergyPrices: " + exception.Message, true);
            }


            SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - start) + "ms");
        }

        /// <summary>
        /// Refetches when the interval has passed or the date has changed. With an interval of 1
        /// and lastUpdate at 10:05, the first tick after 11:05 fetches, and so does the first tick
        /// after midnight. A failed fetch leaves lastUpdate unchanged, so the next tick tries
        /// again. The current value is recomputed on every tick.
        /// </summary>
        private void _minuteTimerCallback(string obj)
        {
            if (lastUpdate.AddHours(_Property_UpdateInterval) < DateTime.Now ||
                lastUpdate.Date != DateTime.Now.Date)
            {
                UpdateData();
            }

            UpdateCurrentValue();
        }

        /// <summary>
        /// Picks the latest entry of `today` that is not in the future. With hourly keys from 00:00
        /// to 23:00 and the time 14:37, the loop stops at 15:00 and currentDt is 14:00. If `today`
        /// is empty or every key is still ahead, currentDt stays MinValue, which is not a key, so
        /// nothing is sent.
        /// </summary>
        private void UpdateCurrentValue()
        {
            DateTime currentDt = DateTime.MinValue;
            foreach (var dt in today.Keys)
            {
                if (dt > DateTime.Now)
                {
                    break;
                }

                currentDt = dt;
            }

            if (today.ContainsKey(currentDt))
            {
                double curVal = today[currentDt];
                if (lastCurrentVal != curVal)
                {
                    lastCurrentVal = curVal;
                    _spOutCurrentValue?.SendValue(lastCurrentVal);
                }
            }
        }

        /// <summary>
        /// Called from InitEnergyPrices, from the timer callback and from the Update handler. If
        /// the wrapper is missing or GetData fails, it does nothing and all previously published
        /// values stay as they were.
        /// </summary>
        private void UpdateData()
        {
            string error;
            DataResponse data;
            if (_energyPrices != null &&
                _energyPrices.GetData(out error, out data))
            {
                lastUpdate = DateTime.Now;

                List<string> listFull = new List<string>();
                List<string> listToday = new List<string>();
                List<string> listTomorrow = new List<string>();

                SortedDictionary<DateTime, double> tomorrow = new SortedDictionary<DateTime, double>();
                // Cleared only after a successful fetch, so a failed request keeps the previous
                // day's data for the current value.
                today.Clear();

                foreach (var serie in data.Series)
                {
                    try
                    {
                        // Each entry is read as a timestamp in Unix milliseconds in element 0 and
                        // a nullable value in element 1. Entries without a value are skipped. An
                        // error inside one entry, such as a duplicate key in Add, is swallowed;
                        // that entry may already be in listFull while missing from today or
                        // tomorrow.
                        if (serie[1].HasValue)
                        {
                            var dto = DateTimeOffset.FromUnixTimeMilliseconds((long) serie[0].Value);
                            // Converted to local time so that the comparisons with
                            // DateTime.Now.Date sort each point into the right local day.
                            dto = dto.ToLocalTime();
                            DateTime dt = dto.DateTime;
                            double val = serie[1].Value * _Property_Factor;
                            listFull.Add($"{dt};{val}");
                            if (dt.Date == DateTime.Now.Date)
                            {
                                today.Add(dt, val);
                                listToday.Add($"{dt};{val}");
                            }

                            if (dt.Date == DateTime.Now.AddDays(1).Date)
                            {
                                tomorrow.Add(dt, val);
                                listTomorrow.Add($"{dt};{val}");
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // A single placeholder of -1 at tomorrow's midnight. Through the gap fill at the
                // end of the method, it writes -1 into every tomorrow forecast slot: the gap from
                // 00:00 to 23:59 is 1439 minutes, which covers all quarter hours.
                if (tomorrow.Count == 0)
                {
                    tomorrow.Add(DateTime.Now.Date.AddDays(1), -1);
                }
                // When no data exists for tomorrow, the CSV gets 24 hourly lines with the value 0
                // instead.
                if (listTomorrow.Count == 0)
                {
                    for (int h = 0; h <= 23; h++)
                    {
                        listTomorrow.Add($"{DateTime.Now.Date.AddDays(1).AddHours(h)};0");
                    }
                }

                _spOutDataAllCsv?.SendValue(string.Join("\r\n", listFull));
                _spOutDataTodayCsv?.SendValue(string.Join("\r\n", listToday));
                _spOutDataTomorrowCsv?.SendValue(string.Join("\r\n", listTomorrow));

                // Walks today's points in order and pairs each with the previous one, so every
                // quarter-hour slot holds the price of the most recent point at or before it.
                DateTime lastDt = DateTime.MinValue;
                double? lastValue = null;
                foreach (var kvp in today)
                {
                    double curVal = kvp.Value;
                    SetForecastSps(lastDt, lastValue, kvp.Key, curVal);
                    lastDt = kvp.Key;
                    lastValue = curVal;
                }

                // Holds the last point's value up to 23:59 of the same day, so the slots after the
                // final timestamp are filled as well.
                if (lastValue != null)
                {
                    SetForecastSps(lastDt, lastValue, lastDt.Date.AddDays(1).AddMinutes(-1), lastValue.Value);
                }

                lastDt = DateTime.MinValue;
                lastValue = null;
                foreach (var kvp in tomorrow)
                {
                    double curVal = kvp.Value;
                    SetForecastSps(lastDt, lastValue, kvp.Key, curVal);
                    lastDt = kvp.Key;
                    lastValue = curVal;
                }

                if (lastValue != null)
                {
                    SetForecastSps(lastDt, lastValue, lastDt.Date.AddDays(1).AddMinutes(-1), lastValue.Value);
                }

                UpdateCurrentValue();
            }
        }

        /// <summary>
        /// Sends curVal to dt's own slot and fills every slot after lastDt and before dt with
        /// lastValue. For example, with lastDt 13:00 at 80 and dt 14:00 at 90, the minutes 1 to 59
        /// are walked, 13:15, 13:30 and 13:45 receive 80, and 14:00 receives 90. The gap fill is
        /// skipped on the first call of a day, when lastDt is MinValue.
        /// </summary>
        private void SetForecastSps(DateTime lastDt, double? lastValue, DateTime dt, double curVal)
        {
            // The day offset comes from dt's date: 0 for today, 1 for tomorrow. Points from other
            // days find no block in _ForcastSps and are ignored.
            int fcDayIndex = (dt.Date - DateTime.Now.Date).Days;
            if (lastDt != DateTime.MinValue)
            {
                int diff = (int) (dt - lastDt).TotalMinutes;
                for (int fcMin = 1; fcMin < diff; fcMin++)
                {
                    var time = lastDt.AddMinutes(fcMin);
                    if (_ForcastSps.ContainsKey(fcDayIndex) &&
                        _ForcastSps[fcDayIndex].ContainsKey(time.Hour) &&
                        _ForcastSps[fcDayIndex][time.Hour].ContainsKey(time.Minute))
                    {
                        _ForcastSps[fcDayIndex][time.Hour][time.Minute]?.SendValue(lastValue);
                    }
                }
            }

            if (_ForcastSps.ContainsKey(fcDayIndex) &&
                _ForcastSps[fcDayIndex].ContainsKey(dt.Hour) &&
                _ForcastSps[fcDayIndex][dt.Hour].ContainsKey(dt.Minute))
            {
                _ForcastSps[fcDayIndex][dt.Hour][dt.Minute]?.SendValue(curVal);
            }
        }

        #endregion

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Sends the message to the Debug output unless it is flagged verboseOnly while Verbose is
        /// off. With traceLog set, it is also written as an error trace prefixed "EnergyPrices: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string sDateTime = message;
                _spOutDebug?.SendValue(sDateTime);
                if (traceLog)
                {
                    SimpleTrace.Error("EnergyPrices: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        private void FillChannelMap()
        {
        }
    }
}
