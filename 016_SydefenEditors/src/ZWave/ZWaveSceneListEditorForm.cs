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
    /// Dialog that edits a ZWaveSceneList: the scenes listed, read from the Home Center of the list's
    /// connection by Import (an entry already listed keeps its name), removed by Delete.
    /// </summary>
    public class ZWaveSceneListEditorForm : XtraForm
    {
        private readonly ListBox _List = new ListBox { Left = 8, Top = 8, Width = 384, Height = 300 };
        private ZWaveSceneList _Entries = new ZWaveSceneList();

        public ZWaveSceneListEditorForm()
        {
            Text = "Z-Wave scenes";
            ClientSize = new System.Drawing.Size(400, 352);
            Controls.Add(_List);
            AddButton("Import", 8, (s, e) => Import());
            AddButton("Delete", 96, (s, e) => Delete());
            AddButton("OK", 224, null).DialogResult = DialogResult.OK;
            AddButton("Cancel", 312, null).DialogResult = DialogResult.Cancel;
        }

        public ZWaveSceneList EditValue
        {
            get
            {
                ZWaveSceneList list = new ZWaveSceneList();
                foreach (ZWaveScene entry in _Entries.Values)
                {
                    list.Add(entry.GetIdentifier().ToString(), (ZWaveScene)entry.Clone());
                }
                list.Connection = _Entries.Connection;
                return list;
            }
            set
            {
                _Entries = new ZWaveSceneList();
                if (value != null)
                {
                    foreach (ZWaveScene entry in value.Values)
                    {
                        _Entries.Add(entry.GetIdentifier().ToString(), (ZWaveScene)entry.Clone());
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
            foreach (ZWaveScene entry in _Entries.Values)
            {
                _List.Items.Add(entry.SceneId + ": " + entry.Name);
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
            if (!ZWaveFunctions.GetScenes(_Entries.Connection, out var result, out string url, out string response, out string error, out HttpStatusCode statusCode) || result == null || result.scenes == null)
            {
                MsgBoxes.Error("Error reading the scenes: " + error);
                return;
            }
            ZWaveSceneList imported = new ZWaveSceneList { Connection = _Entries.Connection };
            foreach (var item in result.scenes)
            {
                ZWaveScene entry = new ZWaveScene { SceneId = item.id, SceneName = item.name, RoomId = item.roomID };
                ZWaveScene known = _Entries.Values.FirstOrDefault(e => e.SceneId == entry.SceneId);
                entry.Name = known != null ? known.Name : entry.SceneName;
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
