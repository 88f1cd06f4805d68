using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// Base of the channel list dialogs whose channels are plain settings: one row a channel with
    /// the columns the dialog adds; Add appends a channel with a free name, Delete removes the
    /// selected rows. EditValue gives copies, so the list edited is only taken on OK; a channel
    /// keeps its shared property ID.
    /// </summary>
    public class ChannelGridEditorForm<TList, TChannel> : RowGridEditorForm<TChannel>
        where TList : class, ISharedPropertyCandidateList, new()
        where TChannel : class, ISharedPropertyCandidate, new()
    {
        public ChannelGridEditorForm(string title) : base(title)
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Name", "Name");
        }

        public TList EditValue
        {
            get
            {
                gridChannels.EndEdit();
                TList list = new TList();
                foreach (TChannel channel in Rows)
                {
                    Put(list, Copy(channel));
                }
                return list;
            }
            set
            {
                Rows.Clear();
                if (value != null)
                {
                    System.Collections.IEnumerator channels = value.GetSharedPropertyCandidateListEnumerator();
                    while (channels.MoveNext())
                    {
                        Rows.Add(Copy((TChannel)channels.Current));
                    }
                }
            }
        }

        /// <summary>
        /// The channels as they stand in the dialog.
        /// </summary>
        protected BindingList<TChannel> Channels
        {
            get { return Rows; }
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
            int n = Rows.Count + 1;
            while (Rows.Any(c => c.GetName() == "Channel " + n))
            {
                n++;
            }
            TChannel channel = new TChannel();
            typeof(TChannel).GetProperty("Name")?.SetValue(channel, "Channel " + n);
            System.Reflection.PropertyInfo id = typeof(TChannel).GetProperty("ID");
            if (id != null && id.CanWrite && id.PropertyType != typeof(string))
            {
                long next = Rows.Select(c => Convert.ToInt64(id.GetValue(c))).DefaultIfEmpty(0).Max() + 1;
                id.SetValue(channel, Convert.ChangeType(next, id.PropertyType));
            }
            return channel;
        }

        protected sealed override TChannel CreateRow()
        {
            return CreateChannel();
        }
    }
}
