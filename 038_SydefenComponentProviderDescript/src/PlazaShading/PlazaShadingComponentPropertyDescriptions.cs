/*
 * Registers the property descriptions of PlazaShadingComponent and places them.
 * InitPropertyDescriptions runs the base registration, then adds the channel list, two
 * range-checked values, start options and a set of status and import properties, each with
 * "PlazaShading." resource keys, and ends with SortProperties. Unlike the other components in
 * these files, SortProperties also places AutoIncrementID in the component category, and no
 * DriverOnOff property is described. The Channels name matches the key
 * PlazaShadingPropertyEditorInfos registers.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.PlazaShading
{
    public class PlazaShadingComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the one entry flagged PROPERTY_MULTI_COUNT_UNLIMITED.
            AddPropertyDescription("PlazaShadingComponent", "Channels", PDRes.GetPropertyName("PlazaShading.Channels"), PDRes.GetPropertyDescription("PlazaShading.Channels"),
                (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);

            // MaxTravel and Delay share the same 50..500 bounds but each gets its own rule
            // instance.
            AddPropertyDescription("PlazaShadingComponent", "MaxTravel", PDRes.GetPropertyName("PlazaShading.MaxTravel"), PDRes.GetPropertyDescription("PlazaShading.MaxTravel"), 0, new IntegerRangeValidationRule(50, 500));
            AddPropertyDescription("PlazaShadingComponent", "Delay", PDRes.GetPropertyName("PlazaShading.Delay"), PDRes.GetPropertyDescription("PlazaShading.Delay"), 0, new IntegerRangeValidationRule(50, 500));
            AddPropertyDescription("PlazaShadingComponent", "Autostart", PDRes.GetPropertyName("PlazaShading.Autostart"), PDRes.GetPropertyDescription("PlazaShading.Autostart"), 0);
            AddPropertyDescription("PlazaShadingComponent", "SendPositionsOnStart", PDRes.GetPropertyName("PlazaShading.SendPositionsOnStart"), PDRes.GetPropertyDescription("PlazaShading.SendPositionsOnStart"), 0);
            AddPropertyDescription("PlazaShadingComponent", "Debug", PDRes.GetPropertyName("PlazaShading.Debug"), PDRes.GetPropertyDescription("PlazaShading.Debug"), 0);

            //Component Properties 
            AddPropertyDescription("PlazaShadingComponent", "DebugVerbose", PDRes.GetPropertyName("PlazaShading.DebugVerbose"), PDRes.GetPropertyDescription("PlazaShading.DebugVerbose"), 0);
            AddPropertyDescription("PlazaShadingComponent", "Running", PDRes.GetPropertyName("PlazaShading.Running"), PDRes.GetPropertyDescription("PlazaShading.Running"), 0);
            AddPropertyDescription("PlazaShadingComponent", "Export", PDRes.GetPropertyName("PlazaShading.Export"), PDRes.GetPropertyDescription("PlazaShading.Export"), 0);
            // The property name InProgress differs from the resource key it reads,
            // PlazaShading.UpdateInProgress.
            AddPropertyDescription("PlazaShadingComponent", "InProgress", PDRes.GetPropertyName("PlazaShading.UpdateInProgress"), PDRes.GetPropertyDescription("PlazaShading.UpdateInProgress"), 0);
            AddPropertyDescription("PlazaShadingComponent", "ImportInProgress", PDRes.GetPropertyName("PlazaShading.ImportInProgress"), PDRes.GetPropertyDescription("PlazaShading.ImportInProgress"), 0);
            AddPropertyDescription("PlazaShadingComponent", "ImportLogSucceeded", PDRes.GetPropertyName("PlazaShading.ImportLogSucceeded"), PDRes.GetPropertyDescription("PlazaShading.ImportLogSucceeded"), 0);
            AddPropertyDescription("PlazaShadingComponent", "ImportData", PDRes.GetPropertyName("PlazaShading.ImportData"), PDRes.GetPropertyDescription("PlazaShading.ImportData"), 0);
            AddPropertyDescription("PlazaShadingComponent", "ImportResult", PDRes.GetPropertyName("PlazaShading.ImportResult"), PDRes.GetPropertyDescription("PlazaShading.ImportResult"), 0);
            AddPropertyDescription("PlazaShadingComponent", "CytezaConnection", PDRes.GetPropertyName("PlazaShading.CytezaConnection"), PDRes.GetPropertyDescription("PlazaShading.CytezaConnection"), 0);

            SortProperties();
        }

        /// <summary>
        /// AddBasicProperties runs first, then AutoIncrementID goes to the component category and
        /// the remaining calls fill the settings category.
        /// </summary>
        private void SortProperties()
        {

            AddBasicProperties();

            // AutoIncrementID gets no description in this class's InitPropertyDescriptions; only
            // its placement is set here.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            // Delay is placed before MaxTravel, and Autostart after SendPositionsOnStart, the
            // reverse of their registration order. Debug and the status and import properties are
            // left out.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Delay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxTravel");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendPositionsOnStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");

        }


    }
}
