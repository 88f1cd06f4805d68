using System.Windows.Forms;
using Sydefen.Definitions.SimplePieChart;

namespace Sydefen.Editors.SimplePieChart
{
    /// <summary>
    /// Dialog of the pie chart's segments: name and factor of each input (the colour is set on the chart).
    /// </summary>
    public class SimplePieChartChannelEditorForm : ChannelGridEditorForm<SimplePieChartChannelList, SimplePieChartChannel>
    {
        public SimplePieChartChannelEditorForm()
            : base("Pie chart segments")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Factor", "Factor");
        }
    }
}
