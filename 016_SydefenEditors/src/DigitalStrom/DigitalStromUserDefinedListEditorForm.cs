using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Base of the dialogs of the digitalSTROM component's user-defined actions and states: one
    /// row an entry. "Read from dSS" adds the entries the dSS holds that the list lacks (an entry
    /// is known by its key). The list's server data (with the application token the dSS may give
    /// anew) stays with it.
    /// </summary>
    public abstract class DigitalStromUserDefinedListEditorForm<TList, TEntry> : ChannelGridEditorForm<TList, TEntry>
        where TList : class, ISharedPropertyCandidateList, new()
        where TEntry : class, ISharedPropertyCandidate, new()
    {
        private DigitalStromServerData _ServerData = new DigitalStromServerData();
        private readonly string _Kind;

        /// <summary>
        /// kind names the entries ("actions", "states") in the title and the error message.
        /// </summary>
        protected DigitalStromUserDefinedListEditorForm(string kind)
            : base("digitalSTROM user-defined " + kind)
        {
            _Kind = kind;
            SimpleButton btnRead = new SimpleButton { Text = "Read from dSS", Dock = DockStyle.Top };
            btnRead.Click += BtnRead_Click;
            Controls.Add(btnRead);
        }

        public new TList EditValue
        {
            get
            {
                TList list = base.EditValue;
                SetServerData(list, _ServerData);
                return list;
            }
            set
            {
                _ServerData = (value == null ? null : GetServerData(value)) ?? new DigitalStromServerData();
                base.EditValue = value;
            }
        }

        protected abstract DigitalStromServerData GetServerData(TList list);

        protected abstract void SetServerData(TList list, DigitalStromServerData serverData);

        /// <summary>
        /// Reads the dSS's entries, as entries of the list; null where the dSS gave no list.
        /// </summary>
        protected abstract bool ReadFromDss(DigitalStromWrapper dss, out IEnumerable<TEntry> entries, out string response);

        /// <summary>
        /// What makes two entries the same entry of the dSS.
        /// </summary>
        protected abstract string GetKey(TEntry entry);

        private void BtnRead_Click(object sender, EventArgs e)
        {
            DigitalStromWrapper dss = new DigitalStromWrapper(_ServerData.Connection.Server, _ServerData.Connection.Port, _ServerData.Connection.Timeout, 0, _ServerData.Connection.AcceptAllCertificates);
            string response;
            IEnumerable<TEntry> entries;
            if (!dss.Init(_ServerData.User, _ServerData.Password, "Sydefen", false, ref _ServerData.ApplicationToken, out response)
                || !ReadFromDss(dss, out entries, out response))
            {
                MessageBox.Show(this, "Error reading the user-defined " + _Kind + " of the dSS. " + response, Text);
                return;
            }
            if (entries == null)
            {
                return;
            }
            foreach (TEntry read in entries)
            {
                bool known = false;
                foreach (TEntry entry in Channels)
                {
                    known |= GetKey(entry) == GetKey(read);
                }
                if (!known)
                {
                    Channels.Add(read);
                }
            }
        }
    }
}
