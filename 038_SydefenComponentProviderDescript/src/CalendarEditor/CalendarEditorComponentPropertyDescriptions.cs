/*
 * Describes the calendar editor's configurable properties for a property editor.
 * InitPropertyDescriptions runs the base setup, then registers a display name and description for
 * each property of CalendarEditorViewModel and CalendarEditorComponent, both looked up from PDRes
 * by resource key, and then calls SortProperties. SortProperties assigns listed properties to
 * named categories and fixes their order within each category. The same property name strings
 * appear in both methods, so a rename must change both.
 */
using Sydefen.Resources;
using PropertyGroup = Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.CalendarEditor
{
    public class CalendarEditorComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base descriptions are set up before this type adds its own.
            base.InitPropertyDescriptions();
            // Each call takes the owning type name, the property name, and the localized name and
            // description from PDRes; the first six entries belong to the view model and the rest
            // to the component.
            AddPropertyDescription("CalendarEditorViewModel", "LockOperation", PDRes.GetPropertyName("CalendarEditorComponent.LockOperation"), PDRes.GetPropertyDescription("CalendarEditorComponent.LockOperation"));
            AddPropertyDescription("CalendarEditorViewModel", "EnableOutlookImport", PDRes.GetPropertyName("CalendarEditorViewModel.EnableOutlookImport"), PDRes.GetPropertyDescription("CalendarEditorViewModel.EnableOutlookImport"));
            AddPropertyDescription("CalendarEditorViewModel", "OutlookCalPath", PDRes.GetPropertyName("CalendarEditorViewModel.OutlookCalPath"), PDRes.GetPropertyDescription("CalendarEditorViewModel.OutlookCalPath"));
            // Only this entry passes ePropertyFlags.writeDefaultValue; its property name carries a
            // Property suffix that its resource keys lack, and SortProperties uses the suffixed
            // form.
            AddPropertyDescription("CalendarEditorViewModel", "AllowConflictsProperty", PDRes.GetPropertyName("CalendarEditorViewModel.AllowConflicts"), PDRes.GetPropertyDescription("CalendarEditorViewModel.AllowConflicts"), ePropertyFlags.writeDefaultValue);
            AddPropertyDescription("CalendarEditorViewModel", "RibbGrpImportExportVisible", PDRes.GetPropertyName("CalendarEditorViewModel.RibbGrpImportExportVisible"), PDRes.GetPropertyDescription("CalendarEditorViewModel.RibbGrpImportExportVisible"));
            AddPropertyDescription("CalendarEditorViewModel", "RibbGrpExtraVisible", PDRes.GetPropertyName("CalendarEditorViewModel.RibbGrpExtraVisible"), PDRes.GetPropertyDescription("CalendarEditorViewModel.RibbGrpExtraVisible"));
            // None of the component-level entries from here down are placed in SortProperties.
            AddPropertyDescription("CalendarEditorComponent", "Calendar", PDRes.GetPropertyName("CalendarEditorComponent.Calendar"), PDRes.GetPropertyDescription("CalendarEditorComponent.Calendar"));
            AddPropertyDescription("CalendarEditorComponent", "LockUsage", PDRes.GetPropertyName("CalendarEditorComponent.LockUsage"), PDRes.GetPropertyDescription("CalendarEditorComponent.LockUsage"));
            AddPropertyDescription("CalendarEditorComponent", "SpInTriggerOutlookImport", PDRes.GetPropertyName("CalendarEditorComponent.SpInTriggerOutlookImport"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpInTriggerOutlookImport"));
            AddPropertyDescription("CalendarEditorComponent", "SpInTriggerDeleteAll", PDRes.GetPropertyName("CalendarEditorComponent.SpInTriggerDeleteAll"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpInTriggerDeleteAll"));
            AddPropertyDescription("CalendarEditorComponent", "SpInTriggerTodayView", PDRes.GetPropertyName("CalendarEditorComponent.SpInTriggerTodayView"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpInTriggerTodayView"));
            AddPropertyDescription("CalendarEditorComponent", "SPInSetAllowConflictMode", PDRes.GetPropertyName("CalendarEditorComponent.SPInSetAllowConflictMode"), PDRes.GetPropertyDescription("CalendarEditorComponent.SPInSetAllowConflictMode"));
            AddPropertyDescription("CalendarEditorComponent", "SpOutAllowConflicts", PDRes.GetPropertyName("CalendarEditorComponent.SpOutAllowConflicts"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpOutAllowConflicts"));
            AddPropertyDescription("CalendarEditorComponent", "SpInShowHideRibbonGroupExtra", PDRes.GetPropertyName("CalendarEditorComponent.SpInShowHideRibbonGroupExtra"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpInShowHideRibbonGroupExtra"));
            AddPropertyDescription("CalendarEditorComponent", "SpInShowHideRibbonGroupImportExport", PDRes.GetPropertyName("CalendarEditorComponent.SpInShowHideRibbonGroupImportExport"), PDRes.GetPropertyDescription("CalendarEditorComponent.SpInShowHideRibbonGroupImportExport"));
            // The sort order is built only after every description is registered.
            SortProperties();
        }

        /// <summary>
        /// Lists properties by category in display order: Name under the component category,
        /// geometry under alignment, Rights, the look properties, and then the six view-model
        /// settings; unlike the DenonHeos descriptions it spells out the common properties itself
        /// instead of calling AddBasicProperties.
        /// </summary>
        private void SortProperties()
        {
            AddToSortOrder(PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            // Within alignment the order is size first, then position on X, Y and Z, then
            // RotationAngle.
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            // The look group runs from border shape and color through visibility and opacity to
            // the tooltip.
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // The settings follow the same order in which InitPropertyDescriptions registers them,
            // so adding a setting means adding it in both methods to keep the two lists aligned.
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LockOperation");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnableOutlookImport");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OutlookCalPath");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AllowConflictsProperty");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RibbGrpImportExportVisible");
            AddToSortOrder(PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RibbGrpExtraVisible");
        }
    }
}
