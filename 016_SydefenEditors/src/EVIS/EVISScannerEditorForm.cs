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
    public class EVISScannerEditorForm : GridDialogForm
    {
        private int _NextID = 1;
        private bool _BadAddress;

        public EVISScannerEditorForm()
            : base("EVIS readers", 400, 320)
        {
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("Address", "Bus address");
            _Grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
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

        protected override bool Accept()
        {
            EVISScannerList list = EditValue;
            HashSet<string> names = new HashSet<string>();
            HashSet<byte> addresses = new HashSet<byte>();
            foreach (EVISScanner scanner in list.Values)
            {
                if (RefuseName(scanner.Name, names))
                    return false;
                if (_BadAddress || !addresses.Add(scanner.Address))
                {
                    Sydefen.Utils.MsgBoxes.Error("A bus address is not 0..255 or repeated.");
                    return false;
                }
            }
            return true;
        }
    }
}
