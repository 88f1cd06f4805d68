/*
 * Holds the display settings of a consumption chart: which of the amount, cost and trend series
 * are shown, the period preset and date range, the chart theme, title and mouse switches, and the
 * styles of one X axis, two Y axes and three series. Field initializers set the first values. The
 * constructor then calls SetChartAndSeriesDefaultValues, which overwrites several of them, so the
 * constructor's values are the ones an instance starts with. ConsumptionValueSettingsManager reads
 * this type from the config file only when the entry cannot be read as ConsumptionSettingsVm, and
 * converts it through ConsumptionSettingsVm.CopyValuesFromSettingsViewModel.
 */
using System;
using Sydefen.Utils.WpfUtils;
using SciChart.Charting.Visuals.Axes;
using System.Windows.Media;
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions.ConsumptionValue;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    /// <summary>
    /// ICloneable is met by Clone at the end of the class, which makes a shallow copy.
    /// </summary>
    public class ConsumptionSettingsViewModel : BindableObject, ICloneable
    {
        /// <summary>
        /// Starts as an empty list. SetChartAndSeriesDefaultValues leaves it untouched.
        /// </summary>
        private ChannelSettingsList _ChannelConfigurations = new ChannelSettingsList();
        public ChannelSettingsList ChannelConfigurations
        {
            get { return _ChannelConfigurations; }
            set { _ChannelConfigurations = value; }
        }

        public Boolean IsAmountSeriesVisible { get; set; }

        public Boolean IsCostSeriesVisible { get; set; }

        public Boolean IsTrendSeriesVisible { get; set; }

        public ConsumptionValuePeriodPresetType SelectedPeriodPresetType { get; set; }
        public ConsumptionValueChartType SelectedDataSourceInfo { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }


        /// <summary>
        /// The 1 here never survives construction, because SetChartAndSeriesDefaultValues sets
        /// GridThickness to 10.
        /// </summary>
        private int _GridThickness = 1;
        /// <summary>
        /// Get or sets the initial thickness of the X,Y Grid lines for both axis
        /// </summary>
        public int GridThickness
        {
            get { return _GridThickness; }
            set
            {
                _GridThickness = value;
            }
        }

        private string _ChartTitle = string.Empty;
        /// <summary>
        /// Set the initial Chart Title of the axis
        /// </summary>
        public string ChartTitle
        {
            get { return _ChartTitle; }
            set { _ChartTitle = value; }
        }

        private SciChartThemes _ChartTheme;
        /// <summary>
        /// Gets or sets the initial Theme of the chart
        /// </summary>
        public SciChartThemes ChartTheme
        {
            get { return _ChartTheme; }
            set { _ChartTheme = value; }
        }

        /// <summary>
        /// Gets or sets whether the MouseWheel Zoom is enabled or not
        /// </summary>
        public Boolean MouseWheelZoomEnabled { get; set; }

        private Boolean _DragModifierEnabled = true;
        /// <summary>
        /// Gets or sets whether the DragModifier is enabled or not
        /// </summary>
        public Boolean DragModifierEnabled
        {
            get { return _DragModifierEnabled; }
            set { _DragModifierEnabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the Cursor is enabled or not
        /// </summary>
        public Boolean ShowCursor { get; set; }


        /// <summary>
        /// Amount and cost each get their own axis, on the left and the right, told apart by the
        /// AxisId string. The defaults method later changes only their AxisAutoRange, so these ids,
        /// sides and titles stay as written here.
        /// </summary>
        private AxisControl _YAmountAxisControl = new AxisControl()
        {
            AxisId = "Amount",
            Alignment = AxisAlignment.Left,
            AxisTitle = "Amount",
        };

        public AxisControl YAmountAxisControl
        {
            get { return _YAmountAxisControl; }
            set { _YAmountAxisControl = value; }
        }

        private AxisControl _YCostAxisControl = new AxisControl()
        {
            AxisId = "Cost",
            Alignment = AxisAlignment.Right,
            AxisTitle = "Cost",
        };

        public AxisControl YCostAxisControl
        {
            get { return _YCostAxisControl; }
            set { _YCostAxisControl = value; }
        }


        /// <summary>
        /// Starts with the default AxisControl values. Its alignment, auto range, title and all
        /// drawing flags are set in SetChartAndSeriesDefaultValues.
        /// </summary>
        private AxisControl _XAxisControl = new AxisControl();

        public AxisControl XAxisControl
        {
            get { return _XAxisControl; }
            set { _XAxisControl = value; }
        }

        /// <summary>
        /// Amount is drawn as a step line, while cost and trend are drawn as plain lines. All three
        /// are black with thickness 1.
        /// </summary>
        private SeriesStyleProperties _AmountSeriesSettings = new SeriesStyleProperties()
        {
            IsVisible = true,
            RenderSeriesType = ConsumptionRenderSeriesType.StepLineSeries,
            SeriesColor = Colors.Black,
            StrokeThickness = 1,
            IsDigital = false,
        };

        public SeriesStyleProperties AmountSeriesSettings
        {
            get { return _AmountSeriesSettings; }
            set { _AmountSeriesSettings = value; }
        }

        private SeriesStyleProperties _CostSeriesSettings = new SeriesStyleProperties()
        {
            IsVisible = true,
            RenderSeriesType = ConsumptionRenderSeriesType.LineSeries,
            SeriesColor = Colors.Black,
            StrokeThickness = 1,
            IsDigital = false,
        };

        public SeriesStyleProperties CostSeriesSettings
        {
            get { return _CostSeriesSettings; }
            set { _CostSeriesSettings = value; }
        }


        /// <summary>
        /// The trend style starts hidden, but the defaults method sets IsTrendSeriesVisible to
        /// true. These are separate members, and the code in this class does not keep them in step.
        /// </summary>
        private SeriesStyleProperties _TrendSeriesSettings = new SeriesStyleProperties()
        {
            IsVisible = false,
            RenderSeriesType = ConsumptionRenderSeriesType.LineSeries,
            SeriesColor = Colors.Black,
            StrokeThickness = 1,
            IsDigital = false,
        };

        public SeriesStyleProperties TrendSeriesSettings
        {
            get { return _TrendSeriesSettings; }
            set { _TrendSeriesSettings = value; }
        }


        public Boolean ChannelPanelVisibility { get; set; }

        public Boolean ChartSettingsPanelVisibility { get; set; }

        /// <summary>
        /// Field initializers have already run when this body starts, so this call overrides them.
        /// </summary>
        public ConsumptionSettingsViewModel()
        {
            SetChartAndSeriesDefaultValues();
        }


        /// <summary>
        /// Sets the chart switches, the X axis layout and the auto range of both Y axes. It also
        /// turns all three series flags on, picks the last-7-days preset, and shows the channel
        /// panel but not the chart settings panel. Series styles, channel configurations,
        /// StartDate, FinishDate, SelectedDataSourceInfo and the Y axis ids, titles and alignments
        /// are left as they are.
        /// </summary>
        public void SetChartAndSeriesDefaultValues()
        {
            // Settings that will change the default values that are defined with their 
            //   Instantiation as initial values
            ChartTheme = SciChartThemes.ExpressionLight;
            ChartTitle = string.Empty;
            DragModifierEnabled = true;
            // Example: after construction GridThickness reads 10, not the 1 from its field
            // initializer.
            GridThickness = 10;
            MouseWheelZoomEnabled = true;
            ShowCursor = true;

            XAxisControl.Alignment = AxisAlignment.Bottom;
            XAxisControl.AxisAutoRange = AutoRange.Always;
            XAxisControl.AxisTitle = string.Empty;
            XAxisControl.DrawLabels = true;
            XAxisControl.DrawMajorBands = true;
            XAxisControl.DrawMajorGridLines = false;
            XAxisControl.DrawMajorTicks = true;
            XAxisControl.DrawMinorGridLines = false;
            XAxisControl.DrawMinorTicks = true;


            YAmountAxisControl.AxisAutoRange = AutoRange.Always;
            YCostAxisControl.AxisAutoRange = AutoRange.Always;

            IsAmountSeriesVisible = true;
            IsCostSeriesVisible = true;
            IsTrendSeriesVisible = true;

            SelectedPeriodPresetType = ConsumptionValuePeriodPresetType.Last7days;

            ChannelPanelVisibility = true;
            ChartSettingsPanelVisibility = false;
        }

        /// <summary>
        /// MemberwiseClone copies references for reference-type fields. The clone therefore shares
        /// the same three AxisControl objects with the original, and changing an axis through one
        /// shows in the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
