using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// A scene of the Hue bridge that the component can recall.
    /// </summary>
    [Serializable]
    public class PhillipsHueScene : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The scene's ID at the bridge (the one it is recalled by).
        /// </summary>
        public string SceneId { get; set; } = "";

        public string SceneName { get; set; } = "";

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PhillipsHueScene other = isc as PhillipsHueScene;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            SceneId = other.SceneId;
            SceneName = other.SceneName;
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
