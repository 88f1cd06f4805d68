/*
 * Registers display metadata and input limits for the "OcppClientComponent" type.
 * InitPropertyDescriptions adds the base entries and then the component's own entries, including a
 * block of Modbus entries, each with a name and description looked up in PDRes. Numeric settings
 * carry an IntegerRangeValidationRule or a DoubleRangeValidationRule with fixed bounds.
 * SortProperties then calls AddBasicProperties and names 29 settings in the order they take in the
 * settings category. Property names are passed separately from resource keys, and a few, such as
 * ConnectionState, read their text under a different key.
 */
namespace Sydefen.ComponentProvider.Descriptions.OcppClient
{
    using Sydefen.Definitions.ValidationRules;
    using Sydefen.Resources.PropertyGroup;
	using Sydefen.ComponentProvider.Descriptions;

    public class OcppClientPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initializes the property descriptions
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();


            // Only Channels passes 0x408 and the two trailing null arguments, matching the Chirp
            // Channels entry; every other entry here passes 0x0000.
            AddPropertyDescription("OcppClientComponent", "Channels", PDRes.GetPropertyName("OcppClient.Channels"), PDRes.GetPropertyDescription("OcppClient.Channels"), 0x408, null, null);
            AddPropertyDescription("OcppClientComponent", "StateValues", PDRes.GetPropertyName("OcppClient.StateValues"), PDRes.GetPropertyDescription("OcppClient.StateValues"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ErrorValues", PDRes.GetPropertyName("OcppClient.ErrorValues"), PDRes.GetPropertyDescription("OcppClient.ErrorValues"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "DriverOnOff", PDRes.GetPropertyName("OcppClient.DriverOnOff"), PDRes.GetPropertyDescription("OcppClient.DriverOnOff"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "UseModbus", PDRes.GetPropertyName("OcppClient.UseModbus"), PDRes.GetPropertyDescription("OcppClient.UseModbus"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "StopTransactionConfiguration", PDRes.GetPropertyName("OcppClient.StopTransactionConfiguration"), PDRes.GetPropertyDescription("OcppClient.StopTransactionConfiguration"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "StationId", PDRes.GetPropertyName("OcppClient.StationId"), PDRes.GetPropertyDescription("OcppClient.StationId"), 0x0000);
            // ModbusDeviceId is bounded by IntegerRangeValidationRule(1, 254), so 0 and 255 both
            // fall outside its range.
            AddPropertyDescription("OcppClientComponent", "ModbusDeviceId", PDRes.GetPropertyName("OcppClient.ModbusDeviceId"), PDRes.GetPropertyDescription("OcppClient.ModbusDeviceId"), 0x0000, new IntegerRangeValidationRule(1, 254));
            AddPropertyDescription("OcppClientComponent", "IdTag", PDRes.GetPropertyName("OcppClient.IdTag"), PDRes.GetPropertyDescription("OcppClient.IdTag"), 0x0000);
            // StartTxIgnoreDelay and RemoteIdValidTime share the same 30 to 300 bounds, each
            // through its own rule instance.
            AddPropertyDescription("OcppClientComponent", "StartTxIgnoreDelay", PDRes.GetPropertyName("OcppClient.StartTxIgnoreDelay"), PDRes.GetPropertyDescription("OcppClient.StartTxIgnoreDelay"), 0x0000, new IntegerRangeValidationRule(30, 300));
            AddPropertyDescription("OcppClientComponent", "RemoteIdValidTime", PDRes.GetPropertyName("OcppClient.RemoteIdValidTime"), PDRes.GetPropertyDescription("OcppClient.RemoteIdValidTime"), 0x0000, new IntegerRangeValidationRule(30, 300));
            AddPropertyDescription("OcppClientComponent", "BootInfo", PDRes.GetPropertyName("OcppClient.BootInfo"), PDRes.GetPropertyDescription("OcppClient.BootInfo"), 0x0000);

            // OcppConnection, ModbusConnection, ModbusOptions and DeviceIdDependendStartDelay
            // carry no validation rule.
            AddPropertyDescription("OcppClientComponent", "OcppConnection", PDRes.GetPropertyName("OcppClient.OcppConnection"), PDRes.GetPropertyDescription("OcppClient.OcppConnection"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusConnection", PDRes.GetPropertyName("OcppClient.ModbusConnection"), PDRes.GetPropertyDescription("OcppClient.ModbusConnection"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusOptions", PDRes.GetPropertyName("OcppClient.ModbusOptions"), PDRes.GetPropertyDescription("OcppClient.ModbusOptions"), 0x0000);    
            AddPropertyDescription("OcppClientComponent", "DeviceIdDependendStartDelay", PDRes.GetPropertyName("OcppClient.DeviceIdDependendStartDelay"), PDRes.GetPropertyDescription("OcppClient.DeviceIdDependendStartDelay"), 0x0000);
            // Each interval setting gets its own integer bounds: ConnectionCheckInterval 5 to 60,
            // HeartbeatInterval 30 to 3600, PingInterval 30 to 600, MeterDataInterval 4 to 60 and
            // ClockAlignedMeterDataInterval 600 to 3600. The rules set no relation between these
            // settings, so a PingInterval of 500 with a HeartbeatInterval of 40 passes both.
            AddPropertyDescription("OcppClientComponent", "ConnectionCheckInterval", PDRes.GetPropertyName("OcppClient.ConnectionCheckInterval"), PDRes.GetPropertyDescription("OcppClient.ConnectionCheckInterval"), 0x0000, new IntegerRangeValidationRule(5, 60));
            AddPropertyDescription("OcppClientComponent", "HeartbeatInterval", PDRes.GetPropertyName("OcppClient.HeartbeatInterval"), PDRes.GetPropertyDescription("OcppClient.HeartbeatInterval"), 0x0000, new IntegerRangeValidationRule(30, 3600));
            AddPropertyDescription("OcppClientComponent", "PingInterval", PDRes.GetPropertyName("OcppClient.PingInterval"), PDRes.GetPropertyDescription("OcppClient.PingInterval"), 0x0000, new IntegerRangeValidationRule(30, 600));
            AddPropertyDescription("OcppClientComponent", "MeterDataInterval", PDRes.GetPropertyName("OcppClient.MeterDataInterval"), PDRes.GetPropertyDescription("OcppClient.MeterDataInterval"), 0x0000, new IntegerRangeValidationRule(4, 60));
            AddPropertyDescription("OcppClientComponent", "ClockAlignedMeterDataInterval", PDRes.GetPropertyName("OcppClient.ClockAlignedMeterDataInterval"), PDRes.GetPropertyDescription("OcppClient.ClockAlignedMeterDataInterval"), 0x0000, new IntegerRangeValidationRule(600, 3600));
            // MaxCurrent is bounded 10 to 600 and MinCurrent 0 to 60 by separate rules, so nothing
            // here keeps MinCurrent below MaxCurrent. For example, MinCurrent 50 with MaxCurrent
            // 20 passes each rule.
            AddPropertyDescription("OcppClientComponent", "MaxCurrent", PDRes.GetPropertyName("OcppClient.MaxCurrent"), PDRes.GetPropertyDescription("OcppClient.MaxCurrent"), 0x0000, new IntegerRangeValidationRule(10, 600));
            AddPropertyDescription("OcppClientComponent", "SetPower", PDRes.GetPropertyName("OcppClient.SetPower"), PDRes.GetPropertyDescription("OcppClient.SetPower"), 0x0000);
            // MinPower and MaxPower use the double-valued rule, with bounds 1 to 300 and 10 to
            // 300, while SetPower between them has no rule. As with the currents, MinPower 200
            // with MaxPower 50 satisfies both rules.
            AddPropertyDescription("OcppClientComponent", "MinPower", PDRes.GetPropertyName("OcppClient.MinPower"), PDRes.GetPropertyDescription("OcppClient.MinPower"), 0x0000, new DoubleRangeValidationRule(1, 300));
            AddPropertyDescription("OcppClientComponent", "MaxPower", PDRes.GetPropertyName("OcppClient.MaxPower"), PDRes.GetPropertyDescription("OcppClient.MaxPower"), 0x0000, new DoubleRangeValidationRule(10, 300));
            // LimitDelay and MinCurrent are the only bounded settings with a lower bound of 0, so
            // a zero value is in range for them alone.
            AddPropertyDescription("OcppClientComponent", "LimitDelay", PDRes.GetPropertyName("OcppClient.LimitDelay"), PDRes.GetPropertyDescription("OcppClient.LimitDelay"), 0x0000, new IntegerRangeValidationRule(0, 5000));
            AddPropertyDescription("OcppClientComponent", "MinCurrent", PDRes.GetPropertyName("OcppClient.MinCurrent"), PDRes.GetPropertyDescription("OcppClient.MinCurrent"), 0x0000, new IntegerRangeValidationRule(0, 60));
            // TotalMeterAvailable through Sp_DriverOnOff carry no rule. ConnectionState reads the
            // OcppClient.OcppConnectionState resources, and Sp_DriverOnOff reuses the DriverOnOff
            // text.
            AddPropertyDescription("OcppClientComponent", "TotalMeterAvailable", PDRes.GetPropertyName("OcppClient.TotalMeterAvailable"), PDRes.GetPropertyDescription("OcppClient.TotalMeterAvailable"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "DirectSendStartTxAfterRemoteRequest", PDRes.GetPropertyName("OcppClient.DirectSendStartTxAfterRemoteRequest"), PDRes.GetPropertyDescription("OcppClient.DirectSendStartTxAfterRemoteRequest"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "Debug", PDRes.GetPropertyName("OcppClient.Debug"), PDRes.GetPropertyDescription("OcppClient.Debug"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "UpdateTrigger", PDRes.GetPropertyName("OcppClient.UpdateTrigger"), PDRes.GetPropertyDescription("OcppClient.UpdateTrigger"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "Messages", PDRes.GetPropertyName("OcppClient.Messages"), PDRes.GetPropertyDescription("OcppClient.Messages"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ConnectionState", PDRes.GetPropertyName("OcppClient.OcppConnectionState"), PDRes.GetPropertyDescription("OcppClient.OcppConnectionState"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "DebugVerbose", PDRes.GetPropertyName("OcppClient.DebugVerbose"), PDRes.GetPropertyDescription("OcppClient.DebugVerbose"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("OcppClient.DriverOnOff"), PDRes.GetPropertyDescription("OcppClient.DriverOnOff"), 0x0000);
            
            
            //modbus
            AddPropertyDescription("OcppClientComponent", "ModbusTraffic", PDRes.GetPropertyName("OcppClient.ModbusTraffic"), PDRes.GetPropertyDescription("OcppClient.ModbusTraffic"), 0x0000);
            // None of these Modbus entries is named in SortProperties. The same holds for Debug,
            // DebugVerbose, UpdateTrigger, Messages, ConnectionState and Sp_DriverOnOff.
            AddPropertyDescription("OcppClientComponent", "ModbusUpdateInProgress", PDRes.GetPropertyName("OcppClient.ModbusUpdateInProgress"), PDRes.GetPropertyDescription("OcppClient.ModbusUpdateInProgress"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusUpdateTime", PDRes.GetPropertyName("OcppClient.ModbusUpdateTime"), PDRes.GetPropertyDescription("OcppClient.ModbusUpdateTime"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusUpdateCounter", PDRes.GetPropertyName("OcppClient.ModbusUpdateCounter"), PDRes.GetPropertyDescription("OcppClient.ModbusUpdateCounter"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusWriteAllInProgress", PDRes.GetPropertyName("OcppClient.ModbusWriteAllInProgress"), PDRes.GetPropertyDescription("OcppClient.ModbusWriteAllInProgress"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusWriteAllTime", PDRes.GetPropertyName("OcppClient.ModbusWriteAllTime"), PDRes.GetPropertyDescription("OcppClient.ModbusWriteAllTime"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusConnected", PDRes.GetPropertyName("OcppClient.ModbusConnected"), PDRes.GetPropertyDescription("OcppClient.ModbusConnected"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusPingState", PDRes.GetPropertyName("OcppClient.ModbusPingState"), PDRes.GetPropertyDescription("OcppClient.ModbusPingState"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusDeviceState", PDRes.GetPropertyName("OcppClient.ModbusDeviceState"), PDRes.GetPropertyDescription("OcppClient.ModbusDeviceState"), 0x0000);
            AddPropertyDescription("OcppClientComponent", "ModbusDeviceStateWarning", PDRes.GetPropertyName("OcppClient.ModbusDeviceStateWarning"), PDRes.GetPropertyDescription("OcppClient.ModbusDeviceStateWarning"), 0x0000);

            // Runs after every entry is added, so each of the 29 names it orders is already
            // registered by then.
            this.SortProperties();
        }

        /// <summary>
        /// Sort the properties
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties comes before the settings list. The order of the calls below
            // differs from registration order: UseModbus follows Channels directly, and
            // DriverOnOff, which was registered early, is placed last.
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseModbus");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StateValues");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ErrorValues");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OcppConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ModbusConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ModbusDeviceId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ModbusOptions");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceIdDependendStartDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionCheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PingInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HeartbeatInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MeterDataInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ClockAlignedMeterDataInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LimitDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DirectSendStartTxAfterRemoteRequest");         
            // StationId, IdTag, RemoteIdValidTime and StartTxIgnoreDelay are grouped after the
            // interval and limit settings, although they were registered before them.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StationId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IdTag");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemoteIdValidTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartTxIgnoreDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopTransactionConfiguration");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BootInfo");
            // MinCurrent is ordered just before MaxCurrent, although it was registered after
            // LimitDelay, several entries after MaxCurrent.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxCurrent");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SetPower");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinPower");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxPower");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TotalMeterAvailable");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
