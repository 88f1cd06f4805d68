/*
 * Describes the properties of the component named eKeyComponent, then orders some of them within
 * the settings category. InitPropertyDescriptions first lets the base class add its descriptions.
 * It then adds ten eKey entries, each with a display name and description looked up from PDRes,
 * and finally calls SortProperties.
 */
using Sydefen.Resources;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.eKey
{
    public class eKeyComponentPropertyDescriptions : ComponentTypePropertyDescriptions  
    {
        public override void InitPropertyDescriptions()
        {
            // Base descriptions are added first, and the eKey entries below are added after them.
            base.InitPropertyDescriptions();
            // Each call pairs the component name with a property name, and both display texts come
            // from resource keys prefixed with eKey. The fifth argument is 1032 here, 8 for User
            // and 0 for every other entry.
            AddPropertyDescription("eKeyComponent", "Scanner", PDRes.GetPropertyName("eKey.Scanner"), PDRes.GetPropertyDescription("eKey.Scanner"), 1032, null, null);
            AddPropertyDescription("eKeyComponent", "User", PDRes.GetPropertyName("eKey.User"), PDRes.GetPropertyDescription("eKey.User"), 8, null, null);
            AddPropertyDescription("eKeyComponent", "ControllerSerial", PDRes.GetPropertyName("eKey.ControllerSerial"), PDRes.GetPropertyDescription("eKey.ControllerSerial"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "DriverOnOff", PDRes.GetPropertyName("eKey.DriverOnOff"), PDRes.GetPropertyDescription("eKey.DriverOnOff"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "UdpPort", PDRes.GetPropertyName("eKey.UdpPort"), PDRes.GetPropertyDescription("eKey.UdpPort"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "Protocol", PDRes.GetPropertyName("eKey.Protocol"), PDRes.GetPropertyDescription("eKey.Protocol"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "ProtocolDelimiter", PDRes.GetPropertyName("eKey.ProtocolDelimiter"), PDRes.GetPropertyDescription("eKey.ProtocolDelimiter"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "Debug", PDRes.GetPropertyName("eKey.Debug"), PDRes.GetPropertyDescription("eKey.Debug"), 0, null, null);
            // SpDriverOnOff takes its name and description from the same eKey.DriverOnOff keys as
            // DriverOnOff, and SpProtokoll uses the eKey.SpProtocolLog keys.
            AddPropertyDescription("eKeyComponent", "SpDriverOnOff", PDRes.GetPropertyName("eKey.DriverOnOff"), PDRes.GetPropertyDescription("eKey.DriverOnOff"), 0, null, null);
            AddPropertyDescription("eKeyComponent", "SpProtokoll", PDRes.GetPropertyName("eKey.SpProtocolLog"), PDRes.GetPropertyDescription("eKey.SpProtocolLog"), 0, null, null);
            // Sorting runs last, after every description above has been added.
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // Seven of the ten properties are placed in the settings category, in the order of
            // these calls. Debug, SpDriverOnOff and SpProtokoll are not placed here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Scanner");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UdpPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Protocol");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ProtocolDelimiter");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ControllerSerial");
        }
    }
}
