using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.EVIS;

namespace Sydefen.Editors.EVIS
{
    /// <summary>
    /// The dialog of the EVIS component's card readers: one row a reader (name, bus address). A
    /// row keeps its reader's ID and shared property; new rows get the next ID. OK is refused while
    /// a name is empty or repeated, or an address is not 0..255 or repeated.
    /// </summary>
    public class EVISScannerEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private int _NextID = 1;
        private bool _BadAddress;

        public EVISScannerEditorForm()
        {
            Text = "EVIS readers";
            ClientSize = new System.Drawing.Size(400, 320);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("Address", "Bus address");
            _Grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _Grid.SetBounds(8, 8, 384, 268);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Ok.Text = "OK";
            _Ok.SetBounds(232, 284, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.Click += Ok_Click;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(316, 284, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _Grid, _Ok, _Cancel });
            AcceptButton = _Ok;
            CancelButton = _Cancel;
        }

        public EVISScannerList EditValue
        {
            get
            {
                EVISScannerList list = new EVISScannerList();
                int nextID = _NextID;
                _BadAddress = false;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    EVISScanner scanner = new EVISScanner();
                    if (row.Tag is EVISScanner old)
                    {
                        scanner.CopyFrom(old);
                        scanner.SPID = old.SPID;
                    }
                    else
                    {
                        scanner.ID = nextID++;
                    }
                    scanner.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    byte address;
                    _BadAddress |= !byte.TryParse(Convert.ToString(row.Cells[1].Value), out address);
                    scanner.Address = address;
                    list.Add(scanner.ID.ToString(), scanner);
                }
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                _NextID = 1;
                if (value == null)
                    return;
                foreach (EVISScanner scanner in value.Values)
                {
                    int index = _Grid.Rows.Add(scanner.Name, scanner.Address);
                    _Grid.Rows[index].Tag = scanner;
                    _NextID = Math.Max(_NextID, scanner.ID + 1);
                }
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            EVISScannerList list = EditValue;
            HashSet<string> names = new HashSet<string>();
            HashSet<byte> addresses = new HashSet<byte>();
            foreach (EVISScanner scanner in list.Values)
            {
                if (scanner.Name.Length == 0 || !names.Add(scanner.Name))
                {
                    Sydefen.Utils.MsgBoxes.Error("The name \"" + scanner.Name + "\" is empty or repeated.");
                    return;
                }
                if (_BadAddress || !addresses.Add(scanner.Address))
                {
                    Sydefen.Utils.MsgBoxes.Error("A bus address is not 0..255 or repeated.");
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
