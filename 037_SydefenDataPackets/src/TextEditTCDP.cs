/*
 * Data packet carrying a text and two nullable flags, LockUsageValue and SendStateAtStartup, each
 * of which can stay unset as null.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class TextEditTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Starts as an empty string, but the setter also accepts null.
        /// </summary>
        private string      _Text = string.Empty;

        public TextEditTCDP()
        {
        }

        public TextEditTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        [DataMember]
        public bool? LockUsageValue { get; set; }

        [DataMember]
        public bool? SendStateAtStartup { get; set; }
    }
}
