/*
 * Registers the Modbus TCP component type's properties and then defines the display order for a
 * subset of them. Each property gets a display name and description looked up through PDRes and a
 * set of property groups. InitPropertyDescriptions runs the base registration, adds 27 entries
 * keyed to ModbusTcpComponent, and calls SortProperties last. Several entries share a resource key
 * with another property and therefore show identical names and descriptions. Twelve entries
 * receive no position in the sort order. The property name strings are the same ones used as key
 * suffixes in ModbusTcpPropertyEditorInfos, for example "TimeOut" and "PingCheckIntervall".
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ModbusTcp
{
    /// <summary>
    /// Adds no state; all registration goes through the inherited AddPropertyDescription,
    /// AddBasicProperties and AddToSortOrder.
    /// </summary>
    public class ModbusTcpComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Runs before the Modbus entries so that the base class registration still takes
            // place.
            base.InitPropertyDescriptions();

            // Channels is the one entry flagged StartParameter as well as Settings; the order of
            // the two flags in the | expression has no effect on the combined value.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "Channels", PDRes.GetPropertyName("Modbus.Channels"), PDRes.GetPropertyDescription("Modbus.Channels"), PropertyDefinitionGroup.StartParameter | PropertyDefinitionGroup.Settings);
            // Channels and IPAddress look up their texts by literal key strings, whereas every
            // other entry uses a PDRes member.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "IPAddress", PDRes.GetPropertyName("ModbusIp.IpAddress"), PDRes.GetPropertyDescription("ModbusIp.IpAddress"), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "Port", PDRes.GetPropertyName(PDRes.ModbusIp_Port), PDRes.GetPropertyDescription(PDRes.ModbusIp_Port), PropertyDefinitionGroup.Settings );
            // TimeOut uses a Modbus_ key while Port uses a ModbusIp_ key, so the resource prefix
            // does not follow the property's position in the list.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "TimeOut", PDRes.GetPropertyName(PDRes.Modbus_Timeout), PDRes.GetPropertyDescription(PDRes.Modbus_Timeout),  PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "Mode", PDRes.GetPropertyName(PDRes.Modbus_Mode), PDRes.GetPropertyDescription(PDRes.Modbus_Mode),  PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "CyclicPingCheck", PDRes.GetPropertyName(PDRes.Modbus_CyclicPingCheck), PDRes.GetPropertyDescription(PDRes.Modbus_CyclicPingCheck),  PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "PingCheckIntervall", PDRes.GetPropertyName(PDRes.Modbus_PingCheckIntervall), PDRes.GetPropertyDescription(PDRes.Modbus_PingCheckIntervall),  PropertyDefinitionGroup.Settings );

            // AutoUpdateDelay is registered before AutoDisconnect, but SortProperties places
            // AutoDisconnect first.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "AutoUpdateDelay", PDRes.GetPropertyName(PDRes.Modbus_AutoUpdateDelay), PDRes.GetPropertyDescription(PDRes.Modbus_AutoUpdateDelay),  PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "AutoDisconnect", PDRes.GetPropertyName(PDRes.Modbus_AutoDisconnect), PDRes.GetPropertyDescription(PDRes.Modbus_AutoDisconnect),  PropertyDefinitionGroup.Settings );

            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "AutoUpdateAutoStart", PDRes.GetPropertyName(PDRes.Modbus_AutoUpdateAutoStart), PDRes.GetPropertyDescription(PDRes.Modbus_AutoUpdateAutoStart), PropertyDefinitionGroup.Settings );

            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "AutoSendDelay", PDRes.GetPropertyName(PDRes.Modbus_AutoSendDelay), PDRes.GetPropertyDescription(PDRes.Modbus_AutoSendDelay), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "AutoSendAutoStart", PDRes.GetPropertyName(PDRes.Modbus_AutoSendAutoStart), PDRes.GetPropertyDescription(PDRes.Modbus_AutoSendAutoStart), PropertyDefinitionGroup.Settings );

            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "DriverOnOff", PDRes.GetPropertyName(PDRes.Modbus_DriverOnOff), PDRes.GetPropertyDescription(PDRes.Modbus_DriverOnOff), PropertyDefinitionGroup.Settings );

            // The two block read options take their texts from ModbusNew_ keys; they are listed
            // just before DriverOnOff in the sort order, although DriverOnOff is registered ahead
            // of them.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "UseBlockRead", PDRes.GetPropertyName(PDRes.ModbusNew_UseBlockRead), PDRes.GetPropertyDescription(PDRes.ModbusNew_UseBlockRead), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "OnlyReadConnectedObjects", PDRes.GetPropertyName(PDRes.ModbusNew_OnlyReadConnectedObjects), PDRes.GetPropertyDescription(PDRes.ModbusNew_OnlyReadConnectedObjects), PropertyDefinitionGroup.Settings);

            // SpDriverOnOff reuses the Modbus_DriverOnOff texts, so it shows the same name and
            // description as DriverOnOff, but unlike DriverOnOff it has no sort position.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "SpDriverOnOff", PDRes.GetPropertyName(PDRes.Modbus_DriverOnOff), PDRes.GetPropertyDescription(PDRes.Modbus_DriverOnOff), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "CyclicRequestAllChannels", PDRes.GetPropertyName(PDRes.Modbus_CyclicRequestAllChannels), PDRes.GetPropertyDescription(PDRes.Modbus_CyclicRequestAllChannels), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "SingleRequestAllChannels", PDRes.GetPropertyName(PDRes.Modbus_SingleRequestAllChannels), PDRes.GetPropertyDescription(PDRes.Modbus_SingleRequestAllChannels), PropertyDefinitionGroup.Settings );

            // CyclicRequestDelay borrows the AutoUpdateDelay texts, and CyclicSendDelay below
            // borrows the AutoSendDelay texts, so each pair cannot be told apart by displayed name
            // or description.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "CyclicRequestDelay", PDRes.GetPropertyName(PDRes.Modbus_AutoUpdateDelay), PDRes.GetPropertyDescription(PDRes.Modbus_AutoUpdateDelay), PropertyDefinitionGroup.Settings );

            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "CyclicSendAllChannels", PDRes.GetPropertyName(PDRes.Modbus_CyclicSendAllChannels), PDRes.GetPropertyDescription(PDRes.Modbus_CyclicSendAllChannels), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "SingleSendAllChannels", PDRes.GetPropertyName(PDRes.Modbus_SingleSendAllChannels), PDRes.GetPropertyDescription(PDRes.Modbus_SingleSendAllChannels), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "CyclicSendDelay", PDRes.GetPropertyName(PDRes.Modbus_AutoSendDelay), PDRes.GetPropertyDescription(PDRes.Modbus_AutoSendDelay), PropertyDefinitionGroup.Settings );

            // Debug, Connected, PingState and the two ModbusNew_ entries after them are registered
            // under Settings only and are not placed in the sort order.
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "Debug", PDRes.GetPropertyName(PDRes.Modbus_Debug), PDRes.GetPropertyDescription(PDRes.Modbus_Debug), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "Connected", PDRes.GetPropertyName(PDRes.Modbus_Connected), PDRes.GetPropertyDescription(PDRes.Modbus_Connected), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "PingState", PDRes.GetPropertyName(PDRes.Modbus_PingState), PDRes.GetPropertyDescription(PDRes.Modbus_PingState), PropertyDefinitionGroup.Settings );

            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "LastReadTime", PDRes.GetPropertyName(PDRes.ModbusNew_LastReadTime), PDRes.GetPropertyDescription(PDRes.ModbusNew_LastReadTime), PropertyDefinitionGroup.Settings );
            AddPropertyDescription(ComponentTypeConstants.ModbusTcpComponent, "UpdateInProgress", PDRes.GetPropertyName(PDRes.ModbusNew_UpdateInProgress), PDRes.GetPropertyDescription(PDRes.ModbusNew_UpdateInProgress), PropertyDefinitionGroup.Settings );
            // Called last, after every property it names has been registered.
            SortProperties();

        }

        /// <summary>
        /// diese Methode definiert die Reihenfolge, in der die Angezeigt werden
        /// </summary>
        private void SortProperties()
        {
            // Called before the settings entries, as the file logger and OPC UA client
            // descriptions also do.
            AddBasicProperties();

            // The order differs from registration order: Mode, registered right after TimeOut,
            // moves behind the two ping settings, and AutoDisconnect is pulled ahead of the delay
            // and auto start options.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IPAddress");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOut");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicPingCheck");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PingCheckIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Mode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoDisconnect");

            // The update and send settings each pair a delay with its auto start flag, giving
            // AutoUpdateDelay, AutoUpdateAutoStart, AutoSendDelay, AutoSendAutoStart.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateAutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendAutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
            // DriverOnOff closes the list.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }
    }
}
