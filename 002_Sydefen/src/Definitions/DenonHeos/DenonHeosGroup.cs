using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// A HEOS group the component controls: the name its data points carry (Name), the name the
    /// device gives it (HeosGroupName) and its group id on the device (gid), by which it is found.
    /// </summary>
    [Serializable]
    public class DenonHeosGroup : SharedPropertyCandidateEntry
    {
        public string HeosGroupName { get; set; } = string.Empty;

        public int HeosGroupId { get; set; }

        public override object GetIdentifier()
        {
            return HeosGroupId;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DenonHeosGroup group = (DenonHeosGroup)isc;
            Name = group.Name;
            HeosGroupName = group.HeosGroupName;
            HeosGroupId = group.HeosGroupId;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool) };
        }
    }
}
