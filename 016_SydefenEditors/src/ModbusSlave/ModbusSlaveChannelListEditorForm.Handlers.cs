using System;

namespace Sydefen.Editors.ModbusSlave
{
    /// <summary>
    /// The handler the designer wires to the cell editors (data type, count, register table,
    /// access, bit access, factor): an edited value is taken into the tree at once and marks the
    /// list as changed.
    /// </summary>
    public partial class ModbusSlaveChannelListEditorForm
    {
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            treeList1.PostEditor();
            _Modified = true;
        }
    }
}
