/*
 * Gives five RandomGeneratorComponent properties a display name and description, each taken from
 * PDRes under a "RandomGenerator." key. These are added after the base class's own descriptions.
 * Three of them are then placed in the settings category.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.RandomGenerator
{
	public class RandomGeneratorComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

            // View Properties
            AddPropertyDescription("RandomGeneratorComponent", "ValueRange", PDRes.GetPropertyName("RandomGenerator.ValueRange"), PDRes.GetPropertyDescription("RandomGenerator.ValueRange"));
            AddPropertyDescription("RandomGeneratorComponent", "AutoStart", PDRes.GetPropertyName("RandomGenerator.AutoStart"), PDRes.GetPropertyDescription("RandomGenerator.AutoStart"));
            AddPropertyDescription("RandomGeneratorComponent", "ValueInterval", PDRes.GetPropertyName("RandomGenerator.ValueInterval"), PDRes.GetPropertyDescription("RandomGenerator.ValueInterval"));
            AddPropertyDescription("RandomGeneratorComponent", "Output", PDRes.GetPropertyName("RandomGenerator.Output"), PDRes.GetPropertyDescription("RandomGenerator.Output"));
            AddPropertyDescription("RandomGeneratorComponent", "Start", PDRes.GetPropertyName("RandomGenerator.Start"), PDRes.GetPropertyDescription("RandomGenerator.Start"));

            // Sorting runs only after every description is added. Output and Start are described
            // but get no sort entry in SortProperties.
            SortProperties();
		}

        private void SortProperties()
        {
            // The basic entries are handed over before the three settings, which follow in the
            // sequence ValueRange, AutoStart, ValueInterval.
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueRange");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueInterval");
        }
    }
}
