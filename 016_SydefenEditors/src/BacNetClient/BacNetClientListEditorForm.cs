using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.BacNetClient;

namespace Sydefen.Editors.BacNetClient
{
    /// <summary>
    /// Edits the devices of a BACnet client component in a grid: device instance, name, update
    /// type, polling interval, priority, device object as status, resubscription on I-Am.
    /// EditValue gives a copy of the list (each device under its ID, new rows numbered on); OK
    /// takes the edited rows.
    /// </summary>
    public class BacNetClientListEditorForm : Form
    {
        private readonly BindingList<BacNetClientDevice> _Rows = new BindingList<BacNetClientDevice>();

        public BacNetClientListEditorForm()
        {
            Text = "BACnet devices";
            Width = 760;
            Height = 480;
            _Rows.AllowNew = true;
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _Rows };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public BacNetClientDeviceList EditValue
        {
            get
            {
                BacNetClientDeviceList list = new BacNetClientDeviceList();
                int next = 0;
                foreach (BacNetClientDevice row in _Rows)
                    next = Math.Max(next, row.ID + 1);
                foreach (BacNetClientDevice row in _Rows)
                {
                    BacNetClientDevice device = new BacNetClientDevice();
                    device.CopyFrom(row);
                    device.SPID = row.SPID;
                    if (list.Contains(device.ID.ToString()))
                        device.ID = next++;
                    list.Add(device);
                }
                return list;
            }
            set
            {
                _Rows.Clear();
                if (value == null)
                    return;
                foreach (BacNetClientDevice row in value)
                {
                    BacNetClientDevice device = new BacNetClientDevice();
                    device.CopyFrom(row);
                    device.SPID = row.SPID;
                    _Rows.Add(device);
                }
            }
        }
    }
}
