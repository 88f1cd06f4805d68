using System;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// A garden device of the cloud: its ID, name, description, location (site) and kind, and the
    /// abilities it reported at import (which decide its data points).
    /// </summary>
    [Serializable]
    public class GardenaChannel : RuntimeValueChannelEntry, ICloneable
    {
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string LocationName { get; set; } = string.Empty;

        public string LocationId { get; set; } = string.Empty;

        public DeviceType DeviceType { get; set; } = DeviceType.Other;

        public List<Abilities> Abilities { get; set; } = new List<Abilities>();

        /// <summary>
        /// True when the value differs from the last one kept under the name (which it then
        /// becomes).
        /// </summary>
        public bool IsNewValue(string name, object value)
        {
            return ValueChanged(name, value);
        }

        /// <summary>
        /// The abilities as the editor shows them: their names, separated by commas.
        /// </summary>
        public string GetAbilitiesAsCsv()
        {
            return string.Join(",", Abilities);
        }

        /// <summary>
        /// The abilities of a text of names separated by commas.
        /// </summary>
        public List<Abilities> GetAbilitiesListFromCsv(string csv)
        {
            List<Abilities> list = new List<Abilities>();
            foreach (string name in (csv ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(new Abilities { Name = name.Trim() });
            }
            return list;
        }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            GardenaChannel channel = (GardenaChannel)isc;
            Name = channel.Name;
            ID = channel.ID;
            DeviceId = channel.DeviceId;
            Description = channel.Description;
            LocationName = channel.LocationName;
            LocationId = channel.LocationId;
            DeviceType = channel.DeviceType;
            Abilities = new List<Abilities>(channel.Abilities);
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            GardenaChannel clone = new GardenaChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
    }
}
