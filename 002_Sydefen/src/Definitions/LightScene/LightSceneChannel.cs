using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.LightScene
{
    /// <summary>
    /// A channel of the light scene component, and its value in a scene: the value the channel's
    /// shared property sends when the scene is recalled, unless the scene ignores the channel.
    /// Channels are the same channel when their IDs are equal (a scene keeps copies).
    /// </summary>
    [Serializable]
    public class LightSceneChannel : ISharedPropertyCandidate, ICloneable
    {
        private bool _InUse;

        public LightSceneChannel()
        {
        }

        public LightSceneChannel(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The value (in a scene: the value it recalls; of the component's channel: the value last
        /// received).
        /// </summary>
        public DataPointValue Value { get; set; }

        /// <summary>
        /// The value in its .NET form, as the editor shows it.
        /// </summary>
        public DtpDotNet DotNetValue { get; set; }

        /// <summary>
        /// The scene leaves this channel as it is.
        /// </summary>
        public bool Ignore { get; set; }

        /// <summary>
        /// Position of the channel when a scene is recalled and shown.
        /// </summary>
        public int SortOrder { get; set; }

        public SharedPropertyID SPID { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            LightSceneChannel other = obj as LightSceneChannel;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            LightSceneChannel other = (LightSceneChannel)isc;
            ID = other.ID;
            Name = other.Name;
            SortOrder = other.SortOrder;
        }

        /// <summary>
        /// The channel sends the recalled values.
        /// </summary>
        public Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        /// <summary>
        /// The channel follows the value on its net (of any data point type).
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPointValue), typeof(bool), typeof(int), typeof(double), typeof(string) };
        }

        #endregion
    }
}
