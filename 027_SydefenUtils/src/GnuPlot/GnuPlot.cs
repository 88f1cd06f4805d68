/*
 * Plain data holders that describe a plot. GraphData carries one series with its values, color,
 * axis choice and plot type, ValueData carries one labelled and colored value, and DiagramInfo
 * carries the diagram-wide layout, ranges, fonts, margins and extra command lines. These classes
 * have no methods, so the field defaults are their only logic.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;


namespace Sydefen.Utils.GnuPlot
{
        public class GraphData
        {

            public string Name;
            public string GraphColorHexString;
            public bool SecondaryAxis;

            public int LineWidth = 4;
            /// <summary>
            /// Time-stamped series kept in list order; unlike the dictionary below, it can hold
            /// repeated timestamps.
            /// </summary>
            public List<KeyValuePair<DateTime, float>> DatetimeFloatValues;
            /// <summary>
            /// SortedDictionary keeps entries in ascending order of their float key, and adding a
            /// key that is already present throws.
            /// </summary>
            public SortedDictionary<float, ValueData> LabledFloatFloatValues;
            public Definitions.GnuplotCommon.PlotTypes PlotType;

            public string DataFile;
        }
        public class ValueData
        {
            /// <summary>
            /// Each value starts with this hex color string unless the caller replaces it.
            /// </summary>
            public string Color = "#00FF00";
            public string Label;
            public float Value;
        }
        public class DiagramInfo
        {
            public bool ShowGrid;
            public double GridThickness;
            public string Title;

            public string LabelX;
            public string LabelY;
            public string LabelY2;

            public int YMin;
            /// <summary>
            /// The primary Y range defaults to 0..10000 (YMin takes the int default 0), the same
            /// span as the secondary axis below.
            /// </summary>
            public int YMax = 10000;
            public int Y2Min = 0;
            public int Y2Max = 10000;

            public int GridYCount = 10;
            public bool RectEnable;

            public string FormatAxisX = "%H:%M";
            public string TimeFormatCsv = "%H:%M";
            /// <summary>
            /// The X limits are strings in the "%H:%M" pattern above, so by default they cover one
            /// day, from 00:00 to 23:59.
            /// </summary>
            public string XMin = "00:00";
            public string XMax = "23:59";

            /// <summary>
            /// The colors start as empty strings rather than null, and the lists start empty, so
            /// readers can use them without null checks.
            /// </summary>
            public string BackColor = "";
            public string ForeColor = "";
            public string RectColor = "";
            public List<string> AdditionalLines = new List<string>() ;

            public string RectBorder = "";
            public string RectStartX;
            public string RectEndX;
            public string RectStartY = "graph 0";
            public string RectEndY = "graph 1";

            public int FontsizeAxis;
            public int FontsizeText;
            public int FontsizeTitle;

            public int LineWidth = 4;

            public int ReslolutionX;
            public int ReslolutionY;

            public int OffsetLableX;
            public int OffsetLableY;
            public int OffsetLableY2;

            public int MarginLeft;
            public int MarginRight;
            public int MarginBottom;
            public int MarginTop;

            public bool FilledCurves;
            public bool BarChart;

            public bool SecondaryAxis;

            public bool PieChart;
            public List<string> PieChartPlotLines = new List<string>();
            public List<string> SpecificPlotLines = new List<string>();
        }  
}
