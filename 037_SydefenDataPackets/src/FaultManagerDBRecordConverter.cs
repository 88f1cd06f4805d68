/*
 * Builds FaultManagerDBRecordPacket from either a live FaultManagerMessage or a stored
 * FaultManagerDBRecord, and turns a packet back into a FaultManagerDBRecord only. Both packing
 * overloads fill the same packet properties from differently named sources, so a change to the
 * packet's fields needs matching edits in all three methods.
 */
using Sydefen.Definitions.FaultManager;

namespace Sydefen.DataPackets
{
    public static class FaultManagerDBRecordConverter
    {
		/// <summary>
		/// From a live message, the message name, state and current fault value fill the packet's
		/// DefinitionName, ErrorState and ErrorValue, while MessageDetailInfo keeps its name.
		/// </summary>
		public static FaultManagerDBRecordPacket GetFaultManagerDBRecordPacket(FaultManagerMessage record)
        {
            FaultManagerDBRecordPacket packet = new FaultManagerDBRecordPacket();
			
			packet.ConfirmationState = record.ConfirmationState;
			packet.DBID = record.DBID;
			packet.DefinitionName = record.MessageName;
			packet.DefinitionID = record.DefinitionId;
			packet.MessageDetailInfo = record.MessageDetailInfo;
			packet.ErrorState = record.MessageState;
			packet.ErrorValue = record.CurrentFaultValue;
			packet.FinishConfirmedTimeStamp = record.FinishConfirmedTimeStamp;
			packet.FinishConfirmedUser = record.FinishConfirmedUser;
			packet.FinishedTimeStamp = record.FinishedTimeStamp;
			packet.MessagePriority = record.MessagePriority;
			packet.TriggerConfirmedTimeStamp = record.TriggerConfirmedTimeStamp;
			packet.TriggerConfirmedUser = record.TriggerConfirmedUser;
			packet.TriggeredTimeStamp = record.TriggeredTimeStamp;
			// The user log is obtained by calling GetUserLog on the message rather than by reading
			// a property.
			packet.UserLogEntries = record.GetUserLog();
			
            return packet;
        }
		
		/// <summary>
		/// From a stored record the names match the packet more closely; only DefinitionDetailInfo
		/// maps to MessageDetailInfo, and the user log list is taken as it stands.
		/// </summary>
		public static FaultManagerDBRecordPacket GetFaultManagerDBRecordPacket(FaultManagerDBRecord record)
        {
            FaultManagerDBRecordPacket packet = new FaultManagerDBRecordPacket();
			
			packet.ConfirmationState = record.ConfirmationState;
			packet.DBID = record.DBID;
			packet.DefinitionName = record.DefinitionName;
			packet.DefinitionID = record.DefinitionId;
			packet.MessageDetailInfo = record.DefinitionDetailInfo;
			packet.ErrorState = record.ErrorState;
			packet.ErrorValue = record.ErrorValue;
			packet.FinishConfirmedTimeStamp = record.FinishConfirmedTimeStamp;
			packet.FinishConfirmedUser = record.FinishConfirmedUser;
			packet.FinishedTimeStamp = record.FinishedTimeStamp;
			packet.MessagePriority = record.MessagePriority;
			packet.TriggerConfirmedTimeStamp = record.TriggerConfirmedTimeStamp;
			packet.TriggerConfirmedUser = record.TriggerConfirmedUser;
			packet.TriggeredTimeStamp = record.TriggeredTimeStamp;
			packet.UserLogEntries = record.UserLogEntries;
			
            return packet;
        }
		
		public static FaultManagerDBRecord GetFaultManagerDBRecord(FaultManagerDBRecordPacket packet)
        {
            FaultManagerDBRecord record = new FaultManagerDBRecord();
			
			record.ConfirmationState = packet.ConfirmationState;
			record.DBID = packet.DBID;
			record.DefinitionName = packet.DefinitionName;
			record.DefinitionId = packet.DefinitionID;
			record.DefinitionDetailInfo = packet.MessageDetailInfo;
			record.ErrorState = packet.ErrorState;
			record.ErrorValue = packet.ErrorValue;
			record.FinishConfirmedTimeStamp = packet.FinishConfirmedTimeStamp;
			record.FinishConfirmedUser = packet.FinishConfirmedUser;
			record.FinishedTimeStamp = packet.FinishedTimeStamp;
			record.MessagePriority = packet.MessagePriority;
			record.TriggerConfirmedTimeStamp = packet.TriggerConfirmedTimeStamp;
			record.TriggerConfirmedUser = packet.TriggerConfirmedUser;
			record.TriggeredTimeStamp = packet.TriggeredTimeStamp;
			
			// A packet without user log entries leaves the new record's own UserLogEntries value
			// in place instead of overwriting it with null.
			if(packet.UserLogEntries != null)
			{
				record.UserLogEntries = packet.UserLogEntries;
			}
			
            return record;
        }
    }
}
