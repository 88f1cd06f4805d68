/*
 * Registers the nested list component's four properties and then lists a display order explicitly,
 * category by category. Unlike the file logger, Modbus TCP and OPC UA client descriptions,
 * SortProperties does not call AddBasicProperties. Instead it names the component, alignment,
 * rights and look entries itself.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;


namespace Sydefen.ComponentProvider.Descriptions.NestedList
{

    public class NestedListComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

			// Structure belongs to the Look and RuntimeParameter groups, yet SortProperties places
			// it under the settings category.
			AddPropertyDescription(ComponentTypeConstants.NestedListComponent, "Structure", PDRes.GetPropertyName(PDRes.NestedListComponent_Structure), PDRes.GetPropertyDescription(PDRes.NestedListComponent_Structure), PropertyDefinitionGroup.Look | PropertyDefinitionGroup.RuntimeParameter);
            // ChannelList is registered under Settings but receives no sort position.
            AddPropertyDescription(ComponentTypeConstants.NestedListComponent, "ChannelList", PDRes.GetPropertyName(PDRes.NestedListComponent_ChannelList), PDRes.GetPropertyDescription(PDRes.NestedListComponent_ChannelList), PropertyDefinitionGroup.Settings);
            // Locked and SpInOutLocked share the SydefenComponent_LockedBySp texts and the
            // Behavior | StatusObject groups; only Locked is given a position, and it goes in the
            // look category.
            AddPropertyDescription(ComponentTypeConstants.NestedListComponent, "Locked", PDRes.GetPropertyName(PDRes.SydefenComponent_LockedBySp), PDRes.GetPropertyDescription(PDRes.SydefenComponent_LockedBySp), PropertyDefinitionGroup.Behavior | PropertyDefinitionGroup.StatusObject);
            AddPropertyDescription(ComponentTypeConstants.NestedListComponent, "SpInOutLocked", PDRes.GetPropertyName(PDRes.SydefenComponent_LockedBySp), PDRes.GetPropertyDescription(PDRes.SydefenComponent_LockedBySp), PropertyDefinitionGroup.Behavior | PropertyDefinitionGroup.StatusObject);

            SortProperties();

        }


        /// <summary>
        /// diese Methode definiert die Reihenfolge, in der die Angezeigt werden
        /// </summary>
        private void SortProperties()
        {
            // Name, Width, Height, X, Y, Z, RotationAngle, Rights and Visible are not registered
            // in InitPropertyDescriptions above; they only receive positions here.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Locked");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Structure");
        }
    }
}
