/*
 * Describes the three properties specific to ColorShowEditorComponent, using PDRes texts keyed
 * ColorShowEditor.<name>, and then orders the general layout and appearance properties.
 * SortProperties here does not call AddBasicProperties, unlike the ColorShow and LinearGauge
 * descriptions. Instead it names Name, the alignment fields, the look fields and Rights itself.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ColorShowEditor
{
    public class ColorShowEditorDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // All three entries use category 0 and null for both trailing arguments.
            AddPropertyDescription("ColorShowEditorComponent", "ColorShow", PDRes.GetPropertyName("ColorShowEditor.ColorShow"), PDRes.GetPropertyDescription("ColorShowEditor.ColorShow"), 0, null, null);
            AddPropertyDescription("ColorShowEditorComponent", "SpInOpenCloseEditor", PDRes.GetPropertyName("ColorShowEditor.SpInOpenCloseEditor"), PDRes.GetPropertyDescription("ColorShowEditor.SpInOpenCloseEditor"), 0, null, null);
            AddPropertyDescription("ColorShowEditorComponent", "SPOutEditorIsOpen", PDRes.GetPropertyName("ColorShowEditor.SPOutEditorIsOpen"), PDRes.GetPropertyDescription("ColorShowEditor.SPOutEditorIsOpen"), 0, null, null);

            SortProperties();
        }

        /// <summary>
        /// None of the three properties added above appears in the sort order. Categories are also
        /// interleaved: Rights, in RIGHTS_CATEGORY_NAME, falls between Effect and CornerRadius,
        /// which are both in LOOK_CATEGORY_NAME.
        /// </summary>
        private void SortProperties()
        {
            // The alignment group runs Width, Height, X, Y, Z and RotationAngle, in that sequence.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
