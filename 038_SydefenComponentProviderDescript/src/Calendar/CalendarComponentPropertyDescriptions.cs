/*
 * Describes the calendar component's properties and places a subset of them into categories.
 * InitPropertyDescriptions runs the inherited setup and registers every property under the
 * CalendarComponent type, with a display name and description looked up from PDRes by a
 * CalendarComponent key. It then calls SortProperties, which appends the basic properties, moves
 * AutoIncrementID into the Component category and lists seven settings in order. The remaining
 * described properties get no sort entry here.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;

using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.Calendar
{
    public class CalendarComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // CalendarOutputs is the only entry with a non-zero integer option, 1032, and
            // CalendarPropertyEditorInfos gives it a list editor under the key
            // CalendarComponent.CalendarOutputs.
            AddPropertyDescription("CalendarComponent", "CalendarOutputs", PDRes.GetPropertyName("CalendarComponent.CalendarOutputs"), PDRes.GetPropertyDescription("CalendarComponent.CalendarOutputs"), 1032);
            AddPropertyDescription("CalendarComponent", "SendStateAtStartup", PDRes.GetPropertyName("CalendarComponent.SendStateAtStartup"), PDRes.GetPropertyDescription("CalendarComponent.SendStateAtStartup"), 0);
            AddPropertyDescription("CalendarComponent", "DeleteNonexistingAppointmentsOnCsvImport", PDRes.GetPropertyName("CalendarComponent.DeleteNonexistingAppointmentsOnCsvImport"), PDRes.GetPropertyDescription("CalendarComponent.DeleteNonexistingAppointmentsOnCsvImport"), 0);
            AddPropertyDescription("CalendarComponent", "CombinedInfoFormat", PDRes.GetPropertyName("CalendarComponent.CombinedInfoFormat"), PDRes.GetPropertyDescription("CalendarComponent.CombinedInfoFormat"), 0);
            AddPropertyDescription("CalendarComponent", "ImportOnlyAppointmentsWithKnownOutputs", PDRes.GetPropertyName("CalendarComponent.ImportOnlyAppointmentsWithKnownOutputs"), PDRes.GetPropertyDescription("CalendarComponent.ImportOnlyAppointmentsWithKnownOutputs"), 0);
            // TriggerXmlExportOnChange ends the group of six entries that SortProperties also
            // lists under Settings.
            AddPropertyDescription("CalendarComponent", "TriggerXmlExportOnChange", PDRes.GetPropertyName("CalendarComponent.TriggerXmlExportOnChange"), PDRes.GetPropertyDescription("CalendarComponent.TriggerXmlExportOnChange"), 0);
            
            // From here on, the entries are described but are not sorted into a category by
            // SortProperties, except ExchangeAcc.
            AddPropertyDescription("CalendarComponent", "CalendarEditor", PDRes.GetPropertyName("CalendarComponent.CalendarEditor"), PDRes.GetPropertyDescription("CalendarComponent.CalendarEditor"), 0);
            // Property names and resource keys do not line up in the next four calls. Disable
            // takes its text from the Lock key, DisableNew from the Disable key and StateDisable
            // from LockState, while DisableState matches its own key. Renaming either side changes
            // which caption a property shows.
            AddPropertyDescription("CalendarComponent", "Disable", PDRes.GetPropertyName("CalendarComponent.Lock"), PDRes.GetPropertyDescription("CalendarComponent.Lock"), 0);
            AddPropertyDescription("CalendarComponent", "DisableNew", PDRes.GetPropertyName("CalendarComponent.Disable"), PDRes.GetPropertyDescription("CalendarComponent.Disable"), 0);
            AddPropertyDescription("CalendarComponent", "StateDisable", PDRes.GetPropertyName("CalendarComponent.LockState"), PDRes.GetPropertyDescription("CalendarComponent.LockState"), 0);
            AddPropertyDescription("CalendarComponent", "DisableState", PDRes.GetPropertyName("CalendarComponent.DisableState"), PDRes.GetPropertyDescription("CalendarComponent.DisableState"), 0);
            AddPropertyDescription("CalendarComponent", "Debug", PDRes.GetPropertyName("CalendarComponent.Debug"), PDRes.GetPropertyDescription("CalendarComponent.Debug"), 0);
            AddPropertyDescription("CalendarComponent", "Verbose", PDRes.GetPropertyName("CalendarComponent.Verbose"), PDRes.GetPropertyDescription("CalendarComponent.Verbose"), 0);
            AddPropertyDescription("CalendarComponent", "ClearAllAppointments", PDRes.GetPropertyName("CalendarComponent.ClearAllAppointments"), PDRes.GetPropertyDescription("CalendarComponent.ClearAllAppointments"), 0);
            // ExchangeAcc sits in the unsorted group here, but SortProperties lists it last under
            // Settings, and CalendarPropertyEditorInfos registers an account editor for it.
            AddPropertyDescription("CalendarComponent", "ExchangeAcc", PDRes.GetPropertyName("CalendarComponent.ExchangeAcc"), PDRes.GetPropertyDescription("CalendarComponent.ExchangeAcc"), 0);
            AddPropertyDescription("CalendarComponent", "SpInStartUpTask", PDRes.GetPropertyName("CalendarComponent.SpInStartUpTask"), PDRes.GetPropertyDescription("CalendarComponent.SpInStartUpTask"), 0);
            AddPropertyDescription("CalendarComponent", "Export", PDRes.GetPropertyName("CalendarComponent.Export"), PDRes.GetPropertyDescription("CalendarComponent.Export"), 0);
            AddPropertyDescription("CalendarComponent", "Import", PDRes.GetPropertyName("CalendarComponent.Import"), PDRes.GetPropertyDescription("CalendarComponent.Import"), 0);
            AddPropertyDescription("CalendarComponent", "ImportCsv", PDRes.GetPropertyName("CalendarComponent.ImportCsv"), PDRes.GetPropertyDescription("CalendarComponent.ImportCsv"), 0);
            AddPropertyDescription("CalendarComponent", "ImportCsvFile", PDRes.GetPropertyName("CalendarComponent.ImportCsvFile"), PDRes.GetPropertyDescription("CalendarComponent.ImportCsvFile"), 0);
            AddPropertyDescription("CalendarComponent", "SpInTriggerExchangeImport", PDRes.GetPropertyName("CalendarComponent.SpInTriggerExchangeImport"), PDRes.GetPropertyDescription("CalendarComponent.SpInTriggerExchangeImport"), 0);
            AddPropertyDescription("CalendarComponent", "SPOutExchangeImportRunning", PDRes.GetPropertyName("CalendarComponent.SPOutExchangeImportRunning"), PDRes.GetPropertyDescription("CalendarComponent.SPOutExchangeImportRunning"), 0);
            AddPropertyDescription("CalendarComponent", "ExportXmlTrigger", PDRes.GetPropertyName("CalendarComponent.ExportXmlTrigger"), PDRes.GetPropertyDescription("CalendarComponent.ExportXmlTrigger"), 0);
            AddPropertyDescription("CalendarComponent", "ExportXml", PDRes.GetPropertyName("CalendarComponent.ExportXml"), PDRes.GetPropertyDescription("CalendarComponent.ExportXml"), 0);
            AddPropertyDescription("CalendarComponent", "ImportXml", PDRes.GetPropertyName("CalendarComponent.ImportXml"), PDRes.GetPropertyDescription("CalendarComponent.ImportXml"), 0);
            SortProperties();
        }
        private void SortProperties()
        {
            AddBasicProperties();
            // AutoIncrementID is not among the descriptions above; this call only files it under
            // the Component category.
            AddToSortOrder(PGRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // The Settings sequence follows registration except that
            // ImportOnlyAppointmentsWithKnownOutputs comes before CombinedInfoFormat and
            // ExchangeAcc is pulled up from the later block to close the list.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "CalendarOutputs");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "SendStateAtStartup");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "DeleteNonexistingAppointmentsOnCsvImport");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ImportOnlyAppointmentsWithKnownOutputs");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "CombinedInfoFormat");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "TriggerXmlExportOnChange");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ExchangeAcc");
        }
    }
}
