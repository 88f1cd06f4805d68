/*
 * Data packet carrying the output packets of a simple string parser as a list.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class SimpleStringParserOutputListTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Starts as an empty list, so a constructed packet can be added to at once; the setter
        /// accepts null and stores whatever reference it is given.
        /// </summary>
        private List<SimpleStringParserOutputPacket> _Data = new List<SimpleStringParserOutputPacket>();

        public SimpleStringParserOutputListTCDP()
        {
        }

        public SimpleStringParserOutputListTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public List<SimpleStringParserOutputPacket> Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
    }
}
