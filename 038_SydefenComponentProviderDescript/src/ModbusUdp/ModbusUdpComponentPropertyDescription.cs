/*
 * Describes the UDP Modbus component's properties for the property grid and orders its settings.
 * InitPropertyDescriptions calls the base setup, adds the configuration entries, then the SP
 * triggers and delays, debug and status values, and finally calls SortProperties. Display names
 * and descriptions come from PDRes under three key prefixes, Modbus, ModbusIp and ModbusNew, so
 * the key prefix does not always match the owner ModbusUdpComponent. SortProperties places the
 * basic properties and then fourteen configuration names under the settings category.
 */
namespace Sydefen.ComponentProvider.Descriptions.ModbusUdp
{
    public class ModbusUdpComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels passes 1032 as the fifth argument, while every other entry here passes 0.
            AddPropertyDescription("ModbusUdpComponent", "Channels", PDRes.GetPropertyName("Modbus.Channels"), PDRes.GetPropertyDescription("Modbus.Channels"), 1032, null, null);
            // IPAddress reads its text from ModbusIp.IpAddress and TimeOut reads from
            // Modbus.Timeout. Property names and key suffixes differ in case, so match each call
            // by hand rather than deriving one from the other.
            AddPropertyDescription("ModbusUdpComponent", "IPAddress", PDRes.GetPropertyName("ModbusIp.IpAddress"), PDRes.GetPropertyDescription("ModbusIp.IpAddress"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "Port", PDRes.GetPropertyName("ModbusIp.Port"), PDRes.GetPropertyDescription("ModbusIp.Port"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "TimeOut", PDRes.GetPropertyName("Modbus.Timeout"), PDRes.GetPropertyDescription("Modbus.Timeout"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "Mode", PDRes.GetPropertyName("Modbus.Mode"), PDRes.GetPropertyDescription("Modbus.Mode"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "CyclicPingCheck", PDRes.GetPropertyName("Modbus.CyclicPingCheck"), PDRes.GetPropertyDescription("Modbus.CyclicPingCheck"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "PingCheckIntervall", PDRes.GetPropertyName("Modbus.PingCheckIntervall"), PDRes.GetPropertyDescription("Modbus.PingCheckIntervall"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "AutoUpdateDelay", PDRes.GetPropertyName("Modbus.AutoUpdateDelay"), PDRes.GetPropertyDescription("Modbus.AutoUpdateDelay"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "AutoUpdateAutoStart", PDRes.GetPropertyName("Modbus.AutoUpdateAutoStart"), PDRes.GetPropertyDescription("Modbus.AutoUpdateAutoStart"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "AutoSendDelay", PDRes.GetPropertyName("Modbus.AutoSendDelay"), PDRes.GetPropertyDescription("Modbus.AutoSendDelay"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "AutoSendAutoStart", PDRes.GetPropertyName("Modbus.AutoSendAutoStart"), PDRes.GetPropertyDescription("Modbus.AutoSendAutoStart"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "DriverOnOff", PDRes.GetPropertyName("Modbus.DriverOnOff"), PDRes.GetPropertyDescription("Modbus.DriverOnOff"), 0, null, null);
            // UseBlockRead and OnlyReadConnectedObjects take their text from the ModbusNew prefix,
            // as do LastReadTime and UpdateInProgress below.
            AddPropertyDescription("ModbusUdpComponent", "UseBlockRead", PDRes.GetPropertyName("ModbusNew.UseBlockRead"), PDRes.GetPropertyDescription("ModbusNew.UseBlockRead"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "OnlyReadConnectedObjects", PDRes.GetPropertyName("ModbusNew.OnlyReadConnectedObjects"), PDRes.GetPropertyDescription("ModbusNew.OnlyReadConnectedObjects"), 0, null, null);


            // SpDriverOnOff shares the Modbus.DriverOnOff keys with DriverOnOff, so both show
            // identical name and description.
            AddPropertyDescription("ModbusUdpComponent", "SpDriverOnOff", PDRes.GetPropertyName("Modbus.DriverOnOff"), PDRes.GetPropertyDescription("Modbus.DriverOnOff"), 0, null, null);
            // The Cyclic and Single entries each have their own keys, except the two delays that
            // follow them.
            AddPropertyDescription("ModbusUdpComponent", "CyclicRequestAllChannels", PDRes.GetPropertyName("Modbus.CyclicRequestAllChannels"), PDRes.GetPropertyDescription("Modbus.CyclicRequestAllChannels"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "SingleRequestAllChannels", PDRes.GetPropertyName("Modbus.SingleRequestAllChannels"), PDRes.GetPropertyDescription("Modbus.SingleRequestAllChannels"), 0, null, null);
            // CyclicRequestDelay reuses the AutoUpdateDelay keys and CyclicSendDelay reuses the
            // AutoSendDelay keys, so each pair shows the same text in the grid.
            AddPropertyDescription("ModbusUdpComponent", "CyclicRequestDelay", PDRes.GetPropertyName("Modbus.AutoUpdateDelay"), PDRes.GetPropertyDescription("Modbus.AutoUpdateDelay"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "CyclicSendAllChannels", PDRes.GetPropertyName("Modbus.CyclicSendAllChannels"), PDRes.GetPropertyDescription("Modbus.CyclicSendAllChannels"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "SingleSendAllChannels", PDRes.GetPropertyName("Modbus.SingleSendAllChannels"), PDRes.GetPropertyDescription("Modbus.SingleSendAllChannels"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "CyclicSendDelay", PDRes.GetPropertyName("Modbus.AutoSendDelay"), PDRes.GetPropertyDescription("Modbus.AutoSendDelay"), 0, null, null);
            // Debug, Connected and PingState, like the two ModbusNew status entries after them,
            // get no position in SortProperties.
            AddPropertyDescription("ModbusUdpComponent", "Debug", PDRes.GetPropertyName("Modbus.Debug"), PDRes.GetPropertyDescription("Modbus.Debug"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "Connected", PDRes.GetPropertyName("Modbus.Connected"), PDRes.GetPropertyDescription("Modbus.Connected"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "PingState", PDRes.GetPropertyName("Modbus.PingState"), PDRes.GetPropertyDescription("Modbus.PingState"), 0, null, null);

            AddPropertyDescription("ModbusUdpComponent", "LastReadTime", PDRes.GetPropertyName("ModbusNew.LastReadTime"), PDRes.GetPropertyDescription("ModbusNew.LastReadTime"), 0, null, null);
            AddPropertyDescription("ModbusUdpComponent", "UpdateInProgress", PDRes.GetPropertyName("ModbusNew.UpdateInProgress"), PDRes.GetPropertyDescription("ModbusNew.UpdateInProgress"), 0, null, null);

            // Sorting is called only once every description above exists.
            SortProperties();
        }

        /// <summary>
        /// The basic properties are added before the fourteen settings names, and every call below
        /// passes the same settings category.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // Mode is placed after the ping settings here, although it is registered before them,
            // so the sequence given to AddToSortOrder differs from the registration order.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IPAddress");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOut");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicPingCheck");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PingCheckIntervall");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Mode");
            // Each delay is followed by its matching auto-start flag, first for update and then
            // for send.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateDelay");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateAutoStart");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendDelay");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendAutoStart");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
            // DriverOnOff closes the settings list, as it does for the CBus component.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
