using System.Windows.Forms;
using Sydefen.Definitions.ModbusGeneric;

namespace Sydefen.Editors.ModbusGeneric
{
    /// <summary>
    /// Dialog of the generic Modbus component's devices: name, device type and unit ID.
    /// </summary>
    public class ModbusGenericDeviceListEditorForm : ChannelGridEditorForm<ModbusGenericDeviceList, ModbusGenericDevice>
    {
        public ModbusGenericDeviceListEditorForm()
            : base("Modbus devices")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceType", "Device type");
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceId", "Unit ID");
        }
    }
}
