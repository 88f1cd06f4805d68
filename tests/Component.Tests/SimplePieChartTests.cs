using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SimplePieChart;
using Sydefen.DataPackets.SimplePieChart;
using Sydefen.Definitions.SimplePieChart;

namespace Component.Tests
{
    /// <summary>
    /// The pie chart as the runtime drives it: segments configured in the editor (each an input),
    /// values arriving on them.
    /// </summary>
    [TestFixture]
    public class SimplePieChartTests
    {
        [Test]
        public void ValueTimesTheFactorIsShownAsTheSegmentsSize()
        {
            RecordingViews views = new RecordingViews();
            SimplePieChartComponent component = ComponentRun.Start(new SimplePieChartComponent(), new RecordingFacade(), views,
                configure: c =>
                {
                    SimplePieChartChannelList channels = new SimplePieChartChannelList();
                    channels.Add("Heating", new SimplePieChartChannel { Name = "Heating", Factor = 0.5 });
                    channels.Add("Light", new SimplePieChartChannel { Name = "Light" });
                    ComponentRun.Set(c, "PieChartChannels", channels);
                });
            ComponentRun.Receive(component, "Heating", 20);
            ComponentRun.Receive(component, "Light", 3.5);
            ComponentRun.Stop(component);

            SimplePieChartTCDP shown = (SimplePieChartTCDP)views.Data[views.Data.Count - 1];
            Assert.That(shown.ChannelStates["Heating"], Is.EqualTo(10.0));
            Assert.That(shown.ChannelStates["Light"], Is.EqualTo(3.5));
        }
    }
}
