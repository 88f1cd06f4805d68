/*
 * Handles the sun-forecast component's runtime behaviour: it reacts to shared-property inputs,
 * keeps the calendar restriction appointments, runs the timers and refreshes diagrams, countdowns
 * and channel availability. Switching the driver on runs InitSunForecast, which builds
 * per-panel-group request settings and registers a one-unit timer and a minute timer. The one-unit
 * timer feeds UpdateActiveAndCountDowns, and the minute timer decides between a full Update and a
 * redraw. Most input handlers are ignored while DriverActivated is false; the others save the
 * value to config storage and then redraw or schedule a delayed update. The members share the
 * _Property_* settings, _activeChannels, firstStart and _evenOdd, and ChannelAppointmentsLock
 * guards the appointment scan.
 */
using System;
using System.Collections.Generic;
using Sydefen.Resources;
using System.Threading.Tasks;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ResHandler;
using Sydefen.Utils.TimeTools;
using Sydefen.Definitions;
using Sydefen.Definitions.Circuit;
using Sydefen.Definitions.Red;
using Sydefen.Definitions.Sky;
using Sydefen.DMX;
using Sydefen.Definitions.Timerlist;
using Sydefen.Definitions.DMX;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Connectors;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Package;
using Sydefen.Component.Definitions.Description;
using Sydefen.Component.Definitions.GA;
using SydefenSELDATRO;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.SunForecast;
using Sydefen.Utils.Logging;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.DateTimeConverter;
using VoIPSDK.Components;
using Newtonsoft.Json;
using Sydefen.ComponentUtils.SunForecast.ForecastResponse.Weather;
using System.Web;
using Sydefen.ComponentUtils.SunForecast.ForecastResponse;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        #region Handling Appointments
        #region CalendarEditor

        /// <summary>
        /// Runs the full refresh chain: calendar, then plots, then active channels and countdowns.
        /// It also reports progress, duration and success on the shared-property outputs.
        /// </summary>
        void UpdatePlacements()
        {
            PrintMessageToDebugSp("Update started.");

            _spOutUpdateInProgress?.SendValue(true);

            int start = Environment.TickCount;

            // Stays false if UpdateCalendar throws, because the assignment on the next lines is
            // then never reached.
            bool updateSucceeded = false;

            try
            {
                updateSucceeded = UpdateCalendar();

                // UpdatePlots runs even when UpdateCalendar returned false. Success needs both
                // calls to return true.
                if (!UpdatePlots())
                {
                    updateSucceeded = false;
                }

                // Runs last so that availability and countdowns are worked out from the
                // appointments the calendar update has just produced.
                UpdateActiveAndCountDowns();
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("UpdatePlacements exception: " + ex.Message, true);
            }

            // This is elapsed milliseconds taken from the two TickCount readings. For example, a
            // start of 5000 and an end of 5420 give 420 ms.
            int deltaT = Environment.TickCount - start;

            // These outputs are sent after the try/catch, so the in-progress flag is reset to
            // false even when an exception was caught.
            _spOutUpdateDuration?.SendValue(deltaT);
            _spOutUpdateInProgress?.SendValue(false);
            _spOutUpdateSucceeded?.SendValue(updateSucceeded);

            PrintMessageToDebugSp($"Update finished in {deltaT} ms");
        }

        /// <summary>
        /// Packs the restriction outputs and appointments into a CalendarToEditorData packet and
        /// sends it on the restriction calendar shared property. Any exception is only written to
        /// the debug output.
        /// </summary>
        private void SendChannelRestrictionDataToCalendarEditor(bool IsSimpleCalendarPacket = false)
        {
            try
            {
                CalendarToEditorData CTDataToEditor = new CalendarToEditorData();

                CTDataToEditor.IgnoreUserManagement = true;

                CTDataToEditor.IsSimpleCalendarPacket = IsSimpleCalendarPacket;

                CTDataToEditor.Sender = CalendarDataSender.Application;
                CTDataToEditor.Outputs = _ChannelRestrictionListForCalendarEditor;
                // Sends the result of Clone() rather than the live _ChannelRestrictionAppointments
                // list that the handlers replace and store.
                CTDataToEditor.Appointments = (CalendarAppointmentList)_ChannelRestrictionAppointments.Clone();

                _spInOutRestrictionCalendar?.SendValue(CTDataToEditor);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp(@"Execption in SendDataToCalendarEditor(): " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Replaces _ChannelRestrictionAppointments with the list stored under the
        /// RetrictionAppointments key. A null result keeps the current list, and any error is only
        /// traced.
        /// </summary>
        private void AppointmentsLoad(Channel channel)
        {
            try
            {
                CalendarAppointmentList globalAppointments = (CalendarAppointmentList)ConfigValuesLoad("RetrictionAppointments");
                if (globalAppointments != null)
                {
                    _ChannelRestrictionAppointments = globalAppointments;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SolarForecast: Error loading global calendar appointments: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the current restriction appointments under the same RetrictionAppointments key
        /// that AppointmentsLoad reads.
        /// </summary>
        private void AppointmentsStore()
        {
            try
            {
                ConfigValuesStore("RetrictionAppointments", _ChannelRestrictionAppointments);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("SolarForecast: Error loading global calendar appointments: " + ex.Message);
            }

        }
        #endregion

        #endregion Handling Appointments

        #region Event SP Handling, inputs
        /// <summary>
        /// Receives an edited appointment set from the calendar editor. It replaces the whole
        /// restriction list with it, stores it, echoes it back to the editor and schedules a
        /// delayed placement update.
        /// </summary>
        private void SPHandler_Calendar(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                CalendarToEditorData ctedidData = (CalendarToEditorData)value;

                CalendarAppointmentList incomeingApps = new CalendarAppointmentList();

                // If the packet carries no appointments, an empty list is stored and sent, so
                // every existing restriction is removed.
                if (ctedidData.Appointments != null)
                {
                    foreach (CalendarAppointment appointment in ctedidData.Appointments.Values)
                    {
                        if (appointment.Appointment.DevXpressAppointment.RecurrenceInfo != null)
                        {
                            try
                            {
                                // Rebuilds the recurrence object from its XML form. A parse
                                // failure is only traced, and the appointment is still named and
                                // added.
                                appointment.Appointment.DevXpressAppointment.RecurrenceInfo.FromXml(appointment.Appointment.ReccurrenceInfoXml);
                            }
                            catch (Exception err)
                            {
                                SimpleTrace.DebugError(err.ToString());
                            }

                            // Recurring appointments get the recurrence Id as their name.
                            appointment.Name = appointment.Appointment.DevXpressAppointment.RecurrenceInfo.Id.ToString();
                        }
                        incomeingApps.AddCandidate(appointment);
                    }
                }

                _ChannelRestrictionAppointments = incomeingApps;

                AppointmentsStore();

                SendChannelRestrictionDataToCalendarEditor(ctedidData.IsSimpleCalendarPacket);

                // The delayed update runs on a background task so that this handler returns at
                // once. Exceptions inside the task are swallowed.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        UpdatePlacements_Delayed(1000);
                    }
                    catch
                    { }
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Accepts only numeric values while the driver is active. It saves the value under
        /// BaseLinePower and schedules a placement update, because the base consumption affects
        /// placement and not just the drawing.
        /// </summary>
        private void SPHandler_BaseLinePower(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                // ConvertToInt32 returns a nullable here. This line relies on .Value right after
                // IsNumeric has accepted the value.
                this._Property_BasePowerConsumption = SydefenValueConverter.ConvertToInt32(value).Value;

                try
                {
                    ConfigValuesStore("BaseLinePower", _Property_BasePowerConsumption);
                }
                catch (Exception ex)
                {
                    // A storage failure is only reported. The new value still takes effect in
                    // memory, and the update below still runs.
                    PrintMessageToDebugSp("Error save baseline power to config value storage: " + ex.Message, true);
                }

                UpdatePlacements_Delayed(1000);
            }
        }

        /// <summary>
        /// This is the pattern shared by the diagram-option handlers below. Each accepts only
        /// boolean values while the driver is active, saves the flag under its own config key and
        /// redraws the plots at once without recalculating placements.
        /// </summary>
        private void SPHandler_AddAppointmentsToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_AddAppointmentsToDiagrams = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // The config key keeps this exact spelling. Loading code must use the same key to
                // read the value back.
                ConfigValuesStore("AddAppointmnetsToDiagrams", _Property_AddAppointmentsToDiagrams);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the AddPowerSumToDiagrams key.
        /// </summary>
        private void SPHandler_AddPowerSumToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_AddPowerSumToDiagrams = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("AddPowerSumToDiagrams", _Property_AddPowerSumToDiagrams);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the ShowYTicks key.
        /// </summary>
        private void SPHandler_AddYTicksToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_ShowYTicks = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("ShowYTicks", _Property_ShowYTicks);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the LegendOutside key.
        /// </summary>
        private void SPHandler_LegendOutside(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_LegendOutside = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("LegendOutside", _Property_LegendOutside);

                UpdatePlots();
            }
        }
        /// <summary>
        /// Same pattern, for the ShowLegend key.
        /// </summary>
        private void SPHandler_AddLegendToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_ShowLegend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("ShowLegend", _Property_ShowLegend);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the ShowTimePassed key.
        /// </summary>
        private void SPHandler_AddTimePassedToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_ShowTimePassed = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("ShowTimePassed", _Property_ShowTimePassed);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the ShowOriginalForecast key.
        /// </summary>
        private void SPHandler_AddOriginalForecastToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_ShowOriginalForecast = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("ShowOriginalForecast", _Property_ShowOriginalForecast);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Same pattern, for the ShowMeassurements key.
        /// </summary>
        private void SPHandler_AddMeassurementsToDiagrams(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if(!this.DriverActivated)
            {
                return;
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Property_ShowMeassurements = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("ShowMeassurements", _Property_ShowMeassurements);

                UpdatePlots();
            }
        }

        /// <summary>
        /// Switches simulated time on or off. A null value turns it off. A DateTime value sets the
        /// simulated time directly. A number is read as minute of day on today's date. This handler
        /// is not gated by DriverActivated.
        /// </summary>
        private void SPHandler_TimeSimulation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value == null)
            {
                this.TimeSimulation_Mode = false;
            }
            else if (value.GetType() == typeof(DateTime))
            {
                this.TimeSimulation_Mode = true;
                this.TimeSimulation_Time = (DateTime)value;
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                int minuteOfDay = SydefenValueConverter.ConvertToInt32(value).Value;

                // Only minutes 1 to 1439 are accepted. For example, 90 gives today at 01:30. Any
                // other number leaves the current simulation state as it is, but the refresh below
                // still runs.
                if (minuteOfDay > 0 && minuteOfDay < 1440)
                {
                    this.TimeSimulation_Mode = true;
                    this.TimeSimulation_Time = DateTime.Now.Date.AddMinutes(minuteOfDay);
                }
            }

            // Current data is refreshed at once, and a placement update is scheduled, so both
            // follow the new effective time.
            UpdateCurrentData();

            UpdatePlacements_Delayed(1000);
        }

        /// <summary>
        /// Also not gated by DriverActivated, so verbosity can be changed while the driver is off.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on a change of state. Going from off to on starts InitSunForecast, and going
        /// from on to off starts CleanUp, each on a background task. Sending the same value again
        /// does nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                {
                    if (!DriverActivated)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            InitSunForecast();
                        });
                    }
                }
                else
                {
                    if (DriverActivated)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }
                }
                // The flag is updated after the task is scheduled. The task therefore runs
                // independently of this handler.
                DriverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        #endregion Event SP Handling

        #region Functions -> Init SunForecast

        /// <summary>
        /// Builds the runtime state the timers depend on: per-group request settings, the total
        /// installed power, the channel map and the price list. It then registers the timers and
        /// either fetches a new forecast or redraws from the cached one.
        /// </summary>
        private void InitSunForecast()
        {
            // Makes the next UpdateActiveAndCountDowns call send availability false to every
            // channel that is not active.
            firstStart = true;

            _activeChannels.Clear();

            SimpleTrace.Info("Component Init started: " + base.Name);
            int start = Environment.TickCount;

            // There is one RequestSettings entry per panel group, keyed by group name.
            // Dictionary.Add throws on a duplicate name, and this happens outside the try block.
            _settings = new Dictionary<string, RequestSettings>();
            _TotalInstalledPower = 0;
            foreach(PanelGroup panelGroup in _Property_PanelGroups.Values)
            {
                _settings.Add(
                    panelGroup.Name, 
                    new RequestSettings(
                        _Property_Timeout, 
                        _Property_ApiKey, 
                        _Property_Longitude, 
                        _Property_Latitude, 
                        panelGroup.Declination,
                        panelGroup.Azimuth,
                        panelGroup.InstalledPower));
                // Sums InstalledPower over all panel groups. With groups of 5000 and 3000, for
                // example, the total is 8000.
                _TotalInstalledPower += panelGroup.InstalledPower;
            }

            StopRequested = false;

            FillChannelMap();

            PreparePriceList();

            try
            {
                _cyclicTimerProvider = new CyclicTimerProvider();
                // The second timer drives the countdown and availability refresh through
                // _secondTimerCallback.
                _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);
                // The minute timer's first interval comes from the current minute.
                // _minuteTimerCallback later re-registers it to line up with full minutes.
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60 - DateTime.Now.Minute, _minuteTimerCallback);

                // A new forecast is fetched only if none exists or if the last one is at least
                // _Property_UpdateInterval minutes old. Otherwise the cached forecast is redrawn.
                if (_lastForecast == null || (DateTime.Now - _LastUpdate).TotalMinutes >= _Property_UpdateInterval)
                {
                    Update();
                }
                else
                {
                    UpdatePlots();
                    UpdateCurrentData();
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing SunForecast: " + ex.Message, true);
            }


            SimpleTrace.Info($"Component Init done: {base.Name} -> {Environment.TickCount - start}ms");
        }

        private void _secondTimerCallback(string obj)
        {
            UpdateActiveAndCountDowns();
        }

        /// <summary>
        /// On each tick it decides between a full forecast Update and a redraw. It then
        /// re-registers itself so that the next tick falls close to a full minute.
        /// </summary>
        private void _minuteTimerCallback(string obj)
        {
            // A new day always triggers Update. Otherwise elapsed time triggers it, except when
            // the interval is 1440, where only the day change does.
            if(DateTime.Now.Date.Equals(_lastUpdateDate) == false ||
                (_Property_UpdateInterval != 1440 && (DateTime.Now - _LastUpdate).TotalMinutes >= _Property_UpdateInterval))
            {
                if (DateTime.Now.Date.Equals(_lastUpdateDate) == false)
                {
                    // Pending prices are applied before the new day's Update, so the update uses
                    // that day's list.
                    ImportDelayedPricelistIfRequired();
                }
                // Update runs on a background task, and any exception from it is discarded.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Update();
                    }
                    catch
                    { }
                });
            }
            else
            {
                // If the images still show an earlier date, the plots are redrawn as well.
                // Otherwise only the current data is refreshed.
                if (CurrentImageDate.Equals(DateTime.Now.Date) == false)
                {
                    UpdatePlots();
                    UpdateCurrentData();
                }
                else
                {
                    UpdateCurrentData();
                }
            }

            // This is the distance in seconds to the nearest full minute. At second 10 it is 10,
            // and at second 57 it is 3.
            int sleepTime = (DateTime.Now.Second < 30) ? DateTime.Now.Second : 60 - DateTime.Now.Second;

            // When the tick is within 2 seconds of a full minute, the timer is re-registered once
            // with a fixed 60. Once minuteTimerValue is 60 and the tick stays close, nothing is
            // changed.
            if (minuteTimerValue != 60 && sleepTime <= 2)
            {
                minuteTimerValue = 60;

                _cyclicTimerProvider.UnregisterRegisterTimer(_minuteTimerGuid);
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(minuteTimerValue, _minuteTimerCallback);                
                return;
            }
            else if (sleepTime > 2)
            {
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);

                minuteTimerValue = 60 - DateTime.Now.Second;
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(minuteTimerValue, _minuteTimerCallback);                
            }
        }
        #endregion

        #region Functions -> Action

        /// <summary>
        /// Returns the pending price list as Time→Price, sorted by time. It returns null when there
        /// is no pending list. When a time appears more than once, the first entry wins.
        /// </summary>
        private SortedDictionary<DateTime, double> GetDelayedPrices()
        {
            SortedDictionary<DateTime, double> prices = null;

            if (this._delayedPriceImportList != null)
            {
                prices = new SortedDictionary<DateTime, double>();

                foreach (EnergyPriceChannel channel in this._delayedPriceImportList.Values)
                {
                    if (!prices.ContainsKey(channel.Time))
                    {
                        prices.Add(channel.Time, channel.Price);
                    }
                }
            }

            return prices;
        }

        /// <summary>
        /// Applies a pending price list once its validity date has been reached. The pending list
        /// is then reset to empty, and the date is reset to MinValue.
        /// </summary>
        private void ImportDelayedPricelistIfRequired()
        {
            if (this._delayedPriceImportList != null && this._delayedPriceImportList.Count > 0)
            {
                // MinValue marks that no validity date is set. In that case nothing is imported,
                // even if prices are pending.
                if (_delayedPriceImportValidDate != DateTime.MinValue && _delayedPriceImportValidDate <= DateTime.Now.Date)
                {
                    ImportPricelist(this._delayedPriceImportList);

                    _delayedPriceImportList = new EnergyPriceChannelList();
                    this._delayedPriceImportValidDate = DateTime.MinValue;

                    // Hands the DelayedPriceList key to RuntimeValuesStore after the reset, so the
                    // cleared pending state is stored.
                    RuntimeValuesStore("DelayedPriceList");
                }
            }
        }

        /// <summary>
        /// Makes the given list the active energy prices and saves it. PreparePriceList runs even
        /// if saving failed.
        /// </summary>
        private void ImportPricelist(EnergyPriceChannelList priceList)
        {
            this._Property_EnergyPrices = priceList;

            try
            {
                ConfigValuesStore("EnergyPrices", _Property_EnergyPrices);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error save prise list to config value storage: " + ex.Message, true);
            }

            PreparePriceList();
        }

        /// <summary>
        /// Runs on every second-timer tick and after updates. For each channel it works out the
        /// countdown text and whether the channel is active, then sends availability changes
        /// compared with _activeChannels.
        /// </summary>
        private void UpdateActiveAndCountDowns()
        {
            DateTime now = DateTime.Now;

            // Simulated time replaces the clock here, so countdowns and availability follow the
            // simulation.
            if(TimeSimulation_Mode)
            {
                now = TimeSimulation_Time;
            }

            lock (ChannelAppointmentsLock)
            {
                try
                {
                    Dictionary<string, Channel> newActiveChannels = new Dictionary<string, Channel>();

                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        try
                        {
                            SimpleAppointment activeAppointment = null;
                            SimpleAppointment nextAppointment = null;
                            bool isCurrentlyActive = false;

                            // If several appointments are running, the last one in the list
                            // becomes activeAppointment. Once one is found active, later
                            // appointments are no longer considered as nextAppointment.
                            foreach (SimpleAppointment simpleAppointment in channel.Appointments)
                            {
                                if (simpleAppointment.IsCurrentlyRunning(now))
                                {
                                    activeAppointment = simpleAppointment;
                                    isCurrentlyActive = true;
                                }

                                if (!simpleAppointment.IsAlreadyFinished(now) && !isCurrentlyActive)
                                {
                                    // Picks the unfinished appointment with the earliest Start.
                                    if (nextAppointment == null || simpleAppointment.Start < nextAppointment.Start)
                                    {
                                        nextAppointment = simpleAppointment;
                                    }
                                }
                            }

                            if (isCurrentlyActive)
                            {
                                newActiveChannels.Add(channel.Name, channel);
                            }

                            var delta = new TimeSpan(0);
                            string msg = "";

                            if (isCurrentlyActive == false && nextAppointment != null)
                            {
                                delta = nextAppointment.Start - now;
                                // Shows time until start. For example, 2 h 5 min 3 s gives
                                // 02h:05m:03s, and a gap of one day or more adds a days part such
                                // as 01d.
                                msg = delta.TotalDays < 1 ? delta.ToString("hh\\h\\:mm\\m\\:ss\\s") : delta.ToString("dd\\d\\ hh\\h\\:mm\\m\\:ss\\s");
                            }
                            else if (isCurrentlyActive == true && activeAppointment != null)
                            {
                                delta = now - activeAppointment.Start;
                                // Shows time since start, with a leading minus, for example
                                // -00h:10m:00s. A channel with no active and no upcoming
                                // appointment is sent an empty string.
                                msg = delta.TotalDays < 1 ? delta.ToString(@"\-hh\h\:mm\m\:ss\s") : delta.ToString(@"\-dd\d\ hh\h\:mm\m\:ss\s");
                            }

                            // The countdown shared property is found from the channel name plus
                            // the SpNameSuffixStartCountDown suffix. If there is no match, nothing
                            // is sent.
                            var sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStartCountDown"));
                            sp1?.SendValue(msg);
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("UpdateCountDowns(" + channel.Name + ") Exception: " + ex.Message, true);
                        }
                    }

                    //Updating for availability of channels
                    if (firstStart)
                    {
                        firstStart = false;
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            if (newActiveChannels.ContainsKey(channel.Name) == false)
                            {
                                var sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"));
                                sp1?.SendValue(false);
                            }
                        }
                    }

                    // Removed keys are collected first, because _activeChannels cannot be changed
                    // while it is being enumerated.
                    List<string> toRemove = new List<string>();
                    foreach(Channel channel in _activeChannels.Values)
                    {
                        if (newActiveChannels.ContainsKey(channel.Name) == false)
                        {
                            toRemove.Add(channel.Name);
                            var sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"));
                            sp1?.SendValue(false);
                        }
                    }

                    foreach(string key in toRemove)
                    {
                        _activeChannels.Remove(key);
                    }

                    // True is sent only for channels that have just become active. Channels that
                    // stay active send nothing further.
                    foreach(Channel channel in newActiveChannels.Values)
                    {
                        if (_activeChannels.ContainsKey(channel.Name) == false)
                        {
                            _activeChannels.Add(channel.Name, channel);
                            var sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"));
                            sp1?.SendValue(true);
                        }
                    }
                }
                catch { }
            }
        }

        #endregion
        #region Functions -> Tools
        /// <summary>
        /// Linear search by GUID. Returns null when no channel matches.
        /// </summary>
        private Channel GetChannel(Guid outputId)
        {
            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.GUID.Equals(outputId))
                {
                    return channel;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the channel by the part of the shared-property name before the first '#'. For
        /// example, Heater#Available gives Heater, and a name without '#' is used whole. Returns
        /// null for a null property or when there is no match.
        /// </summary>
        private Channel GetChannel(SharedProperty sharedProperty)
        {
            if (sharedProperty == null)
            {
                return null;
            }

            Channel retval = null;

            string[] splitted = sharedProperty.Name.Split('#');

            string channelName = splitted[0];

            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.Name.Equals(channelName))
                {
                    retval = channel;
                    break;
                }
            }

            return retval;
        }
        #endregion

        #region Update Diagramms

        /// <summary>
        /// Draws each of the NumberOfForcastDays diagrams from _lastForecast. It returns false if
        /// there is no data or any day fails, and it reports progress, duration and success on the
        /// plot outputs.
        /// </summary>
        private bool UpdatePlots()
        {
            bool retval = true;

            int start = Environment.TickCount;
            _spOutUpdateInProgressPlots?.SendValue(true);

            if (_lastForecast != null)
            {
                if(_lastForecast.Result != null && _lastForecast.Result.Watts != null)
                {
                    for (int day = 0; day < NumberOfForcastDays; day++)
                    {
                        try
                        {
                            // Each day runs in its own try block, so one failing day does not stop
                            // the days after it.
                            if(Plot(day, _evenOdd) == false)
                                retval = false;
                        }
                        catch (Exception ex)
                        {
                            retval = false;

                            PrintMessageToDebugSp($"UpdatePlots(day {day}) Exception: " + ex.Message, true);
                        }
                    }
                }
                else
                {
                    PrintMessageToDebugSp("UpdatePlots Error - no data available (_lastForecast.Result.Watts is null).", true);
                    retval = false;
                }
            }
            else
            {
                PrintMessageToDebugSp("UpdatePlots Error - no data available (_lastForecast is null).", true);
                retval = false;
            }

            // _evenOdd is flipped on every call, including failed ones, so the next Plot call gets
            // the opposite value.
            _evenOdd = !_evenOdd;

            _spOutUpdateDurationPlots?.SendValue(Environment.TickCount - start);

            _spOutUpdateInProgressPlots?.SendValue(false);
            _spOutUpdateSucceededPlots?.SendValue(retval);

            return retval;
        }

        #endregion
    }
}
