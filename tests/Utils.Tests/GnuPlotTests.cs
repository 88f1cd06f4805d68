using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Sydefen.Definitions.GnuplotCommon;
using Sydefen.Utils.GnuPlot;

namespace Utils.Tests
{
    /// <summary>
    /// The plot helper as the plotter calls it: the series' data files and the script made from the
    /// template, with the template's placeholders replaced. (No gnuplot program is installed with the
    /// tests, so the run itself is refused and reported.)
    /// </summary>
    [TestFixture]
    public class GnuPlotTests
    {
        [Test]
        public void TheScriptIsMadeFromTheTemplateAndTheMissingProgramIsReported()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GnuPlotTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string template = Path.Combine(folder, "template.gpl");
                File.WriteAllLines(template, new[] { "set title \"#TITLE#\"", "#DATA_FILES#", "#COLUMN_NAMES#", "#SPECIFIC_PLOT_LINES#", "set output \"#OUT_FILE#\"" });
                string dataFile = Path.Combine(folder, "series1.csv");
                GraphData series = new GraphData
                {
                    Name = "Temperature", GraphColorHexString = "#FF0000", DataFile = dataFile, PlotType = PlotTypes.Areas,
                    DatetimeFloatValues = new List<KeyValuePair<DateTime, float>> { new KeyValuePair<DateTime, float>(new DateTime(2024, 3, 4, 10, 0, 0), 21.5f) }
                };
                string componentId = Guid.NewGuid().ToString("N");

                string info;
                bool plotted = GnuPlotHelper.PlotMultipleGraphs(new List<GraphData> { series }, new DiagramInfo { Title = "Office" }, componentId, Path.Combine(folder, "plot.png"), template, "test", out info);

                Assert.That(plotted, Is.False, info);
                Assert.That(info, Does.Contain("Succesfully created script file").And.Contain("gnuplot"));
                string script = File.ReadAllText(Path.Combine(Path.GetTempPath(), "temp_run_script_plot_series_" + componentId + "_test.gpl"));
                Assert.That(script, Does.Contain("set title \"Office\""));
                Assert.That(script, Does.Contain("dataFiles[1] = '" + dataFile + "'"));
                Assert.That(script, Does.Contain("columnNames[1] = 'Temperature'"));
                // An area series is drawn filled above the x axis on the first axes.
                Assert.That(script, Does.Contain("plot dataFiles[1] using 1:2 axes x1y1 with filledcurves above x"));
                Assert.That(File.Exists(dataFile), Is.False, "data files are removed after the run");
                File.Delete(Path.Combine(Path.GetTempPath(), "temp_run_script_plot_series_" + componentId + "_test.gpl"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Test]
        public void TwoLabelledSeriesOfABarChartArePlottedWithOnePlotCommand()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GnuPlotTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string template = Path.Combine(folder, "template.gpl");
                File.WriteAllLines(template, new[] { "#SPECIFIC_PLOT_LINES#" });
                string firstFile = Path.Combine(folder, "first.csv");
                string secondFile = Path.Combine(folder, "second.csv");
                GraphData first = new GraphData
                {
                    Name = "Monday", DataFile = firstFile,
                    LabledFloatFloatValues = new SortedDictionary<float, ValueData> { { 1f, new ValueData { Label = "Mon", Value = 2f } } }
                };
                GraphData second = new GraphData
                {
                    Name = "Tuesday", DataFile = secondFile,
                    LabledFloatFloatValues = new SortedDictionary<float, ValueData> { { 2f, new ValueData { Label = "Tue", Value = 3f } } }
                };
                string componentId = Guid.NewGuid().ToString("N");

                string info;
                bool plotted = GnuPlotHelper.PlotMultipleGraphs(new List<GraphData> { first, second }, new DiagramInfo { BarChart = true }, componentId, Path.Combine(folder, "plot.png"), template, "test", out info);

                Assert.That(plotted, Is.False, info);
                string scriptFile = Path.Combine(Path.GetTempPath(), "temp_run_script_plot_series_" + componentId + "_test.gpl");
                string script = File.ReadAllText(scriptFile);
                Assert.That(script, Does.Contain("plot '" + firstFile + "' every ::0::0 using 1:3:xtic(2) with boxes ls 1, \\\r\n'" + secondFile + "' every ::0::0 using 1:3:xtic(2) with boxes ls 1"));
                Assert.That(File.Exists(firstFile) || File.Exists(secondFile), Is.False, "data files are removed after the run");
                File.Delete(scriptFile);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
