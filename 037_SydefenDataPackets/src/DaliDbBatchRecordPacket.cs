/*
 * Serializable record of one batch test: a 64-bit database id, the byte test group, the start
 * timestamp, the test command type and a DaliBatchTestResultInfo result.
 */
using Sydefen.Definitions.Dali;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class DaliDbBatchRecordPacket
    {
        [DataMember]
        public Int64 Dbid { get; set; }
        [DataMember]
        public byte TestGroup { get; set; }
        [DataMember]
        public DateTime StartedTimeStamp { get; set; }

        [DataMember]
        public DaliTestCommands TestType { get; set; }

        [DataMember]
        public DaliBatchTestResultInfo Result { get; set; }
    }
}
