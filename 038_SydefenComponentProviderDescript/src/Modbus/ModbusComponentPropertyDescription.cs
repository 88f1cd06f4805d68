/*
 * Describes every property of the Modbus component for the property grid and sorts the
 * configurable ones into the settings category. InitPropertyDescriptions runs the base setup and
 * adds the serial and timing settings, the driver switch and the read options. It then adds
 * SpDriverOnOff and the request properties, then the status values, and finally calls
 * SortProperties. All descriptions belong to the ModbusComponent owner type, and the display texts
 * come from PDRes under keys in the Modbus or ModbusNew groups.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Modbus
{
   /// <summary>
   /// Beschreibt die Eigenschaften der Modbus-Komponente
   /// </summary>
   public class ModbusComponentPropertyDescription : ComponentTypePropertyDescriptions
   {
      /// <summary>
      /// Initialisiert alle Eigenschaften der Komponente
      /// </summary>
      public override void InitPropertyDescriptions()
      {
         base.InitPropertyDescriptions();

         // Channels alone carries a nonzero flag value here, 0x8 | 0x400 = 0x408, the same value
         // used for the M2M channel list; every other call passes 0.
         AddPropertyDescription("ModbusComponent", "Channels", PDRes.GetPropertyName("Modbus.Channels"), PDRes.GetPropertyDescription("Modbus.Channels"), 0x8 | 0x400, null, null);
         AddPropertyDescription("ModbusComponent", "ComPort", PDRes.GetPropertyName("Modbus.ComPort"), PDRes.GetPropertyDescription("Modbus.ComPort"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "BaudRate", PDRes.GetPropertyName("Modbus.BaudRate"), PDRes.GetPropertyDescription("Modbus.BaudRate"), 0, null, null);
         // The property is named TimeOut while its resource key is Modbus.Timeout, so the key that
         // selects the PDRes texts is spelled independently of the property name.
         AddPropertyDescription("ModbusComponent", "TimeOut", PDRes.GetPropertyName("Modbus.Timeout"), PDRes.GetPropertyDescription("Modbus.Timeout"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "Parity", PDRes.GetPropertyName("Modbus.Parity"), PDRes.GetPropertyDescription("Modbus.Parity"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "StopBits", PDRes.GetPropertyName("Modbus.StopBits"), PDRes.GetPropertyDescription("Modbus.StopBits"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "Mode", PDRes.GetPropertyName("Modbus.Mode"), PDRes.GetPropertyDescription("Modbus.Mode"), 0, null, null);
         // AutoUpdateDelay and AutoSendDelay each get their own description here, yet share one
         // editor type in ModbusPropertyEditorInfos.
         AddPropertyDescription("ModbusComponent", "AutoUpdateDelay", PDRes.GetPropertyName("Modbus.AutoUpdateDelay"), PDRes.GetPropertyDescription("Modbus.AutoUpdateDelay"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "AutoDisconnect", PDRes.GetPropertyName("Modbus.AutoDisconnect"), PDRes.GetPropertyDescription("Modbus.AutoDisconnect"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "AutoUpdateAutoStart", PDRes.GetPropertyName("Modbus.AutoUpdateAutoStart"), PDRes.GetPropertyDescription("Modbus.AutoUpdateAutoStart"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "AutoSendDelay", PDRes.GetPropertyName("Modbus.AutoSendDelay"), PDRes.GetPropertyDescription("Modbus.AutoSendDelay"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "AutoSendAutoStart", PDRes.GetPropertyName("Modbus.AutoSendAutoStart"), PDRes.GetPropertyDescription("Modbus.AutoSendAutoStart"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "DriverOnOff", PDRes.GetPropertyName("Modbus.DriverOnOff"), PDRes.GetPropertyDescription("Modbus.DriverOnOff"), 0, null, null);
         // UseBlockRead and OnlyReadConnectedObjects take their texts from the ModbusNew resource
         // group instead of Modbus.
         AddPropertyDescription("ModbusComponent", "UseBlockRead", PDRes.GetPropertyName("ModbusNew.UseBlockRead"), PDRes.GetPropertyDescription("ModbusNew.UseBlockRead"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "OnlyReadConnectedObjects", PDRes.GetPropertyName("ModbusNew.OnlyReadConnectedObjects"), PDRes.GetPropertyDescription("ModbusNew.OnlyReadConnectedObjects"), 0, null, null);
         
         // SpDriverOnOff reuses the Modbus.DriverOnOff texts, so it appears with the same name and
         // description as DriverOnOff.
         AddPropertyDescription("ModbusComponent", "SpDriverOnOff", PDRes.GetPropertyName("Modbus.DriverOnOff"), PDRes.GetPropertyDescription("Modbus.DriverOnOff"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "CyclicRequestAllChannels", PDRes.GetPropertyName("Modbus.CyclicRequestAllChannels"), PDRes.GetPropertyDescription("Modbus.CyclicRequestAllChannels"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "SingleRequestAllChannels", PDRes.GetPropertyName("Modbus.SingleRequestAllChannels"), PDRes.GetPropertyDescription("Modbus.SingleRequestAllChannels"), 0, null, null);
         // CyclicRequestDelay reuses the AutoUpdateDelay texts and CyclicSendDelay reuses the
         // AutoSendDelay texts, so each pair shares a display name.
         AddPropertyDescription("ModbusComponent", "CyclicRequestDelay", PDRes.GetPropertyName("Modbus.AutoUpdateDelay"), PDRes.GetPropertyDescription("Modbus.AutoUpdateDelay"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "CyclicSendAllChannels", PDRes.GetPropertyName("Modbus.CyclicSendAllChannels"), PDRes.GetPropertyDescription("Modbus.CyclicSendAllChannels"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "SingleSendAllChannels", PDRes.GetPropertyName("Modbus.SingleSendAllChannels"), PDRes.GetPropertyDescription("Modbus.SingleSendAllChannels"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "CyclicSendDelay", PDRes.GetPropertyName("Modbus.AutoSendDelay"), PDRes.GetPropertyDescription("Modbus.AutoSendDelay"), 0, null, null);
         

         // These diagnostic and status properties, like SpDriverOnOff and the request properties
         // above, are described but never placed in a category by SortProperties.
         AddPropertyDescription("ModbusComponent", "Debug", PDRes.GetPropertyName("Modbus.Debug"), PDRes.GetPropertyDescription("Modbus.Debug"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "Connected", PDRes.GetPropertyName("Modbus.Connected"), PDRes.GetPropertyDescription("Modbus.Connected"), 0, null, null);
         // LastReadTime and UpdateInProgress use the ModbusNew resource group, like the block read
         // options.
         AddPropertyDescription("ModbusComponent", "LastReadTime", PDRes.GetPropertyName("ModbusNew.LastReadTime"), PDRes.GetPropertyDescription("ModbusNew.LastReadTime"), 0, null, null);
         AddPropertyDescription("ModbusComponent", "UpdateInProgress", PDRes.GetPropertyName("ModbusNew.UpdateInProgress"), PDRes.GetPropertyDescription("ModbusNew.UpdateInProgress"), 0, null, null);


         SortProperties();
      }

      /// <summary>
      /// Sortiert die Eigenschaften in der Liste
      /// </summary>
      private void SortProperties()
      {
         // AddBasicProperties comes first, then the settings entries in the order of these calls.
         // That order differs from the description order: Parity and StopBits were described after
         // TimeOut but are listed before it, and AutoDisconnect now comes before AutoUpdateDelay.
         AddBasicProperties();

         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaudRate");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Parity");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopBits");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOut");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Mode");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoDisconnect");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateDelay");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateAutoStart");
         //ModbusNew
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendDelay");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendAutoStart");
         // UseBlockRead and OnlyReadConnectedObjects follow the automatic send options, and
         // DriverOnOff closes the settings category, as it does in the M2M and MultiIO
         // descriptions.
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
      }
   }
}
