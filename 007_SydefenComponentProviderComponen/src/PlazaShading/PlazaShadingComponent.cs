/*
 * Drives shading motors from a table of positions per hour of year. A CSV file is imported into
 * arrays of hours, motor numbers and positions. A minute timer then checks whether the hour of
 * year has changed and, if so, sends each motor's changed position as an 8-bit value to its group
 * address through the CytezaConnection shared property. The table is also exported as a log file
 * and stored as a runtime value that AfterLoad reloads. DriverActivated, taken from Autostart or
 * the Running shared property, gates every update, and only InitPlazaShading starts the timer; the
 * arrays must be filled by AfterLoad or an import before an update runs.
 */
using System;
using System.Collections.Generic;
using Sydefen.Utils.Conversion;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Utils;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Resources;
using Sydefen.Component.Definitions.Worker;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.PlazaShading;
using Sydefen.Definitions.Protocol.DPT;
using Sydefen.Definitions.Resources;
using Sydefen.Definitions.Paths;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Datapoint;

namespace Sydefen.ComponentProvider.Components.PlazaShading
{
    internal class MotorData
    {
        public Dictionary<int, int> HourOfYearPositions = new Dictionary<int, int>();
    }

    public class PlazaShadingComponent : SydefenComponent
    {
        private bool? _lastResult = null;
        /// <summary>
        /// Gates position updates and value handling; set from Autostart in AfterLoad, TurnOn and
        /// TriggerDriverOnOff, and from the Running shared property in SPHandler_DriverOnOff.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Set by CleanUp and cleared by InitPlazaShading.
        /// </summary>
        private bool StopRequested;
        private System.Timers.Timer _minutetimer;
        /// <summary>
        /// Set through the DebugVerbose shared property; while false, PrintMessageToDebugSp drops
        /// messages flagged verboseOnly.
        /// </summary>
        private bool Verbose;

        #region Properties
        // ReSharper disable UnusedMember.Global

        /// <summary>
        /// Statische Property für die Kanalliste (Motor-Zuordnungen)
        /// </summary>
        public PlazaShadingChannelList _Property_Channels
        {
            get { return (PlazaShadingChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Statische Property für den maximalen Verfahrweg
        /// </summary>
        public int _Property_MaxTravel
        {
            get { return (int)GetValue("MaxTravel"); }
            set { SetValue("MaxTravel", value); }
        }

        /// <summary>
        /// Statische Property für die Verzögerung zwischen zwei Motoren
        /// </summary>
        public int _Property_Delay
        {
            get { return (int)GetValue("Delay"); }
            set { SetValue("Delay", value); }
        }

        /// <summary>
        /// Statische Property für den automatischen Start
        /// </summary>
        public bool _Property_Autostart
        {
            get { return (bool)GetValue("Autostart"); }
            set { SetValue("Autostart", value); }
        }

        /// <summary>
        /// Statische Property für das Senden der Positionen beim Start
        /// </summary>
        public bool _Property_SendPositionsOnStart
        {
            get { return (bool)GetValue("SendPositionsOnStart"); }
            set { SetValue("SendPositionsOnStart", value); }
        }
        // ReSharper restore UnusedMember.Global

        #endregion

        #region methods

        /// <summary>
        /// Diese Methode erzeugt alle statischen Eigenschaften der Komponente (die, welche im Editor eingestellt werden können).
        /// Sie muss von den spezifischen Komponenten überschrieben werden
        /// </summary>
        public override void InitStaticProperties()
        {
            // The five editor properties are registered with their defaults: an empty channel
            // list, Autostart and SendPositionsOnStart off, Delay 50 and MaxTravel 250. Shared
            // properties with a handler take input; the others are only sent from here.
            base.InitStaticProperties();
            base.AddProperty("Channels", typeof(PlazaShadingChannelList), (ushort)Condition.Analyzing,
                new PlazaShadingChannelList());
            base.AddProperty("Autostart", typeof(bool), (ushort)Condition.Analyzing, false);
            base.AddProperty("SendPositionsOnStart", typeof(bool), (ushort)Condition.Analyzing, false);
            base.AddProperty("Delay", typeof(int), (ushort)Condition.Analyzing, 50);
            base.AddProperty("MaxTravel", typeof(int), (ushort)Condition.Analyzing, 250);

            // Running accepts a bool or a DataPointBooleanValue, so a plain bool and a data point
            // both reach SPHandler_DriverOnOff; the current state is also sent back out once all
            // components are on.
            _spInOutRunning = base.SharedProperties.AddSharedProperty(GetID, "Running", typeof(DataPointBooleanValue),
                new[]
                {
                    typeof(bool),
                    typeof(DataPointBooleanValue)
                }, SPHandler_DriverOnOff, null, true, false);

            _spOutUpdtateInProgress = base.SharedProperties.AddSharedProperty(GetID, "InProgress", typeof(bool), null, true);

            _spOutImportInProgress =
                base.SharedProperties.AddSharedProperty(GetID, "ImportInProgress", typeof(bool), null, true);
            _spOutImportLogSucceed =
                base.SharedProperties.AddSharedProperty(GetID, "ImportLogSucceeded", typeof(bool), null, true);
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[]
            {
                typeof(bool),
                typeof(DataPointBooleanValue)
            }, SPHandler_DebugVerbose, null, true, false);
            _spInExport = base.SharedProperties.AddSharedProperty(GetID, "Export", new[]
            {
                typeof(object)
            }, SPHandler_Export, null, true, false);
            _spInImportData = base.SharedProperties.AddSharedProperty(GetID, "ImportData", new[]
            {
                typeof(string)
            }, SPHandler_ImportData, null, true, false);
            _spOutImportResult = base.SharedProperties.AddSharedProperty(GetID, "ImportResult", typeof(string), null, true);
            _spOutCytezaConnection = base.SharedProperties.AddSharedProperty(GetID, "CytezaConnection", typeof(EISState), null, true);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Initialisation runs on a pool task, so starting the timer and any first position
            // send do not block this call; Running is published whether or not the driver is
            // active.
            if (DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitPlazaShading();
                });
            }
            _spInOutRunning.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Only a non-empty display name is copied, so an empty one keeps the existing name.
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                    sp.DisplayName = spinf.DisplayName;
            }
        }

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                // The text after the last underscore is replaced by '#' and a resource string,
                // e.g. "Motor_3" becomes "Motor#" plus the resource text. A name without an
                // underscore gives index -1, Substring throws, and the catch returns the name
                // unchanged.
                int index = spName.LastIndexOf("_",StringComparison.Ordinal);
                result = spName.Substring(0, index) + "#";
                result += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }

        public override void SimulationOff()
        {
            // CleanUp runs on a pool task before the base class handles the simulation switch.
            Task.Factory.StartNew(CleanUp);
            base.SimulationOff();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;

            try
            {
                // Stopping only sets the flag; the minute timer keeps running, and updates are
                // gated by DriverActivated instead. TurnOff and Dispose stop the timer themselves.
                StopRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
        {

            base.InitDynamicProperties();

            // Runs here and again whenever the channel list property changes.
            FillChannelMap();

        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // einmal alle Kanäle nach ihrem Namen durchsuchen
            // und die SPID der zugehörigen SharedProperty setzen
            foreach (PlazaShadingChannel softChannel in _Property_Channels.Values)
            {
                // Channels are matched to shared properties by internal name; a channel without a
                // matching property keeps its current SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(softChannel.Name);
                if (sp != null)
                {
                    softChannel.SPID = sp.SPID;
                }
            }

            // Autostart decides whether SendValuesAfterAllComponentsAreTurnedOn starts the driver;
            // the stored table is reloaded so positions are available without a new import.
            DriverActivated = _Property_Autostart;

            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // The timer is stopped synchronously so no update can start after disposal, while the
            // flag change runs on a task.
            StopMinuteTimer();
            Task.Factory.StartNew(CleanUp);
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Only the flag is reset here; the timer is started by InitPlazaShading, not by
            // TurnOn.
            DriverActivated = _Property_Autostart;
        }

        public override void TurnOff()
        {
            // As in Dispose, the timer stops at once and CleanUp runs on a task.
            StopMinuteTimer();
            Task.Factory.StartNew(CleanUp);
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles the name first; only if it declines are this component's own
            // properties tried, and an unknown name returns false with errorMessage left to the
            // base.
            bool retValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (retValue == false)
            {
                if (sInternalPropertyName == "Channels")
                {
                    retValue = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Autostart")
                {
                    retValue = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Delay")
                {
                    retValue = TriggerDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxTravel")
                {
                    retValue = TriggerMaxTravel(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendPositionsOnStart")
                {
                    retValue = TriggerSendPositionsOnStart(value, ref errorMessage);
                }
                
            }

            return retValue;
        }

        private bool TriggerSendPositionsOnStart(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                // A value that Convert cannot turn into a bool throws, leaving the property
                // unchanged and returning the exception message.
                _Property_SendPositionsOnStart = Convert.ToBoolean(Value);
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        private bool TriggerDelay(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                // Convert.ToInt16 limits the value to -32768..32767; e.g. 40000 throws
                // OverflowException, the catch reports it and the property stays as it was.
                _Property_Delay = Convert.ToInt16(Value);
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        private bool TriggerMaxTravel(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                // Same Int16 range as Delay; the stored value becomes the upper bound of
                // GetScaledTargetPosition after multiplying by 10.
                _Property_MaxTravel = Convert.ToInt16(Value);
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                _Property_Autostart = Convert.ToBoolean(Value);
                // The Autostart change takes effect at once on DriverActivated but does not start
                // or stop the timer.
                DriverActivated = _Property_Autostart;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                // A value of another type fails the cast; the catch then returns false and the map
                // is not refilled.
                _Property_Channels = (PlazaShadingChannelList)Value;
                bRetValue = true;

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        private void SpHandler_ValueReceived(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            // Values are ignored while the driver is off and when no channel name equals the
            // shared property name; the first matching channel wins.
            if (!DriverActivated)
                return;

            PlazaShadingChannel channel = null;
            foreach (PlazaShadingChannel channel1 in _Property_Channels.Values)
            {
                if (channel1.Name.Equals(sharedProperty.Name))
                {
                    channel = channel1;
                    break;
                }
            }
            if (channel == null)
                return;

            bool bValue = false;
            try
            {
                bValue = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        private void SPHandler_Export(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            // Writes the table currently held in memory as the import log file.
            GenerateImportResult();
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_ImportData(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                // The value is treated as a file path; a missing file only produces a debug and
                // trace message, and ImportInProgress is not raised.
                string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (File.Exists(filename))
                {
                    PrintMessageToDebugSp("Importing file (" + filename + ")");
                    // ImportInProgress goes true before the task starts and false after its
                    // try/catch, so it is cleared on both success and failure.
                    _spOutImportInProgress.SendValue(true);
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var lineMergeList = new List<string>();
                            // merge all lines
                            var lines = File.ReadAllLines(filename);                            
                            foreach (var line in lines)
                            {
                                // Each line keeps field 1 and fields 3 onward and drops fields 0
                                // and 2, e.g. "a,100,b,1.2,0.5" becomes "100,1.2,0.5"; the header
                                // line is merged the same way. A line with fewer than two fields
                                // throws here and the whole import ends in the catch.
                                var parts = line.Split(',');
                                var mergedLine = parts[1];
                                for (int i = 3; i < parts.Length; i++)
                                {
                                    mergedLine += ("," + parts[i]);
                                }
                                lineMergeList.Add(mergedLine);
                            }

                            // Positions are multiplied by 1000 and stored as integers, e.g. 1.2
                            // becomes 1200. The log is then written and the table stored as a
                            // runtime value so it survives a reload.
                            ImportCleanCsv(lineMergeList, 1000);
                            GenerateImportResult();
                            RuntimeValuesStore();
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("Error during import: " + ex.Message, true);
                        }
                        _spOutImportInProgress.SendValue(false);
                    });
                }
                else
                {
                    PrintMessageToDebugSp("Data file (" + filename + ") not found on disk.", true);
                }
            }
        }

        private void GenerateImportResult()
        {
            List<string> lines = new List<string>();
            string header = "hoy";
            bool bResult = false;
            try
            {

                // Header
                for (int motorNbr = 0; motorNbr < _motorNumbers.Length; motorNbr++)
                {
                    bool found = false;
                    string name = _motorNumbers[motorNbr].ToString();
                    // A column is headed with the group address of the first channel whose motor
                    // number matches, or with the motor number itself when no channel matches.
                    foreach (PlazaShadingChannel channel in _Property_Channels.Values)
                    {
                        if (channel.MotorNumber.Equals(_motorNumbers[motorNbr]))
                        {
                            name = channel.GroupAddress;
                            found = true;
                            break;
                        }
                    }
                    header = header + "," + name;
                }
                lines.Add(header);
                
                // Each cell holds the scaled byte, left empty when it equals the value above it
                // for that motor. The comparison starts from 0, so a first-row position of 0 also
                // gives an empty cell.
                int[] lastPositions = new int[_motorNumbers.Length];
                for (int hourlyRow = 0; hourlyRow < _hourOfYears.Length; hourlyRow++)
                {
                    string line = _hourOfYears[hourlyRow].ToString();
                    for (int motorIndex = 0; motorIndex < _motorNumbers.Length; motorIndex++)
                    {
                        byte scaledPos = GetScaledTargetPosition(_positionData[hourlyRow, motorIndex]);
                        if (lastPositions[motorIndex] == scaledPos)
                        {
                            line = line + ",";
                        }
                        else
                        {
                            lastPositions[motorIndex] = scaledPos;
                            line = line + "," + scaledPos.ToString();
                        }
                    }
                    lines.Add(line);
                }
                
                // The file name contains the component name and AutoIncrementID, so each component
                // writes its own log and a new export replaces the previous one.
                string filename = Definitions.Paths.PathDef.CommonAppDataExportPath + $"\\plazaShadingImportLog_{Name}-({AutoIncrementID}).csv";
                if (!Directory.Exists(Definitions.Paths.PathDef.CommonAppDataExportPath))
                    Directory.CreateDirectory(Definitions.Paths.PathDef.CommonAppDataExportPath);

                File.WriteAllLines(filename, lines);
                PrintMessageToDebugSp("Data file exported to " + filename);
                // The path is published on ImportResult; ImportLogSucceeded is sent after the
                // try/catch, carrying false if any step threw.
                _spOutImportResult.SendValue(filename);
                Thread.Sleep(1000);
                bResult = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception exporting the data file: " + ex.Message, true);
            }
            _spOutImportLogSucceed.SendValue(bResult);
        }

        private byte GetScaledTargetPosition(double targetPosion)
        {
            // Positions are clamped to MaxTravel*10 and mapped linearly onto 0..255. With
            // MaxTravel 250 the limit is 2500, so 1200 gives 255*1200/2500 = 122.4, truncated to
            // 122, and 3000 is clamped to 2500 and gives 255.
            if (targetPosion > _Property_MaxTravel*10)
            {
                targetPosion = _Property_MaxTravel * 10;
            }
            return (byte)(255 * (targetPosion / (_Property_MaxTravel * 10)));
        }

        /// <summary>
        /// Indexed [row, column]: row is a data line of the table and column a motor column from
        /// its header.
        /// </summary>
        private int[,] _positionData;
        /// <summary>
        /// Hour of year for each row; rows that were blank or had an unreadable hour keep 0.
        /// </summary>
        private int[] _hourOfYears;
        /// <summary>
        /// Motor number for each column, parsed from the header; a header field that is not an
        /// integer leaves 0.
        /// </summary>
        private int[] _motorNumbers;
        /// <summary>
        /// Last scaled byte sent per column; -1 means nothing sent yet and, never equal to a byte,
        /// forces the next send.
        /// </summary>
        private int[] _lastPositions;
        private void ImportCleanCsv(List<string> lines, int positionScale = 1)
        {
            // The fixed culture makes '.' the decimal separator whatever the system locale, so
            // "1.25" reads as 1.25.
            CultureInfo provider = System.Globalization.CultureInfo.GetCultureInfo("en-us"); //decimal culture
            List<int> errLines = new List<int>();
            Dictionary<int, int> foundmotors = new Dictionary<int, int>();
            

            string[] elements = lines[0].Split(',');
            // All arrays are sized from the header's column count and the total line count minus
            // one, blank lines included. Every call replaces the previous arrays, and an empty
            // list throws at lines[0].
            _positionData = new int[lines.Count-1, elements.Length-1];
            _hourOfYears = new int[lines.Count - 1];
            _motorNumbers = new int[elements.Length - 1];
            _lastPositions = new int[elements.Length - 1];

            // read header row for motor numbers
            for (int motorIndex = 1; motorIndex < elements.Length; motorIndex++)
            {
                int motorNbr = - 1;
                if (int.TryParse(elements[motorIndex], out motorNbr))
                {
                    _motorNumbers[motorIndex - 1] = motorNbr;
                }

                // Resetting to -1 makes the first update after an import or load send every motor.
                _lastPositions[motorIndex - 1] = -1;
            }

            // parse all rows
            for (int i = 1; i < lines.Count; i++)
            {
                // Blank rows are skipped but keep their slot, leaving hour 0 and positions 0 in
                // that row.
                if (lines[i].Replace(",", "").Trim() == "")
                    continue;
                elements = lines[i].Split(',');
                try
                {
                    int hoy = -1;

                    if (Int32.TryParse(elements[0], out hoy))
                    {
                        // The hour is stored before positions are parsed, so a row with an
                        // unreadable position keeps its hour and the positions read so far, and
                        // the rest stay 0.
                        _hourOfYears[i - 1] = hoy; // store hour of year in array

                        // iterate all positions for this hour of year and store it in the array
                        for (int j = 1; j < elements.Length; ++j)
                        {
                            // A row with more fields than the header runs past the arrays and
                            // throws; the catch below records the line.
                            int motorNumber = _motorNumbers[j - 1];
                            double position = -1;
                            if (Double.TryParse(elements[j], System.Globalization.NumberStyles.Float, provider, out position))
                            {
                                _positionData[i - 1, j - 1] = (int)(position * positionScale);
                            }
                            else
                            {
                                errLines.Add(i);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Line numbers count from the header as 0, so the first data line is
                        // reported as 1.
                        errLines.Add(i);
                    }
                }
                catch (Exception)
                {
                    errLines.Add(i);
                }
            }

            if (errLines.Count != 0)
            {
                string sErrLines = "";
                foreach (int i in errLines)
                {
                    sErrLines += i + ",";
                }
                PrintMessageToDebugSp("Error during import of the following lines: " + sErrLines, true);
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // On a change from off to on the driver is initialised on a task, and on a change
                // from on to off CleanUp runs; a repeated value only stores the flag again.
                bool dmxOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (dmxOn && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitPlazaShading();
                    });
                }
                else if (!dmxOn && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });

                }
                DriverActivated = dmxOn;
            }
        }

        private void InitPlazaShading()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            // Resetting _lastPositions to -1 and lastHoyUpdate to -1 lets the optional first check
            // send every motor for the current hour. Afterwards lastHoyUpdate is set to the
            // current hour, so the timer only sends again once the hour changes.
            StopRequested = false;
            try
            {
                if(_lastPositions != null)
                {
                    for(int i=0; i < _lastPositions.Length; i++)
                    {
                        _lastPositions[i] = -1;
                    }
                }
                lastHoyUpdate = -1;
                // The timer is started before the optional first check, so a check that throws
                // still leaves the timer running.
                StartMinuteTimer();
                if (_Property_SendPositionsOnStart)
                {
                    CheckAndInitiatePositionUpdate();
                }
                DateTime now = DateTime.Now;
                lastHoyUpdate = ((now.DayOfYear - 1) * 24) + now.Hour; 
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing PlazaShading: " + ex.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }

        private void StartMinuteTimer()
        {
            if (_minutetimer != null)
            {
                // Any earlier timer is stopped and unhooked first, so a repeated start never
                // leaves two timers firing.
                StopMinuteTimer();
            }

            _minutetimer = new System.Timers.Timer();
            _minutetimer.Elapsed += _minutetimer_Elapsed;
            // The first tick lands on the next full minute, e.g. at 12:00:45 the interval is 15 s.
            int current = 60 - DateTime.Now.Second;
            _minutetimer.Interval = (current * 1000);
            _minutetimer.Start();
        }

        private void StopMinuteTimer()
        {
            if (_minutetimer != null)
            {
                _minutetimer.Stop();
                _minutetimer.Elapsed -= _minutetimer_Elapsed;
                _minutetimer = null;
            }
        }

        private void _minutetimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default; setting the interval again aligns each
            // following tick to the next full minute.
            int current = 60 - DateTime.Now.Second;
            _minutetimer.Interval = (current * 1000);
            CheckAndInitiatePositionUpdate();
        }


        /// <summary>
        /// Hour of year for which the last update was started; -1 means none, so the next check
        /// always starts one.
        /// </summary>
        private int lastHoyUpdate = -1;

        private void CheckAndInitiatePositionUpdate()
        {
            if (DriverActivated)
            {
                DateTime now = DateTime.Now;
                // Hour of year counts from 0 at 1 January 00:00, e.g. 1 February 13:00 is day 32,
                // giving 31*24+13 = 757.
                int hourOfYear = ((now.DayOfYear - 1) * 24) + now.Hour;
                if (lastHoyUpdate != hourOfYear)
                {
                    // The hour is recorded before the task starts, so further ticks within the
                    // same hour do nothing while the update runs.
                    lastHoyUpdate = hourOfYear;
                    var task = new Task(() => {
                        UpdatePositions(hourOfYear);
                    });
                    task.Start();
                }
            }
        }

        private void UpdatePositions(int hourOfYear)
        {
            int hoyIndex = -1;
            // The first row whose hour matches is used; an hour without a row only produces a
            // verbose message and sends nothing.
            for(int i=0; i < _hourOfYears.Length; i++)
            {
                if(_hourOfYears[i] == hourOfYear)
                {
                    hoyIndex = i;
                    break;
                }
            }
            if (hoyIndex == -1)
            {
                PrintMessageToDebugSp($"No positions defined for hour of year {hourOfYear}", false, true);
                return;
            }
            if (_spOutUpdtateInProgress != null)
            {
                _spOutUpdtateInProgress.SendValue(true);
            }
            for (int i = 0; i < _motorNumbers.Length; i ++)
            {
                try
                {
                    double targetPosion = _positionData[hoyIndex, i];
                    byte scaledTargetPos = GetScaledTargetPosition(targetPosion);
                    // Only motors whose scaled position changed are sent, e.g. 122 in two hours
                    // running sends once.
                    if(_lastPositions[i] == scaledTargetPos)
                    {
                        PrintMessageToDebugSp(
                            $"No position change for motor {_motorNumbers[i]} for hour of year {hourOfYear}", false, true);
                        continue;
                    }
                    // The new position is recorded before sending, so a motor without a channel
                    // mapping is not retried until its position changes again.
                    _lastPositions[i] = scaledTargetPos;
                    if(SendPosition(_motorNumbers[i], scaledTargetPos))
                    {
                        int start = Environment.TickCount;
                        // After each successful send the loop waits Delay milliseconds, polling
                        // every 50 ms, before the next motor, which spaces out the telegrams on
                        // the bus.
                        while (!TimeFunctions.IsTimeoutEllapsed(start, _Property_Delay))
                        {
                            Thread.Sleep(50);
                        }
                    }
                }
                catch(Exception ex)
                {
                    PrintMessageToDebugSp($"Exception updating position for motor {_motorNumbers[i]}: {ex.Message}", true);
                }
            }
            if (_spOutUpdtateInProgress != null)
            {
                _spOutUpdtateInProgress.SendValue(false);
            }
        }

        private bool SendPosition(int motorNumber, byte targetPosionScaled)
        {
            bool bMotorFound = false;
            string sGA = "";
            // The first channel with a matching motor number gives the group address string, which
            // GAUtils converts to bytes.
            foreach (PlazaShadingChannel channel in _Property_Channels.Values)
            {
                if (channel.MotorNumber.Equals(motorNumber))
                {
                    sGA = channel.GroupAddress;
                    bMotorFound = true;
                    break;
                }
            }
            if (bMotorFound)
            {
                PrintMessageToDebugSp($"Send position {targetPosionScaled} to motor {motorNumber} ({sGA})", false, true);
                byte[] ga = GAUtils.StringToGroupAddr(sGA);
                // The byte is sent as an 8-bit unsigned data point inside a state change request
                // on the CytezaConnection output.
                DataPointValue dpv = new DataPoint8BitUnsignedValue(targetPosionScaled);
                EISStateChangeRequest scr = new EISStateChangeRequest(dpv, ga);
                _spOutCytezaConnection.SendValue(scr);
            }
            else
            {
                PrintMessageToDebugSp($"Mapping for motor {motorNumber} not found", true);
            }
            return bMotorFound;
        }

        public override bool ShowInDataPointListWindow()
        {
            // Returning false keeps this component out of the data point list window.
            return false;
        }

        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // Verbose-only messages are dropped unless Verbose is on; traceLog also writes the
            // message to the trace as an error.
            if (verboseOnly && !Verbose)
                return;
            String sValue = message;
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(sValue);
            }
            if (traceLog)
            {
                SimpleTrace.Error("PlazaShading: " + message);
            }
        }

        private void RuntimeValuesStore()
        {
            List<string> lines = new List<string>();
            string header = "hoy";
            // Stored values are the already scaled integers from _positionData, so
            // RuntimeValuesLoad reads them back with scale 1, e.g. 1200 stays 1200.
            for (int i = 0; i < _motorNumbers.Length; i++)
            {
                header = header + "," + _motorNumbers[i].ToString();
            }
            lines.Add(header);
            for (int i =0; i < _hourOfYears.Length; i ++ )
            {
                string line = _hourOfYears[i].ToString();
                for (int j = 0; j < _motorNumbers.Length; j++)
                {
                    line = line + "," + _positionData[i, j].ToString();
                }
                lines.Add(line);
            }
            // Rows are joined with '\n', the separator RuntimeValuesLoad splits on.
            SetRTValue("MotorData", string.Join("\n", lines.ToArray()));
        }

        private void RuntimeValuesLoad()
        {
            string data = (string)GetRTValue("MotorData");
            // Scale 1 keeps the stored integers unchanged; the first line is the header of motor
            // numbers written by RuntimeValuesStore.
            ImportCleanCsv(data.Split('\n').ToList(), 1);
        }

        /// <summary>
        /// Runs from InitDynamicProperties and after each channel list change through
        /// TriggerChannelsChanged.
        /// </summary>
        private void FillChannelMap()
        {
            
        }

        private Dictionary<string, List<PlazaShadingChannel>> _mapTopicTochannel;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        private Dictionary<SharedPropertyID, PlazaShadingChannel> _mapSpIdToChannel;
        private Dictionary<int, MotorData> _motorData = new Dictionary<int, MotorData>();
        /// <summary>
        /// Shared property handles are assigned in InitStaticProperties; until then they are null,
        /// which PrintMessageToDebugSp and UpdatePositions check before sending.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInExport;
        private SharedProperty _spInOutRunning;
        private SharedProperty _spOutUpdtateInProgress;
        
        private SharedProperty _spOutImportInProgress;
        private SharedProperty _spOutImportLogSucceed;
        private SharedProperty _spInImportData;
        private SharedProperty _spOutImportResult;
        private SharedProperty _spOutCytezaConnection;

        #endregion
    }
}
