/*
 * Holds the plotter's display and query settings as bindable properties; each setter stores a
 * backing field and raises a change notification under the property's name so bound views refresh.
 * Most settings come in pairs, one for the live chart and one with a Db prefix for the database
 * chart, plus flags for diagram types, zoom, cursors, overview and the database query window. A
 * few setters clamp out-of-range numbers before storing them. ReadXml and WriteXml store the
 * values as attributes of one element under fixed names that must match on both sides, and Clone
 * returns a memberwise copy.
 */
using Sydefen.Definitions.Plotter;
using Sydefen.Definitions.Serialization;
using System;
using System.Windows.Media;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    /// <summary>
    /// Each string passed to OnPropertyChanged must equal its property name exactly; if a property
    /// is renamed and its string is not, bindings to it stop refreshing.
    /// </summary>
    public class PlotterRunTimeSettingsViewModel : BindableObject, ICloneable, IXmlSerializable
    {
        #region Properties
        /// <summary>
        /// Defaults to 8; ReadXml sets this value through the property, so loading it raises a
        /// change notification, unlike the fields ReadXml assigns directly.
        /// </summary>
        public double _ToolTipFontSize = 8;
        public double ToolTipFontSize
        {
            get { return _ToolTipFontSize; }
            set { _ToolTipFontSize = value; OnPropertyChanged("ToolTipFontSize"); }
        }
        private int _GridThickness = 1;
        public int GridThickness
        {
            get { return _GridThickness; }
            set
            {
                // A negative thickness becomes 1 instead of being rejected, but zero passes: -3 is
                // stored as 1 while 0 stays 0.
                if (value < 0)
                    value = 1;

                _GridThickness = value;
                OnPropertyChanged("GridThickness");
            }
        }
        /// <summary>
        /// ColorConverter.ConvertFromString returns object, so the cast unboxes it to Color; the
        /// string is parsed each time an instance is created, when the field initializer runs.
        /// </summary>
        private System.Windows.Media.Color _ScaleColor = (Color)ColorConverter.
            ConvertFromString("#FFFFFFFF");

        public Color ScaleColor
        {
            get { return _ScaleColor; }
            set { _ScaleColor = value; OnPropertyChanged("ScaleColor"); }
        }
        private int _ScaleThickness = 1;
        public int ScaleThickness
        {
            get { return _ScaleThickness; }
            set
            {
                // Same rule as GridThickness: -2 is stored as 1 and 0 is kept.
                if (value < 0)
                    value = 1;

                _ScaleThickness = value;
                OnPropertyChanged("ScaleThickness");
            }
        }

        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until it is set or read from XML.
        /// </summary>
        private DiagramSeriesType _DiagramSeriesType;

        public DiagramSeriesType DiagramSeriesType
        {
            get { return _DiagramSeriesType; }
            set { _DiagramSeriesType = value; OnPropertyChanged("DiagramSeriesType"); }
        }

        private int _CurveThickness = 1;
        public int CurveThickness
        {
            get { return _CurveThickness; }
            set
            {
                // Unlike the grid and scale thickness, zero is also replaced here: 0 and -4 both
                // become 1, so this setter never stores a curve thickness below 1.
                if (value <= 0)
                    value = 1;
                _CurveThickness = value;
                OnPropertyChanged("CurveThickness");
            }
        }
        private string _XAxisTitle = string.Empty;
        public string XAxisTitle
        {
            get { return _XAxisTitle; }
            set
            {
                _XAxisTitle = value;
                OnPropertyChanged("XAxisTitle");
            }
        }
        /// <summary>
        /// A custom .NET date format: two-digit day and month separated by dots, a space, then
        /// 24-hour hours and minutes, with no year.
        /// </summary>
        private string _XAxisDateFormat = "dd.MM. HH:mm";
        public string XAxisDateFormat
        {
            get { return _XAxisDateFormat; }
            set
            {
                _XAxisDateFormat = value;
                OnPropertyChanged("XAxisDateFormat");
            }
        }
        /// <summary>
        /// Automatic scaling is on by default for both charts.
        /// </summary>
        private bool _AutoScale = true;

        public bool AutoScale
        {
            get { return _AutoScale; }
            set { _AutoScale = value; OnPropertyChanged("AutoScale"); }
        }
        private bool _DbAutoScale = true;

        public bool DbAutoScale
        {
            get { return _DbAutoScale; }
            set { _DbAutoScale = value; OnPropertyChanged("DbAutoScale"); }
        }
        /// <summary>
        /// The default manual range runs from 0 to 100; the setters accept any pair, so YRangeMin
        /// can be set above YRangeMax.
        /// </summary>
        private double _YRangeMax = 100;

        public double YRangeMax
        {
            get { return _YRangeMax; }
            set { _YRangeMax = value; OnPropertyChanged("YRangeMax"); }
        }

        private double _YRangeMin = 0;
        public double YRangeMin
        {
            get { return _YRangeMin; }
            set { _YRangeMin = value; OnPropertyChanged("YRangeMin"); }
        }

        private bool _YScaleLogarithmic;
        public bool YScaleLogarithmic
        {
            get { return _YScaleLogarithmic; }
            set { _YScaleLogarithmic = value; OnPropertyChanged("YScaleLogarithmic"); }
        }
        private bool _YDbScaleLogarithmic;

        public bool YDbScaleLogarithmic
        {
            get { return _YDbScaleLogarithmic; }
            set { _YDbScaleLogarithmic = value; OnPropertyChanged("YDbScaleLogarithmic"); }
        }
        private string _ChartTitle = string.Empty;
        public string ChartTitle
        {
            get { return _ChartTitle; }
            set
            {
                _ChartTitle = value;
                OnPropertyChanged("ChartTitle");
            }
        }
        private string _YAxisTitle = string.Empty;
        public string YAxisTitle
        {
            get { return _YAxisTitle; }
            set
            {
                _YAxisTitle = value;
                OnPropertyChanged("YAxisTitle");
            }
        }
        /// <summary>
        /// Both the live and the database chart start with the BlueSteel theme.
        /// </summary>
        private SciChartThemes _ChartThemeEnum = SciChartThemes.BlueSteel;
        public SciChartThemes ChartThemeEnum
        {
            get { return _ChartThemeEnum; }
            set
            {
                _ChartThemeEnum = value;
                OnPropertyChanged("ChartThemeEnum");
            }
        }
        private SciChartThemes _DbChartThemeEnum = SciChartThemes.BlueSteel;
        public SciChartThemes DbChartThemeEnum
        {
            get { return _DbChartThemeEnum; }
            set
            {
                _DbChartThemeEnum = value;
                OnPropertyChanged("DbChartThemeEnum");
            }
        }

        /// <summary>
        /// Defaults to 60; the setter takes any value, including zero or a negative number.
        /// WriteXml and ReadXml store it under the attribute name "_XWindowSize".
        /// </summary>
        private int _XWindowSize = 60;
        public int XWindowSize
        {
            get { return _XWindowSize; }
            set
            {
                _XWindowSize = value;
                OnPropertyChanged("XWindowSize");
            }
        }
        /// <summary>
        /// The full SciChart namespace is written out because this file has no using for it; both Y
        /// axes default to Left.
        /// </summary>
        private SciChart.Charting.Visuals.Axes.AxisAlignment _YAxisAlignment =
              SciChart.Charting.Visuals.Axes.AxisAlignment.Left;
        public SciChart.Charting.Visuals.Axes.AxisAlignment YAxisAlignment
        {
            get { return _YAxisAlignment; }
            set
            {
                _YAxisAlignment = value;
                OnPropertyChanged("YAxisAlignment");
            }
        }
        private SciChart.Charting.Visuals.Axes.AxisAlignment _YDbAxisAlignment =
              SciChart.Charting.Visuals.Axes.AxisAlignment.Left;

        public SciChart.Charting.Visuals.Axes.AxisAlignment YDbAxisAlignment
        {
            get { return _YDbAxisAlignment; }
            set { _YDbAxisAlignment = value; OnPropertyChanged("YDbAxisAlignment"); }
        }

        /// <summary>
        /// The left flag starts true and the right one false, matching the Left default of
        /// YAxisAlignment; the setters do not clear each other, so both flags can be true at once.
        /// </summary>
        private bool _TglBtnLeftChecked = true;
        public bool TglBtnLeftChecked
        {
            get { return _TglBtnLeftChecked; }
            set
            {
                _TglBtnLeftChecked = value;
                OnPropertyChanged("TglBtnLeftChecked");
            }
        }

        private bool _TglBtnRightChecked = false;
        public bool TglBtnRightChecked
        {
            get { return _TglBtnRightChecked; }
            set
            {
                _TglBtnRightChecked = value;
                OnPropertyChanged("TglBtnRightChecked");
            }
        }
        private bool _DbTglBtnLeftChecked = true;
        public bool DbTglBtnLeftChecked
        {
            get { return _DbTglBtnLeftChecked; }
            set
            {
                _DbTglBtnLeftChecked = value;
                OnPropertyChanged("DbTglBtnLeftChecked");
            }
        }

        private bool _DbTglBtnRightChecked = false;

        public bool DbTglBtnRightChecked
        {
            get { return _DbTglBtnRightChecked; }
            set { _DbTglBtnRightChecked = value; OnPropertyChanged("DbTglBtnRightChecked"); }
        }

        /// <summary>
        /// Among the live diagram-type flags only Line starts true, and all Db diagram-type flags
        /// start false; no setter clears the other flags, so several can be true together.
        /// </summary>
        private bool _DiagrammTypeAreaIsActive = false;

        public bool DiagrammTypeAreaIsActive
        {
            get { return _DiagrammTypeAreaIsActive; }
            set { _DiagrammTypeAreaIsActive = value; OnPropertyChanged("DiagrammTypeAreaIsActive"); }
        }
        private bool _DiagrammTypeLineIsActive = true;

        public bool DiagrammTypeLineIsActive
        {
            get { return _DiagrammTypeLineIsActive; }
            set { _DiagrammTypeLineIsActive = value; OnPropertyChanged("DiagrammTypeLineIsActive"); }
        }


        private bool _DiagrammTypePointIsActive = false;

        public bool DiagrammTypePointIsActive
        {
            get { return _DiagrammTypePointIsActive; }
            set { _DiagrammTypePointIsActive = value; OnPropertyChanged("DiagrammTypePointIsActive"); }
        }

        private bool _DiagrammTypeStripesIsActive = false;

        public bool DiagrammTypeStripesIsActive
        {
            get { return _DiagrammTypeStripesIsActive; }
            set { _DiagrammTypeStripesIsActive = value; OnPropertyChanged("DiagrammTypeStripesIsActive"); }
        }
        private bool _DbDiagrammTypeLineIsActive = false;

        public bool DbDiagrammTypeLineIsActive
        {
            get { return _DbDiagrammTypeLineIsActive; }
            set { _DbDiagrammTypeLineIsActive = value; OnPropertyChanged("DbDiagrammTypeLineIsActive"); }
        }
        private bool _DbDiagrammTypeAreaIsActive = false;

        public bool DbDiagrammTypeAreaIsActive
        {
            get { return _DbDiagrammTypeAreaIsActive; }
            set { _DbDiagrammTypeAreaIsActive = value; OnPropertyChanged("DbDiagrammTypeAreaIsActive"); }
        }

        private bool _DbDiagrammTypePointIsActive = false;

        public bool DbDiagrammTypePointIsActive
        {
            get { return _DbDiagrammTypePointIsActive; }
            set { _DbDiagrammTypePointIsActive = value; OnPropertyChanged("DbDiagrammTypePointIsActive"); }
        }

        private bool _DbDiagrammTypeStripesIsActive = false;

        public bool DbDiagrammTypeStripesIsActive
        {
            get { return _DbDiagrammTypeStripesIsActive; }
            set { _DbDiagrammTypeStripesIsActive = value; OnPropertyChanged("DbDiagrammTypeStripesIsActive"); }
        }

        private bool _IsZoomMode = false;

        public bool IsZoomMode
        {
            get { return _IsZoomMode; }
            set { _IsZoomMode = value; OnPropertyChanged("IsZoomMode"); }
        }
        private bool _DbIsZoomMode = false;

        public bool DbIsZoomMode
        {
            get { return _DbIsZoomMode; }
            set { _DbIsZoomMode = value; OnPropertyChanged("DbIsZoomMode"); }
        }

        private bool _ShowDbChartCursor = false;

        public bool ShowDbChartCursor
        {
            get { return _ShowDbChartCursor; }
            set { _ShowDbChartCursor = value; OnPropertyChanged("ShowDbChartCursor"); }
        }
        private bool _ShowChartCursor = false;

        public bool ShowChartCursor
        {
            get { return _ShowChartCursor; }
            set { _ShowChartCursor = value; OnPropertyChanged("ShowChartCursor"); }
        }


        /// <summary>
        /// Defaults to 60.
        /// </summary>
        private int _FeedUpdateTime = 60;
        public int FeedUpdateTime
        {
            get { return _FeedUpdateTime; }
            set
            {
                // Out-of-range values fall back to 1, not to the nearest bound: 1000 becomes 1, 0
                // becomes 1, and 999 stays 999.
                if (value < 1 || value > 999)
                    value = 1;

                _FeedUpdateTime = value;
                OnPropertyChanged("FeedUpdateTime");
            }
        }
        private bool _ShowLegend = false;

        public bool ShowLegend
        {
            get { return _ShowLegend; }
            set { _ShowLegend = value; OnPropertyChanged("ShowLegend"); }
        }

        private bool _ShowOverview = true;

        public bool ShowOverview
        {
            get { return _ShowOverview; }
            set { _ShowOverview = value; }
        }

        private bool _DbShowOverview = true;

        public bool DbShowOverview
        {
            get { return _DbShowOverview; }
            set { _DbShowOverview = value; OnPropertyChanged("DbShowOverview"); }
        }

        /// <summary>
        /// DateTime.Now is read when each instance is created, so a new instance covers the last
        /// day up to that moment; From and To read the clock separately, so To can be marginally
        /// later than From plus one day.
        /// </summary>
        private DateTime _DbQueryDateTimeFrom = DateTime.Now.AddDays(-1);
        public DateTime DbQueryDateTimeFrom
        {
            get { return _DbQueryDateTimeFrom; }
            set { _DbQueryDateTimeFrom = value; OnPropertyChanged("DbQueryDateTimeFrom"); }
        }

        private DateTime _DbQueryDateTimeTo = DateTime.Now;
        public DateTime DbQueryDateTimeTo
        {
            get { return _DbQueryDateTimeTo; }
            set { _DbQueryDateTimeTo = value; OnPropertyChanged("DbQueryDateTimeTo"); }
        }

        #endregion



        /// <summary>
        /// All defaults come from the field initializers; a public parameterless constructor lets
        /// XML serialization create the instance before ReadXml fills it.
        /// </summary>
        public PlotterRunTimeSettingsViewModel()
        { }



        #region Public Methodes
        public object Clone()
        {
            // Every field declared in this class is a value type, an enum, a Color, a DateTime or
            // an immutable string, so changing a setting on the copy leaves the same setting on
            // the original unchanged.
            var clone = MemberwiseClone();
            return clone;
        }
        #endregion
        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Fields are assigned directly, so the setters' range rules are skipped and no change
            // notification fires: a stored GridThickness of -5 or FeedUpdateTime of 0 is loaded as
            // it is, and views already bound to this object are not told about the new values.
            _GridThickness = reader.ReadInt32Attribute("GridThickness");
            _ScaleColor = reader.ReadColorAttribute("ScaleColor");
            _ScaleThickness = reader.ReadInt32Attribute("ScaleThickness");
            _DiagramSeriesType = (DiagramSeriesType)reader.ReadEnumAttribute(typeof(DiagramSeriesType),
                              "DiagramSeriesType");
            _CurveThickness = reader.ReadInt32Attribute("CurveThickness");
            _XAxisTitle = reader.ReadStringAttribute("XAxisTitle");
            _XAxisDateFormat = reader.ReadStringAttribute("XAxisDateFormat");
            _AutoScale = reader.ReadBooleanAttribute("AutoScale");
            _DbAutoScale = reader.ReadBooleanAttribute("DbAutoScale");
            _YRangeMax = reader.ReadDoubleAttribute("YRangeMax");
            _YRangeMin = reader.ReadDoubleAttribute("YRangeMin");
            _YScaleLogarithmic = reader.ReadBooleanAttribute("YScaleLogarithmic");
            _YDbScaleLogarithmic = reader.ReadBooleanAttribute("YDbScaleLogarithmic");
            _ChartTitle = reader.ReadStringAttribute("ChartTitle");
            _YAxisTitle = reader.ReadStringAttribute("YAxisTitle");
            _ChartThemeEnum = (SciChartThemes)reader.ReadEnumAttribute(typeof(SciChartThemes),
                             "ChartThemeEnum");
            _DbChartThemeEnum = (SciChartThemes)reader.ReadEnumAttribute(typeof(SciChartThemes),
                            "DbChartThemeEnum");
            // The attribute name has a leading underscore to match WriteXml; renaming it on only
            // one side breaks the round trip for XWindowSize.
            _XWindowSize = reader.ReadInt32Attribute("_XWindowSize");
            _YAxisAlignment = (SciChart.Charting.Visuals.Axes.AxisAlignment)reader.
                            ReadEnumAttribute(typeof(SciChart.Charting.Visuals.Axes.AxisAlignment),
                             "YAxisAlignment");
            _YDbAxisAlignment = (SciChart.Charting.Visuals.Axes.AxisAlignment)reader.
                            ReadEnumAttribute(typeof(SciChart.Charting.Visuals.Axes.AxisAlignment),
                            "YDbAxisAlignment");
            _DiagrammTypeAreaIsActive = reader.ReadBooleanAttribute("DiagrammTypeAreaIsActive");
            _DiagrammTypePointIsActive = reader.ReadBooleanAttribute("DiagrammTypePointIsActive");
            _DiagrammTypeStripesIsActive = reader.ReadBooleanAttribute("DiagrammTypeStripesIsActive");
            // WriteXml writes no live line attribute, so the live flag is taken from the Db
            // attribute.
            _DiagrammTypeLineIsActive = reader.ReadBooleanAttribute("DbDiagrammTypeLineIsActive");
            // Both the live and the Db line flags are read from the same attribute, so they are
            // always equal after loading.
            _DbDiagrammTypeLineIsActive = reader.ReadBooleanAttribute("DbDiagrammTypeLineIsActive");

            _DbDiagrammTypeAreaIsActive = reader.ReadBooleanAttribute("DbDiagrammTypeAreaIsActive");
            _DbDiagrammTypePointIsActive = reader.ReadBooleanAttribute("DbDiagrammTypePointIsActive");
            _DbDiagrammTypeStripesIsActive = reader.ReadBooleanAttribute("DbDiagrammTypeStripesIsActive");
            _IsZoomMode = reader.ReadBooleanAttribute("IsZoomMode");
            _ShowDbChartCursor = reader.ReadBooleanAttribute("ShowDbChartCursor");
            _ShowChartCursor = reader.ReadBooleanAttribute("ShowChartCursor");

            // Read into the field, so the 1 to 999 rule of the setter does not apply to loaded
            // values.
            _FeedUpdateTime = reader.ReadInt32Attribute("FeedUpdateTime");

            _TglBtnLeftChecked = reader.ReadBooleanAttribute("TglBtnLeftChecked");

            _TglBtnRightChecked = reader.ReadBooleanAttribute("TglBtnRightChecked");

            _DbTglBtnLeftChecked = reader.ReadBooleanAttribute("DbTglBtnLeftChecked");

            _DbTglBtnRightChecked = reader.ReadBooleanAttribute("DbTglBtnRightChecked");

            _ShowOverview = reader.ReadBooleanAttribute("ShowOverview");

            _DbShowOverview = reader.ReadBooleanAttribute("DbShowOverview");

            // The query window stored in the file replaces the clock-based defaults set when the
            // instance was created.
            _DbQueryDateTimeFrom = reader.ReadDateTimeAttribute("DbQueryDateTimeFrom");
            _DbQueryDateTimeTo = reader.ReadDateTimeAttribute("DbQueryDateTimeTo");

            // This is the last value read, so its change notification fires only after all other
            // fields have been set.
            ToolTipFontSize = reader.ReadDoubleAttribute("ToolTipFontSize");

        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes every value as an attribute of the current element, in the same order ReadXml
            // reads them; the element around them is opened and closed by the caller, as
            // IXmlSerializable expects.
            writer.WriteInt32Attribute("GridThickness", _GridThickness);
            writer.WriteColorAttribute("ScaleColor", _ScaleColor);
            writer.WriteInt32Attribute("ScaleThickness", _ScaleThickness);
            writer.WriteEnumAttribute("DiagramSeriesType", _DiagramSeriesType);
            writer.WriteInt32Attribute("CurveThickness", _CurveThickness);
            writer.WriteStringAttribute("XAxisTitle", _XAxisTitle);
            writer.WriteStringAttribute("XAxisDateFormat", _XAxisDateFormat);
            writer.WriteBooleanAttribute("AutoScale", _AutoScale);
            writer.WriteBooleanAttribute("DbAutoScale", _DbAutoScale);
            writer.WriteDoubleAttribute("YRangeMax", _YRangeMax);
            writer.WriteDoubleAttribute("YRangeMin", _YRangeMin);
            writer.WriteBooleanAttribute("YScaleLogarithmic", _YScaleLogarithmic);
            writer.WriteBooleanAttribute("YDbScaleLogarithmic", _YDbScaleLogarithmic);
            writer.WriteStringAttribute("ChartTitle", _ChartTitle);
            writer.WriteStringAttribute("YAxisTitle", _YAxisTitle);
            writer.WriteEnumAttribute("ChartThemeEnum", _ChartThemeEnum);
            writer.WriteEnumAttribute("DbChartThemeEnum", _DbChartThemeEnum);
            // The property returns the field unchanged, so this writes the same value that ReadXml
            // later reads back under "_XWindowSize".
            writer.WriteInt32Attribute("_XWindowSize", this.XWindowSize);
            writer.WriteEnumAttribute("YAxisAlignment", _YAxisAlignment);
            writer.WriteEnumAttribute("YDbAxisAlignment", _YDbAxisAlignment);
            writer.WriteBooleanAttribute("DiagrammTypeAreaIsActive", _DiagrammTypeAreaIsActive);
            writer.WriteBooleanAttribute("DiagrammTypePointIsActive", _DiagrammTypePointIsActive);
            writer.WriteBooleanAttribute("DiagrammTypeStripesIsActive", _DiagrammTypeStripesIsActive);
            writer.WriteBooleanAttribute("DbDiagrammTypeLineIsActive", _DbDiagrammTypeLineIsActive);
            writer.WriteBooleanAttribute("DbDiagrammTypeAreaIsActive", _DbDiagrammTypeAreaIsActive);
            writer.WriteBooleanAttribute("DbDiagrammTypePointIsActive", _DbDiagrammTypePointIsActive);
            writer.WriteBooleanAttribute("DbDiagrammTypeStripesIsActive", _DbDiagrammTypeStripesIsActive);
            writer.WriteBooleanAttribute("IsZoomMode", _IsZoomMode);
            writer.WriteBooleanAttribute("ShowDbChartCursor", _ShowDbChartCursor);
            writer.WriteBooleanAttribute("ShowChartCursor", _ShowChartCursor);

            writer.WriteInt32Attribute("FeedUpdateTime", _FeedUpdateTime);

            writer.WriteBooleanAttribute("TglBtnLeftChecked", _TglBtnLeftChecked);
            writer.WriteBooleanAttribute("TglBtnRightChecked", _TglBtnRightChecked);
            writer.WriteBooleanAttribute("DbTglBtnLeftChecked", _DbTglBtnLeftChecked);
            writer.WriteBooleanAttribute("DbTglBtnRightChecked", _DbTglBtnRightChecked);

            writer.WriteBooleanAttribute("ShowOverview", _ShowOverview);
            writer.WriteBooleanAttribute("DbShowOverview", _DbShowOverview);

            // The properties return their fields unchanged, so writing through them gives the same
            // values as the fields.
            writer.WriteDateTimeAttribute("DbQueryDateTimeFrom", DbQueryDateTimeFrom);
            writer.WriteDateTimeAttribute("DbQueryDateTimeTo", DbQueryDateTimeTo);

            writer.WriteDoubleAttribute("ToolTipFontSize", ToolTipFontSize);

        }

        #endregion
    }
}
