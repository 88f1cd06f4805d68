/*
 * Drives an installation's scheduled output values from a list of calendar appointments. The list
 * is loaded from a config store and can be changed through the editor shared property, CSV or XML
 * imports, backup files and an external import event; every change is stored, echoed to the editor
 * and rescanned. RecheckAppointments looks for the earliest next start or end among the plain
 * appointments and among clones shifted by each output's start and end offsets, starts or stops
 * directly any occurrence already due, and arms a timer for that instant. When the timer fires,
 * CommonAppointmentEventTimer_Elapsed runs the due ends before the due starts, sending EndValue or
 * StartValue on the output's main property (or the offset values on its "_offset" property), then
 * schedules the next event. A second timer rescans at every full hour, and global and per-output
 * lock and disable flags, persisted as runtime values by output name, gate the sending of output
 * values.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;

using Sydefen.Definitions.Calendar;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ConfigDBManager;

namespace Sydefen.ComponentProvider.Components.Calendar
{
    /// <summary>
    /// Holds the appointment list and all run-time scheduling state for one calendar. The
    /// IDataConfigAccess members at the end connect the persistent store that keeps the appointment
    /// list between runs.
    /// </summary>
    public class CalendarComponent : SydefenComponent, IDataConfigAccess
    {
        #region Members

        #region Component DynamicProperties

        /// <summary>
        /// Each dynamic property reads and writes the component's property store under a string
        /// key. The keys must match those registered in InitStaticProperties and dispatched in
        /// TriggerValue. The getters cast without checking, so a stored value of another type
        /// throws InvalidCastException.
        /// </summary>
        public CalendarOutputList _Property_Outputs
        {
            get { return (CalendarOutputList)this.GetValue("CalendarOutputs"); }
            set { this.SetValue("CalendarOutputs", value); }
        }

        /// <summary>
        /// When true, the startup pass and the disable/enable handlers also send each output's
        /// current or idle state. An output's own SendState can still opt it out (see
        /// PerformStartupTasks, OutputHasToBeProcessed and DisableTriggerOutput).
        /// </summary>
        public bool _Property_SendStateAtStartup
        {
            get { return (Boolean)this.GetValue("SendStateAtStartup"); }
            set { this.SetValue("SendStateAtStartup", value); }
        }
        
        /// <summary>
        /// Read by ImportCsvAppointments. When false, appointments from an earlier CSV import that
        /// are missing from the new text are carried over; when true they are dropped.
        /// </summary>
        public bool _Property_DeleteNonexistingAppointmentsOnCsvImport
        {
            get { return (Boolean)this.GetValue("DeleteNonexistingAppointmentsOnCsvImport"); }
            set { this.SetValue("DeleteNonexistingAppointmentsOnCsvImport", value); }
        }

        /// <summary>
        /// Read by ImportCsvAppointments. When true, a CSV row whose output column names no
        /// configured output is skipped instead of being imported without an output.
        /// </summary>
        public bool _Property_ImportOnlyAppointmentsWithKnownOutputs
        {
            get { return (Boolean)this.GetValue("ImportOnlyAppointmentsWithKnownOutputs"); }
            set { this.SetValue("ImportOnlyAppointmentsWithKnownOutputs", value); }
        }

        /// <summary>
        /// When true, each change applied through SPHandler_Editor ends with
        /// ExportAppointmentsToSP, which pushes the whole list as XML on the ExportXml property.
        /// </summary>
        public bool _Property_TriggerXmlExportOnChange
        {
            get { return (Boolean)this.GetValue("TriggerXmlExportOnChange"); }
            set { this.SetValue("TriggerXmlExportOnChange", value); }
        }

        /// <summary>
        /// Layout for the combined info text built in UpdateAppointmentInfos: a DateTime format
        /// string, a semicolon, then a tail in which %s becomes the subject and %d the description.
        /// An empty value, or one whose first semicolon is at position zero or missing, keeps the
        /// built-in layout.
        /// </summary>
        public string _Property_CombinedInfoFormat
        {
            get
            {
                return (String)this.GetValue("CombinedInfoFormat");
            }
            set { this.SetValue("CombinedInfoFormat", value); }
        }

        /// <summary>
        /// Account settings handed to the import singleton by SPHandler_ExchangeImport after the
        /// current output list has been attached to them.
        /// </summary>
        public ExchangeAccount ExchangeAcc
        {
            get
            {
                return (ExchangeAccount)this.GetValue("ExchangeAcc");
            }
            set { this.SetValue("ExchangeAcc", value); }
        }

        #endregion

        #region RT Variables

        /// <summary>
        /// Appointments keyed by name; the code tests with Contains(name) and reads with the name
        /// indexer. Most readers hold lockAppointmentList. Several import paths replace the
        /// reference rather than editing the list, so code should read the field again instead of
        /// keeping an old reference.
        /// </summary>
        public CalendarAppointmentList _Appointments = new CalendarAppointmentList();
        /// <summary>
        /// Guards _Appointments. Where both are held, it is taken after lockOutputList.
        /// </summary>
        private object lockAppointmentList = new object();

        /// <summary>
        /// True while PerformStartupTasks runs. OutputHasToBeProcessed suppresses sends while it is
        /// set unless SendStateAtStartup or the forced startup flag is on. It starts as true, so
        /// processing before the first startup pass follows the same rule.
        /// </summary>
        private bool _StartUpIndicationFlag = true;

        /// <summary>
        /// IDs of outputs whose main property has not received a value since the last startup pass.
        /// PerformStartupTasks adds every output, and OutputHasToBeProcessed removes an ID when a
        /// send goes ahead. Whatever is left after the startup recheck receives its idle EndValue.
        /// </summary>
        private List<Guid> _OutputsNotTriggeredYet = new List<Guid>();
        /// <summary>
        /// Same bookkeeping for the outputs' "_offset" properties, emptied the same way and used by
        /// the second idle-send loop in PerformStartupTasks.
        /// </summary>
        private List<Guid> _OffsetOutputsNotTriggeredYet = new List<Guid>();
        /// <summary>
        /// Serializes PerformAppointmentStartTask and PerformAppointmentEndTask, so sends from the
        /// event timer, the hourly timer and the input handlers do not interleave. The running-list
        /// locks are always taken inside it.
        /// </summary>
        private object lockOuputSpUpdateList = new object();
        private Dictionary<SharedPropertyID, Object> _OutputValuesToSendToSP = new Dictionary<SharedPropertyID, Object>();

        private object lockOutputList = new object();

        /// <summary>
        /// Global lock, set through the property named "Disable". It suppresses sends and forces
        /// every output's "_DisableState" to report true, but resends nothing, so outputs keep
        /// their current values.
        /// </summary>
        private bool _Locked = false;
        /// <summary>
        /// Global disable, set through the property named "DisableNew". Unlike the lock, switching
        /// it on drives each output to its end value, and switching it off resends each output's
        /// current state (see SPHandler_Disable).
        /// </summary>
        private bool _Disabled = false;

        /// <summary>
        /// The instant the common timer was last armed for. The elapsed handler compares the clock
        /// with it and re-arms itself if it fires too early.
        /// </summary>
        private DateTime _NextEventTimestamp = DateTime.MinValue; //Zeitpunkt des nächsten Events
        /// <summary>
        /// Guards the four "next" lists. RecheckAppointments holds it while replacing them and the
        /// elapsed handler holds it while executing them, so a recheck cannot swap a list that is
        /// being run.
        /// </summary>
        private object lockEventLists = new object();
        /// <summary>
        /// Filled only by RecheckAppointments, with the occurrences whose start time equals the
        /// next event; AppointmentInfo keeps the occurrence's own start and end for the info
        /// properties.
        /// </summary>
        private List<AppointmentInfo> _NextAppointmentsToStart = new List<AppointmentInfo>(); //Appointments die beim nächsten Event gestartet werden müssen
        private List<ExtendedAppointment> _NextAppointmentsToStop = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestoppt werden müssen
        /// <summary>
        /// An entry means the start task has run for that occurrence name, whether or not a value
        /// was actually sent, and the end task has not run yet. The stop searches walk these keys.
        /// </summary>
        private Dictionary<string, ExtendedAppointment> _AppointmentsRunning = new Dictionary<string, ExtendedAppointment>(); //AppointmentsRunning <Name, Appointment>
        /// <summary>
        /// Guards _AppointmentsRunning; taken inside lockOuputSpUpdateList by the start and end
        /// tasks.
        /// </summary>
        private object lockRunningList = new object();

        private Dictionary<string, Guid> _AppointmentOutputsList = new Dictionary<string, Guid>();

        /// <summary>
        /// Fires at each full hour to rescan the appointments. It is created in InitCalendar, and
        /// its interval is set by RecheckAppointments when fullReset is true.
        /// </summary>
        private System.Timers.Timer _AppointmentsRecheckTimer = null;
        /// <summary>
        /// Timer armed by RecheckAppointments for the next start or end instant. Its handler stops
        /// it before running the due lists.
        /// </summary>
        private System.Timers.Timer _CommonAppointmentTimer = null;

        /// <summary>
        /// Offset counterparts of the lists above. They hold occurrences of clones shifted by the
        /// output's start and end offsets, and their values go to the output's "_offset" property.
        /// </summary>
        private List<ExtendedAppointment> _NextOffsetAppointmentsToStart = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestartet werden müssen
        private List<ExtendedAppointment> _NextOffsetAppointmentsToStop = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestoppt werden müssen
        private Dictionary<string, ExtendedAppointment> _OffsetAppointmentsRunning = new Dictionary<string, ExtendedAppointment>(); //AppointmentsRunning <Name, Appointment>
        /// <summary>
        /// Guards _OffsetAppointmentsRunning; taken inside lockOuputSpUpdateList.
        /// </summary>
        private object lockOffsetRunningList = new object();

        #region InternalDebugVariables
        /// <summary>
        /// Set through the Debug and Verbose inputs. Rechecks triggered by events pass it as
        /// printDebug, so the detailed schedule dump is written only while it is on.
        /// </summary>
        private bool _ExtendedDebugMessages = false;
        /// <summary>
        /// Set by SPHandler_StartUpTask so the next PerformStartupTasks sends states even when
        /// SendStateAtStartup is off. It is cleared inside that pass once used.
        /// </summary>
        private bool _tempForceGlobalSendStateAtStartup = false;
        #endregion
        #endregion

        #region ShareProperties
        /// <summary>
        /// Two-way editor property. It receives CalendarToEditorData from the editor and sends back
        /// the current outputs and appointments from SendDataToEditor.
        /// </summary>
        public SharedProperty _SPInOutCalendarEditor;
        public SharedProperty _SPInLock;
        public SharedProperty _SPInDisable;
        public SharedProperty _SPOutLockState;
        public SharedProperty _SPOutDisableState;
        public SharedProperty _SPInOutDebug;
        public SharedProperty _SPInVerboseDebug;
        public SharedProperty _SPInExport;
        public SharedProperty _SPInImport;
        public SharedProperty _SPInImportCsv;
        public SharedProperty _SPInImportCsvFile;
        public SharedProperty _SPInExportXml;
        public SharedProperty _SPOutExportXml;
        public SharedProperty _SPInImportXml;
        public SharedProperty _SPInDeleteAppointments;
        public SharedProperty _SPOutExchangeImportRunning;

        #endregion

        #region DataBaseAccess

        /// <summary>
        /// Store for the persistent appointment list. It is set by ConnectToRTConfigDataStore and
        /// stays null until then.
        /// </summary>
        ConfigDbAccessManager _RTConfigValues = null;
        #endregion 
        #endregion

        #region Methods

        #region Component Related Overrides
        
        /// <summary>
        /// Registers the configurable properties with their defaults and the fixed shared
        /// properties. The string keys used here are also used by the property accessors and the
        /// TriggerValue switch, so a renamed key has to be changed in all three places.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("ExchangeAcc", typeof(ExchangeAccount), (ushort)PropertyAttributes.General, new ExchangeAccount());
            this.AddProperty("CalendarOutputs", typeof(CalendarOutputList), (ushort)PropertyAttributes.RT, new CalendarOutputList());

            this.AddProperty("SendStateAtStartup",                       typeof(Boolean), (ushort)PropertyAttributes.General, false);
            this.AddProperty("DeleteNonexistingAppointmentsOnCsvImport", typeof(Boolean), (ushort)PropertyAttributes.General, false);
            this.AddProperty("ImportOnlyAppointmentsWithKnownOutputs",   typeof(Boolean), (ushort)PropertyAttributes.General, false);
            this.AddProperty("CombinedInfoFormat",                       typeof(string), (ushort)PropertyAttributes.General, "");
            this.AddProperty("TriggerXmlExportOnChange",                 typeof(Boolean), (ushort)PropertyAttributes.General, false);

            // Handed to ExchangeAppointmentImport together with the account when an import is
            // triggered.
            _SPOutExchangeImportRunning = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SPOutExchangeImportRunning", typeof(Boolean), null, true);

            this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "SpInTriggerExchangeImport", null, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_ExchangeImport, null, true, false);
            
            _SPInOutCalendarEditor = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), "CalendarEditor",     typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, this.SPHandler_Editor, null, true, false);
            // The property named "Disable" goes to the global lock handler and "DisableNew" to the
            // global disable handler, so outside names and internal terms differ.
            _SPInLock = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),              "Disable",       null, new Type[] { typeof(bool) }, this.SPHandler_Lock, null, true, false);
            _SPInDisable = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),           "DisableNew",    null, new Type[] { typeof(bool) }, this.SPHandler_Disable, null, true, false);
            // "Debug" takes a bool that switches extended messages and also carries the outgoing
            // text from SendDebugString and the import handlers. "Verbose" goes to the same
            // handler.
            _SPInOutDebug = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),           "Debug",      typeof(String), new Type[] { typeof(bool) }, this.SPHandler_DebugVerbose, null, true, false);
            _SPInVerboseDebug = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),       "Verbose",    new Type[] { typeof(bool) }, this.SPHandler_DebugVerbose, null, true, false);
            // Export and Import take a byte store number, which getBackupFileName turns into a
            // backup file path.
            _SPInExport = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),            "Export",     new Type[] { typeof(byte) }, this.SPHandler_Export, null, true, false);

            // A value here reruns the whole start-of-run sequence with start states forced on (see
            // SPHandler_StartUpTask).
            this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),                          "SpInStartUpTask", new Type[] { typeof(bool) }, this.SPHandler_StartUpTask, null, true, false);
            
            _SPInImport = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),            "Import",     new Type[] { typeof(byte) }, this.SPHandler_Import, null, true, false);
            _SPInImportCsv = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),         "ImportCsv",  new Type[] { typeof(String) }, this.SPHandler_ImportCsv, null, true, false);
            _SPInImportCsvFile = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),     "ImportCsvFile", new Type[] { typeof(String) }, this.SPHandler_ImportCsvFile, null, true, false);
            // On a true value, empties the appointment list (see SPHandler_DeleteAppointments).
            _SPInDeleteAppointments = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),"ClearAllAppointments",  new Type[] { typeof(Object) }, this.SPHandler_DeleteAppointments, null, true, false);
            

            _SPOutLockState = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),        "StateDisable",  typeof(bool), null, true);
            _SPOutDisableState = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),     "DisableState", typeof(bool), null, true);
           
            // ExportXmlTrigger pushes the current list as XML on ExportXml. ImportXml accepts the
            // same XML back.
            _SPInExportXml = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),         "ExportXmlTrigger",  new Type[] { typeof(Object) }, this.SPHandler_ExportXmlTrigger, null, true, false);
            _SPOutExportXml = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),        "ExportXml",  typeof(String), null, true);
            _SPInImportXml = this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),         "ImportXml",  new Type[] { typeof(String) }, this.SPHandler_ImportXml, null, true, false);

        }

        /// <summary>
        /// Creates, for every configured output, its main property named after the output, plus
        /// lock, disable, visibility, offset, subject, output-name and current/next info
        /// properties. GetAdditionalInfo, the handlers' Replace calls and the lookups in the start
        /// and end tasks rebuild these names from the same suffixes, so the suffixes must stay
        /// identical in all of them.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                // AfterLoad looks this main property up by the output's name and copies its SPID
                // onto the output. The start and end tasks then find it through GetSPID.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.Name, output.GetTypeSending(), output.GetTypeReceiving(), null, null, false, false);

                // "_disable" is the per-output lock (SPHandler_OutputLock), and
                // "_disableWithTrigger" is the per-output disable that also resends values
                // (SPHandler_OutputDisable). Each has a matching state property that is sent only.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_disable", null, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_OutputLock, null, false, true);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_DisableState", typeof(bool), null, null, null, false, false);

                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_disableWithTrigger", null, new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_OutputDisable, null, false, true);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_disableWithTriggerState", typeof(bool), null, null, null, false, false);

                // Receives the offset start and end values when an occurrence shifted by this
                // output's offsets starts or ends.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_offset", typeof(DataPointValue), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_subject", typeof(string), null, null, null, false, false);
                // Start and end offsets can be set from outside: their handlers store the value,
                // persist it and reschedule. SendValuesAfterAllComponentsAreTurnedOn reports the
                // current values back on the same properties.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_startOffset", Sydefen.Definitions.Calendar.CalendarSPTypes.OffsetTypeSending, Sydefen.Definitions.Calendar.CalendarSPTypes.OffsetTypeReceiving, SPHandler_OutputStartOffset, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_endOffset", Sydefen.Definitions.Calendar.CalendarSPTypes.OffsetTypeSending, Sydefen.Definitions.Calendar.CalendarSPTypes.OffsetTypeReceiving, SPHandler_OutputEndOffset, null, false, false);

                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_VisibleWithTrigger", null,
                        new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_OutputVisible, null, false, true); //Sichtbarkeit von NF.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_VisibleWithTriggerState",
                        typeof(bool), null, null, null, false, false); //Sichtbarkeit

                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), output.GetName() + "_outputName", typeof(string), null, null, null, false, false);

                // Ten info properties per output: subject, description, start, end and combined
                // text, once for the running occurrence and once for the next one. Their names
                // come from HelperFunctions.GetAppointmentInfoSpName so that
                // UpdateAppointmentInfos and PerformAppointmentEndTask can rebuild them.
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"), typeof(string), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"), typeof(string), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"), typeof(DateTime), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"), typeof(DateTime), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"), typeof(string), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoSubject"), typeof(string), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoDescription"), typeof(string), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoStart"), typeof(DateTime), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoEnd"), typeof(DateTime), null, null, null, false, false);
                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderNext", "_AppointmentInfoCombined"), typeof(string), null, null, null, false, false);
            }
        }

        private void SendOutputVisibleState()
        {
            try
            {
                foreach (CalendarOutput output in this._Property_Outputs.Values)
                {
                    SharedProperty spVisible = this.GetSharedPropertyByInternalName(output.GetName() + "_VisibleWithTriggerState");
                    if (spVisible != null)
                    {
                        spVisible.SendValue(output.AppointmentVisible);
                    }
                }
            }
            catch (Exception ex) { SimpleTrace.DebugError(ex.ToString()); }
        }

        /// <summary>
        /// Links each output to its main property, then restores the appointment list from the
        /// config store and the per-output and global flags from the runtime values. Runtime values
        /// are matched to outputs by name, so they are loaded after the outputs are in place.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            //Store Output IDs to SPs
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                // Despite the variable name, this is the main output property, looked up by the
                // output's name.
                SharedProperty spOffset = this.SharedProperties.GetSharedPropertyByInternalName(output.Name);
                if (spOffset != null)
                {
                    output.SPID = spOffset.SPID;
                }
            }

            AppointmentsLoad();

            RuntimeValuesLoad();
        }

        /// <summary>
        /// Leaving simulation and disposing both stop the timers and drop the run-time lists
        /// through CleanUp.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();

            this.CleanUp();
        }
        
        public override void Dispose()
        {
            base.Dispose();

            this.CleanUp();
        }

        /// <summary>
        /// Unhooks, stops and disposes both timers, then drops the running and next lists.
        /// SendValuesAfterAllComponentsAreTurnedOn creates new timers and lists, and must run
        /// before scheduling resumes.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // Environment.TickCount gives milliseconds since system start; the difference taken at
            // the end is the time CleanUp took.
            Int32 startTime = Environment.TickCount;

            try
            {
                if (_CommonAppointmentTimer != null)
                {
                    // The handler is unhooked first, so later ticks of this timer no longer reach
                    // CommonAppointmentEventTimer_Elapsed.
                    _CommonAppointmentTimer.Elapsed -= CommonAppointmentEventTimer_Elapsed;
                    _CommonAppointmentTimer.Stop();
                    _CommonAppointmentTimer.Dispose();
                }  
                if (_AppointmentsRecheckTimer != null)
                {
                    _AppointmentsRecheckTimer.Elapsed -= _AppointmentsRecheckTimer_Elapsed;
                    _AppointmentsRecheckTimer.Stop();
                    _AppointmentsRecheckTimer.Dispose();
                }

                // Set to null rather than cleared; the next start-of-run sequence assigns new
                // instances.
                _AppointmentsRunning = null;
                _NextAppointmentsToStart = null;
                _NextAppointmentsToStop = null;

                _OffsetAppointmentsRunning = null;
                _NextOffsetAppointmentsToStart = null;
                _NextOffsetAppointmentsToStop = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - startTime));
        }
       
        /// <summary>
        /// Builds a display name from an internal property name. It recognises the suffixes created
        /// in InitDynamicProperties and replaces each with a localized text from PDRes, then copies
        /// the result onto the property itself. Example: "Heating_disable" becomes "Heating"
        /// followed by the Calendar.SPSuffix_Lock text.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Both arguments are required; otherwise spinf is left untouched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                string suffix = "";
                // The tests are case-sensitive EndsWith, so "_DisableState" and
                // "_disableWithTriggerState", or "_VisibleWithTrigger" and
                // "_VisibleWithTriggerState", never match one another. A name ending in
                // "StateDisable" keeps whatever display name spinf already had.
                if (spName.EndsWith("_disable"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_Lock");
                    // LastIndexOf cuts only the final suffix, so an output name that itself
                    // contains the text survives: "A_disable_disable" becomes "A_disable" plus the
                    // suffix text.
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_disable")) + suffix;
                }
                else if (spName.EndsWith("_DisableState"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_LockState");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_DisableState")) + suffix;
                }
                else if (spName.EndsWith("_disableWithTrigger"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_Disable");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_disableWithTrigger")) + suffix;
                }
                else if (spName.EndsWith("_disableWithTriggerState"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_DisableState");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_disableWithTriggerState")) + suffix;
                }
                else if (spName.EndsWith("_offset"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_OffsetOutput");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_offset")) + suffix;
                }
                else if (spName.EndsWith("_subject"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_Subject");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_subject")) + suffix;
                }
                else if (spName.EndsWith("_startOffset"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_StartOffset");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_startOffset")) + suffix;
                }
                else if (spName.EndsWith("_endOffset"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_EndOffset");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_endOffset")) + suffix;
                }
                else if (spName.EndsWith("_VisibleWithTrigger"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_Visible");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_VisibleWithTrigger")) + suffix;
                }
                else if (spName.EndsWith("_VisibleWithTriggerState"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_Visible_State");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_VisibleWithTriggerState")) + suffix;
                }
                else if (spName.EndsWith("_outputName"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_OutputName");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_outputName")) + suffix;
                }
                else if (spName.EndsWith("StateDisable"))
                {
                    
                }
                else if (spName.EndsWith("_AppointmentInfoSubject"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoSubject");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_AppointmentInfoSubject")) + suffix;
                }
                else if (spName.EndsWith("_AppointmentInfoDescription"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoDescription");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_AppointmentInfoDescription")) + suffix;
                }
                else if (spName.EndsWith("_AppointmentInfoStart"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoStart");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_AppointmentInfoStart")) + suffix;
                }
                else if (spName.EndsWith("_AppointmentInfoEnd"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoEnd");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_AppointmentInfoEnd")) + suffix;
                }
                else if (spName.EndsWith("_AppointmentInfoCombined"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoCombined");
                    spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("_AppointmentInfoCombined")) + suffix;
                }
                else
                {
                    // Any name not matched above, such as the main property named after the
                    // output, gets the main-output suffix appended to the full name.
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_MainOutput");
                    spinf.DisplayName = spName + suffix;
                }
                // Info property names also contain a folder marker added by
                // GetAppointmentInfoSpName. A second pass replaces it with its localized text, so
                // the display name shows whether the value is for the current or the next
                // appointment.
                if (spName.Contains("_AppointmentInfoFolderCurrent"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoFolderCurrent");
                    spinf.DisplayName = spinf.DisplayName.Replace("_AppointmentInfoFolderCurrent", suffix);
                }
                else if (spName.Contains("_AppointmentInfoFolderNext"))
                {
                    suffix = Sydefen.Resources.PDRes.GetString("Calendar.SPSuffix_AppointmentInfoFolderNext");
                    spinf.DisplayName = spinf.DisplayName.Replace("_AppointmentInfoFolderNext", suffix);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError("Calendar - GetAditionalInfo() Exception: " + ex.Message);
            }

            // An empty result leaves the property's own DisplayName as it was.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();

        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        /// <summary>
        /// Start-of-run sequence. It empties the running and next lists, creates fresh timers, and
        /// runs PerformStartupTasks, which schedules and sends initial states. It then reports the
        /// global lock and disable states, each output's offsets, lock, disable, name and
        /// visibility, and finally the current/next info. SPHandler_StartUpTask calls it again on a
        /// worker thread to repeat the whole sequence.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // New dictionaries forget what was running, so the next recheck treats every
            // occurrence that is due now as a direct start.
            this._AppointmentsRunning = new Dictionary<string, ExtendedAppointment>();
            this._OffsetAppointmentsRunning = new Dictionary<string, ExtendedAppointment>();

            this._NextAppointmentsToStart = new List<AppointmentInfo>(); //Appointments die beim nächsten Event gestartet werden müssen
            this._NextAppointmentsToStop = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestoppt werden müssen
            
            this._NextOffsetAppointmentsToStart = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestartet werden müssen
            this._NextOffsetAppointmentsToStop = new List<ExtendedAppointment>(); //Appointments die beim nächsten Event gestoppt werden müssen

            // The timers must exist before PerformStartupTasks calls RecheckAppointments, which
            // stops, sets and starts them.
            InitCalendar();
            this.PerformStartupTasks();

            // Reported after the startup pass, so observers see the values restored by
            // RuntimeValuesLoad.
            this._SPOutLockState.SendValue(_Locked);
            this._SPOutDisableState.SendValue(_Disabled);
            SharedProperty sp;

            // Each per-output state property is echoed once; a missing property is skipped.
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_startOffset");
                if (sp != null) { sp.SendValue(output.AppointmentStartOffset); }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_endOffset");
                if (sp != null) { sp.SendValue(output.AppointmentEndOffset); }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_DisableState");
                if (sp != null) { sp.SendValue(output.Locked); }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_disableWithTriggerState");
                if (sp != null) { sp.SendValue(output.Disabled); }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_outputName");
                if (sp != null) { sp.SendValue(output.Name); }
                sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_VisibleWithTriggerState");
                if (sp != null) { sp.SendValue(output.AppointmentVisible); }
            }

            // Run last, so the info reflects the schedule that has just been set up.
            UpdateCurrentAndNextAppointmentsInfoPerOutput();
        }

        /// <summary>
        /// For each output, scans its normal, pattern and occurrence appointments for one running
        /// now and for the earliest next start, then publishes both through UpdateAppointmentInfos.
        /// An output with neither gets empty strings. It takes lockOutputList and then
        /// lockAppointmentList, the same order as the offset handlers, which reach
        /// lockAppointmentList through RecheckAppointments while holding lockOutputList.
        /// </summary>
        private void UpdateCurrentAndNextAppointmentsInfoPerOutput()
        {
            DateTime now = DateTime.Now;

            lock (lockOutputList)
            {
                try
                {
                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        ExtendedAppointment foundCurrentOccurance = null;
                        DateTime foundCurrentStart = DateTime.MaxValue;  
                        DateTime foundCurrentEnd = DateTime.MaxValue;

                        ExtendedAppointment foundNextOccurance = null;
                        DateTime foundTimeNextStart = DateTime.MaxValue;
                        DateTime foundTimeNextEnd = DateTime.MaxValue;

                        lock (lockAppointmentList)
                        {
                            try
                            {
                                foreach (CalendarAppointment calApp in _Appointments.Values)
                                {
                                    if (calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Normal
                                        || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Pattern
                                        || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Occurrence)
                                    {
                                        Guid outputId = calApp.Appointment.OutputId;

                                        if (outputId.Equals(output.ID))
                                        {
                                            ExtendedAppointment currentOccuranceTemp = null;
                                            DateTime currentStartTemp = DateTime.MaxValue;
                                            DateTime currentEndTemp = DateTime.MaxValue;
                                            bool isRunning = calApp.IsCurrentlyRunning(now, ref currentOccuranceTemp, ref currentStartTemp, ref currentEndTemp);

                                            // If several appointments of the output run at the
                                            // same time, the first one enumerated is shown in the
                                            // current folder.
                                            if (isRunning && foundCurrentOccurance == null)
                                            {
                                                foundCurrentOccurance = currentOccuranceTemp;
                                                foundCurrentStart = currentStartTemp;
                                                foundCurrentEnd = currentEndTemp;
                                                
                                            }



                                            ExtendedAppointment nextOccurance = null;
                                            DateTime timeNextStart = DateTime.MaxValue;
                                            DateTime timeNextEnd = DateTime.MaxValue;
                                            bool hasNextAppointment = calApp.HasNextStart(now, ref nextOccurance, ref timeNextStart, ref timeNextEnd);

                                            if (hasNextAppointment)
                                            {
                                                // Only a strictly earlier start replaces the
                                                // candidate, so on a tie the first one enumerated is
                                                // kept. Example: next starts at 10:00, 09:30 and
                                                // 09:30 leave the first 09:30 occurrence.
                                                if (foundNextOccurance == null || timeNextStart < foundTimeNextStart)
                                                {
                                                    foundNextOccurance = nextOccurance;
                                                    foundTimeNextStart = timeNextStart;
                                                    foundTimeNextEnd = timeNextEnd;
                                                }
                                            }
                                        }
                                    }
                                }

                                this.UpdateAppointmentInfos(foundCurrentOccurance, output, foundCurrentStart, foundCurrentEnd, "_AppointmentInfoFolderCurrent");
                                this.UpdateAppointmentInfos(foundNextOccurance, output, foundTimeNextStart, foundTimeNextEnd, "_AppointmentInfoFolderNext");
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("UpdateCurrentAndNextAppointmentsInfoPerOutput() Exception in appointment itteration: " + ex.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("UpdateCurrentAndNextAppointmentsInfoPerOutput() Exception in output itteration: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Pushes one folder's info for an output. With an appointment it sends subject,
        /// description, start, end and a combined text; with null it sends empty strings for all
        /// five. The "_subject" property is written only in the first branch and for either folder,
        /// and PerformAppointmentEndTask clears it.
        /// </summary>
        private void UpdateAppointmentInfos(ExtendedAppointment appointment, CalendarOutput output, DateTime startTime, DateTime stopTime, string folder)
        {
            if (appointment != null)
            {
                var subjectSP = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_subject");
                subjectSP?.SendValue(appointment.DevXpressAppointment.Subject);
                
                var spSub = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoSubject"));
                spSub?.SendValue(appointment.DevXpressAppointment.Subject);

                var spDesc = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoDescription"));
                spDesc?.SendValue(appointment.DevXpressAppointment.Description);

                var spStart = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoStart"));
                // DateTime.MaxValue means "no time known" (the default in AppointmentInfo and in
                // the searches) and is sent as an empty string rather than as a date.
                spStart?.SendValue(startTime != DateTime.MaxValue ? (object)startTime : string.Empty);

                var spEnd = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoEnd"));
                spEnd?.SendValue(stopTime != DateTime.MaxValue ? (object)stopTime : string.Empty);

                // create combined info
                string info = appointment.DevXpressAppointment.Start.ToShortTimeString() + " - " + appointment.DevXpressAppointment.End.ToShortTimeString() + " " + appointment.DevXpressAppointment.Subject;
                // The default text uses DevXpressAppointment.Start and End, not the startTime and
                // stopTime parameters. A configured format uses the parameters instead.
                if (!string.IsNullOrEmpty(this._Property_CombinedInfoFormat))
                {
                    // idx > 0 also rejects a format starting with ";", which keeps the default
                    // text. Example: "HH:mm; %s (%d)" gives the format "HH:mm" and the tail " %s
                    // (%d)", producing "08:00 - 09:30 Meeting (Room 2)".
                    int idx = this._Property_CombinedInfoFormat.IndexOf(";");
                    if (idx > 0)
                    {
                        string format = this._Property_CombinedInfoFormat.Substring(0, idx);
                        idx++;
                        string rest = this._Property_CombinedInfoFormat.Substring(idx, this._Property_CombinedInfoFormat.Length - idx);
                        info = startTime.ToString(format) + " - " + stopTime.ToString(format);
                        info += rest.Replace("%s", appointment.DevXpressAppointment.Subject).Replace("%d", appointment.DevXpressAppointment.Description);
                    }
                }
                var spInfo = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoCombined"));
                spInfo?.SendValue(info);
            }
            else
            {
                var spOut = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoSubject"));
                spOut?.SendValue(string.Empty);

                var spOut2 = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoDescription"));
                spOut2?.SendValue(string.Empty);

                var spOut3 = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoStart"));
                spOut3?.SendValue(string.Empty);

                var spOut4 = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoEnd"));
                spOut4?.SendValue(string.Empty);

                var spOut5 = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), folder, "_AppointmentInfoCombined"));
                spOut5?.SendValue(string.Empty);
            }
        }

        /// <summary>
        /// Startup pass. It sends the editor its data, marks every output as not yet triggered, and
        /// runs a full recheck; the recheck's direct starts and stops remove outputs from those
        /// lists through OutputHasToBeProcessed. If states are wanted at startup, it then sends
        /// EndValue to main properties still untriggered and the end offset value to "_offset"
        /// properties still untriggered. _StartUpIndicationFlag stays true throughout, so sends
        /// inside the recheck follow the startup rule.
        /// </summary>
        private void PerformStartupTasks()
        {
            this.SendDataToEditor();

            this._StartUpIndicationFlag = true; 
            this._OutputsNotTriggeredYet.Clear();
            this._OffsetOutputsNotTriggeredYet.Clear();

            //List all outputs as not triggered yet
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                this._OutputsNotTriggeredYet.Add(output.ID);
                this._OffsetOutputsNotTriggeredYet.Add(output.ID);
            }
            
            // printDebug true writes the schedule dump on every startup, whatever the debug input
            // says; fullReset re-arms the hourly recheck.
            this.RecheckAppointments(true, true); 

            //Set calendar start state
            if (_Property_SendStateAtStartup || this._tempForceGlobalSendStateAtStartup)
            {
                // Cleared only here, after the recheck above has already read it through
                // OutputHasToBeProcessed. The forced mode therefore covers both the recheck and
                // the idle sends below, but not later events.
                this._tempForceGlobalSendStateAtStartup = false; //only use the temp variable once!
                //Outputs
                List<Guid> outputList = new List<Guid>(this._OutputsNotTriggeredYet);
                // The loop runs over a copy, so IDs can be removed from the original list inside
                // it.
                foreach (Guid outputguid in outputList)
                {
                    try
                    {
                        // A lookup failure is logged by the catch below, and the loop continues
                        // with the next ID.
                        CalendarOutput output = this._Property_Outputs[outputguid];

                        // The global lock and disable count here only when their input property's
                        // NETID is non-zero; otherwise the stored flags are ignored for this
                        // decision.
                        bool locked = (this._SPInLock.NETID != 0) && this._Locked;
                        bool disabled = (this._SPInDisable.NETID != 0) && this._Disabled;

                        // output.SendState must also be true; an output that opts out keeps
                        // whatever value it already had.
                        if (!locked && !disabled && !output.Locked && !output.Disabled && output.SendState)
                        {
                            this._OutputsNotTriggeredYet.Remove(outputguid);
                            string targetValueTraceInformation = "null";
                            if (output.EndValue != null)
                            {
                                targetValueTraceInformation = (output.EndValue).ToString();
                            }
                            SendDebugString("SendValuesAfterAllComponentsAreTurnedOn: trigger Output SP " + output.GetName() + " <= " + targetValueTraceInformation + ")");
                            this.SharedProperties.GetSharedProperty(output.GetSPID()).SendValue(output.EndValue);
                        }
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error(String.Format("{0} - Calendar PerformStartupTasks(): Output with the given id not found", GetID()));
                    }
                }
                //Offset-Outputs
                List<Guid> outputListOffset = new List<Guid>(this._OffsetOutputsNotTriggeredYet);
                foreach (Guid outputguid in outputListOffset)
                {
                    try
                    {
                        CalendarOutput output = this._Property_Outputs[outputguid];

                        // This check reads _Locked and _Disabled directly, without the NETID
                        // condition used for the main outputs above.
                        if (!_Locked && !_Disabled && !output.Locked && !output.Disabled && output.SendState)
                        {
                            SendDebugString("SendValuesAfterAllComponentsAreTurnedOn: trigger Output SP " + output.GetName() + "_offset <= " + output.AppointmentEndOffsetValue.DataPointValue.ToString() + ")");
                            this._OffsetOutputsNotTriggeredYet.Remove(outputguid);
                            var spOffset = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_offset");
                            if (spOffset != null)
                            {
                                spOffset.SendValue(output.AppointmentEndOffsetValue.DataPointValue);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error(String.Format("{0} - Calendar PerformStartupTasks(): Output with the given id not found", GetID()));
                    }
                }
            }
            CreateCurrentAppointmentToOutputMapping();

            // Cleared so that starts and stops driven by the timers after startup are no longer
            // filtered by the startup rule.
            this._StartUpIndicationFlag = false; 
        }

        /// <summary>
        /// A property change is first offered to the base class. Only when the base reports it as
        /// not handled does the switch dispatch by key. Each Trigger method returns true for an
        /// accepted value and fills errorMessage on failure.
        /// </summary>
        public override bool TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!retVal)
            {
                switch (sInternalPropertyName)
                {
                    // The editor also shows the outputs and the send-state flag, so it is
                    // refreshed after these two changes.
                    case "CalendarOutputs":
                        retVal = this.TriggerOutputsChanged(value, ref errorMessage);
                        this.SendDataToEditor();
                        break;
                    case "SendStateAtStartup":
                        retVal = this.TriggerSendStateChanged(value, ref errorMessage);
                        this.SendDataToEditor();
                        break;
                    case "DeleteNonexistingAppointmentsOnCsvImport":
                        retVal = this.TriggerDeleteNonexistingAppointmentsChanged(value, ref errorMessage);
                        break;
                    case "ImportOnlyAppointmentsWithKnownOutputs":
                        retVal = this.TriggerImportOnlyAppointmentsWithKnownOutputs(value, ref errorMessage);
                        break;
                    case "ExchangeAcc":
                        retVal = this.TriggerExchangeAccPath(value, ref errorMessage);
                        break;
                    case "CombinedInfoFormat":
                        retVal = this.TriggerCombinedInfoFormat(value, ref errorMessage);
                        break;
                    case "TriggerXmlExportOnChange":
                        retVal = this.TriggerTriggerXmlExportOnChange(value, ref errorMessage);
                        break;
                    default:
                        break;
                }
            }

            return retVal;
        }

        private bool TriggerTriggerXmlExportOnChange(Object Value, ref string errMsg)
        {
            bool retVal = false;

            try
            {
                // Convert.ToBoolean throws for values it cannot convert; the catch turns that into
                // a false return carrying the message.
                this._Property_TriggerXmlExportOnChange = Convert.ToBoolean(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.Error(String.Format("{0} - Calendar TriggerTriggerXmlExportOnChange(): ", this.GetID()) + ex.ToString());
            }
            return retVal;
        }

        private bool TriggerCombinedInfoFormat(Object Value, ref string errMsg)
        {
            bool retVal = false;

            try
            {
                this._Property_CombinedInfoFormat = Convert.ToString(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.Error(String.Format("{0} - Calendar TriggerExchangeAccPath(): ", this.GetID()) + ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// A value that is not an ExchangeAccount is ignored but still reported as accepted.
        /// </summary>
        private bool TriggerExchangeAccPath(Object Value, ref string errMsg)
        {
            bool retVal = false;

            try
            {
                ExchangeAccount exchangeacc = Value as ExchangeAccount;
                if (exchangeacc != null)
                {
                    this.ExchangeAcc = exchangeacc;
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.Error(String.Format("{0} - Calendar TriggerExchangeAccPath(): ", this.GetID()) + ex.ToString());
            }
            return retVal;
        }

        public bool TriggerImportOnlyAppointmentsWithKnownOutputs(Object value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // A non-boolean value is ignored without error, and true is still returned.
                if (SydefenValueChecker.IsBoolean(value))
                    this._Property_ImportOnlyAppointmentsWithKnownOutputs = Convert.ToBoolean(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(String.Format("{0} - Calendar ImportOnlyAppointmentsWithKnownOutputs(): ", this.GetID()) + ex.ToString());
                ErrorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerDeleteNonexistingAppointmentsChanged(Object value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                    this._Property_DeleteNonexistingAppointmentsOnCsvImport = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(String.Format("{0} - Calendar TriggerDeleteNonexistingAppointmentsChanged(): ", this.GetID()) + ex.ToString());
                ErrorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerSendStateChanged(Object value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                    this._Property_SendStateAtStartup = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Passes the new output list, the current one, the shared properties and the per-output
        /// input handlers to CalendarChannelSharedPropertyCandidateListTrimmer.Trim. lockOutputList
        /// is held, so code iterating the outputs under that lock does not see a half-done change.
        /// Exceptions inside Trim are only traced and the method still returns true; only a value
        /// that is not a CalendarOutputList makes the cast fail and return false.
        /// </summary>
        public bool TriggerOutputsChanged(Object value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                CalendarOutputList outputList = (CalendarOutputList)value;

                lock (lockOutputList)
                {
                    try
                    {
                        List<CalendarOutput> newOutputs;
                        List<CalendarOutput> changedOutputs;

                        //** update channels
                        CalendarChannelSharedPropertyCandidateListTrimmer.Trim(GetID,
                                                   SPHandler_OutputLock,
                                                   SPHandler_OutputDisable,
                                                   SPHandler_OutputStartOffset,
                                                   SPHandler_OutputEndOffset,
                                                   SPHandler_OutputVisible,
                                                   this.SharedProperties,
                                                   outputList, this._Property_Outputs,
                                                   ComponentCommunicationFacade.Singleton,
                                                   out newOutputs,
                                                   out changedOutputs);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }

                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return retVal;
        }

        #endregion

        #region Shared Property Handler

        /// <summary>
        /// Handles "&lt;output&gt;_startOffset". It finds the output whose Name equals the property
        /// name without the suffix, stores the new offset, persists the runtime values and
        /// reschedules without resetting the hourly timer. Non-numeric values are ignored.
        /// </summary>
        private void SPHandler_OutputStartOffset(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    lock (lockOutputList)
                    {
                        try
                        {
                            bool found = false;
                            foreach (CalendarOutput output in this._Property_Outputs.Values)
                            {
                                if (output.Name == sharedProperty.Name.Replace("_startOffset", ""))
                                {
                                    // The offset shifts only the clones built by
                                    // SetNextOffsetAppointmentsToStart and
                                    // SetNextOffsetAppointmentsToStop; the main schedule keeps the
                                    // appointment's own times. Its unit is whatever
                                    // CalendarAppointment.ApplyStartOffset expects.
                                    output.AppointmentStartOffset = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));

                                    this.RuntimeValuesStore();

                                    // Rescheduling happens while lockOutputList is held, and
                                    // RecheckAppointments itself takes lockAppointmentList.
                                    this.RecheckAppointments(_ExtendedDebugMessages, false);
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputStartOffset(): Output not found for start offset", GetID()));
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputStartOffset(): ", GetID()) + ex.ToString());
                        }
                    }
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputStartOffset(): Error converting Shared Property <StartOffset>", GetID()));
            }
        }

        /// <summary>
        /// Same as the start-offset handler, for "&lt;output&gt;_endOffset". Here an exception
        /// inside the search is swallowed without a trace.
        /// </summary>
        private void SPHandler_OutputEndOffset(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    lock (lockOutputList)
                    {
                        try
                        {
                            bool found = false;
                            foreach (CalendarOutput output in this._Property_Outputs.Values)
                            {
                                if (output.Name == sharedProperty.Name.Replace("_endOffset", ""))
                                {
                                    output.AppointmentEndOffset = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));

                                    this.RuntimeValuesStore();

                                    this.RecheckAppointments(_ExtendedDebugMessages, false);
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputEndOffset(): Output not found for end offset", GetID()));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputEndOffset(): Error converting Shared Property <EndOffset>", GetID()));
            }
        }

        /// <summary>
        /// Sets the output's visibility flag, echoes it on "_VisibleWithTriggerState" and refreshes
        /// the editor. Unlike the other per-output handlers it takes no lock, does not stop at the
        /// first match and does not persist the flag in the runtime values.
        /// </summary>
        private void SPHandler_OutputVisible(Object value, DateTime ts, SharedProperty sp)
        {
            try
            {
                bool enableVisible = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                foreach (CalendarOutput output in this._Property_Outputs.Values)
                {
                    if (output.Name.Equals(sp.Name.Replace("_VisibleWithTrigger", "")))
                    {
                        output.AppointmentVisible = enableVisible;

                        var sp2 = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_VisibleWithTriggerState");
                        sp2?.SendValue(enableVisible);
                    }
                }

                this.SendDataToEditor(false, false, true);
            
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Handles "&lt;output&gt;_disableWithTrigger", and the order of steps matters. When
        /// enabling, Disabled is cleared first so DisableTriggerOutput's guard passes and it
        /// resends the current state: StartValue if an occurrence is running, else EndValue. When
        /// disabling, Disabled still holds its old value during the call, so an enabled output
        /// first receives its EndValue and is marked disabled afterwards. Example: true on an
        /// enabled output sends EndValue, then sets Disabled and reports true on the state
        /// property.
        /// </summary>
        private void SPHandler_OutputDisable(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    lock (lockOutputList)
                    {
                        try
                        {
                            bool found = false;

                            foreach (CalendarOutput output in this._Property_Outputs.Values)
                            {
                                if (output.Name == sharedProperty.Name.Replace("_disableWithTrigger", ""))
                                {
                                    bool dis = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                    if (!dis)
                                        output.Disabled = dis;

                                    this.DisableTriggerOutput(output, !dis);

                                    output.Disabled = dis;

                                    this.RuntimeValuesStore();

                                    var sp2 = this.SharedProperties.GetSharedPropertyByInternalName(output.Name + "_disableWithTriggerState");
                                    sp2?.SendValue(output.Disabled);

                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputDisableWithTrigger(): Output not found for disable", GetID()));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputDisableWithTrigger(): Error converting Shared Property <OutputDisable>", GetID()));
            }
        }

        /// <summary>
        /// Handles "&lt;output&gt;_disable", the per-output lock. Only the flag changes and is
        /// persisted; no value is resent. The state property is echoed only while the global lock
        /// is off, because the global lock keeps every state at true.
        /// </summary>
        private void SPHandler_OutputLock(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    lock (lockOutputList)
                    {
                        try
                        {
                            bool found = false;
                            foreach (CalendarOutput output in this._Property_Outputs.Values)
                            {
                                if (output.Name == sharedProperty.Name.Replace("_disable", ""))
                                {
                                    output.Locked = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));

                                    if (!this._Locked)
                                    {
                                        var sp2 = this.SharedProperties.GetSharedPropertyByInternalName(output.Name + "_DisableState");
                                        sp2?.SendValue(output.Locked);
                                    }

                                    this.RuntimeValuesStore();

                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputDisable(): Output not found for disable", GetID()));
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_OutputDisable(): Error converting Shared Property <OutputDisable>", GetID()));
            }
        }
        /// <summary>
        /// Reruns the start-of-run sequence on a thread-pool task with start states forced on, so
        /// the handler returns at once. The forced flag is used up inside PerformStartupTasks.
        /// </summary>
        private void SPHandler_StartUpTask(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => {                   
                    this._tempForceGlobalSendStateAtStartup = true;
                    // do the same as in startup:
                    this.SendValuesAfterAllComponentsAreTurnedOn();
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError("Calendar SPHandler_StartUpTask(): " + ex.ToString());
            }
        }

        /// <summary>
        /// "Debug" and "Verbose" both set this same flag.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _ExtendedDebugMessages = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_DebugChanged():  Error converting Shared Property <Debug>", this.GetID()));
            }
        }

        /// <summary>
        /// Builds the backup path from the common export folder, the component ID as UInt32 and the
        /// store number. Example: ID 17 with store 3 gives "&lt;export
        /// path&gt;\calendar\calendar_17_3.csv"; the file holds XML despite its extension.
        /// </summary>
        private string getBackupFileName(byte storeNumber)
        {
            string basePath = PathDef.CommonAppDataExportPath + "\\calendar\\";
            UInt32 id = this.ID.ToUInt32();
            string fileName = basePath + "calendar_" + id.ToString() + "_" + storeNumber.ToString() + ".csv";
            return fileName;
        }

        private void SPHandler_ExportXmlTrigger(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any value triggers the export; the value itself is not read.
            this.ExportAppointmentsToSP();
        }

        /// <summary>
        /// Serializes the whole list with XmlSerializer into a string and sends it on ExportXml. An
        /// empty result is not sent, and a failure is only reported on the Debug property.
        /// </summary>
        private void ExportAppointmentsToSP()
        {
            try
            {
                String xml = "";

                using (System.IO.StringWriter sw = new System.IO.StringWriter())
                {
                    XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalendarAppointmentList));
                    serializer.Serialize(sw, this._Appointments);
                    xml = sw.ToString(); // Your XML
                }

                if (!String.IsNullOrEmpty(xml))
                {
                    this._SPOutExportXml.SendValue(xml);
                }
            }
            catch (Exception)
            {
                this._SPInOutDebug.SendValue("Export XML to DP failed.");
            }
        }

        /// <summary>
        /// Writes the list as XML to the backup file chosen by the numeric value, creating the
        /// calendar folder first. XmlWriter.Create on a path replaces an existing file of that
        /// name. Non-numeric values do nothing.
        /// </summary>
        private void SPHandler_Export(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    byte newValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    string fileName = getBackupFileName(newValue);

                    //create dir:
                    FileInfo info = new FileInfo(fileName);
                    if (!Directory.Exists(info.Directory.FullName))
                    {
                        Directory.CreateDirectory(info.Directory.FullName);
                    }

                    using (XmlWriter writer = XmlWriter.Create(fileName))
                    {
                        XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalendarAppointmentList));
                        serializer.Serialize(writer, _Appointments);
                    }
                }
            }
            catch
            {
                this._SPInOutDebug.SendValue("Export failed.");
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_Export(): Error converting Shared Property <Export>", this.GetID()));
            }
        }

        /// <summary>
        /// Reads the whole file named by the string value and passes its text to
        /// ImportCsvAppointments. A missing file or a non-string value is reported on the Debug
        /// property.
        /// </summary>
        private void SPHandler_ImportCsvFile(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    String newValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    if (System.IO.File.Exists(newValue))
                    {
                        string csvContent = System.IO.File.ReadAllText(newValue);
                        this.ImportCsvAppointments(csvContent);
                    }
                    else
                    {
                        this._SPInOutDebug.SendValue("Import CSV-File failed - File not found: " + newValue);
                    }
                     
                }
                else
                {
                    this._SPInOutDebug.SendValue("Import CSV failed - Expected String.");
                }
            }
            catch
            {
                this._SPInOutDebug.SendValue("Import failed.");
            }
        }

        private void SPHandler_ImportCsv(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    String csvContent = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    this.ImportCsvAppointments(csvContent);
                }
                else
                {
                    this._SPInOutDebug.SendValue("Import CSV failed - Expected String.");
                }
            }
            catch
            {
                this._SPInOutDebug.SendValue("Import failed.");
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_ImportCsv(): Error converting Shared Property <Import>", this.GetID()));
            }
        }

        /// <summary>
        /// Rebuilds the appointment list from CSV text. Rows are separated by carriage returns,
        /// with line feeds removed, and need exactly six semicolon-separated fields: subject,
        /// description, start, end, output name and id. Appointments not from a CSV import are
        /// kept, imported rows become appointments named "_csv_import_" plus the id, and earlier
        /// CSV appointments are kept or dropped according to
        /// DeleteNonexistingAppointmentsOnCsvImport. The new list then replaces the old one and is
        /// stored, sent to the editor and rescheduled.
        /// </summary>
        private void ImportCsvAppointments(string csv)
        {
            Int32 imported = 0;
            // Splitting only on '\r' means a text that uses just '\n' as a line end is handled as
            // one row.
            string[] lines = csv.Split('\r');
            CalendarAppointmentList newAppointments = new CalendarAppointmentList();
            lock (this.lockAppointmentList)
            {
                // The new list starts with every appointment that did not come from an earlier CSV
                // import, so manual and other imported entries survive any CSV import.
                foreach (CalendarAppointment app in this._Appointments.Values)
                {


                    try
                    {
                        if (!app.Name.StartsWith("_csv_import_"))
                        {
                            newAppointments.AddCandidate(app);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            string curline = "";
            try
            {
                List<string> usedNames = new List<string>();
                List<string> badLines = new List<string>();

                foreach (string line in lines)
                {
                    try
                    {
                        string l = line.Replace("\n", "");
                        if (string.IsNullOrWhiteSpace(l))
                        {
                            continue;
                        }
                        curline = l;
                        // Example row "Meeting;Room 2_newline_Bring
                        // notes;<start>;<end>;Heating;42" gives subject "Meeting", a two-line
                        // description, output "Heating" and the name "_csv_import_42". A field
                        // cannot contain a semicolon.
                        var parts = l.Split(';');
                        if (parts.Length == 6)
                        {
                            bool parsed = true;
                            DateTime start;
                            DateTime end;
                            string subject = parts[0];
                            string description = parts[1];
                            // Both dates go through DateTime.TryParse with the current culture. A
                            // row whose dates fail to parse adds no appointment and is neither
                            // counted nor listed as a bad line.
                            parsed &= DateTime.TryParse(parts[2], out start);
                            parsed &= DateTime.TryParse(parts[3], out end);
                            string output = parts[4];

                            string id = parts[5];
                            string name = "_csv_import_" + id;

                            if (parsed)
                            {
                                // An empty id column gets a fresh GUID, so such rows never match
                                // an earlier import and add a new appointment on every import.
                                if (string.IsNullOrEmpty(id))
                                {
                                    id = Guid.NewGuid().ToString();
                                    name = "_csv_import_" + id;
                                }
                                CalendarAppointment newApp = new CalendarAppointment();
                                newApp.Name = name;
                                newApp.Appointment.DevXpressAppointment.Subject = subject;
                                // The "_newline_" placeholder lets a description hold line breaks
                                // even though rows are split on '\r'.
                                newApp.Appointment.DevXpressAppointment.Description = description.Replace("_newline_", "\r\n");
                                newApp.Appointment.DevXpressAppointment.Start = start;
                                newApp.Appointment.DevXpressAppointment.End = end;
                                // Imported appointments send both their start and end values.
                                newApp.Appointment.SendStartValue = true;
                                newApp.Appointment.SendEndValue = true;
                                bool foundOutput = false;

                                foreach (CalendarOutput calOut in this._Property_Outputs.Values)
                                {
                                    if (calOut.Name.Equals(output))
                                    {
                                        foundOutput = true;
                                        newApp.Appointment.OutputId = calOut.ID;
                                        break;
                                    }
                                }

                                if (!foundOutput)
                                {
                                    this.SendDebugString("Output with name " + output + " not found.", this._ExtendedDebugMessages);
                                }

                                // Duplicates are detected by CalendarAppointmentList.Contains. A
                                // duplicate row is reported on the Debug property and not counted.
                                if (!newAppointments.Contains(newApp))
                                {
                                    // With an unknown output name the row is still imported, with
                                    // no output ID set, unless
                                    // ImportOnlyAppointmentsWithKnownOutputs is true.
                                    if (foundOutput || !_Property_ImportOnlyAppointmentsWithKnownOutputs)
                                    {
                                        newAppointments.AddCandidate(newApp);
                                        imported++;
                                    }
                                }
                                else
                                {
                                    // ignore duplicated inserts!
                                    this.SendDebugString("CSV import: Ignoring duplicated appointment:" + curline);
                                }
                            }
                            // usedNames collects the CSV names present in the text, so the
                            // carry-over step below skips them.
                            if (!usedNames.Contains(name))
                            {
                                usedNames.Add(name);
                            }
                        }
                        else
                        {
                            SendDebugString("CSV import error - line should have 6 columns: " + curline);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while handling a row puts the raw row into badLines; the
                        // other rows continue and the bad ones are reported together after the
                        // loop.
                        badLines.Add(line);
                    }
                }
                if (badLines.Count > 0)
                {
                    this._SPInOutDebug.SendValue("Error parsing the following lines:");
                    foreach (string line in badLines)
                    {
                        this._SPInOutDebug.SendValue(line);
                    }
                }
                // With deletion off, earlier CSV appointments whose names are absent from the new
                // text are added back. With deletion on they are not added back. Example: existing
                // "_csv_import_1" and "_csv_import_2" with a text that has only id 2: off keeps 1
                // and the new 2, on keeps just the new 2.
                if (!this._Property_DeleteNonexistingAppointmentsOnCsvImport)
                {
                    foreach (CalendarAppointment cal in this._Appointments.Values)
                    {
                        if ((cal.Name.StartsWith("_csv_import_")) && !usedNames.Contains(cal.Name))
                        {
                            if (!newAppointments.Contains(cal))
                            {
                                newAppointments.AddCandidate(cal);
                            }
                            if (!usedNames.Contains(cal.Name))
                            {
                                usedNames.Add(cal.Name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.SendDebugString("Error during CSV import of the line:" + curline + "\r\nError was: " + ex.Message);
            }
            lock (this.lockAppointmentList)
            {
                try
                {
                    // The list is replaced in one assignment under the lock, so readers holding
                    // the lock see either the old list or the new one.
                    this._Appointments = newAppointments;
                }
                catch (Exception)
                {
                }
            }
            // Storing, refreshing the editor and a full recheck follow the swap. The recheck
            // starts outputs for appointments that are now due.
            this.AppointmentsStore();
            this.SendDataToEditor(true);
            this.RecheckAppointments(this._ExtendedDebugMessages, true);

            TriggerUntriggeredChannelsIfRequired();
            UpdateCurrentAndNextAppointmentsInfoPerOutput();

            // imported counts only rows that were added, not duplicates, skipped rows or
            // carried-over entries.
            this._SPInOutDebug.SendValue("Import CSV done. Imported " + imported.ToString() + " appointments.");
        }

        /// <summary>
        /// Restores the list from the backup file for the given store number. On a successful read
        /// it replaces the list, stores it, refreshes the editor with DeleteClientID set and reruns
        /// PerformStartupTasks. A missing file or a null result leaves the list unchanged and
        /// reports on the Debug property.
        /// </summary>
        private void SPHandler_Import(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    byte newValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    string fileName = getBackupFileName(newValue);
                    if (System.IO.File.Exists(fileName))
                    {
                        using (XmlReader reader = XmlReader.Create(fileName))
                        {
                            XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalendarAppointmentList));

                            CalendarAppointmentList cal = new CalendarAppointmentList();

                            cal = (CalendarAppointmentList)serializer.Deserialize(reader);
                            if (cal != null)
                            {
                                // The old list object is emptied before the reference is replaced,
                                // so anything still holding it sees no appointments.
                                _Appointments.Clear();
                                _Appointments = cal;

                                this._SPInOutDebug.SendValue("Import of backup file for number " + newValue.ToString() + " done.");

                                this.AppointmentsStore();
                                this.SendDataToEditor(false, true);
                                // The startup pass reschedules the restored list and, if
                                // configured, sends initial states again.
                                this.PerformStartupTasks();
                            }
                            else
                            {
                                this._SPInOutDebug.SendValue("Import of backup file for number " + newValue.ToString() + "(" + fileName + ") failed. Keeping old appointments.");
                            }

                        }
                    }
                    else
                    {
                        this._SPInOutDebug.SendValue("Import failed - no backup file for number " + newValue.ToString() + "(" + fileName + ") found.");
                    }
                }
            }
            catch
            {
                this._SPInOutDebug.SendValue("Import failed.");
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_Import(): Error converting Shared Property <Import>", this.GetID()));
            }
        }

        /// <summary>
        /// Same as the backup-file import, but the XML arrives as the string value, in the format
        /// produced by ExportAppointmentsToSP.
        /// </summary>
        private void SPHandler_ImportXml(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    using (StringReader reader = new StringReader((String)SydefenValueConverter.ConvertToStringDotNetType(value)))
                    {
                        XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalendarAppointmentList));

                        CalendarAppointmentList cal = new CalendarAppointmentList();

                        cal = (CalendarAppointmentList)serializer.Deserialize(reader);
                        if (cal != null)
                        {
                            _Appointments.Clear();
                            _Appointments = cal;


                            this._SPInOutDebug.SendValue("Import of appointments done.");

                            this.AppointmentsStore();
                            this.SendDataToEditor(false, true);
                            this.PerformStartupTasks();
                        }
                        else
                        {
                            this._SPInOutDebug.SendValue("Import failed. Keeping old appointments.");
                        }

                    }
                }
            }
            catch
            {
                this._SPInOutDebug.SendValue("Import failed.");
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_ImportXml(): Error converting Shared Property <Import>", this.GetID()));
            }
        }

        /// <summary>
        /// Global lock. It stores and reports the flag, persists it, and pushes each output's lock
        /// state: true while locked, the output's own flag otherwise. No output values are resent.
        /// </summary>
        private void SPHandler_Lock(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    this._Locked = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    this._SPOutLockState.SendValue(this._Locked);

                    this.RuntimeValuesStore();

                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        var sp = this.SharedProperties.GetSharedPropertyByInternalName(output.Name + "_DisableState");
                        if (sp != null)
                        {
                            if (this._Locked)
                            {
                                sp.SendValue(true);
                            }
                            else
                            {
                                sp.SendValue(output.Locked);
                            }
                        }
                    }
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_Lock(): Error converting Shared Property <Disable>", this.GetID()));
            }
        }
                
        /// <summary>
        /// Global disable. When enabling, _Disabled is cleared before the loop so
        /// DisableTriggerOutput's guard passes and every output gets its current state again. When
        /// disabling, _Disabled stays false through the loop, so each output not otherwise blocked
        /// receives its EndValue, and only then is the flag set. State properties report true while
        /// disabled and each output's own flag otherwise.
        /// </summary>
        private void SPHandler_Disable(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool disable = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));

                    if (!disable)
                    {
                        this._Disabled = disable;
                    }

                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        var sp = this.SharedProperties.GetSharedPropertyByInternalName(output.Name + "_disableWithTriggerState");
                        if (sp != null)
                        {
                            if (disable)
                            {
                                sp.SendValue(true);
                            }
                            else
                            {
                                sp.SendValue(output.Disabled);
                            }
                        }

                        this.DisableTriggerOutput(output, !disable);
                    }

                    this._Disabled = disable;
                    this._SPOutDisableState.SendValue(this._Disabled);

                    this.RuntimeValuesStore();
                }
            }
            catch
            {
                SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_Disable(): Error converting Shared Property <Disable>", this.GetID()));
            }
        }

        //Trigger outputs when output is disabled / which trigger channels
        private void DisableTriggerOutput(CalendarOutput output, bool enable)
        {
            // Resends one output's state after a disable change. It does nothing if the output or
            // the calendar is locked or disabled at call time. Otherwise it sends EndValue and the
            // end offset value, or StartValue and the start offset value when enable is true and
            // an occurrence of this output is in _AppointmentsRunning. Both sends happen only when
            // SendStateAtStartup and the output's SendState are true.
            if (output.Locked || this._Locked || output.Disabled || this._Disabled)
            {
                return;
            }

            if (!enable && output.Disabled)  //if channel is disabled (localy) and should be unlocked, output does not have to be started!
            {                                 //(might have been triggered by start-of-day or unlock)
                return;
            }

            SharedProperty spStart = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName());
            SharedProperty spOffsetStart = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_offset");

            // With enable false the idle values stay selected, so disabling drives the output to
            // its end state.
            DataPointValue startSPValue = output.EndValue;
            DataPointValue offsetSPValue = output.AppointmentEndOffsetValue.DataPointValue;

            if (enable)
            {
                bool isRunning = false;
                lock (lockRunningList)
                {
                    try
                    {
                        // Only the main running list is checked; a running offset occurrence does
                        // not, by itself, switch the "_offset" property to its start value here.
                        foreach (ExtendedAppointment aCalApp in this._AppointmentsRunning.Values)
                        {
                            if (aCalApp.OutputId.Equals(output.ID))
                            {
                                isRunning = true;
                                break;
                            }
                        }
                    }
                    catch
                    { }
                }

                if (isRunning)
                {
                    startSPValue = output.StartValue;
                    offsetSPValue = output.AppointmentStartOffsetValue.DataPointValue;
                }

            }

            if (this._Property_SendStateAtStartup)
            {
                if (output.SendState)
                {
                    spStart.SendValue(startSPValue);
                    spOffsetStart.SendValue(offsetSPValue);
                }
            }
        }

        /// <summary>
        /// On a true value, empties the list, stores it, refreshes the editor, rechecks and updates
        /// the info properties. False or non-boolean values do nothing.
        /// </summary>
        private void SPHandler_DeleteAppointments(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    _Appointments.Clear();
                    this.AppointmentsStore();
                    this.SendDataToEditor();
                    this.RecheckAppointments(this._ExtendedDebugMessages, true);

                    UpdateCurrentAndNextAppointmentsInfoPerOutput();
                    TriggerUntriggeredChannelsIfRequired();
                }
            }
        }


        /// <summary>
        /// Applies a complete appointment list sent by the editor, or built by
        /// Singleton_AppointmentsImported. Under lockAppointmentList it restores recurrence info
        /// and finds which entries are new or moved to another output and which were removed or
        /// moved away. It then replaces the contents of _Appointments, links changed occurrences to
        /// their patterns and adjusts the running lists, so that an edited occurrence that is
        /// running is not stopped and started again. Afterwards the list is stored, echoed to the
        /// editor, rescheduled and, if configured, exported as XML.
        /// </summary>
        private void SPHandler_Editor(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            CalendarToEditorData cDataRT = null;
            lock (lockAppointmentList)
            {

                try
                {
                    cDataRT = (CalendarToEditorData)value;
                    if (cDataRT != null)
                    {                    
                        CalendarAppointmentList calendarAppointmentListRT = new CalendarAppointmentList();

                        // remember client id
                        if (sharedProperty != null)
                        {
                            // Remembers the sending client on the property. It is skipped when the
                            // call comes from the import event, which passes null.
                            sharedProperty.ClientID = cDataRT.ClientID;
                        }

                        #region Fill new appointment list, create devXpress RecurrenceInfo from info
                        if (cDataRT.Appointments != null)
                        {
                            foreach (CalendarAppointment appointmentRT in cDataRT.Appointments.Values)
                            {
                                if (appointmentRT.Appointment.DevXpressAppointment.RecurrenceInfo != null)
                                {
                                    try
                                    {
                                        // RecurrenceInfo is rebuilt from the stored XML, and the
                                        // appointment is renamed to the recurrence Id, so
                                        // recurring entries are keyed by that Id. The pattern
                                        // lookups using GetCorrespondingAppointmentId depend on
                                        // this naming.
                                        appointmentRT.Appointment.DevXpressAppointment.RecurrenceInfo.FromXml(appointmentRT.Appointment.ReccurrenceInfoXml);
                                        string S = appointmentRT.Appointment.DevXpressAppointment.RecurrenceInfo.Id.ToString();

                                    }
                                    catch (Exception ex)
                                    {
                                        SimpleTrace.DebugError("Calendar SPHandler_Editor(): " + ex.ToString());
                                    }
                                    appointmentRT.Name = appointmentRT.Appointment.DevXpressAppointment.RecurrenceInfo.Id.ToString();
                                }
                                calendarAppointmentListRT.AddCandidate(appointmentRT);
                            }
                        }
                        #endregion

                        #region Replace(!) changed Appointmentinfos
                        //Changed Appointments
                        List<CalendarAppointment> appointmentsChanged = new List<CalendarAppointment>();
                        foreach (CalendarAppointment appointmentRT in calendarAppointmentListRT.Values)
                        {
                            // An entry counts as changed if its name is new or its OutputId
                            // differs. Example: moving appointment "A" from output X to output Y
                            // lists it as changed (new on Y) and also as removed (old on X).
                            if (!this._Appointments.Contains(appointmentRT) || this._Appointments[appointmentRT.Name].Appointment.OutputId != appointmentRT.Appointment.OutputId)
                            {
                                appointmentsChanged.Add(appointmentRT);
                            }
                        }
                        //New/Removed Appointments
                        List<CalendarAppointment> appointmentsRemoved = new List<CalendarAppointment>();
                        foreach (CalendarAppointment appointmentRT in this._Appointments.Values)
                        {
                            bool contained = false;
                            foreach (CalendarAppointment appointmentRT2 in calendarAppointmentListRT.Values)
                            {
                                if (appointmentRT2.Name == appointmentRT.Name)
                                {
                                    contained = true;
                                    break;
                                }
                            }
                            // The second test runs only when contained is true, so the name is
                            // present in the new list.
                            if (!contained || calendarAppointmentListRT[appointmentRT.Name].Appointment.OutputId != appointmentRT.Appointment.OutputId)
                            {
                                appointmentsRemoved.Add(appointmentRT);
                            }
                        }
                        #endregion

                        // Clearing and refilling keeps the same list object, unlike the import
                        // paths, which replace the reference.
                        this._Appointments.Clear();

                        #region Replace Appointments With new list
                        if (calendarAppointmentListRT != null)
                        {
                            foreach (CalendarAppointment appointmentRT in calendarAppointmentListRT.Values)
                            {
                                this._Appointments.AddCandidate(appointmentRT);
                            }
                        }
                        #endregion
                        // Builds the ChangedOccurances lists on the objects that have just arrived
                        // from the editor.
                        FillAppointmmentInternalChangedOccurenceList();

                        #region Deal with removed Calendar entries
                        ExtendedAppointment runningOccurrence = null;
                        ExtendedAppointment changedOccurrence = null;
                        DateTime runningStart = default(DateTime);
                        DateTime runningEnd = default(DateTime);


                        // For each removed or moved entry: if its pattern is still in the list,
                        // the entry is in the running list and the pattern runs now, the running
                        // entry is handed over to the pattern's current occurrence and no end
                        // value is sent. The handed-over entry is kept only when SendStartValue is
                        // unchanged; otherwise it is dropped and the following recheck starts it
                        // directly. A running entry without such a pattern is ended at once. The
                        // offset running list is treated the same way.
                        foreach (CalendarAppointment changedAppointmentRT in appointmentsRemoved)
                        {
                            Guid changedAppId = GetCorrespondingAppointmentId(changedAppointmentRT);
                            string sid = changedAppId.ToString();
                            CalendarAppointment changedOriginalAppointmentRT = null;
                            if(this._Appointments.Contains(sid))
                            {
                                changedOriginalAppointmentRT = _Appointments[sid];
                            }
                            if (changedOriginalAppointmentRT != null && this._AppointmentsRunning.ContainsKey(changedAppointmentRT.Name) && changedOriginalAppointmentRT.IsCurrentlyRunning(DateTime.Now, ref runningOccurrence, ref runningStart, ref runningEnd))
                            {
                                this._AppointmentsRunning.Remove(changedAppointmentRT.Name);
                                if (changedOriginalAppointmentRT.Appointment.SendStartValue == changedAppointmentRT.Appointment.SendStartValue)
                                {
                                    this._AppointmentsRunning.Add(changedOriginalAppointmentRT.Name, runningOccurrence);
                                }
                            }
                            else if (_AppointmentsRunning.ContainsKey(changedAppointmentRT.Name))
                            {
                                PerformAppointmentEndTask(changedAppointmentRT.Appointment, changedAppointmentRT.Appointment.OutputId, true);
                            }

                            CalendarAppointment appointmentRT2 = (CalendarAppointment)changedAppointmentRT.Clone();
                            if (OutputListContainsOutput(appointmentRT2.Appointment.OutputId))
                            {
                                appointmentRT2.ApplyStartOffset(this._Property_Outputs[appointmentRT2.Appointment.OutputId].AppointmentStartOffset);
                                appointmentRT2.ApplyEndOffset(this._Property_Outputs[appointmentRT2.Appointment.OutputId].AppointmentEndOffset);
                            }

                            if (changedOriginalAppointmentRT != null && this._OffsetAppointmentsRunning.ContainsKey(changedAppointmentRT.Name) && changedOriginalAppointmentRT.IsCurrentlyRunning(DateTime.Now, ref runningOccurrence, ref runningEnd, ref runningStart))
                            {
                                this._OffsetAppointmentsRunning.Remove(changedAppointmentRT.Name);
                                if (changedOriginalAppointmentRT.Appointment.SendStartValue == changedAppointmentRT.Appointment.SendStartValue)
                                {
                                    this._OffsetAppointmentsRunning.Add(changedOriginalAppointmentRT.Name, runningOccurrence);
                                }
                            }
                            else if (this._OffsetAppointmentsRunning.ContainsKey(changedAppointmentRT.Name))
                            {
                                PerformAppointmentEndTask(changedAppointmentRT.Appointment, changedAppointmentRT.Appointment.OutputId, true, true);
                            }
                        }
                        // An edited single occurrence of a running pattern takes over the
                        // pattern's running entry when the occurrence itself runs now, so the
                        // following recheck sees it as already started.
                        foreach (CalendarAppointment newAppointment in appointmentsChanged)
                        {
                            if (newAppointment.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence)
                            {
                                Guid newAppId = GetCorrespondingAppointmentId(newAppointment);
                                string sid = newAppId.ToString();
                                CalendarAppointment foundOriginalAppointment = null;
                                if(this._Appointments.Contains(sid))
                                {
                                    foundOriginalAppointment = _Appointments[sid];
                                }
                                if (this._AppointmentsRunning.ContainsKey(sid) && newAppointment.IsCurrentlyRunning(DateTime.Now, ref changedOccurrence, ref runningStart, ref runningEnd))
                                {
                                    this._AppointmentsRunning.Remove(sid);
                                    if (foundOriginalAppointment != null && foundOriginalAppointment.Appointment.SendStartValue == newAppointment.Appointment.SendStartValue)
                                    {
                                        // Registered under the occurrence's own name with its
                                        // ExtendedAppointment.
                                        this._AppointmentsRunning.Add(newAppointment.Name, newAppointment.Appointment);
                                    }
                                }

                                CalendarAppointment appointmentRT2 = (CalendarAppointment)newAppointment.Clone();
                                if (OutputListContainsOutput(appointmentRT2.Appointment.OutputId))
                                {
                                    appointmentRT2.ApplyStartOffset(this._Property_Outputs[appointmentRT2.Appointment.OutputId].AppointmentStartOffset);
                                    appointmentRT2.ApplyEndOffset(this._Property_Outputs[appointmentRT2.Appointment.OutputId].AppointmentEndOffset);
                                }
                                if (this._OffsetAppointmentsRunning.ContainsKey(sid) && appointmentRT2.IsCurrentlyRunning(DateTime.Now, ref changedOccurrence, ref runningEnd, ref runningStart))
                                {
                                    this._OffsetAppointmentsRunning.Remove(sid);
                                    if (foundOriginalAppointment != null && foundOriginalAppointment.Appointment.SendStartValue == newAppointment.Appointment.SendStartValue)
                                    {
                                        this._OffsetAppointmentsRunning.Add(newAppointment.Name, newAppointment.Appointment);
                                    }
                                }
                            }
                        }

                        #endregion

                        
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("{0} - Calendar SPHandler_Editor(): ", this.GetID()) + ex.ToString());
                }
            }
            this.AppointmentsStore();

            // The reply to the editor uses the same packet type that was received.
            SendDataToEditor(cDataRT.IsSimpleCalendarPacket);

            this.RecheckAppointments(this._ExtendedDebugMessages, true);

            UpdateCurrentAndNextAppointmentsInfoPerOutput();

            TriggerUntriggeredChannelsIfRequired();

            // Lets subscribers to ExportXml follow every edit without polling.
            if (this._Property_TriggerXmlExportOnChange)
            {
                ExportAppointmentsToSP();
            }
        }

        /// <summary>
        /// Attaches the completion handler, removing it first so it is never attached twice. It
        /// then gives the account the current outputs and starts the import; the result arrives in
        /// Singleton_AppointmentsImported.
        /// </summary>
        private void SPHandler_ExchangeImport(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                OutlookHelperSingleton.Singleton.AppointmentsImported -= new EventHandler<ImportedEventArgs>(Singleton_AppointmentsImported);
                OutlookHelperSingleton.Singleton.AppointmentsImported += new EventHandler<ImportedEventArgs>(Singleton_AppointmentsImported);
                this.ExchangeAcc.SetOutputlist(this._Property_Outputs);
                OutlookHelperSingleton.Singleton.ExchangeAppointmentImport(this.ExchangeAcc, this._SPOutExchangeImportRunning);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError("Calendar SPHandler_ExchangeImport(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Merges an import result. It copies the current list, removes every appointment whose
        /// SyncOutlook is "OUTLOOK_SYNC", adds the imported ones and sends the result through
        /// SPHandler_Editor, so the import goes through the same change detection, storage and
        /// rescheduling as an edit. If Data is not a List&lt;CalendarAppointment&gt;, the earlier
        /// synced entries are only removed. The handler detaches itself in finally, so each import
        /// delivers once.
        /// </summary>
        void Singleton_AppointmentsImported(object sender, ImportedEventArgs e)
        {
            try
            {
                //***** Add new appointments
                List<CalendarAppointment> importedAppointments = e.Data as List<CalendarAppointment>;
                //Replace appointments with new Appointment-List
                CalendarAppointmentList newappts = _Appointments.Clone() as CalendarAppointmentList;
                //remove Outlook synchronised appointments
                List<CalendarAppointment> appts_to_remove = new List<CalendarAppointment>();
                foreach (CalendarAppointment apt in newappts.Values)
                {
                    if (apt.SyncOutlook.Equals("OUTLOOK_SYNC"))
                    {
                        appts_to_remove.Add(apt);
                    }
                }
                foreach (CalendarAppointment apt in appts_to_remove)
                {
                    newappts.RemoveCandidate(apt);
                }
                //Add new ones
                if (importedAppointments != null)
                {
                    foreach (CalendarAppointment apt in importedAppointments)
                    {
                        newappts.AddCandidate(apt);
                    }
                }
                //Adding done, saving it...
                CalendarToEditorData cAppointments = new CalendarToEditorData();
                cAppointments.Appointments = newappts;
                SPHandler_Editor(cAppointments, DateTime.Now, null);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError("Calendar Singleton_AppointmentsImported(): " + ex.ToString());
            }
            finally
            {
                OutlookHelperSingleton.Singleton.AppointmentsImported -= new EventHandler<ImportedEventArgs>(Singleton_AppointmentsImported);
            }
          
        }
        #endregion

        #region Calendar Related Methods

        /// <summary>
        /// Replaces both timers with new, unstarted ones wired to their handlers;
        /// RecheckAppointments sets their intervals and starts them. It must run before any
        /// recheck, since the recheck uses both timers.
        /// </summary>
        public void InitCalendar()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            Int32 startTime = Environment.TickCount;

            if (_CommonAppointmentTimer != null)
            {
                _CommonAppointmentTimer.Elapsed -= CommonAppointmentEventTimer_Elapsed;
            }
            _CommonAppointmentTimer = new System.Timers.Timer();
            _CommonAppointmentTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.CommonAppointmentEventTimer_Elapsed);

            if (_AppointmentsRecheckTimer != null)
            {
                _AppointmentsRecheckTimer.Elapsed -= _AppointmentsRecheckTimer_Elapsed;
            }
            _AppointmentsRecheckTimer = new System.Timers.Timer();
            _AppointmentsRecheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(this._AppointmentsRecheckTimer_Elapsed);
            
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - startTime));
        }

        /// <summary>
        /// Hourly full recheck. fullReset true re-arms this timer for the next full hour, and the
        /// info properties are refreshed afterwards.
        /// </summary>
        private void _AppointmentsRecheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            SendDebugString("Cyclic Appointment Recheck.");
            this.RecheckAppointments(this._ExtendedDebugMessages, true);
            
            UpdateCurrentAndNextAppointmentsInfoPerOutput();
        }

        private void TriggerUntriggeredChannelsIfRequired()
        {
        }

        /// <summary>
        /// Adds each deleted or changed occurrence to the ChangedOccurances of its pattern, found
        /// through GetCorrespondingAppointmentId. Occurrences whose pattern is not in the list are
        /// skipped. It appends without clearing, so calling it twice on the same objects adds each
        /// occurrence twice.
        /// </summary>
        private void FillAppointmmentInternalChangedOccurenceList()
        {
            foreach (CalendarAppointment _calAppointment in _Appointments.Values)
            {

                if (_calAppointment.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.DeletedOccurrence
                    || _calAppointment.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence)
                {
                    string s = GetCorrespondingAppointmentId(_calAppointment).ToString();
                    if(_Appointments.Contains(s))
                    {
                        _Appointments[s].ChangedOccurances.Add(_calAppointment.Appointment);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pattern ID of a deleted or changed occurrence by reading the first quoted
        /// value in ReccurrenceInfoXml. Other appointment types, a missing quote or a value that is
        /// not a GUID give Guid.Empty.
        /// </summary>
        private Guid GetCorrespondingAppointmentId(CalendarAppointment changedOccurance)
        {
            Guid id = Guid.Empty;

            if (changedOccurance.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.DeletedOccurrence
                || changedOccurance.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence)
            {
                try
                {
                    string xml = changedOccurance.Appointment.ReccurrenceInfoXml;
                    int index = xml.IndexOf("\"");
                    // Drops everything up to the first quote and the final character, then cuts at
                    // the next quote. Example: `<R Id="G" />` becomes `G" /` and then "G".
                    xml = xml.Substring(index + 1, xml.Length - index - 2);
                    index = xml.IndexOf("\"");
                    string txtId = xml.Substring(0, index);

                    id = Guid.Parse(txtId);
                }
                catch (Exception)
                { }
            }


            return id;
        }

        /// <summary>
        /// Core scheduler. With fullReset it re-arms the hourly timer for the next full hour. It
        /// then stops the event timer and runs the four searches, which start or stop due
        /// occurrences directly and return the next ones. The earliest of the four returned times
        /// becomes the next event, the lists whose time equals it are armed, and the event timer is
        /// started for the remaining milliseconds. An event more than a day away, including
        /// DateTime.MaxValue when nothing is pending, leaves the timer stopped and relies on the
        /// hourly recheck.
        /// </summary>
        private void RecheckAppointments(bool printDebug, bool fullReset)
        {
            try
            {
                DateTime nextAppointmentStart;
                DateTime nextAppointmentEnd;
                DateTime nextOffsetAppointmentStart;
                DateTime nextOffsetAppointmentEnd;

                if (fullReset)
                {
                this._AppointmentsRecheckTimer.Stop();
                // Milliseconds to the next full hour, with the seconds counted up. Example at
                // 14:37:20: ((59-37)*60 + (60-20))*1000 = 1,360,000 ms, which ends at 15:00:00;
                // the debug text reads 0h22m40s.
                Double millisecs = (((59 - DateTime.Now.Minute) * 60) + (60 - DateTime.Now.Second)) * 1000;

                int hours = (int)millisecs / 1000 / 60 / 60;
                int minutes = (int)((millisecs / 1000.0 / 60.0) - (hours * 60.0));
                int seconds = (int)((millisecs / 1000.0) - (hours * 60.0 * 60.0) - (minutes * 60.0));
                SendDebugString("Next Cyclic Appointment Recheck in " + hours.ToString() + "h" + minutes.ToString() + "m" + seconds.ToString() + "s(" + millisecs.ToString() + "ms)", printDebug);

                // At xx:59:59 the result is 1000 ms, and that case is replaced by a full hour.
                if (millisecs <= 1000)
                {
                    SendDebugString("Next Cyclic Appointment Recalculated -> next check in 1h" , printDebug);
                    millisecs = 60 * 60 * 1000;
                }
                this._AppointmentsRecheckTimer.Interval = millisecs;
                this._AppointmentsRecheckTimer.Start();
                }
                // Stopped before the searches because they may start or stop outputs directly. It
                // is restarted below only if the next event is less than a day away.
                this._CommonAppointmentTimer.Stop();
                DateTime now = DateTime.Now;
                List<AppointmentInfo> nextAppointmentsToStart = this.SetNextAppointmentsToStart(now, printDebug, out nextAppointmentStart);
                List<ExtendedAppointment> nextAppointmentsToStop = this.SetNextAppointmentsToStop(now, printDebug, out nextAppointmentEnd);
                
                List<ExtendedAppointment> nextOffsetAppointmentsToStart = this.SetNextOffsetAppointmentsToStart(now, printDebug, out nextOffsetAppointmentStart);
                List<ExtendedAppointment> nextOffsetAppointmentsToStop = this.SetNextOffsetAppointmentsToStop(now, printDebug, out nextOffsetAppointmentEnd);
                
                // Each search returns DateTime.MaxValue when it finds nothing. Example: next start
                // 08:00, next end 09:00, next offset start 07:45 and no offset stop give a next
                // event at 07:45, and only the offset start list is armed.
                DateTime nextEvent = nextAppointmentStart;

                if (nextAppointmentEnd < nextEvent)
                {
                    nextEvent = nextAppointmentEnd;
                }
                if (nextOffsetAppointmentStart < nextEvent)
                {
                    nextEvent = nextOffsetAppointmentStart;
                }
                if (nextOffsetAppointmentEnd < nextEvent)
                {
                    nextEvent = nextOffsetAppointmentEnd;
                }

                lock (lockEventLists)
                {
                    try
                    {
                        this._NextAppointmentsToStart = new List<AppointmentInfo>(); 
                        this._NextAppointmentsToStop = new List<ExtendedAppointment>();
                        
                        this._NextOffsetAppointmentsToStart = new List<ExtendedAppointment>(); 
                        this._NextOffsetAppointmentsToStop = new List<ExtendedAppointment>();

                        // Exact ties arm several lists at once, for example an end and a start at
                        // the same instant.
                        if (nextAppointmentStart.Equals(nextEvent))
                        {
                            this._NextAppointmentsToStart = new List<AppointmentInfo>(nextAppointmentsToStart);
                        }
                        if (nextAppointmentEnd.Equals(nextEvent))
                        {
                            this._NextAppointmentsToStop.AddRange(nextAppointmentsToStop);
                        }
                        if (nextOffsetAppointmentStart.Equals(nextEvent))
                        {
                            this._NextOffsetAppointmentsToStart.AddRange(nextOffsetAppointmentsToStart);
                        }
                        if (nextOffsetAppointmentEnd.Equals(nextEvent))
                        {
                            this._NextOffsetAppointmentsToStop.AddRange(nextOffsetAppointmentsToStop);
                        }
                    }
                    catch
                    { }
                }

                // Ticks divided by 10,000 gives whole milliseconds. A time that is already due
                // gives zero or less and is retried 100 ms later.
                double remainingEventTime = ((DateTime)nextEvent - DateTime.Now).Ticks / 10000;

                if(remainingEventTime <= 0)
                {
                    remainingEventTime = 100; //recheck 100ms later
                }

                try
                {
                    // 1000 * 60 * 60 * 24 is 86,400,000 ms, one day.
                    if (remainingEventTime < (1000 * 60 * 60 * 24))
                    {
                        SendDebugString("_CommonAppointmentTimer Timer (re)started (" + remainingEventTime.ToString() + "ms)", printDebug);
                        this._CommonAppointmentTimer.Interval = remainingEventTime;
                        this._CommonAppointmentTimer.Start();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("{0} - Calendar RecheckAppointments(): Error setting common appointment timer:", GetID()) + Environment.NewLine + ex.Message);
                }

                // Stored even when the timer was not started; the elapsed handler compares against
                // this value.
                _NextEventTimestamp = nextEvent;
            }
            catch (Exception ex)
            {
                SendDebugString("RecheckAppointments() Exception: " + ex.Message);
            }
        }

        private void CreateCurrentAppointmentToOutputMapping()
        {
            this._AppointmentOutputsList = new Dictionary<string, Guid>();

            foreach (CalendarAppointment calApp in _Appointments.Values)
            {
                if (!_AppointmentOutputsList.ContainsKey(calApp.Name))
                {
                    _AppointmentOutputsList.Add(calApp.Name, calApp.Appointment.OutputId);
                }
            }
        }       
        
        #region Config-Values
        /// <summary>
        /// Loads the stored list under lockAppointmentList and links changed occurrences to their
        /// patterns. A missing entry or a load failure keeps the current list.
        /// </summary>
        private void AppointmentsLoad()
        {
            lock (lockAppointmentList)
            {
                try
                {
                    CalendarAppointmentList _appointments = (CalendarAppointmentList)ConfigValuesLoad("CalendarAppointments");

                    if (_appointments != null)
                    {
                        this._Appointments = _appointments;
                        this.FillAppointmmentInternalChangedOccurenceList();
                    }

                }
                catch
                { }
            }
        }

        /// <summary>
        /// Writes the list to the config store under the key named in GetPropertyNames.
        /// ConfigValuesStore does nothing while no store is connected.
        /// </summary>
        private void AppointmentsStore()
        {
            lock (this.lockAppointmentList)
            {
                try
                {
                    this.ConfigValuesStore("CalendarAppointments", this._Appointments);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("{0} - Calendar AppointmentsStore(): ", this.GetID()) + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Persists each output's start offset, end offset, lock flag and disable flag as
        /// name-keyed lists, plus the two global flags. The keys must match those read in
        /// RuntimeValuesLoad; outputs that are renamed lose their stored values.
        /// </summary>
        private void RuntimeValuesStore()
        {
            SerializableStringLongKeyValuePairList startOffsets = new SerializableStringLongKeyValuePairList();
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                KeyValuePair<string, long> keyValPair = new KeyValuePair<string, long>(output.Name, output.AppointmentStartOffset);
                startOffsets.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(keyValPair));
            }
            base.SetRTValue("StartOffsets", startOffsets);

            SerializableStringLongKeyValuePairList endOffsets = new SerializableStringLongKeyValuePairList();
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                KeyValuePair<string, long> keyValPair = new KeyValuePair<string, long>(output.Name, output.AppointmentEndOffset);
                endOffsets.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(keyValPair));
            }
            base.SetRTValue("EndOffsets", endOffsets);

            SerializableStringBoolKeyValuePairList channelDiss = new SerializableStringBoolKeyValuePairList();
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                KeyValuePair<string, bool> keyValPair = new KeyValuePair<string, bool>(output.Name, output.Locked);
                channelDiss.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringBoolKeyValuePair(keyValPair));
            }
            base.SetRTValue("ChannelDisables", channelDiss);

            SerializableStringBoolKeyValuePairList channelDissNew = new SerializableStringBoolKeyValuePairList();
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                KeyValuePair<string, bool> keyValPair = new KeyValuePair<string, bool>(output.Name, output.Disabled);
                channelDissNew.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringBoolKeyValuePair(keyValPair));
            }
            base.SetRTValue("ChannelDisablesNew", channelDissNew);

            //GLOBAL
            base.SetRTValue("GlobalDisable", this._Locked);
            // "GlobalDisable" holds the lock flag and "GlobalDisable_new" the disable flag.
            base.SetRTValue("GlobalDisable_new", this._Disabled);
        }
        /// <summary>
        /// Restores the values written by RuntimeValuesStore, matching entries to outputs by name.
        /// Entries for names no longer configured are ignored, and outputs without an entry keep
        /// their current values. A list of the wrong type is caught and skipped.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            SerializableStringLongKeyValuePairList startOffsets = new SerializableStringLongKeyValuePairList();
            try { startOffsets = (SerializableStringLongKeyValuePairList)this.GetRTValue("StartOffsets"); }
            catch { }
            if (startOffsets != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair pair in startOffsets)
                {
                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        if (output.Name == pair.Key)
                        {
                            // Stored as long and narrowed back to int.
                            output.AppointmentStartOffset = (int)pair.Value;
                        }
                    }
                }
            }

            SerializableStringLongKeyValuePairList endOffsets = new SerializableStringLongKeyValuePairList();
            try { endOffsets = (SerializableStringLongKeyValuePairList)this.GetRTValue("EndOffsets"); }
            catch { }
            if (endOffsets != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair pair in endOffsets)
                {
                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        if (output.Name == pair.Key)
                        {
                            output.AppointmentEndOffset = (int)pair.Value;
                        }
                    }
                }
            }

            SerializableStringBoolKeyValuePairList chanDis = new SerializableStringBoolKeyValuePairList();
            try { chanDis = (SerializableStringBoolKeyValuePairList)this.GetRTValue("ChannelDisables"); }
            catch { }
            if (chanDis != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringBoolKeyValuePair pair in chanDis)
                {
                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        if (output.Name == pair.Key)
                        {
                            output.Locked = pair.Value;
                        }
                    }
                }
            }

            //NEW DISABLE 
            SerializableStringBoolKeyValuePairList chanDisNew = new SerializableStringBoolKeyValuePairList();
            try { chanDisNew = (SerializableStringBoolKeyValuePairList)this.GetRTValue("ChannelDisablesNew"); }
            catch { }
            if (chanDisNew != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringBoolKeyValuePair pair in chanDisNew)
                {
                    foreach (CalendarOutput output in this._Property_Outputs.Values)
                    {
                        if (output.Name == pair.Key)
                        {
                            output.Disabled = pair.Value;
                        }
                    }
                }
            }

            //GLOBAL
            Object tmp = this.GetRTValue("GlobalDisable");
            // A missing global value keeps the field's current value.
            if (tmp != null)
            {
                this._Locked = Convert.ToBoolean(tmp);
            }

            tmp = this.GetRTValue("GlobalDisable_new");
            if (tmp != null)
            {
                this._Disabled = Convert.ToBoolean(tmp);
            }
        }
        #endregion

        /// <summary>
        /// Scans normal, pattern and occurrence appointments. Occurrences running now that are not
        /// in _AppointmentsRunning are collected and started directly after the lock is released.
        /// The occurrences with the earliest future start, including all ties, are returned, with
        /// that start in the out parameter or DateTime.MaxValue when there is none. The next-folder
        /// info for each returned occurrence is refreshed along the way.
        /// </summary>
        private List<AppointmentInfo> SetNextAppointmentsToStart(DateTime now, bool printDebug, out DateTime nextAppointmentStartTime)
        {
            DateTime startTimeTmp = default(DateTime), endTimeTmp = default(DateTime), nextStartTimeTmp = default(DateTime), nextEndTimeTmp = default(DateTime);
            nextAppointmentStartTime = DateTime.MaxValue;

            List<AppointmentInfo> startAppointmentsFound = new List<AppointmentInfo>();
            List<AppointmentInfo> nextAppointmentsFound = new List<AppointmentInfo>();

             lock (lockAppointmentList)
             {
                 try
                 {
                     foreach (CalendarAppointment calApp in this._Appointments.Values)
                     {
                         try
                         {
                                if (calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Normal
                                    || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Pattern
                                    || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Occurrence)
                                {
                                    ExtendedAppointment calAppOccurrance = null;
                                    if (calApp.IsCurrentlyRunning(now, ref calAppOccurrance, ref startTimeTmp, ref endTimeTmp))
                                    {
                                        // The running check is by occurrence name, so an
                                        // occurrence already started, for example by the event
                                        // timer, is not started again.
                                        if (_AppointmentsRunning.ContainsKey(calAppOccurrance.Name) == false)
                                        {
                                            startAppointmentsFound.Add(new AppointmentInfo(calAppOccurrance, start: startTimeTmp, end: endTimeTmp));
                                        }
                                    }
                                    ExtendedAppointment nextOccurrance = null;
                                    if (calApp.HasNextStart(now, ref nextOccurrance, ref nextStartTimeTmp, ref nextEndTimeTmp))
                                    {
                                        // A strictly earlier start replaces the list and an equal
                                        // one joins it. Example: starts at 09:00, 08:30 and 08:30
                                        // return two entries at 08:30.
                                        if (nextAppointmentsFound.Count == 0 || nextStartTimeTmp < nextAppointmentStartTime)
                                        {
                                            nextAppointmentsFound.Clear();
                                            nextAppointmentsFound.Add(new AppointmentInfo(nextOccurrance, start: nextStartTimeTmp, end: nextEndTimeTmp));
                                            nextAppointmentStartTime = nextStartTimeTmp;
                                        }
                                        else if (nextStartTimeTmp == nextAppointmentStartTime)
                                        {
                                            nextAppointmentsFound.Add(new AppointmentInfo(nextOccurrance, start: nextStartTimeTmp, end: nextEndTimeTmp));
                                        }

                                    }
                                }
                        }
                         catch (Exception e)
                        {
                            SimpleTrace.Error(String.Format("{0} - Calendar SetNextAppointmentsToStart() Error: ", GetID()) + e.Message);
                            SendDebugString("######################################################################", printDebug);
                        }
                    }
                 }
                 catch
                 { }
            }
            SendDebugString("######################################################################", printDebug);
            if (nextAppointmentsFound.Count > 0)
            {
                try
                {
                    PrintNextAppointmentDebugString("NextAppointment(s)ToStart", nextAppointmentStartTime, printDebug);

                    foreach (AppointmentInfo appointmentInfo in nextAppointmentsFound)
                    {
                        WriteAppointmentInfoToDebug(appointmentInfo.Appointment.Name, now, printDebug);
                        if (OutputListContainsOutput(appointmentInfo.Appointment.OutputId))
                        {
                            CalendarOutput output = _Property_Outputs[appointmentInfo.Appointment.OutputId];
                            if (output != null)
                            {
                                UpdateAppointmentInfos(appointmentInfo.Appointment, output,
                                    appointmentInfo.Start, appointmentInfo.End,
                                    "_AppointmentInfoFolderNext");
                            }
                        }
                    }
                }
                catch
                { }
            }

            foreach (AppointmentInfo aInfo in startAppointmentsFound)
            {
                SendDebugString("Direct Starting appointment: " + aInfo.Appointment.Name + " (" + aInfo.Appointment.DevXpressAppointment.Subject + ")", printDebug);
                // isDirectProcessing true makes OutputHasToBeProcessed skip outputs with SendState
                // off for occurrences found already in progress rather than at their start
                // instant.
                PerformAppointmentStartTask(aInfo, aInfo.Appointment.OutputId, true);
            }

            return nextAppointmentsFound;
        }

        /// <summary>
        /// Mirror of the start search over _AppointmentsRunning. Entries whose appointment no
        /// longer runs now are collected and ended directly after the loop, and the earliest next
        /// end among running appointments, with all ties, is returned together with its time.
        /// Running names missing from _Appointments are skipped.
        /// </summary>
        private List<ExtendedAppointment> SetNextAppointmentsToStop(DateTime now, bool printDebug, out DateTime nextAppointmentEndTime)
        {
            DateTime startTimeTmp = default(DateTime), endTimeTmp = default(DateTime);
            nextAppointmentEndTime = DateTime.MaxValue;
            
            DateTime nextAppointmentEndTimeTmp = DateTime.MaxValue;

            List<ExtendedAppointment> stopAppointmentsFound = new List<ExtendedAppointment>();
            List<ExtendedAppointment> nextAppointsToStop = new List<ExtendedAppointment>();

             lock (lockRunningList)
             {
                 try
                 {
                     foreach (string name in _AppointmentsRunning.Keys)
                     {
                         try
                         {
                             if (_Appointments.Contains(name))
                             {
                                 CalendarAppointment cApp = _Appointments[name];

                                 ExtendedAppointment calAppOccurrance = null;

                                 if (!cApp.IsCurrentlyRunning(now, ref calAppOccurrance, ref startTimeTmp, ref endTimeTmp))
                                 {
                                     if (_AppointmentsRunning.ContainsKey(calAppOccurrance.Name))
                                     {
                                         stopAppointmentsFound.Add(calAppOccurrance);
                                     }
                                 }

                                 ExtendedAppointment nextOccurrance = null;
                                 // The fourth argument receives the end time; the third is only
                                 // scratch here.
                                 if (cApp.HasNextEnd(now, ref nextOccurrance, ref endTimeTmp, ref nextAppointmentEndTimeTmp))
                                 {
                                     if (nextAppointsToStop.Count == 0 || nextAppointmentEndTimeTmp < nextAppointmentEndTime)
                                     {
                                         nextAppointsToStop.Clear();
                                         nextAppointsToStop.Add(nextOccurrance);
                                         nextAppointmentEndTime = nextAppointmentEndTimeTmp;
                                     }
                                     else if (nextAppointmentEndTimeTmp == nextAppointmentEndTime)
                                     {
                                         nextAppointsToStop.Add(nextOccurrance);
                                     }
                                 }
                             }
                         }
                         catch
                         { }
                     }
                 }
                 catch
                 { }
            }
            SendDebugString("----------------------------------------------------------------------", printDebug);
            if (nextAppointsToStop.Count > 0)
            {
                try
                {
                    PrintNextAppointmentDebugString("NextAppointment(s)ToStop", nextAppointmentEndTime, printDebug);
                    foreach (ExtendedAppointment calAppOccurrance in nextAppointsToStop)
                    {
                        WriteAppointmentInfoToDebug(calAppOccurrance.Name, now, printDebug);
                    }
                }
                catch
                { }
            }

            // Ending happens after the loop because PerformAppointmentEndTask removes entries from
            // _AppointmentsRunning, whose keys were being enumerated.
            foreach (ExtendedAppointment cApp in stopAppointmentsFound)
            {
                //if we are in the middle of a running appointment (SP not yet sent, eg. after a load-> output must change straight witohut start and end offsets)
                SendDebugString("Direct Stopping appointment: " + cApp.Name + " (" + cApp.DevXpressAppointment.Subject + ")", printDebug);
                PerformAppointmentEndTask(cApp, cApp.OutputId, true);
            }

            return nextAppointsToStop;
        }

        /// <summary>
        /// Same as SetNextAppointmentsToStart, but on a clone of each appointment shifted by its
        /// output's start and end offsets, checked against _OffsetAppointmentsRunning and sent on
        /// the "_offset" property. Appointments without a configured output keep their own times.
        /// The returned occurrences do not update the info properties.
        /// </summary>
        private List<ExtendedAppointment> SetNextOffsetAppointmentsToStart(DateTime now, bool printDebug, out DateTime nextOffsetAppointmentStartTime)
        {
            DateTime startTimeTmp = default(DateTime), endTimeTmp = default(DateTime), nextAppointmentStartTimeTmp = DateTime.MaxValue;
            nextOffsetAppointmentStartTime = DateTime.MaxValue;

            List<ExtendedAppointment> startAppointmentsFound = new List<ExtendedAppointment>();
            List<ExtendedAppointment> nextAppointmentsFound = new List<ExtendedAppointment>();

            lock (lockAppointmentList)
            {
                try
                {
                    foreach (CalendarAppointment calApp in this._Appointments.Values)
                    {
                        try
                        {
                            if (calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Normal
                            || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Pattern
                            || calApp.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.Occurrence)
                            {
                                try
                                {

                                    // Working on a clone keeps the offsets off the stored
                                    // appointment, which the main search and the editor still use
                                    // unshifted.
                                    CalendarAppointment appointmentRT = (CalendarAppointment)calApp.Clone();
                                    if (this.OutputListContainsOutput(appointmentRT.Appointment.OutputId))
                                    {
                                        appointmentRT.ApplyStartOffset(this._Property_Outputs[appointmentRT.Appointment.OutputId].AppointmentStartOffset);
                                        appointmentRT.ApplyEndOffset(this._Property_Outputs[appointmentRT.Appointment.OutputId].AppointmentEndOffset);
                                    }

                                    ExtendedAppointment calAppOccurrance = null;
                                    if (appointmentRT.IsCurrentlyRunning(now, ref calAppOccurrance, ref startTimeTmp, ref endTimeTmp))
                                    {
                                        if (this._OffsetAppointmentsRunning.ContainsKey(calAppOccurrance.Name) == false)
                                        {
                                            startAppointmentsFound.Add(calAppOccurrance);
                                        }
                                    }
                                    ExtendedAppointment nextOccurrance = null;
                                    if (appointmentRT.HasNextStart(now, ref nextOccurrance, ref nextAppointmentStartTimeTmp, ref endTimeTmp))
                                    {
                                        if (nextAppointmentsFound.Count == 0 || nextAppointmentStartTimeTmp < nextOffsetAppointmentStartTime)
                                        {
                                            nextAppointmentsFound.Clear();
                                            nextAppointmentsFound.Add(nextOccurrance);
                                            nextOffsetAppointmentStartTime = nextAppointmentStartTimeTmp;
                                        }
                                        else if (nextAppointmentStartTimeTmp == nextOffsetAppointmentStartTime)
                                        {
                                            nextAppointmentsFound.Add(nextOccurrance);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error(String.Format("{0} - Calendar - SetNextOffsetAppointmentsToStart: Error in the offset handling:", this.GetID()) + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                { }
            }
            SendDebugString("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<", printDebug);
            if (nextAppointmentsFound.Count > 0)
            {
                try
                {

                    PrintNextAppointmentDebugString("NextOffsetAppointment(s)ToStart", nextOffsetAppointmentStartTime, printDebug);

                    foreach (ExtendedAppointment calAppOccurrance in nextAppointmentsFound)
                    {
                        WriteAppointmentInfoToDebug(calAppOccurrance.Name, now, printDebug);
                    }
                }
                catch
                { }
            }

            foreach (ExtendedAppointment calAppOccurrance in startAppointmentsFound)
            {
                SendDebugString("Direct starting offset-appointment: " + calAppOccurrance.Name + " (" + calAppOccurrance.DevXpressAppointment.Subject + ")", printDebug);
                // The AppointmentInfo carries no times, which is enough because offset starts do
                // not write the info properties.
                PerformAppointmentStartTask(new AppointmentInfo(calAppOccurrance), calAppOccurrance.OutputId, true, true);
            }

            return nextAppointmentsFound;
        }

        /// <summary>
        /// Linear search by ID. It is used before indexing _Property_Outputs so that only
        /// configured outputs are looked up.
        /// </summary>
        private bool OutputListContainsOutput(Guid guid)
        {
            foreach (CalendarOutput output in this._Property_Outputs.Values)
            {
                if (output.ID == guid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Offset counterpart of SetNextAppointmentsToStop, working on shifted clones of the
        /// appointments named in _OffsetAppointmentsRunning.
        /// </summary>
        private List<ExtendedAppointment> SetNextOffsetAppointmentsToStop(DateTime now, bool printDebug, out DateTime nextOffsetAppointmentEndTime)
        {
            DateTime startTimeTmp = default(DateTime), endTimeTmp = default(DateTime);
            nextOffsetAppointmentEndTime = DateTime.MaxValue;

            DateTime nextAppointmentEndTimeTmp = DateTime.MaxValue;

            List<ExtendedAppointment> stopAppointmentsFound = new List<ExtendedAppointment>();
            List<ExtendedAppointment> nextAppointsToStop = new List<ExtendedAppointment>();

            lock (lockOffsetRunningList)
            {
                try
                {
                    foreach (string name in _OffsetAppointmentsRunning.Keys)
                    {
                        try
                        {
                            if (_Appointments.Contains(name))
                            {
                                CalendarAppointment cApp = _Appointments[name];
                                try
                                {

                                    CalendarAppointment appointmentRT = (CalendarAppointment)cApp.Clone();
                                    if (this.OutputListContainsOutput(appointmentRT.Appointment.OutputId))
                                    {
                                        appointmentRT.ApplyStartOffset(this._Property_Outputs[appointmentRT.Appointment.OutputId].AppointmentStartOffset);
                                        appointmentRT.ApplyEndOffset(this._Property_Outputs[appointmentRT.Appointment.OutputId].AppointmentEndOffset);
                                    }

                                    ExtendedAppointment calAppOccurrance = null;

                                    if (!appointmentRT.IsCurrentlyRunning(now, ref calAppOccurrance, ref startTimeTmp, ref endTimeTmp))
                                    {
                                        if (_OffsetAppointmentsRunning.ContainsKey(calAppOccurrance.Name))
                                        {
                                            stopAppointmentsFound.Add(calAppOccurrance);
                                        }
                                    }

                                    ExtendedAppointment nextOccurrance = null;
                                    if (appointmentRT.HasNextEnd(now, ref nextOccurrance, ref endTimeTmp, ref nextAppointmentEndTimeTmp))
                                    {
                                        if (nextAppointsToStop.Count == 0 || nextAppointmentEndTimeTmp < nextOffsetAppointmentEndTime)
                                        {
                                            nextAppointsToStop.Clear();
                                            nextAppointsToStop.Add(nextOccurrance);
                                            nextOffsetAppointmentEndTime = nextAppointmentEndTimeTmp;
                                        }
                                        else if (nextAppointmentEndTimeTmp == nextOffsetAppointmentEndTime)
                                        {
                                            nextAppointsToStop.Add(nextOccurrance);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error(String.Format("{0} - Calendar - SetNextOffsetAppointmentsToStop: Error in the offset handling:", this.GetID()) + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
                catch
                { }
            }
            SendDebugString(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>", printDebug);
            if (nextAppointsToStop.Count > 0)
            {
                try
                {
                    PrintNextAppointmentDebugString("NextOffsetAppointment(s)ToStop", nextOffsetAppointmentEndTime, printDebug);
                    foreach (ExtendedAppointment calAppOccurrance in nextAppointsToStop)
                    {
                        WriteAppointmentInfoToDebug(calAppOccurrance.Name, now, printDebug);
                    }
                }
                catch
                { }
            }

            foreach (ExtendedAppointment calAppOccurrance in stopAppointmentsFound)
            {
                //if we are in the middle of a running appointment (SP not yet sent, eg. after a load-> output must change straight witohut start and end offsets)
                SendDebugString("Direct Stopping offset-appointment: " + calAppOccurrance.Name + " (" + calAppOccurrance.DevXpressAppointment.Subject + ")", printDebug);
                PerformAppointmentEndTask(calAppOccurrance, calAppOccurrance.OutputId, true, true);
            }


            return nextAppointsToStop;
        }

        /// <summary>
        /// Writes "&lt;label&gt; in XhYmZs (&lt;date&gt; @ &lt;time&gt;)". A time at second 59 is
        /// shown one second later; for example, 07:59:59 appears as 08:00:00.
        /// </summary>
        private void PrintNextAppointmentDebugString(string appointmentString, DateTime nextAppointmentsTime, Boolean printDebug)
        {
            if (nextAppointmentsTime.Second == 59)
            {
                nextAppointmentsTime = nextAppointmentsTime.AddSeconds(1);
            }
            // Ticks / 10000 gives milliseconds, and hours, minutes and seconds are split off by
            // truncation.
            double remainingTime = ((DateTime)nextAppointmentsTime - DateTime.Now).Ticks / 10000;
            int hours = (int)remainingTime / 1000 / 60 / 60;
            int minutes = (int)((remainingTime / 1000.0 / 60.0) - (hours * 60.0));
            int seconds = (int)((remainingTime / 1000.0) - (hours * 60.0 * 60.0) - (minutes * 60.0));
            SendDebugString(appointmentString + " in " + hours.ToString() + "h" + minutes.ToString() + "m" + seconds.ToString() + "s (" + nextAppointmentsTime.ToLongDateString() + " @ " + nextAppointmentsTime.ToLongTimeString() + ").", printDebug);
        }

        /// <summary>
        /// Looks the appointment up by name and prints its subject and next start; the next end is
        /// fetched but not printed. Names that are not keys of _Appointments print a "not found"
        /// line.
        /// </summary>
        private void WriteAppointmentInfoToDebug(string appointmentName, DateTime now, Boolean printDebug)
        {
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            DateTime dummy = default(DateTime);
            if (this._Appointments.Contains(appointmentName))
            {
                CalendarAppointment nextAppoints = this._Appointments[appointmentName];
                ExtendedAppointment nextOccurenceStart = null;
                ExtendedAppointment nextOccurenceEnd = null;
                nextAppoints.HasNextStart(now, ref nextOccurenceStart, ref start, ref dummy);
                nextAppoints.HasNextEnd(now, ref nextOccurenceEnd, ref dummy, ref end);
                SendDebugString("Appointment " + nextAppoints.Appointment.DevXpressAppointment.Subject + ": " + start.ToLongDateString() + "@" + start.ToLongTimeString(), printDebug);
            }
            else
            {
                SendDebugString("Appointment " + appointmentName + " not found", printDebug);
            }
        }

        /// <summary>
        /// Sends a timestamped message on the Debug property and to the trace, but only when
        /// printDebug is true. The default is true, so calls without the argument always report.
        /// </summary>
        private void SendDebugString(String message, Boolean printDebug = true)
        {
            if (printDebug)
            {
                this._SPInOutDebug.SendValue(DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString() + ": " + message);
                SimpleTrace.Info(String.Format("Calendar {0} Info - {1}", this.GetID(), message));
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs the lists armed by RecheckAppointments. If it fires before _NextEventTimestamp, it
        /// re-arms for the remainder and returns. Otherwise, under lockEventLists, it ends the due
        /// main and offset occurrences first and starts the due ones after, so an end and a start
        /// on one output at the same instant leave the start value in place. It then reschedules
        /// without a full reset.
        /// </summary>
        private void CommonAppointmentEventTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            SendDebugString(" ---- CommonAppointmentEventTimer_Elapsed() started.", this._ExtendedDebugMessages);
            DateTime now = DateTime.Now;
            TimeSpan ts = this._NextEventTimestamp.Subtract(now);
            if (ts.Ticks > 0)
            {
                this._CommonAppointmentTimer.Stop();
                // Whole milliseconds; a remainder below 1 ms gives 0, and then 1 ms is used.
                // Example: 5,000 ticks (0.5 ms) become a 1 ms interval.
                double millisecs = ts.Ticks / 10000;
                if (millisecs > 0.0)
                {
                    this._CommonAppointmentTimer.Interval = (double)(ts.Ticks / 10000);
                }
                else
                {
                    this._CommonAppointmentTimer.Interval = 1;
                }
                this._CommonAppointmentTimer.Start();
                return;
            }
            now = now.AddMilliseconds(1);

            lock (lockEventLists)
            {
                try
                {
                    // A System.Timers.Timer repeats by default, so it is stopped before the work
                    // below; RecheckAppointments starts it again.
                    this._CommonAppointmentTimer.Stop();

                    if (this._NextAppointmentsToStop.Count > 0)
                    {
                        foreach (ExtendedAppointment aCalApp in this._NextAppointmentsToStop)
                        {
                            this.PerformAppointmentEndTask(aCalApp, aCalApp.OutputId);
                        }
                    }

                    if (this._NextOffsetAppointmentsToStop.Count > 0)
                    {
                        foreach (ExtendedAppointment aCalApp in this._NextOffsetAppointmentsToStop)
                        {
                            this.PerformAppointmentEndTask(aCalApp, aCalApp.OutputId, false, true);
                        }
                    }

                    if (this._NextAppointmentsToStart.Count > 0)
                    {
                        foreach (AppointmentInfo aCalApp in this._NextAppointmentsToStart)
                        {
                            this.PerformAppointmentStartTask(aCalApp, aCalApp.Appointment.OutputId);
                        }
                    }

                    if (this._NextOffsetAppointmentsToStart.Count > 0)
                    {
                        foreach (ExtendedAppointment aCalApp in this._NextOffsetAppointmentsToStart)
                        {
                            this.PerformAppointmentStartTask(new AppointmentInfo(aCalApp), aCalApp.OutputId, false, true);
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Resetting the abort lets this handler carry on to the reschedule below.
                    System.Threading.Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }

            this.RecheckAppointments(this._ExtendedDebugMessages, false);
            SendDebugString(" ---- CommonAppointmentEventTimer_Elapsed() finished.", this._ExtendedDebugMessages);
        }

        /// <summary>
        /// Starts an occurrence on its output. For main starts it first writes the current-folder
        /// info. Then, if no lock or disable applies, the occurrence sends start values and
        /// OutputHasToBeProcessed agrees, it sends StartValue on the main property or the start
        /// offset value on "_offset"; otherwise it logs the reasons. Whether or not anything was
        /// sent, the occurrence is then added to the matching running dictionary, so a blocked
        /// start is still tracked and later ended.
        /// </summary>
        private void PerformAppointmentStartTask(AppointmentInfo occurranceInfo, Guid outputId, Boolean isDirectProcessing = false, Boolean useOffsetValue = false)
        {
            lock (lockOuputSpUpdateList)
            {
                try
                {
                    Sydefen.Component.Definitions.Communication.SharedProperty sp = null;

                    string reasonNotSended = "";

                    if (OutputListContainsOutput(outputId))
                    {
                        CalendarOutput output = _Property_Outputs[outputId];

                        if (output != null)
                        {
                            if (!useOffsetValue)
                            {
                                // The info is written before the gate, so a locked output still
                                // shows the appointment that is running.
                                this.UpdateAppointmentInfos(occurranceInfo.Appointment, output, occurranceInfo.Start, occurranceInfo.End, "_AppointmentInfoFolderCurrent");
                            }

                            bool locked = (this._SPInLock.NETID != 0) && this._Locked;
                            bool disabled = (this._SPInDisable.NETID != 0) && this._Disabled;

                            // OutputHasToBeProcessed is last in the && chain, so it runs, and
                            // removes the output from the not-triggered lists, only when every
                            // other condition has passed.
                            if (!locked && !disabled && !output.Locked && !output.Disabled && occurranceInfo.Appointment.SendStartValue && OutputHasToBeProcessed(output, isDirectProcessing, useOffsetValue, ref reasonNotSended))
                            {
                                if (useOffsetValue)
                                {
                                    if (output.AppointmentStartOffsetValue != null && output.AppointmentStartOffsetValue.DataPointValue != null)
                                    {
                                        SendDebugString("Prepare Start Trigger Output Offset-SP of appointment " + occurranceInfo.Appointment.Name + " (Output " + output.GetName() + "_offset <= " + output.AppointmentStartOffsetValue.DataPointValue.ToString() + ")");
                                        sp = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_offset");

                                        if (sp != null)
                                        {
                                            sp.SendValue(output.AppointmentStartOffsetValue.DataPointValue);
                                        }
                                    }
                                }
                                else if (output.StartValue != null)
                                {
                                    SendDebugString("Prepare Start Trigger Output SP of appointment " + occurranceInfo.Appointment.Name + " (Output " + output.GetName() + " <= " + output.StartValue.ToString() + ")");
                                    sp = this.SharedProperties.GetSharedProperty(output.GetSPID());

                                    if (sp != null)
                                    {
                                        sp.SendValue(output.StartValue);
                                    }
                                }
                                else
                                {
                                    SendDebugString("Do not perform start task, as the StartValue is null.");
                                }
                            }
                            else
                            {
                                // The reasons use the raw global flags, without the NETID
                                // condition applied in the gate.
                                if (this._Locked)
                                {
                                    reasonNotSended += "Calendar is locked; ";
                                }
                                if (this._Disabled)
                                {
                                    reasonNotSended += "Calendar is disabled; ";
                                }
                                if (output.Locked)
                                {
                                    reasonNotSended += "Output is locked; ";
                                }
                                if (output.Disabled)
                                {
                                    reasonNotSended += "Output is disabled; ";
                                }
                                if (!occurranceInfo.Appointment.SendStartValue)
                                {
                                    reasonNotSended += "Send start Values is disabled in appointment; ";
                                }

                                string targetValueTraceInformation = "null";
                                if (output.StartValue != null)
                                {
                                    targetValueTraceInformation = (output.StartValue).ToString();
                                }
                                SendDebugString("DO NOT perform start trigger (Offset)Output SP of appointment " + occurranceInfo.Appointment.Name + " (Output " + output.GetName() + " <= " + targetValueTraceInformation + ") - Reason: " + reasonNotSended);
                            }
                        }
                    }
                    else
                    {
                        SendDebugString("Appointment Start-Task: No Output assigned (or output not found) for appointment" + occurranceInfo.Appointment.Name + " (Output " + outputId.ToString() + ")");
                    }


                    // A name that is already present is not added again, so a repeated start keeps
                    // the first entry.
                    if (useOffsetValue)
                    {
                        lock (lockOffsetRunningList)
                        {
                            try
                            {
                                if (this._OffsetAppointmentsRunning.ContainsKey(occurranceInfo.Appointment.Name) == false)
                                {
                                    this._OffsetAppointmentsRunning.Add(occurranceInfo.Appointment.Name, occurranceInfo.Appointment);
                                }
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        lock (lockRunningList)
                        {
                            try
                            {
                                if (this._AppointmentsRunning.ContainsKey(occurranceInfo.Appointment.Name) == false)
                                {
                                    this._AppointmentsRunning.Add(occurranceInfo.Appointment.Name, occurranceInfo.Appointment);
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("{0} - Calendar - Error updating shared property of the selected output. ", this.GetID()) + ex.Message);
                }
            }
        }

        /// <summary>
        /// Ends an occurrence on its output. For main ends it first clears "_subject" and the
        /// current-folder info. It then sends EndValue or the end offset value under the same gate
        /// as the start task, and removes the occurrence from the matching running dictionary
        /// whether or not anything was sent.
        /// </summary>
        private void PerformAppointmentEndTask(ExtendedAppointment occurrance, Guid outputId, bool isDirectProcessing = false, Boolean useOffsetValue = false)
        {
            lock (lockOuputSpUpdateList)
            {
                try
                {
                    Sydefen.Component.Definitions.Communication.SharedProperty sp = null;

                    String reasonNotSended = "";

                    CalendarOutput output = null;
                    foreach (CalendarOutput aOutput in this._Property_Outputs.Values)
                    {
                        if (outputId.Equals(aOutput.ID))
                        {
                            output = aOutput;
                            break;
                        }
                    }



                    if (output != null)
                    {
                        if (!useOffsetValue)
                        {
                            // clear info:
                            var spSub = this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_subject");
                            spSub?.SendValue(string.Empty);

                            var spSub2 = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoSubject"));
                            spSub2?.SendValue(string.Empty);

                            var spDesc = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoDescription"));
                            spDesc?.SendValue(string.Empty);

                            var spStart = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoStart"));
                            spStart?.SendValue(string.Empty);

                            var spEnd = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoEnd"));
                            spEnd?.SendValue(string.Empty);

                            var spInfo = this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Calendar.HelperFunctions.GetAppointmentInfoSpName(output.GetName(), "_AppointmentInfoFolderCurrent", "_AppointmentInfoCombined"));
                            spInfo?.SendValue(string.Empty);
                        }

                        bool locked = (this._SPInLock.NETID != 0) && this._Locked;
                        bool disabled = (this._SPInDisable.NETID != 0) && this._Disabled;

                        // The gate uses the occurrence's SendEndValue in place of SendStartValue;
                        // otherwise it matches the start task.
                        if (!locked && !disabled && !output.Locked && !output.Disabled && occurrance.SendEndValue && OutputHasToBeProcessed(output, isDirectProcessing, useOffsetValue, ref reasonNotSended))
                        {
                            if (useOffsetValue)
                            {
                                if (output.AppointmentEndOffsetValue != null && output.AppointmentEndOffsetValue.DataPointValue != null)
                                {
                                    SendDebugString("Prepare End Trigger Output Offset-SP of appointment " + occurrance.Name + " (Output " + output.GetName() + "_offset <= " + output.AppointmentEndOffsetValue.DataPointValue.ToString() + ")");
                                    this.SharedProperties.GetSharedPropertyByInternalName(output.GetName() + "_offset")?.SendValue(output.AppointmentEndOffsetValue.DataPointValue);
                                }
                            }
                            else if (output.EndValue != null)
                            {
                                SendDebugString("Prepare End Trigger Output SP of appointment " + occurrance.Name + " (Output " + output.GetName() + " <= " + output.EndValue.ToString() + ")");
                                this.SharedProperties.GetSharedProperty(output.GetSPID())?.SendValue(output.EndValue);
                            }
                            else
                            {
                                SendDebugString("Do not send end value, because it is null.");
                            }

                        }
                        else
                        {
                            if (this._Locked)
                            {
                                reasonNotSended += "Calendar is locked; ";
                            }
                            if (this._Disabled)
                            {
                                reasonNotSended += "Calendar is disabled; ";
                            }
                            if (output.Locked)
                            {
                                reasonNotSended += "Output is locked; ";
                            }
                            if (output.Disabled)
                            {
                                reasonNotSended += "Output is disabled; ";
                            }
                            if (!occurrance.SendEndValue)
                            {
                                reasonNotSended += "Send end Values is disabled in appointment; ";
                            }
                            string targetValueTraceInformation = "null";
                            if (output.EndValue != null)
                            {
                                targetValueTraceInformation = (output.EndValue).ToString();
                            }
                            SendDebugString("DO NOT perform end trigger (Offset)Output SP of appointment " + occurrance.Name + " (Output " + output.GetName() + " <= " + targetValueTraceInformation + ") - Reason: " + reasonNotSended);
                        }
                    }
                    else
                    {
                        SendDebugString("Appointment End-Task: No Output assigned (or output not found) for appointment" + occurrance.Name + " (Output " + outputId.ToString() + ")");
                    }


                    if (useOffsetValue)
                    {
                        lock (lockOffsetRunningList)
                        {
                            try
                            {
                                if (this._OffsetAppointmentsRunning.ContainsKey(occurrance.Name))
                                {
                                    this._OffsetAppointmentsRunning.Remove(occurrance.Name);
                                }
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        lock (lockRunningList)
                        {
                            try
                            {
                                if (this._AppointmentsRunning.ContainsKey(occurrance.Name))
                                {
                                    this._AppointmentsRunning.Remove(occurrance.Name);
                                }
                            }
                            catch
                            { }
                        }
                    }

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("{0} - Calendar - Error updating shared property of the selected output. ", this.GetID()) + ex.Message);
                }
            }
        }

        /// <summary>
        /// Decides whether a start or an end may send. During startup it needs SendStateAtStartup
        /// or the forced flag, and direct processing (an occurrence found already in progress)
        /// needs the output's SendState. When sending is allowed, the output leaves the matching
        /// not-triggered list, so PerformStartupTasks does not also send it an idle value. Example:
        /// at startup with SendStateAtStartup false nothing is sent and the output stays listed,
        /// but the idle send is skipped too because it needs the same flag.
        /// </summary>
        private bool OutputHasToBeProcessed(CalendarOutput output, bool isDirectProcessing, bool useOffsetOutput, ref string reason)
        {
            bool hasToBeProccessed = true;

            if (_StartUpIndicationFlag)
            {
                hasToBeProccessed = this._Property_SendStateAtStartup || _tempForceGlobalSendStateAtStartup;

                if (!hasToBeProccessed)
                {
                    reason = reason + "Send At Startup disabled; ";
                }
            }

            if (isDirectProcessing && !output.SendState)
            {
                hasToBeProccessed = false;
                if (!hasToBeProccessed)
                {
                    reason = reason + "Direct processing & Send State of output disabled; ";
                }
            }

            if (hasToBeProccessed)
            {
                if (useOffsetOutput)
                {
                    if (this._OffsetOutputsNotTriggeredYet.Contains(output.ID))
                    {
                        this._OffsetOutputsNotTriggeredYet.Remove(output.ID);
                    }
                }
                else
                {
                    if (this._OutputsNotTriggeredYet.Contains(output.ID))
                    {
                        this._OutputsNotTriggeredYet.Remove(output.ID);
                    }
                }
            }

            return hasToBeProccessed;
        }

        /// <summary>
        /// Sends the outputs and a copy of the appointments to the editor property. The flags mark
        /// a simple packet or ask for the client ID to be deleted. The outputs are sent as the live
        /// object, the appointments as a clone.
        /// </summary>
        private void SendDataToEditor(bool IsSimpleCalendarPacket = false, bool DeleteClientID = false, bool HideChannel = false)
        {
            CalendarToEditorData cData = new CalendarToEditorData();
            if (DeleteClientID)
            {
                cData.DeleteClientId = true;
            }

            cData.IsSimpleCalendarPacket = IsSimpleCalendarPacket;

            cData.Sender = CalendarDataSender.ComponentProvider;

            //Outputs
            cData.Outputs = this._Property_Outputs;

            //Appointments
            cData.Appointments = (CalendarAppointmentList)this._Appointments.Clone();

            this._SPInOutCalendarEditor.SendValue(cData);
        }
        #endregion
        #endregion

        #region Data Config Access

        //One can use the rtDataConfig to get an access for persistent access to some data. see e.g. visu historian

        /// <summary>
        /// connect to data access
        /// </summary>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            // Provides the store used by ConfigValuesLoad and ConfigValuesStore.
            this._RTConfigValues = acc;
        }

        /// <summary>
        /// disconnect from data access
        /// </summary>
        public void DisconnectFromRTConfigDataStore()
        {
            this._RTConfigValues = null;
        }

        /// <summary>
        /// load custom value
        /// </summary>
        public Object ConfigValuesLoad(String sName)
        {
            // Values are keyed by AutoIncrementID and name. Unlike ConfigValuesStore there is no
            // null check, so it needs a connected store; AppointmentsLoad catches the exception
            // thrown without one.
            return this._RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        /// <summary>
        /// store custom value
        /// </summary>
        public void ConfigValuesStore(String sName, Object Value)
        {
            if (this._RTConfigValues != null)
            {
                this._RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return this._RTConfigValues;
        }

        /// <summary>
        /// Names the single config value this component keeps, the same key used by
        /// AppointmentsLoad and AppointmentsStore.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList sl = new StringList();
            sl.Add("CalendarAppointments");

            return sl;
        }
        #endregion

        /// <summary>
        /// Pairs an occurrence with the start and end of the particular run it belongs to. Missing
        /// times become DateTime.MaxValue, which UpdateAppointmentInfos sends as empty strings.
        /// </summary>
        private class AppointmentInfo
        {
            public ExtendedAppointment Appointment;
            public DateTime Start;
            public DateTime End;

            public AppointmentInfo(ExtendedAppointment appointment, DateTime? start = null, DateTime? end = null)
            {
                Appointment = appointment;
                Start = start ?? DateTime.MaxValue;
                End = end ?? DateTime.MaxValue;
            }
        }
    }
}
