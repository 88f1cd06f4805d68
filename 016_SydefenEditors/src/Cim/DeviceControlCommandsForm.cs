using System.Windows.Forms;
using Sydefen.Definitions.Cim;

namespace Sydefen.Editors.Cim
{
    /// <summary>
    /// Dialog of the CIM component's device control commands: name, the reference a control request
    /// names the command by and the capability it is announced as. A command's value stays as it was.
    /// </summary>
    public class DeviceControlCommandsForm : ChannelGridEditorForm<DeviceControlCommandList, DeviceControlCommand>
    {
        public DeviceControlCommandsForm()
            : base("CIM device control commands")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "CommandReference", "Command reference");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "CapabilityName", "Capability");
        }
    }
}
