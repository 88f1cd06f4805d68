/*
 * Builds the property list for the EVIS component. The common properties come first from
 * base.InitPropertyDescriptions. Each EVIS-specific property is then added under "EVISComponent",
 * with its display name and description read from PDRes under an "EVIS." key; some entries also
 * pass an integer and an IntegerRangeValidationRule. SortProperties runs last. It calls
 * AddBasicProperties and then places eight of these properties in the settings category in a fixed
 * sequence. The names Scanner, User, BAUDRate and Protocol reappear in EVISPropertyEditorInfos as
 * "EVISComponent.<name>" keys, so both files must spell them identically.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Resources;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EVIS
{
    /// <summary>
    /// Beschreibt die Eigenschaften der EVIS Komponente und enthält. Generiert werden die Informationen jedoch aus der entsprechenden Definitionsdatei.
    /// </summary>
    public class EVISComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Stellt die Eigenschaften der Komponente zusammen
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Grundeigenschaften
            base.InitPropertyDescriptions();

            // Spezifische Eigenschaften der EVIS-Komponente

            AddPropertyDescription("EVISComponent", "Scanner", PDRes.GetPropertyName("EVIS.Scanner"), PDRes.GetPropertyDescription("EVIS.Scanner"), 1032);
            // Scanner and User are the only EVIS entries that pass a numeric argument without a
            // validation rule, 1032 and 8 respectively. Keep these values unchanged when copying
            // the pattern to a new property.
            AddPropertyDescription("EVISComponent", "User", PDRes.GetPropertyName("EVIS.User"), PDRes.GetPropertyDescription("EVIS.User"), 8);
            // DriverOnOff takes no extra arguments. It is still ordered last in the settings
            // category by SortProperties.
            AddPropertyDescription("EVISComponent", "DriverOnOff", PDRes.GetPropertyName("EVIS.DriverOnOff"), PDRes.GetPropertyDescription("EVIS.DriverOnOff"));
            // The 0 fills the numeric parameter so the validation rule can follow positionally.
            // The rule bounds ComPort by 1 and 256, so a value such as 0 or 300 falls outside it.
            AddPropertyDescription("EVISComponent", "ComPort", PDRes.GetPropertyName("EVIS.ComPort"), PDRes.GetPropertyDescription("EVIS.ComPort"), 0, new IntegerRangeValidationRule(1, 256));
            // BAUDRate has no range rule here. Its editor is EditorDescriptorBaudRates, registered
            // under "EVISComponent.BAUDRate".
            AddPropertyDescription("EVISComponent", "BAUDRate", PDRes.GetPropertyName("EVIS.BAUDRate"), PDRes.GetPropertyDescription("EVIS.BAUDRate"));
            // PollingDelay is bounded by 0 and 5000. It is the only EVIS range whose lower bound
            // is 0.
            AddPropertyDescription("EVISComponent", "PollingDelay", PDRes.GetPropertyName("EVIS.PollingDelay"), PDRes.GetPropertyDescription("EVIS.PollingDelay"), 0, new IntegerRangeValidationRule(0, 5000));
            // CommunicationTimeout is bounded by 100 and 1000, so a value of 50 or 2000 is outside
            // the rule.
            AddPropertyDescription("EVISComponent", "CommunicationTimeout", PDRes.GetPropertyName("EVIS.CommunicationTimeout"), PDRes.GetPropertyDescription("EVIS.CommunicationTimeout"), 0, new IntegerRangeValidationRule(100, 1000));
            // Protocol is edited through EditorDescriptorProtocol, registered for
            // "EVISComponent.Protocol".
            AddPropertyDescription("EVISComponent", "Protocol", PDRes.GetPropertyName("EVIS.Protocol"), PDRes.GetPropertyDescription("EVIS.Protocol"));
            // Debug is described here but is not listed in SortProperties.
            AddPropertyDescription("EVISComponent", "Debug", PDRes.GetPropertyName("EVIS.Debug"), PDRes.GetPropertyDescription("EVIS.Debug"));

            // SpDriverOnOff is a separate property, but it reads the same EVIS.DriverOnOff
            // resource key. Editing that resource text therefore changes the name and description
            // shown for both properties.
            AddPropertyDescription("EVISComponent", "SpDriverOnOff", PDRes.GetPropertyName("EVIS.DriverOnOff"), PDRes.GetPropertyDescription("EVIS.DriverOnOff"));
            // The import and export properties read their texts from ImportUserFile and
            // ExportUserFile keys. Property name and resource key differ, so search the resources
            // by the key.
            AddPropertyDescription("EVISComponent", "SpImportUser", PDRes.GetPropertyName("EVIS.ImportUserFile"), PDRes.GetPropertyDescription("EVIS.ImportUserFile"));
            AddPropertyDescription("EVISComponent", "SpExportUser", PDRes.GetPropertyName("EVIS.ExportUserFile"), PDRes.GetPropertyDescription("EVIS.ExportUserFile"));
            // The CSV import, export and export-trigger entries use resource keys identical to
            // their property names.
            AddPropertyDescription("EVISComponent", "ImportUserCsv", PDRes.GetPropertyName("EVIS.ImportUserCsv"), PDRes.GetPropertyDescription("EVIS.ImportUserCsv"));
            AddPropertyDescription("EVISComponent", "ExportUserCsv", PDRes.GetPropertyName("EVIS.ExportUserCsv"), PDRes.GetPropertyDescription("EVIS.ExportUserCsv"));
            AddPropertyDescription("EVISComponent", "ExportUserCsvTrigger", PDRes.GetPropertyName("EVIS.ExportUserCsvTrigger"), PDRes.GetPropertyDescription("EVIS.ExportUserCsvTrigger"));

            // AccessTrigger passes 0 for the numeric argument with no rule. The five entries after
            // it describe the last granted access: card unique id, card user id, internal user
            // name, internal user id and reader.
            AddPropertyDescription("EVISComponent", "AccessTrigger", PDRes.GetPropertyName("EVIS.AccessTrigger"), PDRes.GetPropertyDescription("EVIS.AccessTrigger"),0);
            AddPropertyDescription("EVISComponent", "AccsessLastCardUniqueId", PDRes.GetPropertyName("EVIS.AccsessLastCardUniqueId"), PDRes.GetPropertyDescription("EVIS.AccsessLastCardUniqueId"));
            AddPropertyDescription("EVISComponent", "AccsessLastCardUserId", PDRes.GetPropertyName("EVIS.AccsessLastCardUserId"), PDRes.GetPropertyDescription("EVIS.AccsessLastCardUserId"));
            AddPropertyDescription("EVISComponent", "AccsessLastInternalUserName", PDRes.GetPropertyName("EVIS.AccsessLastInternalUserName"), PDRes.GetPropertyDescription("EVIS.AccsessLastInternalUserName"));
            AddPropertyDescription("EVISComponent", "AccsessLastInternalUserId", PDRes.GetPropertyName("EVIS.AccsessLastInternalUserId"), PDRes.GetPropertyDescription("EVIS.AccsessLastInternalUserId"));
            AddPropertyDescription("EVISComponent", "AccsessLastReader", PDRes.GetPropertyName("EVIS.AccsessLastReader"), PDRes.GetPropertyDescription("EVIS.AccsessLastReader"));

            // This block mirrors the access block above for denied access. The trigger again
            // passes 0, followed by the same five last-value properties.
            AddPropertyDescription("EVISComponent", "AccessDeniedTrigger", PDRes.GetPropertyName("EVIS.AccessDeniedTrigger"), PDRes.GetPropertyDescription("EVIS.AccessDeniedTrigger"),0);
            AddPropertyDescription("EVISComponent", "AccsessDeniedLastCardUniqueId", PDRes.GetPropertyName("EVIS.AccsessDeniedLastCardUniqueId"), PDRes.GetPropertyDescription("EVIS.AccsessDeniedLastCardUniqueId"));
            AddPropertyDescription("EVISComponent", "AccsessDeniedLastCardUserId", PDRes.GetPropertyName("EVIS.AccsessDeniedLastCardUserId"), PDRes.GetPropertyDescription("EVIS.AccsessDeniedLastCardUserId"));
            AddPropertyDescription("EVISComponent", "AccsessDeniedLastInternalUserName", PDRes.GetPropertyName("EVIS.AccsessDeniedLastInternalUserName"), PDRes.GetPropertyDescription("EVIS.AccsessDeniedLastInternalUserName"));
            AddPropertyDescription("EVISComponent", "AccsessDeniedLastInternalUserId", PDRes.GetPropertyName("EVIS.AccsessDeniedLastInternalUserId"), PDRes.GetPropertyDescription("EVIS.AccsessDeniedLastInternalUserId"));
            AddPropertyDescription("EVISComponent", "AccsessDeniedLastReader", PDRes.GetPropertyName("EVIS.AccsessDeniedLastReader"), PDRes.GetPropertyDescription("EVIS.AccsessDeniedLastReader"));

            // ExportLogAll is followed by three variants, one each filtered by card unique id,
            // card user id and internal user id.
            AddPropertyDescription("EVISComponent", "ExportLogAll", PDRes.GetPropertyName("EVIS.ExportLogAll"), PDRes.GetPropertyDescription("EVIS.ExportLogAll"));
            AddPropertyDescription("EVISComponent", "ExportLogAllForCardUniqueId", PDRes.GetPropertyName("EVIS.ExportLogAllForCardUniqueId"), PDRes.GetPropertyDescription("EVIS.ExportLogAllForCardUniqueId"));
            AddPropertyDescription("EVISComponent", "ExportLogAllForCardUserId", PDRes.GetPropertyName("EVIS.ExportLogAllForCardUserId"), PDRes.GetPropertyDescription("EVIS.ExportLogAllForCardUserId"));
            AddPropertyDescription("EVISComponent", "ExportLogAllForInternalUserId", PDRes.GetPropertyName("EVIS.ExportLogAllForInternalUserId"), PDRes.GetPropertyDescription("EVIS.ExportLogAllForInternalUserId"));
            
            //Sortieung der Eigenschaften
            SortProperties();
        }
        /// <summary>
        /// Sortiert die Eigenschaften entsprechend der gewünschten Anzeige.
        /// </summary>
        private void SortProperties()
        {
            // Grundeigenschaften
            AddBasicProperties();

            // Optionen
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Scanner");
            // These calls run after AddBasicProperties, and per the method summary their sequence
            // is the display sequence. Scanner and User come first, then the serial settings.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BAUDRate");
            // CommunicationTimeout is ordered before PollingDelay, the reverse of the order in
            // which they are described.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommunicationTimeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PollingDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Protocol");
            // DriverOnOff is the last settings entry. The remaining EVIS properties have no
            // AddToSortOrder call.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");


        }
    }
}
