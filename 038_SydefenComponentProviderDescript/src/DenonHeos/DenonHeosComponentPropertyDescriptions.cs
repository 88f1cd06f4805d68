/*
 * Describes the properties of DenonHeosComponent for a property editor. InitPropertyDescriptions
 * runs the base setup and registers each property with a name and description from PDRes,
 * attaching flags or a validation rule to some. It then calls SortProperties, which adds the
 * common properties and orders the connection and polling settings. Players, Groups, Timeout and
 * CyclicStatusUpdateDelay also get custom editors in DenonHeosPropertyEditorInfos.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources;
using PropertyGroup = Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DenonHeos
{
    public class DenonHeosComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Both list properties pass useFixList, and only Players adds hideInMultiSelection.
            AddPropertyDescription("DenonHeosComponent", "Players", PDRes.GetPropertyName("DenonHeos.Players"), PDRes.GetPropertyDescription("DenonHeos.Players"), ePropertyFlags.useFixList | ePropertyFlags.hideInMultiSelection);
            AddPropertyDescription("DenonHeosComponent", "Groups", PDRes.GetPropertyName("DenonHeos.Groups"), PDRes.GetPropertyDescription("DenonHeos.Groups"), ePropertyFlags.useFixList);
            AddPropertyDescription("DenonHeosComponent", "DriverOnOff", PDRes.GetPropertyName("DenonHeos.DriverOnOff"), PDRes.GetPropertyDescription("DenonHeos.DriverOnOff"));
            // The Device property takes its text from the ServerIp resource keys, so its shown
            // name comes from that key rather than from the property name.
            AddPropertyDescription("DenonHeosComponent", "Device", PDRes.GetPropertyName("DenonHeos.ServerIp"), PDRes.GetPropertyDescription("DenonHeos.ServerIp"));
            // Port is the only entry here with a validation rule, built with bounds 1 and 65535,
            // which leaves out 0 and anything above the 16-bit port range.
            AddPropertyDescription("DenonHeosComponent", "Port", PDRes.GetPropertyName("DenonHeos.Port"), PDRes.GetPropertyDescription("DenonHeos.Port"), new IntegerRangeValidationRule(1, 65535));
            // Timeout gets no rule here; its editor is registered separately.
            AddPropertyDescription("DenonHeosComponent", "Timeout", PDRes.GetPropertyName("DenonHeos.Timeout"), PDRes.GetPropertyDescription("DenonHeos.Timeout") );
            AddPropertyDescription("DenonHeosComponent", "CyclicStatusUpdate", PDRes.GetPropertyName("DenonHeos.CyclicStatusUpdate"), PDRes.GetPropertyDescription("DenonHeos.CyclicStatusUpdate"));
            AddPropertyDescription("DenonHeosComponent", "CyclicStatusUpdateDelay", PDRes.GetPropertyName("DenonHeos.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("DenonHeos.CyclicStatusUpdateDelay"));
            AddPropertyDescription("DenonHeosComponent", "Debug", PDRes.GetPropertyName("DenonHeos.Debug"), PDRes.GetPropertyDescription("DenonHeos.Debug"));
            // The three Sp entries reuse the resource keys of DriverOnOff, CyclicStatusUpdate and
            // CyclicStatusUpdateDelay, so each pair shows the same name and description.
            AddPropertyDescription("DenonHeosComponent", "SpDriverOnOff", PDRes.GetPropertyName("DenonHeos.DriverOnOff"), PDRes.GetPropertyDescription("DenonHeos.DriverOnOff"));
            AddPropertyDescription("DenonHeosComponent", "SpCyclicUpdate", PDRes.GetPropertyName("DenonHeos.CyclicStatusUpdate"), PDRes.GetPropertyDescription("DenonHeos.CyclicStatusUpdate"));
            AddPropertyDescription("DenonHeosComponent", "SpCyclicUpdateDelay", PDRes.GetPropertyName("DenonHeos.CyclicStatusUpdateDelay"), PDRes.GetPropertyDescription("DenonHeos.CyclicStatusUpdateDelay"));
            // Debug, RequestAllStates and the Sp entries are left out of SortProperties.
            AddPropertyDescription("DenonHeosComponent", "RequestAllStates", PDRes.GetPropertyName("DenonHeos.RequestAllStates"), PDRes.GetPropertyDescription("DenonHeos.RequestAllStates"));

            SortProperties();
        }

        private void SortProperties()
        {
            // The common properties are added before the settings category is filled.
            AddBasicProperties();

            // Connection details come first, then the list properties, timing, and the driver
            // switch last, which differs from the registration order above.
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Device");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Players");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Groups");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdate");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdateDelay");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
