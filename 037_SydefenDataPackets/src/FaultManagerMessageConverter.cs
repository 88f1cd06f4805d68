/*
 * Converts FaultManagerMessage to FaultManagerMessagePacket and back, including the parking time
 * stamp and the user log. Going out, the log is read in one call; coming back, each entry is
 * replayed through the message's AddUserLogEntry so the message builds its log itself.
 */
using Sydefen.Definitions.FaultManager;

namespace Sydefen.DataPackets
{
    public static class FaultManagerMessageConverter
    {
		public static FaultManagerMessagePacket GetFaultManagerMessagePacket(FaultManagerMessage message)
        {
            FaultManagerMessagePacket packet = new FaultManagerMessagePacket();
			
			packet.ConfirmationState = message.ConfirmationState;
			packet.CurrentFaultValue = message.CurrentFaultValue;
			packet.DBID = message.DBID;
			// The packet's DefinitionName is filled from the message's DefinitionId, and the
			// reverse method assigns it back to DefinitionId, so the round trip restores the id.
			packet.DefinitionName = message.DefinitionId;
			packet.FinishConfirmedTimeStamp = message.FinishConfirmedTimeStamp;
			packet.FinishConfirmedUser = message.FinishConfirmedUser;
			packet.FinishedTimeStamp = message.FinishedTimeStamp;
			packet.MessagePriority = message.MessagePriority;
			packet.MessageState = message.MessageState;
			packet.ParkingTimeStamp = message.ParkingTimeStamp;
			packet.TriggerConfirmedTimeStamp = message.TriggerConfirmedTimeStamp;
			packet.TriggerConfirmedUser = message.TriggerConfirmedUser;
			packet.TriggeredTimeStamp = message.TriggeredTimeStamp;
			
			packet.UserLogEntries = message.GetUserLog();
			
            return packet;
        }
		
		public static FaultManagerMessage GetFaultManagerMessage(FaultManagerMessagePacket packet)
        {
            FaultManagerMessage message = new FaultManagerMessage();
			
			message.ConfirmationState = packet.ConfirmationState;
			message.CurrentFaultValue = packet.CurrentFaultValue;
			message.DBID = packet.DBID;
			message.DefinitionId = packet.DefinitionName;
			message.FinishConfirmedTimeStamp = packet.FinishConfirmedTimeStamp;
			message.FinishConfirmedUser = packet.FinishConfirmedUser;
			message.FinishedTimeStamp = packet.FinishedTimeStamp;
			message.MessagePriority = packet.MessagePriority;
			message.MessageState = packet.MessageState;
			message.ParkingTimeStamp = packet.ParkingTimeStamp;
			message.TriggerConfirmedTimeStamp = packet.TriggerConfirmedTimeStamp;
			message.TriggerConfirmedUser = packet.TriggerConfirmedUser;
			message.TriggeredTimeStamp = packet.TriggeredTimeStamp;
			
			// Precondition: packet.UserLogEntries must not be null, since foreach over a null list
			// throws NullReferenceException.
			foreach (FaultManagerMessageUserLog log in packet.UserLogEntries) 
			{
				// Each entry passes its user, log text and time stamp, in that order.
				message.AddUserLogEntry(log.User, log.LogMessage, log.TimeStamp);
			}
			
            return message;
        }
    }
}
