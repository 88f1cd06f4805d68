using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// A panel of the controller's layout, by its panel ID, with the name of its data points and
    /// the colour and blinking it is set to.
    /// </summary>
    [Serializable]
    public class Panel : SharedPropertyCandidateEntry, ICloneable
    {
        public int PanelId { get; set; }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public bool Blink { get; set; }

        public override object GetIdentifier()
        {
            return PanelId.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Panel other = (Panel)isc;
            Name = other.Name;
            PanelId = other.PanelId;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(byte) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
