/*
 * Registers the property descriptions of the "TorComponent" owner and orders three of them in the
 * settings category. InitPropertyDescriptions calls the base setup, adds six descriptions, and
 * then calls SortProperties. SortProperties runs AddBasicProperties before listing the three
 * settings names.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.Tor
{
    public class TorPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            this.AddPropertyDescription("TorComponent", "IsBidirectional", PDRes.GetPropertyName("TorComponent.IsBidirectional"), PDRes.GetPropertyDescription("TorComponent.IsBidirectional"), ListChangedType.ItemChanged);
            this.AddPropertyDescription("TorComponent", "IsOffActive", PDRes.GetPropertyName("TorComponent.IsOffActive"), PDRes.GetPropertyDescription("TorComponent.IsOffActive"));

            // default(ListChangedType) is the enum's zero value; it only fills the change-type
            // position so the validation rule can follow by position. The rule is built with the
            // bounds 1 and 500, so a delay of 0 or 600 lies outside them.
            this.AddPropertyDescription("TorComponent", "DebounceDelay", PDRes.GetPropertyName("TorComponent.DebounceDelay"), PDRes.GetPropertyDescription("TorComponent.DebounceDelay"),
                default(ListChangedType), new Sydefen.Definitions.ValidationRules.IntegerRangeValidationRule(1, 500));

            this.AddPropertyDescription("TorComponent", "SpValueI_In", PDRes.GetPropertyName("TorComponent.SpValueI_In"), PDRes.GetPropertyDescription("TorComponent.SpValueI_In"));

            this.AddPropertyDescription("TorComponent", "SpValueII_Out", PDRes.GetPropertyName("TorComponent.SpValueII_Out"), PDRes.GetPropertyDescription("TorComponent.SpValueII_Out"));

            this.AddPropertyDescription("TorComponent", "SpInKey", PDRes.GetPropertyName("TorComponent.SpInKey"), PDRes.GetPropertyDescription("TorComponent.SpInKey"));

            this.SortProperties();
        }

        private void SortProperties()
        {
            this.AddBasicProperties();

            // The settings order is IsBidirectional, DebounceDelay, IsOffActive; the three Sp
            // properties get no sort entry here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IsBidirectional");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DebounceDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IsOffActive");
        }
    }
}
