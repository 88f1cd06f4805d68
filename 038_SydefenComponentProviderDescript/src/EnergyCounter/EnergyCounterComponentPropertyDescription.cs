/*
 * Registers four energy-counter properties on top of the base descriptions and orders three of
 * them in the settings category. The two channel lists get flag values 8 and 1032 and have list
 * editors in EnergyCounterPropertyEditorInfos. The update interval carries an integer range
 * validation rule.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.VisiRule;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EnergyCounter
{
	public class EnergyCounterComponentPropertyDescription : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

			//Eigene Eigenschaften
			AddPropertyDescription("EnergyCounterComponent", "PropertyMainPowerChannels", PDRes.GetPropertyName("EnergyCounter.MainPowerChannels"), PDRes.GetPropertyDescription("EnergyCounter.MainPowerChannels"), 8);
			AddPropertyDescription("EnergyCounterComponent", "PropertyChannels", PDRes.GetPropertyName("EnergyCounter.Channels"), PDRes.GetPropertyDescription("EnergyCounter.Channels"), 1032);
			// NONE_FLAGS fills the flags position so the validation rule can follow as the next
			// argument. The rule has bounds 10 and 3600, so a value of 5 lies below the lower
			// bound.
			AddPropertyDescription("EnergyCounterComponent", "PropertyUpdateInterval", PDRes.GetPropertyName("EnergyCounter.UpdateInterval"), PDRes.GetPropertyDescription("EnergyCounter.UpdateInterval"), PropertyDescription.NONE_FLAGS,
																																	new IntegerRangeValidationRule(10, 3600));
			// DebugOutput uses the short overload and gets no sort entry below.
			AddPropertyDescription("EnergyCounterComponent", "DebugOutput", PDRes.GetPropertyName("EnergyCounter.DebugOutput"), PDRes.GetPropertyDescription("EnergyCounter.DebugOutput"));

			//Sortierreihenfolge bestimmen...
			SortProperties();
		}

		private void SortProperties()
		{
			// After the basic entries, the settings order follows registration order: main power
			// channels, channels, update interval.
			AddBasicProperties();
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyMainPowerChannels");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyChannels");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyUpdateInterval");
		}
	}
}
