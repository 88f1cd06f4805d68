using System.Windows.Forms;
using Sydefen.Definitions.SunForecast;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Dialog of the sun forecast's energy price table: the price from each time of day on.
    /// </summary>
    public class EnergyPriceEditorForm : ChannelGridEditorForm<EnergyPriceChannelList, EnergyPriceChannel>
    {
        public EnergyPriceEditorForm()
            : base("Energy prices")
        {
            AddColumn(new DataGridViewTextBoxColumn { DefaultCellStyle = { Format = "HH:mm" } }, "Time", "Time");
            AddColumn(new DataGridViewTextBoxColumn(), "Price", "Price");
        }
    }
}
