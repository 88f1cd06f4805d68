/*
 * Describes six SmileViewModel properties and four SmileComponent input states, all with "Smile."
 * PDRes keys, then lays out a full sort order by hand. SortProperties assigns the common name,
 * alignment, look and rights entries. It then appends the five colour properties. Only those five
 * of the ten described properties get a sort entry.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Smile
{
    public class SmileComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // StateIndex is described but receives no sort entry below.
            AddPropertyDescription("SmileViewModel", "StateIndex", PDRes.GetPropertyName("Smile.StateIndex"), PDRes.GetPropertyDescription("Smile.StateIndex"));
            AddPropertyDescription("SmileViewModel", "SmileBorderColor", PDRes.GetPropertyName("Smile.SmileBorderColor"), PDRes.GetPropertyDescription("Smile.SmileBorderColor"));
            AddPropertyDescription("SmileViewModel", "SmileBackground", PDRes.GetPropertyName("Smile.SmileBackground"), PDRes.GetPropertyDescription("Smile.SmileBackground"));
            AddPropertyDescription("SmileViewModel", "SmileEyeBorderColor", PDRes.GetPropertyName("Smile.SmileEyeBorderColor"), PDRes.GetPropertyDescription("Smile.SmileEyeBorderColor"));
            AddPropertyDescription("SmileViewModel", "SmileEyeColor", PDRes.GetPropertyName("Smile.SmileEyeColor"), PDRes.GetPropertyDescription("Smile.SmileEyeColor"));
            AddPropertyDescription("SmileViewModel", "SmileColor", PDRes.GetPropertyName("Smile.SmileColor"), PDRes.GetPropertyDescription("Smile.SmileColor"));

            //// ViewProperties
            AddPropertyDescription("SmileComponent", "InputStateExtremeHappy", PDRes.GetPropertyName("Smile.InputStateExtremeHappy"), PDRes.GetPropertyDescription("Smile.InputStateExtremeHappy"));
            // The input-state entries, from InputStateExtremeHappy above through
            // InputStateExtremeSad, belong to SmileComponent rather than SmileViewModel. Like
            // StateIndex, they are left out of SortProperties.
            AddPropertyDescription("SmileComponent", "InputStateHappy", PDRes.GetPropertyName("Smile.InputStateHappy"), PDRes.GetPropertyDescription("Smile.InputStateHappy"));
            AddPropertyDescription("SmileComponent", "InputStateSad", PDRes.GetPropertyName("Smile.InputStateSad"), PDRes.GetPropertyDescription("Smile.InputStateSad"));
            AddPropertyDescription("SmileComponent", "InputStateExtremeSad", PDRes.GetPropertyName("Smile.InputStateExtremeSad"), PDRes.GetPropertyDescription("Smile.InputStateExtremeSad"));

            SortProperties();
        }


        private void SortProperties()
        {
            // This class does not call AddBasicProperties and lists the common entries itself.
            // These lines alone therefore decide which common entries it sorts and in what
            // sequence.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // Effect, Rights and the look entries come in this sequence. Rights alone goes to the
            // rights category, between two look entries.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // The five colour properties described for SmileViewModel are appended last, in the
            // look category after ToolTip.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "SmileBorderColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "SmileBackground");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "SmileEyeBorderColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "SmileEyeColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "SmileColor");
        }
    }
}
