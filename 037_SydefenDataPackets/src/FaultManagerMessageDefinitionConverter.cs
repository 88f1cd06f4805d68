/*
 * Converts fault message definitions, holding allowed value ranges, monitoring and confirmation
 * settings, selected users and optional e-mail and print settings, to
 * FaultManagerMessageDefinitionPacket and back. Scalar settings are copied one to one. The two
 * nested settings objects are rebuilt as their counterpart type only when present, so an absent
 * block is never created on the other side and the target keeps its default value.
 */
using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.DataPackets
{
    public static class FaultManagerMessageDefinitionConverter
    {
    	public static FaultManagerMessageDefinitionPacket GetFaultManagerMessageDefinitionPacket(FaultManagerMessageDefinition definition)
    	{
    		FaultManagerMessageDefinitionPacket packet = new FaultManagerMessageDefinitionPacket();
    		
    		packet.ID = definition.ID;
    		packet.AllowedIntervalValueFrom = definition.AllowedIntervalValueFrom;
    		packet.AllowedIntervalValueTo = definition.AllowedIntervalValueTo;
    		packet.AllowedValueBool = definition.AllowedValueBool;
    		packet.AllowedValueType = definition.AllowedValueType;
    		packet.CyclicalMonitoring = definition.CyclicalMonitoring;
    		packet.MinimumTriggerDuration = definition.MinimumTriggerDuration;
    		packet.MalfunctionDetailedInfo = definition.MalfunctionDetailedInfo;
    		packet.MessageConfirmation = definition.MessageConfirmation;
    		packet.MessagePriority = definition.MessagePriority;
    		packet.Name = definition.Name;
    		packet.UserToLogOnConfirmation = definition.UserToLogOnConfirmation;
			// SelectedUsers is assigned as it stands in both directions, not rebuilt.
			packet.SelectedUsers = definition.SelectedUsers;
			
			// Mail settings are copied into a new FaultManagerMessageMailSettingsPacket only when
			// the definition has them; on this side the address lists and triggers are assigned
			// without building new lists.
			if(definition.EMailSettings != null)
			{
				FaultManagerMessageMailSettingsPacket emailsettings = new FaultManagerMessageMailSettingsPacket();
				emailsettings.BCCAddresses = definition.EMailSettings.BCCAddresses;
				emailsettings.CCAddresses = definition.EMailSettings.CCAddresses;
				emailsettings.ToAddresses = definition.EMailSettings.ToAddresses;
				emailsettings.Triggers = definition.EMailSettings.Triggers;
				
				packet.EMailSettings = emailsettings;
			}
			
			// Print settings follow the same rule: created only when the source has them.
			if(definition.PrintSettings != null)
			{
				FaultManagerMessagePrintSettingsPacket printsettings = new FaultManagerMessagePrintSettingsPacket();
				printsettings.Printers = definition.PrintSettings.Printers;
				printsettings.Triggers = definition.PrintSettings.Triggers;
				
				packet.PrintSettings = printsettings;
			}
			
    		return packet;
    	}
    	
    	public static FaultManagerMessageDefinition GetFaultManagerMessageDefinition(FaultManagerMessageDefinitionPacket packet)
    	{
    		FaultManagerMessageDefinition definition = new FaultManagerMessageDefinition();
    		
    		definition.ID = packet.ID;
    		definition.AllowedIntervalValueFrom =  packet.AllowedIntervalValueFrom;
    		definition.AllowedIntervalValueTo =  packet.AllowedIntervalValueTo;
    		definition.AllowedValueBool =  packet.AllowedValueBool;
    		definition.AllowedValueType =  packet.AllowedValueType;
    		definition.CyclicalMonitoring =  packet.CyclicalMonitoring;
    		definition.MinimumTriggerDuration =  packet.MinimumTriggerDuration;
    		definition.MalfunctionDetailedInfo =  packet.MalfunctionDetailedInfo;
    		definition.MessageConfirmation =  packet.MessageConfirmation;
    		definition.MessagePriority =  packet.MessagePriority;
    		definition.Name =  packet.Name;
    		definition.UserToLogOnConfirmation =  packet.UserToLogOnConfirmation;
			definition.SelectedUsers = packet.SelectedUsers;
			
			if(packet.EMailSettings != null)
			{
				FaultManagerMessageMailSettings emailsettings = new FaultManagerMessageMailSettings();
				// Each address list is rebuilt with new List<string>, so the definition holds list
				// instances separate from the packet's; a null address list in the packet makes
				// the List constructor throw ArgumentNullException.
				emailsettings.BCCAddresses = new List<string>(packet.EMailSettings.BCCAddresses);
				emailsettings.CCAddresses = new List<string>(packet.EMailSettings.CCAddresses);
				emailsettings.ToAddresses = new List<string>(packet.EMailSettings.ToAddresses);
				emailsettings.Triggers = packet.EMailSettings.Triggers;
				
				definition.EMailSettings = emailsettings;
			}
			
			if(packet.PrintSettings != null)
			{
				FaultManagerMessagePrintSettings printsettings = new FaultManagerMessagePrintSettings();
				// Printers and triggers, unlike addresses, are assigned as they stand in both
				// directions.
				printsettings.Printers = packet.PrintSettings.Printers;
				printsettings.Triggers = packet.PrintSettings.Triggers;
				
				definition.PrintSettings = printsettings;
			}
			
    		return definition;
    	}
    }
}
