using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.eSankey;
using Sydefen.Definitions.eSankey;

namespace Component.Tests
{
    /// <summary>
    /// The eSankey chart keeps its channels' last values and, on its trigger input, writes them
    /// beside the diagram template in the chosen encoding; it stops where the e!Sankey program
    /// would draw them.
    /// </summary>
    [TestFixture]
    public class eSankeyTests
    {
        [Test]
        public void TheTriggerWritesTheChannelsLastValuesInTheChosenEncoding()
        {
            string folder = Path.Combine(Path.GetTempPath(), "eSankeyTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            RecordingFacade net = new RecordingFacade();
            eSankeyComponent component = ComponentRun.Start(new eSankeyComponent(), net, configure: c =>
            {
                eSankeyChannelList channels = new eSankeyChannelList();
                channels.Add(new eSankeyChannel { Name = "Heizung" });
                channels.Add(new eSankeyChannel { Name = "Wärmepumpe" });
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Encoding", eSankeyEncoding.Unicode);
                ComponentRun.Set(c, "DiagramTemplate", Path.Combine(folder, "energy.sankey"));
            });
            try
            {
                ComponentRun.Receive(component, HelperFunctions.GetSpNameFromChannelName("Heizung", "SpNameSuffixValue"), 12.5);
                ComponentRun.Receive(component, HelperFunctions.GetSpNameFromChannelName("Heizung", "SpNameSuffixValue"), 14.0);
                ComponentRun.Receive(component, "Sp_Trigger", true);

                byte[] written = File.ReadAllBytes(Path.Combine(folder, "energy_values.csv"));
                Assert.That(written.Take(2), Is.EqualTo(Encoding.Unicode.GetPreamble()));
                Assert.That(Encoding.Unicode.GetString(written, 2, written.Length - 2), Is.EqualTo("Heizung;14\r\nWärmepumpe;"));
                Assert.That(net.SentOn("Debug").Last(), Does.Contain("e!Sankey"));
                Assert.That(net.SentOn("FileUrl"), Is.Empty);
            }
            finally
            {
                ComponentRun.Stop(component);
                Directory.Delete(folder, true);
            }
        }
    }
}
