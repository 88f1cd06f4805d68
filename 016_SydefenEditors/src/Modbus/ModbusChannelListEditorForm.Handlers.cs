using System;

namespace Sydefen.Editors.Modbus
{
    /// <summary>
    /// The handler the designer wires to the cell editors (device, data type, count, function,
    /// factor, offset, range, null on error, write all): an edited value is taken into the tree at
    /// once and marks the list as changed.
    /// </summary>
    public partial class ModbusChannelListEditorForm
    {
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            treeList1.PostEditor();
            _Modified = true;
        }
    }
}
