/*
 * Registers the sun forecast component's default settings and creates its shared properties, the
 * named inputs and outputs it exchanges with other components. Plain settings get a name, type and
 * default through AddProperty. Inputs are bound to SPHandler_ methods that receive arriving
 * values, and outputs are kept in fields so the rest of the class can publish to them. The plot
 * template default is worked out at run time from a per-user registry entry or the application
 * folder. Per-day forecast outputs are created in loops and stored in dictionaries keyed by day
 * offset.
 */
using System;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.SunForecast;

using Sydefen.Definitions.CommunicationConnectorBridge;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.VisuComponentsFacade;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets.Protocol.PacketBodies.ComponentManager;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// The base registration runs first, so inherited properties exist before this component
        /// adds its own. The shared property fields and day dictionaries get their values here, so
        /// any code that uses them depends on this method having run.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Collection-typed settings each get a new empty instance, so the default list object
            // is not shared with other properties.
            AddProperty("Channels", typeof(ChannelList), 0, new ChannelList());
            AddProperty("AppointmentAlgorithm", typeof(PlacerAlgorithm), 0, PlacerAlgorithm.Simpleton);
            AddProperty("YLabel", typeof(string), 0, "Power [W]");
            AddProperty("TimeVertical", typeof(bool), 0, false);
            AddProperty("PanelGroups", typeof(PanelGroupList), 0, new PanelGroupList());
            AddProperty("EnergyPrices", typeof(EnergyPriceChannelList), 0, new EnergyPriceChannelList());
            AddProperty("UpdateInterval", typeof(int), 0, 15);
            AddProperty("ApiKey", typeof(string), 0, "");
            AddProperty("Longitude", typeof(double), 0, 8.9898436);
            AddProperty("Latitude", typeof(double), 0, 49.4694813);
            AddProperty("Timeout", typeof(int), 0, 5);

            // Reads InstallLocation from a per-user registry key. Because null is passed as the
            // default, GetValue returns null both when the key is missing and when the value is
            // missing, and that null triggers the fallback below.
            string path = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Example Vendor GmbH\\EisBär SCADA 3.0", "InstallLocation", null);
            if (path == null)
            {
                // Falls back to the base directory of the running application domain.
                path = AppDomain.CurrentDomain.BaseDirectory;
            }
            // The template path is built by plain string concatenation. For a location of D:\Plot
            // this gives D:\Plot\gnuplot\scripts\template_plot_time_series.gpl. It is only a
            // default, and the file is not checked for existence here.
            string full_path = path + "\\gnuplot\\scripts\\template_plot_time_series.gpl";

            // The computed path is captured once, so the default does not follow later changes to
            // the registry or folder.
            AddProperty("Template", typeof(string), 0, full_path);

            // Each colour is stored as a ColorInfo built from the alpha, red, green and blue
            // channels of a System.Drawing named colour. White gives 255, 255, 255, 255, and every
            // named colour used here has alpha 255, so every default colour is opaque.
            AddProperty("BackColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.White.A
            , System.Drawing.Color.White.R
            , System.Drawing.Color.White.G
            , System.Drawing.Color.White.B));

            AddProperty("ForeColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.Black.A
            , System.Drawing.Color.Black.R
            , System.Drawing.Color.Black.G
            , System.Drawing.Color.Black.B));

            AddProperty("ForecastColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.LightGreen.A
            , System.Drawing.Color.LightGreen.R
            , System.Drawing.Color.LightGreen.G
            , System.Drawing.Color.LightGreen.B));

            AddProperty("PowerSumColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.Red.A
            , System.Drawing.Color.Red.R
            , System.Drawing.Color.Red.G
            , System.Drawing.Color.Red.B));

            AddProperty("RectColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.LightGray.A
            , System.Drawing.Color.LightGray.R
            , System.Drawing.Color.LightGray.G
            , System.Drawing.Color.LightGray.B));

            AddProperty("OriginalColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.GreenYellow.A
            , System.Drawing.Color.GreenYellow.R
            , System.Drawing.Color.GreenYellow.G
            , System.Drawing.Color.GreenYellow.B));
            
            AddProperty("MeassurementColor", typeof(Sydefen.Definitions.Colors.ColorInfo), 0
            , new Sydefen.Definitions.Colors.ColorInfo(System.Drawing.Color.DarkGreen.A
            , System.Drawing.Color.DarkGreen.R
            , System.Drawing.Color.DarkGreen.G
            , System.Drawing.Color.DarkGreen.B));

            // Several of these display toggles, and BaseLinePower below, have matching in/out
            // shared properties further down that carry the same setting at run time.
            AddProperty("ShowYTicks", typeof (bool), 0, true);
            AddProperty("ShowLegend", typeof (bool), 0, true);
            AddProperty("LegendOutside", typeof(bool), 0, false);
            AddProperty("ShowTimePassed", typeof(bool), 0, true);
            AddProperty("ShowOriginalForecast", typeof(bool), 0, true);
            AddProperty("ShowMeassurements", typeof (bool), 0, true);
            AddProperty("AddAppointmnetsToDiagrams", typeof(bool), 0, true);
            AddProperty("AddPowerSumToDiagrams", typeof(bool), 0, true);
            AddProperty("BaseLinePower", typeof(int), 0, 0);
            AddProperty("PublishImages", typeof(bool), 0, false);
            AddProperty("UseUserDefinedConnection", typeof(bool), 0, false);
            AddProperty("UseTimestampsOnUserDefinedFtpConnection", typeof(bool), 0, false);
            // A new empty connection object is the default, so this property never starts as null.
            AddProperty("UserDefinedConnection", typeof(Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection), 0, new Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection());
            AddProperty("UserPublishUrlBase", typeof(string), 0, @"https://custom_url/custom_path/");
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("ResolutionX", typeof(int), 0, 1024);
            AddProperty("ResolutionY", typeof(int), 0, 768);

            AddProperty("FontsizeTitle", typeof(int), 0, 20);
            AddProperty("FontsizeText", typeof(int), 0, 15);
            AddProperty("FontsizeAxis", typeof(int), 0, 15);

            AddProperty("OffsetLableX", typeof(int), 0, 0);
            AddProperty("OffsetLableY", typeof(int), 0, 0);

            AddProperty("MarginLeft", typeof(int), 0, 10);
            AddProperty("MarginRight", typeof(int), 0, 6);
            AddProperty("MarginBottom", typeof(int), 0, 5);
            AddProperty("MarginTop", typeof(int), 0, 6);


            // Output-only shared properties pass just a value type and no handler. The returned
            // objects are kept in fields so that values can be written later. The three groups of
            // succeeded, in-progress and duration outputs are for the whole update, for
            // appointments and for plots.
            _spOutUpdateSucceeded = SharedProperties.AddSharedProperty(GetID, "UpdateSucceeded", typeof(bool), null);
            _spOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null);
            _spOutUpdateDuration = SharedProperties.AddSharedProperty(GetID, "UpdateDuration", typeof(int), null);

            _spOutUpdateSucceededAppointments = SharedProperties.AddSharedProperty(GetID, "UpdateSucceededAppointments", typeof(bool), null);
            _spOutUpdateInProgressAppointments = SharedProperties.AddSharedProperty(GetID, "UpdateInProgressAppointments", typeof(bool), null);
            _spOutUpdateDurationAppointments = SharedProperties.AddSharedProperty(GetID, "UpdateDurationAppointments", typeof(int), null);

            _spOutUpdateSucceededPlots = SharedProperties.AddSharedProperty(GetID, "UpdateSucceededPlots", typeof(bool), null);
            _spOutUpdateInProgressPlots = SharedProperties.AddSharedProperty(GetID, "UpdateInProgressPlots", typeof(bool), null);
            _spOutUpdateDurationPlots = SharedProperties.AddSharedProperty(GetID, "UpdateDurationPlots", typeof(int), null);

            _spOutYesterdayUrlFile = SharedProperties.AddSharedProperty(GetID, "YesterdayUrlFile", typeof(string), null);
            _spOutYesterdayUrlHttp = SharedProperties.AddSharedProperty(GetID, "YesterdayUrlHttp", typeof(string), null);

            // Calendar is registered as an output only. RestrictionCalendar also accepts
            // CalendarToEditorData and routes it to SPHandler_Calendar.
            _spInOutCalendar = SharedProperties.AddSharedProperty(GetID, "Calendar", typeof(CalendarToEditorData), null);
            _spInOutRestrictionCalendar = SharedProperties.AddSharedProperty(GetID, "RestrictionCalendar", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, SPHandler_Calendar, null);
            // Sp_DriverOnOff publishes a DataPointBooleanValue but accepts either a bool or a
            // DataPointBooleanValue. SPHandler_DriverOnOff must therefore deal with both types.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            // Input-only properties pass no value type, just the accepted types and a handler.
            // DebugVerbose accepts bool or DataPointBooleanValue, and TimeSimulation accepts only
            // DateTime.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null);
            _spInTimeSimulation = SharedProperties.AddSharedProperty(GetID, "TimeSimulation", new Type[] { typeof(DateTime) }, SPHandler_TimeSimulation, null);

            // In/out properties pass a value type, the accepted input types and a handler, so each
            // can be both set and read. The registered names mix the prefixes Sp_ and Sp, and they
            // must stay exactly as written because components connect by name.
            _spInOutBaselinePower = SharedProperties.AddSharedProperty(GetID, "Sp_BaseLinePower", typeof(int), new Type[] { typeof(int) }, SPHandler_BaseLinePower, null);
            _spInOutAddAppointmnetsToDiagrams = SharedProperties.AddSharedProperty(GetID, "Sp_AddAppointmnetsToDiagrams", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddAppointmentsToDiagrams, null);
            _spInOutAddPowerSumToDiagrams = SharedProperties.AddSharedProperty(GetID, "Sp_AddPowerSumToDiagrams", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddPowerSumToDiagrams, null);
            _spInOutAddYTicksToDiagrams = SharedProperties.AddSharedProperty(GetID, "SpShowYTicks", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddYTicksToDiagrams, null);
            _spInOutAddLegendToDiagrams = SharedProperties.AddSharedProperty(GetID, "SpShowLegend", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddLegendToDiagrams, null);
            _spInOutLegendOutside = SharedProperties.AddSharedProperty(GetID, "SpLegendOutside", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LegendOutside, null);
            _spInOutAddTimePassedToDiagrams = SharedProperties.AddSharedProperty(GetID, "SpShowTimePassed", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddTimePassedToDiagrams, null);
            _spInOutAddOriginalForecastToDiagrams = SharedProperties.AddSharedProperty(GetID, "SpShowOriginalForecast", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddOriginalForecastToDiagrams, null);
            _spInOutAddMeassurementsToDiagrams = SharedProperties.AddSharedProperty(GetID, "SpShowMeassurements", typeof(bool), new Type[] { typeof(bool) }, SPHandler_AddMeassurementsToDiagrams, null);

            // Trigger inputs accept object, so a value of any type invokes the handler.
            _spInUpdate = SharedProperties.AddSharedProperty(GetID, "Update", new Type[] { typeof(object) }, SPHandler_Update, null);
            // Both price list inputs take a CSV string but go to different handlers, one immediate
            // and one delayed.
            _spInPriceListCsv = SharedProperties.AddSharedProperty(GetID, "PriceListCsv", new Type[] { typeof(string) }, SPHandler_ImportPriceList, null);
            _spInPriceListCsvDelayed = SharedProperties.AddSharedProperty(GetID, "PriceListCsvDelayed", new Type[] { typeof(string) }, SPHandler_ImportPriceListDelayed, null);
            _spInClearAppointments = SharedProperties.AddSharedProperty(GetID, "ClearAppointments", new Type[] { typeof(object) }, SPHandler_ClearAppointments, null);
            _spInMeassuredValue = SharedProperties.AddSharedProperty(GetID, "MeassuredValue", new Type[] { typeof(object) }, SPHandler_MeassuredValue, null);
            _spInClearAndUpdateToday = SharedProperties.AddSharedProperty(GetID, "ClearAndUpdateToday", new Type[] { typeof(object) }, SPHandler_ClearUpdateToday, null);
            _spInClearAndRefreshWithLastData = SharedProperties.AddSharedProperty(GetID, "ClearAndRefreshWithLastData", new Type[] { typeof(object) }, SPHandler_RefreshWithLastData, null);
            // These outputs have no handler and carry values that the component sets, such as the
            // response text, limits, place, timezone, power and energy.
            _spOutResponse = SharedProperties.AddSharedProperty(GetID, "Response", typeof(string), null);
            _spOutLimit = SharedProperties.AddSharedProperty(GetID, "Limit", typeof(int), null);
            _spOutLimitRemaining = SharedProperties.AddSharedProperty(GetID, "LimitRemaining", typeof(int), null);
            _spOutLimitPeriod = SharedProperties.AddSharedProperty(GetID, "LimitPeriod", typeof(int), null);
            _spOutPlace = SharedProperties.AddSharedProperty(GetID, "Place", typeof(string), null);
            _spOutTimezone = SharedProperties.AddSharedProperty(GetID, "Timezone", typeof(string), null);
            _spOutPower = SharedProperties.AddSharedProperty(GetID, "Power", typeof(double), null);
            _spOutEnergy = SharedProperties.AddSharedProperty(GetID, "Energy", typeof(double), null);
            // FirstForecastForTodayCsv is a string output, registered like the other outputs with
            // no handler.
            _spOutFirstForecastForTodayCsv = SharedProperties.AddSharedProperty(GetID, "FirstForecastForTodayCsv", typeof(string), null);


            var numbers = new List<int>() { 0, 15, 30, 45 };

            // The energy hour lookup is nested three levels deep, and its outer key is the day
            // offset. Only the outer per-day level is created here, and each inner dictionary
            // starts empty.
            EnergyForcastHourSps = new Dictionary<int, Dictionary<int, Dictionary<int, SharedProperty>>>();
            // The loop runs from 0 to NumberOfForcastDays inclusive. With NumberOfForcastDays
            // equal to 3, it creates keys 0, 1, 2 and 3, which is four entries.
            for (int day = 0; day < (NumberOfForcastDays+1); day++)
            {
                EnergyForcastHourSps.Add(day, new Dictionary<int, Dictionary<int, SharedProperty>>());
            }
            
            PowerForcastHourSps = new Dictionary<int, Dictionary<int, Dictionary<int, SharedProperty>>>();
            
            // The daily maximum, mean and mean-sun-hours outputs each get one shared property per
            // day offset.
            PowerMaxDaylyForcastSps = new Dictionary<int, SharedProperty>();
            PowerMeanDaylyForcastSps = new Dictionary<int, SharedProperty>();
            PowerMeanSunHoursDaylyForcastSps = new Dictionary<int, SharedProperty>();

            for(int day = 0; day < (NumberOfForcastDays+1); day++)
            {
                // The day number is part of the property name. Day 2 gives "DaylyPowerMaxBase#in 2
                // days", so the name is unique for each day and the names do not collide.
                PowerMaxDaylyForcastSps.Add(day, SharedProperties.AddSharedProperty(GetID, "DaylyPowerMaxBase" + "#in " + day + " days", typeof(double), null));
                PowerMeanDaylyForcastSps.Add(day, SharedProperties.AddSharedProperty(GetID, "DaylyPowerMeanBase" + "#in " + day + " days", typeof(double), null));
                PowerMeanSunHoursDaylyForcastSps.Add(day, SharedProperties.AddSharedProperty(GetID, "DaylyPowerMeanSunHoursBase" + "#in " + day + " days", typeof(double), null));
                
                // Power hour buckets are created in the same loop as the daily power outputs, so
                // their keys match the day keys used for those outputs.
                PowerForcastHourSps.Add(day, new Dictionary<int, Dictionary<int, SharedProperty>>());
            }

            EnergyDaylyForcastSps = new Dictionary<int, SharedProperty>();
            for (int day = 0; day < (NumberOfForcastDays+1); day++)
            {
                // Daily energy outputs use the same day range, so every per-day dictionary ends up
                // with the same key set from 0 to NumberOfForcastDays.
                EnergyDaylyForcastSps.Add(day,SharedProperties.AddSharedProperty(GetID, "DaylyEnergyBase" + "#in " + day + " days", typeof(double), null));
            }

            DaylyForcastFileUrlSps = new Dictionary<int, SharedProperty>();
            for (int day = 0; day < (NumberOfForcastDays + 1); day++)
            {
                // One string output per day for a file URL, named with the same "#in N days"
                // suffix.
                DaylyForcastFileUrlSps.Add(day, SharedProperties.AddSharedProperty(GetID, "DaylyForcastUrlBase" + "#in " + day + " days", typeof(string), null));
            }

            DaylyForcastHttpUrlSps = new Dictionary<int, SharedProperty>();
            for (int day = 0; day < (NumberOfForcastDays + 1); day++)
            {
                // One string output per day for an HTTP URL. It parallels the file URL outputs,
                // with the same day keys.
                DaylyForcastHttpUrlSps.Add(day, SharedProperties.AddSharedProperty(GetID, "DaylyForcastHttpUrlBase" + "#in " + day + " days", typeof(string), null));
            }
        }
    }
}
