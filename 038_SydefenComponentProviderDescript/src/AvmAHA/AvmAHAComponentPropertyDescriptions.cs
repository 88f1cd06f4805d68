/*
 * Describes the properties of the AvmAHAComponent type for the property system. Each
 * AddPropertyDescription call pairs a component type name and a property name with a display name
 * and description that PDRes looks up by a resource key. It also passes attribute flags and an
 * optional validation rule. InitPropertyDescriptions lets the base class register its entries
 * first, then adds these, then calls SortProperties. SortProperties adds the basic properties and
 * places Connection, Channels and DriverOnOff in the settings category.
 */
using System.Windows;

using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.AvmAHA
{
  public class AvmAHAComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions ();

      AddPropertyDescription ( "AvmAHAComponent", "Connection", PDRes.GetPropertyName("AvmAHA.Connection" ), PDRes.GetPropertyDescription( "AvmAHA.Connection"), (PropertyDescriptionAttributes) 0, null, null );
      // Channels is the only entry here flagged InhibitChangeBeforeStart; the others cast 0 to the
      // enum, so they set no flags.
      AddPropertyDescription ( "AvmAHAComponent", "Channels", PDRes.GetPropertyName("AvmAHA.Channels" ), PDRes.GetPropertyDescription( "AvmAHA.Channels"), PropertyDescriptionAttributes.InhibitChangeBeforeStart, null, null );
      AddPropertyDescription ( "AvmAHAComponent", "DriverOnOff", PDRes.GetPropertyName("AvmAHA.DriverOnOff" ), PDRes.GetPropertyDescription( "AvmAHA.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      AddPropertyDescription ( "AvmAHAComponent", "Debug", PDRes.GetPropertyName("AvmAHA.Debug" ), PDRes.GetPropertyDescription( "AvmAHA.Debug"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "AvmAHAComponent", "ConnectionState", PDRes.GetPropertyName("AvmAHA.ConnectionState" ), PDRes.GetPropertyDescription( "AvmAHA.ConnectionState"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "AvmAHAComponent", "DebugVerbose", PDRes.GetPropertyName("AvmAHA.DebugVerbose" ), PDRes.GetPropertyDescription( "AvmAHA.DebugVerbose"), (PropertyDescriptionAttributes) 0, null, null );
      // Sp_DriverOnOff reuses the DriverOnOff resource keys, so both properties show the same name
      // and description.
      AddPropertyDescription ( "AvmAHAComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("AvmAHA.DriverOnOff" ), PDRes.GetPropertyDescription( "AvmAHA.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      // SortProperties runs last, after the base entries and every entry above have been added.
      SortProperties ();
    }

    // sort Properties by categories and there order
    private void SortProperties ()
    {
      AddBasicProperties ();

      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
