/*
 * Registers the file logger component type's configurable properties and then fixes the order in
 * which its settings are listed. Each property gets a localized display name and description,
 * looked up through PDRes, and one or more property groups. InitPropertyDescriptions first lets
 * the base class run its own registration. It then adds 27 entries keyed to FileLoggerComponent
 * and only at the end calls SortProperties, so every name the sort order refers to is registered
 * before that order is built. The names passed to AddToSortOrder are the same strings given as the
 * second argument of AddPropertyDescription. Nine of the registered entries receive no position in
 * the order.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;


namespace Sydefen.ComponentProvider.Descriptions.FileLogger
{
    /// <summary>
    /// All work goes through the inherited AddPropertyDescription, AddBasicProperties and
    /// AddToSortOrder; this subclass declares no fields of its own.
    /// </summary>
    public class FileLoggerComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Each call below passes the component type key, the property name, a display name and a
        /// description taken from the same PDRes key, and the group flags, combined with | where a
        /// property belongs to more than one group.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Calling the base method first keeps its registration in place; skipping the call
            // would leave out whatever the base method registers.
            base.InitPropertyDescriptions();

            // Channels is the only file logger property flagged StartParameter as well as
            // Settings; every other entry here belongs to Settings alone.
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "Channels", PDRes.GetPropertyName(PDRes.FileLogger_Channels), PDRes.GetPropertyDescription(PDRes.FileLogger_Channels), PropertyDefinitionGroup.Settings | PropertyDefinitionGroup.StartParameter);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "LogType", PDRes.GetPropertyName(PDRes.FileLogger_LogType), PDRes.GetPropertyDescription(PDRes.FileLogger_LogType), PropertyDefinitionGroup.Settings);

            // ValueCulture and Separator are registered before the date and time formats, but
            // SortProperties moves ValueCulture behind them and Separator ahead of them.
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "ValueCulture", PDRes.GetPropertyName(PDRes.FileLogger_ValueCulture), PDRes.GetPropertyDescription(PDRes.FileLogger_ValueCulture), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "Separator", PDRes.GetPropertyName(PDRes.FileLogger_Separator), PDRes.GetPropertyDescription(PDRes.FileLogger_Separator), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "DateFormat", PDRes.GetPropertyName(PDRes.FileLogger_DateFormat), PDRes.GetPropertyDescription(PDRes.FileLogger_DateFormat), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "TimeFormat", PDRes.GetPropertyName(PDRes.FileLogger_TimeFormat), PDRes.GetPropertyDescription(PDRes.FileLogger_TimeFormat), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "Active", PDRes.GetPropertyName(PDRes.FileLogger_Active), PDRes.GetPropertyDescription(PDRes.FileLogger_Active), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SaveTrigger", PDRes.GetPropertyName(PDRes.FileLogger_SaveTrigger), PDRes.GetPropertyDescription(PDRes.FileLogger_SaveTrigger), PropertyDefinitionGroup.Settings);

            // The property name is "FileName" while the resource key is FileLogger_Filename;
            // SortProperties refers to the property name string, not to the resource key.
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "FileName", PDRes.GetPropertyName(PDRes.FileLogger_Filename), PDRes.GetPropertyDescription(PDRes.FileLogger_Filename), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "LogHeader", PDRes.GetPropertyName(PDRes.FileLogger_LogHeader), PDRes.GetPropertyDescription(PDRes.FileLogger_LogHeader), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "LogNumber", PDRes.GetPropertyName(PDRes.FileLogger_LogNumber), PDRes.GetPropertyDescription(PDRes.FileLogger_LogNumber), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "LogDate", PDRes.GetPropertyName(PDRes.FileLogger_LogDate), PDRes.GetPropertyDescription(PDRes.FileLogger_LogDate), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "LogTime", PDRes.GetPropertyName(PDRes.FileLogger_LogTime), PDRes.GetPropertyDescription(PDRes.FileLogger_LogTime), PropertyDefinitionGroup.Settings);


            // AppendMode is registered here among the backup options, but the sort order lists it
            // third, directly after Channels and LogType.
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "AutoBackup", PDRes.GetPropertyName(PDRes.FileLogger_AutoBackup), PDRes.GetPropertyDescription(PDRes.FileLogger_AutoBackup), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "ZipBackup", PDRes.GetPropertyName(PDRes.FileLogger_ZipBackup), PDRes.GetPropertyDescription(PDRes.FileLogger_ZipBackup), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "AppendMode", PDRes.GetPropertyName(PDRes.FileLogger_AppendMode), PDRes.GetPropertyDescription(PDRes.FileLogger_AppendMode), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "BackupFileName", PDRes.GetPropertyName(PDRes.FileLogger_BackupFileName), PDRes.GetPropertyDescription(PDRes.FileLogger_BackupFileName), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "BackupDateTimeFormat", PDRes.GetPropertyName(PDRes.FileLogger_BackupDateTimeFormat), PDRes.GetPropertyDescription(PDRes.FileLogger_BackupDateTimeFormat), PropertyDefinitionGroup.Settings);
                       
            // From here to the end of the method, the SP_ and Sp entries, together with DEBUG and
            // Gateway, are registered under Settings but are never named in SortProperties.
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SP_Active", PDRes.GetPropertyName(PDRes.FileLogger_SP_Active), PDRes.GetPropertyDescription(PDRes.FileLogger_SP_Active), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SP_SaveImpulse", PDRes.GetPropertyName(PDRes.FileLogger_SP_SaveImpulse), PDRes.GetPropertyDescription(PDRes.FileLogger_SP_SaveImpulse), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SP_LogLine", PDRes.GetPropertyName(PDRes.FileLogger_SP_LogLine), PDRes.GetPropertyDescription(PDRes.FileLogger_SP_LogLine), PropertyDefinitionGroup.Settings);


            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "DEBUG", PDRes.GetPropertyName(PDRes.FileLogger_DEBUG), PDRes.GetPropertyDescription(PDRes.FileLogger_DEBUG), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "Gateway", PDRes.GetPropertyName(PDRes.FileLogger_Gateway), PDRes.GetPropertyDescription(PDRes.FileLogger_Gateway), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SpInFileName", PDRes.GetPropertyName(PDRes.FileLogger_SpInFileName), PDRes.GetPropertyDescription(PDRes.FileLogger_SpInFileName), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SPInBackupImpuls", PDRes.GetPropertyName(PDRes.FileLogger_SPInBackupImpuls), PDRes.GetPropertyDescription(PDRes.FileLogger_SPInBackupImpuls), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SPOutSendImpulse", PDRes.GetPropertyName(PDRes.FileLogger_SPOutSendImpulse), PDRes.GetPropertyDescription(PDRes.FileLogger_SPOutSendImpulse), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.FileLoggerComponent, "SPOutBackupFileName", PDRes.GetPropertyName(PDRes.FileLogger_SPOutBackupFileName), PDRes.GetPropertyDescription(PDRes.FileLogger_SPOutBackupFileName), PropertyDefinitionGroup.Settings);
            
            

            // Called last, after every entry it names has been registered.
            SortProperties();

        }


        /// <summary>
        /// diese Methode definiert die Reihenfolge, in der die Angezeigt werden
        /// </summary>
        private void SortProperties()
        {
            // Called before any settings entry is added to the order.
            AddBasicProperties();

            // Every entry in this method goes to the settings category; the sequence here, not the
            // registration sequence above, is the one passed to AddToSortOrder.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogType");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AppendMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Separator");

            // ValueCulture is registered before the two format strings but placed after them here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DateFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueCulture");

            // Active and SaveTrigger keep their registration order and stay adjacent.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Active");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SaveTrigger");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FileName");

            // The backup options follow FileName; ZipBackup and AutoBackup appear in the reverse
            // of their registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackupFileName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackupDateTimeFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ZipBackup");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoBackup");

            // The four log column switches close the list, and none of the unsorted SP_, Sp, DEBUG
            // or Gateway entries follow them.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogHeader");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogNumber");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogDate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogTime");

        }
    }
}
