/*
 * Describes the properties of the "TeslaEnergyComponent" type, with names and descriptions from
 * PDRes, mostly under "TeslaEnergy." keys. InitPropertyDescriptions runs the base setup, adds each
 * description and ends with SortProperties. SortProperties adds the basic properties, then places
 * six entries in the settings category in a fixed sequence. Channels and Connection pair with
 * editor descriptors that TeslaEnergyPropertyEditorInfos registers under
 * "TeslaEnergyComponent.Channels" and "TeslaEnergyComponent.Connection".
 */
using Sydefen.Editors;
using Sydefen.Editors.Modbus;
using Sydefen.Editors.TeslaEnergy;


namespace Sydefen.ComponentProvider.Descriptions.TeslaEnergy
{
    using Sydefen.CYTEZA;
    using ComponentProvider.Descriptions.Properties;
    using Definitions.ValidationRules;
    using Definitions;
    using Sydefen.Definitions.PropertyGroup;

    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class TeslaEnergyComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any of this type's descriptions are added.
            base.InitPropertyDescriptions();

            // Channels passes 1032 as its attribute value, with no validation rule and no
            // dependency list, unlike the AttributeNone entries around it.
            AddPropertyDescription("TeslaEnergyComponent", "Channels", PDRes.GetPropertyName("TeslaEnergy.Channels"), PDRes.GetPropertyDescription("TeslaEnergy.Channels"), 1032, null, null);
            AddPropertyDescription("TeslaEnergyComponent", "Connection", PDRes.GetPropertyName("TeslaEnergy.Connection"), PDRes.GetPropertyDescription("TeslaEnergy.Connection"), PropertyDescription.AttributeNone, null, null);
            // UpdateInterval reads its name and description from the "TeslaEnergy.UpdateDelay"
            // keys and carries a rule from 0 to 360, so 0 lies inside the range while 361 does
            // not.
            AddPropertyDescription("TeslaEnergyComponent", "UpdateInterval", PDRes.GetPropertyName("TeslaEnergy.UpdateDelay"), PDRes.GetPropertyDescription("TeslaEnergy.UpdateDelay"), PropertyDescription.AttributeNone, new IntegerRangeValidationRule(0, 360), null);
            AddPropertyDescription("TeslaEnergyComponent", "Autostart", PDRes.GetPropertyName("TeslaEnergy.Autostart"), PDRes.GetPropertyDescription("TeslaEnergy.Autostart"), PropertyDescription.AttributeNone);
            AddPropertyDescription("ModbusComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TeslaEnergyComponent", "DriverOnOff", PDRes.GetPropertyName("TeslaEnergy.DriverOnOff"), PDRes.GetPropertyDescription("TeslaEnergy.DriverOnOff"), PropertyDescription.AttributeNone);
            // This property is spelled SpDriverOnOff, without the underscore the other component
            // types here use. It reuses the DriverOnOff resource keys, so both entries show the
            // same text.
            AddPropertyDescription("TeslaEnergyComponent", "SpDriverOnOff", PDRes.GetPropertyName("TeslaEnergy.DriverOnOff"), PDRes.GetPropertyDescription("TeslaEnergy.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TeslaEnergyComponent", "DebugVerbose", PDRes.GetPropertyName("TeslaEnergy.DebugVerbose"), PDRes.GetPropertyDescription("TeslaEnergy.DebugVerbose"), PropertyDescription.AttributeNone);
            // The property name SingeRequest differs from its resource keys, which use
            // "TeslaEnergy.SingleRequest". Lookups by property name must use the spelling given
            // here.
            AddPropertyDescription("TeslaEnergyComponent", "SingeRequest", PDRes.GetPropertyName("TeslaEnergy.SingleRequest"), PDRes.GetPropertyDescription("TeslaEnergy.SingleRequest"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TeslaEnergyComponent", "CyclicRequest", PDRes.GetPropertyName("TeslaEnergy.CyclicRequest"), PDRes.GetPropertyDescription("TeslaEnergy.CyclicRequest"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TeslaEnergyComponent", "DebugOutput", PDRes.GetPropertyName("TeslaEnergy.DebugOutput"), PDRes.GetPropertyDescription("TeslaEnergy.DebugOutput"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TeslaEnergyComponent", "Connected", PDRes.GetPropertyName("TeslaEnergy.Connected"), PDRes.GetPropertyDescription("TeslaEnergy.Connected"), PropertyDescription.AttributeNone);
            // ReadDelay takes the same "TeslaEnergy.UpdateDelay" name and description as
            // UpdateInterval, but has no range rule.
            AddPropertyDescription("TeslaEnergyComponent", "ReadDelay", PDRes.GetPropertyName("TeslaEnergy.UpdateDelay"), PDRes.GetPropertyDescription("TeslaEnergy.UpdateDelay"), PropertyDescription.AttributeNone);
            // Sorting runs once every description above has been added.
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // The settings entries are placed in this sequence: Channels, Connection,
            // UpdateInterval, Autostart, UseLegacy, DriverOnOff. The request, debug and
            // connection-status entries are described but not placed there.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
