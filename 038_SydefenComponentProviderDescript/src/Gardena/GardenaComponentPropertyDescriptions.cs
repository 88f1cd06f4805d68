/*
 * Registers the property descriptions of the "GardenaComponent" type and then sets the order of a
 * subset of them. InitPropertyDescriptions runs the base setup first, then adds one description
 * per property, each with a display name and a description read from PDRes under a
 * "Gardena."-prefixed resource key. It ends by calling SortProperties. The type and property
 * strings used here are the same pair that GardenaPropertyEditorInfos joins with a dot to attach
 * editors, so a rename has to touch both places.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Gardena
{
    public class GardenaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only property in this type that sets flags, and its three flags are
            // combined bitwise. Every other call passes 0, which is an empty flag set.
            AddPropertyDescription("GardenaComponent", "Channels", PDRes.GetPropertyName("Gardena.Channels"), PDRes.GetPropertyDescription("Gardena.Channels"), ComponentPropertyFlags.AlwaysSave | ComponentPropertyFlags.AlwaysExpandedEditor | ComponentPropertyFlags.ReadOnly);
            
            AddPropertyDescription("GardenaComponent", "ConnectionConfig", PDRes.GetPropertyName("Gardena.UserCredentials"), PDRes.GetPropertyDescription("Gardena.UserCredentials"), 0);
            AddPropertyDescription("GardenaComponent", "UpdateInterval", PDRes.GetPropertyName("Gardena.UpdateInterval"), PDRes.GetPropertyDescription("Gardena.UpdateInterval"), 0);

            AddPropertyDescription("GardenaComponent", "CyclicUpdate", PDRes.GetPropertyName("Gardena.CyclicUpdate"), PDRes.GetPropertyDescription("Gardena.CyclicUpdate"), 0);

            AddPropertyDescription("GardenaComponent", "DriverOnOff", PDRes.GetPropertyName("Gardena.DriverOnOff"), PDRes.GetPropertyDescription("Gardena.DriverOnOff"), 0);
            // SpDriverOnOff reuses the "Gardena.DriverOnOff" resource key, so it shows the same
            // name and description as DriverOnOff. SPUpdateInterval and SPCyclicUpdate below do
            // the same with their settings counterparts.
            AddPropertyDescription("GardenaComponent", "SpDriverOnOff", PDRes.GetPropertyName("Gardena.DriverOnOff"), PDRes.GetPropertyDescription("Gardena.DriverOnOff"), 0);
            AddPropertyDescription("GardenaComponent", "Debug", PDRes.GetPropertyName("Gardena.Debug"), PDRes.GetPropertyDescription("Gardena.Debug"), 0);
            AddPropertyDescription("GardenaComponent", "Update", PDRes.GetPropertyName("Gardena.Update"), PDRes.GetPropertyDescription("Gardena.Update"), 0);
            AddPropertyDescription("GardenaComponent", "SPUpdateInterval", PDRes.GetPropertyName("Gardena.UpdateInterval"), PDRes.GetPropertyDescription("Gardena.UpdateInterval"), 0);
            AddPropertyDescription("GardenaComponent", "SPCyclicUpdate", PDRes.GetPropertyName("Gardena.CyclicUpdate"), PDRes.GetPropertyDescription("Gardena.CyclicUpdate"), 0);
            // Runs only after every description above has been added, so each name it orders is
            // already registered.
            SortProperties();
        }

        private void SortProperties()
        {
            // AddBasicProperties comes before the Gardena entries. CyclicUpdate is passed before
            // UpdateInterval here, even though it is registered after it above.
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionConfig");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
