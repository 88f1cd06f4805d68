/*
 * Copies a DALI batch test record, identified by test group rather than by device, between
 * DaliDbBatchRecord and DaliDbBatchRecordPacket.
 */
using System;
using Sydefen.Definitions.Dali;

namespace Sydefen.DataPackets
{
    public static class DaliDbBatchRecordConverter
    {
		public static DaliDbBatchRecordPacket GetDaliDbBatchRecordPacket(DaliDbBatchRecord record)
        {
            DaliDbBatchRecordPacket packet = new DaliDbBatchRecordPacket
            {
                Dbid = record.DBID,
                TestGroup = record.TestGroup,
                Result = record.Result,
                StartedTimeStamp = record.StartedTimeStamp,
                TestType = record.TestType
            };

            return packet;
        }
		
		public static DaliDbBatchRecord GetDaliDbBatchRecord(DaliDbBatchRecordPacket packet)
        {
            // Dbid goes through Convert.ToInt32 here, which throws for a value that does not fit
            // an int.
            DaliDbBatchRecord record = new DaliDbBatchRecord
            {
                DBID = Convert.ToInt32(packet.Dbid),
                TestGroup = packet.TestGroup,
                Result = packet.Result,
                StartedTimeStamp = packet.StartedTimeStamp,
                TestType = packet.TestType
            };

            return record;
        }
    }
}
