using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Feig;

namespace Sydefen.Editors.Feig
{
    /// <summary>
    /// The dialog of the FEIG access component's readers: one row a reader (name, address, port).
    /// A row keeps its reader's ID and shared property; new rows get the next ID. OK is refused
    /// while a name is empty or repeated, or a port is not 1..65535.
    /// </summary>
    public class FeigScannerEditorForm : GridDialogForm
    {
        private int _NextID = 1;

        public FeigScannerEditorForm()
            : base("FEIG readers", 480, 320)
        {
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("Address", "Address");
            _Grid.Columns.Add("Port", "Port");
            _Grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        public FeigScannerList EditValue
        {
            get
            {
                FeigScannerList list = new FeigScannerList();
                int nextID = _NextID;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    FeigScanner scanner = new FeigScanner();
                    if (row.Tag is FeigScanner old)
                    {
                        scanner.CopyFrom(old);
                        scanner.SPID = old.SPID;
                    }
                    else
                    {
                        scanner.ID = nextID++;
                    }
                    scanner.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    scanner.Address = Convert.ToString(row.Cells[1].Value ?? "").Trim();
                    int port;
                    scanner.Port = int.TryParse(Convert.ToString(row.Cells[2].Value), out port) ? port : 0;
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
                foreach (FeigScanner scanner in value.Values)
                {
                    int index = _Grid.Rows.Add(scanner.Name, scanner.Address, scanner.Port);
                    _Grid.Rows[index].Tag = scanner;
                    _NextID = Math.Max(_NextID, scanner.ID + 1);
                }
            }
        }

        protected override bool Accept()
        {
            HashSet<string> names = new HashSet<string>();
            foreach (FeigScanner scanner in EditValue.Values)
            {
                if (RefuseName(scanner.Name, names))
                    return false;
                if (scanner.Port < 1 || scanner.Port > 65535)
                {
                    Sydefen.Utils.MsgBoxes.Error("The port of \"" + scanner.Name + "\" is not 1..65535.");
                    return false;
                }
            }
            return true;
        }
    }
}
