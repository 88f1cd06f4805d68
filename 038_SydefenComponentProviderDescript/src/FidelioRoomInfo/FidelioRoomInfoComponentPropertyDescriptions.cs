/*
 * Declares the properties of the FidelioRoomInfoComponent type for the component provider. After
 * the base class's setup, each property is registered with a display name and a description
 * fetched by resource keys prefixed "FidelioRoomInfo.", the number 0 and an optional range rule.
 * Only CheckInTime and CheckOutTime carry a rule. SortProperties then puts the base class's basic
 * properties first and adds a settings list whose sequence differs from the description order.
 * Debug, Response, Calendar and SyncNow are described but left out of that list.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using System.Resources;

namespace Sydefen.ComponentProvider.Descriptions.FidelioRoomInfo
{
	/// <summary>
	/// Declares no fields; it uses AddPropertyDescription, AddBasicProperties and AddToSortOrder
	/// from ComponentTypePropertyDescriptions.
	/// </summary>
	public class FidelioRoomInfoComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		/// <summary>
		/// Every entry here passes 0 as the number, and the resource key is always the property
		/// name with the "FidelioRoomInfo." prefix.
		/// </summary>
		public override void InitPropertyDescriptions()
		{
            // Runs the base class's setup before any FidelioRoomInfo entry is added.
            base.InitPropertyDescriptions();

            // RoomMappings has no rule here; its editor, EditorDescriptorRoomMapping, is
            // registered in FidelioRoomInfoPropertyEditorInfos.
            AddPropertyDescription("FidelioRoomInfoComponent", "RoomMappings", PDRes.GetPropertyName("FidelioRoomInfo.RoomMappings"), PDRes.GetPropertyDescription("FidelioRoomInfo.RoomMappings"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "AddEventnameToCalendarOutputName", PDRes.GetPropertyName("FidelioRoomInfo.AddEventnameToCalendarOutputName"), PDRes.GetPropertyDescription("FidelioRoomInfo.AddEventnameToCalendarOutputName"), 0, null);
            // CheckInTime and CheckOutTime are integers limited to 1 through 23, so values such as
            // 0 or 24 fall outside the rule.
            AddPropertyDescription("FidelioRoomInfoComponent", "CheckInTime", PDRes.GetPropertyName("FidelioRoomInfo.CheckInTime"), PDRes.GetPropertyDescription("FidelioRoomInfo.CheckInTime"), 0, new IntegerRangeValidationRule(1, 23));
            AddPropertyDescription("FidelioRoomInfoComponent", "CheckOutTime", PDRes.GetPropertyName("FidelioRoomInfo.CheckOutTime"), PDRes.GetPropertyDescription("FidelioRoomInfo.CheckOutTime"), 0, new IntegerRangeValidationRule(1, 23));
            // The four sync timing entries pass null here; their editors are registered in
            // FidelioRoomInfoPropertyEditorInfos as EditorDescriptorUIntStart, UIntEnd,
            // UIntInterval and UIntPeriod.
            AddPropertyDescription("FidelioRoomInfoComponent", "SyncStartTime", PDRes.GetPropertyName("FidelioRoomInfo.SyncStartTime"), PDRes.GetPropertyDescription("FidelioRoomInfo.SyncStartTime"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "SyncEndTime", PDRes.GetPropertyName("FidelioRoomInfo.SyncEndTime"), PDRes.GetPropertyDescription("FidelioRoomInfo.SyncEndTime"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "SyncInterval", PDRes.GetPropertyName("FidelioRoomInfo.SyncInterval"), PDRes.GetPropertyDescription("FidelioRoomInfo.SyncInterval"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "SyncPeriod", PDRes.GetPropertyName("FidelioRoomInfo.SyncPeriod"), PDRes.GetPropertyDescription("FidelioRoomInfo.SyncPeriod"), 0, null);
            // User, Password and Url carry no rule, and no editor is registered for them in
            // FidelioRoomInfoPropertyEditorInfos.
            AddPropertyDescription("FidelioRoomInfoComponent", "User", PDRes.GetPropertyName("FidelioRoomInfo.User"), PDRes.GetPropertyDescription("FidelioRoomInfo.User"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "Password", PDRes.GetPropertyName("FidelioRoomInfo.Password"), PDRes.GetPropertyDescription("FidelioRoomInfo.Password"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "Url", PDRes.GetPropertyName("FidelioRoomInfo.Url"), PDRes.GetPropertyDescription("FidelioRoomInfo.Url"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "IncludeEvents", PDRes.GetPropertyName("FidelioRoomInfo.IncludeEvents"), PDRes.GetPropertyDescription("FidelioRoomInfo.IncludeEvents"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "IncludeReservations", PDRes.GetPropertyName("FidelioRoomInfo.IncludeReservations"), PDRes.GetPropertyDescription("FidelioRoomInfo.IncludeReservations"), 0, null);
            // ResponseCulture has no rule here; its editor, EditorDescriptorCulture, is registered
            // under "FidelioRoomInfoComponent.ResponseCulture".
            AddPropertyDescription("FidelioRoomInfoComponent", "ResponseCulture", PDRes.GetPropertyName("FidelioRoomInfo.ResponseCulture"), PDRes.GetPropertyDescription("FidelioRoomInfo.ResponseCulture"), 0, null);
            // The six CsvExportAdd flags all pass 0 and null, and each reads a resource key of its
            // own name.
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddEventInfoBoard", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddEventInfoBoard"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddEventInfoBoard"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddEventId", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddEventId"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddEventId"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddPax", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddPax"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddPax"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddProfileName", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddProfileName"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddProfileName"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddStatus", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddStatus"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddStatus"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddRoomId", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddRoomId"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddRoomId"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "CsvExportAddTimestamp", PDRes.GetPropertyName("FidelioRoomInfo.CsvExportAddTimestamp"), PDRes.GetPropertyDescription("FidelioRoomInfo.CsvExportAddTimestamp"), 0, null);
            // Debug and DriverOnOff are described here, but of the two only DriverOnOff gets a
            // place in the sort order.
            AddPropertyDescription("FidelioRoomInfoComponent", "Debug", PDRes.GetPropertyName("FidelioRoomInfo.Debug"), PDRes.GetPropertyDescription("FidelioRoomInfo.Debug"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "DriverOnOff", PDRes.GetPropertyName("FidelioRoomInfo.DriverOnOff"), PDRes.GetPropertyDescription("FidelioRoomInfo.DriverOnOff"), 0, null);
            // Response, Calendar and SyncNow are the last descriptions and are not added to the
            // sort order.
            AddPropertyDescription("FidelioRoomInfoComponent", "Response", PDRes.GetPropertyName("FidelioRoomInfo.Response"), PDRes.GetPropertyDescription("FidelioRoomInfo.Response"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "Calendar", PDRes.GetPropertyName("FidelioRoomInfo.Calendar"), PDRes.GetPropertyDescription("FidelioRoomInfo.Calendar"), 0, null);
            AddPropertyDescription("FidelioRoomInfoComponent", "SyncNow", PDRes.GetPropertyName("FidelioRoomInfo.SyncNow"), PDRes.GetPropertyDescription("FidelioRoomInfo.SyncNow"), 0, null);            
		    // The sort order is built only once all the descriptions exist.
		    SortProperties();
		}
        /// <summary>
        /// Builds the sort order: basic properties from the base class, then twenty-two
        /// FidelioRoomInfo settings in the sequence of the calls below.
        /// </summary>
        private void SortProperties()
        {
            // Called before the settings entries, so the basic properties are handed to the sort
            // order ahead of them.
            AddBasicProperties();

            // The mapping and calendar-name options head the settings list, ahead of the sync
            // timing entries.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RoomMappings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AddEventnameToCalendarOutputName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncStartTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncEndTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncPeriod");
            // CheckInTime and CheckOutTime come after the four sync entries here, although they
            // are described before them.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CheckInTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CheckOutTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Url");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IncludeEvents");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IncludeReservations");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResponseCulture");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddEventInfoBoard");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddEventId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddPax");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddProfileName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddStatus");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddRoomId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CsvExportAddTimestamp");
            // DriverOnOff is placed last, after the CSV export flags.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
