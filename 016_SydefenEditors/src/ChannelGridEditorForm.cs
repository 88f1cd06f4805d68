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
        where TList : class, ISharedPropertyCandidateList, new()
        where TChannel : class, ISharedPropertyCandidate, new()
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
                    Put(list, Copy(channel));
                }
                return list;
            }
            set
            {
                _Channels.Clear();
                if (value != null)
                {
                    System.Collections.IEnumerator channels = value.GetSharedPropertyCandidateListEnumerator();
                    while (channels.MoveNext())
                    {
                        _Channels.Add(Copy((TChannel)channels.Current));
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

        /// <summary>
        /// A copy of the channel that keeps its shared property ID.
        /// </summary>
        protected virtual TChannel Copy(TChannel channel)
        {
            TChannel copy = new TChannel();
            copy.CopyFrom(channel);
            copy.SetSPID(channel.GetSPID());
            return copy;
        }

        /// <summary>
        /// Puts the channel into the list returned, under its identifier.
        /// </summary>
        protected virtual void Put(TList list, TChannel channel)
        {
            list.AddCandidate(channel);
        }

        /// <summary>
        /// A new channel, named "Channel n" with the first free n; where the channel is keyed by a
        /// number (its ID), it gets the next one after the highest in the dialog.
        /// </summary>
        protected virtual TChannel CreateChannel()
        {
            int n = _Channels.Count + 1;
            while (_Channels.Any(c => c.GetName() == "Channel " + n))
            {
                n++;
            }
            TChannel channel = new TChannel();
            typeof(TChannel).GetProperty("Name")?.SetValue(channel, "Channel " + n);
            System.Reflection.PropertyInfo id = typeof(TChannel).GetProperty("ID");
            if (id != null && id.CanWrite && id.PropertyType != typeof(string))
            {
                long next = _Channels.Select(c => Convert.ToInt64(id.GetValue(c))).DefaultIfEmpty(0).Max() + 1;
                id.SetValue(channel, Convert.ChangeType(next, id.PropertyType));
            }
            return channel;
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
