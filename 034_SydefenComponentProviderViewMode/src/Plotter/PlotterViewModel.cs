/*
 * Keeps two SciChart charts for a plotter component: a live chart fed one value per
 * PlotterLiveDataTCDP packet, and a database chart filled in chunks from PlotterDbResultTCDP
 * results. Component properties registered in InitStaticProperties and changed through
 * TriggerValue seed a PlotterRunTimeSettingsViewModel, which InitPlotter builds and
 * ApplyPlotterSettings pushes onto the Y axes, the visible X ranges and the curve thickness.
 * ImportChannels turns a PlotterChannelList into ChannelListView rows plus live and DB series
 * collections, and later lookups find a channel's series by DataSeries.Tag or SeriesName against
 * the channel ID string. On a client, TurnOn loads the runtime settings through a
 * PlotterSettingsManager, and TurnOff and Dispose store them; settings can also be exported to and
 * imported from .settings XML files. Live appends and DB rendering each lock their own object.
 */
using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Plotter;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Plotter;
using Sydefen.Editors.FontEditor;
using Sydefen.Layer.Communication.Definitions;

using Sydefen.Layer.Communication.Facade;

using Sydefen.WcfService.DataContracts;

using Microsoft.Win32;

using SciChart.Charting;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Axes.LogarithmicAxis;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;


namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    public partial class PlotterViewModel : SydefenVisibleComponentViewModel
    {
        #region PROPERTIES

        #region Commands
        public ICommand RelayCommandToggleDisplayMinMax { get; private set; }
        public ICommand RelayCommandUpdateChannelName { get; private set; }
        public ICommand RelayCommandUpdateChannels { get; private set; }
        public ICommand RelayCommandUpdateDataFromDatabase { get; private set; }
        public ICommand RelayCommandImportSettings { get; private set; }
        public ICommand RelayCommandExportSettings { get; private set; }
        public ICommand RelayCommandApplySettings { get; private set; }
        public ICommand RelayCommandClearDbChart { get; private set; }
        public ICommand RelayCommandChangeChartType { get; private set; }
        public ICommand RelayCommandChangeDbChartType { get; private set; }
        public ICommand RelayCommandYAxisModeChanged { get; private set; }
        public ICommand RelayCommandDbYAxisModeChanged { get; private set; }
        public ICommand RelayCommandCurveThicknessChanged { get; private set; }
        public ICommand RelayCommandDbXAxisVisibleRangeChanged { get; set; }
        public ICommand RelayCommandRefreshHistory { get; set; }
        public ICommand RelayCommandSetAllChannelVisible { get; set; }
        public ICommand RelayCommandExportData { get; set; }
        #endregion Commands

        #region ChartDataSource


        /// <summary>
        /// Series shown on the live chart. DataReceivedSciChartForLive and RefreshSciChart find a
        /// channel's series by comparing DataSeries.Tag with the channel ID string, while
        /// HandleUpdateChannels and DeleteSciChartData compare DataSeries.SeriesName, so both must
        /// carry that ID. HandleChangeChartType replaces entries through the indexer, which raises
        /// a Replace collection change for each one.
        /// </summary>
        public ObservableCollection<IRenderableSeriesViewModel> SeriesViewModels
        {
            get { return _SeriesViewModels; }
            set
            {
                _SeriesViewModels = value;
                OnPropertyChanged("SeriesViewModels");
            }
        }

        /// <summary>
        /// Series of the database chart. RenderDataRecievedFromDb appends to every item chunk by
        /// chunk, and HandleClearDbChart only empties their points, leaving the series objects,
        /// colours and visibility in place for the next query.
        /// </summary>
        public ObservableCollection<IRenderableSeriesViewModel> DbQuerySeriesViewModels
        {
            get { return _DbQuerySeriesViewModels; }
            set
            {
                _DbQuerySeriesViewModels = value;
                OnPropertyChanged("DbQuerySeriesViewModels");
            }
        }



        public double ToolTipTemplateFontSize
        {
            get { return _ToolTipTemplateFontSize; }
            set
            {
                _ToolTipTemplateFontSize = value; ;
                OnPropertyChanged("ToolTipTemplateFontSize");
            }
        }
        public string XAxisCursorTextFormatting { get; set; }

        public IAxis YAxis
        {
            get { return _YAxis; }
            set
            {
                _YAxis = value;
                OnPropertyChanged("YAxis");
            }
        }

        public IAxis YDbAxis
        {
            get { return _YDbAxis; }
            set
            {
                _YDbAxis = value;
                OnPropertyChanged("YDbAxis");
            }
        }

        /// <summary>
        /// Live chart X window. The setter only raises PropertyChanged when != reports a different
        /// range. SetXVisibleRange shifts it while tracking, and ApplyPlotterSettings and
        /// RefreshSciChart replace it outright.
        /// </summary>
        public DateRange XVisibleRange
        {
            get { return _xVisibleRange; }
            set
            {
                if (_xVisibleRange != value)
                {
                    _xVisibleRange = value;
                    OnPropertyChanged("XVisibleRange");
                }
            }
        }

        public DoubleRange YVisibleRange
        {
            get { return _yVisibleRange; }
            set
            {
                _yVisibleRange = value;
                OnPropertyChanged("YVisibleRange");
            }
        }

        /// <summary>
        /// Database chart X window, guarded by != in the same way. ApplyPlotterSettings and
        /// SetPlotterSettingsViewModelFromConfigSettings keep its Min and only change its length,
        /// while SetDbChartProperties anchors it at the newest point.
        /// </summary>
        public DateRange XDbChartVisibleRange
        {
            get { return _xDbChartVisibleRange; }
            set
            {
                if (_xDbChartVisibleRange != value)
                {
                    _xDbChartVisibleRange = value;
                    OnPropertyChanged("XDbChartVisibleRange");
                }
            }
        }

        /// <summary>
        /// Handed to the logarithmic DB axis by SetDbYAxisProperties; the linear DB axis takes
        /// YRangeMin and YRangeMax from the settings instead.
        /// </summary>
        public DoubleRange YDbChartVisibleRange
        {
            get { return _yDbChartVisibleRange; }
            set
            {
                _yDbChartVisibleRange = value;
                OnPropertyChanged("YDbChartVisibleRange");
            }
        }

        public bool RubberBandXyZoomModifierIsEnabled
        {
            get { return _RubberBandXyZoomModifierIsEnabled; }
            set
            {
                _RubberBandXyZoomModifierIsEnabled = value;
                OnPropertyChanged("RubberBandXyZoomModifierIsEnabled");
            }
        }

        public bool DragModifierIsEnabled
        {
            get { return _DragModifierIsEnabled; }
            set
            {
                _DragModifierIsEnabled = value;
                OnPropertyChanged("DragModifierIsEnabled");
            }
        }

        /// <summary>
        /// When true, each live value can shift XVisibleRange through SetXVisibleRange; InitPlotter
        /// switches it on.
        /// </summary>
        public bool IsTracking
        {
            get { return _IsTracking; }
            set
            {
                _IsTracking = value;
                OnPropertyChanged("IsTracking");
            }
        }

        /// <summary>
        /// Cleared when the first chunk of a database result arrives and set again by the finished
        /// packet, so it reads false while a query is streaming in. It is written from the
        /// thread-pool task that renders DB results.
        /// </summary>
        public bool GetDataEnable
        {
            get { return _GetDataEnable; }
            set
            {
                _GetDataEnable = value;
                OnPropertyChanged("GetDataEnable");
            }
        }

        /// <summary>
        /// Off the client this always reads false, whatever was stored; the stored flag only counts
        /// when AppFunctions.IsClient() holds.
        /// </summary>
        public bool GetExportDataEnable
        {
            get { return AppFunctions.IsClient() && _GetExportDataEnable; }
            set
            {
                _GetExportDataEnable = value;
                OnPropertyChanged("GetExportDataEnable");
            }
        }

        /// <summary>
        /// Set true and back to false inside the background export task of HandleDataExport, so it
        /// changes from a worker thread; the finally block clears it even when the export throws.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        #endregion ChartDataSource

        #region Translations

        /// <summary>
        /// Backed by a static field, so every PlotterViewModel instance reads and replaces the same
        /// dictionary.
        /// </summary>
        public Dictionary<string, string> LanguageDictionary
        {
            get { return _LanguageDictionary; }
            set
            {
                _LanguageDictionary = value;
                OnPropertyChanged("LanguageDictionary");
            }
        }
        #endregion Translations

        public PlotterRunTimeSettingsViewModel PlotterSettingsViewModel
        {
            get { return _PlotterSettingsViewModel; }
            set
            {
                _PlotterSettingsViewModel = value;
                OnPropertyChanged("PlotterSettingsViewModel");
            }
        }

        /// <summary>
        /// Plain accessor with no change notification, unlike most neighbouring properties.
        /// </summary>
        public PlotterSettings PlotterOptionSettings
        {
            get { return _PlotterConfigSettings; }
            set { _PlotterConfigSettings = value; }
        }

        /// <summary>
        /// Rows of the channel panel. The setter raises no notification, so ImportChannels empties
        /// and refills the same collection rather than replacing it. Most handlers iterate it
        /// without a null check, so it has to be assigned before any of them runs.
        /// </summary>
        public ObservableCollection<PlotterChannelViewModel> ChannelListView
        {
            get { return _ChannelListView; }
            set { _ChannelListView = value; }
        }

        public bool DiagrammTypeLineIsActive
        {
            get { return _DiagrammTypeLineIsActive; }
            set
            {
                _DiagrammTypeLineIsActive = value;
                OnPropertyChanged("DiagrammTypeLineIsActive");
            }
        }
        /// <summary>
        /// Kept in the component property bag under "Channels", registered in InitStaticProperties;
        /// ImportChannels turns it into rows and series.
        /// </summary>
        public PlotterChannelList Channels
        {
            get { return (PlotterChannelList)GetValue("Channels"); }
            set
            {
                SetValue("Channels", value);
                OnPropertyChanged("Channels");
            }
        }

        public bool ChannelPanelVisibility
        {
            get { return _ChannelPanelVisibility; }
            set { _ChannelPanelVisibility = value; OnPropertyChanged("ChannelPanelVisibility"); }
        }

        public bool DBChannelPanelVisibility
        {
            get { return _DBChannelPanelVisibility; }
            set { _DBChannelPanelVisibility = value; OnPropertyChanged("DBChannelPanelVisibility"); }
        }

        #endregion PROPERTIES

        /// <summary>
        /// Applies the thickness to the existing series of both charts but does not write it to
        /// PlotterSettingsViewModel, so series rebuilt later by HandleChangeChartType take the
        /// settings value instead.
        /// </summary>
        private void HandleCurveThicknessChanged(int Thickness)
        {
            SetCurveThickness(Thickness);
        }




        /// <summary>
        /// Only Logarithmic and Linear switch the axis; any other AxisMode leaves YDbAxis as it is.
        /// The choice is not written to YDbScaleLogarithmic, so a later ApplyPlotterSettings
        /// reverts to the stored mode.
        /// </summary>
        private void HandleDbYAxisModeChanged(AxisMode Mode)
        {
            try
            {
                if (Mode == AxisMode.Logarithmic)
                {
                    SetDbYAxisProperties(true);
                }
                else if (Mode == AxisMode.Linear)
                {
                    SetDbYAxisProperties(false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Same rule for the live axis; YScaleLogarithmic is not updated here either, so
        /// ApplyPlotterSettings restores the stored mode.
        /// </summary>
        private void HandleYAxisModeChanged(AxisMode Mode)
        {
            try
            {
                if (Mode == AxisMode.Logarithmic)
                {
                    SetYAxisProperties(true);
                }
                else if (Mode == AxisMode.Linear)
                {
                    SetYAxisProperties(false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears point data only; the series remain, so a new query appends into the same series.
        /// The parameter is not read.
        /// </summary>
        private void HandleClearDbChart(object obj)
        {
            try
            {
                for (int i = 0; i < DbQuerySeriesViewModels.Count; i++)
                {
                    DbQuerySeriesViewModels[i].DataSeries.Clear();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }
        /// <summary>
        /// Rebuilds each live series as a new view model of the requested kind over the same
        /// DataSeries, so the points stay and only the rendering changes. "Point2D", "Line2D",
        /// "Bar2D" and "Area2D" map to scatter, line, column and mountain series; any other string
        /// gives line series. Series for which IsDigitalLine(series, ChartType) is true are
        /// skipped. Stroke colour and visibility are copied across; the DB chart's series are not
        /// touched.
        /// </summary>
        private void HandleChangeChartType(string ChartType)
        {
            Type _ChartType = null;
            try
            {
                for (int i = 0; i < SeriesViewModels.Count; i++)
                {
                    if (IsDigitalLine(SeriesViewModels[i], ChartType))
                        continue;
                    switch (ChartType)
                    {
                        case "Point2D":
                            _ChartType = typeof(XyScatterRenderableSeriesViewModel);
                            break;
                        case "Line2D":
                            _ChartType = typeof(LineRenderableSeriesViewModel);
                            break;
                        case "Bar2D":
                            _ChartType = typeof(ColumnRenderableSeriesViewModel);
                            break;
                        case "Area2D":
                            _ChartType = typeof(MountainRenderableSeriesViewModel);
                            break;
                        default:
                            _ChartType = typeof(LineRenderableSeriesViewModel);
                            break;
                    }
                    Color CurveColor = (Color)SeriesViewModels[i].Stroke;
                    bool IsVisible = SeriesViewModels[i].IsVisible;
                    bool IsHidden = false;
                    // The IsDigitalLine flag can only be read from a line series; for any other
                    // kind IsHidden stays false and the new series is built with false.
                    if (SeriesViewModels[i] as LineRenderableSeriesViewModel != null)
                    {
                        IsHidden = (SeriesViewModels[i] as LineRenderableSeriesViewModel).IsDigitalLine;
                    }
                    // Writing through the indexer swaps the entry in the ObservableCollection, so
                    // the bound chart receives a Replace change for this slot.
                    SeriesViewModels[i] = SciChartUtils.ViewModelsFactory.New(_ChartType, 0, SeriesViewModels[i].DataSeries, IsHidden);
                    SeriesViewModels[i].Stroke = CurveColor;
                    SeriesViewModels[i].IsVisible = IsVisible;
                    // Each kind gets its own styling from PlotterSettingsViewModel.CurveThickness:
                    // lines keep the digital-line flag, areas get a fill of the stroke colour at
                    // alpha 50 of 255, columns the same colour at alpha 20, and scatter series a
                    // round marker whose width and height equal the thickness instead of a stroke.
                    if (_ChartType == typeof(LineRenderableSeriesViewModel))
                    {
                        (SeriesViewModels[i] as LineRenderableSeriesViewModel).StrokeThickness = PlotterSettingsViewModel.CurveThickness;

                        (SeriesViewModels[i] as LineRenderableSeriesViewModel).IsDigitalLine = IsHidden;
                    }
                    else if (_ChartType == typeof(MountainRenderableSeriesViewModel))
                    {
                        (SeriesViewModels[i] as MountainRenderableSeriesViewModel).Fill = new SolidColorBrush(Color.FromArgb(50, CurveColor.R, CurveColor.G, CurveColor.B));
                        (SeriesViewModels[i] as MountainRenderableSeriesViewModel).StrokeThickness = PlotterSettingsViewModel.CurveThickness;

                        (SeriesViewModels[i] as MountainRenderableSeriesViewModel).IsDigitalLine = IsHidden;
                    }
                    else if (_ChartType == typeof(ColumnRenderableSeriesViewModel))
                    {
                        (SeriesViewModels[i] as ColumnRenderableSeriesViewModel).Fill = new SolidColorBrush(Color.FromArgb(20, CurveColor.R, CurveColor.G, CurveColor.B));
                        (SeriesViewModels[i] as ColumnRenderableSeriesViewModel).StrokeThickness = PlotterSettingsViewModel.CurveThickness;
                    }

                    else if (_ChartType == typeof(XyScatterRenderableSeriesViewModel))
                    {
                        BasePointMarker BasePointMarker = new EllipsePointMarker();
                        BasePointMarker.Fill = Color.FromArgb(255, CurveColor.R, CurveColor.G, CurveColor.B);
                        BasePointMarker.Height = PlotterSettingsViewModel.CurveThickness;
                        BasePointMarker.Width = PlotterSettingsViewModel.CurveThickness;

                        (SeriesViewModels[i] as XyScatterRenderableSeriesViewModel).PointMarker = BasePointMarker;
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Assigning the clone through the property raises a change notification for
        /// PlotterSettingsViewModel; ApplyPlotterSettings then pushes its values onto the axes, X
        /// ranges and curve thickness.
        /// </summary>
        private void HandleUpdateSettings(object obj)
        {
            try
            {
                PlotterSettingsViewModel = (PlotterRunTimeSettingsViewModel)PlotterSettingsViewModel.Clone();
                ApplyPlotterSettings();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only the row flags change here; HandleUpdateChannels is what copies these flags onto the
        /// live and DB series.
        /// </summary>
        private void HandleSetAllChannelsVisible(bool Checked)
        {
            try
            {
                foreach (PlotterChannelViewModel item in ChannelListView)
                {
                    item.ChannelVisible = Checked;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Exports the visible channels for the DB query time span to a CSV file under
        /// PathDef.CommonAppDataExportPath. The parameter is built on the calling thread; creating
        /// the folder, requesting the stream and copying run on a thread-pool task that is awaited.
        /// Being async void, callers cannot await it, so exceptions are only seen through the
        /// logging here.
        /// </summary>
        private async void HandleDataExport(object param)
        {
            PlotterDataExportParameter exportParameter;
            try
            {
                exportParameter = new PlotterDataExportParameter(PlotterSettingsViewModel.DbQueryDateTimeFrom, PlotterSettingsViewModel.DbQueryDateTimeTo, createIdList(ChannelListView));
                await Task.Factory.StartNew((state) =>
                {
                    FileStream fileStream = null;
                    try
                    {
                        IsBusy = true;
                        // Creates the export folder on first use.
                        if (!Directory.Exists(PathDef.CommonAppDataExportPath))
                            Directory.CreateDirectory(PathDef.CommonAppDataExportPath);

                        // The request carries the component ID and the parameter's string form;
                        // when no stream comes back, no file is created.
                        Stream dataStream = LayerCommunicationFacade.Singleton.GetDataExportStream(ID, exportParameter.ToString());

                        if (dataStream != null)
                        {
                            var pre = "Plotter_" + Name + "_Export";
                            // The name follows Plotter_<Name>_Export_yyyy-MM-dd_HH-mm-ss.csv. With
                            // one-second precision, two exports within the same second target one
                            // name, and FileMode.Create overwrites the earlier file.
                            var exportFileName = Path.Combine(PathDef.CommonAppDataExportPath, string.Format("{0}_{1}.csv", pre, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
                            fileStream = new FileStream(exportFileName, FileMode.Create);
                            dataStream.CopyTo(fileStream);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                    finally
                    {
                        // Flushing and closing happen in finally so the file is released even when
                        // the copy throws.
                        if (fileStream != null)
                        {
                            fileStream.Flush();
                        }

                        fileStream?.Close();
                        fileStream?.Dispose();

                        IsBusy = false;
                    }
                }, exportParameter);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Only rows whose ChannelVisible is set are included. Each ID becomes 32 uppercase hex
        /// digits taken from Guid.ToByteArray, whose first three groups are little-endian, so for
        /// those groups the digit order differs from Guid.ToString. An exception ends the loop and
        /// the IDs gathered so far are returned.
        /// </summary>
        private List<string> createIdList(ObservableCollection<PlotterChannelViewModel> channelList)
        {
            List<string> ChannelIdlist = new List<string>();
            try
            {
                foreach (PlotterChannelViewModel item in channelList)
                {
                    if (item.ChannelVisible)
                    {
                        byte[] bytes = item.ChannelID.ToByteArray();
                        string hex = BitConverter.ToString(bytes).Replace("-", string.Empty);
                        ChannelIdlist.Add(hex);
                    }
                }

            }
            catch (Exception ex)
            {

                SimpleTrace.DebugError(ex.ToString());
            }
            return ChannelIdlist;
        }

        /// <summary>
        /// Pushes the runtime settings onto the charts: picks and configures both Y axes, resets
        /// the live X window to start now and span XWindowSize minutes, resizes the DB window to
        /// the same length while keeping its start, and applies the curve thickness. Example:
        /// XWindowSize 60 at 10:00 gives a live window from 10:00 to 11:00.
        /// PlotterSettingsViewModel must be set before this runs.
        /// </summary>
        private void ApplyPlotterSettings()
        {
            SetYAxisProperties(PlotterSettingsViewModel.YScaleLogarithmic);
            SetDbYAxisProperties(PlotterSettingsViewModel.YDbScaleLogarithmic);

            XVisibleRange = new DateRange(DateTime.Now, DateTime.Now.AddMinutes(PlotterSettingsViewModel.XWindowSize));
            // On first use XDbChartVisibleRange is null; the database window then starts now.
            var min = XDbChartVisibleRange?.Min ?? DateTime.Now;
            XDbChartVisibleRange = new DateRange(min, min.AddMinutes(PlotterSettingsViewModel.XWindowSize));
            SetCurveThickness(PlotterSettingsViewModel.CurveThickness);
        }
        /// <summary>
        /// Serializes part of the runtime settings to XML and writes it to a .settings file the
        /// user picks: axis titles, Y range and scale mode, thickness, colours, date format, feed
        /// time and legend, but no diagram-type flags, DB axis values or XWindowSize. Without a
        /// settings view model a default PlotterSettings is written. Cancelling the dialog writes
        /// nothing, and a failing write is dropped without a log entry.
        /// </summary>
        private void HandleExportSettings(object parameter)
        {
            PlotterSettings data = new PlotterSettings();
            if (PlotterSettingsViewModel != null)
            {
                data.AutoScale = PlotterSettingsViewModel.AutoScale;
                data.ChartTitle = PlotterSettingsViewModel.ChartTitle;
                data.CurveThickness = PlotterSettingsViewModel.CurveThickness;
                data.GridThickness = PlotterSettingsViewModel.GridThickness;
                data.ScaleColor = PlotterSettingsViewModel.ScaleColor;
                data.ScaleThickness = PlotterSettingsViewModel.ScaleThickness;
                data.XAxisDateFormat = PlotterSettingsViewModel.XAxisDateFormat;
                data.XAxisTitle = PlotterSettingsViewModel.XAxisTitle;
                data.YAxisTitle = PlotterSettingsViewModel.YAxisTitle;
                data.YRangeMax = PlotterSettingsViewModel.YRangeMax;
                data.YRangeMin = PlotterSettingsViewModel.YRangeMin;
                data.YScaleLogarithmic = PlotterSettingsViewModel.YScaleLogarithmic;
                data.FeedUpdateTime = PlotterSettingsViewModel.FeedUpdateTime;
                data.ShowLegend = PlotterSettingsViewModel.ShowLegend;
            }
            string xml = SerializingHelper.SerializeObject(data);
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".settings",
                Filter = "Settings (.settings)|*.settings",
                OverwritePrompt = true,
                CheckPathExists = true
            };
            string fileName;
            if (saveFileDialog.ShowDialog() == true)
            {
                fileName = saveFileDialog.FileName;
            }
            else
                return;

            try
            {
                using (StreamWriter stream = new StreamWriter(fileName))
                {
                    stream.Write(xml);
                    stream.Flush();
                    stream.Close();
                }
            }
            catch
            {
                // continue
            }



        }

        private string GetPlotterSettingsFileName()
        {
            string filename = string.Empty;

            return filename;
        }

        /// <summary>
        /// Writes the same fields as HandleExportSettings, as UTF-8 bytes, without a dialog, to the
        /// path from GetPlotterSettingsFileName; write errors are logged.
        /// </summary>
        private void SavePlotterSettings()
        {
            var filename = GetPlotterSettingsFileName();
            PlotterSettings data = new PlotterSettings();
            if (PlotterSettingsViewModel != null)
            {
                data.AutoScale = PlotterSettingsViewModel.AutoScale;
                data.ChartTitle = PlotterSettingsViewModel.ChartTitle;
                data.CurveThickness = PlotterSettingsViewModel.CurveThickness;
                data.GridThickness = PlotterSettingsViewModel.GridThickness;
                data.ScaleColor = PlotterSettingsViewModel.ScaleColor;
                data.ScaleThickness = PlotterSettingsViewModel.ScaleThickness;
                data.XAxisDateFormat = PlotterSettingsViewModel.XAxisDateFormat;
                data.XAxisTitle = PlotterSettingsViewModel.XAxisTitle;
                data.YAxisTitle = PlotterSettingsViewModel.YAxisTitle;
                data.YRangeMax = PlotterSettingsViewModel.YRangeMax;
                data.YRangeMin = PlotterSettingsViewModel.YRangeMin;
                data.YScaleLogarithmic = PlotterSettingsViewModel.YScaleLogarithmic;
                data.FeedUpdateTime = PlotterSettingsViewModel.FeedUpdateTime;
                data.ShowLegend = PlotterSettingsViewModel.ShowLegend;
            }
            string xml = SerializingHelper.SerializeObject(data);
            byte[] filecontents = Encoding.UTF8.GetBytes(xml);
            try
            {
                using (FileStream fileStream = File.Open(filename, FileMode.Create))
                {
                    fileStream.Write(filecontents, 0, filecontents.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void RestorePlotterSettings()
        {
            var filename = GetPlotterSettingsFileName();

            if (!File.Exists(filename))
                return;

            string xml = null;
            try
            {
                using (StreamReader stream = new StreamReader(filename))
                {
                    xml = stream.ReadToEnd();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            PlotterSettings settings = SerializingHelper.DeserializeObject<PlotterSettings>(xml);
        }

        /// <summary>
        /// Reads a .settings file the user picks and applies it through
        /// SetPlotterSettingsViewModelFromConfigSettings. A read error is logged and the
        /// deserialize step still runs with xml left null; any failure there is logged as well.
        /// </summary>
        private void HandleImportSettings(object parameter)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".settings",
                Filter = "Settings (.settings)|*.settings"
            };
            string fileName;
            if (openFileDialog.ShowDialog() == true)
            {
                fileName = openFileDialog.FileName;
            }
            else
                return;

            string xml = null;
            try
            {
                using (StreamReader stream = new StreamReader(fileName))
                {
                    xml = stream.ReadToEnd();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                PlotterSettings settings = SerializingHelper.DeserializeObject<PlotterSettings>(xml);
                SetPlotterSettingsViewModelFromConfigSettings(settings);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Copies the file's values onto the current runtime settings, creating one if none exists,
        /// including the four live diagram-type flags, then repeats the steps of
        /// ApplyPlotterSettings. YDbScaleLogarithmic and XWindowSize are not copied, so their
        /// current values are used. Values are assigned one by one, so an exception part way leaves
        /// the earlier ones applied. Files written by HandleExportSettings hold no diagram-type
        /// flags, so those come back as whatever PlotterSettings deserializes them to.
        /// </summary>
        private void SetPlotterSettingsViewModelFromConfigSettings(PlotterSettings settings)
        {
            try
            {
                if (PlotterSettingsViewModel == null)
                {
                    PlotterSettingsViewModel = new PlotterRunTimeSettingsViewModel();
                }
                PlotterSettingsViewModel.AutoScale = settings.AutoScale;
                PlotterSettingsViewModel.ChartTitle = settings.ChartTitle;
                PlotterSettingsViewModel.CurveThickness = settings.CurveThickness;
                PlotterSettingsViewModel.GridThickness = settings.GridThickness;
                PlotterSettingsViewModel.ScaleColor = settings.ScaleColor;
                PlotterSettingsViewModel.ScaleThickness = settings.ScaleThickness;
                PlotterSettingsViewModel.XAxisDateFormat = settings.XAxisDateFormat;
                PlotterSettingsViewModel.XAxisTitle = settings.XAxisTitle;
                PlotterSettingsViewModel.YAxisTitle = settings.YAxisTitle;
                PlotterSettingsViewModel.YRangeMax = settings.YRangeMax;
                PlotterSettingsViewModel.YRangeMin = settings.YRangeMin;
                PlotterSettingsViewModel.YScaleLogarithmic = settings.YScaleLogarithmic;
                PlotterSettingsViewModel.FeedUpdateTime = settings.FeedUpdateTime;
                PlotterSettingsViewModel.ShowLegend = settings.ShowLegend;
                PlotterSettingsViewModel.DiagrammTypeAreaIsActive = settings.DiagrammTypeAreaIsActive;
                PlotterSettingsViewModel.DiagrammTypeLineIsActive = settings.DiagrammTypeLineIsActive;
                PlotterSettingsViewModel.DiagrammTypePointIsActive = settings.DiagrammTypePointIsActive;
                PlotterSettingsViewModel.DiagrammTypeStripesIsActive = settings.DiagrammTypeStripesIsActive;

                SetYAxisProperties(PlotterSettingsViewModel.YScaleLogarithmic);
                SetDbYAxisProperties(PlotterSettingsViewModel.YDbScaleLogarithmic);

                XVisibleRange = new DateRange(DateTime.Now, DateTime.Now.AddMinutes(PlotterSettingsViewModel.XWindowSize));
                // Unlike ApplyPlotterSettings, Min is read without a null check, so
                // XDbChartVisibleRange must already be set; the ApplyPlotterSettings call in
                // InitPlotter sets it.
                var min = XDbChartVisibleRange.Min;
                XDbChartVisibleRange = new DateRange(min, min.AddMinutes(PlotterSettingsViewModel.XWindowSize));
                SetCurveThickness(PlotterSettingsViewModel.CurveThickness);
                OnPropertyChanged("PlotterSettings");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region VM_EventHandler

        /// <summary>
        /// Sends a query for DbQueryDateTimeFrom to DbQueryDateTimeTo to the component model and
        /// returns at once; result packets of type PlotterDbResultTCDP are handled in
        /// DataReceivedFromComponentModel and rendered chunk by chunk.
        /// </summary>
        private void HandleUpdateDataFromDatabase(object parameter)
        {
            LayerCommunicationFacade.Singleton.SendDataToModel(new PlotterQueryParameterDataRequestTCDP(ID) { Parameter = new QueryParameter() { dtFrom = PlotterSettingsViewModel.DbQueryDateTimeFrom, dtTo = PlotterSettingsViewModel.DbQueryDateTimeTo } });
        }

        /// <summary>
        /// Copies each row's ChannelVisible onto its live and DB series, matched by SeriesName
        /// equal to the channel ID string. First throws when a row has no matching series; the
        /// catch then ends the loop, so later rows keep their old series visibility.
        /// </summary>
        private void HandleUpdateChannels(object obj)
        {
            try
            {
                foreach (PlotterChannelViewModel item in ChannelListView)
                {
                    SeriesViewModels.First(x => x.DataSeries.SeriesName == item.ChannelID.ToString()).IsVisible = item.ChannelVisible;
                    DbQuerySeriesViewModels.First(x => x.DataSeries.SeriesName == item.ChannelID.ToString()).IsVisible = item.ChannelVisible;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Makes a renamed channel's name unique among the other rows by appending a counter in
        /// parentheses. Example: other rows are named Temp and Temp(1); renaming to Temp tries
        /// Temp, then Temp(1), and settles on Temp(2). The counter is always added to the typed
        /// name, so a clashing Temp(1) becomes Temp(1)(1). An empty or null name is left unchanged.
        /// </summary>
        private void HandleUpdateChannelName(PlotterChannelViewModel channel)
        {
            try
            {
                List<string> channelNames = ChannelListView.Where(x => x != channel).Select(x => x.Name).ToList();
                if (String.IsNullOrEmpty(channel.Name)) return;
                var name = channel.Name;
                int i = 1;
                while (channelNames.Contains(name))
                {
                    name = $"{channel.Name}({i})";
                    ++i;
                }
                channel.Name = name;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Keeps at most one row showing min/max/average: turning a row on first turns every row
        /// off, itself included, and then flips it to true; turning a row that is on simply turns
        /// it off. Example: with A on and B off, toggling B leaves A off and B on.
        /// </summary>
        private void HandleToggleDisplayMinMax(PlotterChannelViewModel channel)
        {
            var state = channel.ShowMinMaxAverage;
            if (!state)
            {
                foreach (var item in ChannelListView)
                {
                    item.ShowMinMaxAverage = false;
                }
            }
            channel.ShowMinMaxAverage = !channel.ShowMinMaxAverage;
        }



        /// <summary>
        /// Covers both charts: scatter series take the value as marker width and height, all others
        /// as stroke thickness. An exception stops the update at that series and is logged.
        /// </summary>
        private void SetCurveThickness(int Thickness)
        {
            try
            {
                foreach (var item in SeriesViewModels)
                {
                    if (item is XyScatterRenderableSeriesViewModel)
                    {
                        (item as XyScatterRenderableSeriesViewModel).PointMarker.Width = Thickness;
                        (item as XyScatterRenderableSeriesViewModel).PointMarker.Height = Thickness;
                    }
                    else
                    {
                        item.StrokeThickness = Thickness;
                    }
                }
                foreach (var item in DbQuerySeriesViewModels)
                {
                    if (item is XyScatterRenderableSeriesViewModel)
                    {
                        (item as XyScatterRenderableSeriesViewModel).PointMarker.Width = Thickness;
                        (item as XyScatterRenderableSeriesViewModel).PointMarker.Height = Thickness;
                    }
                    else
                    {
                        item.StrokeThickness = Thickness;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Removes live series whose SeriesName matches no channel ID in ChannelListView; DB series
        /// are left alone. After RemoveAt, the next series moves into slot i, so i is decremented
        /// to examine it. Example: series [A, X, B] with channels A and B removes X at i = 1, steps
        /// back to 0, and the loop then checks B at index 1.
        /// </summary>
        private void DeleteSciChartData()
        {
            for (int i = 0; i < SeriesViewModels.Count; i++)
            {
                bool Found = false;
                foreach (PlotterChannelViewModel Channel in ChannelListView)
                {

                    if (SeriesViewModels[i].DataSeries.SeriesName == Channel.ChannelID.ToString())
                    {
                        Found = true;
                    }
                }
                if (!Found)
                {
                    SeriesViewModels.RemoveAt(i);
                    i--;
                }
            }
        }

        #endregion VM_EventHandler

        #region VM_Translations

        /// <summary>
        /// Reloads the PLOTTERCONTROL translations. The dictionary is static, so this replaces it
        /// for every instance; the null assignment raises one change notification before the new
        /// dictionary raises another.
        /// </summary>
        private void PlotterViewModel_LanguageChanged(string CurrentCultureCode)
        {
            LanguageDictionary = null;
            LanguageDictionary = TranslatorDictionary.GetTranslationDictionaryFromXML("PLOTTERCONTROL");
        }

        /// <summary>
        /// Settings are stored before unsubscribing and before base.Dispose, while the view model
        /// is still intact; saving only happens on a client that has a settings manager.
        /// </summary>
        public override void Dispose()
        {
            StoreSettingsInClientSlnConfig();
            TranslatorDictionary.OnLanguageChanged -= PlotterViewModel_LanguageChanged;
            base.Dispose();
        }

        #endregion VM_Translations

        #region HERE STARTS THE FUN

        /// <summary>
        /// These wrappers read and write the component property bag. The casts rely on the types
        /// registered in InitStaticProperties, so a stored value of another type throws
        /// InvalidCastException. Setting them does not touch the charts; the Trigger methods also
        /// copy them into PlotterSettingsViewModel.
        /// </summary>
        public double YRangeMax
        {
            get { return (double)GetValue("YRangeMax"); }
            set { SetValue("YRangeMax", value); }
        }
        public double YRangeMin
        {
            get { return (double)GetValue("YRangeMin"); }
            set { SetValue("YRangeMin", value); }
        }
        public int CurveThickness
        {
            get { return (int)GetValue("CurveThickness"); }
            set { SetValue("CurveThickness", value); }
        }
        public string ChartTitle
        {
            get { return (string)GetValue("ChartTitle"); }
            set { SetValue("ChartTitle", value); }
        }
        public string YAxisTitle
        {
            get { return (string)GetValue("YAxisTitle"); }
            set { SetValue("YAxisTitle", value); }
        }

        public string XAxisTitle
        {
            get { return (string)GetValue("XAxisTitle"); }
            set { SetValue("XAxisTitle", value); }
        }
        public int XWindowSize
        {
            get { return (int)GetValue("XWindowSize"); }
            set { SetValue("XWindowSize", value); }
        }


        /// <summary>
        /// Registers the editable component properties and their defaults: Y range 0 to 100,
        /// thickness 1, window 60, empty titles, white chart and legend backgrounds. InitPlotter
        /// runs last because it reads YRangeMax, YRangeMin, XWindowSize and the titles through
        /// GetValue, so the registration has to come first.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Create all sorts of user editable properties
            base.AddProperty("YRangeMax", typeof(double), 0, 100.0);
            base.AddProperty("YRangeMin", typeof(double), 0, 0.0);
            base.AddProperty("CurveThickness", typeof(int), 0, 1);
            base.AddProperty("ChartTitle", typeof(string), 0, String.Empty);
            base.AddProperty("XAxisTitle", typeof(string), 0, String.Empty);
            base.AddProperty("YAxisTitle", typeof(string), 0, String.Empty);
            base.AddProperty("XWindowSize", typeof(int), 0, 60);

            //graphics
            base.AddProperty("ChartDataSource", typeof(ChartDataList), 0, null);
            base.AddProperty("ChartDataSourceFromDB", typeof(ChartDataList), 0, null);

            base.AddProperty("SeriesCount", typeof(int), 0, 1);
            base.AddProperty("IsChartUpdated", typeof(bool), 0, false);

            base.AddProperty("ForegroundTextFormat", typeof(SydefenTextFormatData), 0, new SydefenTextFormatData());
            base.AddProperty("ChartTitleTextFormat", typeof(SydefenTextFormatData), 0, new SydefenTextFormatData());
            base.AddProperty("ChartFooterTextFormat", typeof(SydefenTextFormatData), 0, new SydefenTextFormatData());
            base.AddProperty("ChartBackground", typeof(GraphicInfo), 0, SydefenBrushes.White);
            base.AddProperty("LegendBackground", typeof(GraphicInfo), 0, SydefenBrushes.White);
            base.AddProperty("GridLineColor", typeof(GraphicInfo), 0, SydefenBrushes.Blue);
            base.AddProperty("StripColor", typeof(GraphicInfo), 0, SydefenBrushes.LightGray);
            base.AddProperty("dateEditFrom", typeof(DateTimeSurrogate), 0, DateTimeSurrogate.Create(DateTime.Now));
            base.AddProperty("dateEditTo", typeof(DateTimeSurrogate), 0, DateTimeSurrogate.Create(DateTime.Now));
            base.AddProperty("ChartThemeEnum", typeof(SciChartThemes), 0, SciChartThemes.ExpressionDark);
            base.AddProperty("Channels", typeof(PlotterChannelList), 512, new PlotterChannelList());
            SetRightsActivationFlags();
            InitPlotter();
        }

        /// <summary>
        /// Calls InitPlotter again, so the runtime settings are rebuilt from the current property
        /// values, then builds rows and series from Channels.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
            InitPlotter();
            ImportChannels(Channels);
        }

        /// <summary>
        /// The runtime settings are stored once the base has switched the component off.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            StoreSettingsInClientSlnConfig();
        }

        /// <summary>
        /// After the base switches the component on, client settings saved earlier replace the
        /// defaults when a config file exists.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            LoadSettingsFromClientSlnConfig();
        }

        /// <summary>
        /// Runs only on a client, and only if a settings manager exists. The manager is created in
        /// LoadSettingsFromClientSlnConfig, so before the first TurnOn nothing is stored. Errors
        /// are logged, not rethrown.
        /// </summary>
        private void StoreSettingsInClientSlnConfig()
        {
            if (!AppFunctions.IsClient())
                return;

            try
            {
                if (_PlotterSettingsManager != null)
                {
                    _PlotterSettingsManager.SetPlotterSettings(PlotterSettingsViewModel);
                    _PlotterSettingsManager.SaveConfigValuesToFile();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

            }
        }

        /// <summary>
        /// A new manager is created on every call. With no config file the current settings stay;
        /// when the manager returns no settings the plotter falls back to InitPlotter defaults;
        /// otherwise the loaded settings are applied.
        /// </summary>
        private void LoadSettingsFromClientSlnConfig()
        {
            if (!AppFunctions.IsClient())
                return;
            try
            {
                InitPlotterSettingsManager();

                if (!File.Exists(_PlotterSettingsManager.ConfigFile))
                    return;

                PlotterSettingsViewModel = _PlotterSettingsManager.GetPlotterSettings();
                if (PlotterSettingsViewModel != null)
                {
                    ApplyPlotterSettings();
                }
                else
                {
                    InitPlotter();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 0x3;
        }

        /// <summary>
        /// Replaces the runtime settings with a fresh object that combines fixed display defaults
        /// (black scale, line diagrams, left-aligned linear axes, cursors on, no zoom) with the
        /// component's XWindowSize, Y range and titles. Any earlier runtime changes, such as a
        /// loaded client config, are discarded.
        /// </summary>
        private void InitPlotter()
        {
            try
            {


                PlotterSettingsViewModel = new PlotterRunTimeSettingsViewModel()
                {
                    ToolTipFontSize = 8d,
                    ScaleColor = System.Windows.Media.Colors.Black,
                    GridThickness = 1,

                    ScaleThickness = 1,
                    CurveThickness = 1,
                    XAxisDateFormat = "dd.MM. HH:mm:ss",
                    AutoScale = false,
                    ShowLegend = true,
                    XWindowSize = this.XWindowSize,
                    YRangeMax = this.YRangeMax,
                    YRangeMin = this.YRangeMin,
                    YAxisAlignment = AxisAlignment.Left,
                    YDbAxisAlignment = AxisAlignment.Left,
                    ChartThemeEnum = SciChartThemes.ExpressionDark,
                    ChartTitle = this.ChartTitle,
                    XAxisTitle = this.XAxisTitle,
                    YAxisTitle = this.YAxisTitle,
                    YScaleLogarithmic = false,
                    YDbScaleLogarithmic = false,
                    DiagrammTypeAreaIsActive = false,
                    DiagrammTypeLineIsActive = true,
                    DiagrammTypeStripesIsActive = false,
                    DiagrammTypePointIsActive = false,
                    DbDiagrammTypeAreaIsActive = false,
                    DbDiagrammTypeLineIsActive = true,
                    DbDiagrammTypeStripesIsActive = false,
                    DbDiagrammTypePointIsActive = false,
                    IsZoomMode = false,
                    DbIsZoomMode = false,
                    ShowDbChartCursor = true,
                    ShowChartCursor = true
                };

                ApplyPlotterSettings();

                // Tracking starts on, so the first live value positions the X window through
                // SetXVisibleRange.
                IsTracking = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Configures one of two DB Y axes held in fields and publishes it through YDbAxis;
        /// _YDbAxisLog and _YDbAxisNumeric must already hold a LogarithmicNumericAxis and a
        /// NumericAxis. The logarithmic branch uses DbAutoScale and YDbChartVisibleRange, the
        /// linear one AutoScale and YRangeMin to YRangeMax, and only the linear branch sets the
        /// title. The DbTglBtn flags mirror the alignment, so exactly one of left and right reads
        /// true.
        /// </summary>
        private void SetDbYAxisProperties(bool IsLogaritmicScale)
        {
            if (IsLogaritmicScale)
            {
                var axis = _YDbAxisLog as LogarithmicNumericAxis;

                axis.ScientificNotation = ScientificNotation.None;
                axis.DrawMajorBands = true;
                axis.AutoRange = PlotterSettingsViewModel.DbAutoScale ? AutoRange.Always : AutoRange.Never;
                axis.AxisAlignment = PlotterSettingsViewModel.YDbAxisAlignment;

                if (axis.AxisAlignment == AxisAlignment.Left)
                {
                    PlotterSettingsViewModel.DbTglBtnLeftChecked = true;
                    PlotterSettingsViewModel.DbTglBtnRightChecked = false;
                }
                else
                {
                    PlotterSettingsViewModel.DbTglBtnLeftChecked = false;
                    PlotterSettingsViewModel.DbTglBtnRightChecked = true;
                }

                axis.DrawMinorTicks = false;
                axis.DrawLabels = true;
                axis.DrawMinorGridLines = true;
                axis.VisibleRange = YDbChartVisibleRange;
                YDbAxis = axis;
            }
            else
            {

                var axis = _YDbAxisNumeric as NumericAxis;

                axis.ScientificNotation = ScientificNotation.None;
                axis.DrawMajorBands = true;
                axis.AutoRange = PlotterSettingsViewModel.AutoScale ? AutoRange.Always : AutoRange.Never;
                axis.AxisAlignment = PlotterSettingsViewModel.YDbAxisAlignment;
                if (axis.AxisAlignment == AxisAlignment.Left)
                {
                    PlotterSettingsViewModel.DbTglBtnLeftChecked = true;
                    PlotterSettingsViewModel.DbTglBtnRightChecked = false;
                }
                else
                {
                    PlotterSettingsViewModel.DbTglBtnLeftChecked = false;
                    PlotterSettingsViewModel.DbTglBtnRightChecked = true;
                }
                axis.DrawMinorTicks = false;
                axis.DrawLabels = true;
                axis.DrawMinorGridLines = true;
                axis.VisibleRange = new DoubleRange(PlotterSettingsViewModel.YRangeMin, PlotterSettingsViewModel.YRangeMax);
                YDbAxis = axis;
                YDbAxis.AxisTitle = PlotterSettingsViewModel.YAxisTitle;
            }
        }
        /// <summary>
        /// Live-axis counterpart using _YAxisLog and _YAxisNumeric, which must already hold axes of
        /// those types. Both branches use AutoScale and set a fixed range only when it is off,
        /// leaving the axis to size itself otherwise; the title is set after either branch.
        /// Example: AutoScale off with YRangeMin 0 and YRangeMax 100 fixes the axis at 0 to 100.
        /// </summary>
        private void SetYAxisProperties(bool IsLogaritmicScale)
        {
            if (IsLogaritmicScale)
            {

                var axis = _YAxisLog as LogarithmicNumericAxis;

                axis.ScientificNotation = ScientificNotation.None;
                axis.DrawMajorBands = true;
                axis.AutoRange = PlotterSettingsViewModel.AutoScale ? AutoRange.Always : AutoRange.Never;
                axis.AxisAlignment = PlotterSettingsViewModel.YAxisAlignment;

                if (axis.AxisAlignment == AxisAlignment.Left)
                {
                    PlotterSettingsViewModel.TglBtnLeftChecked = true;
                    PlotterSettingsViewModel.TglBtnRightChecked = false;
                }
                else
                {
                    PlotterSettingsViewModel.TglBtnLeftChecked = false;
                    PlotterSettingsViewModel.TglBtnRightChecked = true;
                }
                axis.DrawMinorTicks = false;
                axis.DrawLabels = true;
                axis.DrawMinorGridLines = true;
                if (!PlotterSettingsViewModel.AutoScale)
                {
                    axis.VisibleRange = new DoubleRange(PlotterSettingsViewModel.YRangeMin, PlotterSettingsViewModel.YRangeMax);
                }
                YAxis = axis;
            }
            else
            { 
                var axis = _YAxisNumeric as NumericAxis;

                axis.ScientificNotation = ScientificNotation.None;
                axis.DrawMajorBands = true;
                axis.AutoRange = PlotterSettingsViewModel.AutoScale ? AutoRange.Always : AutoRange.Never;
                axis.AxisAlignment = PlotterSettingsViewModel.YAxisAlignment;
                if (axis.AxisAlignment == AxisAlignment.Left)
                {
                    PlotterSettingsViewModel.TglBtnLeftChecked = true;
                    PlotterSettingsViewModel.TglBtnRightChecked = false;
                }
                else
                {
                    PlotterSettingsViewModel.TglBtnLeftChecked = false;
                    PlotterSettingsViewModel.TglBtnRightChecked = true;
                }
                axis.DrawMinorTicks = false;
                axis.DrawLabels = true;
                axis.DrawMinorGridLines = true;
                if (!PlotterSettingsViewModel.AutoScale)
                {
                    axis.VisibleRange = new DoubleRange(PlotterSettingsViewModel.YRangeMin, PlotterSettingsViewModel.YRangeMax);
                }
                YAxis = axis;
            }

            YAxis.AxisTitle = PlotterSettingsViewModel.YAxisTitle;
        }

        #region BINDABLE PROPERTIES

        public string ChartFooter
        {
            get { return _ChartFooter; }
            set { _ChartFooter = value; }
        }

        public SydefenTextFormatData ForegroundTextFormat
        {
            get { return _ForegroundTextFormat; }
            set { _ForegroundTextFormat = value; OnPropertyChanged("ForegroundTextFormat"); }
        }
        public SydefenTextFormatData ChartTitleTextFormat
        {
            get { return _ChartTitleTextFormat; }
            set { _ChartTitleTextFormat = value; OnPropertyChanged("ChartTitleTextFormat"); }
        }
        public SydefenTextFormatData ChartFooterTextFormat
        {
            get { return _ChartFooterTextFormat; }
            set { _ChartFooterTextFormat = value; OnPropertyChanged("ChartFooterTextFormat"); }
        }
        public bool IsChartUpdated
        {
            get { return _IsChartUpdated; }
            set { _IsChartUpdated = value; OnPropertyChanged("IsChartUpdated"); }
        }

        /// <summary>
        /// These colour properties keep their value in the property bag and announce it; the
        /// Trigger methods further down write the same key again after assigning.
        /// </summary>
        public GraphicInfo ChartBackground
        {
            get { return (GraphicInfo)GetValue("ChartBackground"); }
            set { SetValue("ChartBackground", value); OnPropertyChanged("ChartBackground"); }
        }
        public GraphicInfo LegendBackground
        {
            get { return (GraphicInfo)GetValue("LegendBackground"); }
            set { SetValue("LegendBackground", value); OnPropertyChanged("LegendBackground"); }
        }
        public GraphicInfo GridLineColor
        {
            get { return (GraphicInfo)GetValue("GridLineColor"); }
            set { SetValue("GridLineColor", value); OnPropertyChanged("GridLineColor"); }
        }
        public GraphicInfo StripColor
        {
            get { return (GraphicInfo)GetValue("StripColor"); }
            set { SetValue("StripColor", value); OnPropertyChanged("StripColor"); }
        }
        public DateTimeSurrogate dateEditFrom
        {
            get { return (DateTimeSurrogate)GetValue("dateEditFrom"); }
            set { SetValue("dateEditFrom", value); OnPropertyChanged("dateEditFrom"); }
        }
        public DateTimeSurrogate dateEditTo
        {
            get { return (DateTimeSurrogate)GetValue("dateEditTo"); }
            set { SetValue("dateEditTo", value); OnPropertyChanged("dateEditTo"); }
        }
        #endregion BINDABLE PROPERTIES

        #region TRIGGER VALUE FROM CONFIGURATION MANAGER
        /// <summary>
        /// Lets the base class handle the value first, then routes the property name to the
        /// matching Trigger method, so view-model fields and PlotterSettingsViewModel follow the
        /// change. Names not listed are handled by the base alone. The result is always true,
        /// whatever the base returned, and ErrorMessage is only written by the base.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch (sInternalPropertyName)
            {
                case "ForegroundTextFormat":
                    TriggerForegroundTextFormat(Value);
                    break;
                case "ChartTitleTextFormat":
                    TriggerChartTitleTextFormat(Value);
                    break;
                case "ChartFooterTextFormat":
                    TriggerChartFooterTextFormat(Value);
                    break;
                case "ChartBackground":
                    TriggerChartBackground(Value);
                    break;
                case "LegendBackground":
                    TriggerLegendBackground(Value);
                    break;
                case "GridLineColor":
                    TriggerGridLineColor(Value);
                    break;
                case "StripColor":
                    TriggerStripColor(Value);
                    break;
                case "dateEditFrom":
                    TriggerStripColor(Value);
                    break;
                case "dateEditTo":
                    TriggerStripColor(Value);
                    break;
                case "IsChartUpdated":
                    TriggerIsChartUpdated(Value);
                    break;
                case "ChartThemeEnum":
                    TriggerChartTheme(Value);
                    break;
                case "Channels":
                    TriggerChannels(Value);
                    break;
                case "YRangeMax":
                    TriggerYRangeMax(Value);
                    break;
                case "YRangeMin":
                    TriggerYRangeMin(Value);
                    break;
                case "XWindowSize":
                    TriggerXWindowSize(Value);
                    break;
                case "CurveThickness":
                    TriggerCurveThickness(Value);
                    break;
                case "ChartTitle":
                    TriggerChartTitle(Value);
                    break;
                case "XAxisTitle":
                    TriggerXAxisTitle(Value);
                    break;
                case "YAxisTitle":
                    TriggerYAxisTitle(Value);
                    break;

            }

            ret = true;
            return (ret);
        }
        /// <summary>
        /// Accepts only a boxed double; anything else, including a boxed int, is ignored. The value
        /// goes to the property bag and the runtime settings, but the axis range only changes the
        /// next time SetYAxisProperties or ApplyPlotterSettings runs.
        /// </summary>
        private void TriggerYRangeMax(object Value)
        {
            try
            {
                if (Value is double)
                {
                    this.YRangeMax = (double)Value;
                    PlotterSettingsViewModel.YRangeMax = YRangeMax;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void TriggerYRangeMin(object Value)
        {
            try
            {
                if (Value is double)
                {
                    this.YRangeMin = (double)Value;
                    PlotterSettingsViewModel.YRangeMin = YRangeMin;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Only a boxed int is accepted. Existing X windows keep their length until
        /// ApplyPlotterSettings runs or SetXVisibleRange next moves the live window.
        /// </summary>
        private void TriggerXWindowSize(object Value)
        {
            try
            {
                if (Value is int)
                {
                    this.XWindowSize = (int)Value;
                    PlotterSettingsViewModel.XWindowSize = XWindowSize;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Stored only; the series take the new thickness at the next SetCurveThickness call.
        /// </summary>
        private void TriggerCurveThickness(object Value)
        {
            try
            {
                if (Value is int)
                {
                    this.CurveThickness = (int)Value;
                    PlotterSettingsViewModel.CurveThickness = CurveThickness;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Title changes go to the property bag and the runtime settings; the chart shows them once
        /// bindings or ApplyPlotterSettings pick them up.
        /// </summary>
        private void TriggerChartTitle(object Value)
        {
            try
            {
                if (Value is string)
                {
                    this.ChartTitle = (string)Value;
                    PlotterSettingsViewModel.ChartTitle = ChartTitle;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void TriggerXAxisTitle(object Value)
        {
            try
            {
                if (Value is string)
                {
                    this.XAxisTitle = (string)Value;
                    PlotterSettingsViewModel.XAxisTitle = XAxisTitle;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Unlike the other title triggers, this also writes the title to both current axes so it
        /// shows at once. YAxis and YDbAxis must be set; otherwise the exception is logged after
        /// the stored values were already updated.
        /// </summary>
        private void TriggerYAxisTitle(object Value)
        {
            try
            {
                if (Value is string)
                {
                    this.YAxisTitle = (string)Value;
                    PlotterSettingsViewModel.YAxisTitle = YAxisTitle;
                    YAxis.AxisTitle = PlotterSettingsViewModel.YAxisTitle;
                    YDbAxis.AxisTitle = PlotterSettingsViewModel.YAxisTitle;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Stores the value as a PlotterChannelList, which gives null for any other type, and
        /// rebuilds rows and series from it when a value was given.
        /// </summary>
        public void TriggerChannels(object Value)
        {
            try
            {
                Channels = Value as PlotterChannelList;
                if (Value != null)
                {
                    ImportChannels(Channels);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Maps channel name to unit; rebuilt by ImportChannels on every import.
        /// </summary>
        public Dictionary<string, string> ChannelUnitDict { get { return _ChannelUnitDict; } }

        /// <summary>
        /// Rebuilds all channel state from the list: clears the rows, both series collections and
        /// the unit map, then has PlotterChannelListTrimmer.Trim refill them using the current
        /// runtime settings. When GetPlotterChannelCollection returns null, nothing is cleared.
        /// Units are keyed by channel name with Dictionary.Add, so two channels sharing a name
        /// throw ArgumentException after the series were already built.
        /// </summary>
        private void ImportChannels(PlotterChannelList Channels)
        {
            var channelCollection = Channels.GetPlotterChannelCollection();
            if (channelCollection != null)
            {
                ChannelListView.Clear();
                SeriesViewModels.Clear();
                DbQuerySeriesViewModels.Clear();
                _ChannelUnitDict.Clear();
                PlotterChannelListTrimmer.Trim(channelCollection, ChannelListView, SeriesViewModels, DbQuerySeriesViewModels, this.PlotterSettingsViewModel, this);
                foreach (var item in Channels.Values)
                {
                    ChannelUnitDict.Add(item.Name, item.Unit);
                }
            }
        }

        public void TriggerChartTheme(object value)
        {
            try
            {

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException for a value of another type; that is logged and
        /// nothing is stored. The same pattern holds for the other format and colour triggers
        /// below.
        /// </summary>
        public void TriggerForegroundTextFormat(object Value)
        {
            try
            {
                this.ForegroundTextFormat = (SydefenTextFormatData)Value;
                this.SetValue("ForegroundTextFormat", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        public void TriggerChartTitleTextFormat(object Value)
        {
            try
            {
                this.ChartTitleTextFormat = (SydefenTextFormatData)Value;
                this.SetValue("ChartTitleTextFormat", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        public void TriggerChartFooterTextFormat(object Value)
        {
            try
            {
                this.ChartFooterTextFormat = (SydefenTextFormatData)Value;
                this.SetValue("ChartFooterTextFormat", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }      }
        public void TriggerChartBackground(object Value)
        {
            try
            {
               
                this.ChartBackground = (GraphicInfo)Value;
                this.SetValue("ChartBackground", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void TriggerLegendBackground(object Value)
        {
            try
            {
                LegendBackground = (GraphicInfo)Value;
                this.SetValue("LegendBackground", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void TriggerGridLineColor(object Value)
        {
            try
            {
                GridLineColor = (GraphicInfo)Value;
                this.SetValue("GridLineColor", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void TriggerStripColor(object Value)
        {
            try
            {
                StripColor = (GraphicInfo)Value;
                this.SetValue("StripColor", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Unboxing to bool throws for null or any non-bool value; the error is logged and the flag
        /// keeps its old value.
        /// </summary>
        public void TriggerIsChartUpdated(object Value)
        {
            try
            {
                IsChartUpdated = (bool)Value;
                this.SetValue("IsChartUpdated", Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion TRIGGER

        #endregion HERE STARTS THE FUN

        #region DataReceivedFromComponentModel
        /// <summary>
        /// Converts each packet in order; an empty input gives an empty list.
        /// </summary>
        private IList<PlotterChannel> GetChannelListFromPlotterChannelPacketList(List<PlotterChannelPacket> ChannelPacketList)
        {
            List<PlotterChannel> returnList = new List<PlotterChannel>();
            foreach (var item in ChannelPacketList)
            {
                returnList.Add(PlotterChannelConverter.GetPlotterChannel(item));
            }
            return returnList;
        }
        #endregion DataReceivedFromComponentModel
        /// <summary>
        /// Dispatches packets after the base handler. Live values are appended on the calling
        /// thread. Database results are rendered on a thread-pool task, so this method returns
        /// before rendering finishes. A refresh replaces the channel list, rebuilds rows and series
        /// and reloads the live chart. A clone packet replaces the channel list and marks this
        /// instance as a clone when CloneFrom is non-zero. Other packet types get no handling here.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value == null)
                    return;
                if (value is PlotterLiveDataTCDP)
                {
                    PlotterLiveDataTCDP Data = value as PlotterLiveDataTCDP;
                    DataReceivedSciChartForLive(Data);
                }
                else if (value is PlotterDbResultTCDP)
                {
                    // The task is not awaited; tasks from consecutive packets can overlap and are
                    // serialized only by _Lock inside RenderDataRecievedFromDb.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        RenderDataRecievedFromDb((PlotterDbResultTCDP)value);
                    });
                    
                }
                else if (value is PlotterRefreshTCDP)
                {
                    PlotterRefreshTCDP tcdp = value as PlotterRefreshTCDP;
                    // ImportChannels must run before RefreshLiveView, because it clears and
                    // recreates the series that the refresh then fills.
                    Channels = tcdp.Channels;
                    ImportChannels(Channels);
                    RefreshLiveView(tcdp);
                }
                else if (value is PlotterCloneChannelTCDP)
                {
                    Channels = (value as PlotterCloneChannelTCDP).Channels;
                    if (Channels.CloneFrom != 0)
                    {
                        // _IsClone is only ever set to true; a later packet with CloneFrom 0 does
                        // not reset it.
                        _IsClone = true;
                    }
                    ImportChannels(Channels);
                }



            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Anchors the DB window at the newest timestamp across all channels, with XWindowSize
        /// taken as seconds here. Example: newest point 12:00:00 and XWindowSize 60 give 11:59:00
        /// to 12:00:00. A non-empty list whose entries hold no points at all makes Max throw
        /// InvalidOperationException.
        /// </summary>
        private void SetDbChartProperties(List<PlotterChannelPoints> data)
        {
            if (data.Count > 0)
            {
                DateTime MaxDate = data.SelectMany(d => d.Points).Select(e => e.Time).Max();
                XDbChartVisibleRange = new DateRange(MaxDate.AddSeconds(-PlotterSettingsViewModel.XWindowSize), MaxDate);
            }

        }

        /// <summary>
        /// Appends one chunk of a database result to every DB series. A packet flagged IsFinished
        /// carries nothing to render: it re-enables GetDataEnable and returns. The first chunk
        /// disables GetDataEnable and clears each series before appending. The lock here is _Lock,
        /// separate from the _lock used by DataReceivedSciChartForLive, so live and DB updates do
        /// not wait for each other.
        /// </summary>
        private void RenderDataRecievedFromDb(PlotterDbResultTCDP Data)
        {
            lock (_Lock)
            {
                try
                {
                    if (Data.IsFinished)
                    {
                        GetDataEnable = true;
                        return;
                    }
                    if (Data.IsFirstChunk)
                    {
                        GetDataEnable = false;
                    }
                    for (int j = 0; j < DbQuerySeriesViewModels.Count; j++)
                    {
                        var DataSeries = DbQuerySeriesViewModels[j].DataSeries as IXyDataSeries<DateTime, double>;
                        if (Data.IsFirstChunk)
                        {
                            DataSeries.Clear();
                        }
                        if (Data.QueryResult.Count > 0)
                        {
                            // Each record is an object[] read as [0] channel or group Guid, [2]
                            // timestamp and [3] raw double; a series takes the records whose [0]
                            // string equals its Tag.
                            var xValues = Data.QueryResult
                            .Where(@record => ((object[])@record)[0].ToString() == DataSeries.Tag?.ToString())
                            .Select(@record => (DateTime)((object[])@record)[2]);

                            // Y values are scaled by the Factor of the row whose ChannelOrGroupID
                            // equals [0]. Example: raw 250 with Factor 0.1 plots 25. Both queries
                            // are lazy and filter QueryResult in the same order, so Append
                            // evaluates them and pairs x and y by position.
                            var yValues = Data.QueryResult
                                               .Where(@record => ((object[])@record)[0].ToString() == DataSeries.Tag?.ToString())
                                                .Select(@record => new { record = @record, firstOrDefault = ChannelListView.FirstOrDefault(x => x.ChannelOrGroupID == (Guid)((object[])@record)[0]) })
                                                .Select(c => (double)((object[])c.record)[3] * c.firstOrDefault.Factor);

                            DataSeries.Append(xValues, yValues);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString()); ;
                }
            }
        }
        /// <summary>
        /// Appends one live value to the series whose Tag equals the channel ID string, then moves
        /// the X window when tracking. On every packet, each series above MaxDataValue points first
        /// loses its oldest NumberOfValuesToDelete points. Example: a series at 1,000,001 points
        /// drops to 900,001. A value whose channel has no series is not stored.
        /// </summary>
        public void DataReceivedSciChartForLive(SydefenDataPacket value)
        {
            var Data = value as PlotterLiveDataTCDP;
            if (Data == null)
                return;
            lock (_lock)
            {
                for (int i = 0; i < SeriesViewModels.Count; i++)
                {
                    var DataSeries = SeriesViewModels[i].DataSeries as IXyDataSeries<DateTime, double>;
                    if (DataSeries.Count > MaxDataValue)
                    {
                        DataSeries.RemoveRange(0, NumberOfValuesToDelete);
                    }
                    if (DataSeries.Tag.ToString() == Data.ChannelID.ToString())
                    {
                        DataSeries.Append(Data.TimeStamp, Data.Value);
                    }
                }           
            }
            if (IsTracking)
            {
                SetXVisibleRange(Data.TimeStamp);
            }
        }

        /// <summary>
        /// XWindowSize is applied as minutes through AddMinutes. With no window yet, the window
        /// ends at dt. Otherwise it only moves when dt passes Max, and then it centres on dt.
        /// Example: XWindowSize 60 and a value at 10:00 beyond the current Max give 09:30 to 10:30;
        /// later values up to 10:30 leave it alone.
        /// </summary>
        private void SetXVisibleRange(DateTime dt)
        {
            double TimeSpanSeconds = (double)this.PlotterSettingsViewModel.XWindowSize;

            if (XVisibleRange == null)
            {
                XVisibleRange = new DateRange(dt.AddMinutes(-TimeSpanSeconds), dt);
            }
            else
            {
                if (dt > XVisibleRange.Max)
                {
                    XVisibleRange = new DateRange(dt.AddMinutes(-TimeSpanSeconds / 2), dt.AddMinutes(TimeSpanSeconds / 2));
                }
            }
        }

        /// <summary>
        /// Compares against every other row by reference, so the row being edited does not clash
        /// with its own current colour.
        /// </summary>
        public bool IsDuplicateChannelColor(PlotterChannelViewModel currentRow,Color value)
        {
           return ChannelListView.Any(x => x != currentRow && x.ChannelColor == value);
        }
        public void RefreshLiveView(PlotterRefreshTCDP tcdp)
        {
            try
            {
                RefreshSciChart(SeriesViewModels, tcdp.PlotterChannelPointList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Reloads every live series from the refresh points, matching ChannelId strings against
        /// Tag. Each series is cleared even when the packet has no points for it. AutoRange is
        /// forced to Always during the reload and the saved mode is restored at the end. The X
        /// window then starts at the earliest time of the first entry and spans XWindowSize
        /// minutes, read from the component property. A first entry without points makes Min throw,
        /// which RefreshLiveView logs.
        /// </summary>
        private void RefreshSciChart(ObservableCollection<IRenderableSeriesViewModel> SeriesViewModelList, List<PlotterChannelPoints> PlotterChannelPointList)
        {
            var autorange = YAxis.AutoRange;
            YAxis.AutoRange = AutoRange.Always;
            for (int j = 0; j < SeriesViewModelList.Count; j++)
            {
                var dataseries = SeriesViewModelList[j].DataSeries as IXyDataSeries<DateTime, double>;
                dataseries.Clear();

                if (PlotterChannelPointList.Any(x => x.ChannelId.ToString() == dataseries.Tag.ToString()))
                {
                    var xValues = PlotterChannelPointList.Where(record => record.ChannelId.ToString() == dataseries.Tag.ToString())
                        .SelectMany(record => record.Points, (record, PlottPoint) => PlottPoint.Time).ToList();


                    var yValues = PlotterChannelPointList.Where(record => record.ChannelId.ToString() == dataseries.Tag.ToString())
                                                         .SelectMany(record => record.Points, (record, PlottPoint) => PlottPoint.Value);
                    dataseries.Append(xValues, yValues);
                }
            }
            if (PlotterChannelPointList.Any())
            {
                var max = PlotterChannelPointList[0].Points.Max(x => x.Time);
                var min = PlotterChannelPointList[0].Points.Min(x => x.Time);
                YAxis.AutoRange = AutoRange.Always;
                XVisibleRange = new DateRange(min, min.AddMinutes(XWindowSize));
            }
            YAxis.AutoRange = autorange;
        }

        /// <summary>
        /// Matches by Tag, whereas HandleUpdateChannels matches by SeriesName. If the live lookup
        /// throws, the DB series is left unchanged.
        /// </summary>
        public void ToggleChannelVisibility(Guid ChannelID, bool value)
        {
            try
            {
                SeriesViewModels.First(x => x.DataSeries.Tag.ToString() == ChannelID.ToString()).IsVisible = value;
                DbQuerySeriesViewModels.First(y => y.DataSeries.Tag.ToString() == ChannelID.ToString()).IsVisible = value;
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString()); ;
            }
        }

        /// <summary>
        /// The manager is keyed by solution ID and component ID and initialized before use;
        /// LoadSettingsFromClientSlnConfig reads ConfigFile only after this.
        /// </summary>
        private void InitPlotterSettingsManager()
        {
            _PlotterSettingsManager = new PlotterSettingsManager(GetSolutionID(), ID);
            _PlotterSettingsManager.Initialize();
        }

        #region VM_Members
        private ObservableCollection<IRenderableSeriesViewModel> _SeriesViewModels;
        private ObservableCollection<IRenderableSeriesViewModel> _DbQuerySeriesViewModels;
        private double _ToolTipTemplateFontSize;
        /// <summary>
        /// Axis currently shown on the live chart; SetYAxisProperties points it at either _YAxisLog
        /// or _YAxisNumeric.
        /// </summary>
        private IAxis _YAxis;
        private IAxis _YAxisLog;
        private IAxis _YAxisNumeric;
        private IAxis _YDbAxisLog;
        private IAxis _YDbAxisNumeric;
        /// <summary>
        /// Axis currently shown on the DB chart; SetDbYAxisProperties points it at either
        /// _YDbAxisLog or _YDbAxisNumeric.
        /// </summary>
        private IAxis _YDbAxis;
        private DateRange _xVisibleRange;
        private DoubleRange _yVisibleRange;
        private DateRange _xDbChartVisibleRange;
        private DoubleRange _yDbChartVisibleRange;

        private bool _RubberBandXyZoomModifierIsEnabled;
        private bool _DragModifierIsEnabled;
        private bool _IsTracking;
        private string _ChartTitle;
        private bool _GetDataEnable;
        private bool _GetExportDataEnable;

        private bool _IsBusy;
        /// <summary>
        /// Static, so it is shared by all instances of this view model.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary = null;

        PlotterRunTimeSettingsViewModel _PlotterSettingsViewModel = null;
        PlotterSettings _PlotterConfigSettings = null;
        private ObservableCollection<PlotterChannelViewModel> _ChannelListView = null;

        bool _DiagrammTypeLineIsActive = false;

        private bool _ChannelPanelVisibility;
        private bool _DBChannelPanelVisibility;

        /// <summary>
        /// Holds a query time span and a channel ID list. The field initializer creates an empty
        /// list, which the constructor replaces with the list passed in.
        /// </summary>
        internal class ExportParameter
        {
            public ExportParameter(DateTime dtFrom, DateTime dtTo, List<string> ChannelIdList)
            {
                From = dtFrom;
                To = dtTo;
                this.ChannelIdList = ChannelIdList;
            }
            public DateTime From { get; set; }
            public DateTime To { get; set; }
            public List<string> ChannelIdList = new List<string>();
        }
        private string _ChartFooter;
        private SydefenTextFormatData _ForegroundTextFormat;
        private SydefenTextFormatData _ChartTitleTextFormat;
        private SydefenTextFormatData _ChartFooterTextFormat;
        private bool _IsChartUpdated;
        private Dictionary<string, string> _ChannelUnitDict = new Dictionary<string, string>();
        private bool _IsClone = false;

        /// <summary>
        /// Guards DB chunk rendering in RenderDataRecievedFromDb.
        /// </summary>
        private object _Lock = new object();
        private PlotterSettingsManager _PlotterSettingsManager;


        /// <summary>
        /// Once a live series holds more than this many points, its oldest NumberOfValuesToDelete
        /// points are removed, so trimming happens in steps of 100,000 rather than on every packet.
        /// </summary>
        private int MaxDataValue = 1000000;
        private int NumberOfValuesToDelete = 100000;


        /// <summary>
        /// Guards live appends in DataReceivedSciChartForLive; a different object from _Lock.
        /// </summary>
        private object _lock = new object();

        #endregion VM_Members

    }
}
