using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Gnuplot;
using Sydefen.Definitions;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.Gnuplot2;
using Sydefen.Definitions.GnuplotCommon;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.GnuPlot;
using Sydefen.Utils.Settings;

namespace Sydefen.ComponentProvider.Components.Gnuplot2
{
    /// <summary>
    /// The second plotter: draws its channels' values with gnuplot (027's GnuPlotHelper, as the
    /// first plotter) from the user's Template, as lines over time, a pie of the channels' last
    /// values or bars of them (PlotType, SpPlotType), with an optional rectangle (ShowRect, Rect*).
    /// Unlike the first plotter it keeps its values in memory only (no database, no downsampling,
    /// no second axis), takes whole data sets as CSV text (DataCsv, numbers and times read in
    /// ImportCulture) and draws one graph colour (Color). Publishing an image (PublishImages, the
    /// user-defined FTP connection) is the first plotter's: its UploadImage is called.
    /// </summary>
    public class Gnuplot2Component : SydefenComponent
    {
        #region Property Declaration

        public ChannelList _Property_Channels
        {
            get { return (ChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public PlotType _Property_PlotType
        {
            get { return (PlotType)GetValue("PlotType"); }
            set { SetValue("PlotType", value); }
        }

        public bool _Property_ShowRect
        {
            get { return (bool)GetValue("ShowRect"); }
            set { SetValue("ShowRect", value); }
        }

        public bool _Property_CyclicAutoRefresh
        {
            get { return (bool)GetValue("CyclicAutoRefresh"); }
            set { SetValue("CyclicAutoRefresh", value); }
        }

        public int _Property_YMin
        {
            get { return (int)GetValue("YMin"); }
            set { SetValue("YMin", value); }
        }

        public int _Property_YMax
        {
            get { return (int)GetValue("YMax"); }
            set { SetValue("YMax", value); }
        }

        public int _Property_RefreshInterval
        {
            get { return (int)GetValue("RefreshInterval"); }
            set { SetValue("RefreshInterval", value); }
        }

        public string _Property_ImportCulture
        {
            get { return (string)GetValue("ImportCulture"); }
            set { SetValue("ImportCulture", value); }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The settings that are only stored and read when drawing (TriggerValue sets them as
        /// they come).
        /// </summary>
        private static readonly string[] PlainSettings =
        {
            "UseUserDefinedConnection", "UseTimestampsOnUserDefinedFtpConnection", "UserDefinedConnection", "UserPublishUrlBase",
            "Template", "Color", "XOffset", "BackColor", "ForeColor", "RectColor", "RectBorderColor", "RectBorder",
            "RectStartX", "RectEndX", "RectStartY", "RectEndY", "ImportCulture", "DirectRefresh", "TimeVertical", "TimeFormat",
            "XTicks", "LineWidth", "ResolutionX", "ResolutionY", "FontsizeTitle", "FontsizeText", "FontsizeAxis",
            "OffsetLableX", "OffsetLableY", "MarginLeft", "MarginRight", "MarginBottom", "MarginTop", "PublishImages",
            "YMin", "YMax", "Title", "YLable", "XLable", "ShowRect", "PlotType"
        };

        /// <summary>
        /// Slice colours of a pie after the first (which takes Color).
        /// </summary>
        private static readonly string[] PieColors = { "#1F77B4", "#FF7F0E", "#2CA02C", "#D62728", "#9467BD", "#8C564B", "#E377C2", "#7F7F7F", "#BCBD22", "#17BECF" };

        private SharedProperty _spOutDebug, _spInOutCyclicAutoRefresh, _spInOutShowRect, _spInOutRectStartX, _spInOutRectEndX;
        private SharedProperty _spInOutRectStartY, _spInOutRectEndY, _spOutUrlFile, _spOutUrlHttp, _spInOutYMin, _spInOutYMax;
        private SharedProperty _spInOutPlotType, _spOutUpdateSucceeded, _spOutUpdateInProgress, _spOutUpdateDuration;
        private SharedProperty _spOutBackupUrlFile, _spOutBackupUrlHttp;

        /// <summary>
        /// Values of each channel by channel name, oldest first.
        /// </summary>
        private readonly Dictionary<string, SortedDictionary<DateTime, double>> _data = new Dictionary<string, SortedDictionary<DateTime, double>>();
        private readonly object _updateLock = new object();
        private Timer _refreshTimer;
        private bool _verbose;
        private bool _evenOdd;
        private string _lastOutputFile = string.Empty;

        #endregion

        public Gnuplot2Component()
        {
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            string installFolder = AppDomain.CurrentDomain.BaseDirectory;
            AddProperty("Channels", typeof(ChannelList), InteraptionGrouping.None, new ChannelList());
            AddProperty("UseUserDefinedConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UseTimestampsOnUserDefinedFtpConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UserDefinedConnection", typeof(FolderWatchFtpConnection), InteraptionGrouping.None, new FolderWatchFtpConnection());
            AddProperty("UserPublishUrlBase", typeof(string), InteraptionGrouping.None, "https://custom_url/custom_path/");
            AddProperty("Template", typeof(string), InteraptionGrouping.None, Path.Combine(installFolder, "gnuplot", "scripts", "template_plot_gnuplot2.gpl"));
            AddProperty("Color", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(255, 0, 0, 255));
            AddProperty("XOffset", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("BackColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(255, 255, 255, 255));
            AddProperty("ForeColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(255, 0, 0, 0));
            AddProperty("RectColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(255, 211, 211, 211));
            AddProperty("RectBorderColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(255, 0, 0, 0));
            AddProperty("RectBorder", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("ShowRect", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("RectStartX", typeof(string), InteraptionGrouping.None, "");
            AddProperty("RectEndX", typeof(string), InteraptionGrouping.None, "");
            AddProperty("RectStartY", typeof(string), InteraptionGrouping.None, "graph 0");
            AddProperty("RectEndY", typeof(string), InteraptionGrouping.None, "graph 1");
            AddProperty("ImportCulture", typeof(string), InteraptionGrouping.None, "");
            AddProperty("DirectRefresh", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("CyclicAutoRefresh", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("TimeVertical", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("TimeFormat", typeof(string), InteraptionGrouping.None, "%H:%M");
            AddProperty("XTicks", typeof(int), InteraptionGrouping.None, 10);
            AddProperty("PlotType", typeof(PlotType), InteraptionGrouping.None, PlotType.LINE);
            AddProperty("RefreshInterval", typeof(int), InteraptionGrouping.None, 60);
            AddProperty("LineWidth", typeof(int), InteraptionGrouping.None, 4);
            AddProperty("ResolutionX", typeof(int), InteraptionGrouping.None, 1024);
            AddProperty("ResolutionY", typeof(int), InteraptionGrouping.None, 768);
            AddProperty("FontsizeTitle", typeof(int), InteraptionGrouping.None, 50);
            AddProperty("FontsizeText", typeof(int), InteraptionGrouping.None, 30);
            AddProperty("FontsizeAxis", typeof(int), InteraptionGrouping.None, 15);
            AddProperty("OffsetLableX", typeof(int), InteraptionGrouping.None, 2);
            AddProperty("OffsetLableY", typeof(int), InteraptionGrouping.None, 3);
            AddProperty("MarginLeft", typeof(int), InteraptionGrouping.None, 12);
            AddProperty("MarginRight", typeof(int), InteraptionGrouping.None, 6);
            AddProperty("MarginBottom", typeof(int), InteraptionGrouping.None, 5);
            AddProperty("MarginTop", typeof(int), InteraptionGrouping.None, 6);
            AddProperty("PublishImages", typeof(bool), InteraptionGrouping.None, false);
            // YMin equal to YMax means autoscale, as with the first plotter.
            AddProperty("YMin", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("YMax", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("Title", typeof(string), InteraptionGrouping.None, "");
            AddProperty("YLable", typeof(string), InteraptionGrouping.None, "");
            AddProperty("XLable", typeof(string), InteraptionGrouping.None, "");

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            SharedProperties.AddSharedProperty(GetID, "DebugVerbose", null, new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            _spInOutCyclicAutoRefresh = SharedProperties.AddSharedProperty(GetID, "Sp_CyclicAutoRefresh", typeof(bool), new[] { typeof(bool) }, SPHandler_CyclicAutoRefresh);
            SharedProperties.AddSharedProperty(GetID, "Clear", null, new[] { typeof(object) }, SPHandler_Clear);
            _spInOutShowRect = SharedProperties.AddSharedProperty(GetID, "SpShowRect", typeof(bool), new[] { typeof(bool) }, SPHandler_Setting);
            _spInOutRectStartX = SharedProperties.AddSharedProperty(GetID, "SpRectStartX", typeof(string), new[] { typeof(string) }, SPHandler_Setting);
            _spInOutRectEndX = SharedProperties.AddSharedProperty(GetID, "SpRectEndX", typeof(string), new[] { typeof(string) }, SPHandler_Setting);
            _spInOutRectStartY = SharedProperties.AddSharedProperty(GetID, "SpRectStartY", typeof(string), new[] { typeof(string) }, SPHandler_Setting);
            _spInOutRectEndY = SharedProperties.AddSharedProperty(GetID, "SpRectEndY", typeof(string), new[] { typeof(string) }, SPHandler_Setting);
            _spOutUrlFile = SharedProperties.AddSharedProperty(GetID, "UrlFile", typeof(string));
            _spOutUrlHttp = SharedProperties.AddSharedProperty(GetID, "UrlHttp", typeof(string));
            _spInOutYMin = SharedProperties.AddSharedProperty(GetID, "SpYMin", typeof(int), new[] { typeof(int) }, SPHandler_Setting);
            _spInOutYMax = SharedProperties.AddSharedProperty(GetID, "SpYMax", typeof(int), new[] { typeof(int) }, SPHandler_Setting);
            _spInOutPlotType = SharedProperties.AddSharedProperty(GetID, "SpPlotType", typeof(int), new[] { typeof(int), typeof(string) }, SPHandler_Setting);
            SharedProperties.AddSharedProperty(GetID, "DataCsv", null, new[] { typeof(string) }, SPHandler_DataCsv);
            SharedProperties.AddSharedProperty(GetID, "Refresh", null, new[] { typeof(object) }, SPHandler_Refresh);
            _spOutUpdateSucceeded = SharedProperties.AddSharedProperty(GetID, "UpdateSucceeded", typeof(bool));
            _spOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool));
            _spOutUpdateDuration = SharedProperties.AddSharedProperty(GetID, "UpdateDuration", typeof(int));
            SharedProperties.AddSharedProperty(GetID, "BackupTrigger", null, new[] { typeof(object) }, SPHandler_Backup);
            _spOutBackupUrlFile = SharedProperties.AddSharedProperty(GetID, "BackupUrlFile", typeof(string));
            _spOutBackupUrlHttp = SharedProperties.AddSharedProperty(GetID, "BackupUrlHttp", typeof(string));
        }

        /// <summary>
        /// One value input a channel, named as the first plotter's ("&lt;name&gt;_SpNameSuffixValue").
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (Channel channel in _Property_Channels.Values)
            {
                string spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixValue");
                if (!SharedProperties.ExistSharedProperty(spName))
                {
                    SharedProperties.AddSharedProperty(GetID, spName, null, new[] { typeof(double) }, SpHandler_ValueReceived, null, false, false);
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            SetRefreshTimer();
        }

        public override void TurnOff()
        {
            _refreshTimer?.Dispose();
            _refreshTimer = null;
            base.TurnOff();
        }

        public override void Dispose()
        {
            _refreshTimer?.Dispose();
            _refreshTimer = null;
            base.Dispose();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            SendSettings();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            if (base.TriggerValue(sInternalPropertyName, value, ref errorMessage))
            {
                return true;
            }
            try
            {
                if (sInternalPropertyName == "Channels")
                {
                    ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, (ChannelList)value, _Property_Channels, CommunicationFacade);
                    return true;
                }
                if (sInternalPropertyName == "CyclicAutoRefresh" || sInternalPropertyName == "RefreshInterval")
                {
                    SetValue(sInternalPropertyName, value);
                    SetRefreshTimer();
                    return true;
                }
                if (Array.IndexOf(PlainSettings, sInternalPropertyName) >= 0)
                {
                    SetValue(sInternalPropertyName, value);
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        #region Shared property handlers

        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            foreach (Channel channel in _Property_Channels.Values)
            {
                if (HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixValue") == sharedProperty.Name)
                {
                    AddValue(channel.Name, timestamp, Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    if ((bool)GetValue("DirectRefresh"))
                    {
                        UpdateDiagram();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Each line "&lt;channel&gt;;&lt;value&gt;" or "&lt;time&gt;;&lt;channel&gt;;&lt;value&gt;"
        /// (the time now where it is left out), numbers and times read in ImportCulture; lines of
        /// unknown channels or that do not parse are skipped and told on Debug.
        /// </summary>
        private void SPHandler_DataCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            CultureInfo culture = GetImportCulture();
            int imported = 0;
            foreach (string line in Convert.ToString(value).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(';');
                DateTime time = timestamp;
                double number;
                bool ok = fields.Length == 2 || (fields.Length == 3 && DateTime.TryParse(fields[0], culture, DateTimeStyles.None, out time));
                string name = ok ? fields[fields.Length - 2].Trim() : null;
                if (ok && _Property_Channels.Values.Exists(ch => ch.Name == name) && double.TryParse(fields[fields.Length - 1], NumberStyles.Float, culture, out number))
                {
                    AddValue(name, time, number);
                    imported++;
                }
                else
                {
                    PrintMessageToDebugSp("DataCsv: line skipped: " + line, false, true);
                }
            }
            PrintMessageToDebugSp("DataCsv: " + imported + " values imported", false, true);
            if ((bool)GetValue("DirectRefresh"))
            {
                UpdateDiagram();
            }
        }

        private void SPHandler_Setting(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            switch (sharedProperty.Name)
            {
                case "SpShowRect": SetValue("ShowRect", Convert.ToBoolean(value)); break;
                case "SpRectStartX": SetValue("RectStartX", Convert.ToString(value)); break;
                case "SpRectEndX": SetValue("RectEndX", Convert.ToString(value)); break;
                case "SpRectStartY": SetValue("RectStartY", Convert.ToString(value)); break;
                case "SpRectEndY": SetValue("RectEndY", Convert.ToString(value)); break;
                case "SpYMin": _Property_YMin = Convert.ToInt32(value); break;
                case "SpYMax": _Property_YMax = Convert.ToInt32(value); break;
                case "SpPlotType":
                    // A number (0 line, 1 pie, 2 bar) or the type's name.
                    _Property_PlotType = value is string ? (PlotType)Enum.Parse(typeof(PlotType), (string)value, true) : (PlotType)Convert.ToInt32(value);
                    break;
            }
            SendSettings();
            UpdateDiagram();
        }

        private void SPHandler_CyclicAutoRefresh(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _Property_CyclicAutoRefresh = Convert.ToBoolean(value);
            SetRefreshTimer();
            _spInOutCyclicAutoRefresh.SendValue(_Property_CyclicAutoRefresh);
        }

        private void SPHandler_Clear(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            lock (_data)
            {
                _data.Clear();
            }
            UpdateDiagram();
        }

        private void SPHandler_Refresh(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            UpdateDiagram();
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _verbose = value is DataPointBooleanValue dp ? dp.GetBoolean() : Convert.ToBoolean(value);
        }

        /// <summary>
        /// Copies the last image to a time-stamped file and tells where it is (and its address).
        /// </summary>
        private void SPHandler_Backup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string current = Path.Combine(PathDef.ApplicationCustomWww, _lastOutputFile);
            string backupName = $"gnuplot2_{GetID()}_{DateTime.Now:yyyyMMdd_HHmmss}.png";
            string backup = Path.Combine(PathDef.ApplicationCustomWww, backupName);
            try
            {
                if (!string.IsNullOrEmpty(_lastOutputFile) && File.Exists(current))
                {
                    File.Copy(current, backup, true);
                    _spOutBackupUrlHttp.SendValue(Publish(backup, backupName));
                    _spOutBackupUrlFile.SendValue(backup);
                }
                else
                {
                    PrintMessageToDebugSp("Backup: no image drawn yet", false, false);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Backup failed: " + ex.Message, true, false);
            }
        }

        #endregion

        #region Drawing

        private void AddValue(string channelName, DateTime time, double value)
        {
            lock (_data)
            {
                SortedDictionary<DateTime, double> values;
                if (!_data.TryGetValue(channelName, out values))
                {
                    _data[channelName] = values = new SortedDictionary<DateTime, double>();
                }
                values[time] = value;
            }
        }

        private void SetRefreshTimer()
        {
            _refreshTimer?.Dispose();
            _refreshTimer = null;
            if (_Property_CyclicAutoRefresh && _Property_RefreshInterval > 0)
            {
                int period = _Property_RefreshInterval * 1000;
                _refreshTimer = new Timer(state => UpdateDiagram(), null, period, period);
            }
        }

        private void SendSettings()
        {
            _spInOutCyclicAutoRefresh?.SendValue(_Property_CyclicAutoRefresh);
            _spInOutShowRect?.SendValue(_Property_ShowRect);
            _spInOutRectStartX?.SendValue(GetValue("RectStartX"));
            _spInOutRectEndX?.SendValue(GetValue("RectEndX"));
            _spInOutRectStartY?.SendValue(GetValue("RectStartY"));
            _spInOutRectEndY?.SendValue(GetValue("RectEndY"));
            _spInOutYMin?.SendValue(_Property_YMin);
            _spInOutYMax?.SendValue(_Property_YMax);
            _spInOutPlotType?.SendValue((int)_Property_PlotType);
        }

        /// <summary>
        /// Draws the image (even and odd names in turn, so a viewer never reads a file being
        /// written) into the custom web folder and tells its file and http address.
        /// </summary>
        private void UpdateDiagram()
        {
            if (!Monitor.TryEnter(_updateLock))
            {
                return;
            }
            int ticksStart = Environment.TickCount;
            bool success = false;
            try
            {
                _spOutUpdateInProgress.SendValue(true);
                string localFileName = string.Format("gnuplot2_{0}_{1}.png", GetID(), _evenOdd ? "even" : "odd");
                _evenOdd = !_evenOdd;
                try
                {
                    Directory.CreateDirectory(PathDef.ApplicationCustomWww);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Error creating html root folder " + PathDef.ApplicationCustomWww + ": " + ex.Message, true, false);
                }
                string outputFile = Path.Combine(PathDef.ApplicationCustomWww, localFileName);
                string resultInfo;
                success = GnuPlotHelper.PlotMultipleGraphs(GetGraphData(), GetDiagramInfo(), GetID().ToString(), outputFile, (string)GetValue("Template"), "", out resultInfo, "yyyy-MM-dd HH:mm:ss");
                PrintMessageToDebugSp(resultInfo, !success, success);
                if (success)
                {
                    _lastOutputFile = localFileName;
                    _spOutUrlHttp.SendValue(Publish(outputFile, localFileName));
                    _spOutUrlFile.SendValue(outputFile);
                }
            }
            catch (Exception ex)
            {
                success = false;
                PrintMessageToDebugSp("UpdateDiagram() Exception: " + ex.Message, true, false);
            }
            finally
            {
                _spOutUpdateDuration.SendValue(Environment.TickCount - ticksStart);
                _spOutUpdateInProgress.SendValue(false);
                _spOutUpdateSucceeded.SendValue(success);
                Monitor.Exit(_updateLock);
            }
        }

        /// <summary>
        /// Line: one series a channel over time. Pie and bar: the channels' last values, one
        /// slice or bar a channel, in the channel list's order.
        /// </summary>
        private List<GraphData> GetGraphData()
        {
            List<GraphData> graphs = new List<GraphData>();
            string color = ToHex((ColorInfo)GetValue("Color"));
            string dataFile = Path.Combine(Path.GetTempPath(), "gnuplot2_" + GetID() + "_");
            lock (_data)
            {
                if (_Property_PlotType == PlotType.LINE)
                {
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        SortedDictionary<DateTime, double> values;
                        if (_data.TryGetValue(channel.Name, out values) && values.Count > 0)
                        {
                            graphs.Add(new GraphData
                            {
                                Name = channel.Name,
                                GraphColorHexString = color,
                                LineWidth = (int)GetValue("LineWidth"),
                                PlotType = PlotTypes.LINE,
                                DatetimeFloatValues = GnuPlotHelper.ConvertData(values),
                                DataFile = dataFile + StringFunctions.ReplaceCharactersNotAllowedInFileSystem(channel.Name) + ".csv"
                            });
                        }
                    }
                }
                else
                {
                    SortedDictionary<float, ValueData> bars = new SortedDictionary<float, ValueData>();
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        bars[bars.Count] = new ValueData { Label = channel.Name, Value = (float)LastValue(channel.Name), Color = color };
                    }
                    graphs.Add(new GraphData { Name = (string)GetValue("Title"), GraphColorHexString = color, PlotType = PlotTypes.Boxes, LabledFloatFloatValues = bars, DataFile = dataFile + "values.csv" });
                }
            }
            return graphs;
        }

        private double LastValue(string channelName)
        {
            SortedDictionary<DateTime, double> values;
            return _data.TryGetValue(channelName, out values) && values.Count > 0 ? values.Last().Value : 0;
        }

        private DiagramInfo GetDiagramInfo()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            DiagramInfo info = new DiagramInfo
            {
                Title = (string)GetValue("Title"),
                LabelX = (string)GetValue("XLable"),
                LabelY = (string)GetValue("YLable"),
                BackColor = ToHex((ColorInfo)GetValue("BackColor")),
                ForeColor = ToHex((ColorInfo)GetValue("ForeColor")),
                RectColor = ToHex((ColorInfo)GetValue("RectColor")),
                RectEnable = _Property_ShowRect,
                RectBorder = (bool)GetValue("RectBorder") ? "border rgb '" + ToHex((ColorInfo)GetValue("RectBorderColor")) + "'" : "noborder",
                RectStartX = (string)GetValue("RectStartX"),
                RectEndX = (string)GetValue("RectEndX"),
                RectStartY = (string)GetValue("RectStartY"),
                RectEndY = (string)GetValue("RectEndY"),
                FontsizeTitle = (int)GetValue("FontsizeTitle"),
                FontsizeText = (int)GetValue("FontsizeText"),
                FontsizeAxis = (int)GetValue("FontsizeAxis"),
                ReslolutionX = (int)GetValue("ResolutionX"),
                ReslolutionY = (int)GetValue("ResolutionY"),
                OffsetLableX = (int)GetValue("OffsetLableX"),
                OffsetLableY = (int)GetValue("OffsetLableY"),
                MarginLeft = (int)GetValue("MarginLeft"),
                MarginRight = (int)GetValue("MarginRight"),
                MarginBottom = (int)GetValue("MarginBottom"),
                MarginTop = (int)GetValue("MarginTop"),
                LineWidth = (int)GetValue("LineWidth"),
                TimeFormatCsv = "%Y-%m-%d %H:%M:%S",
                FormatAxisX = string.IsNullOrEmpty((string)GetValue("TimeFormat")) ? "%H:%M" : (string)GetValue("TimeFormat"),
                BarChart = _Property_PlotType == PlotType.BAR,
                PieChart = _Property_PlotType == PlotType.PIE,
            };
            lock (_data)
            {
                List<double> all = _data.Values.SelectMany(v => v.Values).ToList();
                if (_Property_YMin < _Property_YMax)
                {
                    info.YMin = _Property_YMin;
                    info.YMax = _Property_YMax;
                }
                else if (all.Count > 0)
                {
                    info.YMin = (int)Math.Floor(all.Min());
                    info.YMax = Math.Max((int)Math.Ceiling(all.Max()), info.YMin + 1);
                }
                List<DateTime> times = _data.Values.SelectMany(v => v.Keys).ToList();
                if (times.Count > 0)
                {
                    DateTime from = times.Min(), to = times.Max();
                    info.XMin = from.ToString("yyyy-MM-dd HH:mm:ss");
                    info.XMax = (to > from ? to : from.AddMinutes(1)).ToString("yyyy-MM-dd HH:mm:ss");
                    // XTicks: the number of ticks on the time axis.
                    double step = Math.Max(1, (to - from).TotalSeconds / Math.Max(1, (int)GetValue("XTicks")));
                    info.AdditionalLines.Add("set xtics " + step.ToString("F0", c));
                }
                if (_Property_PlotType == PlotType.PIE)
                {
                    info.PieChartPlotLines.AddRange(GetPieLines());
                }
            }
            if ((bool)GetValue("TimeVertical"))
            {
                info.AdditionalLines.Add("set xtics rotate");
            }
            // XOffset moves the x axis' labels sideways (in characters).
            info.AdditionalLines.Add("set xtics offset " + (int)GetValue("XOffset") + ",0");
            return info;
        }

        /// <summary>
        /// One circle sector and label a channel: its share of the sum of the channels' last
        /// values, from 0 degrees counterclockwise; the first takes Color, the others a fixed
        /// palette.
        /// </summary>
        private List<string> GetPieLines()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            List<string> lines = new List<string>();
            List<Channel> channels = _Property_Channels.Values;
            double sum = channels.Sum(ch => Math.Max(0, LastValue(ch.Name)));
            double start = 0;
            for (int i = 0; i < channels.Count && sum > 0; i++)
            {
                double value = Math.Max(0, LastValue(channels[i].Name));
                double end = start + value / sum * 360;
                string color = i == 0 ? ToHex((ColorInfo)GetValue("Color")) : PieColors[(i - 1) % PieColors.Length];
                double middle = (start + end) / 2 * Math.PI / 180;
                lines.Add(string.Format(c, "set object {0} circle at screen 0.5,0.5 size screen 0.3 arc [{1:F1}:{2:F1}] fillcolor rgb \"{3}\" fillstyle solid 1.0 front", i + 1, start, end, color));
                lines.Add(string.Format(c, "set label {0} \"{1} {2:F1}%\" at screen {3:F3},{4:F3} center front", i + 1, channels[i].Name, value / sum * 100, 0.5 + 0.38 * Math.Cos(middle), 0.5 + 0.38 * Math.Sin(middle)));
                start = end;
            }
            return lines;
        }

        /// <summary>
        /// The editor writes the culture as "English name (name)"; a bare name is taken too.
        /// </summary>
        private CultureInfo GetImportCulture()
        {
            string text = _Property_ImportCulture ?? string.Empty;
            int open = text.LastIndexOf('(');
            string name = open >= 0 ? text.Substring(open + 1).TrimEnd(')', ' ') : text.Trim();
            try
            {
                return CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// With PublishImages the image goes where the first plotter publishes its own (its
        /// UploadImage, with this component's connection); else its address on this server's
        /// custom website.
        /// </summary>
        private string Publish(string file, string localFileName)
        {
            string url = string.Empty;
            if ((bool)GetValue("PublishImages"))
            {
                GnuplotComponent publisher = new GnuplotComponent();
                publisher.InitStaticProperties();
                foreach (string name in new[] { "UseUserDefinedConnection", "UseTimestampsOnUserDefinedFtpConnection", "UserDefinedConnection", "UserPublishUrlBase" })
                {
                    publisher.SetValue(name, GetValue(name));
                }
                if (!publisher.UploadImage(file, out url))
                {
                    PrintMessageToDebugSp("Error uploading image <" + file + ">", true, false);
                }
                return url;
            }
            string ip = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
            if (string.IsNullOrEmpty(ip))
            {
                PrintMessageToDebugSp("Could not create http url as sydefen ip is unknown (maybe running in editor)", false, false);
                return url;
            }
            string prefix = AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
            return prefix + "://" + ip + ":" + ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort() + "/Sydefen.RESTServices/CustomWebsite/" + localFileName;
        }

        private static string ToHex(ColorInfo color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || _verbose)
            {
                _spOutDebug?.SendValue(message);
                if (traceLog)
                {
                    SimpleTrace.Error("Gnuplot2: " + message);
                }
            }
        }

        #endregion
    }
}
