/*
 * Turns input values from a shared property into per-interval consumption records for one channel,
 * and keeps in-memory trend tables for today, this week, this month and this year.
 * SPHandler_InputValueReceived converts each incoming value according to the channel's value type
 * into a pending value. Store, called with a timestamp, turns that value into an amount (a counter
 * difference, a pulse count or the value itself), inserts it through the data access layer and
 * adds it to the trend tables. LoadLastCounterValues and StoreLastCounterValues carry the last
 * counter reading across restarts. InializeTrendValues must run before the first successful Store,
 * because the trend updates read the first key of each table; TrendCalculation then derives sums,
 * projected totals and budget alarms from them.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database.ConsumptionValueStorage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    /// <summary>
    /// One storage channel node; all state below belongs to this channel and is changed by the
    /// input handler and the periodic Store call.
    /// </summary>
    class LogicalChannel : BaseNode
    {
        /// <summary>
        /// Created in InitializeStaticProperties with SPHandler_InputValueReceived as its handler,
        /// and deleted in RemoveSharedProperties.
        /// </summary>
        private SharedProperty _InputSharedProperty;

        /// <summary>
        /// Reports 0 while no baseline reading exists yet.
        /// </summary>
        public double LastStoredValue
        {
            get
            {
                return _LastStoredValue ?? 0;
            }
        }
        /// <summary>
        /// Latest raw reading; for switch counters this is the running pulse count.
        /// </summary>
        private double? _RawValue = null;
        /// <summary>
        /// Previous raw reading, used to spot a counter that went backwards; seeded from the
        /// database in LoadLastCounterValues.
        /// </summary>
        private double? _LastRecievedRawValue = null;
        /// <summary>
        /// Raw reading (not the amount) at the last successful store; the next counter or pulse
        /// amount is the difference from it. Null means no baseline yet.
        /// </summary>
        private double? _LastStoredValue = null;
        /// <summary>
        /// Pending raw value for Store; it is never cleared, so a value channel repeats its last
        /// value each interval and a counter with no new input stores 0.
        /// </summary>
        private double? _ValueToStore = null;
        /// <summary>
        /// Quarter-hour slots of the current day keyed by slot start; -1 marks a slot with no data
        /// yet.
        /// </summary>
        private Dictionary<DateTime, double> TodayValueDict = new Dictionary<DateTime, double>();
        /// <summary>
        /// Per-day totals keyed by start of day for the current week, month and year; -1 marks a
        /// day without data.
        /// </summary>
        private Dictionary<DateTime, double> ThisWeekValueDict = new Dictionary<DateTime, double>();
        private Dictionary<DateTime, double> ThisMonthValueDict = new Dictionary<DateTime, double>();
        private Dictionary<DateTime, double> ThisYearValueDict = new Dictionary<DateTime, double>();
        /// <summary>
        /// Makes the next counter Store return without writing, after a rollover or when no
        /// persisted baseline was found.
        /// </summary>
        private Boolean _WaitOneInterval = false;
        /// <summary>
        /// Outcome of the last InsertRecord; Store stops before moving its baseline when it is set.
        /// </summary>
        private Boolean _InsertFailed = false;

        public LogicalChannel(GetComponentIDDelegate delcompid, string path, string displayName, ISharedPropertyBag sharedProperties,
            ConsumptionValueStorageChannel channel):base(delcompid,path, displayName, sharedProperties)
        {
            Channel = channel;
        }

        public ConsumptionValueStorageChannel Channel { get; private set; }

        /// <summary>
        /// Runs for each received input value and only queues data; nothing is written until Store.
        /// </summary>
        private void SPHandler_InputValueReceived(object value, DateTime timestamp,SharedProperty sharedProperty)
        {
            try
            {
                switch (Channel.ValueType)
                {
                    case ConsumptionValueType.cValueTypeCounter:

                        // A counter reading is only queued when it can be compared with an earlier
                        // one.
                        _RawValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // Without an earlier reading, as after a start with no persisted value,
                        // the first reading just becomes the comparison point and the second one
                        // is queued.
                        if (_LastRecievedRawValue != null)
                        {
                            if (_RawValue >= _LastRecievedRawValue)
                            {
                                _ValueToStore = _RawValue;
                            }
                            else
                            {
                                // A reading below the previous one (e.g. 9990 then 5) is treated
                                // as a counter reset: 5 is queued, the baseline is dropped and the
                                // wait flag set, so the next Store writes nothing and the one
                                // after takes 5 as the new baseline.
                                _ValueToStore = _RawValue;
                                _LastStoredValue = null;
                                _WaitOneInterval = true;
                            }
                        }

                        _LastRecievedRawValue = _RawValue;
                        break;
                    case ConsumptionValueType.cValueTypeSwitchCounter:

                        // Only a true value counts as a pulse; false returns before the change
                        // notification is raised.
                        var swichValue = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        if (swichValue == false)
                        {
                            //only on counting
                            return;
                        }

                        // The pulse count starts at zero on the first pulse after start, so three
                        // pulses leave _RawValue at 3.
                        if (_RawValue == null)
                        {
                            _RawValue = 0;
                        }

                        _RawValue++;
                        _ValueToStore = _RawValue;
                        _LastRecievedRawValue = _RawValue;
                        break;

                    case ConsumptionValueType.cValueTypeValue:

                        // Plain values are queued as they arrive; the last one received before
                        // Store is the one stored.
                        _RawValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        _ValueToStore = _RawValue;
                        _LastRecievedRawValue = _RawValue;
                        break;

                    // Other value types change nothing but still raise the change notification.
                    default:
                        break;
                }

                RaiseInputChanged();
            }
            catch (Exception exc)
            {
                // A value that fails conversion is logged and dropped, leaving state unchanged and
                // raising no notification.
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Counter channels only: restores the baseline saved by StoreLastCounterValues so the
        /// first difference after a restart covers the downtime.
        /// </summary>
        public override void LoadLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer)
        {
            if (Channel.ValueType == ConsumptionValueType.cValueTypeCounter)
            {
                _LastStoredValue = dataAccessLayer.LoadLastCounterValue(Channel.ChannelID.ToString());

                // With nothing persisted, the first Store is skipped and the baseline is left
                // null, so the next one sets it.
                if (Channel.ValueType == ConsumptionValueType.cValueTypeCounter && _LastStoredValue == null)
                {
                    _WaitOneInterval = true;
                    return;
                }

                // Also seeds the comparison point, so the first new reading can be queued and
                // checked for a reset.
                _LastRecievedRawValue = _LastStoredValue;
            }
        }

        /// <summary>
        /// Persists the counter baseline with the current time; nothing is written before a
        /// baseline exists.
        /// </summary>
        public override void StoreLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer)
        {
            if (Channel.ValueType == ConsumptionValueType.cValueTypeCounter && _LastStoredValue != null)
            {
                dataAccessLayer.StoreLastCounterValue(Channel.ChannelID.ToString(), DateTime.Now, (double)_LastStoredValue);
            }
        }

        /// <summary>
        /// Called once per storage interval; computes the amount for the interval, writes it and
        /// updates the trend tables.
        /// </summary>
        public override void Store(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer, DateTime TimeStamp)
        {
            Double ActAmountValue = 0;

            // Nothing has been received since start, so there is nothing to store.
            if (_ValueToStore == null)
            {
                return;
            }

            if (Channel.ValueType == ConsumptionValueType.cValueTypeCounter)
            {
                // Consumes the wait flag: exactly one interval is skipped per flag.
                if (_WaitOneInterval)
                {
                    _WaitOneInterval = false;
                    return;
                }

                //first start without valid _LastStoredValue
                if (_LastStoredValue == null)
                {
                    // Takes the pending reading as baseline only; e.g. baseline 5 and a later
                    // reading of 12 yield an amount of 7 at the following Store.
                    _LastStoredValue = _ValueToStore;
                    return;
                }

                // Counter amount is the rise since the last stored reading, e.g. 130 - 100 = 30.
                ActAmountValue = (double)_ValueToStore - (double)_LastStoredValue;

                // Guards against a negative amount when the pending reading is below the baseline.
                if (ActAmountValue < 0)
                {
                    ActAmountValue = 0;
                }
            }
            else if (Channel.ValueType == ConsumptionValueType.cValueTypeSwitchCounter)
            {
                // Pulse counts start from zero, so the first stored amount is the full count so
                // far.
                if (_LastStoredValue == null)
                {
                    _LastStoredValue = 0;
                }

                // E.g. count 8 with baseline 5 stores 3 pulses for this interval.
                ActAmountValue = (double)_ValueToStore - (double)_LastStoredValue;
            }
            else if (Channel.ValueType == ConsumptionValueType.cValueTypeValue)
            {
                // Value channels store the reading itself, not a difference.
                ActAmountValue = (double)_ValueToStore;
            }

            // On a failed insert the baseline is kept, so the next interval's difference also
            // covers this one (e.g. 100, failed at 130, then 150 stores 50) and the trend tables
            // are not touched.
            InsertRecord(dataAccessLayer, (double)ActAmountValue, TimeStamp);
            if (_InsertFailed)
            {
                return;
            }
            // InsertRecord leaves the stored amount in _LastStoredValue; this replaces it with the
            // raw reading, which the next difference needs.
            _LastStoredValue = _ValueToStore;


            // The counter baseline is persisted after every successful insert so that a restart
            // resumes from it.
            if(Channel.ValueType == ConsumptionValueType.cValueTypeCounter)
            {
                StoreLastCounterValues(dataAccessLayer);
            }

            // The trend tables must already exist: both updates read the first key of their table.
            UpdateTodayTrendDictionary(TimeStamp, ActAmountValue);
            UpdateTrendDictionaries(TimeStamp, ActAmountValue);
        }

        /// <summary>
        /// Rebuilds the week, month or year table when the first key's week, month or year string
        /// differs from the timestamp's; the rebuilt table is laid out from the current clock time,
        /// not from the timestamp.
        /// </summary>
        private void CheckTrendDictionaries(DateTime TimeStamp)
        {
            String firstKeyOfKurrentWeek = DateTimeExtensions.GetWeekOfDateAsString(ThisWeekValueDict.Keys.First());
            String firstKeyOfNewWeek = DateTimeExtensions.GetWeekOfDateAsString(TimeStamp);
            if (firstKeyOfKurrentWeek != firstKeyOfNewWeek)
            {
                CreateThisWeekValueDict();
            }

            String firstKeyOfKurrentMonth = DateTimeExtensions.GetMonthOfDateAsString(ThisMonthValueDict.Keys.First());
            String firstKeyOfNewMonth = DateTimeExtensions.GetMonthOfDateAsString(TimeStamp);
            if (firstKeyOfKurrentMonth != firstKeyOfNewMonth)
            {
                CreateThisMonthValueDict();
            }

            String firstKeyOfKurrentYear = DateTimeExtensions.GetYearOfDateAsString(ThisYearValueDict.Keys.First());
            String firstKeyOfNewYear = DateTimeExtensions.GetYearOfDateAsString(TimeStamp);
            if (firstKeyOfKurrentYear != firstKeyOfNewYear)
            {
                CreateThisYearValueDict();
            }
        }

        /// <summary>
        /// Adds a stored amount to the day entry of each period table holding that day, replacing
        /// the -1 marker on its first amount; a day outside a table's range is ignored.
        /// </summary>
        public void UpdateTrendDictionaries(DateTime TimeStamp, double? Value)
        {
            CheckTrendDictionaries(TimeStamp);

            if (Value != null)
            {
                // All period tables are keyed by start of day, so every amount of a day sums into
                // a single entry.
                DateTime QHDate = TimeStamp.StartOfDay();

                // clearing unknown value -1 when value is arrived
                if (ThisWeekValueDict.ContainsKey(QHDate))
                {
                    if (ThisWeekValueDict[QHDate] < 0)
                    {
                        ThisWeekValueDict[QHDate] = (double)Value;
                    }
                    else
                    {
                        ThisWeekValueDict[QHDate] += (double)Value;
                    }
                }

                // clearing unknown value -1 when value is arrived
                if (ThisMonthValueDict.ContainsKey(QHDate))
                {
                    if (ThisMonthValueDict[QHDate] < 0)
                    {
                        ThisMonthValueDict[QHDate] = (double) Value;
                    }
                    else
                    {
                        ThisMonthValueDict[QHDate] += (double)Value;
                    }
                }

                // clearing unknown value -1 when value is arrived
                if (ThisYearValueDict.ContainsKey(QHDate))
                {
                    if (ThisYearValueDict[QHDate] < 0)
                    {
                        ThisYearValueDict[QHDate] = (double)Value;
                    }
                    else
                    {
                        ThisYearValueDict[QHDate] += (double)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an amount to its quarter-hour slot; the table is rebuilt first when its first key
        /// is not today's date by the clock.
        /// </summary>
        public void UpdateTodayTrendDictionary(DateTime TimeStamp, double? Value)
        {
            // Throws when the table is empty, so CreateTodayValueDict must have run before.
            var FrirstKeyOfTodayDict = TodayValueDict.Keys.First();
            var FrirstKeyOfTodayDictAsString = FrirstKeyOfTodayDict.ToString("yyyy-MM-dd");

            String ToDay = DateTime.Now.ToString("yyyy-MM-dd");
            if (FrirstKeyOfTodayDictAsString != ToDay)
            {
                CreateTodayValueDict();
            }

            if (Value != null)
            {
                // E.g. an amount stamped 10:07 goes to the slot keyed by the start of its quarter
                // hour; timestamps outside the table's day are ignored.
                var QHDate = TimeStamp.GetQuarterHourDate();
                if (TodayValueDict.ContainsKey(QHDate))
                {
                    if (TodayValueDict[QHDate] != -1)
                    {
                        TodayValueDict[QHDate] += (double)Value;
                    }
                    else
                    {
                        TodayValueDict[QHDate] = (double)Value;
                    }
                }
            }
        }

        #region Trend
        /// <summary>
        /// Builds empty tables for the current periods, then fills them from stored records; any
        /// failure is logged and leaves the tables as far as they got.
        /// </summary>
        public override void InializeTrendValues(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            try
            {
                CreateTodayValueDict();
                CreateThisWeekValueDict();
                CreateThisMonthValueDict();
                CreateThisYearValueDict();

                FillTodayTrendDictionary(databaseAccessLayer);
                FillTrendDictionaries(databaseAccessLayer);

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Rebuilds today's quarter-hour slots from the records stored since the start of the day.
        /// </summary>
        private void FillTodayTrendDictionary(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            var actDate = DateTime.Now.StartOfDay();
            var endDate = actDate.EndOfDay();

            try
            {
                string strSQL =
                            $"SELECT TimeStamp, Value AS AmountPoint " +
                            $"FROM ConsumptionValueStorageChannelDataTable " +
                            $"WHERE TimeStamp BETWEEN '{actDate.ToString("yyyy-MM-dd HH:mm")}' " +
                            $" AND '{endDate.ToString("yyyy-MM-dd HH:mm")}' " +
                            $" AND ChannelName = '{this.Channel.ChannelID.ToString().Replace("'", "''")}'";

                DataTable dt = databaseAccessLayer.SelectData(strSQL);
                // The cast to int applies to the total minutes before the integer division by 15.
                var minuteInterval = (int)(endDate - actDate).TotalMinutes / 15;

                if (dt.Rows.Count == 0)
                {
                    return;
                }

                IEnumerable<double> Amount = new List<double>();

                // loop minuteInterval times
                for (int i = 0; i < minuteInterval; i++)
                {
                    DateTime dtStart = actDate.AddMinutes(i * 15);
                    DateTime dtFinish = actDate.AddMinutes((i + 1) * 15);

                    // The end of the last slot is moved back one minute.
                    if (i + 1 == minuteInterval)
                    {
                        dtFinish = dtFinish.AddMinutes(-1);
                    }

                    // Each row falls in the slot whose start is strictly before and whose end is
                    // at or after its timestamp, so a record stamped 00:15 adds to the 00:00 slot.
                    Amount = dt.AsEnumerable()
                    .Where(myRow => ((DateTime)myRow["TimeStamp"]) > dtStart &&
                                    ((DateTime)myRow["TimeStamp"]) <= dtFinish)
                    .Select(myRow => (double)myRow["AmountPoint"]);


                    if (Amount.Any())
                    {
                        // Only slots that exist in today's table receive sums; slots without rows
                        // keep -1.
                        if (TodayValueDict.ContainsKey(dtStart))
                        {
                            TodayValueDict[dtStart] = Amount.Sum();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Fills the week, month and year tables with per-day sums of this year's records; unlike
        /// the other fill methods it has no own error handling, so a failure reaches the handler in
        /// InializeTrendValues.
        /// </summary>
        private void FillTrendDictionaries(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            var dateforSQL = DateTime.Now.StartOfYear();

            // The SQLite strftime pattern groups by year and day of year, giving one sum per
            // calendar day.
            string strSQL =
                        $"SELECT SUM(Value) AS SumValue, Timestamp " +
                        $"FROM ConsumptionValueStorageChannelDataTable " +
                        $"WHERE TimeStamp BETWEEN '{dateforSQL.StartOfYear().ToString("yyyy-MM-dd HH:mm")}' " +
                        $" AND '{dateforSQL.EndOfYear().ToString("yyyy-MM-dd HH:mm")}' " +

                        $" AND ChannelName = '{this.Channel.ChannelID.ToString().Replace("'", "''")}' " +
                        $"GROUP BY strftime('%Y-%j',TimeStamp)";


            DataTable dt = databaseAccessLayer.SelectData(strSQL);

            foreach (DataRow dtRow in dt.Rows)
            {
                // Normalised to start of day so it matches the table keys.
                DateTime dtTimestamp = ((DateTime)dtRow["Timestamp"]).StartOfDay();

                if (ThisWeekValueDict.ContainsKey(dtTimestamp))
                {
                    ThisWeekValueDict[dtTimestamp.StartOfDay()] = (double)dtRow["SumValue"];
                }
                if (ThisMonthValueDict.ContainsKey(dtTimestamp))
                {
                    ThisMonthValueDict[dtTimestamp.StartOfDay()] = (double)dtRow["SumValue"];
                }
                if (ThisYearValueDict.ContainsKey(dtTimestamp))
                {
                    ThisYearValueDict[dtTimestamp.StartOfDay()] = (double)dtRow["SumValue"];
                }
            }
        }


        /// <summary>
        /// Steps in 15-minute slots from midnight up to and including the next midnight, giving 97
        /// keys all marked -1.
        /// </summary>
        private void CreateTodayValueDict()
        {
            TodayValueDict.Clear();

            DateTime dtStartOfDay = DateTime.Now.StartOfDay();
            DateTime dtEndOfDay = dtStartOfDay.AddDays(1);

            for (var day = dtStartOfDay; day <= dtEndOfDay; day = day.AddMinutes(15))
            {
                TodayValueDict.Add(day, -1);
            }
        }

        /// <summary>
        /// Weeks start on Monday; one -1 entry per day up to the end of the week.
        /// </summary>
        private void CreateThisWeekValueDict()
        {
            ThisWeekValueDict.Clear();
            DateTime dtStartOfWeek = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
            DateTime dtEndOfWeek = DateTime.Now.EndOfWeek();

            for (var day = dtStartOfWeek; day <= dtEndOfWeek; day = day.AddDays(1))
            {
                ThisWeekValueDict.Add(day, -1);
            }
        }

        private void CreateThisMonthValueDict()
        {
            ThisMonthValueDict.Clear();
            DateTime dtStartOfMonth = DateTime.Now.StartOfMonth();
            DateTime dtEndOfMonth = DateTime.Now.EndOfMonth();
            for (var day = dtStartOfMonth; day <= dtEndOfMonth; day = day.AddDays(1))
            {
                ThisMonthValueDict.Add(day, -1);
            }
        }

        private void CreateThisYearValueDict()
        {
            ThisYearValueDict.Clear();
            DateTime dtStartOfYear = DateTime.Now.StartOfYear();
            DateTime dtEndOfYear = DateTime.Now.EndOfYear();
            for (var day = dtStartOfYear; day <= dtEndOfYear; day = day.AddDays(1))
            {
                ThisYearValueDict.Add(day, -1);
            }
        }


        /// <summary>
        /// Today's trend is computed first because GetTrendValueOfDictionary reads
        /// TodayAmountTrendValue.
        /// </summary>
        public override void TrendCalculation()
        {
            GetTodayTrendValueOfDictionary(TodayValueDict, out Double TodayAmountValue, out Double TodayCostValue);
            TodayAmountTrendValue = TodayAmountValue;
            TodayCostTrendValue = TodayCostValue;

            GetTrendValueOfDictionary(ThisWeekValueDict, out Double ThisWeekAmountValue, out Double ThisWeekCostValue);
            ThisWeekAmountTrendValue = ThisWeekAmountValue;
            ThisWeekCostTrendValue = ThisWeekCostValue;

            GetTrendValueOfDictionary(ThisMonthValueDict, out Double ThisMonthAmountValue, out Double ThisMonthCostValue);
            ThisMonthAmountTrendValue = ThisMonthAmountValue;
            ThisMonthCostTrendValue = ThisMonthCostValue;

            GetTrendValueOfDictionary(ThisYearValueDict, out Double ThisYearAmountValue, out Double ThisYearCostValue);
            ThisYearAmountTrendValue = ThisYearAmountValue;
            ThisYearCostTrendValue = ThisYearCostValue;


            GetTodaySumValueOfDictionary(TodayValueDict, out Double TodayAmountSum, out Double TodayCostSum);
            TodayAmountSumValue = TodayAmountSum;
            TodayCostSumValue = TodayCostSum;

            GetSumValueOfDictionary(ThisWeekValueDict, out Double WeekAmountSumValue, out Double WeekCostSumValue);
            ThisWeekAmountSumValue = WeekAmountSumValue;
            ThisWeekCostSumValue = WeekCostSumValue;

            GetSumValueOfDictionary(ThisMonthValueDict, out Double MonthAmountSumValue, out Double MonthCostSumValue);
            ThisMonthAmountSumValue = MonthAmountSumValue;
            ThisMonthCostSumValue = MonthCostSumValue;

            GetSumValueOfDictionary(ThisYearValueDict, out Double YearAmountSumValue, out Double YearCostSumValue);
            ThisYearAmountSumValue = YearAmountSumValue;
            ThisYearCostSumValue = YearCostSumValue;



            // A budget of 0 or less disables its alarm; e.g. budget 500 and factor 1.1 alarm at a
            // today trend of 480, since 528 > 500.
            AmountBudgetAlarm = (Channel.AmountBudgetValue > 0 && TodayAmountTrendValue * Channel.AmountBudgetFactor > Channel.AmountBudgetValue);
            CostsBudgetAlarm = (Channel.CostsBudgetValue > 0 && TodayCostTrendValue * Channel.CostsBudgetFactor > Channel.CostsBudgetValue);
        }

        /// <summary>
        /// Sums the filled slots, then scales by the amount factor and that result by the cost
        /// factor; errors leave both at 0.
        /// </summary>
        public void GetTodaySumValueOfDictionary(Dictionary<DateTime, double> Dict, out double TodayAmountSum, out double TodayCostSum)
        {
            TodayAmountSum = 0;
            TodayCostSum = 0;

            try
            {
                var Sum = Dict.Where(x => x.Value != -1).Sum(x => x.Value);

                TodayAmountSum = Sum * Channel.AmountFactor;
                TodayCostSum = TodayAmountSum * Channel.CostFactor;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Projects today's total from the average of the filled quarter-hour slots; with no filled
        /// slot both outputs stay 0.
        /// </summary>
        public void GetTodayTrendValueOfDictionary(Dictionary<DateTime, double> Dict, out double TodayAmountTrend, out double TodayCostTrend)
        {
            TodayAmountTrend = 0;
            TodayCostTrend = 0;

            try
            {
                if (Dict == null || !Dict.Any())
                {
                    return;
                }

                if (Dict.Any(x => x.Value != -1) == false)
                {
                    return;
                }

                var Average = Dict.Where(x => x.Value != -1).Average(x => x.Value);

                // Average times 96 quarter hours, e.g. slots averaging 2.5 give 240 before the
                // amount factor; the cost trend is the rounded amount times the cost factor.
                TodayAmountTrend = Math.Round(Average * 96 * Channel.AmountFactor);
                TodayCostTrend = TodayAmountTrend * Channel.CostFactor;
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <summary>
        /// Same sum and scaling as GetTodaySumValueOfDictionary; errors are discarded silently and
        /// leave both at 0.
        /// </summary>
        public void GetSumValueOfDictionary(Dictionary<DateTime, double> Dict, out double AmountSum, out double CostSum)
        {
            AmountSum = 0;
            CostSum = 0;

            try
            {
                var Sum = Dict.Where(x => x.Value != -1).Sum(x => x.Value);

                AmountSum = Sum * Channel.AmountFactor;
                CostSum = AmountSum * Channel.CostFactor;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Projects a period total: the average of the filled days times the number of days in the
        /// table.
        /// </summary>
        public void GetTrendValueOfDictionary(Dictionary<DateTime, double> Dict, out double AmountTrendValue, out double CostTrendValue)
        {
            AmountTrendValue = 0;
            CostTrendValue = 0;

            var Temp = -1.0;

            try
            {
                // Today's entry is replaced by today's projected amount, converted back to raw
                // units, so the average uses the projection instead of the partial day; the old
                // value is put back after averaging.
                DateTime TodayDoubleVal = DateTime.Now.Date;
                if (Dict.ContainsKey(TodayDoubleVal))
                {
                    Temp = Dict[TodayDoubleVal];
                    Dict[TodayDoubleVal] = TodayAmountTrendValue / Channel.AmountFactor;
                }

                var Average = Dict.Where(x => x.Value != -1).Average(x => x.Value);

                Dict[TodayDoubleVal] = Temp;

                // E.g. a 30-day month whose filled days average 12 projects 360 before the amount
                // factor; any exception leaves both outputs at 0.
                AmountTrendValue = Math.Round(Average * Dict.Count()) * Channel.AmountFactor;
                CostTrendValue = AmountTrendValue * Channel.CostFactor;
            }

            catch (Exception)
            { }
        }

        #endregion Trend



        private double? GetLatestChannelValue(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer)
        {
            double ?result = null;

            try
            {
                var sqlStr = $"SELECT Value FROM ConsumptionValueStorageChannelDataTable " +
                               $"WHERE ChannelName = '{this.Channel.ChannelID.ToString()}' " +
                               $"AND TimeStamp = (SELECT MAX(TimeStamp) FROM ConsumptionValueStorageChannelDataTable WHERE ChannelName = '{this.Channel.ChannelID.ToString()}')";
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

            return result;
        }

        /// <summary>
        /// Writes one record with the channel's current factors and budgets and reports the outcome
        /// through _InsertFailed instead of a return value.
        /// </summary>
        private void InsertRecord(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer, double ValueToStore, DateTime TimeStamp)
        {
            try
            {
                var Record = new DataRecord()
                {
                    ChannelName = Channel.Name,
                    ChannelID = Channel.ChannelID.ToString(),
                    Value = ValueToStore,
                    Timestamp = TimeStamp,
                    AmountFactor = Channel.AmountFactor,
                    CostFactor = Channel.CostFactor,
                    ValueType = Channel.ValueType,
                    UserName = String.Empty,

                    AmountBudgetValue = Channel.AmountBudgetValue,
                    AmountBudgetFactor = Channel.AmountBudgetFactor,
                    CostsBudgetValue = Channel.CostsBudgetValue,
                    CostsBudgetFactor = Channel.CostsBudgetFactor


                };

                // A false result counts as failure just like an exception, and leaves
                // _LastStoredValue unchanged.
                if (!dataAccessLayer.InsertConsumptionValueData(Record))
                {
                    _InsertFailed = true;
                    return;
                }
                // Stores the amount here; Store overwrites it with the raw reading right after.
                _LastStoredValue = ValueToStore;
                _InsertFailed = false;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                _InsertFailed = true;
            }
        }


        /// <summary>
        /// Value channels get no base shared properties; all types get the input property and
        /// register its SPID with the channel.
        /// </summary>
        public override void InitializeStaticProperties()
        {
            if (Channel.ValueType != ConsumptionValueType.cValueTypeValue)
            {
                base.InitializeStaticProperties();
            }
            else
            {
                base.RemoveSharedProperties();
            }

            string path = Path;

            // E.g. Path "A" and DisplayName "B" give "A#B#", and an empty Path gives "B#", before
            // "Input" is appended.
            path = string.IsNullOrEmpty(path) ? DisplayName + "#" : $"{Path}#{DisplayName}#";

            InitializeStaticProperty(ref _InputSharedProperty, path + "Input",
                Channel.GetTypeSending(),
                Channel.GetTypeReceiving(), SPHandler_InputValueReceived);

            // Reads the property just created above, so this must follow InitializeStaticProperty.
            Channel.SetSPID(_InputSharedProperty.SPID);
        }

        /// <summary>
        /// Base properties go first, then the input property.
        /// </summary>
        public override void RemoveSharedProperties()
        {
            base.RemoveSharedProperties();

            DeleteSharedProperty(ref _InputSharedProperty);
        }

        /// <summary>
        /// Collects the new name of the input property under the given path and name; value
        /// channels drop their base properties and take the new path and name directly.
        /// </summary>
        public override void CollectRenamedSharedProperties(string path, string displayName, Dictionary<SharedProperty, string> renameCandidates)
        {
            if (Channel.ValueType != ConsumptionValueType.cValueTypeValue)
            {
                base.InitializeStaticProperties();
                base.CollectRenamedSharedProperties(path, displayName, renameCandidates);
            }
            else
            {
                base.RemoveSharedProperties();

                Path = path;
                DisplayName = displayName;
            }

            // Built from the Path and DisplayName properties as they stand after the branch above,
            // not from the arguments.
            path = string.IsNullOrEmpty(Path) ? DisplayName + "#" : $"{Path}#{DisplayName}#";

            // Dictionary.Add throws if this property is already a candidate.
            renameCandidates.Add(_InputSharedProperty, path + "Input");
        }
    }
}
