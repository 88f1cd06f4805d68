/*
 * Registers the Profibus component's property descriptions and then sets the order of its settings
 * entries. Each description pairs a property name with a display name and a description, both
 * looked up by resource key. InitPropertyDescriptions runs the base setup, adds nine descriptions
 * under the owner name "ProfibusComponent", and ends with SortProperties. SortProperties first
 * calls AddBasicProperties and then hands five names to AddToSortOrder under the settings
 * category.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.Profibus
{
    public class ProfibusComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Runs before the additions below, so the base entries are set up before the Profibus
            // ones.
            base.InitPropertyDescriptions();

            // The two change-type flags are joined with a bitwise OR, so Channels passes both
            // ItemAdded and ItemChanged, while the other properties pass only ItemChanged or no
            // change type at all.
            this.AddPropertyDescription("ProfibusComponent", "Channels", PDRes.GetPropertyName("Profibus.Channels"), PDRes.GetPropertyDescription("Profibus.Channels"), ListChangedType.ItemAdded | ListChangedType.ItemChanged);
            this.AddPropertyDescription("ProfibusComponent", "Interface", PDRes.GetPropertyName("Profibus.Interface"), PDRes.GetPropertyDescription("Profibus.Interface"), ListChangedType.ItemChanged);
            this.AddPropertyDescription("ProfibusComponent", "CyclicUpdate", PDRes.GetPropertyName("Profibus.CyclicUpdate"), PDRes.GetPropertyDescription("Profibus.CyclicUpdate"), ListChangedType.ItemChanged);
            this.AddPropertyDescription("ProfibusComponent", "UpdateDelay", PDRes.GetPropertyName("Profibus.UpdateDelay"), PDRes.GetPropertyDescription("Profibus.UpdateDelay"), ListChangedType.ItemChanged);
            this.AddPropertyDescription("ProfibusComponent", "DriverOnOff", PDRes.GetPropertyName("Profibus.DriverOnOff"), PDRes.GetPropertyDescription("Profibus.DriverOnOff"), ListChangedType.ItemChanged);
            this.AddPropertyDescription("ProfibusComponent", "Debug", PDRes.GetPropertyName("Profibus.Debug"), PDRes.GetPropertyDescription("Profibus.Debug"));
            // SpDriverOnOff reuses the Profibus.DriverOnOff resource keys, so it gets the same
            // display name and description as DriverOnOff; SpCyclicUpdate below does the same with
            // the CyclicUpdate keys.
            this.AddPropertyDescription("ProfibusComponent", "SpDriverOnOff", PDRes.GetPropertyName("Profibus.DriverOnOff"), PDRes.GetPropertyDescription("Profibus.DriverOnOff"));
            this.AddPropertyDescription("ProfibusComponent", "DriverState", PDRes.GetPropertyName("Profibus.DriverState"), PDRes.GetPropertyDescription("Profibus.DriverState"));
            this.AddPropertyDescription("ProfibusComponent", "SpCyclicUpdate", PDRes.GetPropertyName("Profibus.CyclicUpdate"), PDRes.GetPropertyDescription("Profibus.CyclicUpdate"), ListChangedType.ItemChanged);
            this.SortProperties();
        }

        private void SortProperties()
        {
            this.AddBasicProperties();

            // Names go in as Interface, Channels, CyclicUpdate, UpdateDelay, DriverOnOff, which
            // differs from the order in which they were described above.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Interface");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
