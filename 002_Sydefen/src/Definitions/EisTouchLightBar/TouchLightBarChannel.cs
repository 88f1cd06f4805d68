using System;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EisTouchLightBar
{
    /// <summary>
    /// A channel of the light bar controller: any value on its shared property lights the light
    /// bars of the chosen client machines in the channel's colour.
    /// </summary>
    [Serializable]
    public class TouchLightBarChannel : SharedPropertyCandidateEntry
    {
        /// <summary>
        /// Key of the channel in its list; stays when the channel is renamed.
        /// </summary>
        public int ID { get; set; }

        public System.Drawing.Color ChannelColor { get; set; } = System.Drawing.Color.White;

        /// <summary>
        /// The client machines, each marked whether the channel addresses it.
        /// </summary>
        public SelectedUserList SelectedClientMachines { get; set; } = new SelectedUserList();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TouchLightBarChannel other = (TouchLightBarChannel)isc;
            ID = other.ID;
            Name = other.Name;
            ChannelColor = other.ChannelColor;
            SelectedClientMachines = other.SelectedClientMachines;
            SPID = other.SPID;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// Any value lights the bars.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
