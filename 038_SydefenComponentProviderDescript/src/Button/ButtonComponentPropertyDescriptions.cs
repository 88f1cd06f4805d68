/*
 * Describes the properties of a button component and then places them into categories.
 * InitPropertyDescriptions first runs the inherited setup. It then registers each property under
 * its owning type name, ButtonViewModel or ButtonComponent, with a display name and description
 * fetched from PDRes by a DevExpressButton key and an integer option; one property also gets a
 * validation rule. It ends by calling SortProperties, which appends the basic properties and then
 * lists property names per category through AddToSortOrder.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.Button
{
    public class ButtonComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // The On, Off and Undefined variants of background and text belong to ButtonViewModel,
            // unlike the component-level entries further down. Their resource keys pair On with
            // Image1 and Text1 and Off with Image2 and Text2, while Undefined keeps its own name.
            AddPropertyDescription("ButtonViewModel", "BackgroundOn", PDRes.GetPropertyName("DevExpressButton.Image1"), PDRes.GetPropertyDescription("DevExpressButton.Image1"), 0);
            AddPropertyDescription("ButtonViewModel", "BackgroundOff", PDRes.GetPropertyName("DevExpressButton.Image2"), PDRes.GetPropertyDescription("DevExpressButton.Image2"), 0);
            AddPropertyDescription("ButtonViewModel", "BackgroundUndefined", PDRes.GetPropertyName("DevExpressButton.ImageUndefined"), PDRes.GetPropertyDescription("DevExpressButton.ImageUndefined"), 0);
            AddPropertyDescription("ButtonViewModel", "TextOn", PDRes.GetPropertyName("DevExpressButton.Text1"), PDRes.GetPropertyDescription("DevExpressButton.Text1"), 0);
            AddPropertyDescription("ButtonViewModel", "TextOff", PDRes.GetPropertyName("DevExpressButton.Text2"), PDRes.GetPropertyDescription("DevExpressButton.Text2"), 0);
            AddPropertyDescription("ButtonViewModel", "TextUndefined", PDRes.GetPropertyName("DevExpressButton.TextUndefined"), PDRes.GetPropertyDescription("DevExpressButton.TextUndefined"), 0);
            AddPropertyDescription("ButtonViewModel", "IsAnimated", PDRes.GetPropertyName("DevExpressButton.IsAnimated"), PDRes.GetPropertyDescription("DevExpressButton.IsAnimated"), 0);
            AddPropertyDescription("ButtonComponent", "EIBValueOff", PDRes.GetPropertyName("DevExpressButton.EIBValueOff"), PDRes.GetPropertyDescription("DevExpressButton.EIBValueOff"), 0);
            AddPropertyDescription("ButtonComponent", "EIBValueOn", PDRes.GetPropertyName("DevExpressButton.EIBValueOn"), PDRes.GetPropertyDescription("DevExpressButton.EIBValueOn"), 0);
            // EIBAusgangAus and EIBAusgangAn reuse the EIBValueOff and EIBValueOn resource keys,
            // so they show the same name and description as the two entries above. SortProperties
            // does not place either of them in a category.
            AddPropertyDescription("ButtonComponent", "EIBAusgangAus", PDRes.GetPropertyName("DevExpressButton.EIBValueOff"), PDRes.GetPropertyDescription("DevExpressButton.EIBValueOff"), 0);
            AddPropertyDescription("ButtonComponent", "EIBAusgangAn", PDRes.GetPropertyName("DevExpressButton.EIBValueOn"), PDRes.GetPropertyDescription("DevExpressButton.EIBValueOn"), 0);
            // Wertanzeige, Statuseingang, Schaltausgang and Bedienungsperren are described but are
            // not passed to AddToSortOrder below.
            AddPropertyDescription("ButtonComponent", "Wertanzeige", PDRes.GetPropertyName("DevExpressButton.Wertanzeige"), PDRes.GetPropertyDescription("DevExpressButton.Wertanzeige"), 0);
            AddPropertyDescription("ButtonComponent", "Statuseingang", PDRes.GetPropertyName("DevExpressButton.Statuseingang"), PDRes.GetPropertyDescription("DevExpressButton.Statuseingang"), 0);
            AddPropertyDescription("ButtonComponent", "Schaltausgang", PDRes.GetPropertyName("DevExpressButton.Schaltausgang"), PDRes.GetPropertyDescription("DevExpressButton.Schaltausgang"), 0);
            AddPropertyDescription("ButtonComponent", "Bedienungsperren", PDRes.GetPropertyName("DevExpressButton.Bedienungsperren"), PDRes.GetPropertyDescription("DevExpressButton.Bedienungsperren"), 0);
            // OutputValue is the only entry here with a non-zero integer option, 512, and
            // ButtonComponentPropertyEditorInfos pairs it with EditorDescriptorButtonBaseOutput.
            AddPropertyDescription("ButtonComponent", "OutputValue", PDRes.GetPropertyName("DevExpressButton.OutputValue"), PDRes.GetPropertyDescription("DevExpressButton.OutputValue"), 512);
            // Factor belongs to ButtonViewModel like the image and text entries, yet
            // SortProperties files it under Settings rather than Look.
            AddPropertyDescription("ButtonViewModel", "Factor", PDRes.GetPropertyName("DevExpressButton.Factor"), PDRes.GetPropertyDescription("DevExpressButton.Factor"), 0);
            // The range rule bounds LongMouseClickInMS from 0 to int.MaxValue, so 0 and 2147483647
            // lie within it and any negative value, such as -1, falls outside.
            AddPropertyDescription("ButtonComponent", "LongMouseClickInMS", PDRes.GetPropertyName("DevExpressButton.LongMouseClickInMS"), PDRes.GetPropertyDescription("DevExpressButton.LongMouseClickInMS"), 0, new IntegerRangeValidationRule(0, int.MaxValue));
            AddPropertyDescription("ButtonComponent", "ShowOnlyOnState", PDRes.GetPropertyName("DevExpressButton.ShowOnlyOnState"), PDRes.GetPropertyDescription("DevExpressButton.ShowOnlyOnState"), 0);

            AddPropertyDescription("ButtonComponent", "Disable", PDRes.GetPropertyName("DevExpressButton.Disable"), PDRes.GetPropertyDescription("DevExpressButton.Disable"), 0);
            SortProperties();
        }
        
        private void SortProperties()
        {
            AddBasicProperties();

            // The six Look entries from CornerRadius to ToolTip are not among the descriptions
            // added above; these calls only place them ahead of the button's own Look entries.
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue"); 
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "ToolTip");


            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "BackgroundOn");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "BackgroundOff");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "BackgroundUndefined");

            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "TextOn");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "TextOff");
            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "TextUndefined");

            AddToSortOrder(PGRes.LOOK_CATEGORY_NAME, "IsAnimated");

            // Settings lists OutputValue and LongMouseClickInMS first and EIBValueOn before
            // EIBValueOff, which differs from the order of registration above.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "OutputValue");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "LongMouseClickInMS");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "EIBValueOn");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "EIBValueOff");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Factor");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ShowOnlyOnState");

            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Disable");

        }
    }
}
