/*
 * Registers display names, descriptions and order for the properties of the component type
 * "HomeConnectComponent". InitPropertyDescriptions runs the base setup, adds each entry through
 * AddPropertyDescription with labels looked up in PDRes under "HomeConnect.<property>" keys, and
 * ends by calling SortProperties. Besides configuration entries such as Connection, CyclicUpdate
 * and UpdateInterval, it registers DriverState and EventState. It also adds twelve request and
 * event counters, split by current and last minute, hour and day. Editors for Channels and
 * Connection are registered by HomeConnectPropertyEditorInfos.
 */
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.HomeConnect
{
    /// <summary>
    /// Keeps no state of its own; AddPropertyDescription and AddToSortOrder write into the
    /// ComponentTypePropertyDescriptions base.
    /// </summary>
    public class HomeConnectComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// UpdateInterval is the only entry with a validation rule, IntegerRangeValidationRule(60,
        /// 3600), so its bounds are 60 and 3600 and a value such as 30 lies below the lower one.
        /// Channels alone passes 0x408 as the fifth argument; the rest pass 0. Sp_DriverOnOff
        /// reuses the HomeConnect.DriverOnOff keys and so shows the same label and description as
        /// DriverOnOff. Every other entry uses keys named after itself.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Keeps the inherited registrations; without it this override would add only the
            // HomeConnect entries below.
            base.InitPropertyDescriptions();
            #region main

            ////// description for property Channels
            AddPropertyDescription("HomeConnectComponent", "Channels", PDRes.GetPropertyName("HomeConnect.Channels"),
                PDRes.GetPropertyDescription("HomeConnect.Channels"), 0x408, null ,  null);

            ////// description for property Connection
            AddPropertyDescription("HomeConnectComponent", "Connection", PDRes.GetPropertyName("HomeConnect.Connection"),
                PDRes.GetPropertyDescription("HomeConnect.Connection"), 0, null ,  null);

            ////// description for property CyclicUpdate
            AddPropertyDescription("HomeConnectComponent", "CyclicUpdate", PDRes.GetPropertyName("HomeConnect.CyclicUpdate"),
                PDRes.GetPropertyDescription("HomeConnect.CyclicUpdate"), 0, null ,  null);

            ////// description for property UpdateInterval
            AddPropertyDescription("HomeConnectComponent", "UpdateInterval", PDRes.GetPropertyName("HomeConnect.UpdateInterval"),
                PDRes.GetPropertyDescription("HomeConnect.UpdateInterval"), 0, new IntegerRangeValidationRule(60, 3600) ,  null);

            ////// description for property DriverOnOff
            AddPropertyDescription("HomeConnectComponent", "DriverOnOff", PDRes.GetPropertyName("HomeConnect.DriverOnOff"),
                PDRes.GetPropertyDescription("HomeConnect.DriverOnOff"), 0, null, null);

            ////// description for property CountAliveEvents
            AddPropertyDescription("HomeConnectComponent", "CountAliveEvents", PDRes.GetPropertyName("HomeConnect.CountAliveEvents"),
                PDRes.GetPropertyDescription("HomeConnect.CountAliveEvents"), 0, null ,  null);

            ////// description for property DebugRequests
            AddPropertyDescription("HomeConnectComponent", "DebugRequests", PDRes.GetPropertyName("HomeConnect.DebugRequests"),
                PDRes.GetPropertyDescription("HomeConnect.DebugRequests"), 0, null, null);

            ////// description for property Debug
            AddPropertyDescription("HomeConnectComponent", "Debug", PDRes.GetPropertyName("HomeConnect.Debug"),
                PDRes.GetPropertyDescription("HomeConnect.Debug"), 0, null, null);

            ////// description for property DebugVerbose
            AddPropertyDescription("HomeConnectComponent", "DebugVerbose", PDRes.GetPropertyName("HomeConnect.DebugVerbose"),
                PDRes.GetPropertyDescription("HomeConnect.DebugVerbose"), 0, null, null);

            ////// description for property Sp_DriverOnOff
            AddPropertyDescription("HomeConnectComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("HomeConnect.DriverOnOff"),
                PDRes.GetPropertyDescription("HomeConnect.DriverOnOff"), 0, null, null);

            ////// description for property DriverState
            AddPropertyDescription("HomeConnectComponent", "DriverState", PDRes.GetPropertyName("HomeConnect.DriverState"),
                PDRes.GetPropertyDescription("HomeConnect.DriverState"), 0, null, null);

            ////// description for property EventState
            AddPropertyDescription("HomeConnectComponent", "EventState", PDRes.GetPropertyName("HomeConnect.EventState"),
                PDRes.GetPropertyDescription("HomeConnect.EventState"), 0, null, null);

            ////// description for property RequestCurrentMinute
            AddPropertyDescription("HomeConnectComponent", "RequestCurrentMinute", PDRes.GetPropertyName("HomeConnect.RequestCurrentMinute"),
                PDRes.GetPropertyDescription("HomeConnect.RequestCurrentMinute"), 0, null, null);

            ////// description for property RequestLastMinute
            AddPropertyDescription("HomeConnectComponent", "RequestLastMinute", PDRes.GetPropertyName("HomeConnect.RequestLastMinute"),
                PDRes.GetPropertyDescription("HomeConnect.RequestLastMinute"), 0, null, null);

            ////// description for property RequestCurrentHour
            AddPropertyDescription("HomeConnectComponent", "RequestCurrentHour", PDRes.GetPropertyName("HomeConnect.RequestCurrentHour"),
                PDRes.GetPropertyDescription("HomeConnect.RequestCurrentHour"), 0, null, null);

            ////// description for property RequestLastHour
            AddPropertyDescription("HomeConnectComponent", "RequestLastHour", PDRes.GetPropertyName("HomeConnect.RequestLastHour"),
                PDRes.GetPropertyDescription("HomeConnect.RequestLastHour"), 0, null, null);

            ////// description for property RequestCurrentDay
            AddPropertyDescription("HomeConnectComponent", "RequestCurrentDay", PDRes.GetPropertyName("HomeConnect.RequestCurrentDay"),
                PDRes.GetPropertyDescription("HomeConnect.RequestCurrentDay"), 0, null, null);

            ////// description for property RequestLastDay
            AddPropertyDescription("HomeConnectComponent", "RequestLastDay", PDRes.GetPropertyName("HomeConnect.RequestLastDay"),
                PDRes.GetPropertyDescription("HomeConnect.RequestLastDay"), 0, null, null);

            ////// description for property EventCurrentMinute
            AddPropertyDescription("HomeConnectComponent", "EventCurrentMinute", PDRes.GetPropertyName("HomeConnect.EventCurrentMinute"),
                PDRes.GetPropertyDescription("HomeConnect.EventCurrentMinute"), 0, null, null);

            ////// description for property EventLastMinute
            AddPropertyDescription("HomeConnectComponent", "EventLastMinute", PDRes.GetPropertyName("HomeConnect.EventLastMinute"),
                PDRes.GetPropertyDescription("HomeConnect.EventLastMinute"), 0, null, null);

            ////// description for property EventCurrentHour
            AddPropertyDescription("HomeConnectComponent", "EventCurrentHour", PDRes.GetPropertyName("HomeConnect.EventCurrentHour"),
                PDRes.GetPropertyDescription("HomeConnect.EventCurrentHour"), 0, null, null);

            ////// description for property EventLastHour
            AddPropertyDescription("HomeConnectComponent", "EventLastHour", PDRes.GetPropertyName("HomeConnect.EventLastHour"),
                PDRes.GetPropertyDescription("HomeConnect.EventLastHour"), 0, null, null);

            ////// description for property EventCurrentDay
            AddPropertyDescription("HomeConnectComponent", "EventCurrentDay", PDRes.GetPropertyName("HomeConnect.EventCurrentDay"),
                PDRes.GetPropertyDescription("HomeConnect.EventCurrentDay"), 0, null, null);

            ////// description for property EventLastDay
            AddPropertyDescription("HomeConnectComponent", "EventLastDay", PDRes.GetPropertyName("HomeConnect.EventLastDay"),
                PDRes.GetPropertyDescription("HomeConnect.EventLastDay"), 0, null, null);

            #endregion main
            // Runs once every description is in place, as the final step of initialization.
            SortProperties();
        }

        /// <summary>
        /// Sets the property order: the basic properties, then Channels, CountAliveEvents and
        /// DriverOnOff in the settings category. Connection, CyclicUpdate, UpdateInterval, the
        /// Debug flags, the state entries and the counters get no settings position here.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties are added before any HomeConnect setting.
            AddBasicProperties();
            // Each string is a property name passed to AddPropertyDescription above.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            // CountAliveEvents sits between Channels and DriverOnOff, and DriverOnOff is the final
            // AddToSortOrder call.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CountAliveEvents");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
