using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Editors.BacNetCommon
{
    /// <summary>
    /// Edits the BACnet object type ids of a component (object type and the number the EDE files
    /// give it) in a grid. EditValue gives a copy of the list; OK takes the edited rows.
    /// </summary>
    public class BacNetObjectTypeForm : Form
    {
        private readonly BindingList<SerializableBacNetObjectTypeIntKeyValuePair> _Rows = new BindingList<SerializableBacNetObjectTypeIntKeyValuePair>();

        public BacNetObjectTypeForm()
        {
            Text = "BACnet object types";
            Width = 420;
            Height = 480;
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _Rows, AllowUserToAddRows = false };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public SerializableBacNetObjectTypeIntKeyValuePairList EditValue
        {
            get
            {
                SerializableBacNetObjectTypeIntKeyValuePairList list = new SerializableBacNetObjectTypeIntKeyValuePairList();
                foreach (SerializableBacNetObjectTypeIntKeyValuePair row in _Rows)
                    list.Add(new SerializableBacNetObjectTypeIntKeyValuePair { Key = row.Key, Value = row.Value });
                return list;
            }
            set
            {
                _Rows.Clear();
                if (value == null)
                    return;
                foreach (SerializableBacNetObjectTypeIntKeyValuePair row in value)
                    _Rows.Add(new SerializableBacNetObjectTypeIntKeyValuePair { Key = row.Key, Value = row.Value });
            }
        }
    }
}
