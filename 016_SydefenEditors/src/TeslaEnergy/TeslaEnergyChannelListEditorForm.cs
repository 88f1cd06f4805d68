using System.Windows.Forms;
using Sydefen.Definitions.TeslaEnergy;

namespace Sydefen.Editors.TeslaEnergy
{
    /// <summary>
    /// Dialog of the Tesla energy devices: name and Modbus unit ID of each gateway.
    /// </summary>
    public class TeslaEnergyChannelListEditorForm : ChannelGridEditorForm<TeslaEnergyChannelList, TeslaEnergyChannel>
    {
        public TeslaEnergyChannelListEditorForm()
            : base("Tesla Energy")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "DeviceID", "Modbus unit ID");
        }
    }
}
