using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Sydefen.Editors.ZWave
{
    /// <summary>
    /// Dialog that edits a ZWaveSceneList (the Home Center's scenes with their rooms).
    /// </summary>
    public class ZWaveSceneListEditorForm : ZWaveEntryListEditorForm<ZWaveScene, ZWaveSceneList>
    {
        public ZWaveSceneListEditorForm() : base("scenes") { }

        protected override int KeyOf(ZWaveScene entry) { return entry.SceneId; }

        protected override ConnectionConfig GetConnection(ZWaveSceneList list) { return list.Connection; }

        protected override void SetConnection(ZWaveSceneList list, ConnectionConfig connection) { list.Connection = connection; }

        protected override List<ZWaveScene> Read(ConnectionConfig connection, out string error)
        {
            if (!ZWaveFunctions.GetScenes(connection, out FibaroJsonSceneList scenes, out string url, out string response, out error, out HttpStatusCode statusCode) || scenes?.scenes == null)
            {
                return null;
            }
            return scenes.scenes.Select(s => new ZWaveScene { SceneId = s.id, SceneName = s.name, RoomId = s.roomID, Name = s.name }).ToList();
        }
    }
}
