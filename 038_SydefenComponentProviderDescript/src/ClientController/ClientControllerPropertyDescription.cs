/*
 * Describes the two configurable properties of ClientControllerComponent, Channels and
 * MachineNames. Their display names and descriptions are read from PDRes and handed, with a
 * property group, to the inherited AddPropertyDescription. InitPropertyDescriptions first lets the
 * base class register its own descriptions, then adds these two, and finally calls SortProperties
 * to place both in the settings category.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.ClientController
{
    public class ClientControllerPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            {
                string component  = "ClientControllerComponent";
                string propertyName = "Channels";
                // The resource keys use the EisTouchLightBarController prefix rather than the
                // component name, so the text shown for this property comes from those entries.
                string pn = PDRes.GetPropertyName($"EisTouchLightBarController.Channels");
                string pd = PDRes.GetPropertyDescription($"EisTouchLightBarController.Channels");
                var pg = PropertyGroups.Settings |
                                  PropertyGroups.Union;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "ClientControllerComponent";
                string propertyName = "MachineNames"; 
                string pn = PDRes.GetPropertyName($"EisTouchLightBarController.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"EisTouchLightBarController.{propertyName}");
                var pg = PropertyGroups.Settings;

                // MachineNames gets null in the validation rule slot, which lets the static list
                // naming Channels reach the following parameter as its dependent properties.
                AddPropertyDescription(component, propertyName, pn, pd, pg, null, _DependentPropertiesChangeIntervall);
            }


            SortProperties();

        }

        #endregion

        #region private functions

        private void SortProperties()
        {
            AddBasicProperties();

            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            AddToSortOrder(CategorieNameSettings, "Channels");
            AddToSortOrder(CategorieNameSettings, "MachineNames");
        }

        #endregion

        #region private fields


        private static List<string> _DependentPropertiesChangeIntervall = new List<string>()
        {
            "Channels"
        };
        #endregion
    }
}
