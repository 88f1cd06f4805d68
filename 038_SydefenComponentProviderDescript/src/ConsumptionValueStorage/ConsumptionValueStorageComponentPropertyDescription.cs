/*
 * Supplies the property-grid metadata for the consumption value storage component.
 * InitPropertyDescriptions first runs the inherited setup, then registers nine properties under
 * the owner key "ConsumptionValueStorageComponent", and finally calls SortProperties. Each entry's
 * display name and description come from PDRes under a key of the form
 * "ConsumptionValueStorage.<Property>". SortProperties runs last, after every entry has been
 * added. It applies AddBasicProperties first and then adds a few component-specific positions.
 */
using Sydefen.Resources;
using Sydefen.Resources.Categories;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ConsumptionValueStorage
{
    public class ConsumptionValueStorageComponentPropertyDescription: ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Runs the inherited registration before anything here, so the entries this class adds
            // come after those of the base type.
            base.InitPropertyDescriptions();

            #region Component Specific Property

            // Arguments are owner key, property name, localized display name, localized
            // description, category, and two trailing values that are null for every entry in this
            // file. The owner key and property name together identify the entry.
            // PlotterPropertyDescriptions uses the same names SPTriggerExport and SPExportOutput
            // under the owner key PlotterComponent.
            AddPropertyDescription("ConsumptionValueStorageComponent", 
                                    "ConsumptionValueMonitor", 
                                    PDRes.GetPropertyName("ConsumptionValueStorage.ConsumptionValueMonitor"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.ConsumptionValueMonitor"),
                                    CategoryType.Basic, 
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "MasterAlarm",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.MasterAlarm"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.MasterAlarm"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "SaveTrigger",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.SaveTrigger"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.SaveTrigger"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "AutomaticSaving",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.AutomaticSaving"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.AutomaticSaving"),
                                    CategoryType.Basic,
                                    null, null);

            // InputList is the only entry here given CategoryType.ReadOnly; the other eight use
            // CategoryType.Basic. Its custom editor is registered in
            // ConsumptionValueStoragePropertyEditorInfos.
            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "InputList",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.InputList"),
                                    PDRes.GetPropertyName("ConsumptionValueStorage.InputList"),
                                    CategoryType.ReadOnly,
                                    null, null);

            // ExportPath is paired with the file dialog editor registered under
            // "ConsumptionValueStorageComponent.ExportPath" in
            // ConsumptionValueStoragePropertyEditorInfos.
            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "ExportPath",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.ExportPath"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.ExportPath"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "DailyDataExport",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.DailyDataExport"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.DailyDataExport"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "SPTriggerExport",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.SPTriggerExport"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.SPTriggerExport"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ConsumptionValueStorageComponent",
                                    "SPExportOutput",
                                    PDRes.GetPropertyName("ConsumptionValueStorage.SPExportOutput"),
                                    PDRes.GetPropertyDescription("ConsumptionValueStorage.SPExportOutput"),
                                    CategoryType.Basic,
                                    null, null);

            // Called only after all nine descriptions have been added.
            SortProperties();

            #endregion   

        }

        /// <summary>
        /// Builds the display order: the shared basic ordering first, then one component-category
        /// entry and four settings-category entries, in the order they are called.
        /// </summary>
        private void SortProperties()
        {
            #region Sort Properties
            AddBasicProperties();


            // AutoIncrementID is not among the properties added above; here it only receives a
            // position in the component category.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // Of the nine properties added above, only these four receive a settings position.
            // ConsumptionValueMonitor, MasterAlarm, SaveTrigger and the two export-trigger entries
            // are not listed here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InputList");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutomaticSaving");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExportPath");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DailyDataExport");
            #endregion
        }

    }
}
