/*
 * Describes the single BACnetClient property of "BACnetClientDisplayComponent" and lists a sort
 * order for common layout and appearance properties. Unlike the other sort helpers in this
 * document, it does not call AddBasicProperties and names each entry itself.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Default;
using System.Windows.Controls;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.BACnetClientDisplay
{
    public class BACnetClientDisplayComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Here the resource key prefix is the full component type name,
            // "BACnetClientDisplayComponent.", not a shortened form.
            this.AddPropertyDescription("BACnetClientDisplayComponent", "BACnetClient", PDRes.GetPropertyName("BACnetClientDisplayComponent.BACnetClient"), PDRes.GetPropertyDescription("BACnetClientDisplayComponent.BACnetClient"));
            SortProperties();
        }

        /// <summary>
        /// Only Name goes to the component category; size, position, Z and rotation go to
        /// alignment, and the remaining entries go to look, except Rights.
        /// </summary>
        private void SortProperties()
        {
            this.AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            this.AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            // Rights gets its own category even though it sits between look entries in the call
            // sequence.
            this.AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
