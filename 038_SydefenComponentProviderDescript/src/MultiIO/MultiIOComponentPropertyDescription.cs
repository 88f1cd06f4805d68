/*
 * Describes the MultiIO component's properties and orders them in the settings category. Four of
 * the properties, TransportType, FilterList, PrefixPostfixList and Entries, are registered with
 * one shared static list of dependent property names, passed as the last argument of
 * AddPropertyDescription. The other properties pass null there.
 */
using System.Collections.Generic;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MultiIO
{
   /// <summary>
   /// Beschreibt die Eigenschaften der MultiIOComponent
   /// </summary>
   public class MultiIOComponentPropertyDescription : ComponentTypePropertyDescriptions
   {
      /// <summary>
      /// Liste der Eigenschaften, die bei Änderung diverser Eigenschaften neu gefragt werden müssen 
      /// </summary>
      private static List<string> _DependentPropertiesChangeType = new List<string>() { "PrefixPostfixList", "FilterList", "TransportType", "Entries" };

      /// <summary>
      /// Initialisiert alle Eigenschaften der Komponente
      /// </summary>
      public override void InitPropertyDescriptions()
      {
         base.InitPropertyDescriptions();


         // The same static list instance goes to all four calls, and it names exactly those four
         // properties, so each of them also lists itself. Changing the list changes the dependents
         // of all four at once.
         AddPropertyDescription("MultiIOComponent", "PrefixPostfixList", PDRes.GetPropertyName("MultiIO.PrefixPostfixList"), PDRes.GetPropertyDescription("MultiIO.PrefixPostfixList"), 0, null, _DependentPropertiesChangeType);
         AddPropertyDescription("MultiIOComponent", "FilterList", PDRes.GetPropertyName("MultiIO.FilterList"), PDRes.GetPropertyDescription("MultiIO.FilterList"), 0, null, _DependentPropertiesChangeType);
         // Entries passes the flag 0x8 only, without the 0x400 bit used for the Modbus and M2M
         // channel lists.
         AddPropertyDescription("MultiIOComponent", "Entries", PDRes.GetPropertyName("MultiIO.Entries"), PDRes.GetPropertyDescription("MultiIO.Entries"), 0x8, null, _DependentPropertiesChangeType);
         AddPropertyDescription("MultiIOComponent", "Timeout", PDRes.GetPropertyName("MultiIO.Timeout"), PDRes.GetPropertyDescription("MultiIO.Timeout"), 0, null, null);
         // The resource key MultiIO.Type differs from the property name TransportType.
         AddPropertyDescription("MultiIOComponent", "TransportType", PDRes.GetPropertyName("MultiIO.Type"), PDRes.GetPropertyDescription("MultiIO.Type"), 0, null, _DependentPropertiesChangeType);
         AddPropertyDescription("MultiIOComponent", "Settings", PDRes.GetPropertyName("MultiIO.Settings"), PDRes.GetPropertyDescription("MultiIO.Settings"), 0, null, null);
         AddPropertyDescription("MultiIOComponent", "DriverOnOff", PDRes.GetPropertyName("MultiIO.DriverOnOff"), PDRes.GetPropertyDescription("MultiIO.DriverOnOff"), 0, null, null);
         
         // SpDriverOnOff reuses the MultiIO.DriverOnOff texts. It and the diagnostic properties
         // below are not placed in a category by SortProperties.
         AddPropertyDescription("MultiIOComponent", "SpDriverOnOff", PDRes.GetPropertyName("MultiIO.DriverOnOff"), PDRes.GetPropertyDescription("MultiIO.DriverOnOff"), 0, null, null);
         
         AddPropertyDescription("MultiIOComponent", "Debug", PDRes.GetPropertyName("MultiIO.Debug"), PDRes.GetPropertyDescription("MultiIO.Debug"), 0, null, null);
         AddPropertyDescription("MultiIOComponent", "SentTelegrams", PDRes.GetPropertyName("MultiIO.SentTelegrams"), PDRes.GetPropertyDescription("MultiIO.SentTelegrams"), 0, null, null);
         AddPropertyDescription("MultiIOComponent", "SentTelegramsText", PDRes.GetPropertyName("MultiIO.SentTelegramsText"), PDRes.GetPropertyDescription("MultiIO.SentTelegramsText"), 0, null, null);

         SortProperties();
      }

      /// <summary>
      /// Sortiert die Eigenschaften in der Liste
      /// </summary>
      private void SortProperties()
      {
         // The settings order starts with TransportType, then the filter and prefix lists, then
         // Entries, Settings and Timeout, with DriverOnOff last. This differs from the description
         // order, where PrefixPostfixList came first.
         AddBasicProperties();

         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TransportType");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FilterList");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PrefixPostfixList");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Entries");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Settings");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
      }
   }
}
