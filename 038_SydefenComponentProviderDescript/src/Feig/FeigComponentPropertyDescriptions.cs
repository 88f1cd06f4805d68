/*
 * Registers the property descriptions of the FeigComponent type and then places some of them in
 * the settings category. InitPropertyDescriptions first runs the base registration. It then calls
 * AddPropertyDescription once per property with the component type name, the property's own name,
 * and display name and description texts looked up through PDRes by a "Feig." key. Each call also
 * passes a flag value and, for numeric settings, an IntegerRangeValidationRule. It finishes with
 * SortProperties, which calls AddBasicProperties and then passes settings to AddToSortOrder in a
 * fixed sequence. The property name strings here are the ones FeigPropertyEditorInfos joins into
 * its "FeigComponent.<property>" editor keys.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Feig
{
    /// <summary>
    /// Uses the AddPropertyDescription, AddBasicProperties and AddToSortOrder members inherited
    /// from ComponentTypePropertyDescriptions; this class only supplies the FeigComponent entries
    /// and their placement.
    /// </summary>
    public class FeigComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// SortProperties is called at the very end, once every FeigComponent description has been
        /// added.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base registration runs before any Feig entry is added.
            base.InitPropertyDescriptions();

            // Scanner is the only FeigComponent property flagged PROPERTY_MULTI_COUNT_UNLIMITED,
            // cast to int for the flags parameter; every other entry passes 0.
            AddPropertyDescription("FeigComponent", "Scanner", PDRes.GetPropertyName("Feig.Scanner"), PDRes.GetPropertyDescription("Feig.Scanner"),
                                    (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);
            // Users and Groups carry no validation rule; FeigPropertyEditorInfos registers editor
            // descriptors for them under FeigComponent.Users and FeigComponent.Groups.
            AddPropertyDescription("FeigComponent", "Users", PDRes.GetPropertyName("Feig.Users"), PDRes.GetPropertyDescription("Feig.Users"), 0);
            AddPropertyDescription("FeigComponent", "Groups", PDRes.GetPropertyName("Feig.Groups"), PDRes.GetPropertyDescription("Feig.Groups"), 0);
            AddPropertyDescription("FeigComponent", "UseSeperateNotificationPorts", PDRes.GetPropertyName("Feig.UseSeperateNotificationPorts"), PDRes.GetPropertyDescription("Feig.UseSeperateNotificationPorts"), 0);
            // CommunicationPort and CommonNotificationPort use the same range rule, 1000 to 65535,
            // so a value such as 80 lies outside it.
            AddPropertyDescription("FeigComponent", "CommunicationPort", PDRes.GetPropertyName("Feig.CommunicationPort"), PDRes.GetPropertyDescription("Feig.CommunicationPort"), 0, new IntegerRangeValidationRule(1000, 65535));
            AddPropertyDescription("FeigComponent", "CommonNotificationPort", PDRes.GetPropertyName("Feig.CommonNotificationPort"), PDRes.GetPropertyDescription("Feig.CommonNotificationPort"), 0, new IntegerRangeValidationRule(1000, 65535));
            // PollingDelay is bounded to 100..5000, while the next entry, ReconnectDelay, uses its
            // own 5..3600 range.
            AddPropertyDescription("FeigComponent", "PollingDelay", PDRes.GetPropertyName("Feig.PollingDelay"), PDRes.GetPropertyDescription("Feig.PollingDelay"), 0, new IntegerRangeValidationRule(100, 5000));
            AddPropertyDescription("FeigComponent", "ReconnectDelay", PDRes.GetPropertyName("Feig.ReconnectDelay"), PDRes.GetPropertyDescription("Feig.ReconnectDelay"), 0, new IntegerRangeValidationRule(5, 3600));
            AddPropertyDescription("FeigComponent", "NotificationAck", PDRes.GetPropertyName("Feig.NotificationAck"), PDRes.GetPropertyDescription("Feig.NotificationAck"), 0);
            AddPropertyDescription("FeigComponent", "SwapIdTags", PDRes.GetPropertyName("Feig.SwapIdTags"), PDRes.GetPropertyDescription("Feig.SwapIdTags"), 0);
            // CommunicationTimeout is bounded to 100..1000. Unlike the other range-checked
            // settings, it is not passed to AddToSortOrder in SortProperties.
            AddPropertyDescription("FeigComponent", "CommunicationTimeout", PDRes.GetPropertyName("Feig.CommunicationTimeout"), PDRes.GetPropertyDescription("Feig.CommunicationTimeout"), 0, new IntegerRangeValidationRule(100, 1000));
            // RelaisOpenTime accepts 1..30.
            AddPropertyDescription("FeigComponent", "RelaisOpenTime", PDRes.GetPropertyName("Feig.RelaisOpenTime"), PDRes.GetPropertyDescription("Feig.RelaisOpenTime"), 0, new IntegerRangeValidationRule(1, 30));
            // SpDriverOnOff below reuses these Feig.DriverOnOff resource keys, so it shows the
            // same name and description text while being a separate property; changing these
            // resources changes both.
            AddPropertyDescription("FeigComponent", "DriverOnOff", PDRes.GetPropertyName("Feig.DriverOnOff"), PDRes.GetPropertyDescription("Feig.DriverOnOff"), 0);
            // Debug, like every entry after it, is described here but never passed to
            // AddToSortOrder.
            AddPropertyDescription("FeigComponent", "Debug", PDRes.GetPropertyName("Feig.Debug"), PDRes.GetPropertyDescription("Feig.Debug"), 0);

            //Component Properties
            AddPropertyDescription("FeigComponent", "SpDriverOnOff", PDRes.GetPropertyName("Feig.DriverOnOff"), PDRes.GetPropertyDescription("Feig.DriverOnOff"), 0);

            AddPropertyDescription("FeigComponent", "DebugVerbose", PDRes.GetPropertyName("Feig.DebugVerbose"), PDRes.GetPropertyDescription("Feig.DebugVerbose"), 0);
            AddPropertyDescription("FeigComponent", "DebugVerboseReaderStatus", PDRes.GetPropertyName("Feig.DebugVerboseReaderStatus"), PDRes.GetPropertyDescription("Feig.DebugVerboseReaderStatus"), 0);

            // The property names SpImportUser and SpExportUser differ from the resource keys they
            // read, Feig.ImportUserFile and Feig.ExportUserFile, so a search by property name will
            // not find these resources.
            AddPropertyDescription("FeigComponent", "SpImportUser", PDRes.GetPropertyName("Feig.ImportUserFile"), PDRes.GetPropertyDescription("Feig.ImportUserFile"), 0);
            AddPropertyDescription("FeigComponent", "SpExportUser", PDRes.GetPropertyName("Feig.ExportUserFile"), PDRes.GetPropertyDescription("Feig.ExportUserFile"), 0);
            AddPropertyDescription("FeigComponent", "ImportUserCsv", PDRes.GetPropertyName("Feig.ImportUserCsv"), PDRes.GetPropertyDescription("Feig.ImportUserCsv"), 0);
            AddPropertyDescription("FeigComponent", "ExportUserCsvTrigger", PDRes.GetPropertyName("Feig.ExportUserCsvTrigger"), PDRes.GetPropertyDescription("Feig.ExportUserCsvTrigger"), 0);
            AddPropertyDescription("FeigComponent", "ExportUserCsv", PDRes.GetPropertyName("Feig.ExportUserCsv"), PDRes.GetPropertyDescription("Feig.ExportUserCsv"), 0);

            // AccessTrigger is spelled Access, while the four entries after it use Accsess in both
            // property name and resource key; code that refers to them must use these exact
            // strings.
            AddPropertyDescription("FeigComponent", "AccessTrigger", PDRes.GetPropertyName("Feig.AccessTrigger"), PDRes.GetPropertyDescription("Feig.AccessTrigger"), 0);
            AddPropertyDescription("FeigComponent", "AccsessLastCardUniqueId", PDRes.GetPropertyName("Feig.AccsessLastCardUniqueId"), PDRes.GetPropertyDescription("Feig.AccsessLastCardUniqueId"), 0);
            AddPropertyDescription("FeigComponent", "AccsessLastInternalUserName", PDRes.GetPropertyName("Feig.AccsessLastInternalUserName"), PDRes.GetPropertyDescription("Feig.AccsessLastInternalUserName"), 0);
            AddPropertyDescription("FeigComponent", "AccsessLastInternalUserId", PDRes.GetPropertyName("Feig.AccsessLastInternalUserId"), PDRes.GetPropertyDescription("Feig.AccsessLastInternalUserId"), 0);
            AddPropertyDescription("FeigComponent", "AccsessLastReader", PDRes.GetPropertyName("Feig.AccsessLastReader"), PDRes.GetPropertyDescription("Feig.AccsessLastReader"), 0);

            // The denied group mirrors the access group above property for property, with Denied
            // inserted after the Access or Accsess prefix.
            AddPropertyDescription("FeigComponent", "AccessDeniedTrigger", PDRes.GetPropertyName("Feig.AccessDeniedTrigger"), PDRes.GetPropertyDescription("Feig.AccessDeniedTrigger"), 0);
            AddPropertyDescription("FeigComponent", "AccsessDeniedLastCardUniqueId", PDRes.GetPropertyName("Feig.AccsessDeniedLastCardUniqueId"), PDRes.GetPropertyDescription("Feig.AccsessDeniedLastCardUniqueId"), 0);
            AddPropertyDescription("FeigComponent", "AccsessDeniedLastInternalUserName", PDRes.GetPropertyName("Feig.AccsessDeniedLastInternalUserName"), PDRes.GetPropertyDescription("Feig.AccsessDeniedLastInternalUserName"), 0);
            AddPropertyDescription("FeigComponent", "AccsessDeniedLastInternalUserId", PDRes.GetPropertyName("Feig.AccsessDeniedLastInternalUserId"), PDRes.GetPropertyDescription("Feig.AccsessDeniedLastInternalUserId"), 0);
            AddPropertyDescription("FeigComponent", "AccsessDeniedLastReader", PDRes.GetPropertyName("Feig.AccsessDeniedLastReader"), PDRes.GetPropertyDescription("Feig.AccsessDeniedLastReader"), 0);

            AddPropertyDescription("FeigComponent", "ExportLogAll", PDRes.GetPropertyName("Feig.ExportLogAll"), PDRes.GetPropertyDescription("Feig.ExportLogAll"), 0);
            AddPropertyDescription("FeigComponent", "ExportLogAllForCardUniqueId", PDRes.GetPropertyName("Feig.ExportLogAllForCardUniqueId"), PDRes.GetPropertyDescription("Feig.ExportLogAllForCardUniqueId"), 0);
            AddPropertyDescription("FeigComponent", "ExportLogAllForInternalUserId", PDRes.GetPropertyName("Feig.ExportLogAllForInternalUserId"), PDRes.GetPropertyDescription("Feig.ExportLogAllForInternalUserId"), 0);

            AddPropertyDescription("FeigComponent", "GroupCalendar", PDRes.GetPropertyName("Feig.GroupCalendar"), PDRes.GetPropertyDescription("Feig.GroupCalendar"), 0);
            AddPropertyDescription("FeigComponent", "UserCalendar", PDRes.GetPropertyName("Feig.UserCalendar"), PDRes.GetPropertyDescription("Feig.UserCalendar"), 0);

            SortProperties();
        }

        /// <summary>
        /// Properties never passed to AddToSortOrder here, such as CommunicationTimeout, Debug and
        /// the access, import and export entries, get no placement in the settings category.
        /// </summary>
        private void SortProperties()
        {

            // AddBasicProperties is called before any settings entry is added.
            AddBasicProperties();

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Scanner");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Users");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Groups");

            // This sequence differs from the registration order: CommunicationPort comes before
            // UseSeperateNotificationPorts, and RelaisOpenTime comes before SwapIdTags.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommunicationPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseSeperateNotificationPorts");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommonNotificationPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PollingDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReconnectDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NotificationAck");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RelaisOpenTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SwapIdTags");

            // DriverOnOff is added last; SpDriverOnOff, which shares its texts, is not added.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }
    }
}
