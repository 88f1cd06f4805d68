using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// Base of the channel list dialogs whose channels are plain settings: one row a channel with
    /// the columns the dialog adds; Add appends a channel with a free name, Delete removes the
    /// selected rows. EditValue gives copies, so the list edited is only taken on OK; a channel
    /// keeps its shared property ID.
    /// </summary>
    public class ChannelGridEditorForm<TList, TChannel> : XtraForm
        where TList : SharedPropertyCandidateDictionary<TChannel>, new()
        where TChannel : SharedPropertyCandidateEntry, new()
    {
        private readonly BindingList<TChannel> _Channels = new BindingList<TChannel>();
        protected readonly DataGridView gridChannels;
        private readonly SimpleButton btnAdd;
        private readonly SimpleButton btnDelete;
        private readonly SimpleButton btnOk;
        private readonly SimpleButton btnCancel;

        public ChannelGridEditorForm(string title)
        {
            gridChannels = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                DataSource = _Channels,
            };
            AddColumn(new DataGridViewTextBoxColumn(), "Name", "Name");

            btnAdd = new SimpleButton { Text = "Add", Dock = DockStyle.Left };
            btnAdd.Click += BtnAdd_Click;
            btnDelete = new SimpleButton { Text = "Delete", Dock = DockStyle.Left };
            btnDelete.Click += BtnDelete_Click;
            btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnDelete);
            buttons.Controls.Add(btnAdd);

            Text = title;
            ClientSize = new System.Drawing.Size(700, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridChannels);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Adds a column that edits the channel's property of that name.
        /// </summary>
        protected void AddColumn(DataGridViewColumn column, string property, string header)
        {
            column.DataPropertyName = property;
            column.Name = property;
            column.HeaderText = header;
            gridChannels.Columns.Add(column);
        }

        public TList EditValue
        {
            get
            {
                gridChannels.EndEdit();
                TList list = new TList();
                foreach (TChannel channel in _Channels)
                {
                    list.Add(Copy(channel));
                }
                return list;
            }
            set
            {
                _Channels.Clear();
                if (value != null)
                {
                    foreach (TChannel channel in value.Values)
                    {
                        _Channels.Add(Copy(channel));
                    }
                }
            }
        }

        /// <summary>
        /// The channels as they stand in the dialog.
        /// </summary>
        protected BindingList<TChannel> Channels
        {
            get { return _Channels; }
        }

        private static TChannel Copy(TChannel channel)
        {
            TChannel copy = new TChannel();
            copy.CopyFrom(channel);
            copy.SPID = channel.SPID;
            return copy;
        }

        /// <summary>
        /// A new channel, named "Channel n" with the first free n.
        /// </summary>
        protected virtual TChannel CreateChannel()
        {
            int n = _Channels.Count + 1;
            while (_Channels.Any(c => c.Name == "Channel " + n))
            {
                n++;
            }
            return new TChannel { Name = "Channel " + n };
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            _Channels.Add(CreateChannel());
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in gridChannels.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                _Channels.Remove((TChannel)row.DataBoundItem);
            }
        }
    }
}
