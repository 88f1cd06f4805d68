/*
 * Describes the rich text component for the property grid, splitting its entries across two keys.
 * The editable text, send-on-OK and lock settings go under "RichTextViewModel", and the send
 * trigger and signal entries go under "RichTextComponent". SortProperties lays out the name,
 * alignment, look, rights and settings groups itself rather than calling AddBasicProperties. No
 * editor descriptors are registered here.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.RichText
{
    public class RichTextComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region init

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("RichTextViewModel", "RtfText", PDRes.GetPropertyName("RichTextEdit.RtfText"), PDRes.GetPropertyDescription("RichTextEdit.RtfText"));
            AddPropertyDescription("RichTextViewModel", "SendOnOk", PDRes.GetPropertyName("RichTextEdit.SendOnOk"), PDRes.GetPropertyDescription("RichTextEdit.SendOnOk"));
            // Lock borrows the TextEdit.ShowOnly resource keys, so its grid text is shared with
            // that entry.
            AddPropertyDescription("RichTextViewModel", "Lock", PDRes.GetPropertyName("TextEdit.ShowOnly"), PDRes.GetPropertyDescription("TextEdit.ShowOnly"));

            // trigger

            AddPropertyDescription("RichTextComponent", "PropertySendTrigger", PDRes.GetPropertyName("RichTextEdit.SendTrigger"), PDRes.GetPropertyName("RichTextEdit.SendTrigger"));
            // The SpOut and SpIn entries are described but left out of the sort order.
            AddPropertyDescription("RichTextComponent", "SpOutRtfText", PDRes.GetPropertyName("RichTextEdit.SpOutRtfText"), PDRes.GetPropertyDescription("RichTextEdit.SpOutRtfText"));
            AddPropertyDescription("RichTextComponent", "SpOutHtmlText", PDRes.GetPropertyName("RichTextEdit.SpOutHtmlText"), PDRes.GetPropertyDescription("RichTextEdit.SpOutHtmlText"));
            AddPropertyDescription("RichTextComponent", "SpInDispatchTrigger", PDRes.GetPropertyName("RichTextEdit.SpInDispatchTrigger"), PDRes.GetPropertyDescription("RichTextEdit.SpInDispatchTrigger"));

            SortProperties();
        }

        #endregion // init

        #region methods

        private void SortProperties()
        {
            // Shared layout entries are listed by hand instead of through AddBasicProperties, so
            // changing them means editing this list.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            // Effect is put in the look category before the rights entry, while the remaining look
            // entries follow after it.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");

            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Lock, SendOnOk and PropertySendTrigger make up the settings group, although Lock and
            // SendOnOk are described under the view-model key and PropertySendTrigger under the
            // component key.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Lock");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendOnOk");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySendTrigger");
        }

        #endregion  // methods
    }
}
