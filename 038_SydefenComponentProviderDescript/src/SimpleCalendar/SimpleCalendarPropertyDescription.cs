/*
 * Registers property descriptions for a simple calendar and orders them by category.
 * InitPropertyDescriptions adds three descriptions under the owner "SimpleCalendarViewModel" and
 * one under "SimpleCalendarComponent", then calls SortOrder. SortOrder runs AddBasicProperties and
 * lists six look entries followed by three settings entries.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.SimpleCalendar
{
    public class SimpleCalendarPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // LockOperation here and Calendar below read their texts from CalendarEditorComponent
            // keys, while the other two properties use SimpleCalendarViewModel keys.
            this.AddPropertyDescription("SimpleCalendarViewModel", "LockOperation", PDRes.GetPropertyName("CalendarEditorComponent.LockOperation"), PDRes.GetPropertyDescription("CalendarEditorComponent.LockOperation"));
            this.AddPropertyDescription("SimpleCalendarViewModel", "SetBorderChannelColor", PDRes.GetPropertyName("SimpleCalendarViewModel.SetBorderChannelColor"), PDRes.GetPropertyDescription("SimpleCalendarViewModel.SetBorderChannelColor"));
            this.AddPropertyDescription("SimpleCalendarViewModel", "NewStyle", PDRes.GetPropertyName("SimpleCalendarViewModel.NewStyle"), PDRes.GetPropertyDescription("SimpleCalendarViewModel.NewStyle"));

            this.AddPropertyDescription("SimpleCalendarComponent", "Calendar", PDRes.GetPropertyName("CalendarEditorComponent.Calendar"), PDRes.GetPropertyDescription("CalendarEditorComponent.Calendar"));

            SortOrder();
        }

        private void SortOrder()
        {
            this.AddBasicProperties();

            // Look entries are listed before settings entries; none of the look names are
            // described in this class.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LockOperation");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SetBorderChannelColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NewStyle");
        }
    }
}
