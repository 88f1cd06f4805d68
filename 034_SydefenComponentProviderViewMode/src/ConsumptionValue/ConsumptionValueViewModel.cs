/*
 * Drives a SciChart consumption chart. It holds a tree of group and channel nodes, one series
 * wrapper per node, the axes and the mouse modifiers. It mirrors display choices into a
 * ConsumptionSettingsVm, which a client loads in TurnOn and saves in Dispose. Data arrives in two
 * steps through DataReceivedFromComponentModel: a ConsumptionValueDataPacket's channels are
 * filtered by user, built into the tree and given series, then Reload sends a
 * ConsumptionValueCommandPacket, and the answering ConsumptionValuePointsDataPacket is padded,
 * ranged and loaded into the series. IsPendingData is true from that command until data arrives,
 * and the lookup lists are lazily loaded and cached.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Rights;
using Sydefen.Components.Resources;
using Sydefen.Editor.WpfControls;
using Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils;
using Sydefen.Utils.WpfUtils;
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ConsumptionValue;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    /// <summary>
    /// Lifecycle enters through the base overrides below: InitStaticProperties, AfterLoad,
    /// ApplyUserRights, TurnOn, Dispose, and the command and data receipt hooks.
    /// </summary>
    public class ConsumptionValueViewModel: SydefenVisibleComponentViewModel, IConsumptionValueViewModel
    {
        /// <summary>
        /// Reloads with the current selection through Reload(false).
        /// </summary>
        [Obsolete]
        private readonly DelegateCommand<Object> _ReloadCommand;
        [Obsolete]
        private readonly DelegateCommand<Object> _ConfigureCommand;
        /// <summary>
        /// Bound to channel check boxes; its argument must be an object array holding a display
        /// name and a bool?, as read by ChannelSelectedChange(object).
        /// </summary>
        [Obsolete]
        public readonly DelegateCommand<Object> ChannelSelectedChangeCommand;

        /// <summary>
        /// Non-null exactly while data is pending; IsPendingData derives its value from this field
        /// and creates or disposes it.
        /// </summary>
        private BusyCursorHelper _BusyCursorHelper;

        /// <summary>
        /// Channel list as last received and user-filtered, kept so ApplyUserRights can rebuild the
        /// tree without a new packet.
        /// </summary>
        private IEnumerable<ConsumptionValueChannel> _OriginChannels;
        private DataSourceInfo _SelectedDataSourceInfo;
        /// <summary>
        /// Changing the data source re-evaluates which preset still matches, writes the chart type
        /// into the settings, marks the preset Unknown when none matches, and asks the model for
        /// data. The value must not be null, since its ChartType is read. Code that must avoid this
        /// reload writes _SelectedDataSourceInfo directly, as SelectPeriodPreset and
        /// ApplyChartSettings do.
        /// </summary>
        public DataSourceInfo SelectedDataSourceInfo
        {
            get
            {
                return _SelectedDataSourceInfo;
            }
            set
            {
                _SelectedDataSourceInfo = value;
                RaisePropertyChanged(() => IsDailyChartType);
                RaisePropertyChanged(() => SelectedDataSourceInfo);
                RaisePropertyChanged(() => this.SelectedPeriodPreset);

                ChartSettingsViewModel.SelectedDataSourceInfo = _SelectedDataSourceInfo.ChartType;

                if (this.SelectedPeriodPreset == null) ChartSettingsViewModel.SelectedPeriodPresetType = ConsumptionValuePeriodPresetType.Unknown;

                this.Reload(false);
            }
        }

        private IEnumerable<DataSourceInfo> _DataSourceInfos;


        private GroupViewModel _RootViewModel;
        /// <summary>
        /// Root of the node tree; ReloadChannels replaces the backing field directly and raises the
        /// RootViewModel notification itself.
        /// </summary>
        public GroupViewModel RootViewModel 
        { 
            get { return _RootViewModel; } 
            set {
                this._RootViewModel = value;
                this.OnPropertyChanged("RootViewModels");
            }
        }

        /// <summary>
        /// Starts empty, so the tree starts unfiltered.
        /// </summary>
        private string currentCriteria = string.Empty;

        /// <summary>
        /// Only a changed value runs ApplyFilter, so setting the same text twice does not filter
        /// again.
        /// </summary>
        public string CurrentCriteria
        {
            get { return this.currentCriteria; }
            set
            {
                if (value == this.currentCriteria)
                    return;
                this.currentCriteria = value;
                this.OnPropertyChanged("CurrentCriteria");
                this.ApplyFilter();
            }
        }

        /// <summary>
        /// Null or empty criteria shows every node. Otherwise the root is pushed onto a stack, each
        /// top-level node applies the text with that same stack, and the root is popped after the
        /// loop, leaving the stack empty again.
        /// </summary>
        private void ApplyFilter()
        {
            var value = CurrentCriteria;
            if (string.IsNullOrEmpty(value))
            {
                this.ShowAll();
                return;
            }

            Stack<BaseNodeViewModel> visibleNodes = new Stack<BaseNodeViewModel>();
            visibleNodes.Push(RootViewModel);
            foreach (BaseNodeViewModel childAnalysisViewModel in this.RootViewModel.Nodes)
            {
                childAnalysisViewModel.ApplyCriteria(value, visibleNodes);
            }

            visibleNodes.Pop();
        }
        /// <summary>
        /// Resets visibility on each top-level node; what happens below them is up to the node view
        /// models.
        /// </summary>
        private void ShowAll()
        {
            foreach (BaseNodeViewModel childAnalysisViewModel in this.RootViewModel.Nodes)
            {
                childAnalysisViewModel.ShowAll();
            }
        }

        /// <summary>
        /// All three series kinds start visible; InitChartAndSeriesSettings and ApplyChartSettings
        /// set them again through the properties.
        /// </summary>
        private bool _IsAmountSeriesVisible = true;
        private bool _IsCostSeriesVisible = true;
        private bool _IsTrendSeriesVisible = true;

        /// <summary>
        /// Amount and cost are toggled as opposites here: false leaves amount hidden and cost
        /// visible, true shows amount and hides cost. Only the amount flag goes into
        /// ChartSettingsViewModel; the cost field and its notification are updated by hand, so the
        /// IsCostSeriesVisible setter and its settings write do not run.
        /// </summary>
        public bool IsAmountSeriesVisible
        {
            get { return _IsAmountSeriesVisible; }
            set
            {
                _IsAmountSeriesVisible = value;
                OnPropertyChanged("IsAmountSeriesVisible");

                ChartSettingsViewModel.IsAmountSeriesVisible = value;

                this.SetAmountSeriesVisibility(_IsAmountSeriesVisible);

                this.SetCostSeriesVisibility(!_IsAmountSeriesVisible);
                _IsCostSeriesVisible = !_IsAmountSeriesVisible;

                RaisePropertyChanged("IsCostSeriesVisible");
            }

        }
        /// <summary>
        /// Unlike the amount setter, this changes only cost series and leaves the amount flag as it
        /// is.
        /// </summary>
        public bool IsCostSeriesVisible
        {
            get { return _IsCostSeriesVisible; }
            set
            {
                _IsCostSeriesVisible = value;
                OnPropertyChanged("IsCostSeriesVisible");

                ChartSettingsViewModel.IsCostSeriesVisible = value;
                
                this.SetCostSeriesVisibility(_IsCostSeriesVisible);
            }
        }
        /// <summary>
        /// Trend visibility does not affect amount or cost.
        /// </summary>
        public bool IsTrendSeriesVisible
        {
            get { return _IsTrendSeriesVisible; }
            set
            {
                _IsTrendSeriesVisible = value;
                OnPropertyChanged("IsTrendSeriesVisible");

                ChartSettingsViewModel.IsTrendSeriesVisible = value;
                
                this.SetTrendSeriesVisibility(_IsTrendSeriesVisible);
            }
        }

        /// <summary>
        /// Localized labels filled by the Set...SeriesVisibility helpers from resource keys; they
        /// stay empty until the first visibility change.
        /// </summary>
        private string _AmountSeriesOnOff = string.Empty;
        private string _CostSeriesOnOff = string.Empty;
        private string _TrendSeriesOnOff = string.Empty;

        public string AmountSeriesOnOff { get { return _AmountSeriesOnOff; } set { _AmountSeriesOnOff = value; OnPropertyChanged("AmountSeriesOnOff"); } }
        public string CostSeriesOnOff { get { return _CostSeriesOnOff; } set { _CostSeriesOnOff = value; OnPropertyChanged("CostSeriesOnOff"); } }
        public string TrendSeriesOnOff { get { return _TrendSeriesOnOff; } set { _TrendSeriesOnOff = value; OnPropertyChanged("TrendSeriesOnOff"); } }

        /// <summary>
        /// No backing field: the value lives in ChartSettingsViewModel, so it is saved with the
        /// settings and follows the object when TurnOn replaces it.
        /// </summary>
        public double ToolTipFontSize
        {
            get { return ChartSettingsViewModel.ToolTipFontSize; }
            set
            {
                ChartSettingsViewModel.ToolTipFontSize = value;
                OnPropertyChanged("ToolTipFontSize");
            }
        }

        /// <summary>
        /// Also stored only in the settings, like ToolTipFontSize.
        /// </summary>
        public string ChartTitle
        {
            get
            {
                return ChartSettingsViewModel.ChartTitle;
            }
            set
            {
                ChartSettingsViewModel.ChartTitle = value;
                RaisePropertyChanged(() => ChartTitle);
            }
        }

        /// <summary>
        /// Stroke thicknesses live in the per-kind series settings and are pushed to every existing
        /// series wrapper; no property change is raised.
        /// </summary>
        public int AmountRenderSeriesStrokeThickness
        {
            get { return this._ChartSettingsViewModel.AmountSeriesSettings.StrokeThickness; }
            set
            {
                this._ChartSettingsViewModel.AmountSeriesSettings.StrokeThickness = value;
                this.SetRenderSeriesStrokeThickness(SeriesDataType.Amount, value);
            }
        }

        public int CostRenderSeriesStrokeThickness
        {
            get { return this._ChartSettingsViewModel.CostSeriesSettings.StrokeThickness; }
            set
            {
                this._ChartSettingsViewModel.CostSeriesSettings.StrokeThickness = value;
                this.SetRenderSeriesStrokeThickness(SeriesDataType.Cost, value);
            }
        }

        public int TrendRenderSeriesStrokeThickness
        {
            get { return this._ChartSettingsViewModel.TrendSeriesSettings.StrokeThickness; }
            set
            {
                this._ChartSettingsViewModel.TrendSeriesSettings.StrokeThickness = value;
                this.SetRenderSeriesStrokeThickness(SeriesDataType.Trend, value);
            }
        }

        /// <summary>
        /// Panel visibility flags are copied into the settings so they are saved with them.
        /// </summary>
        private bool _ChannelPanelVisibility = true;
        public bool ChannelPanelVisibility
        {
            get
            {
                return _ChannelPanelVisibility;
            }
            set
            {
                _ChannelPanelVisibility = value;
                ChartSettingsViewModel.ChannelPanelVisibility = _ChannelPanelVisibility;
                OnPropertyChanged("ChannelPanelVisibility");
            }
        }

        private bool _ChartSettingsPanelVisibility;
        public bool ChartSettingsPanelVisibility
        {
            get { return _ChartSettingsPanelVisibility; }
            set
            {
                _ChartSettingsPanelVisibility = value;
                this.ChartSettingsViewModel.ChartSettingsPanelVisibility = _ChartSettingsPanelVisibility;
                OnPropertyChanged("ChartSettingsPanelVisibility");
            }
        }

        /// <summary>
        /// Applies one thickness to the given series kind on each wrapper currently in
        /// ConsumptionSeriesViewModels; wrappers created later by CreateDataSeries are not touched
        /// here.
        /// </summary>
        private void SetRenderSeriesStrokeThickness(SeriesDataType SeriesType, int Thickness)
        {
            foreach (var s in this.ConsumptionSeriesViewModels)
                s.SetRenderSeriesStrokeThickness(SeriesType, Thickness);
        }
        private ConsumptionSettingsVm _ChartSettingsViewModel = new ConsumptionSettingsVm();      // Chart-Einstellungen Rechtsklick im Chart
        /// <summary>
        /// TurnOn replaces this with the saved settings; many properties here read from it live, so
        /// a replacement changes their values without individual notifications.
        /// </summary>
        public ConsumptionSettingsVm ChartSettingsViewModel
        {
            get { return _ChartSettingsViewModel; }
            set
            {
                _ChartSettingsViewModel = value;
                this.OnPropertyChanged("ChartSettingsViewModel");
            }
        }
        [Obsolete]
        public ICommand ReloadCommand
        {
            get
            {
                return _ReloadCommand;
            }
        }
		[Obsolete]
        public ICommand ConfigureCommand
        {
            get
            {
                return _ConfigureCommand;
            }
        }

        /// <summary>
        /// Derived, not stored. It returns the first preset whose chart type equals the selected
        /// data source's and whose dates fit. Because &amp;&amp; binds before ||, a Day preset
        /// needs only a matching StartDate, while any preset fits when both StartDate and
        /// FinishDate match. It returns null when nothing fits, and callers treat null as
        /// ConsumptionValuePeriodPresetType.Unknown.
        /// </summary>
        public PresetCommand SelectedPeriodPreset
        {
            get
            {
                var item = this.PeriodPresets.FirstOrDefault(x => x.ChartType == this.SelectedDataSourceInfo.ChartType &&
                                                                (x.ChartType == ConsumptionValueChartType.Day && x.StartDate == this.StartDate || x.StartDate == this.StartDate && x.FinishDate == this.FinishDate));
                return item;
            }
            // A null value only raises the notification. A preset rewrites the dates and data
            // source through SelectPeriodPreset, which reloads, and its type is stored in the
            // settings afterwards.
            set
            {
                if (value != null)
                {
                    this.SelectPeriodPreset(value.StartDate, value.FinishDate, value.ChartType);
                    ChartSettingsViewModel.SelectedPeriodPresetType = value.PresetType;
                }

                RaisePropertyChanged(() => SelectedPeriodPreset);
            }
        }

        /// <summary>
        /// Cached preset list; GetDateIntervalFromPresetType replaces it and the language handler
        /// clears it.
        /// </summary>
        private IEnumerable<PresetCommand> _PeriodPresets;
        public IEnumerable<PresetCommand> PeriodPresets
        {
            get
            {
                if (this._PeriodPresets == null)
                    this._PeriodPresets = PresetCommand.Load();

                return this._PeriodPresets;
            }
        }

        /// <summary>
        /// The field starts as a new ChartThemesItemSource, so the getter's lookup by the settings
        /// theme only runs while the field is null, and First throws if no theme matches. The
        /// setter writes the theme into the settings and needs a non-null value.
        /// </summary>
        private ChartThemesItemSource _SelectedChartTheme = new ChartThemesItemSource();
        public ChartThemesItemSource SelectedChartTheme
        {
            get
            {
                if (this._SelectedChartTheme == null)
                    this._SelectedChartTheme = this.ChartThemes.First(x => x.ChartTheme == this.ChartSettingsViewModel.ChartTheme);

                return this._SelectedChartTheme;
            }
            set
            {
                this._SelectedChartTheme = value;
                this.ChartSettingsViewModel.ChartTheme = this._SelectedChartTheme.ChartTheme;
                RaisePropertyChanged(() => SelectedChartTheme);
            }
        }

        /// <summary>
        /// Plain index with no change notification, set in ApplyChartSettings to the position of
        /// the settings theme in ChartThemes.
        /// </summary>
        public int SelectedChartThemeIndex { get; set; }

        private IEnumerable<ChartThemesItemSource> _ChartThemes;
        public IEnumerable<ChartThemesItemSource> ChartThemes
        {
            get
            {
                if (this._ChartThemes == null)
                    this._ChartThemes = ChartThemesItemSource.Load();

                return this._ChartThemes;
            }
        }

        /// <summary>
        /// Writes the backing fields instead of the setters, so neither StartDate's truncation nor
        /// SelectedDataSourceInfo's reload runs; the dates keep any time part. Notifications are
        /// raised by hand and Reload runs once at the end. First throws if no data source has the
        /// preset's chart type.
        /// </summary>
        private void SelectPeriodPreset(DateTime startDate, DateTime finishDate, ConsumptionValueChartType chartType)
        {
            this._StartDate = startDate;
            this._FinishDate = finishDate;
            this._SelectedDataSourceInfo = this.DataSourceInfos.First(x => x.ChartType == chartType);

            RaisePropertyChanged(() => StartDate);
            RaisePropertyChanged(() => FinishDate);
            RaisePropertyChanged(() => SelectedDataSourceInfo);

            Reload(false);
        }

        /// <summary>
        /// Reads the backing field; the SelectedDataSourceInfo setter raises its notification.
        /// </summary>
        public bool IsDailyChartType
        {
            get
            {
                return this._SelectedDataSourceInfo.ChartType == ConsumptionValueChartType.Day;
            }
        }

        /// <summary>
        /// Lazily loaded render-style choices; each Selected*ChartTypeInfo getter looks up its
        /// value here by render series type.
        /// </summary>
        private IEnumerable<ChartTypeInfo> _ChartTypeInfos;
        public IEnumerable<ChartTypeInfo> ChartTypeInfos
        {
            get
            {
                if (this._ChartTypeInfos == null)
                    this._ChartTypeInfos = ChartTypeInfo.Load();

                return this._ChartTypeInfos;
            }
        }

        private ChartTypeInfo _SelectedAmountChartTypeInfo;
        /// <summary>
        /// The getter ignores the backing field and finds the ChartTypeInfo whose render type
        /// equals the amount settings, so it follows the settings even after TurnOn replaces them,
        /// and returns null when none matches. The setter records the choice, writes it into the
        /// settings and restyles every amount series.
        /// </summary>
        public ChartTypeInfo SelectedAmountChartTypeInfo
        {
            get
            {
                return ChartTypeInfos.FirstOrDefault(x => x.ChartRenderSeriesType == ChartSettingsViewModel.AmountSeriesSettings.RenderSeriesType);
            }
            set
            {
                this._SelectedAmountChartTypeInfo = value;
                this.ChartSettingsViewModel.AmountSeriesSettings.RenderSeriesType = this._SelectedAmountChartTypeInfo.ChartRenderSeriesType;

                this.ChangeAmountChartStyle(this._SelectedAmountChartTypeInfo);
            }
        }
        /// <summary>
        /// Like the other index properties, set only by ApplyChartSettings and never raised.
        /// </summary>
        public int SelectedAmountChartTypeInfoIndex { get; set; }

        private ChartTypeInfo _SelectedCostChartTypeInfo;
        public ChartTypeInfo SelectedCostChartTypeInfo
        {
            get
            {
                return ChartTypeInfos.FirstOrDefault(x => x.ChartRenderSeriesType == ChartSettingsViewModel.CostSeriesSettings.RenderSeriesType);
            }
            set
            {
                this._SelectedCostChartTypeInfo = value;
                this.ChartSettingsViewModel.CostSeriesSettings.RenderSeriesType = this._SelectedCostChartTypeInfo.ChartRenderSeriesType;

                this.ChangeCostChartStyle(this._SelectedCostChartTypeInfo);
            }
        }
        public int SelectedCostChartTypeInfoIndex { get; set; }

        private ChartTypeInfo _SelectedTrendChartTypeInfo;
        /// <summary>
        /// This setter only records the render type in the settings; unlike amount and cost, no
        /// series are restyled here.
        /// </summary>
        public ChartTypeInfo SelectedTrendChartTypeInfo
        {
            get
            {
                return ChartTypeInfos.FirstOrDefault(x => x.ChartRenderSeriesType == ChartSettingsViewModel.TrendSeriesSettings.RenderSeriesType);
            }
            set
            {
                this._SelectedTrendChartTypeInfo = value;
                this.ChartSettingsViewModel.TrendSeriesSettings.RenderSeriesType = this._SelectedTrendChartTypeInfo.ChartRenderSeriesType;
            }
        }

        /// <summary>
        /// Lazily loaded; the language handler clears the cache so the next read loads it in the
        /// new language.
        /// </summary>
        public IEnumerable<DataSourceInfo> DataSourceInfos
        {
            get
            {
                if (this._DataSourceInfos == null)
                    this._DataSourceInfos = DataSourceInfo.Load();

                return this._DataSourceInfos;
            }
        }

        /// <summary>
        /// Series handed to the chart: one amount series per node and a cost series for non-text
        /// channels. CreateDataSeries rebuilds it, and the style helpers patch it in place.
        /// </summary>
        private ObservableCollection<IRenderableSeriesViewModel> _SeriesViewModels = new ObservableCollection<IRenderableSeriesViewModel>();
        public ObservableCollection<IRenderableSeriesViewModel> SeriesViewModels
        {
            get { return _SeriesViewModels; }
            set
            {
                this._SeriesViewModels = value;
                this.OnPropertyChanged("SeriesViewModels");
            }
        }

        /// <summary>
        /// Holds the amount and cost Y axes once InitChartAndSeriesSettings adds them.
        /// </summary>
        private AxisCollection _YAxisCol = new AxisCollection();
        public AxisCollection YAxisCol
        {
            get
            {
                return this._YAxisCol;
            }
            set
            {
                this._YAxisCol = value;
                this.OnPropertyChanged("YAxisCol");
            }
        }

        /// <summary>
        /// Auto-ranges once; after that each points packet sets the visible range. "g" is the .NET
        /// general short date and time format for the cursor text.
        /// </summary>
        private IAxis _XAxis = new DateTimeAxis() { AutoRange = AutoRange.Once, CursorTextFormatting = "g" };
        public IAxis XAxis
        {
            get
            {
                return this._XAxis;
            }
            set
            {
                this._XAxis = value;
                this.OnPropertyChanged("XAxis");
            }
        }

        /// <summary>
        /// The Ids "Amount" and "Cost" are what the Y drag modifiers use as AxisId. Amount sits on
        /// the left and cost on the right, and both re-range on every data change.
        /// </summary>
        private IAxis _YAmountAxis = new NumericAxis() { Id = "Amount", AutoRange = AutoRange.Always, AxisAlignment = AxisAlignment.Left };
        public IAxis YAmountAxis
        {
            get
            {
                return this._YAmountAxis;
            }
            set
            {
                this._YAmountAxis = value;
                this.OnPropertyChanged("YAmountAxis");
            }
        }

        private IAxis _YCostAxis = new NumericAxis() { Id = "Cost", AutoRange = AutoRange.Always, AxisAlignment = AxisAlignment.Right };
        public IAxis YCostAxis
        {
            get
            {
                return this._YCostAxis;
            }
            set
            {
                this._YCostAxis = value;
                this.OnPropertyChanged("YCostAxis");
            }
        }

        /// <summary>
        /// Filled once in InitChartAndSeriesSettings with the six modifier instances that exist
        /// then; assigning a new modifier through a property later does not put it into this group.
        /// </summary>
        private ModifierGroup _ChartModifierGroup = new ModifierGroup();
        public ModifierGroup ChartModifierGroup
        {
            get
            {
                return this._ChartModifierGroup;
            }
            set
            {
                this._ChartModifierGroup = value;
                this.OnPropertyChanged("ChartModifierGroup");
            }
        }

        /// <summary>
        /// Shows the tooltip and a vertical line for all visible series on mouse over; ShowCursor
        /// switches it on and off.
        /// </summary>
        private RolloverModifier _RollOverModAmount = new RolloverModifier()
        {
            IsEnabled = true,
            ShowAxisLabels = true,
            SourceMode = SourceMode.AllVisibleSeries,
            DrawVerticalLine = true,
            ShowTooltipOn = ShowTooltipOptions.MouseOver
        };
        public RolloverModifier RollOverModAmount
        {
            get
            {
                return this._RollOverModAmount;
            }
            set
            {
                this._RollOverModAmount = value;
                this.OnPropertyChanged("RollOverModAmount");
            }
        }

        /// <summary>
        /// Left-button drag on the X axis scales it; ZoomPanMod also runs on the left button, and
        /// ReceiveHandledEvents lets these modifiers see events another modifier already handled.
        /// </summary>
        private XAxisDragModifier _XAxisDragMod = new XAxisDragModifier()
        {
            IsEnabled = true,
            DragMode = AxisDragModes.Scale,
            ExecuteOn = ExecuteOn.MouseLeftButton,
            ReceiveHandledEvents = true
        };
        public XAxisDragModifier XAxisDragMod
        {
            get
            {
                return this._XAxisDragMod;
            }
            set
            {
                this._XAxisDragMod = value;
                this.OnPropertyChanged("XAxisDragMod");
            }
        }

        /// <summary>
        /// AxisId ties each Y drag modifier to the axis with the same Id.
        /// </summary>
        private YAxisDragModifier _YAmountAxisDragMod = new YAxisDragModifier()
        {
            AxisId = "Amount",
            IsEnabled = true,
            DragMode = AxisDragModes.Scale,
            ReceiveHandledEvents = true
        };
        public YAxisDragModifier YAmountAxisDragMod
        {
            get
            {
                return this._YAmountAxisDragMod;
            }
            set
            {
                this._YAmountAxisDragMod = value;
                this.OnPropertyChanged("YAmountAxisDragModifier");
            }
        }

        private YAxisDragModifier _YCostAxisDragMod = new YAxisDragModifier()
        {
            AxisId = "Cost",
            IsEnabled = true,
            DragMode = AxisDragModes.Scale,
            ReceiveHandledEvents = true
        };
        public YAxisDragModifier YCostAxisDragMod
        {
            get
            {
                return this._YCostAxisDragMod;
            }
            set
            {
                this._YCostAxisDragMod = value;
                this.OnPropertyChanged("YCostAxisDragMod");
            }
        }

        private ZoomPanModifier _ZoomPanMod = new ZoomPanModifier()
        {
            IsEnabled = true,
            ExecuteOn = ExecuteOn.MouseLeftButton,
            ReceiveHandledEvents = true,
            XyDirection = XyDirection.XYDirection
        };
        public ZoomPanModifier ZoomPanMod
        {
            get
            {
                return this._ZoomPanMod;
            }
            set
            {
                this._ZoomPanMod = value;
                this.OnPropertyChanged("ZoomPanMod");
            }
        }

        /// <summary>
        /// A double click zooms to the data extents.
        /// </summary>
        private ZoomExtentsModifier _ZoomExtendsMod = new ZoomExtentsModifier()
        {
            IsEnabled = true,
            ExecuteOn = ExecuteOn.MouseDoubleClick
        };
        public ZoomExtentsModifier ZoomExtendsMod
        {
            get
            {
                return this._ZoomExtendsMod;
            }
            set
            {
                this._ZoomExtendsMod = value;
                this.OnPropertyChanged("ZoomExtendsMod");
            }
        }

        /// <summary>
        /// The setter raises no notification; ApplyChartSettings raises it after restoring the
        /// value.
        /// </summary>
        public bool ShowCursor
        {
            get
            {
                return ChartSettingsViewModel.ShowCursor;
            }
            set
            {
                this.RollOverModAmount.IsEnabled = value;
                ChartSettingsViewModel.ShowCursor = value;
            }
        }

        /// <summary>
        /// Axis titles are written to the axis and copied into the axis settings; the getter reads
        /// the axis, not the settings.
        /// </summary>
        public string XAxisTitle
        {
            get
            {
                return ((IAxisCore)this.XAxis).AxisTitle;
            }
            set
            {
                ((IAxisCore)this.XAxis).AxisTitle = value;
                ChartSettingsViewModel.XAxisControl.AxisTitle = value;
                RaisePropertyChanged(() => XAxisTitle);
            }
        }
        public string YAmountAxisTitle
        {
            get
            {
                return ((IAxisCore)this.YAmountAxis).AxisTitle;
            }
            set
            {
                ((IAxisCore)this.YAmountAxis).AxisTitle = value;
                ChartSettingsViewModel.YAmountAxisControl.AxisTitle = value;
                RaisePropertyChanged(() => YAmountAxisTitle);
            }
        }
        public string YCostAxisTitle
        {
            get
            {
                return ((IAxisCore)this.YCostAxis).AxisTitle;
            }
            set
            {
                ((IAxisCore)this.YCostAxis).AxisTitle = value;
                ChartSettingsViewModel.YCostAxisControl.AxisTitle = value;
                RaisePropertyChanged(() => YCostAxisTitle);
            }
        }

        /// <summary>
        /// Casts XAxis to DateTimeAxis, so assigning another axis type to XAxis makes this property
        /// throw InvalidCastException.
        /// </summary>
        public bool XAxisDrawMajorBands
        {
            get { return ((DateTimeAxis)this.XAxis).DrawMajorBands; }
            set
            {
                ((DateTimeAxis)this.XAxis).DrawMajorBands = value;
                ChartSettingsViewModel.XAxisControl.DrawMajorBands = value;
            }
        }
        public bool XAxisDrawMajorGridLines
        {
            get { return ((IAxisCore)this.XAxis).DrawMajorGridLines; }
            set
            {
                ((IAxisCore)this.XAxis).DrawMajorGridLines = value;
                ChartSettingsViewModel.XAxisControl.DrawMajorGridLines = value;
            }
        }
        public bool XAxisDrawMinorGridLines
        {
            get { return ((IAxisCore)this.XAxis).DrawMinorGridLines; }
            set
            {
                ((IAxisCore)this.XAxis).DrawMinorGridLines = value;
                ChartSettingsViewModel.XAxisControl.DrawMinorGridLines = value;
            }
        }

        /// <summary>
        /// Each Y-axis drawing option first makes its own axis primary and the other one secondary.
        /// In SciChart grid lines and bands are drawn for the primary axis, so toggling a cost
        /// option moves them to the cost axis. The NumericAxis cast requires the axis to stay
        /// numeric.
        /// </summary>
        public bool YAmountAxisDrawMajorBands
        {
            get { return ((NumericAxis)this.YAmountAxis).DrawMajorBands; }
            set
            {
                YAmountAxis.IsPrimaryAxis = true;
                YCostAxis.IsPrimaryAxis = false;
                ((NumericAxis)this.YAmountAxis).DrawMajorBands = value;
                ChartSettingsViewModel.YAmountAxisControl.DrawMajorBands = value;
            }
        }
        public bool YAmountAxisDrawMajorGridLines
        {
            get { return ((IAxisCore)this.YAmountAxis).DrawMajorGridLines; }
            set
            {
                YAmountAxis.IsPrimaryAxis = true;
                YCostAxis.IsPrimaryAxis = false;
                ((IAxisCore)this.YAmountAxis).DrawMajorGridLines = value;
                ChartSettingsViewModel.YAmountAxisControl.DrawMajorGridLines = value;
            }
        }
        public bool YAmountAxisDrawMinorGridLines
        {
            get { return ((IAxisCore)this.YAmountAxis).DrawMinorGridLines; }
            set
            {
                YAmountAxis.IsPrimaryAxis = true;
                YCostAxis.IsPrimaryAxis = false;
                ((IAxisCore)this.YAmountAxis).DrawMinorGridLines = value;
                ChartSettingsViewModel.YAmountAxisControl.DrawMinorGridLines = value;
            }
        }
        /// <summary>
        /// Cost counterparts: these make the cost axis primary before changing it.
        /// </summary>
        public bool YCostAxisDrawMajorBands
        {
            get { return ((NumericAxis)this.YCostAxis).DrawMajorBands; }
            set
            {
                YAmountAxis.IsPrimaryAxis = false;
                YCostAxis.IsPrimaryAxis = true;
                ((NumericAxis)this.YCostAxis).DrawMajorBands = value;
                ChartSettingsViewModel.YCostAxisControl.DrawMajorBands = value;
            }
        }
        public bool YCostAxisDrawMajorGridLines
        {
            get { return ((IAxisCore)this.YCostAxis).DrawMajorGridLines; }
            set
            {
                YAmountAxis.IsPrimaryAxis = false;
                YCostAxis.IsPrimaryAxis = true;
                ((IAxisCore)this.YCostAxis).DrawMajorGridLines = value;
                ChartSettingsViewModel.YCostAxisControl.DrawMajorGridLines = value;
            }
        }
        public bool YCostAxisDrawMinorGridLines
        {
            get { return ((IAxisCore)this.YCostAxis).DrawMinorGridLines; }
            set
            {
                YAmountAxis.IsPrimaryAxis = false;
                YCostAxis.IsPrimaryAxis = true;
                ((IAxisCore)this.YCostAxis).DrawMinorGridLines = value;
                ChartSettingsViewModel.YCostAxisControl.DrawMinorGridLines = value;
                // Only this setter raises a notification, and it does so for YCostAxis itself
                // rather than for the changed option.
                RaisePropertyChanged(() => YCostAxis);
            }
        }

        private DateTime _StartDate;
        /// <summary>
        /// Stores only the date part, but the change check compares the full incoming value, so a
        /// value with a time part on the same day still passes and is written again. A new start
        /// re-evaluates the matching preset and marks the settings Unknown when none matches. No
        /// reload is triggered here.
        /// </summary>
        public DateTime StartDate
        {
            get { return this._StartDate; }
            set
            {
                if (this._StartDate != value)
                {
                    this._StartDate = value.Date;

                    RaisePropertyChanged(() => StartDate);
                    RaisePropertyChanged(() => this.SelectedPeriodPreset);

                    ChartSettingsViewModel.StartDate = this._StartDate;

                    if (this.SelectedPeriodPreset == null) ChartSettingsViewModel.SelectedPeriodPresetType = ConsumptionValuePeriodPresetType.Unknown;
                }
            }
        }

        private DateTime _FinishDate;
        /// <summary>
        /// Like StartDate it keeps only the date and reloads nothing, but it does not reset the
        /// settings preset type when no preset matches.
        /// </summary>
        public DateTime FinishDate
        {
            get { return this._FinishDate; }
            set
            {
                if (this._FinishDate != value)
                {
                    this._FinishDate = value.Date;

                    ChartSettingsViewModel.FinishDate = this._FinishDate;

                    RaisePropertyChanged(() => FinishDate);
                    RaisePropertyChanged(() => this.SelectedPeriodPreset);
                }
            }
        }

        /// <summary>
        /// Setting true creates a BusyCursorHelper and setting false disposes it. A value equal to
        /// the current state does nothing, so the repeated false calls after data arrives have no
        /// effect.
        /// </summary>
        public bool IsPendingData
        {
            get
            {
                return this._BusyCursorHelper != null;
            }
            set
            {
                if ((this._BusyCursorHelper != null) != value)
                {
                    if (value == true)
                        this._BusyCursorHelper = new BusyCursorHelper();
                    else
                    {
                        this._BusyCursorHelper.Dispose();
                        this._BusyCursorHelper = null;
                    }
                    RaisePropertyChanged(() => IsPendingData);
                }
            }

        }
        /// <summary>
        /// Last non-null group colours from a ConsumptionValueDataPacket; a packet without colours
        /// keeps the previous list.
        /// </summary>
        private List<GroupChannelColor> GroupColors = new List<GroupChannelColor>();
		/// <summary>
		/// Sets defaults before any settings load: the first data source, the first chart type for
		/// all three series kinds, and today as both start and finish. First throws if
		/// DataSourceInfo.Load or ChartTypeInfo.Load returns an empty list.
		/// </summary>
		[Obsolete]
        public ConsumptionValueViewModel()
        {
            this._ReloadCommand = new DelegateCommand<Object>((s) => { this.Reload(false); });
            this._ConfigureCommand = new DelegateCommand<Object>((s) => { this.ConfigureChannel(); });
            
            this.ChannelSelectedChangeCommand = new DelegateCommand<Object>(this.ChannelSelectedChange);
            
            this._SelectedDataSourceInfo = this.DataSourceInfos.First();
            this._SelectedAmountChartTypeInfo = this.ChartTypeInfos.First();
            this._SelectedCostChartTypeInfo = this.ChartTypeInfos.First();
            this._SelectedTrendChartTypeInfo = this.ChartTypeInfos.First();

            this._FinishDate = this._StartDate = DateTime.Now.Date;

        }

        /// <summary>
        /// Expects an object array whose first item is the channel display name and whose second is
        /// a bool?; a first item that is not a string ends the call. A null flag stores false in
        /// the channel settings but leaves the series visible. First throws
        /// InvalidOperationException when no series has that display name, and this overload has no
        /// catch.
        /// </summary>
        private void ChannelSelectedChange(object CheckBoxData)
        {
            var obj = ((object[])CheckBoxData)[0];
            var channelName = obj as string;
            var isSelected = ((object[])CheckBoxData)[1] as bool?;

            if (channelName == null)
                return;

            var chanelSetting = this.ChartSettingsViewModel.ChannelConfigurations.FirstOrDefault(x => x.ChannelName == channelName);
            if (chanelSetting != null)
                chanelSetting.IsSelected = isSelected != null ? isSelected.Value : false;

            var seriesViewModel = this.ConsumptionSeriesViewModels.First(v => v.Channel.DisplayName == channelName);

            seriesViewModel.IsVisible = isSelected == null || isSelected.Value;
        }

        /// <summary>
        /// Runs the upload on the thread pool; failures are logged with DebugError and the task
        /// still completes normally.
        /// </summary>
        public Task HandleChannelDataImportAsync(string FileName, ConsumptionValueStorageChannel Channel)
        {
            return Task.Run(() =>
            {
                try
                {
                    LayerCommunicationFacade.Singleton.UploadFileToServer(this.ID, Channel.ChannelID, FileName);
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            });
        }
        /// <summary>
        /// Blocking variant; failures are logged with SimpleTrace.Error and swallowed, so the
        /// caller gets no failure signal.
        /// </summary>
        public void HandleChannelDataImport(string FileName, ConsumptionValueStorageChannel Channel)
        {
            try
            {
                LayerCommunicationFacade.Singleton.UploadFileToServer(this.ID, Channel.ChannelID, FileName);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds the ChartViewType property and sets the rights flags. InitializeConsumptionValue
        /// then loads translations, subscribes to language changes and builds the axes and
        /// modifiers.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this.AddProperty("ChartViewType", typeof(int), (UInt16)0, 0);
            this.SetRightsActivationFlags();

            this.InitializeConsumptionValue();
        }

        /// <summary>
        /// The rights flags are applied again after loading, so whatever the load wrote to
        /// ActivationFlags is replaced.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            this.SetRightsActivationFlags();
        }

        /// <summary>
        /// Combines the two flag values with a bitwise OR into one byte.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            this.Rights.ActivationFlags = (byte)ActivationFlags.Administrable | (byte)ActivationFlags.Controllable;
        }

        /// <summary>
        /// On a client, rebuilds the channel tree from the stored channels and colours when rights
        /// change; the series list is not recreated here.
        /// </summary>
        public override void ApplyUserRights()
        {
            base.ApplyUserRights();

            if (AppFunctions.IsClient())
                this.ReloadChannels(_OriginChannels, GroupColors);
        }

        /// <summary>
        /// A trigger-reload packet fetches data again with the current selection. An import
        /// response shows a short localized message, clears the busy flag of an open editor, and
        /// reloads only on success.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            if (value is ConsumptionValueTriggerReloadCommandPacket)
            {
                this.Reload(true);
            }
            else
            {
                if (value is ConsumptionChannelDataImportResponseCommandPacket)
                {
                    var importResponse = (ConsumptionChannelDataImportResponseCommandPacket)value;
                    var channelName = importResponse.ChannelName;

                    var msg = importResponse.Succeed
                                ? string.Format(ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "DATAIMPORT_SUCCEED_MESSAGE"), channelName)
                                : string.Format(ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "DATAIMPORT_FAILED_MESSAGE"), channelName);

                    // The splash is shown and closed on the receiving thread with a 200 ms pause
                    // between, blocking that thread for that time.
                    MessageSplashScreen.Message = msg;
                    DXSplashScreen.Show<MessageSplashScreen>(WindowStartupLocation.CenterScreen, (SplashScreenOwner)null, SplashScreenClosingMode.Default);
                    Thread.Sleep(200);
                    DXSplashScreen.Close();

                    // dialog is non-null only while ConfigureChannel's editor is open, so the busy
                    // flag is cleared only for an open editor.
                    if (dialog != null)
                    {
                        (dialog.DataContext as ConsumptionValueEditorViewModel).IsBusy = false;
                    }

                    if (importResponse.Succeed)
                        Reload(true);
                }
            }
        }
        /// <summary>
        /// Open channel editor, or null when none is shown.
        /// </summary>
        private DXDialog dialog;

        /// <summary>
        /// A channel packet rebuilds everything in order: filter the channels, build the tree,
        /// colour the groups, create the series, then request points. A points packet goes to
        /// HandleDataPacketRecievedFromComponent. Any exception is logged, and IsPendingData is
        /// cleared in every case so the busy state ends.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value is ConsumptionValueDataPacket)
                {
                    if (((ConsumptionValueDataPacket)value).GroupColors != null)
                        GroupColors = ((ConsumptionValueDataPacket)value).GroupColors;

                    // Only clients without full access are filtered. The login names Gast and
                    // Benutzer are mapped to Guest and Controller before filtering. An empty name,
                    // or an administrator as checked case-insensitively by
                    // IsLoggedUserAdministrator, sees all channels.
                    if (AppFunctions.IsClient() && !HasFullAccess())
                    {
                        var userInfo = GetLoggedInUserInfo();
                        var user = userInfo.Name == "Gast" ? "Guest" : userInfo.Name;
                        user = user == "Benutzer" ? "Controller" : user;

                        if (!String.IsNullOrWhiteSpace(userInfo.Name) && !IsLoggedUserAdministrator(userInfo.Name))
                        {
                            this._OriginChannels = this.FilterChannelsBySelectedUsers(
                                  ((ConsumptionValueDataPacket)value).Channels, user);
                        }
                        else
                        {
                            this._OriginChannels = ((ConsumptionValueDataPacket)value).Channels;
                        }
                    }
                    else
                    {
                        this._OriginChannels = ((ConsumptionValueDataPacket)value).Channels;
                    }
                    // ReloadChannels must come before SetGroupColors and CreateDataSeries, which
                    // both walk the new tree; Reload then requests points for the new channels.
                    this.ReloadChannels(this._OriginChannels, GroupColors);

                    this.SetGroupColors();
                    this.CreateDataSeries();
                    this.Reload(false);

                }
                else if (value is ConsumptionValuePointsDataPacket)
                {
                    this.HandleDataPacketRecievedFromComponent(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("ConsumptionValueViewModel: Failed to receive data from model: {0}", ex.Message));
            }
            this.IsPendingData = false;
        }

        /// <summary>
        /// Keeps the channels whose SelectedUsers has a selected entry for the user. Guest also
        /// matches entries named Gast, and Controller matches Benutzer. Any other user must match
        /// exactly and case-sensitively, e.g. user "ops" keeps no channel that lists only "Ops".
        /// With no match the result is an empty list.
        /// </summary>
        private IEnumerable<ConsumptionValueChannel> FilterChannelsBySelectedUsers(IEnumerable<ConsumptionValueChannel> Channels,
                                                                                   string CurrentUser)
        {
            List<ConsumptionValueChannel> filteredChannels = new List<ConsumptionValueChannel>();
            if (CurrentUser == "Guest")
            {
                filteredChannels = Channels.Where((ConsumptionValueChannel channel) =>
                {
                    return channel.SelectedUsers.Any(x => x.Selected && (x.UserName == "Guest" || x.UserName == "Gast"));
                }).ToList();
            }
            else if (CurrentUser == "Controller")
            {
                filteredChannels = Channels.Where((ConsumptionValueChannel channel) =>
                {
                    return channel.SelectedUsers.Any(x => x.Selected && (x.UserName == "Controller" || x.UserName == "Benutzer"));
                }).ToList();
            }
            else
            {
                filteredChannels = Channels.Where((ConsumptionValueChannel channel) =>
                {
                    return channel.SelectedUsers.Any(x => x.Selected && x.UserName == CurrentUser);
                }).ToList();
            }

            return filteredChannels;
        }
        /// <summary>
        /// Matches each group node's Path against the colour entries' Name; groups without an entry
        /// keep their current colour, and channel nodes are not touched.
        /// </summary>
        private void SetGroupColors()
        {
            foreach (GroupViewModel item in this.RootViewModel.GetDescendants().OfType<GroupViewModel>())
            {
                var groupChannelColor = this.GroupColors.OfType<GroupChannelColor>().FirstOrDefault(
                    x => x.Name == item.Path);

                if (groupChannelColor != null)
                    item.Color = groupChannelColor.GroupColor;
            }
        }

        /// <summary>
        /// One wrapper per tree node, in tree order; the visibility, style and thickness helpers
        /// iterate it.
        /// </summary>
        private ConsumptionSeriesViewModelList _ConsumptionSeriesViewModels = new ConsumptionSeriesViewModelList();
        public ConsumptionSeriesViewModelList ConsumptionSeriesViewModels
        {
            get
            {
                return this._ConsumptionSeriesViewModels;
            }
        }

        /// <summary>
        /// Rebuilds both series lists from scratch for every descendant of the root, groups
        /// included. Amount series are always added to the chart, cost series only for channels
        /// whose value type is not Text, so groups have no cost series on the chart. Hidden amount
        /// or cost flags are applied again afterwards so the new wrappers follow the current
        /// toggles.
        /// </summary>
        private void CreateDataSeries()
        {
            this.SeriesViewModels.Clear();
            this.ConsumptionSeriesViewModels.Clear();

            foreach (var nodeViewModel in this._RootViewModel.GetDescendants())
            {
                var channelSeries = new ConsumptionSeriesViewModel(nodeViewModel, this.ChartSettingsViewModel);
                this.SeriesViewModels.Add(channelSeries.AmountChartSeries);

                if (nodeViewModel is ChannelViewModel)
                {
                    if (((ChannelViewModel)nodeViewModel).Channel.ValueType != ConsumptionValueType.Text)
                        this.SeriesViewModels.Add(channelSeries.CostChartSeries);
                }

                this.ConsumptionSeriesViewModels.Add(channelSeries);
            }

            if (this.IsCostSeriesVisible == false)
                this.SetCostSeriesVisibility(false);

            if (this.IsAmountSeriesVisible == false)
                this.SetAmountSeriesVisibility(false);
        }

        /// <summary>
        /// Clears all series, then fixes the X range from the time stamps of the first channel in
        /// the packet. A known preset decides by preset type, otherwise the chart type decides. An
        /// empty packet dictionary makes First throw; the catch logs it after the series have
        /// already been cleared.
        /// </summary>
        private void HandleDataPacketRecievedFromComponent(SydefenDataPacket value)
        {
            DateRange dtRange = null;
            try
            {
                ConsumptionValuePointsDataPacket ChannelValuesDataPacket = value as ConsumptionValuePointsDataPacket;
                if (ChannelValuesDataPacket != null)
                {
                    var valuePointsPacket = ChannelValuesDataPacket;

                    this.ClearAllDataSeries();

                    var timeStamps = valuePointsPacket.ChannelsDataPoints.Values.First()
                                                      .Select(ts => { return ts.TimeStamp; });
                    var timeStampsArray = timeStamps as DateTime[] ?? timeStamps.ToArray();
                    if (timeStampsArray.Any())
                    {
                        // Day, week and month presets are based on the earliest time stamp only,
                        // while summary chart types span from the earliest to the latest one; year
                        // presets get no padding. A chart type not listed here leaves dtRange
                        // null.
                        switch (this.SelectedPeriodPreset != null ? this.SelectedPeriodPreset.PresetType : ConsumptionValuePeriodPresetType.Unknown)
                        {
                            case ConsumptionValuePeriodPresetType.ActualDay:
                            case ConsumptionValuePeriodPresetType.PreviousDay:
                                // A day runs from 15 minutes before its start to 15 minutes after
                                // its end, so points at the day's edges stay inside the view.
                                dtRange = new DateRange(DateTimeExtensions.StartOfDay(timeStampsArray.Min()).AddMinutes(-15), DateTimeExtensions.EndOfDay(timeStampsArray.Min()).AddMinutes(15));
                                break;
                            case ConsumptionValuePeriodPresetType.ActualWeek:
                            case ConsumptionValuePeriodPresetType.PreviousWeek:
                                // For example, with the earliest stamp on a Wednesday the range
                                // runs from the Sunday before that week's Monday (StartOfWeek
                                // minus one day) to one day after EndOfWeek.
                                dtRange = new DateRange(DateTimeExtensions.StartOfWeek(timeStampsArray.Min(), DayOfWeek.Monday).AddDays(-1), DateTimeExtensions.EndOfWeek(timeStampsArray.Min()).AddDays(1));
                                break;
                            case ConsumptionValuePeriodPresetType.ActualMonth:
                            case ConsumptionValuePeriodPresetType.PreviousMonth:
                                dtRange = new DateRange(DateTimeExtensions.StartOfMonth(timeStampsArray.Min()).AddDays(-1), DateTimeExtensions.EndOfMonth(timeStampsArray.Min()).AddDays(1));
                                break;
                            case ConsumptionValuePeriodPresetType.ActualYear:
                            case ConsumptionValuePeriodPresetType.PreviousYear:
                                dtRange = new DateRange(DateTimeExtensions.StartOfYear(timeStampsArray.Min()), DateTimeExtensions.EndOfYear(timeStampsArray.Min()));
                                break;
                            case ConsumptionValuePeriodPresetType.Unknown:
                                switch (this.SelectedDataSourceInfo.ChartType)
                                {
                                    case ConsumptionValueChartType.Day:
                                        dtRange = new DateRange(DateTimeExtensions.StartOfDay(timeStampsArray.Min()).AddMinutes(-15), DateTimeExtensions.EndOfDay(timeStampsArray.Min()).AddMinutes(15));
                                        break;
                                    case ConsumptionValueChartType.DailySummary:
                                        dtRange = new DateRange(DateTimeExtensions.StartOfDay(timeStampsArray.Min()).AddDays(-1), DateTimeExtensions.EndOfDay(timeStampsArray.Max()).AddDays(1));
                                        break;
                                    case ConsumptionValueChartType.MonthlySummary:
                                    case ConsumptionValueChartType.YearlySummary:
                                        // From the day before the first month of data starts to
                                        // the day after the last month of data ends.
                                        dtRange = new DateRange(DateTimeExtensions.StartOfMonth(timeStampsArray.Min()).AddDays(-1), DateTimeExtensions.EndOfMonth(timeStampsArray.Max()).AddDays(1));
                                        break;
                                    case ConsumptionValueChartType.WeeklySummary:
                                    case ConsumptionValueChartType.SeasonalSummary:
                                        dtRange = new DateRange(DateTimeExtensions.StartOfWeek(timeStampsArray.Min(), DayOfWeek.Monday).AddDays(-1), DateTimeExtensions.EndOfWeek(timeStampsArray.Max()).AddDays(1));
                                        break;
                                    case ConsumptionValueChartType.FlexibleSummary:
                                    case ConsumptionValueChartType.YearlyOverView:
                                        dtRange = new DateRange(DateTimeExtensions.StartOfYear(timeStampsArray.Min()).AddDays(-1), DateTimeExtensions.EndOfYear(timeStampsArray.Max()).AddDays(1));
                                        break;
                                }
                                break;
                        }

                        // With no time stamps this is skipped and dtRange stays null.
                        this.XAxis.VisibleRange = dtRange;
                    }
                    // The patch runs once per top-level node over the same dictionary; after the
                    // first pass every missing date has a filler, so later passes add nothing.
                    foreach (var nodeViewModel in _RootViewModel.Nodes)
                    {
                        this.PatchChannelDataPointLists(((ConsumptionValuePointsDataPacket)value).ChannelsDataPoints, dtRange);
                        nodeViewModel.GetDataFromPacket(valuePointsPacket.ChannelsDataPoints, this.ConsumptionSeriesViewModels);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            IsPendingData = false;
        }

        /// <summary>
        /// For each list, steps from the range start to its end, every 15 minutes on Day charts and
        /// every day otherwise. It appends a point with the two other constructor arguments set to
        /// -1 when no point shares the step's calendar date. Time of day is ignored, so a date gets
        /// at most one filler, at its first step, e.g. 23:45 of the day before a day preset's
        /// range. Fillers are appended, not sorted in. A null range makes dtRange.Min throw, which
        /// is logged.
        /// </summary>
        private void PatchChannelDataPointLists(Dictionary<string, List<ConsumptionValueDataPoint>> ChannelDataPointListDict, DateRange dtRange)
        {
            try
            {
                // dtTmp is reset to the start of the range for each list.
                foreach (List<ConsumptionValueDataPoint> plst in ChannelDataPointListDict.Values)
                {
                    DateTime dtTmp = dtRange.Min;
                    while (dtTmp <= dtRange.Max)
                    {
                        var dp = plst.OfType<ConsumptionValueDataPoint>().FirstOrDefault(x => x.TimeStamp.Date == dtTmp.Date);
                        if (dp == null)
                        {
                            plst.Add(new ConsumptionValueDataPoint(dtTmp, -1, -1));
                        }

                        if (this.SelectedDataSourceInfo.ChartType == ConsumptionValueChartType.Day)
                        {
                            dtTmp = dtTmp.AddMinutes(15);
                        }
                        else
                        {
                            dtTmp = dtTmp.AddDays(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Looks up the name case-insensitively among the project's users; an unknown name is not
        /// an administrator.
        /// </summary>
        private bool IsLoggedUserAdministrator(string userName)
        {
            UserManagerInfo controlUsers = ComponentModelFacade.Singleton.GetUserInfos(this.ID.ToProjID());
            EiSUser user = controlUsers.Users.FirstOrDefault(x => String.Equals(userName, x.Name, StringComparison.InvariantCultureIgnoreCase));

            return user != null && UserManagerDef.IsUserTheAdmin(user);
        }

        /// <summary>
        /// Builds a fresh tree and restores each node's selection from ChannelConfigurations by
        /// display name. A node with no entry starts selected and gets a new entry, marked as group
        /// or channel by its node type. Because matching uses the display name, two nodes with the
        /// same name share one entry.
        /// </summary>
        private void ReloadChannels(IEnumerable<ConsumptionValueChannel> channels, List<GroupChannelColor> GroupColors)
        {
            _RootViewModel = new GroupViewModel(channels);
            foreach (var selectedChannel in _RootViewModel.GetDescendants())
            {
                var chanelSetting = this.ChartSettingsViewModel.ChannelConfigurations.FirstOrDefault(x => x.ChannelName == selectedChannel.DisplayName);
                if (chanelSetting != null)
                {
                    selectedChannel.Selected = chanelSetting.IsSelected;

                    if (chanelSetting.IsGroupChannel)
                        continue;
                }
                else
                {
                    selectedChannel.Selected = true;
                    if (selectedChannel is GroupViewModel)
                        this.ChartSettingsViewModel.ChannelConfigurations.Add(
                            new ChannelSettings() { ChannelName = selectedChannel.DisplayName, GroupColor = selectedChannel.NodeColor, IsGroupChannel = true, IsSelected = true });
                    else
                        this.ChartSettingsViewModel.ChannelConfigurations.Add(
                            new ChannelSettings() { ChannelName = selectedChannel.DisplayName, GroupColor = selectedChannel.NodeColor, IsGroupChannel = false, IsSelected = true });
                }
            }
            RaisePropertyChanged(() => RootViewModel);
        }

        /// <summary>
        /// Returns early until the tree exists. With a known preset, the interval is recomputed
        /// from the current time, so a preset always means the present period. Otherwise the stored
        /// dates are snapped to the chart type and written back. Failures are logged, not rethrown.
        /// </summary>
        private void Reload(bool bTriggeredBySp)
        {
            if (this._RootViewModel == null)
                return;

            try
            {
                ConsumptionValueCommandPacket cmdPacket = null;

                var channelVm = this._RootViewModel.GetDescendants().OfType<ChannelViewModel>();
                // A tree with only groups, or no data source, sends nothing and leaves
                // IsPendingData unchanged.
                if (channelVm.Any() && this.SelectedDataSourceInfo != null)
                {
                    var _selectedPeriodType = this.SelectedPeriodPreset != null ? this.SelectedPeriodPreset.PresetType : ConsumptionValuePeriodPresetType.Unknown;
                    if (_selectedPeriodType != ConsumptionValuePeriodPresetType.Unknown)
                    {
                        DateTime starDate, finDate;
                        this.GetDateIntervalFromPresetType(out starDate, out finDate, this.SelectedPeriodPreset.PresetType);

                        cmdPacket = new ConsumptionValueCommandPacket(this.ID)
                        {
                            StartDate = starDate,
                            FinishDate = finDate,
                            ChartType = this.SelectedDataSourceInfo.ChartType,
                            Channels = channelVm.Select(x => x.ChannelID).ToList()
                        };
                    }
                    else
                    {
                        var start = this.StartDate;
                        var fin = this.FinishDate;
                        PatchStartEndDate(ref start, ref fin, this.SelectedDataSourceInfo.ChartType);
                        // Writing through the setters drops the time part. For example,
                        // DailySummary with different start and finish days sends both days at
                        // 00:00, because the FinishDate setter truncates EndOfDay's result; with
                        // equal days the finish becomes 00:00 of the next day.
                        this.StartDate = start;
                        this.FinishDate = fin;

                        cmdPacket = new ConsumptionValueCommandPacket(this.ID)
                        {
                            StartDate = this.StartDate,
                            FinishDate = this.FinishDate,
                            ChartType = this.SelectedDataSourceInfo.ChartType,
                            Channels = channelVm.Select(x => x.ChannelID).ToList()
                        };
                    }

                    // Set just before sending; DataReceivedFromComponentModel and
                    // HandleDataPacketRecievedFromComponent clear it when an answer arrives.
                    this.IsPendingData = true;

                    LayerCommunicationFacade.Singleton.SendCommandToModel(cmdPacket);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("ConsumptionValueViewModel: Failed to send command to model. {0}", ex.Message));
            }
        }

        /// <summary>
        /// Derives the interval from DateTime.Now, not from StartDate or FinishDate. Day presets
        /// run from midnight to the next midnight, and weeks start on Monday. Month and year
        /// presets end at EndOfMonth or EndOfYear of the start, and ActualYear adds one day past
        /// the year's end, which PreviousYear does not. An unlisted type leaves both values at the
        /// current time.
        /// </summary>
        private void GetDateIntervalFromPresetType(out DateTime StartDate, out DateTime FinishDate, ConsumptionValuePeriodPresetType PeriodPresetType)
        {
            StartDate = DateTime.Now;
            FinishDate = DateTime.Now;

            // Replaces the cached preset list, so SelectedPeriodPreset is matched against a fresh
            // load afterwards.
            _PeriodPresets = PresetCommand.Load();

            switch (PeriodPresetType)
            {
                case ConsumptionValuePeriodPresetType.ActualDay:
                    StartDate = DateTimeExtensions.StartOfDay(DateTime.Now);
                    FinishDate = DateTimeExtensions.StartOfDay(DateTime.Now.AddDays(1));
                    break;
                case ConsumptionValuePeriodPresetType.PreviousDay:
                    StartDate = DateTimeExtensions.StartOfDay(DateTime.Now.AddDays(-1));
                    FinishDate = DateTimeExtensions.StartOfDay(DateTime.Now);
                    break;
                case ConsumptionValuePeriodPresetType.ActualWeek:
                    StartDate = DateTimeExtensions.StartOfWeek(DateTime.Now, DayOfWeek.Monday);
                    FinishDate = DateTimeExtensions.EndOfWeek(DateTime.Now);
                    break;
                case ConsumptionValuePeriodPresetType.PreviousWeek:
                    StartDate = DateTimeExtensions.StartOfWeek(DateTime.Now.AddDays(-7), DayOfWeek.Monday);
                    FinishDate = DateTimeExtensions.EndOfWeek(DateTime.Now.AddDays(-7));
                    break;
                case ConsumptionValuePeriodPresetType.ActualMonth:
                    StartDate = DateTimeExtensions.StartOfMonth(DateTime.Now);
                    FinishDate = DateTimeExtensions.EndOfMonth(StartDate);
                    break;
                case ConsumptionValuePeriodPresetType.PreviousMonth:
                    StartDate = DateTimeExtensions.StartOfMonth(DateTime.Now.AddMonths(-1));
                    FinishDate = DateTimeExtensions.EndOfMonth(StartDate);
                    break;
                case ConsumptionValuePeriodPresetType.ActualYear:
                    StartDate = DateTimeExtensions.StartOfYear(DateTime.Now);
                    FinishDate = DateTimeExtensions.EndOfYear(StartDate).AddDays(1);
                    break;
                case ConsumptionValuePeriodPresetType.PreviousYear:
                    StartDate = DateTimeExtensions.StartOfYear(DateTime.Now.AddYears(-1));
                    FinishDate = DateTimeExtensions.EndOfYear(StartDate);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Switches the translator to the thread's culture, lower-cased, and reloads the resource
        /// cache for the editor; finally restores the previous culture code. The editor receives
        /// the current channels as storage channels and, on a client only, this view model. A
        /// confirmed dialog sends the edited channels to the model as a ConsumptionValueDataPacket.
        /// dialog is cleared either way, so import responses stop touching it.
        /// </summary>
        private void ConfigureChannel()
        {
            var languageBackup = TranslatorDictionary.CurrentCultureCode;
            TranslatorDictionary.CurrentCultureCode = Thread.CurrentThread.CurrentCulture.Name.ToLower();
            ResourceCache.Instance.Reload();
            try
            {
                ConsumptionValueStorageChannelList ChannelList = new ConsumptionValueStorageChannelList();
                foreach (var channelVm in this._RootViewModel.GetDescendants().OfType<ChannelViewModel>())
                {
                    ChannelList.AddCandidate(channelVm.Channel.CreateConsumptionValueStorageChannel());
                }
                dialog = new ConsumptionValueEditor();
                if (AppFunctions.IsClient())
                {
                    dialog.DataContext = new ConsumptionValueEditorViewModel(ChannelList, base.GetUsersAsStringList(), true, this);
                }
                else
                    dialog.DataContext = new ConsumptionValueEditorViewModel(ChannelList, base.GetUsersAsStringList(), true, null);
                DevExpress.Xpf.Core.ThemeManager.SetTheme(dialog, XpfThemeManager.CurrentTheme);
                // ShowDialog blocks with the main window as owner; DialogResult.Value throws if
                // the result is null, and the catch logs that.
                bool? DialogResult = dialog.ShowDialog(Process.GetCurrentProcess().MainWindowHandle);

                if (DialogResult.Value)
                {
                    // ConstructChannels fills a fresh list rather than the one the editor was
                    // given.
                    ChannelList = new ConsumptionValueStorageChannelList();
                    ((ConsumptionValueEditorViewModel)((DXDialog)dialog).DataContext).ConstructChannels(ChannelList, false);
                    LayerCommunicationFacade.Singleton.SendDataToModel(this.PrepareDataPacket(ChannelList));
                    dialog = null;
                }
                else
                    dialog = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("ConsumptionValueViewModel: Failed to configure channels {0}", ex.Message));
            }
            finally
            {
                TranslatorDictionary.CurrentCultureCode = languageBackup;
            }
        }

        /// <summary>
        /// Converts each edited storage channel back into a ConsumptionValueChannel for the model.
        /// </summary>
        private SydefenDataPacket PrepareDataPacket(ConsumptionValueStorageChannelList channelList)
        {
            return new ConsumptionValueDataPacket(this.ID)
            {
                Channels = channelList.Values.Select(x => ConsumptionValueChannel.CreateFrom(x)).ToList()
            };
        }

        /// <summary>
        /// Static, so all instances share one dictionary; the setter notifies only the instance it
        /// is called on.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;

        public Dictionary<string, string> LanguageDictionary
        {
            get { return _LanguageDictionary; }
            set
            {
                _LanguageDictionary = value;
                this.OnPropertyChanged("LanguageDictionary");
            }
        }

        /// <summary>
        /// Subscribes to language changes; Dispose removes the same handler, so the two must stay
        /// paired.
        /// </summary>
        public void InitializeConsumptionValue()
        {
            LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("CONSUMPTIONVALUECONTROL");

            TranslatorDictionary.OnLanguageChanged += ConsumptionViewModel_LanguageChanged;

            this.InitChartAndSeriesSettings();
        }

        /// <summary>
        /// Order matters for visibility: setting amount to true forces cost to false, so cost is
        /// set true afterwards to end with all three visible. Each call adds the axes and modifiers
        /// to their collections again.
        /// </summary>
        private void InitChartAndSeriesSettings()
        {
            this.IsAmountSeriesVisible = true;
            this.IsCostSeriesVisible = true;
            this.IsTrendSeriesVisible = true;

            this.YAxisCol.Add(YAmountAxis);
            this.YAxisCol.Add(YCostAxis);

            this.ChartModifierGroup.ChildModifiers.Add(this.XAxisDragMod);
            this.ChartModifierGroup.ChildModifiers.Add(this.YAmountAxisDragMod);
            this.ChartModifierGroup.ChildModifiers.Add(this.YCostAxisDragMod);
            this.ChartModifierGroup.ChildModifiers.Add(this.ZoomPanMod);
            this.ChartModifierGroup.ChildModifiers.Add(this.ZoomExtendsMod);
            this.ChartModifierGroup.ChildModifiers.Add(this.RollOverModAmount);

            RaisePropertyChanged(() => this.ChartModifierGroup);

            this.ApplyChartSettings(ChartSettingsViewModel);
        }
        /// <summary>
        /// Copies the saved axis options onto the axes directly, bypassing the property setters, so
        /// primary-axis flags and notifications are unchanged. Cost visibility ends as the opposite
        /// of the saved amount flag, because IsAmountSeriesVisible sets it and the saved cost flag
        /// is not read. Dates and data source go to fields to avoid reloads, but choosing a preset
        /// calls SelectPeriodPreset, which overwrites the dates and reloads. Any exception skips
        /// the rest and is logged.
        /// </summary>
        private void ApplyChartSettings(ConsumptionSettingsVm ChartSettings)
        {
            try
            {
                ((IAxisCore)this.XAxis).AxisTitle = ChartSettings.XAxisControl.AxisTitle;
                ((DateTimeAxis)this.XAxis).DrawMajorBands = ChartSettings.XAxisControl.DrawMajorBands;
                ((IAxisCore)this.XAxis).DrawMajorGridLines = ChartSettings.XAxisControl.DrawMajorGridLines;
                ((IAxisCore)this.XAxis).DrawMinorGridLines = ChartSettings.XAxisControl.DrawMinorGridLines;

                ((IAxisCore)this.YAmountAxis).AxisTitle = ChartSettings.YAmountAxisControl.AxisTitle;
                ((NumericAxis)this.YAmountAxis).DrawMajorBands = ChartSettings.YAmountAxisControl.DrawMajorBands;
                ((IAxisCore)this.YAmountAxis).DrawMajorGridLines = ChartSettings.YAmountAxisControl.DrawMajorGridLines;
                ((IAxisCore)this.YAmountAxis).DrawMinorGridLines = ChartSettings.YAmountAxisControl.DrawMinorGridLines;

                ((IAxisCore)this.YCostAxis).AxisTitle = ChartSettings.YCostAxisControl.AxisTitle;
                ((NumericAxis)this.YCostAxis).DrawMajorBands = ChartSettings.YCostAxisControl.DrawMajorBands;
                ((IAxisCore)this.YCostAxis).DrawMajorGridLines = ChartSettings.YCostAxisControl.DrawMajorGridLines;
                ((IAxisCore)this.YCostAxis).DrawMinorGridLines = ChartSettings.YCostAxisControl.DrawMinorGridLines;

                this.IsAmountSeriesVisible = ChartSettings.IsAmountSeriesVisible;
                this.IsTrendSeriesVisible = ChartSettings.IsTrendSeriesVisible;

                this._StartDate = ChartSettings.StartDate;
                this._FinishDate = ChartSettings.FinishDate;
                this.ChannelPanelVisibility = ChartSettings.ChannelPanelVisibility;
                this.ChartSettingsPanelVisibility = ChartSettings.ChartSettingsPanelVisibility;
                this.ShowCursor = ChartSettings.ShowCursor;

                RaisePropertyChanged(() => this.ShowCursor);

                // The settings store a chart type under the name SelectedDataSourceInfo, matched
                // here against each DataSourceInfo's ChartType; no match keeps the current source.
                foreach (var item in this.DataSourceInfos)
                {
                    if (item.ChartType == ChartSettings.SelectedDataSourceInfo)
                    {
                        this._SelectedDataSourceInfo = item;
                        break;
                    }
                }

                foreach (var presetCommand in this.PeriodPresets)
                {
                    if (presetCommand.PresetType == ChartSettings.SelectedPeriodPresetType)
                    {
                        this.SelectedPeriodPreset = presetCommand;
                        break;
                    }
                }

                // Indexes are positions in the cached lists: the theme loop stops at the first
                // match, while the chart type loops keep the last match.
                int count = 0;
                foreach (var chartTheme in this.ChartThemes)
                {
                    if (chartTheme.ChartTheme == this.ChartSettingsViewModel.ChartTheme)
                    {
                        this.SelectedChartThemeIndex = count;
                        break;
                    }
                    count++;
                }

                count = 0;
                foreach (var chartTypeInfo in this.ChartTypeInfos)
                {
                    if (chartTypeInfo.ChartRenderSeriesType == this.SelectedAmountChartTypeInfo.ChartRenderSeriesType)
                        this.SelectedAmountChartTypeInfoIndex = count;

                    count++;
                }

                count = 0;
                foreach (var chartTypeInfo in this.ChartTypeInfos)
                {
                    if (chartTypeInfo.ChartRenderSeriesType == this.SelectedCostChartTypeInfo.ChartRenderSeriesType)
                        this.SelectedCostChartTypeInfoIndex = count;

                    count++;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Drops the preset and data-source caches so they reload in the new language, and selects
        /// the data source again by TranslationKey; if none matches, the field becomes null. The
        /// selected preset is derived again from the fresh list by its getter.
        /// </summary>
        private void ConsumptionViewModel_LanguageChanged(string CurrentCultureCode)
        {
            _PeriodPresets = null;
            _DataSourceInfos = null;

            PresetCommand tmpPeriods = this.SelectedPeriodPreset;
            DataSourceInfo tmpChartTypes = this.SelectedDataSourceInfo;
            this._SelectedDataSourceInfo = this.DataSourceInfos.FirstOrDefault(x => x.TranslationKey == tmpChartTypes.TranslationKey);

            RaisePropertyChanged(() => PeriodPresets);
            RaisePropertyChanged(() => SelectedPeriodPreset);
        }

        /// <summary>
        /// When the base does not handle the property, reflection calls a method named Trigger plus
        /// the property name, e.g. "Foo" calls TriggerFoo with (Value, ErrorMessage), and casts its
        /// result to bool. ErrorMessage travels in the argument array by value, so a message set by
        /// that method does not reach the caller's ref variable. A missing method or a non-bool
        /// result is logged and leaves the result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            var result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (!result)
            {
                try
                {
                    result = (bool)this.GetType().InvokeMember(
                        string.Format("Trigger{0}", sInternalPropertyName),
                        BindingFlags.InvokeMethod, null, this, new object[] { Value, ErrorMessage });
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(string.Format("ConsumptionValueViewModel: Failed to trigger value {0}, {1}", sInternalPropertyName, ex.Message));
                }
            }


            return result;
        }

        /// <summary>
        /// On a client, loads the saved settings. If none are found, the current settings object is
        /// reset to defaults. Otherwise the saved object replaces it and is applied to axes, series
        /// and selections.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            if (AppFunctions.IsClient() == true)
            {
                this.InitConsumptionSettingsManager();
                var consumptionSettings = this._ConsumptionSettingsManager.GetConsumptionSettings();

                if (consumptionSettings == null)
                {
                    ChartSettingsViewModel.SetChartAndSeriesDefaultValues();
                }
                else
                {
                    this.ChartSettingsViewModel = consumptionSettings;
                    this.ApplyChartSettings(this.ChartSettingsViewModel);
                }
            }
        }

        private ConsumptionValueSettingsManager _ConsumptionSettingsManager;

        /// <summary>
        /// Created from the solution ID and this component's ID and initialized before use; only
        /// clients get one, so the manager stays null elsewhere.
        /// </summary>
        private void InitConsumptionSettingsManager()
        {
            if (AppFunctions.IsClient() == false)
                return;

            this._ConsumptionSettingsManager =
                new ConsumptionValueSettingsManager(ComponentModelFacade.Singleton.GetSolutionID(), this.ID);

            this._ConsumptionSettingsManager.Initialize();
        }

        private string GetStringTranslation(string s)
        {
            return ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", s);
        }
        /// <summary>
        /// Sets the localized on/off label and applies the flag to every series wrapper; the cost
        /// and trend helpers below follow the same pattern.
        /// </summary>
        private void SetAmountSeriesVisibility(bool IsVisible)
        {
            AmountSeriesOnOff = GetStringTranslation(IsVisible ? "CONSUMPTIONVALUECONTROL_AmountSeriesVisibilityOn" : "CONSUMPTIONVALUECONTROL_AmountSeriesVisibilityOff");
            foreach (var s in ConsumptionSeriesViewModels)
                s.AmountSeriesVisible = IsVisible;
        }

        private void SetCostSeriesVisibility(bool IsVisible)
        {
            CostSeriesOnOff = GetStringTranslation(IsVisible ? "CONSUMPTIONVALUECONTROL_CostSeriesVisibilityOn" : "CONSUMPTIONVALUECONTROL_CostSeriesVisibilityOff");
            foreach (var s in ConsumptionSeriesViewModels)
                s.CostSeriesVisible = IsVisible;
        }

        private void SetTrendSeriesVisibility(bool IsVisible)
        {
            TrendSeriesOnOff = GetStringTranslation(IsVisible ? "CONSUMPTIONVALUECONTROL_TrendSeriesVisibilityOn" : "CONSUMPTIONVALUECONTROL_TrendSeriesVisibilityOff");
            foreach (var s in ConsumptionSeriesViewModels)
                s.TrendSeriesVisible = IsVisible;
        }

        /// <summary>
        /// Writes the render type into each wrapper's amount style and calls
        /// ChangeRenderSeriesType. It then swaps s.AmountChartSeries into SeriesViewModels;
        /// replacing an element of an ObservableCollection raises a change, so the chart sees the
        /// new series.
        /// </summary>
        private void ChangeAmountChartStyle(ChartTypeInfo AmountChartTypeInfo)
        {
            foreach (var s in this.ConsumptionSeriesViewModels)
            {
                s.AmountChartSeriesStyle.RenderSeriesType = AmountChartTypeInfo.ChartRenderSeriesType;
                s.ChangeRenderSeriesType(SeriesDataType.Amount);

                ChangeAmountStyleInSeriesViewModel(s.AmountChartSeries, s.Channel.DisplayName);
            }
        }

        /// <summary>
        /// Finds entries whose DataSeries.Tag reads "&lt;display name&gt; Amount", e.g. "Boiler
        /// Amount", and replaces each with the given series; with no matching tag the list is
        /// unchanged.
        /// </summary>
        private void ChangeAmountStyleInSeriesViewModel(IRenderableSeriesViewModel rsvm, string DisplayName)
        {
            for (int i = 0; i < this._SeriesViewModels.Count; i++)
            {
                if (this._SeriesViewModels[i].DataSeries.Tag.Equals(string.Format("{0} Amount", DisplayName)))
                    this._SeriesViewModels[i] = rsvm;
            }
        }

        private void ChangeCostChartStyle(ChartTypeInfo CostChartTypeInfo)
        {
            foreach (var s in this.ConsumptionSeriesViewModels)
            {
                s.CostChartSeriesStyle.RenderSeriesType = CostChartTypeInfo.ChartRenderSeriesType;
                s.ChangeRenderSeriesType(SeriesDataType.Cost);

                ChangeCostStyleInSeriesViewModel(s.CostChartSeries, s.Channel.DisplayName);
            }
        }

        /// <summary>
        /// Same as the amount helper with the suffix " Cost"; groups and text channels have no cost
        /// series on the chart, so nothing matches for them.
        /// </summary>
        private void ChangeCostStyleInSeriesViewModel(IRenderableSeriesViewModel rsvm, string DisplayName)
        {
            for (int i = 0; i < this._SeriesViewModels.Count; i++)
            {
                if (this._SeriesViewModels[i].DataSeries.Tag.Equals(string.Format("{0} Cost", DisplayName)))
                    this._SeriesViewModels[i] = rsvm;
            }
        }

        /// <summary>
        /// Snaps the range to the chart type's periods. DailySummary turns equal days into that
        /// day's start through the next day's start, and otherwise into start of the first day
        /// through end of the last. Weekly and seasonal move the start to Monday; a finish within
        /// that week becomes the week's end, and a later finish moves back to its own week's
        /// Monday. Monthly and yearly use whole months, and flexible and overview use whole years.
        /// Day and unlisted types stay unchanged.
        /// </summary>
        private void PatchStartEndDate(ref DateTime startDate, ref DateTime finishDate, ConsumptionValueChartType chartType)
        {
            switch (chartType)
            {
                case ConsumptionValueChartType.DailySummary:
                    if (startDate.Date == finishDate.Date)
                    {
                        startDate = startDate.StartOfDay();
                        finishDate = startDate.AddDays(1);
                    }
                    else
                    {
                        startDate = startDate.StartOfDay();
                        finishDate = finishDate.EndOfDay();
                    }
                    break;
                case ConsumptionValueChartType.WeeklySummary:
                case ConsumptionValueChartType.SeasonalSummary:
                    startDate = startDate.StartOfWeek(DayOfWeek.Monday);
                    if (finishDate <= startDate.EndOfWeek())
                        finishDate = startDate.EndOfWeek();
                    else
                        finishDate = finishDate.StartOfWeek(DayOfWeek.Monday);
                    break;
                case ConsumptionValueChartType.MonthlySummary:
                case ConsumptionValueChartType.YearlySummary:
                    startDate = startDate.StartOfMonth();
                    finishDate = finishDate.EndOfMonth();
                    break;
                case ConsumptionValueChartType.FlexibleSummary:
                case ConsumptionValueChartType.YearlyOverView:
                    startDate = startDate.StartOfYear();
                    finishDate = finishDate.EndOfYear();
                    break;
            }
        }
        /// <summary>
        /// Empties the data of every series wrapper before a new points packet is loaded.
        /// </summary>
        private void ClearAllDataSeries()
        {
            foreach (var s in this.ConsumptionSeriesViewModels)
            {
                s.ClearAllDataSeries();
            }
        }

        /// <summary>
        /// Runs on a task. It creates the export folder if needed, asks the model for the channel's
        /// export stream and, when one is returned, copies it to &lt;channel name&gt;_&lt;local
        /// time as yyyy-MM-dd_HH-mm-ss&gt;.csv. Characters invalid in file names are removed, e.g.
        /// "Hall A/B" becomes "Hall AB". FileMode.Create overwrites a file of the same name. Errors
        /// are logged, and an opened file is flushed and closed.
        /// </summary>
        public async Task HandleChannelDataExport(ConsumptionValueStorageChannel Channel)
        {
            await Task.Factory.StartNew((channel) =>
                                 {
                                     FileStream fs = null;
                                     try
                                     {
                                         if (!Directory.Exists(PathDef.CommonAppDataExportPath))
                                             Directory.CreateDirectory(PathDef.CommonAppDataExportPath);

                                         var dataStream = LayerCommunicationFacade.Singleton.GetDataExportStream(this.ID,
                                                                                                              Channel.ChannelID.ToString());
                                         if (dataStream != null)
                                         {
                                             var BadChars = Path.GetInvalidFileNameChars();
                                             var ChannelName = String.Join("", Channel.Name.Split(BadChars));

                                             fs = new FileStream(Path.Combine(PathDef.CommonAppDataExportPath,
                                                                 String.Format("{0}_{1}.csv",
                                                                               ChannelName,
                                                                               DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")
                                                                               )), FileMode.Create);
                                             dataStream.CopyTo(fs);
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         SimpleTrace.Error(ex.ToString());
                                     }
                                     finally
                                     {
                                         if (fs != null)
                                             fs.Flush();
                                         if (fs != null)
                                             fs.Close();
                                         if (fs != null)
                                             fs.Dispose();
                                     }
                                 }, Channel);
        }

        private bool _AllNodesSelected = true;
        /// <summary>
        /// Pushes the choice into each top-level node along with this view model; an unchanged
        /// value does nothing.
        /// </summary>
        public bool AllNodesSelected { get { return this._AllNodesSelected; } set { 
            if (value == this._AllNodesSelected)
                return;

            this._AllNodesSelected = value;
            this.SetSelectAllNodes(this._AllNodesSelected);
            OnPropertyChanged("AllNodesSelected");
        } }
        private void SetSelectAllNodes(bool Select)
        {
            try
            {
                foreach (BaseNodeViewModel nodeViewModel in RootViewModel.Nodes)
                {
                    nodeViewModel.SelectNodes(Select, this);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Updates the saved selection and the series visibility for one display name; a missing
        /// series makes First throw, which is logged here.
        /// </summary>
        public void ChannelSelectedChange(string ChannelName, bool IsSelected)
        {
            try
            {
                var chanelSetting = this.ChartSettingsViewModel.ChannelConfigurations.FirstOrDefault(x => x.ChannelName == ChannelName);
                if (chanelSetting != null)
                    chanelSetting.IsSelected = IsSelected;

                var seriesViewModel = this.ConsumptionSeriesViewModels.First(v => v.Channel.DisplayName == ChannelName);

                seriesViewModel.IsVisible = IsSelected;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private bool _AllNodeExpanded = true;
        /// <summary>
        /// Sets IsExpanded only on top-level nodes and raises no notification for this property.
        /// </summary>
        public bool AllNodeExpanded
        {
            get
            {
                return this._AllNodeExpanded;
            }
            set
            {
                if (value != this._AllNodeExpanded)
                {
                    this._AllNodeExpanded = value;
                    this.SetAllNodesExpanded(this._AllNodeExpanded);
                }
            }
        }

        private void SetAllNodesExpanded(bool IsExpanded)
        {
            try
            {
                foreach (BaseNodeViewModel nodeViewModel in RootViewModel.Nodes)
                {
                    nodeViewModel.IsExpanded = IsExpanded;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// On a client with a settings manager, stores the current settings under one key and
        /// writes them to file; the language handler is removed in every case.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (AppFunctions.IsClient() == true)
            {
                if (this._ConsumptionSettingsManager != null)
                {
                    this._ConsumptionSettingsManager.SetConfigValue("ConsumptionValue/ChartSettingsViewModel", this.ChartSettingsViewModel);
                    this._ConsumptionSettingsManager.SaveConfigValuesToFile();
                }
            }
            TranslatorDictionary.OnLanguageChanged -= ConsumptionViewModel_LanguageChanged;
        }
    }
}
