/*
 * Applies configuration changes and reacts to shared-property events for the sun forecast
 * component. The Trigger methods are setters: each receives a boxed value and stores it in a
 * _Property_ field. Most then return true, or trace the exception and return false; a few also
 * persist the value through ConfigValuesStore or refresh derived data. The SPHandler methods react
 * to shared-property writes. Most return at once while DriverActivated is false; the per-channel
 * ones find their channel by comparing the property name with a name built from each channel name
 * plus a suffix key, then change that channel or the appointment lists, persist, and reschedule
 * placement. Placement recalculation goes through UpdatePlacements_Delayed, which restarts a
 * one-shot timer so that a burst of events leads to one UpdatePlacements call, and many handlers
 * do their work on thread-pool tasks, so channel and appointment state is touched from several
 * threads.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.CircuitDefinitions.ConnectorDefinitions;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.MessageLog;
using Sydefen.Definitions.Panel;
using Sydefen.Definitions.SunForecast;
using Sydefen.Definitions.XmlEvents.Containers;
using Sydefen.DevEx.View;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Ftp;
using MySqlX.XDevAPI.Relational;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Media.TextFormatting;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {


        /// <summary>
        /// Unboxes Value as bool. Anything other than a boxed bool, including null or a string such
        /// as "true", throws InvalidCastException. That exception is caught, so the method returns
        /// false with ErrorMessage set to the exception text. Most setters below follow the same
        /// shape: ret starts false and only becomes true after the assignment has succeeded.
        /// </summary>
        private bool TriggeShowMeassurements(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ShowMeassurements = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeShowOriginalForecast(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ShowOriginalForecast = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeShowTimePassed(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ShowTimePassed = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }



        private bool TriggeLegendOutside(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_LegendOutside = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// Uses the same bool unboxing as the display flags; this setter only changes the stored
        /// flag and neither persists nor re-publishes it.
        /// </summary>
        private bool TriggerUseTimestampsOnUserDefinedFtpConnection(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_UseTimestampsOnUserDefinedFtpConnection = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }
        

        private bool TriggeShowLegend(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ShowLegend = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeShowYTicks(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ShowYTicks = (bool)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }
        

        /// <summary>
        /// ColorInfo values are taken by a direct cast, so the caller must pass a ColorInfo
        /// instance. A value of another type fails the cast, and the setter returns false with the
        /// previous color still in place.
        /// </summary>
        private bool TriggeRectColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_RectColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeOriginalColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_OriginalColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeMeassurementColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_MeassurementColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggePowerSumColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_PowerSumColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeForecastColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ForecastColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeForeColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ForeColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeBackColor(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_BackColor = (ColorInfo)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToString accepts a value of any type, so this setter only fails if the
        /// conversion itself throws.
        /// </summary>
        private bool TriggeTemplate(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Template = Convert.ToString(Value);
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// A direct string cast: null is accepted and stored, while any non-string value throws and
        /// leaves the previous URL in place.
        /// </summary>
        private bool TriggeUserPublishUrlBase(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_UserPublishUrlBase = (string)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        private bool TriggeUserDefinedConnection(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_UserDefinedFtpConnection = (FolderWatchFtpConnection)Value;
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToBoolean accepts more than boxed bools. Numbers map nonzero to true, and
        /// strings must parse as a boolean literal, otherwise the conversion throws and false is
        /// returned.
        /// </summary>
        private bool TriggeUseUserDefinedConnection(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_UseUserDefinedFtpConnection = Convert.ToBoolean(Value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// The (int) unboxing only succeeds for a boxed Int32; a boxed long or double throws. In
        /// this setter and the ones after it up to TriggerLatitude, the exception is only traced
        /// and errorMessage is left as the caller passed it.
        /// </summary>
        private bool TriggerUpdateInterval(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_UpdateInterval = (int)value;
                
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        /// <summary>
        /// Stores the baseline power both in the field and, under the key BaseLinePower, in the
        /// config value store. A failure of that store is swallowed so the setter still returns
        /// true; only a failed cast returns false.
        /// </summary>
        private bool TriggerBasePowerConsumption(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_BasePowerConsumption = (int)value;
                try
                {
                    // The field is assigned before the store call, so the in-memory value is
                    // current even when persisting fails.
                    ConfigValuesStore("BaseLinePower", _Property_BasePowerConsumption);
                }
                catch (Exception)
                {
                    //No big deal (last value may not be stored properly)
                }

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }


        private bool TriggerAddPowerSumToDiagrams(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_AddPowerSumToDiagrams = (bool)value;

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        private bool TriggerAddAppointmnetsToDiagrams(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_AddAppointmentsToDiagrams = (bool)value;

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }


        /// <summary>
        /// Unboxed directly rather than converted, so the value must already arrive boxed as the
        /// algorithm type the field expects.
        /// </summary>
        private bool TriggerAppointmentAlgorithm(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_AppointmentAlgorithm = (PlacerAlgorithm)value;

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        private bool TriggerPublishImages(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_PublishImages = Convert.ToBoolean(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }



        private bool TriggerYLable(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_YLabel = Convert.ToString(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToInt16 narrows to a 16-bit value. An input above 32767 or below -32768, for
        /// example 40000, throws OverflowException; that exception is traced and the setter returns
        /// false.
        /// </summary>
        private bool TriggerTimeout(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_Timeout =  Convert.ToInt16(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToString is used, so any value type is accepted and stored as text.
        /// </summary>
        private bool TriggerApiKey(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_ApiKey =  Convert.ToString(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        

        private bool TriggerTimeVertical(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_TimeVertical = Convert.ToBoolean(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        private bool TriggerLongitude(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_Longitude = Convert.ToDouble(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        private bool TriggerLatitude(object value, ref string errorMessage)
        {
            bool ret = false;
            try
            {

                _Property_Latitude = Convert.ToDouble(value);

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Copies the switch into DriverActivated. Most shared-property handlers in this file check
        /// that flag first and return without acting while it is false.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);

                DriverActivated = _Property_DriverOnOff;

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }
        /// <summary>
        /// Replaces the price list, persists it under EnergyPrices and then calls PreparePriceList.
        /// A failed store is only reported to the debug output and does not stop PreparePriceList
        /// or change the result. A failed cast, or an exception from PreparePriceList, returns
        /// false.
        /// </summary>
        private bool TriggerEnergyPrices(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                EnergyPriceChannelList epl = (EnergyPriceChannelList)Value;
                _Property_EnergyPrices = epl;
                //store new value in config valus storage
                try
                {
                    ConfigValuesStore("EnergyPrices", _Property_EnergyPrices);
                }
                catch (Exception exc)
                {
                    PrintMessageToDebugSp($"Error save prise list to config value storage: {exc.Message}", true, false);
                }

                // Runs after the field has been replaced, so PreparePriceList works on the new
                // list.
                PreparePriceList();
                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }
        /// <summary>
        /// Only replaces the panel group list; nothing is persisted or recalculated here.
        /// </summary>
        private bool TriggerPanelGroups(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                PanelGroupList epl = (PanelGroupList)Value;
                _Property_PanelGroups = epl;

                ret = true;

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// The setter's result is the result of SetDynamicSharedProperties, so a failure there is
        /// reported as false even though FillChannelMap and the store still run afterwards.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                ChannelList epl = (ChannelList)Value;

                //udpate SharedProperties
                ret = SetDynamicSharedProperties(epl);

                // FillChannelMap runs only after the shared properties have been processed against
                // the new list.
                FillChannelMap();

                //store new value in config valus storage
                try
                {
                    // What gets stored is _Property_Channels, not the local list epl. The stored
                    // content therefore depends on what SetDynamicSharedProperties and
                    // FillChannelMap leave in that field.
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception exc)
                {
                    PrintMessageToDebugSp($"Error save channels (priority changed) to config value storage: {exc.Message}", true, false);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return ret;
        }

        /// <summary>
        /// Passes the component ID, its shared properties, every per-channel handler, the new and
        /// the current channel list, the communication facade and the forecast day count to
        /// ChannelSharedPropertyCandidateListTrimmer.Trim. Any exception is traced and turned into
        /// false; otherwise the default true is returned.
        /// </summary>
        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            bool ret = true;
            try
            {

                ChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SpHandler_Deactivate,
                    SpHandler_ForcePlacement,
                    SpHandler_Priority,
                    SPHandler_ClearAppointments,
                    SPHandler_Power,
                    SPHandler_Duration,
                    SPHandler_CanUseMains,
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton,
                    NumberOfForcastDays
                    );



            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Ignored while the driver is off. Otherwise Update runs on a thread-pool task so the
        /// caller returns immediately, and any exception from Update is discarded.
        /// </summary>
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            Task ts = Task.Factory.StartNew(() =>
            {
                try
                {
                    Update();
                }
                catch
                {

                }
            });
        }

        /// <summary>
        /// Finds the channel whose power property name, built from the channel name and the
        /// SpNameSuffixPower key, equals the triggering property name; the first match wins and
        /// unknown names return without change. Unlike most handlers here, it does not check
        /// DriverActivated, so the channel power is updated and persisted even while the driver is
        /// off.
        /// </summary>
        private void SPHandler_Power(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Channel triggeredChannel = null;
            foreach(Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixPower")))
                {
                    triggeredChannel = c; break;
                }
            }

            if(triggeredChannel == null) { return; }

            // The value is only taken when it passes the numeric check. It is then converted with
            // ConvertToInt32(...).Value, which throws if that conversion yields null.
            if (SydefenValueChecker.IsNumeric(value))
            {
                triggeredChannel.Power = SydefenValueConverter.ConvertToInt32(value).Value; 
                //store new value in config valus storage
                try
                {
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception)
                {
                    //No big deal (last value may not be stored properly)
                }
            }
        }
        /// <summary>
        /// Uses the same lookup and persistence as the power handler, with the SpNameSuffixDuration
        /// key; non-numeric values are ignored without a message.
        /// </summary>
        private void SPHandler_Duration(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Channel triggeredChannel = null;
            foreach (Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixDuration")))
                {
                    triggeredChannel = c; break;
                }
            }

            if (triggeredChannel == null) { return; }

            if (SydefenValueChecker.IsNumeric(value))
            {
                triggeredChannel.Duration = SydefenValueConverter.ConvertToInt32(value).Value;
                //store new value in config valus storage
                try
                {
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception)
                {
                    //No big deal (last value may not be stored properly)
                }
            }
        }
        /// <summary>
        /// Accepts only values that pass the boolean check; other values leave CanUseMains
        /// unchanged. The whole channel list is persisted, not just this channel.
        /// </summary>
        private void SPHandler_CanUseMains(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Channel triggeredChannel = null;
            foreach (Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixCanUseMains")))
                {
                    triggeredChannel = c; break;
                }
            }

            if (triggeredChannel == null) { return; }

            if (SydefenValueChecker.IsBoolean(value))
            {
                triggeredChannel.CanUseMains = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                //store new value in config valus storage
                try
                {
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception)
                {
                    //No big deal (last value may not be stored properly)
                }
            }
        }
        /// <summary>
        /// Buffers numeric measurements in MeassuredValuesTemp, keyed by timestamp, and keeps all
        /// buffered entries on one calendar day. Example: if the first key is 08:00 on day D, a
        /// value stamped D 09:15 is added, while one stamped D+1 00:05 is rejected with a debug
        /// message. Only the first key is compared, which is enough because every key admitted so
        /// far passed the same date check.
        /// </summary>
        private void SPHandler_MeassuredValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Locking on the buffer keeps the count check, the date comparison and the add
                // together as one step for all threads that use the same lock.
                lock (MeassuredValuesTemp)
                {
                    bool add = MeassuredValuesTemp.Count == 0;

                    if(MeassuredValuesTemp.Count > 0)
                    {
                        DateTime timeStampKey = MeassuredValuesTemp.Keys.First();
                        timeStampKey = timeStampKey.Date;
                        if (timeStampKey.Equals(timestamp.Date))
                        {
                            add = true;
                        }
                    }

                    if (add) { MeassuredValuesTemp.Add(timestamp, Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value))); }
                    else
                    {
                        PrintMessageToDebugSp($"Meassurement data not added (not allowed as date is not the same as the already inserted values)", true, false);
                    }
                }
            }
            else
            {
                // Logs the runtime type of the rejected value to show why the numeric check
                // failed.
                Type _type = value.GetType();
                PrintMessageToDebugSp( $"Invalid data type ({_type}) for power meassurement. Value was <{value}>", true, false);
            }
        }


        /// <summary>
        /// Runs on a background task and is ignored while the driver is off. If the triggering
        /// property is the component-wide _spInClearAppointments, every channel and the whole
        /// calendar list are cleared. Otherwise only the channel matched through
        /// SpNameSuffixClearAppointments is cleared and its calendar entries are dropped.
        /// </summary>
        private void SPHandler_ClearAppointments(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            Task ts = Task.Factory.StartNew(() =>
            {

                // This is a reference comparison: only the exact SharedProperty object held in
                // _spInClearAppointments counts as the global clear.
                if (sharedProperty == _spInClearAppointments)
                {
                    foreach (Channel c in _Property_Channels.Values)
                    {
                        c.Appointments.Clear();
                    }
                    _Appointments.Clear();
                }
                else
                {
                    Channel triggeredChannel = null;
                    foreach (Channel c in _Property_Channels.Values)
                    {
                        if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixClearAppointments")))
                        {
                            triggeredChannel = c; break;
                        }
                    }

                    // An unknown name returns from the task before the store, calendar and plot
                    // steps, so nothing is refreshed in that case.
                    if (triggeredChannel == null) { return; }
                    triggeredChannel.Appointments.Clear();

                    // Rebuilds the calendar list instead of removing entries in place, keeping
                    // only entries whose OutputId differs from the channel ID. Example: with
                    // entries for outputs 3, 5 and 3 and a channel ID of 3, only the entry for 5
                    // remains.
                    CalendarAppointmentList newAppointmentList = new CalendarAppointmentList();

                    foreach (CalendarAppointment cAppointment in _Appointments.Values)
                    {
                        if (!cAppointment.Appointment.OutputId.Equals(triggeredChannel.ID))
                        {
                            newAppointmentList.AddCandidate(cAppointment);
                        }
                    }

                    _Appointments = newAppointmentList;

                }
                // Both branches end with these four steps in this order, so storage, the calendar,
                // the plots and the active states all reflect the cleared state.
                RuntimeValuesStore("Appointments");
                SendAppointmentsToCalendar();
                UpdatePlots();
                UpdateActiveAndCountDowns();
            });
        }

        /// <summary>
        /// Drops every appointment that starts on today's date, both from each channel and from the
        /// calendar list, then schedules a placement run one second later; appointments on other
        /// days stay. Today is taken from DateTime.Now here, not from the simulation time used by
        /// the force-placement handler.
        /// </summary>
        private void SPHandler_ClearUpdateToday(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            Task ts = Task.Factory.StartNew(() =>
            {
                foreach (Channel c in _Property_Channels.Values)
                {
                    List<SimpleAppointment> validAppointments = new List<SimpleAppointment>();
                    foreach (SimpleAppointment ap in c.Appointments)
                    {
                        if (ap.Start.Date != DateTime.Now.Date)
                        { 
                            //keep appointments starting on another day
                            validAppointments.Add(ap);
                        }
                    }
                    c.Appointments = validAppointments;
                }

                CalendarAppointmentList newAppointmentList = new CalendarAppointmentList();

                foreach(CalendarAppointment cAppointment in _Appointments.Values) 
                {
                    // The calendar list is filtered on the start date of its DevXpressAppointment,
                    // using the same date rule as the channel lists above.
                    if (cAppointment.Appointment.DevXpressAppointment.Start.Date != DateTime.Now.Date)
                    {
                        newAppointmentList.AddCandidate(cAppointment);
                    }
                }

                _Appointments = newAppointmentList;

                // Placement is scheduled through the debounce timer, so several clears in quick
                // succession lead to one placement pass.
                UpdatePlacements_Delayed(1000);

            });

        }




        /// <summary>
        /// Clears all appointments. If a forecast has been received before, it reprocesses
        /// _lastForecast and schedules placement; without one it falls back to a full Update. Runs
        /// on a background task and is ignored while the driver is off.
        /// </summary>
        private void SPHandler_RefreshWithLastData(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            Task ts = Task.Factory.StartNew(() =>
            {
                foreach (Channel c in _Property_Channels.Values)
                {
                    c.Appointments.Clear();
                }
                _Appointments.Clear();



                if (_lastForecast != null)
                {

                    PrintMessageToDebugSp($"Perform update with last forecast data.", false, false);
                    var response = _lastForecast;
                    ProcessResponse(response);

                    UpdatePlacements_Delayed(1000);



                }
                else
                {
                    PrintMessageToDebugSp($"No valid forecast data available - performing full update...", false, false);

                    Update(); //update

                }
            });
        }



        /// <summary>
        /// Parses the string into a price list and applies it at once through ImportPricelist. Any
        /// pending delayed import is then discarded by clearing the list and setting its valid date
        /// to DateTime.MinValue. Non-string values are ignored.
        /// </summary>
        private void SPHandler_ImportPriceList(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            if (SydefenValueChecker.IsString(value))
            {
                EnergyPriceChannelList importedList = HelperFunctions.Import(SydefenValueConverter.ConvertToStringDotNetType(value), out int lineErrCounter);
                ImportPricelist(importedList);
                _delayedPriceImportList = null;
                _delayedPriceImportValidDate = DateTime.MinValue; //no delayed import anymore
            }
        }

        /// <summary>
        /// Parses the string the same way but only keeps the result for later, valid from the start
        /// of the next day. Example: a call at any time on day D sets the valid date to D+1 at
        /// 00:00. The pending list is written to the runtime store under DelayedPriceList. A later
        /// delayed call overwrites it, and an immediate import cancels it.
        /// </summary>
        private void SPHandler_ImportPriceListDelayed(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            if (SydefenValueChecker.IsString(value))
            {
                EnergyPriceChannelList importedList = Sydefen.Definitions.SunForecast.HelperFunctions.Import(SydefenValueConverter.ConvertToStringDotNetType( value), out int lineErrCounter);
                _delayedPriceImportList = importedList;
                _delayedPriceImportValidDate = DateTime.Now.Date.AddDays(1); //delayed import from day one (next)
                this.RuntimeValuesStore("DelayedPriceList");

            }
        }


        /// <summary>
        /// Sets a latest start time for the matched channel and schedules placement. Numeric values
        /// are minutes from now, accepted up to 1440; any other value type means the end of the
        /// current day. The reference time is the simulation time when TimeSimulation_Mode is on.
        /// </summary>
        private void SpHandler_ForcePlacement(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            // now is captured before any task starts, so the deadline is measured from when the
            // property was written, not from when the task runs.
            DateTime now = DateTime.Now;
            if (TimeSimulation_Mode)
            {
                now = TimeSimulation_Time;
            }

            Channel triggeredChannel = null;
            foreach (Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixForcePlacement")))
                {
                    triggeredChannel = c; break;
                }
            }

            if (triggeredChannel == null) { return; }

            try
            {


                if (SydefenValueChecker.IsNumeric(value))
                {
                    int? minutesFromNow = SydefenValueConverter.ConvertToInt32(value);
                    // Example: at 14:00 a value of 30 gives a latest start of 14:30, and 1440
                    // gives 14:00 on the next day. A value of 1500 is rejected with a debug
                    // message, and so is a null conversion result.
                    if (minutesFromNow != null && minutesFromNow <= 1440)
                    {
                        Task ts = Task.Factory.StartNew(() =>
                        {

                            try
                            {
                                triggeredChannel.TemporarryForcePlacementLatestStart = now.AddMinutes((double)minutesFromNow);
                                UpdatePlacements_Delayed(1000);
                            }
                            catch
                            {

                            }
                        });
                    }
                    else
                    {
                        PrintMessageToDebugSp("Invalid delay. Allowed values are 0 (immediatly) - 1440 (24h) ", false, false);
                    }
                }
                else
                {
                    Task ts = Task.Factory.StartNew(() =>
                    {

                        try
                        {
                            // A non-numeric value sets the latest start to one minute before the
                            // next midnight, that is 23:59 of the current day.
                            triggeredChannel.TemporarryForcePlacementLatestStart = now.Date.AddDays(1).AddMinutes(-1);
                            UpdatePlacements_Delayed(1000);
                        }
                        catch
                        {

                        }
                    });
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp($"Execption in the SpHandler_ForcePlacement: {ExceptionHelper.GetaAllMessages(exc)}", false, false);
            }





        }

        /// <summary>
        /// Applies a numeric value as the channel's priority at once, then schedules placement and
        /// persists the channel list on a background task. Non-numeric values are ignored.
        /// ConvertToInt32(...).Value throws if the conversion yields null, and the outer catch
        /// reports that.
        /// </summary>
        private void SpHandler_Priority(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            Channel triggeredChannel = null;
            foreach (Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixPriority")))
                {
                    triggeredChannel = c; break;
                }
            }

            if (triggeredChannel == null) { return; }
            try
            {


                if (SydefenValueChecker.IsNumeric(value))
                {
                    triggeredChannel.Priority = SydefenValueConverter.ConvertToInt32(value).Value;

                    Task ts = Task.Factory.StartNew(() =>
                    {

                        try
                        {
                            UpdatePlacements_Delayed(1000);

                            //update value key value store
                            try
                            {
                                ConfigValuesStore("Channels", _Property_Channels);
                            }
                            catch (Exception exc)
                            {
                                PrintMessageToDebugSp($"Error save channels (priority changed) to config value storage: {exc.Message}", true, false);
                            }
                        }
                        catch
                        {

                        }
                    });

                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp($"Execption in the SpHandler_Deactivate: {ExceptionHelper.GetaAllMessages(exc)}", false, false);
            }

        }


        /// <summary>
        /// Accepts boolean values only. It sets the deactivation flag, schedules placement and
        /// writes the runtime store key Deactivated, in that order.
        /// </summary>
        private void SpHandler_Deactivate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }
            Channel triggeredChannel = null;
            foreach (Channel c in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Equals(HelperFunctions.GetSpNameFromChannelName(c.Name, "SpNameSuffixDeactivate")))
                {
                    triggeredChannel = c; break;
                }
            }

            if (triggeredChannel == null) { return; }
            try
            {

                if (SydefenValueChecker.IsBoolean(value))
                {
                    triggeredChannel.Deactivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    UpdatePlacements_Delayed(1000);

                    this.RuntimeValuesStore("Deactivated");
                }
            }
            catch (Exception exc)
            {
                PrintMessageToDebugSp($"Execption in the SpHandler_Deactivate: {ExceptionHelper.GetaAllMessages(exc)}", false, false);
            }
        }



        /// <summary>
        /// Debounces placement: each call restarts a one-shot timer, and UpdatePlacements runs only
        /// after delay milliseconds pass with no further call. Example: calls at 0, 400 and 800 ms
        /// with the default 1000 give one UpdatePlacements at about 1800 ms.
        /// </summary>
        private void UpdatePlacements_Delayed(int delay = 1000)
        {
            Console.WriteLine("UpdatePlacements_Delayed");
            // The timer is created on the first call only, so its Interval is the delay passed
            // then; the delay argument of later calls does not change it.
            if (delayedScriptProcessingTimer == null)
            {
                delayedScriptProcessingTimer = new Timer()
                {
                    AutoReset = false,
                    Enabled = false,
                    Interval = delay

                };
                // The handler is attached together with the creation, so it is subscribed once and
                // each expiry calls it once.
                delayedScriptProcessingTimer.Elapsed += DelayedScriptProcessingTimer_Elapsed;
            }

            // Locking on the timer object keeps the enabled check and the restart together for
            // concurrent callers.
            lock (delayedScriptProcessingTimer)
            {
                try
                {

                    //new timer session - for max elapsed timer calculation
                    if (!delayedScriptProcessingTimer.Enabled)
                    {
                        // firstTrigger records when the current burst began. It is set only when
                        // no countdown is running, so later triggers in the same burst keep the
                        // original time.
                        firstTrigger = DateTime.Now;
                    }
                    else
                    {
                        //a new trigger occured while the timer was running -> stop and restart timer
                        delayedScriptProcessingTimer.Enabled = false;
                    }

                    //Starting new detection of trigger ending - or enalbing after new trigger occured
                    delayedScriptProcessingTimer.Enabled = true;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Fires once per burst because AutoReset is false. firstTrigger is reset to
        /// DateTime.MaxValue before UpdatePlacements runs, so a trigger arriving during the
        /// placement run starts a new burst with a fresh start time.
        /// </summary>
        private void DelayedScriptProcessingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            firstTrigger = DateTime.MaxValue; //max elapsed not needed anymore
            UpdatePlacements();
        }




    }
}
