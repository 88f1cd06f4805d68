/*
 * Describes the properties of the CasambiComponent type. Each entry links a property name to its
 * name and description from PDRes, plus attribute flags and an optional validation rule.
 * InitPropertyDescriptions runs the base registration first, adds the Casambi entries, and finally
 * calls SortProperties. SortProperties adds the basic properties and then orders six settings,
 * from Connection to DriverOnOff, in the settings category.
 */
using System.Windows;

using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Casambi
{
  public class CasambiComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions ();

      // Setup Channels
      AddPropertyDescription ( "CasambiComponent", "Channels", PDRes.GetPropertyName("Casambi.Channels" ), PDRes.GetPropertyDescription( "Casambi.Channels"), PropertyDescriptionAttributes.InhibitChangeBeforeStart, null, null );

      // InterCommandDelay has no validation rule, unlike the two interval settings below it.
      AddPropertyDescription ( "CasambiComponent", "InterCommandDelay", PDRes.GetPropertyName("Casambi.InterCommandDelay" ), PDRes.GetPropertyDescription( "Casambi.InterCommandDelay" ), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "CasambiComponent", "Connection", PDRes.GetPropertyName("Casambi.Connection"), PDRes.GetPropertyDescription( "Casambi.Connection"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "CasambiComponent", "DriverOnOff", PDRes.GetPropertyName("Casambi.DriverOnOff"), PDRes.GetPropertyDescription( "Casambi.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );
      // UpdateIntervall only accepts integers in the range 60 to 3600, so an entry of 30 falls
      // outside its IntegerRangeValidationRule.
      AddPropertyDescription ( "CasambiComponent", "UpdateIntervall", PDRes.GetPropertyName("Casambi.UpdateIntervall" ), PDRes.GetPropertyDescription( "Casambi.UpdateIntervall"), (PropertyDescriptionAttributes) 0, new IntegerRangeValidationRule ( 60, 3600 ), null );
      // ConnectionCheckIntervall is limited to the range 10 to 600; for example, 5 or 900 lie
      // outside its rule.
      AddPropertyDescription ( "CasambiComponent", "ConnectionCheckIntervall", PDRes.GetPropertyName("Casambi.ConnectionCheckIntervall"), PDRes.GetPropertyDescription( "Casambi.ConnectionCheckIntervall"), (PropertyDescriptionAttributes) 0, new IntegerRangeValidationRule ( 10, 600 ), null );

      // internal properties
      AddPropertyDescription ( "CasambiComponent", "Debug", PDRes.GetPropertyName("Casambi.Debug" ), PDRes.GetPropertyDescription( "Casambi.Debug"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "CasambiComponent", "DebugVerbose", PDRes.GetPropertyName("Casambi.DebugVerbose" ), PDRes.GetPropertyDescription( "Casambi.DebugVerbose"), (PropertyDescriptionAttributes) 0, null, null );
      // Sp_DriverOnOff shares the DriverOnOff resource keys and therefore shows the same display
      // texts.
      AddPropertyDescription ( "CasambiComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Casambi.DriverOnOff" ), PDRes.GetPropertyDescription( "Casambi.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      // Hardware specific properties
      AddPropertyDescription ( "CasambiComponent", "Update", PDRes.GetPropertyName("Casambi.Update"), PDRes.GetPropertyDescription( "Casambi.Update"), (PropertyDescriptionAttributes) 0, null, null );

      AddPropertyDescription ( "CasambiComponent", "ConnectionState", PDRes.GetPropertyName("Casambi.ConnectionState" ), PDRes.GetPropertyDescription( "FreeAtHome.ConnectionState"), (PropertyDescriptionAttributes) 0, null, null );

      AddPropertyDescription ( "CasambiComponent", "WebsocketState", PDRes.GetPropertyName("Casambi.WebsocketState" ), PDRes.GetPropertyDescription( "FreeAtHome.WebsocketState"), (PropertyDescriptionAttributes) 0, null, null );

      // SortProperties runs last, after every description, including the base ones, has been
      // added.
      SortProperties ();
    }

    // sort Properties by categories and there order
    private void SortProperties ()
    {
      AddBasicProperties ();

      // Only these six properties get an AddToSortOrder call. Debug, DebugVerbose, Sp_DriverOnOff,
      // Update, ConnectionState and WebsocketState get none here.
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionCheckIntervall" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateIntervall" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InterCommandDelay" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
