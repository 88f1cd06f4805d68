/*
 * Bridges a consumption-value storage component and its views. Snapshots of storage channels
 * arrive through a shared property and are kept as the last received state. Each snapshot is
 * turned into a channel packet for the view. Channel edits from the view go back out through the
 * same shared property. Chart commands read the channels' stored rows through the database access
 * layer taken from a snapshot, grouping them per quarter hour, day, week, month or year. File
 * upload and export hooks import and export channel data through the same layer.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ConsumptionValue;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;
using Sydefen.Utils.Database.ConsumptionValueStorage;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ConsumptionValue
{
    /// <summary>
    /// Almost everything depends on a storage snapshot having arrived first: chart queries, uploads
    /// and exports all read _LastReceivedData or _DatabaseStorage, which stay null until then.
    /// </summary>
    public class ConsumptionValueComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Used in both directions: incoming snapshots arrive through its handler, and channel
        /// edits from the view are sent back through it.
        /// </summary>
        private SharedProperty _SPConsumptionValueStorageConnect;
        /// <summary>
        /// Most recent storage snapshot; null until the first value arrives, and replaced wholesale
        /// by each later one.
        /// </summary>
        private ConsumptionValueStorageToMonitorData _LastReceivedData;
        /// <summary>
        /// Access layer taken from a snapshot; it is kept once set, and later snapshots cannot
        /// replace it.
        /// </summary>
        private ConsumptionValueStorageDatabaseAccessLayer _DatabaseStorage;

        public ConsumptionValueComponent()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The storage property defaults to and accepts only
            // ConsumptionValueStorageToMonitorData, so its handler can cast the value directly.
            _SPConsumptionValueStorageConnect = SharedProperties.AddSharedProperty(
                GetID, "SPConsumptionValueStorageConnect",
                typeof(ConsumptionValueStorageToMonitorData),
                new[] { typeof(ConsumptionValueStorageToMonitorData) },
                SPHandler_ConsumptionValueStorageConnectReceived);

            // The reload property accepts a bool or a DataPointValue and has no default; whatever
            // value arrives only triggers the reload command.
            SharedProperties.AddSharedProperty(GetID, "SPTriggerReload", null, new[] { typeof(bool), typeof(DataPointValue) }, SpHandlerTriggerReloadReceived);
        }

        /// <summary>
        /// The value and timestamp are ignored; the reload command is addressed to the client
        /// stored on the shared property.
        /// </summary>
        public void SpHandlerTriggerReloadReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var command = new ConsumptionValueTriggerReloadCommandPacket(GetID())
            {
                ClientID = sharedProperty.ClientID
            };

            SendCommandToSingleView(command);
        }

        public void SPHandler_ConsumptionValueStorageConnectReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // A value of another type throws here, and the catch below only logs it, leaving
                // the previous snapshot in place.
                _LastReceivedData = (ConsumptionValueStorageToMonitorData)value;

                // While no layer is held, each snapshot is tried again; `as` yields null when the
                // snapshot carries another kind of layer.
                if (_DatabaseStorage == null)
                {
                    _DatabaseStorage = _LastReceivedData.ComponentDbAccessLayer as ConsumptionValueStorageDatabaseAccessLayer;
                }

                SendDataToView(PrepareDataPacket(_LastReceivedData));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            ConsumptionValueDataPacket dataPacket;

            // Each call builds a fresh packet from the snapshot, so its timestamp is the time of
            // the call, not of the data.
            if (_LastReceivedData != null)
            {
                dataPacket = PrepareDataPacket(_LastReceivedData);
            }
            else
            {
                // Without a snapshot the packet has no channels set and a timestamp of
                // DateTime.MinValue converted to UTC.
                dataPacket = new ConsumptionValueDataPacket(GetID())
                {
                    TimeStamp = DateTime.MinValue.ToUniversalTime()
                };
            }

            SetVisibility(dataPacket);

            return dataPacket;
        }

        private ConsumptionValueDataPacket PrepareDataPacket(ConsumptionValueStorageToMonitorData value)
        {
            // Each storage channel is mapped to a view channel one to one, keeping the snapshot's
            // order.
            var channelsToSend = value.Channels
                .Select(ConsumptionValueChannel.CreateFrom)
                .ToList();

            return new ConsumptionValueDataPacket(ID)
            {
                Channels = channelsToSend,
                TimeStamp = DateTime.Now,
                GroupColors = value.GroupColors
            };
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);

            if (!(value is ConsumptionValueDataPacket dataPacket))
            {
                return;
            }

            // The outgoing snapshot carries only the converted channels; group colors and the
            // access layer are not set on it.
            _SPConsumptionValueStorageConnect.SendValue(new ConsumptionValueStorageToMonitorData()
            {
                Channels = dataPacket.Channels.Select(x => x.CreateConsumptionValueStorageChannel()).ToList()
            });
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);

            // The lookup runs on the thread pool, so the call returns before the result is sent to
            // the view.
            Task.Run(() =>
            {
                if (!(value is ConsumptionValueCommandPacket command))
                {
                    return;
                }

                SendDataToSingleView(GetLastReceivedDataPacket(command));
            });
        }

        public override SydefenDataPacket CommandReceivedFromViewModelWithReturn(SydefenCommandPacket value)
        {
            // Stays null when the command is not a ConsumptionValueCommandPacket or when the
            // lookup throws.
            SydefenDataPacket returnPacket = null;

            try
            {
                if (value is ConsumptionValueCommandPacket command)
                {
                    returnPacket = GetLastReceivedDataPacket(command);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return returnPacket;
        }

        /// <summary>
        /// Same channel loop as GetLastReceivedDataPacket, but run on the thread pool and without
        /// copying the command's ClientID into the packet.
        /// </summary>
        private Task<ConsumptionValuePointsDataPacket> GetLastRecievedDataPacketAsync(ConsumptionValueCommandPacket command)
        {
            return Task.Run(() =>
            {
                var dataPacket = new ConsumptionValuePointsDataPacket(ID)
                {
                    ChannelsDataPoints = new Dictionary<string, List<ConsumptionValueDataPoint>>(),
                    ChannelTrend = new Dictionary<string, List<ConsumptionValueDataPoint>>(),
                };

                try
                {
                    foreach (var channel in command.Channels)
                    {
                        // First throws when no stored channel matches the requested ID string; the
                        // catch then returns the channels gathered so far.
                        var storageChannel = _LastReceivedData.Channels.First(x => string.Equals(x.ChannelID.ToString(), channel));
                        if ((
                                command.ChartType == ConsumptionValueChartType.Day
                                || command.ChartType == ConsumptionValueChartType.MonthAmount
                                || command.ChartType == ConsumptionValueChartType.WeekAmount
                                || command.ChartType == ConsumptionValueChartType.YearAmount
                            )
                            && storageChannel.ValueType == ConsumptionValueType.Counter)
                        {
                            continue;
                        }

                        var points = command.ChartType == ConsumptionValueChartType.Intraday ? GetChannelDailyData(storageChannel, command.StartDate) : GetChannelData(storageChannel, command.ChartType, command.StartDate, command.FinishDate);
                        if (points.Any())
                        {
                            dataPacket.ChannelsDataPoints.Add(channel, points);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }

                return dataPacket;
            });
        }

        /// <summary>
        /// Resolves each requested channel ID against the snapshot, queries its points and collects
        /// the non-empty ones. ChannelTrend is created empty.
        /// </summary>
        private SydefenDataPacket GetLastReceivedDataPacket(ConsumptionValueCommandPacket command)
        {
            ConsumptionValuePointsDataPacket dataPacket = new ConsumptionValuePointsDataPacket(ID)
            {
                ClientID = command.ClientID,
                ChannelsDataPoints = new Dictionary<string, List<ConsumptionValueDataPoint>>(),
                ChannelTrend = new Dictionary<string, List<ConsumptionValueDataPoint>>(),
            };

            try
            {
                foreach (var channel in command.Channels)
                {
                    // A missing channel or a null snapshot throws; the catch below ends the loop,
                    // so the packet keeps only the channels gathered before the failure.
                    var storageChannel = _LastReceivedData.Channels.First(x => string.Equals(x.ChannelID.ToString(), channel));
                    // Counter channels give no points for Day and for any amount chart; only the
                    // cost charts below reach them.
                    if ((
                            command.ChartType == ConsumptionValueChartType.Day
                            || command.ChartType == ConsumptionValueChartType.MonthAmount
                            || command.ChartType == ConsumptionValueChartType.WeekAmount
                            || command.ChartType == ConsumptionValueChartType.YearAmount
                        )
                        && storageChannel.ValueType == ConsumptionValueType.Counter)
                    {
                        continue;
                    }

                    // Intraday reads one 24-hour window from StartDate and ignores FinishDate.
                    // Every other chart type reads a date range.
                    var points = command.ChartType == ConsumptionValueChartType.Intraday ? GetChannelDailyData(storageChannel, command.StartDate) : GetChannelData(storageChannel, command.ChartType, command.StartDate, command.FinishDate);
                    if (points.Any())
                    {
                        // A channel ID requested twice makes Add throw on the second entry, which
                        // ends the loop through the catch.
                        dataPacket.ChannelsDataPoints.Add(channel, points);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return dataPacket;
        }

        /// <summary>
        /// Builds quarter-hour sums for one 24-hour window. Buckets after the last stored row are
        /// marked with -1 instead of a sum.
        /// </summary>
        private List<ConsumptionValueDataPoint> GetChannelDailyData(
            ConsumptionValueStorageChannel storageChannel, 
            DateTime startDate)
        {
            List<ConsumptionValueDataPoint> returnPoints = new List<ConsumptionValueDataPoint>();

            // The window is exactly 24 hours from the given start, whatever the time of day of
            // startDate.
            DateTime finishDate = startDate.Add(TimeSpan.FromHours(24));

            try
            {
                string sqlQuery = "SELECT TimeStamp, Value*Amountfactor AS AmountPoint, Value*Amountfactor*Costfactor AS CostPoint " +
                                  "FROM ConsumptionValueStorageChannelDataTable " +
                                  "WHERE TimeStamp BETWEEN '{0}' AND '{1}' AND ChannelName = '{2}'";
                // Minutes are the finest precision in the bounds, and BETWEEN includes both ends.
                // A row stamped exactly at finishDate is therefore fetched but lands in no bucket
                // below.
                string dataStart = startDate.ToString("yyyy-MM-dd HH:mm");
                string dataEnd = finishDate.ToString("yyyy-MM-dd HH:mm");

                string query = string.Format(sqlQuery, dataStart, dataEnd, storageChannel.ChannelID.ToString());
                DataTable table = _DatabaseStorage.SelectData(query);
                // With no rows there is no maximum timestamp to take, so the method returns an
                // empty list early.
                if (table.Rows.Count == 0)
                {
                    return returnPoints;
                }

                //n = 96
                int n = (int)(finishDate - startDate).TotalMinutes / 15;

                // The newest row is rounded up to a quarter hour. For example, 10:07 becomes
                // 10:15, which marks the end of the data.
                DateTime lastDataTimeStamp = GetNextStoreInterval((DateTime)table.AsEnumerable().Max(row => row["TimeStamp"]));

               List <double> listValues = new List<double>();
                List<double> listCostValues = new List<double>();
                // Buckets are half-open: [start + 15i, start + 15(i+1)) in minutes.
                for (int i = 0; i < n; i++)
                {
                    DateTime dtStart = startDate.AddMinutes(i * 15);
                    DateTime dtFinish = startDate.AddMinutes((i + 1) * 15);

                    listValues = table.AsEnumerable().Where(myRow => (DateTime)myRow["TimeStamp"] >= dtStart && (DateTime)myRow["TimeStamp"] < dtFinish).Select(myRow => (double)myRow["AmountPoint"]).ToList();
                    listCostValues = table.AsEnumerable().Where(myRow => (DateTime)myRow["TimeStamp"] >= dtStart && (DateTime)myRow["TimeStamp"] < dtFinish).Select(myRow => (double)myRow["CostPoint"]).ToList();

                    double? value = -1;
                    double? valueCost = -1;
                    // With the newest row at 10:07, the limit is 10:15 + 4 minutes = 10:19. The
                    // bucket ending 10:15 gets its sum, and the bucket ending 10:30 keeps -1.
                    if (dtFinish < lastDataTimeStamp.AddMinutes(4))
                    {
                        // A bucket before the end with no rows sums to 0, not -1.
                        value = listValues.Sum();
                        valueCost = listCostValues.Sum();
                    }

                    // Each point is stamped 30 minutes before its bucket ends. The bucket
                    // 00:15–00:30 is stamped 00:00, so with i = 0 dropped the list holds 95
                    // points.
                    dtFinish = dtFinish.AddMinutes(-30);

                    //1. Interval überspringen
                    if (i > 0)
                    {
                        returnPoints.Add(new ConsumptionValueDataPoint(dtFinish, value, valueCost));
                    }
                }
            }
            catch (Exception ex)
            {
                // A null value in AmountPoint or CostPoint fails the double cast. The points added
                // up to then are returned.
                SimpleTrace.Error(ex.ToString());
            }

            return returnPoints;
        }

        /// <summary>
        /// Rounds up to the next quarter hour from the minute field. Seconds are kept: 10:07:30
        /// becomes 10:15:30, and 10:50 becomes 11:00.
        /// </summary>
        private DateTime GetNextStoreInterval(DateTime dt)
        {
            int numberOfMinutes = Convert.ToInt32(dt.ToString("mm"));

            // Minutes 0, 15, 30 and 45 are already on a boundary and are returned unchanged.
            if (numberOfMinutes % 15 == 0)
            {
                return dt;
            }

            double minutesToAdd = 0;
            if (numberOfMinutes > 0 && numberOfMinutes < 15)
            {
                minutesToAdd = 15 - numberOfMinutes;
            }
            else if (numberOfMinutes > 15 && numberOfMinutes < 30)
            {
                minutesToAdd = 30 - numberOfMinutes;
            }
            else if (numberOfMinutes > 30 && numberOfMinutes < 45)
            {
                minutesToAdd = 45 - numberOfMinutes;
            }
            else if (numberOfMinutes > 45 && numberOfMinutes <= 59)
            {
                minutesToAdd = 60 - numberOfMinutes;
            }

            return dt.AddMinutes(minutesToAdd);
        }

        /// <summary>
        /// Runs a grouped query for one channel and date range. Each row's timestamp is then moved
        /// to the start of its period.
        /// </summary>
        private List<ConsumptionValueDataPoint> GetChannelData(ConsumptionValueStorageChannel storageChannel, 
            ConsumptionValueChartType chartType, DateTime startDate, DateTime finishDate)
        {
            var returnPoints = new List<ConsumptionValueDataPoint>();

            var query = string.Empty;
            try
            {
                // Instantaneous and Periodical channels are queried for every chart type. Counter
                // channels are queried only for the cost charts. Otherwise the query stays empty.
                if (storageChannel.ValueType == ConsumptionValueType.Instantaneous ||
                    storageChannel.ValueType == ConsumptionValueType.Periodical ||
                    (storageChannel.ValueType == ConsumptionValueType.Counter &&
                    (chartType == ConsumptionValueChartType.MonthCost ||
                     chartType == ConsumptionValueChartType.WeekCost ||
                     chartType == ConsumptionValueChartType.YearCost))
                    )
                {
                    // Dates are compared as yyyy-MM-dd text, so the whole finish day is included.
                    // The SELECTed TimeStamp is taken from one row of each group.
                    query = $"SELECT TimeStamp, {GetValueColumn(chartType)} " +
                            $"FROM ConsumptionValueStorageChannelDataTable " +
                            $"WHERE ChannelName='{storageChannel.ChannelID.ToString()}' AND strftime('%Y-%m-%d',TimeStamp) BETWEEN '{startDate:yyyy-MM-dd}' AND '{finishDate:yyyy-MM-dd}' " +
                            $"GROUP BY {GetStrfTimeExpression(chartType)};";
                }

                var table = _DatabaseStorage.SelectData(query);

                // Intraday and any unlisted chart type match no case and return an empty list.
                switch (chartType)
                {
                    case ConsumptionValueChartType.Day:

                        // Tag
                        foreach (var row in table.AsEnumerable())
                        {
                            // The stamp is cut to its start of day so it does not depend on which
                            // row of the group supplied TimeStamp.
                            returnPoints.Add(new ConsumptionValueDataPoint(((DateTime)row["TimeStamp"]).StartOfDay(), (double)row["AmountPoint"], (double)row["CostPoint"]));
                        }
                
                        break;

                    case ConsumptionValueChartType.WeekAmount:
                    case ConsumptionValueChartType.WeekCost:

                        // Woche
                        foreach (var row in table.AsEnumerable())
                        {
                            // Week points are stamped on the Monday of the row's week, matching
                            // the SQL grouping key, which is also the week's Monday.
                            returnPoints.Add(new ConsumptionValueDataPoint(((DateTime)row["TimeStamp"]).StartOfWeek(DayOfWeek.Monday), (double)row["AmountPoint"], (double)row["CostPoint"]));
                        }
                
                        break;

                    case ConsumptionValueChartType.MonthAmount:
                    case ConsumptionValueChartType.MonthCost:

                        // Monat
                        foreach (var row in table.AsEnumerable())
                        {
                            // Rows are cut to the first of their month, matching the %Y-%m group
                            // key.
                            returnPoints.Add(new ConsumptionValueDataPoint(((DateTime)row["TimeStamp"]).StartOfMonth(), (double)row["AmountPoint"], (double)row["CostPoint"]));
                        }
                
                        break;

                    case ConsumptionValueChartType.YearAmount:
                    case ConsumptionValueChartType.YearCost:

                        // Jahr
                        foreach (var row in table.AsEnumerable())
                        {
                            // Rows are cut to the first of their year, matching the %Y group key.
                            returnPoints.Add(new ConsumptionValueDataPoint(((DateTime)row["TimeStamp"]).StartOfYear(), (double)row["AmountPoint"], (double)row["CostPoint"]));
                        }
                
                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return returnPoints;
        }

        /// <summary>
        /// Builds the same grouped query text as GetChannelData, but only for Day and the week
        /// chart types. Other types return an empty string. Apostrophes in the ID are doubled
        /// first.
        /// </summary>
        private string GetChannelDataSQLQuery(
            DateTime dtStart,
            DateTime dtEnd,
            ConsumptionValueChartType ChartType,
            string ChannelID)
        {
            string returnValue = string.Empty;
            string safeChannelID = ChannelID?.Replace("'", "''");

            switch (ChartType)
            {
                case ConsumptionValueChartType.Day:
                    returnValue = $"SELECT TimeStamp, {GetValueColumn(ChartType)} " +
                                  $"FROM ConsumptionValueStorageChannelDataTable " +
                                  $"WHERE ChannelName='{safeChannelID}' AND strftime('%Y-%m-%d',TimeStamp) BETWEEN '{dtStart:yyyy-MM-dd}' AND '{dtEnd:yyyy-MM-dd}' " +
                                  $"GROUP BY {GetStrfTimeExpression(ChartType)};";
                    break;

                case ConsumptionValueChartType.WeekAmount:
                case ConsumptionValueChartType.WeekCost:
                    returnValue = $"SELECT TimeStamp, {GetValueColumn(ChartType)} " +
                                  $"FROM ConsumptionValueStorageChannelDataTable " +
                                  $"WHERE ChannelName='{safeChannelID}' AND strftime('%Y-%m-%d',TimeStamp) BETWEEN '{dtStart:yyyy-MM-dd}' AND '{dtEnd:yyyy-MM-dd}' " +
                                  $"GROUP BY {GetStrfTimeExpression(ChartType)};";
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Amount charts and Day sum the stored values per group, while cost charts average them.
        /// The factor columns are read from a row of the group. An unlisted type gives an empty
        /// column list.
        /// </summary>
        private string GetValueColumn(ConsumptionValueChartType chartType)
        {
            string returnValue = string.Empty;

            switch (chartType)
            {
                case ConsumptionValueChartType.Day:
                case ConsumptionValueChartType.WeekAmount:
                case ConsumptionValueChartType.MonthAmount:
                case ConsumptionValueChartType.YearAmount:
                    returnValue = "SUM(Value)*AmountFactor AS AmountPoint, SUM(Value)*Amountfactor*Costfactor AS CostPoint";
                    break;

                case ConsumptionValueChartType.WeekCost:
                case ConsumptionValueChartType.MonthCost:
                case ConsumptionValueChartType.YearCost:
                    returnValue = "AVG(Value)*Amountfactor AS AmountPoint, AVG(Value)*Amountfactor*Costfactor AS CostPoint";
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// The strftime pattern sets the grouping key: %Y-%j per day of year, the date of the
        /// week's Monday per week, %Y-%m per month, %Y per year. Any other chart type gives an empty
        /// pattern and thus a single group.
        /// </summary>
        private string GetStrfTimeExpression(ConsumptionValueChartType chartType)
        {
            string returnValue = string.Empty;
            string timeString = string.Empty;
            string modifiers = string.Empty;
            switch (chartType)
            {
                case ConsumptionValueChartType.Day:
                    timeString = @"%Y-%j";
                    break;

                case ConsumptionValueChartType.WeekAmount:
                    timeString = @"%Y-%m-%d";
                    // Going back six days and then forward to Monday lands on the week's Monday. A
                    // Wednesday goes back to the previous Thursday, then forward to the Monday
                    // before the Wednesday. A Sunday goes back to its own week's Monday and stays
                    // there.
                    modifiers = ", '-6 days', 'weekday 1'";
                    break;

                case ConsumptionValueChartType.WeekCost:
                    timeString = @"%Y-%m-%d";
                    modifiers = ", '-6 days', 'weekday 1'";
                    break;

                case ConsumptionValueChartType.MonthAmount:
                    timeString = @"%Y-%m";
                    break;

                case ConsumptionValueChartType.MonthCost:
                    timeString = @"%Y-%m";
                    break;

                case ConsumptionValueChartType.YearAmount:
                    timeString = @"%Y";
                    break;

                case ConsumptionValueChartType.YearCost:
                    timeString = @"%Y";
                    break;
            }

            // The modifiers string starts with its own comma, so it is appended directly after
            // TimeStamp inside the strftime call.
            returnValue = $"strftime ('{timeString}', TimeStamp{modifiers})";

            return returnValue;
        }

        /// <summary>
        /// param must be the boxed Guid of a channel. A null param or a missing snapshot throws
        /// inside the try, so no response is sent.
        /// </summary>
        public override void FileUploaded(string FileName, object param, int ClientID)
        {
            base.FileUploaded(FileName, param, ClientID);

            bool succeed = false;
            try
            {
                // An unknown channel ID gives null here. Nothing is imported, and the response
                // reports failure with a null channel name.
                var storageChannel = _LastReceivedData.Channels.FirstOrDefault(x => x.ChannelID == (Guid)param);

                if (storageChannel != null)
                {
                    succeed = _DatabaseStorage.InsertImportedChannelData(FileName, storageChannel);
                }

                var response = new ConsumptionChannelDataImportResponseCommandPacket(GetID())
                {
                    ChannelName = storageChannel?.Name,
                    Succeed = succeed
                };
                // The response goes only to the uploading client, identified by the ClientID
                // argument.
                response.ClientID = ClientID;

                SendCommandToSingleView(response);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override Stream GetDataExportFile(object parameter)
        {
            Stream returnStream = null;

            try
            {
                // A parameter that is not a string is passed on as null. Any exception results in
                // a null stream.
                returnStream = _DatabaseStorage.ExportChannelData(parameter as string);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return returnStream;
        }
    }
}
