using System;
using System.Windows.Forms;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils;

namespace Sydefen.Editors.CYTEZA
{
    /// <summary>
    /// The dialog of the data point player's steps: the steps in number order (number, group
    /// address, write value or read, description), read from and written to the player's step file
    /// (CytezaDataPointPlayerExportImport); selected rows may be deleted. A file that cannot be read
    /// leaves the steps as they were and its messages are shown.
    /// </summary>
    public class CYTEZADataPointPlayerDataEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _Import = new Button();
        private readonly Button _Export = new Button();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private CYTEZADataPointPlayerData _Data = new CYTEZADataPointPlayerData();

        public CYTEZADataPointPlayerDataEditorForm()
        {
            Text = "Data point player";
            ClientSize = new System.Drawing.Size(560, 360);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _Grid.ReadOnly = true;
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = true;
            _Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _Grid.Columns.Add("ID", "No.");
            _Grid.Columns.Add("GroupAddress", "Group address");
            _Grid.Columns.Add("Value", "Value");
            _Grid.Columns.Add("Description", "Description");
            _Grid.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _Grid.UserDeletedRow += (s, e) => _Data = Collect();
            _Grid.SetBounds(8, 8, 544, 308);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _Import.Text = "Import...";
            _Import.SetBounds(8, 324, 85, 26);
            _Import.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _Import.Click += Import_Click;
            _Export.Text = "Export...";
            _Export.SetBounds(100, 324, 85, 26);
            _Export.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _Export.Click += Export_Click;
            _Ok.Text = "OK";
            _Ok.SetBounds(392, 324, 75, 26);
            _Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Ok.DialogResult = DialogResult.OK;
            _Cancel.Text = "Cancel";
            _Cancel.SetBounds(476, 324, 75, 26);
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _Grid, _Import, _Export, _Ok, _Cancel });
            AcceptButton = _Ok;
            CancelButton = _Cancel;
        }

        public CYTEZADataPointPlayerData EditValue
        {
            get { return (CYTEZADataPointPlayerData)_Data.Clone(); }
            set
            {
                _Data = value == null ? new CYTEZADataPointPlayerData() : (CYTEZADataPointPlayerData)value.Clone();
                FillGrid();
            }
        }

        private void FillGrid()
        {
            CYTEZADataPointPlayerEntryList steps = new CYTEZADataPointPlayerEntryList();
            steps.AddRange(_Data.Values);
            steps.Sort(CYTEZADataPointPlayerEntryList.CompareCYTEZADataPointPlayerEntryByID);
            _Grid.Rows.Clear();
            foreach (CYTEZADataPointPlayerEntry step in steps)
            {
                string value = step.IsWriteRequest && step.DPT != null ? step.DPT.ToString() : "Read";
                int index = _Grid.Rows.Add(step.ID, step.GroupAddress, value, step.Description);
                _Grid.Rows[index].Tag = step;
            }
        }

        private CYTEZADataPointPlayerData Collect()
        {
            CYTEZADataPointPlayerData data = new CYTEZADataPointPlayerData();
            foreach (DataGridViewRow row in _Grid.Rows)
            {
                CYTEZADataPointPlayerEntry step = (CYTEZADataPointPlayerEntry)row.Tag;
                data.Add(step.ID.ToString(), step);
            }
            return data;
        }

        private void Import_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "CSV|*.csv|*.*|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                OperationResult result = new OperationResult();
                CYTEZADataPointPlayerData data = new CYTEZADataPointPlayerData();
                bool ok = new CytezaDataPointPlayerExportImport().Import(dialog.FileName, data, result);
                if (ok)
                {
                    _Data = data;
                    FillGrid();
                }
                ShowResult(result);
            }
        }

        private void Export_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV|*.csv|*.*|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                OperationResult result = new OperationResult();
                new CytezaDataPointPlayerExportImport().Export(dialog.FileName, _Data, result);
                ShowResult(result);
            }
        }

        private static void ShowResult(OperationResult result)
        {
            if (result.Errors + result.Warnings > 0)
            {
                MsgBoxes.Error(string.Join(Environment.NewLine, result.Messages));
            }
        }
    }
}
