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
    /// Dialog that edits a ZWaveRoomList: the rooms listed, read from the Home Center of the list's
    /// connection by Import (an entry already listed keeps its name), removed by Delete.
    /// </summary>
    public class ZWaveRoomListEditorForm : XtraForm
    {
        private readonly ListBox _List = new ListBox { Left = 8, Top = 8, Width = 384, Height = 300 };
        private ZWaveRoomList _Entries = new ZWaveRoomList();

        public ZWaveRoomListEditorForm()
        {
            Text = "Z-Wave rooms";
            ClientSize = new System.Drawing.Size(400, 352);
            Controls.Add(_List);
            AddButton("Import", 8, (s, e) => Import());
            AddButton("Delete", 96, (s, e) => Delete());
            AddButton("OK", 224, null).DialogResult = DialogResult.OK;
            AddButton("Cancel", 312, null).DialogResult = DialogResult.Cancel;
        }

        public ZWaveRoomList EditValue
        {
            get
            {
                ZWaveRoomList list = new ZWaveRoomList();
                foreach (ZWaveRoom entry in _Entries.Values)
                {
                    list.Add(entry.GetIdentifier().ToString(), (ZWaveRoom)entry.Clone());
                }
                list.Connection = _Entries.Connection;
                return list;
            }
            set
            {
                _Entries = new ZWaveRoomList();
                if (value != null)
                {
                    foreach (ZWaveRoom entry in value.Values)
                    {
                        _Entries.Add(entry.GetIdentifier().ToString(), (ZWaveRoom)entry.Clone());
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
            foreach (ZWaveRoom entry in _Entries.Values)
            {
                _List.Items.Add(entry.RoomId + ": " + entry.Name);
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
            if (!ZWaveFunctions.GetRooms(_Entries.Connection, out var result, out string url, out string response, out string error, out HttpStatusCode statusCode) || result == null || result.rooms == null)
            {
                MsgBoxes.Error("Error reading the rooms: " + error);
                return;
            }
            ZWaveRoomList imported = new ZWaveRoomList { Connection = _Entries.Connection };
            foreach (var item in result.rooms)
            {
                ZWaveRoom entry = new ZWaveRoom { RoomId = item.id, RoomName = item.name, SectionId = item.sectionID };
                ZWaveRoom known = _Entries.Values.FirstOrDefault(e => e.RoomId == entry.RoomId);
                entry.Name = known != null ? known.Name : entry.RoomName;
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
