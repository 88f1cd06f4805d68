/*
 * Describes the six properties of the graphical logic component type. InitPropertyDescriptions
 * runs the base setup and adds each description with localized PDRes texts and attribute flags. It
 * then calls SortProperties, which adds the basic properties and places all six into the settings
 * category. GraphicalLogicPropertyEditorInfos separately binds LogicData and Pwd to editor
 * descriptor types through EditorsProvider.Singleton.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.ErrorInfo;
using Sydefen.Editors;
using Sydefen.Editors.GraphicalLogic;
using Sydefen.Editors.AuthForm;

namespace Sydefen.ComponentProvider.Descriptions.GraphicalLogic
{
    public class GraphicalLogicComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // For LogicData and the next three entries, the description argument is also
            // PDRes.GetPropertyName, so the description text equals the display name; the last two
            // entries use GetPropertyDescription.
            AddPropertyDescription(
                "GraphicalLogicComponent",
                "LogicData",
                PDRes.GetPropertyName("GraphicalLogic.LogicData"),
                PDRes.GetPropertyName("GraphicalLogic.LogicData"),
                ComponentMetaPropertyAttributes.IsVisible | ComponentMetaPropertyAttributes.IsReadWrite | ComponentMetaPropertyAttributes.IsReadOnlyInRunningPlugin, // Ist im Plugin sichtbar aber nicht veränderbar
                null,
                null);


            AddPropertyDescription(
                "GraphicalLogicComponent",
                "CalculationInterval",
                PDRes.GetPropertyName("GraphicalLogic.CalculationInterval"),
                PDRes.GetPropertyName("GraphicalLogic.CalculationInterval"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "GraphicalLogicComponent",
                "CyclicCalculation",
                PDRes.GetPropertyName("GraphicalLogic.CyclicCalculation"),
                PDRes.GetPropertyName("GraphicalLogic.CyclicCalculation"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "GraphicalLogicComponent",
                "LogicRuntimeOn",
                PDRes.GetPropertyName("GraphicalLogic.LogicRuntimeOn"),
                PDRes.GetPropertyName("GraphicalLogic.LogicRuntimeOn"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);

            // Pwd and SortAutomatically use "GraphicalLogicComponent." keys, while the four
            // entries above use "GraphicalLogic." keys.
            AddPropertyDescription(
                "GraphicalLogicComponent",
                "Pwd",
                PDRes.GetPropertyName("GraphicalLogicComponent.Pwd"),
                PDRes.GetPropertyDescription("GraphicalLogicComponent.Pwd"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "GraphicalLogicComponent",
                "SortAutomatically",
                PDRes.GetPropertyName("GraphicalLogicComponent.SortAutomatically"),
                PDRes.GetPropertyDescription("GraphicalLogicComponent.SortAutomatically"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // Sorting runs last, after all six descriptions exist.
            SortProperties();
        }

        public void SortProperties()
        {
            AddBasicProperties();

            // Every property described above is listed here in the settings category, with Pwd
            // placed after SortAutomatically, unlike the description order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogicData");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CalculationInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicCalculation");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogicRuntimeOn");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SortAutomatically");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Pwd");
        }
    }

    public class GraphicalLogicPropertyEditorInfos
    {
        /// <summary>
        /// Registers editors for LogicData and Pwd only; each key is the type name and the property
        /// name joined by a dot, the same strings used in the descriptions.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("GraphicalLogicComponent.LogicData", typeof(GraphicalLogicEditorDescriptor), null);
            // The password editor type comes from the AuthForm editors namespace imported above.
            EditorsProvider.Singleton.RegisterEditorDescriptor("GraphicalLogicComponent.Pwd", typeof(PwdChangeEditorDescriptor), null);
        }
    }
}
