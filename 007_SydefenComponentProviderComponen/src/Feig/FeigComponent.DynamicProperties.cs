/*
 * Registers the per-reader shared properties for every configured scanner. Each name comes from
 * HelperFunctions.GetScannerSpNameFromChannelName with the scanner's name, address and a suffix.
 * The rest of the component finds these properties again with the same call and suffix, so a
 * suffix string must match exactly wherever it is used. Outputs report card detection, valid and
 * invalid results, connection state, four inputs and reader state. Inputs route exports, relay,
 * deactivation and calendar editing to their handlers.
 */
using System;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Database;
using Sydefen.Definitions;
using Sydefen.Definitions.Feig;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.Feig.HelperFunctions; // Calendar holds a HelperFunctions too
using Sydefen.Utils.ConfigDBManager;

namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Dynamic Properties Handling
		/// <summary>
		/// Base registration runs first. Entries with a value type and no handler are written only
		/// by this component; entries with accepted types and a handler receive values. The two
		/// calendar entries have both, because SPHandler_Calendar answers on the same property.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			foreach (FeigScanner readerChannel in this._Property_Scanner.Values)
			{
				// The detection pair is sent on every card read, before the card is checked.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderCardDetectedCardUniqueId"), typeof(string), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderCardDetectedTrigger"), typeof(bool), null, null, null, false);
				// The valid and invalid groups are filled by TriggerAccessGrantedSPs and
				// TriggerAccessDeniedSPs; the user id is -1 when the card is unknown.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderValidCardDetectedTrigger"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"), typeof(string), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderValidCardDetectedInternalUserName"), typeof(string), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderValidCardDetectedInternalUserId"), typeof(int), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInvalidCardDetectedTrigger"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"), typeof(string), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"), typeof(string), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"), typeof(int), null, null, null, false);
				// The export handlers find their scanner by regenerating these names, so changing
				// a scanner's name or address changes the property names.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderExportAllAccessData"), null, new Type[] { typeof(object) }, this.SPHandler_ExportLogAllForReader, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"), null, new Type[] { typeof(string) }, this.SPHandler_ExportLogForCardUniqueIdForReader, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderExportAccessDataForInternalUserId"), null, new Type[] { typeof(string), typeof(int) }, this.SPHandler_ExportLogForInternalUserIdForReader, null, false);

				// Written by the connection and status events; except for the connection state,
				// values go through change detection per suffix.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderConnectionState"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInputState1"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInputState2"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInputState3"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderInputState4"), typeof(bool), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderLastErrorCode"), typeof(int), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderStateCode"), typeof(int), null, null, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderStateText"), typeof(string), null, null, null, false);
				// The relay input accepts any value, while deactivation needs a bool.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderOutputRelais"), null, new Type[] { typeof(object) }, this.SPHandler_TriggerRelais, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderDeactivate"), null, new Type[] { typeof(bool) }, this.SPHandler_DeactivateReader, null, false);
				// Both calendar properties share one handler, which tells user from group calendar
				// by the suffix the sender's name matches.
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderCalendarEditor"), typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, this.SPHandler_Calendar, null, false);
				this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address, "SpSuffixReaderCalendarEditorGroup"), typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, this.SPHandler_Calendar, null, false);
			}
		}
		#endregion
	}
}
