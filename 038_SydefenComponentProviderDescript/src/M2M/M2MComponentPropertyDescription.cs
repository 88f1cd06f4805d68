/*
 * Describes the M2M component's properties and their categories. After the base setup, each
 * property is added with a PDRes name and description, and SortProperties then places the
 * configurable ones in the settings category. One entry, UseLegacy, belongs to the ModbusComponent
 * owner type rather than M2MComponent.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.M2M
{
   /// <summary>
   /// Beschreibt die Eigenschaften der M2M-Komponente
   /// </summary>
   public class M2MComponentPropertyDescription : ComponentTypePropertyDescriptions
   {
      /// <summary>
      /// Initialisiert alle Eigenschaften der Komponente
      /// </summary>
      public override void InitPropertyDescriptions()
      {
         base.InitPropertyDescriptions();

         // Channels is the only property in this file with a nonzero flag value: the bitwise OR of
         // 0x8 and 0x400, which is 0x408.
         AddPropertyDescription("M2MComponent", "Channels", PDRes.GetPropertyName("M2M.Channels"), PDRes.GetPropertyDescription("M2M.Channels"), 0x8 | 0x400, null, null);
         AddPropertyDescription("M2MComponent", "Connection", PDRes.GetPropertyName("M2M.Connection"), PDRes.GetPropertyDescription("M2M.Connection"), 0, null, null);
         AddPropertyDescription("M2MComponent", "UpdateInterval", PDRes.GetPropertyName("M2M.UpdateDelay"), PDRes.GetPropertyDescription("M2M.UpdateDelay"), 0, null, null);
         AddPropertyDescription("M2MComponent", "Autostart", PDRes.GetPropertyName("M2M.Autostart"), PDRes.GetPropertyDescription("M2M.Autostart"), 0, null, null);

         AddPropertyDescription("ModbusComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"), 0, null, null);

         AddPropertyDescription("M2MComponent", "DriverOnOff", PDRes.GetPropertyName("M2M.DriverOnOff"), PDRes.GetPropertyDescription("M2M.DriverOnOff"), 0, null, null);
         // DriverOnOff and SpDriverOnOff share the resource key M2M.DriverOnOff, and
         // UpdateInterval and ReadDelay both use M2M.UpdateDelay, so each pair shows the same name
         // and description.
         AddPropertyDescription("M2MComponent", "SpDriverOnOff", PDRes.GetPropertyName("M2M.DriverOnOff"), PDRes.GetPropertyDescription("M2M.DriverOnOff"), 0, null, null);
         AddPropertyDescription("M2MComponent", "SingeRequest", PDRes.GetPropertyName("M2M.SingleRequest"), PDRes.GetPropertyDescription("M2M.SingleRequest"), 0, null, null);
         AddPropertyDescription("M2MComponent", "CyclicRequest", PDRes.GetPropertyName("M2M.CyclicRequest"), PDRes.GetPropertyDescription("M2M.CyclicRequest"), 0, null, null);

         // DebugOutput, Connected, ReadDelay, SpDriverOnOff and the two request properties are
         // described but are not placed in a category by SortProperties.
         AddPropertyDescription("M2MComponent", "DebugOutput", PDRes.GetPropertyName("M2M.DebugOutput"), PDRes.GetPropertyDescription("M2M.DebugOutput"), 0, null, null);
         AddPropertyDescription("M2MComponent", "Connected", PDRes.GetPropertyName("M2M.Connected"), PDRes.GetPropertyDescription("M2M.Connected"), 0, null, null);
         AddPropertyDescription("M2MComponent", "ReadDelay", PDRes.GetPropertyName("M2M.UpdateDelay"), PDRes.GetPropertyDescription("M2M.UpdateDelay"), 0, null, null);

         SortProperties();
      }

      /// <summary>
      /// Sortiert die Eigenschaften in der Liste
      /// </summary>
      private void SortProperties()
      {
         AddBasicProperties();

         // The settings entries run Channels, Connection, UpdateInterval and Autostart, then
         // UseLegacy and DriverOnOff, which is also the order in which they were described.
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
         //ModbusNew
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
      }
   }
}
