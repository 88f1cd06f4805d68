using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Gnuplot2;
using Sydefen.Definitions.Gnuplot2;

namespace Component.Tests
{
    /// <summary>
    /// What the second plotter adds to the first: a pie of its channels' last values, whose
    /// sectors and shares reach the gnuplot script made from the user's template, and data sets
    /// taken as CSV text in the import culture.
    /// </summary>
    [TestFixture]
    public class Gnuplot2Tests
    {
        [Test]
        public void APieOfTheChannelsLastValuesReachesTheScript()
        {
            string template = Path.Combine(Path.GetTempPath(), "gnuplot2_template_" + Guid.NewGuid().ToString("N") + ".gpl");
            File.WriteAllText(template, "#PIE_PLOTS#\nplot NaN notitle");
            RecordingFacade net = new RecordingFacade();
            Gnuplot2Component component = ComponentRun.Start(new Gnuplot2Component(), net, configure: c =>
            {
                ChannelList channels = new ChannelList();
                channels.Add(new Channel { ID = 1, Name = "Solar" });
                channels.Add(new Channel { ID = 2, Name = "Grid" });
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "PlotType", PlotType.PIE);
                ComponentRun.Set(c, "Template", template);
                ComponentRun.Set(c, "ImportCulture", "German (Germany) (de-DE)");
                ComponentRun.Set(c, "CyclicAutoRefresh", false);
            });
            string script = null;
            try
            {
                ComponentRun.Receive(component, HelperFunctions.GetSpNameFromChannelName("Solar", "_SpNameSuffixValue"), 1.0);
                // The CSV's last value of Solar (decimal comma) wins; the unknown channel is skipped.
                ComponentRun.Receive(component, "DataCsv", "Solar;22,5\r\nGrid;7,5\r\nWind;3");
                ComponentRun.Receive(component, "Refresh", true);

                string info = net.SentOn("Debug").OfType<string>().Last(m => m.StartsWith("Script = "));
                script = info.Split('\r', '\n')[0].Substring("Script = ".Length);
                string text = File.ReadAllText(script);
                StringAssert.Contains("arc [0.0:270.0]", text);
                StringAssert.Contains("\"Solar 75.0%\"", text);
                StringAssert.Contains("arc [270.0:360.0]", text);
                StringAssert.Contains("\"Grid 25.0%\"", text);
            }
            finally
            {
                ComponentRun.Stop(component);
                File.Delete(template);
                if (script != null)
                {
                    File.Delete(script);
                }
            }
        }
    }
}
