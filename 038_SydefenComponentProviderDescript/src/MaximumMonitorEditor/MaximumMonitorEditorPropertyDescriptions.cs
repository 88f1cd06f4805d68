/*
 * Describes the single "MaxWaechterEditor" property of "MaximumMonitorEditorComponent", with its
 * name and description taken from PDRes. It then orders seven look-category properties in the
 * sequence listed, from CornerRadius to ToolTip. MaxWaechterEditor itself gets no sort-order entry
 * in this class. Unlike the other description classes, the ordering method here is named SortOrder
 * and uses the look category instead of the settings category.
 */
using Sydefen.Definitions;
using Sydefen.Editors.PropertyGroup;
using Sydefen.Resources.MaximumMonitor;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MaximumMonitorEditor
{
    public class MaximumMonitorEditorPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("MaximumMonitorEditorComponent", @"MaxWaechterEditor", PDRes.GetPropertyName("MaximumMonitorEditorComponent.MaxWaechterEditor"), PDRes.GetPropertyDescription("MaximumMonitorEditorComponent.MaxWaechterEditor"));

            SortOrder();
        }

        private void SortOrder()
        {
            AddBasicProperties();

            // The look entries are appended after AddBasicProperties, one per line, in the order
            // written.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
