/*
 * Keeps the same consumption chart settings as ConsumptionSettingsViewModel, adds a tooltip font
 * size, and makes them storable as XML through IXmlSerializable. WriteXml stores each scalar
 * setting as one attribute of the current element, and ReadXml reads the same names back, so the
 * two methods form a pair. The constructor applies SetChartAndSeriesDefaultValues over the field
 * initializers. CopyValuesFromSettingsViewModel turns a ConsumptionSettingsViewModel into this
 * type, taking three values from it and defaults for the rest. ConsumptionValueSettingsManager
 * stores and reads instances of this type under a single config key.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using SciChart.Charting.Visuals.Axes;
using Sydefen.Utils.WpfUtils;
using System.Windows.Media;
using Sydefen.Definitions.Serialization;
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValue;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue {
    /// <summary>
    /// Holds visualisation properties, like colors of channels within a time diagram.
    /// These props can be changed by the user at any time.
    /// 
    /// This is a XmlSerializable Version of VM
    /// </summary>
    public class ConsumptionSettingsVm : BindableObject, IXmlSerializable, ICloneable {
        /// <summary>
        /// Starts empty. CopyValuesFromSettingsViewModel does not copy the channel list from the
        /// other type either.
        /// </summary>
        private ChannelSettingsList _ChannelConfigurations = new ChannelSettingsList();
        public ChannelSettingsList ChannelConfigurations
        {
            get { return _ChannelConfigurations; }
            set { _ChannelConfigurations = value; }
        }



        /// <summary>
        /// Set to 10 by this initializer, by the defaults method and by
        /// CopyValuesFromSettingsViewModel. Apart from a direct set, ReadXml is the one place in
        /// this class that can load a different value.
        /// </summary>
        public double ToolTipFontSize { get; set; } = 10;


        /// <summary>
        /// These three flags are saved to XML, but the IsVisible inside each SeriesStyleProperties
        /// is not. The two sets of flags are independent of each other.
        /// </summary>
        public Boolean IsAmountSeriesVisible { get; set; }

        public Boolean IsCostSeriesVisible { get; set; }

        public Boolean IsTrendSeriesVisible { get; set; }

        public ConsumptionValuePeriodPresetType SelectedPeriodPresetType { get; set; }
        public ConsumptionValueChartType SelectedDataSourceInfo { get; set; }

        /// <summary>
        /// Nothing in this class assigns StartDate or FinishDate, so a new instance holds
        /// DateTime.MinValue until a caller sets them.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }


        /// <summary>
        /// Overwritten to 10 by the constructor. It is written and read as an Int32 attribute.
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
        /// Of the two Y axes, only AxisAutoRange is reset, copied and saved. The ids, alignments
        /// and titles set here never reach XML and stay as initialized.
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
        /// The X axis alignment, auto range, title and six drawing flags are saved under attribute
        /// names with an XAxis prefix. DrawLabels is stored as XAxisDrawLabel, without the final s.
        /// </summary>
        private AxisControl _XAxisControl = new AxisControl();

        public AxisControl XAxisControl
        {
            get { return _XAxisControl; }
            set { _XAxisControl = value; }
        }

        /// <summary>
        /// Series styles are set only by these initializers. The defaults method, the copy method
        /// and the XML methods do not touch them.
        /// </summary>
        private SeriesStyleProperties _AmountSeriesSettings = new SeriesStyleProperties()
        {
            IsVisible = true,
            RenderSeriesType = ConsumptionRenderSeriesType.StepLineSeries,
            SeriesColor = Colors.Black,
            StrokeThickness = 1,
            IsDigital=false,
        };

        public SeriesStyleProperties AmountSeriesSettings
        {
            get { return _AmountSeriesSettings; }
            set { _AmountSeriesSettings = value; }
        }

        private SeriesStyleProperties _CostSeriesSettings=new SeriesStyleProperties()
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


        /// <summary>
        /// The panel flags are saved to XML. The defaults show the channel panel and hide the chart
        /// settings panel.
        /// </summary>
        public Boolean ChannelPanelVisibility { get; set; }

        public Boolean ChartSettingsPanelVisibility { get; set; }

        /// <summary>
        /// XmlSerializer creates instances through this parameterless constructor. ReadXml
        /// therefore starts from these defaults, and they remain for every member it does not read.
        /// </summary>
        public ConsumptionSettingsVm()
        {
            SetChartAndSeriesDefaultValues();
        }


        /// <summary>
        /// Sets the same values as the method of the same name in ConsumptionSettingsViewModel,
        /// plus the tooltip font size. Channel configurations, series styles, dates,
        /// SelectedDataSourceInfo and the Y axis ids, titles and alignments are left unchanged.
        /// </summary>
        public void SetChartAndSeriesDefaultValues()
        {
            // Settings that will change the default values that are defined with their 
            //   Instantiation as initial values
            ToolTipFontSize = 10;
            ChartTheme = SciChartThemes.ExpressionLight;
            ChartTitle = string.Empty;
            DragModifierEnabled = true;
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
        /// Only ChartTheme, ChartTitle and DragModifierEnabled are taken from oldVm. Every other
        /// value is set to the same constant as in SetChartAndSeriesDefaultValues. For example, an
        /// oldVm with GridThickness 3 and ShowCursor false still yields GridThickness 10 and
        /// ShowCursor true. Channel configurations, series styles and dates are not copied.
        /// </summary>
        public void CopyValuesFromSettingsViewModel(ConsumptionSettingsViewModel oldVm)
        {
            // A null oldVm throws at the ChartTheme line, after ToolTipFontSize has already been
            // set. The catch logs the exception, and the remaining values stay as they were before
            // the call.
            try
            {
                ToolTipFontSize = 10;
                ChartTheme = oldVm.ChartTheme;
                ChartTitle = oldVm.ChartTitle;
                DragModifierEnabled = oldVm.DragModifierEnabled;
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
            catch (Exception e)
            {
                // The error is logged through SimpleTrace.DebugError and not rethrown, so the
                // caller cannot tell that the copy stopped early.
                SimpleTrace.DebugError(e.ToString());   
            }
        }

        /// <summary>
        /// Shallow copy. The clone shares the AxisControl objects with this instance, so axis
        /// changes made through either one show in both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returning null means no schema is supplied for this type.
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }


        /// <summary>
        /// Reads attributes only, by name, from the current element, then moves the reader past that element.
        /// Every attribute name here must match the one used in WriteXml. Channel configurations,
        /// series styles, StartDate, FinishDate and SelectedDataSourceInfo are neither written nor
        /// read, so they keep their defaults after loading.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Each value is read with the same type used to write it: double, Int32, bool, string,
            // or an enum read through the given Type and cast back.
            ToolTipFontSize = XMLRWTools.ReadDoubleAttribute(reader, "ToolTipFontSize");

            ChartTheme = (SciChartThemes)XMLRWTools.ReadEnumAttribute(reader, typeof(SciChartThemes), "ChartTheme");
            ChartTitle = XMLRWTools.ReadStringAttribute(reader, "ChartTitle");
            DragModifierEnabled = XMLRWTools.ReadBooleanAttribute(reader, "DragModifierEnabled");
            GridThickness = XMLRWTools.ReadInt32Attribute(reader, "GridThickness");
            MouseWheelZoomEnabled = XMLRWTools.ReadBooleanAttribute(reader, "MouseWheelZoomEnabled");
            ShowCursor = XMLRWTools.ReadBooleanAttribute(reader, "ShowCursor");
            XAxisControl.Alignment = (AxisAlignment)XMLRWTools.ReadEnumAttribute(reader, typeof(AxisAlignment), "XAxisAlignment");
            XAxisControl.AxisAutoRange = (AutoRange)XMLRWTools.ReadEnumAttribute(reader, typeof(AutoRange), "XAxisAutoRange");
            XAxisControl.AxisTitle = XMLRWTools.ReadStringAttribute(reader, "XAxisTitle");
            XAxisControl.DrawLabels = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawLabel");
            XAxisControl.DrawMajorBands = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawMajorBands");
            XAxisControl.DrawMajorGridLines = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawMajorGridLines");
            XAxisControl.DrawMajorTicks = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawMajorTicks");
            XAxisControl.DrawMinorGridLines = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawMinorGridLines");
            XAxisControl.DrawMinorTicks = XMLRWTools.ReadBooleanAttribute(reader, "XAxisDrawMinorTicks");
            YAmountAxisControl.AxisAutoRange = (AutoRange)XMLRWTools.ReadEnumAttribute(reader, typeof(AutoRange), "YAxisAmountAutoRange");
            YCostAxisControl.AxisAutoRange = (AutoRange)XMLRWTools.ReadEnumAttribute(reader, typeof(AutoRange), "YAxisCostAutoRange");

            IsAmountSeriesVisible = XMLRWTools.ReadBooleanAttribute(reader, "IsAmountSeriesVisible");
            IsCostSeriesVisible = XMLRWTools.ReadBooleanAttribute(reader, "IsCostSeriesVisible");
            IsTrendSeriesVisible = XMLRWTools.ReadBooleanAttribute(reader, "IsTrendSeriesVisible");

            SelectedPeriodPresetType = (ConsumptionValuePeriodPresetType)XMLRWTools.ReadEnumAttribute(reader, typeof(ConsumptionValuePeriodPresetType) ,"SelectedPeriodPresetType");

            ChannelPanelVisibility = XMLRWTools.ReadBooleanAttribute(reader, "ChannelPanelVisibility");
            ChartSettingsPanelVisibility = XMLRWTools.ReadBooleanAttribute(reader, "ChartSettingsPanelVisibility");

            // If the reader sits on an attribute, MoveToElement brings it back to the element
            // node. Skip then moves past the whole element, children included, so the caller
            // continues after it.
            reader.MoveToElement();
            reader.Skip();
        }


        /// <summary>
        /// XmlSerializer writes the element's start and end tags around this call, so only
        /// attributes are added here and there are no child elements for ReadXml to read.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XMLRWTools.WriteDoubleAttribute(writer, "ToolTipFontSize", ToolTipFontSize);

            XMLRWTools.WriteEnumAttribute(writer, "ChartTheme", ChartTheme);
            XMLRWTools.WriteStringAttribute(writer, "ChartTitle", ChartTitle);
            XMLRWTools.WriteBooleanAttribute(writer, "DragModifierEnabled", DragModifierEnabled);
            XMLRWTools.WriteInt32Attribute(writer, "GridThickness", GridThickness);
            XMLRWTools.WriteBooleanAttribute(writer, "MouseWheelZoomEnabled", MouseWheelZoomEnabled);
            XMLRWTools.WriteBooleanAttribute(writer, "ShowCursor", ShowCursor);
            XMLRWTools.WriteEnumAttribute(writer, "XAxisAlignment", XAxisControl.Alignment);
            XMLRWTools.WriteEnumAttribute(writer, "XAxisAutoRange", XAxisControl.AxisAutoRange);
            XMLRWTools.WriteStringAttribute(writer, "XAxisTitle", XAxisControl.AxisTitle);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawLabel", XAxisControl.DrawLabels);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawMajorBands", XAxisControl.DrawMajorBands);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawMajorGridLines", XAxisControl.DrawMajorGridLines);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawMajorTicks", XAxisControl.DrawMajorTicks);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawMinorGridLines", XAxisControl.DrawMinorGridLines);
            XMLRWTools.WriteBooleanAttribute(writer, "XAxisDrawMinorTicks", XAxisControl.DrawMinorTicks);
            // Some attribute names differ from the member paths, such as YAxisAmountAutoRange for
            // YAmountAxisControl.AxisAutoRange. Keep them exactly as ReadXml spells them.
            XMLRWTools.WriteEnumAttribute(writer, "YAxisAmountAutoRange", YAmountAxisControl.AxisAutoRange);
            XMLRWTools.WriteEnumAttribute(writer, "YAxisCostAutoRange", YCostAxisControl.AxisAutoRange);

            XMLRWTools.WriteBooleanAttribute(writer, "IsAmountSeriesVisible", IsAmountSeriesVisible);
            XMLRWTools.WriteBooleanAttribute(writer, "IsCostSeriesVisible", IsCostSeriesVisible);
            XMLRWTools.WriteBooleanAttribute(writer, "IsTrendSeriesVisible", IsTrendSeriesVisible);

            XMLRWTools.WriteEnumAttribute(writer, "SelectedPeriodPresetType", SelectedPeriodPresetType);

            XMLRWTools.WriteBooleanAttribute(writer, "ChannelPanelVisibility", ChannelPanelVisibility);
            XMLRWTools.WriteBooleanAttribute(writer, "ChartSettingsPanelVisibility", ChartSettingsPanelVisibility);
        }
    }
}
