using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// A scene of the gateway that the component can recall.
    /// </summary>
    [Serializable]
    public class ZigbeeLightLinkScene : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The scene's ID at the gateway (the one it is recalled by).
        /// </summary>
        public string SceneId { get; set; } = "";

        public string SceneName { get; set; } = "";

        /// <summary>
        /// Number of the group the scene belongs to at the gateway.
        /// </summary>
        public int GroupNumber { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZigbeeLightLinkScene other = isc as ZigbeeLightLinkScene;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            SceneId = other.SceneId;
            SceneName = other.SceneName;
            GroupNumber = other.GroupNumber;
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
