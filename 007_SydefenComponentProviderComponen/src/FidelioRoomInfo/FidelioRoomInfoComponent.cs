/*
 * Polls a remote room-info service through FidelioRoomInfoWrapper, turns the returned events and
 * guest reservations into semicolon-separated calendar lines, writes them to CSV files in the
 * export path and publishes them on the Calendar shared property. Settings are persisted
 * properties registered in InitStaticProperties and changed through TriggerValue. The driver
 * on/off state is held in _DriverActivated and can be switched by the DriverOnOff shared property.
 * Startup runs InitFidelioRoomInfo on a background task: it creates the wrapper, syncs once and
 * starts a repeating timer whose ticks sync only inside the configured hour window. TurnOff,
 * Dispose and SimulationOff run CleanUp on a background task, which stops the timer once any
 * running tick has finished.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Component.Communication.Facade.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.ComponentUtils.FidelioRoomInfo;
using Sydefen.Definitions.FidelioRoomInfo;
using System.Globalization;
using System.IO;
using Sydefen.Definitions.Paths;
using System.Net;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Info;
using System.Threading.Tasks;
using System.Timers;
using System.Threading;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentProvider.Components.FidelioRoomInfo
{
    /// <summary>
    /// Component that owns one service wrapper, one update timer and the shared properties through
    /// which calendar text, raw responses and debug messages leave the component.
    /// </summary>
    public class FidelioRoomInfoComponent : SydefenComponent
    {
        /// <summary>
        /// Created anew by each InitFidelioRoomInfo call. Sync checks it for null, so a SyncNow
        /// that arrives before the first init only logs a message.
        /// </summary>
        private FidelioRoomInfoWrapper _fidelioRoomInfo;

        /// <summary>
        /// Set by CleanUp and cleared at the start of InitFidelioRoomInfo. If CleanUp runs while
        /// the initial sync is still in progress, the timer is not started afterwards.
        /// </summary>
        private bool _StopRequested = false;

        /// <summary>
        /// Repeating timer whose Elapsed handler calls Sync. It exists only between
        /// StartUpdateTimer and StopUpdateTimer, and only when SyncInterval is above zero.
        /// </summary>
        private System.Timers.Timer _UpdateTimer;
        /// <summary>
        /// Volatile because the timer callback sets it on a thread-pool thread while
        /// StopUpdateTimer polls it from the thread running CleanUp.
        /// </summary>
        private volatile bool _UpdateTimerRunning = false;

        /// <summary>
        /// Runtime on/off state. AfterLoad and TurnOn copy it from the persisted DriverOnOff
        /// property; SPHandler_DriverOnOff changes it without touching that property. It gates
        /// startup and SyncNow.
        /// </summary>
        private bool _DriverActivated = true;

        #region SharedProperties

        //############# SHARED PROPERTIES ############

        private SharedProperty _spOutDebug;
        /// <summary>
        /// Both input and output: its handler switches the driver, and
        /// SendValuesAfterAllComponentsAreTurnedOn publishes the current state on it.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// Receives the raw HTTP response of each successful request. When events and reservations
        /// are both fetched, the reservations response is sent second.
        /// </summary>
        private SharedProperty _spOutResponse;
        /// <summary>
        /// Receives the events CSV text followed by the reservations CSV text on every Sync,
        /// including an empty string when nothing was produced.
        /// </summary>
        private SharedProperty _spOutCalendar;
        /// <summary>
        /// Input only. Any value written to it starts a Sync while the driver is active.
        /// </summary>
        private SharedProperty _spInSyncNow;

        #endregion

        #region PropertyFunctions

        /// <summary>
        /// Maps room IDs (matched on Name) to calendar output names. AfterLoad also copies matching
        /// shared property IDs into its items.
        /// </summary>
        public FidelioRoomInfoMappingList _Property_Mappings
        {
            get { return (FidelioRoomInfoMappingList)GetValue("RoomMappings"); }
            set { SetValue("RoomMappings", value); }
        }

        public bool _Property_AppendEventNameToCalendarOutputName
        {
            get { return (bool)GetValue("AddEventnameToCalendarOutputName"); }
            set { SetValue("AddEventnameToCalendarOutputName", value); }
        }

        public string _Property_User
        {
            get { return (string)GetValue("User"); }
            set { SetValue("User", value); }
        }
        public string _Property_Password
        {
            get { return (string)GetValue("Password"); }
            set { SetValue("Password", value); }
        }
        public string _Property_Url
        {
            get { return (string)GetValue("Url"); }
            set { SetValue("Url", value); }
        }

        /// <summary>
        /// Hour of day (0–23 compared against DateTime.Now.Hour) at which timer-driven syncs begin.
        /// Default 4.
        /// </summary>
        public int _Property_Start
        {
            get { return (int)GetValue("SyncStartTime"); }
            set { SetValue("SyncStartTime", value); }
        }

        /// <summary>
        /// Hour at which timer-driven syncs stop, exclusive. Default 20, so with the default start
        /// the window covers hours 4 through 19.
        /// </summary>
        public int _Property_End
        {
            get { return (int)GetValue("SyncEndTime"); }
            set { SetValue("SyncEndTime", value); }
        }

        /// <summary>
        /// Minutes between timer ticks. Default 10 gives 600000 ms. Zero or below means no timer,
        /// so syncs happen only at init and on SyncNow.
        /// </summary>
        public int _Property_Interval
        {
            get { return (int)GetValue("SyncInterval"); }
            set { SetValue("SyncInterval", value); }
        }

        /// <summary>
        /// Passed unchanged to GetEvents and GetReservations on the wrapper.
        /// </summary>
        public int _Property_Period
        {
            get { return (int)GetValue("SyncPeriod"); }
            set { SetValue("SyncPeriod", value); }
        }

        /// <summary>
        /// Hour used as the start time of every reservation entry, since reservations carry only
        /// dates. Default 16.
        /// </summary>
        public int _Property_CheckInTime
        {
            get { return (int)GetValue("CheckInTime"); }
            set { SetValue("CheckInTime", value); }
        }

        /// <summary>
        /// Hour used as the end time of every reservation entry. Default 11.
        /// </summary>
        public int _Property_CheckOutTime
        {
            get { return (int)GetValue("CheckOutTime"); }
            set { SetValue("CheckOutTime", value); }
        }

        public bool _Property_IncludeEvents
        {
            get { return (bool)GetValue("IncludeEvents"); }
            set { SetValue("IncludeEvents", value); }
        }

        public bool _Property_IncludeReservations
        {
            get { return (bool)GetValue("IncludeReservations"); }
            set { SetValue("IncludeReservations", value); }
        }

        /// <summary>
        /// Chooses the culture used to parse the date and time strings in the service response.
        /// Default is invariant.
        /// </summary>
        public Cultures _Property_ResponseCulture
        {
            get { return (Cultures)GetValue("ResponseCulture"); }
            set { SetValue("ResponseCulture", value); }
        }

        public bool _Property_CsvExportAddEventInfoBoard
        {
            get { return (bool)GetValue("CsvExportAddEventInfoBoard"); }
            set { SetValue("CsvExportAddEventInfoBoard", value); }
        }

        public bool _Property_CsvExportAddEventId
        {
            get { return (bool)GetValue("CsvExportAddEventId"); }
            set { SetValue("CsvExportAddEventId", value); }
        }

        public bool _Property_CsvExportAddPax
        {
            get { return (bool)GetValue("CsvExportAddPax"); }
            set { SetValue("CsvExportAddPax", value); }
        }

        public bool _Property_CsvExportAddProfileName
        {
            get { return (bool)GetValue("CsvExportAddProfileName"); }
            set { SetValue("CsvExportAddProfileName", value); }
        }

        public bool _Property_CsvExportAddStatus
        {
            get { return (bool)GetValue("CsvExportAddStatus"); }
            set { SetValue("CsvExportAddStatus", value); }
        }

        public bool _Property_CsvExportAddRoomId
        {
            get { return (bool)GetValue("CsvExportAddRoomId"); }
            set { SetValue("CsvExportAddRoomId", value); }
        }

        public bool _Property_CsvExportAddTimestamp
        {
            get { return (bool)GetValue("CsvExportAddTimestamp"); }
            set { SetValue("CsvExportAddTimestamp", value); }
        }



        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion

        /// <summary>
        /// Registers every persisted property with its default value, then creates the five shared
        /// properties and binds the two input handlers. The property keys must match the strings
        /// used by the accessors above and by TriggerValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            // ############## PROPERIES #################

            base.InitStaticProperties();

            AddProperty("RoomMappings", typeof(FidelioRoomInfoMappingList), 0, new FidelioRoomInfoMappingList());
            AddProperty("AddEventnameToCalendarOutputName", typeof(bool), 0, false);
            AddProperty("User", typeof(string), 0, string.Empty);
            AddProperty("Password", typeof(string), 0, string.Empty);
            AddProperty("Url", typeof(string), 0, string.Empty);
            AddProperty("SyncStartTime", typeof(int), 0, 4);
            AddProperty("SyncEndTime", typeof(int), 0, 20);
            AddProperty("SyncInterval", typeof(int), 0, 10);
            AddProperty("SyncPeriod", typeof(int), 0, 1);            
            AddProperty("CheckInTime", typeof(int), 0, 16);
            AddProperty("CheckOutTime", typeof(int), 0, 11);
            AddProperty("IncludeEvents", typeof(bool), 0, true);
            AddProperty("IncludeReservations", typeof(bool), 0, false);
            AddProperty("ResponseCulture", typeof(Cultures), 0, Cultures.INVARIANT);
            AddProperty("CsvExportAddEventInfoBoard", typeof(bool), 0, true);
            AddProperty("CsvExportAddEventId", typeof(bool), 0, true);
            AddProperty("CsvExportAddPax", typeof(bool), 0, true);
            AddProperty("CsvExportAddProfileName", typeof(bool), 0, true);
            AddProperty("CsvExportAddStatus", typeof(bool), 0, true);
            AddProperty("CsvExportAddRoomId", typeof(bool), 0, true);
            AddProperty("CsvExportAddTimestamp", typeof(bool), 0, true);

            AddProperty("DriverOnOff", typeof(bool), 0, true);

            // ############## SHARED PROPERTIES #################

            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            // Debug, Response and Calendar are string outputs with no handler, so they are only
            // ever written by this component.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String), null, true);
            _spOutResponse = SharedProperties.AddSharedProperty(GetID, "Response", typeof(String), null, true);
            _spOutCalendar = SharedProperties.AddSharedProperty(GetID, "Calendar", typeof(String), null, true);
            _spInSyncNow = SharedProperties.AddSharedProperty(GetID, "SyncNow", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SyncNow, null, true, false);
        }

        /// <summary>
        /// Runs after all components are on, so the initial sync can publish to connected shared
        /// properties. Init runs on a background task because it performs network calls and must
        /// not block this callback.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverActivated)
            {
                Task.Factory.StartNew(() => { InitFidelioRoomInfo(); });                        
            }
            // Sent whether or not the driver is active, so listeners always learn the starting
            // state.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Copies a non-empty display name from the supplied info onto the shared property with the
        /// given internal name. Null or empty input and unknown names are ignored.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sharedProperty != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sharedProperty.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Cleanup runs on a separate task and base.SimulationOff is called at once, so the base
        /// may finish before the timer has stopped.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => 
            {
            CleanUp();
            });

            base.SimulationOff();
        }

        /// <summary>
        /// Stops polling: it raises the stop flag so a running InitFidelioRoomInfo will not start a
        /// timer, then waits in StopUpdateTimer for any tick in progress. The elapsed milliseconds
        /// come from Environment.TickCount and are logged.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int triggerStartTime = Environment.TickCount;

            _StopRequested = true;
            StopUpdateTimer();

            PrintMessageToDebugSp("Clean up done.");

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - triggerStartTime));
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// Resolves runtime IDs after loading. Each mapping whose Name matches an existing shared
        /// property's internal name receives that property's SPID; the others keep their current
        /// value.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var item in _Property_Mappings.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(item.Name);
                if (sp != null)
                {
                    item.SPID = sp.SPID;
                }
            }

            // The persisted switch becomes the runtime state before
            // SendValuesAfterAllComponentsAreTurnedOn decides whether to start.
            _DriverActivated = _Property_DriverOnOff;

            FillChannelMap();
        }

        /// <summary>
        /// Same pattern as TurnOff: cleanup is queued on a task and base.Dispose runs without
        /// waiting for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => 
            {
            CleanUp();
            });

            base.Dispose();
        }

        /// <summary>
        /// Only reloads the on/off state. Polling itself starts later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => 
            {
            CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// Gives the base class the first chance to handle a property change. Otherwise it
        /// dispatches by internal property name to a setter that converts and stores the value.
        /// Unknown names return false and leave errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool TriggeredSuccessfull = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (TriggeredSuccessfull) return true;

            // Each branch returns false and fills errorMessage when conversion or storing throws.
            // None of these setters restarts the running sync, so new values take effect on the
            // next Sync or timer start.
            if (sInternalPropertyName == "RoomMappings")
            {
                TriggeredSuccessfull = TriggerMappingsChanged(value, ref errorMessage);
            }            
            else if (sInternalPropertyName == "DriverOnOff")
            {
                TriggeredSuccessfull = TriggerDriverOnOff(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "Password")
            {
                TriggeredSuccessfull = TriggerPassword(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "SyncEndTime")
            {
                TriggeredSuccessfull = TriggerSyncEndTime(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CheckInTime")
            {
                TriggeredSuccessfull = TriggerCheckInTime(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CheckOutTime")
            {
                TriggeredSuccessfull = TriggerCheckOutTime(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "SyncInterval")
            {
                TriggeredSuccessfull = TriggerSyncInterval(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "SyncPeriod")
            {
                TriggeredSuccessfull = TriggerSyncPeriod(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "SyncStartTime")
            {
                TriggeredSuccessfull = TriggerSyncStartTime(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "Url")
            {
                TriggeredSuccessfull = TriggerUrl(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "User")
            {
                TriggeredSuccessfull = TriggerUser(value, ref errorMessage);
            }

            else if (sInternalPropertyName == "AddEventnameToCalendarOutputName")
            {
                TriggeredSuccessfull = TriggerAddEventnameToCalendarOutputName(value, ref errorMessage);
            }

            else if (sInternalPropertyName == "CsvExportAddEventId")
            {
                TriggeredSuccessfull = TriggerCsvExportAddEventId(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddEventInfoBoard")
            {
                TriggeredSuccessfull = TriggerCsvExportAddEventInfoBoard(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddPax")
            {
                TriggeredSuccessfull = TriggerCsvExportAddPax(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddProfileName")
            {
                TriggeredSuccessfull = TriggerCsvExportAddProfileName(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddRoomId")
            {
                TriggeredSuccessfull = TriggerCsvExportAddRoomId(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddStatus")
            {
                TriggeredSuccessfull = TriggerCsvExportAddStatus(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "CsvExportAddTimestamp")
            {
                TriggeredSuccessfull = TriggerCsvExportAddTimestamp(value, ref errorMessage);
            }

            else if (sInternalPropertyName == "IncludeEvents")
            {
                TriggeredSuccessfull = TriggerIncludeEvents(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "IncludeReservations")
            {
                TriggeredSuccessfull = TriggerIncludeReservations(value, ref errorMessage);
            }

            else if (sInternalPropertyName == "ResponseCulture")
            {
                TriggeredSuccessfull = TriggerResponseCulture(value, ref errorMessage);
            }
            
            return TriggeredSuccessfull;
        }

        /// <summary>
        /// A direct cast, so the value must already be a Cultures; anything else throws and the
        /// cast's message is returned.
        /// </summary>
        private bool TriggerResponseCulture(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_ResponseCulture = (Cultures)Value;
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Stores the new switch value and the runtime flag without starting or stopping polling;
        /// that happens in SPHandler_DriverOnOff or at the next
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// A direct cast: the incoming object must be a FidelioRoomInfoMappingList. SPIDs for new
        /// items are resolved only in AfterLoad.
        /// </summary>
        private bool TriggerMappingsChanged(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Mappings = (FidelioRoomInfoMappingList)Value;
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so a null value clears the password
        /// instead of failing.
        /// </summary>
        private bool TriggerPassword(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Password = Convert.ToString(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Convert.ToInt16 rejects values outside −32768..32767 with an exception, which becomes
        /// the error message. Values that fit but are not valid hours are stored as given.
        /// </summary>
        private bool TriggerCheckInTime(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                // An hour outside 0–23 is accepted here but later makes the DateTime constructor
                // in PrepareReservations throw, so every reservation is skipped with a debug
                // message.
                _Property_CheckInTime = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCheckOutTime(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CheckOutTime = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// The stored value is compared with DateTime.Now.Hour in the timer callback. Setting it
        /// equal to SyncStartTime makes every tick sync at any hour.
        /// </summary>
        private bool TriggerSyncEndTime(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_End = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// The new interval is read only when StartUpdateTimer creates a timer, so a running timer
        /// keeps its old period until the next init.
        /// </summary>
        private bool TriggerSyncInterval(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Interval = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Passed to the wrapper on the next Sync; no range check is made here.
        /// </summary>
        private bool TriggerSyncPeriod(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Period = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerSyncStartTime(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Start = Convert.ToInt16(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// The wrapper is built from this URL only in InitFidelioRoomInfo, so a changed URL is used
        /// after the next init.
        /// </summary>
        private bool TriggerUrl(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_Url = Convert.ToString(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Read by GetOutputName for every event line on the next Sync. Reservation lines are
        /// unaffected because no event name is passed for them.
        /// </summary>
        private bool TriggerAddEventnameToCalendarOutputName(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_AppendEventNameToCalendarOutputName = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Each CsvExportAdd flag below controls one "key = value" segment of the event description
        /// built in PrepareEvents.
        /// </summary>
        private bool TriggerCsvExportAddEventId(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddEventId = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddEventInfoBoard(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddEventInfoBoard = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddPax(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddPax = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddProfileName(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddProfileName = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddRoomId(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddRoomId = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddStatus(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddStatus = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool TriggerCsvExportAddTimestamp(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_CsvExportAddTimestamp = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Enables the reservation request in Sync; reservations are off by default.
        /// </summary>
        private bool TriggerIncludeReservations(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_IncludeReservations = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Enables the event request in Sync; events are on by default.
        /// </summary>
        private bool TriggerIncludeEvents(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_IncludeEvents = Convert.ToBoolean(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string. Like URL and password, the user is
        /// only read when the wrapper is created.
        /// </summary>
        private bool TriggerUser(object Value, ref String ErrorMessage)
        {
            bool SetSuccessfull = false;

            try
            {
                _Property_User = Convert.ToString(Value);
                SetSuccessfull = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return SetSuccessfull;
        }

        private bool SetDynamicSharedProperties(FidelioRoomInfoMappingList newList)
        {
            bool SetSuccessfull = true;

            return SetSuccessfull;
        }

        #region SPFunctions

        /// <summary>
        /// Acts only on boolean input and only on a real change of state: off→on queues
        /// InitFidelioRoomInfo, on→off queues CleanUp. Repeating the current value only reassigns
        /// the flag.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool driverOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (driverOnOff == true && _DriverActivated == false)
                {
                    Task.Factory.StartNew(() => { InitFidelioRoomInfo(); });
                }
                else if (driverOnOff == false && _DriverActivated == true)
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }
                // Set after the task is queued, so a second value arriving immediately compares
                // against the new state and does not queue a duplicate start or stop.
                _DriverActivated = driverOnOff;
            }
        }

        /// <summary>
        /// The value itself is ignored; any write triggers a sync. It runs on the caller's thread
        /// and can overlap a timer tick, since nothing here serialises the two.
        /// </summary>
        private void SPHandler_SyncNow(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated) return;

            Sync();            
        }

        /// <summary>
        /// Fetches events and reservations as enabled, builds CSV text for each successful request,
        /// and sends the concatenation to the Calendar output. A failed request logs request,
        /// response and error text to the debug output and trace, and contributes an empty string.
        /// </summary>
        private void Sync()
        {
            PrintMessageToDebugSp("Start Sync:");

            if(_fidelioRoomInfo == null)
            {
                PrintMessageToDebugSp("_fidelioRoomInfo is null.", true);
                return;
            }

            List<FidelioRoomInfoEvent> events;
            List<FidelioRoomInfoReservation> reservations;

            string errorCode;
            string httpRespone;
            string httpRequest;
            HttpStatusCode httpCode;

            // Both strings start empty, so disabling or failing one part still sends the other.
            // With both off, an empty calendar is sent.
            string calendarEventsString = string.Empty;            
            string calendarReservationsString = string.Empty;

            if (_Property_IncludeEvents)
            {
                if (_fidelioRoomInfo.GetEvents(_Property_Period, out events, out httpRequest, out httpRespone, out errorCode, out httpCode))
                {
                    PrintMessageToDebugSp("Event sync done.");
                    calendarEventsString = PrepareEvents(events);

                    _spOutResponse.SendValue(httpRespone);
                }
                else
                {
                    PrintMessageToDebugSp("Error syncing events. Request was: " + httpRequest + "\r\nResponse was: " + httpRespone + "\r\nError was: " + errorCode, true);
                }
            }

            if (_Property_IncludeReservations)
            {
                if (_fidelioRoomInfo.GetReservations(_Property_Period, out reservations, out httpRequest, out httpRespone, out errorCode, out httpCode))
                {
                    PrintMessageToDebugSp("Reservations sync done.");
                    calendarReservationsString = PrepareReservations(reservations);

                    _spOutResponse.SendValue(httpRespone);
                }
                else
                {
                    PrintMessageToDebugSp("Error syncing events. Request was: " + httpRequest + "\r\nResponse was: " + httpRespone + "\r\nError was: " + errorCode, true);
                }
            }



            // Events come first and reservations second; each line already ends in CRLF, so no
            // separator is needed.
            _spOutCalendar.SendValue(calendarEventsString + calendarReservationsString);
        }

        /// <summary>
        /// Builds one CSV line per event with fields summary;description;start;end;output
        /// name;event ID plus "_" plus output name, and also writes the whole text to
        /// fidelioRoomInfoCalendarEvents.csv. Events whose dates do not parse or whose processing
        /// throws are skipped with a debug message.
        /// </summary>
        private string PrepareEvents(List<FidelioRoomInfoEvent> events)
        {
            string csvString = string.Empty;


            CultureInfo responseCulture = CommonHelperFunctions.GetCultureInfo(_Property_ResponseCulture);

            foreach (var item in events)
            {
                try
                {
                    string calendarLine = string.Empty;

                    bool parsedTime = true;

                    DateTime eventStartDate;
                    // All four fields must parse. The &= chain still attempts every parse, so one
                    // failure marks the event unparseable without a short-circuit.
                    parsedTime &= DateTime.TryParse(item.EventStartDate, responseCulture, DateTimeStyles.None, out eventStartDate);
                    DateTime eventStartTime;
                    parsedTime &= DateTime.TryParse(item.EventStartTime, responseCulture, DateTimeStyles.None, out eventStartTime);
                    DateTime eventEndDate;
                    parsedTime &= DateTime.TryParse(item.EventEndDate, responseCulture, DateTimeStyles.None, out eventEndDate);
                    DateTime eventEndTime;
                    parsedTime &= DateTime.TryParse(item.EventEndTime, responseCulture, DateTimeStyles.None, out eventEndTime);

                    if (parsedTime)
                    {
                        // The date comes from the date field and the time of day from the time
                        // field. For example, a start time string of 09:30:00 sets hour 9, minute
                        // 30, second 0 on the start date; any date part in the time string is
                        // dropped.
                        DateTime startDate = new DateTime(eventStartDate.Year, eventStartDate.Month, eventStartDate.Day, eventStartTime.Hour, eventStartTime.Minute, eventStartTime.Second);
                        DateTime endDate = new DateTime(eventEndDate.Year, eventEndDate.Month, eventEndDate.Day, eventEndTime.Hour, eventEndTime.Minute, eventEndTime.Second);

                        string summary = item.EventName + " - " + item.EventInfoBoard;

                        // Segments are joined by the literal token _newline_ rather than a line
                        // break, keeping each event on one CSV line. The timestamp segment is last
                        // and has no trailing token.
                        string description = string.Empty;

                        if (_Property_CsvExportAddEventInfoBoard)
                        {
                            description += "Info = " + item.EventInfoBoard + "_newline_";
                        }

                        if (_Property_CsvExportAddEventId)
                        {
                            description += "EvenId = " + item.EventId + "_newline_";
                        }

                        if (_Property_CsvExportAddPax)
                        {
                            description += "Pax = " + item.EventPax + "_newline_";
                        }

                        if (_Property_CsvExportAddProfileName)
                        {
                            description += "Profilename = " + item.EventProfileName + "_newline_";
                        }

                        if (_Property_CsvExportAddStatus)
                        {
                            description += "Status = " + item.EventStatus + "_newline_";
                        }

                        if (_Property_CsvExportAddRoomId)
                        {
                            description += "RoomId = " + item.EventRoomID + "_newline_";
                        }

                        if (_Property_CsvExportAddTimestamp)
                        {
                            description += "Timestamp = " + item.TimeStamp;
                        }

                        // The event name is passed so it can be appended to the output name when
                        // that option is on.
                        string outputName = GetOutputName(item.EventRoomID, item.EventName);

                        // Start and end use DateTime.ToString() with the current thread culture,
                        // not the response culture. The last field joins event ID and output name,
                        // e.g. ID 42 and output Hall gives 42_Hall.
                        calendarLine = summary + ";" + description + ";" + startDate.ToString() + ";" + endDate.ToString() + ";" + outputName + ";" + item.EventId + "_" + outputName;
                        csvString += calendarLine + "\r\n";
                    }
                    else
                    {
                        PrintMessageToDebugSp("Could not parse start/end date/time of event with id " + item.EventId);
                    }
                }
                catch(Exception ex)
                {
                    PrintMessageToDebugSp("Error preparing event for send to calendar. EventId=" + item.EventId + " RoomId=" + item.EventRoomID, true);
                }
            }

            // The file is overwritten on each sync. Any IO error is swallowed, so the returned CSV
            // text is still published even if writing failed.
            try
            {
                string path = PathDef.CommonAppDataExportPath;

                if (csvString != null)
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // The path is built with a backslash separator, so the file lands directly
                    // inside the export folder on Windows.
                    File.WriteAllText(path + @"\fidelioRoomInfoCalendarEvents.csv", csvString);
                }
            }
            catch
            {
                //ignore
            }
            return csvString;
        }

        /// <summary>
        /// Same output format as PrepareEvents, but for guest reservations, written to
        /// fidelioRoomInfoCalendarReservations.csv. Reservations carry only arrival and departure
        /// dates, so the times come from the check-in and check-out hour properties.
        /// </summary>
        private string PrepareReservations(List<FidelioRoomInfoReservation> reservations)
        {
            string csvString = string.Empty;

            CultureInfo responseCulture = CommonHelperFunctions.GetCultureInfo(_Property_ResponseCulture);

            foreach (var item in reservations)
            {
                try
                {
                    string calendarLine = string.Empty;

                    bool parsedTime = true;

                    DateTime eventStartDate;
                    // Only the date parts of arrival and departure are used; any time in these
                    // strings is discarded below.
                    parsedTime &= DateTime.TryParse(item.GuestArrival, responseCulture, DateTimeStyles.None, out eventStartDate);
                    DateTime eventEndDate;
                    parsedTime &= DateTime.TryParse(item.GuestDeparture, responseCulture, DateTimeStyles.None, out eventEndDate);

                    if (parsedTime)
                    {
                        // With defaults, an arrival date gives a 16:00 start and a departure date
                        // gives an 11:00 end. An hour outside 0–23 throws here and the item is
                        // skipped by the catch below.
                        DateTime startDate = new DateTime(eventStartDate.Year, eventStartDate.Month, eventStartDate.Day, _Property_CheckInTime, 0, 0);
                        DateTime endDate = new DateTime(eventEndDate.Year, eventEndDate.Month, eventEndDate.Day, _Property_CheckOutTime, 0, 0);

                        string summary = item.GuestName + ", " + item.GuestFirstname;

                        string description = string.Empty;
                        // Unlike the event description, every segment here is always included;
                        // none of the CsvExportAdd flags applies.
                        description += "Guest = " + item.GuestFirstname + " " + item.GuestName + " _newline_";
                        description += "Reservation number = " + item.ReservationNumber + "_newline_";
                        description += "Comment1 = " + item.ReservationComment1 + "_newline_";
                        description += "Comment2 = " + item.ReservationComment2 + "_newline_";
                        description += "Notes = " + item.Notes + "_newline_";

                        // No event name is passed, so the AppendEventName option never changes
                        // reservation output names.
                        string outputName = GetOutputName(item.RoomNumber);

                        calendarLine = summary + ";" + description + ";" + startDate.ToString() + ";" + endDate.ToString() + ";" + outputName + ";" + item.ReservationNumber + "_" + outputName;
                        csvString += calendarLine + "\r\n";
                    }
                    else
                    {
                        PrintMessageToDebugSp("Could not parse start/end date of reservation with id " + item.ReservationNumber);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Error preparing reservation for send to calendar. EventId=" + item.ReservationNumber + " RoomId=" + item.RoomNumber, true);
                }
            }

            try
            {
                string path = PathDef.CommonAppDataExportPath;

                if (csvString != null)
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    File.WriteAllText(path + @"\fidelioRoomInfoCalendarReservations.csv", csvString);
                }
            }
            catch
            {
                //ignore
            }
            return csvString;
        }

        /// <summary>
        /// Returns the CalendarOutputBaseName of the first mapping whose Name equals the room ID,
        /// ignoring case. Without a match the raw room ID is used, and null becomes an empty
        /// string. Example: room "a12 " with mapping Name "A12" and base "Hall", event "Gala" and
        /// the append option on gives "Hall_Gala".
        /// </summary>
        private string GetOutputName(string eventRoomID, string eventName = null)
        {
            string outputName = eventRoomID ?? string.Empty;

            foreach (var item in _Property_Mappings.Values)
            {
                // Only the room ID side is trimmed; a mapping Name with surrounding spaces never
                // matches. A mapping with a null Name would throw here and abort the current item.
                if (item.Name.ToLower().Equals((eventRoomID ?? string.Empty).ToLower().Trim()))
                {
                    outputName = item.CalendarOutputBaseName;
                    break;
                }
            }

            // Appended after the lookup, so it also applies when no mapping matched, e.g. room
            // "B7" and event "Gala" give "B7_Gala".
            if (eventName != null && _Property_AppendEventNameToCalendarOutputName)
            {
                outputName += "_" + eventName;
            }

            return outputName;
        }

        /// <summary>
        /// Starts polling: it clears the stop flag, builds a new wrapper from the current URL, user
        /// and password, syncs once, and starts the timer unless CleanUp ran meanwhile. Exceptions
        /// are reported to the debug output and the trace, leaving no timer running.
        /// </summary>
        private void InitFidelioRoomInfo()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int triggerStartTime = Environment.TickCount;

            // Cleared first so that only a CleanUp arriving after this point can stop the timer
            // from being started below.
            _StopRequested = false;

            try
            {
                PrintMessageToDebugSp("Start Init.", true);

                _fidelioRoomInfo = new FidelioRoomInfoWrapper(_Property_Url, 10000, _Property_User, _Property_Password);


                // The first sync runs right away on this task instead of waiting a full interval
                // for the first timer tick.
                Sync();

                if (!_StopRequested)
                {
                    StartUpdateTimer();
                }


                PrintMessageToDebugSp("Init done.");
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing Fidelio Room Info: " + ex.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - triggerStartTime));
        }


        /// <summary>
        /// Replaces any existing timer so that at most one is active, then creates a repeating
        /// System.Timers.Timer. The interval in minutes is converted to milliseconds: 10 becomes 10
        /// × 1000 × 60 = 600000.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                StopUpdateTimer();
            }

            if (_Property_Interval > 0)
            {
                _UpdateTimer = new System.Timers.Timer();
                _UpdateTimer.Interval = _Property_Interval * 1000d * 60d;
                _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
                _UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Waits in 10 ms steps until no tick is in progress, then detaches the handler, stops,
        /// disposes and clears the timer. It blocks the calling thread for as long as a running
        /// Sync takes.
        /// </summary>
        private void StopUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                while (_UpdateTimerRunning)
                {
                    Thread.Sleep(10);
                }

                _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It marks itself busy for StopUpdateTimer and syncs only
        /// inside the hour window, which is tested against the local clock on every tick.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _UpdateTimerRunning = true;

            int currentHour = DateTime.Now.Hour;
            int syncStart = _Property_Start;
            int syncEnd = _Property_End;

            // Normal window: start 4 and end 20 sync at hours 4 to 19.
            if (_Property_Start < _Property_End)
            {
                if (currentHour >= syncStart && currentHour < syncEnd)
                {
                    Sync();
                }
            }
            else if (_Property_Start > _Property_End)
            {
                if (currentHour >= syncStart || currentHour < syncEnd)
                {
                    Sync();
                }
            }
            else
            {
                Sync();
            }

            // Cleared after Sync returns. If Sync throws, this line is skipped and the flag stays
            // set.
            _UpdateTimerRunning = false;
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Every message goes to the Debug output when it exists. With traceLog set it is also
        /// written to the trace at error level, prefixed so its source can be found in the log.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false)
        {
            string debugMessage = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(debugMessage);
            }

            if (traceLog)
            {
                SimpleTrace.Error("Fidelio Room Info: " + message);
            }
        }

        #endregion

        private void FillChannelMap()
        {

        }

        /// <summary>
        /// Always reports this component as a connection.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Fixed license value reported for this component.
        /// </summary>
        public override int GetComponentLicenseValue()
        {
            return 3000;
        }
    }
}
