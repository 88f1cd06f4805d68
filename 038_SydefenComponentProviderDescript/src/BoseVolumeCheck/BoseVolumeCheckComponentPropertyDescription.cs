/*
 * Describes the properties of BoseVolumeCheckComponent. InitPropertyDescriptions runs the base
 * setup, registers three properties with texts from PDRes, and then calls SortProperties.
 * SortProperties adds the basic properties and places Channels and IP Address in the settings
 * category; the trigger property gets no sort entry.
 */
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.BoseVolumeCheck
{
    /// <summary>
    /// Property description for component BoseVolumeCheckComponent.
    /// </summary>
    public class BoseVolumeCheckComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region methods

        /// <summary>
        /// Initialize PropertyDescriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

#pragma warning disable S1075
            // The property name "IP Address" and its key "BoseVolumeCheck.IP" are independent
            // strings, so renaming one does not change the other.
            AddPropertyDescription("BoseVolumeCheckComponent", "IP Address", PDRes.GetPropertyName("BoseVolumeCheck.IP"), PDRes.GetPropertyDescription("BoseVolumeCheck.IP"));
            // Only Channels is registered with PropertyInfoFlags.Preserve; the other two use the
            // overload without flags.
            AddPropertyDescription("BoseVolumeCheckComponent", "Channels", PDRes.GetPropertyName("BoseVolumeCheck.Channels"), PDRes.GetPropertyDescription("BoseVolumeCheck.Channels"), PropertyInfoFlags.Preserve);

            AddPropertyDescription("BoseVolumeCheckComponent", "BoseVolumeCheck_SP_Trigger", PDRes.GetPropertyName("BoseVolumeCheck.Trigger"), PDRes.GetPropertyDescription("BoseVolumeCheck.Trigger"));
#pragma warning restore S1075

            SortProperties();
        }

        #endregion METHODS

        private void SortProperties()
        {
            AddBasicProperties();

            // Channels
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            // Channels is ranked before IP Address, the reverse of their registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IP Address");
        }
    }
}
