/*
 * Tracks the running minimum, maximum and average of numeric values that arrive on the Value
 * shared property. It keeps an overall bucket, plus buckets for the current and previous day,
 * week, month and year. Each sample flows from SPHandler_Value into ProcessNewValue, which updates
 * the in-memory fields, publishes them through PatchAndUpdateSP and persists them with
 * TryWriteRuntimeValue, so a restart resumes from the stored state. At start-up,
 * SendValuesAfterAllComponentsAreTurnedOn reloads the stored values, rolls them forward for days
 * missed while stopped, republishes everything and starts timers whose midnight tick rotates
 * finished periods into their last buckets. NaN marks an empty bucket throughout and is sent to
 * clients as null; a simulation path fed with random values can replace normal start-up.
 */
namespace Sydefen.ComponentProvider.Components.MinMaxAvg
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Info;
    using Sydefen.Utils;
    using Sydefen.Utils.Conversion;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// Derives from SydefenComponent and works only through its lifecycle overrides and
    /// shared-property handlers. Every _sp field stays null until InitStaticProperties assigns it,
    /// so publishing before that point only reaches the exception handling in PatchAndUpdateSP and
    /// the null checks in PrintDebugMessage.
    /// </summary>
    public class MinMaxAvgComponent : SydefenComponent
    {
        #region SIMULATION

        #region private members

        /// <summary>
        /// Date of the most recent rollover. The runtime and start-up rollover paths write it, and
        /// the simulation sets it back to its fixed start moment before each scripted run.
        /// </summary>
        private DateTime dayOfLastDayReset = DateTime.MinValue;

        // overall
        private double _minValue = Double.NaN;
        /// <summary>
        /// Overall bucket; NaN means no sample since the last reset. These fields sit in the
        /// simulation region, but ProcessNewValue, the resets and the persistence code use them on
        /// the live path as well.
        /// </summary>
        private double _maxValue = Double.NaN;
        private double _avgValue = Double.NaN;
        /// <summary>
        /// When true, InitMinMaxAvg runs SimulationTest instead of loading stored values and
        /// starting the day timers.
        /// </summary>
        private bool DEBUG_SIMULATION = false;

        // day
        private double _minValueDay = Double.NaN;
        /// <summary>
        /// Current-day bucket: ProcessNewValue feeds it with every sample, and each rollover
        /// empties it after copying it into the last-day bucket.
        /// </summary>
        private double _maxValueDay = Double.NaN;
        private double _avgValueDay = Double.NaN;

        /// <summary>
        /// Previous-day bucket. Only CopyTodayToLastDay, ClearLastDay, the two resets and
        /// RuntimeValuesLoad write these fields; ProcessNewValue never touches them.
        /// </summary>
        private double _minValueLastDay = Double.NaN;
        private double _maxValueLastDay = Double.NaN;
        private double _avgValueLastDay = Double.NaN;

        // week
        private double _minValueWeek = Double.NaN;
        /// <summary>
        /// Current-week bucket, rotated when the rollover date is a Monday, so a week runs from
        /// Monday through Sunday.
        /// </summary>
        private double _maxValueWeek = Double.NaN;
        private double _avgValueWeek = Double.NaN;

        /// <summary>
        /// Previous-week bucket, filled only by CopyWeekToLastWeek or emptied by ClearLastWeek and
        /// the full reset.
        /// </summary>
        private double _minValueLastWeek = Double.NaN;
        private double _maxValueLastWeek = Double.NaN;
        private double _avgValueLastWeek = Double.NaN;

        // month
        private double _minValueMonth = Double.NaN;
        /// <summary>
        /// Current-month bucket, rotated when the rollover date falls on day 1.
        /// </summary>
        private double _maxValueMonth = Double.NaN;
        private double _avgValueMonth = Double.NaN;

        /// <summary>
        /// Previous-month bucket; it holds the values of the calendar month before the current one,
        /// or NaN if more than one month passed while stopped.
        /// </summary>
        private double _minValueLastMonth = Double.NaN;
        private double _maxValueLastMonth = Double.NaN;
        private double _avgValueLastMonth = Double.NaN;

        // year
        private double _minValueYear = Double.NaN;
        /// <summary>
        /// Current-year bucket, rotated when the rollover date is 1 January.
        /// </summary>
        private double _maxValueYear = Double.NaN;
        private double _avgValueYear = Double.NaN;

        /// <summary>
        /// Previous-year bucket, written only by the year copy, the year clears and the full reset.
        /// </summary>
        private double _minValueLastYear = Double.NaN;
        private double _maxValueLastYear = Double.NaN;
        private double _avgValueLastYear = Double.NaN;

        // collections to check results
        private List<double> _simulationValuesDay = new List<double>();
        /// <summary>
        /// Reference lists for the simulation. Each holds the raw samples of one bucket, so
        /// PrintSimulationData can compare LINQ Min, Max and Average against the component's
        /// incremental results. SimulationProcessDay rotates the lists with the same calendar rules
        /// the component uses.
        /// </summary>
        private List<double> _simulationValuesLastDay = new List<double>();
        private List<double> _simulationValuesWeek = new List<double>();
        private List<double> _simulationValuesLastWeek = new List<double>();
        private List<double> _simulationValuesMonth = new List<double>();
        private List<double> _simulationValuesLastMonth = new List<double>();
        private List<double> _simulationValuesYear = new List<double>();
        private List<double> _simulationValuesLastYear = new List<double>();

        // overall
        private List<double> _simulationValuesOverall = new List<double>();

        #endregion

        /// <summary>
        /// Prints, for each non-empty reference list, the list result, a slash, then the
        /// component's field. Averages use six decimals (f6), so drift between the exact mean and
        /// the incremental one becomes visible. The Count checks are needed because LINQ Min, Max
        /// and Average throw on an empty sequence of doubles.
        /// </summary>
        private void PrintSimulationData(DateTime currentDate)
        {
            Console.WriteLine("#######################################################");
            Console.WriteLine(currentDate.ToLongDateString());
            Console.WriteLine("#######################################################");
            Console.WriteLine("");

            // COLLECTIVE

            if (_simulationValuesOverall.Count != 0)
            {
                Console.WriteLine("overall soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesOverall.Min() + " / " + _minValue);
                Console.WriteLine("Maximum = " + _simulationValuesOverall.Max() + " / " + _maxValue);
                Console.WriteLine("Average = " + _simulationValuesOverall.Average().ToString("f6") + " / " + _avgValue.ToString("f6"));
                Console.WriteLine("");
            }

            // DAY

            if (_simulationValuesDay.Count != 0)
            {
                Console.WriteLine("day soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesDay.Min() + " / " + _minValueDay);
                Console.WriteLine("Maximum = " + _simulationValuesDay.Max() + " / " + _maxValueDay);
                Console.WriteLine("Average = " + _simulationValuesDay.Average().ToString("f6") + " / " + _avgValueDay.ToString("f6"));
                Console.WriteLine("");
            }

            // WEEK

            if (_simulationValuesWeek.Count != 0)
            {
                Console.WriteLine("week soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesWeek.Min() + " / " + _minValueWeek);
                Console.WriteLine("Maximum = " + _simulationValuesWeek.Max() + " / " + _maxValueWeek);
                Console.WriteLine("Average = " + _simulationValuesWeek.Average().ToString("f6") + " / " + _avgValueWeek.ToString("f6"));
                Console.WriteLine("");
            }

            // MONTH

            if (_simulationValuesMonth.Count != 0)
            {
                Console.WriteLine("month soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesMonth.Min() + " / " + _minValueMonth);
                Console.WriteLine("Maximum = " + _simulationValuesMonth.Max() + " / " + _maxValueMonth);
                Console.WriteLine("Average = " + _simulationValuesMonth.Average().ToString("f6") + " / " + _avgValueMonth.ToString("f6"));
                Console.WriteLine("");
            }

            // YEAR

            if (_simulationValuesYear.Count != 0)
            {
                Console.WriteLine("year soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesYear.Min() + " / " + _minValueYear);
                Console.WriteLine("Maximum = " + _simulationValuesYear.Max() + " / " + _maxValueYear);
                Console.WriteLine("Average = " + _simulationValuesYear.Average().ToString("f6") + " / " + _avgValueYear.ToString("f6"));
                Console.WriteLine("");
            }

            // LAST DAY

            if (_simulationValuesLastDay.Count != 0)
            {
                // The last-period fields are set only by the rollover copies, so agreement in
                // these sections checks the copy logic rather than ProcessNewValue.
                Console.WriteLine("last day soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesLastDay.Min() + " / " + _minValueLastDay);
                Console.WriteLine("Maximum = " + _simulationValuesLastDay.Max() + " / " + _maxValueLastDay);
                Console.WriteLine("Average = " + _simulationValuesLastDay.Average().ToString("f6") + " / " + _avgValueLastDay.ToString("f6"));
                Console.WriteLine("");
            }

            // LAST WEEK

            if (_simulationValuesLastWeek.Count != 0)
            {
                Console.WriteLine("last week soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesLastWeek.Min() + " / " + _minValueLastWeek);
                Console.WriteLine("Maximum = " + _simulationValuesLastWeek.Max() + " / " + _maxValueLastWeek);
                Console.WriteLine("Average = " + _simulationValuesLastWeek.Average().ToString("f6") + " / " + _avgValueLastWeek.ToString("f6"));
                Console.WriteLine("");
            }

            // LAST MONTH

            if (_simulationValuesLastMonth.Count != 0)
            {
                Console.WriteLine("last month soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesLastMonth.Min() + " / " + _minValueLastMonth);
                Console.WriteLine("Maximum = " + _simulationValuesLastMonth.Max() + " / " + _maxValueLastMonth);
                Console.WriteLine("Average = " + _simulationValuesLastMonth.Average().ToString("f6") + " / " + _avgValueLastMonth.ToString("f6"));
                Console.WriteLine("");
            }

            // LAST YEAR

            if (_simulationValuesLastYear.Count != 0)
            {
                Console.WriteLine("last year soll / component");
                Console.WriteLine("Minimum = " + _simulationValuesLastYear.Min() + " / " + _minValueLastYear);
                Console.WriteLine("Maximum = " + _simulationValuesLastYear.Max() + " / " + _maxValueLastYear);
                Console.WriteLine("Average = " + _simulationValuesLastYear.Average().ToString("f6") + " / " + _avgValueLastYear.ToString("f6"));
                Console.WriteLine("");
            }

            Console.WriteLine("");
        }

        /// <summary>
        /// Simulates one day. It generates valueCount random samples, feeds them through the live
        /// update path and optionally prints. It then advances currentDate by one day and performs
        /// the rollover for the new date. currentDate is passed by ref, so the calling loops in
        /// SimulationProcessMonth and SimulationTest move forward with it.
        /// </summary>
        private void SimulationProcessDay(ref DateTime currentDate, int minValue, int maxValue, int valueCount, bool print)
        {
            // create values for the current day
            Random rnd = new Random();

            for (int i = 0; i < valueCount; ++i)
            {
                // Random tenths between minValue and maxValue inclusive. For 50 and 80, Next(500,
                // 801) yields 500 to 800, and dividing by 10 gives 50.0 to 80.0 in steps of 0.1.
                // The upper bound of Next is exclusive, hence the +1.
                double value = ((double)rnd.Next(minValue * 10, maxValue * 10 + 1)) / 10;
                _simulationValuesDay.Add(value);
            }

            // add to week, month, year and overall
            _simulationValuesWeek.AddRange(_simulationValuesDay);
            _simulationValuesMonth.AddRange(_simulationValuesDay);
            _simulationValuesYear.AddRange(_simulationValuesDay);
            _simulationValuesOverall.AddRange(_simulationValuesDay);

            // refresh
            foreach (double value in _simulationValuesDay)
            {
                // Each sample goes through ProcessNewValue one at a time, the same method
                // SPHandler_Value uses, so the simulation exercises the live extreme and average
                // logic.
                ProcessNewValue(value);
            }

            // PRINT
            if (print)
            {
                PrintSimulationData(currentDate);
            }

            // check daychange
            currentDate = currentDate.AddDays(1);
            // The rollover receives the new date, just as timerElapsed_Midnight passes the time
            // just after midnight. The list rotation below must use the same tests (Monday, day 1,
            // 1 January), or the printed comparisons drift apart.
            CheckDayChangeDuringRuntime(currentDate);
            // A copy is stored because the day list is replaced on the next line; week, month and
            // year rotate with the same copy-then-replace pattern.
            _simulationValuesLastDay = new List<double>(_simulationValuesDay);
            _simulationValuesDay = new List<double>();

            // check weekchange
            if (currentDate.DayOfWeek == DayOfWeek.Monday)
            {
                _simulationValuesLastWeek = new List<double>(_simulationValuesWeek);
                _simulationValuesWeek = new List<double>();
            }
            // check monthchange
            if (currentDate.Day == 1)
            {
                _simulationValuesLastMonth = new List<double>(_simulationValuesMonth);
                _simulationValuesMonth = new List<double>();
            }
            // check yearchange
            if (currentDate.Day == 1 && currentDate.Month == 1)
            {
                // On 1 January the month branch above also runs, so both month and year lists
                // rotate, mirroring CheckDayChangeDuringRuntime.
                _simulationValuesLastYear = new List<double>(_simulationValuesYear);
                _simulationValuesYear = new List<double>();
            }
        }

        /// <summary>
        /// Processes days until currentDate is no longer before the day after the date EndOfMonth
        /// returns. The ref update inside SimulationProcessDay is what moves the loop forward.
        /// </summary>
        private void SimulationProcessMonth(ref DateTime currentDate, int minValue, int maxValue, int valueCount, bool printDayReport)
        {
            DateTime lastDayOfMonth = currentDate.EndOfMonth();
            while (currentDate < lastDayOfMonth.AddDays(1))
            {
                SimulationProcessDay(ref currentDate, minValue, maxValue, valueCount, printDayReport);
            }
        }

        /// <summary>
        /// Processes whole months until the year end from EndOfYear. After each month it widens the
        /// random range by minMaxIncrement on both sides so that new extremes appear; with 50, 60
        /// and an increment of 1, the second month draws from 49 to 61. An increment of 0 keeps the
        /// range fixed.
        /// </summary>
        private void SimulationProcessYear(ref DateTime currentDate, int minValue, int maxValue, int valueCount, int minMaxIncrement, bool printDaylyReport, bool printReportAtEndOfMonth)
        {
            int minValueMonth = minValue;
            int maxValueMonth = maxValue;
            DateTime lastDayOfYear = currentDate.EndOfYear();
            while (currentDate < lastDayOfYear)
            {
                SimulationProcessMonth(ref currentDate, minValueMonth, maxValueMonth, valueCount, printDaylyReport);
                minValueMonth -= minMaxIncrement;
                maxValueMonth += minMaxIncrement;

                // The month-end print uses currentDate as already advanced by the month loop,
                // which is the first day of the next month.
                if (printReportAtEndOfMonth)
                {
                    PrintSimulationData(currentDate);
                }
            }
        }

        /// <summary>
        /// Scripted scenario. It starts with one initial week using a widening range, then restarts
        /// several times: each restart resets everything, reloads the persisted values and replays
        /// months, years and single days. The replays include a negative range and a collective
        /// reset, with comparisons printed along the way. Because it uses ProcessNewValue and the
        /// rollover methods, it also writes to the runtime database and publishes on the output
        /// properties.
        /// </summary>
        private void SimulationTest()
        {
            const int valueCountPerDay = 100;
            DateTime currentDate = new DateTime(2016, 1, 1, 16, 0, 0);
            dayOfLastDayReset = new DateTime(2016, 1, 1, 16, 0, 0);
            // SimulationResetAll empties both the reference lists and the component buckets, so
            // both sides start each run from nothing.
            SimulationResetAll();

            int minValue = 50;
            int maxValue = 80;

            // The first phase steps day by day through the end of the week from EndOfWeek,
            // widening the range by 5 on both sides each day: 50 to 80, then 45 to 85, then 40 to
            // 90.
            DateTime lastDayOfWeek = currentDate.EndOfWeek();
            // INITIAL
            while (currentDate < lastDayOfWeek.AddDays(1))
            {
                SimulationProcessDay(ref currentDate, minValue, maxValue, valueCountPerDay, true);
                minValue -= 5;
                maxValue += 5;
            }
            PrintSimulationData(currentDate);

            // RESUME
            // reset
            currentDate = new DateTime(2016, 1, 1, 16, 0, 0);
            dayOfLastDayReset = new DateTime(2016, 1, 1, 16, 0, 0);
            SimulationResetAll();
            // Reloading right after the reset reads back what ResetAllValues just persisted, so
            // this run exercises RuntimeValuesLoad with empty buckets: NaN extremes and averages,
            // zero counts.
            RuntimeValuesLoad();
            // process
            SimulationProcessMonth(ref currentDate, 80, 120, valueCountPerDay, true);
            SimulationProcessDay(ref currentDate, 80, 120, valueCountPerDay, true);
            PrintSimulationData(currentDate);

            // RESUME
            // reset
            currentDate = new DateTime(2016, 1, 1, 16, 0, 0);
            dayOfLastDayReset = new DateTime(2016, 1, 1, 16, 0, 0);
            SimulationResetAll();
            RuntimeValuesLoad();
            // process
            SimulationProcessYear(ref currentDate, 50, 60, valueCountPerDay, 1, true, false);
            SimulationProcessMonth(ref currentDate, 30, 80, valueCountPerDay, true);

            // RESUME
            // reset
            currentDate = new DateTime(2016, 1, 1, 16, 0, 0);
            dayOfLastDayReset = new DateTime(2016, 1, 1, 16, 0, 0);
            SimulationResetAll();
            RuntimeValuesLoad();
            // process
            SimulationProcessYear(ref currentDate, 180, 200, valueCountPerDay, 0, true, false);
            SimulationProcessDay(ref currentDate, 180, 200, valueCountPerDay, true); // need 1 day of data to have values int the collection

            PrintSimulationData(currentDate);
            SimulationProcessMonth(ref currentDate, 50, 250, valueCountPerDay, true);
            PrintSimulationData(currentDate);
            SimulationProcessDay(ref currentDate, 50, 250, valueCountPerDay, true);
            // A range of -20 to 0 yields only non-positive values, so every bucket records a new
            // minimum on the first sample of this day.
            SimulationProcessDay(ref currentDate, -20, 00, valueCountPerDay, true);

            SimulationProcessYear(ref currentDate, 180, 200, valueCountPerDay, 0, true, false);
            PrintSimulationData(currentDate);
            SimulationProcessDay(ref currentDate, 180, 200, valueCountPerDay, true);
            PrintSimulationData(currentDate);

            // Only the overall list and bucket are emptied here. The next day shows the overall
            // results restarting while day, week, month and year keep their accumulated values.
            SimulationResetCollective();
            SimulationProcessDay(ref currentDate, 180, 200, valueCountPerDay, true);
        }

        /// <summary>
        /// Empties every reference list and then every component bucket through ResetAllValues,
        /// which also persists and publishes the empty state.
        /// </summary>
        private void SimulationResetAll()
        {
            _simulationValuesDay.Clear();
            _simulationValuesLastDay.Clear();
            _simulationValuesWeek.Clear();
            _simulationValuesLastWeek.Clear();
            _simulationValuesMonth.Clear();
            _simulationValuesLastMonth.Clear();
            _simulationValuesYear.Clear();
            _simulationValuesLastYear.Clear();
            _simulationValuesOverall.Clear();
            ResetAllValues();
        }

        /// <summary>
        /// Simulation counterpart of the Reset input: clears the overall list and calls
        /// ResetCollectiveValues, leaving the periodic buckets alone.
        /// </summary>
        private void SimulationResetCollective()
        {
            _simulationValuesOverall.Clear();
            ResetCollectiveValues();
        }

        #endregion

        #region members

        /// <summary>
        /// Set to true by CleanUp when the component is turned off, switched out of simulation or
        /// disposed.
        /// </summary>
        private bool _StopRequested = false;
        /// <summary>
        /// Toggled through the DebugVerbose input. While false, PrintDebugMessage drops messages
        /// flagged verboseOnly, which covers average updates and runtime-database writes.
        /// </summary>
        private bool _Verbose = false;

        // min, max and avg
        private uint _valueCount = 0;

        // daily
        private uint _valueCountDay = 0;
        /// <summary>
        /// Sample counts behind each average. CalcNewAvg weights the old average by its count, so
        /// each count has to match the samples folded into its average, and it is copied, cleared,
        /// persisted and loaded together with it.
        /// </summary>
        private uint _valueCountLastDay = 0;

        // week
        private uint _valueCountWeek = 0;
        private uint _valueCountLastWeek = 0;

        // month
        private uint _valueCountMonth = 0;
        private uint _valueCountLastMonth = 0;

        // year
        private uint _valueCountYear = 0;
        private uint _valueCountLastYear = 0;

        #region timers
        /// <summary>
        /// Fires at the next local midnight. SetDayTimerToMidnight re-arms it; it is null until
        /// StartDayCheckTimer runs and again after StopDayCheckTimer.
        /// </summary>
        private System.Timers.Timer _midnightTimer = null;
        /// <summary>
        /// Repeating one-minute timer whose only job is to recompute the midnight timer's interval
        /// from the current clock.
        /// </summary>
        private System.Timers.Timer _nextMinuteTimer = null;
        #endregion
        #endregion

        #region datapoints

        /// <summary>
        /// Inputs created in InitStaticProperties: Value carries samples, Reset empties the overall
        /// bucket, ResetAll empties every bucket.
        /// </summary>
        private SharedProperty _spInValue;
        private SharedProperty _spInReset;
        private SharedProperty _spInResetAll;

        //Overall
        private SharedProperty _spOutMin;
        /// <summary>
        /// Outputs registered as float; PatchAndUpdateSP sends the double field, or null while the
        /// field is NaN.
        /// </summary>
        private SharedProperty _spOutMax;
        private SharedProperty _spOutAvg;

        //Daily
        private SharedProperty _spOutDayMin;
        private SharedProperty _spOutDayMax;
        private SharedProperty _spOutDayAvg;

        private SharedProperty _spOutLastDayMin;
        private SharedProperty _spOutLastDayMax;
        private SharedProperty _spOutLastDayAvg;

        //Weekly
        private SharedProperty _spOutWeekMin;
        private SharedProperty _spOutWeekMax;
        private SharedProperty _spOutWeekAvg;
        private SharedProperty _spOutLastWeekMin;
        private SharedProperty _spOutLastWeekMax;
        private SharedProperty _spOutLastWeekAvg;

        //Monthly
        private SharedProperty _spOutMonthMin;
        private SharedProperty _spOutMonthMax;
        private SharedProperty _spOutMonthAvg;
        private SharedProperty _spOutLastMonthMin;
        private SharedProperty _spOutLastMonthMax;
        private SharedProperty _spOutLastMonthAvg;

        //Yearly
        private SharedProperty _spOutYearMin;
        private SharedProperty _spOutYearMax;
        private SharedProperty _spOutYearAvg;
        private SharedProperty _spOutLastYearMin;
        private SharedProperty _spOutLastYearMax;
        private SharedProperty _spOutLastYearAvg;

        //Debug
        private SharedProperty _spOutDebug;
        /// <summary>
        /// Debug receives normal messages, DebugError receives errors regardless of verbose mode,
        /// and DebugVerbose is an input that switches _Verbose.
        /// </summary>
        private SharedProperty _spOutDebugVerbose;
        private SharedProperty _spOutDebugError;
        #endregion

        #region value handling
        #region incoming
        /// <summary>Register static shared properties. Shared properties must be created here, because in this moment the components are loaded from the configuration DB but not
        /// imported into the communication system yet (communication framework gets exported by component calculator DLL, see ExportTypes() function)</summary>
        public override void InitStaticProperties()
        {
            // The base registration runs first; every property below is then created under this
            // component's GetID.
            base.InitStaticProperties();

            // DEBUG
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String), null, true);
            // DebugVerbose is registered with a handler, while Debug and DebugError are
            // output-only and get no handler.
            _spOutDebugVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool) }, SPHandler_DebugVerbose, null, true, false);
            _spOutDebugError = SharedProperties.AddSharedProperty(GetID, "DebugError", typeof(String), null, true);

            // Incoming
            _spInValue = SharedProperties.AddSharedProperty(GetID, "Value", new Type[] { typeof(object) }, SPHandler_Value, null, true, false);
            // Reset and ResetAll are declared as bool inputs. Their handlers treat anything except
            // an explicit false as a request to reset.
            _spInReset = SharedProperties.AddSharedProperty(GetID, "Reset", new Type[] { typeof(bool) }, SPHandler_Reset, null, true, false);
            _spInResetAll = SharedProperties.AddSharedProperty(GetID, "ResetAll", new Type[] { typeof(bool) }, SPHandler_ResetAll, null, true, false);

            // Outgoing
            //Overall
            _spOutMin = SharedProperties.AddSharedProperty(GetID, "Min", typeof(float), null, true);
            _spOutMax = SharedProperties.AddSharedProperty(GetID, "Max", typeof(float), null, true);
            _spOutAvg = SharedProperties.AddSharedProperty(GetID, "Avg", typeof(float), null, true);

            //Daily
            _spOutDayMin = SharedProperties.AddSharedProperty(GetID, "DayMin", typeof(float), null, true);
            _spOutDayMax = SharedProperties.AddSharedProperty(GetID, "DayMax", typeof(float), null, true);
            _spOutDayAvg = SharedProperties.AddSharedProperty(GetID, "DayAvg", typeof(float), null, true);
            _spOutLastDayMin = SharedProperties.AddSharedProperty(GetID, "LastDayMin", typeof(float), null, true);
            _spOutLastDayMax = SharedProperties.AddSharedProperty(GetID, "LastDayMax", typeof(float), null, true);
            _spOutLastDayAvg = SharedProperties.AddSharedProperty(GetID, "LastDayAvg", typeof(float), null, true);

            //Weekly
            _spOutWeekMin = SharedProperties.AddSharedProperty(GetID, "WeekMin", typeof(float), null, true);
            _spOutWeekMax = SharedProperties.AddSharedProperty(GetID, "WeekMax", typeof(float), null, true);
            _spOutWeekAvg = SharedProperties.AddSharedProperty(GetID, "WeekAvg", typeof(float), null, true);
            _spOutLastWeekMin = SharedProperties.AddSharedProperty(GetID, "LastWeekMin", typeof(float), null, true);
            _spOutLastWeekMax = SharedProperties.AddSharedProperty(GetID, "LastWeekMax", typeof(float), null, true);
            _spOutLastWeekAvg = SharedProperties.AddSharedProperty(GetID, "LastWeekAvg", typeof(float), null, true);

            //Monthly
            _spOutMonthMin = SharedProperties.AddSharedProperty(GetID, "MonthMin", typeof(float), null, true);
            _spOutMonthMax = SharedProperties.AddSharedProperty(GetID, "MonthMax", typeof(float), null, true);
            _spOutMonthAvg = SharedProperties.AddSharedProperty(GetID, "MonthAvg", typeof(float), null, true);
            _spOutLastMonthMin = SharedProperties.AddSharedProperty(GetID, "LastMonthMin", typeof(float), null, true);
            _spOutLastMonthMax = SharedProperties.AddSharedProperty(GetID, "LastMonthMax", typeof(float), null, true);
            _spOutLastMonthAvg = SharedProperties.AddSharedProperty(GetID, "LastMonthAvg", typeof(float), null, true);

            //Yearly
            _spOutYearMin = SharedProperties.AddSharedProperty(GetID, "YearMin", typeof(float), null, true);
            _spOutYearMax = SharedProperties.AddSharedProperty(GetID, "YearMax", typeof(float), null, true);
            _spOutYearAvg = SharedProperties.AddSharedProperty(GetID, "YearAvg", typeof(float), null, true);
            _spOutLastYearMin = SharedProperties.AddSharedProperty(GetID, "LastYearMin", typeof(float), null, true);
            _spOutLastYearMax = SharedProperties.AddSharedProperty(GetID, "LastYearMax", typeof(float), null, true);
            _spOutLastYearAvg = SharedProperties.AddSharedProperty(GetID, "LastYearAvg", typeof(float), null, true);
        }

        /// <summary>
        /// Passes the call to the base implementation and returns its result unchanged, including
        /// any error message it sets.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            return result;
        }

        /// <summary>SP handler when an update via _spInValue SP is incoming</summary>
        /// <param name="value">received value</param>
        /// <param name="timestamp">timestamp when received</param>
        /// <param name="sharedProperty">SP reference to decide wich is the state-SP, where the SP handler is called (if more than one same SPs are available in this component)</param>
        private void SPHandler_Value(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    double valueDouble = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    ProcessNewValue(valueDouble);
                }
            }
            catch (Exception exception)
            {
                // Exceptions, including conversion failures, are reported on DebugError instead of
                // escaping to the code that invoked the handler.
                PrintDebugMessage("SPHandler_Value() Exception: " + exception.ToString(), false, true);
            }
        }

        /// <summary>common processing for all value handlers</summary>
        /// <param name="newValue">new value to handle</param>
        private void ProcessNewValue(double newValue)
        {
            // Updates extremes and averages for the overall, day, week, month and year buckets in
            // one pass. Every change is published with PatchAndUpdateSP and persisted with
            // TryWriteRuntimeValue, so a restart resumes from the same numbers. The last-period
            // buckets are never updated here.
            try
            {
                // MIN
                if (Double.IsNaN(_minValue) || newValue < _minValue)
                {
                    // A NaN field means the bucket is empty, so the first sample becomes both
                    // minimum and maximum. After that only a strictly smaller value replaces the
                    // minimum, so a repeated equal value triggers no publish and no database
                    // write.
                    PrintDebugMessage("new minimum value: " + newValue + "<" + _minValue, false, false);

                    _minValue = newValue;
                    PatchAndUpdateSP(_spOutMin, _minValue);
                    TryWriteRuntimeValue("MinValue", newValue);
                }
                // MAX
                if (Double.IsNaN(_maxValue) || newValue > _maxValue)
                {
                    PrintDebugMessage("new maximum value: " + newValue + ">" + _maxValue, false, false);

                    _maxValue = newValue;
                    PatchAndUpdateSP(_spOutMax, _maxValue);
                    TryWriteRuntimeValue("MaxValue", newValue);
                }

                // DAY
                // MIN
                if (Double.IsNaN(_minValueDay) || newValue < _minValueDay)
                {
                    // The day, week, month and year extremes apply the same rule per bucket,
                    // independently of the overall one, so a period minimum can be higher than the
                    // overall minimum.
                    PrintDebugMessage("new minimum value (day): " + newValue + "<" + _minValueDay, false, false);

                    _minValueDay = newValue;
                    PatchAndUpdateSP(_spOutDayMin, _minValueDay);
                    TryWriteRuntimeValue("MinValueDay", newValue);
                }
                // MAX
                if (Double.IsNaN(_maxValueDay) || newValue > _maxValueDay)
                {
                    PrintDebugMessage("new maximum value (day): " + newValue + ">" + _maxValueDay, false, false);

                    _maxValueDay = newValue;
                    PatchAndUpdateSP(_spOutDayMax, _maxValueDay);
                    TryWriteRuntimeValue("MaxValueDay", newValue);
                }

                // WEEK
                // MIN
                if (Double.IsNaN(_minValueWeek) || newValue < _minValueWeek)
                {
                    PrintDebugMessage("new minimum value (week): " + newValue + "<" + _minValueWeek, false, false);

                    _minValueWeek = newValue;
                    PatchAndUpdateSP(_spOutWeekMin, _minValueWeek);
                    TryWriteRuntimeValue("MinValueWeek", newValue);
                }
                // MAX
                if (Double.IsNaN(_maxValueWeek) || newValue > _maxValueWeek)
                {
                    PrintDebugMessage("new maximum value (week): " + newValue + ">" + _maxValueWeek, false, false);

                    _maxValueWeek = newValue;
                    PatchAndUpdateSP(_spOutWeekMax, _maxValueWeek);
                    TryWriteRuntimeValue("MaxValueWeek", newValue);
                }

                // MONTH
                // MIN
                if (Double.IsNaN(_minValueMonth) || newValue < _minValueMonth)
                {
                    PrintDebugMessage("new minimum value (month): " + newValue + "<" + _minValueMonth, false, false);

                    _minValueMonth = newValue;
                    PatchAndUpdateSP(_spOutMonthMin, _minValueMonth);
                    TryWriteRuntimeValue("MinValueMonth", newValue);
                }
                // MAX
                if (Double.IsNaN(_maxValueMonth) || newValue > _maxValueMonth)
                {
                    PrintDebugMessage("new maximum value (month): " + newValue + ">" + _maxValueMonth, false, false);

                    _maxValueMonth = newValue;
                    PatchAndUpdateSP(_spOutMonthMax, _maxValueMonth);
                    TryWriteRuntimeValue("MaxValueMonth", newValue);
                }

                // YEAR
                // MIN
                if (Double.IsNaN(_minValueYear) || newValue < _minValueYear)
                {
                    PrintDebugMessage("new minimum value (year): " + newValue + "<" + _minValueYear, false, false);

                    _minValueYear = newValue;
                    PatchAndUpdateSP(_spOutYearMin, _minValueYear);
                    TryWriteRuntimeValue("MinValueYear", newValue);
                }
                // MAX
                if (Double.IsNaN(_maxValueYear) || newValue > _maxValueYear)
                {
                    PrintDebugMessage("new maximum value (year): " + newValue + ">" + _maxValueYear, false, false);

                    _maxValueYear = newValue;
                    PatchAndUpdateSP(_spOutYearMax, _maxValueYear);
                    TryWriteRuntimeValue("MaxValueYear", newValue);
                }

                // AVG
                // OVERALL
                double oldAvg = _avgValue;
                // CalcNewAvg must see the count from before the increment. With an average of 10
                // over 4 samples and a new value of 20, it returns (10*4+20)/5 = 12, and only then
                // does the count become 5. Swapping the two lines would divide by the wrong count.
                _avgValue = CalcNewAvg(_avgValue, _valueCount, newValue);
                PrintDebugMessage("new average value (oldAvg=" + oldAvg + " oldCount=" + _valueCount + ") -> " + _avgValue, true, false);
                _valueCount++;
                PatchAndUpdateSP(_spOutAvg, _avgValue);
                // Averages and counts are persisted after every sample, while minimum and maximum
                // are written only when they change.
                TryWriteRuntimeValue("AvgValue", _avgValue);
                TryWriteRuntimeValue("ValueCount", _valueCount);

                // DAY
                oldAvg = _avgValueDay;
                _avgValueDay = CalcNewAvg(_avgValueDay, _valueCountDay, newValue);
                PrintDebugMessage("new average value (day) (oldAvg=" + oldAvg + " oldCount=" + _valueCountDay + ") -> " + _avgValueDay, true, false);
                _valueCountDay++;
                PatchAndUpdateSP(_spOutDayAvg, _avgValueDay);
                TryWriteRuntimeValue("AvgValueDay", _avgValueDay);
                TryWriteRuntimeValue("ValueCountDay", _valueCountDay);

                // WEEK
                oldAvg = _avgValueWeek;
                _avgValueWeek = CalcNewAvg(_avgValueWeek, _valueCountWeek, newValue);
                PrintDebugMessage("new average value (day) (oldAvg=" + oldAvg + " oldCount=" + _valueCountWeek + ") -> " + _avgValueWeek, true, false);
                _valueCountWeek++;
                PatchAndUpdateSP(_spOutWeekAvg, _avgValueWeek);
                TryWriteRuntimeValue("AvgValueWeek", _avgValueWeek);
                TryWriteRuntimeValue("ValueCountWeek", _valueCountWeek);

                // MONTH
                oldAvg = _avgValueMonth;
                _avgValueMonth = CalcNewAvg(_avgValueMonth, _valueCountMonth, newValue);
                PrintDebugMessage("new average value (day) (oldAvg=" + oldAvg + " oldCount=" + _valueCountMonth + ") -> " + _avgValueMonth, true, false);
                _valueCountMonth++;
                PatchAndUpdateSP(_spOutMonthAvg, _avgValueMonth);
                TryWriteRuntimeValue("AvgValueMonth", _avgValueMonth);
                TryWriteRuntimeValue("ValueCountMonth", _valueCountMonth);

                // YEAR
                oldAvg = _avgValueYear;
                _avgValueYear = CalcNewAvg(_avgValueYear, _valueCountYear, newValue);
                PrintDebugMessage("new average value (day) (oldAvg=" + oldAvg + " oldCount=" + _valueCountYear + ") -> " + _avgValueYear, true, false);
                _valueCountYear++;
                PatchAndUpdateSP(_spOutYearAvg, _avgValueYear);
                TryWriteRuntimeValue("AvgValueYear", _avgValueYear);
                TryWriteRuntimeValue("ValueCountYear", _valueCountYear);
            }
            catch (Exception exception)
            {
                // An exception stops the remaining updates for this sample, so later buckets miss
                // it while earlier ones already include it. The message goes to DebugError.
                PrintDebugMessage("ProcessValue() Exception. Got new value = " + newValue + " -> " + exception.Message, false, true);
            }
        }

        /// <summary>
        /// Incremental mean that stores no samples: the old mean times its count restores the old
        /// sum, the new value is added, and the result is divided by the new count. A NaN old mean
        /// marks an empty bucket, so the new value alone is returned whatever oldValueCount holds.
        /// </summary>
        private double CalcNewAvg(double oldAverage, uint oldValueCount, double newValue)
        {
            // if the old average doesn't exist, the new value is the new average
            if (Double.IsNaN(oldAverage))
            {
                return newValue;
            }
            else
            {
                return (oldAverage * oldValueCount + newValue) / (oldValueCount + 1);
            }
        }

        /// <summary>
        /// Only a value recognised as boolean and equal to false is ignored; true, and any value
        /// that is not a boolean, empties every bucket including the last-period ones.
        /// </summary>
        private void SPHandler_ResetAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && !SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                return;
            }

            try
            {
                ResetAllValues();
            }
            catch (Exception exception)
            {
                PrintDebugMessage("SPHandler_ResetAll() Exception: " + exception.ToString(), false, true);
            }
        }

        /// <summary>SP handler when the verbose debug bool is toggled
        ///  <param name="value">received value</param>
        ///  <param name="timestamp">timestamp when received</param>
        ///  <param name="sharedProperty">SP reference (if more than one same SPs are available in this component)</param>
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // A non-boolean value leaves _Verbose unchanged.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception exception)
            {
                PrintDebugMessage("SPHandler_DebugVerbose() Exception: " + exception.ToString(), false, true);
            }
        }

        /// <summary>
        /// Same gate as SPHandler_ResetAll, but only the overall bucket is emptied; the day, week,
        /// month and year buckets keep accumulating.
        /// </summary>
        private void SPHandler_Reset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && !SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                return;
            }
            try
            {
                ResetCollectiveValues();
            }
            catch (Exception exception)
            {
                PrintDebugMessage("SPHandler_Reset() Exception: " + exception.ToString(), false, true);
            }
        }
        #endregion

        #region value handling helpers
        /// <summary>
        /// Empties the overall bucket, persists the empty values and publishes them; subscribers
        /// receive null because PatchAndUpdateSP maps NaN to null.
        /// </summary>
        private void ResetCollectiveValues()
        {
            // DEBUG
            PrintDebugMessage("Reset independent values.", false, false);

            // min, max an average
            _minValue = Double.NaN;
            _maxValue = Double.NaN;
            _avgValue = Double.NaN;
            // The count returns to 0 together with the NaN average. CalcNewAvg ignores the count
            // while the average is NaN, and the next sample restarts the pair at a count of 1.
            _valueCount = 0;
            TryWriteRuntimeValue("MinValue", _minValue);
            TryWriteRuntimeValue("MaxValue", _maxValue);
            TryWriteRuntimeValue("AvgValue", _avgValue);
            TryWriteRuntimeValue("ValueCount", _valueCount);
            PatchAndUpdateSP(_spOutMin, _minValue);
            PatchAndUpdateSP(_spOutMax, _maxValue);
            PatchAndUpdateSP(_spOutAvg, _avgValue);
        }

        /// <summary>
        /// Empties every bucket, the last-period ones included. It first resets all fields, then
        /// writes each of them to the runtime database, then republishes every output through
        /// SetAllSPs.
        /// </summary>
        private void ResetAllValues()
        {
            // overall min, max an average
            _minValue = Double.NaN;
            _maxValue = Double.NaN;
            _avgValue = Double.NaN;
            _valueCount = 0;

            // day
            _minValueDay = Double.NaN;
            _maxValueDay = Double.NaN;
            _avgValueDay = Double.NaN;
            _valueCountDay = 0;
            _minValueLastDay = Double.NaN;
            _maxValueLastDay = Double.NaN;
            _avgValueLastDay = Double.NaN;
            _valueCountLastDay = 0;

            // week
            _minValueWeek = Double.NaN;
            _maxValueWeek = Double.NaN;
            _avgValueWeek = Double.NaN;
            _valueCountWeek = 0;
            _minValueLastWeek = Double.NaN;
            _maxValueLastWeek = Double.NaN;
            _avgValueLastWeek = Double.NaN;
            _valueCountLastWeek = 0;

            // month
            _minValueMonth = Double.NaN;
            _maxValueMonth = Double.NaN;
            _avgValueMonth = Double.NaN;
            _valueCountMonth = 0;
            _minValueLastMonth = Double.NaN;
            _maxValueLastMonth = Double.NaN;
            _avgValueLastMonth = Double.NaN;
            _valueCountLastMonth = 0;

            // year
            _minValueYear = Double.NaN;
            _maxValueYear = Double.NaN;
            _avgValueYear = Double.NaN;
            _valueCountYear = 0;
            _minValueLastYear = Double.NaN;
            _maxValueLastYear = Double.NaN;
            _avgValueLastYear = Double.NaN;
            _valueCountLastYear = 0;

            // DEBUG
            PrintDebugMessage("RESET ALL VALUES", false, false);

            // RTDB
            TryWriteRuntimeValue("MinValue", _minValue);
            TryWriteRuntimeValue("MaxValue", _maxValue);
            TryWriteRuntimeValue("AvgValue", _avgValue);
            TryWriteRuntimeValue("ValueCount", _valueCount);

            TryWriteRuntimeValue("MinValueDay", _minValueDay);
            TryWriteRuntimeValue("MaxValueDay", _maxValueDay);
            TryWriteRuntimeValue("AvgValueDay", _avgValueDay);
            TryWriteRuntimeValue("ValueCountDay", _valueCountDay);

            TryWriteRuntimeValue("MinValueLastDay", _minValueLastDay);
            TryWriteRuntimeValue("MaxValueLastDay", _maxValueLastDay);
            TryWriteRuntimeValue("AvgValueLastDay", _avgValueLastDay);
            TryWriteRuntimeValue("ValueCountLastDay", _valueCountLastDay);

            TryWriteRuntimeValue("MinValueWeek", _minValueWeek);
            TryWriteRuntimeValue("MaxValueWeek", _maxValueWeek);
            TryWriteRuntimeValue("AvgValueWeek", _avgValueWeek);
            TryWriteRuntimeValue("ValueCountWeek", _valueCountWeek);

            TryWriteRuntimeValue("MinValueLastWeek", _minValueLastWeek);
            TryWriteRuntimeValue("MaxValueLastWeek", _maxValueLastWeek);
            TryWriteRuntimeValue("AvgValueLastWeek", _avgValueLastWeek);
            TryWriteRuntimeValue("ValueCountLastWeek", _valueCountLastWeek);

            TryWriteRuntimeValue("MinValueMonth", _minValueMonth);
            TryWriteRuntimeValue("MaxValueMonth", _maxValueMonth);
            TryWriteRuntimeValue("AvgValueMonth", _avgValueMonth);
            TryWriteRuntimeValue("ValueCountMonth", _valueCountMonth);

            TryWriteRuntimeValue("MinValueLastMonth", _minValueLastMonth);
            TryWriteRuntimeValue("MaxValueLastMonth", _maxValueLastMonth);
            TryWriteRuntimeValue("AvgValueLastMonth", _avgValueLastMonth);
            TryWriteRuntimeValue("ValueCountLastMonth", _valueCountLastMonth);

            TryWriteRuntimeValue("MinValueYear", _minValueYear);
            TryWriteRuntimeValue("MaxValueYear", _maxValueYear);
            TryWriteRuntimeValue("AvgValueYear", _avgValueYear);
            TryWriteRuntimeValue("ValueCountYear", _valueCountYear);

            TryWriteRuntimeValue("MinValueLastYear", _minValueLastYear);
            TryWriteRuntimeValue("MaxValueLastYear", _maxValueLastYear);
            TryWriteRuntimeValue("AvgValueLastYear", _avgValueLastYear);
            TryWriteRuntimeValue("ValueCountLastYear", _valueCountLastYear);

            // SPs
            SetAllSPs();
        }
        #endregion
        #endregion
        /// <summary>common function calls after the component has been loaded (after SPs have been imported). In this app2app framework, not necessary to 
        /// distinguish between AfterLoad and Finish. Finish is called after AfterLoad.
        /// Finish non-thread-blocking initialization wich relies on all other components up and running 
        /// and loaded (see subsequent call to SendValuesAfterAllComponentsAreTurnedOn()!)</summary>
        public override void AfterLoad()
        {
            // Adds nothing to the base. Loading, patching, publishing and timer start-up happen
            // later in InitMinMaxAvg, which SendValuesAfterAllComponentsAreTurnedOn calls.
            base.AfterLoad();
        }

        #region day change handling
        /// <summary>
        /// Re-arms _midnightTimer for the next local midnight using the current clock.
        /// _midnightTimer must already exist, which is why StartDayCheckTimer constructs it before
        /// its first call here.
        /// </summary>
        private void SetDayTimerToMidnight()
        {
            // The stop and start around the new Interval make the countdown restart from now
            // instead of continuing an older one.
            _midnightTimer.Stop();
            DateTime nowdate = DateTime.Now;
            DateTime tomorrowdate = nowdate.AddDays(1);
            // Example: at 22:30:00 the target is 00:00 of the next day, giving 1.5 hours or
            // 5,400,000 ms. Building the DateTime from year, month and day alone drops the time of
            // day.
            DateTime tomorrowmidnight = new DateTime(tomorrowdate.Year, tomorrowdate.Month, tomorrowdate.Day);
            TimeSpan timetomidnight = tomorrowmidnight - nowdate;
            _midnightTimer.Interval = timetomidnight.TotalMilliseconds;
            _midnightTimer.Start();
        }
        #endregion

        /// <summary>
        /// Start-up entry point for this component: the base runs first, then InitMinMaxAvg, which
        /// publishes values and therefore must wait until connections exist.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // this will send values to clients - therefore we need to delay the inits until everything is up an running and connection is there already
            InitMinMaxAvg();
        }

        /// <summary>
        /// Publishes all 27 outputs from the current fields: three for the overall bucket, and
        /// three each for the current and last day, week, month and year. It is used after start-up
        /// loading and after ResetAllValues; the debug outputs are not included.
        /// </summary>
        private void SetAllSPs()
        {
            PatchAndUpdateSP(_spOutMin, _minValue);
            PatchAndUpdateSP(_spOutMax, _maxValue);
            PatchAndUpdateSP(_spOutAvg, _avgValue);
            PatchAndUpdateSP(_spOutDayMin, _minValueDay);
            PatchAndUpdateSP(_spOutDayMax, _maxValueDay);
            PatchAndUpdateSP(_spOutDayAvg, _avgValueDay);
            PatchAndUpdateSP(_spOutLastDayMin, _minValueLastDay);
            PatchAndUpdateSP(_spOutLastDayMax, _maxValueLastDay);
            PatchAndUpdateSP(_spOutLastDayAvg, _avgValueLastDay);
            PatchAndUpdateSP(_spOutWeekMin, _minValueWeek);
            PatchAndUpdateSP(_spOutWeekMax, _maxValueWeek);
            PatchAndUpdateSP(_spOutWeekAvg, _avgValueWeek);
            PatchAndUpdateSP(_spOutLastWeekMin, _minValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekMax, _maxValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekAvg, _avgValueLastWeek);
            PatchAndUpdateSP(_spOutMonthMin, _minValueMonth);
            PatchAndUpdateSP(_spOutMonthMax, _maxValueMonth);
            PatchAndUpdateSP(_spOutMonthAvg, _avgValueMonth);
            PatchAndUpdateSP(_spOutLastMonthMin, _minValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthMax, _maxValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthAvg, _avgValueLastMonth);
            PatchAndUpdateSP(_spOutYearMin, _minValueYear);
            PatchAndUpdateSP(_spOutYearMax, _maxValueYear);
            PatchAndUpdateSP(_spOutYearAvg, _avgValueYear);
            PatchAndUpdateSP(_spOutLastYearMin, _minValueLastYear);
            PatchAndUpdateSP(_spOutLastYearMax, _maxValueLastYear);
            PatchAndUpdateSP(_spOutLastYearAvg, _avgValueLastYear);
        }

        /// <summary>
        /// InitDynamicProperties is called before component is switched ON.
        /// Create all dynamic shared properties here to communicate with touch screens like button toggle etc. do not call this method from derived classes</summary> 
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

        }

        /// <summary>
        /// Adds nothing to the base; the day timers are started from InitMinMaxAvg rather than
        /// here.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        /// <summary>
        /// CleanUp runs on a separate task, so base.TurnOff is called without waiting for the
        /// timers to stop. SimulationOff and Dispose follow the same pattern.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// Starts the same background CleanUp as TurnOff before handing over to the base.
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
        /// Starts CleanUp in the background and disposes the base immediately, without waiting for
        /// the timers to be released.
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
        /// Stops and disposes both timers, sets _StopRequested and traces the elapsed milliseconds
        /// measured with Environment.TickCount. It can run more than once, because TurnOff,
        /// SimulationOff and Dispose each start it, and StopDayCheckTimer tolerates timers that are
        /// already null.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            int startTime = Environment.TickCount;

            StopDayCheckTimer();

            _StopRequested = true;

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
        }

        /// <summary>if this component is a communication facade for a device (which a human wants to have connection information on), it returns true, otherwise false to improve performance if the 
        /// method is called 
        /// for all components (components which are simple a logic cannot not have any connection info)</summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>GetConnectionDatapoints() is called while the Gui-Server collects all datapoints (shared properties with all the spid and creator and so on) including all communication devices to display it to the user (eg. the component with all the shared properties is created in this call)</summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Delegates building the data-point description to
            // MinMaxAvgConnectionComponentInfoCreator, passing this component and the lazy list
            // unchanged.
            return MinMaxAvgConnectionComponentInfoCreator.Create(this, lst);
        }

        #region private members
        /// <summary>
        /// Chooses between the scripted simulation and normal start-up. In normal start-up the
        /// order matters. Stored values are loaded first, so PatchValuesAtStartup can roll them
        /// forward. Outputs are published only after patching. Timers start last, so no midnight
        /// rollover can act on half-loaded fields.
        /// </summary>
        private void InitMinMaxAvg()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            int startTime = Environment.TickCount;

            if (DEBUG_SIMULATION)
            {
                // on startup
                PrintDebugMessage("SIMULATION MODE ACTIVE", false, true);
                // The simulation replaces normal start-up completely: nothing is loaded
                // beforehand, no timers are started, and the simulation's own results end up in
                // the runtime database.
                SimulationTest();
            }
            else
            {
                // on startup
                RuntimeValuesLoad();
                // Must follow RuntimeValuesLoad, because the copies and clears it may perform act
                // on the loaded fields and persist the outcome.
                PatchValuesAtStartup();
                SetAllSPs();
                StartDayCheckTimer();

                PrintDebugMessage("Init done. Changes of the min/max values are logged in the debug. Changes of the average values and RT-DB messages are only logged if verbose mode is activated.", false, false);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTime));
        }

        /// <summary>
        /// Reads the persisted LastDay and passes it, together with the current local time, to
        /// CheckAndPerformDaychangeTasksAtStartup. A LastDay that was never stored comes back as
        /// DateTime.MinValue and later skips the patching; only an exception here skips the check
        /// entirely.
        /// </summary>
        private void PatchValuesAtStartup()
        {
            DateTime lastDay = DateTime.Now;
            DateTime today = DateTime.Now;
            try
            {
                uint autoIncrementId = AutoIncrementID;
                lastDay = Convert.ToDateTime(TryReadRuntimeValue("LastDay", typeof(DateTime)));
            }
            catch (Exception)
            {
                // Returning here leaves the loaded buckets exactly as stored, with no rollover
                // applied.
                PrintDebugMessage("PatchValuesOnStartup() - Error reading last day from data base. Don't patch any values.", false, true);
                return;
            }

            CheckAndPerformDaychangeTasksAtStartup(lastDay, today);
        }

        /// <summary>
        /// Rolls the buckets forward for the time the component was stopped by comparing the last
        /// persisted rollover date with today. Each period decides on its own. If exactly one
        /// period boundary passed, current is copied into last and then cleared. If more passed,
        /// both are cleared, because the stored current values no longer belong to the previous
        /// period. Each period has its own try block, so a failure in one still lets the others
        /// run.
        /// </summary>
        private void CheckAndPerformDaychangeTasksAtStartup(DateTime lastDay, DateTime today)
        {
            DateTime yesterday = today.AddDays(-1);

            // do the day check
            if (lastDay.Date != today.Date)
            {
                // set DayOfLastDayReset to avoid going through all logic again if there should any month change occur during the current day....
                dayOfLastDayReset = today;
                // LastDay is rewritten whenever the dates differ, including the future-date and
                // MinValue cases handled next, so the following start compares against today.
                TryWriteRuntimeValue("LastDay", today.Date);
            }

            if (lastDay.Date > today.Date)
            {
                PrintDebugMessage("CheckAndPerformDaychangeTasks() - last daychange date (" + lastDay.Date + ") from the database is greater than today (" + today.Date + "). Don't patch any values but take current date as last day change date.", false, true);
                return;
            }
            // DateTime.MinValue is what a never-stored LastDay reads as, so a first start keeps
            // the loaded values and only records today.
            if (lastDay != DateTime.MinValue)
            {

                if (!lastDay.Date.Equals(today.Date))
                {
                    // DAY
                    PrintDebugMessage("Day change check: date changed", false, false);
                    try
                    {
                        // Example: with today on the 10th and lastDay on the 9th, yesterday
                        // matches, so the day values become last day and the day bucket empties.
                        // With lastDay on the 8th, both day buckets are cleared.
                        if (yesterday.Date.Equals(lastDay.Date))
                        {
                            PrintDebugMessage("Day change check: new day -> copy day values to last day.", false, false);
                            CopyTodayToLastDay();
                            ClearToday();
                        }
                        else
                        {
                            PrintDebugMessage("Day change check: more than 1 day ellapsed -> clear lastDay and day values.", false, false);
                            ClearToday();
                            ClearLastDay();
                        }
                    }
                    catch (Exception)
                    {
                        PrintDebugMessage("CheckAndPerformDaychangeTasks() Exception performing day check.", false, true);
                    }

                    // WEEK
                    try
                    {
                        // Sunday (0) is mapped onto 7, so the week starts on Monday
                        DayOfWeek lastDayOfWeek = lastDay.DayOfWeek;
                        DayOfWeek todayOfWeek = today.DayOfWeek;

                        int todayOfWeekValue = 0;
                        int lastDayOfWeekValue = 0;

                        if (todayOfWeek == 0)
                        {
                            todayOfWeekValue = 7;
                        }
                        else
                        {
                            todayOfWeekValue = (int)todayOfWeek;
                        }

                        // The decrement turns Monday 1 through Sunday 7 into 0 through 6, the
                        // number of days since that week's Monday.
                        todayOfWeekValue--;

                        if (lastDayOfWeek == 0)
                        {
                            lastDayOfWeekValue = 7;
                        }
                        else
                        {
                            lastDayOfWeekValue = (int)lastDayOfWeek;
                        }

                        lastDayOfWeekValue--;

                        // Subtracting each date's index lands on its Monday: a Wednesday has index
                        // 2 and moves two days back, a Sunday has index 6 and moves six days back.
                        DateTime StartOfWeek = today.Date.AddDays(-1 * todayOfWeekValue);
                        DateTime lastWeek = lastDay.Date.AddDays(-1 * lastDayOfWeekValue);


                        if (StartOfWeek != lastWeek)
                        {
                            PrintDebugMessage("Day change check: week changed", false, false);
                            // Comparing the two Mondays detects adjacency: the stored week's
                            // Monday plus 7 days equals this week's Monday only when exactly one
                            // week boundary was crossed.
                            if (lastWeek.AddDays(7).Equals(StartOfWeek))
                            {
                                PrintDebugMessage("Day change check: new week -> copy week values to last week.", false, false);
                                CopyWeekToLastWeek();
                                ClearWeek();
                            }
                            else
                            {
                                PrintDebugMessage("Day change check: more than 1 week ellapsed -> clear lastWeek and week values.", false, false);
                                ClearWeek();
                                ClearLastWeek();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        PrintDebugMessage("CheckAndPerformDaychangeTasks() Exception performing week check.", false, true);
                    }

                    // MONTH
                    try
                    {
                        // Year and month are compared together, so the same month number in
                        // different years still counts as a change. Normalising both dates to day
                        // 1 lets AddMonths(1) test adjacency across a year end, for example
                        // December followed by January.
                        if (lastDay.Year != today.Year || lastDay.Month != today.Month)
                        {
                            PrintDebugMessage("PrintDebugMessage Init check: month changed", false, false);
                            DateTime lastMonth = new DateTime(lastDay.Year, lastDay.Month, 1);
                            DateTime currentMonth = new DateTime(today.Year, today.Month, 1);
                            if (lastMonth.AddMonths(1).Equals(currentMonth))
                            {
                                PrintDebugMessage("Day change check: new month -> copy month values to last month.", false, false);
                                CopyMonthToLastMonth();
                                ClearMonth();
                            }
                            else
                            {
                                PrintDebugMessage("Day change check: more than 1 month ellapsed -> clear lastMonth and month values.", false, false);
                                ClearMonth();
                                ClearLastMonth();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        PrintDebugMessage("CheckAndPerformDaychangeTasks() Exception performing month check.", false, true);
                    }

                    // YEAR
                    try
                    {
                        if (lastDay.Year != today.Year)
                        {
                            PrintDebugMessage("Day change check: year changed", false, false);
                            // Only consecutive years trigger a copy; a gap of two or more years
                            // empties both year buckets.
                            if (lastDay.Year + 1 == today.Year)
                            {
                                PrintDebugMessage("Day change check: new year -> copy year values to last year.", false, false);
                                CopyYearToLastYear();
                                ClearYear();
                            }
                            else
                            {
                                PrintDebugMessage("Day change check: more than 1 year ellapsed -> clear lastYear and year values.", false, false);
                                ClearYear();
                                ClearLastYear();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        PrintDebugMessage("CheckAndPerformDaychangeTasks() Exception performing year check.", false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates both timers, stopping existing ones first so a repeated start does not leave
        /// older timers firing. The minute timer recomputes the midnight interval every minute, and
        /// the midnight timer is armed straight away through SetDayTimerToMidnight.
        /// </summary>
        private void StartDayCheckTimer()
        {
            // TIMING
            if (_nextMinuteTimer != null || _midnightTimer != null)
            {
                StopDayCheckTimer();
            }

            _nextMinuteTimer = new System.Timers.Timer();
            _nextMinuteTimer.Elapsed += new ElapsedEventHandler(timerElapsed_Minute);
            // 60 * 1000 ms is one minute. A System.Timers.Timer repeats by default, so this timer
            // keeps re-arming the midnight timer until it is stopped.
            _nextMinuteTimer.Interval = 60 * 1000;
            _nextMinuteTimer.Start();

            _midnightTimer = new System.Timers.Timer();
            _midnightTimer.Elapsed += new ElapsedEventHandler(timerElapsed_Midnight);
            SetDayTimerToMidnight();
        }

        /// <summary>
        /// Unsubscribes, stops and disposes each timer and sets its field to null. The null checks
        /// let it run when the timers were never started or were already stopped.
        /// </summary>
        private void StopDayCheckTimer()
        {
            if (_nextMinuteTimer != null)
            {
                // Removing a freshly constructed delegate works because delegate equality compares
                // target and method, so it matches the handler added in StartDayCheckTimer.
                _nextMinuteTimer.Elapsed -= new ElapsedEventHandler(timerElapsed_Minute);
                _nextMinuteTimer.Stop();
                _nextMinuteTimer.Dispose();
                _nextMinuteTimer = null;
            }
            if (_midnightTimer != null)
            {
                _midnightTimer.Elapsed -= new ElapsedEventHandler(timerElapsed_Midnight);
                _midnightTimer.Stop();
                _midnightTimer.Dispose();
                _midnightTimer = null;
            }
        }

        private void timerElapsed_Minute(object sender, ElapsedEventArgs e)
        {
            // after each running minutes, the DayCheckTimer sets timer for the next activation to midnight to have a fixed point when actions should be done.
            // if midnight happens not at precisely 11:59:59 or 12:00:01, the system seems not to switch to the new day and hangs a long time in 23:59:59
            SetDayTimerToMidnight();
        }

        /// <summary>
        /// Runs the day rollover only when the tick lands in minute 00 of hour 0 local time, then
        /// always re-arms for the next midnight. A tick that arrives in any other minute, for
        /// example one delayed past 00:01, performs no rollover for that day.
        /// </summary>
        private void timerElapsed_Midnight(object sender, ElapsedEventArgs e)
        {
            if (DateTime.Now.Hour == 23 && DateTime.Now.Minute == 59 && DateTime.Now.Second > 59)
            {
                // sometimes the day seems not to switch but hangs into this case, although midnight is expected. to avoid this, try to run this timer subsequent a second later...
                PrintDebugMessage("timerElapsed_Midnight() - ticked bit to early. Waiting a second for the new day...", false);
                int startTime = Environment.TickCount;
                bool timeout = false;
                while (DateTime.Now.Hour != 0)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(startTime, 2000))
                    {
                        timeout = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }
                if (timeout == true)
                {
                    PrintDebugMessage("timerElapsed_Midnight() - wait for new day timed out.", false, true);
                }
            }

            if (DateTime.Now.Hour == 0)
            {
                // all tasks subsequent a day switch should be done at dedicated minute
                if (DateTime.Now.Minute == 0)
                {
                    PrintDebugMessage("timerElapsed_Midnight() - performing newDay actions.", false);
                    // The rollover receives the new day's time, so its Monday, day 1 and 1 January
                    // tests refer to the day just started, while the buckets being copied hold the
                    // period that just ended.
                    CheckDayChangeDuringRuntime(DateTime.Now);
                }
            }

            // Re-arming after the rollover targets the following midnight, roughly 24 hours ahead.
            SetDayTimerToMidnight();
        }

        /// <summary>
        /// Performs the calendar rollover for now. The day always rotates, the week rotates when
        /// now is a Monday, the month on day 1 and the year on 1 January. Every call rotates the
        /// day, so callers must invoke it once per new day, as timerElapsed_Midnight and
        /// SimulationProcessDay do. In each pair the copy precedes the clear, because the clear
        /// overwrites the current-period fields the copy reads.
        /// </summary>
        private void CheckDayChangeDuringRuntime(DateTime now)
        {
            try
            {
                bool dateChanged = true;
                if (dateChanged)
                {
                    // NEW DAY, WEEK, MONTH OR YEAR
                    PrintDebugMessage("New day...", false);
                    dayOfLastDayReset = now.Date;
                    // Persisting LastDay lets the start-up check tell which rollovers were missed
                    // while the component was stopped.
                    TryWriteRuntimeValue("LastDay", dayOfLastDayReset);

                    CopyTodayToLastDay();
                    ClearToday();

                    // now is the first day of the new period, so on a Monday the week that ended
                    // on Sunday moves into the last-week bucket.
                    if (now.DayOfWeek == DayOfWeek.Monday)
                    {
                        PrintDebugMessage("New week...", false);
                        CopyWeekToLastWeek();
                        ClearWeek();
                    }
                    if (now.Day == 1)
                    {
                        PrintDebugMessage("New month...", false);
                        CopyMonthToLastMonth();
                        ClearMonth();
                    }
                    // On 1 January the day and month rotations also run, and the week one too when
                    // that date is a Monday.
                    if (now.Month == 1 && now.Day == 1)
                    {
                        PrintDebugMessage("New year...", false);
                        CopyYearToLastYear();
                        ClearYear();
                    }
                }
            }
            catch (Exception)
            {
                PrintDebugMessage("CheckDayChange() Exception performing day change.", false, true);
            }
        }

        /// <summary>
        /// Moves the current-year minimum, maximum, average and count into the last-year bucket,
        /// then publishes and persists them. The current year is left untouched, so ClearYear has
        /// to follow to start the new period.
        /// </summary>
        private void CopyYearToLastYear()
        {
            _minValueLastYear = _minValueYear;
            _maxValueLastYear = _maxValueYear;
            _avgValueLastYear = _avgValueYear;
            _valueCountLastYear = _valueCountYear;

            PatchAndUpdateSP(_spOutLastYearMin, _minValueLastYear);
            PatchAndUpdateSP(_spOutLastYearMax, _maxValueLastYear);
            PatchAndUpdateSP(_spOutLastYearAvg, _avgValueLastYear);

            TryWriteRuntimeValue("MinValueLastYear", _minValueLastYear);
            TryWriteRuntimeValue("MaxValueLastYear", _maxValueLastYear);
            TryWriteRuntimeValue("AvgValueLastYear", _avgValueLastYear);
            TryWriteRuntimeValue("ValueCountLastYear", _valueCountLastYear);
        }

        /// <summary>
        /// Empties the current-year bucket with NaN and 0, publishes null outputs and persists the
        /// empty state, so the first sample of the new year sets fresh extremes.
        /// </summary>
        private void ClearYear()
        {
            _minValueYear = Double.NaN;
            _maxValueYear = Double.NaN;
            _avgValueYear = Double.NaN;
            _valueCountYear = 0;

            PatchAndUpdateSP(_spOutYearMin, _minValueYear);
            PatchAndUpdateSP(_spOutYearMax, _maxValueYear);
            PatchAndUpdateSP(_spOutYearAvg, _avgValueYear);

            TryWriteRuntimeValue("MinValueYear", _minValueYear);
            TryWriteRuntimeValue("MaxValueYear", _maxValueYear);
            TryWriteRuntimeValue("AvgValueYear", _avgValueYear);
            TryWriteRuntimeValue("ValueCountYear", _valueCountYear);
        }

        /// <summary>
        /// Called from the start-up check when more than one year passed, so stale values are not
        /// shown as last year's.
        /// </summary>
        private void ClearLastYear()
        {
            _minValueLastYear = Double.NaN;
            _maxValueLastYear = Double.NaN;
            _avgValueLastYear = Double.NaN;
            _valueCountLastYear = 0;

            PatchAndUpdateSP(_spOutLastYearMin, _minValueLastYear);
            PatchAndUpdateSP(_spOutLastYearMax, _maxValueLastYear);
            PatchAndUpdateSP(_spOutLastYearAvg, _avgValueLastYear);

            TryWriteRuntimeValue("MinValueLastYear", _minValueLastYear);
            TryWriteRuntimeValue("MaxValueLastYear", _maxValueLastYear);
            TryWriteRuntimeValue("AvgValueLastYear", _avgValueLastYear);
            TryWriteRuntimeValue("ValueCountLastYear", _valueCountLastYear);
        }

        /// <summary>
        /// Empties the last-month bucket; the start-up check uses it when the stored month is not
        /// directly before the current one.
        /// </summary>
        private void ClearLastMonth()
        {
            _minValueLastMonth = Double.NaN;
            _maxValueLastMonth = Double.NaN;
            _avgValueLastMonth = Double.NaN;
            _valueCountLastMonth = 0;

            PatchAndUpdateSP(_spOutLastMonthMin, _minValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthMax, _maxValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthAvg, _avgValueLastMonth);

            TryWriteRuntimeValue("MinValueLastMonth", _minValueLastMonth);
            TryWriteRuntimeValue("MaxValueLastMonth", _maxValueLastMonth);
            TryWriteRuntimeValue("AvgValueLastMonth", _avgValueLastMonth);
            TryWriteRuntimeValue("ValueCountLastMonth", _valueCountLastMonth);
        }

        /// <summary>
        /// Empties the current-month bucket, publishes nulls and persists NaN and 0, so CalcNewAvg
        /// restarts the monthly mean with the next sample.
        /// </summary>
        private void ClearMonth()
        {
            _minValueMonth = Double.NaN;
            _maxValueMonth = Double.NaN;
            _avgValueMonth = Double.NaN;
            _valueCountMonth = 0;

            PatchAndUpdateSP(_spOutMonthMin, _minValueMonth);
            PatchAndUpdateSP(_spOutMonthMax, _maxValueMonth);
            PatchAndUpdateSP(_spOutMonthAvg, _avgValueMonth);

            TryWriteRuntimeValue("MinValueMonth", _minValueMonth);
            TryWriteRuntimeValue("MaxValueMonth", _maxValueMonth);
            TryWriteRuntimeValue("AvgValueMonth", _avgValueMonth);
            TryWriteRuntimeValue("ValueCountMonth", _valueCountMonth);
        }

        /// <summary>
        /// Copies the monthly values into the last-month bucket and publishes and persists them;
        /// ClearMonth must follow, or the new month would continue the old extremes and mean.
        /// </summary>
        private void CopyMonthToLastMonth()
        {
            _minValueLastMonth = _minValueMonth;
            _maxValueLastMonth = _maxValueMonth;
            _avgValueLastMonth = _avgValueMonth;
            _valueCountLastMonth = _valueCountMonth;

            PatchAndUpdateSP(_spOutLastMonthMin, _minValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthMax, _maxValueLastMonth);
            PatchAndUpdateSP(_spOutLastMonthAvg, _avgValueLastMonth);

            TryWriteRuntimeValue("MinValueLastMonth", _minValueLastMonth);
            TryWriteRuntimeValue("MaxValueLastMonth", _maxValueLastMonth);
            TryWriteRuntimeValue("AvgValueLastMonth", _avgValueLastMonth);
            TryWriteRuntimeValue("ValueCountLastMonth", _valueCountLastMonth);
        }

        /// <summary>
        /// Empties the current-week bucket and persists the empty state, so the next sample starts
        /// the Monday-based week afresh.
        /// </summary>
        private void ClearWeek()
        {
            _minValueWeek = Double.NaN;
            _maxValueWeek = Double.NaN;
            _avgValueWeek = Double.NaN;
            _valueCountWeek = 0;

            PatchAndUpdateSP(_spOutWeekMin, _minValueWeek);
            PatchAndUpdateSP(_spOutWeekMax, _maxValueWeek);
            PatchAndUpdateSP(_spOutWeekAvg, _avgValueWeek);

            TryWriteRuntimeValue("MinValueWeek", _minValueWeek);
            TryWriteRuntimeValue("MaxValueWeek", _maxValueWeek);
            TryWriteRuntimeValue("AvgValueWeek", _avgValueWeek);
            TryWriteRuntimeValue("ValueCountWeek", _valueCountWeek);
        }

        /// <summary>
        /// Moves the weekly values into the last-week bucket and publishes and persists them; the
        /// current week is cleared separately by ClearWeek.
        /// </summary>
        private void CopyWeekToLastWeek()
        {
            _minValueLastWeek = _minValueWeek;
            _maxValueLastWeek = _maxValueWeek;
            _avgValueLastWeek = _avgValueWeek;
            _valueCountLastWeek = _valueCountWeek;

            PatchAndUpdateSP(_spOutLastWeekMin, _minValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekMax, _maxValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekAvg, _avgValueLastWeek);

            TryWriteRuntimeValue("MinValueLastWeek", _minValueLastWeek);
            TryWriteRuntimeValue("MaxValueLastWeek", _maxValueLastWeek);
            TryWriteRuntimeValue("AvgValueLastWeek", _avgValueLastWeek);
            TryWriteRuntimeValue("ValueCountLastWeek", _valueCountLastWeek);
        }

        /// <summary>
        /// Empties the last-week bucket when more than one week passed while stopped, so no older
        /// week is shown as the previous one.
        /// </summary>
        private void ClearLastWeek()
        {
            _minValueLastWeek = Double.NaN;
            _maxValueLastWeek = Double.NaN;
            _avgValueLastWeek = Double.NaN;
            _valueCountLastWeek = 0;

            PatchAndUpdateSP(_spOutLastWeekMin, _minValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekMax, _maxValueLastWeek);
            PatchAndUpdateSP(_spOutLastWeekAvg, _avgValueLastWeek);

            TryWriteRuntimeValue("MinValueLastWeek", _minValueLastWeek);
            TryWriteRuntimeValue("MaxValueLastWeek", _maxValueLastWeek);
            TryWriteRuntimeValue("AvgValueLastWeek", _avgValueLastWeek);
            TryWriteRuntimeValue("ValueCountLastWeek", _valueCountLastWeek);
        }

        /// <summary>
        /// Empties the current-day bucket; every rollover calls it after CopyTodayToLastDay, or
        /// after ClearLastDay when days were skipped.
        /// </summary>
        private void ClearToday()
        {
            _minValueDay = Double.NaN;
            _maxValueDay = Double.NaN;
            _avgValueDay = Double.NaN;
            _valueCountDay = 0;

            PatchAndUpdateSP(_spOutDayMin, _minValueDay);
            PatchAndUpdateSP(_spOutDayMax, _maxValueDay);
            PatchAndUpdateSP(_spOutDayAvg, _avgValueDay);

            TryWriteRuntimeValue("MinValueDay", _minValueDay);
            TryWriteRuntimeValue("MaxValueDay", _maxValueDay);
            TryWriteRuntimeValue("AvgValueDay", _avgValueDay);
            TryWriteRuntimeValue("ValueCountDay", _valueCountDay);
        }

        /// <summary>
        /// Publishes one bucket value, translating the NaN used internally for "no value" into null
        /// for clients. A send failure is reported on DebugError and does not interrupt the
        /// caller's remaining updates.
        /// </summary>
        private void PatchAndUpdateSP(SharedProperty sp, double value)
        {
            try
            {
                if (Double.IsNaN(value))
                {
                    sp.SendValue(null);
                }
                else
                {
                    sp.SendValue(value);
                }
            }
            catch (Exception ex)
            {
                PrintDebugMessage("PatchAndUpdateSP() Exception: " + ex.Message, false, true);
            }
        }

        /// <summary>
        /// Empties the last-day bucket; the start-up check calls it when more than one day passed,
        /// so no older day is presented as yesterday.
        /// </summary>
        private void ClearLastDay()
        {
            _minValueLastDay = Double.NaN;
            _maxValueLastDay = Double.NaN;
            _avgValueLastDay = Double.NaN;
            _valueCountLastDay = 0;

            PatchAndUpdateSP(_spOutLastDayMin, _minValueLastDay);
            PatchAndUpdateSP(_spOutLastDayMax, _maxValueLastDay);
            PatchAndUpdateSP(_spOutLastDayAvg, _avgValueLastDay);

            TryWriteRuntimeValue("MinValueLastDay", _minValueLastDay);
            TryWriteRuntimeValue("MaxValueLastDay", _maxValueLastDay);
            TryWriteRuntimeValue("AvgValueLastDay", _avgValueLastDay);
            TryWriteRuntimeValue("ValueCountLastDay", _valueCountLastDay);
        }

        /// <summary>
        /// Moves today's values, including the count, into the last-day bucket and publishes and
        /// persists them; ClearToday must run afterwards to start the new day.
        /// </summary>
        private void CopyTodayToLastDay()
        {
            _minValueLastDay = _minValueDay;
            _maxValueLastDay = _maxValueDay;
            _avgValueLastDay = _avgValueDay;
            _valueCountLastDay = _valueCountDay;

            PatchAndUpdateSP(_spOutLastDayMin, _minValueLastDay);
            PatchAndUpdateSP(_spOutLastDayMax, _maxValueLastDay);
            PatchAndUpdateSP(_spOutLastDayAvg, _avgValueLastDay);

            TryWriteRuntimeValue("MinValueLastDay", _minValueLastDay);
            TryWriteRuntimeValue("MaxValueLastDay", _maxValueLastDay);
            TryWriteRuntimeValue("AvgValueLastDay", _avgValueLastDay);
            TryWriteRuntimeValue("ValueCountLastDay", _valueCountLastDay);
        }

        /// <summary>
        /// Routes a message to one of two outputs. Errors always go to DebugError. Normal messages
        /// go to Debug unless they are flagged verboseOnly while verbose mode is off. The null
        /// checks cover calls made before InitStaticProperties has created the properties.
        /// </summary>
        private void PrintDebugMessage(string message, bool verboseOnly, bool isError = false)
        {
            if (!isError)
            {
                if (_spOutDebug != null && (_Verbose || !verboseOnly))
                {
                    _spOutDebug.SendValue(message);
                }

            }
            else
            {
                if (_spOutDebugError != null)
                {
                    _spOutDebugError.SendValue(message);
                }
            }
        }

        /// <summary>
        /// Writes a value under the given key with SetRTValue, reads it back with GetRTValue and
        /// reports any mismatch on DebugError; failures are logged and never thrown. The comparison
        /// depends on the written type: doubles by their string form, DateTimes by date only, uint
        /// and int by Equals after converting the stored value back.
        /// </summary>
        private void TryWriteRuntimeValue(string valueString, object value)
        {
            try
            {
                PrintDebugMessage("Save to RT-DB: " + valueString + "<=" + value, true, false);
                SetRTValue(valueString, value);

                object valueDbValue = null;
                // READ BACK
                object rtValue = GetRTValue(valueString);
                if (rtValue != null)
                {
                    // we need to convert data types manually
                    if (value.GetType() == typeof(double))
                    {
                        valueDbValue = Convert.ToDouble(rtValue);
                        // Comparing the formatted text avoids exact floating-point equality, and a
                        // NaN written and read back formats the same way, so empty buckets pass
                        // the check.
                        if (!valueDbValue.ToString().Equals(value.ToString()))
                        {
                            PrintDebugMessage("Error writing runtime value " + valueString + ": write value =" + value + " but readback value =" + valueDbValue, false, true);
                        }
                    }
                    else
                    {
                        if (value.GetType() == typeof(uint))
                        {
                            valueDbValue = Convert.ToUInt32(rtValue);
                        }
                        if (value.GetType() == typeof(int))
                        {
                            valueDbValue = Convert.ToInt32(rtValue);
                        }
                        else if (value.GetType() == typeof(DateTime))
                        {
                            valueDbValue = Convert.ToDateTime(rtValue);
                            DateTime dateTimeValue = (DateTime)value;
                            DateTime dateTimeValueDbValue = (DateTime)valueDbValue;

                            // do not compare time, just the date
                            DateTime dateTimeValueDate = new DateTime(dateTimeValue.Year, dateTimeValue.Month, dateTimeValue.Day);
                            DateTime dateTimeValueDbValueDate = new DateTime(dateTimeValueDbValue.Year, dateTimeValueDbValue.Month, dateTimeValueDbValue.Day);

                            value = dateTimeValueDate;
                            valueDbValue = dateTimeValueDbValueDate;
                        }

                        // compare with the new value
                        // if we get null as return value a DBValueType mismatch may have occured
                        if (valueDbValue == null || !valueDbValue.Equals(value))
                        {
                            PrintDebugMessage("Error writing runtime value " + valueString + ": write value =" + value + " but readback value =" + valueDbValue, false, true);
                        }
                    }
                }
                else
                {
                    // A null read-back counts as a failed write and is reported as an error,
                    // whatever type was written.
                    PrintDebugMessage("Error writing runtime value " + valueString + " (readback check failed - returned null)", false, true);
                }
            }
            catch (Exception e)
            {
                PrintDebugMessage("TryWriteRuntimeValue() - Exception writing runtime value " + valueString + ": " + e.Message, false, true);
            }
        }

        /// <summary>
        /// Reads a stored value and converts it to the requested type: double, uint, long or
        /// DateTime. When nothing is stored, it substitutes a default (NaN, 0 or
        /// DateTime.MinValue), reports this and writes the default back. Any exception is
        /// swallowed, and whatever was built so far, possibly null, is returned.
        /// </summary>
        private object TryReadRuntimeValue(string valueString, Type valueType)
        {
            object valueDbValue = null;
            try
            {
                // READ BACK
                object rtValue = GetRTValue(valueString);
                if (rtValue != null)
                {
                    // we need to convert data types manually
                    if (valueType == typeof(double))
                    {
                        valueDbValue = Convert.ToDouble(rtValue);
                    }
                    else if (valueType == typeof(uint))
                    {
                        valueDbValue = Convert.ToUInt32(rtValue);
                    }
                    else if (valueType == typeof(long))
                    {
                        valueDbValue = Convert.ToInt64(rtValue);
                    }
                    else if (valueType == typeof(DateTime))
                    {
                        valueDbValue = Convert.ToDateTime(rtValue);
                    }
                }
                else
                {
                    // set a default value
                    if (valueType == typeof(double))
                    {
                        valueDbValue = Double.NaN;
                    }
                    else if (valueType == typeof(uint))
                    {
                        valueDbValue = 0;
                    }
                    else if (valueType == typeof(long))
                    {
                        valueDbValue = 0;
                    }
                    else if (valueType == typeof(DateTime))
                    {
                        valueDbValue = DateTime.MinValue;
                    }

                    // Writing the default back means a key missing on first start gets stored, so
                    // the next start finds a value and does not report again.
                    PrintDebugMessage("Error reading runtime value (reset to default) " + valueString, false, true);
                    // but write it back to the RTDB
                    TryWriteRuntimeValue(valueString, valueDbValue);
                }

            }
            catch
            {
            }
            return valueDbValue;
        }

        private void RuntimeValuesLoad()
        {
            uint autoIncrementId = AutoIncrementID;
            try
            {
                // overall
                _minValue = Convert.ToDouble(TryReadRuntimeValue("MinValue", typeof(double)));
                _maxValue = Convert.ToDouble(TryReadRuntimeValue("MaxValue", typeof(double)));
                _avgValue = Convert.ToDouble(TryReadRuntimeValue("AvgValue", typeof(double)));
                // Counts are loaded together with their averages so CalcNewAvg continues the same
                // mean: an average of 12 over 5 samples resumes exactly as before the restart.
                _valueCount = Convert.ToUInt32(TryReadRuntimeValue("ValueCount", typeof(uint)));

                // day
                _minValueDay = Convert.ToDouble(TryReadRuntimeValue("MinValueDay", typeof(double)));
                _maxValueDay = Convert.ToDouble(TryReadRuntimeValue("MaxValueDay", typeof(double)));
                _avgValueDay = Convert.ToDouble(TryReadRuntimeValue("AvgValueDay", typeof(double)));
                _valueCountDay = Convert.ToUInt32(TryReadRuntimeValue("ValueCountDay", typeof(uint)));
                _minValueLastDay = Convert.ToDouble(TryReadRuntimeValue("MinValueLastDay", typeof(double)));
                _maxValueLastDay = Convert.ToDouble(TryReadRuntimeValue("MaxValueLastDay", typeof(double)));
                _avgValueLastDay = Convert.ToDouble(TryReadRuntimeValue("AvgValueLastDay", typeof(double)));
                _valueCountLastDay = Convert.ToUInt32(TryReadRuntimeValue("ValueCountLastDay", typeof(uint)));

                // week
                _minValueWeek = Convert.ToDouble(TryReadRuntimeValue("MinValueWeek", typeof(double)));
                _maxValueWeek = Convert.ToDouble(TryReadRuntimeValue("MaxValueWeek", typeof(double)));
                _avgValueWeek = Convert.ToDouble(TryReadRuntimeValue("AvgValueWeek", typeof(double)));
                _valueCountWeek = Convert.ToUInt32(TryReadRuntimeValue("ValueCountWeek", typeof(uint)));
                _minValueLastWeek = Convert.ToDouble(TryReadRuntimeValue("MinValueLastWeek", typeof(double)));
                _maxValueLastWeek = Convert.ToDouble(TryReadRuntimeValue("MaxValueLastWeek", typeof(double)));
                _avgValueLastWeek = Convert.ToDouble(TryReadRuntimeValue("AvgValueLastWeek", typeof(double)));
                _valueCountLastWeek = Convert.ToUInt32(TryReadRuntimeValue("ValueCountLastWeek", typeof(uint)));

                // month
                _minValueMonth = Convert.ToDouble(TryReadRuntimeValue("MinValueMonth", typeof(double)));
                _maxValueMonth = Convert.ToDouble(TryReadRuntimeValue("MaxValueMonth", typeof(double)));
                _avgValueMonth = Convert.ToDouble(TryReadRuntimeValue("AvgValueMonth", typeof(double)));
                _valueCountMonth = Convert.ToUInt32(TryReadRuntimeValue("ValueCountMonth", typeof(uint)));
                _minValueLastMonth = Convert.ToDouble(TryReadRuntimeValue("MinValueLastMonth", typeof(double)));
                _maxValueLastMonth = Convert.ToDouble(TryReadRuntimeValue("MaxValueLastMonth", typeof(double)));
                _avgValueLastMonth = Convert.ToDouble(TryReadRuntimeValue("AvgValueLastMonth", typeof(double)));
                _valueCountLastMonth = Convert.ToUInt32(TryReadRuntimeValue("ValueCountLastMonth", typeof(uint)));

                // year
                _minValueYear = Convert.ToDouble(TryReadRuntimeValue("MinValueYear", typeof(double)));
                _maxValueYear = Convert.ToDouble(TryReadRuntimeValue("MaxValueYear", typeof(double)));
                _avgValueYear = Convert.ToDouble(TryReadRuntimeValue("AvgValueYear", typeof(double)));
                _valueCountYear = Convert.ToUInt32(TryReadRuntimeValue("ValueCountYear", typeof(uint)));
                _minValueLastYear = Convert.ToDouble(TryReadRuntimeValue("MinValueLastYear", typeof(double)));
                _maxValueLastYear = Convert.ToDouble(TryReadRuntimeValue("MaxValueLastYear", typeof(double)));
                _avgValueLastYear = Convert.ToDouble(TryReadRuntimeValue("AvgValueLastYear", typeof(double)));
                _valueCountLastYear = Convert.ToUInt32(TryReadRuntimeValue("ValueCountLastYear", typeof(uint)));
            }
            catch (Exception e)
            {
                PrintDebugMessage("Error reading runtime data: " + e.Message, false, true);
            }
        }
        #endregion
    }
}
