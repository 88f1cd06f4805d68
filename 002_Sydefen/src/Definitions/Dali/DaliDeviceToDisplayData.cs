using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What the DALI component sends a DALI display over their shared property: either the whole
    /// state of one device (the device, the test groups, its test history) or only its operating
    /// time; DataType tells which.
    /// </summary>
    [Serializable]
    public class DaliDeviceToDisplayData
    {
        public SendedDataType DataType { get; set; }

        /// <summary>
        /// The device; null when only the operating time is sent.
        /// </summary>
        public DaliChannel DaliDevice { get; set; }

        /// <summary>
        /// The test groups of the DALI component; null when only the operating time is sent.
        /// </summary>
        public List<byte> ChannelGroups { get; set; }

        /// <summary>
        /// The device's tests by their row id; null when only the operating time is sent.
        /// </summary>
        public SortedList<long, DaliDBRecord> DeviceHistory { get; set; }

        /// <summary>
        /// Operating time of the device, as the device reports it.
        /// </summary>
        public long OperationTime { get; set; }
    }
}
