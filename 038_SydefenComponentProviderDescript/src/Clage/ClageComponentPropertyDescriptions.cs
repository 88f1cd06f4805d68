/*
 * Describes the properties of the ClageComponent type. Each entry links a property name to the
 * name and description PDRes returns for a Clage resource key, with attribute flags and an
 * optional validation rule. InitPropertyDescriptions lets the base class register first, adds
 * these entries, and then calls SortProperties. SortProperties adds the basic properties and
 * orders Connection, Channels, UpdateInterval, UpdateIntervalFast and DriverOnOff in the settings
 * category.
 */
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.Clage
{
  public class ClageComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions ();

      // Setup Channels
      AddPropertyDescription ( "ClageComponent", "Channels", PDRes.GetPropertyName("Clage.Channels"), PDRes.GetPropertyDescription( "Clage.Channels"), PropertyDescriptionAttributes.InhibitChangeBeforeStart, null, null );
      AddPropertyDescription ( "ClageComponent", "Connection", PDRes.GetPropertyName("Clage.Connection"), PDRes.GetPropertyDescription( "Clage.Connection"), (PropertyDescriptionAttributes) 0, null, null );
      // UpdateInterval is limited to the range 5 to 60 and UpdateIntervalFast below to 1 to 10.
      // The two ranges overlap, so a value of 7 passes both rules while 3 passes only the fast
      // one.
      AddPropertyDescription ( "ClageComponent", "UpdateInterval", PDRes.GetPropertyName("Clage.UpdateInterval"), PDRes.GetPropertyDescription( "Clage.UpdateInterval"), (PropertyDescriptionAttributes) 0, new IntegerRangeValidationRule ( 5, 60 ), null );
      AddPropertyDescription ( "ClageComponent", "UpdateIntervalFast", PDRes.GetPropertyName("Clage.UpdateIntervalFast"), PDRes.GetPropertyDescription( "Clage.UpdateIntervalFast"), (PropertyDescriptionAttributes) 0, new IntegerRangeValidationRule ( 1, 10 ), null );
      AddPropertyDescription ( "ClageComponent", "DriverOnOff", PDRes.GetPropertyName("Clage.DriverOnOff"), PDRes.GetPropertyDescription( "Clage.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      // internal properties
      AddPropertyDescription ( "ClageComponent", "Debug", PDRes.GetPropertyName("Clage.Debug"), PDRes.GetPropertyDescription( "Clage.Debug"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ClageComponent", "DebugVerbose", PDRes.GetPropertyName("Clage.DebugVerbose"), PDRes.GetPropertyDescription( "Clage.DebugVerbose"), (PropertyDescriptionAttributes) 0, null, null );
      // Sp_DriverOnOff reuses the DriverOnOff keys and so shows the same texts.
      AddPropertyDescription ( "ClageComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Clage.DriverOnOff"), PDRes.GetPropertyDescription( "Clage.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      // Hardware specific properties
      AddPropertyDescription ( "ClageComponent", "ConnectionState", PDRes.GetPropertyName("Clage.ConnectionState"), PDRes.GetPropertyDescription( "Clage.ConnectionState"), (PropertyDescriptionAttributes) 0, null, null );
      // ConnectionState and LastResponse have no validation rule and get no sort position here.
      AddPropertyDescription ( "ClageComponent", "LastResponse", PDRes.GetPropertyName("Clage.LastResponse"), PDRes.GetPropertyDescription( "Clage.LastResponse"), (PropertyDescriptionAttributes) 0, null, null );

      SortProperties ();
    }

    // sort Properties by categories and there order
    private void SortProperties ()
    {
      AddBasicProperties ();

      // Connection is listed before Channels, even though Channels was registered first above.
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateIntervalFast" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
