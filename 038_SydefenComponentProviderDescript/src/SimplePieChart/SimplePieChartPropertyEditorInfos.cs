/*
 * Registers one editor descriptor type in the shared EditorsProvider registry for the pie chart's
 * channel list, under the owner and property names used in SimplePieChartPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.SimplePieChart;

namespace Sydefen.ComponentProvider.Descriptions.SimplePieChart
{
    public class SimplePieChartPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor
                ("SimplePieChartComponent.PieChartChannels", typeof(SimplePieChartChannelListEditorDescriptor));
        }
    }
}
