/*
 * Copies a DALI test result record, with device, location, result, start time and test type,
 * between DaliDBRecord and DaliDbRecordPacket. Values pass across unchanged except the identifier,
 * which is converted to int on the way back.
 */
using System;
using Sydefen.Definitions.Dali;

namespace Sydefen.DataPackets
{
    public static class DaliDBRecordConverter
    {
		public static DaliDbRecordPacket GetDaliDBRecordPacket(DaliDBRecord record)
        {

            DaliDbRecordPacket packet = new DaliDbRecordPacket
            {
                Dbid = record.DBID,
                DeviceName = record.DeviceName,
                Floor = record.Floor,
                Gateway = record.Gateway,
                Position = record.Position,
                Result = record.Result,
                StartedTimeStamp = record.StartedTimeStamp,
                TestType = record.TestType
            };

            return packet;
        }
		
		public static DaliDBRecord GetDaliDbRecord(DaliDbRecordPacket packet)
        {
            // Convert.ToInt32 turns the packet's Dbid into an int for the record's DBID; a value
            // that cannot be represented as an int throws rather than being truncated.
            DaliDBRecord record = new DaliDBRecord
            {
                DBID = Convert.ToInt32(packet.Dbid),
                DeviceName = packet.DeviceName,
                Floor = packet.Floor,
                Gateway = packet.Gateway,
                Position = packet.Position,
                Result = packet.Result,
                StartedTimeStamp = packet.StartedTimeStamp,
                TestType = packet.TestType
            };

            return record;
        }
    }
}
