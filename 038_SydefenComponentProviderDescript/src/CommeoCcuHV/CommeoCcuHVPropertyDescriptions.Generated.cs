/*
 * Registers display metadata for the properties of the component type keyed
 * "CommeoCcuHVComponent". Each AddPropertyDescription call pairs a property name with a localized
 * name and description, both fetched from PDRes under a "CommeoCcuHV.<name>" key. Every entry here
 * passes 0 as the numeric argument and null for the two trailing arguments. Once all entries are
 * added, SortProperties builds the ordering: first the basic properties, then IpAddress and
 * DriverOnOff under the settings category.
 */
namespace Sydefen.ComponentProvider.Descriptions.CommeoCcuHV
{
  public class CommeoCcuHVPropertyDescriptions : Sydefen.ComponentProvider.Descriptions.ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions ()
    {
      // The base initialization runs before any entry of this type is added, so the base class's
      // own setup comes first.
      base.InitPropertyDescriptions();
      // The first argument is the component type key, and the second is the property name; later
      // entries, such as the sort calls below, refer to a property by that second string.
      AddPropertyDescription( "CommeoCcuHVComponent", "IpAddress", PDRes.GetPropertyName( "CommeoCcuHV.IpAddress" ), PDRes.GetPropertyDescription( "CommeoCcuHV.IpAddress" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "DriverOnOff", PDRes.GetPropertyName( "CommeoCcuHV.DriverOnOff" ), PDRes.GetPropertyDescription( "CommeoCcuHV.DriverOnOff" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Debug", PDRes.GetPropertyName( "CommeoCcuHV.Debug" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Debug" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "DebugVerbose", PDRes.GetPropertyName( "CommeoCcuHV.DebugVerbose" ), PDRes.GetPropertyDescription( "CommeoCcuHV.DebugVerbose" ), 0,null,null);
      // Sp_DriverOnOff reuses the "CommeoCcuHV.DriverOnOff" resource keys, so it shows the same
      // name and description as DriverOnOff. Changing those keys affects both entries.
      AddPropertyDescription( "CommeoCcuHVComponent", "Sp_DriverOnOff", PDRes.GetPropertyName( "CommeoCcuHV.DriverOnOff" ), PDRes.GetPropertyDescription( "CommeoCcuHV.DriverOnOff" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "ConnectionState", PDRes.GetPropertyName( "CommeoCcuHV.ConnectionState" ), PDRes.GetPropertyDescription( "CommeoCcuHV.ConnectionState" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Voltage", PDRes.GetPropertyName( "CommeoCcuHV.Voltage" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Voltage" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Current", PDRes.GetPropertyName( "CommeoCcuHV.Current" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Current" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "SoC", PDRes.GetPropertyName( "CommeoCcuHV.SoC" ), PDRes.GetPropertyDescription( "CommeoCcuHV.SoC" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Power", PDRes.GetPropertyName( "CommeoCcuHV.Power" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Power" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "SystemState", PDRes.GetPropertyName( "CommeoCcuHV.SystemState" ), PDRes.GetPropertyDescription( "CommeoCcuHV.SystemState" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "RelayOnOff", PDRes.GetPropertyName( "CommeoCcuHV.RelayOnOff" ), PDRes.GetPropertyDescription( "CommeoCcuHV.RelayOnOff" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "RelayState", PDRes.GetPropertyName( "CommeoCcuHV.RelayState" ), PDRes.GetPropertyDescription( "CommeoCcuHV.RelayState" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "TemperatureMin", PDRes.GetPropertyName( "CommeoCcuHV.TemperatureMin" ), PDRes.GetPropertyDescription( "CommeoCcuHV.TemperatureMin" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "TemperatureMax", PDRes.GetPropertyName( "CommeoCcuHV.TemperatureMax" ), PDRes.GetPropertyDescription( "CommeoCcuHV.TemperatureMax" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "TemperatureAvg", PDRes.GetPropertyName( "CommeoCcuHV.TemperatureAvg" ), PDRes.GetPropertyDescription( "CommeoCcuHV.TemperatureAvg" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "SopDischarge", PDRes.GetPropertyName( "CommeoCcuHV.SopDischarge" ), PDRes.GetPropertyDescription( "CommeoCcuHV.SopDischarge" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "SopCharge", PDRes.GetPropertyName( "CommeoCcuHV.SopCharge" ), PDRes.GetPropertyDescription( "CommeoCcuHV.SopCharge" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "MaxChargeCurrent", PDRes.GetPropertyName( "CommeoCcuHV.MaxChargeCurrent" ), PDRes.GetPropertyDescription( "CommeoCcuHV.MaxChargeCurrent" ), 0,null,null);
      // Errors_Crit, Errors_Op, Warnings and Infos each have their own resource key and get the
      // same 0 and null arguments as the rest.
      AddPropertyDescription( "CommeoCcuHVComponent", "Errors_Crit", PDRes.GetPropertyName( "CommeoCcuHV.Errors_Crit" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Errors_Crit" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Errors_Op", PDRes.GetPropertyName( "CommeoCcuHV.Errors_Op" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Errors_Op" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Warnings", PDRes.GetPropertyName( "CommeoCcuHV.Warnings" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Warnings" ), 0,null,null);
      AddPropertyDescription( "CommeoCcuHVComponent", "Infos", PDRes.GetPropertyName( "CommeoCcuHV.Infos" ), PDRes.GetPropertyDescription( "CommeoCcuHV.Infos" ), 0,null,null);
      // Sorting is called last, after every AddPropertyDescription call, so every property above
      // is already registered when the order is built.
      SortProperties();
    }

    private void SortProperties()
    {
      // AddBasicProperties is called before the category entries, so its contributions come ahead
      // of IpAddress and DriverOnOff in the sequence.
      AddBasicProperties();
      // IpAddress and DriverOnOff are the only properties given a settings-category sort entry
      // here, in that order. The other properties registered above get no AddToSortOrder call.
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IpAddress" );
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
