/*
 * Registers the Veldaza component's property descriptions and their order in the settings
 * category. InitPropertyDescriptions runs the base initialisation and adds eleven entries keyed by
 * the Veldaza type name, with text from PDRes or from literal keys. It finishes with
 * SortProperties, which lists six of them after the basic properties. Port and
 * TokenInvalidationTime are the only entries given an IntegerRangeValidationRule; every other
 * entry passes null in that position.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.Veldaza;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Veldaza
{
    /// <summary>
    /// Describes the Veldaza bridge component: its device list, connection and login settings, debug
    /// and status values, and their display order.
    /// </summary>
    public class VeldazaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Adds eleven descriptions and then calls SortProperties. The sort list names only six of
        /// them, so the rest are registered but left out of the sort order.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            //add basic description
            base.InitPropertyDescriptions();

            //Use for Object Editor
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyDevices,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_DEVICES),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_DEVICES),
                                    PropertyDefinitions.EDITABLE24GENERATE,
                                   null,
                                   null);


            // Port values are bounded by 1 and 65536 through IntegerRangeValidationRule. For
            // example, 0 lies below the lower bound and 8080 lies inside the range.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPort,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_PORT),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_PORT),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   new IntegerRangeValidationRule(1, 65536),
                                   null);

            // The user name has no validation rule, so any text is accepted by this description.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyUser,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_USER),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_USER),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Registered like the user name, with READONLY24EDITABLE and no validation rule.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPassword,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_PASSWORD),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_PASSWORD),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // UseSSL is described here but is not added to the sort order in SortProperties.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyUseSSL,
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_USESSL),
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_USESSL),
                                    PropertyDefinitions.READONLY24EDITABLE,
                                    null,
                                    null);

            // Bounded by 1 and 60 through the same rule type as the port; a value of 90 lies above
            // the upper bound.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyTokenInvalidationTime,
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_TOKENINVALIDATIONTIME),
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_TOKENINVALIDATIONTIME),
                                    PropertyDefinitions.READONLY24EDITABLE,
                                    new IntegerRangeValidationRule(1, 60),
                                    null);

            // Shares VELDAZA_DRIVERONOFF with the status entry at the end of this method, so both
            // show the same text.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyDriverOnOff,
                        Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_DRIVERONOFF),
                        Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_DRIVERONOFF),
                        PropertyDefinitions.READONLY24EDITABLE,
                        null,
                        null);

            // Debug, LastRequestUrl and DriverState are described but are absent from
            // SortProperties.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyDebug,
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_DEBUG),
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_DEBUG),
                            PropertyDefinitions.READONLY24EDITABLE,
                            null,
                            null);

            // Text comes from the literal key Veldaza.LastRequestUrl instead of a PDRes constant.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyLastRequestUrl,
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName("Veldaza.LastRequestUrl"),
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription("Veldaza.LastRequestUrl"),
                            PropertyDefinitions.READONLY24EDITABLE,
                            null,
                            null);

            // This state value is keyed by PropertyNames.StatePropertyDriverState rather than
            // VeldazaStatePropertyNames, and its text comes from the literal key
            // Veldaza.DriverState.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, PropertyNames.StatePropertyDriverState,
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName("Veldaza.DriverState"),
                            Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription("Veldaza.DriverState"),
                            PropertyDefinitions.READONLY24EDITABLE,
                            null,
                            null);

            // Status counterpart of PropertyDriverOnOff, keyed through VeldazaStatePropertyNames
            // and using the same VELDAZA_DRIVERONOFF text.
            AddPropertyDescription(VeldazaComponent.COMPONENT_TYPE_NAME, VeldazaStatePropertyNames.DriverOnOff,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.VELDAZA_DRIVERONOFF),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.VELDAZA_DRIVERONOFF),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Runs after all eleven entries are added, so the sort list is built once per run.
            SortProperties();
        }

        /// <summary>
        /// Every entry goes into the settings category, with Devices first and DriverOnOff last.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties come first, before the Veldaza settings.
            AddBasicProperties();
            // Devices leads the Veldaza settings; its editor is registered in
            // VeldazaPropertyEditorInfos.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyDevices);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPort);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyUser);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPassword);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyTokenInvalidationTime);
            // The driver switch closes the list, as in the SiemensLogo and WagoPfc sort methods.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyDriverOnOff);
        }
    }
}
