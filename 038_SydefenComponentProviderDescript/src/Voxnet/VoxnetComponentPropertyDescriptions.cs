/*
 * Describes the Voxnet component's properties and orders five of them into the settings category.
 * InitPropertyDescriptions runs the base setup, adds ten descriptions for "VoxnetComponent" and
 * calls SortProperties last. Only Port has a validation rule. ResourceItems and Zones, the two
 * entries flagged INIT_WITH_EMPTY_LIST, are the ones that get editor descriptors in
 * VoxnetPropertyEditorInfos.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Voxnet
{
    public class VoxnetComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // ResourceItems combines three flags with bitwise OR, the same set as Tesla's
            // Vehicles, while Zones below carries only INIT_WITH_EMPTY_LIST.
            AddPropertyDescription(
                    "VoxnetComponent",
                    "ResourceItems",
                    PDRes.GetPropertyName("Voxnet.ResourceItems"),
                    PDRes.GetPropertyDescription("Voxnet.ResourceItems"),
                    PropertyFlags.INIT_WITH_EMPTY_LIST |
                    PropertyFlags.PROP_EDITOR_DESCRIPTORS_IST_GLOBAL_ERBT_DIREKT |
                    PropertyFlags.HIDE_COLOR_FROM_DUPLICATE
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "Zones",
                    PDRes.GetPropertyName("Voxnet.Zones"),
                    PDRes.GetPropertyDescription("Voxnet.Zones"),
                    PropertyFlags.INIT_WITH_EMPTY_LIST
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "DriverOnOff",
                    PDRes.GetPropertyName("Voxnet.DriverOnOff"),
                    PDRes.GetPropertyDescription("Voxnet.DriverOnOff"),
                    PropertyFlags.Flags_Empty
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "Server",
                    PDRes.GetPropertyName("Voxnet.Server"),
                    PDRes.GetPropertyDescription("Voxnet.Server"),
                    PropertyFlags.Flags_Empty
                );
            // Port is the only seven-argument call here. IntegerRangeValidationRule(1, 65535)
            // spans the nonzero 16-bit port numbers, so for example 8080 lies inside the range
            // while 0 and 65536 lie outside it.
            AddPropertyDescription(
                    "VoxnetComponent",
                    "Port",
                    PDRes.GetPropertyName("Voxnet.Port"),
                    PDRes.GetPropertyDescription("Voxnet.Port"),
                    PropertyFlags.Flags_Empty,
                    new IntegerRangeValidationRule(1, 65535),
                    null
                );
            // Debug, Events, DebugMessageSent, SpDriverOnOff and RequestAllStates are described
            // but not passed to AddToSortOrder.
            AddPropertyDescription(
                    "VoxnetComponent",
                    "Debug",
                    PDRes.GetPropertyName("Voxnet.Debug"),
                    PDRes.GetPropertyDescription("Voxnet.Debug"),
                    PropertyFlags.Flags_Empty
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "Events",
                    PDRes.GetPropertyName("Voxnet.Events"),
                    PDRes.GetPropertyDescription("Voxnet.Events"),
                    PropertyFlags.Flags_Empty
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "DebugMessageSent",
                    PDRes.GetPropertyName("Voxnet.DebugMessageSent"),
                    PDRes.GetPropertyDescription("Voxnet.DebugMessageSent"),
                    PropertyFlags.Flags_Empty
                );
            // SpDriverOnOff reuses the "Voxnet.DriverOnOff" resource key, so its name and
            // description lookups are the same as those of DriverOnOff.
            AddPropertyDescription(
                    "VoxnetComponent",
                    "SpDriverOnOff",
                    PDRes.GetPropertyName("Voxnet.DriverOnOff"),
                    PDRes.GetPropertyDescription("Voxnet.DriverOnOff"),
                    PropertyFlags.Flags_Empty
                );
            AddPropertyDescription(
                    "VoxnetComponent",
                    "RequestAllStates",
                    PDRes.GetPropertyName("Voxnet.RequestAllStates"),
                    PDRes.GetPropertyDescription("Voxnet.RequestAllStates"),
                    PropertyFlags.Flags_Empty
                );
            // Sorting runs only after all ten descriptions are added.
            SortProperties();
        }



        /// <summary>
        /// Places Server, Port, ResourceItems, Zones and DriverOnOff in the settings category in
        /// that call sequence, after AddBasicProperties. DriverOnOff was described third but comes
        /// last here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResourceItems");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Zones");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
