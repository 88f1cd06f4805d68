using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Sydefen.Editors.ZWave
{
    /// <summary>
    /// Dialog that edits a ZWaveRoomList (the Home Center's rooms with their sections).
    /// </summary>
    public class ZWaveRoomListEditorForm : ZWaveEntryListEditorForm<ZWaveRoom, ZWaveRoomList>
    {
        public ZWaveRoomListEditorForm() : base("rooms") { }

        protected override int KeyOf(ZWaveRoom entry) { return entry.RoomId; }

        protected override ConnectionConfig GetConnection(ZWaveRoomList list) { return list.Connection; }

        protected override void SetConnection(ZWaveRoomList list, ConnectionConfig connection) { list.Connection = connection; }

        protected override List<ZWaveRoom> Read(ConnectionConfig connection, out string error)
        {
            if (!ZWaveFunctions.GetRooms(connection, out FibaroJsonRoomList rooms, out string url, out string response, out error, out HttpStatusCode statusCode) || rooms?.rooms == null)
            {
                return null;
            }
            return rooms.rooms.Select(r => new ZWaveRoom { RoomId = r.id, RoomName = r.name, SectionId = r.sectionID, Name = r.name }).ToList();
        }
    }
}
