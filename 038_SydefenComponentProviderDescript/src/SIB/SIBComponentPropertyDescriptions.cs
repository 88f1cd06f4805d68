/*
 * Registers property descriptions for the SIB component type and orders its settings. After the
 * base class registers its own, InitPropertyDescriptions adds one description per SIB property,
 * keyed by SIBComponentDefinitions.TYPE and a property name. Texts come from PDRes under "SIB."
 * keys. SortProperties then runs, placing basic properties first, followed by the serial port, the
 * delays and Active in the settings category.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.SIB;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.SIB
{
    public class SIBComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Base descriptions are registered before the SIB entries.
            base.InitPropertyDescriptions();

            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.ComPort, PDRes.GetPropertyName( "SIB.ComPort" ), PDRes.GetPropertyDescription( "SIB.ComPort" ) );
            // Active uses the SIB.DriverOnOff texts, as does DriverOnOff a few lines down, so both
            // show the same label and description.
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Active, PDRes.GetPropertyName( "SIB.DriverOnOff" ), PDRes.GetPropertyDescription( "SIB.DriverOnOff" ) );
            // DelayStandard and Delay1 through Delay5 get no validation rule here; their editor
            // type is assigned in SIBPropertyEditorInfos.
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.DelayStandard, PDRes.GetPropertyName( "SIB.DelayStandard" ), PDRes.GetPropertyDescription( "SIB.DelayStandard" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Delay1, PDRes.GetPropertyName( "SIB.Delay1" ), PDRes.GetPropertyDescription( "SIB.Delay1" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Delay2, PDRes.GetPropertyName( "SIB.Delay2" ), PDRes.GetPropertyDescription( "SIB.Delay2" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Delay3, PDRes.GetPropertyName( "SIB.Delay3" ), PDRes.GetPropertyDescription( "SIB.Delay3" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Delay4, PDRes.GetPropertyName( "SIB.Delay4" ), PDRes.GetPropertyDescription( "SIB.Delay4" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Delay5, PDRes.GetPropertyName( "SIB.Delay5" ), PDRes.GetPropertyDescription( "SIB.Delay5" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.DriverOnOff, PDRes.GetPropertyName( "SIB.DriverOnOff" ), PDRes.GetPropertyDescription( "SIB.DriverOnOff" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.Debug, PDRes.GetPropertyName( "SIB.Debug" ), PDRes.GetPropertyDescription( "SIB.Debug" ) );

            // ConnectionState is registered with the plain overload, without flags or a rule.
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.ConnectionState, PDRes.GetPropertyName( "SIB.ConnectionState" ), PDRes.GetPropertyDescription( "SIB.ConnectionState" ) );

            // Command entries follow: release groups and outputs, set the time, and update groups,
            // inputs and outputs.
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.ReleaseAllGroups, PDRes.GetPropertyName( "SIB.ReleaseAllGroups" ), PDRes.GetPropertyDescription( "SIB.ReleaseAllGroups" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.ReleaseAllOutputs, PDRes.GetPropertyName( "SIB.ReleaseAllOutputs" ), PDRes.GetPropertyDescription( "SIB.ReleaseAllOutputs" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.SetTime, PDRes.GetPropertyName( "SIB.SetTime" ), PDRes.GetPropertyDescription( "SIB.SetTime" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.UpdateGroups, PDRes.GetPropertyName( "SIB.UpdateGroups" ), PDRes.GetPropertyDescription( "SIB.UpdateGroups" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.UpdateInputs, PDRes.GetPropertyName( "SIB.UpdateInputs" ), PDRes.GetPropertyDescription( "SIB.UpdateInputs" ) );
            AddPropertyDescription( SIBComponentDefinitions.TYPE, SIBComponentDefinitions.UpdateOutputs, PDRes.GetPropertyName( "SIB.UpdateOutputs" ), PDRes.GetPropertyDescription( "SIB.UpdateOutputs" ) );

            // Ordering runs after all descriptions are added.
            SortProperties();
        }

        private void SortProperties()
        {
            // Basic properties from the base class come ahead of the SIB settings.
            AddBasicProperties();

            // The settings order is port, standard delay, delays 1 to 5, then Active. DriverOnOff,
            // Debug, ConnectionState and the commands get no position here.
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.ComPort );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.DelayStandard );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Delay1 );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Delay2 );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Delay3 );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Delay4 );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Delay5 );
            AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, SIBComponentDefinitions.Active );
        }
    }
}
