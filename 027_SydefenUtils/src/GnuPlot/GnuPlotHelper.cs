/*
 * Builds and runs a gnuplot script that renders several data series into one image file.
 * PlotMultipleGraphs writes each series to its own semicolon-separated data file and collects
 * indexed gnuplot assignment lines and plot commands. It then fills a dictionary mapping template
 * placeholders to values from DiagramInfo. GenerateScript copies the template with every
 * placeholder replaced. CallGnuPlot runs the gnuplot executable on that script under a shared
 * lock. The image is first written to the temp folder, then moved to the requested path and opened
 * to everyone. Progress and errors are collected in one result text instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using DevExpress.Xpf.Core.Native;
using Sydefen.Definitions.GnuplotCommon;
using Microsoft.Win32;

namespace Sydefen.Utils.GnuPlot
{
    public static class GnuPlotHelper
    {
        /// <summary>
        /// Returns true once gnuplot has run without error output, even when only the later move or
        /// permission step failed; those failures show up in resultInfo alone. A failure writing
        /// any data file returns false at once, before the script is generated.
        /// </summary>
        public static bool PlotMultipleGraphs(List<GraphData> graphData, DiagramInfo info, string componentId, string outputFile, string template, string scriptSuffix, out string resultInfo, string timeFormatString = "HH:mm:ss")
        {
            bool rv = false;
            // The gnuplot folder is looked up under an install location read from a fixed key
            // below HKEY_CURRENT_USER; without that value the application's base directory is
            // used.
            string applicationPath = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Sample Automation Ltd\EisBär SCADA 3.0", "InstallLocation", null);
            if (applicationPath == null)
            {
                applicationPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            FileInfo fileInfo = new FileInfo(outputFile);
            // With no suffix the output file name is used, so plots of one component to different
            // files get distinct script names in the temp folder.
            if (string.IsNullOrEmpty(scriptSuffix))
            {
                scriptSuffix = fileInfo.Name;
            }
            string script = "temp_run_script_plot_series_" + componentId + "_" + scriptSuffix + ".gpl";
            script = Path.GetTempPath() + script;
            resultInfo = "Script = " + script;
            int cnt = graphData.Count;
            List<string> fileNames = new List<string>();
            List<string> dataFileLines = new List<string>();
            List<string> headers = new List<string>();
            
            List<string> graphColorLines = new List<string>();
            List<string> lineWidthLines = new List<string>();
            int idx = 0;
            // Fixed en-US culture so numbers are written with a decimal point; the "F" format
            // gives two decimals, e.g. 3.14159 becomes "3.14".
            CultureInfo c = CultureInfo.GetCultureInfo("en-US");
            List<string> plotWithLines = new List<string>();
            Dictionary<string, string> enableDptions = new Dictionary<string, string>();
            foreach (GraphData gd in graphData)
            {
                // idx is 1-based and counts every series, giving the index for dataFiles,
                // graphColors and columnNames.
                idx++;
                List<string> lines = new List<string>();
                bool firsItem = true;
                //Datetime sample
                if (gd.DatetimeFloatValues != null)
                {
                    foreach (KeyValuePair<DateTime, float> kv in gd.DatetimeFloatValues)
                    {
                        // Each sample becomes "time;value", e.g. "12:00:00;3.50". The first sample
                        // is written twice, so a one-sample series still has two data lines.
                        lines.Add(kv.Key.ToString(timeFormatString) + ";" + string.Join(";", new[] { kv.Value.ToString("F", c) }));
                        if (firsItem)
                        {
                            lines.Add(kv.Key.ToString(timeFormatString) + ";" + string.Join(";", new[] { kv.Value.ToString("F", c) }));
                        }
                        firsItem = false;

                    }
                    string withStrgin = "with lines";
                    if (gd.PlotType == PlotTypes.Areas)
                    {
                        withStrgin = "with filledcurves above x";
                    }
                    else if (gd.PlotType == PlotTypes.Boxes)
                    {
                        withStrgin = "with boxes";
                    }
                    lineWidthLines.Add(string.Format("lineWidths[{0}] = {1}", idx, gd.LineWidth));
                    string secondaryAxisString = "x1y1";
                    if (gd.SecondaryAxis)
                    {
                        secondaryAxisString = "x1y2";
                    }
                    string plotCommand = "plot";
                    if (plotWithLines.Count > 0)
                    {
                        plotCommand = "replot";
                    }
                    // plotItem counts only the date/time series handled so far. The first one
                    // issues "plot" and each later one "replot", so all lines land in one image.
                    var plotItem = plotWithLines.Count + 1;
                    plotWithLines.Add(string.Format("{0} dataFiles[{1}] using 1:2 axes {2} {3} lt rgb graphColors[{4}] lw lineWidths[{5}] title columnNames[{6}]", plotCommand, plotItem, secondaryAxisString, withStrgin, plotItem, plotItem, plotItem));
                }
                else if (gd.LabledFloatFloatValues != null)
                {
                    List<string> styles = new List<string>();
                    List<string> boxxes = new List<string>();
                    // Pie chart
                    int i = 0;
                    foreach (KeyValuePair<float, ValueData> kv in gd.LabledFloatFloatValues)
                    {
                        // Each row is "key;label;value", with the formatted key standing in for a
                        // missing label, e.g. key 1 and value 42 give "1.00;1.00;42.00".
                        string lbl = string.IsNullOrEmpty(kv.Value.Label) ? kv.Key.ToString("F", c) : kv.Value.Label;
                        lines.Add(kv.Key.ToString("F", c) + ";" + lbl + ";" + string.Join(";", new[] { kv.Value.Value.ToString("F", c) }));
                        styles.Add($"set style line {i + 1} lc rgb \"{kv.Value.Color}\"");
                        // "every ::i::i" selects only row i of the data file, so each box is drawn
                        // with its own line style i+1 and labelled on the x axis by column 2.
                        boxxes.Add($"'{gd.DataFile}' every ::{i}::{i} using 1:3:xtic(2) with boxes ls {i + 1}");
                        i++;
                    }
                    if (info.BarChart)
                    {
                        // A later labelled series appends its boxes to the same plot command.
                        if (enableDptions.ContainsKey("#SPECIFIC_PLOT_LINES#"))
                        {
                            enableDptions["#SPECIFIC_PLOT_LINES#"] += ", \\\r\n" + string.Join(", \\\r\n", boxxes);
                        }
                        else
                        {
                            enableDptions.Add("#SPECIFIC_PLOT_LINES#", "plot " + string.Join(", \\\r\n", boxxes));
                        }
                        info.AdditionalLines.AddRange(styles);
                    }
                    else
                    {
                        // For labelled data not drawn as a bar chart, this placeholder is replaced
                        // with empty text in the template.
                        if (!enableDptions.ContainsKey("#USE_DEFAULT_PLOT_LINE#"))
                        {
                            enableDptions.Add("#USE_DEFAULT_PLOT_LINE#", "");
                        }
                    }
                }

                fileNames.Add(gd.DataFile);

                dataFileLines.Add(string.Format("dataFiles[{0}] = '{1}'", idx, gd.DataFile));
                graphColorLines.Add(string.Format("graphColors[{0}] = '{1}'", idx, gd.GraphColorHexString));
                headers.Add(string.Format("columnNames[{0}] = '{1}'", idx, gd.Name));
                try
                {
                    // Rows are joined with CRLF. Any write failure ends the whole plot with false.
                    File.WriteAllText(gd.DataFile, string.Join("\r\n", lines));
                }
                catch (Exception e)
                {
                    resultInfo = resultInfo + "\r\nException creating data file \"" + gd.DataFile + "\" -> " + e.Message;
                    return rv;
                }
            }
            try
            {
                fileInfo = new FileInfo(outputFile);
                // gnuplot writes into the temp folder under the final file name; the file is moved
                // to outputFile only after a successful run.
                string oFile = Path.GetTempPath() + fileInfo.Name;
                // With a grid shown, line style 100 uses the foreground colour and grid thickness,
                // and only y-axis grid lines are drawn.
                string gridLines = info.ShowGrid ? "set grid noxtics ytics " : "set grid noxtics noytics ";
                if (info.ShowGrid)
                {
                    gridLines = "set style line 100 lc rgb '" + info.ForeColor + "' lt 1 lw " + info.GridThickness.ToString("F", c) + "; " + gridLines + " ls 100";
                }

                string plotLineStyle = "with boxes";
                if (!info.BarChart)
                {
                    plotLineStyle = info.FilledCurves ? "with filledcurves above x" : "with lines";
                }
                // Date/time series supply their own plot and replot commands through this
                // placeholder.
                if (plotWithLines.Count > 0)
                {
                    enableDptions.Add("#SPECIFIC_PLOT_LINES#", string.Join("\r\n", plotWithLines));
                }

                string y2Axis = "";
                string borders = "3";
                // "#" comments out template lines tagged for the second y axis. Borders use
                // gnuplot's bitmask: 3 is bottom plus left, and 11 adds the right border (8) for
                // the y2 axis.
                string lineStyleToDisable = "#";
                if (info.SecondaryAxis)
                {
                    lineStyleToDisable = "";
                    borders = "11";
                    y2Axis = "set y2tics font AxisFont nomirror";
                }

                // Every key is replaced literally in every template line by GenerateScript.
                // Numeric ranges use the en-US culture, while other counts use the current
                // culture's default formatting.
                var patches = new Dictionary<string, string>
                {
                    {"#BACKCOLOR#", info.BackColor },
                    {"#FORECOLOR#", info.ForeColor },
                    {"#RECTCOLOR#", info.RectColor },
                    {"#XRANGE_MIN#", info.XMin},
                    {"#XRANGE_MAX#", info.XMax},
                    {"#YRANGE_MIN#", ((float)info.YMin).ToString("F", c)},
                    {"#YRANGE_MAX#", ((float)info.YMax).ToString("F", c)},
                    {"#GRID_Y_COUNT#", info.GridYCount.ToString()},
                    {"#DISABLE_Y2#", lineStyleToDisable},
                    {"#Y2RANGE_MIN#", ((float)info.Y2Min).ToString("F", c)},
                    {"#Y2RANGE_MAX#", ((float)info.Y2Max).ToString("F", c)},
                    {"#TITLE#", info.Title},
                    {"#X_LABEL#", info.LabelX},
                    {"#Y_LABEL#", info.LabelY},
                    {"#Y2_LABEL#", info.LabelY2},
                    {"#GRID_LINE#", gridLines},
                    {"#TIME_FORMAT_CSV#", info.TimeFormatCsv},
                    {"#FORMAT_X#", info.FormatAxisX},
                    {"#Y2AXIS_LINE#", y2Axis},
                    {"#BORDERS#", borders},
                    {"#FONTSIZE_AXIS#", info.FontsizeAxis.ToString()},
                    {"#FONTSIZE_TEXT#", info.FontsizeText.ToString()},
                    {"#FONTSIZE_TITLE#", info.FontsizeTitle.ToString()},
                    {"#RESOLUTION_X#", info.ReslolutionX.ToString()},
                    {"#RESOLUTION_Y#", info.ReslolutionY.ToString()},
                    {"#OFFSET_LABLE_XAXIS#", info.OffsetLableX.ToString()},
                    {"#OFFSET_LABLE_YAXIS#", info.OffsetLableY.ToString()},
                    {"#OFFSET_LABLE_Y2AXIS#", info.OffsetLableY2.ToString()},
                    {"#LEFT_MARGIN#", info.MarginLeft.ToString()},
                    {"#RIGHT_MARGIN#", info.MarginRight.ToString()},
                    {"#BOTTOM_MARGIN#", info.MarginBottom.ToString()},
                    {"#TOP_MARGIN#", info.MarginTop.ToString()},
                    {"#RECT_DISABLE#", info.RectEnable ? "" : "#"},
                    {"#RECT_BORDER#", info.RectBorder},
                    {"#RECT_START_X#", info.RectStartX},
                    {"#RECT_END_X#", info.RectEndX},
                    {"#RECT_START_Y#", info.RectStartY},
                    {"#RECT_END_Y#", info.RectEndY},
                    {"#LINE_WIDTHS#", string.Join("\r\n", lineWidthLines)},
                    {"#PLOT_WITH_PHRASE#", string.Join("\r\n", new[] {plotLineStyle})},
                    {"#LINE_WIDTH#", info.LineWidth.ToString()},
                    {"#OUT_FILE#", oFile.Replace("\\", "/")},
                    {"#NUMBER_OF_DATA_COLUMNS#", cnt.ToString()},
                    {"#DATA_FILES#", string.Join("\r\n", dataFileLines)},
                    {"#COLUMN_NAMES#", string.Join("\r\n", headers)},
                    {"#COLORS#", string.Join("\r\n", graphColorLines)},
                    {"#ADDITIONAL_LINES#", string.Join("\r\n", info.AdditionalLines)},
                    {"#PIE_PLOTS#", string.Join("\r\n", info.PieChartPlotLines)},
                };
                // Adds the optional placeholders gathered above (bar-chart boxes, date/time plot
                // lines, default plot line) to the fixed ones.
                patches.AddRange(enableDptions);
                string output;
                List<string> additionalGnuplotOptions = new List<string>()
                {
                    "set encoding utf"
                };
                // Steps run in order: script generation, then gnuplot, then replacing the output
                // file. Each stage runs only if the previous one succeeded.
                if (GenerateScript(template, script, patches, out output, additionalGnuplotOptions))
                {
                    resultInfo = resultInfo + "\r\nSuccesfully created script file \"" + script + "\"";
                    if (CallGnuPlot(applicationPath, script, out output))
                    {
                        resultInfo = resultInfo + "\r\nSuccesfully created temporarry output file \"" + oFile + "\" -> " + output;
                        try
                        {
                            // The old file is removed first because File.Move throws when the
                            // destination exists. A failed delete is noted, and the move then
                            // usually fails into the outer catch.
                            if (File.Exists(outputFile))
                            {
                                try
                                {
                                    File.Delete(outputFile);
                                }
                                catch (Exception)
                                {
                                    resultInfo = resultInfo + "\r\nError deleting old output file \"" + outputFile + "\".";
                                }
                            }
                            File.Move(oFile, outputFile);
                            try
                            {
                                // Grants the world (Everyone) SID full control of the image. A
                                // failure here is only reported.
                                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                                FileSecurity fSecurity = File.GetAccessControl(outputFile);
                                fSecurity.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.FullControl, AccessControlType.Allow));
                                File.SetAccessControl(outputFile, fSecurity);

                            }
                            catch (Exception e)
                            {
                                resultInfo = resultInfo + "\r\nError setting file permissions of output file \"" + outputFile + "\": " + e.Message + ".";
                            }
                            resultInfo = resultInfo + "\r\nSuccesfully moved to final output file \"" + outputFile + "\".";
                        }
                        catch (Exception e)
                        {
                            resultInfo = resultInfo + "\r\nError moving to final output file \"" + outputFile + "\": " + e.Message;
                        }
                        rv = true;
                    }
                    else
                    {
                        resultInfo = resultInfo + "\r\nError creating output file \"" + outputFile + "\" -> " + output;
                        rv = false;
                    }
                }
                else
                {
                    resultInfo = resultInfo + "\r\nError creating script file \"" + script + "\" -> " + output;
                }
                // Data files are removed after the script step whatever its result. Delete errors
                // are ignored.
                foreach (string fileName in fileNames)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception)
                    {
                        // just ignore
                    }
                }
            }
            catch (Exception e)
            {
                resultInfo = resultInfo + "\r\nException Message -> " + e.Message;
            }
            return rv;
        }
        
        /// <summary>
        /// Additional commands are written before all template lines. Each template line then has
        /// every placeholder in scriptPatches replaced in dictionary order. An existing script is
        /// deleted first, and if that fails the message is kept while writing is still attempted.
        /// </summary>
        static private bool GenerateScript(string gnuPlotScriptTemplate, string outputScript, Dictionary<string, string> scriptPatches, out string info, List<string> additionalCommands = null)
        {
            bool rv = false;
            info = "";
            List<string> lines = new List<string>();
            if (File.Exists(gnuPlotScriptTemplate))
            {
                try
                {
                    if (File.Exists(outputScript))
                    {
                        try
                        {
                            File.Delete(outputScript);
                        }
                        catch (Exception e)
                        {
                            info = "Exception deleting existing script file \"" + outputScript + "\" -> " + e.Message + "\r\n";
                        }
                    }
                    String[] templateLines = File.ReadAllLines(gnuPlotScriptTemplate);
                    if (additionalCommands != null)
                    {
                        foreach (string s in additionalCommands)
                        {
                            lines.Add(s);
                        }
                    }
                    foreach (String origLine in templateLines)
                    {
                        string line = origLine;
                        foreach (KeyValuePair<string, string> kv in scriptPatches)
                        {
                            line = line.Replace(kv.Key, kv.Value);
                        }

                        lines.Add(line);
                    }
                    try
                    {
                        File.WriteAllLines(outputScript, lines);
                        rv = true;
                    }
                    catch (Exception e)
                    {
                        info = "Exception writing script file \"" + outputScript + "\" -> " + e.Message + "\r\n";
                    }

                }
                catch (Exception e)
                {
                    info = info + "Exception -> " + e.Message;
                }
            }
            else
            {
                info = info + "Script template \"" + gnuPlotScriptTemplate + "\" not found.";
            }
            return rv;
        }

        /// <summary>
        /// Shared by all callers so that only one gnuplot process runs at a time.
        /// </summary>
        private static object gnuplotLock = new object();
        /// <summary>
        /// applicationPath must end with a directory separator, since the executable path is built
        /// by plain concatenation.
        /// </summary>
        static private bool CallGnuPlot(string applicationPath, string script, out string outMessage)
        {
            bool rv = true;
            outMessage = "";
            lock (gnuplotLock)
            {
                try
                {
                    Process process = new Process()
                    {
                        StartInfo = { FileName = applicationPath + @"gnuplot\gnuplot.exe" }
                    };
                    outMessage = "Call gnuplot <" + process.StartInfo.FileName + "> with argument(s) " + script;
                    if (File.Exists(process.StartInfo.FileName))
                    {
                        process.StartInfo.Arguments = script == null ? "" : "\"" + script + "\"";
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.RedirectStandardOutput = true;
                        process.StartInfo.RedirectStandardError = true;
                        process.StartInfo.ErrorDialog = true;
                        process.StartInfo.CreateNoWindow = true;
                        process.Start();
                        // Standard error is read to its end before WaitForExit. Any text on it
                        // counts as failure, even if gnuplot exits normally.
                        string stdError = process.StandardError.ReadToEnd();
                        if (stdError != "")
                        {
                            outMessage = outMessage + "\r\ngnuplot error - " + stdError;
                            rv = false;
                        }
                        process.WaitForExit();
                    }
                    else
                    {
                        outMessage = outMessage + @"Can not find gnu plot executable (in current bin directory).";
                        rv = false;
                    }
                }
                catch (Exception ex)
                {
                    rv = false;
                    outMessage = outMessage + ex.Message;
                }
            }
            return rv;
        }
        /// <summary>
        /// Narrows each value from double to float and keeps the ascending key order of the sorted
        /// dictionary.
        /// </summary>
        public static List<KeyValuePair<DateTime, float>> ConvertData(SortedDictionary<DateTime, double> data)
        {
            List<KeyValuePair<DateTime, float>> rv = new List<KeyValuePair<DateTime, float>>();
            foreach (KeyValuePair<DateTime, double> kv in data)
            {
                rv.Add(new KeyValuePair<DateTime, float>(kv.Key, (float)kv.Value));
            }
            return rv;
        }
    }
}
