/*
 * Registers descriptions for the "ByteDivideComponent" properties: three settings, a value named
 * ByteWert and eight bit entries, Bit0 through Bit7. After the base setup runs, each entry takes
 * its name and description from PDRes under a "ByteDivide." key. SortProperties then places the
 * basic properties, followed by the three settings.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Default;
using System.Windows.Controls;
using Sydefen.Component.Definitions;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.ByteDivide
{
    public class ByteDividePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

			// The resource keys use "ByteDivide." while the type string is "ByteDivideComponent";
			// the two are independent strings.
			AddPropertyDescription("ByteDivideComponent", "OrderType", PDRes.GetPropertyName("ByteDivide.OrderType"), PDRes.GetPropertyDescription("ByteDivide.OrderType"));
            AddPropertyDescription("ByteDivideComponent", "Delay", PDRes.GetPropertyName("ByteDivide.Delay"), PDRes.GetPropertyDescription("ByteDivide.Delay"));
			AddPropertyDescription("ByteDivideComponent", "OnlyChanges", PDRes.GetPropertyName("ByteDivide.OnlyChanges"), PDRes.GetPropertyDescription("ByteDivide.OnlyChanges"));
			AddPropertyDescription("ByteDivideComponent", "ByteWert", PDRes.GetPropertyName("ByteDivide.ByteWert"), PDRes.GetPropertyDescription("ByteDivide.ByteWert"));
			// Bit0 to Bit7 each have their own key of the same form, for example
			// "ByteDivide.Bit3".
			AddPropertyDescription("ByteDivideComponent", "Bit0", PDRes.GetPropertyName("ByteDivide.Bit0"), PDRes.GetPropertyDescription("ByteDivide.Bit0"));
			AddPropertyDescription("ByteDivideComponent", "Bit1", PDRes.GetPropertyName("ByteDivide.Bit1"), PDRes.GetPropertyDescription("ByteDivide.Bit1"));
			AddPropertyDescription("ByteDivideComponent", "Bit2", PDRes.GetPropertyName("ByteDivide.Bit2"), PDRes.GetPropertyDescription("ByteDivide.Bit2"));
			AddPropertyDescription("ByteDivideComponent", "Bit3", PDRes.GetPropertyName("ByteDivide.Bit3"), PDRes.GetPropertyDescription("ByteDivide.Bit3"));
			AddPropertyDescription("ByteDivideComponent", "Bit4", PDRes.GetPropertyName("ByteDivide.Bit4"), PDRes.GetPropertyDescription("ByteDivide.Bit4"));
			AddPropertyDescription("ByteDivideComponent", "Bit5", PDRes.GetPropertyName("ByteDivide.Bit5"), PDRes.GetPropertyDescription("ByteDivide.Bit5"));
			AddPropertyDescription("ByteDivideComponent", "Bit6", PDRes.GetPropertyName("ByteDivide.Bit6"), PDRes.GetPropertyDescription("ByteDivide.Bit6"));
			AddPropertyDescription("ByteDivideComponent", "Bit7", PDRes.GetPropertyName("ByteDivide.Bit7"), PDRes.GetPropertyDescription("ByteDivide.Bit7"));


			// Sorting runs only after all twelve descriptions are in place.
			SortProperties();
        }

        /// <summary>
        /// Adds the basic properties, then OrderType, Delay and OnlyChanges in that order under
        /// settings; ByteWert and the bits get no position here.
        /// </summary>
        private void SortProperties()
        {
            this.AddBasicProperties();
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OrderType");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Delay");
			this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyChanges");

		}

    }
}
