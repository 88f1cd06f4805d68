using System;
using System.Collections.Generic;
using Sydefen.Definitions.Database;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// What a consumption value storage and its monitors exchange on the shared property that
    /// joins them: the storage's channels, its database (which the monitors read the values
    /// from) and the colours of the channel groups; a monitor sends back the edited channels.
    /// </summary>
    [Serializable]
    public class ConsumptionValueStorageToMonitorData
    {
        public List<ConsumptionValueStorageChannel> Channels { get; set; } = new List<ConsumptionValueStorageChannel>();

        /// <summary>
        /// The storage's database access layer; null in what a monitor sends.
        /// </summary>
        [NonSerialized]
        private IDatabaseAccessLayer _ComponentDbAccessLayer;

        public IDatabaseAccessLayer ComponentDbAccessLayer
        {
            get { return _ComponentDbAccessLayer; }
            set { _ComponentDbAccessLayer = value; }
        }

        public List<GroupChannelColor> GroupColors { get; set; }
    }
}
