/*
 * Registers the property descriptions of the "LightwareMx2Component" type through the inherited
 * ComponentTypePropertyDescriptions helpers, then arranges some of them in the settings category.
 * InitPropertyDescriptions runs the base setup and adds one description per property, with a
 * localized name and description from PDRes. It finishes with SortProperties, which calls
 * AddBasicProperties before adding the settings entries in a fixed sequence. Protocol and Port
 * share the static dependency list, and several properties carry integer range rules.
 */
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;


namespace Sydefen.ComponentProvider.Descriptions.LightwareMx2
{
    using System.Collections.Generic;

    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class LightwareMx2ComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// One list instance is passed as the dependent-property argument for both Protocol and
        /// Port, so any change to its contents affects both descriptions.
        /// </summary>
        private static List<string> _DependentProperties = new List<string> { "Reload" };

        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base initialization runs before any of this type's descriptions are added.
            base.InitPropertyDescriptions();

            AddPropertyDescription("LightwareMx2Component", "Server", PDRes.GetPropertyName("LightwareMx2.Server"), PDRes.GetPropertyDescription("LightwareMx2.Server"), PropertyDescription.AttributeNone);
            // Protocol has no validation rule but names "Reload" in its dependency list. Its
            // editor is registered under the key "LightwareMx2Component.Protocol", which is built
            // from the first two arguments here.
            AddPropertyDescription("LightwareMx2Component", "Protocol", PDRes.GetPropertyName("LightwareMx2.Protocol"), PDRes.GetPropertyDescription("LightwareMx2.Protocol"), PropertyDescription.AttributeNone, null, _DependentProperties);
            // Port is limited by a rule from 1 to 65535, so 0 or 65536 fall outside it.
            AddPropertyDescription("LightwareMx2Component", "Port", PDRes.GetPropertyName("LightwareMx2.Port"), PDRes.GetPropertyDescription("LightwareMx2.Port"), PropertyDescription.AttributeNone, new IntegerRangeValidationRule(1, 65535), _DependentProperties);
            // The interval rule spans 1 to 60, and no dependency list is given.
            AddPropertyDescription("LightwareMx2Component", "StatusCheckInterval", PDRes.GetPropertyName("LightwareMx2.StatusCheckInterval"), PDRes.GetPropertyDescription("LightwareMx2.StatusCheckInterval"), PropertyDescription.AttributeNone, new IntegerRangeValidationRule(1, 60), null);
            // Unlike most entries, this passes 8 as the attribute value instead of AttributeNone,
            // together with a rule from 0 to 24, so a value of 0 is within range. NumberOfOutputs
            // below repeats the same settings.
            AddPropertyDescription("LightwareMx2Component", "NumberOfInputs", PDRes.GetPropertyName("LightwareMx2.NumberOfInputs"), PDRes.GetPropertyDescription("LightwareMx2.NumberOfInputs"), 8, new IntegerRangeValidationRule(0, 24), null);
            AddPropertyDescription("LightwareMx2Component", "NumberOfOutputs", PDRes.GetPropertyName("LightwareMx2.NumberOfOutputs"), PDRes.GetPropertyDescription("LightwareMx2.NumberOfOutputs"), 8, new IntegerRangeValidationRule(0, 24), null);
            AddPropertyDescription("LightwareMx2Component", "DriverOnOff", PDRes.GetPropertyName("LightwareMx2.DriverOnOff"), PDRes.GetPropertyDescription("LightwareMx2.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("LightwareMx2Component", "Debug", PDRes.GetPropertyName("LightwareMx2.Debug"), PDRes.GetPropertyDescription("LightwareMx2.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("LightwareMx2Component", "DebugVerbose", PDRes.GetPropertyName("LightwareMx2.DebugVerbose"), PDRes.GetPropertyDescription("LightwareMx2.DebugVerbose"), PropertyDescription.AttributeNone);
            // Sp_DriverOnOff reuses the DriverOnOff resource keys, so both properties show the
            // same name and description text.
            AddPropertyDescription("LightwareMx2Component", "Sp_DriverOnOff", PDRes.GetPropertyName("LightwareMx2.DriverOnOff"), PDRes.GetPropertyDescription("LightwareMx2.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("LightwareMx2Component", "DriverState", PDRes.GetPropertyName("LightwareMx2.DriverState"), PDRes.GetPropertyDescription("LightwareMx2.DriverState"), PropertyDescription.AttributeNone);
            AddPropertyDescription("LightwareMx2Component", "Trigger", PDRes.GetPropertyName("LightwareMx2.Trigger"), PDRes.GetPropertyDescription("LightwareMx2.Trigger"), PropertyDescription.AttributeNone);

            // configure the sort order
            SortProperties();
        }

        /// <summary>
        /// check the properties of the component, categorize the 
        /// properties, which is copied in the DynamicTriggers part
        /// and sort the properties in the ini-file
        /// </summary>
        private void SortProperties()
        {
            // The basic properties are added before the settings entries below.
            AddBasicProperties();

            // The calls add the settings entries in this sequence: NumberOfInputs,
            // NumberOfOutputs, Server, Port, Protocol, StatusCheckInterval, DriverOnOff. Debug,
            // DebugVerbose, Sp_DriverOnOff, DriverState and Trigger are described above but not
            // placed here.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfInputs");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfOutputs");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Protocol");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StatusCheckInterval");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
