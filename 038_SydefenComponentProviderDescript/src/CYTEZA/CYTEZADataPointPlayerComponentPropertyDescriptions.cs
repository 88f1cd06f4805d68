/*
 * Registers seven property descriptions for CYTEZADataPointPlayerComponent, with texts from PDRes
 * under keys prefixed by the component type name, then orders two of them into the settings
 * category. InitPropertyDescriptions runs the base registration first and SortProperties last. The
 * CYTEZADataPointPlayerData name must match the key registered in
 * CYTEZADataPointPlayerComponentEditorInfos for its custom editor to be used.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyCategory;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions.ComponentType;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZA
{
	/// <summary>
	/// Property metadata for the data point player, which replays CYTEZA telegrams.
	/// </summary>
	public class CYTEZADataPointPlayerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

            AddPropertyDescription("CYTEZADataPointPlayerComponent", "CYTEZADataPointPlayerData", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.CYTEZADataPointPlayerData"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.CYTEZADataPointPlayerData"), 8);
            // The lower bound of 50 gives this TelegramDelay a higher floor than the bus
            // component's, which starts at 0.
            AddPropertyDescription("CYTEZADataPointPlayerComponent", "TelegramDelay", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.TelegramDelay"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.TelegramDelay"), 0, new IntegerRangeValidationRule(50,int.MaxValue), null);
            // StartStop, InProgress, Zustandstabelle, Progress and Done use the short call form
            // with no rule or list, and none of them is placed by SortProperties.
            AddPropertyDescription("CYTEZADataPointPlayerComponent", "StartStop", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.StartStop"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.StartStop"), 0);
            AddPropertyDescription("CYTEZADataPointPlayerComponent", "InProgress", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.InProgress"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.InProgress"), 0);
			AddPropertyDescription("CYTEZADataPointPlayerComponent", "Zustandstabelle", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.Zustandstabelle"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.Zustandstabelle"), 0);
			AddPropertyDescription("CYTEZADataPointPlayerComponent", "Progress", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.Progress"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.Progress"), 0);
			AddPropertyDescription("CYTEZADataPointPlayerComponent", "Done", PDRes.GetPropertyName("CYTEZADataPointPlayerComponent.Done"), PDRes.GetPropertyDescription("CYTEZADataPointPlayerComponent.Done"), 0);

			SortProperties();
		}

		/// <summary>
		/// Places only CYTEZADataPointPlayerData and then TelegramDelay, both after
		/// AddBasicProperties.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CYTEZADataPointPlayerData");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TelegramDelay");
		}
	}
}
