/*
 * Describes the Channels and MachineNames properties of "EisTouchLightBarController" and orders
 * both in the settings category. A separate static method registers one editor type for each on
 * EditorsProvider.Singleton.
 */
using System.Collections.Generic;
using Sydefen.Editors;
using Sydefen.Editors.EisTouchLightBar;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EisTouchLightBar
{
    public class EisTouchLightBarComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The resource keys use the full component type name as their prefix. Channels passes
            // 8 as the fifth argument, not the 1032 used for Channels in the other component
            // types.
            AddPropertyDescription("EisTouchLightBarController", "Channels", PDRes.GetPropertyName("EisTouchLightBarController.Channels"), PDRes.GetPropertyDescription("EisTouchLightBarController.Channels"), 8, null, null);
            // MachineNames carries a list that names only Channels, while Channels itself gets no
            // list.
            AddPropertyDescription("EisTouchLightBarController", "MachineNames", PDRes.GetPropertyName("EisTouchLightBarController.MachineNames"), PDRes.GetPropertyDescription("EisTouchLightBarController.MachineNames"), 0, null, _DependentPropertiesChangeIntervall);

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MachineNames");
        }

        /// <summary>
        /// Static, created once for the class, and passed only with MachineNames.
        /// </summary>
        private static List<string> _DependentPropertiesChangeIntervall = new List<string>
        {
            "Channels"
        };
    }

    public class EisTouchLightBarEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("EisTouchLightBarController.Channels", typeof(TouchLightBarChannelEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EisTouchLightBarController.MachineNames", typeof(MachineNamesPropertyEditorDescriptor));
        }
    }
}
