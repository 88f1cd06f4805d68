/*
 * Records values that arrive on per-channel and gateway shared properties as delimited text lines
 * in a log file, with timed or impulse-driven saving and timestamped backups. A handler stores
 * each value on its channel. Depending on SaveTrigger, LogData then builds either one row of all
 * channels (Line mode) or name/value rows (List mode). WriteLine queues a LogEntry snapshot
 * instead of touching the file. A static writer task, started by InitFileLogger and stopped by
 * CleanUp, drains that queue for every instance, writes the header when a file is new or
 * overwritten, and pauses while DoBackup moves the live file away. The running entry number is
 * kept as a runtime value, so numbering continues across restarts.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FileLogger;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Formatting;
using Sydefen.Utils.Sorting;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.ZipTools;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.FileLogger
{
    public class FileLoggerComponent : SydefenComponent
    {
        /// <summary>
        /// Static, so one queue holds the pending lines of every FileLoggerComponent instance.
        /// WriteLine adds to it from handler threads and LoggerThread takes from it, which is why a
        /// thread-safe BlockingCollection is used. Entries left in it when the writer stops stay
        /// queued and are written once StartConsumerThread runs again.
        /// </summary>
        private static BlockingCollection<LogEntry> _LogEntries = new BlockingCollection<LogEntry>();
        /// <summary>
        /// Gate for LogData: while false, incoming values still update their channels, but no line
        /// is built or numbered. It mirrors _Property_Active and is set from AfterLoad,
        /// InitFileLogger, the Active property trigger and the SP_Active input.
        /// </summary>
        private bool _Active;
        /// <summary>
        /// Snapshot of the configured channels taken from _Property_Channels. LogData and GetHeader
        /// walk it ordered by SortOrder, so it is rebuilt whenever the channel list is applied
        /// (InitDynamicProperties and SetDynamicSharedProperties).
        /// </summary>
        private List<FileLoggerChannel> _Channels = new List<FileLoggerChannel>();
        /// <summary>
        /// Maps a channel's name, which is also the name of its shared property, to the channel ID
        /// used as the key into _Property_Channels. SPHandler_ChannelReceived resolves every
        /// incoming value through it.
        /// </summary>
        private Dictionary<string, string> _ChannelIdMap = new Dictionary<string, string>();
        private List<string> _SortedKeyList = new List<string>();
        /// <summary>
        /// Path the writer actually uses. It can differ from the FileName property: AfterLoad
        /// restores it from the FileLoggerFileName runtime value, and SpInFileNameReceived replaces
        /// it at runtime.
        /// </summary>
        private string _ActualFileName { get; set; } = string.Empty;
        /// <summary>
        /// Running entry number written in the Nr. column. It is incremented once per written line
        /// and saved as the LogEntryNumber runtime value after each LogData pass. It is reset to 0
        /// when the target file changes, so the next line gets number 1.
        /// </summary>
        private long _LogNumber;
        private SharedProperty _SPInSaveImpulse;
        private SharedProperty _SPInOutActive;
        private SharedProperty _SPOutLastLine;
        private SharedProperty _SpOutBackupFileName;
        private SharedProperty _SpOutSendImpulse;
        /// <summary>
        /// Calendar parts of the last timer check. CheckBackupRequired compares them with the
        /// current time to detect a new day, week, month or year, then overwrites them. Because
        /// they start at construction time, the first backup happens only after a real boundary has
        /// passed.
        /// </summary>
        private int _lastDay = DateTime.Now.Day;
        private DayOfWeek _lastDayOfWeek = DateTime.Now.DayOfWeek;
        private int _lastMonth = DateTime.Now.Month;
        private int _lastYear = DateTime.Now.Year;
        private SharedProperty _SpInOutFileName;
        private SharedProperty _SpInGateway;
        private SharedProperty _SPOutDebug;
        private bool Verbose;
        /// <summary>
        /// Set by CleanUp and cleared by StartConsumerThread. LoggerThread checks it after each
        /// pass, together with the cancellation token, to leave its loop.
        /// </summary>
        private static bool _StopRequested = false;
        /// <summary>
        /// True while LoggerThread's body runs. StartConsumerThread reads it to avoid starting a
        /// second writer, and CleanUp polls it to wait for the writer to end.
        /// </summary>
        private static bool _LogThreadRunning = false;
        private static CancellationTokenSource _TokenSource = new CancellationTokenSource();
        private static Task _Task = null;
        private static object _Lock = new object();
        /// <summary>
        /// Set while DoBackup moves the live file. LoggerThread skips draining the queue during
        /// that time, so lines wait instead of being written mid-move. The flag is static like the
        /// writer, so a backup in any instance pauses writing for all of them.
        /// </summary>
        private static bool BackUpInProgress = false;
        /// <summary>
        /// Entry the writer has taken but not yet written. Each pass picks it up before taking
        /// anything new from the queue, so a line whose file could not be opened is retried first
        /// and keeps its place in the order.
        /// </summary>
        private static LogEntry _PendingEntry = null;
        
        /// <summary>
        /// Typed wrappers over the component's property store. Each getter casts the value
        /// registered in InitStaticProperties under the given key, so a key and its cast type must
        /// stay in step with that registration.
        /// </summary>
        public FileLoggerChannelList _Property_Channels
        {
            get { return (FileLoggerChannelList)this.GetValue("Channels"); }
            set { this.SetValue("Channels", value); }
        }
        public string _Property_FileName
        {
            get { return (string)this.GetValue("FileName"); }
            set { this.SetValue("FileName", value); }
        }
        public CultureInfoSurrogate _Property_Culture
        {
            get { return (CultureInfoSurrogate)this.GetValue("ValueCulture"); }
            set { this.SetValue("ValueCulture", value); }
        }
        public FileLoggerMode _Property_LogType
        {
            get { return (FileLoggerMode)this.GetValue("LogType"); }
            set { this.SetValue("LogType", value); }
        }
        public FileLoggerSepartor _Property_Separator
        {
            get { return (FileLoggerSepartor)this.GetValue("Separator"); }
            set { this.SetValue("Separator", value); }
        }
        public string _Property_DateFormat
        {
            get { return (string)this.GetValue("DateFormat"); }
            set { this.SetValue("DateFormat", value); }
        }
        public string _Property_TimeFormat
        {
            get { return (string)this.GetValue("TimeFormat"); }
            set { this.SetValue("TimeFormat", value); }
        }
        public bool _Property_Active
        {
            get { return (bool)this.GetValue("Active"); }
            set { this.SetValue("Active", value); }
        }
        public FileLoggerSaveTrigger _Property_SaveTrigger
        {
            get { return (FileLoggerSaveTrigger)this.GetValue("SaveTrigger"); }
            set { this.SetValue("SaveTrigger", value); }
        }
        public bool _Property_LogHeader
        {
            get { return (bool)this.GetValue("LogHeader"); }
            set { this.SetValue("LogHeader", value); }
        }
        public bool _Property_LogNumber
        {
            get { return (bool)this.GetValue("LogNumber"); }
            set { this.SetValue("LogNumber", value); }
        }
        public bool _Property_LogDate
        {
            get { return (bool)this.GetValue("LogDate"); }
            set { this.SetValue("LogDate", value); }
        }
        public bool _Property_LogTime
        {
            get { return (bool)this.GetValue("LogTime"); }
            set { this.SetValue("LogTime", value); }
        }
        public string _Property_BackupFileName
        {
            get { return (string)this.GetValue("BackupFileName"); }
            set { this.SetValue("BackupFileName", value); }
        }
        public string _Property_BackupDateTimeFormat
        {
            get { return (string)this.GetValue("BackupDateTimeFormat"); }
            set { this.SetValue("BackupDateTimeFormat", value); }
        }
        public bool _Property_AppendMode
        {
            get { return (bool)this.GetValue("AppendMode"); }
            set { this.SetValue("AppendMode", value); }
        }
        public AutoBackupModes _Property_AutoBackup
        {
            get { return (AutoBackupModes)this.GetValue("AutoBackup"); }
            set { this.SetValue("AutoBackup", value); }
        }

        
        public bool _Property_ZipBackup
        {
            get { return (bool)this.GetValue("ZipBackup"); }
            set { this.SetValue("ZipBackup", value); }
        }
        public bool _HeaderWritten { get; set; }
        /// <summary>
        /// Registers the persisted settings with their defaults, plus the fixed shared properties.
        /// The defaults give a Line-mode, semicolon-separated file with number, date (dd.MM.yyyy)
        /// and time (HH:mm:ss) columns, a header, append mode on, logging inactive, saving on every
        /// change, and no automatic backup.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("AppendMode", typeof(bool), 0, true);
            this.AddProperty("Channels", typeof(FileLoggerChannelList), 8, new FileLoggerChannelList());
            this.AddProperty("LogType", typeof(FileLoggerMode), 0, FileLoggerMode.Line);
            this.AddProperty("Separator", typeof(FileLoggerSepartor), 0, FileLoggerSepartor.Semicolon);
            this.AddProperty("DateFormat", typeof(string), 0, "dd.MM.yyyy");
            this.AddProperty("TimeFormat", typeof(string), 0, "HH:mm:ss");
            // Numbers are printed with this culture in LogData, so by default 1.5 is written as
            // 1,5.
            this.AddProperty("ValueCulture", typeof(CultureInfoSurrogate), 0, CultureInfoSurrogate.Create(CultureInfo.CreateSpecificCulture("de-DE").LCID));
            this.AddProperty("FileName", typeof(string), 0, "");
            this.AddProperty("BackupFileName", typeof(string), 0, string.Empty);
            this.AddProperty("BackupDateTimeFormat", typeof(string), 0, "yyyyMMddHHmmss");
            this.AddProperty("Active", typeof(bool), 0, false);
            this.AddProperty("SaveTrigger", typeof(FileLoggerSaveTrigger), 0, FileLoggerSaveTrigger.OnChange);
            this.AddProperty("LogHeader", typeof(bool), 0, true);
            this.AddProperty("LogNumber", typeof(bool), 0, true);
            this.AddProperty("LogDate", typeof(bool), 0, true);
            this.AddProperty("LogTime", typeof(bool), 0, true);
            this.AddProperty("AutoBackup", typeof(AutoBackupModes), 0, AutoBackupModes.Off);

            this.AddProperty("ZipBackup", typeof(bool), 0, false);

            // The backup input accepts a plain bool or a boolean data point. Only a true value
            // starts a backup, through SPHandler_BackupImpulse.
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInBackupImpuls", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_BackupImpulse, null, true, false);

            // Outputs of DoBackup: the impulse reports whether a backup file with the expected
            // name exists afterwards, and the file-name output carries the path of the backup or
            // zip that was created.
            _SpOutSendImpulse = this.SharedProperties.AddSharedProperty(this.GetID, "SPOutSendImpulse", typeof(bool), null, true);
            _SpOutBackupFileName = this.SharedProperties.AddSharedProperty(this.GetID, "SPOutBackupFileName", typeof(string), null, true);
            // Both an output, published once after start with the current target path, and an
            // input handled by SpInFileNameReceived that switches the file at runtime.
            _SpInOutFileName = this.SharedProperties.AddSharedProperty(this.GetID, "SpInFileName", typeof(string), new Type[] { typeof(string) }, SpInFileNameReceived, null, true, false);
            _SPInSaveImpulse = this.SharedProperties.AddSharedProperty(this.GetID, "SP_SaveImpulse", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SaveTrigger, null, true, false);
            // SP_Active both reports and sets the active state; its output value is sent once in
            // SendValuesAfterAllComponentsAreTurnedOn.
            _SPInOutActive = this.SharedProperties.AddSharedProperty(this.GetID, "SP_Active", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Active, null, true, true);
            // WriteLine echoes every queued line on SP_LogLine. DEBUG receives the
            // PrintMessageToDebugSp messages and the writer's error reports.
            _SPOutLastLine = this.SharedProperties.AddSharedProperty(this.GetID, "SP_LogLine", typeof(string), null, true);
            _SPOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, "DEBUG", typeof(string), null, true);
            // Gateway packets carry a name and a value. They are buffered in _GatewayValues and,
            // in List mode, written as lines of their own.
            _SpInGateway = this.SharedProperties.AddSharedProperty(this.GetID, "Gateway", new Type[] { typeof(DriverConnectNetPacket) }, SPHandler_Gateway, null, true, true);
        }
        /// <summary>
        /// Starts InitFileLogger on a background task, then publishes the active state and the
        /// current file name straight away without waiting for initialisation. AfterLoad has
        /// already set both values.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            Task.Factory.StartNew(() =>
            {
                InitFileLogger();

            });

            _SPInOutActive.SendValue(_Active);
            _SpInOutFileName.SendValue(_ActualFileName);
        }
        public override void SimulationOff()
        {
            base.SimulationOff();
            // CleanUp runs on a background task because it can block for about three seconds: up
            // to 2000 ms polling for the writer, then up to 1000 ms in StopConsumerThread.
            Task.Factory.StartNew(() =>
            {
                this.CleanUp();
            });
        }

        /// <summary>
        /// Creates one input shared property per configured channel, named after the channel and
        /// typed by it, all routed to SPHandler_ChannelReceived. The channel snapshot used for
        /// logging is then taken from the same list.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (FileLoggerChannel item in _Property_Channels.Values)
            {
                this.SharedProperties.AddSharedProperty(this.GetID, item.GetName(), item.GetTypeSending(), item.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
            }
            this._Channels = (from m in _Property_Channels.Values select m).ToList();
        }
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Copies each channel's shared property ID back onto the channel after loading. A
            // channel with no property of that name keeps its previous SPID.
            foreach (FileLoggerChannel item in _Property_Channels.Values)
            {
                var sp = this.SharedProperties.GetSharedPropertyByInternalName(item.Name);
                if (sp != null)
                {
                    item.SPID = sp.SPID;
                }
            }

            _Active = _Property_Active;
           

            // A file name set at runtime through SpInFileName survives a reload as a runtime
            // value. It is used only while its directory still exists; a missing value or a stored
            // name in a deleted folder falls back to the configured FileName.
            _ActualFileName=GetRTValue("FileLoggerFileName") as string;
            if (_ActualFileName == null || !Directory.Exists(Path.GetDirectoryName(_ActualFileName)))
            {
                _ActualFileName = _Property_FileName;
            }


            // The name map has to exist before any channel value arrives, because
            // SPHandler_ChannelReceived looks up every value in it.
            FillNodeIdMap();
            FillSortedKeyList();
            // A value may reach the logger before InitFileLogger runs in the background: its line
            // takes the header with it.
            this.Header = this.GetHeader();
        }


        public override void Dispose()
        {
            base.Dispose();
            // Same background cleanup as SimulationOff, so Dispose returns without waiting for the
            // writer.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
        }

        /// <summary>
        /// Stops the shared writer. It requests a stop, waits up to 2000 ms in 100 ms steps for
        /// LoggerThread to leave its loop, and only then cancels the token. Afterwards the task and
        /// token source are disposed and the timer subscription is removed. Because _StopRequested
        /// is static, the request applies to the writer serving every instance, and entries still
        /// queued stay in the static queue.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tStart = Environment.TickCount;
            _StopRequested = true;
            try
            {
                var to = Environment.TickCount;
                while (_LogThreadRunning && !TimeFunctions.IsTimeoutEllapsed(to, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_LogThreadRunning)
                {
                    this.StopConsumerThread();
                }

                // _Task is reset because StartConsumerThread starts a new writer only while _Task
                // is null.
                try { _Task?.Dispose(); _Task = null; } catch { }
                try { _TokenSource?.Dispose(); } catch { }

                StopWatchTimerSingleton.Singleton.OnReccurenceEvent -= Swtimer_OnReccurenceEvent;
                StopWatchTimerSingleton.Singleton.Stop();
            }
            catch(Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - tStart)));
            // Cleared unconditionally, so a later StartConsumerThread starts a new writer even if
            // the old one did not confirm its end within the waits.
            _LogThreadRunning = false;
        }


        public override void TurnOn()
        {
            base.TurnOn();
        }
        public override void TurnOff()
        {
            base.TurnOff();
            Task.Factory.StartNew(() =>
            {
                this.CleanUp();
            });
            // The timer subscription is also dropped here synchronously, so no timed LogData or
            // backup starts while the background CleanUp is still waiting for the writer.
            StopWatchTimerSingleton.Singleton.OnReccurenceEvent -= Swtimer_OnReccurenceEvent;
            StopWatchTimerSingleton.Singleton.Stop();
        }


        /// <summary>
        /// Property changes from outside are first offered to the base class. Only when the base
        /// does not accept the name does the chain below route it to the matching setter. Each
        /// setter returns false when the value has the wrong type or a conversion throws. Names not
        /// listed keep the base result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool triggerOK = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!triggerOK)
            {
                if (sInternalPropertyName == "Channels")
                {
                    triggerOK = this.TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "FileName")
                {
                    triggerOK = this.TriggerFilenameChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Active")
                {
                    triggerOK = this.TriggerActiveChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogHeader")
                {
                    triggerOK = this.TriggerLogHeaderChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoBackup")
                {
                    triggerOK = this.TriggerAutoBackup(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogNumber")
                {
                    triggerOK = this.TriggerLogNumberChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogDate")
                {
                    triggerOK = this.TriggerLogDateChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogTime")
                {
                    triggerOK = this.TriggerLogTimeChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SaveTrigger")
                {
                    triggerOK = this.TriggerSaveTriggerChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogType")
                {
                    triggerOK = this.TriggerLogTypeChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Separator")
                {
                    triggerOK = this.TriggerSeparatorChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DateFormat")
                {
                    triggerOK = this.TriggerDateFormatChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TimeFormat")
                {
                    triggerOK = this.TriggerTimeFormatChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ValueCulture")
                {
                    triggerOK = this.TriggerCulture(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BackupFileName")
                {
                    triggerOK = this.TriggerBackupFileName(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BackupDateTimeFormat")
                {
                    triggerOK = this.TriggerBackupDateTimeFormat(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("AppendMode"))
                {
                    triggerOK = this.TriggerAppendMode(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("ZipBackup"))
                {
                    triggerOK = this.TriggerZipBackup(value, ref errorMessage);
                }
            }
            return triggerOK;
        }

        /// <summary>
        /// A non-string value is ignored but still reported as success. DoBackup falls back to
        /// yyyyMMdd_HHmmss when the stored format is empty.
        /// </summary>
        private bool TriggerBackupDateTimeFormat(object value, ref string errMsg)
        {
            bool triggerOK = true;
            try
            {
                string backupDateTimeFormat = value as string;
                if (backupDateTimeFormat != null)
                {
                    _Property_BackupDateTimeFormat = backupDateTimeFormat;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
                triggerOK = false;
            }
            return triggerOK;
        }

        /// <summary>
        /// Stores the path pattern that DoBackup derives each timestamped backup name from. A value
        /// that converts to null leaves the old pattern in place.
        /// </summary>
        private bool TriggerBackupFileName(object value, ref string errMsg)
        {
            bool triggerOK = true;
            try
            {
                string backupFilename = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (backupFilename != null)
                {
                    _Property_BackupFileName = backupFilename;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SimpleTrace.DebugError(ex.ToString());
                triggerOK = false;
            }
            return triggerOK;
        }
        /// <summary>
        /// Expects a display string that ends with the culture name in parentheses, and takes the
        /// text between the last '(' and the final character. Example: for "German (de-DE)" (length
        /// 14, '(' at index 7), count = 14 - 7 - 2 = 5, and Substring(8, 5) gives "de-DE". The
        /// culture is set on the existing surrogate object, not through SetValue. A null value
        /// succeeds without change. If parsing or the CultureInfo constructor throws, the method
        /// returns false and leaves errorMessage untouched.
        /// </summary>
        private bool TriggerCulture(object value, ref string errorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (value != null)
                {
                    string s = (string)value;
                    int ptr1 = s.LastIndexOf("(");
                    int count = s.Length - ptr1 - 2;
                    string s2 = s.Substring(ptr1 + 1, count);
                    this._Property_Culture.Ci = new CultureInfo(s2);
                }
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return triggerOK;
        }
        /// <summary>
        /// Used with DateTime.ToString for the Time column and for the time part of every List-mode
        /// line. The format is not checked here, so any string is accepted.
        /// </summary>
        private bool TriggerTimeFormatChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsString(Value))
                {
                    this._Property_TimeFormat = (string)SydefenValueConverter.ConvertToStringDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Used with DateTime.ToString for the Date column and for the date part of every List-mode
        /// line. The format is not checked here.
        /// </summary>
        private bool TriggerDateFormatChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsString(Value))
                {
                    this._Property_DateFormat = (string)SydefenValueConverter.ConvertToStringDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Changing to a different name restarts numbering (the next line gets 1) and saves the
        /// reset counter; setting the same name keeps the count. The new name also replaces
        /// _ActualFileName, so queued-from-now lines go to the new file at once.
        /// </summary>
        private bool TriggerFilenameChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsString(Value))
                {
                    string fname = (string)SydefenValueConverter.ConvertToStringDotNetType(Value);
                    if (this._Property_FileName != fname)
                    {
                        _LogNumber = 0;
                        this._HeaderWritten = false;
                        this.RuntimeValues_Save();
                    }
                    this._Property_FileName = fname;
                    _ActualFileName = _Property_FileName;

                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Accepts anything SydefenValueChecker treats as boolean. The property and the _Active
        /// gate are updated together, so the next LogData call already sees the change.
        /// </summary>
        private bool TriggerActiveChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(Value))
                {
                    this._Property_Active = SydefenValueConverter.ConvertToBooleanDotNetType(Value);
                    _Active = _Property_Active;
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        private bool TriggerSeparatorChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                // The enum is unboxed directly, so a value of another type throws
                // InvalidCastException, which is reported through ErrorMessage. The separator is
                // read again on each LogData and GetHeader call.
                this._Property_Separator = (FileLoggerSepartor)Value;
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        private bool TriggerLogTypeChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                this._Property_LogType = (FileLoggerMode)Value;
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        private bool TriggerSaveTriggerChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                this._Property_SaveTrigger = (FileLoggerSaveTrigger)Value;
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// AppendMode is copied into each LogEntry in WriteLine, so a change affects only lines
        /// queued afterwards. LoggerThread opens the file in append or overwrite mode according to
        /// the entry.
        /// </summary>
        private bool TriggerAppendMode(object value, ref string errMsg)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    this._Property_AppendMode = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errMsg = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Copied into each LogEntry in WriteLine. LoggerThread writes the header only for entries
        /// with this flag, and only when their file is new or opened in overwrite mode.
        /// </summary>
        private bool TriggerLogHeaderChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(Value))
                {
                    this._Property_LogHeader = SydefenValueConverter.ConvertToBooleanDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bool, numbers (non-zero is true) and the strings "True" and
        /// "False". Other values throw, and the error is returned through ErrorMessage.
        /// </summary>
        private bool TriggerZipBackup(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                this._Property_ZipBackup = Convert.ToBoolean(Value);
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Timed backups come from the timer subscription. InitFileLogger creates that subscription
        /// only if, when it runs, AutoBackup is not Off or a clock-based SaveTrigger is set.
        /// </summary>
        private bool TriggerAutoBackup(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                this._Property_AutoBackup = (AutoBackupModes)Value;
                triggerOK = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// The counter still advances when the Nr. column is off; this flag only hides the number
        /// in each line and in the header.
        /// </summary>
        private bool TriggerLogNumberChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(Value))
                {
                    this._Property_LogNumber = SydefenValueConverter.ConvertToBooleanDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Read on every LogData call, so the next line already follows the new setting.
        /// </summary>
        private bool TriggerLogDateChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(Value))
                {
                    this._Property_LogDate = SydefenValueConverter.ConvertToBooleanDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }
        /// <summary>
        /// Read on every LogData call, so the next line already follows the new setting.
        /// </summary>
        private bool TriggerLogTimeChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(Value))
                {
                    this._Property_LogTime = SydefenValueConverter.ConvertToBooleanDotNetType(Value);
                    triggerOK = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool triggerOK = false;
            try
            {
                FileLoggerChannelList newSourceValue = (FileLoggerChannelList)Value;
                triggerOK = this.SetDynamicSharedProperties(newSourceValue);
                this.FillSortedKeyList();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return triggerOK;
        }

        /// <summary>
        /// The new and the current channel lists go to SharedPropertyCandidateListTrimmer.Trim,
        /// together with SPHandler_ChannelReceived as the handler. Afterwards the name map and the
        /// _Channels snapshot are rebuilt from _Property_Channels. A failure returns false; the
        /// caller then leaves the error message unchanged.
        /// </summary>
        private bool SetDynamicSharedProperties(FileLoggerChannelList newList)
        {
            bool triggerOK = true;
            try
            {
                SharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SPHandler_ChannelReceived, null, this.SharedProperties,
                                    (ISharedPropertyCandidateList)newList, (ISharedPropertyCandidateList)this._Property_Channels,
                                    ComponentCommunicationFacade.Singleton);
                this.FillNodeIdMap();
                this._Channels = (from m in _Property_Channels.Values select m).ToList();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                triggerOK = false;
            }
            return triggerOK;
        }



        /// <summary>
        /// Only a true impulse starts a backup. It runs on a pool task, so the sender does not wait
        /// for file moves and zipping, and it is stamped with the time the task starts.
        /// </summary>
        private void SPHandler_BackupImpulse(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool doBackup = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (!doBackup) return;
            _=Task.Factory.StartNew(() =>
            {
                this.DoBackup(DateTime.Now);
            });
        }
        /// <summary>
        /// Moves the live log file aside under a timestamped name derived from BackupFileName, and
        /// can pack it into a zip. Example: BackupFileName Logs/data.csv with format yyyyMMddHHmmss
        /// gives Logs/data_&lt;timestamp&gt;.csv, or Logs/data_&lt;timestamp&gt;.zip when zipping
        /// is on. BackUpInProgress pauses the writer meanwhile. Queued lines are then written into
        /// a fresh live file, which gets the header again because that file no longer exists.
        /// </summary>
        private void DoBackup(DateTime dt)
        {
            string tempFileName = string.Empty;
            try
            {
                BackUpInProgress = true;
                //1) use a temp file (.tmp) for securing the backup action
                string backupFilename;
                tempFileName = string.Format("{0}.tmp", this._ActualFileName);

                //2) prepare the original backup filename
                backupFilename = _Property_BackupFileName;

                //3) build a backup filename wich contains the currenttimestamp 
                string directory = Path.GetDirectoryName(_Property_BackupFileName);
                string filename = Path.GetFileNameWithoutExtension(_Property_BackupFileName);
                string extension = Path.GetExtension(_Property_BackupFileName);
                // An empty format falls back to a pattern with an underscore between date and
                // time; the property default has no underscore.
                string format = string.IsNullOrEmpty(_Property_BackupDateTimeFormat) ? "yyyyMMdd_HHmmss" : _Property_BackupDateTimeFormat;
                string name1 = string.Format("{0}_{1}", filename, dt.ToString(format));
                string name2 = string.Format("{0}{1}", name1, extension);
                backupFilename = Path.Combine(directory, name2);

                //create backup folder if not exists
                FileInfo backupFileInfo = new FileInfo(backupFilename);
                // A failure to create the folder is only reported. The later move then fails as
                // well, and a false impulse is sent.
                if (!Directory.Exists(backupFileInfo.Directory.FullName ))
                {
                    try
                    {
                        Directory.CreateDirectory(backupFileInfo.Directory.FullName);
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Error creating backup folder: " + ex.Message, true);
                    }
                }


                // if the backup file already exists then delete it
                if (File.Exists(backupFilename))
                {
                    try
                    {
                        File.Delete(backupFilename);
                    }
                    catch(Exception ex)
                    {
                        PrintMessageToDebugSp("Exception deleting backup file: " + ex.Message, true);
                    }
                    
                }

                //5) move the actual file to the backup name
                if (File.Exists(this._ActualFileName))
                {
                    try
                    {
                        File.Move(_ActualFileName, tempFileName);
                    }
                    catch(Exception ex)
                    {
                        PrintMessageToDebugSp("Exception moving file to backup tmp file: " + ex.Message, true);
                    }

                    //6) finalize the backup
                    
                    try
                    {
                        File.Move(tempFileName, backupFilename);
                    }
                    catch(Exception ex)
                    {
                        PrintMessageToDebugSp("Exception moving backup tmp file to backup file: " + ex.Message, true);
                    }
                    

                    //7.1) is the new backupfile generated?
                    if (File.Exists(backupFilename))
                    {
                        //7) do the zipping
                        if (_Property_ZipBackup)
                        {
                            try
                            {
                                // The zip takes the backup name with its last extension replaced,
                                // so data_<timestamp>.csv becomes data_<timestamp>.zip, and the
                                // plain backup is deleted after being added. Any exception here is
                                // swallowed: the file-name output then stays unsent, while the
                                // success impulse below still goes out.
                                string bakPath = backupFilename.Substring(0, backupFilename.LastIndexOf("."));
                                string zipName = bakPath + ".zip";
                                ZipTools.AddFileToBackupZipContainer(zipName, backupFilename, backupFileInfo.Directory.FullName);
                                File.Delete(backupFilename);
                                _SpOutBackupFileName.SendValue(zipName);
                            }
                            catch (Exception)
                            {                                
                            }
                        }
                        else
                        {
                            _SpOutBackupFileName.SendValue(backupFilename);
                        }
                        _SpOutSendImpulse.SendValue(true);
                    }
                    else
                    {
                        _SpOutSendImpulse.SendValue(false);
                    }                    
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception during backup: " + ex.Message, true);
            }
            finally
            {
                // Cleared in finally, so an exception cannot leave the writer paused for good.
                BackUpInProgress = false;
            }
        }
        private void Rollover()
        {
            try
            {
                BackUpInProgress = true;
                System.Threading.Thread.Sleep(1000);
                FileInfo fileInfo = new FileInfo(this._ActualFileName);
                string bakPath = this._ActualFileName.Substring(0, this._ActualFileName.LastIndexOf("."));
                string backupFilename = bakPath + "_" + DateTime.Now.AddDays(-1).ToString("yyyyMMdd_HHmmss") + "." + fileInfo.Extension;
                string zipName = bakPath + ".zip";

                try
                {
                    File.Move(this._ActualFileName, backupFilename);
                    ZipTools.AddFileToBackupZipContainer(zipName, backupFilename, fileInfo.Directory.FullName);
                    File.Delete(backupFilename);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Error adding file to zip:" + ex.Message, true);
                }
            }
            catch(Exception ex)
            {
                PrintMessageToDebugSp("ERollover Exception: " + ex.Message, true);
            }
            BackUpInProgress = false;
        }
        /// <summary>
        /// Logs one entry per received boolean according to SaveTrigger: Cyclic logs on every
        /// value, Rising only on true and Falling only on false. No previous value is kept, so two
        /// true values in a row both count under Rising. Other modes ignore this input. Because no
        /// channel is passed, List mode writes every changed channel and every buffered gateway
        /// value.
        /// </summary>
        private void SPHandler_SaveTrigger(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool isOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (this._Property_SaveTrigger == FileLoggerSaveTrigger.Cyclic ||
                        (isOn && this._Property_SaveTrigger == FileLoggerSaveTrigger.Rising) ||
                        (!isOn && this._Property_SaveTrigger == FileLoggerSaveTrigger.Falling))
                    {
                        this.LogData(null, timestamp);
                    }
                }
            }
            catch(Exception ex)
            {
                PrintMessageToDebugSp("Exception during save trigger handling: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Switches the log file at runtime and is ignored in the editor. A null name, a path whose
        /// directory does not exist (a bare file name has an empty directory and fails too), or the
        /// current name changes nothing. Otherwise the name is stored as the FileLoggerFileName
        /// runtime value for AfterLoad, and numbering restarts at 1.
        /// </summary>
        private void SpInFileNameReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (AppFunctions.IsEditor())
                {
                    return;
                }

                string fileName = value as string;
                if (fileName == null) { return; }
                if (!Directory.Exists(Path.GetDirectoryName(fileName))) { return; }
                if (this._ActualFileName == fileName) { return; }
                this._ActualFileName = fileName;

                
                this.SetRTValue("FileLoggerFileName", fileName);
                _LogNumber = 0;
                _HeaderWritten = false;
                this.RuntimeValues_Save();
            }

            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            
        }

        /// <summary>
        /// Same effect as the Active property trigger, but driven by the SP_Active input;
        /// non-boolean values are ignored.
        /// </summary>
        private void SPHandler_Active(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool isActive = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    this._Property_Active = isActive;
                    _Active = _Property_Active;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Latest value per gateway packet name. SPHandler_Gateway fills it, and LogData empties it
        /// after a List-mode pass without a channel. The lock on this dictionary serialises the
        /// handler's updates with LogData's read-and-clear.
        /// </summary>
        private Dictionary<string, string> _GatewayValues = new Dictionary<string, string>();
        private void SPHandler_Gateway(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only an exact DriverConnectNetPacket is accepted; a derived type fails the GetType
            // comparison. A repeated name overwrites its buffered value, so only the newest value
            // per name waits for the next pass.
            if (value != null && value.GetType() == typeof(DriverConnectNetPacket))
            {
                DriverConnectNetPacket packet = (DriverConnectNetPacket)value;

                lock(_GatewayValues)
                {
                    try
                    {
                        if (!_GatewayValues.ContainsKey(packet.Name))
                        {
                            _GatewayValues.Add(packet.Name, packet.Value?.ToString());
                        }
                        else
                        {
                            _GatewayValues[packet.Name] = packet.Value?.ToString();
                        }
                    }
                    catch
                    {
                        ;
                    }
                }

                // Under OnChange, List mode writes one name/value line when both are non-empty. A
                // null or empty value instead triggers the full pass over changed channels and
                // buffered gateway values. In Line mode this call writes an ordinary row of
                // channel values, in which the packet has no column.
                if (this._Property_SaveTrigger == FileLoggerSaveTrigger.OnChange)
                {
                    this.LogData(null, timestamp, packet.Name, packet.Value?.ToString());
                }
            }
        }

        /// <summary>
        /// Stores an incoming value on its channel, found by looking up the shared property's name
        /// in _ChannelIdMap. An unknown name throws KeyNotFoundException, which is only reported.
        /// String values containing the marker "$%&amp;" keep only the text after its first
        /// occurrence, so "abc$%&amp;12.5" becomes "12.5".
        /// </summary>
        private void SPHandler_ChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                FileLoggerChannel chnl = this._Property_Channels[this._ChannelIdMap[sharedProperty.Name]];
                if (SydefenValueChecker.IsString(value))
                {
                    string val = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                    if (val.Contains("$%&"))
                    {
                        int index = val.IndexOf("$%&");
                        int cut = index + 3;
                        int len = val.Length - cut;
                        value = val.Substring(cut, len);
                    }
                }

                // Without a format string, a value that converts to a number is stored as a double
                // scaled by the channel factor (20 with Factor 0.5 gives 10); anything else is
                // stored unchanged. With a format string, the formatter applies the factor and the
                // culture, and the channel holds its result.
                if (string.IsNullOrEmpty(chnl.FormatString))
                {
                    object formattedValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                    if (formattedValue != null)
                    {
                        double doubleValue;
                        if (double.TryParse(formattedValue.ToString(), out doubleValue))
                        {
                            chnl.Value = doubleValue * chnl.Factor;
                        }
                        else
                        {
                            chnl.Value = value;
                        }
                    }
                    else
                    {
                        chnl.Value = value;
                    }
                }
                else
                {
                    chnl.Value = SydefenValueFormatter.GetFormattedValue(value, chnl.FormatString, chnl.Factor, this._Property_Culture.Ci);
                }
               
                // Only OnChange logs here. The other triggers just keep the newest value for the
                // next timed or impulse-driven row.
                if (this._Property_SaveTrigger == FileLoggerSaveTrigger.OnChange)
                {
                    this.LogData(chnl, timestamp);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("channel received exception: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Runs on the background task started after all components are on. It restores the entry
        /// number, subscribes the timer when a timed save or auto-backup is configured, rebuilds
        /// the header from the current settings and starts the shared writer. Errors go to the
        /// DEBUG output and the trace; the elapsed time is traced in every case.
        /// </summary>
        private void InitFileLogger()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tStart = Environment.TickCount;
            try
            {
                this.RuntimeValues_Load();
                this._Active = this._Property_Active;
                // Any auto-backup mode other than Off, or a clock-based save trigger, needs the
                // stopwatch timer. Cyclic, Rising, Falling and OnChange work without it.
                if (this._Property_AutoBackup != AutoBackupModes.Off || 
                    this._Property_SaveTrigger == FileLoggerSaveTrigger.On15MinIntervall ||
                    this._Property_SaveTrigger == FileLoggerSaveTrigger.On30MinIntervall ||
                    this._Property_SaveTrigger == FileLoggerSaveTrigger.OnFullHour ||
                    this._Property_SaveTrigger == FileLoggerSaveTrigger.OnDayChanged)
                {
                    // Removing the handler before adding it keeps a repeated init from attaching
                    // it twice.
                    StopWatchTimerSingleton.Singleton.OnReccurenceEvent -= Swtimer_OnReccurenceEvent;
                    StopWatchTimerSingleton.Singleton.OnReccurenceEvent += Swtimer_OnReccurenceEvent;
                    StopWatchTimerSingleton.Singleton.Start();
                }


                // Rebuilt from the settings current at init, replacing the header made in
                // AfterLoad.
                this.Header = this.GetHeader();
                StartConsumerThread();
                PrintMessageToDebugSp("Init done.");
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Init exeption: " + ex.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - tStart)));
        }
        /// <summary>
        /// Called by the stopwatch timer with its own time dt. The minute of dt decides whether a
        /// timed row is written, while the row itself is stamped with DateTime.Now. For example,
        /// under On15MinIntervall dt at minute 30 logs and minute 31 does not; OnDayChanged logs
        /// only at 00:00. The backup check follows every event, whatever the save trigger, even
        /// when logging threw.
        /// </summary>
        private void Swtimer_OnReccurenceEvent(DateTime dt)
        {
            try
            {
                DateTime timestamp = DateTime.Now;
                if (this._Property_SaveTrigger == FileLoggerSaveTrigger.On15MinIntervall)
                {
                    if (dt.Minute == 0 || dt.Minute == 15 || dt.Minute == 30 || dt.Minute == 45)
                    {
                        this.LogData(null, timestamp);
                    }
                }
                else if (this._Property_SaveTrigger == FileLoggerSaveTrigger.On30MinIntervall)
                {
                    if (dt.Minute == 0 || dt.Minute == 30)
                    {
                        this.LogData(null, timestamp);
                    }
                }
                else if (this._Property_SaveTrigger == FileLoggerSaveTrigger.OnFullHour)
                {
                    if (dt.Minute == 0)
                    {
                        this.LogData(null, timestamp);
                    }
                }
                else if (this._Property_SaveTrigger == FileLoggerSaveTrigger.OnDayChanged)
                {
                    if (dt.Hour == 0 && dt.Minute == 0) // day changed
                    {
                        this.LogData(null, timestamp);
                    }
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            this.CheckBackupRequired();
        }
        /// <summary>
        /// Compares the calendar parts saved at the previous timer event with now, and backs up
        /// once per boundary of the configured AutoBackup unit. Week needs both a change of weekday
        /// and the new day being Monday, so a Sunday-to-Monday change triggers it. The saved parts
        /// are updated on every call, so each boundary is acted on only once; with AutoBackup Off
        /// only that update happens.
        /// </summary>
        private void CheckBackupRequired()
        {
            DateTime now = DateTime.Now;
            bool doBackup = false;
            if (this._Property_AutoBackup == AutoBackupModes.Day)
            {
                if (this._lastDay != now.Day)
                {
                    doBackup = true;
                }
            }
            if (this._Property_AutoBackup == AutoBackupModes.Week)
            {
                if (this._lastDayOfWeek != now.DayOfWeek && now.DayOfWeek == DayOfWeek.Monday)
                {
                    doBackup = true;
                }
            }
            if (this._Property_AutoBackup == AutoBackupModes.Month)
            {
                if (this._lastMonth != now.Month)
                {
                    doBackup = true;
                }
            }
            if (this._Property_AutoBackup == AutoBackupModes.Year)
            {
                if (this._lastYear != now.Year)
                {
                    doBackup = true;
                }
            }

            this._lastDay = DateTime.Now.Day;
            this._lastDayOfWeek = DateTime.Now.DayOfWeek;
            this._lastMonth = DateTime.Now.Month;
            this._lastYear = DateTime.Now.Year;

            if (doBackup)
            {
                // The backup runs synchronously on the timer's callback thread after a 2000 ms
                // pause, stamped with the time read before the pause.
                Thread.Sleep(2000);
                this.DoBackup(now);
            }
        }
        /// <summary>
        /// Rebuilds the name-to-ID map from the channel list. If two channels share a name, the
        /// first one listed keeps the entry, and values for that name always go to it.
        /// </summary>
        private void FillNodeIdMap()
        {
            _ChannelIdMap.Clear();
            foreach(var item in _Property_Channels.Values)
            {
                if (!_ChannelIdMap.ContainsKey(item.Name))
                {
                    _ChannelIdMap.Add(item.Name, item.ID.ToString());
                }
            }
        }
        private void FillSortedKeyList()
        {
            ArrayList mySortedList = new ArrayList();
            foreach (string key in this._Property_Channels.Keys)
            {
                mySortedList.Add(this._Property_Channels[key]);
            }
            IComparer myComparer = new CompareStringsWithDigits();
            mySortedList.Sort(myComparer);
            this._SortedKeyList = new List<string>();
            for (int i = 0; i < mySortedList.Count; i++)
            {
                this._SortedKeyList.Add(((FileLoggerChannel)mySortedList[i]).GetIdentifier().ToString());
            }
        }
        /// <summary>
        /// Builds the text for one log event and hands it to WriteLine; nothing happens while
        /// _Active is false. Line mode writes one row with all channels, whichever value changed.
        /// In List mode, the rows written depend on the arguments: a channel, a gateway name with a
        /// value, or neither. Exceptions are reported to DEBUG and the trace, not thrown, and the
        /// entry number is saved at the end of a successful pass.
        /// </summary>
        private void LogData(FileLoggerChannel channel, DateTime timeStamp, string name = null, string valueString = null)
        {
            if (this._Active)
            {
                try
                {
                    string line = "";
                    string separator = this.GetSeparator();
                    if (this._Property_LogType == FileLoggerMode.Line)
                    {
                        // Line mode increments the counter per row even when the Nr. column is
                        // hidden. It uses the timeStamp argument for date and time, whereas
                        // List-mode rows use DateTime.Now.
                        this._LogNumber++;
                        if (this._Property_LogNumber)
                        {
                            line += this._LogNumber.ToString() + separator;
                        }
                        if (this._Property_LogDate)
                        {
                            line += timeStamp.ToString(this._Property_DateFormat) + separator;
                        }
                        if (this._Property_LogTime)
                        {
                            line += timeStamp.ToString(this._Property_TimeFormat) + separator;
                        }

                        // Channels appear in SortOrder, and an empty value still adds its
                        // separator, which keeps the columns aligned with the header. IFormattable
                        // values are printed with the configured culture. Example: number 7, A=1.5
                        // and B=null under de-DE build 7;<date>;<time>;1,5;; and the trailing
                        // separator is then cut once, giving 7;<date>;<time>;1,5;
                        foreach(FileLoggerChannel flc in this._Channels.OrderBy(x => x.SortOrder))
                        {
                            try
                            {
                                var itm = flc.Value; 
                                if (((object)itm) != null)
                                {
                                    string str = ((object)itm).ToString();
                                    try
                                    {
                                        if (itm is IFormattable formattable)
                                        {
                                            str = formattable.ToString(null, this._Property_Culture.Ci);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp("LogData() Exception for Channel " + flc.Name + " converting Value as IFormattable: " + ex.Message, true);
                                    }
                                    
                                    line += str;
                                }
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("LogData() Exception for Channel " + flc.Name + ": " + ex.Message, true);
                            }
                            line += separator;
                        }
                        if (line.EndsWith(separator))
                        {
                            line = line.Substring(0,line.LastIndexOf(separator));
                        }
                        this.WriteLine(line);
                    }
                    else if (this._Property_LogType == FileLoggerMode.List)
                    {
                        // A single channel update writes one row for that channel; its value uses
                        // plain ToString without the configured culture.
                        if (channel != null && channel.Value != null)
                        {
                            try
                            {
                                this._LogNumber++;
                                if (this._Property_LogNumber)
                                {
                                    line += this._LogNumber.ToString() + separator;
                                }
                                line += channel.Name + separator;
                                if (this._Property_LogDate)
                                {
                                    line += DateTime.Now.ToString(this._Property_DateFormat) + separator;
                                }
                                if (this._Property_LogTime)
                                {
                                    line += DateTime.Now.ToString(this._Property_TimeFormat) + separator;
                                }
                                line += ((object)channel.Value).ToString();
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("LogData() Exception for Channel " + channel.Name + ": " + ex.Message, true);
                            }

                            this.WriteLine(line);
                        }
                        else if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(valueString))
                        {
                            line = "";
                            this._LogNumber++;
                            if (this._Property_LogNumber)
                            {
                                line += this._LogNumber.ToString() + separator;
                            }
                            line += name + separator;
                            if (this._Property_LogDate)
                            {
                                line += DateTime.Now.ToString(this._Property_DateFormat) + separator;
                            }
                            if (this._Property_LogTime)
                            {
                                line += DateTime.Now.ToString(this._Property_TimeFormat) + separator;
                            }
                            line += valueString;
                            this.WriteLine(line);
                        }
                        else
                        {
                            // Pass without a specific source, as from the timer or the save
                            // trigger. It writes one row per channel whose ValueChanged flag is
                            // set, clearing the flag, then one row per buffered gateway value.
                            // Example: two changed channels and one gateway entry give three rows
                            // numbered n+1 to n+3.
                            foreach (FileLoggerChannel flc in this._Channels.OrderBy(x => x.SortOrder))
                            {
                                try
                                {
                                    line = "";
                                    if (!flc.ValueChanged) continue;
                                    flc.ValueChanged = false;
                                    this._LogNumber++;
                                    if (this._Property_LogNumber)
                                    {
                                        line += this._LogNumber.ToString() + separator;
                                    }
                                    line += flc.Name + separator;
                                    if (this._Property_LogDate)
                                    {
                                        line += DateTime.Now.ToString(this._Property_DateFormat) + separator;
                                    }
                                    if (this._Property_LogTime)
                                    {
                                        line += DateTime.Now.ToString(this._Property_TimeFormat) + separator;
                                    }
                                    // A null value leaves the value field empty, but the row with
                                    // number, name, date and time is still written.
                                    if (((object)flc.Value) != null)
                                    {
                                        string strVal = flc.Value is IFormattable ? ((IFormattable)flc.Value).ToString(null, this._Property_Culture.Ci) : ((object)flc.Value).ToString();
                                        line += strVal;
                                    }
                                    if (!string.IsNullOrEmpty(line))
                                    {
                                        this.WriteLine(line);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("LogData() Exception for Channel " + flc.Name + ": " + ex.Message, true);
                                }
                            }
                            lock (_GatewayValues)
                            {
                                try
                                {
                                    foreach (var gv in _GatewayValues)
                                    {
                                        line = "";
                                        this._LogNumber++;
                                        if (this._Property_LogNumber)
                                        {
                                            line += this._LogNumber.ToString() + separator;
                                        }
                                        line += gv.Key + separator;
                                        if (this._Property_LogDate)
                                        {
                                            line += DateTime.Now.ToString(this._Property_DateFormat) + separator;
                                        }
                                        if (this._Property_LogTime)
                                        {
                                            line += DateTime.Now.ToString(this._Property_TimeFormat) + separator;
                                        }
                                        line += gv.Value;
                                        this.WriteLine(line);
                                    }
                                    // Clearing after the pass means each buffered gateway value is
                                    // written once, and again only after a new packet for that
                                    // name.
                                    _GatewayValues.Clear();
                                }
                                catch
                                {
                                    ;
                                }
                            }
                        }
                    }
                    this.RuntimeValues_Save();
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("LogData() Exception: " + ex.Message, true);
                }
            }
        }
        /// <summary>
        /// Maps the Separator setting to its character. Any value outside the three known ones
        /// falls back to a semicolon.
        /// </summary>
        private string GetSeparator()
        {
            string sep = ";";
            switch (this._Property_Separator)
            {
                case FileLoggerSepartor.Semicolon:
                    sep = ";";
                    break;
                case FileLoggerSepartor.Comma:
                    sep = ",";
                    break;
                case FileLoggerSepartor.Tab:
                    sep = "\t";
                    break;
                default:
                    sep = ";";
                    break;
            }
            return sep;
        }
        /// <summary>
        /// Header text copied into every queued entry. GetHeader sets it in AfterLoad and
        /// InitFileLogger.
        /// </summary>
        string Header = "";
        /// <summary>
        /// Builds the column header for the current mode. In Line mode, with all optional columns
        /// on and channels A and B in SortOrder, the result is Nr.;Date;Time;A;B. In List mode it
        /// is Nr.;Name;Date;Time;Value, with the optional columns dropped when off. CR and LF are
        /// stripped so that a channel name containing a line break cannot split the header over two
        /// lines.
        /// </summary>
        private string GetHeader()
        {
            string header = "";
            string separator = this.GetSeparator();
            try
            {
                if (this._Property_LogType == FileLoggerMode.Line)
                {
                    if (this._Property_LogNumber)
                    {
                        header += "Nr." + separator;
                    }
                    if (this._Property_LogDate)
                    {
                        header += "Date" + separator;
                    }
                    if (this._Property_LogTime)
                    {
                        header += "Time" + separator;
                    }
                    foreach (FileLoggerChannel flc in this._Channels.OrderBy(x => x.SortOrder))
                    {
                        if (!header.EndsWith(separator))
                        {
                            header += separator;
                        }
                        header += flc.Name;
                    }
                }
                else if(this._Property_LogType == FileLoggerMode.List)
                {
                    if (this._Property_LogNumber)
                    {
                        header += "Nr." + separator;
                    }
                    header += "Name" + separator;
                    if (this._Property_LogDate)
                    {
                        header += "Date" + separator;
                    }
                    if (this._Property_LogTime)
                    {
                        header += "Time" + separator;
                    }
                    header += "Value";

                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return header.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        /// <summary>
        /// Does not write the file itself. It makes sure the target directory exists on the
        /// caller's thread, queues a LogEntry that snapshots line, header, header flag, file name,
        /// append mode and debug output, and echoes the line on SP_LogLine at once, before the
        /// writer has stored it. With an empty file name the directory step is skipped, and the
        /// writer later drops the entry, since StreamWriter rejects an empty path with an
        /// ArgumentException.
        /// </summary>
        private void WriteLine(string line)
        {
            if (!string.IsNullOrEmpty(_ActualFileName))
            {
                FileInfo fi = new FileInfo(_ActualFileName);
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
            }
                    
            var logEntry = new LogEntry()
            {
                Line = line,
                LogHeader = this._Property_LogHeader,
                Header = this.Header,
                FileName = _ActualFileName,
                AppendMode = _Property_AppendMode,
                spDebug = this._SPOutDebug
            };
            _LogEntries.Add(logEntry);
            this._SPOutLastLine.SendValue(line);
        }
        /// <summary>
        /// Starts the single static writer under _Lock, so concurrent inits from several instances
        /// cannot start two. A fresh token source replaces one that may already have been
        /// cancelled. No task is started while _Task still holds the previous one, which is why
        /// CleanUp resets it to null.
        /// </summary>
        private static void StartConsumerThread()
        {
            lock (_Lock)
            {
                if (!_LogThreadRunning)
                {
                    _StopRequested = false;
                    _TokenSource = new CancellationTokenSource();

                    if (_Task == null)
                    {
                        _Task = Task.Factory.StartNew(LoggerThread, _TokenSource.Token);
                    }
                }
            }
        }
        /// <summary>
        /// Writer loop shared by all instances. Every 100 ms, unless a backup is running, it drains
        /// the queue entry by entry. For each entry it opens the entry's file, writes the header
        /// when needed and then the line, and closes the file again, so each line is flushed on its
        /// own and entries can target different files. It ends after the current pass once the
        /// token is cancelled or a stop is requested.
        /// </summary>
        private static void LoggerThread()
        {
            _LogThreadRunning = true;

            SharedProperty sp = null;

            try
            {
                LogEntry le = null;
                bool onlyAppend = false;
                do
                {
                    try
                    {
                        if (!BackUpInProgress)
                        {
                            while ((le = _PendingEntry) != null || _LogEntries.TryTake(out le))
                            {
                                _PendingEntry = le;
                                // The header is written when the file did not exist before
                                // opening, or when AppendMode is off. In the latter case
                                // StreamWriter truncates the file, so it holds just the header and
                                // the latest line.
                                onlyAppend = File.Exists(le.FileName);
                                sp = le?.spDebug;
                                using (StreamWriter file = new StreamWriter(le.FileName, le.AppendMode, System.Text.Encoding.Default))
                                {
                                    //send debug output if configured to spDebug                                    
                                    try
                                    {
                                        if (!onlyAppend || !le.AppendMode)
                                        {
                                            if (le.LogHeader)
                                            {
                                                file.WriteLine(le.Header);
                                            }
                                        }
                                        file.WriteLine(le.Line);
                                    }
                                    catch(Exception ex)
                                    {
                                        sp.SendValue(" file.WriteLine Exception: " + ex.Message);
                                    }
                                    // Reached both after a successful write and after an error
                                    // while writing, so only a failure to open the file leaves the
                                    // entry pending.
                                    _PendingEntry = null;
                                }                                
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only a file that cannot be opened for now (locked) keeps its entry to be
                        // tried again; an entry whose file can never be opened is dropped.
                        if (!(ex is IOException))
                        {
                            _PendingEntry = null;
                        }
                        sp.SendValue(" file.WriteLine Exception: " + ex.Message);
                    }
                    Thread.Sleep(100);
                } while (!_TokenSource.Token.IsCancellationRequested && !_StopRequested);
            }
            catch (ThreadAbortException  ex)
            {
                // Thread.ResetAbort cancels the pending abort, so the error can still be reported
                // and the finally block clears the running flag.
                Thread.ResetAbort();
                sp?.SendValue(" file.WriteLine Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                sp?.SendValue(" file.WriteLine Exception: " + ex.Message);
            }
            finally
            {
                _LogThreadRunning = false;
            }
        }

        /// <summary>
        /// Used by CleanUp when the writer has not ended after the stop request. It cancels the
        /// token, which the loop checks after each pass, and waits at most 1000 ms before disposing
        /// the task.
        /// </summary>
        private void StopConsumerThread()
        {
            try
            {
                _TokenSource.Cancel();
                if (_Task != null)
                {
                    _Task.Wait(1000);
                    _Task.Dispose();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends a message to the DEBUG output when that property exists; with traceLog it is also
        /// traced as an error with a FileLogger prefix. Messages flagged verboseOnly pass only when
        /// Verbose is set.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || this.Verbose)
            {
                string s = message;
                if (this._SPOutDebug != null)
                {
                    this._SPOutDebug.SendValue(s);
                }
                if (traceLog)
                {
                    SimpleTrace.Error(string.Format("FileLogger: {0}", message));
                }
            }
        }

        /// <summary>
        /// Stores the entry counter as the LogEntryNumber runtime value. RuntimeValues_Load reads
        /// it back in InitFileLogger, so numbering continues after a restart.
        /// </summary>
        private void RuntimeValues_Save()
        {
            this.SetRTValue("LogEntryNumber", this._LogNumber);
        }
        private void RuntimeValues_Load()
        {
            try
            {
                // Convert.ToInt64 maps a missing (null) runtime value to 0, so a fresh component
                // starts counting at 1. A value that cannot be converted is traced and leaves the
                // counter unchanged.
                this._LogNumber = Convert.ToInt64(this.GetRTValue("LogEntryNumber"));
            }
            catch(Exception ex)
            {
               SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
