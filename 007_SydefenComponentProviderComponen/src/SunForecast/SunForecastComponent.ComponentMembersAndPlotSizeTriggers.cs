/*
 * Implements the sun forecast component's lifecycle hooks and its property-change dispatch.
 * InitDynamicProperties first restores persisted settings through LoadConfigValues. It then
 * registers a fixed set of shared properties per channel, plus forecast URL entries for each day.
 * AfterLoad re-links channels to their shared property IDs and reloads appointments and runtime
 * values. SendValuesAfterAllComponentsAreTurnedOn pushes the current channel, driver and diagram
 * settings out to those shared properties. GetAdditionalInfo turns placeholder tokens in shared
 * property names into localized display names. SimulationOff, TurnOff and Dispose each queue
 * CleanUp to stop the timers, and TriggerValue routes incoming property changes to small setters
 * that update the shared _Property_ fields.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraScheduler.Native;

using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Color;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.SunForecast;
using Sydefen.Definitions.SunForecast.SpecialSunForcastProviderUrlParams;
using Sydefen.Definitions.SunForecast.PublishSunForecast;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Facade;
using Sydefen.Component.Facade.Interfaces.Properties;
using Sydefen.Definitions.Color.NamedColors;
using Sydefen.Layer.Constants;
using Sydefen.Layer.Constants.Sys;
using System.Linq;
using Sydefen.Definitions.MediaCommSettings;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    #region SunForecastComponent

    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        #region SydefenComponent Members

        /// <summary>
        /// Publishes the component's current state once every component is on. DriverActivated is
        /// copied from the DriverOnOff property before anything is sent, so the background
        /// initialisation and the value pushed to _spInOutDriverOnOff both see the same flag.
        /// Calendar resources and channel restrictions are sent before the per-channel values.
        /// Appointments and diagram flags are sent last.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // The base implementation runs before this component sends anything of its own.
            base.SendValuesAfterAllComponentsAreTurnedOn();

            DriverActivated = _Property_DriverOnOff;

            // The resource list is generated before SendChannelRestrictionDataToCalendarEditor and
            // SendAppointmentsToCalendar run further down.
            GenerateResourceListForCalendar();
            SendChannelRestrictionDataToCalendarEditor(false);

            // InitSunForecast starts only when the driver is switched on. With the driver off, no
            // forecast initialisation starts from here, though the remaining values are still
            // published.
            if (DriverActivated)
            {
                // The task is started but not awaited. InitSunForecast can therefore still be
                // running while the channel and diagram values below are sent. An exception inside
                // the task does not reach this method.
                Task.Factory.StartNew(delegate { InitSunForecast(); });
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

            // For each channel, its priority, deactivated flag, power, duration and mains flag are
            // published. Each shared property is found by a name built from the channel name and a
            // suffix, matching the names registered in InitDynamicProperties.
            foreach (Channel c in _Property_Channels.Values)
            {
                //priority
                SharedProperty spPriority = SharedProperties.GetSharedPropertyByInternalName(
                          HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixPriority"));
                // When no shared property with the built name exists, that value is skipped
                // without error, and the other values for the channel are still sent.
                if (spPriority != null)
                    spPriority.SendValue(c.Priority);

                //deactivate
                SharedProperty spDeactivate = SharedProperties.GetSharedPropertyByInternalName(
                          HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixDeactivate"));
                // The channel's Deactivated flag goes to the same shared property whose writes
                // SpHandler_Deactivate receives.
                if (spDeactivate != null)
                    spDeactivate.SendValue(c.Deactivated);

                //power
                SharedProperty spPower = SharedProperties.GetSharedPropertyByInternalName(
                          HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixPower"));
                // The power value is published on the entry that SPHandler_Power was registered
                // for.
                if (spPower != null)
                    spPower.SendValue(c.Power);

                //duration
                SharedProperty spDuration = SharedProperties.GetSharedPropertyByInternalName(
                          HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixDuration"));
                // The duration value is published on the entry registered with SPHandler_Duration.
                if (spDuration != null)
                    spDuration.SendValue(c.Duration);

                //canWorkWithMainsPower
                SharedProperty spcanUseMains = SharedProperties.GetSharedPropertyByInternalName(
                          HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixCanUseMains"));
                // The mains flag is published on the entry registered with SPHandler_CanUseMains.
                if (spcanUseMains != null)
                    spcanUseMains.SendValue(c.CanUseMains);

            }

            //Update Appointments in Calendar editor
            SendAppointmentsToCalendar();

            //Power BasePower
            _spInOutBaselinePower?.SendValue(_Property_BasePowerConsumption);

            // The null-conditional calls skip any diagram shared property that was never assigned.
            // These flags hold the values read from the config by LoadConfigValues, or set through
            // TriggerValue.
            _spInOutAddAppointmnetsToDiagrams?.SendValue(_Property_AddAppointmentsToDiagrams);
            _spInOutAddPowerSumToDiagrams?.SendValue(_Property_AddPowerSumToDiagrams);
            _spInOutAddYTicksToDiagrams?.SendValue(_Property_ShowYTicks);
            _spInOutAddLegendToDiagrams?.SendValue(_Property_ShowLegend);
            _spInOutLegendOutside?.SendValue(_Property_LegendOutside);
            _spInOutAddTimePassedToDiagrams?.SendValue(_Property_ShowTimePassed);
            _spInOutAddOriginalForecastToDiagrams?.SendValue(_Property_ShowOriginalForecast);
            // This is the last value published. Like the lines above, it sends only the current
            // field value and changes nothing.
            _spInOutAddMeassurementsToDiagrams?.SendValue(_Property_ShowMeassurements);
        }

        //work on a list of all added SharedProperties
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Returns without touching anything when there is no name or no info object to fill.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // The shared property is looked up before the renaming starts, so the translated name
            // can be copied onto it at the end.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Renaming runs in three passes. The first rewrites DisplayName from spName by
            // replacing a known suffix token. The second and third replace a base token and a day
            // phrase inside DisplayName, so they build on the first pass. They can only change
            // text that is already in DisplayName.
            try
            {
                // The suffix tests use EndsWith, and the suffixes are all different endings. At
                // most one of them can match a given name, so the plain ifs further down behave
                // like the else-if chain.
                if (spName.EndsWith("SpNameSuffixAvailable"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixAvailable",
                        PDRes.GetString("SunForecast.SpNameSuffixAvailable"));
                else if (spName.EndsWith("SpNameSuffixPriority"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixPriority",
                        PDRes.GetString("SunForecast.SpNameSuffixPriority"));
                else if (spName.EndsWith("SpNameSuffixDeactivate"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeactivate",
                        PDRes.GetString("SunForecast.SpNameSuffixDeactivate"));
                else if (spName.EndsWith("SpNameSuffixForcePlacement"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixForcePlacement",
                        PDRes.GetString("SunForecast.SpNameSuffixForcePlacement"));
                else if (spName.EndsWith("SpNameSuffixStartCountDown"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixStartCountDown",
                        PDRes.GetString("SunForecast.SpNameSuffixStartCountDown"));
                else if (spName.EndsWith("SpSuffixCalendarEditor"))
                    spinf.DisplayName = spName.Replace("SpSuffixCalendarEditor",
                        PDRes.GetString("SunForecast.SpSuffixCalendarEditor"));
                // For example, a name ending in SpNameSuffixClearAppointments keeps its channel
                // part. Only the trailing token is swapped for the
                // SunForecast.SpNameSuffixClearAppointments resource text.
                if (spName.EndsWith("SpNameSuffixClearAppointments"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixClearAppointments",
                        PDRes.GetString("SunForecast.SpNameSuffixClearAppointments"));
                if (spName.EndsWith("SpNameSuffixPower"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixPower",
                        PDRes.GetString("SunForecast.SpNameSuffixPower"));
                if (spName.EndsWith("SpNameSuffixDuration"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixDuration",
                        PDRes.GetString("SunForecast.SpNameSuffixDuration"));
                if (spName.EndsWith("SpNameSuffixCanUseMains"))
                    spinf.DisplayName = spName.Replace("SpNameSuffixCanUseMains",
                        PDRes.GetString("SunForecast.SpNameSuffixCanUseMains"));

                // Base tokens are tested with StartsWith, because these names begin with the
                // token. EnergyBase does not match DaylyEnergyBase, and DaylyPowerMeanBase does
                // not match DaylyPowerMeanSunHoursBase, so each prefix selects only its own
                // resource.
                if (spName.StartsWith("EnergyBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "EnergyBase", PDRes.GetString("SunForecast.EnergyBase"));

                else if (spName.StartsWith("PowerBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "PowerBase", PDRes.GetString("SunForecast.PowerBase"));

                else if (spName.StartsWith("DaylyEnergyBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyEnergyBase", PDRes.GetString("SunForecast.DaylyEnergyBase"));

                else if (spName.StartsWith("DaylyPowerMaxBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyPowerMaxBase", PDRes.GetString("SunForecast.DaylyPowerMaxBase"));

                else if (spName.StartsWith("DaylyPowerMeanBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyPowerMeanBase", PDRes.GetString("SunForecast.DaylyPowerMeanBase"));

                else if (spName.StartsWith("DaylyPowerMeanSunHoursBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyPowerMeanSunHoursBase", PDRes.GetString("SunForecast.DaylyPowerMeanSunHoursBase"));

                else if (spName.Contains("DaylyForcastUrlBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyForcastUrlBase", PDRes.GetString("SunForecast.DaylyForcastUrlBase"));

                else if (spName.Contains("DaylyForcastHttpUrlBase"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "DaylyForcastHttpUrlBase", PDRes.GetString("SunForecast.DaylyForcastHttpUrlBase"));


                // The day phrases match the "in N days" text produced by the registration loop in
                // InitDynamicProperties. Only 0 through 6 are translated, so any higher day number
                // keeps its untranslated phrase. For example, "in 1 days" becomes the
                // SunForecast.Tomorow resource text.
                if (spName.Contains("in 0 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 0 days", PDRes.GetString("SunForecast.Today"));

                else if (spName.Contains("in 1 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 1 days", PDRes.GetString("SunForecast.Tomorow"));

                else if (spName.Contains("in 2 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 2 days", PDRes.GetString("SunForecast.In2Days"));

                else if (spName.Contains("in 3 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 3 days", PDRes.GetString("SunForecast.In3Days"));

                else if (spName.Contains("in 4 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 4 days", PDRes.GetString("SunForecast.In4Days"));

                else if (spName.Contains("in 5 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 5 days", PDRes.GetString("SunForecast.In5Days"));

                else if (spName.Contains("in 6 days"))
                    spinf.DisplayName = spinf.DisplayName.Replace(
                        "in 6 days", PDRes.GetString("SunForecast.In6Days"));

            }
            catch (Exception)
            {
            }

            // The final name is copied onto the registered shared property only if one was found
            // and the name is not empty. This happens even when an exception above cut the
            // renaming short.
            if (sp != null)
                if (!String.IsNullOrEmpty(spinf.DisplayName))
                    sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Builds a translated name by keeping everything before the last underscore, appending '#'
        /// and then the translated suffix. For example, "Pump_State", with a resource text of
        /// "Status", becomes "Pump#Status". If the resource text is empty, the original name is
        /// returned unchanged.
        /// </summary>
        static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string spTranslatedName;
            try
            {
                // Ordinal comparison finds the underscore by exact character, independent of the
                // current culture.
                int lastIndexOfUnderscore = spName.LastIndexOf("_", StringComparison.Ordinal);
                // When the name has no underscore, LastIndexOf returns -1 and Substring(0, -1)
                // throws. The catch then logs the exception and falls back to the original name.
                spTranslatedName = spName.Substring(0, lastIndexOfUnderscore) + "#";

                string translatedSuffix = PDRes.GetString(resKeySuffix);
                if (!String.IsNullOrEmpty(translatedSuffix))
                    spTranslatedName += translatedSuffix;
                else
                    spTranslatedName = spName;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                spTranslatedName = spName;
            }

            return spTranslatedName;
        }

        /// <summary>
        /// CleanUp is queued on a task and not awaited, so base.SimulationOff can run before the
        /// timers are unregistered.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(delegate { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Stops the component's cyclic work by setting StopRequested and unregistering both
        /// timers. It logs the start, the end and the elapsed milliseconds. SimulationOff, TurnOff
        /// and Dispose all queue it, so it can run more than once.
        /// </summary>
        void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // Elapsed time is measured with Environment.TickCount. Its int subtraction still gives
            // the right difference across a wrap of the counter, as long as the interval is
            // shorter than about 24.9 days.
            int startTime = Environment.TickCount;

            try
            {
                // The flag is set before the timers are unregistered.
                StopRequested = true;

                // If no timer provider is present, both unregister calls are skipped by the
                // null-conditional operator.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
            }
            catch (Exception ex)
            {
                // A failure is logged only at info level and not rethrown. The done message and
                // the debug output below still follow.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
            // This debug output is printed whether or not the steps above succeeded.
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Restores stored settings first, so channel priorities and diagram flags already hold
        /// their saved values. It then builds the channel map and price list and registers the
        /// shared properties for each channel.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            //try get setting and runtime values from config file
            LoadConfigValues();


            // FillChannelMap and PreparePriceList run here after the config has been loaded.
            // AfterLoad runs them again.
            FillChannelMap();
            PreparePriceList();

            // Each channel gets ten fixed entries, plus two URL entries for every forecast day.
            // ForcePlacement and ClearAppointments pass null as the value type and supply only a
            // handler. Available, StartCountDown, CalendarEditor and the URL entries pass no
            // handler.
            foreach (Channel channel in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPriority"),
                    typeof(int), new Type[] { typeof(int) }, SpHandler_Priority, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAvailable"),
                    typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDeactivate"),
                    typeof(bool), new Type[] { typeof(bool) }, SpHandler_Deactivate, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixForcePlacement"),
                    null, new Type[] { typeof(ushort) }, SpHandler_ForcePlacement, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStartCountDown"),
                    typeof(TimeSpan), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCalendarEditor"),
                    typeof(CalendarToEditorData), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixClearAppointments"),
                    null, new Type[] { typeof(object) }, SPHandler_ClearAppointments, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCanUseMains"),
                    typeof(bool), new Type[] { typeof(bool) }, SPHandler_CanUseMains, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixPower"),
                    typeof(int), new Type[] { typeof(int) }, SPHandler_Power, null, false, false);
                SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDuration"),
                    typeof(int), new Type[] { typeof(int) }, SPHandler_Duration, null, false, false);

                // The bound is inclusive of NumberOfForcastDays. If NumberOfForcastDays is 6, day
                // runs from 0 to 6, giving 14 URL entries per channel.
                for (int day = 0; day < NumberOfForcastDays + 1; day++)
                {
                    // For day 2 the suffix is "#DaylyForcastUrlBase#in 2 days". GetAdditionalInfo
                    // finds this token with Contains and then translates the day phrase.
                    SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetSpNameFromChannelName(channel.Name,
                            string.Format("#{0}#in {1} days", "DaylyForcastUrlBase", day)),
                        typeof(string), null, null, null, false, false);
                    // The HTTP variant uses a token that does not contain DaylyForcastUrlBase, so
                    // GetAdditionalInfo tells the two entries apart.
                    SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetSpNameFromChannelName(channel.Name,
                            string.Format("#{0}#in {1} days", "DaylyForcastHttpUrlBase", day)),
                        typeof(string), null, null, null, false, false);
                }
            }
        }

        /// <summary>
        /// Each setting is read in its own try block, so a failing or missing key leaves that field
        /// at its current value and does not stop the keys after it. Values are accepted only when
        /// GetType() equals the expected type exactly. A stored long where an int is expected, for
        /// example, is ignored.
        /// </summary>
        void LoadConfigValues()
        {
            try
            {
                object oValue = ConfigValuesLoad("EnergyPrices");
                // Only an object whose runtime type is exactly EnergyPriceChannelList replaces the
                // energy price list.
                if (oValue != null && oValue.GetType() == typeof(EnergyPriceChannelList))
                    _Property_EnergyPrices = oValue as EnergyPriceChannelList;
            }
            catch { }

            try
            {
                //BasePower
                object oValue = ConfigValuesLoad("BaseLinePower");
                // The BaseLinePower key is the same name that TriggerValue routes to
                // TriggerBasePowerConsumption.
                if (oValue != null && oValue.GetType() == typeof(int))
                    _Property_BasePowerConsumption = (int)oValue;
            }
            catch { }

            try
            {
                //load channel settings from config file
                object oValue = ConfigValuesLoad("Channels");
                // From the stored channel list, only each channel's priority is restored, onto the
                // live channel with the same ID. Stored channels with no matching ID are ignored.
                if (oValue != null && oValue.GetType() == typeof(ChannelList))
                {
                    ChannelList restoreConfig = (ChannelList)oValue;

                    foreach (Channel restoreChannel in restoreConfig.Values)
                    {
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            if (channel.ID.Equals(restoreChannel.ID))
                            {
                                //priority
                                channel.Priority = restoreChannel.Priority;
                                // The inner search stops at the first channel with a matching ID.
                                break;
                            }
                        }
                    }
                }
            }
            catch { }

            //-------------------diagram settings-----------------
            try
            {
                // This key is spelled "AddAppointmnetsToDiagrams", the same spelling that
                // TriggerValue checks. Loading the setting depends on the two spellings matching.
                object oValue = ConfigValuesLoad("AddAppointmnetsToDiagrams");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_AddAppointmentsToDiagrams = (bool)oValue;
            }
            catch { }

            try
            {
                // Like each diagram flag below, this one is restored only from a boxed bool.
                object oValue = ConfigValuesLoad("AddPowerSumToDiagrams");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_AddPowerSumToDiagrams = (bool)oValue;
            }
            catch { }

            try
            {
                // This is read in the same way, and later sent to _spInOutAddYTicksToDiagrams.
                object oValue = ConfigValuesLoad("ShowYTicks");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_ShowYTicks = (bool)oValue;
            }
            catch { }

            try
            {
                // The restored flag is later sent to _spInOutAddLegendToDiagrams.
                object oValue = ConfigValuesLoad("ShowLegend");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_ShowLegend = (bool)oValue;
            }
            catch { }

            try
            {
                // The restored flag is later sent to _spInOutLegendOutside.
                object oValue = ConfigValuesLoad("LegendOutside");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_LegendOutside = (bool)oValue;
            }
            catch { }

            try
            {
                // The restored flag is later sent to _spInOutAddTimePassedToDiagrams.
                object oValue = ConfigValuesLoad("ShowTimePassed");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_ShowTimePassed = (bool)oValue;
            }
            catch { }

            try
            {
                // The restored flag is later sent to _spInOutAddOriginalForecastToDiagrams.
                object oValue = ConfigValuesLoad("ShowOriginalForecast");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_ShowOriginalForecast = (bool)oValue;
            }
            catch { }

            try
            {
                // The key keeps the "Meassurements" spelling, which matches the property name
                // checked in TriggerValue.
                object oValue = ConfigValuesLoad("ShowMeassurements");
                if (oValue != null && oValue.GetType() == typeof(bool))
                    _Property_ShowMeassurements = (bool)oValue;
            }
            catch { }
        }

        /// <summary>
        /// Runs after the base load. It re-links channels to their registered shared properties,
        /// refreshes the driver flag, and loads stored appointments and runtime values. Finally it
        /// rebuilds the channel map and price list.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            //backup restores channel ids with wrong values, overwrite it
            foreach (Channel c in _Property_Channels.Values)
            {
                // The lookup uses the plain channel name without a suffix. Channels with no shared
                // property of exactly that name keep their current SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(c.Name);
                if (sp != null)
                {
                    c.SPID = sp.SPID;
                }
            }
            //Driver
            DriverActivated = _Property_DriverOnOff;

            //load Stored appointments from config file
            AppointmentsLoad(null);

            //load Stored RuntimePrefs
            RuntimeValuesLoad();

            // These run again here, after appointments and runtime values have been loaded.
            FillChannelMap();
            PreparePriceList();
        }

        /// <summary>
        /// CleanUp is queued before base.Dispose and is not awaited, so it can run after the base
        /// disposal has finished.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(delegate { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Turning on only refreshes DriverActivated from the property. Forecast initialisation
        /// starts in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            //check DriverOnOff
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// This queues the same CleanUp as SimulationOff and Dispose, before the base turn-off
        /// runs.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(delegate { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class handles the property first. Only when it returns false is the exact
        /// internal name matched against the names below. A name that matches none of them keeps
        /// the base result of false and whatever error message the base set.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // A true result from the base ends the call, and none of the handlers below run.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (success != true)
            {
                // Names are compared with ==, so matching is exact and case-sensitive.
                if (sInternalPropertyName == "Channels")
                {
                    success = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseTimestampsOnUserDefinedFtpConnection")
                {
                    success = TriggerUseTimestampsOnUserDefinedFtpConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PanelGroups")
                {
                    success = TriggerPanelGroups(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "EnergyPrices")
                {
                    success = TriggerEnergyPrices(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ApiKey")
                {
                    success = TriggerApiKey(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Longitude")
                {
                    success = TriggerLongitude(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TimeVertical")
                {
                    success = TriggerTimeVertical(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Latitude")
                {
                    success = TriggerLatitude(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    // This is one of the paths, besides the lifecycle hooks, through which the
                    // driver setting can change.
                    success = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Timeout")
                {
                    success = TriggerTimeout(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "YLabel")
                {
                    success = TriggerYLable(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PublishImages")
                {
                    success = TriggerPublishImages(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AppointmentAlgorithm")
                {
                    success = TriggerAppointmentAlgorithm(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AddAppointmnetsToDiagrams")
                {
                    // The key has the same "Appointmnets" spelling that LoadConfigValues reads.
                    success = TriggerAddAppointmnetsToDiagrams(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AddPowerSumToDiagrams")
                {
                    success = TriggerAddPowerSumToDiagrams(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BaseLinePower")
                {
                    // The key BaseLinePower is routed to TriggerBasePowerConsumption, which uses a
                    // different name.
                    success = TriggerBasePowerConsumption(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    success = TriggerUpdateInterval(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseUserDefinedConnection")
                {
                    success = TriggeUseUserDefinedConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UserDefinedConnection")
                {
                    success = TriggeUserDefinedConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UserPublishUrlBase")
                {
                    success = TriggeUserPublishUrlBase(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Template")
                {
                    // The Trigge-prefixed names are called exactly as spelled.
                    success = TriggeTemplate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BackColor")
                {
                    success = TriggeBackColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ForeColor")
                {
                    success = TriggeForeColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ForecastColor")
                {
                    success = TriggeForecastColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PowerSumColor")
                {
                    success = TriggePowerSumColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RectColor")
                {
                    success = TriggeRectColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "OriginalColor")
                {
                    success = TriggeOriginalColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MeassurementColor")
                {
                    success = TriggeMeassurementColor(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowYTicks")
                {
                    success = TriggeShowYTicks(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowLegend")
                {
                    success = TriggeShowLegend(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LegendOutside")
                {
                    success = TriggeLegendOutside(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowTimePassed")
                {
                    success = TriggeShowTimePassed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowOriginalForecast")
                {
                    success = TriggeShowOriginalForecast(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowMeassurements")
                {
                    success = TriggeShowMeassurements(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ResolutionY")
                {
                    // The layout values from here to the end are all stored by the int setters
                    // below.
                    success = TriggerResolutionY(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ResolutionX")
                {
                    success = TriggerResolutionX(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "FontsizeText")
                {
                    success = TriggerFontsizeText(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "FontsizeTitle")
                {
                    success = TriggerFontsizeTitle(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "FontsizeAxis")
                {
                    success = TriggerFontsizeAxis(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "OffsetLableX")
                {
                    success = TriggerOffsetLableX(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "OffsetLableY")
                {
                    success = TriggerOffsetLableY(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MarginLeft")
                {
                    success = TriggerMarginLeft(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MarginRight")
                {
                    success = TriggerMarginRight(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MarginBottom")
                {
                    success = TriggerMarginBottom(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MarginTop")
                {
                    success = TriggerMarginTop(value, ref errorMessage);
                }
            }
            // The result is false when neither the base class nor a matching handler accepted the
            // value.
            return success;
        }

        /// <summary>
        /// Stores a new right margin. The cast succeeds only for a boxed int. A boxed long such as
        /// 5L throws InvalidCastException, and null throws NullReferenceException. Either way, the
        /// exception is logged, its message is returned through ErrorMessage, the field keeps its
        /// old value, and the method returns false.
        /// </summary>
        private bool TriggerMarginRight(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MarginRight = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// No range check is applied, so a negative value such as -10 is stored as given.
        /// </summary>
        private bool TriggerMarginBottom(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MarginBottom = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// A top margin of 0 is accepted and stored.
        /// </summary>
        private bool TriggerMarginTop(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MarginTop = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Any int, including 0 or negative values, is stored unchanged as the X label offset.
        /// </summary>
        private bool TriggerOffsetLableX(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_OffsetLableX = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// A string such as "5" fails the unboxing and is reported through ErrorMessage, not
        /// parsed.
        /// </summary>
        private bool TriggerOffsetLableY(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_OffsetLableY = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// On failure, the left margin is left unchanged.
        /// </summary>
        private bool TriggerMarginLeft(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MarginLeft = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Like the other font sizes, the axis size is not checked against any lower bound.
        /// </summary>
        private bool TriggerFontsizeAxis(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_FontsizeAxis = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// A boxed short such as (short)14 fails, because unboxing needs the exact int type.
        /// </summary>
        private bool TriggerFontsizeTitle(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_FontsizeTitle = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// A size of 0 passes the cast and is stored.
        /// </summary>
        private bool TriggerFontsizeText(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_FontsizeText = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// The X resolution is stored with no check that it is positive.
        /// </summary>
        private bool TriggerResolutionX(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ResolutionX = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// This follows the same pattern as the other int setters: false is returned, with the
        /// exception message, whenever the value is not a boxed int.
        /// </summary>
        private bool TriggerResolutionY(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ResolutionY = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        #endregion
    }
    #endregion
}
