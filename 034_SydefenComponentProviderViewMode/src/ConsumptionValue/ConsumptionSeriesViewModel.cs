/*
 * Keeps the amount and cost chart series for one channel node, builds them from the chart
 * settings, and controls their visibility and styling. The two-argument constructor must run
 * first, because the visibility setters and style methods use Channel and both chart series.
 * IsVisible writes Channel.Selected, and the amount and cost toggles act only while that flag is
 * true, so their stored flags take effect at the next IsVisible write. Changing the render type or
 * the scatter marker size swaps in a new renderable series around the same data series, so the
 * points survive the swap.
 */
using Sydefen.Component.Common;
using Sydefen.DataPackets;
using Sydefen.Definitions.ConsumptionValue;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;
using System;
using System.Windows;
using System.Windows.Media;
using ViewModelsFactory = Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils.ViewModelsFactory;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ConsumptionSeriesViewModel
    {
        /// <summary>
        /// Backing flag for IsVisible; it starts false, while the per-series flags below start
        /// true.
        /// </summary>
        bool _IsVisible;
        public String Name { get; set; }
        public string ID { get; set; }
        public IRenderableSeriesViewModel AmountChartSeries { get; set; }
        public IRenderableSeriesViewModel CostChartSeries { get; set; }

        public SeriesStyleProperties AmountChartSeriesStyle { get; set; }
        public SeriesStyleProperties CostChartSeriesStyle { get; set; }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
                SetSeriesVisible(_IsVisible);
            }
        }

        public bool AmountSeriesVisible
        {
            get { return _AmountSeriesVisible; }
            set
            {
                _AmountSeriesVisible = value;
                SetAmountSeriesVisible(_AmountSeriesVisible);
            }
        }

        public bool CostSeriesVisible
        {
            get { return _CostSeriesVisible; }
            set
            {
                _CostSeriesVisible = value;
                SetCostSeriesVisible(_CostSeriesVisible);
            }
        }

        public bool TrendSeriesVisible
        {
            get { return _TrendSeriesVisible; }
            set
            {
                _TrendSeriesVisible = value;
                SetTrendSeriesVisible(_TrendSeriesVisible);
            }
        }


        bool _AmountSeriesVisible = true;
        bool _CostSeriesVisible = true;
        bool _TrendSeriesVisible = true;

        public BaseNodeViewModel Channel { get; set; }

        public ConsumptionSeriesViewModel()
        {
        }

        /// <summary>
        /// Writes the settings' amount, cost and trend styles onto the channel, then reads the
        /// amount and cost styles back for this object. Each series gets its own data series,
        /// tagged with the display name plus Amount or Cost, and its own y-axis id.
        /// </summary>
        public ConsumptionSeriesViewModel(BaseNodeViewModel channel, ConsumptionSettingsVm ChartSettings)
        {
            this.Channel = channel;
            channel.AmountChartSeriesStyle = ChartSettings.AmountSeriesSettings;
            channel.CostChartSeriesStyle = ChartSettings.CostSeriesSettings;
            channel.AmountTrendChartSeriesStyle = ChartSettings.TrendSeriesSettings;
            AmountChartSeriesStyle = channel.AmountChartSeriesStyle;
            CostChartSeriesStyle = channel.CostChartSeriesStyle;

            Name = channel.DisplayName;
            ID = channel.ID;

            XyDataSeries<DateTime, double> AmountchannelData = new XyDataSeries<DateTime, double> { SeriesName = channel.DisplayName, Tag = $"{channel.DisplayName} Amount" };
            AmountChartSeries = GetRenderableSeriesViewModel(AmountchannelData, AmountChartSeriesStyle, channel.NodeColor, "Amount");

            XyDataSeries<DateTime, double> CostchannelData = new XyDataSeries<DateTime, double> { SeriesName = channel.DisplayName, Tag = $"{channel.DisplayName} Cost" };
            CostChartSeries = GetRenderableSeriesViewModel(CostchannelData, CostChartSeriesStyle, channel.NodeColor, "Cost");
        }

        /// <summary>
        /// Starts with an opaque-filled column series, which is what a render type outside the
        /// switch gets; each case replaces it. Stick and Area fills use alpha 120 of 255, so they
        /// are partly transparent. Scatter draws ellipse markers sized by StrokeThickness, e.g.
        /// thickness 3 gives 3 by 3 markers. Line casts the thickness to int.
        /// </summary>
        IRenderableSeriesViewModel GetRenderableSeriesViewModel(XyDataSeries<DateTime, double> ds, SeriesStyleProperties RenderSeriesStyle, Color NodeColor, string AxisId)
        {
            IRenderableSeriesViewModel ChartSeries = ViewModelsFactory.New(typeof(ColumnRenderableSeriesViewModel), 0.0, ds, false);
            (ChartSeries as ColumnRenderableSeriesViewModel).Fill = new SolidColorBrush(NodeColor);
            switch (RenderSeriesStyle.RenderSeriesType)
            {
                case ConsumptionRenderSeriesType.Stick:
                    ChartSeries = ViewModelsFactory.New(typeof(ColumnRenderableSeriesViewModel), 0.0, ds, false);
                    (ChartSeries as ColumnRenderableSeriesViewModel).Fill = new SolidColorBrush(Color.FromArgb(120, NodeColor.R, NodeColor.G, NodeColor.B));
                    (ChartSeries as ColumnRenderableSeriesViewModel).StrokeThickness = RenderSeriesStyle.StrokeThickness;
                    break;
                case ConsumptionRenderSeriesType.Line:
                    ChartSeries = ViewModelsFactory.New(typeof(LineRenderableSeriesViewModel), 0.0, ds, false);
                    (ChartSeries as LineRenderableSeriesViewModel).Stroke = NodeColor;
                    (ChartSeries as LineRenderableSeriesViewModel).StrokeThickness = (int)RenderSeriesStyle.StrokeThickness;
                    break;
                case ConsumptionRenderSeriesType.Area:
                    ChartSeries = ViewModelsFactory.New(typeof(MountainRenderableSeriesViewModel), 0.0, ds, false);
                    (ChartSeries as MountainRenderableSeriesViewModel).Fill = new SolidColorBrush(Color.FromArgb(120, NodeColor.R, NodeColor.G, NodeColor.B));
                    (ChartSeries as MountainRenderableSeriesViewModel).StrokeThickness = RenderSeriesStyle.StrokeThickness;
                    break;
                case ConsumptionRenderSeriesType.Scatter:
                    ChartSeries = ViewModelsFactory.New(typeof(XyScatterRenderableSeriesViewModel), 0.0, ds, false);
                    BasePointMarker Pointmarker = new EllipsePointMarker();
                    Pointmarker.Fill = Color.FromArgb(255, NodeColor.R, NodeColor.G, NodeColor.B);
                    Pointmarker.Height = RenderSeriesStyle.StrokeThickness;
                    Pointmarker.Width = RenderSeriesStyle.StrokeThickness;
                    (ChartSeries as XyScatterRenderableSeriesViewModel).PointMarker = Pointmarker;
                    break;
                case ConsumptionRenderSeriesType.Impulse:
                    ChartSeries = ViewModelsFactory.New(typeof(ImpulseRenderableSeriesViewModel), 0.0, ds, false);
                    (ChartSeries as ImpulseRenderableSeriesViewModel).StrokeThickness = RenderSeriesStyle.StrokeThickness;
                    break;
            }
            // Set after the switch so every render type gets the stroke colour and the Amount or
            // Cost axis id.
            ChartSeries.Stroke = NodeColor;
            ChartSeries.YAxisId = AxisId;
            return ChartSeries;
        }

        /// <summary>
        /// A series shows only when the channel is visible and its own flag allows it; e.g.
        /// IsVisible true with CostSeriesVisible false keeps the cost series hidden.
        /// </summary>
        void SetSeriesVisible(bool bVisible)
        {
            Channel.Selected = bVisible;
            this.AmountChartSeries.IsVisible = bVisible && this.AmountSeriesVisible;
            this.CostChartSeries.IsVisible = bVisible && this.CostSeriesVisible;
        }

        /// <summary>
        /// Returns early when the channel is not selected; the flag is already stored and is
        /// applied at the next IsVisible write. Otherwise it also mirrors the state to
        /// Channel.AmountView.
        /// </summary>
        void SetAmountSeriesVisible(bool bVisible)
        {
            if (false == Channel.Selected)
                return;

            this.AmountChartSeries.IsVisible = bVisible;

            if (bVisible)
            {
                Channel.AmountView = Visibility.Visible;
                return;
            }
            Channel.AmountView = Visibility.Collapsed;
        }

        /// <summary>
        /// Same guard as the amount toggle, but without touching AmountView.
        /// </summary>
        void SetCostSeriesVisible(bool bVisible)
        {
            if (false == Channel.Selected)
                return;
            this.CostChartSeries.IsVisible = bVisible;
        }
        void SetTrendSeriesVisible(bool bVisible)
        {
        }

        /// <summary>
        /// Stores the new thickness in the style and on the series. For a scatter cost series the
        /// marker is resized instead, since that series draws markers. When the style is Scatter,
        /// the series is then rebuilt so the new marker uses the stored thickness. Any other
        /// SeriesDataType keeps the default Line type, so nothing is rebuilt.
        /// </summary>
        public void SetRenderSeriesStrokeThickness(SeriesDataType SeriesType, int Thickness)
        {
            ConsumptionRenderSeriesType RenderSeriesType = ConsumptionRenderSeriesType.Line;
            switch (SeriesType)
            {
                case SeriesDataType.Amount:
                    RenderSeriesType = this.AmountChartSeriesStyle.RenderSeriesType;
                    this.AmountChartSeriesStyle.StrokeThickness = Thickness;
                    this.AmountChartSeries.StrokeThickness = Thickness;
                    break;
                case SeriesDataType.Cost:
                    RenderSeriesType = this.CostChartSeriesStyle.RenderSeriesType;
                    if (CostChartSeries is XyScatterRenderableSeriesViewModel)
                    {
                        (CostChartSeries as XyScatterRenderableSeriesViewModel).PointMarker.Height = Thickness;
                        (CostChartSeries as XyScatterRenderableSeriesViewModel).PointMarker.Width = Thickness;
                        this.CostChartSeriesStyle.StrokeThickness = Thickness;
                    }
                    else
                    {
                        this.CostChartSeriesStyle.StrokeThickness = Thickness;
                        this.CostChartSeries.StrokeThickness = Thickness;
                    }
                    break;
            }
            if (RenderSeriesType == ConsumptionRenderSeriesType.Scatter)
                ChangeRenderSeriesType(SeriesType);
        }

        /// <summary>
        /// Builds a new renderable series from the current style around the existing data series,
        /// so the points are kept, then reapplies visibility from the series flag and
        /// Channel.Selected. The property holds a new object afterwards.
        /// </summary>
        public void ChangeRenderSeriesType(SeriesDataType SeriesData)
        {

            switch (SeriesData)
            {
                case SeriesDataType.Amount:
                    this.AmountChartSeries = GetRenderableSeriesViewModel(AmountChartSeries.DataSeries as XyDataSeries<DateTime, double>, this.AmountChartSeriesStyle, Channel.NodeColor, "Amount");
                    this.AmountChartSeries.IsVisible = this.AmountSeriesVisible && Channel.Selected;
                    break;
                case SeriesDataType.Cost:
                    this.CostChartSeries = GetRenderableSeriesViewModel(CostChartSeries.DataSeries as XyDataSeries<DateTime, double>, this.CostChartSeriesStyle, Channel.NodeColor, "Cost");
                    this.CostChartSeries.IsVisible = this.CostSeriesVisible && Channel.Selected;
                    break;
            }
        }

        /// <summary>
        /// Removes only the data points; the renderable series, styles and visibility stay as they
        /// are.
        /// </summary>
        public void ClearAllDataSeries()
        {
            AmountChartSeries.DataSeries.Clear();
            CostChartSeries.DataSeries.Clear();
        }
    }


}
