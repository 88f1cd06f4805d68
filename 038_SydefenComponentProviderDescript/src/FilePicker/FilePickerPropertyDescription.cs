/*
 * Describes the properties of the file picker component for the property grid and then places them
 * into categories. InitPropertyDescriptions first runs the base class setup. It then adds one
 * description per property through AddPropertyDescription, taking the display name and help text
 * from PDRes by a resource key, and finally calls SortProperties. The descriptions cover two owner
 * types, FilePickerViewModel and FilePickerComponent.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.FilePicker
{
   /// <summary>
   /// Beschreibt die Eigenschaften der Dateiauswahl-Komponente
   /// </summary>
   public class FilePickerPropertyDescription : ComponentTypePropertyDescriptions
   {
      /// <summary>
      /// Initialisiert alle Eigenschaften der Komponente
      /// </summary>
      public override void InitPropertyDescriptions()
      {
         base.InitPropertyDescriptions();

         // Each call passes the owner type, the property name, the localized name and description,
         // a flag value of 0, and null for the last two arguments. The resource key is the
         // property name prefixed with FilePicker, with one exception below.
         AddPropertyDescription("FilePickerViewModel", "InitialPath", PDRes.GetPropertyName("FilePicker.InitialPath"), PDRes.GetPropertyDescription("FilePicker.InitialPath"), 0, null, null);
         AddPropertyDescription("FilePickerViewModel", "FileFilter", PDRes.GetPropertyName("FilePicker.FileFilter"), PDRes.GetPropertyDescription("FilePicker.FileFilter"), 0, null, null);
         AddPropertyDescription("FilePickerViewModel", "LockOperation", PDRes.GetPropertyName("FilePicker.LockOperation"), PDRes.GetPropertyDescription("FilePicker.LockOperation"), 0, null, null);
         AddPropertyDescription("FilePickerViewModel", "Text", PDRes.GetPropertyName("FilePicker.Text"), PDRes.GetPropertyDescription("FilePicker.Text"), 0, null, null);
         AddPropertyDescription("FilePickerViewModel", "SendFileContent", PDRes.GetPropertyName("FilePicker.SendFileContent"), PDRes.GetPropertyDescription("FilePicker.SendFileContent"), 0, null, null);
         AddPropertyDescription("FilePickerViewModel", "UseSaveFileDialog", PDRes.GetPropertyName("FilePicker.UseSaveFileDialog"), PDRes.GetPropertyDescription("FilePicker.UseSaveFileDialog"), 0, null, null);

         // SPSendUrl reads its texts from FilePicker.SendUrl, so the resource key does not repeat
         // the property name here. None of these three FilePickerComponent properties is placed in
         // a category by SortProperties.
         AddPropertyDescription("FilePickerComponent", "SPSendUrl", PDRes.GetPropertyName("FilePicker.SendUrl"), PDRes.GetPropertyDescription("FilePicker.SendUrl"), 0, null, null);
         AddPropertyDescription("FilePickerComponent", "SPLockOperation", PDRes.GetPropertyName("FilePicker.SPLockOperation"), PDRes.GetPropertyDescription("FilePicker.SPLockOperation"), 0, null, null);
         AddPropertyDescription("FilePickerComponent", "SPFileContent", PDRes.GetPropertyName("FilePicker.SPFileContent"), PDRes.GetPropertyDescription("FilePicker.SPFileContent"), 0, null, null);

         SortProperties();
      }

      /// <summary>
      /// Sortiert die Eigenschaften in der Liste
      /// </summary>
      public void SortProperties()
      {
         // AddBasicProperties runs before the category entries. Text is grouped under the look
         // category next to the visual settings, while the other FilePickerViewModel properties go
         // to the settings category in the order of these calls.
         AddBasicProperties();
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Text");

         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InitialPath");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FileFilter");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LockOperation");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendFileContent");
         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseSaveFileDialog");
      }
   }
}
