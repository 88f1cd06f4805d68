/*
 * Describes the properties of AlarmClockEditorComponent for the component provider.
 * InitPropertyDescriptions runs the base setup first, adds one entry for AlarmClock with texts
 * fetched from PDRes, and ends with SortProperties, which adds the basic properties and then six
 * appearance properties in the look category.
 */
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.AlarmClockEditor
{
    /// <summary>
    /// Property description for component AlarmClockEditorComponent.
    /// </summary>
    public class AlarmClockEditorComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region methods

        /// <summary>
        /// Initialize PropertyDescriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

#pragma warning disable S1075
            // One key feeds both the name lookup and the description lookup, so renaming the key
            // changes both texts at once.
            AddPropertyDescription("AlarmClockEditorComponent", "AlarmClock", PDRes.GetPropertyName("AlarmClockEditor.AlarmClock"), PDRes.GetPropertyDescription("AlarmClockEditor.AlarmClock"));
#pragma warning restore S1075
            SortProperties();
        }

        #endregion METHODS
        private void SortProperties()
        {
            AddBasicProperties();

            // None of these look entries names AlarmClock, so the property added above gets no
            // place in this sort list.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
