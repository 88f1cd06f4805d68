using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils;

namespace Sydefen.Editors.ZWave
{
    /// <summary>
    /// What the room, scene and section dialogs share: the entries listed, read from the Home
    /// Center of the list's connection by Import (an entry already listed keeps its name and data
    /// point id), removed by Delete.
    /// </summary>
    public abstract class ZWaveEntryListEditorForm<TEntry, TList> : XtraForm
        where TEntry : SharedPropertyCandidateEntry, ICloneable
        where TList : SharedPropertyCandidateDictionary<TEntry>, new()
    {
        private readonly ListBox _List = new ListBox { Left = 8, Top = 8, Width = 384, Height = 300 };
        private readonly string _What;
        private TList _Entries = new TList();
        private ConnectionConfig _Connection;

        protected ZWaveEntryListEditorForm(string what)
        {
            _What = what;
            Text = "Z-Wave " + what;
            ClientSize = new System.Drawing.Size(400, 352);
            Controls.Add(_List);
            AddButton("Import", 8, (s, e) => Import());
            AddButton("Delete", 96, (s, e) => Delete());
            AddButton("OK", 224, null).DialogResult = DialogResult.OK;
            AddButton("Cancel", 312, null).DialogResult = DialogResult.Cancel;
        }

        public TList EditValue
        {
            get
            {
                TList list = Copy(_Entries.Values);
                SetConnection(list, _Connection);
                return list;
            }
            set
            {
                _Entries = Copy(value == null ? new List<TEntry>() : value.Values);
                _Connection = value == null ? null : GetConnection(value);
                Fill();
            }
        }

        /// <summary>
        /// The entry's id on the Home Center.
        /// </summary>
        protected abstract int KeyOf(TEntry entry);

        protected abstract ConnectionConfig GetConnection(TList list);

        protected abstract void SetConnection(TList list, ConnectionConfig connection);

        /// <summary>
        /// The entries the Home Center holds, named as it names them; null on an error.
        /// </summary>
        protected abstract List<TEntry> Read(ConnectionConfig connection, out string error);

        private static TList Copy(IEnumerable<TEntry> entries)
        {
            TList list = new TList();
            foreach (TEntry entry in entries)
            {
                list.Add(entry.GetIdentifier().ToString(), (TEntry)entry.Clone());
            }
            return list;
        }

        private SimpleButton AddButton(string text, int left, EventHandler click)
        {
            SimpleButton button = new SimpleButton { Text = text, Left = left, Top = 316, Width = 80 };
            if (click != null)
            {
                button.Click += click;
            }
            Controls.Add(button);
            return button;
        }

        private void Fill()
        {
            _List.Items.Clear();
            foreach (TEntry entry in _Entries.Values)
            {
                _List.Items.Add(KeyOf(entry) + ": " + entry.Name);
            }
        }

        private void Delete()
        {
            if (_List.SelectedIndex >= 0)
            {
                _Entries.RemoveCandidate(_Entries.Values[_List.SelectedIndex]);
                Fill();
            }
        }

        private void Import()
        {
            if (_Connection == null)
            {
                MsgBoxes.Error("No Home Center set.");
                return;
            }
            List<TEntry> read = Read(_Connection, out string error);
            if (read == null)
            {
                MsgBoxes.Error("Error reading the " + _What + ": " + error);
                return;
            }
            foreach (TEntry entry in read)
            {
                TEntry known = _Entries.Values.FirstOrDefault(e => KeyOf(e) == KeyOf(entry));
                if (known != null)
                {
                    entry.Name = known.Name;
                    entry.SPID = known.SPID;
                }
            }
            _Entries = Copy(read);
            Fill();
        }
    }
}
