using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Sydefen.Editors.ZWave
{
    /// <summary>
    /// Dialog that edits a ZWaveSectionList: the sections listed, read from the Home Center of the list's
    /// connection by Import (an entry already listed keeps its name), removed by Delete.
    /// </summary>
    public class ZWaveSectionListEditorForm : XtraForm
    {
        private readonly ListBox _List = new ListBox { Left = 8, Top = 8, Width = 384, Height = 300 };
        private ZWaveSectionList _Entries = new ZWaveSectionList();

        public ZWaveSectionListEditorForm()
        {
            Text = "Z-Wave sections";
            ClientSize = new System.Drawing.Size(400, 352);
            Controls.Add(_List);
            AddButton("Import", 8, (s, e) => Import());
            AddButton("Delete", 96, (s, e) => Delete());
            AddButton("OK", 224, null).DialogResult = DialogResult.OK;
            AddButton("Cancel", 312, null).DialogResult = DialogResult.Cancel;
        }

        public ZWaveSectionList EditValue
        {
            get
            {
                ZWaveSectionList list = new ZWaveSectionList();
                foreach (ZWaveSection entry in _Entries.Values)
                {
                    list.Add(entry.GetIdentifier().ToString(), (ZWaveSection)entry.Clone());
                }
                list.Connection = _Entries.Connection;
                return list;
            }
            set
            {
                _Entries = new ZWaveSectionList();
                if (value != null)
                {
                    foreach (ZWaveSection entry in value.Values)
                    {
                        _Entries.Add(entry.GetIdentifier().ToString(), (ZWaveSection)entry.Clone());
                    }
                    _Entries.Connection = value.Connection;
                }
                Fill();
            }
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
            foreach (ZWaveSection entry in _Entries.Values)
            {
                _List.Items.Add(entry.SectionId + ": " + entry.Name);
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
            if (_Entries.Connection == null)
            {
                MsgBoxes.Error("No Home Center set.");
                return;
            }
            if (!ZWaveFunctions.GetSections(_Entries.Connection, out var result, out string url, out string response, out string error, out HttpStatusCode statusCode) || result == null || result.sections == null)
            {
                MsgBoxes.Error("Error reading the sections: " + error);
                return;
            }
            ZWaveSectionList imported = new ZWaveSectionList { Connection = _Entries.Connection };
            foreach (var item in result.sections)
            {
                ZWaveSection entry = new ZWaveSection { SectionId = item.id, SectionName = item.name };
                ZWaveSection known = _Entries.Values.FirstOrDefault(e => e.SectionId == entry.SectionId);
                entry.Name = known != null ? known.Name : entry.SectionName;
                if (known != null)
                {
                    entry.SPID = known.SPID;
                }
                imported.Add(entry.GetIdentifier().ToString(), entry);
            }
            _Entries = imported;
            Fill();
        }
    }
}
