/*
 * Describes the text-entry component. The view model contributes its text, send-on-enter and
 * show-only lock; the component contributes startup sending, LockNet, send triggers and lock
 * usage. After the base setup, each entry is registered by owner and name. SortProperties then
 * calls AddBasicProperties and places the look entries and five settings entries. The
 * PropertySendTrigger pair matches TextEditComponent.PropertySendTrigger, the key under which a
 * dedicated editor is registered.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;

namespace Sydefen.ComponentProvider.Descriptions.TextEdit
{
    public class TextEditComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // From here through PropertySendTrigger, the GetPropertyName result is passed as both
            // the display name and the description. SendTrigger and LockUsage use
            // GetPropertyDescription for the description.
            AddPropertyDescription("TextEditViewModel", "Text", PDRes.GetPropertyName("TextEdit.Text"), PDRes.GetPropertyName("TextEdit.Text"));
            AddPropertyDescription("TextEditViewModel", "SendOnEnter", PDRes.GetPropertyName("TextEdit.SendOnEnter"), PDRes.GetPropertyName("TextEdit.SendOnEnter"));
            AddPropertyDescription("TextEditComponent", "SendStateAtStartup", PDRes.GetPropertyName("TextEdit.SendStateAtStartup"), PDRes.GetPropertyName("TextEdit.SendStateAtStartup"));
            // The view model's Lock is labelled with the ShowOnly keys, while the component's
            // LockNet reads the TextEdit.Lock keys.
            AddPropertyDescription("TextEditViewModel", "Lock", PDRes.GetPropertyName("TextEdit.ShowOnly"), PDRes.GetPropertyName("TextEdit.ShowOnly"));
            AddPropertyDescription("TextEditComponent", "LockNet", PDRes.GetPropertyName("TextEdit.Lock"), PDRes.GetPropertyName("TextEdit.Lock"));

            // PropertySendTrigger and SendTrigger share the TextEdit.SendTrigger name key. Only
            // PropertySendTrigger is placed in Settings, and LockUsage is not placed at all.
            AddPropertyDescription("TextEditComponent", "PropertySendTrigger", PDRes.GetPropertyName("TextEdit.SendTrigger"), PDRes.GetPropertyName("TextEdit.SendTrigger"));
            AddPropertyDescription("TextEditComponent", "SendTrigger", PDRes.GetPropertyName("TextEdit.SendTrigger"), PDRes.GetPropertyDescription("TextEdit.SendTrigger"));
            AddPropertyDescription("TextEditComponent", "LockUsage", PDRes.GetPropertyName("TextEdit.LockUsage"), PDRes.GetPropertyDescription("TextEdit.LockUsage"));

            SortProperties();
        }

        void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // SendOnEnter, registered above, has no settings position, unlike the other view-model
            // entries.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Text");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LockNet");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendStateAtStartup");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySendTrigger");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Lock");
        }

    }
}
