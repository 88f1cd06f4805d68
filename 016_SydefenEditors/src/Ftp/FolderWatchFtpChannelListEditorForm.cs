using System;
using System.Windows.Forms;
using Sydefen.Definitions.FolderWatchFtp;

namespace Sydefen.Editors.Ftp
{
    /// <summary>
    /// The dialog of the watched folders (plainest form): one row a folder with its name and path.
    /// </summary>
    public class FolderWatchFtpChannelListEditorForm : Form
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private FolderWatchFtpChannelList _EditValue;

        public FolderWatchFtpChannelListEditorForm()
        {
            Name = "FolderWatchFtpChannelListEditorForm";
            Text = "Folders";
            Size = new System.Drawing.Size(600, 360);
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Folder", "Folder");
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += ButtonOk_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public FolderWatchFtpChannelList EditValue
        {
            get { return _EditValue; }
            set
            {
                _EditValue = value;
                grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }
                foreach (FolderWatchFtpChannel channel in value.Values)
                {
                    grid.Rows[grid.Rows.Add(channel.Name, channel.Folder)].Tag = channel;
                }
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            FolderWatchFtpChannelList list = new FolderWatchFtpChannelList();
            int nextId = 1;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Tag is FolderWatchFtpChannel old)
                {
                    nextId = Math.Max(nextId, old.ID + 1);
                }
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                string name = Convert.ToString(row.Cells["Name"].Value);
                if (row.IsNewRow || string.IsNullOrEmpty(name))
                {
                    continue;
                }
                FolderWatchFtpChannel old = row.Tag as FolderWatchFtpChannel;
                FolderWatchFtpChannel channel = new FolderWatchFtpChannel { ID = old != null ? old.ID : nextId++, Name = name.Trim(), Folder = Convert.ToString(row.Cells["Folder"].Value) };
                if (old != null)
                {
                    channel.SPID = old.SPID;
                }
                list.AddCandidate(channel);
            }
            _EditValue = list;
            DialogResult = DialogResult.OK;
        }
    }
}
