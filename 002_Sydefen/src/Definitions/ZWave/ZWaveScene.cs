using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// A scene of the gateway: its id and name there and its room; the entry's Name names its data
    /// points (call, stop, state).
    /// </summary>
    [Serializable]
    public class ZWaveScene : SharedPropertyCandidateEntry, ICloneable
    {
        public int SceneId { get; set; }

        public string SceneName { get; set; } = "";

        public int RoomId { get; set; }

        public override object GetIdentifier()
        {
            return SceneId.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZWaveScene other = isc as ZWaveScene;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            SceneId = other.SceneId;
            SceneName = other.SceneName;
            RoomId = other.RoomId;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
